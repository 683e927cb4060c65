/*
 * A guild list panel with two tabs, top guilds and requested guilds, and each tab reloads the list
 * from GuildManager. onInit registers this panel with GuildManager. setGuildList swaps in the
 * data, builds the recycled cells on first use, then sets each cell's tab type and join button and
 * refreshes them all. The scroll calls getGuildCount and setGuildCell to size itself and to bind a
 * guild to a cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell_GuildList : Common_Init, IUseSort
{
	public enum ENUM_GUILD_SORT_TYPE
	{
		TOP_GUILD,
		REQUEST_JOIN_GUILD,
	}

	[SerializeField]
	private UltimateScroll GuildListScroll;

	public SortTab SortTabObj;

	private List<GuildData> GuildDataList;
	private List<Cell_GuildJoinData> Cell_GuildJoinDataList;
	private UIButton JoinAreaButton;

	// GetSortTaps adds the tabs in enum order.
	public ENUM_GUILD_SORT_TYPE SelectSortType
	{
		get { return (ENUM_GUILD_SORT_TYPE)SortTabObj.SelectedIndex; }
	}

	protected override void onInit()
	{
		base.onInit();

		GuildDataList = new List<GuildData>();
		SingleInstance<GuildManager>.Instance.Cell_GuildListArea = this;
	}

	public SortTab.SortData[] GetSortTaps()
	{
		return new SortTab.SortData[] {
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("GuildTopList"), () => setGuildList(true, SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList, null)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("GuildRequestList"), () => setGuildList(true, SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList, null)),
		};
	}

	int getGuildCount()
	{
		return GuildDataList.Count;
	}

	void setGuildCell(int CellIndex, int index)
	{
		// CellIndex picks the recycled cell and index picks the guild; the scroll pairs them as it
		// moves.
		Cell_GuildJoinDataList[CellIndex].TargetData = GuildDataList[index];
	}

	// A null JoinButton keeps the one given before.
	public void setGuildList(bool IsReposition, List<GuildData> guildList, UIButton JoinButton)
	{
		// Keeps the given list itself, not a copy, so later changes to it appear on the next
		// refresh.
		GuildDataList = guildList;
		if (JoinButton != null)
		{
			JoinAreaButton = JoinButton;
		}

		// The cells are built once; later calls reuse them and change only the data they show.
		if (!GuildListScroll.IsInit)
		{
			GameObject prefabCellObject = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildJoinData") as GameObject;
			Cell_GuildJoinDataList = GuildListScroll.setUltimateScroll<Cell_GuildJoinData>(prefabCellObject, getGuildCount, setGuildCell);

			for (int i = 0; i < Cell_GuildJoinDataList.Count; i++)
			{
				Cell_GuildJoinDataList[i].DragScrollView.scrollView = GuildListScroll.ScrollView;
				Cell_GuildJoinDataList[i].DragScrollViewButton.scrollView = GuildListScroll.ScrollView;
				Cell_GuildJoinDataList[i].Cell_GuildListInfo = this;
			}
		}

		for (int i = 0; i < Cell_GuildJoinDataList.Count; i++)
		{
			// Each cell gets the tab that is selected at the time of this call.
			Cell_GuildJoinDataList[i].GuildNewTabType = SelectSortType;
			Cell_GuildJoinDataList[i].GuildJoinAreaButton = JoinAreaButton;
		}

		if (IsReposition)
		{
			// Returns to the top only when asked, as both tab callbacks do.
			GuildListScroll.ResetPosition(0);
		}
		GuildListScroll.CallNotiAllCell();
	}
}
