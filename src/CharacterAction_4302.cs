/*
 * Sets up a team-support unit on the same AutoActionDetecter hooks, with the same size, movement
 * stats and basic projectile attack as its ranged peers. Its skill distances are zero, and its
 * active actions buff allies instead of dealing damage. When Action1 completes, it buffs the
 * lowest-HP teammates with one buff index and a general teammate list with another. The skill
 * buffs every entry in skillRangeTargetList, while SkillTargetSearch builds its result from the
 * lowest-HP teammates. CheckAiActionAble lets the AI choose the skill only when some living
 * character's hpAmount is at or below the battle's SkillHealMinHpRate. setAttackInfo must run
 * before the shared attInfos and throwInfos are used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using static BattleInfos;
using Spine;

/// <summary>
/// 팀 버프
/// 고슬릭
/// </summary>

[ActionGenClass(CharacterCode.Character_type.C_4302)]
public class CharacterAction_4302 : AutoActionDetecter
{

	public CharacterAction_4302()	: base()
	{
	}
	
	void Awake()
	{
		// Body size is 140 by 240; the second vector passed to BasicAwake is zero.
		BasicAwake(new Vector2(140.0f, 240.0f), new Vector2(0.0f, 0.0f));
		
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		// 던질때 뿌려주는 오브젝트 강제 초기화.
		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
		// The basic range of 650 is shorter than the Action1 trigger distance of 700.
		creatureBasic.ability.mAbility.nBasicRange = 650;
		
		// 1. 감지해서 해당 스킬사용까지의 거리정의
		actionDistance.Action1 = 700;

		// 2. 스킬 거리 정의
		actionDistance.Skill1 = 0;
		// Both skill distances are 0 because the skill acts on chosen allies, not on enemies at a
		// distance.
		actionDistance.SkillMaxRange = 0;
		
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
		// Base enable logic runs first, and each enable starts a new update loop.
		BasicOnEnable();
		
		// 타겟엑션 관계로, 처음부터 타겟을 정하지 않게 하기 위하여, for 루프이전에 1번 호출해준다.
		StartCoroutine( UpdateRator() );
	}

	IEnumerator UpdateRator()
	{
		while ( true )
		{
			// BasicUpdate runs once per frame for as long as the coroutine lives.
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
		// The collider is forwarded together with activeAction so the base handler knows which
		// action was hit.
		ActionTriggerEnter2D( col, activeAction );
	}

	// ATT_Colinder에서 어떤 액션으로 들어왔는지 그 정보를 넣어주세요.
	// 데미지 먹임
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// setAttackInfo must rebuild attInfos before setDamaged sends it; otherwise the hit would
		// carry values from an earlier action.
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

		switch( actionInfo.action )
		{
			case EnumAction.toTouch:
				// The basic attack opens with a push of 50 in the facing direction, either +50 or
				// -50.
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
				// The basic attack damages only through the projectile spawned in setThrowAttack.
				setThrowAttack( actionInfo );
				break;

			case EnumAction.Action1:
				// The first group is the lowest-HP teammates, with the count from
				// GetEtcTargetCount(Action1, 1); each member gets buff index 1.
				List<DistanceCreature> buffColList = getTeamMinHpList( true, GetEtcTargetCount(actionInfo.action, 1) );
								
				if( buffColList.Count > 0 )
				{
					for( int i = 0; i < buffColList.Count; ++i )
					{
						DistanceCreature targetDist = buffColList[i];
						AddBuffDebuffTarget( targetDist.targetCreature, actionInfo.action, 1 );
					}					
				}
				
				// The second group uses a count from GetEtcTargetCount(Action1, 2) and gets buff
				// index 2. A teammate can appear in both lists and so receive both buffs.
				List<DistanceCreature> selfBuffColList = getTeamList( true, GetEtcTargetCount( actionInfo.action, 2 ), true, true );

				if( selfBuffColList.Count > 0 )
				{
					for( int i=0; i<selfBuffColList.Count; ++i )
					{
						AddBuffDebuffTarget( selfBuffColList[i].targetCreature, actionInfo.action, 2 );
					}
				}
				break;

			case EnumAction.ToSkill_1:
				// Each creature already in skillRangeTargetList gets the skill buff with index 1;
				// an empty list gives no buff.
				if( skillRangeTargetList.Count > 0 )
				{
					for( int i=0; i<skillRangeTargetList.Count; ++i )
					{
						AddBuffDebuffTarget( skillRangeTargetList[i].targetCreature, actionInfo.action, 1 );
					}
				}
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
				// Dash force is configured once, at toReady1; the other ready stages add nothing.
				if( pStatus == EnumActionStatus.toReady1 )
				{
					// 대쉬이동
					Spine.Animation dashAct = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front );
					
					AddForceVelocity forceVel = new AddForceVelocity();
					// The force lasts as long as the dash animation, and its sign comes from
					// getDashDirect(DashKind).
					forceVel.onTime = dashAct.Duration;
					forceVel.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
					forceVel.MaxSpeed = DashMaxSpeed;
					forceVel.pastTime = 0.0f;
					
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
					// The back dash takes its duration from the back-dash animation; its force
					// setup is the same as the front dash.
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
		}
	}
	
	//=================[캐릭터 기초공격방식에 따른 개체 만들기]		
	private void setThrowAttack( NoteActionInfo actionInfo )
	{
		// The shared attack data is rebuilt before setThrowInfos copies it into the projectile.
		setAttackInfo( actionInfo );
		
		// Without a PrefabManager instance the basic attack produces nothing.
		if( SingleInstance<PrefabManager>.IsInstanceNotNull() )
		{
			ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj( creatureBasic );

			Vector3 setPos = creatureBasic.cachedTransform.localPosition;
			float tempNavY = Mathf.Abs( setPos.y );
			
			// The scale is reset because the object is obtained from getAbleThrowObj and may still
			// carry an earlier scale.
			throwObj.thisTransform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			switch( actionInfo.action )
			{
	///////////////[기본 타격]				
				case EnumAction.toTouch:
					SkeletonAnimation basicTouch = throwObj.skeletonAnimation;
					throwObj.setThrowInfos( creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos );
					// The projectile loops "attack1_1" on track 0.
					basicTouch.state.SetAnimation( 0, "attack1_1", true );
					
					// y인 중심에서 머리쪽에서 보내주자...
					setPos.y += 170.0f;
					// The offset is 170 up and 180 along direct. For example, with direct = -1 a
					// unit at (100, -200) spawns the projectile at (-80, -30), which then moves
					// with velocity (-350, 30).
					setPos.x += (180.0f * direct);
					// The final argument here is 1.4, compared with 1.0 for the same call on the
					// peer ranged unit.
					throwObj.SetThrowTypeBasic(setPos, new Vector3(1.0f, 1.0f, 1.0f),
					                         new Vector2(350.0f * direct, 30.0f), true, 1.4f);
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
		// The data is reset with factor 1.0 before the per-action settings below overwrite parts
		// of it.
		BasicAttackInfo( actionInfo, 1.0f );
		
		switch( actionInfo.action )
		{
			case EnumAction.toTouch:
				attInfos.attType = AttackEffectType.RANGE;
				
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150.0f;
				throwInfos.ThrowSizeY = 120.0f;
				// The hit box is 150 by 120, with its center offset 150 × 0.2 = 30 forward.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0.0f;
				throwInfos.ThrowExRadious = 0.0f;
				throwInfos.isArrowAngle = true;
				break;

			case EnumAction.Action1:
				attInfos.attType = AttackEffectType.RANGE;
				
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				
				// Action1 uses a 50 by 50 HIT_APEAR box with no offset and no extra radius.
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
				throwInfos.ThrowSizeX = 50.0f;
				throwInfos.ThrowSizeY = 50.0f;
				throwInfos.ThrowCenterX = 0.0f;
				throwInfos.ThrowCenterY = 0.0f;
				throwInfos.ThrowExRadious = 0.0f;
				break;
			
			case EnumAction.ToSkill_1:
				// The screen shakes on every skill hit, but knockback and the down attack are
				// added only when trigeredDoneCount equals the skill1 done count.
				creatureBasic.setShake( 1.0f, 35.0f, 1.0f );
				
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

	public override bool CheckAiActionAble( EnumAction targetAction )
	{
		// The base result is ignored, so this method alone decides whether the AI may act; any
		// action other than ToSkill_1 returns false.
		base.CheckAiActionAble( targetAction );

		bool nRetFlag = false;
		switch( targetAction )
		{
			case EnumAction.Action1:
				break;
				
			case EnumAction.ToSkill_1:
				// Character slots are read from 1 up to the count (i + 1); with a count of 3,
				// slots 1, 2 and 3 are checked.
				int temCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount( 0 );
				
				for( int i = 0; i < temCount; ++i )
				{
					CreatureBasic tempCharacter = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature( i + 1, 0 );
					
					// A slot counts only if it is non-null and alive. For example, hpAmount 30
					// against a SkillHealMinHpRate of 40 allows the skill, while 50 does not.
					if( tempCharacter != null && tempCharacter.IsDead == false &&
					   tempCharacter.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate )
					{
						// The first match is enough, so the loop stops there.
						nRetFlag = true;
						break;
					}
				}
				break;
		}
		
		return nRetFlag;
	}
	
//===============================================[쓰로우 개체]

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
		// The base search runs but its result is not used; this method returns the lowest-HP
		// teammates, limited by multiAttackToSkill.
		base.SkillTargetSearch();

		return getTeamMinHpList( true, creatureBasic.ability.mAbility.multiAttackToSkill );
	}
}
