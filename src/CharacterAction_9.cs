/*
 * Configures and runs one melee character's combat behaviour on top of AutoActionDetecter. Awake
 * sets collider and attack settings, ability stats and action distances, and OnEnable starts a
 * coroutine that calls BasicUpdate once per frame. Each overridden hook runs its base version
 * first, then adds behaviour for the action. At action start, toTouch pushes the character 50
 * units along its facing. When an action is done, toTouch and Action1 build a hit box and
 * ToSkill_1 runs SetSkillRangeTargetAttack. On a hit, setTargetAttack fills attInfos for that
 * action and hands it to the target's setDamaged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_9: AutoActionDetecter
{	
	public CharacterAction_9()
	{
	}
	
    /// <summary>
    /// Unity calls Awake before OnEnable and Start, so these stats and distances are in place
    /// before BasicOnEnable, the update coroutine and BasicStart run.
    /// </summary>
    void Awake () 
    {		
		BasicAwake(new Vector2(200, 260), new Vector2(0, 0));
		// The third argument is the shared minimum melee distance from BattleDataManager, used
		// without any offset for this character.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);		
		
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;	
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 100;

		actionDistance.Action1 = 200;
		actionDistance.Skill1 = 200;
		actionDistance.SkillMaxRange = 400;
	}
	
	void Start () 
	{
		BasicStart();
	}
	
	void OnEnable()
	{
		BasicOnEnable();
		
		// The loop starts here rather than in Start, so it starts again each time the object is
		// enabled. Each call starts a new coroutine instance.
		StartCoroutine(UpdateRator());
	}
	
	IEnumerator UpdateRator()
	{
		// yield return null resumes on the next frame, so BasicUpdate runs once per frame until
		// the coroutine is stopped.
		while (true)
		{
			BasicUpdate();
			yield return null;
		}
	}
	
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, 
	            CreatureBasic enemyCreature)
	{
	}
			
    void OnTriggerEnter2D(Collider2D col)
    {
		// Forwards every trigger entry, together with the currently active action, to the base
		// handler.
		ActionTriggerEnter2D(col, activeAction);
    }
	
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		// attInfos is rebuilt for this action before the target receives it. Without this call the
		// target would get whatever attInfos held from an earlier hit.
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}
	
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);	
		
		setAttEffect(actionInfo);
		
		switch(actionInfo.action)
		{
			case EnumAction.toTouch:	
				// +50 on X when facing right and -50 otherwise, so the push always goes the way
				// the character faces.
				if(creatureBasic.facingRight == true)
				{	
					creatureBasic.setCreatureAddForce(new Vector2(50, 0), true);
				}
				else
				{					
					creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true);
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
				// Only toTouch and Action1 build a hit box at this phase. Action2 to Action4 do
				// nothing here.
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
				// The skill does not call setAttColinder in this hook; it hands the action to
				// SetSkillRangeTargetAttack instead.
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
	
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		
		switch(action.action)
		{
			case EnumAction.ToDash_Front:
				// The force is set up once, at the first ready stage. onTime takes the dash
				// animation's duration, so the push lasts as long as the animation, and
				// getDashDirect(DashKind) supplies the sign applied to DashForce.
				if(pStatus == EnumActionStatus.toReady1)
				{
					Spine.Animation mAct = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
					
					// AddForceVelocity is a struct declared without new, so C# requires every
					// field to be assigned before it is passed on. A field added to the struct
					// must also be set here.
					AddForceVelocity addForceInfo;
					addForceInfo.onTime		= mAct.Duration;
					addForceInfo.MaxForce   = DashForce * getDashDirect(creatureBasic.DashKind);
					addForceInfo.MaxSpeed   = DashMaxSpeed;
					addForceInfo.pastTime   = 0;
					addForceInfo.isReducing = false;
					addForceInfo.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity(addForceInfo);
				}
				break;
				
			case EnumAction.ToDash_Back:
				if(pStatus == EnumActionStatus.toReady1)
				{
					// The back dash takes the same setup, timed by the back-dash animation
					// instead.
					Spine.Animation mAct = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
					
					AddForceVelocity addForceInfo;
					addForceInfo.onTime		= mAct.Duration;
					addForceInfo.MaxForce   = DashForce * getDashDirect(creatureBasic.DashKind);
					addForceInfo.MaxSpeed   = DashMaxSpeed;
					addForceInfo.pastTime   = 0;
					addForceInfo.isReducing = false;
					addForceInfo.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity(addForceInfo);
				}
				break;
				
			case EnumAction.toTouch:
				switch(pStatus)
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
				switch(pStatus)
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
				switch(pStatus)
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
				switch(pStatus)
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
				switch(pStatus)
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
		
	void setAttColinder(NoteActionInfo actionInfo)
	{		
		// BasicAttColinder runs first, then setAttFinish sizes the box for each action. For
		// toTouch the box is 350 wide and ChaColSize.y high, with a second vector of 350 * 0.3 =
		// 105 on X and half the collider height on Y.
		BasicAttColinder();
		
		switch(actionInfo.action)
		{			
			case EnumAction.toTouch:				
				setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
				break;
				
			case EnumAction.Action1:				
				// Action1 uses a wider box, 550, with 550 * 0.5 = 275 as the second X.
				setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(550 * 0.5f, ChaColSize.y * 0.5f), false, 0.1f);
				break;
				
			case EnumAction.Action2:
				break;
				
			case EnumAction.Action3:
				break;
				
			case EnumAction.Action4:
				break;
				
			case EnumAction.ToSkill_1:
				// Same values as toTouch: 350 wide and 105 for the second X.
				setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
				break;
		}
	}
	
	void setAttackInfo(NoteActionInfo actionInfo)
	{  
		// BasicAttackInfo runs first; the cases below only overwrite specific fields, so any field
		// they leave alone keeps the value it set.
		BasicAttackInfo(actionInfo);
		
		switch(actionInfo.action)
		{
			case EnumAction.toTouch:				
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 50;
				break;
				
			case EnumAction.Action1:
				// Only a trigeredDoneCount of 2 changes Action1's hit: X force 150, Y force 200
				// and a down attack. Any other count keeps the base values.
				int actionTrigerDoneCount = actionInfo.trigeredDoneCount;
				switch(actionTrigerDoneCount)
				{
				case 2:
					attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
					attInfos.addForceToX = 150;
					attInfos.addForceToY = 200;
					attInfos.isDownAttack = true;
					break;
				}
				break;
				
			case EnumAction.Action2:
				break;
				
			case EnumAction.Action3:
				break;
				
			case EnumAction.Action4:
				break;
				
			case EnumAction.ToSkill_1:
				// At count 1 the skill adds the entry returned by CheckEtcOptionLevelInfo to
				// etcOptionList and marks a shock attack. At count 6 it marks only the shock
				// attack. Other counts add nothing.
				int skillTrigerDoneCount = actionInfo.trigeredDoneCount;
				switch(skillTrigerDoneCount)
				{
				case 1:
					attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
					attInfos.isShockAttack = true;
					break;

				case 6:
					attInfos.isShockAttack = true;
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
	
	public void ListenPhysicObjectTrigger (GameObject detectedObject, int triggerCount) 
	{		    	
		if(triggerCount != 1)
			return;
	}
	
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
		// The base result is discarded. Targets come from getOtherTeamNearOrderList, with the
		// ability's multiAttackToSkill as its first argument.
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
