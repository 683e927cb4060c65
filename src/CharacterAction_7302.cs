/*
 * Gives one ranged character its stats and per-action behaviour on top of AutoActionDetecter.
 * Awake sets its size, movement and ranges and preloads its throw and effect pools, and OnEnable
 * starts a coroutine that calls BasicUpdate every frame. Each action moves through the ready,
 * start, done and finish hooks. Dashes get a timed force on toReady1, the skill shows a background
 * effect at the camera, and touch fires a projectile. Action1 spawns an effect on the character
 * and applies buffs or debuffs when it finishes. setTargetAttack fills attInfos through
 * setAttackInfo before it damages the hit creature.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class CharacterAction_7302 : AutoActionDetecter
{
	public CharacterAction_7302() { }

	private void Awake()
	{
		/* [ch0060] 기본화면 캐릭터 서고. 크기 변경함*/
		BasicAwake(new Vector2(140, 290), new Vector2(0, 0));
		// The ability values below are written after BasicAwake and BasicAttType, so they are the
		// values left in mAbility whatever those calls set.
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		/* move force */
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		/* noattack count */
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		/* flight height */
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		/* basic range */
		creatureBasic.ability.mAbility.nBasicRange = 600;

		/* action ranges */
		actionDistance.Action1 = 600; // Total range (cm unit)
		// Action1 reach matches nBasicRange at 600, while both skill distances are left at zero.
		actionDistance.Skill1 = 0; // Skill distance (cm unit)
		actionDistance.SkillMaxRange = 0;

		{ // 투척체 리스트 초기화, init throw list.
			// Preloads the pools that getAbleThrowObj and getAbleEffectObj draw from later. It
			// runs in Awake so the pools exist before any action needs an object.
			SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 2, true);
			/* action effect prefab initialization */
			SingleInstance<PrefabManager>.Instance.InitEffectDic(creatureBasic, creatureBasic.ability);
		}

	}


	void Start () { BasicStart(); }
	void OnEnable () 
	{
		BasicOnEnable(); 
		// A coroutine stands in for Update here. It starts only after BasicOnEnable has run.
		StartCoroutine(UpdateRator());
	}
	IEnumerator UpdateRator()
	{
		while(true)
		{
			// The loop calls BasicUpdate once per frame and has no exit, so it runs until Unity
			// stops the coroutine.
			BasicUpdate();
			yield return null;
		}
	}


public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
		{
		}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// The base trigger handler receives the current activeAction, so a collider entering is
		// judged against whatever action is running at that moment.
		ActionTriggerEnter2D(col, activeAction);
	}
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// The order matters: setAttackInfo must refill attInfos for this action before setDamaged
		// reads it.
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		this.setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
{
		// The base start logic runs before the effect setup and the per-action branches below.
		base.BasicActionStartFunc(actionInfo);
		/* attack effect setting */
		this.setAttEffect(actionInfo);


		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
			{
				break;
			}
			case BattleInfos.EnumAction.Action1:
			{
				break;
			}
			case BattleInfos.EnumAction.Action2:
			{
				break;
			}
			case BattleInfos.EnumAction.Action3:
			{
				break;
			}
			case BattleInfos.EnumAction.Action4:
			{
				break;
			}
			case BattleInfos.EnumAction.ToSkill_1:
			{
				// The skill takes a free effect object and plays "skill_bg" once. Because
				// IgnoreTimeScale is set, the animation advances even when game time is scaled,
				// and it is sorted at OrderSkillBg.
				EffectObject skilleffect = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
				SkeletonAnimation skilleffectSkAni = skilleffect.effectSkeleton;
					skilleffect.setThrowForEffect(creatureBasic, BattleInfos.EnumAction.ToSkill_1);
					skilleffectSkAni.state.SetAnimation(0, "skill_bg", false);
					skilleffectSkAni.IgnoreTimeScale = true;
					skilleffectSkAni.cachedRenderer.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderSkillBg;
				{
					Vector3 cameraPositon = followCamera.cachedTransform.localPosition;
					// The effect is placed at the camera's local x and y so it sits in view. Z is
					// zeroed so it keeps the sprite plane instead of taking the camera's depth.
					cameraPositon.z = 0f;
					skilleffect.cachedTransform.localPosition = cameraPositon;
					skilleffect.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
				}
				break;
			}
		}
	}
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
			{
				// When touch finishes, it launches its projectile through setThrowAttack.
				this.setThrowAttack(actionInfo);
				break;
			}
			case BattleInfos.EnumAction.Action1:
			{
				// This branch only runs when a PrefabManager instance exists. setThrowAttack makes
				// the same check for the touch path.
				if (SingleInstance<PrefabManager>.IsInstanceNotNull())
				{
					EffectObject obj = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
					SkeletonAnimation objSkAni = obj.effectSkeleton;
						obj.setThrowForEffect(creatureBasic, BattleInfos.EnumAction.Action1);
						objSkAni.state.SetAnimation(0, "action1_1", false);
						// TimeScale is set to 1 so the animation plays at normal speed whatever
						// speed the object had before. The object is then sorted at OrderThrow.
						objSkAni.state.TimeScale = 1;
						objSkAni.cachedRenderer.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderThrow;
					{	// touch effect position config
						// The effect is placed at the character's own local position at unit
						// scale.
						obj.cachedTransform.localPosition = creatureBasic.cachedTransform.localPosition;
						float letfright = Random.Range(1f, 1f);
						obj.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
					}
				}
				break;
			}
			case BattleInfos.EnumAction.Action2:
			{
				break;
			}
			case BattleInfos.EnumAction.Action3:
			{
				break;
			}
			case BattleInfos.EnumAction.Action4:
			{
				break;
			}
			case BattleInfos.EnumAction.ToSkill_1:
			{
				break;
			}
		}
	}
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch (action.action)
		{
			case BattleInfos.EnumAction.toTouch:
			{
				break;
			}
			case BattleInfos.EnumAction.Action1:
			{
				// This branch queries two team lists, each sized by GetEtcTargetCount for Action1
				// with index 1 or 2. Entries in the first list get buff/debuff 1 and entries in
				// the second get buff/debuff 2. Each getTeamList call is made anew, so the two
				// lists can differ in length.
				List<DistanceCreature> skilltarget = this.getTeamList(true, this.GetEtcTargetCount(BattleInfos.EnumAction.Action1, 1), true, true);
				for (int i = 0; i < skilltarget.Count; i++)
				{
					CreatureBasic skilltargetTypeCreature;
					DistanceCreature skilltargetType = skilltarget[i];
					skilltargetTypeCreature = skilltargetType.targetCreature;
					this.AddBuffDebuffTarget(skilltargetTypeCreature, action.action, 1);
				}
				skilltarget = this.getTeamList(true, this.GetEtcTargetCount(BattleInfos.EnumAction.Action1, 2), true, true);
				for (int i = 0; i < skilltarget.Count; i++)
				{
					CreatureBasic skilltargetTypeCreature;
					DistanceCreature skilltargetType = skilltarget[i];
					skilltargetTypeCreature = skilltargetType.targetCreature;
					this.AddBuffDebuffTarget(skilltargetTypeCreature, action.action, 2);
				}
				break;
			}
			case BattleInfos.EnumAction.Action2:
			{
				break;
			}
			case BattleInfos.EnumAction.Action3:
			{
				break;
			}
			case BattleInfos.EnumAction.Action4:
			{
				break;
			}
			case BattleInfos.EnumAction.ToSkill_1:
			{
				// Each entry in skillRangeTargetList gets buff/debuff 1 of ToSkill_1. An empty
				// list applies nothing.
				if (skillRangeTargetList.Count > 0)
				{
					for (int i = 0; i < skillRangeTargetList.Count; i++)
					{
						CreatureBasic skilltargetTypeCreature;
						DistanceCreature skilltargetType = skillRangeTargetList[i];
						skilltargetTypeCreature = skilltargetType.targetCreature;
						this.AddBuffDebuffTarget(skilltargetTypeCreature, action.action, 1);
					}
				}
				break;
			}
		}
	}

	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
			case BattleInfos.EnumAction.ToDash_Front:
			{
				// Dash force is only applied on the toReady1 status. Every other status leaves the
				// dash untouched.
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
					break;
				Spine.Animation animation3 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity temp_dash;
				// The force lasts as long as the dash animation. Its sign comes from
				// getDashDirect(DashKind), not from whether this is the front or back case. All
				// fields of the local struct are assigned because it must be fully assigned before
				// it is passed.
				temp_dash.onTime = animation3.Duration;
				temp_dash.MaxForce = DashForce * this.getDashDirect(creatureBasic.DashKind);
				temp_dash.MaxSpeed = DashMaxSpeed;
				temp_dash.pastTime = 0;
				temp_dash.isReducing = false;
				temp_dash.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(temp_dash);
				break;
			}
			case BattleInfos.EnumAction.ToDash_Back:
			{
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
					break;
				// This is the same setup as the front dash, except that the duration comes from
				// the back-dash animation.
				Spine.Animation animation3 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity temp_dash;
				temp_dash.onTime = animation3.Duration;
				temp_dash.MaxForce = DashForce * this.getDashDirect(creatureBasic.DashKind);
				temp_dash.MaxSpeed = DashMaxSpeed;
				temp_dash.pastTime = 0;
				temp_dash.isReducing = false;
				temp_dash.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(temp_dash);
				break;
			}
			case BattleInfos.EnumAction.toTouch:
			{
				switch (pStatus)
				{
					case BattleInfos.EnumActionStatus.toReady1:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady2:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady3:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady4:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
			case BattleInfos.EnumAction.Action1:
			{
				switch (pStatus)
				{
					case BattleInfos.EnumActionStatus.toReady1:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady2:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady3:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady4:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
			case BattleInfos.EnumAction.Action2:
			{
				break;
			}
			case BattleInfos.EnumAction.Action3:
			{
				switch (pStatus)
				{
					case BattleInfos.EnumActionStatus.toReady1:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady2:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady3:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady4:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
			case BattleInfos.EnumAction.Action4:
			{
				switch (pStatus)
				{
					case BattleInfos.EnumActionStatus.toReady1:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady2:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady3:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady4:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
			case BattleInfos.EnumAction.ToSkill_1:
			{
				switch (pStatus)
				{
					case BattleInfos.EnumActionStatus.toReady1:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady2:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady3:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady4:
					{
						break;
					}
					case BattleInfos.EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sets the att colinder.
	/// </summary>
	/// <param name="actionInfo">Action info.</param>
	private void setAttColinder(NoteActionInfo actionInfo)
	{
		this.BasicAttColinder();
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
			{
				break;
			}
			case BattleInfos.EnumAction.Action1:
			{
				break;
			}
			case BattleInfos.EnumAction.Action2:
			{
				break;
			}
			case BattleInfos.EnumAction.Action3:
			{
				break;
			}
			case BattleInfos.EnumAction.Action4:
			{
				break;
			}
			case BattleInfos.EnumAction.ToSkill_1:
			{
				break;
			}
		}
	}

	/// <summary>
	/// Sets the att info.
	/// </summary>
	/// <param name="actionInfo">Action info.</param>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// BasicAttackInfo fills in the defaults first, and only toTouch then overrides them.
		this.BasicAttackInfo(actionInfo);
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150;
				throwInfos.ThrowSizeY = 120;
				// The hit box is 150 by 120. Its centre is moved 30 along x (150 * 0.2) and left
				// at 0 on y.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0;
				throwInfos.isArrowAngle = true;
				break;
			}
			case BattleInfos.EnumAction.Action1:
			{	// nothing to do
				break;
			}
			case BattleInfos.EnumAction.Action2:
			{
				break;
			}
			case BattleInfos.EnumAction.Action3:
			{
				break;
			}
			case BattleInfos.EnumAction.Action4:
			{
				break;
			}
			case BattleInfos.EnumAction.ToSkill_1:
			{
				break;
			}
		}
	}

	/// <summary>
	/// Sets the att effect.
	/// </summary>
	/// <param name="actionInfo">Action info.</param>
	private void setAttEffect(NoteActionInfo actionInfo)
	{	
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.Action1:
			case BattleInfos.EnumAction.Action2:
			case BattleInfos.EnumAction.Action3:
			case BattleInfos.EnumAction.Action4:
			{
				break;
			}
			case BattleInfos.EnumAction.ToSkill_1:
			{	
				break;
			}
		}
	}

	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos must be filled before setThrowInfos hands them to the
		// projectile.
		this.setAttackInfo(actionInfo);
		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			ThrowObject obj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			Vector3 cur_pos = creatureBasic.cachedTransform.localPosition;
			{
				float careValue = Mathf.Abs(cur_pos.y);
				obj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			}
			switch (actionInfo.action)
			{
				case BattleInfos.EnumAction.toTouch:
				{
					SkeletonAnimation pushskeleton;
					{
						pushskeleton= obj.skeletonAnimation;
					}
					obj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					// The projectile's "attack1_1" animation is set to loop.
					pushskeleton.state.SetAnimation(0, "attack1_1", true);
					{
						// The projectile spawns 150 above the character and 180 ahead in its
						// facing direction, with the vector (350 * direct, 30). For example, with
						// direct = -1 it appears 180 to the left and gets (-350, 30).
						cur_pos.y += 150;
						cur_pos.x += 180 * this.direct;
						obj.SetThrowTypeBasic(cur_pos, new Vector3(1, 1, 1), new Vector2(350 * this.direct, 30));
					}
					break;
				}
				case BattleInfos.EnumAction.ToSkill_1:
				{

					break;
				}
			}
		}
	}

	public override bool CheckAiActionAble(BattleInfos.EnumAction targetAction)
	{
		base.CheckAiActionAble(targetAction);
		// The result starts as false, so Action1 and any action not listed report as not
		// available.
		bool returnValue = false;
		switch (targetAction)
		{
			case BattleInfos.EnumAction.Action1:
			{
				break;
			}
			case BattleInfos.EnumAction.ToSkill_1:
			{
				// ToSkill_1 becomes available as soon as one creature is found that is non-null
				// and not dead. Creatures are fetched with indices starting at 1 for argument 0,
				// and the search stops at the first match. For example, with a count of 3, a dead
				// first creature and a living second one, the result is true after checking index
				// 2.
				int targetCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
				for (int i = 0; i < targetCount; i++)
				{
					CreatureBasic cBasic = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
					if (cBasic != null && cBasic.IsDead == false)
					{
						returnValue = true;
						break;
					}
				}
				break;
			}
		}
		return returnValue;
	}

	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc(strEvent);
	}

	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc(pAction, strEvent);
	}

	public override List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch();
		// The skill's targets are the team list sized by multiAttackToSkill from this creature's
		// ability values.
		return this.getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill, true, true);
	}
}
