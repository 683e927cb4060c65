public class Popup_AdventTip : PopupInstance<Popup_AdventTip>
{
	static Popup_AdventTip()
	{
		_IsBg = true;
		// _IsBgExit is set here, unlike the result popup.
		_IsBgExit = true;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventTip";
	}
}
