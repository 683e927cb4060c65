/*
 * Sets a battle creature up and runs its combat. Start and initDataStart register colliders, hook
 * Spine callbacks and precompute durations, done counts and damage rates; setCreatureOn and
 * AutoControl switch the AI on. An add-force system drives knockback bursts. OnClick_Skill1
 * validates a skill with numeric codes, setSkillAction casts it under a global pause, and cooldown
 * coroutines count down. Damage flows through setDamaged, damagedRutine, damagedAbleRutine,
 * setDamagedAndShake and realDamage, which applies HP, revive and death; CheckDeadRator, the blink
 * coroutines and setCreatureRevive follow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using SimpleJSON;

public partial class CreatureBasic : BuffControl 
{
	/// <summary>
	/// Set by a successful dry run of setSkillAction and cleared when the skill is cast;
	/// checkAbleSkillStatus requires it before trying.
	/// </summary>
	bool skillExecuteReady;
	public BetterList<BuffDebuffObj> m_buffDebuffObjList = new BetterList<BuffDebuffObj>();

	enum ePass
	{
		Normal = 0,
		Skill = 1,
	}

	// Battle physics layers by name: the detect layers (12, 13) that CreateCharacterManager
	// gives each side, and the layers of physical projectiles.
	public enum CreatureLayerName { CharacterDected = 12, MonsterDected = 13, MyThrowInfo = 19, EnemyThrowInfo = 20 }

	public bool IsSkillExecuteReady
	{
		get { return skillExecuteReady; }
		private set { skillExecuteReady = value; }
	}

	/// <summary>
	/// Applies to every creature at once through the shared static flag.
	/// </summary>
	public static void Set3DConvert(bool b)
	{
		Is3DConverting = b;
	}

	//+++++++++++++++++++++++ INIT +++++++++++++++++++++++++//
	void Start()
	{
		// Unity calls Start once, before the first frame. sceneColtrol is used by initDataStart
		// and the later steps, so it is resolved first.
		if(sceneColtrol == null)
			sceneColtrol = SingleInstance<BattleDataManager>.Instance.getSceneControl();

		initDataStart();

		switch(SingleInstance<BattleStageManager>.Instance.stageMode)
		{
		case BattleStageMode.DEMO_CREATURE:
		case BattleStageMode.TEST_MODE:
			// In demo and test stages enemies begin in battle state.
			if(!isOriginAliance())
				IsBattleCheckStatus = true;
			break;
		}

		// Continuous detection catches contacts that a fast-moving body would skip between physics
		// steps.
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		setBasicMass();
		// originMass is 1, so drag is 2.5.
		CreatureStand.GetRigidbody().drag = originMass * 2.5f;

		if(PhysicCol != null)
		{
			// Aligns the physics collider's edge with the creature collider. Example: physics
			// width 100 and creature width 60 give offsetX = -50 + 30 = -20; y is fixed at 300,
			// and PhyColAddCenter is added mirrored by the negated skeleton X scale.
			float offsetX = 0f;
			offsetX -= PhysicCol.size.x * 0.5f;
			offsetX += CreatureCol.size.x * 0.5f;
			float scaleSign = skeletonAnimation.cachedTransform.localScale.x;
			scaleSign *= -1f;
			PhysicCol.offset = new Vector2(offsetX, 300f) + actionDector.PhyColAddCenter * scaleSign;
		}

		BuffStart(this);

		// Giants stay hidden until summoned, and player characters are placed by the scene. For
		// other creatures, guild and rumble battles keep only the first listed defender active
		// (matched by CharTag), and gate defense hides them all.
		if(isGiantCreature)
		{
			cachedGameObject.SetActive(false);
		}
		else if(ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter)
		{
			sceneColtrol.StageCreaturesStartSetting(this, 0);
		}
		else
		{
			switch(SingleInstance<BattleStageManager>.Instance.stageMode)
			{
			case BattleStageMode.GUILD_GREAT_BATTLE:
				List<Creature> guildDefenderList = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
				if(guildDefenderList[0].CharTag != ability.CharTag)
					cachedGameObject.SetActive(false);
				break;
			case BattleStageMode.RUMBLE_BATTLE:
				List<Creature> rumbleDefenderList = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
				if(rumbleDefenderList[0].CharTag != ability.CharTag)
					cachedGameObject.SetActive(false);
				break;
			case BattleStageMode.GATE_DEFENSE:
				cachedGameObject.SetActive(false);
				break;
			}
		}

		// Each creature adds its total soul charge (base, added and buff) to its side's soul rate.
		if(isOriginAliance())
			sceneColtrol.AddBuffSoulRate(ability.mAbility.nSouldCharge + ability.mAddAbility.nSouldCharge + ability.mBuffAbility.nSouldCharge);
		else
			sceneColtrol.AddBuffSoulRateEnemy(ability.mAbility.nSouldCharge + ability.mAddAbility.nSouldCharge + ability.mBuffAbility.nSouldCharge);
	}

	/// <summary>
	/// Registers the attack, body and skeleton colliders in BattleDataManager maps keyed by
	/// collider, so a hit collider leads back to its creature; ClearCollisionAddForceVelocity uses
	/// the body map.
	/// </summary>
	void initDataStart()
	{
		SingleInstance<BattleDataManager>.Instance.colCreatureAttDic.Add(AttackCol, this);
		SingleInstance<BattleDataManager>.Instance.colCreatureBodyDic.Add(PhysicCol, this);
		SingleInstance<BattleDataManager>.Instance.colCreatureSkeletonDic.Add(CreatureCol, this);

		// Creatures whose status JSON has an attack entry may use touch; setActiveAction checks
		// isExistAttack.
		JSONNode attackNode = ability.mAbility.statusInfoJson["attack"];
		if(attackNode != null)
			isExistAttack = true;

		// Giants draw at the giant sorting order, with a separate back order in giant battles.
		if(isGiantCreature)
		{
			if(SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.GIANT_BATTLE)
				aniSortOrder = SingleInstance<BattleDataManager>.Instance.OrderGiantBack;
			else
				aniSortOrder = SingleInstance<BattleDataManager>.Instance.OrderGiant;
		}
		skeletonAnimation.cachedRenderer.sortingOrder = aniSortOrder;

		CameraInit(this);
		AttackCount = 0;

		skeletonAnimation.state.events.Clear(true);
		// AniEvent, AniStart and AniEnd become the Spine callbacks that drive action phases,
		// cooldowns and control flags.
		skeletonAnimation.state.Event += AniEvent;
		skeletonAnimation.state.Start += AniStart;
		skeletonAnimation.state.End += AniEnd;
		spineOriginPos = skeletonAnimation.cachedTransform.localPosition;

		// Target durations that SetAnimation uses to stretch each action clip.
		durationStruct = new DurationStruct();
		durationStruct.Touch = ability.mAbility.actionDurationToTouch;
		durationStruct.Action1 = ability.mAbility.actionDurationToAction1;
		durationStruct.Action2 = ability.mAbility.actionDurationToAction2;
		durationStruct.Action3 = ability.mAbility.actionDurationToAction3;
		durationStruct.Action4 = ability.mAbility.actionDurationToAction4;
		durationStruct.Skill1 = ability.mAbility.actionDurationToSkill1;

		Spine.Animation action1Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action1);
		Spine.Animation action2Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action2);
		Spine.Animation action3Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action3);
		Spine.Animation action4Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action4);
		Spine.Animation skill1Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_skill1);

		// Non-giants start each existing, non-wave action on its extra cooldown; AutoControl's
		// first start later zeroes these through OnceCooldownRator.
		if(!isGiantCreature)
		{
			if(action1Data != null && !ability.mAbility.isWaveAction1)
				coolDownStruct.cooldownAction1 = resultAddCoolDownAction1;
			if(action2Data != null && !ability.mAbility.isWaveAction2)
				coolDownStruct.cooldownAction2 = resultAddCoolDownAction2;
			if(action3Data != null && !ability.mAbility.isWaveAction3)
				coolDownStruct.cooldownAction3 = resultAddCoolDownAction3;
			if(action4Data != null && !ability.mAbility.isWaveAction4)
				coolDownStruct.cooldownAction4 = resultAddCoolDownAction4;
		}
		if(skill1Data != null)
			coolDownStruct.cooldownSkill1 = 0f;

		// Finds the bone named pivot_point; without it boneBody stays null and
		// creatureColinderUpdate skips its collider tracking.
		Spine.ExposedList<Spine.Bone> bones = skeletonAnimation.skeleton.Bones;
		for(int i = 0; i < bones.Count; i++)
		{
			if(bones.Items[i].ToString().CompareTo("pivot_point") == 0)
			{
				boneBody = bones.Items[i];
				break;
			}
		}

		// Counts the actDone events in each attack clip, attack1 up to nAttMaxCount. Example:
		// three attacks with 1, 2 and 1 done events give touchTotal 4.
		int attMaxCount = ability.mAbility.nAttMaxCount;
		attackDoneCount = new AttackDoneCountStruct(attMaxCount);
		int touchTotal = 0;
		for(int i = 0; i < attMaxCount; i++)
		{
			StringBuilder strBuilder = CommonNew.StrBuilder;
			strBuilder.AppendFormat("attack{0}", i + 1);
			attackDoneCount.setTouch(i, SingleInstance<BattleDataManager>.Instance.getActionDoneCount(skeletonAnimation, strBuilder.ToString(), "actDone"));
			touchTotal += attackDoneCount.getTouch(i);
		}
		attackDoneCount.touchTotal = touchTotal;

		int doneAction1 = SingleInstance<BattleDataManager>.Instance.getActionDoneCount(skeletonAnimation, actionStruct.act_action1, "actDone");
		int doneAction2 = SingleInstance<BattleDataManager>.Instance.getActionDoneCount(skeletonAnimation, actionStruct.act_action2, "actDone");
		int doneAction3 = SingleInstance<BattleDataManager>.Instance.getActionDoneCount(skeletonAnimation, actionStruct.act_action3, "actDone");
		int doneAction4 = SingleInstance<BattleDataManager>.Instance.getActionDoneCount(skeletonAnimation, actionStruct.act_action4, "actDone");
		int doneSkill1 = SingleInstance<BattleDataManager>.Instance.getActionDoneCount(skeletonAnimation, actionStruct.act_skill1, "actDone");
		// BattleDataManager may replace each count through the ref argument.
		SingleInstance<BattleDataManager>.Instance.getCustomDoneCountInfo(this, BattleInfos.EnumAction.Action1, ref doneAction1);
		SingleInstance<BattleDataManager>.Instance.getCustomDoneCountInfo(this, BattleInfos.EnumAction.Action2, ref doneAction2);
		SingleInstance<BattleDataManager>.Instance.getCustomDoneCountInfo(this, BattleInfos.EnumAction.Action3, ref doneAction3);
		SingleInstance<BattleDataManager>.Instance.getCustomDoneCountInfo(this, BattleInfos.EnumAction.Action4, ref doneAction4);
		SingleInstance<BattleDataManager>.Instance.getCustomDoneCountInfo(this, BattleInfos.EnumAction.ToSkill_1, ref doneSkill1);
		attackDoneCount.action1 = doneAction1;
		attackDoneCount.action2 = doneAction2;
		attackDoneCount.action3 = doneAction3;
		attackDoneCount.action4 = doneAction4;
		attackDoneCount.skill1 = doneSkill1;

		attackRate = new AttackRateStruct();
		attackRate.touch = ability.mAbility.damageToTouch;
		float rateAction1 = 0f;
		float rateAction2 = 0f;
		float rateAction3 = 0f;
		float rateAction4 = 0f;
		float rateSkill1 = 0f;
		// Each damage rate is the base damage plus a per-level bonus from the status JSON times
		// the action's level. Example: damageToAction1 1.5, damage_rate_info 0.1 and level 5 give
		// 2.0.
		if(ability.mAbility.statusInfoJson["action1"]["damage_rate_info"] != null)
		{
			rateAction1 = ability.mAbility.statusInfoJson["action1"]["damage_rate_info"].AsFloat;
			rateAction1 *= ability.mActionList[0].Level;
		}
		if(ability.mAbility.statusInfoJson["action2"]["damage_rate_info"] != null)
		{
			rateAction2 = ability.mAbility.statusInfoJson["action2"]["damage_rate_info"].AsFloat;
			rateAction2 *= ability.mActionList[1].Level;
		}
		if(ability.mAbility.statusInfoJson["action3"]["damage_rate_info"] != null)
		{
			rateAction3 = ability.mAbility.statusInfoJson["action3"]["damage_rate_info"].AsFloat;
			rateAction3 *= ability.mActionList[2].Level;
		}
		if(ability.mAbility.statusInfoJson["action4"]["damage_rate_info"] != null)
		{
			rateAction4 = ability.mAbility.statusInfoJson["action4"]["damage_rate_info"].AsFloat;
			rateAction4 *= ability.mActionList[3].Level;
		}
		if(ability.mAbility.statusInfoJson["skill"]["damage_rate_info"] != null)
		{
			rateSkill1 = ability.mAbility.statusInfoJson["skill"]["damage_rate_info"].AsFloat;
			rateSkill1 *= ability.mSkill1.Level;
		}
		attackRate.action1 = ability.mAbility.damageToAction1 + rateAction1;
		attackRate.action2 = ability.mAbility.damageToAction2 + rateAction2;
		attackRate.action3 = ability.mAbility.damageToAction3 + rateAction3;
		attackRate.action4 = ability.mAbility.damageToAction4 + rateAction4;
		attackRate.skill1 = ability.mAbility.damageToSkill1 + rateSkill1;

		float maxDistance = 10000f;
		// A spatial blend of 0 makes the voices plain 2D, so listener distance does not change
		// them.
		for(int i = 0; i < soundVoice.Length; i++)
		{
			soundVoice[i].maxDistance = maxDistance;
			soundVoice[i].rolloffMode = AudioRolloffMode.Linear;
			soundVoice[i].spatialBlend = 0f;
		}

		interfaceAliance = sceneColtrol.InterfacePlayer;

		// The follow-player and status UI move under their shared panels at unit scale and are
		// bound to this creature.
		followPlayer.cachedTransform.parent = shadowPanelTransform;
		followPlayer.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		followPlayer.setPlayerInfo(this);

		battleStatus.cachedTransform.parent = battleStatusAreaTransform;
		battleStatus.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		battleStatus.setCreature(this, false);

		// The hit effect uses the common battle effect skeleton and starts hidden; AniEffectStart
		// hides it again after each play.
		SingleInstance<SpineManager>.Instance.ChangeEffectSpine(effectHitAnimator, "CommonEffect_1", "battle_effect.skel", "EffectSkeletonData", "EffectAtlas");
		effectHitAnimator.cachedGameObject.SetActive(false);
		effectHitAnimator.state.Start += AniEffectStart;

		CreatureTypeInfo();
		toEffectAutoScale = SingleInstance<BattleDataManager>.Instance.GetEffectAutoScale(this);
	}

	public void SetInterfaceTextEffect(string strInfo, Color toColor)
	{
		interfaceAliance.setInterfaceTextShow(InterfaceNo, strInfo, toColor);
	}

	/// <summary>
	/// Bosses are marked and, unless giant, scaled by bossScale; rare monsters are scaled by
	/// rareScale and get a helper particle at 20% of the creature collider's height, one order
	/// below the body.
	/// </summary>
	void CreatureTypeInfo()
	{
		if(creatureMonsterScript == null)
			return;

		switch(creatureMonsterScript.monType)
		{
		case ENUM_MONSTER_TYPE.BOSS:
			creatureMonsterScript.isBoss = true;
			if(!isGiantCreature)
			{
				creatureTransform.localScale = new Vector3(creatureTransform.localScale.x * SingleInstance<BattleDataManager>.Instance.bossScale, 
				                                           creatureTransform.localScale.y * SingleInstance<BattleDataManager>.Instance.bossScale, 1f);
			}
			break;
		case ENUM_MONSTER_TYPE.RARE:
			creatureTransform.localScale = new Vector3(creatureTransform.localScale.x * SingleInstance<BattleDataManager>.Instance.rareScale, 
			                                           creatureTransform.localScale.y * SingleInstance<BattleDataManager>.Instance.rareScale, 1f);
			GameObject helperObject = null;
			string prefabName = "Prefabs/Particle/HelperEffect";
			helperObject = Resources.Load(prefabName) as GameObject;
			helperObject = NGUITools.AddChild(effectHitAnimator.cachedGameObject, helperObject);
			ParticleControl helperParticle = helperObject.GetComponent<ParticleControl>();
			helperParticle.cachedTransform.localPosition = new Vector3(0f, CreatureCol.size.y * 0.2f, 0f);
			helperParticle.SetSortingOrder(aniSortOrder - 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			helperParticle.ignoreTimeScale = false;
			break;
		}
	}

	/// <summary>
	/// A collision with another creature's body collider ends any add-force burst, unless the burst
	/// is marked isPreventAutoStop.
	/// </summary>
	void ClearCollisionAddForceVelocity(Collision2D col)
	{
		if(addForceVelocity.isPreventAutoStop)
			return;

		CreatureBasic colCreature = null;
		if(SingleInstance<BattleDataManager>.Instance.colCreatureBodyDic.TryGetValue(col.collider, out colCreature))
			initReduceAddForceDuration();
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		ClearCollisionAddForceVelocity(col);
	}

	/// <summary>
	/// Builds the name UpdateRutine0 or UpdateRutine1 and restarts that coroutine by name; stopping
	/// first keeps a single copy running, and the string start is what lets the string stop find
	/// it.
	/// </summary>
	public void SetOnUpdateRutine(int updateNo)
	{
		string rutineName = CommonNew.StrBuilder2.AppendFormat("UpdateRutine{0}", updateNo).ToString();
		StopCoroutine(rutineName);
		StartCoroutine(rutineName);
	}

	/// <summary>
	/// Mass is fixed at 1; moveForce and the drag set in Start read originMass.
	/// </summary>
	void setBasicMass()
	{
		originMass = 1;
		CreatureStand.GetRigidbody().mass = (float)originMass;
	}

	//+++++++++++++++++++++++ ADD FORCE +++++++++++++++++++++++++//
	protected override void initReduceAddForceDuration()
	{
		initAddForceVelocity();
	}

	/// <summary>
	/// Starts the MaxSpeed fade only once; while isReducing is set, further calls are ignored until
	/// initAddForceVelocity clears it.
	/// </summary>
	public void reduceAddForceDuration(float duration = 0.5f)
	{
		if(addForceVelocity.isReducing)
			return;

		addForceVelocity.isReducing = true;
		StopCoroutine(strReduceAddForce);
		StartCoroutine(strReduceAddForce, duration);
	}

	/// <summary>
	/// Fades MaxSpeed linearly to zero over duration seconds, then clears the burst. Example:
	/// duration 0.5 gives speed 2, so after 0.25 s MaxSpeed is half its start value.
	/// </summary>
	IEnumerator reduceAddForce(float duration)
	{
		float startValue = addForceVelocity.MaxSpeed;
		float endValue = 0f;
		float time = 0f;
		float speed = 1f / duration;
		while(true)
		{
			time += Time.deltaTime * speed;
			float toValue = Mathf.Lerp(startValue, endValue, time);
			addForceVelocity.MaxSpeed = toValue;
			if(toValue <= 0f)
			{
				initReduceAddForceDuration();
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Clears every burst field, stops the fade and keeps 20% of the current velocity, so each call
	/// also brakes the body sharply.
	/// </summary>
	void initAddForceVelocity()
	{
		addForceVelocity.MaxForce = 0f;
		addForceVelocity.MaxSpeed = 0f;
		addForceVelocity.onTime = 0f;
		addForceVelocity.pastTime = 0f;
		addForceVelocity.isReducing = false;
		StopCoroutine(strReduceAddForce);
		CreatureStand.GetRigidbody().velocity = new Vector2(CreatureStand.GetRigidbody().velocity.x * 0.2f, CreatureStand.GetRigidbody().velocity.y * 0.2f);
	}

	/// <summary>
	/// Replaces any current burst. addForceTime ends the new burst after onTime seconds of scaled
	/// time, while UpdateData switches to fading once its own pastTime passes onTime.
	/// </summary>
	public void setAddForceVelocity(AddForceVelocity value)
	{
		initReduceAddForceDuration();
		addForceVelocity = value;
		StartCoroutine("addForceTime", addForceVelocity.onTime);
	}

	IEnumerator addForceTime(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		initReduceAddForceDuration();
	}

	/// <summary>
	/// Adds a physics force unless the engine time scale is zero. Velocity is zeroed first when
	/// asked or while a burst is active, so knockbacks start from rest.
	/// </summary>
	public void setCreatureAddForce(Vector2 force, bool initVelocity = true, int attackerOriginMass = 1, float preventMoveTime = 0f)
	{
		if(Time.timeScale <= 0f)
			return;

		if(addForceVelocity.MaxForce != 0f || initVelocity)
		{
			CreatureStand.GetRigidbody().velocity = new Vector2(0f, 0f);
			CreatureStand.GetRigidbody().angularVelocity = 0f;
		}
		CreatureStand.GetRigidbody().AddForce(force);
	}

	public float getTimeControlValue()
	{
		return skeletonAnimation.timeScaleRate;
	}

	//+++++++++++++++++++++++ CREATURE ON +++++++++++++++++++++++++//
	public void setCreatureFollowInfos()
	{
		// In 3D mode the follow-player UI is not updated.
		if(followPlayer != null && !Is3DConverting)
			followPlayer.setPlayerInfo(this);

		if(battleStatus != null)
			battleStatus.setCreature(this, isGiantCreature);
	}

	/// <summary>
	/// Scenario 0 at step 7 keeps the body of the character numbered 3 after death.
	/// </summary>
	void SkeletonRemainStatusCheck()
	{
		if(MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 0 
		   && MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo == 7 
		   && ability.mInfo.CharNo == 3)
		{
			isSkeletonDeadRemain = true;
		}
	}

	/// <summary>
	/// Activates the creature and, with isAiStart, starts its AI and battle state. Etc effects
	/// become visible again, tutorial steps 7 and 8 are handled and the follow UI is refreshed. A
	/// giant's summon timer starts, except in demo mode, only for allies in giant battles, and not
	/// at tutorial step 7; a saved giant skill cooldown is resumed once.
	/// </summary>
	public void setCreatureOn(bool isAiStart = true)
	{
		cachedGameObject.SetActive(true);
		setShowEtcEffectAlphaInfo(true);
		if(isAiStart)
			SkeletonRemainStatusCheck();

		bool isTutorialGiantSkill = false;
		bool isTutorialStep7 = false;
		// Reads lastExecuteScenario, whereas SkeletonRemainStatusCheck reads executeScenario.
		int scenarioNo = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioNo;
		int scenarioStepNo = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioStepNo;
		if(scenarioNo == 0)
		{
			switch(scenarioStepNo)
			{
			case 7:
				isTutorialStep7 = true;
				break;
			case 8:
				// Step 8 with an enemy giant: AI is forced on, souls are filled and the skill is
				// cast with all checks skipped; the camera then follows a front ally, and
				// AutoControl is not called afterwards.
				if(isGiantCreature && !isOriginAliance())
				{
					isTutorialGiantSkill = true;
					ClearCreatureAction(false);
					IsAutoControl = true;
					summonGiantTimerInfo.giantSummonSoulCount = summonGiantTimerInfo.giantSummonSoulTotal;
					OnClick_Skill1(true, true, true);
					followCamera.setFollowTarget(sceneColtrol.FindFrontBackAliance(true, true, false, true), true);
				}
				break;
			}
		}

		if(!isTutorialGiantSkill)
			AutoControl(isAiStart);

		if(isAiStart)
			IsBattleCheckStatus = true;

		setCreatureFollowInfos();

		if(isGiantCreature && isAiStart)
		{
			switch(SingleInstance<BattleStageManager>.Instance.stageMode)
			{
			case BattleStageMode.DEMO_CREATURE:
				break;
			case BattleStageMode.GIANT_BATTLE:
				if(isOriginAliance())
					SetGiantSummonTimer(true);
				break;
			default:
				if(!isTutorialStep7)
					SetGiantSummonTimer(true);
				break;
			}
		}

		// The saved cooldown is taken once and reset to 0, so later calls do not reuse it.
		if(isAiStart && isGiantCreature && SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.giantStartSkillCool > 0f)
		{
			coolDownStruct.cooldownSkill1 = SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.giantStartSkillCool;
			SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.giantStartSkillCool = 0f;
			StartCoroutine("setActionDelayToSkill1", coolDownStruct.cooldownSkill1);
		}
	}

	/// <summary>
	/// Zeroes the remaining time and fill amount of each action whose clip exists.
	/// </summary>
	void OnceCooldownRator()
	{
		Spine.Animation action1Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action1);
		Spine.Animation action2Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action2);
		Spine.Animation action3Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action3);
		Spine.Animation action4Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action4);
		if(action1Data != null)
		{
			coolDownStruct.coolAmountAction1 = 0f;
			coolDownStruct.cooldownAction1 = 0f;
		}
		if(action2Data != null)
		{
			coolDownStruct.coolAmountAction2 = 0f;
			coolDownStruct.cooldownAction2 = 0f;
		}
		if(action3Data != null)
		{
			coolDownStruct.coolAmountAction3 = 0f;
			coolDownStruct.cooldownAction3 = 0f;
		}
		if(action4Data != null)
		{
			coolDownStruct.coolAmountAction4 = 0f;
			coolDownStruct.cooldownAction4 = 0f;
		}
	}

	/// <summary>
	/// Turns the AI on or off. A dead or already-controlled creature ignores turning on. The first
	/// turn-on of each life (setCreatureBasicSetting resets isOnceCooldownExecute) fills the skill
	/// bar, zeroes action cooldowns and, for a boss, shows its HP bar and raises the wave area by
	/// 100 over 1 s. Each turn-on starts the AI and wave passives; turning off stops the AI and the
	/// CheckRecoverHp invoke.
	/// </summary>
	public void AutoControl(bool isOn)
	{
		if(IsDead && isOn)
			return;
		if(IsAutoControl && isOn)
			return;

		IsAutoControl = isOn;
		if(isOn)
		{
			fixToStartPos = creatureTransform.localPosition;
			if(!isOnceCooldownExecute)
			{
				isOnceCooldownExecute = true;
				coolDownStruct.coolAmountSkill1 = 1f;
				OnceCooldownRator();
				if(creatureMonsterScript != null && creatureMonsterScript.isBoss)
				{
					bossHpArea.SetBossHpStart(this);
					if(SingleInstance<BattleDataManager>.Instance.getSceneControl().waveArea != null)
					{
						Hashtable parameter = new Hashtable();
						parameter.Add("looptype", iTween.LoopType.none);
						parameter.Add("islocal", true);
						parameter.Add("easetype", iTween.EaseType.easeInOutQuart);
						parameter.Add("time", 1f);
						parameter.Add("ignoretimescale", true);
						parameter.Add("position", SingleInstance<BattleDataManager>.Instance.getSceneControl().waveArea.cachedTransform.localPosition + new Vector3(0f, 100f, 0f));
						iTween.MoveTo(SingleInstance<BattleDataManager>.Instance.getSceneControl().waveArea.cachedGameObject, parameter);
					}
				}
			}
			winActionCount = 0;
			autoDecter.setAiStart();
			setWaveStartAction();
		}
		else
		{
			autoDecter.setAiStop();
			CancelInvoke("CheckRecoverHp");
			isPosSideStatus = false;
		}
	}

	/// <summary>
	/// BATTLE_START passives fire once per life and WAVE passives on every call. A wave-triggered
	/// Action1 runs right away through setActionExecute, skipping the checks of setActiveAction.
	/// </summary>
	public void setWaveStartAction()
	{
		if(!isPassiveBattleStart)
		{
			isPassiveBattleStart = true;
			SetPassiveEventTriggerBuff(Passive.ENUM_PASSIVE_TRIGGER.BATTLE_START);
			SetPassiveEventTriggerDebuff(Passive.ENUM_PASSIVE_TRIGGER.BATTLE_START, this, null);
		}
		SetPassiveEventTriggerBuff(Passive.ENUM_PASSIVE_TRIGGER.WAVE);
		SetPassiveEventTriggerDebuff(Passive.ENUM_PASSIVE_TRIGGER.WAVE, this, null);

		if(ability.mAbility.isWaveAction1)
		{
			NoteActionInfo waveActionInfo = new NoteActionInfo();
			waveActionInfo.action = BattleInfos.EnumAction.Action1;
			setActionExecute(waveActionInfo);
		}
	}

	public void setThrowObjectTrigger(string clipName, string triggerInfo)
	{
		SingleInstance<ActiveActionManager>.Instance.setThrowObjectTrigger(this, clipName, triggerInfo);
	}

	public void setPhysicObjectTrigger(NoteActionInfo pAction, GameObject dectedObject, int triggerInfo)
	{
		SingleInstance<ActiveActionManager>.Instance.setPhysicObjectTrigger(this, pAction, dectedObject, triggerInfo);
	}

	/// <summary>
	/// Runs every frame. The creature collider follows the pivot bone plus a mirrored centre, and
	/// the pivot position is refreshed, minus the skeleton offset for giants. The hit effect sits
	/// on the local pivot, etc skeleton 1 above it (300 higher for giants) and etc skeleton 2 on
	/// it. A creature that drops below y -1000 is put back at its start height and stopped.
	/// </summary>
	void creatureColinderUpdate()
	{
		if(boneBody != null)
		{
			float boneX = boneBody.worldX;
			float boneY = boneBody.WorldY;
			Vector2 colCenter = actionDector.ChaColCenter;
			colCenter.x *= -1f;
			CreatureCol.offset = new Vector2(boneX, boneY) + colCenter;

			toPivotPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(this);
			if(isGiantCreature)
			{
				Vector3 spinePos = skeletonAnimation.cachedTransform.localPosition;
				toPivotPos.x -= spinePos.x;
				toPivotPos.y -= spinePos.y;
			}

			Vector3 localPivot = LocalPivotPos;
			effectHitAnimator.cachedTransform.localPosition = localPivot;

			Vector3 etcPos = Vector3.zero;
			if(isGiantCreature)
			{
				etcPos = localPivot + new Vector3(0f, 300f, 0f);
			}
			else
			{
				// Computed once and cached, 0 meaning not yet computed. Example: scale Y 1.2 and
				// collider height 200 give scaleGap 0.9 - 0.2 = 0.7, and 100 × 0.7 + 80 = 150.
				if(pivotCalValue == 0f)
				{
					float scaleGap = creatureTransform.localScale.y - 1f;
					scaleGap = 0.9f - scaleGap;
					pivotCalValue = CreatureCol.size.y * 0.5f * scaleGap + 80f;
				}
				etcPos = localPivot + new Vector3(0f, pivotCalValue, 0f);
			}

			// Allies mirror the X offset.
			if(isOriginAliance())
				etcPos.x *= -1f;

			etcSkeleton1.cachedTransform.localPosition = etcPos;
			etcSkeleton2.cachedTransform.localPosition = localPivot;
		}

		if(creatureTransform.localPosition.y < -1000f)
		{
			Vector3 resetPos = creatureTransform.localPosition;
			resetPos.y = fixToStartPos.y;
			creatureTransform.localPosition = resetPos;
			CreatureStand.GetRigidbody().gravityScale = 1f;
			CreatureStand.GetRigidbody().velocity = new Vector2(0f, 0f);
			CreatureStand.GetRigidbody().angularVelocity = 0f;
		}
	}

	//+++++++++++++++++++++++ SKILL +++++++++++++++++++++++++//
	void SetActionEvent(NoteActionInfo actionInfo)
	{
		ActiveActionParticle();
	}

	/// <summary>
	/// Validates and starts the skill. Codes: 0 allowed or started; 1 blocked (flag, minion, no
	/// skill clip, AI off, skill already playing, not grounded); 2 on cooldown; 3 nearest enemy
	/// beyond range; 4 too few souls, non-giants only; 6 no targets. isForce skips the checks and
	/// the target search, and isExecute false stops after the checks. With a skill_ready clip the
	/// ready phase starts through the scene; otherwise the skill plays at once with toStart.
	/// </summary>
	int OnClick_Skill1(bool isExecute = true, bool isUserClick = false, bool isForce = false)
	{
		if(!isForce)
		{
			if(IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_Skill_Disable2))
				return 1;
			if(coolDownStruct.cooldownSkill1 != 0f)
				return 2;
			if(!isGiantCreature && ability.mAbility.soulToSkill1 > battleOrigin.soulCount)
				return 4;
			if(isMinionCreature())
				return 1;
			if(isExistAnimation(actionStruct.act_skill1) == null || !IsAutoControl)
				return 1;

			string currentAni = skeletonAnimation.AnimationName;
			if(currentAni != null)
			{
				switch(currentAni)
				{
				case "skill_ready":
				case "skill":
					return 1;
				}
			}

			if(InterfaceNo != 0)
			{
				// An interface creature is range-checked only in auto mode and never as a giant,
				// so manual taps ignore range. Example: range 400 with the nearest enemy at 500
				// returns 3.
				if(SingleInstance<GameManager>.Instance.IsAutoStatus && !isGiantCreature 
				   && actionDector.actionDistance.Skill1 != 0 && actionDector.actionDistance.Skill1 < autoDecter.absNearEnemyDistanceX)
					return 3;
			}
			else if(actionDector.actionDistance.Skill1 != 0 && actionDector.actionDistance.Skill1 < autoDecter.absNearEnemyDistanceX)
			{
				return 3;
			}

			if(!isAbleGroundAction())
				return 1;
		}

		if(!isExecute)
			return 0;

		if(!isForce && actionDector.SkillTargetSearch().Count == 0)
			return 6;

		actionStatus = BattleInfos.EnumAction.ToSkill_1;
		isActioning = false;
		Spine.Animation skillReadyData = isExistAnimation(actionStruct.act_skill_ready1);
		isAbleStatusSkill = false;
		if(skillReadyData != null)
		{
			if(SingleInstance<BattleDataManager>.Instance.getSceneControl().skillRangeEffect.attackerCreature == this)
				SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.SetButtonPushStatus(false);

			actionDector.SkillTargetSearch();
			skeletonAnimation.customTimeScale = 0.3f;
			actionStatus = BattleInfos.EnumAction.ToSkillReady_1;
			SetAnimation(0, actionStruct.act_skill_ready1, false, actionStatus);
			sceneColtrol.SetSkillReadyStart(this);
		}
		else
		{
			SetAnimation(0, actionStruct.act_skill1, false, actionStatus);
			NoteActionInfo skillInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
			skillInfo.action = BattleInfos.EnumAction.ToSkill_1;
			SingleInstance<ActiveActionManager>.Instance.setAction(this, skillInfo, BattleInfos.EnumActionStatus.toStart);
		}
		ActiveActionParticle();
		return 0;
	}

	void SetPhysicColControl(bool isAble)
	{
		PhysicCol.enabled = isAble;
	}

	/// <summary>
	/// A quick pulse on unscaled time, so it plays during a skill pause. Each phase advances timer
	/// by four times the frame time and stops at 0.25, about 0.0625 s; the end restores the exact
	/// starting scale.
	/// </summary>
	IEnumerator ChainSelectedEffectRator()
	{
		float timer = 0f;
		Vector3 startScale = skeletonAnimation.cachedTransform.localScale;
		float startXValue = startScale.x;
		float endXValue = 1f;
		float startYValue = startScale.y;
		float endYValue = 1f;
		float tumSize = 0.1f;
		if(startXValue > 0f)
			endXValue = startScale.x + tumSize;
		else
			endXValue = startScale.x - tumSize;
		endYValue += tumSize;

		while(true)
		{
			timer += Time.unscaledDeltaTime * 4f;
			float toValueX = Mathf.Lerp(startXValue, endXValue, timer);
			float toValueY = Mathf.Lerp(startYValue, endYValue, timer);
			skeletonAnimation.cachedTransform.localScale = new Vector3(toValueX, toValueY, 1f);
			if(timer >= 0.25f)
				break;
			yield return null;
		}

		timer = 0f;
		while(true)
		{
			timer += Time.unscaledDeltaTime * 4f;
			float toValueX = Mathf.Lerp(endXValue, startXValue, timer);
			float toValueY = Mathf.Lerp(endYValue, startYValue, timer);
			skeletonAnimation.cachedTransform.localScale = new Vector3(toValueX, toValueY, 1f);
			if(timer >= 0.25f)
			{
				skeletonAnimation.cachedTransform.localScale = startScale;
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Casts the skill after global checks: not a minion, no other skill pause, game running, no
	/// disable flag. OnClick_Skill1 validates, and a dry-run success sets IsSkillExecuteReady. A
	/// real cast counts the use, grants immunity, sets the global pause (AllGameTimeScale 0 and
	/// isSkillReadyStopIng), clears skill readiness on the main interface area, spends souls, fires
	/// SKILL_START passives, registers the slide action, shows dust and aura, and starts a skill
	/// effect for non-giants outside chains.
	/// </summary>
	public int setSkillAction(int skillKind, bool isExecute, bool isChainSkill = false, bool isUserClick = false)
	{
		if(ability.mInfo.CharType == ENUM_CREATURE_TYPE.MINION)
			return 1;
		if(SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng || SingleInstance<BattleDataManager>.Instance.AllGameTimeScale <= 0f)
			return 1;
		if(IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_Skill_Disable1))
			return 1;

		int result = OnClick_Skill1(isExecute, isUserClick, false);
		if(isExistAnimation(actionStruct.act_skill1) != null && result == 0)
		{
			IsSkillExecuteReady = true;
			if(!isExecute)
				return result;

			IsSkillExecuteReady = false;
			skillUseCount++;
			if(isOriginAliance())
				SingleInstance<BattleDataManager>.Instance.skillUseCountAliance++;
			else
				SingleInstance<BattleDataManager>.Instance.skillUseCountEnemy++;

			IsImmuneExtrardinary = true;
			isImmuneForce = true;
			bool isSkillEffect = true;
			bool isSlideAction = true;
			SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
			if(!isGiantCreature)
				SingleInstance<BattleDataManager>.Instance.IsSkillTimePauseStopIng = true;
			SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0f;

			if(isOriginAliance())
			{
				InterfaceArea mainArea = interfaceAliance.interfaceAreaList.Find(target => target.InterfaceAreaNo == interfaceAliance.NowMainInterfaceArea);
				if(mainArea != null)
				{
					for(int i = 0; i < mainArea.interfaceCreature.Count; i++)
					{
						if(mainArea.interfaceCreature[i].targetCreature != null)
							mainArea.interfaceCreature[i].targetCreature.isAbleStatusSkill = false;
					}
				}
			}

			battleStatus.SetSkillInfo(ability.mSkill1.Name, 1001);

			if(isGiantCreature)
				isSkillEffect = false;

			// Spending undoes checkSkillSoul's ×10: 3 souls take 0.3 from the side's gauge, and
			// each creature on that side then recounts its own souls.
			if(battleOrigin.soulCount > 0)
			{
				if(isOriginAliance())
				{
					float gageValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().GiantGageAliance;
					gageValue -= battleOrigin.soulCount * 0.1f;
					SingleInstance<BattleDataManager>.Instance.getSceneControl().SetGiantGageAliance(gageValue);
				}
				else
				{
					float gageValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().GiantGageEnemy;
					gageValue -= battleOrigin.soulCount * 0.1f;
					SingleInstance<BattleDataManager>.Instance.getSceneControl().SetGiantGageEnemy(gageValue, false);
				}

				if(isOriginAliance())
				{
					List<CreatureBasic> characterList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
					for(int i = 0; i < characterList.Count; i++)
						characterList[i].checkSkillSoul();
				}
				else
				{
					List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
					for(int i = 0; i < monsterList.Count; i++)
						monsterList[i].checkSkillSoul();
				}
			}

			SetPassiveEventTriggerBuff(Passive.ENUM_PASSIVE_TRIGGER.SKILL_START);
			SetPassiveEventTriggerDebuff(Passive.ENUM_PASSIVE_TRIGGER.SKILL_START, this, null);
			SingleInstance<BattleDataManager>.Instance.AddSlideActionCreatue(this, isSlideAction, isSkillEffect);
			SetBasicSmokeEffect("dust_skill", true, 0, false);
			setSkillReadyParticle();

			if(!isChainSkill)
			{
				float readyDuration = 0f;
				float skillDuration = 0f;
				Spine.Animation skillReadyData = isExistAnimation(actionStruct.act_skill_ready1);
				Spine.Animation skillData = isExistAnimation(actionStruct.act_skill1);
				if(skillReadyData != null)
				{
					readyDuration = skillReadyData.Duration;
					// skillData is non-null here because a cast requires the skill clip; the
					// effect lasts the ready duration plus the skill duration.
					skillDuration = skillData.Duration;
				}
				if(isGiantCreature)
					skillDuration = 0f;

				if(isSkillEffect)
				{
					CreatureBasic[] effectCreatures = new CreatureBasic[1];
					effectCreatures[0] = this;
					SingleInstance<BattleDataManager>.Instance.setGameSkillEffectStart(ENUM_EFFECT_KIND.SKILL, effectCreatures, readyDuration + skillDuration);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Clears isCheckAiSkillPrevent after delay seconds.
	/// </summary>
	IEnumerator checkAiSkillAble(float delay)
	{
		yield return new WaitForSeconds(delay);
		isCheckAiSkillPrevent = false;
	}

	public bool setBasicAttack()
	{
		NoteActionInfo touchInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
		touchInfo.action = BattleInfos.EnumAction.toTouch;
		return setAction(touchInfo, false);
	}

	/// <summary>
	/// Picks a note action for the AI. Nothing starts in the first 1.5 s of real time. Giants
	/// choose between action1 and action2, preferring the one used less, and ties keep action1; for
	/// example counts 3 and 2 pick action2. Other creatures only use action1. The choice is stored
	/// in actionNoteInfo and started when the creature is alive, active and not in skill-ready.
	/// </summary>
	public bool checkNoteAction()
	{
		if(Time.realtimeSinceStartup - sceneColtrol.BattleStartTime < 1.5f)
			return false;

		bool isSuccess = false;
		isAbleStatusAction = false;
		BattleInfos.EnumAction noteAction = BattleInfos.EnumAction.NoneAction;
		if(isGiantCreature)
		{
			int balanceCount = 0;
			if(skeletonAnimation.state.isExistAnimation(actionStruct.act_action1) != null && coolDownStruct.cooldownAction1 == 0f)
			{
				noteAction = BattleInfos.EnumAction.Action1;
				balanceCount = actionBalanceList[0];
			}
			if(skeletonAnimation.state.isExistAnimation(actionStruct.act_action2) != null && coolDownStruct.cooldownAction2 == 0f)
			{
				int action2Count = actionBalanceList[1];
				if(noteAction == BattleInfos.EnumAction.NoneAction || action2Count < balanceCount)
					noteAction = BattleInfos.EnumAction.Action2;
			}
		}
		else if(skeletonAnimation.state.isExistAnimation(actionStruct.act_action1) != null && coolDownStruct.cooldownAction1 == 0f)
		{
			noteAction = BattleInfos.EnumAction.Action1;
		}

		if(noteAction != BattleInfos.EnumAction.NoneAction)
		{
			actionNoteInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
			actionNoteInfo.action = noteAction;
			if(!IsDead && cachedGameObject.activeSelf && !isSkillReady)
			{
				isAbleStatusAction = true;
				isSuccess = setNoteAction(noteAction);
			}
		}
		return isSuccess;
	}

	/// <summary>
	/// Starts only outside skill-ready and the global skill pause, and only when actionNoteInfo
	/// holds the requested action.
	/// </summary>
	public bool setNoteAction(BattleInfos.EnumAction noteAction)
	{
		bool isSuccess = false;
		if(!isSkillReady && !SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng)
		{
			if(actionNoteInfo.action == noteAction && setAction(actionNoteInfo, false))
				isSuccess = true;
		}
		return isSuccess;
	}

	/// <summary>
	/// Loads the action flash once, then restarts it one order above the body on unscaled time.
	/// </summary>
	void ActiveActionParticle()
	{
		if(activeActionParticle == null)
		{
			GameObject particleObject = null;
			string prefabName = "Prefabs/Particle/ActiveActionParticle";
			particleObject = Resources.Load(prefabName) as GameObject;
			particleObject = NGUITools.AddChild(particleArea, particleObject);
			activeActionParticle = particleObject.GetComponent<ParticleControl>();
		}
		activeActionParticle.cachedGameObject.SetActive(false);
		activeActionParticle.cachedGameObject.SetActive(true);
		activeActionParticle.SetSortingOrder(aniSortOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		activeActionParticle.ignoreTimeScale = true;
	}

	/// <summary>
	/// Tints the creature while it is targeted: blue for the attacker's own side, red for the other
	/// side. isSkillTargetStatus turns repeated calls into no-ops and restores white once when
	/// switched off.
	/// </summary>
	public void SetSkillTargetEffect(CreatureBasic attackCreature, bool isOn)
	{
		if(isOn && !isSkillTargetStatus)
		{
			isSkillTargetStatus = true;
			if(attackCreature.isOriginAliance() == isOriginAliance())
				skeletonAnimation.SpineColor = new Color(0f, 0.32941177f, 1f);
			else
				skeletonAnimation.SpineColor = Color.red;
		}
		else if(!isOn && isSkillTargetStatus)
		{
			isSkillTargetStatus = false;
			skeletonAnimation.SpineColor = Color.white;
		}
	}

	/// <summary>
	/// Marks touch, each existing action clip and the skill as fully cooled, and stops the named
	/// action and skill countdowns so none of them overwrites the reset.
	/// </summary>
	public void ResetActionSkillCoolDown()
	{
		Spine.Animation skill1Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_skill1);
		Spine.Animation action1Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action1);
		Spine.Animation action2Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action2);
		Spine.Animation action3Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action3);
		Spine.Animation action4Data = skeletonAnimation.state.isExistAnimation(actionStruct.act_action4);
		coolDownStruct.coolAmountTouch = 1f;
		coolDownStruct.cooldownTouch = 0f;
		if(action1Data != null)
		{
			StopCoroutine("setActionDelayToAction1");
			coolDownStruct.coolAmountAction1 = 1f;
			coolDownStruct.cooldownAction1 = 0f;
		}
		if(action2Data != null)
		{
			StopCoroutine("setActionDelayToAction2");
			coolDownStruct.coolAmountAction2 = 1f;
			coolDownStruct.cooldownAction2 = 0f;
		}
		if(action3Data != null)
		{
			StopCoroutine("setActionDelayToAction3");
			coolDownStruct.coolAmountAction3 = 1f;
			coolDownStruct.cooldownAction3 = 0f;
		}
		if(action4Data != null)
		{
			StopCoroutine("setActionDelayToAction4");
			coolDownStruct.coolAmountAction4 = 1f;
			coolDownStruct.cooldownAction4 = 0f;
		}
		if(skill1Data != null)
		{
			StopCoroutine("setActionDelayToSkill1");
			coolDownStruct.coolAmountSkill1 = 1f;
			coolDownStruct.cooldownSkill1 = 0f;
			isAbleStatusSkill = false;
		}
	}

	//+++++++++++++++++++++++ COOL DOWN +++++++++++++++++++++++++//
	public IEnumerator setDashDelay(float fWaitTime)
	{
		// IsDashDelay stays true for the wait, counted in scaled time.
		IsDashDelay = true;
		yield return new WaitForSeconds(fWaitTime);
		IsDashDelay = false;
	}

	/// <summary>
	/// Counts the skill cooldown only while the AI runs, so it freezes when the AI is off.
	/// Remaining time is the cooldown minus elapsed time, and the fill is elapsed over the
	/// cooldown. Example: cooldown 10 at 4 s gives 6 remaining and fill 0.4.
	/// </summary>
	IEnumerator setActionDelayToSkill1(float coolDownTime)
	{
		float fillAmount = 0f;
		float timer = 0f;
		while(true)
		{
			if(IsAutoControl)
			{
				float deltaTime = Time.deltaTime;
				timer += deltaTime;
				coolDownStruct.cooldownSkill1 = coolDownTime - timer;
				fillAmount += deltaTime;
				coolDownStruct.coolAmountSkill1 = fillAmount / coolDownTime;
				if(timer >= coolDownTime)
				{
					coolDownStruct.cooldownSkill1 = 0f;
					break;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Counts the touch cooldown down every frame. ActionCoolDownTrigger starts it by name, so
	/// StopCoroutine with the same name ends it once the remaining time is set to 0.
	/// </summary>
	public IEnumerator setActionDelayToTouch(float fWaitTime)
	{
		float fillAmount = 0f;
		float timer = 0f;
		while(true)
		{
			timer += Time.deltaTime;
			coolDownStruct.cooldownTouch = fWaitTime - timer;
			fillAmount += Time.deltaTime;
			coolDownStruct.coolAmountTouch = fillAmount / fWaitTime;
			if(timer >= fWaitTime)
			{
				coolDownStruct.cooldownTouch = 0f;
				StopCoroutine("setActionDelayToTouch");
			}
			yield return null;
		}
	}

	/// <summary>
	/// Wave actions get no countdown. The raw clip duration passes in scaled time before the extra
	/// cooldown counts down, and counting pauses while the AI is off.
	/// </summary>
	public IEnumerator setActionDelayToAction1(float fWaitTime)
	{
		if(ability.mAbility.isWaveAction1)
			yield break;

		Spine.Animation actionData = isExistAnimation(actionStruct.act_action1);
		yield return new WaitForSeconds(actionData.Duration);

		float fillAmount = 0f;
		float timer = 0f;
		while(true)
		{
			if(IsAutoControl)
			{
				timer += Time.deltaTime;
				coolDownStruct.cooldownAction1 = fWaitTime - timer;
				fillAmount += Time.deltaTime;
				coolDownStruct.coolAmountAction1 = fillAmount / fWaitTime;
				if(timer >= fWaitTime)
				{
					coolDownStruct.cooldownAction1 = 0f;
					StopCoroutine("setActionDelayToAction1");
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same as action1, except that this countdown continues while the AI is off.
	/// </summary>
	public IEnumerator setActionDelayToAction2(float fWaitTime)
	{
		if(ability.mAbility.isWaveAction2)
			yield break;

		Spine.Animation actionData = isExistAnimation(actionStruct.act_action2);
		yield return new WaitForSeconds(actionData.Duration);

		float fillAmount = 0f;
		float timer = 0f;
		while(true)
		{
			timer += Time.deltaTime;
			coolDownStruct.cooldownAction2 = fWaitTime - timer;
			fillAmount += Time.deltaTime;
			coolDownStruct.coolAmountAction2 = fillAmount / fWaitTime;
			if(timer >= fWaitTime)
			{
				coolDownStruct.cooldownAction2 = 0f;
				StopCoroutine("setActionDelayToAction2");
			}
			yield return null;
		}
	}

	public IEnumerator setActionDelayToAction3(float fWaitTime)
	{
		if(ability.mAbility.isWaveAction3)
			yield break;

		Spine.Animation actionData = isExistAnimation(actionStruct.act_action3);
		yield return new WaitForSeconds(actionData.Duration);

		float fillAmount = 0f;
		float timer = 0f;
		while(true)
		{
			timer += Time.deltaTime;
			coolDownStruct.cooldownAction3 = fWaitTime - timer;
			fillAmount += Time.deltaTime;
			coolDownStruct.coolAmountAction3 = fillAmount / fWaitTime;
			if(timer >= fWaitTime)
			{
				coolDownStruct.cooldownAction3 = 0f;
				StopCoroutine("setActionDelayToAction3");
			}
			yield return null;
		}
	}

	public IEnumerator setActionDelayToAction4(float fWaitTime)
	{
		if(ability.mAbility.isWaveAction4)
			yield break;

		Spine.Animation actionData = isExistAnimation(actionStruct.act_action4);
		yield return new WaitForSeconds(actionData.Duration);

		float fillAmount = 0f;
		float timer = 0f;
		while(true)
		{
			timer += Time.deltaTime;
			coolDownStruct.cooldownAction4 = fWaitTime - timer;
			fillAmount += Time.deltaTime;
			coolDownStruct.coolAmountAction4 = fillAmount / fWaitTime;
			if(timer >= fWaitTime)
			{
				coolDownStruct.cooldownAction4 = 0f;
				StopCoroutine("setActionDelayToAction4");
			}
			yield return null;
		}
	}

	//+++++++++++++++++++++++ HIT / DAMAGE +++++++++++++++++++++++++//
	protected override void setHitDownData()
	{
		// Knocks the creature down: marks the down state, locks control, drops fliers and plays
		// down2, whose finish gives control back.
		IsCheckDownStatus = true;
		basicDownInfo();
		SetAnimation(0, actionStruct.act_down2, false, BattleInfos.EnumAction.NoneAction);
	}

	public void setHitDown()
	{
		// Knock-downs are ignored when dead, out of battle, already groggy, stunned or frozen, or
		// immune to these states.
		if(IsDead || !IsBattleCheckStatus || checkEtcDebuffDuplication() || IsImmuneExtrardinary)
			return;

		setHitDownData();
	}

	/// <summary>
	/// Light hit reaction, skipped when damage already plays, out of battle, immune, groggy or
	/// down. Control stays locked until the damage clip's finish releases it.
	/// </summary>
	public void setHitDamage()
	{
		string currentAni = skeletonAnimation.AnimationName;
		if(currentAni != null && currentAni.CompareTo(actionStruct.act_damage) == 0)
			return;
		if(!IsBattleCheckStatus || IsImmuneExtrardinary)
			return;
		if(IsExtrardinaryStatus || IsCheckDownStatus)
			return;

		PreventAllStatus();
		SetAnimation(0, actionStruct.act_damage, false, BattleInfos.EnumAction.NoneAction);
	}

	/// <summary>
	/// Heal numbers sit above the creature: 200 higher for giants, otherwise half the collider
	/// height plus 100, so a height of 200 gives +200.
	/// </summary>
	void setRecoverText(int recoverHp)
	{
		Vector3 labelPos = PivotPos;
		if(isGiantCreature)
			labelPos.y += addGiantDamageLabelY;
		else
			labelPos.y += CreatureCol.size.y * 0.5f + 100f;

		DamageInfo healInfo = new DamageInfo();
		healInfo.damage = recoverHp;
		healInfo.kind = DamageInfo.DAMAGE_KIND.HEAL;
		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			DamageLabelScript damageLabel = SingleInstance<PrefabManager>.Instance.getAbleDamageLabelObj();
			damageLabel.setDamageLabelInfos(this, labelPos, healInfo, new AttackInfos());
		}
	}

	/// <summary>
	/// Waits a frame, then shows the number. Enemies hide heal numbers while allies show all. An
	/// evade shows EVADE!! in the side's action name area instead of a number.
	/// </summary>
	IEnumerator setDamageText(DamageInfo Info, AttackInfos attInfos)
	{
		yield return null;

		bool isLabelShow = false;
		if(isOriginAliance())
			isLabelShow = true;
		else if(Info.kind != DamageInfo.DAMAGE_KIND.HEAL)
			isLabelShow = true;

		if(isLabelShow)
		{
			Vector3 labelPos = PivotPos;
			if(isGiantCreature)
				labelPos.y += addGiantDamageLabelY;
			else
				labelPos.y += CreatureCol.size.y * 0.5f + 70f;

			if(SingleInstance<PrefabManager>.IsInstanceNotNull())
			{
				if(Info.kind != DamageInfo.DAMAGE_KIND.EVADE)
				{
					DamageLabelScript damageLabel = SingleInstance<PrefabManager>.Instance.getAbleDamageLabelObj();
					damageLabel.setDamageLabelInfos(this, labelPos, Info, attInfos);
				}
				else if(isOriginAliance())
				{
					SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaAliance.SetActionName(ability, "EVADE!!", 0);
				}
				else
				{
					SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaEnemy.SetActionName(ability, "EVADE!!", 0);
				}
			}
		}
		yield return null;
	}

	/// <summary>
	/// Melee hits play battle_effect3 at a random size of 1.8 to 2.2 (the int range 18 to 22 times
	/// 0.1), flipped on a coin toss.
	/// </summary>
	IEnumerator setHitEffect(AttackInfos attInfos)
	{
		if(attInfos.attType == AttackEffectType.MILLE)
		{
			effectHitAnimator.cachedGameObject.SetActive(true);
			effectHitAnimator.IgnoreTimeScale = true;
			effectHitAnimator.state.SetAnimation(0, "battle_effect3", false);
			float scaleX = UnityEngine.Random.Range(18, 23) * 0.1f;
			float scaleY = scaleX;
			if(UnityEngine.Random.Range(0, 2) == 0)
				scaleX *= -1f;
			effectHitAnimator.cachedTransform.localScale = new Vector3(scaleX, scaleY, 1f);
		}
		yield return null;
	}

	/// <summary>
	/// Immune hits play battle_effect1 with the same random size and flip.
	/// </summary>
	void setImmuneEffect()
	{
		effectHitAnimator.cachedGameObject.SetActive(true);
		effectHitAnimator.IgnoreTimeScale = true;
		effectHitAnimator.state.SetAnimation(0, "battle_effect1", false);
		float scaleX = UnityEngine.Random.Range(18, 23) * 0.1f;
		float scaleY = scaleX;
		if(UnityEngine.Random.Range(0, 2) == 0)
			scaleX *= -1f;
		effectHitAnimator.cachedTransform.localScale = new Vector3(scaleX, scaleY, 1f);
	}

	void setShakeSpine(int shakeVector)
	{
		if(!IsImmuneExtrardinary)
		{
			StopCoroutine("shakeSpine");
			StartCoroutine("shakeSpine", shakeVector);
		}
	}

	/// <summary>
	/// Shakes the skeleton for 0.5 s of unscaled time (speed 2 until timer reaches 1). The offsets
	/// add up from the origin each frame, so the body jitters in a random walk; bosses always use
	/// power 5. StopShakeSpine ends it and resets the position.
	/// </summary>
	IEnumerator shakeSpine(int shakePower)
	{
		float timer = 0f;
		float speed = 2f;
		skeletonAnimation.cachedTransform.localPosition = spineOriginPos;
		if(creatureMonsterScript != null && creatureMonsterScript.isBoss)
			shakePower = 5;

		while(true)
		{
			timer += Time.unscaledDeltaTime * speed;
			Vector3 shakeVector = UnityEngine.Random.insideUnitSphere * (float)shakePower;
			skeletonAnimation.cachedTransform.localPosition += shakeVector;
			if(timer >= 1f)
				StopShakeSpine();
			yield return null;
		}
	}

	void StopShakeSpine()
	{
		StopCoroutine("shakeSpine");
		skeletonAnimation.cachedTransform.localPosition = spineOriginPos;
	}

	/// <summary>
	/// Adds a value to one battle statistic of this creature's ability; other kinds change nothing.
	/// </summary>
	void setBattleDataInfos(BattleDataKind kind, int value)
	{
		switch(kind)
		{
		case BattleDataKind.ATT_DAMAGE:
			ability.mBattleDataInfo.attDamage += value;
			break;
		case BattleDataKind.EVADE_COUNT:
			ability.mBattleDataInfo.evadeCount += value;
			break;
		case BattleDataKind.BLOCK_COUNT:
			ability.mBattleDataInfo.blockCount += value;
			break;
		case BattleDataKind.CRITICAL_COUNT:
			ability.mBattleDataInfo.criticalCount += value;
			break;
		case BattleDataKind.DAMAGED_HP:
			ability.mBattleDataInfo.damagedHp += value;
			break;
		case BattleDataKind.RECOVER_HP:
			ability.mBattleDataInfo.recoverHp += value;
			break;
		}
	}

	bool checkImmuneDamage()
	{
		if(IsImmuneDamage || IsImmuneDamageStatus)
			return true;

		return false;
	}

	/// <summary>
	/// Filters a hit. A ranged hit with a forced target list lands only on listed creatures. With
	/// isAttackerCheck a hit needs a living attacker other than this creature, except a reflect,
	/// which only excludes self. StartCoroutine runs the body up to its first yield at once, so the
	/// damage is applied during the call.
	/// </summary>
	IEnumerator damagedRutine(AttackInfos attInfos, bool isAttackerCheck)
	{
		bool isAbleAttack = true;
		if(attInfos.attType == AttackEffectType.RANGE && attInfos.forceTargetList.Count > 0)
		{
			isAbleAttack = false;
			if(attInfos.forceTargetList.Find(target => target == this) != null)
				isAbleAttack = true;
		}

		if(isAbleAttack)
		{
			bool isDamageAble = false;
			if(isAttackerCheck)
			{
				if(attInfos.attackerCreature != null)
				{
					isDamageAble = true;
					if(attInfos.attType == AttackEffectType.REFLECT_DAMAGE)
					{
						if(attInfos.attackerCreature == this)
							isDamageAble = false;
					}
					else if(attInfos.attackerCreature.IsDead || attInfos.attackerCreature == this)
					{
						isDamageAble = false;
					}
				}
			}
			else
			{
				isDamageAble = true;
			}

			if(isDamageAble)
				damagedAbleRutine(ref attInfos);
		}
		yield return null;
	}

	/// <summary>
	/// Applies a filtered hit. Immunity, death or an inactive object zero the hit records and show
	/// the immune effect if immune. Otherwise damage is computed (a provoked hit was computed
	/// already), applied and recorded: critical count and damage for the attacker, blocks and
	/// damage taken for this creature. Shake and knockback follow.
	/// </summary>
	void damagedAbleRutine(ref AttackInfos attInfos)
	{
		bool isImmune = false;
		if(attInfos.attType == AttackEffectType.REFLECT_DAMAGE && isSkillReady)
		{
			bool prevImmuneStatus = IsImmuneDamageStatus;
			IsImmuneDamageStatus = false;
			IsImmuneDamageStatus = prevImmuneStatus;
		}
		isImmune = checkImmuneDamage();

		bool isSkipDamage = false;
		if(isImmune || IsDead || !cachedGameObject.activeSelf)
		{
			recordBattleInfo.dataBlockCount = 0;
			recordBattleInfo.dataCriticalCount = 0;
			damageInfo.damage = 0;
			if(isImmune)
				setImmuneEffect();
			isSkipDamage = true;
		}

		if(!isSkipDamage)
		{
			if(!attInfos.isProvoke)
				checkDamageAndCharge(ref attInfos);

			setDamagedAndShake(ref attInfos);

			if(attInfos.attackerCreature != null)
			{
				attInfos.attackerCreature.setBattleDataInfos(BattleDataKind.CRITICAL_COUNT, recordBattleInfo.dataCriticalCount);
				attInfos.attackerCreature.setBattleDataInfos(BattleDataKind.ATT_DAMAGE, damageInfo.damage);
				setBattleDataInfos(BattleDataKind.BLOCK_COUNT, recordBattleInfo.dataBlockCount);
			}
			setBattleDataInfos(BattleDataKind.DAMAGED_HP, damageInfo.damage);
			recordBattleInfo.dataBlockCount = 0;
			recordBattleInfo.dataCriticalCount = 0;
			StartCoroutine(damageSettingRutine(attInfos));
		}
	}

	/// <summary>
	/// Entry for a hit redirected by provoke; it skips the attacker checks of damagedRutine.
	/// </summary>
	public void SetDamagedProvoke(AttackInfos attInfos)
	{
		damagedAbleRutine(ref attInfos);
	}

	IEnumerator damageSettingRutine(AttackInfos attInfos)
	{
		setDamageShake(attInfos.attType, attInfos.attackerCreature);
		setDamagedPhysicForce(attInfos.attForceType, new Vector2(attInfos.addForceToX, attInfos.addForceToY));
		yield return null;
	}

	public void StopDamageWhiteEffect()
	{
	}

	void SetDamageWhiteEffect()
	{
	}

	/// <summary>
	/// Fades WhiteValue from 1 to 0 over 0.1 s of unscaled time, ending exactly at 0.
	/// </summary>
	IEnumerator DamageWhiteEffect()
	{
		float lerpTime = 0.1f;
		float currentLerpTime = 0f;
		float startValue = 1f;
		float finishValue = 0f;
		skeletonAnimation.WhiteValue = 1f;
		while(true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if(currentLerpTime >= lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			float toValue = Mathf.Lerp(startValue, finishValue, t);
			skeletonAnimation.WhiteValue = toValue;
			if(isFinish)
			{
				skeletonAnimation.WhiteValue = finishValue;
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Melee and ranged hits involving the camera's followed creature, as attacker or victim, shake
	/// both the camera and the skeleton; other hits shake the camera on a coin toss. Shake strength
	/// is 5 to 9.
	/// </summary>
	IEnumerator setDamageShakeRator(AttackEffectType attType, CreatureBasic attackerCreature)
	{
		bool isAttackerAttack = false;
		bool isAttackerHit = false;
		if(attackerCreature != null && attackerCreature.creatureTransform == followCamera.playerTransform)
			isAttackerAttack = true;
		else if(creatureTransform == followCamera.playerTransform)
			isAttackerHit = true;

		if(attType == AttackEffectType.MILLE || attType == AttackEffectType.RANGE)
		{
			if(isAttackerAttack || isAttackerHit)
			{
				setShake(0.2f, UnityEngine.Random.Range(5, 10), 2f, false);
				setShakeSpine(8);
			}
			else if(UnityEngine.Random.Range(0, 2) == 0)
			{
				setShake(0.2f, UnityEngine.Random.Range(5, 10), 2f, false);
			}
		}
		yield return null;
	}

	void setDamageShake(AttackEffectType attType, CreatureBasic attackerCreature)
	{
		StartCoroutine(setDamageShakeRator(attType, attackerCreature));
	}

	/// <summary>
	/// Immune creatures only show the immune effect; the others take the damage.
	/// </summary>
	public void setDamaged(AttackInfos attInfos, DamageInfo damageInfos)
	{
		if(checkImmuneDamage())
			setImmuneEffect();
		else
			setForceDamaged(attInfos, damageInfos);
	}

	/// <summary>
	/// Applies attInfos.damage straight to HP and adds knockback, skipping immunity and the damage
	/// formula; SetCreatureForceDead relies on this.
	/// </summary>
	public void setForceDamaged(AttackInfos attInfos, DamageInfo damageInfos)
	{
		damageInfos.damage = attInfos.damage;
		realDamage(attInfos, damageInfos);
		setDamagedPhysicForce(attInfos.attForceType, new Vector2(attInfos.addForceToX, attInfos.addForceToY));
	}

	/// <summary>
	/// Main hit entry. A provoked attacker's hit, unless reflect or wave, is computed once and
	/// redirected to the provoke target: the target itself gets CheckBlockResist, a redirected hit
	/// gets BlockResistOn. Other hits check block and resist. Tankers and melee dealers are never
	/// shocked; others are shocked by non-giant hits except DOT and reflect, unless isPosSideStatus
	/// or PreventSlide holds. Giants get no knockback.
	/// </summary>
	public void setDamaged(AttackInfos attInfos, bool isAttackerCheck = true)
	{
		if(IsDead || !cachedGameObject.activeSelf)
			return;

		if(attInfos.attackerCreature != null && attInfos.attackerCreature.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_PROVOKE))
		{
			if(attInfos.attType != AttackEffectType.REFLECT_DAMAGE && attInfos.attType != AttackEffectType.WAVE)
			{
				attInfos.isProvoke = true;
				checkDamageAndCharge(ref attInfos);
				CreatureBasic provokeTarget = SingleInstance<BattleDataManager>.Instance.getProvokeTargetCreature(attInfos.attackerCreature);
				if(this == provokeTarget)
				{
					SingleInstance<BattleDataManager>.Instance.CheckBlockResist(this, ref attInfos);
					SetDamagedProvoke(attInfos);
				}
				else
				{
					SingleInstance<BattleDataManager>.Instance.BlockResistOn(ref attInfos);
					provokeTarget.SetDamagedProvoke(attInfos);
				}
				return;
			}
		}

		SingleInstance<BattleDataManager>.Instance.CheckBlockResist(this, ref attInfos);

		switch(ability.mInfo.CharType)
		{
		case ENUM_CREATURE_TYPE.TANKER:
		case ENUM_CREATURE_TYPE.MILLE_DEALER:
			attInfos.isShockAttack = false;
			break;
		default:
			if(attInfos.attackerCreature != null && !attInfos.attackerCreature.isGiantCreature)
			{
				bool isShockAble = true;
				switch(attInfos.attType)
				{
				case AttackEffectType.DOT:
				case AttackEffectType.REFLECT_DAMAGE:
					isShockAble = false;
					break;
				}
				if(!isPosSideStatus && !PreventSlide)
				{
					if(isShockAble)
						attInfos.isShockAttack = true;
				}
			}
			break;
		}

		if(isGiantCreature)
		{
			attInfos.addForceToX = 0f;
			attInfos.addForceToY = 0f;
		}

		StartCoroutine(damagedRutine(attInfos, isAttackerCheck));
	}

	/// <summary>
	/// Turns a hit into knockback unless the creature is immune to force, the kind is NONE or both
	/// parts are zero after truncation. Vertical force is cut to 60%, allies are pushed left,
	/// giants get no vertical push, and tankers keep 40% when isBackSide (side rate below -0.1 for
	/// allies, above 0.1 for enemies) or 70% otherwise. Example: (100, 100) on an ally tanker in
	/// that state gives (-40, 24).
	/// </summary>
	IEnumerator setDamagedPhysicForceRator(ATTACK_FORCE_KIND AttForceKind, Vector2 forceValue)
	{
		bool isDamageShake = true;
		if(isImmuneForce)
			isDamageShake = false;

		if(isDamageShake)
		{
			float forceX = (int)forceValue.x;
			float forceY = (int)forceValue.y;
			bool isZeroForce = true;
			if(forceY != 0f || forceX != 0f)
				isZeroForce = false;

			if(AttForceKind != ATTACK_FORCE_KIND.NONE && !isZeroForce)
			{
				float preventMoveTime = 0f;
				if(forceX > 0f)
				{
					if(forceX < 70f)
						preventMoveTime = 0.5f;
					else
						preventMoveTime = 1.5f;
				}
				forceY *= 0.6f;
				if(isOriginAliance())
					forceX *= -1f;

				if(isGiantCreature)
				{
					forceY = 0f;
				}
				else if(ability.mInfo.CharType == ENUM_CREATURE_TYPE.TANKER)
				{
					bool isBackSide = false;
					if(isOriginAliance())
					{
						if(creaturePosSideRate < -0.1f)
							isBackSide = true;
					}
					else if(creaturePosSideRate > 0.1f)
					{
						isBackSide = true;
					}

					if(isBackSide)
					{
						forceX *= 0.4f;
						forceY *= 0.4f;
					}
					else
					{
						forceX *= 0.7f;
						forceY *= 0.7f;
					}
				}
				setCreatureAddForce(new Vector2(forceX, forceY), true, 1, preventMoveTime);
			}
		}
		yield return null;
	}

	public void setDamagedPhysicForce(ATTACK_FORCE_KIND AttForceKind, Vector2 forceValue)
	{
		StartCoroutine(setDamagedPhysicForceRator(AttForceKind, forceValue));
	}

	/// <summary>
	/// BattleDataManager computes the final damage into damageInfo and the block and critical
	/// counts into recordBattleInfo.
	/// </summary>
	void checkDamageAndCharge(ref AttackInfos attInfos)
	{
		SingleInstance<BattleDataManager>.Instance.ResultDefenderDamage(this, ref attInfos, ref damageInfo, ref recordBattleInfo);
	}

	/// <summary>
	/// Misses (NONE, EVADE, SOULGAGE) only show text. Otherwise buffs adjust the hit, and giants
	/// take no damage except in a giant battle where they carry a monster script. isPassDamage
	/// skips applying the result.
	/// </summary>
	void setDamagedAndShake(ref AttackInfos attInfos)
	{
		bool isDamageAble = true;
		switch(damageInfo.kind)
		{
		case DamageInfo.DAMAGE_KIND.NONE:
		case DamageInfo.DAMAGE_KIND.EVADE:
		case DamageInfo.DAMAGE_KIND.SOULGAGE:
			StartCoroutine(setDamageText(damageInfo, attInfos));
			isDamageAble = false;
			break;
		}

		if(isDamageAble)
		{
			buffControl.setCheckBuffDebuff(ref attInfos, attInfos, true, false);
			damageInfo.damage = attInfos.damage;
			if(isGiantCreature)
			{
				bool isGiantDamage = false;
				if(SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.GIANT_BATTLE && creatureMonsterScript != null)
					isGiantDamage = true;

				if(!isGiantDamage)
				{
					attInfos.damage = 0;
					damageInfo.damage = 0;
				}
			}

			if(!attInfos.isPassDamage)
				setDamaged(attInfos, damageInfo);
		}
	}

	/// <summary>
	/// Applies damage to HP. In advent dungeons nothing happens outside battle, and in demo mode HP
	/// does not drop. Reflected damage cannot kill: 80 against 50 HP becomes 49, leaving 1. At 0 HP
	/// a revive buff is used first; if HP stays 0 the creature dies, otherwise hit reactions,
	/// passives and a sound follow.
	/// </summary>
	void realDamage(AttackInfos attInfos, DamageInfo damageInfos)
	{
		if(SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.AdventDungeon && !SingleInstance<BattleDataManager>.Instance.isBattleStatus)
			return;

		if(attInfos.attType == AttackEffectType.REFLECT_DAMAGE)
		{
			int nowHp = battleOrigin.hp;
			if(damageInfos.damage >= nowHp)
				damageInfos.damage = nowHp - 1;
		}

		if(SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.DEMO_CREATURE)
			battleOrigin.hp -= damageInfos.damage;

		if(battleOrigin.hp < 0)
			battleOrigin.hp = 0;

		prevHpAmount = battleOrigin.hpAmount;
		battleOrigin.hpAmount = (float)battleOrigin.hp / (float)battleOrigin.hpTotal;

		if(InterfaceNo != 0 && interfaceAliance != null)
			interfaceAliance.setDamage(InterfaceNo);

		StartCoroutine(setHitEffect(attInfos));
		StartCoroutine(setDamageText(damageInfos, attInfos));

		if(battleOrigin.hp <= 0)
		{
			// The first revive option is used and removed, restoring HP so the death branch below
			// is skipped.
			List<EtcOption> reviveList = getEtcOptionTypeList(ENUM_ETC_OPTION.BUFF_REVIVE);
			if(reviveList != null && reviveList.Count > 0)
			{
				EtcOption reviveOption = reviveList[0];
				setCreatureRevive(isOriginAliance(), reviveOption.OptionValue, true, false, true);
				setRemoveEtcOption(reviveOption, true);
				SetSaveOnlyOnceEtcInfo(ENUM_ETC_OPTION.BUFF_REVIVE);
			}
		}

		if(battleOrigin.hp <= 0)
		{
			// The IsDead check makes the death branch run only once.
			if(!IsDead)
			{
				if(isSkillReady)
				{
					SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = false;
					isSkillReady = false;
				}

				if(ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindMonster)
				{
					SingleInstance<BattleStageManager>.Instance.DeadMonsterCount += 1;
					MonsterInfo monsterInfo = new MonsterInfo();
					monsterInfo.monTag = ability.CharTag;
					SingleInstance<BattleStageManager>.Instance.clearMonsterList.Add(monsterInfo);
				}

				AutoControl(false);
				CreatureCol.enabled = false;
				PhysicCol.enabled = false;
				moveDirect = 0;
				IsDead = true;
				IsBattleCheckStatus = false;

				if(isOriginAliance())
				{
					CreatureBasic frontCreature = sceneColtrol.checkFrontCreature();
					if(frontCreature != null)
						sceneColtrol.setAutoTargetCamera(false, frontCreature.cachedTransform);
				}

				followPlayer.cachedGameObject.SetActive(false);
				AttackCount = 0;
				autoDecter.setAiStop();
				CancelInvoke("CheckRecoverHp");
				setBasicMass();
				IsImmuneExtrardinary = false;
				StopCoroutine("ExtrardinaryDuration");

				if(isOriginAliance())
				{
					SingleInstance<BattleDataManager>.Instance.deadCount++;
				}
				else if((creatureMonsterScript != null && creatureMonsterScript.isBoss) || isGiantCreature)
				{
					sceneColtrol.SetAllMonsterForceDead(this);
					if(SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.AdventDungeon)
						SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(false);
				}

				buffControl.setCheckBuffDebuff(ref attInfos, attInfos, false, true);
				CheckDeadRator();
				SceneCreatureDead();
			}
		}
		else
		{
			buffControl.setCheckBuffDebuff(ref attInfos, attInfos, false, false);
			SetPassiveEventHpBuffDebuff(attInfos.attackerCreature);

			string damageSound = string.Empty;
			if(damageInfo.kind == DamageInfo.DAMAGE_KIND.CRITICAL)
				damageSound = "damage_1";
			else
				damageSound = "damage_2";
			SingleInstance<SoundManager>.Instance.playSourceClipEffect(soundVoice[0], "Sound_GamePlay_Character_Common", damageSound, true, 1f);

			if(attInfos.isDownAttack)
				setHitDown();
			else if(attInfos.isShockAttack)
				setHitDamage();
		}
	}

	/// <summary>
	/// The giant-skill tutorial step ends giant mode and finishes the scenario step.
	/// </summary>
	void CheckScenarioEvent(string eventInfo)
	{
		switch(eventInfo)
		{
		case "tutorial_giant_skill_finish":
			SingleInstance<BattleDataManager>.Instance.getSceneControl().SetFinishGiantMode(this, false);
			MonoSingleInstance<ScenarioManager>.Instance.FinishStepScenario();
			break;
		}
	}

	//+++++++++++++++++++++++ DEAD / REVIVE +++++++++++++++++++++++++//
	void CheckDeadRator()
	{
		// Runs on death. Effects are cleared and hidden. A boss restores full speed, blocks
		// skills, becomes immune and gets a camera close-up with its death effect. Non-giants are
		// flung with force 50 by 100, 150 by 300 for a boss, or 10 by 500 when the body remains,
		// mirrored for allies, with drag lowered to 1. The death clip starts, and the fail sound
		// plays when every character of the current wave is dead.
		setEtcOptionAllClear(true);
		setShowEtcEffectAlphaInfo(false);

		bool isBossDead = false;
		if(creatureMonsterScript != null && creatureMonsterScript.isBoss)
		{
			isBossDead = true;
			SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;
			SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
			IsImmuneDamageStatus = true;
			sceneColtrol.skillCameraAction.CheckAllActionFinishForce();
			sceneColtrol.followCamera.clearFollowInfo();
			sceneColtrol.followCamera.setFollowTarget(this, false);
			sceneColtrol.followCamera.isFollowMarginFree = true;
			setCameraZoom(FollowCamera.ZoomStatus.FullZoom, true, false, 0f, FollowCamera.ZoomStatus.Default);
			sceneColtrol.fastButton.IsPreventClick(true);
			sceneColtrol.followCamera.setShakeStop(true);
			sceneColtrol.setBossDeadEffect();
		}

		if(!isGiantCreature)
		{
			float forceX = 0f;
			float forceY = 0f;
			if(!isSkeletonDeadRemain)
			{
				if(isBossDead)
				{
					forceX = 150f;
					forceY = 300f;
				}
				else
				{
					forceX = 50f;
					forceY = 100f;
				}
			}
			else
			{
				forceX = 10f;
				forceY = 500f;
			}

			if(isOriginAliance())
				forceX *= -1f;

			CreatureStand.GetRigidbody().drag = 1f;
			setCreatureAddForce(new Vector2(forceX, forceY), false, 1, 0f);
		}

		setDeadAniStart();

		if(isOriginAliance() && ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter 
		   && checkAllCharacterDead(SingleInstance<BattleStageManager>.Instance.BattleWaveNo))
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "stageFail", false, 1f);
		}
	}

	/// <summary>
	/// A missing or empty list counts as all dead.
	/// </summary>
	bool checkAllCharacterDead(int waveNo)
	{
		bool isAllDead = true;
		List<CreatureBasic> characterList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(waveNo);
		if(characterList != null)
		{
			for(int i = 0; i < characterList.Count; i++)
			{
				if(!characterList[i].IsDead)
				{
					isAllDead = false;
					break;
				}
			}
		}
		return isAllDead;
	}

	/// <summary>
	/// Giants play dead1, others down2; fliers stop their flight routine.
	/// </summary>
	void setDeadAniStart()
	{
		basicDownInfo();
		if(isGiantCreature)
			SetAnimation(0, actionStruct.act_dead1, false, BattleInfos.EnumAction.NoneAction);
		else
			SetAnimation(0, actionStruct.act_down2, false, BattleInfos.EnumAction.NoneAction);

		isDeadAniOn = true;
		if(ability.mAbility.fFlyHeight != 0f)
			CreatureStand.isRutineAble = false;
	}

	/// <summary>
	/// StopAllCoroutines ends every loop here, including the update routines and the blink that
	/// calls this.
	/// </summary>
	void setDeadCreatureOut()
	{
		StopCretureUpdateRutine(true);
		isDeadAniOn = false;
		cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Waits 3 s for giants or 1 s for others before the blink; a body that remains skips it.
	/// </summary>
	public void setDeadCreatureSetting()
	{
		isAbleStatusSkill = false;
		if(!isSkeletonDeadRemain)
		{
			if(isGiantCreature)
				StartCoroutine("setDeadCreature", 3f);
			else
				StartCoroutine("setDeadCreature", 1f);
		}
		else
		{
			isDeadAniOn = false;
		}
	}

	/// <summary>
	/// Hides the UI and waits; a boss also waits until it has landed. Bosses blink 8 times, others
	/// 3.
	/// </summary>
	IEnumerator setDeadCreature(float fWaitTime)
	{
		followPlayer.cachedGameObject.SetActive(false);
		battleStatus.cachedGameObject.SetActive(false);
		yield return new WaitForSeconds(fWaitTime);

		if(creatureMonsterScript != null && creatureMonsterScript.isBoss)
		{
			while(!isStandGrounded)
				yield return null;

			StartCoroutine("toAniOnOffEffect", 8);
		}
		else
		{
			StartCoroutine("toAniOnOffEffect", 3);
		}
	}

	public void setMonsterItem()
	{
		if(rewardItem != null && rewardItem.RewardObject != null)
		{
			rewardItem.cachedGameObject.SetActive(true);
			rewardItem.cachedTransform.localPosition = creatureTransform.localPosition;
			rewardItem.setStartShow();
		}
	}

	/// <summary>
	/// Blinks the body every 0.03 s and removes it after the given number of reappearances. Example
	/// with 3: it is hidden at ticks 2, 6 and 10 and shown at 4, 8 and 12, so removal follows tick
	/// 12, about 0.53 s after the coroutine starts.
	/// </summary>
	IEnumerator toAniOnOffEffect(int renderMaxCount)
	{
		yield return new WaitForSeconds(0.2f);

		int count = 0;
		int renderCount = 0;
		bool isShow = true;
		SkeletonAnimation aniObject = skeletonAnimation;
		while(true)
		{
			count++;
			if(count % 2 == 0)
			{
				if(isShow)
				{
					isShow = false;
					aniObject.cachedRenderer.enabled = false;
				}
				else
				{
					isShow = true;
					aniObject.cachedRenderer.enabled = true;
					renderCount++;
				}
			}

			if(renderCount == renderMaxCount)
			{
				aniObject.cachedRenderer.enabled = false;
				StopCoroutine("toAniOnOffEffect");
				setDeadCreatureOut();
			}
			yield return new WaitForSeconds(0.03f);
		}
	}

	/// <summary>
	/// Revives the creature. A passive revive stays in place, an ally needs a living ally and moves
	/// to the first one found, and enemies always revive. With isResetData the death routines stop
	/// and state is restored. An immune buff may be added. HP heals to hpTotal times reviveHpRate,
	/// 800 of 1000 with the default 0.8.
	/// </summary>
	public bool setCreatureRevive(bool isAliance, float reviveHpRate = 0.8f, bool isImmuneBuff = true, bool isResetData = true, bool isRevivePassiveBuff = false)
	{
		Vector3 revivePos = cachedTransform.localPosition;
		bool isRevive = false;
		if(isRevivePassiveBuff)
		{
			isRevive = true;
		}
		else if(isAliance)
		{
			int characterCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
			for(int i = 0; i < characterCount; i++)
			{
				CreatureBasic aliveCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
				if(!isRevive && aliveCreature != null && !aliveCreature.IsDead)
				{
					revivePos = aliveCreature.creatureTransform.localPosition;
					isRevive = true;
				}
			}
		}
		else
		{
			isRevive = true;
		}

		if(isRevive)
		{
			if(isResetData)
			{
				StopCoroutine("setDeadCreature");
				StopCoroutine("toAniOnOffEffect");
				skeletonAnimation.cachedRenderer.enabled = true;
				setCreatureBasicSetting(true, false);
				setAnimationBasic(actionStruct.act_idle, true);
				coolDownStruct.cooldownSkill1 = 0f;
			}

			if(isImmuneBuff)
			{
				EtcOption immuneOption = new EtcOption(7, 100f, 3f, 0f, EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT, false);
				SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(immuneOption, this, null);
			}

			// setRecoverHp heals only living creatures; the reset path has cleared IsDead, and
			// realDamage calls this before marking death.
			setRecoverHp((int)(battleOrigin.hpTotal * reviveHpRate), true, false, true, true, false);
			creatureTransform.localPosition = revivePos;

			if(isAliance)
				SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_revive", false, 1f);
		}
		return isRevive;
	}

	/// <summary>
	/// Shows heal or vamp effects, then heals a living creature below full, capped at full.
	/// Example: 900 of 1000 with 300 requested heals 100, while the label shows the requested 300.
	/// When asked, the matching interface for the stage mode flashes, and the real amount is
	/// recorded as battle data. Returns true only when HP rose.
	/// </summary>
	public bool setRecoverHp(int recoverValue, bool isHeal = true, bool isBattleDataRecover = true, bool isTextShow = true, bool isWithEffect = true, bool isInterfaceHealEffect = false)
	{
		if(isWithEffect)
		{
			if(SingleInstance<PrefabManager>.IsInstanceNotNull())
			{
				if(isHeal)
				{
					EtcEffectObject healEffect = SingleInstance<PrefabManager>.Instance.getAbleEtcEffectObject(ENUM_ETC_OPTION.BUFF_HEAL);
					healEffect.SetStartEffect(this, false, "play", false);
				}
				else
				{
					EtcEffectObject vampEffect = SingleInstance<PrefabManager>.Instance.getAbleEtcEffectObject(ENUM_ETC_OPTION.BUFF_VAMP);
					vampEffect.SetStartEffect(this, false, "play", false);
				}
			}

			if(healParticle == null)
			{
				GameObject healObject = null;
				string prefabName = "Prefabs/Particle/Heal_1";
				healObject = Resources.Load(prefabName) as GameObject;
				healObject = NGUITools.AddChild(particleArea, healObject);
				healParticle = healObject.GetComponent<ParticleControl>();
			}
			setCreatureParticlePlay(healParticle, 1, false, false);
		}

		int originRecoverValue = recoverValue;
		bool isRecovered = false;
		int nowHp = battleOrigin.hp;
		int totalHp = battleOrigin.hpTotal;
		if(!IsDead && nowHp < totalHp)
		{
			int resultHp = nowHp + recoverValue;
			if(resultHp > totalHp)
				recoverValue -= resultHp - totalHp;

			if(recoverValue > 0)
			{
				isRecovered = true;
				battleOrigin.hp += recoverValue;
				prevHpAmount = battleOrigin.hpAmount;
				battleOrigin.hpAmount = (float)battleOrigin.hp / (float)battleOrigin.hpTotal;

				if(InterfaceNo != 0 && interfaceAliance != null)
					interfaceAliance.setDamage(InterfaceNo);

				if(isInterfaceHealEffect)
				{
					switch(SingleInstance<BattleStageManager>.Instance.stageMode)
					{
					case BattleStageMode.GUILD_GREAT_BATTLE:
						Interface_GuildGreatBattle guildInterface = (SingleInstance<BattleDataManager>.Instance.getSceneControl() as SceneControlGuildGreatBattle).GuildGreatBattleInterface;
						if(guildInterface != null)
						{
							Dictionary<int, BattleThumb> thumbDic = null;
							if(isOriginAliance())
								thumbDic = guildInterface.AlianceBattleDic;
							else
								thumbDic = guildInterface.EnemyBattleDic;
							thumbDic[InterfaceNo].SetHealEffect();
						}
						break;
					case BattleStageMode.RUMBLE_BATTLE:
						SingleInstance<BattleDataManager>.Instance.getSceneControl().RumbleInterface.SetHealEffect(this);
						break;
					default:
						InterfaceCreature interfaceCreature = interfaceAliance.interfaceCreatureList.Find(target => target.targetCreature == this);
						if(interfaceCreature != null)
							interfaceCreature.SetHealEffect();
						break;
					}
				}

				if(isBattleDataRecover)
					setBattleDataInfos(BattleDataKind.RECOVER_HP, recoverValue);
			}
		}

		if(!IsDead)
		{
			if(isTextShow && recoverValue > 0)
				setRecoverText(originRecoverValue);
		}
		return isRecovered;
	}

	/// <summary>
	/// Stops every coroutine, the AI routines and, when asked, the UI update loops.
	/// </summary>
	public void StopCretureUpdateRutine(bool isWithObj = true)
	{
		StopAllCoroutines();
		if(autoDecter != null)
			autoDecter.SetStopAllRutines();

		if(isWithObj)
		{
			if(battleStatus != null && battleStatus.cachedGameObject.activeSelf)
				battleStatus.StopUpdateRutine();
			if(followPlayer != null && followPlayer.cachedGameObject.activeSelf)
				followPlayer.StopUpdateRutine();
		}
	}

	/// <summary>
	/// Optionally refills the giant timer, then restarts its countdown when time remains.
	/// </summary>
	void SetGiantSummonTimer(bool isTimerReset = true)
	{
		if(isTimerReset)
			summonGiantTimerInfo.giantDurationTime = summonGiantTimerInfo.giantTotalTime;

		if(summonGiantTimerInfo.giantDurationTime > 0f)
		{
			StopCoroutine("giantSummonDuration");
			StartCoroutine("giantSummonDuration");
		}
	}

	/// <summary>
	/// Counts only in battle, with time running and outside skill-ready. Example: a 30 s total
	/// after 12 s leaves 18 s and amount 0.6. At zero it ends giant mode.
	/// </summary>
	IEnumerator giantSummonDuration()
	{
		float timer = 0f;
		while(true)
		{
			if(IsBattleCheckStatus && Time.timeScale > 0f && !isSkillReady)
			{
				timer += Time.deltaTime;
				summonGiantTimerInfo.giantDurationTime = summonGiantTimerInfo.giantTotalTime - timer;
				summonGiantTimerInfo.giantDurationAmount = summonGiantTimerInfo.giantDurationTime / summonGiantTimerInfo.giantTotalTime;
				if(summonGiantTimerInfo.giantDurationTime <= 0f)
				{
					summonGiantTimerInfo.giantDurationTime = 0f;
					summonGiantTimerInfo.giantDurationAmount = 0f;
					break;
				}
			}
			yield return null;
		}
		sceneColtrol.SetFinishGiantMode(this, false);
	}

	/// <summary>
	/// Plays a pooled dust effect at the skeleton's position. Order 0 means one above the body.
	/// dust_dash uses scale 2, dust_skill 1.3 slightly lower and may ignore time scale, and
	/// dust_walk 0.8; all play at 0.6 speed, mirrored by facing and by isReverseEffect.
	/// </summary>
	void SetBasicSmokeEffect(string effect, bool isIgnoreTimeScale = false, int orderValue = 0, bool isReverseEffect = false)
	{
		if(!SingleInstance<PrefabManager>.IsInstanceNotNull())
			return;

		EffectObject smokeEffect = SingleInstance<PrefabManager>.Instance.getAbleSmokeEffectObj();
		if(orderValue == 0)
			orderValue = skeletonAnimation.cachedRenderer.sortingOrder + 1;

		if(effect == null)
			return;

		switch(effect)
		{
		case "dust_dash":
			{
				SkeletonAnimation effectSkeleton = smokeEffect.effectSkeleton;
				smokeEffect.setThrowForEffect(this, BattleInfos.EnumAction.NoneAction, null, orderValue, true);
				effectSkeleton.state.SetAnimation(0, effect, false);
				effectSkeleton.state.TimeScale = 0.6f;
				smokeEffect.cachedTransform.position = skeletonAnimation.cachedTransform.position;
				float direction = 1f;
				if(!facingRight)
					direction *= -1f;
				if(isReverseEffect)
					direction *= -1f;
				smokeEffect.cachedTransform.localScale = new Vector3(2f * direction, 2f, 1f);
			}
			break;
		case "dust_skill":
			{
				SkeletonAnimation effectSkeleton = smokeEffect.effectSkeleton;
				smokeEffect.setThrowForEffect(this, BattleInfos.EnumAction.NoneAction, null, orderValue, true);
				effectSkeleton.state.SetAnimation(0, effect, false);
				effectSkeleton.state.TimeScale = 0.6f;
				effectSkeleton.IgnoreTimeScale = isIgnoreTimeScale;
				Vector3 effectPos = skeletonAnimation.cachedTransform.position;
				effectPos.y -= 0.1f;
				smokeEffect.cachedTransform.position = effectPos;
				float direction = 1f;
				if(!facingRight)
					direction *= -1f;
				if(isReverseEffect)
					direction *= -1f;
				smokeEffect.cachedTransform.localScale = new Vector3(1.3f * direction, 1.3f, 1f);
			}
			break;
		case "dust_walk":
			{
				SkeletonAnimation effectSkeleton = smokeEffect.effectSkeleton;
				smokeEffect.setThrowForEffect(this, BattleInfos.EnumAction.NoneAction, null, orderValue, true);
				effectSkeleton.state.SetAnimation(0, effect, false);
				effectSkeleton.state.TimeScale = 0.6f;
				smokeEffect.cachedTransform.position = skeletonAnimation.cachedTransform.position;
				float direction = 1f;
				if(!facingRight)
					direction *= -1f;
				if(isReverseEffect)
					direction *= -1f;
				float scaleValue = 0.8f;
				smokeEffect.cachedTransform.localScale = new Vector3(scaleValue * direction, scaleValue, 1f);
			}
			break;
		}
	}

	/// <summary>
	/// Kills the creature outright. A dead or inactive one is only marked dead. Otherwise a forced
	/// melee down hit of twice total HP bypasses immunity, with random knockback of 90 to 119 on
	/// each axis, and then the creature is marked dead and reported to the scene.
	/// </summary>
	public void SetCreatureForceDead()
	{
		if(IsDead || !cachedGameObject.activeSelf)
		{
			IsDead = true;
			return;
		}

		float damageRate = 2f;
		AttackInfos attInfos = new AttackInfos();
		attInfos.addForceToX = UnityEngine.Random.Range(90, 120);
		attInfos.addForceToY = UnityEngine.Random.Range(90, 120);
		attInfos.isDownAttack = true;
		attInfos.attackerCreature = null;
		attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
		attInfos.attType = AttackEffectType.MILLE;

		DamageInfo deadDamageInfo = new DamageInfo();
		deadDamageInfo.kind = DamageInfo.DAMAGE_KIND.NORMAL;
		attInfos.damage = (int)(battleOrigin.hpTotal * damageRate);

		setForceDamaged(attInfos, deadDamageInfo);
		IsDead = true;
		SceneCreatureDead();
	}

	/// <summary>
	/// Reports the death to the scene controller.
	/// </summary>
	void SceneCreatureDead()
	{
		sceneColtrol.SetSceneCreatureDead(this);
	}
}
