/*
 * Drives one melee combatant on top of AutoActionDetecter. Awake sets its collider, melee attack
 * type, movement stats and action distances, and prepares a throw object; OnEnable then starts a
 * loop that runs BasicUpdate every frame. The base class calls the ready, start, done and finish
 * hooks for each action. Touch nudges the creature forward and opens a hit box, Action1 buffs
 * teammates chosen by HP, and ToSkill_1 spawns a physics throw object and buffs the creature
 * itself. That object plays "skill_1" and then loops "skill_2", ends enemy throws that reach it
 * and redirects enemy attack objects toward this creature. Hits go through setTargetAttack, which
 * fills attInfos for the action before damage is applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_10 : AutoActionDetecter
{
	void Awake()
	{
		// Base setup runs first, so the per-character assignments below win over anything it puts
		// in the same ability fields.
		BasicAwake(new Vector2(300f, 260f), new Vector2(0f, 0f));
		
		// Melee with a count of 1, using the shared minimum melee distance kept by
		// BattleDataManager.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
		
		//기본 Ability 조정.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 200;
		
		// Action1 is offered at a distance of 500, and Skill1 at a distance of 0.
		actionDistance.Action1 = 500;
		actionDistance.Skill1 = 0;
		
		// Prepares throw objects for this creature; setThrowAttack later fetches one with
		// getAbleThrowObj when ToSkill_1 lands.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
	}
	
	void Start()
	{
		BasicStart();
	}	
	
	void OnEnable()
	{
		BasicOnEnable();
		
		// The update loop lives in a coroutine instead of Update; it begins here and not in Start,
		// so it is set up on every enable.
		StartCoroutine(UpdateRator());
	}
	
	IEnumerator UpdateRator()
	{
		while(true)
		{
			BasicUpdate();
			
			// Yielding null resumes the loop on the next frame, so BasicUpdate runs once per
			// frame.
			yield return null;
		}
	}
	
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}
	
	void OnTriggerEnter2D(Collider2D col)
    {
		// Hands the collider to the base handler together with whichever action is active at that
		// moment.
		ActionTriggerEnter2D(col, activeAction);
    }
	
	/// <summary>
	/// The order matters: the base runs first, then attInfos is rebuilt for this action, and only
	/// then does setDamaged receive it.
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
		
		//변경되는 이펙트 처리해두기.
		setAttEffect(actionInfo);
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// Touch gives a one-off push of 50 units along the X axis, its sign taken from
			// facingRight.
			if(creatureBasic.facingRight)
				creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), true, 1, 0f);
			else
				creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), true, 1, 0f);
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
			
			// The touch hit box opens only once the action is done, not when it starts.
			setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			// Every creature in the returned list gets buff entries 1 and 2 of Action1. An empty
			// list adds nothing, so the Count check only skips the loop.
			List<DistanceCreature> targetList = getTeamMinHpList(true, creatureBasic.ability.mAbility.multiAttackToAction1);
			
			if(targetList.Count > 0)
			{
				for(int i=0;i<targetList.Count;i++)
				{
					AddBuffDebuffTarget(targetList[i].targetCreature, actionInfo.action, 1);
					AddBuffDebuffTarget(targetList[i].targetCreature, actionInfo.action, 2);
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
			
			// The throw object is spawned first, and the creature then buffs itself with entry 1
			// of the skill.
			setThrowAttack(actionInfo);
			
			AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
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
		
		Spine.Animation aniInfo;
		
		switch(action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			
			if(pStatus == BattleInfos.EnumActionStatus.toReady1)
			{
				// The dash force lasts exactly as long as the front-dash animation. Its size is
				// DashForce times the sign from getDashDirect, and DashMaxSpeed caps it.
				aniInfo = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
						
				AddForceVelocity titemForce;
				titemForce.onTime = aniInfo.Duration; //유지시간(effecttime)
				titemForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind); //힘의 크기
				titemForce.MaxSpeed = DashMaxSpeed; //최대 속도.
				// pastTime starts at 0 so the force runs its full onTime from this moment.
				titemForce.pastTime = 0;
				titemForce.isReducing = false;
				titemForce.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(titemForce);
			}
			break;
		case BattleInfos.EnumAction.toTouch:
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
		case BattleInfos.EnumAction.ToSkill_1:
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
		}
	}
	
	#region check attack --------------------------------------------------------------------------
	void setAttColinder(NoteActionInfo actionInfo)
	{
		// Base hit-box setup comes first; the switch then adjusts it for each action.
		BasicAttColinder();
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// Touch box: 500 wide and as tall as the character collider, offset 150 on X and half
			// the collider height on Y, lasting 0.1.
			setAttFinish(new Vector2(500f, ChaColSize.y), new Vector2(150f, ChaColSize.y*0.5f), false, 0.1f);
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
			// ToSkill_1 uses a zero-sized box here; its real hit area is the throw object set up
			// in setAttackInfo.
			setAttFinish(new Vector2(0f, 0f), new Vector2(0f, 0f), false, 0.1f);
			break;
		}
	}
	#endregion
	
	#region settingAttackInfo ------------------------------------------------------------------------
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		// Builds the default attInfos with a multiplier of 1; each case below only overrides
		// fields.
		BasicAttackInfo(actionInfo, 1f);
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// Touch hits use the basic force kind with no extra push in either axis.
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 0;
			attInfos.addForceToY = 0;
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
			
			// The skill becomes a range attack with no knockback. Its throw object does not fly
			// (kind NONE) and instead acts as a fixed physical area.
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			throwInfos.throwKind = ThrowObject.THROW_KIND.NONE;
			
			// Hit area 200 by 460, centred at (-90, 120) relative to the object.
			throwInfos.ThrowSizeX = 200f;
			throwInfos.ThrowSizeY = 460f;
			throwInfos.ThrowCenterX = -90f;
			throwInfos.ThrowCenterY = 120f;
			throwInfos.ThrowExRadious = 0f;
			throwInfos.isDontGroundTrigerAble = true;
			throwInfos.finishAlphaDuration = 0.3f;
			
			throwInfos.isPhysicObj = true;
			// This flag shields it from ThrowPhysicTrigger2D_Throw below, which only ends enemy
			// throws that lack it, so two of these objects never end each other.
			throwInfos.isPreventDetectRemove = true;
			throwInfos.isPhysicFixAngle = true;
			
			break;
		}
	}
	
	void setThrowAttack(NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos are refreshed first because setThrowInfos copies them onto the
		// spawned object.
		setAttackInfo(actionInfo);
		
		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			
			Vector3 localPos = creatureBasic.cachedTransform.localPosition;
			float posY = Mathf.Abs(localPos.y);
			
			// Mirrors the object on X by the current direction, so it faces the same way as the
			// caster.
			throwObj.thisTransform.localScale = new Vector3(-1f*direct, 1f, 1f);
			
			switch(actionInfo.action)
			{
			case BattleInfos.EnumAction.ToSkill_1:
				SkeletonAnimation activeSpine = throwObj.skeletonAnimation;
				// Infos go in before the animation starts, so the object is fully configured when
				// "skill_1" begins.
				throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				activeSpine.state.SetAnimation(0, "skill_1", false);
				// "skill_1" plays with time scale ignored; SendThrowEventInfo turns this off again
				// once the intro ends.
				activeSpine.IgnoreTimeScale = true;
				
				throwObj.isPreventAniFinishTriger = true;
				
				throwObj.thisThrowCreatureBasic.SetThrowEventAction(creatureBasic, "skill");
				break;
			}
		}
	}
	
	void setAttEffect(NoteActionInfo actionInfo)
	{
		string effectStr = string.Empty;
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}	
	}
	#endregion
	
	#region physic trigger ---------------------------------------------------------------------------
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		switch(triggerCount)
		{
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		}
	}
	#endregion
	
	#region override ---------------
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent, targetThrow);
		
		switch(targetThrow.throwAction.action)
		{
		case BattleInfos.EnumAction.ToSkill_1:
			// Only the "skill_1_finish" event from a ToSkill_1 throw switches it to the looping
			// "skill_2" under normal time scale; any other event leaves it unchanged.
			if(strEvent.CompareTo("skill_1_finish") == 0)
			{
				targetThrow.skeletonAnimation.IgnoreTimeScale = false;
				targetThrow.skeletonAnimation.state.SetAnimation(0, "skill_2", true);
			}
			break;
		}
	}
	
	public override void ThrowPhysicTrigger2D_Creature(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
	{
		base.ThrowPhysicTrigger2D_Creature(isSameTeam, trigerCreature, myThrowObj);
		
		if(isSameTeam == false)
		{
			// An enemy creature touching this creature's throw object stops its own movement;
			// allies have no effect.
			creatureBasic.SetMove(DIRECTION.NONE);
		}
	}
		
	public override void ThrowPhysicTrigger2D_Throw(bool isSameTeam, ThrowObject trigerThrow, ThrowObject myThrowObj)
	{
		base.ThrowPhysicTrigger2D_Throw(isSameTeam, trigerThrow, myThrowObj);
		
		// Ends enemy throws that touch this object, unless they carry isPreventDetectRemove. The
		// impact effect is drawn one sorting order above this object's renderer so it shows on
		// top.
		if(isSameTeam == false && trigerThrow.throwInfos.isPreventDetectRemove == false)
		{
			trigerThrow.DefaultThrowEffect(new Vector3(2f, 2f, 1f), trigerThrow.cachedTransform.localPosition, "battle_effect2", myThrowObj.skeletonAnimation.cachedRenderer.sortingOrder + 1);
			trigerThrow.finishThrow(true);
		}
	}
	
	public override void ThrowPhysicTrigger2D_AttObj(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
	{
		base.ThrowPhysicTrigger2D_AttObj(isSameTeam, trigerCreature, myThrowObj);
		
		if(isSameTeam == false)
		{
			// Only an enemy attack object with an attacker set is affected: its force target list
			// is emptied and replaced by this creature alone.
			if(trigerCreature.actionDector.attInfos.attackerCreature != null)
			{
				trigerCreature.actionDector.attInfos.forceTargetList.Clear();
				trigerCreature.actionDector.attInfos.forceTargetList.Add(creatureBasic);
			}
		}
	}
	#endregion
	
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
		// The base result is thrown away; the skill always targets the caster itself, at zero
		// distance and a zero position.
		base.SkillTargetSearch();
		
		DistanceCreature temp;
		temp.targetDistance = 0f;
		temp.targetLocalPos = new Vector3(0f, 0f, 0f);
		temp.targetCreature = creatureBasic;
		
		List<DistanceCreature> targetList = new List<DistanceCreature>();
		targetList.Add(temp);
		
		return targetList;
	}
}
