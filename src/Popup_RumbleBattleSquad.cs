/*
 * Shows a strip of creature thumbnail cells for a rumble battle squad. onInit creates
 * Popup_RumbleBattle.MaxTeamCount cells under CreatureGrid, sizes the background to 120 units per
 * cell plus 240, and places ExitBtn near the right edge. onStart lays out the grid and wires each
 * cell's click to open the creature book. Assigning UserSquadList fills the cells in order, so it
 * needs the cells onInit builds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_RumbleBattleSquad : PopupInstance<Popup_RumbleBattleSquad>
{
	private UISprite BgSprite;

	private List<Creature> _UserSquadList;

	private List<Cell_CreatureThum> CreatureCellList;

	public UIGrid CreatureGrid;

	public UIButton ExitBtn;

	static Popup_RumbleBattleSquad()
	{
		PopupInstance<Popup_RumbleBattleSquad>._IsPreventTouch = false;
		PopupInstance<Popup_RumbleBattleSquad>._IsBg = false;
		PopupInstance<Popup_RumbleBattleSquad>._IsBgExit = false;
		PopupInstance<Popup_RumbleBattleSquad>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleSquad";
	}

	public override Vector3 PopupPos
	{
		set
		{
			// Subtracts the exit button's local x from the requested x, offsetting the whole popup
			// by the button's position.
			Vector3 pos = value;
			pos.x -= ExitBtn.cachedTransform.localPosition.x;
			base.PopupPos = pos;
		}
	}

	public List<Creature> UserSquadList
	{
		get
		{
			return _UserSquadList;
		}
		set
		{
			_UserSquadList = value;
			// Cells past the end of the list are cleared. For example, 3 creatures in 5 cells
			// leave cells 3 and 4 empty; a null list clears every cell.
			if (UserSquadList != null)
			{
				for (int i = 0; i < CreatureCellList.Count; i++)
				{
					if (UserSquadList.Count > i)
					{
						CreatureCellList[i].UserCreature = UserSquadList[i];
					}
					else
					{
						CreatureCellList[i].UserCreature = null;
					}
				}
			}
			else
			{
				for (int j = 0; j < CreatureCellList.Count; j++)
				{
					CreatureCellList[j].UserCreature = null;
				}
			}
		}
	}

	protected override void onInit()
	{
		base.onInit();
		BgSprite = GetComponent<UISprite>();
		CreatureCellList = new List<Cell_CreatureThum>();
		int num = 120;
		GameObject original = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
		for (int i = 0; i < Popup_RumbleBattle.MaxTeamCount; i++)
		{
			Cell_CreatureThum component = NGUITools.AddChild(CreatureGrid.cachedGameObject, original).GetComponent<Cell_CreatureThum>();
			component.TeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
			if (i == Popup_RumbleBattle.MaxTeamCount - 1)
			{
				component.IsLastCell = true;
			}
			CreatureCellList.Add(component);
		}
		EventDelegate item = new EventDelegate(this, "onClickExit");
		ExitBtn.onClick.Add(item);
		// For example, 5 cells give a width of 840. The exit button then sits at 420 - 20 - half
		// its sprite width, all in integer division.
		BgSprite.width = num * Popup_RumbleBattle.MaxTeamCount + 240;
		ExitBtn.cachedTransform.localPosition = new Vector3(BgSprite.width / 2 - 20 - ExitBtn.BtnSprite.width / 2, 0f, 0f);
	}

	protected override void onStart()
	{
		base.onStart();
		CreatureGrid.Reposition();
		// Shifts the grid so its cells start 20 units inside the background's left edge, using
		// integer division of width and cell span.
		CreatureGrid.cachedTransform.localPosition = new Vector3(-BgSprite.width / 2 + 20 + 120 * Popup_RumbleBattle.MaxTeamCount / 2, CreatureGrid.cachedTransform.localPosition.y, 0f);
		for (int i = 0; i < CreatureCellList.Count; i++)
		{
			CreatureCellList[i].ActiveButton(true);
			EventDelegate item = new EventDelegate(this, "onClickCell");
			// Each delegate carries its own cell, so onClickCell knows which thumbnail was tapped.
			item.parameters[0].value = CreatureCellList[i];
			CreatureCellList[i].button.onClick.Add(item);
		}
	}

	private void onClickCell(Cell_CreatureThum cell)
	{
		// Empty cells ignore clicks. Filled cells open the creature book with the whole squad list
		// alongside the chosen creature.
		if (cell.UserCreature != null)
		{
			PopupInstance<Popup_CreatureBook>.Show().setPopup(cell.UserCreature, UserSquadList, false);
		}
	}
}
