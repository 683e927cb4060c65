/*
 * Drives one ranged creature's combat in Unity by overriding the action callbacks of
 * AutoActionDetecter. Awake fixes its stats, ranges and throw objects, and OnEnable starts a loop
 * that calls BasicUpdate every frame. On completion, toTouch throws a projectile, and ToSkill_1
 * uses the inherited range attack. Action1 strikes every opponent in a far-ordered list directly
 * and adds buffs or debuffs only on its final counted completion. Each hit path passes through
 * setAttackInfo, which refills the shared attInfos and throwInfos fields right before they are
 * read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

/// <summary>
/// Character action_7202.
/// </summary>

public class CharacterAction_7202 : AutoActionDetecter 
{
	//////////////////////////////////////

	//////////////////////////////////////
	// Use this for initialization
	void Awake(){
		//초기화 함수 
		BasicAwake(new Vector2(200f, 230f), new Vector2(0,0));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		//기본 성능 ability에 기입
		creatureBasic.ability.mAbility.nMoveForce = 20;			//힘
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f; 		//속도
		creatureBasic.ability.mAbility.nAttMaxCount = 1; 		//동시 공격 수
		creatureBasic.ability.mAbility.fFlyHeight = 0f;			//날고 있는 높이
		creatureBasic.ability.mAbility.nBasicRange = 650; 		//기능사용 거리

		// The Action1 distance of 600 sits inside the basic range of 650 set above. Both values
		// matter when tuning how close this creature must be.
		actionDistance.Action1 = 600;
		// The skill distances are zero. Skill targets are picked in SkillTargetSearch from an
		// opposing-team list, not from a distance.
		actionDistance.Skill1 = 0;
		actionDistance.SkillMaxRange = 0;

		// Throw objects are registered from the creature's ability data with 3 and true, rather
		// than from named effect and skeleton assets.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 3, true);
	}
	//================================start
	void Start() {
		//처음 실행시 한번 나오는 함수
		BasicStart();
	}
	//================================update
	void OnEnable() {
		BasicOnEnable();
		// Deactivating the GameObject stops its coroutines, so each enable starts a new update
		// loop and re-enabled creatures keep updating.
		StartCoroutine(UpdateRator());
	}
	IEnumerator UpdateRator () {
		while(true) {
			//update 되는 함수
			BasicUpdate();

			// Yielding null waits one frame, so BasicUpdate runs once per frame until the object
			// is deactivated.
			yield return null;
		}

	}
	/// <summary>
	/// The body is empty, so the arguments given here have no effect in this class.
	/// </summary>
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature) {
	}

	//////////////////////////////////////
	// 충돌 체크 이벤트 
	//////////////////////////////////////
	void OnTriggerEnter2D (Collider2D col) {
		// Every 2D trigger contact is passed on with the action currently active, so the inherited
		// handling can tie the contact to that action.
		ActionTriggerEnter2D(col, activeAction);
	}
	/// <summary>
	/// 거리 체크 target List CALLBACK
	/// </summary>
	/// <param name="colCreature">Col creature.</param>
	/// <param name="actionInfo">Action info.</param>
	/// <param name="throwObj">Throw object.</param>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) {
		// Base handling runs first. Then attInfos is rebuilt for this action and passed to the
		// creature being hit.
		base.setTargetAttack(colCreature, actionInfo, throwObj);

		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}

	//////////////////////////////////////
	/// ACTION callback 
	//////////////////////////////////////
	/// <summary>
	/// Basic action start func.
	/// </summary>
	/// <param name="actionInfo">Action info.</param>
	public override void BasicActionStartFunc (NoteActionInfo actionInfo) {
		base.BasicActionStartFunc (actionInfo);
		setAttEffect(actionInfo);

		switch(actionInfo.action) {
		case BattleInfos.EnumAction.toTouch :
			// toTouch begins with a 50-unit push toward the facing side, giving (50, 0) when
			// facing right.
			if(creatureBasic.facingRight) { creatureBasic.setCreatureAddForce(new Vector2(50, 0), true, 1); }
			else { creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true, 1); }
			break;
		case BattleInfos.EnumAction.Action1 : break;	//근공
		case BattleInfos.EnumAction.Action2 : break;
		case BattleInfos.EnumAction.Action3 : break;	//멀리뛰기
		case BattleInfos.EnumAction.Action4 : break;	//Fly
		case BattleInfos.EnumAction.ToSkill_1 : break;
		}
	}

	/// <summary>
	/// Basic action done func.
	/// </summary>
	/// <param name="actionInfo">Action info.</param>
	public override void BasicActionDoneFunc (ref	NoteActionInfo actionInfo) {
		base.BasicActionDoneFunc(ref	actionInfo);

		switch(actionInfo.action) {
		case BattleInfos.EnumAction.toTouch :
			// toTouch completes by launching a projectile instead of hitting targets directly.
			setThrowAttack(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1 : 
			{
			// Action1 needs no hit box. It takes the opposing team in far order, with
			// multiAttackToAction1 as the first argument; an empty list means no damage and no
			// buffs.
			List<DistanceCreature> list = getOtherTeamFarOrderList(creatureBasic.ability.mAbility.multiAttackToAction1, 0, false);
			// Each target goes through setTargetAttack, which rebuilds attInfos and applies
			// damage. Because of this, setAttackInfo and its shake run once per target.
			for(int i = 0; i < list.Count; i++) { setTargetAttack(list[i].targetCreature, actionInfo); }
			// Buffs or debuffs are added only when this completion count equals the creature's
			// Action1 done count. For example, with attackDoneCount.action1 at 3, the third
			// completion adds them and earlier completions only deal damage.
			if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.action1) {
					for (int i = 0; i < list.Count; i++)
					{
						// Each target from the same list gets the buff or debuff tied to this
						// action, so the targets damaged above are the ones affected.
						AddBuffDebuffTarget(list[i].targetCreature, actionInfo.action);
					}

			}
				
			}break;	//근공
		case BattleInfos.EnumAction.Action2 : 
			break;
		case BattleInfos.EnumAction.Action3 : break;	//멀리뛰기
		case BattleInfos.EnumAction.Action4 : break;	//Fly
		case BattleInfos.EnumAction.ToSkill_1 : 
			{
				// ToSkill_1 relies on the inherited range-target attack. Action2, Action3 and
				// Action4 do nothing on completion.
				SetSkillRangeTargetAttack(actionInfo);
			}break;
		}
	}
	/// <summary>
	/// Basic action finish func.
	/// </summary>
	/// <param name="action">Action.</param>
	public override void BasicActionFinishFunc(NoteActionInfo action) {
		base.BasicActionFinishFunc(action);

		switch(action.action) {
		case BattleInfos.EnumAction.toTouch :
			break;
		case BattleInfos.EnumAction.Action1 : break;
		case BattleInfos.EnumAction.Action2 : break;
		case BattleInfos.EnumAction.Action3 : break;
		case BattleInfos.EnumAction.Action4 : break;
		case BattleInfos.EnumAction.ToSkill_1 : break;
		}
	}	
	/// <summary>
	/// Basic action ready func.
	/// </summary>
	/// <param name="action">Action.</param>
	/// <param name="pStatus">P status.</param>
	public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus) {
		base.BasicActionReadyFunc(action, pStatus);

		switch(action.action) {
		case BattleInfos.EnumAction.ToDash_Front:
			// The dash push is applied once, at the first ready stage, and is not renewed at later
			// stages.
			if( pStatus == BattleInfos.EnumActionStatus.toReady1 ) {
				// AddForceVelocity is declared without an initializer, and C# demands that every
				// field of such a local struct be assigned before it is passed. A field added to
				// that type must be set here too.
				AddForceVelocity af;
				// The push lasts for the front-dash animation's duration, so it stops when that
				// animation does.
				af.onTime = (creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front)).Duration;
				// getDashDirect turns the dash kind into a direction, so the same DashForce covers
				// both ways.
				af.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				af.MaxSpeed = DashMaxSpeed;
				af.pastTime = 0f;
				af.isReducing = false;
				af.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(af);
			}break;
		case BattleInfos.EnumAction.ToDash_Back:
			if( pStatus == BattleInfos.EnumActionStatus.toReady1 ) {
				AddForceVelocity af;
				// This matches the front dash but is timed by the back-dash animation.
				af.onTime = (creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back)).Duration;
				af.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				af.MaxSpeed = DashMaxSpeed;
				af.pastTime = 0f;
				af.isReducing = false;
				af.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(af);
			}break;

		case BattleInfos.EnumAction.toTouch:
			switch(pStatus) {
			case BattleInfos.EnumActionStatus.toReady1 : break;
			case BattleInfos.EnumActionStatus.toReady2 : break;
			case BattleInfos.EnumActionStatus.toReady3 : break;
			case BattleInfos.EnumActionStatus.toReady4 : break;
			case BattleInfos.EnumActionStatus.toReady5 : break;
			}break;		//충돌

		case BattleInfos.EnumAction.Action1:
			switch(pStatus) {
			case BattleInfos.EnumActionStatus.toReady1 : break;
			case BattleInfos.EnumActionStatus.toReady2 : break;
			case BattleInfos.EnumActionStatus.toReady3 : break;
			case BattleInfos.EnumActionStatus.toReady4 : break;
			case BattleInfos.EnumActionStatus.toReady5 : break;
			}break;		//근공
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			switch(pStatus) {
			case BattleInfos.EnumActionStatus.toReady1 : break;
			case BattleInfos.EnumActionStatus.toReady2 : break;
			case BattleInfos.EnumActionStatus.toReady3 : break;
			case BattleInfos.EnumActionStatus.toReady4 : break;
			case BattleInfos.EnumActionStatus.toReady5 : break;
			}break;		//Trigger3
		case BattleInfos.EnumAction.Action4:
			switch(pStatus) {
			case BattleInfos.EnumActionStatus.toReady1 : break;
			case BattleInfos.EnumActionStatus.toReady2 : break;
			case BattleInfos.EnumActionStatus.toReady3 : break;
			case BattleInfos.EnumActionStatus.toReady4 : break;
			case BattleInfos.EnumActionStatus.toReady5 : break;
			}break;		//Trigger4
		case BattleInfos.EnumAction.ToSkill_1:
			switch(pStatus) {
			case BattleInfos.EnumActionStatus.toReady1 : break;
			case BattleInfos.EnumActionStatus.toReady2 : break;
			case BattleInfos.EnumActionStatus.toReady3 : break;
			case BattleInfos.EnumActionStatus.toReady4 : break;
			case BattleInfos.EnumActionStatus.toReady5 : break;
			}break;		//Trigger5
		}

	}

	//////////////////////////////////////
	// Table Script
	//////////////////////////////////////
	void setAttColinder (NoteActionInfo actionInfo) {
		// Base hit-box setup runs first, and only Action1 adds finish settings afterwards.
		BasicAttColinder();
		switch( actionInfo.action ) {
		case BattleInfos.EnumAction.toTouch : break;
		case BattleInfos.EnumAction.Action1 : 
			// The vectors, false and 0.1 are passed as they stand.
			setAttFinish(new Vector2(700, 400), new Vector2(550, 200), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action2 : 
			break;
		case BattleInfos.EnumAction.Action3 : 

			break;
		case BattleInfos.EnumAction.Action4 : 
			break;
		case BattleInfos.EnumAction.ToSkill_1 : 
			{
		}break;
		}
	}
	/// <summary>
	/// Sets the attack info.
	/// </summary>
	/// <param name="actionInfo">Action info.</param>
	private void setAttackInfo(NoteActionInfo actionInfo) {
		// Base values come first, and each action overrides only its own fields. Anything not set
		// below keeps the value BasicAttackInfo gave it.
		BasicAttackInfo(actionInfo);

		switch(actionInfo.action) {
		case BattleInfos.EnumAction.toTouch : 
			// toTouch hits as a range attack with force kind NONE.
			attInfos.attType = AttackEffectType.RANGE;

			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

			// This describes a HIT_ONE projectile with a 150 by 120 area. setThrowAttack hands
			// these values to the projectile straight after this call.
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 120;
			// The center moves forward by a fifth of the width: 150 × 0.2 = 30.
			throwInfos.ThrowCenterX = (throwInfos.ThrowSizeX * 0.2f);
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			throwInfos.isArrowAngle = true;
			break;

		case BattleInfos.EnumAction.Action1 : 
			// Action1 uses BASIC force with 200 on x. Because setTargetAttack runs per target, the
			// small shake (0.3, 10) repeats for each target hit.
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 200;
			creatureBasic.setShake(0.3f, 10f, 1f, false);
			break;
		case BattleInfos.EnumAction.Action2 : break;
		case BattleInfos.EnumAction.Action3 : break;
		case BattleInfos.EnumAction.Action4 : break;
		case BattleInfos.EnumAction.ToSkill_1 : 
			{
				// The skill adds no extra option here. It only applies the stronger shake, and
				// only on its first triggered hit (count 1).
				int on = actionInfo.trigeredDoneCount;
				if (on == 1) {
					creatureBasic.setShake(1f, 30f, 1f, true);
				}
			}break;
		}
	}

	/// <summary>
	/// Sets the throw attack.
	/// </summary>
	/// <param name="actionInfo">Action info.</param>
	private void setThrowAttack(NoteActionInfo actionInfo) {
		//////throw setting
		setAttackInfo(actionInfo);
		// Without a PrefabManager instance nothing is launched, even though attInfos and
		// throwInfos were already refilled above.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull()) {
			ThrowObject thrObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			Vector3 oPos = creatureBasic.cachedTransform.localPosition;
			float myHeight = Mathf.Abs(oPos.y);	
			// The scale is set to unit size before launch so the projectile does not carry a scale
			// it held before.
			thrObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			switch (actionInfo.action) {
			case BattleInfos.EnumAction.toTouch : 
				SkeletonAnimation skeletonAnimation = thrObj.skeletonAnimation;
				// The projectile receives the fields that setAttackInfo just filled, so that call
				// must come first.
				thrObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				// The animation is set to loop on track 0 for the flight.
				skeletonAnimation.state.SetAnimation(0, "animation", true);
				// The launch point is 170 above and 180 ahead of the creature, for example x - 180
				// when direct is -1.
				oPos.y = oPos.y + 170f;
				oPos.x = oPos.x + 180 * direct;
				// Speed is 350 along the facing side and 30 upward, giving (350, 30) when direct
				// is 1. The true and 1.4 values are passed as they stand.
				thrObj.SetThrowTypeBasic(oPos, new Vector3(1f, 1f, 1f), new Vector2(350f * direct , 30), true, 1.4f);
				break;
			}
		}
		//////////////////
	}
	/// <summary>
	/// Sets the attack effect.
	/// </summary>
	/// <param name="actionInfo">Action info.</param>
	private void setAttEffect(NoteActionInfo actionInfo) {
		switch(actionInfo.action) {
		case BattleInfos.EnumAction.Action1 :
		case BattleInfos.EnumAction.Action2 :
		case BattleInfos.EnumAction.Action3 :
		case BattleInfos.EnumAction.Action4 :
		case BattleInfos.EnumAction.ToSkill_1 :
			break;
		}
	}

	/// <summary>
	/// Listens the physic object trigger.
	/// </summary>
	/// <param name="detectedObject">Detected object.</param>
	/// <param name="triggerCount">Trigger count.</param>
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount) {
		switch(triggerCount) {
		case 1:
			break;
		default :
			break;
		}
	}

	/// <summary>
	/// Basics the skill event func.
	/// </summary>
	/// <param name="strEvent">String event.</param>
	public override void BasicSkillEventFunc(string[] strEvent) {
		base.BasicSkillEventFunc(strEvent);
	}
	/// <summary>
	/// Basics the action event func.
	/// </summary>
	/// <param name="pAction">P action.</param>
	/// <param name="strEvent">String event.</param>
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
		base.BasicActionEventFunc(pAction, strEvent);
	}
	/// <summary>
	/// Skills the target search.
	/// </summary>
	/// <returns>The target search.</returns>
	public override List<DistanceCreature> SkillTargetSearch() {
		base.SkillTargetSearch();
		// The base result is not used. The targets returned are the opposing team's far-order
		// list, built with multiAttackToSkill as its argument.
		return getOtherTeamFarOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
	}
	//////////////////////////////////////
	// OVERRIDE
	//////////////////////////////////////
}
