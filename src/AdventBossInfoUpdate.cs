/*
 * Polls the parent's boss info every half second while it is in CAL_TOTAL. When the remaining time
 * reaches zero, it starts CheckTimeStateUpdate once and stops. It waits while the info is null,
 * and it stops as soon as the state is anything other than CAL_TOTAL.
 */
using UnityEngine;
using System.Collections;

public class AdventBossInfoUpdate : MonoBehaviour
{

	IUseAdventBossInfo bossUse;
	CommonStruct.TimeChecker_ByCurrent Checker = new CommonStruct.TimeChecker_ByCurrent(30, false);
	CommonStruct.TimeChecker_ByCurrent Checker5Min = new CommonStruct.TimeChecker_ByCurrent(300, false);


	void Awake()
	{
		bossUse = GetComponentInParent<IUseAdventBossInfo>();
	}

	void OnEnable()
	{
		StartCoroutine(CheckRemainTime());
	}

	IEnumerator CheckRemainTime()
	{
		while(true)
		{
			if(bossUse.BossInfo == null)
			{
				yield return new WaitForSeconds(.5f);
				continue;
			}

			if(bossUse.BossInfo.State != AdventBossData.BossState.CAL_TOTAL) 
				break;

			if(bossUse.BossInfo.BossRemainTimeSpan.TotalSeconds <= 0)
			{
				StartCoroutine(bossUse.BossInfo.CheckTimeStateUpdate());
				break;
			}

			yield return new WaitForSeconds(.5f);
		}
	}
}
