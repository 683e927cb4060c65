/*
 * Feeds a list of guild members into a recycling UltimateScroll. The scroll calls getGuildCount
 * for the row count and setGuildCell to bind a data index to one of its pooled cells.
 * setGuildMemberList swaps in the new list, builds the scroll the first time, then refreshes every
 * cell and re-applies the highlights.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Cell_GuildMemberList : Common_Init
{
	[SerializeField]
	private UltimateScroll GuildMemberScroll;

	private List<GuildMemberData> GuildMemberDataList;
	private List<Cell_GuildMemberData> Cell_GuildMemberDataList;

	#region Init

	protected override void onInit()
	{
		base.onInit();

		GuildMemberDataList = new List<GuildMemberData>();
	}

	protected override void onStart()
	{
		base.onStart();

		SingleInstance<GuildManager>.Instance.Cell_GuildInfoArea.IsGuildMemberListShowStatus = false;
	}

	#endregion

	#region UltimateScroll Setting

	int getGuildCount()
	{
		return GuildMemberDataList.Count;
	}

	void setGuildCell(int CellIndex, int index)
	{
		Cell_GuildMemberDataList[CellIndex].TargetData = GuildMemberDataList[index];
	}

	#endregion

	#region Common

	public void setGuildMemberList(bool IsReposition = true, List<GuildMemberData> memberList = null)
	{
		// Only a different list clears the old one, and the old list object itself is emptied, so
		// anything else holding it also sees it empty.
		if (GuildMemberDataList != memberList)
			GuildMemberDataList.Clear();
		// A null argument becomes an empty list, so getGuildCount returns 0.
		GuildMemberDataList = memberList ?? new List<GuildMemberData>();

		// Runs only the first time: it creates the cell pool and points each cell's drag handling
		// at the scroll view.
		if (!GuildMemberScroll.IsInit)
		{
			var prefabCellObject = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberData") as GameObject;
			Cell_GuildMemberDataList = GuildMemberScroll.setUltimateScroll<Cell_GuildMemberData>(prefabCellObject,
				getGuildCount, setGuildCell);

			for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
			{
				Cell_GuildMemberData _cellView = Cell_GuildMemberDataList[i];
				_cellView.DragScrollView.scrollView = GuildMemberScroll.ScrollView;
			}
		}

		// Rebinds all cells to the new data and scrolls back to the start.
		GuildMemberScroll.CallNotiAllCell();
		GuildMemberScroll.ScrollView.ResetPosition();

		// Re-applies the highlight on every pooled cell, based on each cell's current data.
		for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
		{
			Cell_GuildMemberData _cellView = Cell_GuildMemberDataList[i];
			_cellView.UpdateSelectedBgStatus();
		}
	}

	#endregion
}
