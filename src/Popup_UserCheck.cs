/*
 * Shows one user read from JSON and asks the player to confirm or cancel. setUserCheck stores both
 * callbacks and reads element 0 as the nickname, element 1 as the level and element 2 as the
 * mascot creature data. Confirm only runs its callback and leaves the popup open. Cancel closes
 * the popup and then runs its callback.
 */
using UnityEngine;

public class Popup_UserCheck : PopupInstance<Popup_UserCheck>
{

    #region UnityMethod
    static Popup_UserCheck()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_UserCheck/Popup_UserCheck";
    }
    #endregion UnityMethod

    #region Public Method
    public Cell_UserCheck CheckUser;
    public UIButton ConfirmBtn;
    public UIButton CancelBtn;

    System.Action ConfirmCallback;
    System.Action CancelCallback;

    protected override void onInit()
    {
        base.onInit();
        EventDelegate ConfirmEvent = new EventDelegate();
        ConfirmEvent.Set(this, "onClickConfirm");
        ConfirmBtn.onClick.Add(ConfirmEvent);

        EventDelegate CancelEvent = new EventDelegate();
        CancelEvent.Set(this, "onClickExit");
        CancelBtn.onClick.Add(CancelEvent);
    }

    public void setUserCheck(SimpleJSON.JSONNode data, System.Action _ConfirmCallback, System.Action _CancelCallBack)
    {
        ConfirmCallback = _ConfirmCallback;
        CancelCallback = _CancelCallBack;

        Creature Mascot = new Creature();
        // The data is read by position as an array; a new Creature is built from element 2.
        Mascot.setJsonData(data[2]);

        CheckUser.setUserCell(data[0].Value, data[1].AsInt, Mascot);
    }

    /// <summary>
    /// The popup stays open here; closing is left to the callback.
    /// </summary>
    public void onClickConfirm()
    {
        if (ConfirmCallback != null)
        {
            ConfirmCallback();
        }
    }
    
    /// <summary>
    /// The base close runs first, so the cancel callback runs after the popup has started closing.
    /// </summary>
    protected override void onClickExit()
    {
        base.onClickExit();
        if (CancelCallback != null)
        {
            CancelCallback();
        }
    }
    #endregion Public Method

    #region PrivateMethod
    #endregion PrivateMethod
}
