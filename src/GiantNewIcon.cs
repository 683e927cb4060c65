/*
 * Shows the marker when the player has enough giant pieces to buy any giant in their list. The
 * static IsResult separately answers whether one giant skill of a given kind can be upgraded with
 * current giant points.
 */
using UnityEngine;
using Strings;

public class GiantNewIcon : NewIcon
{
	protected override void UpdateNewIcon()
	{
		// 새로운 거인 발견
		bool bNewGiant = false;

		System.Collections.Generic.List<Giant> rgiantList = MonoSingleInstance<AccountManager>.Instance.Player.GiantList;
		// Stops at the first giant whose piece cost is covered; an empty list leaves the marker
		// off.
		for (int i = 0; i < rgiantList.Count; i++)
		{
			if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE, rgiantList[i].GiantBuyPiece, false) == true)
			{
				bNewGiant = true;
				break;
			}
		}

		IsNew = bNewGiant;
	}

	public static bool IsResult(Giant giant, Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE Type)
	{
		bool bSkillUpgrade = false;
		
		int nowLevel = 0;
		// Any type without a case leaves nowLevel at 0, so the price for level 0 is used.
		switch (Type)
		{
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL: nowLevel = giant.GiantSkillLevel; break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE: nowLevel = giant.GiantPassiveLevel; break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE: nowLevel = giant.UserGiantGaugeLevel; break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME: nowLevel = giant.UserGiantSummonTimeLevel; break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT: nowLevel = giant.UserGiantBattlePointLevel; break;
		}
		
		// Example: at level 4 with cap 5 and points at least getSkillPrice(4), this is true; at
		// level 5 it is false whatever the points.
		bSkillUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.GiantPoint.Value >= Giant.getSkillPrice(nowLevel) && nowLevel < Giant.GiantSkillUpgradeMax;
		
		return bSkillUpgrade;
	}
}
