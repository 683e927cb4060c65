/*
 * Sets up one battle creature's movement, reach and attack numbers in Awake, then runs BasicUpdate
 * once per frame from a coroutine started in OnEnable. Actions pass through the base class's
 * hooks. The start hook gives toTouch a small push. The ready hook starts dash velocity. The done
 * hook sizes the attack collider and sets the camera zoom. When a hit lands, setTargetAttack fills
 * attInfos for the current action and hit count, then damages the struck creature. The inherited
 * attInfos and actDoneCount carry state between these steps, and GIANT_BATTLE stage mode clears
 * the shock and down flags after every fill.
 */
using UnityEngine;
using System.Collections;

public class CharacterAction_902: AutoActionDetecter {
	
	void Awake ()
	{
		// The ability fields below are written after the two base setup calls, so they override
		// anything those calls assign to the same fields.
		BasicAwake (new Vector2 (300, 800), new Vector2 (100, 0));
		BasicAttType (ENUM_ATTACK_TYPE.MILLE , 1,
		              SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 500);
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.5f;
		creatureBasic.ability.mAbility.nAttMaxCount = 0;
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
		creatureBasic.ability.mAbility.nBasicRange = 200;
		
		// Both normal actions trigger at 700, and the skill triggers at 800, which is also its
		// maximum range, so the skill can reach as far as it is ever allowed to.
		actionDistance.Action1 = 700;
		actionDistance.Action2 = 700;
		
		actionDistance.Skill1 = 800;
		actionDistance.SkillMaxRange = 800;
		
	}
	
	void Start()
	{
		BasicStart ();   
	}
	
	void OnEnable()
	{
		BasicOnEnable ();
		// BasicUpdate is driven by this coroutine rather than an Update method; yield return null
		// resumes the loop on the next frame.
		StartCoroutine (UpdateRator ());
	}
	
	private IEnumerator UpdateRator()
	{
		while(true) 
		{
		   BasicUpdate();
		   yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY,CreatureBasic enemyCreature)
	{
		
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Every 2D trigger entry is forwarded together with the action that is active at that
		// moment.
		ActionTriggerEnter2D(col, activeAction);
	}
	
	public override void setTargetAttack(CreatureBasic colCreature,NoteActionInfo actionInfo,
	                                     ThrowObject throwObj = null)
	{
		// The order matters: setAttackInfo fills attInfos for this hit before setDamaged reads
		// them, so swapping these lines would apply the previous hit's values.
		base.setTargetAttack (colCreature,actionInfo,throwObj);
		
		setAttackInfo (actionInfo);
		colCreature.setDamaged(attInfos,true);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);
		setAttEffect (actionInfo);
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch :
			// toTouch pushes 50 units along the facing direction: +50 when facing right, -50 when
			// facing left.
			if(creatureBasic.facingRight)
				creatureBasic.setCreatureAddForce(new Vector2(50, 0),true,1,0.0f);
			else
				creatureBasic.setCreatureAddForce(new Vector2(-50, 0),true,1,0.0f);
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
	
	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		
		base.BasicActionDoneFunc (ref actionInfo);
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch :
			// Each attacking action first sizes its collider and then sets the camera zoom.
			// Action1 zooms out while the others use FullZoom, and Action3 and Action4 do neither.
			setAttColinder(actionInfo);
			AttackEffectControl (FollowCamera.ZoomStatus.FullZoom);
			break;
			
		case BattleInfos.EnumAction.Action1 :
			setAttColinder(actionInfo);
			AttackEffectControl (FollowCamera.ZoomStatus.FullOutZoom);
			break;
		
		case BattleInfos.EnumAction.Action2 :
			setAttColinder(actionInfo);
			AttackEffectControl (FollowCamera.ZoomStatus.FullZoom);
			break;
			
		case BattleInfos.EnumAction.Action3 :
			
			break;
			
		case BattleInfos.EnumAction.Action4 :
			
			break;

		case BattleInfos.EnumAction.ToSkill_1 :
			setAttColinder(actionInfo);
			AttackEffectControl (FollowCamera.ZoomStatus.FullZoom);
			break;
			
		}
	}
	
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);
		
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
	
	public override void BasicActionReadyFunc(NoteActionInfo action,BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action,pStatus);
	
		switch(action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front :
			// Only the first ready status starts the dash; every later status returns early, so
			// the force is set once per dash.
			if(pStatus != BattleInfos.EnumActionStatus.toReady1)return;

			Spine.Animation aa = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
			AddForceVelocity aF;
			// The push lasts exactly as long as the front dash animation, and its force is
			// DashForce scaled by getDashDirect for the current DashKind.
			aF.onTime = aa.Duration;
			aF.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
			aF.MaxSpeed = DashMaxSpeed;
			aF.pastTime=0.0f;
			aF.isReducing=false;
			aF.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity(aF);

			break;
			
		case BattleInfos.EnumAction.ToDash_Back :
			if(pStatus != BattleInfos.EnumActionStatus.toReady1)return;
			
			// The back dash matches the front dash except for its animation. Its direction still
			// comes from getDashDirect rather than being negated here.
			Spine.Animation bb = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
			AddForceVelocity bF;
			bF.onTime = bb.Duration;
			bF.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
			bF.MaxSpeed = DashMaxSpeed;
			bF.pastTime=0.0f;
			bF.isReducing=false;
			bF.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity(bF);
			
			break;
			
		case BattleInfos.EnumAction.toTouch :
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1 :
				break;
			case BattleInfos.EnumActionStatus.toReady2 :
				break;
			case BattleInfos.EnumActionStatus.toReady3 :
				break;
			case BattleInfos.EnumActionStatus.toReady4 :
				break;
			case BattleInfos.EnumActionStatus.toReady5 :
				break;
			}
			break;
			
		case BattleInfos.EnumAction.Action1 : 
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1 :
				break;
			case BattleInfos.EnumActionStatus.toReady2 :
				break;
			case BattleInfos.EnumActionStatus.toReady3 :
				break;
			case BattleInfos.EnumActionStatus.toReady4 :
				break;
			case BattleInfos.EnumActionStatus.toReady5 :
				break;
			}
			break; 
			
		case BattleInfos.EnumAction.Action2 : 
			break; 

		case BattleInfos.EnumAction.Action3 : 
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1 :
				break;
			case BattleInfos.EnumActionStatus.toReady2 :
				break;
			case BattleInfos.EnumActionStatus.toReady3 :
				break;
			case BattleInfos.EnumActionStatus.toReady4 :
				break;
			case BattleInfos.EnumActionStatus.toReady5 :
				break;
			}
			break; 
			
		case BattleInfos.EnumAction.Action4 : 
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1 :
				break;
			case BattleInfos.EnumActionStatus.toReady2 :
				break;
			case BattleInfos.EnumActionStatus.toReady3 :
				break;
			case BattleInfos.EnumActionStatus.toReady4 :
				break;
			case BattleInfos.EnumActionStatus.toReady5 :
				break;
			}
			break; 

		case BattleInfos.EnumAction.ToSkill_1 :
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1 :
				break;
			case BattleInfos.EnumActionStatus.toReady2 :
				break;
			case BattleInfos.EnumActionStatus.toReady3 :
				break;
			case BattleInfos.EnumActionStatus.toReady4 :
				break;
			case BattleInfos.EnumActionStatus.toReady5 :
				break;
			}
			break; 
		}
	}
	
	
	void setAttColinder(NoteActionInfo actionInfo)
	{
		// The base collider setup runs first, then setAttFinish applies per-action sizes. toTouch
		// uses (700,400) and (300,200), while Action1, Action2 and ToSkill_1 share (1200,400) and
		// (700,200).
		BasicAttColinder ();
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch :
			setAttFinish(new Vector2(700, 400),new Vector2(300, 200),false,0.1f);
			break;
		case BattleInfos.EnumAction.Action1 :
			setAttFinish(new Vector2(1200, 400),new Vector2(700, 200),false,0.1f);
			break;
		case BattleInfos.EnumAction.Action2 :
			setAttFinish(new Vector2(1200, 400),new Vector2(700, 200),false,0.1f);
			break;
		case BattleInfos.EnumAction.Action3 :
			break;
		case BattleInfos.EnumAction.Action4 :
			break;
		case BattleInfos.EnumAction.ToSkill_1 : 
			setAttFinish(new Vector2(1200, 400),new Vector2(700, 200),false,0.1f);
			break;
		}
	}
	
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		// Base attack info is built first; the action cases below then overwrite individual fields
		// on attInfos.
		BasicAttackInfo (actionInfo, 1.0f);
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch :
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 100;
			
			creatureBasic.setShake(0.5f, 20.0f, 1.0f, true);
			
			break;
		case BattleInfos.EnumAction.Action1 :
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50;

			// actDoneCount selects per-hit behaviour: the second completed hit of Action1 becomes
			// a down attack, while the first keeps the defaults.
			switch(actDoneCount )
			{
			case 1 :
				
				break;
			case 2 :
				attInfos.isDownAttack = true;
				break;
			}
			
			creatureBasic.setShake(0.5f, 10.0f, 1.0f, true);
			
			break;
		case BattleInfos.EnumAction.Action2 : 
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50;
			attInfos.isShockAttack = true;
			
			creatureBasic.setShake(0.5f, 10.0f, 1.0f, true);
			break;
		case BattleInfos.EnumAction.Action3 : 
			break;
		case BattleInfos.EnumAction.Action4 : 
			break;
			
		case BattleInfos.EnumAction.ToSkill_1 : 
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 10;
			
			creatureBasic.setShake(0.5f, 30.0f, 1.0f, true);
			
			attInfos.isDownAttack = true;

			// On hit 18 of ToSkill_1, the X push rises from 10 to 100 and a Y push of 100 is
			// added. Every other hit keeps the X push of 10 as a down attack.
			if(actDoneCount == 18){
				attInfos.addForceToX = 100;
				attInfos.addForceToY = 100;
			}
			
			
			switch(actDoneCount)
			{
				
			// Only the first skill hit adds the level-1 extra option from BattleDataManager; later
			// hits add none.
			case 1 :
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.
				                           CheckEtcOptionLevelInfo(creatureBasic,actionInfo.action,1));
				break;
			default :
				break;
			}
			
			break;
		
		}
		
		// This call runs last on purpose: in GIANT_BATTLE it clears the flags set above. For
		// example, Action2's isShockAttack and ToSkill_1's isDownAttack both end up false.
		GiantModeAttInfo ();
		
	}
	
	void GiantModeAttInfo()
	{
		BattleStageMode mode=SingleInstance<BattleStageManager>.Instance.stageMode;
		if(mode == BattleStageMode.GIANT_BATTLE)
		{
			attInfos.isShockAttack = false;
			attInfos.isDownAttack = false;
		}
	}
	
	void setAttEffect(NoteActionInfo actionInfo)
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
	}
	
	/// <summary>
	/// This override and the two after it only forward to the base class, so their event handling
	/// is whatever the base does.
	/// </summary>
	public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent, targetThrow);
		
	}
	
	
	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}
	
	
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}
	
	
	public override System.Collections.Generic.List<DistanceCreature> SkillTargetSearch()
	{
		// The base call's return value is discarded. The returned list comes only from
		// getOtherTeamNearOrderList, driven by the creature's multiAttackToSkill value.
		base.SkillTargetSearch ();
		
		return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
	
	
	
	
}
