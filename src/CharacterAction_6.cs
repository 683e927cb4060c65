/*
 * Configures a ranged character whose basic attacks build a hit area and whose skill is delivered
 * through a thrown object. Awake also registers throw objects with PrefabManager, and
 * setThrowAttack later draws from that pool. toTouch and Action1 build a 900-wide hit area when
 * their done step fires. ToSkill_1 plays a "skill_1" throw placed on the enemy returned by
 * FindFrontBackOtherTeam. When that throw reports "actDone", every creature in
 * skillRangeTargetList is entered into triggerEnterCreatureDic under the throw's action, and
 * stopAttFinish is called. setTargetAttack fills attInfos for the action that hit and then damages
 * the creature.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class CharacterAction_6 : AutoActionDetecter
{
	public CharacterAction_6()
	{
	}

	private void Awake()
	{
		base.BasicAwake(new Vector2(200f, 300f), new Vector2(0f, -30f));
		base.BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		this.creatureBasic.ability.mAbility.nBasicRange = 520;
		this.actionDistance.Action1 = 600;
		this.actionDistance.Skill1 = 800;
		// Throw objects are initialised here, in Awake, before any action can request one through
		// getAbleThrowObj in setThrowAttack.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, 1, true);
	}

	private void Start()
	{
		base.BasicStart();
	}

	private void OnEnable()
	{
		base.BasicOnEnable();
		// Each enable starts one new per-frame update loop. Unity stops it when the GameObject is
		// deactivated.
		base.StartCoroutine(this.UpdateRator());
	}

	private IEnumerator UpdateRator()
	{
		// The loop never exits by itself. Yielding null runs BasicUpdate once per frame.
		while (true)
		{
			base.BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		base.ActionTriggerEnter2D(col, this.activeAction);
	}

	/// <summary>
	/// setAttackInfo must run before setDamaged so that the damage uses the values for this action
	/// and trigger count.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		this.setAttackInfo(actionInfo);
		colCreature.setDamaged(this.attInfos, true);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		// setAttEffect runs after the base start handling for every action.
		this.setAttEffect(actionInfo);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			break;
		case BattleInfos.EnumAction.Action1:
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}
	}

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// The hit area is built at the done step, not at start, so toTouch and Action1 only
			// hit once their done event fires.
			this.setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			this.setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			// The skill builds no collider here. It throws its animation at the enemy, and the
			// throw's actDone hits the skill range targets.
			this.setThrowAttack(actionInfo);
			break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch (action.action)
		{
		case BattleInfos.EnumAction.toTouch:
			break;
		case BattleInfos.EnumAction.Action1:
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}
	}

	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
		{
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
				return;
			}
			Spine.Animation animation = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
			AddForceVelocity addForceVelocity;
			addForceVelocity.onTime = animation.Duration;
			addForceVelocity.MaxForce = this.DashForce * base.getDashDirect(this.creatureBasic.DashKind);
			addForceVelocity.MaxSpeed = this.DashMaxSpeed;
			addForceVelocity.pastTime = 0f;
			addForceVelocity.isReducing = false;
			addForceVelocity.isPreventAutoStop = false;
			this.creatureBasic.setAddForceVelocity(addForceVelocity);
			break;
		}
		case BattleInfos.EnumAction.toTouch:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;
		case BattleInfos.EnumAction.Action1:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;
		case BattleInfos.EnumAction.Action4:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			}
			break;
		}
	}

	/// <summary>
	/// BasicAttColinder runs first, and then the per-action hit area is set for the two basic
	/// attacks.
	/// </summary>
	private void setAttColinder(NoteActionInfo actionInfo)
	{
		base.BasicAttColinder();
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// The area is 900 wide with its centre at X 450, half the width. Its height follows
			// ChaColSize.y, with the centre raised by a fifth of it. For example, a ChaColSize.y
			// of 300 gives a 900 by 300 area centred at (450, 60).
			base.setAttFinish(new Vector2(900f, this.ChaColSize.y), new Vector2(450f, this.ChaColSize.y * 0.2f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action1:
			base.setAttFinish(new Vector2(900f, this.ChaColSize.y), new Vector2(450f, this.ChaColSize.y * 0.2f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}
	}

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		base.BasicAttackInfo(actionInfo, 1f);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// toTouch adds a horizontal push of 50 on top of the basic attack values.
			this.attInfos.addForceToX = 50f;
			break;
		case BattleInfos.EnumAction.Action1:
			// Only the first done trigger of Action1 appends the etc option.
			if (actionInfo.trigeredDoneCount == 1)
			{
				this.attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(this.creatureBasic, actionInfo.action, 1));
			}
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			// The knockdown and the push of 150 by 100 apply only on the trigger whose count
			// equals attackDoneCount.skill1. For example, if that count is 3, only the third
			// trigger gets them, and earlier triggers keep the BasicAttackInfo values.
			if (actionInfo.trigeredDoneCount == this.creatureBasic.attackDoneCount.skill1)
			{
				this.attInfos.attType = AttackEffectType.RANGE;
				this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				this.attInfos.isDownAttack = true;
				this.attInfos.addForceToX = 150f;
				this.attInfos.addForceToY = 100f;
			}
			break;
		}
	}

	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		// attInfos is filled first so that setThrowInfos below receives the skill's values.
		this.setAttackInfo(actionInfo);
		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			BattleInfos.EnumAction action = actionInfo.action;
			if (action == BattleInfos.EnumAction.ToSkill_1)
			{
				// Without an enemy from FindFrontBackOtherTeam, no throw object is taken and
				// nothing is thrown.
				CreatureBasic creatureBasic = base.FindFrontBackOtherTeam(true);
				if (creatureBasic != null)
				{
					ThrowObject ableThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
					Vector3 localPosition = this.creatureBasic.cachedTransform.localPosition;
					ableThrowObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
					SkeletonAnimation skeletonAnimation = ableThrowObj.skeletonAnimation;
					// The throw receives this creature's current buffDebuffInfos, attInfos and
					// throwInfos.
					ableThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
					// "skill_1" plays once on track 0 because the loop flag is false.
					skeletonAnimation.state.SetAnimation(0, "skill_1", false);
					skeletonAnimation.IgnoreTimeScale = true;
					// The throw copies the caster's sorting order, so it draws on the same layer
					// as the caster.
					skeletonAnimation.cachedRenderer.sortingOrder = this.creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder;
					// The caster position read earlier is replaced here, so the throw is placed at
					// the target's local position.
					localPosition = creatureBasic.cachedTransform.localPosition;
					ableThrowObj.SetThrowTypeBasic(localPosition, new Vector3(1f, 1f, 1f), new Vector2(0f, 0f), false, 0f, 0);
				}
			}
		}
	}

	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent, targetThrow);
		BattleInfos.EnumAction action = targetThrow.throwAction.action;
		if (action == BattleInfos.EnumAction.ToSkill_1)
		{
			// Only the "actDone" event from a ToSkill_1 throw applies the hits. Other events and
			// actions fall through to the base handling alone.
			if (strEvent.CompareTo("actDone") == 0)
			{
				for (int i = 0; i < this.skillRangeTargetList.Count; i++)
				{
					// Each creature in skillRangeTargetList is entered by its collider, paired
					// with the throw's action, so the range targets are handled as if they had
					// touched the attack.
					this.triggerEnterCreatureDic.Add(this.skillRangeTargetList[i].targetCreature.CreatureCol, targetThrow.throwAction);
				}
				// The attack area is stopped once the targets have been entered for this throw.
				this.creatureBasic.actionDector.stopAttFinish(true);
			}
		}
	}

	private void setAttEffect(NoteActionInfo actionInfo)
	{
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.Action1:
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}
	}

	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		if (triggerCount != 1)
		{
			return;
		}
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
		// The base search result is discarded, and the nearest enemies, up to multiAttackToSkill,
		// are returned.
		return base.getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
