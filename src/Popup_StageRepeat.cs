/*
 * A popup of checkboxes for choosing repeat goals. Start builds a StageRepeat from the boxes and
 * passes it to the callback set by setCallback. Cancel closes without calling it. All boxes are
 * unchecked each time the UI updates.
 */
using UnityEngine;

public class Popup_StageRepeat : PopupInstance<Popup_StageRepeat>
{
    public BtnCheck[] RepeatCheckArray = null; 

    public UIButton StartBtn = null;
    public UIButton CancelBtn = null;

    System.Action<StageRepeat> Callback = null;

    static Popup_StageRepeat()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageRepeat";
    }

    protected override void onInit()
    {
        base.onInit();

        EventDelegate ExitEvent = new EventDelegate();
        ExitEvent.Set(this, "onClickStart");
        StartBtn.onClick.Add(ExitEvent);
        EventDelegate NoChangeEvent = new EventDelegate();
        NoChangeEvent.Set(this, "onClickExit");
        CancelBtn.onClick.Add(NoChangeEvent);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        for(int i=0; i<RepeatCheckArray.Length; ++i)
        {
            RepeatCheckArray[i].IsEnable = false;
        }
    }

    public void setCallback(System.Action<StageRepeat> _Callback)
    {
        Callback = _Callback;
    }

    private void onClickStart()
    {
        StageRepeat NowRepeatData = new StageRepeat();
        for (int i = 0; i < RepeatCheckArray.Length; ++i)
        {
            // The checkbox index is cast straight to the goal enum, so the array order must match
            // the enum's values.
            NowRepeatData.PushGoal((StageRepeat.ENUM_REPEAT_GOAL_TYPE)i, RepeatCheckArray[i].IsEnable);
        }

        if (Callback != null)
        {
            Callback(NowRepeatData);
        }

        // Closing also clears Callback, so a second Start click cannot reuse it.
        onClickExit();
    }

    protected override void onClickExit()
    {
        base.onClickExit();

        Callback = null;
    }
}
