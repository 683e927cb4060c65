/*
 * Sets up the generic event-focus popup: touch is blocked, and a background is shown that does not
 * close the popup when tapped.
 */
using UnityEngine;

public class Popup_EventFocus : Popup_EventFocusParent<Popup_EventFocus> 
{
    static Popup_EventFocus()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_EventFocus/Popup_EventFocus";
    }
}
