/*
 * Shows the player beside another user read from JSON, with Change and Cancel buttons. setUserLink
 * stores both callbacks and fills MyUser from the account's nickname, level and first mascot-team
 * creature. It fills TargetUser from JSON elements 0–2 in the same layout Popup_UserCheck reads.
 * Change only runs its callback and leaves the popup open. Cancel closes the popup and then runs
 * its callback.
 */
using UnityEngine;

public class Popup_UserLink : PopupInstance<Popup_UserLink>
{
    System.Action Callback;
    System.Action CancelCallback;

    #region UnityMethod	
    static Popup_UserLink()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_UserCheck/Popup_UserLink";
    }
    #endregion UnityMethod
    #region Public Method
    public Cell_UserCheck MyUser;
    public Cell_UserCheck TargetUser;
    public UIButton ChangeBtn;
    public UIButton CancelBtn;

    protected override void onInit()
    {
        base.onInit();
        EventDelegate ChangeEvent = new EventDelegate();
        ChangeEvent.Set(this, "onClickChange");
        ChangeBtn.onClick.Add(ChangeEvent);

        EventDelegate CancelEvent = new EventDelegate();
        CancelEvent.Set(this, "onClickExit");
        CancelBtn.onClick.Add(CancelEvent);
    }


    public void setUserLink(SimpleJSON.JSONNode data, System.Action _Callback, System.Action _CancelCallback)
    {
        Callback = _Callback;
        CancelCallback = _CancelCallback;

        var team = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.MASCOT);
        // An empty mascot team yields null, which is passed on to the cell's UserObj.
        Creature Mascot = team.Count <= 0 ? null : team[0];


        Creature CheckMascot = new Creature();
        // A fresh Creature is built from element 2 of the data for the other user's mascot.
        CheckMascot.setJsonData(data[2]);

        MyUser.setUserCell(MonoSingleInstance<AccountManager>.Instance.Player.NickName, MonoSingleInstance<AccountManager>.Instance.Player.Level.Value, Mascot);
        TargetUser.setUserCell(data[0].Value, data[1].AsInt, CheckMascot);
    }

    /// <summary>
    /// Leaves the popup open; closing is up to the callback.
    /// </summary>
    void onClickChange()
    {
        if (Callback != null)
        {
            Callback();
        }
    }

    /// <summary>
    /// Closes first, then runs the cancel callback if one was given.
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
