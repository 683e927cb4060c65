/*
 * Sets up one melee combatant on top of AutoActionDetecter and fills in the per-action hooks that
 * the base class calls. Awake sets its size, attack type, movement stats and action ranges. Start
 * and OnEnable then run the shared setup, and OnEnable also starts a coroutine that calls
 * BasicUpdate once per frame. Each action passes through the ready, start, done and finish hooks:
 * ready handles the front and back dashes, start pushes the touch attack forward, and done builds
 * the hit collider or runs the skill's range attack. When a hit lands, setTargetAttack fills
 * attInfos and hands it to the struck creature.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_4003 : AutoActionDetecter
{
	//======================================================
	// 색안경 속의 흐릿한 인물
	//======================================================

	#region BasicFunc ---------------------------------
	public CharacterAction_4003() 
	{
	}
	private void Awake() 
	{
		// The ability and distance values below are assigned after these shared setup calls, so
		// they take effect over anything those calls leave in the same fields.
		BasicAwake(new Vector2(250f, 320f), new Vector2(0f, 0f));

		// Melee attack type, using the minimum melee distance held by the shared BattleDataManager
		// singleton.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 2;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 100;

    	// Action1 and Skill1 both use 200, while SkillMaxRange is the wider 500 limit.
    	actionDistance.Action1 = 200;
    	actionDistance.Skill1 = 200;
		actionDistance.SkillMaxRange = 500;
	}
	private void Start() 
	{
		BasicStart();
	}
	private void OnEnable() 
	{
		BasicOnEnable();
		// The loop runs once per frame until the coroutine is stopped, for example when the
		// GameObject is deactivated, and every OnEnable starts a new one.
		StartCoroutine(UpdateRator());
	}
	private IEnumerator UpdateRator() 
	{
		while(true) 
		{
			BasicUpdate();
			yield return null;
		}
	}
	#endregion ==============================

	// 완성 -----------------
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) 
	{
		// The order matters: setAttackInfo must rebuild attInfos for this action before setDamaged
		// reads it, or the target would receive the previous action's values.
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature) 
	{
		
	}

	#region MyRegion ---------------------------------
	private void OnTriggerEnter2D(Collider2D col) 
	{
		// Every trigger contact is forwarded to the shared handler together with whatever action
		// is active at that moment.
		ActionTriggerEnter2D(col, activeAction);
    }
	public override void BasicActionStartFunc(NoteActionInfo actionInfo) 
	{
		base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);

        switch(actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
            // Only toTouch moves the body at start: a push of 50 on X in the facing direction,
            // negated when facing left.
            if (creatureBasic.facingRight) { creatureBasic.setCreatureAddForce(new Vector2(50.0f, 0.0f), true, 1, 0f); }
            else { creatureBasic.setCreatureAddForce(new Vector2(-50.0f, 0.0f), true, 1, 0f); }
			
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


		switch(actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			// toTouch and Action1 create a hit collider when the action completes, while ToSkill_1
			// skips the collider and hits its range targets directly.
			setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			SetSkillRangeTargetAttack(actionInfo);
			break;
		}
    }
	public override void BasicActionFinishFunc(NoteActionInfo action) 
	{
		base.BasicActionFinishFunc(action);

		switch(action.action) 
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
		switch(action.action) 
		{
		case BattleInfos.EnumAction.ToDash_Front:
        	if(pStatus != BattleInfos.EnumActionStatus.toReady1) 
			{
			}
			else 
			{
				// Front dash setup only happens on the toReady1 status. The push lasts for the
				// dash animation's Duration, so a 0.5 second animation gives onTime 0.5.
				Spine.Animation animaion = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				
				// Every field is assigned because this struct local is declared without new, and
				// C# will not let it be passed until all its fields are set.
				AddForceVelocity addForceVelocity;
          		addForceVelocity.onTime = animaion.Duration;
        		// The push direction comes from getDashDirect on the creature's DashKind, not from
        		// which dash case is running.
        		addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
        		addForceVelocity.MaxSpeed = DashMaxSpeed;
        		addForceVelocity.pastTime = 0;
        		addForceVelocity.isReducing = false;
				addForceVelocity.isPreventAutoStop = false;
        		creatureBasic.setAddForceVelocity(addForceVelocity);
			}
            break;
		case BattleInfos.EnumAction.ToDash_Back:
        	if(pStatus != BattleInfos.EnumActionStatus.toReady1) 
			{
			}
			else 
			{
				// This mirrors the front dash, but the timing comes from the back-dash animation;
				// force and direction use the same formula.
				Spine.Animation animaion = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				
				AddForceVelocity addForceVelocity;
          		addForceVelocity.onTime = animaion.Duration;
        		addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
        		addForceVelocity.MaxSpeed = DashMaxSpeed;
        		addForceVelocity.pastTime = 0;
        		addForceVelocity.isReducing = false;
				addForceVelocity.isPreventAutoStop = false;
        		creatureBasic.setAddForceVelocity(addForceVelocity);
			}
            break;
		case BattleInfos.EnumAction.toTouch:
				switch(pStatus) 
				{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
				}
			break;
		case BattleInfos.EnumAction.Action1:
				switch(pStatus) 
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
				switch(pStatus) 
				{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
				}
			break;
		case BattleInfos.EnumAction.Action4:
				switch(pStatus) 
				{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
				}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
				switch(pStatus) 
				{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
				}
			break;
		}
    }
	//-----------------------------------
	#endregion ==============================

	// 완성 -----------------
	private void setAttColinder(NoteActionInfo actionInfo) 
	{
		// The shared collider setup runs first, then each action sets its own size and offset
		// through setAttFinish.
		BasicAttColinder();

		switch(actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			// The first vector is 350 by 400 for toTouch and Action1 and 500 by 400 for the skill.
			// The second vector's X is 350 × 0.3 = 105 here, 375 for Action1 and 500 × 0.55 = 275
			// for the skill.
			setAttFinish(new Vector2(350f, 400f), new Vector2(350f * 0.3f, 200f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action1:
			setAttFinish(new Vector2(350f, 400f), new Vector2(375f, 200f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			setAttFinish(new Vector2(500f, 400f), new Vector2(500f * 0.55f, 200f), false, 0.1f);
			break;
		}
	}

	// 완성 -----------------
	private void setAttackInfo(NoteActionInfo actionInfo) 
	{
		// The shared attack info is built first so the per-action assignments below replace its
		// values.
		BasicAttackInfo(actionInfo);
		switch(actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			// toTouch pushes the target 150 on X with no shake. Action1 and the skill push only 50
			// but call setShake(0.3, 10, 1).
			attInfos.addForceToX = 150f;
			break;
		case BattleInfos.EnumAction.Action1:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50f;
      		creatureBasic.setShake(0.3f, 10f, 1f);
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50f;
			creatureBasic.setShake(0.3f, 10f, 1f);
			
			// The extra option is appended only while actDoneCount is 1, so later done counts in
			// the same skill do not add it again to etcOptionList.
			if(actDoneCount == 1)
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action));
			
			break;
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
        switch(triggerCount)
        {
            case 1:
                break;
            default:
                break;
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
	public override List<DistanceCreature> SkillTargetSearch() {
		// The base result is discarded; the list is rebuilt from the opposing team in near order,
		// sized by multiAttackToSkill.
		base.SkillTargetSearch();

		getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);

		// Callers receive the skillRangeTargetList field, which SetSkillRangeTargetAttack in the
		// done hook works from for ToSkill_1.
		return skillRangeTargetList;
	}
}
