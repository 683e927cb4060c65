/*
 * Fills the boss info labels from the parent's BossInfo once per second. The remaining time label
 * is updated on every tick. HP, counts, level, finder nickname and the win/fail decoration are
 * redrawn only when the state changes, and on every tick during BATTLE, so those values keep
 * moving during battle.
 */
using UnityEngine;
using System.Collections;

public class AdventDungeonBossInfo : MonoBehaviour 
{
	IUseAdventBossInfo iuseAdventBossInfo;
	AdventBossData bossInfo;

	public UILabel lbRemainTime;
	public UILabel lbHp;
	public UILabel lbTryCount;
	public UILabel lbLevel;
	public UILabel lbUserNick;
	public UILabel lbJoinCount;
	public UISprite spWinFailDeco;
	public UISprite spHpAmount;


	bool bDid = false;

	AdventBossData.BossState currentState = AdventBossData.BossState.NONE;

	void OnEnable()
	{
		// Resetting to NONE on enable makes the first tick after reopening redraw every label.
		currentState = AdventBossData.BossState.NONE;
		bDid = false;

		iuseAdventBossInfo = GetComponentInParent<IUseAdventBossInfo>();

		StartCoroutine(Update_Status());
	}

	IEnumerator Update_Status()
	{
		while(true)
		{
			Do();
			yield return new WaitForSeconds(1f);
		}
	}

	public void Do()
	{
		bDid = true;

		bossInfo = iuseAdventBossInfo.BossInfo;

		if(bossInfo == null) return;

		SetLbString(lbRemainTime, bossInfo.BossRemainTime);
		// hide label current state
		lbRemainTime.cachedGameObject.SetActive(  bossInfo.BossRemainTime != "0" && bossInfo.State == AdventBossData.BossState.BATTLE);

		// The same state as last time skips the redraw, except in BATTLE.
		if(bossInfo == null || (bossInfo.State == currentState && currentState != AdventBossData.BossState.BATTLE)) return;

		currentState = bossInfo.State;

		if(spHpAmount != null)
		{
			// Remaining HP divided by full HP, capped at 1. For example, 2500 of 10000 gives 0.25.
			float fillAmount = (float)bossInfo.BossRemainHp / (float)bossInfo.BossFullHp;
			if(fillAmount > 1f) fillAmount = 1f;
			spHpAmount.fillAmount = fillAmount;
		}


		string str = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Advent_BossRemainHp"),
		                                               bossInfo.BossRemainHp.ToString(),
		                                               bossInfo.BossFullHp.ToString()).ToString();

		SetLbString(lbHp, str);

		str = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Advemt_BossTryCount"),
		                                        bossInfo.SelfJoinCount).ToString();

		SetLbString(lbTryCount, str);

		str = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Advent_BossLevel"),
		                                        bossInfo.BossLevel).ToString();
		
		SetLbString(lbLevel, str);

		str = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Advent_BossJoinCount"),
		                                        bossInfo.BossBattleJoinCount.ToString(),
		                                        bossInfo.BossBattleMaxJoinCount.ToString()).ToString();

		SetLbString(lbJoinCount, str.ToString());

		SetLbString(lbUserNick, bossInfo.BossFinderNickName);

		if(spWinFailDeco != null)
		{
			spWinFailDeco.cachedGameObject.SetActive(true);
			// Win and fail states pick their sprite. Any other state hides the decoration.
			switch(bossInfo.State)
			{
			case AdventBossData.BossState.SUC:
				spWinFailDeco.spriteName = "tx_succild";
				break;
			case AdventBossData.BossState.FAIL:
				spWinFailDeco.spriteName = "tx_faild";
				break;
			default:
				spWinFailDeco.cachedGameObject.SetActive(false);
				break;
			}
		}
	}

	/// <summary>
	/// Null labels are skipped, so any label field can be left unassigned in the scene.
	/// </summary>
	void SetLbString(UILabel _lb, string str)
	{
		if(_lb != null)
		{
			_lb.text = str;
		}
	}
}
