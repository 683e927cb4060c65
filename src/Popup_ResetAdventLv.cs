/*
 * Confirms an advent level reset. SetPopup stores the cash cost and the action to run, and
 * confirming checks the player's cash before running it.
 */
using System;

public class Popup_ResetAdventLv : PopupInstance<Popup_ResetAdventLv>
{
	public CommonPrice ResetPrice;
	public UIButton ConfirmButton;

	Action ConfirmCallback;
	int Cost;

	static Popup_ResetAdventLv()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_ResetAdventLv";
	}

	protected override void onInit()
	{
		base.onInit();
		ConfirmButton.onClick.Add(new EventDelegate(this, "onClickConfirm"));
	}

	public void SetPopup(Action Callback, int Cost)
	{
		ConfirmCallback = Callback;
		this.Cost = Cost;
		ResetPrice.setPrice(Cost, Item.ENUM_ITEM_BUY_TYPE.CASH);
	}

	void onClickConfirm()
	{
		// With too little cash, the popup stays open and the callback does not run; otherwise the
		// popup closes before the callback runs.
		if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.CASH, Cost, true))
		{
			onClickExit();
			// SetPopup must have run first, since a null callback here throws.
			ConfirmCallback();
		}
	}
}
