/*
 * Sets up another melee character on AutoActionDetecter, with the same lifecycle callbacks and
 * per-frame BasicUpdate loop as its sibling but different action behaviour. Action1 is a plain hit
 * whose area is built when the action is done, and its first triggered hit adds an extra option.
 * ToSkill_1 buffs every creature returned by getTeamList. It then spawns one throw object that
 * plays "skill_1" and switches to a looping "skill_2" when "actFinish" arrives. attInfos and
 * throwInfos are shared fields that setAttackInfo rewrites before each hit or throw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_5002 : AutoActionDetecter
{
	void Awake ()
	{
		BasicAwake (new Vector2 (200, 260), new Vector2 (0, 0));
		
		// 어택타입 설정
		// 원거리 타입인 경우 사용할 쓰로우종류 2개중 한개 설정 ( 공격시 던질 오브젝트 종류 )
		BasicAttType (ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
		
		// 캐릭터 Ability 기본 값 
		// 이동 스피드 포스,  
		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;	// 이동 스피드 최대값 ( 해당값 이상으로는 이동 스피드가 올라가지 않는다. )
		creatureBasic.ability.mAbility.nAttMaxCount = 1;	// 공격 타게팅 최대 수, 1 이면 단일 공격, 2 이상이면 광역 공격 				
		creatureBasic.ability.mAbility.fFlyHeight = 0f; // 타겟 지정시 이거 만큼 더 올라가서 타겟의 땅에 공격하지만 공격 대상을 찾는다. ， 원거리 공격의 경우 이부분 수정해야함

		// 캐릭터 Ability 기본 값 ( AI Level )
		creatureBasic.ability.mAbility.nBasicRange = 100;
		
		// 공격 거리 설정
		// 거리 설정	
		actionDistance.Action1 = 200;
		// The skill ranges are 0 here, while Action1 keeps 200.
		actionDistance.Skill1 = 0;	
		actionDistance.SkillMaxRange = 0;	// 서포팅 타입
		
		// 쓰로우 오브젝트 셋팅 갯수
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 1, true);
	}

	// Use this for initialization
	void Start ()
	{
		BasicStart ();
	}

	void OnEnable ()
	{
		BasicOnEnable ();
		// No handle is kept, so Unity alone stops this loop, for example when the GameObject is
		// deactivated or destroyed.
		StartCoroutine (UpdateRator());
	}

	IEnumerator UpdateRator ()
	{
		while (true) {
			// Yields null on each pass, so BasicUpdate runs once per frame until the coroutine is
			// stopped.
			BasicUpdate ();
			yield return null;
		}
	}

	// 탐색 범위 설정
	public void setAutoDetecterRange (int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}
	
	// 셀프에서 수적으로 상대 타격
	void OnTriggerEnter2D (Collider2D col)
	{
		// activeAction is passed with the collider, so a contact is judged against the action
		// running at that moment.
		ActionTriggerEnter2D (col, activeAction);
	}

	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo , ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo , throwObj );
		
		// setAttackInfo must rebuild attInfos before setDamaged reads it; otherwise, values from
		// the previous action would apply.
		setAttackInfo (actionInfo);
		
		colCreature.setDamaged (attInfos, true);
	}
	
	#region CREATURE ACTION COUROUTINE
	public override void BasicActionStartFunc (NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		setAttEffect (actionInfo);
		
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			break;
		case BattleInfos.EnumAction.Action1:
			break;
		case BattleInfos.EnumAction.Action2: // 원거리 타입 공격
			break;
		case BattleInfos.EnumAction.Action3: // 근거리 타입 서포팅 
			break;
		case BattleInfos.EnumAction.Action4: // 원거리 타입 서포팅
			break; // 원거리 타입 서포팅
		case BattleInfos.EnumAction.ToSkill_1
			: // 각성기 
			List<DistanceCreature> targets = getTeamList ( true, creatureBasic.ability.mAbility.multiAttackToSkill, true, true);
			
			// Each listed creature gets the buff for this action; an empty list skips the loop,
			// but the throw below still spawns.
			for(int i = 0; i < targets.Count;i++)
			{
				CreatureBasic targetCreature = targets[i].targetCreature;
				AddBuffDebuffTarget(targetCreature,actionInfo.action , 1);
			}

			// The throw comes after the buffs and is launched once, whatever the number of
			// targets.
			setThrowAttack (actionInfo);
			
			break;

		default:
			break;
		}
	}
	
	// 타격 애니메이션 끝남, Idle 애니메이션 전환전
	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);
		
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			// toTouch and Action1 both get their hit area only when their animation is done.
			setAttColinder (actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			setAttColinder (actionInfo);
			break;
		case BattleInfos.EnumAction.Action2: // 원거리 타입 공격
			break;
		case BattleInfos.EnumAction.Action3: // 근거리 타입 서포팅 
			break;
		case BattleInfos.EnumAction.Action4: // 원거리 타입 서포팅
			break; // 원거리 타입 서포팅
		case BattleInfos.EnumAction.ToSkill_1: // 각성기 
			break;

		default:
			break;
		}
	}
	
	public override void BasicActionFinishFunc (NoteActionInfo action)
	{
		// Every case below only breaks, so finishing an action does nothing beyond the base
		// behaviour.
		base.BasicActionFinishFunc (action);
		switch (action.action) {
		case BattleInfos.EnumAction.toTouch:
			break;
		case BattleInfos.EnumAction.Action1: // 원거리 타입 공격
			break;
		case BattleInfos.EnumAction.Action2: // 원거리 타입 공격
			break;
		case BattleInfos.EnumAction.Action3: // 근거리 타입 서포팅 
			break;
		case BattleInfos.EnumAction.Action4: // 원거리 타입 서포팅
			break; // 원거리 타입 서포팅
		case BattleInfos.EnumAction.ToSkill_1: // 각성기 
			break;

		default:
			break;
		}
	}



	// Ready 단계의 특정 동작시 실행 함수
	public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);
		
		switch (action.action) {

		case BattleInfos.EnumAction.ToDash_Front: // 위치이동
			// The push is applied once, on the first ready stage; later ready stages of a dash
			// pass through.
			if (pStatus == BattleInfos.EnumActionStatus.toReady1) {
				
				Spine.Animation useAnim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity force = new AddForceVelocity ();
				// The force lasts as long as the dash animation.
				force.onTime = useAnim.Duration;
				// The sign comes from getDashDirect(DashKind); the back dash below computes it the
				// same way and differs only in which animation sets the duration.
				force.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				force.MaxSpeed = DashMaxSpeed;
				force.pastTime = 0;
				force.isReducing = false;
				force.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity (force);
			}
			break;
			
		case BattleInfos.EnumAction.ToDash_Back: // 위치이동 
			if (pStatus == BattleInfos.EnumActionStatus.toReady1) {
				
				Spine.Animation useAnim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity force = new AddForceVelocity ();
				force.onTime = useAnim.Duration;
				force.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				force.MaxSpeed = DashMaxSpeed;
				force.pastTime = 0;
				force.isReducing = false;
				force.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity (force);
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
			
		default:
			break;
		}
	}
	#endregion
	
	
	
	#region ATTACK FUNCTION
	// 공격 범위 설정
	void setAttColinder (NoteActionInfo actionInfo)
	{
		// BasicAttColinder runs first; toTouch then gets 350 wide, offset 350*0.3=105, and Action1
		// gets 550 wide, offset 550*0.5=275, both as tall as ChaColSize.y.
		BasicAttColinder ();

		switch (actionInfo.action) {
		case EnumAction.toTouch:
			setAttFinish (new Vector2 (350, ChaColSize.y), new Vector2 (350 * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
			break;
			
		case EnumAction.Action1:
			setAttFinish (new Vector2 (550, ChaColSize.y), new Vector2 (550 * 0.5f, ChaColSize.y * 0.5f), false, 0.1f);
			break;
			
		case EnumAction.Action2:
			break;

		case EnumAction.Action3:
			break;
			
		case EnumAction.Action4:
			break;
			
		case EnumAction.ToSkill_1:
			setAttFinish (new Vector2 (350, ChaColSize.y), new Vector2 (350 * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
			break;

		default:
			break;
		}
	}
	
	void setAttackInfo (NoteActionInfo actionInfo)
	{
		// Base values come first, and each case overrides only the fields it names.
		BasicAttackInfo(actionInfo, 1f );
		
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50;
			break;
			
		case EnumAction.Action1:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 30;
			// Only when the count is 1 is the extra option from CheckEtcOptionLevelInfo added,
			// with level argument 1.
			if(actionInfo.trigeredDoneCount ==1)
			{
				attInfos.etcOptionList.Add (SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic,actionInfo.action , 1));
			}
			break;

		case EnumAction.Action2:
			break;
			
		case EnumAction.Action3:
			break;

		case EnumAction.Action4:
			break;
			
		case EnumAction.ToSkill_1:
			// The skill counts as a range attack and applies no push force.
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			
			// The skill's throw object has kind NONE and a finishAlphaDuration of 0.3.
			throwInfos.throwKind = ThrowObject.THROW_KIND.NONE;
			throwInfos.isDontGroundTrigerAble = true;
			throwInfos.finishAlphaDuration = 0.3f;
			throwInfos.isPreventDetectRemove = true;
			break;

		default:
			break;
		}
	}

	void setThrowAttack (NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos must hold the skill's values before setThrowInfos copies them
		// in.
		setAttackInfo (actionInfo);
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
			// The object is fetched and scaled before the action check; only ToSkill_1 then sets
			// its infos and animation.
			ThrowObject useObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
			Vector3 chaPos = creatureBasic.cachedTransform.localPosition;
			float throwY = Mathf.Abs (chaPos.y);
			
			useObj.thisTransform.localScale = new Vector3 (1, 1, 1);

			switch (actionInfo.action) {
			case EnumAction.ToSkill_1:
			{
				SkeletonAnimation skeletonAnimation = useObj.skeletonAnimation;
				
				useObj.setThrowInfos (creatureBasic, actionInfo,buffDebuffInfos, attInfos, throwInfos);
				// The throw's animation ignores time scale, and "skill_1" plays once, without
				// looping.
				skeletonAnimation.IgnoreTimeScale = true;
				skeletonAnimation.state.SetAnimation (0, "skill_1", false);
				useObj.thisThrowCreatureBasic.SetThrowEventAction (creatureBasic,"skill");
				
				break;
			}
			default:
				break;
			}
		}
	}
	
	public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent , targetThrow);
		// Dispatch uses the action stored on the throw object, not the character's current action.
		switch (targetThrow.throwAction.action) {
		case EnumAction.ToSkill_1:
			switch (strEvent) {
			case "actFinish":
				
				// The flag is set before "skill_2" starts, and "skill_2" is passed true for
				// looping, so the object keeps playing after "skill_1" ends.
				targetThrow.isPreventAniFinishTriger = true;
				targetThrow.skeletonAnimation.state.SetAnimation (0, "skill_2",true);
				break;
			}
			break;
		default:
			break;
		}
		
		
		
	}
	#endregion
	
	
	
	void setAttEffect (NoteActionInfo actionInfo)
	{
		switch (actionInfo.action) {
		case EnumAction.Action1:
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
			break;

		case EnumAction.ToSkill_1:
			break;

		default:
			break;
		}
	}
	

	// 물리 충돌 트리거 활용법
	public void ListenPhysicObjectTrigger (GameObject detectedObject,int triggerCount)
	{
		if (triggerCount == 1) {
		} else {
		}
	}
	
	// 스킬 사용시 전달되는 이번트 처리
	public override void BasicSkillEventFunc (string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}
	
	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction ,strEvent);
	}
	
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		// The base result is discarded; the same getTeamList arguments as in the ToSkill_1 start
		// branch are used.
		base.SkillTargetSearch ();
		
		List<DistanceCreature> targets;
		targets = getTeamList (true,creatureBasic.ability.mAbility.multiAttackToSkill, true,true);
		return targets;
		
	}
	
}
