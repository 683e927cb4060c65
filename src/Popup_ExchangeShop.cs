/*
 * Exchange shop popup for one point dungeon. It lists the dungeon's reward items, and as
 * IEventPoint it reports the player's point total to EventPrice children. SetShop must run before
 * the list or the interface members are used. Each updatePopup re-invalidates the list so it
 * reflects changes such as a purchase.
 */
using UnityEngine;

public class Popup_ExchangeShop : PopupInstance<Popup_ExchangeShop>, IEventPoint, IEventData {

	string lastUpdatedDate;
	PoinDungeonData eventdungeon;
	public UILabel lbRemainTime;
	public UltimateScrollForPrefab m_Ulti;

	static Popup_ExchangeShop() {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_EventDungeon/Popup_ExchangeShop";
	}

	public PoinDungeonData PointDungeon {
		get {
			return eventdungeon;
		}
	}

	public int Price {
		get {
			// Price here is the points held, not an item cost.
			return PointDungeon.iPoint;
		}
	}

	protected override void UIUpdate() {

		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Event_Dungeon"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
		base.UIUpdate();
		HideUI();
	}
	protected override void onStart() {
		base.onStart();
		setStatusUpdate();
	}

	internal void SetShop(PoinDungeonData m_PointDungeonData) {
		eventdungeon = m_PointDungeonData;		
		m_Ulti.InvalidateList(eventdungeon.m_RewardItems);
	}

	public EventData GetEvent() {
		// The event comes from the point dungeon's owner.
		return eventdungeon.owner;
	}

	protected override void updatePopup() {
		base.updatePopup();
		m_Ulti.InvalidateList(eventdungeon.m_RewardItems, false);
	}
}
