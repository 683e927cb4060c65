/*
 * Shows a floating status bar above one battle creature: an HP gauge that animates toward the
 * creature's current HP, an attribute icon, a skill-name banner that fades out, and status-effect
 * animations on the creature's extra skeletons. setCreature binds the creature and starts
 * UpdateRator. Each frame, UpdateRator repositions the bar from the creature's collider and
 * restarts AmountHpAction when HP changes. It hides the bar shortly after death, and ends and
 * switches the object off once the creature is gone or inactive. SetSkillInfo fills the banner and
 * runs SkillEffectRator. Coroutines are started and stopped by name, so restarting one ends its
 * earlier run, and DestroyObj detaches the Spine End handler before destroying the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleStatus : Common_Cached
{	
	public Transform thisTransform;

	public bool isAutoHeightUsing	= false;

	/// <summary>
	/// Bound by setCreature; UpdateRator treats a null or inactive creature as the end of this
	/// bar's life.
	/// </summary>
	CreatureBasic creature;

	Transform creatureTransform;

	public EtcOptionViewer etcViewer;
		
	public UISprite hp;	
	public UISprite hpEffect;
	
	public UISprite skillBgSprite;
	public UILabel skillLabel;
	public UIPanel skillInfoPanel;
	public UISprite typeSprite;

	/// <summary>
	/// Last HP fraction the gauge animated to, compared with the creature's hpAmount every frame;
	/// setCreature resets it to 0 so the first update re-syncs the gauge.
	/// </summary>
	float prevHpAmount = 0.0f;

	bool checkPosition = false;

	string strValueInfo = "{0}";
	string strValueInfo1 = "{0}";

	string strSkill_text_bg_01 = "skill_text_bg_01";
	string strSkill_text_bg_02 = "skill_text_bg_02";

	string strSkillEffectRator = "SkillEffectRator";
	/// <summary>
	/// Set when the creature dies so waitForOutStatus is started only once per death.
	/// </summary>
	bool isOutStatus = false;

	bool isGiantBattleStatus = false;
	UIWidget[] battleWigets;
	float followValueY = 0.0f;

    /// <summary>
    /// Binds this bar to a creature and restarts its update loop. With isGiantView true it only
    /// hides the bar and returns, leaving the current binding as it was.
    /// </summary>
    public void setCreature(CreatureBasic creature, bool isGiantView = false)
    {
		if(isGiantView == true)
		{
			if(this.cachedGameObject.activeSelf == true)
			{
				this.cachedGameObject.SetActive(false);
			}
			return;
		}
		else
		{
			this.cachedGameObject.SetActive(true);
		}

		this.isGiantBattleStatus = isGiantView;

		// A pending hide from an earlier creature's death is cancelled so a reused bar isn't
		// switched off later.
		StopCoroutine("waitForOutStatus");
		isOutStatus = false;

		this.thisTransform = this.cachedTransform;

		this.creatureTransform = creature.cachedTransform;

		// Detaching from the previous creature's End event keeps its animation ends from reaching
		// this bar; DestroyObj does the same on teardown.
		if(this.creature != null)
		{
			this.creature.etcSkeleton2.state.End -= new Spine.AnimationState.StartEndDelegate(EtcSkeletonAnimation2_End);
		}

        this.creature = creature;
        creature.etcSkeleton2.state.events.Clear(true);
		creature.etcSkeleton2.state.End += new Spine.AnimationState.StartEndDelegate(EtcSkeletonAnimation2_End);

		skillBgSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		skillBgSprite.alpha = 0;
		skillLabel.alpha = 0;

		var sortingOrder = creature.aniSortOrder + creature.ability.CharTag;

		skillBgSprite.depth = sortingOrder;
		// The label sits one depth above the banner so it draws on top of it.
		skillLabel.depth = sortingOrder + 1;

		// Enemies get the banner mirrored on x; SkillEffectRator re-applies the scale for each
		// side every time it runs.
		if(creature.isOriginAliance() != true)
		{
			skillBgSprite.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
			skillLabel.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
		}

		isOutStatus = false;
		
		prevHpAmount = 0f;
		
    	etcViewer.SetInfos(creature);
		
		if(creature.isOriginAliance() == true)
		{
			this.hp.spriteName = "hp_gauge_mini2";
			this.hpEffect.spriteName = "hp_gauge_mini1";
		}
		else
		{
			hp.spriteName =  "hp_gauge_mini1";
			this.hpEffect.spriteName = "hp_gauge_mini2";
		}

		string attributeName = string.Empty;

		// An attribute not listed here leaves the sprite name empty.
		switch(creature.ability.Attribute)
		{
			case Creature.ENUM_CREATURE_ATTRIBUTE.DARK:
				attributeName = "DARK";
			break;
			case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
				attributeName = "EARTH";
			break;
			case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
				attributeName = "FIRE";
			break;
			case Creature.ENUM_CREATURE_ATTRIBUTE.LIGHT:
				attributeName = "LIGHT";
			break;
			case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
				attributeName = "WATER";
			break;
		}

		typeSprite.spriteName = attributeName;

		var monsterScript = creature.creatureMonsterScript;

		if(isGiantView == true)
		{
			StopCoroutine("bossBattleStatusFollowRator");
			StartCoroutine("bossBattleStatusFollowRator");
		}

		// StartUpdateRutine stops any running UpdateRator first, so rebinding never leaves two
		// loops running.
		StartUpdateRutine();
		etcViewer.ResetOptionViewer();
	}

	/// <summary>
	/// Enlarges the bar five times and pins it above the follow camera every frame at 200 units per
	/// unit of orthographic size, so a size of 3 puts it 600 up; it runs until stopped by name.
	/// </summary>
	IEnumerator bossBattleStatusFollowRator()
	{
		var cameraTransform = SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.cachedTransform;
		var cameraInfo = SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.thisCamera;
		thisTransform.localScale = new Vector3(5f, 5f, 1f);

		while(true)
		{
			thisTransform.localPosition = cameraTransform.localPosition + new Vector3(0f, 200f * cameraInfo.orthographicSize, 0f);
			yield return null;
		}
	}

	public bool ableUpdate()
	{
		if(creature != null && creature.cachedGameObject.activeSelf == true)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Animates the gauge from its current fill to hpAmount over 0.5 s of unscaled time, as timer
	/// advances at twice the frame time. On a drop from 0.8 to 0.5 the effect sprite jumps to 0.5
	/// while hp slides down; on a rise from 0.3 to 0.6 both start at 0.3 and climb together.
	/// </summary>
	IEnumerator AmountHpAction(float startValue)
	{
		float timer = 0.0f;
		
		float StartVal = hp.fillAmount;
		float EndVal = creature.battleOrigin.hpAmount;
		
		// Recording the target at once keeps UpdateRator from restarting this animation on every
		// frame while it runs.
		prevHpAmount = EndVal;
		var hpSprite = this.hp;
		var effectSprite = this.hpEffect;
		
		bool isPlusHp = false;
		if(StartVal < EndVal)
		{
			isPlusHp = true;
			effectSprite.fillAmount = StartVal;
		}
		else
		{
			effectSprite.fillAmount = EndVal;
		}
		
		while(true)
		{
			timer += Time.unscaledDeltaTime * 2.0f;
			float toAmount = Mathf.Lerp(StartVal, EndVal, timer);
			
			hpSprite.fillAmount = toAmount;
			
			if(isPlusHp == true)
			{
				effectSprite.fillAmount = toAmount;
			}
			
			
			if(timer >= 1)
			{
				break;
			}
			yield return null;
		}
	}

	IEnumerator UpdateRator()
	{
		string strAmountHpAction = "AmountHpAction";

		string strWaitForOutStatus = "waitForOutStatus";

		while(true)
		{
			yield return null;

			if(ableUpdate() == true)
			{
				// The skill panel shows when the skill is ready; otherwise it is hidden only while
				// the battle manager's isSkillReadyStopIng flag is set.
				if(creature.isSkillReady == true)
				{
					skillInfoPanel.alpha = 1;
				}
				else
				{
					if(SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng == true)
					{
						skillInfoPanel.alpha = 0;
					}
					else
					{
						skillInfoPanel.alpha = 1;
					}
				}

				setAutoPos();

				if(prevHpAmount != creature.battleOrigin.hpAmount)
				{
					StopCoroutine(strAmountHpAction);
					StartCoroutine(strAmountHpAction, prevHpAmount);
				}

				if(creature.IsDead == true && isOutStatus == false)
				{
					isOutStatus = true;
					StartCoroutine(strWaitForOutStatus);
				}
			}
			else
			{
				// Deactivating the GameObject also stops this behaviour's other coroutines, as
				// Unity does for inactive objects.
				this.cachedGameObject.SetActive(false);
				break;
			}
		}
	}

	/// <summary>
	/// Gives 0.6 s after death before the bar disappears.
	/// </summary>
	IEnumerator waitForOutStatus()
	{
		yield return new WaitForSeconds(0.6f);

		this.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Places the bar above the creature's collider, only when isGiantBattleStatus is false. With
	/// collider height 100, scale y 1 and offset (10, 5), an ally gets x minus 10 and y plus (50 +
	/// 20) * 1 + 5 = 75; an enemy adds the x offset instead.
	/// </summary>
	void setAutoPos()
	{
		if(isGiantBattleStatus == false)
		{
			BoxCollider2D boxCol = creature.CreatureCol;

			Vector3 lastPosition = creatureTransform.localPosition;
			
			if(creature.isOriginAliance() == true)
			{
				lastPosition.x -= boxCol.offset.x;
			}
			else
			{
				lastPosition.x += boxCol.offset.x;
			}
			
			followValueY = (creature.CreatureCol.size.y * 0.5f + 20f) * creatureTransform.localScale.y;

			lastPosition.y += followValueY + boxCol.offset.y;
			thisTransform.localPosition = lastPosition;
		}
	}

	/// <summary>
	/// Checks stun, provoke, blind, silent and captivate in that order and plays a looping
	/// animation on etcSkeleton1 track 0 for the first one present, naming it by formatting a
	/// number through strValueInfo. The skeleton is then made opaque, otherwise fully transparent.
	/// The checks don't depend on the list entry, so the list only decides whether they run, and an
	/// empty list hides the skeleton. Returns whether an animation was set.
	/// </summary>
	public bool addEtcOptionAniEffect()
	{
		bool isAddOptionEffect = false;
		bool isResultEmptyAni = false;
		var EtcOptionOrderList = creature.getEtcOptionTypeList();
		for(int ii=0; ii<EtcOptionOrderList.Count; ii++)
		{
			var nn_code = EtcOptionOrderList[ii];
			if(creature.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_STUN))
			{
				creature.etcSkeleton1.state.SetAnimation(0, CommonNew.StrBuilder.AppendFormat(strValueInfo, 1).ToString(), true);
				isResultEmptyAni = isAddOptionEffect = true;
			}
			else if(creature.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_PROVOKE))
			{
				creature.etcSkeleton1.state.SetAnimation(0, CommonNew.StrBuilder.AppendFormat(strValueInfo, 43).ToString(), true);
				isResultEmptyAni = isAddOptionEffect = true;
			}
			else if(creature.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_BLIND))
			{
				creature.etcSkeleton1.state.SetAnimation(0, CommonNew.StrBuilder.AppendFormat(strValueInfo, 14).ToString(), true);
				isResultEmptyAni = isAddOptionEffect = true;
			}
			else if(creature.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_SILENT))
			{
				creature.etcSkeleton1.state.SetAnimation(0, CommonNew.StrBuilder.AppendFormat(strValueInfo, 36).ToString(), true);
				isResultEmptyAni = isAddOptionEffect = true;
			}
			else if(creature.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_CAPTIVATE))
			{
				creature.etcSkeleton1.state.SetAnimation(0, CommonNew.StrBuilder.AppendFormat(strValueInfo, 47).ToString(), true);
				isResultEmptyAni = isAddOptionEffect = true;
			}
			
			if(isAddOptionEffect == true)
			{
				break;
			}
		}
		
		if(isResultEmptyAni == true)
		{
			creature.etcSkeleton1.SpineColor = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			creature.etcSkeleton1.SpineColor = new Color(1f, 1f, 1f, 0f);
		}
		
		return isResultEmptyAni;
	}

	/// <summary>
	/// Re-evaluates the options, so a remaining effect keeps playing and none left hides the
	/// skeleton.
	/// </summary>
	public void removeEtcOptionAniEffect()
	{
		addEtcOptionAniEffect();
	}

	/// <summary>
	/// Hides etcSkeleton2 by zero alpha whenever any animation on it ends.
	/// </summary>
	public void EtcSkeletonAnimation2_End(Spine.AnimationState state, int trackIndex)
	{
		creature.etcSkeleton2.SpineColor = new Color(1f, 1f, 1f, 0f);
	}

	public void StartUpdateRutine()
	{
		StopUpdateRutine();
		StartCoroutine("UpdateRator");
	}

	public void StopUpdateRutine()
	{
		StopCoroutine("UpdateRator");
	}

	public void SetSkillInfo(string strInfo, int sortingOrder = 1001)
	{
		// Returns early when inactive or unbound, since Unity can't start coroutines on an
		// inactive object.
		if(this.cachedGameObject.activeSelf == false || creature == null)
		{
			return;
		}

		// One above OrderBattleStatus, the order BattleStatusArea gives the shared status panel,
		// so the skill text sorts above it.
		skillInfoPanel.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderBattleStatus + 1;

		skillLabel.text = CommonNew.StrBuilder.AppendFormat(strValueInfo1, strInfo).ToString();

		if(creature.isOriginAliance() == true)
		{
			skillBgSprite.spriteName = strSkill_text_bg_01;
			skillLabel.color = new Color(0.38039216f, 0f, 0f);
		}
		else
		{
			skillBgSprite.spriteName = strSkill_text_bg_02;
			skillLabel.color = new Color(1f, 0.68235296f, 0f);
		}

		// The banner is 100 units wider than the label text.
		skillBgSprite.width = skillLabel.width + 100;
		
		// Restarting cuts short a fade still running from the previous skill.
		StopCoroutine(strSkillEffectRator);
		StartCoroutine(strSkillEffectRator);
	}
	
	/// <summary>
	/// Shows the banner at full alpha with a ping-pong pulse, holds it 1.5 s and fades it over 1 s,
	/// all in unscaled time.
	/// </summary>
	IEnumerator SkillEffectRator()
	{
		skillBgSprite.alpha = 1;
		skillLabel.alpha = 1;

		if(creature.isOriginAliance() == true)
		{			
			skillBgSprite.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			skillLabel.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{

			skillBgSprite.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
			skillLabel.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
		}

		StaticCoroutine.Instance.PingPong(skillBgSprite.cachedGameObject, 0f, false, true, null, 0f);

		var delayTime = 0f;
		
		while(true)
		{
			delayTime += Time.unscaledDeltaTime;
			
			if(delayTime >= 1.5f)
				break;
			
			yield return null;
		}

		var lerpTime = 1.0f;
		var currentLerpTime = 0f;
		

		var startAlpha = 1.0f;
		var endAlpha = 0.0f;
		
		while(true)
		{
			bool isFinish = false;
			
			currentLerpTime += Time.unscaledDeltaTime; // 1초기준 lerp;
			
			if(currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			
			var t = currentLerpTime / lerpTime;
			// Ease-in curve: t = 0.5 becomes 1 - cos(pi/4) ≈ 0.29, so alpha is still about 0.71
			// halfway through.
			t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			
			var toValue = Mathf.Lerp(startAlpha, endAlpha, t);
			
			skillBgSprite.alpha = toValue;
			skillLabel.alpha = toValue;
			
			if(isFinish == true)
			{
				skillBgSprite.alpha = endAlpha;
				skillLabel.alpha = endAlpha;
				break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Stops every coroutine and detaches the Spine handler before destroying the option viewer and
	/// this object.
	/// </summary>
	public void DestroyObj()
	{
		StopAllCoroutines();
		if(creature != null)
		{
			creature.etcSkeleton2.state.End -= new Spine.AnimationState.StartEndDelegate(EtcSkeletonAnimation2_End);
		}
		creature = null;
		etcViewer.DestroyObj();
		Destroy(cachedGameObject);
	}
}
