/*
 * Sets up one character's battle behaviour as a Unity component built on AutoActionDetecter. Awake
 * fixes its body and melee settings, movement abilities and action ranges, and OnEnable starts a
 * coroutine that calls BasicUpdate every frame. The base class moves each action through hooks
 * (ready, start, event, done, finish), and this class fills in only some cases: dash forces on
 * ready, a camera zoom when the skill starts, and a hit box, buffs or ranged skill hits when an
 * action is done. On a hit, setTargetAttack rebuilds the shared attInfos and applies it to the
 * target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_2104 : AutoActionDetecter {
	#region Unit Status Logic Area
	public CharacterAction_2104()
	{
		
	}
	/// <summary>
	/// When object is awake, we prepare ourselves.
	/// </summary>
	void Awake()
	{
		BasicAwake(new Vector2(200, 270), new Vector2(0, 0));
		// Melee type, with the reach set 100 units past the minimum melee distance held by the
		// BattleDataManager singleton.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 9, SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 100);

		// abilitys
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 2;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0;
		this.creatureBasic.ability.mAbility.nBasicRange = 100;

		actionDistance.Action1 = 700;
		actionDistance.Skill1 = 500;
		
		// This evaluates to 700, the same value as Action1.
		actionDistance.SkillMaxRange = 250 + 450;
	}

	void Start()
	{
		BasicStart();
	}

	#endregion
	#region UpdateLogic
	
	void OnEnable()
	{
		BasicOnEnable();
		// Each enable starts a fresh loop. Because it yields null, BasicUpdate runs once per frame
		// instead of through Update.
		StartCoroutine(UpdateRator());
	}

	// Update is called once per frame
	IEnumerator UpdateRator()
	{
		// The loop never exits by itself. It ends only when Unity stops the coroutine, for example
		// when the GameObject is deactivated or destroyed.
		while(true){
			BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}
	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerEnter2D(Collider2D col)
	{
		// Forwards the contact together with the action that is currently active, so the base
		// class can judge the hit against that action.
		ActionTriggerEnter2D(col, activeAction);
	}
	#endregion

	#region setTarget

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// The base runs first, then attInfos is rebuilt for this action, so the damage applied on
		// the next line uses values for the current hit only.
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}
	
	#endregion

	/// <summary>
	/// 기본 공격을 시작한다.
	/// </summary>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);

		setAttEffect(actionInfo);
		
		switch(actionInfo.action){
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
			// Starting the skill zooms the camera out. Other actions leave the camera as it is.
			followCamera.setZoom(FollowCamera.ZoomStatus.OutZoom, true, true, 0, FollowCamera.ZoomStatus.Default);
			break;
		}
	}

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		BattleInfos.EnumAction action = actionInfo.action;
		switch(action){
		case BattleInfos.EnumAction.toTouch:
			// The touch hit box is created only when the action reports done, not when it starts.
			setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			// Action1 makes two random picks. The first, with false, takes up to
			// multiAttackToAction1 creatures and gives each buff/debuff entry 1. The second, with
			// true, uses the count from GetEtcTargetCount and gives entry 2. An empty list simply
			// adds nothing.
			List<DistanceCreature> list = getRandTeamList(false, creatureBasic.ability.mAbility.multiAttackToAction1);
			
			for(int i = 0 ; i < list.Count ; i++)
			{
				AddBuffDebuffTarget(list[i].targetCreature, actionInfo.action, 1);
			}
			list = getRandTeamList(true, GetEtcTargetCount(BattleInfos.EnumAction.Action1, 2));
			for(int i = 0 ; i < list.Count ; i++)
			{
				AddBuffDebuffTarget(list[i].targetCreature, actionInfo.action, 2);
			}
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			// The skill deals its damage to every target in range when it completes, rather than
			// through a collider.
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
		case BattleInfos.EnumAction.ToDash_Front:
			break;
		case BattleInfos.EnumAction.ToDash_Back:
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
			// Force is applied only at the first ready stage. Later ready stages for the same dash
			// return early, so the push is not stacked.
			if(pStatus != BattleInfos.EnumActionStatus.toReady1){
				return;
			}
			
			Spine.Animation tAnimation = creatureBasic.isExistAnimation ( creatureBasic.actionStruct.act_dash_front );
			// The struct is declared without new, so C# requires every field to be assigned before
			// it is passed on. A new field added to AddForceVelocity must also be set here and in
			// the back-dash case.
			AddForceVelocity addForceVelocity;
			// The push lasts exactly as long as the dash animation plays.
			addForceVelocity.onTime = tAnimation.Duration;
			// The sign or scale comes from getDashDirect applied to DashKind, not from which dash
			// case was taken.
			addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
			addForceVelocity.MaxSpeed = DashMaxSpeed;
			addForceVelocity.pastTime = 0f;
			addForceVelocity.isReducing = false;
			addForceVelocity.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity(addForceVelocity);	
			break;
		case BattleInfos.EnumAction.ToDash_Back:
			if(pStatus != BattleInfos.EnumActionStatus.toReady1){
				return;
			}
			
			// Identical to the front dash except that the duration comes from the back-dash
			// animation. The direction is still taken from DashKind.
			Spine.Animation tBackAnimation = creatureBasic.isExistAnimation ( creatureBasic.actionStruct.act_dash_back );
			AddForceVelocity backAddForceVelocity;
			backAddForceVelocity.onTime = tBackAnimation.Duration;
			backAddForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
			backAddForceVelocity.MaxSpeed = DashMaxSpeed;
			backAddForceVelocity.pastTime = 0f;
			backAddForceVelocity.isReducing = false;
			backAddForceVelocity.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity(backAddForceVelocity);	
			break;
		case BattleInfos.EnumAction.toTouch:
			switch(pStatus) {case BattleInfos.EnumActionStatus.toReady1:
				break; case BattleInfos.EnumActionStatus.toReady2:
				break; case BattleInfos.EnumActionStatus.toReady3:
				break; case BattleInfos.EnumActionStatus.toReady4:
				break; case BattleInfos.EnumActionStatus.toReady5:
				break; }
			break;
		case BattleInfos.EnumAction.Action1:
			switch(pStatus) {case BattleInfos.EnumActionStatus.toReady1:
				break; case BattleInfos.EnumActionStatus.toReady2:
				break; case BattleInfos.EnumActionStatus.toReady3:
				break; case BattleInfos.EnumActionStatus.toReady4:
				break; case BattleInfos.EnumActionStatus.toReady5:
				break; }
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			switch(pStatus) {case BattleInfos.EnumActionStatus.toReady1:
				break; case BattleInfos.EnumActionStatus.toReady2:
				break; case BattleInfos.EnumActionStatus.toReady3:
				break; case BattleInfos.EnumActionStatus.toReady4:
				break; case BattleInfos.EnumActionStatus.toReady5:
				break; }
			break;
		case BattleInfos.EnumAction.Action4:
			switch(pStatus) {case BattleInfos.EnumActionStatus.toReady1:
				break; case BattleInfos.EnumActionStatus.toReady2:
				break; case BattleInfos.EnumActionStatus.toReady3:
				break; case BattleInfos.EnumActionStatus.toReady4:
				break; case BattleInfos.EnumActionStatus.toReady5:
				break; }
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			switch(pStatus) {case BattleInfos.EnumActionStatus.toReady1:
				break; case BattleInfos.EnumActionStatus.toReady2:
				break; case BattleInfos.EnumActionStatus.toReady3:
				break; case BattleInfos.EnumActionStatus.toReady4:
				break; case BattleInfos.EnumActionStatus.toReady5:
				break; }
			break;
		}
	}

	#region attack

	#region setCol

	void setAttColinder(NoteActionInfo actionInfo)
	{
		// The base collider setup runs before the per-action size is applied.
		BasicAttColinder();
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// The offset is half the size on both axes (175 of 350 wide, and half of ChaColSize.y
			// for a box ChaColSize.y tall).
			setAttFinish(new Vector2 (350, ChaColSize.y), new Vector2 ( 175, ChaColSize.y *0.5f), false, 0.1f);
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

	#endregion

	#region setAtt

	/// <summary>
	/// Sets the attack info.
	/// </summary>
	/// <param name="actionInfo">Act info.</param>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// Base values are filled with 1 first, and the cases below then override single fields.
		BasicAttackInfo(actionInfo, 1);
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// A touch hit adds a small horizontal push of 50.
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50f;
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
			// Only when trigeredDoneCount equals 6 does the hit get the strong 600/300 push, a
			// down attack and a 0.5 / 40 camera shake. Counts 1 to 5, or any other value, keep the
			// base values and get only a 0.1 / 15 shake.
			if(actionInfo.trigeredDoneCount == 6) // 마지막 
			{
				attInfos.addForceToX = 600f;
				attInfos.addForceToY = 300f;
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.isDownAttack = true;
				followCamera.setShake(0.5f, 40, 1f);
			}else{
				followCamera.setShake(0.1f, 15, 1f);
			}
			break;
		}
	}

	#endregion

	#region setEffect

	void setAttEffect(NoteActionInfo actionInfo)
	{
		switch(actionInfo.action)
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
	#endregion
	#endregion
	#region Collider Logic
	// the function only for battle mode.
	//:Trigger count == 1 : own creature
	//:Trigger count == 2 : enemy creature
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		if(triggerCount!=1){
		}
	}
	#endregion
	#region SkillAttackLogic

	/// <summary>
	/// Skill
	/// </summary>
	public override void BasicSkillEventFunc(string[] strEvent)
	{
		
		// There is no extra handling here. The base class interprets the event strings.
		base.BasicSkillEventFunc(strEvent);
	}

	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc(pAction, strEvent);
	}

	public override List<DistanceCreature> SkillTargetSearch()
	{
		// The base search still runs, but its result is discarded. The list returned has at most
		// multiAttackToSkill entries from getOtherTeamNearOrderList.
		base.SkillTargetSearch();
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
	}
	
	#endregion
}
