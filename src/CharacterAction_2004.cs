/*
 * Sets up one creature type on top of AutoActionDetecter and supplies its behaviour for each
 * action through overridden hooks. Awake fixes its size, melee attack type, movement stats and
 * action distances, and OnEnable starts a loop that calls BasicUpdate once per frame. The start,
 * ready, done and finish overrides each call the base version first, then switch on the action.
 * When a hit lands, setTargetAttack fills the shared attInfos from the action and its trigger
 * count and passes it to the struck creature. Dash actions push the creature for as long as the
 * dash animation runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_2004 : AutoActionDetecter
{
	public CharacterAction_2004 ()
	{

	}

	private void Awake()
	{
		BasicAwake ( new Vector2(280.0f,400.0f), new Vector2(0.0f,0.0f));
		
		// The minimum distance comes from the BattleDataManager singleton, so this creature's
		// melee setup follows that shared value rather than a number of its own.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE,1,SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

		// These assignments come after BasicAwake, so any values it wrote to these ability fields
		// are replaced here.
		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
		creatureBasic.ability.mAbility.nBasicRange = 100;
		
		// Skill1 reaches 400 and SkillMaxRange 500; the ToSkill_1 hitbox width in setAttColinder
		// is also 500.
		actionDistance.Action1 = 200;
		actionDistance.Skill1 = 400;
		actionDistance.SkillMaxRange = 500;
	}

	private void Start()
	{
		BasicStart();
	}

	private void OnEnable()
	{
		BasicOnEnable();

		// Started in OnEnable rather than Start so the loop comes back each time the object is
		// re-enabled, because Unity stops a behaviour's coroutines when its GameObject is
		// deactivated.
		StartCoroutine ( UpdateRator() );	
	}

	private IEnumerator UpdateRator()
	{
		
		// yield return null resumes the loop on the next frame, so BasicUpdate runs once per frame
		// for as long as the coroutine lives.
		while ( true )
		{
			BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange (int nearEnemyRangeX, int nearEnemyRangeY , CreatureBasic enemyCreature)
	{
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Passes whatever activeAction holds at the moment of contact, so the collision is judged
		// against the action that is running then.
		ActionTriggerEnter2D ( col, activeAction);
	}
	
	/// <summary>
	/// setAttackInfo must run before setDamaged, because attInfos is shared state that is rewritten
	/// for every hit.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature , NoteActionInfo actionInfo , ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature,actionInfo,throwObj);
		
		setAttackInfo ( actionInfo );
		colCreature.setDamaged(attInfos);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{		
		base.BasicActionStartFunc(actionInfo);	
		setAttEffect( actionInfo );
		
		switch (actionInfo.action)
		{
			// The touch push follows facing: +50 on X when facing right, -50 when facing left.
			case BattleInfos.EnumAction.toTouch:
				if ( creatureBasic.facingRight == true ) creatureBasic.setCreatureAddForce ( new Vector2( 50.0f, 0.0f), true, 1);
				else creatureBasic.setCreatureAddForce ( new Vector2( -50.0f, 0.0f), true, 1);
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
		// toTouch and Action1 hit through a placed hitbox, while ToSkill_1 hits by range through
		// SetSkillRangeTargetAttack.
		case BattleInfos.EnumAction.toTouch:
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
	
	public override void BasicActionReadyFunc(NoteActionInfo action,  BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		
		switch (action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			// Only the toReady1 stage starts the dash; every other stage leaves it alone.
			if ( pStatus != BattleInfos.EnumActionStatus.toReady1) {}
			else
			{
				Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				
				// dash는 뒤로가는 애도 있어서 오른쪽 왼쪽은 DashKind로 판단하자
				AddForceVelocity addVelocity;
				// The push lasts as long as the dash animation, so a 0.5 second clip gives a 0.5
				// second push; pastTime starts at 0 so the whole time is still left.
				addVelocity.onTime = animation.Duration;
				addVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addVelocity.MaxSpeed = DashMaxSpeed;
				addVelocity.pastTime = 0.0f;
				addVelocity.isReducing = false;
				addVelocity.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity( addVelocity );
			}
			break;
		case BattleInfos.EnumAction.ToDash_Back:
			if ( pStatus != BattleInfos.EnumActionStatus.toReady1) {}
			else
			{
				// Same setup as the front dash, but timed by the act_dash_back animation.
				Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				
				// dash는 뒤로가는 애도 있어서 오른쪽 왼쪽은 DashKind로 판단하자
				AddForceVelocity addVelocity;
				addVelocity.onTime = animation.Duration;
				addVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addVelocity.MaxSpeed = DashMaxSpeed;
				addVelocity.pastTime = 0.0f;
				addVelocity.isReducing = false;
				addVelocity.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity( addVelocity );
			}
			break;
		case BattleInfos.EnumAction.toTouch:
			switch ( pStatus )
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:	break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;
		
		case BattleInfos.EnumAction.Action1:			
			switch ( pStatus )
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:	break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;
		
		case BattleInfos.EnumAction.Action2:
			
			break;
		
		case BattleInfos.EnumAction.Action3:			
			switch ( pStatus )
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:	break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;
		
		case BattleInfos.EnumAction.Action4:			
			switch ( pStatus )
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:	break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;

		case BattleInfos.EnumAction.ToSkill_1:			
			switch ( pStatus )
			{
			case BattleInfos.EnumActionStatus.toReady1:
				break;
			case BattleInfos.EnumActionStatus.toReady2:	break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;	
		}
	}
	
	/// <summary>
	/// BasicAttColinder runs first, then the hitbox is sized per action. toTouch and Action1 share
	/// the 350 by 400 first vector and differ only in the second vector's X, 155 against 275.
	/// </summary>
	private void setAttColinder( NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			setAttFinish( new Vector2(350.0f, 400.0f), new Vector2(155.0f,200.0f), false,0.1f);
			break;
		
		case BattleInfos.EnumAction.Action1:			
			setAttFinish( new Vector2(350.0f, 400.0f), new Vector2(275.0f,200.0f), false,0.1f);
			break;
		
		case BattleInfos.EnumAction.Action2:			
			break;
		
		case BattleInfos.EnumAction.Action3:			
			break;
		
		case BattleInfos.EnumAction.Action4:			
			break;

		case BattleInfos.EnumAction.ToSkill_1:			
			setAttFinish( new Vector2(500.0f, 400.0f), new Vector2(375.0f,200.0f), false,0.1f);
			break;
		}
	}
	
	private void setAttackInfo ( NoteActionInfo actionInfo)
	{		
		// Starts from the values BasicAttackInfo sets, then overrides force and shake per action
		// and per trigeredDoneCount.
		BasicAttackInfo ( actionInfo );
		
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 150.0f;
			
			break;
		case BattleInfos.EnumAction.Action1:			
			
			// In Action1 the fourth trigger hits much harder: 1050 on X and 400 on Y with
			// isDownAttack set, against 50 and 50 for the other triggers. The shake runs on every
			// trigger.
			if ( actionInfo.trigeredDoneCount == 4 )
			{
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 1050.0f;
				attInfos.addForceToY = 400.0f;
				attInfos.isDownAttack = true;
				
			}else
			{
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 50.0f;
				attInfos.addForceToY = 50.0f;					
			}		
			
			creatureBasic.setShake(0.3f,12,1,false);
			break;
		
		case BattleInfos.EnumAction.Action2:			
			break;
		
		case BattleInfos.EnumAction.Action3:			
			break;
		
		case BattleInfos.EnumAction.Action4:			
			break;

		case BattleInfos.EnumAction.ToSkill_1:	
			// Count 1 also adds the CheckEtcOptionLevelInfo result to etcOptionList; counts 2 to 5
			// fall through to the same 50 X push; count 6 uses 700 and 200, sets isDownAttack and
			// a stronger 0.7, 20 shake. Counts outside 1 to 6 keep the values BasicAttackInfo set.
			switch ( actionInfo.trigeredDoneCount )
			{
				case 1 :
					attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic,actionInfo.action,1  ));
					attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
					attInfos.addForceToX = 50.0f;
					creatureBasic.setShake(0.3f,10,1,false);					
					break;
					
				case 2 : 				
					
				case 3 : 
					
				case 4 : 
				
				case 5 :
					attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
					attInfos.addForceToX = 50.0f;
					creatureBasic.setShake(0.3f,10,1,false);					
					break;
					
				case 6 :
					attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
					attInfos.addForceToX = 700.0f;
					attInfos.addForceToY = 200.0f;
					attInfos.isDownAttack = true;
					creatureBasic.setShake(0.7f,20,1,false);					
					break;
			}
			break;	
		}
	}
	
	private void setAttEffect ( NoteActionInfo actionInfo)
	{
		switch (actionInfo.action)
		{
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
	

	
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		if ( triggerCount != 1)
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
		base.BasicActionEventFunc(pAction,strEvent);
	}
	
	public override List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch();
		
		// Returns the other team's creatures from getOtherTeamNearOrderList, passing
		// multiAttackToSkill from this creature's ability.
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);		
		
	}

}
