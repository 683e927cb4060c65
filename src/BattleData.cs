/*
 * Shows the battle statistics of up to three creatures, one label row per slot. SetCreatureInfo
 * skips null creatures, leaving their rows unchanged, and passes each other creature with its slot
 * number to setBattleDataInfo.
 */
using UnityEngine;

public class BattleData : Common_Cached
{
	public UILabel[] Cha1DataInfoLabels = null;
	public UILabel[] Cha2DataInfoLabels = null;
	public UILabel[] Cha3DataInfoLabels = null;
	public UISprite ChaImg1 = null;
	public UILabel ChaLv1 = null;
	public UILabel ChaStarCount1 = null;
	public UISprite ChaImg2 = null;
	public UILabel ChaLv2 = null;
	public UILabel ChaStarCount2 = null;
	public UISprite ChaImg3 = null;
	public UILabel ChaLv3 = null;
	public UILabel ChaStarCount3 = null;
	
	public void SetCreatureInfo(bool isWin, Creature infoAbility1, Creature infoAbility2, Creature infoAbility3)
	{
		if(infoAbility1 != null)
		{
			setBattleDataInfo(1,infoAbility1);
		}
		
		if(infoAbility2 != null)
		{
			setBattleDataInfo(2,infoAbility2);
		}
		
		if(infoAbility3 != null)
		{
			setBattleDataInfo(3,infoAbility3);
		}
	}
	
	private void setBattleDataInfo(int charPos, Creature targetAbility)
	{
		UILabel[] targetLabels = null;
		
		// A slot outside 1 to 3 leaves targetLabels null, so nothing is written.
		switch(charPos)
		{
			case 1: {targetLabels = Cha1DataInfoLabels;} break;
			case 2: {targetLabels = Cha2DataInfoLabels;} break;
			case 3: {targetLabels = Cha3DataInfoLabels;} break;
		}
		
		if(targetLabels != null)
		{
			// Each row needs at least five labels, in this order: attack damage, critical count,
			// HP recovered, HP taken and block count.
			targetLabels[0].text = targetAbility.mBattleDataInfo.attDamage.ToString();
			targetLabels[1].text = targetAbility.mBattleDataInfo.criticalCount.ToString();
			targetLabels[2].text = targetAbility.mBattleDataInfo.recoverHp.ToString();
			targetLabels[3].text = targetAbility.mBattleDataInfo.damagedHp.ToString();
			targetLabels[4].text = targetAbility.mBattleDataInfo.blockCount.ToString();
		}
	}
}
