/*
 * Sets up and runs one melee character's battle behaviour on top of AutoActionDetecter. Awake
 * fixes its body size, attack type, movement stats and action ranges, and OnEnable starts a
 * coroutine that calls BasicUpdate once per frame. The base class calls the overridden hooks as an
 * action moves through its ready, start, done and finish stages. When toTouch or Action1 is done,
 * a hit collider is built; when ToSkill_1 is done, targets in skill range are attacked. For each
 * creature hit, setTargetAttack fills attInfos for that action and passes it to the target's
 * setDamaged.
 */
using UnityEngine;
using System.Collections;
using static BattleInfos;
using System.Collections.Generic;

public class CharacterAction_3006 : AutoActionDetecter
{
	private int randDetectCount = 0;
	/// <summary>
	/// Holds the running update loop so OnEnable can stop it before starting a new one.
	/// </summary>
	private Coroutine updateRoutine;
	public CharacterAction_3006 () : base()
	{
		
	}

	// Use this for initialization
	void Awake () 
	{
		BasicAwake (new Vector2 (140, 290), new Vector2 (0, 0));
		BasicAttType (ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
		
		// Movement and attack limits for this character, written straight into the shared ability
		// data after BasicAwake has run.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		creatureBasic.ability.mAbility.nAttMaxCount = 3;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 100;

		// Action1 and Skill1 share a range of 200, and SkillMaxRange allows twice that.
		actionDistance.Action1 = 200;
		actionDistance.Skill1 = 200;
		actionDistance.SkillMaxRange = 400;
	}
	
	void Start () 
	{
		BasicStart ();
	}

	void OnEnable()
	{
		BasicOnEnable ();
		// Unity keeps a coroutine running when only this component is disabled, so without this
		// stop a re-enable would start a second loop and BasicUpdate would run twice per frame.
		if (updateRoutine != null)
			StopCoroutine (updateRoutine);
		updateRoutine = StartCoroutine (UpdateRator ());
	}
	
	IEnumerator UpdateRator()
	{
		// Yielding null resumes the loop on the next frame, so it runs until the object is
		// deactivated or OnEnable replaces it.
		while (true) {
			BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{

	}

	void OnTriggerEnter2D( Collider2D col)
	{
		// Passes whichever action is active at the moment of contact.
		ActionTriggerEnter2D (col, activeAction);
	}

	/// <summary>
	/// The order matters: setAttackInfo must fill attInfos before setDamaged reads it.
	/// </summary>
	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo , ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);
		setAttackInfo (actionInfo);
		colCreature.setDamaged (attInfos, true);
	}

	#region BasicActionFunc
	/// <summary>
	/// BasicAttackInfo runs first, so the per-action values below are written over whatever it sets
	/// up. For example, Action1 ends as a shock attack pushing 100 on X and 100 on Y, while toTouch
	/// only pushes 50 on X.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo )
	{
		BasicAttackInfo(actionInfo, 1f);
		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attType = AttackEffectType.MILLE;
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50;
			break;

		case BattleInfos.EnumAction.Action1:
			attInfos.attType = AttackEffectType.MILLE;
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.isShockAttack = true;
			attInfos.addForceToX = 100;
			attInfos.addForceToY = 100;
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			// Only the hit whose trigeredDoneCount is 1 adds the level-1 extra option and knocks
			// down. Other hits of the skill get just the basic force and the shake.
			switch(actionInfo.trigeredDoneCount)
			{
			case 1: 
				attInfos.etcOptionList.Add(
					SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(
							creatureBasic, 
							actionInfo.action,
						    1));
				attInfos.isDownAttack = true;
				break;
			}

			// ToSkill_1 never sets attType, so it keeps the value left by BasicAttackInfo.
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50;
			// This runs once for each creature the skill hits, so hitting three targets shakes
			// three times.
			creatureBasic.setShake(0.5f, 20f, 1f, true);
			break;
		}
	}

	/// <summary>
	/// Builds the hit area after BasicAttColinder. In every case the second vector is half the
	/// first, so toTouch and Action1 get a 300 by 300 area and ToSkill_1 a wider 500 by 300 one.
	/// </summary>
	private void setAttColinder( NoteActionInfo actionInfo)
	{
		BasicAttColinder ();

		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			setAttFinish(new Vector2(300, 300) , new Vector2(150, 150), false, 0.1f);
			break;

		case BattleInfos.EnumAction.Action1:
			setAttFinish(new Vector2(300, 300) , new Vector2(150, 150), false, 0.1f);
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			setAttFinish(new Vector2(500, 300) , new Vector2(250, 150), false, 0.1f);
			break;
		}
	}

	/// <summary>
	/// Only the base call does any work here, because every action case is empty.
	/// </summary>
	public override void BasicActionStartFunc (NoteActionInfo  actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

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
	
	/// <summary>
	/// Runs when an action reaches its done stage. Melee actions get a collider here, while
	/// ToSkill_1 hits through the skill-range search instead of a collider.
	/// </summary>
	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);
		
		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			setAttColinder( actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			// Action1 puts its level-1 buff or debuff on this character itself before the hit area
			// is built.
			AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
			setAttColinder( actionInfo);
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			SetSkillRangeTargetAttack(actionInfo);
			break;
		}
	}
	
	/// <summary>
	/// As with the start hook, only the base call does any work.
	/// </summary>
	public override void  BasicActionFinishFunc (NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);
		switch (action.action) 
		{
		case BattleInfos.EnumAction.toTouch: break;
		case BattleInfos.EnumAction.Action1: break;
		case BattleInfos.EnumAction.Action2: break;
		case BattleInfos.EnumAction.Action3: break;
		case BattleInfos.EnumAction.Action4: break;
		case BattleInfos.EnumAction.ToSkill_1: break;
		}
	}

	public override void  BasicActionReadyFunc (NoteActionInfo action , BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action) {
		case BattleInfos.EnumAction.ToDash_Front:
			// The dash push is applied once, at the first ready stage; later ready stages leave it
			// alone.
			if(pStatus != BattleInfos.EnumActionStatus.toReady1)
				return;
			
			Spine.Animation tempF = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
			
			AddForceVelocity dashForceF;
				
			// The push lasts as long as the dash animation, starts from zero elapsed time and does
			// not fade.
			dashForceF.onTime = tempF.Duration;
			// Front and back dashes use the same formula, so the sign or size of the push comes
			// only from getDashDirect for the current DashKind.
			dashForceF.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
			dashForceF.MaxSpeed = DashMaxSpeed;
			dashForceF.pastTime = 0;
			dashForceF.isReducing = false;
			dashForceF.isPreventAutoStop = false;
				
			creatureBasic.setAddForceVelocity(dashForceF);
			break;

		case BattleInfos.EnumAction.ToDash_Back:
			if(pStatus != BattleInfos.EnumActionStatus.toReady1)
				return;
			
			Spine.Animation tempB = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				
			AddForceVelocity dashForceB;
				
			dashForceB.onTime = tempB.Duration;
			dashForceB.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
			dashForceB.MaxSpeed = DashMaxSpeed;
			dashForceB.pastTime = 0;
			dashForceB.isReducing = false;
			dashForceB.isPreventAutoStop = false;
				
			creatureBasic.setAddForceVelocity(dashForceB);
			break;

		case BattleInfos.EnumAction.toTouch: 
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1: break;
			case BattleInfos.EnumActionStatus.toReady2: break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;

		case BattleInfos.EnumAction.Action1: 
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1: break;
			case BattleInfos.EnumActionStatus.toReady2: break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;

		case BattleInfos.EnumAction.Action2: 
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1: break;
			case BattleInfos.EnumActionStatus.toReady2: break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;

		case BattleInfos.EnumAction.Action3: 
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1: break;
			case BattleInfos.EnumActionStatus.toReady2: break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;

		case BattleInfos.EnumAction.Action4: 
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1: break;
			case BattleInfos.EnumActionStatus.toReady2: break;
			case BattleInfos.EnumActionStatus.toReady3: break;
			case BattleInfos.EnumActionStatus.toReady4: break;
			case BattleInfos.EnumActionStatus.toReady5: break;
			}
			break;

		case BattleInfos.EnumAction.ToSkill_1: 
			switch (pStatus)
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

	public override void  BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc ( strEvent);
	}

	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}

	/// <summary>
	/// The base result is discarded. Targets come from getOtherTeamNearOrderList, called with this
	/// character's multiAttackToSkill, 0 and true.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		base.SkillTargetSearch ();
		return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
	#endregion
}
