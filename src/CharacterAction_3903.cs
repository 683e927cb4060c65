/*
 * Drives a ranged creature. Awake sets its size, range attack type, movement stats and action
 * distances, and prepares its throw objects. OnEnable starts a coroutine that calls BasicUpdate
 * once per frame. When the toTouch action completes, setThrowAttack fills the shared attInfos and
 * throwInfos and launches a pooled ThrowObject. setTargetAttack rebuilds attInfos from the action
 * before damaging a target. Both dash actions push the creature with a force that lasts as long as
 * their dash animation; the other hooks only defer to the base class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class CharacterAction_3903 : AutoActionDetecter {

	private int randDetectCount;

	public CharacterAction_3903()
	{
	}


	private void Awake()
	{
		BasicAwake(new Vector2(140, 250), new Vector2(0, 0));

		BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 350;

		// Both distances lie beyond nBasicRange of 350: Action1 at 600 and Skill1 at 800.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;

		// Prepares thrown objects for this creature, which setThrowAttack later requests through
		// getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);
	}


	void Start()
	{
		BasicStart ();
	}
	void OnEnable()
	{
		BasicOnEnable ();

		// The loop yields null, so BasicUpdate runs once per frame for as long as the coroutine
		// lives.
		StartCoroutine(UpdateRator());
	}

	private IEnumerator UpdateRator()
	{
		while (true)
		{                
			BasicUpdate ();
			yield return null;
		}
	}





	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}






	void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D (col, activeAction);
	}



	/// <summary>
	/// The base runs first, then attInfos is refilled from actionInfo. This way setDamaged receives
	/// this action's values rather than whatever an earlier action left in the shared field.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);

		setAttackInfo (actionInfo);

		colCreature.setDamaged (attInfos, true);
	}


	/// <summary>
	/// BasicAttackInfo runs before the switch, so only toTouch overrides anything. toTouch becomes
	/// a ranged hit-one projectile with a 150 by 120 box. ThrowCenterX is half the width (150 * 0.5
	/// = 75), and ThrowCenterY is 0. Action1 and ToSkill_1 keep whatever BasicAttackInfo set.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo (actionInfo);

		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;

			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 120;
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
			throwInfos.ThrowCenterY = 0f;
			throwInfos.ThrowExRadious = 0;
			throwInfos.isArrowAngle = true;

			break;
		case BattleInfos.EnumAction.Action1:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}
	}
	/// <summary>
	/// Only BasicAttColinder takes effect, because every per-action case is empty.
	/// </summary>
	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder ();

		switch (actionInfo.action) {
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

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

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

	/// <summary>
	/// For toTouch the projectile is launched from activeAction rather than from the actionInfo
	/// parameter. The base call runs first.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:

			setThrowAttack (activeAction);

			break;

		case BattleInfos.EnumAction.Action1:

			break;

		case BattleInfos.EnumAction.ToSkill_1:

			break;

		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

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

	/// <summary>
	/// Dashes act only at status toReady1; every other status returns at once. The force lasts for
	/// the dash animation's Duration. pastTime starts at 0, and the sign comes from getDashDirect
	/// on DashKind.
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action) 
		{
		case BattleInfos.EnumAction.ToDash_Front:

			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
				return;
			}

			// The animation is looked up for its Duration only, which becomes force.onTime below.
			Spine.Animation actDash = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
		{
			AddForceVelocity force;
			force.onTime = actDash.Duration;
			force.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
			force.MaxSpeed = DashMaxSpeed;
			force.pastTime = 0;
			force.isReducing = false;
			force.isPreventAutoStop = false;

			creatureBasic.setAddForceVelocity(force);
		}

			break;
		case BattleInfos.EnumAction.ToDash_Back:

			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
				return;
			}

			// Both dash directions build the same force except for the animation. The direction
			// comes from DashKind, not from front or back.
			Spine.Animation actDash2 = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
		{
			AddForceVelocity force;
			force.onTime = actDash2.Duration;
			force.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
			force.MaxSpeed = DashMaxSpeed;
			force.pastTime = 0;
			force.isReducing = false;
			force.isPreventAutoStop = false;

			creatureBasic.setAddForceVelocity(force);
		}

			break;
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
	/// Does nothing if no PrefabManager instance exists. attInfos and throwInfos are rebuilt first
	/// so setThrowInfos hands the projectile current values.
	/// </summary>
	void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo (actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull()) 
		{
			ThrowObject thrObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			Vector3 throwPos = creatureBasic.creatureTransform.localPosition;
			float sy = Mathf.Abs (throwPos.y);

			switch (actionInfo.action) 
			{
			case BattleInfos.EnumAction.toTouch:
				{
					SkeletonAnimation skeletonTemp = thrObj.skeletonAnimation;
					thrObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					// Spine track 0 plays "action1" looping while the projectile flies.
					skeletonTemp.state.SetAnimation (0, "action1", true);

					// Example: a creature at (0, 0) with direct 1 spawns the projectile at (130,
					// 150) and passes (350, 30). With direct -1 it spawns at (-130, 150) and
					// passes (-350, 30).
					throwPos.y += 150f;
					throwPos.x += 130f * direct;
					thrObj.SetThrowTypeBasic (throwPos, new Vector3 (1, 1, 1), new Vector2 (350f*direct, 30), true, 1.4f);
					break;
				}

			case BattleInfos.EnumAction.Action1:

				break;
			case BattleInfos.EnumAction.ToSkill_1:
				{
					break;
				}
			}
		}
	}






	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);

	}

	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);

	}



	/// <summary>
	/// The ordered enemy list is fetched, but skillRangeTargetList is cleared and returned, so
	/// callers receive an empty list.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		base.SkillTargetSearch ();

		List<DistanceCreature> otherList = getOtherTeamNearOrderList(0, 0);

		this.skillRangeTargetList.Clear ();

		return skillRangeTargetList;
	}























}
