/*
 * Sets up and drives one melee character on top of the AutoActionDetecter base. Awake writes this
 * character's size, attack type, movement and ability numbers, and action distances. OnEnable
 * starts a coroutine that calls BasicUpdate every frame. The action lifecycle overrides (ready,
 * start, done, finish) each call the base version first and then add work for specific actions:
 * dash forces on ready, a forward push on touch start, and on done either an attack collider or
 * skill-range targeting. When a hit lands, setTargetAttack fills attInfos through setAttackInfo
 * and passes it to the creature that was struck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAction_3207 : AutoActionDetecter {
    /// <summary>
    /// CharData 36
    /// </summary>
    #region 컴포넌트 생성자
    #region - functions
    private void Awake()
    {
        // Called before the assignments below, so any defaults it writes to the same fields are
        // replaced by this character's values; the two vectors are passed as given, 250x320 and
        // zero.
        BasicAwake(new Vector2(250, 320), new Vector2(0, 0));

        // Melee type with range set to the manager's MinMilleDistance plus 150; for example, a
        // minimum of 100 gives a range of 250.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 150);
        
        // Per-character tuning written straight into the shared ability block: move force 20, max
        // speed 1.2, one attack at a time, no fly height, basic range 100.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Distances used to pick actions: 200 for Action1, 400 for Skill1, capped by a maximum
        // skill range of 500.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 400;
        actionDistance.SkillMaxRange = 500;
    }

    private void Start()
    {
        BasicStart();
    }

    private void OnEnable()
    {
        BasicOnEnable();
        // Starts the per-frame loop each time the component is enabled.
        StartCoroutine( UpdateRator() );
    }

    IEnumerator UpdateRator()
    {
        // Never exits by itself; yield return null resumes on the next frame, so BasicUpdate runs
        // once per frame for as long as the coroutine lives.
        for( ; ; )
        {
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange( int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature )
    {

    }

    private void OnTriggerEnter2D( Collider2D col )
    {
        // Passes every 2D trigger contact to the base handler together with the action currently
        // active, so hit handling depends on which action is running.
        ActionTriggerEnter2D( col, activeAction );
    }

    public override void setTargetAttack( CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null )
    {
        // The base runs first, then attInfos is filled for this action; setAttackInfo must come
        // before setDamaged, because setDamaged is handed attInfos.
        base.setTargetAttack( colCreature, actionInfo, throwObj );

        setAttackInfo( actionInfo );
        colCreature.setDamaged( attInfos );
    }

    #endregion // functions
    #endregion

    #region 컴포넌트 재정의
    /// <summary>
    /// 이벤트에 Action을 이펙트 생성 후 시작하도록 합니다.
    /// </summary>
    /// 
    /// <param name="actionInfo">Action information.</param>

    public override void BasicActionStartFunc( NoteActionInfo actionInfo )
    {

        // The base start logic runs before this character's own start effects.
        base.BasicActionStartFunc( actionInfo );

        setAttEffect( actionInfo );

        switch( actionInfo.action )
        {
            case BattleInfos.EnumAction.toTouch:
                // On touch start the creature is pushed 50 units along the way it faces: +50 on X
                // when facing right, -50 when facing left.
                if( creatureBasic.facingRight )
                    creatureBasic.setCreatureAddForce( new Vector2( 50.0f, 0.0f ), true );
                else
                    creatureBasic.setCreatureAddForce( new Vector2( -50.0f, 0.0f ), true );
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

    /// <summary>
    /// 이벤트에 Action 시작 후 액션을 취할 준비가 됩니다.
    /// </summary>
    /// 
    /// <param name="actionInfo">Action information.</param>

    public override void BasicActionDoneFunc( ref NoteActionInfo actionInfo )
    {
        // At the done stage, touch and Action1 build their hit collider, ToSkill_1 hits targets
        // through the skill-range path, and the other actions add nothing after the base.
        base.BasicActionDoneFunc( ref actionInfo );

        switch( actionInfo.action )
        {
            case BattleInfos.EnumAction.toTouch:
                setAttColinder( actionInfo );
                break;
            case BattleInfos.EnumAction.Action1:
                setAttColinder( actionInfo );
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                SetSkillRangeTargetAttack( actionInfo );
                break;
        }
    }

    /// <summary>
    /// 이벤트에 Action 종료를 체크.
    /// </summary>
    /// 
    /// <param name="action">Action.</param>

    public override void BasicActionFinishFunc( NoteActionInfo action )
    {
        base.BasicActionFinishFunc( action );
        switch( action.action )
        {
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

    /// <summary>
    /// 이벤트에 Action을 시작.
    /// </summary>
    /// 
    /// <param name="action">Action.</param>

    public override void BasicActionReadyFunc( NoteActionInfo action, BattleInfos.EnumActionStatus pStatus )
    {
        base.BasicActionReadyFunc( action, pStatus );

        switch( action.action )
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // Only the toReady1 status applies the dash force, so later ready statuses of the
                // same dash do not add it again.
                if( pStatus != BattleInfos.EnumActionStatus.toReady1 )
                    break;

                // The force lasts as long as the front-dash animation clip; a clip with a Duration
                // of 0.4 s gives 0.4 s of force.
                Spine.Animation aniClip1 = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front );

                AddForceVelocity forcePower1;
                forcePower1.onTime = aniClip1.Duration;
                // The peak force is DashForce scaled by getDashDirect for the creature's current
                // DashKind, and speed is capped at DashMaxSpeed.
                forcePower1.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
                forcePower1.MaxSpeed = DashMaxSpeed;
                // The elapsed time starts at zero so the force timer counts from the moment the
                // dash is ready.
                forcePower1.pastTime = 0.0f;
                forcePower1.isReducing = false;
                forcePower1.isPreventAutoStop = false;

                creatureBasic.setAddForceVelocity( forcePower1 );
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if( pStatus != BattleInfos.EnumActionStatus.toReady1 )
                    break;

                // Same setup as the front dash, but timed by the back-dash clip; the direction
                // still comes from getDashDirect with DashKind.
                Spine.Animation aniClip2 = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_back );

                AddForceVelocity forcePower2;
                forcePower2.onTime = aniClip2.Duration;
                forcePower2.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
                forcePower2.MaxSpeed = DashMaxSpeed;
                forcePower2.pastTime = 0.0f;
                forcePower2.isReducing = false;
                forcePower2.isPreventAutoStop = false;

                creatureBasic.setAddForceVelocity( forcePower2 );
                break;
            case BattleInfos.EnumAction.toTouch:
                switch( pStatus )
                {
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
                switch( pStatus )
                {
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
                switch( pStatus )
                {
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
                switch( pStatus )
                {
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
                switch( pStatus )
                {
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

    #endregion // 컴포넌트 재정의

    #region 액션

    /// <summary>
    /// action이 기본공격인 경우에만 사용...
    /// </summary>
    /// 
    /// <param name="actionInfo">Action information.</param>

    private void setAttColinder( NoteActionInfo actionInfo )
    {
        // The base collider step runs first, then setAttFinish gets per-action vectors: touch and
        // Action1 share 350,400 and differ only in the second vector (155 versus 275 on X), while
        // ToSkill_1 uses 400 for the first X.
        BasicAttColinder();

        switch( actionInfo.action )
        {
            case BattleInfos.EnumAction.toTouch:
                setAttFinish( new Vector2( 350, 400 ), new Vector2( 155, 200 ) );
                break;
            case BattleInfos.EnumAction.Action1:
                setAttFinish( new Vector2( 350, 400 ), new Vector2( 275, 200 ) );
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish( new Vector2( 400.0f, 400 ), new Vector2( 275, 200 ) );
                break;
        }
    }

    private void setAttackInfo( NoteActionInfo actionInfo )
    {
        // The base fills attInfos first; the per-action fields below overwrite it, so they are
        // what the struck creature receives.
        BasicAttackInfo( actionInfo );

        switch( actionInfo.action )
        {
            case BattleInfos.EnumAction.toTouch:
                // Touch uses basic force with a horizontal push of 150 and no vertical push set
                // here.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150.0f;
                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // Action1 gives a small push of 30 on both axes and a light shake of 0.3 with
                // strength 12.
                attInfos.addForceToX = 30.0f;
                attInfos.addForceToY = 30.0f;

                creatureBasic.setShake( 0.3f, 12.0f );

                // The extra option from the data manager is added only when trigeredDoneCount is
                // exactly 1; any other count leaves etcOptionList as it is.
                if( actionInfo.trigeredDoneCount == 1 )
                    attInfos.etcOptionList.Add( SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo( creatureBasic, actionInfo.action ) );
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill shakes harder and longer than Action1 (0.7 and 20 against 0.3 and 12)
                // and sets no force fields here.
                creatureBasic.setShake( 0.7f, 20.0f );
                break;
        }
    }

    private void setAttEffect( NoteActionInfo actionInfo )
    {
        switch( actionInfo.action )
        {
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    #endregion // 액션

    #region 컴포넌트 트리거 이벤트
    public void ListenPhysicObjectTrigger( GameObject detectedObject, int triggerCount )
    {
        // Any trigger count other than 1 returns at once.
        if( triggerCount != 1 )
            return;

    }

    #endregion // 컴포넌트 트리거 이벤트

    #region 킨 이벤트
    /// <summary>
    /// 킨 개별 스킬 이벤트
    /// </summary>
    /// 
    /// <param name="strEvent">String event.</param>

    public override void BasicSkillEventFunc( string[] strEvent )
    {
        // Skill events are handed unchanged to the base handler.
        base.BasicSkillEventFunc( strEvent );
    }

    /// <summary>
    /// 킨 개별 액션 이벤트
    /// </summary>
    /// 
    /// <param name="pAction">P action.</param>
    /// <param name="strEvent">String event.</param>

    public override void BasicActionEventFunc( NoteActionInfo pAction, string[] strEvent )
    {
        // Action events are handed unchanged to the base handler.
        base.BasicActionEventFunc( pAction, strEvent );
    }

    #endregion // 킨 이벤트

    #region 상속 스킬 능력 함수
    /// <summary>
	/// 스킬 사용시 공격할 적 대상을 찾는 함수, 킨 마다 고유 스킬을 가짐.
	/// </summary>
	/// <returns>The target search.</returns>
	public override List<DistanceCreature> SkillTargetSearch()
    {
        // 공격 범위의 적을 체크
        base.SkillTargetSearch();
        // The base search still runs, but its returned list is dropped; the result is the
        // other-team list from getOtherTeamNearOrderList, with multiAttackToSkill passed as its
        // argument.
        return getOtherTeamNearOrderList( creatureBasic.ability.mAbility.multiAttackToSkill );
    }
    #endregion
}
