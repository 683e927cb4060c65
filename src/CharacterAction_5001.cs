/*
 * Sets up one melee character on top of AutoActionDetecter and handles its actions. Awake writes
 * the movement, targeting and range values and reserves one throw object. OnEnable starts a loop
 * that calls BasicUpdate every frame. The base class's Ready, Start, Done and Finish callbacks
 * branch on the action kind. Dashes push the creature for the length of the dash animation, and
 * Action1 launches a throw object. toTouch builds a hit area when it is done, and ToSkill_1 buffs
 * the character itself and then hits range targets. attInfos and throwInfos are shared fields that
 * setAttackInfo rewrites before each hit or throw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_5001 : AutoActionDetecter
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
		// Skill1 uses the same 200 as Action1, while SkillMaxRange reaches farther at 500.
		actionDistance.Skill1 = 200;	
		actionDistance.SkillMaxRange = 500;	// 서포팅 타입
		
		// 쓰로우 오브젝트 셋팅 갯수
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 1, true);
	}

	// Use this for initialization
	void Start ()
	{
		BasicStart ();
	}

	/// <summary>
	/// Handle of the loop started in OnEnable; it stays null until the first enable.
	/// </summary>
	Coroutine updateRatorRoutine;

	void OnEnable ()
	{
		BasicOnEnable ();
		// Coroutine runs BasicUpdate once per frame while enabled; disabling the component alone
		// does not stop it, so each OnEnable stops the previous one and starts exactly one.
		if (updateRatorRoutine != null)
			StopCoroutine (updateRatorRoutine);
		updateRatorRoutine = StartCoroutine (UpdateRator());
	}

	/// <summary>
	/// Yields null on each pass, so BasicUpdate runs once per frame; the loop never exits by itself
	/// and ends only through StopCoroutine or when Unity stops the object's coroutines.
	/// </summary>
	IEnumerator UpdateRator ()
	{
		while (true) {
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
		// activeAction is passed along with the collider, so a contact is judged against whatever
		// action is running at that moment.
		ActionTriggerEnter2D (col, activeAction);
	}

	/// <summary>
	/// Order matters: setAttackInfo must rebuild attInfos for this action before setDamaged reads
	/// it, or the target would take the values left by the previous action.
	/// </summary>
	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo , ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo , throwObj );
		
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
			// Action1 does its work at start: the attack info is filled and the throw object is
			// launched here, not at Done.
			setThrowAttack (actionInfo);
			break;
		case BattleInfos.EnumAction.Action2: // 원거리 타입 공격
			break;
		case BattleInfos.EnumAction.Action3: // 근거리 타입 서포팅 
			break;
		case BattleInfos.EnumAction.Action4: // 원거리 타입 서포팅
			break; // 원거리 타입 서포팅
		case BattleInfos.EnumAction.ToSkill_1
			: // 각성기 
			AddBuffDebuffTarget(creatureBasic,actionInfo.action , 1);
			break;

		default:
			break;
		}
	}
	
	// 타격 애니메이션 끝남, Idle 애니메이션 전환전
	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		// Runs after the base, when the strike animation has ended and before Idle starts; only
		// toTouch and ToSkill_1 act here.
		base.BasicActionDoneFunc (ref actionInfo);
		
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			// toTouch gets its hit area only now, at the end of its animation.
			setAttColinder (actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			break;
		case BattleInfos.EnumAction.Action2: // 원거리 타입 공격
			break;
		case BattleInfos.EnumAction.Action3: // 근거리 타입 서포팅 
			break;
		case BattleInfos.EnumAction.Action4: // 원거리 타입 서포팅
			break; // 원거리 타입 서포팅
		case BattleInfos.EnumAction.ToSkill_1: // 각성기 
			// The skill's damage lands at Done, after the self-buff applied in
			// BasicActionStartFunc.
			SetSkillRangeTargetAttack (actionInfo);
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
				// The force lasts exactly as long as the front-dash animation.
				force.onTime = useAnim.Duration;
				// Direction comes from getDashDirect(DashKind), not from the Front/Back case; for
				// example, if it returned -1 with DashForce 10, MaxForce would be -10.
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
				
				// The back dash differs from the front dash only in which animation sets the
				// duration.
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
		// BasicAttColinder runs first, and setAttFinish then sizes the area; for toTouch it is 350
		// wide by ChaColSize.y high, offset 350*0.3=105 on X and half the height on Y.
		BasicAttColinder ();

		switch (actionInfo.action) {
		case EnumAction.toTouch:
			setAttFinish (new Vector2 (350, ChaColSize.y), new Vector2 (350 * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
			break;
			
		case EnumAction.Action1:
			// Action1's area is 550 wide, and its X offset of 550*0.5=275 is half that width.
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
		// Base values are filled first; each case overrides only a few fields, so every other
		// field keeps what BasicAttackInfo set.
		BasicAttackInfo(actionInfo, 1f );
		
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			// toTouch pushes 50 along X, a harder push than Action1's 30.
			attInfos.addForceToX = 50;
			break;
			
		case EnumAction.Action1:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 30;
			
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			
			// The throw's box is 700 by 500, with its center at (-400, 100).
			throwInfos.ThrowSizeX = 700;
			throwInfos.ThrowSizeY = 500;
			throwInfos.ThrowCenterX = -400;
			throwInfos.ThrowCenterY = 100;
			
			throwInfos.isDontGroundTrigerAble = true;
			throwInfos.isPreventDetectRemove = true;
			break;

		case EnumAction.Action2:
			break;
			
		case EnumAction.Action3:
			break;

		case EnumAction.Action4:
			break;
			
		case EnumAction.ToSkill_1:
			// Only the first triggered hit, where the count is 1, becomes a down attack; later
			// hits keep the base setting.
			if(attInfos.trigeredDoneCount ==1)
			{
				attInfos.isDownAttack = true;
			}
			break;

		default:
			break;
		}
	}

	void setThrowAttack (NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos must hold Action1's values before they are handed to the throw
		// object below.
		setAttackInfo (actionInfo);
		// Without a PrefabManager instance, no throw happens at all.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
			switch (actionInfo.action) {
			case EnumAction.Action1:
			{
				// The found enemy only decides whether to throw; if none is found, nothing is
				// spawned, and the throw starts from the character's position, not the enemy's.
				CreatureBasic target = FindFrontBackOtherTeam (false);
				
				if(target != null)
				{
					ThrowObject useObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
					Vector3 chaPos = creatureBasic.cachedTransform.localPosition;
					float throwY = Mathf.Abs (chaPos.y);
					
					// Scale is reset to 1 here, and facing is set through the scale argument of
					// SetThrowTypeBasic below.
					useObj.thisTransform.localScale = new Vector3 (1, 1, 1);
					SkeletonAnimation skeletonAnimation = useObj.skeletonAnimation;
					
					useObj.setThrowInfos (creatureBasic, actionInfo,buffDebuffInfos, attInfos, throwInfos);
					
					skeletonAnimation.state.SetAnimation (0, "action1", false);
					// The X scale is -1*direct, so direct 1 gives -1 and direct -1 gives 1; the
					// sort order one below the character's draws the throw behind it.
					useObj.SetThrowTypeBasic (chaPos, new Vector3 (-1 * direct, 1, 1),new Vector2( 0 , 0) , false , 0 ,creatureBasic.aniSortOrder -1);
					// The throw starts with its trigger off, so it cannot hit anything until
					// "actDone" arrives in SendThrowEventInfo.
					useObj.setTriggerOff ();
				}
				
				break;
			}
			case EnumAction.ToSkill_1:
			{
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
		case EnumAction.Action1:
			switch (strEvent) {
				
			case "actDone":
				
				// On "actDone" the trigger is switched off and then back on, so hits begin at that
				// animation event.
				targetThrow.setTriggerOff ();
				targetThrow.setTriggerOn (false);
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
		// The base result is discarded; targets come only from getOtherTeamNearOrderList, limited
		// by multiAttackToSkill.
		base.SkillTargetSearch ();
		
		List<DistanceCreature> targets;
		targets = getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill, 0 , true);
		return targets;
		
	}
	
}
