/*
 * Wrapper popup around an embedded Popup_ExchangeItemConfirm. Its own onClickExit is handed to the
 * child as the exit callback, so closing the child closes this wrapper.
 */
using UnityEngine;

public class Popup_ExchangeItemConfrim_ForItems : PopupInstance<Popup_ExchangeItemConfrim_ForItems> {

	static Popup_ExchangeItemConfrim_ForItems() {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_EventDungeon/Popup_ExchangeItemConfrim_ForItems";
	}



	public Popup_ExchangeItemConfirm childExchange;

	public void SetPopup(EventData _ed, ExchangeItem _obj, IInvalidate _invalidate = null) {
		childExchange.SetPopup(_ed, _obj, _invalidate, onClickExit);
	}
}
