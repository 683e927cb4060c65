/*
 * Sets up one ranged character on top of AutoActionDetecter. Awake applies the base setup and this
 * character's movement, range and throw data, and OnEnable starts a coroutine that calls
 * BasicUpdate every frame. The base class drives each action through the overridden hooks in this
 * order: Ready, Start, Done, then Finish. Here a front dash gets a timed force, a touch attack
 * nudges the creature forward and launches a projectile, and Action1 and ToSkill_1 apply buffs or
 * debuffs to target lists. setAttackInfo writes the shared attInfos and throwInfos fields; it runs
 * before a projectile is launched and again in setTargetAttack when a creature is hit.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 캐릭터별 클래스 정의
/// 아테나
/// </summary>
public class CharacterAction_1301: AutoActionDetecter {

    /// <summary>
    /// Left empty; all setup happens in Awake.
    /// </summary>
    public CharacterAction_1301 () {
	}

    private void Awake(){
		// The base setup runs first, and the stat writes below then put this character's own
		// values into creatureBasic's ability.
		BasicAwake(new Vector2(140,260), new Vector2(0,0));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1 , 100);

		// A move force of 20 with a top speed of 1.3; CharacterAction_1302 uses the same force
		// with 1.2.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
    // A fly height of 0 here, while CharacterAction_1302 uses -150.
    creatureBasic.ability.mAbility.fFlyHeight = 0;
    
    // The basic range and the Action1 distance are both 600, so Action1 is chosen at the same
    // distance as the normal attack; Skill1 gets a distance of 0.
    creatureBasic.ability.mAbility.nBasicRange = 600;

    actionDistance.Action1 = 600;
    actionDistance.Skill1 = 0;

    // Receives the ability that was just configured above, with a count of 1.
    SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);
	}

	void Start(){
		BasicStart ();
	}

    void OnEnable(){
        BasicOnEnable();
        // Unity stops a GameObject's coroutines when it is deactivated, so the update loop is
        // started again on each enable.
        StartCoroutine(UpdateRator());
    }

	/// <summary>
	/// yield return null resumes on the next frame, so BasicUpdate runs once per frame until the
	/// coroutine is stopped.
	/// </summary>
	IEnumerator UpdateRator(){
       while(true){
            BasicUpdate();
            yield return null;
        }
	}
    #region bassic Func

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature){
    }



    void OnTriggerEnter2D(Collider2D col) {
        // Passes each trigger contact to the base together with the action that is active at that
        // moment.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Runs when the base reports a hit. The base handling comes first, then setAttackInfo rebuilds
    /// attInfos for this action, so the damage uses values computed at hit time, including the
    /// ToSkill_1 check on trigeredDoneCount.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null){
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);

    }
    #endregion

    /// <summary>
    /// Basics the action start func. EnumAction.Action 시작시 관련 함수
    /// </summary>
    /// <param name="actionInfo">Action info.</param>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo){
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);
        switch(actionInfo.action){
            case BattleInfos.EnumAction.toTouch:
            // Only a touch attack adds movement at start: a force of 50 toward the facing side, so
            // (50,0) when facing right and (-50,0) otherwise.
            if(creatureBasic.facingRight){
                creatureBasic.setCreatureAddForce(new Vector2(50,0),true);
            }else{
                creatureBasic.setCreatureAddForce(new Vector2(-50,0),true);
            }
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
    /// Basics the action done func. EnumAction.Action 진행중 가장 적은 타겟에게 한번 발동되는 함수 ActionInfo.trigeredDoneCount == 0
    /// </summary>
    /// <param name="actionInfo">Action info.</param>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo){
        // The base Done handling runs before this character's effects are applied.
        base.BasicActionDoneFunc(ref actionInfo);

        switch(actionInfo.action){
            case BattleInfos.EnumAction.toTouch:
            // Builds the projectile from the activeAction field rather than from the ref
            // parameter.
            setThrowAttack(activeAction);
            break;
            case BattleInfos.EnumAction.Action1:

            // Asks for up to multiAttackToAction1 targets. The null check skips buffing when no
            // list comes back.
            List<DistanceCreature> distanceCreatures = getTeamList(true, 
                        creatureBasic.ability.mAbility.multiAttackToAction1, true);
            if(distanceCreatures != null){

              for(int i =0; i < distanceCreatures.Count; i++){
                DistanceCreature distinfo = distanceCreatures[i];
                CreatureBasic targetCreature = distinfo.targetCreature;

                  // Each listed target gets the Action1 buff or debuff with an argument of 1.
                  AddBuffDebuffTarget( targetCreature,
                   actionInfo.action, 1);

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

            // skillRangeTargetList is not filled here; this only walks whatever targets it already
            // holds.
            if(skillRangeTargetList.Count > 0){
                for(int i =0; i < skillRangeTargetList.Count; i++){
                    CreatureBasic targetCreature = skillRangeTargetList[i].targetCreature;

                    AddBuffDebuffTarget( targetCreature,
                        BattleInfos.EnumAction.ToSkill_1, 1);

                   }
                }
            break;
        }
	}
    /// <summary>
    /// Basics the action finish func. EnumAction.Action 끝난후 1회 발동 함수
    /// </summary>
    /// <param name="action">Action.</param>
    public override void BasicActionFinishFunc(NoteActionInfo action){
        // The base Finish handling is the only work done here for every listed action.
        base.BasicActionFinishFunc(action);

        switch(action.action){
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
    /// Basics the action ready func. EnumAction.Action 이전 버퍼 상태에따라 발동되는 함수
    /// </summary>
    /// <param name="action">Action.</param>
    /// <param name="pStatus">P status.</param>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus){
    base.BasicActionReadyFunc(action,pStatus);

        switch(action.action){
            case BattleInfos.EnumAction.ToDash_Front:
            // The dash force is applied only at the toReady1 stage, so later ready stages of the
            // same dash do not stack more force.
            if(pStatus !=  BattleInfos.EnumActionStatus.toReady1) {
                break;
            }
            // The force lasts as long as the front dash animation, because onTime is set from that
            // animation's Duration.
            Spine.Animation dashAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
            // The struct is declared without new, so C# requires every field to be assigned before
            // it is passed to setAddForceVelocity.
            AddForceVelocity forceVelocity;
            forceVelocity.onTime = dashAni.Duration;
            // DashForce is scaled by getDashDirect for the creature's DashKind.
            forceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
            forceVelocity.MaxSpeed = DashMaxSpeed;
            // pastTime starts at 0, so the force timer begins fresh on each dash.
            forceVelocity.pastTime = 0;
            forceVelocity.isReducing = false;
            forceVelocity.isPreventAutoStop = false;
            creatureBasic.setAddForceVelocity(forceVelocity);
            break;
            case BattleInfos.EnumAction.toTouch:
            switch(pStatus){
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
            switch(pStatus){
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
            switch(pStatus){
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
            switch(pStatus){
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
            switch(pStatus){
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
    #region attack

    private void setAttColinder(NoteActionInfo actionInfo){
        // Applies the base collider setup; no action changes it here.
        BasicAttColinder();
        switch(actionInfo.action){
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

    //공격의 상성에 따른 추가데미지 타입. 일반공격 타입. 추가데미지 범위(광역, 반경, 돌파) 설정
    private void setAttackInfo(NoteActionInfo actionInfo){
        // Fills in the base attack values first; the cases below override only the fields they
        // name.
        BasicAttackInfo(actionInfo,1);

        switch(actionInfo.action){
            case BattleInfos.EnumAction.toTouch:
            // The touch projectile hits a single target with a 150 by 120 box centred at (0,0),
            // with no extra radius and no force kind.
            attInfos.attType = AttackEffectType.RANGE;
            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
            throwInfos.ThrowSizeX = 150f;
            throwInfos.ThrowSizeY = 120f;
            throwInfos.ThrowCenterX = 0f;
            throwInfos.ThrowCenterY = 0f;
            throwInfos.ThrowExRadious = 0f;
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

            // Knockback of (100,50) and a down attack are set only when trigeredDoneCount is
            // exactly 1; any other count keeps the values from BasicAttackInfo.
            int i2 = actionInfo.trigeredDoneCount;
            if(i2 == 1){
                attInfos.addForceToX = 100f;
                attInfos.addForceToY = 50f;
                attInfos.isDownAttack = true;
            }
            break;
        }
    }

    #region throwing

    private void setThrowAttack( NoteActionInfo actionInfo){

        // attInfos and throwInfos must be filled before they are handed to the throw object below.
        setAttackInfo(actionInfo);
        // Nothing is launched when the PrefabManager singleton does not exist.
        if(SingleInstance<PrefabManager>.IsInstanceNotNull()){
            Vector3 curPos = creatureBasic.creatureTransform.localPosition;
            float nScale = Mathf.Abs(curPos.y);

            switch(actionInfo.action){
                case BattleInfos.EnumAction.toTouch:

                // The throw object is taken only in the touch case.
                ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                SkeletonAnimation skeletonAnimation = throwObj.skeletonAnimation;

                // The object receives the creature, the action and the current buff, attack and
                // throw settings.
                throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                // Plays "attack1_1" on track 0 with looping turned on.
                skeletonAnimation.state.SetAnimation(0, "attack1_1", true);

                // Spawns 180 units up and 180 units toward direct. From (0,0), a direct of 1 gives
                // (180,180) and a direct of -1 gives (-180,180). The Vector2 is mirrored on x the
                // same way.
                curPos.y += 180;
                curPos.x += 180 * direct;
                throwObj.SetThrowTypeBasic(curPos, new Vector3(1,1,1), new Vector2(50f * direct, 30),true, 1, 0);
                // The integer overload of Random.Range excludes its upper bound, so this value
                // falls between 110 and 199.
                StartCoroutine(
                        Throw_Wave(throwObj, UnityEngine.Random.Range(10, 100) + 100 , 0.2f)
                                );

                    break;

                    case BattleInfos.EnumAction.Action1:
                    break;

                    case BattleInfos.EnumAction.ToSkill_1:
                    break;
                }
            }
        }
    #endregion
    #endregion

    private void setAttEffect(NoteActionInfo actionInfo){
        string effectName = string.Empty;
        switch(actionInfo.action){
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
            break;
            case BattleInfos.EnumAction.ToSkill_1:
            break;
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount){
        if(triggerCount == 1){

            }


    }
    #region event function Action.Skill1
    public override void BasicSkillEventFunc(string[] strEvent)
    {
                       // Skill events are passed to the base unchanged.
                       base.BasicSkillEventFunc(strEvent);
    }
    #endregion

    #region basic event function Action.Skill & Action


    //nomal 용
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent){
                     // Action events are passed to the base unchanged.
                     base.BasicActionEventFunc( pAction, strEvent);
    }

    #endregion

    #region basic ai skill check

    /// <summary>
    /// Runs the base search, then returns getTeamList sized by GetEtcTargetCount for ToSkill_1.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch(){
        base.SkillTargetSearch();
        return getTeamList(true, GetEtcTargetCount(BattleInfos.EnumAction.ToSkill_1), true);
    }
    #endregion




}
