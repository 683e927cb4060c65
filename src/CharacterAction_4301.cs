/*
 * Sets up a ranged attacker and drives its actions through the AutoActionDetecter hooks. Awake
 * fixes its size, attack type, movement stats and detection ranges, and OnEnable starts a
 * per-frame loop that calls BasicUpdate. When an action completes, the basic touch attack launches
 * a projectile from PrefabManager, Action1 applies a buff to a list of teammates, and the skill
 * hits targets in range through SetSkillRangeTargetAttack. setAttackInfo rewrites the shared
 * attInfos and throwInfos for the current action, so it runs before those objects are handed to a
 * projectile or to setDamaged. Dash motion is set at the first ready stage of a dash action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using static BattleInfos;
using Spine;


[ActionGenClass(CharacterCode.Character_type.C_4301)]
public class CharacterAction_4301 : AutoActionDetecter
{

	public CharacterAction_4301()	: base()
	{
	}
	
	void Awake()
	{
		// BasicAwake and BasicAttType run before the mAbility assignments below, so any value
		// those calls wrote into these fields is replaced by the fixed numbers here.
		BasicAwake(new Vector2(140.0f, 260.0f), new Vector2(0.0f, 0.0f));
		
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		// 던질때 뿌려주는 오브젝트 강제 초기화.
		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
		// The basic range of 650 is shorter than the Action1 trigger distance of 700 and the skill
		// distance of 1000.
		creatureBasic.ability.mAbility.nBasicRange = 650;
		
		// 1. 감지해서 해당 스킬사용까지의 거리정의
		actionDistance.Action1 = 700;

		// 2. 스킬 거리 정의
		actionDistance.Skill1 = 1000;
		// SkillMaxRange equals Skill1, so the skill has a single range of 1000.
		actionDistance.SkillMaxRange = 1000;
		
		// 자신의 기본타격 정의
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
	}
	
	// Use this for initialization
	void Start()
	{
		BasicStart();
	}
	
	void OnEnable()
	{
		// Base enable logic runs before the update loop starts, and each enable starts a new loop.
		BasicOnEnable();
		
		// 타겟엑션 관계로, 처음부터 타겟을 정하지 않게 하기 위하여, for 루프이전에 1번 호출해준다.
		StartCoroutine( UpdateRator() );
	}

	IEnumerator UpdateRator()
	{
		// The loop never exits by itself; it calls BasicUpdate once and then waits one frame.
		while ( true )
		{
			BasicUpdate();
			
			// 앱 로직 VS UI 갱신 루틴 공유로, UI 갱신 부족 문제해결을 위한 코드.
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		// activeAction is passed so the base handler knows which action the collision belongs to.
		ActionTriggerEnter2D( col, activeAction );
	}

	// ATT_Colinder에서 어떤 액션으로 들어왔는지 그 정보를 넣어주세요.
	// 데미지 먹임
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// The base call runs first, then setAttackInfo rebuilds attInfos for this action, and
		// setDamaged sends that freshly built attInfos; reversing the last two steps would send
		// values left over from an earlier action.
		base.setTargetAttack( colCreature, actionInfo, throwObj );
		
		// !!!!!!!여기는 첫 세팅입니다. 값 보내지 마십쇼!!!!!!!!!
		// boolean 값은 false로 돌아가는 구조입니다. 
		setAttackInfo( actionInfo );
		
		// 위의 세팅 팩토리를 이용하여 실제 타격포인트에서 데미지를 보내시오.
		colCreature.setDamaged( attInfos, true );
	}

//###################[핵심. 유닛 기본구성 시작.]####################
//타겟 잡았을 때, 실제 타겟중이라면, 다시 새로 잡는 루틴을 돌릴 필요가 없으니, 실제 액션을 취하라. 실제잡기.
	public override void BasicActionStartFunc( NoteActionInfo actionInfo )
	{
		base.BasicActionStartFunc( actionInfo );

		setAttEffect( actionInfo );
		
		switch( actionInfo.action )
		{
			case EnumAction.toTouch:
				// The basic attack starts with a push of 50 in the facing direction: +50 when
				// facing right and -50 when facing left.
				if( creatureBasic.facingRight )
				{
					creatureBasic.setCreatureAddForce( new Vector2(50.0f, 0.0f), true, 1);
				}
				else
				{
					creatureBasic.setCreatureAddForce( new Vector2(-50.0f, 0.0f), true, 1);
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

//============================= 실제 타격
	public override void BasicActionDoneFunc( ref NoteActionInfo actionInfo )
	{
		base.BasicActionDoneFunc( ref actionInfo );
		
		switch( actionInfo.action )
		{
			case EnumAction.toTouch:
				// The basic attack does no direct damage here; it spawns a projectile that carries
				// the attack data.
				setThrowAttack( actionInfo );
				break;

			case EnumAction.Action1:
				// Action1 collects teammates, with the count taken from multiAttackToAction1, and
				// gives each the Action1 buff.
				List<DistanceCreature> buffColList = getTeamList( true, creatureBasic.ability.mAbility.multiAttackToAction1, true, true );

				for( int i=0; i<buffColList.Count; ++i )
				{
					CreatureBasic buffCreature = buffColList[i].targetCreature;
					
					// The last argument to AddBuffDebuffTarget is 2 in PvP battle mode and 1 in
					// all other modes.
					if( SingleInstance<BattleDataManager>.Instance.IsPvpBattleMode() )
					{
						AddBuffDebuffTarget( buffCreature, actionInfo.action, 2 );
					}
					else
					{
						AddBuffDebuffTarget( buffCreature, actionInfo.action, 1 );
					}
				}
				break;

			case EnumAction.ToSkill_1:
				// The skill deals its damage through the base range attack against the current
				// skill targets.
				SetSkillRangeTargetAttack( actionInfo );
				break;
		}
	}

//=============================
//액션이 끝직전에 들어오는 타격 종료. 에이스 수비 대기, 에이스 공격 대기 후 하차, 에이스 수비 하차 종료.
// 액션 종료단계로, 이후 박스콜리더가 false가 되고나면, 부른다.(대쉬 특수)
	public override void BasicActionFinishFunc( NoteActionInfo action )
	{
		// Only the base class acts at this stage; every case in the switch below is empty.
		base.BasicActionFinishFunc( action );
		
		switch( action.action )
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
	
//대쉬만 사용.
	public override void BasicActionReadyFunc( NoteActionInfo action, EnumActionStatus pStatus )
	{
		base.BasicActionReadyFunc( action, pStatus );
		
//3. 실제 게임을 시작시, 해당 액션으로 애니메이션 시작.	
		switch( action.action )
		{
	///////////////[대쉬]		
			case EnumAction.ToDash_Front:
				// Dash motion is set only at the toReady1 stage, so later ready stages of the same
				// dash add no further force.
				if( pStatus == EnumActionStatus.toReady1 )
				{
					// 대쉬이동
					Spine.Animation dashAct = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front );
					
					AddForceVelocity forceVel = new AddForceVelocity();
					// The force lasts exactly as long as the front-dash animation, and the sign of
					// the force comes from getDashDirect applied to DashKind.
					forceVel.onTime = dashAct.Duration;
					forceVel.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
					forceVel.MaxSpeed = DashMaxSpeed;
					forceVel.pastTime = 0.0f;
					
					// isReducing and isPreventAutoStop are both false, so the force is applied
					// unreduced and automatic stopping stays allowed.
					forceVel.isReducing = false;
					forceVel.isPreventAutoStop = false;
	
					creatureBasic.setAddForceVelocity( forceVel );
				}
				break;

			case EnumAction.ToDash_Back:
				if( pStatus == EnumActionStatus.toReady1 )
				{
					// 대쉬이동
					Spine.Animation dashAct = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_back );
					
					AddForceVelocity forceVel = new AddForceVelocity();
					// The back dash differs from the front dash only in the animation that sets
					// the duration; its direction still comes from getDashDirect.
					forceVel.onTime = dashAct.Duration;
					forceVel.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
					forceVel.MaxSpeed = DashMaxSpeed;
					forceVel.pastTime = 0.0f;
					
					forceVel.isReducing = false;
					forceVel.isPreventAutoStop = false;
	
					creatureBasic.setAddForceVelocity( forceVel );
				}
				break;
	///////////////[기본 타격]
			case EnumAction.toTouch:
				switch( pStatus )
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
				switch( pStatus )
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
				switch( pStatus )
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
				switch( pStatus )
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
				break;
		}
	}
	
	//=================[캐릭터 기초공격방식에 따른 개체 만들기]		
	private void setThrowAttack( NoteActionInfo actionInfo )
	{
		// attInfos and throwInfos are refilled before the projectile is set up, because
		// setThrowInfos receives both of them.
		setAttackInfo( actionInfo );
		
		// If no PrefabManager instance exists, nothing is thrown and the attack has no effect.
		if( SingleInstance<PrefabManager>.IsInstanceNotNull() )
		{
			ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj( creatureBasic );

			Vector3 setPos = creatureBasic.cachedTransform.localPosition;
			float tempNavY = Mathf.Abs( setPos.y );
			
			// The scale is reset to 1 because the projectile object is obtained from
			// getAbleThrowObj and may still carry an earlier scale.
			throwObj.thisTransform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			switch( actionInfo.action )
			{
	///////////////[기본 타격]				
				case EnumAction.toTouch:
					SkeletonAnimation basicTouch = throwObj.skeletonAnimation;
					throwObj.setThrowInfos( creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos );
					// The projectile plays "attack1" on track 0 in a loop for as long as it is in
					// flight.
					basicTouch.state.SetAnimation( 0, "attack1", true );
					
					// y인 중심에서 머리쪽에서 보내주자...
					setPos.y += 170.0f;
					// The spawn point is raised by 170 and moved 180 along direct. For example,
					// with direct = 1 a unit at (0, -200) spawns the projectile at (180, -30),
					// which then moves with velocity (350, 30).
					setPos.x += (180.0f * direct);
					throwObj.SetThrowTypeBasic(setPos, new Vector3(1.0f, 1.0f, 1.0f),
					                         new Vector2(350.0f * direct, 30.0f), true, 1.0f);
					break;
			}
		}
	}
	
	private void setAttColinder( NoteActionInfo actionInfo )
	{
		BasicAttColinder();
		
		switch( actionInfo.action )
		{
			case EnumAction.ToSkill_1:
				setAttFinish( new Vector2( 0.0f, 0.0f ),
				              new Vector2( 0.0f, 0.0f ),
				              false, 0.1f );
				break;
		}
	}

	/// <summary>
	/// 캐릭터 특성에 맞도록 기술타격 팩토리 세팅
	/// </summary>
	private void setAttackInfo( NoteActionInfo actionInfo )
	{
		// BasicAttackInfo resets the shared attack data with a factor of 1.0 before the
		// action-specific values are written over it.
		BasicAttackInfo( actionInfo, 1.0f );
		
		switch( actionInfo.action )
		{
			case EnumAction.toTouch:
				attInfos.attType = AttackEffectType.RANGE;
				
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150.0f;
				throwInfos.ThrowSizeY = 120.0f;
				// The hit box is 150 by 120, with its center moved forward by 150 × 0.2 = 30.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0.0f;
				throwInfos.ThrowExRadious = 0.0f;
				throwInfos.isArrowAngle = true;
				break;

			case EnumAction.Action1:
				break;
			
			case EnumAction.ToSkill_1:
				// The screen shakes on every skill hit, but knockback is added only on one hit.
				creatureBasic.setShake( 1.0f, 35.0f, 1.0f );
				
				// Knockback of 350 on both axes and a down attack are set only when
				// trigeredDoneCount equals the skill1 done count; every other skill hit has the
				// force values left by BasicAttackInfo.
				if( actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1 )
				{
					attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
					
					// 몬스터를 밀수는 없는 ㅡ.ㅡ; 적당하게 하자...
					attInfos.addForceToX = 350.0f;
					attInfos.addForceToY = 350.0f;
					
					attInfos.isDownAttack = true;
				}
				break;
		}
	}	

	private void setAttEffect( NoteActionInfo actionInfo )
	{
		switch( actionInfo.action )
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

//===============================================[쓰로우 개체]
	// 쓰로우 오브젝트에서 주울아를 타격했을 때, CreatureBasic으로 보낸다. callfunc는 쓰로우 릴리스를 위해서 요청.
	public override void SendThrowEventInfo( string strEvent, ThrowObject targetThrow )
	{
		base.SendThrowEventInfo( strEvent, targetThrow );
	
		switch( strEvent )
		{
			// On "actDone" the projectile's trigger is switched off and kept off, so it cannot hit
			// again.
			case "actDone":
				targetThrow.setTriggerOff();
				targetThrow.setTriggerOn( false );
				break;
		}
	}

//============[특수 이벤트]

////////////////////////// 이벤트 실행 //////////////////////////
	public override void BasicSkillEventFunc( string[] strEvent )
	{
		base.BasicSkillEventFunc( strEvent );
	}

	public override void BasicActionEventFunc( NoteActionInfo pAction, string[] strEvent )
	{
		base.BasicActionEventFunc( pAction, strEvent );
	}
	
	//========================================================================	
	// 원거리 - 필드 리스트에서 특정 대상까지 찾아서 타격.
	// 필드 리스트에서 특정 대상까지 찾아서 타격.
	public override List<DistanceCreature> SkillTargetSearch()
	{
		// The base result is discarded; getOtherTeamNearOrderList is called with the skill's
		// multi-attack count, and the method returns the inherited skillRangeTargetList.
		base.SkillTargetSearch();

		getOtherTeamNearOrderList( creatureBasic.ability.mAbility.multiAttackToSkill );
		
		return skillRangeTargetList;
	}
}
