/*
 * Popup that lists the levels of one event dungeon and lets the player pick a level to enter.
 * SetDungeon builds the level list from the banner's JSON and selects the first cell, which runs
 * OnClickCell. That selection updates the clear rewards, the boss illustration and the enter
 * widgets' color, and it also stores the choice in SpecialDungeonMgr. OnClickEnter then opens
 * Popup_LevelDungeonEnter for the stored level. The exchange shop button is shown only for POINT
 * events.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_EventDungeonLevelSelect : PopupInstance<Popup_EventDungeonLevelSelect> {

	string lastUpdatedDate;
	EventDataManager eventdungeon;
	public UltimateScrollForPrefab m_ultiScrol;
	public Clear_RewardObj m_ClearRwardObj;
	public Cell_EventDungeonBanner m_EventDungeonBanner;
	public GameObject m_ShopBtn;
	public UIGrid m_grid;
	public UIWidget[] m_enterWidget;

	List<SpecialDungeon.DungeonLevel> m_dungeonLevels = new List<SpecialDungeon.DungeonLevel>();
	public SpecialDungeon.DungeonLevel m_SelectedDungeonLevel;

	/// <summary>
	/// The static constructor sets the shared popup flags and the prefab path that PopupInstance
	/// loads.
	/// </summary>
	static Popup_EventDungeonLevelSelect() {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_EventDungeon/Popup_EventDungeonLevelSelect";
	}



	public EventDungeonBanner m_dungeonBanner;

	internal void OnClickCell(Cell_EventDungeonLevel cell_EventDungeonLevel) {
		m_SelectedDungeonLevel = cell_EventDungeonLevel.DungeonLevel;
		m_ClearRwardObj.SetDLevel(cell_EventDungeonLevel.DungeonLevel);
		c_UIIllust.SetCreature(m_SelectedDungeonLevel.boss);
		for(int i=0;i<m_enterWidget.Length;i++) {
			// Levels that can't be entered tint every enter widget gray. OnClickEnter reads that
			// color back as its gate.
			m_enterWidget[i].color = cell_EventDungeonLevel.bCantEnter ? Color.gray : Color.white;
		}

		// The choice is mirrored into SpecialDungeonMgr so code outside this popup can read the
		// selected level.
		SingleInstance<SpecialDungeonMgr>.Instance.m_SelectedDungeonLevel = m_SelectedDungeonLevel;
	}
	
	protected override void UIUpdate() {
		eventdungeon = SingleInstance<SpecialDungeonMgr>.Instance.GetEventDungeon();
		

		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Event_Dungeon"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
		base.UIUpdate();
		HideUI();
		m_grid.repositionNow = true;
	}
	protected override void onEnter() {
		base.onEnter();
		// Re-entering the popup refreshes the scroll only when SetDungeon has already filled the
		// list.
		if (m_dungeonLevels.Count != 0) {
			m_ultiScrol.InvalidateList(m_dungeonLevels);
		}
	}

	public void SetDungeon(EventDungeonBanner _dungeonBanner) {
		m_dungeonBanner = _dungeonBanner;
		m_EventDungeonBanner.SetCell(m_dungeonBanner.m_EventData.m_EventBanner2);
		// The list is cleared and refilled in place. Every level built below keeps a reference to
		// this same list.
		m_dungeonLevels.Clear();
		JSONNode data = _dungeonBanner.m_EventJsonData;
		JSONNode dungeonLevelsData = data["dungeon_levels"];

		int dungeonID = data["dungeon_id"].AsInt;
		m_ShopBtn.SetActive(false);
		for (int i = 0; i < dungeonLevelsData.Count; i++) {
			SpecialDungeon.DungeonLevel dLevel;

			// The level class depends on event_type. For example, "POINT" with three entries in
			// dungeon_levels yields three EventDungeonLevel_Point objects and reveals the shop
			// button. Any other type adds no levels.
			switch ((string)data["event_type"]) {
			case "STAMP":
				dLevel = new EventDungeonLevel_Stamp(dungeonLevelsData[i]);
				dLevel.m_dungeonLevels = m_dungeonLevels;
				dLevel.DungeonID = dungeonID;
				m_dungeonLevels.Add(dLevel);
				break;
			case "POINT":
				m_ShopBtn.SetActive(true);
				dLevel = new EventDungeonLevel_Point(dungeonLevelsData[i]);
				dLevel.m_dungeonLevels = m_dungeonLevels;
				dLevel.DungeonID = dungeonID;
				m_dungeonLevels.Add(dLevel);
				break;
			default:
				break;
			}
		}
		m_ultiScrol.InvalidateList(m_dungeonLevels);


		// The toggle whose key matches event_type is switched on.
		toggleCtrl.SetActiveToggle((string)data["event_type"], true);


		if(m_ultiScrol.m_GenericList != null)
		{
			// The first cell is clicked automatically, so a level is always selected once the list
			// has cells.
			Cell_EventDungeonLevel cell = m_ultiScrol.m_GenericList[0] as Cell_EventDungeonLevel;
			cell.OnClickCell();
		}
	}
	private Cell_UIIllust c_UIIllust;
	public ToggleCtrl toggleCtrl;
	public void OnClickEnter(UIButton btn) {
		// Entering proceeds only when the button sprite is pure white, which matches the
		// white-or-gray tint applied in OnClickCell.
		if (btn.BtnSprite.color == Color.white) {
			PopupInstance<Popup_LevelDungeonEnter>.Show().SetDungeonLevel(m_SelectedDungeonLevel);
		}		
	}

	protected override void onInit() {
		base.onInit();
		// The illustration cell is cached once, and the search includes inactive children.
		c_UIIllust = GetComponentInChildren<Cell_UIIllust>(true);
	}

	public void OnClickExchangeShop() {
		// Opens the exchange shop with the point dungeon data of the banner passed to SetDungeon.
		PopupInstance<Popup_ExchangeShop>.Show().SetShop(m_dungeonBanner.m_EventData.m_PointDungeonData);
	}
}
