/*
 * Sets up the daily reward popup: it has a background that does not close it on touch, blocks
 * touches, and binds its exit button.
 */
using UnityEngine;

public class Popup_DailyReward : PopupInstance<Popup_DailyReward>
{
	public UIButton ExitBtn;

	static Popup_DailyReward()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;

		_PopupName = "Prefabs/UI/Popup/Popup_DailyReward/Popup_DailyReward";
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate _exitBtnDelegate = new EventDelegate();
		// The handler is bound by method name, so "onClickExit" must exist on this popup or a base
		// class.
		_exitBtnDelegate.Set(this, "onClickExit");
		ExitBtn.onClick.Add(_exitBtnDelegate);
	}
}
