/*
 * Sets up a melee character whose collider size, reach and stats are fixed in Awake, with
 * BasicUpdate run every frame by a coroutine started on each enable. The base class calls the
 * overridden hooks for each action's ready, start, done and finish stages. At the done stage,
 * touch opens an attack collider, Action1 applies a buff or debuff to the character itself, and
 * the skill attacks through SetSkillRangeTargetAttack. Collider hits come back through
 * OnTriggerEnter2D to setTargetAttack, where setAttackInfo writes the shared attInfos just before
 * the victim receives it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_3004 : AutoActionDetecter {

	
	
	void Awake ()
	{
		BasicAwake (new Vector2 (250, 260), new Vector2 (0, 0));
		// The reach is the shared minimum melee distance plus 150, so it follows
		// BattleDataManager's value.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 9, (SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 150));
		
		// These stats are written into creatureBasic's ability, so creatureBasic must already be
		// usable here.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		// This character allows an attack count of 2.
		creatureBasic.ability.mAbility.nAttMaxCount = 2;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 100;
		
		// 거리 점검
		actionDistance.Action1 = 200; 
		// The skill check distance (400) is double Action1's (200), and SkillMaxRange extends to
		// 500.
		actionDistance.Skill1 = 400;
		actionDistance.SkillMaxRange = 500;
	}

	// Use this for initialization
	void Start () 
	{
		BasicStart ();
	}

	void OnEnable ()
	{
		BasicOnEnable ();
		// A fresh coroutine starts on each enable; its loop has no exit of its own.
		StartCoroutine (UpdateRator());
	}

	IEnumerator UpdateRator()
	{
		while (true)
		{
			BasicUpdate ();
			// Yielding null resumes the loop on the next frame, giving one BasicUpdate per frame.
			yield return null;
		}
	}


	
	
	
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
		
	}
	

	

	///////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	//////... Detecter & setAttack 거리 성립시.....
	///////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	void OnTriggerEnter2D(Collider2D col)
	{
		// Each trigger entry is passed on together with activeAction, so the base can judge it
		// against the action in progress.
		ActionTriggerEnter2D(col, activeAction);
	}
	
	
	/// <summary>
	/// Runs once for each creature hit. attInfos must be rebuilt for the current action before
	/// setDamaged, or the victim would receive the previous action's values.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		setAttackInfo(actionInfo);
		
		colCreature.setDamaged(attInfos, true);
	}



	///////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	//////... BasicActionFunc
	///////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		
		// Runs for every action before the per-action branch below.
		setAttEffect(actionInfo);
		switch(actionInfo.action)
		{
			case EnumAction.toTouch:
				// The touch lunge pushes 50 units toward the facing side: (50, 0) when facing
				// right and (-50, 0) when facing left.
				if ( creatureBasic.facingRight == true )
				{
					creatureBasic.setCreatureAddForce(new Vector2(50,0), true, 1);
				}
				else
				{
					creatureBasic.setCreatureAddForce(new Vector2(-50,0), true, 1);
				}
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
	
	
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		
		switch(actionInfo.action)
		{
			case EnumAction.toTouch:
				// Only touch opens a collider at this stage, so touch hits arrive later through
				// OnTriggerEnter2D.
				setAttColinder(actionInfo);
			break;
			
			case EnumAction.Action1:
				// Action1 targets creatureBasic itself with the buff/debuff entry for Action1
				// level 1, instead of opening a collider.
				AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
			break;
			
			case EnumAction.Action2:
			break;
			
			case EnumAction.Action3:
			break;
			
			case EnumAction.Action4:
			break;
			
			case EnumAction.ToSkill_1:
				// The skill finds and hits targets through the ranged search rather than the
				// collider.
				SetSkillRangeTargetAttack(actionInfo);
			break;
		}
	}
	


	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch(action.action)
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

	

		
	public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch(action.action)
		{
			case EnumAction.ToDash_Front:
			// Dashes work only at toReady1. Other statuses return from the whole method, so later
			// stages add no force.
			if (pStatus != EnumActionStatus.toReady1) return;
			{
				Spine.Animation tempAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity dashVelocity;
				// The dash force lasts for the front-dash animation's duration.
				dashVelocity.onTime = tempAni.Duration;
				// Direction and size come from getDashDirect on DashKind, not from which case ran.
				dashVelocity.MaxForce = DashForce*getDashDirect(creatureBasic.DashKind);
				dashVelocity.MaxSpeed = DashMaxSpeed;
				// The local has no initializer, so every field of the struct must be assigned
				// before the call; pastTime starts at zero.
				dashVelocity.pastTime = 0f;
				dashVelocity.isReducing = false;
				dashVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(dashVelocity);
			}
			break;
				
			case EnumAction.ToDash_Back:
			if (pStatus != EnumActionStatus.toReady1) return;
			{
				// Same setup as the front dash, timed by the back-dash animation instead.
				Spine.Animation tempAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity dashVelocity;
				dashVelocity.onTime = tempAni.Duration;
				dashVelocity.MaxForce = DashForce*getDashDirect(creatureBasic.DashKind);
				dashVelocity.MaxSpeed = DashMaxSpeed;
				dashVelocity.pastTime = 0f;
				dashVelocity.isReducing = false;
				dashVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(dashVelocity);
			}
			break;
			
			case EnumAction.toTouch:
				switch( pStatus )
				{
					case EnumActionStatus.toReady1:
					break;
					
					case EnumActionStatus.toReady2:
					break;
					
					case EnumActionStatus.toReady3:
					break;
					
					case EnumActionStatus.toReady4:
					break;
					
					case EnumActionStatus.toReady5:
					break;
				}
			break;	
			
			
			case EnumAction.Action1:
				switch( pStatus )
				{
					case EnumActionStatus.toReady1:
					break;
					
					case EnumActionStatus.toReady2:
					break;
					
					case EnumActionStatus.toReady3:
					break;
					
					case EnumActionStatus.toReady4:
					break;
					
					case EnumActionStatus.toReady5:
					break;
				}
			break;
			
			case EnumAction.Action2:
			break;

			case EnumAction.Action3:
				switch( pStatus )
				{
					case EnumActionStatus.toReady1:
					break;
					
					case EnumActionStatus.toReady2:
					break;
					
					case EnumActionStatus.toReady3:
					break;
					
					case EnumActionStatus.toReady4:
					break;
					
					case EnumActionStatus.toReady5:
					break;
				}
			break;
			
			case EnumAction.Action4:
				switch( pStatus )
				{
					case EnumActionStatus.toReady1:
					break;
					
					case EnumActionStatus.toReady2:
					break;
					
					case EnumActionStatus.toReady3:
					break;
					
					case EnumActionStatus.toReady4:
					break;
					
					case EnumActionStatus.toReady5:
					break;
				}
			break;
			
			case EnumAction.ToSkill_1:
				switch( pStatus )
				{
					case EnumActionStatus.toReady1:
					break;
					
					case EnumActionStatus.toReady2:
					break;
					
					case EnumActionStatus.toReady3:
					break;
					
					case EnumActionStatus.toReady4:
					break;
					
					case EnumActionStatus.toReady5:
					break;
				}
			break;
		}
	}
	
	
	/// <summary>
	/// Runs BasicAttColinder, then sets the attack area for the action. Touch uses (350, 400) and
	/// (155, 200); the skill widens the first vector to (400, 400).
	/// </summary>
	void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		
		switch(actionInfo.action)
		{
			case EnumAction.toTouch:
				setAttFinish(new Vector2(350, 400), new Vector2(155, 200), false, 0.1f);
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
				setAttFinish(new Vector2(400, 400), new Vector2(155, 200), false, 0.1f);
			break;
		}
	}
	
	
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		// BasicAttackInfo fills attInfos from actionInfo first, and each case then overwrites only
		// the fields it names; touch changes only the X force, to 150.
		BasicAttackInfo(actionInfo);
		switch(actionInfo.action)
		{
			case EnumAction.toTouch:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 150;
			break;
			
			case EnumAction.Action1:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 30;
				attInfos.addForceToY = 30;
				// The shake runs once per target hit, because setAttackInfo is called per victim.
				creatureBasic.setShake(0.3f, 12, 1, false);
			break;
			
			case EnumAction.Action2:
			break;
			
			case EnumAction.Action3:
			break;
			
			case EnumAction.Action4:
			break;
			
			case EnumAction.ToSkill_1:
				// Only the hit whose count equals creatureBasic.attackDoneCount.skill1 gets
				// knock-down and the 300/150 push. For example, with skill1 = 3, hits 1 and 2 keep
				// the base values and hit 3 knocks down.
				if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
				{
					attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
					attInfos.addForceToX = 300;
					attInfos.addForceToY = 150;
					attInfos.isDownAttack = true;
				}
				
				// This runs for every skill hit, whether or not the knock-down branch applied.
				creatureBasic.setShake(0.7f, 20, 1, false);
			break;
		}
	}


	void setAttEffect(NoteActionInfo actionInfo)
	{
		switch(actionInfo.action)
		{
			case EnumAction.Action1:
			case EnumAction.Action2:
			case EnumAction.Action3:
			case EnumAction.Action4:
			break;
			
			case EnumAction.ToSkill_1:
			break;
		}
	}


	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	////////// BasicObjectDetecter LISTEN START  /////////////////
	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		switch(triggerCount)
		{
			case 1:
			break;
		}
	}




	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	////////// BasicActionEvent LISTEN START  ////////////////////
	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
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
		// The base result is ignored. Targets come from getOtherTeamNearOrderList, with
		// multiAttackToSkill as its first argument.
		base.SkillTargetSearch();
		
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);
	}
}
