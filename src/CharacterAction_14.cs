/*
 * Runs a second ranged character on the same AutoActionDetecter hooks. Awake sets speed and a 650
 * basic range, and sets 1000 for Action1, Skill1 and the maximum skill range; OnEnable starts a
 * per-frame BasicUpdate loop. When an action reaches its done stage, touch and Action1 go to
 * setThrowAttack, which refreshes attInfos and throwInfos through setAttackInfo and launches a
 * projectile, while the skill goes to SetSkillRangeTargetAttack. Contact damage in setTargetAttack
 * also rebuilds attInfos before damaging. The skill's hit settings change on the hit whose
 * trigeredDoneCount equals attackDoneCount.skill1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;
using Spine.Unity;


public class CharacterAction_14 : AutoActionDetecter {

    // Use this for initialization
    private void Awake () {
		BasicAwake(new Vector2(140.0f, 260.0f),new Vector2(0.0f,0.0f));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
		creatureBasic.ability.mAbility.nBasicRange = 650;

		// Action1, Skill1 and SkillMaxRange are all 1000, farther than the nBasicRange of 650.
		actionDistance.Action1 = 1000;
		actionDistance.Skill1 = 1000;
		actionDistance.SkillMaxRange = 1000;

		// This runs before setThrowAttack can call getAbleThrowObj; the third argument is 4 for
		// this character.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 4, true);
    }

    // Use this for initialization
    private void Start () {
		BasicStart();
	}

    private void OnEnable()
    {
        BasicOnEnable();

        // Each enable starts a new UpdateRator loop. Unity stops coroutines when the GameObject is
        // deactivated, which ends the previous loop in that case.
        StartCoroutine(UpdateRator() );
    }

    IEnumerator UpdateRator()
    {
        while(true)
        {
            // BasicUpdate runs once per frame, resuming after each yield return null, with no exit
            // condition.
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature )
    {
		
    }


	//충돌 처리부분....
	private void OnTriggerEnter2D(Collider2D col)
    {
		// Contacts go to the base class with the action currently in progress.
		ActionTriggerEnter2D (col, activeAction);
    }

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null )
	{
		// setAttackInfo must run between the base call and setDamaged, so the damage uses this
		// action's attInfos rather than stale values.
		base.setTargetAttack (colCreature, actionInfo, throwObj);
		setAttackInfo (actionInfo );
		colCreature.setDamaged (attInfos, true);
	}

	public override void BasicActionStartFunc(BattleInfos.NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		setAttEffect (actionInfo);
		switch (actionInfo.action) 
		{
		case EnumAction.toTouch:
			break;
		case EnumAction.Action1:
			break;
		case EnumAction.Action2:
			break;
		case EnumAction.Action3:
			break;
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			break;
		}
	}

	public override void BasicActionDoneFunc( ref BattleInfos.NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			{
				// Touch and Action1 share setThrowAttack; the switch inside it picks the
				// projectile setup for each.
				setThrowAttack (actionInfo);
				break;
			}

		case EnumAction.Action1:
			{
				setThrowAttack (actionInfo);
				break;
			}
		case EnumAction.ToSkill_1:
			{
				// The skill does not launch a projectile; its hit goes through
				// SetSkillRangeTargetAttack.
				SetSkillRangeTargetAttack (actionInfo);
				break;
			}
		}
	}


	public override void BasicActionFinishFunc(BattleInfos.NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

		switch( action.action)
		{
		case EnumAction.toTouch:
			{

				break;
			}
		case EnumAction.Action1:
			{
				break;
			}
		case EnumAction.Action2:
			{
				break;
			}
		case EnumAction.Action3:
			{
				break;
			}
		case EnumAction.Action4:
			{
				break;
			}
		case EnumAction.ToSkill_1:
			{
				break;
			}
		}
	}

	public override void BasicActionReadyFunc(BattleInfos.NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);

		switch( action.action)
		{
		case EnumAction.ToDash_Front:
			{
				// Dash force is applied only at toReady1; other ready stages return early.
				if( pStatus != EnumActionStatus.toReady1)
					return;
				
				Spine.Animation anim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity add_force;
				// The push lasts as long as the front-dash animation, with DashForce scaled by
				// getDashDirect(DashKind) and speed capped at DashMaxSpeed.
				add_force.onTime = anim.Duration;
				add_force.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				add_force.MaxSpeed = DashMaxSpeed;
				add_force.pastTime = 0.0f;
				add_force.isReducing = false;
				add_force.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (add_force);
				break;
			}
		case EnumAction.ToDash_Back:
			{
				if( pStatus != EnumActionStatus.toReady1)
					return;

				// The back dash is set up the same way, timed by the back-dash animation.
				Spine.Animation anim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity add_force;
				add_force.onTime = anim.Duration;
				add_force.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
				add_force.MaxSpeed = DashMaxSpeed;
				add_force.pastTime = 0.0f;
				add_force.isReducing = false;
				add_force.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (add_force);
				break;
			}
		case EnumAction.toTouch:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{
						
						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.Action1:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{
						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.Action2:
			{
				break;
			}
		case EnumAction.Action3:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{
						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.Action4:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{

						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.ToSkill_1:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{
						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		}
	}

	private void setAttColinder( BattleInfos.NoteActionInfo actionInfo )
	{
		BasicAttColinder ();
		switch( actionInfo.action)
		{
		case EnumAction.toTouch:
			{
				break;
			}
		case EnumAction.Action1:
			{
				break;
			}
		case EnumAction.Action2:
			{
				break;
			}
		case EnumAction.Action3:
			{
				break;
			}
		case EnumAction.Action4:
			{
				break;
			}
		case EnumAction.ToSkill_1:
			{
				setAttFinish(new Vector2(350.0f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
				break;
			}
		}
	}

	private void setAttackInfo( BattleInfos.NoteActionInfo actionInfo )
	{
		// BasicAttackInfo runs first, so the per-action values below take precedence over it.
		BasicAttackInfo (actionInfo, 1.0f);
		switch( actionInfo.action)
		{
		case EnumAction.toTouch:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150;
				throwInfos.ThrowSizeY = 350;
				// The centre offset is 150 × 0.2 = 30 on a 150 × 350 hit box.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0;
				throwInfos.isArrowAngle = true;
				break;
			}

		case EnumAction.Action1:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				// Action1 uses HIT_APEAR instead of touch's HIT_ONE; its box, centre and
				// arrow-angle settings are identical.
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
				throwInfos.ThrowSizeX = 150;
				throwInfos.ThrowSizeY = 350;
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0;
				throwInfos.isArrowAngle = true;
				break;
			}

		case EnumAction.ToSkill_1:
			{
				// Only the hit whose trigeredDoneCount equals attackDoneCount.skill1 (for example,
				// both 3) gets knockback of 250 on each axis, a down attack, an extra etc option
				// and the stronger shake (1.0, 30.0). Every other skill hit only shakes at (0.3,
				// 15.0).
				if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1) {
					attInfos.attType = AttackEffectType.RANGE;
					attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
					attInfos.addForceToX = 250;
					attInfos.addForceToY = 250;
					attInfos.isDownAttack = true;
					// Adds the level-1 etc option from BattleDataManager. Nothing here clears
					// etcOptionList first, so each matching call appends one more entry.
					attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
					creatureBasic.setShake (1.0f, 30.0f, 1.0f, true);
				} else {
					creatureBasic.setShake (0.3f, 15.0f, 1.0f, true);
				}
				break;
			}

		}
	}

	void setThrowAttack( NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos are rebuilt first because setThrowInfos copies them onto the
		// projectile.
		setAttackInfo (actionInfo);

		// No projectile is created if the PrefabManager singleton is absent.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
			switch (actionInfo.action) {
			case EnumAction.toTouch:
				{
					ThrowObject obj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
					Vector3 loc = creatureBasic.cachedTransform.localPosition;
					SkeletonAnimation skObj = obj.skeletonAnimation;
					obj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					skObj.state.SetAnimation (0, "attack1_1", true);
					loc.y += 170.0f;
					// The projectile spawns 170 up and 180 along direct; with direct = -1 it
					// spawns 180 to the left.
					loc.x += 180.0f * direct;

					// The projectile is scaled to (0.8, 0.5, 1) and given a flat velocity of 350 ×
					// direct.
					obj.SetThrowTypeBasic (loc, new Vector3 (0.8f, 0.5f, 1.0f), new Vector2 (350.0f * direct, 0), true, 0, 0);
					break;
				}
			case EnumAction.Action1:
				{
					// Targets come from getOtherTeamFarOrderList, capped at multiAttackToAction1;
					// if the list is empty, no projectile is launched.
					List<DistanceCreature> list = getOtherTeamFarOrderList (creatureBasic.ability.mAbility.multiAttackToAction1, 0, false);
					if (list.Count > 0) {
						ThrowObject obj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
						Vector3 loc = creatureBasic.cachedTransform.localPosition;
						SkeletonAnimation skObj = obj.skeletonAnimation;
						obj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

						for (int i = 0; i < list.Count; i++) {
							// Each picked creature goes into the projectile's forceOnlyTarget list
							// before launch.
							obj.forceOnlyTarget.Add (list [i].targetCreature);
						}

						skObj.state.SetAnimation (0, "attack1_1", true);
						loc.y += 170.0f;
						loc.x += 180.0f * direct;

						obj.SetThrowTypeBasic (loc, new Vector3 (0.8f, 0.5f, 1.0f), new Vector2 (350.0f * direct, 0), true, 0, 0);

						// This break leaves the switch once the projectile is launched; the outer
						// break covers the empty-list case.
						break;
					}
					break;
				}
			case EnumAction.ToSkill_1:
				{
					break;
				}
			}
		}
	}

	void setAttEffect( BattleInfos.NoteActionInfo actionInfo)
	{
		switch (actionInfo.action) 
		{
		case EnumAction.toTouch:
			{
				break;
			}
		case EnumAction.Action1:
			{
				break;
			}
		case EnumAction.Action2:
			{
				break;
			}
		case EnumAction.Action3:
			{
				break;
			}
		case EnumAction.Action4:
			{
				break;
			}
		case EnumAction.ToSkill_1:
			{

				break;
			}
		}
	}


	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount) {
		if (triggerCount != 1) {
		} else {
		}
	}

	public override void BasicSkillEventFunc( string[] strEvent )
	{
		base.BasicSkillEventFunc (strEvent);
	}

	public override void BasicActionEventFunc( BattleInfos.NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}


	public override List<DistanceCreature> SkillTargetSearch ()
	{
		base.SkillTargetSearch ();
		// The base search result is discarded. The skill targets the getOtherTeamNearOrderList
		// result, capped at multiAttackToSkill and called with 0 and true.
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
