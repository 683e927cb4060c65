/*
 * Sets up one auto-acting ranged character and supplies its per-action behaviour through overrides
 * of AutoActionDetecter. Awake writes movement and range stats and passes 3 to
 * PrefabManager.InitThrowDic. OnEnable starts a coroutine that calls BasicUpdate on every frame.
 * Attacks are produced in BasicActionDoneFunc: toTouch and Action1 go through setThrowAttack,
 * while ToSkill_1 goes to SetSkillRangeTargetAttack. setAttackInfo rewrites the shared attInfos
 * and throwInfos fields before each throw or hit, so those fields always describe the action that
 * set them last.
 */
using static BattleInfos;
using UnityEngine;

public class CharacterAction_4201 : AutoActionDetecter
{
	private void Awake()
	{
		BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		base.creatureBasic.ability.mAbility.nMoveForce = 20f;
		base.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		base.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		base.creatureBasic.ability.mAbility.fFlyHeight = -150f;
		base.creatureBasic.ability.mAbility.nBasicRange = 650;
		// Action1 is given 600, a little inside nBasicRange 650, while Skill1 and SkillMaxRange
		// both reach 800.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;
		actionDistance.SkillMaxRange = 800;
		// This runs in Awake, so it happens before any setThrowAttack call asks PrefabManager for
		// a throw object for this creature; the count here is a fixed 3.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(base.creatureBasic, base.creatureBasic.ability, 3);
	}

	private void Start()
	{
		BasicStart();
	}

	private void OnEnable()
	{
		BasicOnEnable();
		StartCoroutine(UpdateRator());
	}

	private System.Collections.IEnumerator UpdateRator()
	{
		// yield return null resumes on the next frame, so BasicUpdate runs once per frame for as
		// long as the coroutine lives.
		while (true)
		{
			BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// Passes the contacted collider to the base handler together with the action currently
		// active.
		ActionTriggerEnter2D(col, activeAction);
	}

	/// <summary>
	/// Calls setAttackInfo after the base call and before setDamaged, because attInfos is shared
	/// and must be rebuilt for this action before it reaches the struck creature.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
			// A touch attack nudges the creature 50 units along its facing: +50 on x when
			// facingRight, -50 otherwise.
			if (base.creatureBasic.facingRight)
			{
				base.creatureBasic.setCreatureAddForce(new Vector2(50f, 0f));
			}
			else
			{
				base.creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f));
			}
			break;
		case EnumAction.Action1:
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			break;
		}
	}

	/// <summary>
	/// The Done stage is where damage sources appear: a thrown object for toTouch and Action1, and
	/// SetSkillRangeTargetAttack for ToSkill_1. Action2 to Action4 do nothing here.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
			setThrowAttack(actionInfo);
			break;
		case EnumAction.Action1:
			setThrowAttack(actionInfo);
			break;
		case EnumAction.ToSkill_1:
			SetSkillRangeTargetAttack(actionInfo);
			break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch (action.action)
		{
		case EnumAction.toTouch:
		case EnumAction.Action1:
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			break;
		}
	}

	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
		// Only the toReady1 stage of a dash applies force. The force lasts the dash animation's
		// Duration, and MaxForce is DashForce scaled by getDashDirect for the creature's DashKind.
		case EnumAction.ToDash_Front:
			if (pStatus != EnumActionStatus.toReady1)
			{
				break;
			}
			else
			{
				Spine.Animation animation2 = base.creatureBasic.isExistAnimation(base.creatureBasic.actionStruct.act_dash_front);
				// Every field of this local struct is assigned because C# requires a struct to be
				// fully assigned before it is passed by value.
				AddForceVelocity value2;
				value2.onTime = animation2.Duration;
				value2.MaxForce = DashForce * getDashDirect(base.creatureBasic.DashKind);
				value2.MaxSpeed = DashMaxSpeed;
				value2.pastTime = 0f;
				value2.isReducing = false;
				value2.isPreventAutoStop = false;
				base.creatureBasic.setAddForceVelocity(value2);
				break;
			}
		// This mirrors the front dash but times the force to act_dash_back; the direction still
		// comes only from getDashDirect(DashKind).
		case EnumAction.ToDash_Back:
			if (pStatus != EnumActionStatus.toReady1)
			{
				break;
			}
			else
			{
				Spine.Animation animation = base.creatureBasic.isExistAnimation(base.creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity value;
				value.onTime = animation.Duration;
				value.MaxForce = DashForce * getDashDirect(base.creatureBasic.DashKind);
				value.MaxSpeed = DashMaxSpeed;
				value.pastTime = 0f;
				value.isReducing = false;
				value.isPreventAutoStop = false;
				base.creatureBasic.setAddForceVelocity(value);
				break;
			}
		case EnumAction.toTouch:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		case EnumAction.Action1:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		case EnumAction.Action2:
		case EnumAction.Action3:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		case EnumAction.Action4:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		case EnumAction.ToSkill_1:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		}
	}

	/// <summary>
	/// setAttackInfo runs first so the attInfos and throwInfos handed to setThrowInfos match this
	/// action. Nothing is spawned when PrefabManager has no instance.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo(actionInfo);
		if (!SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			return;
		}
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
		{
			ThrowObject ableThrowObj3 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(base.creatureBasic);
			Vector3 localPosition3 = base.creatureBasic.cachedTransform.localPosition;
			float absY = Mathf.Abs(localPosition3.y);
			ableThrowObj3.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			SkeletonAnimation skeletonAnimation5 = ableThrowObj3.skeletonAnimation;
			ableThrowObj3.setThrowInfos(base.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
			// Spine's third argument loops attack1_1 on track 0 of the projectile.
			skeletonAnimation5.state.SetAnimation(0, "attack1_1", true);
			// The projectile starts 170 above and 180 ahead of the caster, and direct flips the x
			// parts. For example, a caster at (0,-200) with direct -1 starts it at (-180,-30) and
			// passes (-350,30) as the last argument.
			localPosition3.y += 170f;
			localPosition3.x += 180f * direct;
			ableThrowObj3.SetThrowTypeBasic(localPosition3, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f));
			break;
		}
		case EnumAction.Action1:
		{
			// Action1 asks getOtherTeamNearOrderList for multiAttackToAction1 creatures with 300
			// as the second argument; an empty result means no throw object is taken.
			int multiAttackToAction = base.creatureBasic.ability.mAbility.multiAttackToAction1;
			System.Collections.Generic.List<DistanceCreature> otherTeamNearOrderList = getOtherTeamNearOrderList(multiAttackToAction, 300);
			if (otherTeamNearOrderList.Count <= 0)
			{
				break;
			}
			ThrowObject ableThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(base.creatureBasic);
			Vector3 localPosition = base.creatureBasic.cachedTransform.localPosition;
			float absY = Mathf.Abs(localPosition.y);
			ableThrowObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			SkeletonAnimation skeletonAnimation = ableThrowObj.skeletonAnimation;
			ableThrowObj.setThrowInfos(base.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
			// One throw object serves every listed creature, and each of them is added to its
			// forceOnlyTarget.
			for (int i = 0; i < otherTeamNearOrderList.Count; i++)
			{
				ableThrowObj.forceOnlyTarget.Add(otherTeamNearOrderList[i].targetCreature);
			}
			skeletonAnimation.state.SetAnimation(0, "action1_1", false);
			// The object is placed at the first listed creature's x, with y replaced by
			// BattleDataManager's GroundThrowBasicY, and its last argument is zero, unlike the
			// touch shot.
			localPosition = otherTeamNearOrderList[0].targetCreature.cachedTransform.localPosition;
			localPosition.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
			ableThrowObj.SetThrowTypeBasic(localPosition, new Vector3(1f, 1f, 1f), new Vector2(0f, 0f));
			break;
		}
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			break;
		}
	}

	/// <summary>
	/// Only ToSkill_1 adds a setAttFinish call, with zero vectors and 0.1, after BasicAttColinder.
	/// </summary>
	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		EnumAction action = actionInfo.action;
		if (action == EnumAction.ToSkill_1)
		{
			setAttFinish(new Vector2(0f, 0f), new Vector2(0f, 0f), false, 0.1f);
		}
	}

	/// <summary>
	/// Starts from BasicAttackInfo for this action and overrides fields per action; Action2 to
	/// Action4 keep whatever BasicAttackInfo produced.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo);
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150f;
			throwInfos.ThrowSizeY = 120f;
			// The hit box centre sits at 20% of the 150 width, so ThrowCenterX is 30.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
			throwInfos.ThrowCenterY = 0f;
			throwInfos.ThrowExRadious = 0f;
			throwInfos.isArrowAngle = true;
			break;
		case EnumAction.Action1:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			// Action1 uses a 400x200 box whose centre is raised by 100, which is half its height.
			throwInfos.ThrowSizeX = 400f;
			throwInfos.ThrowSizeY = 200f;
			throwInfos.ThrowCenterX = 0f;
			throwInfos.ThrowCenterY = 100f;
			throwInfos.ThrowExRadious = 0f;
			throwInfos.isDontGroundTrigerAble = true;
			break;
		case EnumAction.ToSkill_1:
			// The shake applies on every skill hit. The knock of 350 on each axis and isDownAttack
			// apply only when trigeredDoneCount equals attackDoneCount.skill1; for example, with
			// skill1 = 3, only a call whose count is 3 gets them.
			base.creatureBasic.setShake(1f, 35f, 1f);
			if (actionInfo.trigeredDoneCount == base.creatureBasic.attackDoneCount.skill1)
			{
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 350f;
				attInfos.addForceToY = 350f;
				attInfos.isDownAttack = true;
			}
			break;
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
			break;
		}
	}

	private void setAttEffect(NoteActionInfo actionInfo)
	{
		switch (actionInfo.action)
		{
		case EnumAction.Action1:
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
		case EnumAction.ToSkill_1:
			break;
		}
	}

	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent, targetThrow);
		// On an actDone event from any throw object, its trigger is switched off and straight back
		// on, whatever the object's action.
		if (strEvent != null && strEvent == "actDone")
		{
			targetThrow.setTriggerOff();
			targetThrow.setTriggerOn();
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

	/// <summary>
	/// Both call results are discarded and the skillRangeTargetList field is returned. The 0 passed
	/// here compares with 300 in the Action1 search and in the other character's version.
	/// </summary>
	public override System.Collections.Generic.List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch();
		getOtherTeamNearOrderList(base.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
		return skillRangeTargetList;
	}
}
