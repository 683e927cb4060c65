/*
 * Configures a squad popup that lets the player fill PVE teams from their creature list. Static
 * settings (background, no exit on background tap, touch blocking, prefab path) are set once for
 * the type. onInit picks team PVE_1 and the high-battle-point sort, then builds three cells for
 * each of the three PVE teams and wires every cell's button to onClickSquad. UIUpdate adds the
 * title bar and rebuilds the creature scroll through SetTeamList. Battle point updates reach the
 * label only for the selected team.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_Squad : Popup_SquadSetting<Popup_Squad>
{
	// book_type was is_area, so 1 is an area book.
	public class BookTab
	{
		public enum ENUM_BOOK_TYPE
		{
			NORMAL,
			AREA,
			SPECIAL,
		}

		/// <summary>
		/// Each column is unboxed straight to int, so a row whose value is not a boxed int throws
		/// InvalidCastException.
		/// </summary>
		public BookTab(DataRow row)
		{
			BookNo = (int)row["book_no"];
			BookOrder = (int)row["book_order"];
			BookType = (ENUM_BOOK_TYPE)(int)row["book_type"];
			// The name comes from a string key built from the number; for example, BookNo 5 looks
			// up "CreatureBook5".
			BookName = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("CreatureBook{0}", BookNo).ToString());
		}

		public int BookNo { get; private set; }
		public int BookOrder { get; private set; }
		public ENUM_BOOK_TYPE BookType { get; private set; }
		public string BookName { get; private set; }
	}

	public GameObject TeamBg;
	public GameObject CreatureListBgObj;
	public UltimateScroll CreatureListScroll;
	public UILabel CreatureCountLabel;
	public UILabel TeamBattlePoint;

	/// <summary>
	/// Runs once before the type is first used, so these shared popup flags are in place before any
	/// instance opens.
	/// </summary>
	static Popup_Squad()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Squad/Popup_Squad";
	}

	protected override void onInit()
	{
		base.onInit();

		// These defaults are set again on every init, so a reopened popup always starts on PVE_1
		// sorted by highest battle point.
		SelectTeamType = ENUM_TEAM_TYPE.PVE_1;
		SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
		setCreatureSortFilterArea(CreatureListBgObj, Vector3.zero);

		// Three slots for each PVE team; team types 0 to 2 are PVE_1 to PVE_3.
		GameObject cell = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureDetailInfo") as GameObject;
		for (int TeamType = 0; TeamType < 3; TeamType++)
		{
			// Each team gets 3 cells from the shared prefab under TeamBg, laid out with the -178
			// and 178 x offsets passed in.
			List<Cell_CreatureDetailInfo> TeamCells = InitCreatureTeam<Cell_CreatureDetailInfo>((ENUM_TEAM_TYPE)TeamType, cell, TeamBg, new Vector3(-178f, 0f), new Vector3(178f, 0f), 3);
			for (int i = 0; i < TeamCells.Count; i++)
			{
				// A new delegate is made per cell because its first parameter holds that cell,
				// which is what onClickSquad receives.
				EventDelegate onClick = new EventDelegate();
				onClick.Set(this, "onClickSquad");
				onClick.parameters[0].obj = TeamCells[i];
				TeamCells[i].button.onClick.Add(onClick);
			}
		}
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("SquadTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
		                          Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

		// true resets the scroll while it rebuilds the list for the current team and sort.
		resetMatrialScroll(true);
	}

	public void setViewTab(bool IsViewTab)
	{
		TeamTypeTabObj.SetActive(IsViewTab);
	}

	public void UpdateSquadList()
	{
		UpdateSquad();
	}

	public void resetMatrialScroll(bool IsReset)
	{
		SetTeamList(CreatureListScroll, CreatureCountLabel, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType, IsReset);
	}

	protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
	{
		// Points reported for teams other than the selected one are dropped, so the label always
		// matches the visible team.
		if (TeamType != SelectTeamType)
		{
			return;
		}

		// "#,#" groups thousands, so 12345 shows as "12,345"; a Point of 0 gives an empty string.
		TeamBattlePoint.text = Point.ToString("#,#");
	}
}
