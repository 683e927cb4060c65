/*
 * Shows a horizontal skill-range sprite for one creature and keeps marking the creatures that fall
 * inside that range. SetSkillRangeView first stops whatever the scene's range effect was showing.
 * It then sizes and mirrors the sprite from the creature's maximum skill range and starts
 * UpdateSearchTarget. That coroutine repeats every 0.15 seconds: it moves the sprite to the
 * creature, turns off the highlight on the previous targets and highlights a fresh search result.
 * SetStopView ends the loop, collapses the sprite and unhighlights the last targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillRangeEffect : MonoBehaviour
{
	public UIPanel skillRangePanel;
	public UISprite skillRangeSprite;
	public CreatureBasic attackerCreature;
	/// <summary>
	/// Holds the last search result so that the next pass, or SetStopView, can turn off the
	/// highlights it set; each pass replaces it rather than merging.
	/// </summary>
	List<DistanceCreature> skillRangeTargetList = new List<DistanceCreature>();

	public void SetSkillRangeBasic()
	{
		// Zero width, height and alpha hide the sprite without deactivating it.
		skillRangePanel.sortingOrder = 1;
		skillRangeSprite.width  = 0;
		skillRangeSprite.height = 0;
		skillRangeSprite.alpha  = 0;
	}

	public void SetSkillRangeView( CreatureBasic targetCreature )
	{
        // Must run before SetSkillRangeListClear, because SetStopView does nothing once
        // attackerCreature is null.
        SingleInstance<BattleDataManager>.Instance.getSceneControl().skillRangeEffect.SetStopView();
		SetSkillRangeListClear();

		if (targetCreature == null || targetCreature.IsDead)
		{
			return;
		}

		SingleInstance<BattleDataManager>.Instance.getSceneControl().skillRangeEffect.SetStopView();

		attackerCreature = targetCreature;
		int skillRange   = targetCreature.actionDector.actionDistance.SkillMaxRange;

		if (targetCreature.isOriginAliance())
		{
			skillRangeSprite.cachedTransform.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			// Mirroring on x makes the range extend the other way for creatures that are not on
			// the original alliance side.
			skillRangeSprite.cachedTransform.localScale = new Vector3(-1, 1, 1);
		}

		// A range of zero or less only hides the sprite, and the previous width and height are
		// left as they were.
		if (skillRange <= 0)
		{
			skillRangeSprite.alpha  = 0;
		}
		else
		{
			// For example, a SkillMaxRange of 300 gives a sprite 300 wide and 250 high.
			skillRangeSprite.width  = skillRange;
			skillRangeSprite.height = 250;
			skillRangeSprite.alpha  = 1;
        }

		// The coroutine is started by name so that the name-based StopCoroutine calls can end it;
		// stopping first keeps a single loop running.
		StopCoroutine("UpdateSearchTarget");
		StartCoroutine("UpdateSearchTarget", targetCreature);
	}

	public void SetStopView()
	{
		if (attackerCreature == null)
		{
			return;
		}

		StopCoroutine("UpdateSearchTarget");

		SetSkillRangeBasic();


		if (skillRangeTargetList != null)
		{
			for (int j = 0; j < skillRangeTargetList.Count; ++j)
			{
				skillRangeTargetList[j].targetCreature.SetSkillTargetEffect(attackerCreature, false);
			}

			SetSkillRangeListClear();
        }
    }

	void SetSkillRangeListClear()
	{
		if (skillRangeTargetList != null)
		{
			skillRangeTargetList.Clear();
		}
		attackerCreature = null;
	}

	IEnumerator UpdateSearchTarget( CreatureBasic attackerCreature )
	{
		// The parameter shadows the field, so the loop keeps following the creature it was started
		// with even after the field is cleared.
		Transform thisTransform = skillRangeSprite.cachedTransform;

		while (true)
		{
            // 소유자 위치 따라가기
            thisTransform.localPosition = attackerCreature.cachedTransform.localPosition;

			if (skillRangeTargetList != null)
			{
				for (int i = 0; i < skillRangeTargetList.Count; ++i)
				{
                    DistanceCreature targetInfo = skillRangeTargetList[i];
                    // Old targets are cleared before the list is replaced, so creatures that have
                    // left the range lose their highlight.
                    targetInfo.targetCreature.SetSkillTargetEffect(attackerCreature, false);
				}
            }

            skillRangeTargetList = attackerCreature.actionDector.SkillTargetSearch();

            if (skillRangeTargetList != null)
            {
				for (int i = 0; i < skillRangeTargetList.Count; ++i)
				{
                    DistanceCreature targetInfo = skillRangeTargetList[i];
                    targetInfo.targetCreature.SetSkillTargetEffect(attackerCreature, true);
				}
            }

			yield return new WaitForSeconds(0.15f);
        }
    }
} // SkillRangeEffect
