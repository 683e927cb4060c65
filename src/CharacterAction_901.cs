/*
 * Configures and runs a large melee character on top of AutoActionDetecter, following the same
 * hook pattern as CharacterAction_9. Awake sets a bigger collider, a melee range 500 beyond the
 * shared minimum and distances of 700 for Action1 and Action2. When an action is done, toTouch,
 * Action1 and Action2 build fixed-size hit boxes and trigger a camera zoom effect. ToSkill_1
 * applies a buff or debuff to each creature in skillRangeTargetList, which SkillTargetSearch fills
 * from getTeamList. setAttackInfo shakes the character on every hit. Its result then passes
 * through GiantModeAttInfo, which clears the shock and down flags in giant battle mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_901: AutoActionDetecter
{	
	public CharacterAction_901()
	{
	}
	
    /// <summary>
    /// Unity calls Awake before OnEnable and Start, so these values are set before the base setup
    /// and the update loop run.
    /// </summary>
    void Awake () 
    {		
		BasicAwake(new Vector2(300, 800), new Vector2(100, 0));
		// Melee range is the shared BattleDataManager minimum plus 500, larger than a standard
		// melee character's.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 500);		
		
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.5f;
		creatureBasic.ability.mAbility.nAttMaxCount = 0;	
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 200;

		actionDistance.Action1 = 700;
		actionDistance.Action2 = 700;
		actionDistance.Skill1 = 0;
	}
	
	void Start () 
	{
		BasicStart();
	}
	
	void OnEnable()
	{
		BasicOnEnable();
			
		// Each enable starts a new coroutine instance that calls BasicUpdate once per frame.
		StartCoroutine(UpdateRator());
	}
	
	IEnumerator UpdateRator()
	{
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
		// Forwards every trigger entry, together with the current activeAction, to the base
		// handler.
		ActionTriggerEnter2D(col, activeAction);
    }
	
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		// attInfos must be rebuilt for this action before setDamaged reads it. Otherwise the
		// target receives data left over from the previous hit.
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
				// Pushes 50 units along the facing direction: +50 when facing right and -50
				// otherwise.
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
				setAttColinder(actionInfo);
				
				// toTouch uses FullZoom, while Action1, Action2 and the skill use FullOutZoom. The
				// zoom runs after the hit box is built.
				AttackEffectControl(FollowCamera.ZoomStatus.FullZoom);
				break;
				
			case EnumAction.Action1:				
				setAttColinder(actionInfo);
				
				AttackEffectControl(FollowCamera.ZoomStatus.FullOutZoom);
				break;
				
			case EnumAction.Action2:
				setAttColinder(actionInfo);
				
				AttackEffectControl(FollowCamera.ZoomStatus.FullOutZoom);
				break;
				
			case EnumAction.Action3:
				break;
				
			case EnumAction.Action4:
				break;

			case EnumAction.ToSkill_1:
				// Each entry's targetCreature gets AddBuffDebuffTarget for the skill action. The
				// Count check only skips a loop that would not run on an empty list anyway, and
				// the zoom below runs even when no targets exist.
				if(skillRangeTargetList.Count > 0)
				{				
					for(int i = 0; i < skillRangeTargetList.Count; i++)
					{
						CreatureBasic checkTarget =  skillRangeTargetList[i].targetCreature;
						
						AddBuffDebuffTarget(checkTarget, actionInfo.action, 1);
					}
				}
				
				AttackEffectControl(FollowCamera.ZoomStatus.FullOutZoom);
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
				// Force is configured only at the first ready stage and lasts for the front-dash
				// animation's duration. Its direction comes from getDashDirect(DashKind) applied
				// to DashForce.
				if(pStatus == EnumActionStatus.toReady1)
				{
					Spine.Animation mAct = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
					
					// AddForceVelocity is a struct declared without new, so C# requires every
					// field to be assigned before it is used. A new field must be set in both dash
					// cases.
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
		// BasicAttColinder runs before the per-action size is applied. Unlike CharacterAction_9,
		// the sizes here are fixed numbers rather than being tied to ChaColSize.
		BasicAttColinder();
		
		switch(actionInfo.action)
		{			
			case EnumAction.toTouch:				
				// toTouch gets a 700 by 400 box with a second vector of (300, 200). Action1,
				// Action2 and the skill all use 1200 by 400 with (700, 200).
				setAttFinish(new Vector2(700, 400), new Vector2(300, 400 * 0.5f), false, 0.1f);
				break;
				
			case EnumAction.Action1:				
				setAttFinish(new Vector2(1200, 400), new Vector2(700, 400 * 0.5f), false, 0.1f);
				break;

			case EnumAction.Action2:				
				setAttFinish(new Vector2(1200, 400), new Vector2(700, 400 * 0.5f), false, 0.1f);
				break;

			case EnumAction.Action3:
				break;
				
			case EnumAction.Action4:
				break;
				
			case EnumAction.ToSkill_1:
				setAttFinish(new Vector2(1200, 400), new Vector2(700, 400 * 0.5f), false, 0.1f);
				break;
		}
	}
	
	void setAttackInfo(NoteActionInfo actionInfo)
	{  
		// Order matters: base info first, then the per-action overrides, then GiantModeAttInfo
		// last so that it can cancel flags set above.
		BasicAttackInfo(actionInfo);
		
		switch(actionInfo.action)
		{
			case EnumAction.toTouch:				
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.isShockAttack = true;
				attInfos.addForceToX = 100;
				attInfos.addForceToY = 100;
			// setShake is called on this character, not on the target, with the same arguments for
			// toTouch, Action1 and Action2. The skill passes 30 instead of 20 as its second value.
			creatureBasic.setShake(0.5f, 20f ,1f, true);
				break;
				
			case EnumAction.Action1:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;				
				attInfos.addForceToX = 300;
				attInfos.addForceToY = 80;
				attInfos.isShockAttack = true;
				// Branches on the actDoneCount field rather than actionInfo.trigeredDoneCount.
				// Only a count of 2 adds a down attack; 1 and any other count keep the flags set
				// above.
				switch(actDoneCount)
				{
					case 1:
					break;
					
					case 2:	
					attInfos.isDownAttack = true;
					break;
				}
			creatureBasic.setShake(0.5f, 20f ,1f, true);
				break;
				
			case EnumAction.Action2:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 100;
				attInfos.addForceToY = 150;
				attInfos.isDownAttack = true;
			creatureBasic.setShake(0.5f, 20f ,1f, true);
				break;
				
			case EnumAction.Action3:
				break;
				
			case EnumAction.Action4:
				break;
				
			case EnumAction.ToSkill_1:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;				
				// Skill hits default to an X force of 10. When actDoneCount is 18, that hit is
				// raised to 100 on X and 100 on Y.
				attInfos.addForceToX = 10;
				creatureBasic.setShake(0.5f, 30f ,1f, true);
				attInfos.isDownAttack = true;
			if(actDoneCount == 18)
			{
					attInfos.addForceToX = 100;
					attInfos.addForceToY = 100;
			}
				break;
		}
		
		// Must stay the final step. In GIANT_BATTLE mode it clears isShockAttack and isDownAttack,
		// so Action1's down attack at count 2 is removed there.
		GiantModeAttInfo();
	}
	
	void GiantModeAttInfo()
	{
		// The stage mode is read on every hit. Any mode other than GIANT_BATTLE leaves attInfos
		// unchanged, and forces and shake are never touched here.
		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
		switch(stageMode)
		{
		case BattleStageMode.GIANT_BATTLE:
			attInfos.isShockAttack = false;
			attInfos.isDownAttack = false;
			break;
			
		default:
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
	
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent, targetThrow);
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
		// The base result is discarded. Skill targets come from getTeamList with the arguments
		// (true, 0, true, true), and BasicActionDoneFunc then applies buffs or debuffs to them.
		return getTeamList(true, 0, true, true);
	}
}
