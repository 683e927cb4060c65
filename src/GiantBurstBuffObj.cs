/*
 * Plays a rage animation on a giant target, driven by fCurrentRate in the shared GiantBurstData.
 * StatusCheck polls that rate each frame and maps it to quarter bands. When the band changes, it
 * starts the coroutine whose name matches the Status value. Reaching the explosion band raises the
 * target's attack add rate, and OverridDisable subtracts the stored amount again. Polling stops
 * once the battle scene reports it is cleared.
 */
using System.Collections;
using Spine;
using UnityEngine;

public class GiantBurstBuffObj : BuffDebuffObj
{
	private enum Status
	{
		normal,
		iddle,
		first,
		second,
		third,
		explosion,
		rage
	}

	public SkeletonAnimation m_skAnim;

	private GiantBurstData g_bd;

	private int value;

	private Status eStatus_Now = Status.iddle;

	private Status eStatus_Next = Status.iddle;

	/// <summary>
	/// The skeleton stays disabled until the first rage band turns it on; the negative X scale
	/// mirrors the effect.
	/// </summary>
	public override void OverridEnable()
	{
		m_skAnim.enabled = false;
		g_bd = SingleInstance<GiantBattleData>.Instance.m_GiantBurstData;
		cachedTransform.localPosition = new Vector3(643f, 37f, 0f);
		cachedTransform.localScale = new Vector3(-2f, 2f, 1f);
		StartCoroutine(StatusCheck());
	}

	public override void OverridDisable()
	{
		m_Target.battleAddRate.att -= value;
	}

	public override void OverrideStart()
	{
	}

	private int CheckStatus_Low(float fRate)
	{
		return (int)((fRate - 0.25f) % 0.25f);
	}

	private IEnumerator normal()
	{
		m_skAnim.cachedGameObject.SetActive(false);
		yield return null;
	}

	private IEnumerator first()
	{
		m_skAnim.cachedGameObject.SetActive(true);
		m_skAnim.enabled = true;
		m_skAnim.state.SetAnimation(0, "rage1", true);
		yield return null;
	}

	private IEnumerator second()
	{
		m_skAnim.state.SetAnimation(0, "rage2", true);
		yield return null;
	}

	private IEnumerator third()
	{
		m_skAnim.state.SetAnimation(0, "rage3", true);
		yield return null;
	}

	private IEnumerator explosion()
	{
		m_skAnim.state.SetAnimation(0, "rage_explotion", true);
		yield return new WaitForSeconds(2f);
		m_skAnim.state.SetAnimation(0, "rage_explotion2", true);
		if (SingleInstance<GiantBattleData>.Instance.m_GiantBurstData != null)
		{
			// The bonus is basic attack times (weight - 1): 1000 with weight 1.5 adds 500. It is
			// stored in value so disabling removes the same amount.
			value = (int)((float)m_Target.resultAttBasicSetting * (SingleInstance<GiantBattleData>.Instance.m_GiantBurstData.m_Power_Weight - 1f));
			m_Target.battleAddRate.att += value;
		}
		SingleInstance<BattleDataManager>.Instance.getSceneControl().giantStartEffect.StartGiantEffect(false, true, 600f);
	}

	private IEnumerator StatusCheck()
	{
		// Bands: below 0.25 normal, then first, second and third per quarter, and 1 or more
		// explosion.
		yield return null;
		while (true)
		{
			if (SingleInstance<BattleSceneManager>.Instance.bIsCleared)
			{
				break;
			}
			if (g_bd.fCurrentRate < 0.25f)
			{
				eStatus_Next = Status.normal;
			}
			if (g_bd.fCurrentRate >= 0.25f && g_bd.fCurrentRate < 0.5f)
			{
				eStatus_Next = Status.first;
			}
			else if (g_bd.fCurrentRate >= 0.5f && g_bd.fCurrentRate < 0.75f)
			{
				eStatus_Next = Status.second;
			}
			else if (g_bd.fCurrentRate >= 0.75f && g_bd.fCurrentRate < 1f)
			{
				eStatus_Next = Status.third;
			}
			else if (g_bd.fCurrentRate >= 1f)
			{
				eStatus_Next = Status.explosion;
			}
			// eStatus_Next only takes values that have a matching method. Because both status
			// fields start as iddle, the first poll always starts one.
			if (eStatus_Now != eStatus_Next)
			{
				eStatus_Now = eStatus_Next;
				StartCoroutine(eStatus_Next.ToString());
			}
			yield return null;
		}
		// On clear, hides the animation and stops every coroutine, including this one.
		m_skAnim.cachedGameObject.SetActive(false);
		StopAllCoroutines();
	}
}
