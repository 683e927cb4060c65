/*
 * Sets up one melee character on top of AutoActionDetecter and supplies its per-action behaviour.
 * Awake fixes its collider size, attack type, movement stats and the distances for Action1 and
 * Skill1, and OnEnable starts a coroutine that calls BasicUpdate every frame. The base class
 * drives each action through ready, start, done and finish hooks, and this class fills in only the
 * cases it uses. The touch attack nudges the character forward and builds a short hitbox, Action1
 * builds a wider hitbox whose second trigger knocks down, and Skill1 strikes targets found by
 * range search with a strong knockdown. On each hit, setTargetAttack fills the shared attInfos and
 * passes it to the struck creature's setDamaged.
 */
using UnityEngine;
using System.Collections;

public class CharacterAction_6102 : AutoActionDetecter {
    // Use this for initialization
    private void Awake() {
        // The first vector works out to 200 by 230 (160 + 40, 190 + 40); the second is zero.
        BasicAwake(new Vector2(160 + 40, 190 + 40), Vector2.zero);

        // Sets the attack type to ENUM_ATTACK_TYPE.MILLE, passing 5 and the minimum melee distance
        // from the BattleDataManager singleton.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // These ability values are written after BasicAwake and BasicAttType, so they replace
        // anything those calls set in the same fields.
        creatureBasic.ability.mAbility.nMoveForce = 15;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.7f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;

        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Distances read by the inherited action logic: Action1 at 200, Skill1 at 300, and 600 as
        // the skill's outer range.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 300;
        actionDistance.SkillMaxRange = 600;
    }

    void Start() {
        BasicStart();
    }

    private void OnEnable() {
        BasicOnEnable();
        // A new UpdateRator coroutine starts on every enable, after BasicOnEnable has finished.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Runs BasicUpdate once per frame; yield return null pauses until the next frame, and the loop
    /// has no exit of its own, so it runs until Unity stops the coroutine.
    /// </summary>
    IEnumerator UpdateRator() {
        while( true ) {
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature ) {

    }

    /// <summary>
    /// 충돌 감지기
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D( Collider2D col ) {
        // Each trigger contact goes to the inherited ActionTriggerEnter2D together with
        // activeAction, the action in progress when the contact happens.
        ActionTriggerEnter2D( col, activeAction );
    }
    /// <summary>
    /// 타겟공격
    /// </summary>
    /// <param name="colCreature"></param>
    /// <param name="actionInfo"></param>
    public override void setTargetAttack( CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null ) {
        // The steps must stay in this order: base handling, then setAttackInfo to fill attInfos
        // for this action and trigger count, then setDamaged on the struck creature with that
        // filled attInfos. If setDamaged came first, it would receive whatever attInfos held
        // before.
        base.setTargetAttack( colCreature, actionInfo, throwObj );
        setAttackInfo( actionInfo );
        colCreature.setDamaged( attInfos );
    }

    /// <summary>
    /// 액션 호출시
    /// </summary>
    /// <param name="actionInfo"></param>
    public override void BasicActionStartFunc( NoteActionInfo actionInfo ) {
        // The base start logic and the effect hook, all of whose cases are empty, run before the
        // switch.
        base.BasicActionStartFunc( actionInfo );
        setAttEffect( actionInfo );

        switch( actionInfo.action ) {
            case BattleInfos.EnumAction.toTouch: {
                // toTouch adds a push of 50 along x on the facing side: +50 when facing right, -50
                // otherwise.
                if( creatureBasic.facingRight ) {
                    creatureBasic.setCreatureAddForce( new Vector2( 50, 0 ), true );
                } else {
                    creatureBasic.setCreatureAddForce( new Vector2( -50, 0 ), true );
                }
            }
            break;
            case BattleInfos.EnumAction.Action1: {

            }
            break;
            case BattleInfos.EnumAction.Action2: {
               
            }
            break;
            case BattleInfos.EnumAction.Action3: {
               
            }
            break;
            case BattleInfos.EnumAction.Action4: {
               
            }
            break;
            case BattleInfos.EnumAction.ToSkill_1: {
               
            }
            break;
        }
    }

    /// <summary>
    /// 한타입의 트리거까지 완료
    /// </summary>
    /// <param name="actionInfo"></param>
    public override void BasicActionDoneFunc( ref NoteActionInfo actionInfo ) {
        // Runs as each trigger of an action completes. toTouch and Action1 build their hitbox here
        // through setAttColinder, while ToSkill_1 calls SetSkillRangeTargetAttack, so the skill
        // hits by range search rather than by a hitbox.
        base.BasicActionDoneFunc( ref actionInfo );
        switch( actionInfo.action ) {
            case BattleInfos.EnumAction.toTouch: {
                setAttColinder( actionInfo );
            }
            break;
            case BattleInfos.EnumAction.Action1: {
                setAttColinder( actionInfo );
            }
            break;
            case BattleInfos.EnumAction.Action2: {
                
            }
            break;
            case BattleInfos.EnumAction.Action3: {
                
            }
            break;
            case BattleInfos.EnumAction.Action4: {
                
            }
            break;
            case BattleInfos.EnumAction.ToSkill_1: {
                SetSkillRangeTargetAttack( actionInfo );
            }
            break;
        }
    }

    /// <summary>
    /// 액션 종료시 
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    public override void BasicActionFinishFunc( NoteActionInfo action ) {
        // Only the base finish logic does work; every case below is empty.
        base.BasicActionFinishFunc( action );
        switch( action.action ) {
            case BattleInfos.EnumAction.toTouch: {

            }
            break;
            case BattleInfos.EnumAction.Action1: {
                
            }
            break;
            case BattleInfos.EnumAction.Action2: {
                
            }
            break;
            case BattleInfos.EnumAction.Action3: {
                
            }
            break;
            case BattleInfos.EnumAction.Action4: {
                
            }
            break;
            case BattleInfos.EnumAction.ToSkill_1: {
                
            }
            break;
        }
    }
    public override void BasicActionReadyFunc( NoteActionInfo action, BattleInfos.EnumActionStatus pStatus ) {
        base.BasicActionReadyFunc( action, pStatus );
        switch( action.action ) {
            case BattleInfos.EnumAction.ToDash_Front: {
                // The dash force is set once, at toReady1; any other ready stage breaks out, so
                // setAddForceVelocity is not called twice for one dash.
                if( pStatus != BattleInfos.EnumActionStatus.toReady1 )
                    break;
                
                // onTime is the front-dash animation's Duration and MaxForce is DashForce times
                // getDashDirect(DashKind). pastTime starts at 0 with isReducing and
                // isPreventAutoStop both false, and the record is then handed to
                // setAddForceVelocity.
                Spine.Animation animation = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front );
                AddForceVelocity addVelocity = new AddForceVelocity();
                addVelocity.onTime = animation.Duration;
                addVelocity.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
                addVelocity.MaxSpeed = DashMaxSpeed;
                addVelocity.pastTime = 0;
                addVelocity.isReducing = false;
                addVelocity.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity( addVelocity );
            }
            break;
            case BattleInfos.EnumAction.ToDash_Back: {
                if( pStatus != BattleInfos.EnumActionStatus.toReady1 )
                    break;
                // Same velocity record as the front dash but timed by the back-dash animation; the
                // direction still comes from getDashDirect(DashKind).
                Spine.Animation animation = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_back );
                AddForceVelocity addVelocity = new AddForceVelocity();
                addVelocity.onTime = animation.Duration;
                addVelocity.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
                addVelocity.MaxSpeed = DashMaxSpeed;
                addVelocity.pastTime = 0;
                addVelocity.isReducing = false;
                addVelocity.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity( addVelocity );
            }
            break;
            case BattleInfos.EnumAction.toTouch: {
                switch( pStatus ) {
                    case BattleInfos.EnumActionStatus.toReady1: {

                    } break;
                    case BattleInfos.EnumActionStatus.toReady2: {

                    } break;
                    case BattleInfos.EnumActionStatus.toReady3: {

                    } break;
                    case BattleInfos.EnumActionStatus.toReady4: {

                    } break;
                    case BattleInfos.EnumActionStatus.toReady5: {

                    } break;
                }
            }
            break;
            case BattleInfos.EnumAction.Action1: {
                switch( pStatus ) {
                    case BattleInfos.EnumActionStatus.toReady1: {

                    } break;
                    case BattleInfos.EnumActionStatus.toReady2: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady3: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady4: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady5: {
                        
                    } break;
                }
            }
            break;
            case BattleInfos.EnumAction.Action2: {
                
            }
            break;
            case BattleInfos.EnumAction.Action3: {
                switch( pStatus ) {
                    case BattleInfos.EnumActionStatus.toReady1: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady2: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady3: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady4: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady5: {
                        
                    } break;
                }
            }
            break;
            case BattleInfos.EnumAction.Action4: {
                switch( pStatus ) {
                    case BattleInfos.EnumActionStatus.toReady1: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady2: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady3: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady4: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady5: {
                        
                    } break;
                }
            }
            break;
            case BattleInfos.EnumAction.ToSkill_1: {
                switch( pStatus ) {
                    case BattleInfos.EnumActionStatus.toReady1: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady2: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady3: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady4: {
                        
                    } break;
                    case BattleInfos.EnumActionStatus.toReady5: {
                        
                    } break;
                }
            }
            break;
        }
    }

    /// <summary>
    /// 공격 컬라이더
    /// </summary>
    /// <param name="actionInfo"></param>
    private void setAttColinder( NoteActionInfo actionInfo ) {
        // BasicAttColinder runs before setAttFinish, which then gets a box size, an offset and
        // false as its third argument.
        BasicAttColinder();

        switch( actionInfo.action ) {
            case BattleInfos.EnumAction.toTouch: {
                // toTouch box: 350 wide, ChaColSize.y tall, offset 105 (350 * 0.3) along x and
                // half the height along y; if ChaColSize.y were 230, the offset would be (105,
                // 115).
                setAttFinish( new Vector2( 350, ChaColSize.y ), new Vector2( 350 * 0.3f, ChaColSize.y * 0.5f ), false );
            }
            break;
            case BattleInfos.EnumAction.Action1: {
                // Action1 has a wider 550 box whose x offset of 275 (550 * 0.5) is exactly half
                // its width, unlike the 0.3 factor for the touch box.
                setAttFinish( new Vector2( 550, ChaColSize.y ), new Vector2( 550 * 0.5f, ChaColSize.y * 0.5f ), false );
            }
            break;
            case BattleInfos.EnumAction.Action2: {
                
            }
            break;
            case BattleInfos.EnumAction.Action3: {
               
            }
            break;
            case BattleInfos.EnumAction.Action4: {
                
            }
            break;
            case BattleInfos.EnumAction.ToSkill_1: {
                // ToSkill_1 has the same box size and offset as toTouch.
                setAttFinish( new Vector2( 350, ChaColSize.y ), new Vector2( 350 * 0.3f, ChaColSize.y * 0.5f ), false );
            }
            break;
        }
    }
    /// <summary>
    /// 공격시 공격관련 인포 
    /// </summary>
    /// <param name="actionInfo"></param>
    private void setAttackInfo( NoteActionInfo actionInfo ) {
        // BasicAttackInfo with a factor of 1f sets up attInfos first; each case below only
        // overwrites some of its fields.
        BasicAttackInfo( actionInfo, 1f );
        switch( actionInfo.action ) {
            case BattleInfos.EnumAction.toTouch: {
                // Each toTouch hit pushes the target 50 along x with the BASIC force kind and sets
                // no y force.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                
            }
            break;
            case BattleInfos.EnumAction.Action1: {
                // Only the hit at trigeredDoneCount 2 knocks back, 150 along x and 200 along y, as
                // a down attack. At any other count the values from BasicAttackInfo stand.
                if( actionInfo.trigeredDoneCount == 2 ) {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 150;
                    attInfos.addForceToY = 200;
                    attInfos.isDownAttack = true;
                }
            }
            break;
            case BattleInfos.EnumAction.Action2: {
                
            }
            break;
            case BattleInfos.EnumAction.Action3: {
                
            }
            break;
            case BattleInfos.EnumAction.Action4: {
                
            }
            break;
            case BattleInfos.EnumAction.ToSkill_1: {
                // The skill's first completed trigger is a BASIC knockback of 300 along both x and
                // y with a down attack. It also gains one extra option that BattleDataManager
                // looks up for this creature, this action and 1. Other trigger counts keep the
                // defaults from BasicAttackInfo.
                if( actionInfo.trigeredDoneCount == 1 ) {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 300;
                    attInfos.addForceToY = 300;
                    attInfos.isDownAttack = true;
                    attInfos.etcOptionList.Add( SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo( creatureBasic, actionInfo.action, 1 ) );
                }
            }
            break;
        }
    }

    /// <summary>
    /// 이펙트 처리
    /// </summary>
    /// <param name="actionInfo"></param>
    private void setAttEffect( NoteActionInfo actionInfo ) {
        // Every case in this effect hook is empty, so setAttEffect has no effect at action start.
        switch( actionInfo.action ) {
            case BattleInfos.EnumAction.toTouch: {

            }
            break;
            case BattleInfos.EnumAction.Action1: {
                
            }
            break;
            case BattleInfos.EnumAction.Action2: {
                
            }
            break;
            case BattleInfos.EnumAction.Action3: {
                
            }
            break;
            case BattleInfos.EnumAction.Action4: {
                
            }
            break;
            case BattleInfos.EnumAction.ToSkill_1: {

            }
            break;
        }
    }
    public void ListenPhysicObjectTrigger( GameObject detectedObject, int triggerCount ) {
        // Only triggerCount 1 has a case, and it is empty; other counts match nothing.
        switch( triggerCount ) {
            case 1: {

            }
            break;
        }
    }

    /*------------------
    *  커스텀 이벨트   *
    ------------------*/
    public override void BasicSkillEventFunc( string[] strEvent ) {
        // The two custom event hooks only forward to their base versions.
        base.BasicSkillEventFunc( strEvent );
    }
    public override void BasicActionEventFunc( NoteActionInfo pAction, string[] strEvent ) {
        base.BasicActionEventFunc( pAction, strEvent );
    }

    /// <summary>
    /// 타케팅 선정 및 배열 정렬
    /// </summary>
    public override System.Collections.Generic.List<DistanceCreature> SkillTargetSearch() {
        // The base search runs first, but the list returned is the one from
        // getOtherTeamNearOrderList, which is given multiAttackToSkill from the ability block.
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList( creatureBasic.ability.mAbility.multiAttackToSkill );
    }
}
