/*
 * Tunes one melee character and reacts to the action hooks of its AutoActionDetecter base. Awake
 * sets its size, attack type, movement numbers and action distances, and OnEnable starts a loop
 * that calls BasicUpdate every frame. When an action starts, toTouch pushes the creature the way
 * it faces, and Action1 hands that action's buff or debuff to chosen teammates. When an action is
 * done, toTouch and Action1 open a hit box through setAttColinder, while ToSkill_1 hits the skill
 * range targets. Each hit fills attInfos through setAttackInfo and passes it to the struck
 * creature's setDamaged.
 */
using UnityEngine;
using System.Collections;
using static BattleInfos;
using System.Collections.Generic;


public class CharacterAction_7101 : AutoActionDetecter
{

	void Awake()
	{
		// BasicAwake and BasicAttType run first, so the ability numbers assigned below are the
		// last values written in Awake.
		BasicAwake (new Vector2 (200, 230), new Vector2 (0f, 0f));
		BasicAttType (ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
			//test
		creatureBasic.ability.mAbility.nMoveForce = 30f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.7f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 100;


		// Per-action distances: 200 for Action1, 300 for Skill1 and 600 as SkillMaxRange.
		actionDistance.Action1 = 200;
		actionDistance.Skill1 = 300;
		actionDistance.SkillMaxRange = 600;
	}

	void Start ()
	{
		BasicStart ();
	}

	void OnEnable ()
	{
		BasicOnEnable ();

		// The coroutine is started again on each OnEnable, and its loop yields once per frame, so
		// BasicUpdate runs once each frame while it lives.
		StartCoroutine (this.UpdateRator ());
	}

	IEnumerator UpdateRator ()
	{
		while (true) {
			BasicUpdate ();
			yield return null;
		}
	}
		
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature )
	{
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		// Hands every trigger contact to the base together with whichever action is active at that
		// moment.
		ActionTriggerEnter2D (col, activeAction);
	}


	//setTargetAttack 시 발동
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) {

		// The base runs first, then setAttackInfo rebuilds attInfos for this action, so the struck
		// creature receives values that match the current action and hit count.
		base.setTargetAttack(colCreature, actionInfo, throwObj);

		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}


	//각 액션 상태가 바뀔때마다 발동
	public override void BasicActionStartFunc(NoteActionInfo actionInfo) {
		// setAttEffect runs before the per-action switch, and none of its cases do anything yet.
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			if (creatureBasic.facingRight) {
				// Pushes 50 units along x, signed by facingRight: +50 when facing right, -50
				// otherwise.
				creatureBasic.setCreatureAddForce (new Vector2 (50f, 0f), true);
			} else {
				creatureBasic.setCreatureAddForce (new Vector2 (-50f, 0f), true);
			}
			break;
		case EnumAction.Action1:
			// The count comes from GetEtcTargetCount for Action1's option 1, and every teammate
			// returned gets that action's buff or debuff; an empty list applies nothing.
			List<DistanceCreature> targetList = getTeamList (false, GetEtcTargetCount(actionInfo.action,1),true,true);
			for (int i = 0; i < targetList.Count; i++) {
				AddBuffDebuffTarget (targetList [i].targetCreature,  actionInfo.action, 1);
			}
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


	//각 액션이 끝나기전 불리는 함수(연타,선입력 구분을 위한 Enum값 리턴:End 면 종료임) (여기에 있는 애들은 특정 액션만 실행되게 설정되 있다.)
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) {
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			// The hit box opens only when the action is done, never at its start; ToSkill_1 skips
			// the box and attacks the skill range targets directly.
			setAttColinder (actionInfo);
			break;
		case EnumAction.Action1:
			setAttColinder (actionInfo);
			break;
		case EnumAction.Action2:
			break;
		case EnumAction.Action3:
			break;
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			SetSkillRangeTargetAttack (actionInfo);
			break;
		}
	}


	//각 액션이 끝났을때 발동
	public override void BasicActionFinishFunc(NoteActionInfo action) {
		base.BasicActionFinishFunc (action);
		switch (action.action) {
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

	//액션의 단계별 세팅
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus) {

		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action) {

		case EnumAction.ToDash_Front:
			if(pStatus == EnumActionStatus.toReady1) {
				// A dash adds a force for exactly as long as the dash animation lasts, and only in
				// the toReady1 stage.
				Spine.Animation aniInfo = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity info;
				info.onTime = aniInfo.Duration;
				// getDashDirect turns DashKind into a multiplier for DashForce, which sets the
				// direction of the push.
				info.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				info.MaxSpeed = DashMaxSpeed;
				info.pastTime = 0f;
				info.isReducing = false;
				info.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (info);
			}
			break;

		case EnumAction.ToDash_Back:			

			if(pStatus == EnumActionStatus.toReady1) {
				Spine.Animation aniInfo = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity info;
				info.onTime = aniInfo.Duration;
				info.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				info.MaxSpeed = DashMaxSpeed;
				info.pastTime = 0f;
				info.isReducing = false;
				info.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (info);
			}
			break;

		case EnumAction.toTouch:
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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



	//===================================== 각 액션 끝나고 발동 함수들==============================================
	/**   action Colinder  ***/
	private void setAttColinder(NoteActionInfo actionInfo) {

		// BasicAttColinder runs before setAttFinish, and the cases then set box size and offset.
		// Worked example: toTouch gives a box 350 wide, offset 350 * 0.3 = 105 on x, at half the
		// character's collider height on y.
		BasicAttColinder ();

		switch (actionInfo.action) {
		case EnumAction.toTouch:
			setAttFinish (new Vector2 (350, ChaColSize.y), new Vector2 (350f * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
			break;

		case EnumAction.Action1:
			// Action1 reaches farther: a box 550 wide with an x offset of 550 * 0.5 = 275.
			setAttFinish (new Vector2 (550f, ChaColSize.y), new Vector2 (550f * 0.5f, ChaColSize.y * 0.5f), false, 0.1f);
			break;
		
		case EnumAction.Action2:
			break;

		case EnumAction.Action3:
			break;

		case EnumAction.Action4:
			break;

		case EnumAction.ToSkill_1:
			setAttFinish (new Vector2 (350f, ChaColSize.y), new Vector2 (350f * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
			break;
		}
	}


	/** Attack Info **/
	private void setAttackInfo(NoteActionInfo actionInfo) {

		// BasicAttackInfo fills attInfos first, and the cases below only override fields for their
		// own action.
		BasicAttackInfo (actionInfo);

		switch (actionInfo.action) {
		case EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50f;
			break;

		case EnumAction.Action1:
			// Only the second finished hit of Action1 (count 2) becomes a knockdown pushed 150 on
			// x and 200 on y; other counts keep the base values.
			int firstTouchCount = actionInfo.trigeredDoneCount;

			if (firstTouchCount == 2) {
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 150f;
				attInfos.addForceToY = 200f;
				attInfos.isDownAttack = true;
			}
			break;
		
		case EnumAction.Action2:
			break;

		case EnumAction.Action3:
			break;

		case EnumAction.Action4:
			break;

		case EnumAction.ToSkill_1:
			// Only the hit whose count equals attackDoneCount.skill1 becomes a shock attack and
			// gets the level option from CheckEtcOptionLevelInfo appended.
			if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1) {
				attInfos.isShockAttack = true;
				attInfos.etcOptionList.Add (SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo (creatureBasic, actionInfo.action,1));
			}
			break;
		}
	}

	private void setAttEffect (NoteActionInfo actionInfo)
	{
		switch (actionInfo.action) {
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



	//========================= 기타 ==================================
	public void ListenPhysicObjectTrigger( GameObject detectedObject, int triggerCount)
	{
	}
		

	//skill start
	public override void BasicSkillEventFunc(string[] strEvent) {		
		base.BasicSkillEventFunc (strEvent);
	}

	//action start
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
		base.BasicActionEventFunc (pAction,strEvent);
	}


	public override List<DistanceCreature> SkillTargetSearch(){
		base.SkillTargetSearch ();
		// Returns the nearest members of the other team, capped by multiAttackToSkill; the value
		// from base.SkillTargetSearch is not used.
		return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill,0,true);
	}

}
