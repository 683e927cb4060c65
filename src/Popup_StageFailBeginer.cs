/// <summary>
/// Guide popup with a beginner explanation typed by Popup_GuideIllust; its one button opens the
/// squad popup, pushes an alarm message and closes the guide.
/// </summary>
public class Popup_StageFailBeginer : Popup_GuideIllust<Popup_StageFailBeginer>
{
    static Popup_StageFailBeginer()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Guide/Popup_StageFailBeginer";
    }
    public UIButton Btn1;

    protected override void onInit()
    {
        base.onInit();
        EventDelegate delegates = new EventDelegate();
        delegates.Set(this, "onClickBtn");
        Btn1.onClick.Add(delegates);

        Comment = StringManager.Instance.getString("StageFailGuideBeginerExplain");
    }

    private void onClickBtn()
    {
        PopupInstance<Popup_Squad>.Show();
        AlarmManager.Instance.PushAlarm(StringManager.Instance.getString("StageFailGuideBeginerAlarm"));
        onClickExit();
    }
}
