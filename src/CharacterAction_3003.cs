/*
 * Sets up one melee character's collider size, movement stats and action ranges in Awake, then
 * runs the shared per-frame logic from a coroutine started on every enable. The base class calls
 * the overridden hooks as an action moves through its ready, start, done and finish stages. At the
 * done stage, touch and Action1 open an attack collider, and the skill attacks through
 * SetSkillRangeTargetAttack. A trigger hit comes back through OnTriggerEnter2D to setTargetAttack.
 * That method first has setAttackInfo write the shared attInfos for the current action, then hands
 * attInfos to the victim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_3003 : AutoActionDetecter {

	
	
	void Awake ()
	{
		BasicAwake (new Vector2 (250, 320), new Vector2 (0, 0));
		// The third argument is the shared minimum melee distance plus 150, so this reach changes
		// whenever BattleDataManager's value changes.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 5, (SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 150));
		
		// These stats are written straight into creatureBasic's ability, so creatureBasic must
		// already be usable here; the values override whatever it held before Awake.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		// nAttMaxCount is 1 for this character.
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 100;
		
		// 거리 점검
		actionDistance.Action1 = 200; 
		// Action1 and Skill1 share the same 200 distance, while SkillMaxRange allows up to 400.
		actionDistance.Skill1 = 200;
		actionDistance.SkillMaxRange = 400;
	}

	// Use this for initialization
	void Start () 
	{
		BasicStart ();
	}

	void OnEnable ()
	{
		BasicOnEnable ();
		// The coroutine replaces an Update method. A new one is started on each enable, and its
		// loop never ends by itself.
		StartCoroutine (UpdateRator());
	}

	IEnumerator UpdateRator()
	{
		while (true)
		{
			BasicUpdate ();
			// Yielding null resumes the loop on the next frame, so BasicUpdate runs once per
			// frame.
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
		// Every trigger entry is forwarded together with the current activeAction, and the base
		// decides whether it counts as a hit.
		ActionTriggerEnter2D(col, activeAction);
	}
	
	
	/// <summary>
	/// Runs once for each creature hit, so the per-action values in attInfos, and Action1's shake,
	/// are applied per target.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		// The action's fields must be written into attInfos before setDamaged reads it, or the
		// victim would get whatever attInfos last held.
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
				// The touch lunge applies 50 units along the facing direction: facing left gives
				// (-50, 0) instead of (50, 0).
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
				// Touch and Action1 open their attack collider only at the done stage, so hits
				// reach setTargetAttack after this point.
				setAttColinder(actionInfo);
			break;
			
			case EnumAction.Action1:
				setAttColinder(actionInfo);
			break;
			
			case EnumAction.Action2:
			break;
			
			case EnumAction.Action3:
			break;
			
			case EnumAction.Action4:
			break;
			
			case EnumAction.ToSkill_1:
				// The skill hits its targets through the ranged search rather than through the
				// collider path used by touch and Action1.
				SetSkillRangeTargetAttack(actionInfo);

			break;
		}
	}
	


	public override void BasicActionFinishFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionFinishFunc(actionInfo);
		switch(actionInfo.action)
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
			// Dashes act only at toReady1. Any other status returns from the whole method, so
			// later ready stages add no force.
			if (pStatus != EnumActionStatus.toReady1) return;
			{
				Spine.Animation tempAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity dashVelocity;
				// The push lasts exactly as long as the front-dash animation.
				dashVelocity.onTime = tempAni.Duration;
				// The sign and size come from getDashDirect on DashKind, not from this case, so
				// front and back dashes share the same formula.
				dashVelocity.MaxForce = DashForce*getDashDirect(creatureBasic.DashKind);
				dashVelocity.MaxSpeed = DashMaxSpeed;
				// The local has no initializer, so every field of the struct must be assigned
				// before it is passed; pastTime starts the timer at zero.
				dashVelocity.pastTime = 0f;
				dashVelocity.isReducing = false;
				dashVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(dashVelocity);
			}
			break;
				
			case EnumAction.ToDash_Back:
			if (pStatus != EnumActionStatus.toReady1) return;
			{
				// Same setup as the front dash, but timed by the back-dash animation.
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
	/// Calls BasicAttColinder first, then setAttFinish with per-action sizes. For example, touch
	/// and Action1 share (350, 400), but their second vector's X is 155 and 275.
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
				setAttFinish(new Vector2(350, 400), new Vector2(275, 200), false, 0.1f);
			break;
			
			case EnumAction.Action2:
			break;
			
			case EnumAction.Action3:
			break;
			
			case EnumAction.Action4:
			break;
			
			case EnumAction.ToSkill_1:
				setAttFinish(new Vector2(400, 400), new Vector2(275, 200), false, 0.1f);
			break;
		}
	}
	
	
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		// BasicAttackInfo fills attInfos from actionInfo first; the cases then overwrite only the
		// fields they name. For example, touch sets only addForceToX = 150 and keeps the base Y
		// force.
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
				// The shake is triggered on each target hit, because this method runs once per
				// victim.
				creatureBasic.setShake(0.3f, 12, 1, false);
			break;
			
			case EnumAction.Action2:
			break;
			
			case EnumAction.Action3:
			break;
			
			case EnumAction.Action4:
			break;
			
			case EnumAction.ToSkill_1:
				// The shake happens on every skill hit. Only the hit whose trigeredDoneCount is 1
				// gets knock-down, a 200/200 push and an extra option from CheckEtcOptionLevelInfo
				// for ToSkill_1 level 1; other counts keep the base values.
				creatureBasic.setShake(0.7f, 20, 1, false);
				switch(actionInfo.trigeredDoneCount)
				{
					case 1:
						attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
						attInfos.addForceToX = 200;
						attInfos.addForceToY = 200;
						attInfos.isDownAttack = true;
						
						attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, EnumAction.ToSkill_1, 1));
					break;
				}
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
		// The base result is discarded. The list returned comes from getOtherTeamNearOrderList,
		// with multiAttackToSkill as its first argument.
		base.SkillTargetSearch();
		
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);
	}
}
