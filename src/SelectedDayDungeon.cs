/*
 * Holds the current day-dungeon selection and decides whether the selected level can be entered.
 * When no tries are left, it offers to buy one.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class SelectedDayDungeon
{
	public SpecialDungeon m_DayDungeon;
	public SpecialDungeon.DungeonObject m_dayDungeonSelected;
	public SpecialDungeon.DungeonLevel m_selectedLevelDungeon;
	public Cell_DayDungeon_Detail m_selectedCell;
	public bool bIsCleared = false;

	public bool IsAbleToEnter(bool bIsMsgWith = true)
	{
		// A level that is not open is refused without any message.
		if (!m_selectedLevelDungeon.IsOpened)
		{
			return false;
		}

		if(m_DayDungeon.getChance(m_dayDungeonSelected.attType) <= 0)
		{
			// When bIsMsgWith is false the caller gets false with no popup, for silent checks.
			if (bIsMsgWith == false)
				return false;

			// The charge popup calls buyDayDungeonChance if the player confirms, priced in cash at
			// the dungeon's chargeValue. Entry is still refused here either way.
			PopupInstance<Popup_Confirm>.Show()
				.setPopupConfirmPrice(string.Empty, Color.white,
				SingleInstance<StringManager>.Instance.getString("MSG_DAYDUNGEON_CHANCE_LEACK"),
				SingleInstance<StringManager>.Instance.getString("CHARGE"),
				buyDayDungeonChance, Item.ENUM_ITEM_BUY_TYPE.CASH, m_dayDungeonSelected.chargeValue);

			return false;
		}

		return true;
	}

	private static System.Action<JSONNode> bfp;
	private void buyDayDungeonChance()
	{
		Dictionary<string, string> requestParams = new Dictionary<string, string>();
		requestParams.Add("dungeon_id", m_dayDungeonSelected.id.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi(
			  "game_daydungeon/daydungeon_charge_chance.php", requestParams, delegate (JSONNode obj) {
				  PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_CONFIRM_DAYDUNGEON_CHARGE"));
				  return;
			  });
	}
}
