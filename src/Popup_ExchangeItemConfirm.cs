/*
 * Confirmation popup for buying an exchange shop item in a chosen quantity. As IEventPoint it
 * reports the total cost, meaning the unit price times the CountChecker value, for EventPrice
 * children to show. As IEventData it exposes the event. Buying sends a request with the item,
 * event id and count, then closes the popup. On response, the parent shop list is refreshed and
 * the obtained items are shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;
public class Popup_ExchangeItemConfirm : PopupInstance<Popup_ExchangeItemConfirm>, IEventData, IEventPoint {
	CountChecker countChecker;
	IInvalidate invalidate;
	EventData eventData;
	ExchangeItem m_obj;
	public Popup_Message pMsg;
	public UILabel mObjName;
	public Cell_ItemDefaultCtrl Cell_ctrlItem;

	/// <summary>
	/// 확인창에서 닫을때 실행될 함수
	/// </summary>
	public System.Action clickExitCallback;
	static Popup_ExchangeItemConfirm() {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_EventDungeon/Popup_ExchangeItemConfirm";
	}

	public PoinDungeonData PointDungeon {
		get {
			return m_obj.owner;
		}
	}

	public int Price {
		get {
			// Example: a unit price of 30 with a selected count of 4 reports 120.
			return m_obj.price * CountCheck.NowIntNum;
		}
	}

	internal IInvalidate Invalidate {
		get {
			if (invalidate == null) {
				// Looked up lazily among parents, unless SetPopup supplied one.
				invalidate = CommonFunc.GetComponentInParent<IInvalidate>(this);
			}
			return invalidate;
		}
	}

	public CountChecker CountCheck {
		get {
			if (countChecker == null) {
				countChecker = GetComponentInChildren<CountChecker>(true);
			}

			return countChecker;
		}
	}
	public void SetPopup(EventData _ed, ExchangeItem _obj, IInvalidate _invalidate = null, System.Action _clickexit = null) {
		// The quantity range is 1 to MaxCanBuy, starting at 1.
		CountCheck.SetMaxMin(_obj.MaxCanBuy, 1, 1, null);
		eventData = _ed;
		m_obj = _obj;
		mObjName.text = CommonNew.StrBuilder1.AppendFormat(SingleInstance<StringManager>.Instance.getString("ExchangeItemName", m_obj.item.ObjectName)).ToString();
		invalidate = _invalidate;
		clickExitCallback = _clickexit;
		Cell_ctrlItem.SetCell(m_obj.item);
	}

	protected override void UIUpdate() {
		base.UIUpdate();
	}

	public EventData GetEvent() {
		return eventData;
	}

	public void ClickBuy() {
		if(m_obj.bIsCanBuy(true)) {
			BuyItem();	
		}
	}

	public void BuyItem() {
		if(m_obj.bIsCanBuy(true)) {		
			Dictionary<string, string> datas = new Dictionary<string, string>();

			datas.Add("item_no", m_obj.iNo.ToString());
			// dungeon_id holds the event's Id, taken from the EventData given to SetPopup.
			datas.Add("dungeon_id", GetEvent().Id);
			datas.Add("item_count", CountCheck.NowIntNum.ToString());

			SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/event_dungeon_buy_item.php", datas, NetworkFinish, Popup_Loading.LoadingType.Basic);
		}

		// The popup closes whether or not a request was sent.
		onClickExit();
	}

	void NetworkFinish(JSONNode obj) {
		//상점을 갱신하고.


		Invalidate.InvalidateObj(null);

		MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow();
	}

	protected override void onClickExit() {
		if (clickExitCallback != null) {
			// When a callback is set, it replaces the normal exit entirely, so base.onClickExit
			// and pMsg.Reset are skipped.
			clickExitCallback();
			return;
		}
		base.onClickExit();
		pMsg.Reset();
	}
}
