/*
 * Sets up and drives one battle character as a ranged attacker. Awake fixes its movement, range
 * and action distances and registers it with PrefabManager.InitThrowDic, and OnEnable starts a
 * per-frame loop that calls BasicUpdate. When an action reaches its hit moment,
 * BasicActionDoneFunc sends touch and Action1 to setThrowAttack, which refreshes the attack and
 * throw settings through setAttackInfo before spawning a projectile, while ToSkill_1 goes to a
 * ranged skill attack. Direct contact damage passes through setTargetAttack, and dash actions push
 * the creature for the length of their dash animation.
 */
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAction_2205 : AutoActionDetecter
{
	private int randDetectCount;

	public CharacterAction_2205()
	{
	}

	private void Awake()
	{
		this.BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));
		this.BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		this.creatureBasic.ability.mAbility.nBasicRange = 600;
		// Action1 and Skill1 reach 1000 while nBasicRange is 600. setThrowAttack divides by an
		// Action1 distance, so changing that distance also changes how long the Action1 projectile
		// flies.
		this.actionDistance.Action1 = 1000;
		this.actionDistance.Skill1 = 1000;
		this.actionDistance.SkillMaxRange = 1100;
		SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, 1, true);
	}

	private void Start()
	{
		this.BasicStart();
	}

	private void OnEnable()
	{
		this.BasicOnEnable();
		base.StartCoroutine(this.UpdateRator());
	}

	/// <summary>
	/// Yielding null resumes the loop on the next frame, so BasicUpdate runs once per frame for as
	/// long as the coroutine lives.
	/// </summary>
	private IEnumerator UpdateRator()
	{
		while (true)
		{
			this.BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// The trigger is forwarded together with whichever action is active at that moment, so the
		// base can link the contact to that action.
		base.ActionTriggerEnter2D(col, this.activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		// attInfos is rebuilt for this action before setDamaged reads it, so the damage uses this
		// action's type and knockback rather than leftovers from an earlier action.
		this.setAttackInfo(actionInfo);
		colCreature.setDamaged(this.attInfos, true);
	}

	/// <summary>
	/// BasicAttackInfo first fills the shared attInfos and throwInfos with a multiplier of 1, then
	/// the switch overrides them per action. toTouch uses a 130 by 130 single-hit projectile,
	/// Action1 uses a 100 by 100 HIT_APEAR projectile turned along its flight angle, and ToSkill_1
	/// adds a basic knockback of 50 on X. Any other action keeps the base values.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		this.BasicAttackInfo(actionInfo, 1f);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			this.throwInfos.ThrowSizeX = 130f;
			this.throwInfos.ThrowSizeY = 130f;
			this.throwInfos.ThrowCenterX = 0f;
			this.throwInfos.ThrowCenterY = 0f;
			this.throwInfos.ThrowExRadious = 0f;
			return;

		case BattleInfos.EnumAction.Action1:
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			this.throwInfos.ThrowSizeX = 100f;
			this.throwInfos.ThrowSizeY = 100f;
			this.throwInfos.ThrowCenterX = 0f;
			this.throwInfos.ThrowCenterY = 0f;
			this.throwInfos.ThrowExRadious = 0f;
			this.throwInfos.isArrowAngle = true;
			return;

		case BattleInfos.EnumAction.ToSkill_1:
			this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			this.attInfos.addForceToX = 50f;
			return;

		default:
			return;
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		this.BasicAttColinder();
		if (actionInfo.action == BattleInfos.EnumAction.ToSkill_1)
		{
			this.setAttFinish(new Vector2(3000f, 500f), new Vector2(1500f, 250f), false, 0.1f);
		}
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
		case BattleInfos.EnumAction.Action1:
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
		case BattleInfos.EnumAction.ToSkill_1:
			break;

		default:
			return;
		}
	}

	/// <summary>
	/// Beyond the base call, only three actions do work here. toTouch and Action1 spawn a
	/// projectile, ToSkill_1 runs the skill's range attack, and every other action ends without an
	/// attack.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
		case BattleInfos.EnumAction.Action1:
			this.setThrowAttack(actionInfo);
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			this.SetSkillRangeTargetAttack(actionInfo);
			return;

		default:
			return;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch (action.action)
		{
		case BattleInfos.EnumAction.toTouch:
		case BattleInfos.EnumAction.Action1:
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
		case BattleInfos.EnumAction.ToSkill_1:
			break;

		default:
			return;
		}
	}

	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			// The dash force is applied only on the first ready status. The later statuses of the
			// same dash add nothing.
			if (pStatus == BattleInfos.EnumActionStatus.toReady1)
			{
				Spine.Animation pAni = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
				// The struct is declared without new, so C# requires every field to be assigned
				// before it is passed on. Adding a field to AddForceVelocity means adding an
				// assignment here and in the back-dash branch.
				AddForceVelocity argAddForceVelocity;
				argAddForceVelocity.onTime = pAni.Duration;
				// The push lasts as long as the dash animation. The sign of getDashDirect sets the
				// push direction: a result of -1 turns a DashForce of 20 into -20.
				argAddForceVelocity.MaxForce = this.DashForce * (float)this.getDashDirect(this.creatureBasic.DashKind);
				argAddForceVelocity.MaxSpeed = this.DashMaxSpeed;
				argAddForceVelocity.pastTime = 0f;
				argAddForceVelocity.isReducing = false;
				argAddForceVelocity.isPreventAutoStop = false;
				this.creatureBasic.setAddForceVelocity(argAddForceVelocity);
				return;
			}
			break;

		case BattleInfos.EnumAction.ToDash_Back:
			if (pStatus == BattleInfos.EnumActionStatus.toReady1)
			{
				Spine.Animation animation = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity addForceVelocity;
				addForceVelocity.onTime = animation.Duration;
				addForceVelocity.MaxForce = this.DashForce * (float)this.getDashDirect(this.creatureBasic.DashKind);
				addForceVelocity.MaxSpeed = this.DashMaxSpeed;
				addForceVelocity.pastTime = 0f;
				addForceVelocity.isReducing = false;
				addForceVelocity.isPreventAutoStop = false;
				this.creatureBasic.setAddForceVelocity(addForceVelocity);
				return;
			}
			break;

		case BattleInfos.EnumAction.toTouch:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;

		case BattleInfos.EnumAction.Action1:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;

		case BattleInfos.EnumAction.Action2:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;

		case BattleInfos.EnumAction.Action3:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;

		case BattleInfos.EnumAction.Action4:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;
		}
	}

	/// <summary>
	/// setAttackInfo has to run first, because setThrowInfos below is given attInfos and
	/// throwInfos. If no PrefabManager exists, the method returns with no projectile spawned.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		this.setAttackInfo(actionInfo);
		if (!SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			return;
		}
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
		{
			// The touch projectile appears 180 up and 180 ahead of the creature. The forward
			// offset takes the sign of direct, so direct -1 gives x - 180. It then moves at 350 ×
			// direct horizontally and 30 vertically.
			ThrowObject ableThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
			Vector3 localPosition = this.creatureBasic.cachedTransform.localPosition;
			ableThrowObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			ableThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
			SkeletonAnimation ske = ableThrowObj.skeletonAnimation;
			ske.state.SetAnimation(0, "attack1_1", true);
			localPosition.y += 180f;
			localPosition.x += 180f * (float)this.direct;
			ableThrowObj.SetThrowTypeBasic(localPosition, new Vector3(1f, 1f, 1f), new Vector2(350f * (float)this.direct, 30f), true, 1.4f, 0);
			break;
		}

		case BattleInfos.EnumAction.Action1:
		{
			// Action1 fires only when FindFrontBackOtherTeam(false) returns an enemy. With no
			// enemy found, no projectile is spawned even though the action still completes.
			CreatureBasic creatureBasic = this.FindFrontBackOtherTeam(false);
			if (creatureBasic != null)
			{
				ThrowObject ableThrowObj2 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
				Vector3 localPosition2 = this.creatureBasic.cachedTransform.localPosition;
				ableThrowObj2.thisTransform.localScale = new Vector3(1f, 1f, 1f);
				ableThrowObj2.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
				SkeletonAnimation ske2 = ableThrowObj2.skeletonAnimation;
				ske2.state.SetAnimation(0, "action1_1", true);
				localPosition2.y += 250f;
				localPosition2.x += 130f * (float)this.direct;
				ableThrowObj2.SetThrowTypeBasic(localPosition2, new Vector3(1.5f, 1.5f, 1f), new Vector2(0f, 0f), true, 0f, 0);
				// Tints the spawned projectile's skeleton with a reddish colour.
				ableThrowObj2.skeletonAnimation.SpineColor = new Color(0.94509804f, 0.37254903f, 0.37254903f);
				// Flight time grows with distance: 1.2 × distance ÷ the creature's Action1 action
				// distance. With that distance at 1000, a target 500 away gives 1.2 × 0.5 = 0.6
				// seconds, and a target 1000 away gives 1.2 seconds.
				float fDuration = 1.2f;
				float num3 = Vector3.Distance(localPosition2, ableThrowObj2.GetTargetPos(creatureBasic));
				float num4 = num3 / (float)this.creatureBasic.actionDector.actionDistance.Action1;
				fDuration *= num4;
				Vector3 creaturePivotPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(creatureBasic);
				// The end point keeps the target pivot's x but takes the battle's ground throw y,
				// so the projectile ends at that ground height below the target.
				creaturePivotPos.y = (float)SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
				ableThrowObj2.setPoinyToMove(ableThrowObj2, null, localPosition2, creaturePivotPos, ThrowObject.PointToPointType.MoveUp, 0f, 0f, fDuration, false, true, null);
			}
			break;
		}
		}
	}

	public void SetRemoteEffect(NoteActionInfo actionInfo, Vector3 toPos)
	{
		base.StartCoroutine(this.SetRemoteEffectRator(actionInfo, toPos));
	}

	private IEnumerator SetRemoteEffectRator(NoteActionInfo actionInfo, Vector3 toPos)
	{
		yield return null;
	}

	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc(strEvent);
	}

	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc(pAction, strEvent);
	}

	/// <summary>
	/// The list returned by the base search is discarded. The skill targets come from
	/// getOtherTeamNearOrderList, which is given the ability's multiAttackToSkill value.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch();
		return this.getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
