/// <summary>
/// Invisible touch-blocking popup. Its static setup turns off the background and background-tap
/// exit, and onInit clears IsEnableExit.
/// </summary>
public class Popup_Prevent : PopupInstance<Popup_Prevent>
{
    //============================
    #region 게임 기본함수
    static Popup_Prevent()
    {
        _IsBg = false;
        _IsBgExit = false;
        PopupInstance<Popup_Prevent>._PopupName = "Prefabs/UI/Popup/Popup_Prevent/Popup_Prevent";
        _IsPreventTouch = true;
    }

    protected override void onInit()
    {
        base.onInit();

        IsEnableExit = false;
    }

    #endregion
}
