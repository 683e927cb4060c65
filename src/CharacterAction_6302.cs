/*
 * Sets up one ranged creature's stats on Awake and runs its per-frame update from a coroutine
 * started in OnEnable. Each action resolves at its done point. toTouch launches a looping pooled
 * projectile, and Action1 applies a buff or debuff to each creature from getTeamList, with entry 2
 * in PvP mode and entry 1 otherwise. ToSkill_1 passes to SetSkillRangeTargetAttack. setAttackInfo
 * rebuilds attInfos before each hit or throw, and for ToSkill_1 it adds an extra option on the
 * first trigger. SkillTargetSearch orders the opposing team's creatures by nearness.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_6302 : AutoActionDetecter {

	void Awake()
	{
		BasicAwake(new Vector2(140, 260), new Vector2(0, 0));

		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20;
		// Same stats as the sibling 6301 setup except that the maximum speed is 1.3.
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 600;

		actionDistance.Action1 = 600;
		// Skill1 distance is 0, unlike Action1's 600.
		actionDistance.Skill1 = 0;

		// 쓰로우 오브젝트 생성
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);
	}

	void Start()
	{
		BasicStart();
    }

	void OnEnable()
    {
		BasicOnEnable();
		// Each enable starts a new UpdateRator loop, which calls BasicUpdate once per frame until
		// the coroutine is stopped.
		StartCoroutine(UpdateRator());
	}

    IEnumerator UpdateRator()
    {
        for (;;)
        {
			BasicUpdate();
            yield return null;
        }
    }

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D(col, activeAction);		
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		// attInfos is rebuilt for this action after the base call and before setDamaged reads it.
		setAttackInfo(actionInfo); 
		colCreature.setDamaged(attInfos, true);
	}

	#region factory func
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		// setAttEffect is called on every start, but all of its cases currently leave the action
		// unchanged.
		setAttEffect(actionInfo);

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

		BattleInfos.EnumAction nowAct = actionInfo.action;
		switch (nowAct)
		{
			case BattleInfos.EnumAction.toTouch:
				// The throw is built from activeAction, the component's current action, rather
				// than from the actionInfo argument.
				setThrowAttack(activeAction);
                break;

			case BattleInfos.EnumAction.Action1:
                // The number of creatures returned is limited by multiAttackToAction1.
                List<DistanceCreature> rangeList_Touch = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true);

				if(rangeList_Touch.Count > 0)                
				{
					for(int i=0; i<rangeList_Touch.Count; ++i)
					{
						CreatureBasic target = rangeList_Touch[i].targetCreature;
						
						// Each creature gets buff or debuff entry 2 in PvP battles and entry 1
						// otherwise.
						if(SingleInstance<BattleDataManager>.Instance.IsPvpBattleMode())
						{
							AddBuffDebuffTarget(target, actionInfo.action, 2);
						}
						else
						{
							AddBuffDebuffTarget(target, actionInfo.action, 1);
						}					
					}
				}
				break;

			case BattleInfos.EnumAction.Action2:
				break;

			case BattleInfos.EnumAction.Action3:
				break;

			case BattleInfos.EnumAction.Action4:
				break;

			case BattleInfos.EnumAction.ToSkill_1:
				// ToSkill_1 passes its resolution to SetSkillRangeTargetAttack instead of handling
				// targets here.
				SetSkillRangeTargetAttack(actionInfo);
				break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);

		// each other action finish function start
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
				if (pStatus == BattleInfos.EnumActionStatus.toReady1)
				{
					// The dash push is applied only at toReady1 and lasts for the dash animation's
					// Duration, with its direction set by getDashDirect(DashKind).
					Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

					AddForceVelocity force = new AddForceVelocity();
					force.onTime = animation.Duration;
					force.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					force.MaxSpeed = DashMaxSpeed;
					force.pastTime = 0f;
					force.isReducing = false;
					force.isPreventAutoStop = false;

					creatureBasic.setAddForceVelocity(force);
				}
				break;

			case BattleInfos.EnumAction.ToDash_Back:
				if (pStatus == BattleInfos.EnumActionStatus.toReady1)
				{
					// Same push as the front dash, timed to the back-dash animation.
					Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

					AddForceVelocity force = new AddForceVelocity();
					force.onTime = animation.Duration;
					force.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					force.MaxSpeed = DashMaxSpeed;
					force.pastTime = 0f;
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

			// Action2 has no per-status handling here, unlike the other actions.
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
	void setAttColinder(NoteActionInfo actionInfo)
	{
		// Apart from BasicAttColinder, every listed case leaves the collider unchanged.
		BasicAttColinder();

		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch: break;
			case BattleInfos.EnumAction.Action1: break;
			case BattleInfos.EnumAction.Action2: break;
			case BattleInfos.EnumAction.Action3: break;
			case BattleInfos.EnumAction.Action4: break;
			case BattleInfos.EnumAction.ToSkill_1: break;
		}
	}
	
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		// Actions without settings below keep the values from BasicAttackInfo.
		BasicAttackInfo(actionInfo, 1);

		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

				// toTouch is a single-hit projectile with a square 150 by 150 hit box.
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150;
				throwInfos.ThrowSizeY = 150;
				throwInfos.ThrowCenterX = 0;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0;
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
				// The level-based extra option is appended only when trigeredDoneCount is exactly
				// 1, so other trigger counts add nothing to etcOptionList.
				if(actionInfo.trigeredDoneCount == 1)
				{
					attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action));					
				}
				break;
		}
	}

	void setAttEffect(NoteActionInfo actionInfo)
	{
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.Action1:
			case BattleInfos.EnumAction.Action2:
			case BattleInfos.EnumAction.Action3:
				break;

			case BattleInfos.EnumAction.ToSkill_1:
				break;
		}
	}

	#endregion

	#region basic attack process

	void setThrowAttack(NoteActionInfo actionInfo)
	{
		// Fills attInfos and throwInfos so setThrowInfos below copies this action's values.
		setAttackInfo(actionInfo);

		// 쓰로우 액션이 있으면 오브젝트 던짐
		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			// A pooled throw is fetched for every action before the switch, but only toTouch
			// configures and launches it.
			ThrowObject ththrowObject = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			Vector3 throwPos = creatureBasic.creatureTransform.localPosition;
			float creatureHeight = Mathf.Abs(throwPos.y);

			switch (actionInfo.action)
			{
				case BattleInfos.EnumAction.toTouch:
					SkeletonAnimation thSkeletonAnimation = ththrowObject.skeletonAnimation;

					ththrowObject.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					thSkeletonAnimation.state.SetAnimation(0, "attack1_1", true);

					// The projectile spawns 180 above and 180 ahead, with the x offset and x
					// velocity (350) both scaled by direct.
					throwPos.y += 180;
					throwPos.x += 180 * direct;
					ththrowObject.SetThrowTypeBasic(throwPos, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 30), true, 1f);
					break;
			}
		}
	}
	#endregion

	//throw 오브젝트에 사용
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
	}

    #region Spine event function and targeting func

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
		// Targets are opposing-team creatures in nearness order, capped at multiAttackToSkill
		// after the cast to int.
		return getOtherTeamNearOrderList((int)creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
	#endregion
}
