/*
 * Configures one melee battle character and runs its scripted actions through the hook methods of
 * AutoActionDetecter. Awake sets movement stats and action distances, and OnEnable starts a loop
 * that calls BasicUpdate every frame. When an action starts, the touch attack pushes the creature,
 * Action1 buffs teammates and the skill buffs the creature itself. When an action lands, the touch
 * attack opens a hit area, Action1 applies two more buff entries to teammates, and the skill hits
 * the targets in skill range. Creatures caught by a hit reach setTargetAttack, which builds the
 * shared attInfos through setAttackInfo and passes it to setDamaged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CharacterAction_7002 : AutoActionDetecter
{
	// Use this for initialization
	public CharacterAction_7002 ()
	{

	}
	
	void Awake()
	{
		// Base setup runs first. The stat and distance assignments below come after it and after
		// BasicAttType, so they replace any values those calls set for the same fields.
		BasicAwake(new Vector2(250,320),new Vector2(0,0));	
		
		BasicAttType(ENUM_ATTACK_TYPE.MILLE,1,SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
		
		creatureBasic.ability.mAbility.nMoveForce = 	20;
		creatureBasic.ability.mAbility.fMaxSpeed =	1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount =	1;
		creatureBasic.ability.mAbility.fFlyHeight =	0;
		creatureBasic.ability.mAbility.nBasicRange =	100;
		
		// Per-action distances for this character: 200 for Action1, 200 for Skill1 and 500 as the
		// skill maximum.
		actionDistance.Action1			=200;
		actionDistance.Skill1			=200;
		actionDistance.SkillMaxRange	=500;
	}
	
	void Start () 
	{
		BasicStart();
	}
	
	void OnEnable()
	{
		BasicOnEnable();
		// This coroutine takes the place of an Update method. It is started on each enable.
		StartCoroutine(UpdateRator());
	}	
	
	/// <summary>
	/// Loops without end. yield return null resumes it on the next frame, so BasicUpdate runs once
	/// per frame while the coroutine is alive.
	/// </summary>
	IEnumerator UpdateRator()
	{
		while(true)
		{
			BasicUpdate();
			yield return null;
		}
		
	}
	
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY , CreatureBasic enemyCreature)
	{
		
	}
	
	//생성된 블럭(collider2Ds)에 들어왔을시 이벤트.   
	void OnTriggerEnter2D(Collider2D col) 
	{
		// Passes the collider along with the action that is active right now, so how the overlap
		// is handled depends on which action is running.
		ActionTriggerEnter2D(col,activeAction);
	}
	
	/// <summary>
	/// Runs the base handling first. It then rebuilds the shared attInfos for this action and hit
	/// count, which must happen before setDamaged reads it.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature , NoteActionInfo actionInfo,ThrowObject throwObj= null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}
	
	//액션에 진입하는 부분. 
	public override void  BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		///attack Effect
		setAttEffect(actionInfo);
		
		//버프관련
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch :
			
			// The touch attack gives a small push in the facing direction: +50 on X when facing
			// right and -50 when facing left.
			if(creatureBasic.facingRight)
			{
				creatureBasic.setCreatureAddForce(new Vector2(50f,0),true,1,0);
			}
			else
			{
				creatureBasic.setCreatureAddForce(new Vector2(-50f,0),true,1,0);
			}
			
			break;
			
		case BattleInfos.EnumAction.Action1 :	

			// Team members from getTeamList, capped by the etc-option target count at index 1 for
			// this action, each receive buff or debuff entry 1 when Action1 starts.
			var action1TargetList = getTeamList(true ,GetEtcTargetCount(actionInfo.action, 1) , true , true);
			
			if(action1TargetList.Count >0)
			{
				for(var j =0 ; j< action1TargetList.Count ; j++)
				{
					AddBuffDebuffTarget(action1TargetList[j].targetCreature, actionInfo.action , 1);
				}
			}    
			
			break;
		case BattleInfos.EnumAction.Action2 :
			
			break;
			
		case BattleInfos.EnumAction.Action3 :
			
			break;
			
		case BattleInfos.EnumAction.Action4 :
			
			break;
			
		case BattleInfos.EnumAction.ToSkill_1 :

			// At the start of the skill, buff or debuff entry 1 is applied to this creature
			// itself.
			AddBuffDebuffTarget(creatureBasic, actionInfo.action , 1);			
		
			break;
		}
	}
	
	//액션 공격 부분 1.공격처리  
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{		
		base.BasicActionDoneFunc(ref actionInfo);
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch :
			
			// The touch attack opens a hit area. Creatures that enter it come back through
			// OnTriggerEnter2D and setTargetAttack.
			setAttColinder(actionInfo);
			break;

		case BattleInfos.EnumAction.Action1 :
			
			// Action1 opens no hit area when it lands. Team members from getTeamList, capped this
			// time by multiAttackToAction1 rather than the etc target count used at start, each
			// get entries 1 and 2 of this action's buffs or debuffs.
			var action1TargetList = getTeamList(true ,creatureBasic.ability.mAbility.multiAttackToAction1 , true , true);		
			
			if(action1TargetList.Count >0)
			{
				
				for(var j =0 ; j< action1TargetList.Count ; j++)
				{
				    var targetCreature = action1TargetList[j].targetCreature;
					AddBuffDebuffTarget(targetCreature, actionInfo.action , 1);
					AddBuffDebuffTarget(targetCreature, actionInfo.action , 2);
				}
			}	
			
			break;
		case BattleInfos.EnumAction.Action2 :

			break;
			
		case BattleInfos.EnumAction.Action3 :

			break;
			
		case BattleInfos.EnumAction.Action4 :
			
			break;
			
		case BattleInfos.EnumAction.ToSkill_1 :
			
			// The skill hits the targets gathered for skill range directly, without opening a hit
			// area.
			SetSkillRangeTargetAttack(actionInfo);
			
break;
		}

	}
	
	//이벤트 번호의 시간대에 실행되는 정보?
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		
		switch(action.action)
		{

		case BattleInfos.EnumAction.toTouch :

			break;
			
		case BattleInfos.EnumAction.Action1 :
			break;
		case BattleInfos.EnumAction.Action2 :
			
			break;
			
		case BattleInfos.EnumAction.Action3 :
			
			break;
			
		case BattleInfos.EnumAction.Action4 :
			
			break;
			
		case BattleInfos.EnumAction.ToSkill_1 :

			break;
		}
		
		
	}
	
	
	//하드코딩 한 액션에 대한 준비 단계
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		
		base.BasicActionReadyFunc(action, pStatus);
		
		switch(action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front :
			if(pStatus == BattleInfos.EnumActionStatus.toReady1)
			{
				// Only the first ready stage starts the dash. The force lasts as long as the
				// front-dash animation, and pastTime starts at 0 so the timer begins from zero.
				var tempActionInfo = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				// The struct is declared without new, so C# requires every field to be assigned
				// before it is passed on. Any field added to AddForceVelocity needs an assignment
				// here and in the back-dash branch.
				AddForceVelocity addForceVelocity;
				addForceVelocity.onTime = tempActionInfo.Duration;
				// The direction comes from getDashDirect applied to DashKind, not from which dash
				// case matched. The back-dash branch uses the same expression.
				addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addForceVelocity.MaxSpeed = DashMaxSpeed;
				addForceVelocity.pastTime = 0;
				addForceVelocity.isReducing = false;
				addForceVelocity.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity(addForceVelocity);
			}
			
			break;
		case BattleInfos.EnumAction.ToDash_Back :
			if(pStatus == BattleInfos.EnumActionStatus.toReady1)
			{
				// Same setup as the front dash, but timed by the back-dash animation.
				var tempActionInfo = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity addForceVelocity;
				addForceVelocity.onTime = tempActionInfo.Duration;
				addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addForceVelocity.MaxSpeed = DashMaxSpeed;
				addForceVelocity.pastTime = 0;
				addForceVelocity.isReducing = false;
				addForceVelocity.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity(addForceVelocity);
			}
			
			break;
			
		case BattleInfos.EnumAction.toTouch :
			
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
			
		case BattleInfos.EnumAction.Action1 :
			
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
		case BattleInfos.EnumAction.Action2 :
			
			break;
			
		case BattleInfos.EnumAction.Action3 :
			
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
			
		case BattleInfos.EnumAction.Action4 :
			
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
			
		case BattleInfos.EnumAction.ToSkill_1 :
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
	
	//hard Coding Function start
	void setAttColinder( NoteActionInfo actionInfo)
	{
		// Base collider setup runs before the size for each action is applied.
		BasicAttColinder();
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch :
			
			// 800f/4f is 200, so the second vector here is (105.00001, 200).
			setAttFinish(new Vector2(350,400), new Vector2(105.00001f,800f/4f),false,0.1f);
							 
			break;
			
		case BattleInfos.EnumAction.Action1 :			
		
			setAttFinish(new Vector2(350,400), new Vector2(1500f/4f,800f/4f),false,0.1f);
			
			break;
		case BattleInfos.EnumAction.Action2 :
			
	
			break;
			
		case BattleInfos.EnumAction.Action3 :
			
			break;
			
		case BattleInfos.EnumAction.Action4 :

			break;
			
		case BattleInfos.EnumAction.ToSkill_1 :
			
			setAttFinish(new Vector2(500,400), new Vector2(1100f/4f,800f/4f),false,0.1f);
			break;
		}
		
	}
	void setAttackInfo(  NoteActionInfo actionInfo)
	{
		
		// Base values are filled first. The cases below only overwrite the force type, knockback,
		// flags and shake for particular hits.
		BasicAttackInfo(actionInfo);
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch :
			
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 150f;
			
			break;
			
			
		case BattleInfos.EnumAction.Action1 :
			
			// trigeredDoneCount picks the hit. Hit 1 pushes 200 on X with a shake of 10. Hit 2
			// pushes 300 on X and 400 on Y, marks a down attack and shakes at 15. Other counts
			// keep the base values.
			switch(actionInfo.trigeredDoneCount )
			{
			case 1 :
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 200f;
				creatureBasic.setShake(0.3f , 10f , 1f , false);
				break;
			case 2 :
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 300f;
				attInfos.addForceToY = 400f;
				attInfos.isDownAttack = true;
				creatureBasic.setShake(0.3f , 15f , 1f , false);
				break;
			}		
			break;
			
		case BattleInfos.EnumAction.Action2 :
		
			
			
			break;
		case BattleInfos.EnumAction.Action3 :
			
			break;
			
		case BattleInfos.EnumAction.Action4 :
			
			break;
			
		case BattleInfos.EnumAction.ToSkill_1 :
			
			// The first skill hit shakes the screen with strength 30. The last hit shakes again
			// below, so if the skill1 done count is 1, both shakes fire on the same hit.
			if(actionInfo.trigeredDoneCount == 1)
			{
				creatureBasic.setShake(1f , 30f , 1f , true);
			}
			
			// Only the last hit, whose count equals attackDoneCount.skill1, gets a 700 X and 400 Y
			// knockback, the etc option at index 1 and the down flag. For example, with a done
			// count of 3, hits 1 and 2 keep the base values.
			if(actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
			{	
				creatureBasic.setShake(1f , 30f , 1f , true);
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 700f;
				attInfos.addForceToY = 400f;
				
				// Adds to etcOptionList rather than replacing it; the entry is looked up for this
				// creature and action with index 1.
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic ,actionInfo.action, 1));
				
				
				
				attInfos.isDownAttack = true;
				
			}	
			
			break;
		}
		
		
		
		
		
	}
	
	void setAttEffect(  NoteActionInfo actionInfo)
	{
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.Action1 :			
		case BattleInfos.EnumAction.Action2 :			
		case BattleInfos.EnumAction.Action3 :			
		case BattleInfos.EnumAction.Action4 :
			
			break;
			
			
			
		case BattleInfos.EnumAction.ToSkill_1 :
			
			break;
		}
		
	}
	
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		switch(triggerCount)
		{
		case 0 ://enter
			break;
		case 1:
			break;
		}
	}
	//hard Coding Function end
	
	
	//skillAction Input and effect  		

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
		
		// The base result is discarded. Nearest other-team creatures are searched with the skill's
		// multi-attack count, and the skillRangeTargetList field is returned as it stands after
		// that search.
		getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0 , true);
		
		return skillRangeTargetList;
	}
	
}
