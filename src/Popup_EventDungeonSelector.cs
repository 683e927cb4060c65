/*
 * Popup that lists active event dungeon banners. Opening is refused with a coming-soon message
 * while EVENT_DUNGEON content is closed. Otherwise ShowProcess waits for the event dungeon
 * download to finish before continuing the normal show. UIUpdate then drops expired banners and
 * fills the scroll list.
 */
using UnityEngine;

public class Popup_EventDungeonSelector : PopupInstance<Popup_EventDungeonSelector> {

	string lastUpdatedDate;
	EventDataManager eventdungeon;
	public UltimateScrollForPrefab ultimateScrol;

	static Popup_EventDungeonSelector() {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_EventDungeon/Popup_EventDungeonSelector";
	}

	public override bool IsEnablePopup {
		get {
			// Reading this property has a side effect: when the content is closed, it also shows
			// the notice popup.
			bool isOpen = (SingleInstance<ClientDataManager>.Instance.IsContentOpen("EVENT_DUNGEON"));
			if (!isOpen) {
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("Notice_ComingSoon"), null);
			}
			return isOpen;
		}
	}
	protected override void ShowProcess() {
		eventdungeon = SingleInstance<SpecialDungeonMgr>.Instance.GetEventDungeon();
		// base.ShowProcess is passed as the download callback, so the popup appears only after the
		// data has arrived.
		eventdungeon.DownLoadStart(base.ShowProcess);
	}
	protected override void UIUpdate() {
		

		SetCell();
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Event_Dungeon"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
		base.UIUpdate();
		HideUI();
	}

	protected override void onStart() {
		base.onStart();
	}

	private void SetCell() {

		int count = eventdungeon.m_eventDungeonBannerList.Count;
		int tempIndex = 0;
		// The loop runs once per original entry. tempIndex advances only past kept banners. For
		// remainTicks [5,0,3], the 0 is removed, the 3 shifts into index 1 and is checked next,
		// leaving [5,3]. This edits the manager's shared list.
		for (int i = 0; i < count; i++) {

			if (eventdungeon.m_eventDungeonBannerList[tempIndex].m_EventData.m_remainTime.remainTicks <= 0) {
				eventdungeon.m_eventDungeonBannerList.RemoveAt(tempIndex);
			} else {
				tempIndex++;
			}
		}

		ultimateScrol.InvalidateList(eventdungeon.m_eventDungeonBannerList);
	}
}
