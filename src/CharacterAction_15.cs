/*
 * Drives one melee character's actions on top of AutoActionDetecter. Awake fixes its body and
 * attack stats, OnEnable starts a per-frame loop that calls BasicUpdate, and the base class calls
 * the overridden hooks as each action moves through its ready, start, done and finish steps. At
 * done, toTouch and Action1 build a hit box through setAttColinder, and ToSkill_1 calls
 * SetSkillRangeTargetAttack. When a target is struck, setTargetAttack fills attInfos through
 * setAttackInfo and hands them to the target's setDamaged. Dashes get a timed push at their first
 * ready step, and skill targets come from the other team in far order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_15 : AutoActionDetecter {

	// Use this for initialization
	void Awake () {
		// Basic
		BasicAwake( new Vector2(200, 230), new Vector2(0, 0));

		// 초기화값
		BasicAttType( ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance); // 공격타입, 공격횟수, 공격분기 거리
		// These ability values are written after BasicAwake and BasicAttType run, so if those
		// calls set the same fields, the values here win.
		creatureBasic.ability.mAbility.nMoveForce = 30f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.5f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight =0;
		// 원거리 타입(공격실행의 최대 범위)
		creatureBasic.ability.mAbility.nBasicRange = 100;
		// 행동 범위
		actionDistance.Action1 = 200;
		// Together with nBasicRange of 100, this gives three growing distances: 100 for the basic
		// range, 200 for Action1 and 700 for Skill1.
		actionDistance.Skill1 = 700; // 일반 공격->스킬로 갈경우
	}

	// Use this for initialization
	void Start () {
		// Runs the shared start-up after Awake has set the stats above.
		BasicStart();
	}

	/// <summary>
	/// Holds the handle of the running UpdateRator loop so that OnDisable can stop exactly that
	/// coroutine; it is null while no loop is held.
	/// </summary>
	Coroutine updateRatorRoutine;

	void OnEnable(){
		// BasicOnEnable must come first. StartCoroutine runs UpdateRator up to its first yield at
		// once, so the first BasicUpdate call happens inside this OnEnable.
		BasicOnEnable();
		// Basic Init
		// update Rator IEnumerator 시작
		updateRatorRoutine = StartCoroutine( UpdateRator());
	}

	void OnDisable(){
		// The null check lets OnDisable run safely when no loop was started, and clearing the
		// field marks that none is running.
		if( updateRatorRoutine != null){
			StopCoroutine( updateRatorRoutine);
			updateRatorRoutine = null;
		}
	}

	// BackGround Rator
	IEnumerator UpdateRator(){
		// BasicUpdate runs once per frame for as long as the object is active. OnEnable starts a
		// fresh loop after each re-enable, because OnDisable stops the running loop when the
		// behaviour is disabled.
		while( true){
			// 개별로 만들어줌.
			BasicUpdate(); // 필수!!
			// Yielding null resumes the loop on the next frame, which makes BasicUpdate a
			// per-frame call.
			yield return null;
		}
	}

	/*-------------
	 *  Enemy AI
	 * */
	public void setAutoDetecterRange( int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature){
		// 적이 다가올경우 범위 체크영역
	}
	
	// 물체와 충돌
	void OnTriggerEnter2D(Collider2D col) {
		// Passes each trigger contact to the base class together with activeAction, the action
		// running at the moment of contact.
		ActionTriggerEnter2D(col, activeAction);
	}

	// 일반적인 증가형 공격
	public override void setTargetAttack( CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj =null){
		// Base handling runs first. Then setAttackInfo rebuilds attInfos for this action, and only
		// after that are they passed to setDamaged, so the target gets values for the current
		// action and not for an earlier one.
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		setAttackInfo( actionInfo);
		colCreature.setDamaged(attInfos, true);
	}

	// Execute Action
	public override void BasicActionStartFunc(NoteActionInfo actionInfo){
		base.BasicActionStartFunc(actionInfo);
		
		// Effects are set before the action's own start logic; every case of setAttEffect is empty
		// here.
		setAttEffect(actionInfo);
		switch( actionInfo.action){
		case BattleInfos.EnumAction.toTouch:
			// toTouch begins with a push of 50 along x toward the side the character faces: +50
			// when facingRight, -50 otherwise.
			if(creatureBasic.facingRight)
				creatureBasic.setCreatureAddForce(new Vector2(50f, 0), true, 1, 0f);
				else
					creatureBasic.setCreatureAddForce(new Vector2(-50f, 0), true, 1, 0f);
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

	// Execute Action Done
	public override void BasicActionDoneFunc( ref NoteActionInfo actionInfo){
		base.BasicActionDoneFunc( ref actionInfo);

		// toTouch and Action1 place their hit box at done, and ToSkill_1 calls
		// SetSkillRangeTargetAttack instead. Action2 to Action4 add nothing here.
		switch( actionInfo.action){
		case BattleInfos.EnumAction.toTouch:
			setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			setAttColinder( actionInfo);
			break;
		case BattleInfos.EnumAction.Action2:
			
			break;
		case BattleInfos.EnumAction.Action3:
			
			break;

		case BattleInfos.EnumAction.Action4:

			break;
		case BattleInfos.EnumAction.ToSkill_1:
			SetSkillRangeTargetAttack( actionInfo);
			break;
		}
	}

	// 액션 종료시
	public override void BasicActionFinishFunc( NoteActionInfo action){
		base.BasicActionFinishFunc(action);
		// Only the base finish work runs; every case here is empty.
		switch( action.action){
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

	// 액션 ReadyFrame 스크립트
	public override void BasicActionReadyFunc( NoteActionInfo action, BattleInfos.EnumActionStatus pStatus){
		base.BasicActionReadyFunc( action, pStatus);
		switch( action.action){
			case BattleInfos.EnumAction.ToDash_Front:
			// The push is set once, at the first ready step; later ready steps of a dash add
			// nothing.
			if( pStatus == BattleInfos.EnumActionStatus.toReady1){
				Spine.Animation anim_front = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity temp;
				// The push lasts as long as the front-dash animation, and MaxForce is DashForce
				// scaled by getDashDirect for the current DashKind.
				temp.onTime = anim_front.Duration;
				temp.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind);
				temp.MaxSpeed = DashMaxSpeed;
				temp.pastTime = 0f;
				temp.isReducing = false;
				// temp is declared without new, so each of its fields has to be assigned before it
				// can be passed to setAddForceVelocity.
				temp.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity( temp);
			}
			
			break;
			
			case BattleInfos.EnumAction.ToDash_Back:
			// Applies the same push as the front dash, but timed by the back-dash animation's
			// Duration.
			if( pStatus == BattleInfos.EnumActionStatus.toReady1){
				Spine.Animation anim_back = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity temp;
				temp.onTime = anim_back.Duration;
				temp.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind);
				temp.MaxSpeed = DashMaxSpeed;
				temp.pastTime = 0f;
				temp.isReducing = false;
				temp.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity( temp);
			}
			
			break;
		case BattleInfos.EnumAction.toTouch:
			switch( pStatus){
			case BattleInfos.EnumActionStatus.toReady1:
				
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				
				break;
			}
			break;
		case BattleInfos.EnumAction.Action1:
			switch( pStatus){
			case BattleInfos.EnumActionStatus.toReady1:
				
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				
				break;
			}
			break;
		case BattleInfos.EnumAction.Action2:

			break;
		case BattleInfos.EnumAction.Action3:
			switch( pStatus){
			case BattleInfos.EnumActionStatus.toReady1:

				break;
			case BattleInfos.EnumActionStatus.toReady2:

				break;
			case BattleInfos.EnumActionStatus.toReady3:

				break;
			case BattleInfos.EnumActionStatus.toReady4:

				break;
			case BattleInfos.EnumActionStatus.toReady5:

				break;
			}
			break;

		case BattleInfos.EnumAction.Action4:
			switch( pStatus){
			case BattleInfos.EnumActionStatus.toReady1:
				
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				
				break;
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			switch( pStatus){
			case BattleInfos.EnumActionStatus.toReady1:
				
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				
				break;
			}
			break;
		}
	}

	// ---------- 타격지점 위치 설정 ---
	void setAttColinder( NoteActionInfo actionInfo){
		// 범위 설정 초기화
		BasicAttColinder();
		// BasicAttColinder has already reset the range, so each case sets the box from scratch.
		// For toTouch, the first vector is 350 wide and ChaColSize.y tall, and the second is 350 ×
		// 0.3 = 105 along x and half of ChaColSize.y along y.
		switch( actionInfo.action){
		case BattleInfos.EnumAction.toTouch:
			setAttFinish( new Vector2(350f, ChaColSize.y), new Vector2(350f*0.3f, ChaColSize.y*0.5f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action1:
			// Action1 uses a wider box: 550 by the collider height, with its second vector at 550
			// × 0.5 = 275 and half that height.
			setAttFinish( new Vector2(550f, ChaColSize.y), new Vector2(550f*0.5f, ChaColSize.y*0.5f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action2:
			
			break;
		case BattleInfos.EnumAction.Action3:
			
			break;
		case BattleInfos.EnumAction.Action4:
			
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			setAttFinish( new Vector2(350f, ChaColSize.y), new Vector2(350f*0.3f, ChaColSize.y*0.5f), false, 0.1f);
			break;
		}
	}
	
	// ---------- 타격시 위력 설정 ---
	void setAttackInfo( NoteActionInfo actionInfo){

		// BasicAttackInfo sets the shared values first; the cases below change only the fields
		// they name.
		BasicAttackInfo( actionInfo);
		
		switch( actionInfo.action){
		case BattleInfos.EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50f;
			break;
		case BattleInfos.EnumAction.Action1:
			{
				// Action1's push of 150 in x and 200 in y, and its extra option at level 1, apply
				// only when trigeredDoneCount is 1. Any other count keeps the values from
				// BasicAttackInfo.
				if( actionInfo.trigeredDoneCount == 1){
					attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
					attInfos.addForceToX = 150f;
					attInfos.addForceToY = 200f;
					
					// 특수효과(날라가는 것 제어)
					attInfos.etcOptionList.Add( SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
				}
			}
			break;
		case BattleInfos.EnumAction.Action2:
			
			break;
		case BattleInfos.EnumAction.Action3:
			
			break;
		case BattleInfos.EnumAction.Action4:
			
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			{
				// ToSkill_1 becomes a down attack only on the done whose trigeredDoneCount is 1.
				if( actionInfo.trigeredDoneCount == 1){
					attInfos.isDownAttack = true;
				}
			}
			break;
		}
	}

	// ---------- 타격시 이펙트설정 ---
	void setAttEffect( NoteActionInfo actionInfo){
		// Every case is empty, so the call from BasicActionStartFunc changes nothing for this
		// character.
		switch( actionInfo.action){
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

	

	// 물리개체 찾기
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount){
		if( triggerCount == 1){
		}
	}

	/// <summary>
	/// Skill events, like action events below, pass to the base unchanged.
	/// </summary>
	public override void BasicSkillEventFunc( string[] strEvent){
		base.BasicSkillEventFunc(strEvent);
	}
	
	public override void BasicActionEventFunc( NoteActionInfo pAction, string[] strEvent){
		base.BasicActionEventFunc(pAction, strEvent);
	}

	public override List<DistanceCreature> SkillTargetSearch (){
		// The base search runs, but its result is dropped. The returned targets come from
		// getOtherTeamFarOrderList, with multiAttackToSkill as its count argument.
		base.SkillTargetSearch ();
		return getOtherTeamFarOrderList( creatureBasic.ability.mAbility.multiAttackToSkill);
	}
}
