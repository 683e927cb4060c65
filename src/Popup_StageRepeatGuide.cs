/*
 * A guide popup whose only action is closing through its cancel button. Background taps do not
 * close it.
 */
using UnityEngine;

public class Popup_StageRepeatGuide : PopupInstance<Popup_StageRepeatGuide>
{
    public UIButton CancelButton = null;

    static Popup_StageRepeatGuide()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageRepeatGuide";
    }

    protected override void onInit()
    {
        base.onInit();

        EventDelegate KeepEvent = new EventDelegate();
        // The cancel button calls onClickExit through a named event delegate.
        KeepEvent.Set(this, "onClickExit");
        CancelButton.onClick.Add(KeepEvent);
    }
}
