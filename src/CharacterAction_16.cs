/*
 * Drives one ranged support character on top of AutoActionDetecter, using the same enable loop and
 * action hooks as the melee scripts. Its toTouch fires a HIT_ONE throw object at done, built from
 * the attInfos and throwInfos that setAttackInfo fills just before; Awake prepares the throw
 * objects through InitThrowDic. Action1 applies buff/debuff entries 1 and 2 of that action to a
 * team list, and ToSkill_1 applies entry 1 to each creature in skillRangeTargetList. Skill targets
 * are picked by getTeamMinHpList. The AI allows the skill only when some creature from
 * CreateCharacterManager is alive at or below SkillHealMinHpRate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_16 : AutoActionDetecter {

	// Use this for initialization
	void Awake () {
		// Basic
		BasicAwake( new Vector2(140, 260), new Vector2(0, 0));
		
		// 초기화값
		BasicAttType( ENUM_ATTACK_TYPE.RANGE, 1, 100); // 공격타입, 공격횟수, 공격분기 거리
		// Written after BasicAwake and BasicAttType, so these values win over any those calls set
		// for the same fields.
		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight =0;
		// 원거리 타입(공격실행의 최대 범위)
		creatureBasic.ability.mAbility.nBasicRange = 600;
		// 행동 범위
		actionDistance.Action1 = 600;
		// The Skill1 distance is 0 here, while Action1 and the basic range are both 600.
		actionDistance.Skill1 = 0; // 일반 공격->스킬로 갈경우


		// Runs in Awake, so it happens before any toTouch shot asks PrefabManager for a throw
		// object in setThrowAttack.
		SingleInstance<PrefabManager>.Instance.InitThrowDic( creatureBasic, creatureBasic.ability, 1, true);
	}
	
	// Use this for initialization
	void Start () {
		BasicStart();
	}
	
	void OnEnable(){
		// BasicOnEnable comes first because StartCoroutine runs UpdateRator to its first yield at
		// once. The coroutine handle is not kept, and this class has no OnDisable.
		BasicOnEnable();
		// Basic Init
		// update Rator IEnumerator 시작
		StartCoroutine( UpdateRator());
	}

	
	// BackGround Rator
	IEnumerator UpdateRator(){
		while( true){
			// 개별로 만들어줌.
			BasicUpdate(); // 필수!!
			// Yielding null resumes the loop on the next frame, so BasicUpdate runs once per
			// frame.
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
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		// attInfos are rebuilt for this action before setDamaged receives them.
		setAttackInfo( actionInfo);
		colCreature.setDamaged(attInfos, true);
	}
	
	// Execute Action
	public override void BasicActionStartFunc(NoteActionInfo actionInfo){
		// No action adds start logic here; only the base work and the empty setAttEffect run.
		base.BasicActionStartFunc(actionInfo);
		
		setAttEffect(actionInfo);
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
	
	// Execute Action Done
	public override void BasicActionDoneFunc( ref NoteActionInfo actionInfo){
		base.BasicActionDoneFunc( ref actionInfo);

		switch( actionInfo.action){
		case BattleInfos.EnumAction.toTouch:

			// The shot is built from activeAction, not from the ref actionInfo passed in.
			setThrowAttack( activeAction);
			
			break;
		case BattleInfos.EnumAction.Action1:

			// Each creature in the list returned by getTeamList(true, multiAttackToAction1) gets
			// buff/debuff entries 1 and 2 of Action1, in that order. An empty list does nothing.
			List<DistanceCreature> targetList = getTeamList( true, creatureBasic.ability.mAbility.multiAttackToAction1);
			for( int i=0; i<targetList.Count; i++){
				DistanceCreature aTarget = targetList[i];
				CreatureBasic target = aTarget.targetCreature;
				AddBuffDebuffTarget( target, actionInfo.action, 1);
				AddBuffDebuffTarget( target, actionInfo.action, 2);

			}			
			break;
		case BattleInfos.EnumAction.Action2:
			
			break;
		case BattleInfos.EnumAction.Action3:
			
			break;

		case BattleInfos.EnumAction.Action4:

			break;
		case BattleInfos.EnumAction.ToSkill_1:

			// Each creature in skillRangeTargetList gets entry 1 of the skill; with no targets,
			// nothing happens.
			if( skillRangeTargetList.Count > 0 ){
				for( int i=0; i<skillRangeTargetList.Count; i++){
					CreatureBasic target = skillRangeTargetList[i].targetCreature;
					AddBuffDebuffTarget( target, actionInfo.action, 1);
				}
			}
			break;
		}
	}
	
	// 액션 종료시
	public override void BasicActionFinishFunc( NoteActionInfo action){
		base.BasicActionFinishFunc(action);
		// Every case is empty; only the base finish work runs.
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
			// Uses the same dash push as the melee character: set once at the first ready step,
			// lasting the dash animation's Duration, with MaxForce set to DashForce scaled by
			// getDashDirect of DashKind.
			if( pStatus == BattleInfos.EnumActionStatus.toReady1){
				Spine.Animation anim_front = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front);
				// Declared without new, so every field is assigned before the value is passed.
				AddForceVelocity temp;
				temp.onTime = anim_front.Duration;
				temp.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind);
				temp.MaxSpeed = DashMaxSpeed;
				temp.pastTime = 0f;
				temp.isReducing = false;
				temp.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity( temp);
			}
			
			break;
			
		case BattleInfos.EnumAction.ToDash_Back:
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
		// Only BasicAttColinder's reset has an effect; every case is empty.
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
	
	// ---------- 타격시 위력 설정 ---
	void setAttackInfo( NoteActionInfo actionInfo){
		
		// Values come from BasicAttackInfo first; only toTouch changes them afterward.
		BasicAttackInfo( actionInfo);
		
		switch( actionInfo.action){
		case BattleInfos.EnumAction.toTouch:

			// toTouch is a RANGE hit with force kind NONE. Its throwInfos are HIT_ONE, 150 by 120,
			// with ThrowCenterX 150 × 0.5 = 75, ThrowCenterY 0 and isArrowAngle set.
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 120;
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			throwInfos.isArrowAngle = true;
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
	
	// ---------- 타격시 이펙트설정 ---
	void setAttEffect( NoteActionInfo actionInfo){
		// Every case is empty, so the start hook gets no effects from here.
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

	// 쏘기
	void setThrowAttack( NoteActionInfo actionInfo){
		// attInfos and throwInfos are filled for this action first, because setThrowInfos below
		// receives them.
		setAttackInfo( actionInfo);
		
		// Nothing is fired if no PrefabManager instance exists.
		if( SingleInstance<PrefabManager>.IsInstanceNotNull()){
			switch( actionInfo.action){
			case BattleInfos.EnumAction.toTouch:
			{
				// A throw object is taken from PrefabManager for this creature and reset to scale
				// 1. Then its infos are set and its "attack1" animation is started looping on
				// track 0.
				ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj( creatureBasic);
				Vector3 charLoc = creatureBasic.cachedTransform.localPosition;
				throwObj.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f); // 사이즈 변하지 말것
				SkeletonAnimation effectAnimation = throwObj.skeletonAnimation;
				throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				effectAnimation.state.SetAnimation(0, "attack1", true);
				// The start point is offset from the character by 170 up and 180 along direct; for
				// example, it moves 180 left when direct is -1. The vector 350 × direct passed
				// below carries the same sign.
				charLoc.y += 170;
				charLoc.x += 180 * direct; // 캐릭터 중앙 지점
				throwObj.SetThrowTypeBasic( charLoc, new Vector3(1.0f, 1.0f, 1.0f), new Vector2(350f*direct, 0), true, 0);
			}
				break;
			case BattleInfos.EnumAction.Action1:
				
				break;
			}
		}		
	}
	
	// 물리개체 찾기
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount){
		if( triggerCount == 1){
		}
	}
	
	/************************************************************************
	 *  Content_AI
	 ***********************************************************************/
	public override bool CheckAiActionAble( BattleInfos.EnumAction targetAction){
		// The base result is not used. Since retb starts false, Action1 and every action without a
		// case here are never allowed by this method.
		base.CheckAiActionAble( targetAction);
		
		bool retb = false;
		switch( targetAction){
		case BattleInfos.EnumAction.Action1:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			// Checks creatures 1 to count, because the loop passes i+1; for example, it checks
			// indexes 1, 2 and 3 when count is 3. The first non-null, living creature whose
			// battleOrigin.hpAmount is at or below SkillHealMinHpRate allows the skill.
			int count = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount( 0);
			for( int i=0;i<count;i++){
				CreatureBasic checkCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature( i+1, 0);
					if( checkCreature != null
					&& !checkCreature.IsDead
					&& (checkCreature.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate )){
						retb = true;
						// This break leaves only the for loop; the outer break then ends the
						// switch.
						break;
					}
			}
			break;
		}
		return retb;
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
		base.SkillTargetSearch ();
		// The base search result is dropped. Targets come from getTeamMinHpList(true, ...), with
		// GetEtcTargetCount for ToSkill_1 as the count.
		return getTeamMinHpList( true, GetEtcTargetCount( BattleInfos.EnumAction.ToSkill_1));
	}
}
