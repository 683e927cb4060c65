/// <summary>
/// Guide popup that types no comment, since Comment is null; its single button reopens stage entry
/// for PlayGameManager's target stage and then closes the guide.
/// </summary>
public class Popup_StageFailGiant : Popup_GuideIllust<Popup_StageFailGiant>
{
    static Popup_StageFailGiant()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Guide/Popup_StageFailGiant";
    }
    public UIButton Btn1;

    protected override void onInit()
    {
        base.onInit();
        EventDelegate delegates = new EventDelegate();
        delegates.Set(this, "onClickBtn");
        Btn1.onClick.Add(delegates);

        Comment = null;
    }

    private void onClickBtn()
    {
        PopupInstance<Popup_StageEnter>.Show().UserStage = PlayGameManager.Instance.TargetStage;
        onClickExit();
    }
}
