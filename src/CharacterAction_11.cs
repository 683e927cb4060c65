/*
 * Sets up and drives a ranged character whose attacks are spawned projectiles. Awake sets its
 * stats and start distances and registers pooled throw and effect objects with PrefabManager for
 * this creature. At an action's done stage BasicActionDoneFunc may first apply buffs or debuffs to
 * chosen creatures, then setThrowAttack rebuilds attInfos and throwInfos through setAttackInfo and
 * spawns the projectiles: one shot for toTouch, a fanned volley of ActionDoneCount objects aimed
 * at the ground under a target for Action1, and one object above the character for ToSkill_1. Each
 * Action1 projectile gets FlyFinishDelegate as callback, which places an effect at its position.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;


public class CharacterAction_11 : AutoActionDetecter
{

    #region Initial Function

    private int randDetectCount;

    /// <summary>
    /// Static and public, so one value is shared by every instance and can be written from any
    /// code. It sets how many projectiles the Action1 volley spawns, but the layout switch in
    /// setThrowAttack has cases only for indices 0 to 5, so with a value above 6 the extra
    /// projectiles are fetched and given throw infos without getting a start position or path from
    /// that method.
    /// </summary>
    static public int ActionDoneCount = 6;
    private void Awake()
    {
        // The values below are written after BasicAwake and so override anything it puts in the
        // same fields; here the Action1 and Skill1 start distances (1000) exceed nBasicRange
        // (650).
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
        //공격 타입
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        //캐릭터 능력치
        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 650;
        //액션을 시작하기 전에 타겟하는 거리.
        actionDistance.Action1 = 1000;
        // actionDistance.Action1 is also the divisor of the volley timing in setThrowAttack, so
        // changing it changes every volley projectile's time value, not only when Action1 begins.
        actionDistance.Skill1 = 1000;
        actionDistance.SkillMaxRange = 0;
        // Registers the pools that getAbleThrowObj and getAbleEffectObj later draw from for this
        // creatureBasic; both calls pass 5.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 5, true);
        SingleInstance<PrefabManager>.Instance.InitEffectDic(creatureBasic, creatureBasic.ability, 5, null, null);
    }

    private void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// BasicOnEnable comes first because StartCoroutine runs UpdateRator up to its first yield at
    /// once, so the first BasicUpdate happens inside this call, before Start on the first enable.
    /// </summary>
    private void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Endless per-frame loop that stops only when Unity stops the coroutine, for example on
    /// deactivation or destruction of the GameObject.
    /// </summary>
    private IEnumerator UpdateRator()
    {
        while (true)
        {

            BasicUpdate();
            yield return null;
        }
    }
    #endregion

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    #region Attcker

    /// <summary>
    /// setAttackInfo must rebuild attInfos for this action before setDamaged reads it, or the
    /// struck creature would get the previous values.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    /// <summary>
    /// BasicAttackInfo fills attInfos first. toTouch and Action1 then set the RANGE effect type and
    /// force kind NONE and describe the projectile in throwInfos; ToSkill_1 and any other action
    /// keep only the base values.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo, 1);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;
                throwInfos.ThrowSizeY = 120;
                // The hit area's x centre is tied to its width: 150 * 0.2 = 30, so changing
                // ThrowSizeX also shifts the centre.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 1;
                throwInfos.isArrowAngle = true;

                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                // Action1 projectiles use HIT_APEAR with a 100 by 120 area centred at (30, 45),
                // ExRadious 0 and isDontGroundTrigerAble set; isArrowAngle is not written in this
                // branch.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 100;
                throwInfos.ThrowSizeY = 120;
                throwInfos.ThrowCenterX = 30;
                throwInfos.ThrowCenterY = 45;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isDontGroundTrigerAble = true;
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
            default:
                break;
        }
    }
    #endregion

    #region SetAttacInfo(attInfos) & setAttackEffect & setAttackCollider
    /// <summary>
    /// 공격 컬라이더 정의
    /// </summary>
    /// <param name="actionInfo"></param>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(0, 0), new Vector2(0, 0), false, 0.1f);
                break;
            default:
                break;
        }
    }
    #endregion


    #region Action Control From CharacterAction_2103
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        switch (actionInfo.action)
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
            default:
                break;
        }
    }

    /// <summary>
    /// Runs at each action's done stage after the base class, which gets actionInfo by ref. Every
    /// handled case ends with setThrowAttack, so any AddBuffDebuffTarget calls in that case happen
    /// before projectiles are spawned.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        BattleInfos.EnumAction act = actionInfo.action;
        switch (act)
        {
            case BattleInfos.EnumAction.toTouch:
                setThrowAttack(actionInfo);
                break;
            case BattleInfos.EnumAction.Action1:
                // Action1 applies two separate entries: entry 1 to the creatures from
                // getTeamMinHpList, as many as GetEtcTargetCount gives for index 1, and entry 2 to
                // those from getTeamList for index 2. A creature in both lists receives both
                // entries.
                List<DistanceCreature> myList = getTeamMinHpList(true, GetEtcTargetCount(actionInfo.action, 1));
                if (myList.Count > 0)
                {
                    for (int i = 0; i < myList.Count; i++)
                    {

                        AddBuffDebuffTarget(myList[i].targetCreature, actionInfo.action, 1);
                    }
                }
                List<DistanceCreature> teamList = getTeamList(true, GetEtcTargetCount(actionInfo.action, 2), true, true);

                if (teamList.Count > 0)
                {
                    for (int i = 0; i < teamList.Count; i++)
                    {
                        AddBuffDebuffTarget(teamList[i].targetCreature, actionInfo.action, 2);
                    }
                }
                setThrowAttack(actionInfo);
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // Uses whatever skillRangeTargetList holds when the done stage runs; this method
                // does not refresh it, and an empty list goes straight to the throw.
                if (skillRangeTargetList.Count > 0)
                {
                    for (int i = 0; i < skillRangeTargetList.Count; i++)
                    {
                        AddBuffDebuffTarget(skillRangeTargetList[i].targetCreature, actionInfo.action, 1);
                    }
                }
                setThrowAttack(actionInfo);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// setAttackInfo runs first because setThrowInfos hands attInfos and throwInfos to each
    /// projectile, so they must already describe this action. Without a PrefabManager instance the
    /// infos are still rebuilt but nothing is spawned.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            BattleInfos.EnumAction act = actionInfo.action;

            switch (act)
            {
                case BattleInfos.EnumAction.toTouch:
                    ThrowObject newThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                    Vector3 throwStartPos = creatureBasic.cachedTransform.localPosition;
                    newThrowObj.thisTransform.localScale = new Vector3(1, 1, 1);

                    SkeletonAnimation throwObjSkeleton = newThrowObj.skeletonAnimation;
                    newThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos,throwInfos);

                    throwObjSkeleton.state.SetAnimation(0, "attack1_1", true);

                    //업과 다른점 캐릭터마다 타점이 다르니까 수치 다르게주면된다.
                    throwStartPos.y += 140;
                    // The shot starts 140 above and 180 ahead of the character; direct multiplies
                    // both the x offset and the x velocity, so its sign mirrors the shot. Example:
                    // with direct 1 at x 0 the shot starts at x 180 and is launched with (350,
                    // 30).
                    throwStartPos.x += 180 * direct;
                    newThrowObj.SetThrowTypeBasic(throwStartPos, new Vector3(1, 1, 1), new Vector2(350 * direct, 30), true, 1.4f, 0);

                    break;
                case BattleInfos.EnumAction.Action1:
                    // The volley needs a target from FindFrontBackOtherTeam(true); if it returns
                    // null nothing is fired, though the buffs from BasicActionDoneFunc have
                    // already been applied.
                    CreatureBasic targetCreature = FindFrontBackOtherTeam(true);
                    if (targetCreature != null)
                    {
                        Vector3 pointStart = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreature);
                        // Landing points keep the target's pivot x but take the fixed ground
                        // height GroundThrowBasicY as y, so every projectile ends on the ground
                        // line under the target whatever the target's height.
                        pointStart.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
                        int distance = 50;

                        float delay = 0.1f;
                        for (int i = 0; i < ActionDoneCount; i++)
                        {
                            ThrowObject flyThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                            Vector3 flyThrowStartPos = creatureBasic.cachedTransform.localPosition;
                            flyThrowObj.thisTransform.localScale = new Vector3(1, 1, 1);

                            SkeletonAnimation flyThrowObjSkeleton = flyThrowObj.skeletonAnimation;
                            flyThrowObj.setThrowInfos(creatureBasic, actionInfo,buffDebuffInfos, attInfos, throwInfos);

                            flyThrowObjSkeleton.state.SetAnimation(0, "action1_2", true);
                            float timeScale = 1;
                            // Measured from the character's own position, before the per-index
                            // offsets below shift the start point.
                            float distanceOrigin = Vector3.Distance(flyThrowStartPos, flyThrowObj.GetTargetPos(targetCreature));
                            // timeScale = distance to the target position /
                            // actionDistance.Action1, plus 0.1 per index. Example: with the target
                            // position 600 away and Action1 = 1000, the first projectile gets 0.6,
                            // the second 0.7 and the sixth 1.1.
                            float timeScaleRate = distanceOrigin / creatureBasic.actionDector.actionDistance.Action1;

                            timeScale *= timeScaleRate;
                            Vector2 dir = new Vector2(0, 0);
                            Vector3 pointEnd = pointStart;
                            timeScale += i * delay;
                            // Each index gets its own lane: landing x offsets of -100, -50, 0,
                            // +50, +100 and +150 from the target (distance times -2 to 3), start
                            // heights from -100 to +150 in steps of 50, and the same 150 * direct
                            // forward offset. The landing offsets ignore direct, so the fan lies
                            // the same way in world x whichever way the character faces.
                            switch (i)
                            {
                                case 0:
                                    pointEnd.x += distance * -2;
                                    Vector3 newSize = new Vector3(1, 1, 1);
                                    flyThrowStartPos.y += -100;
                                    flyThrowStartPos.x += 150 * direct;
                                    // A zero direction vector is passed here; the start and end
                                    // points and the FlyFinishDelegate callback go to
                                    // setPoinyToMove, whose sixth argument is 0 for indices 0, 3
                                    // and 5 and 100 for indices 1, 2 and 4.
                                    flyThrowObj.SetThrowTypeBasic(flyThrowStartPos, newSize, dir, true, 0f, 0);
                                    flyThrowObj.setPoinyToMove(flyThrowObj, targetCreature, flyThrowStartPos, pointEnd, ThrowObject.PointToPointType.MoveUp, 0, 0, timeScale, false, true, FlyFinishDelegate);
                                    break;
                                case 1:
                                    pointEnd.x += distance * -1;
                                    Vector3 newSize2 = new Vector3(1f, 1f, 1);
                                    flyThrowStartPos.y += -50;
                                    flyThrowStartPos.x += 150 * direct;
                                    flyThrowObj.SetThrowTypeBasic(flyThrowStartPos, newSize2, dir, true, 0f, 0);
                                    flyThrowObj.setPoinyToMove(flyThrowObj, targetCreature, flyThrowStartPos, pointEnd, ThrowObject.PointToPointType.MoveUp, 100, 0, timeScale, false, true, FlyFinishDelegate);
                                    break;
                                case 2:
                                    pointEnd.x += distance * 0;
                                    Vector3 newSize3 = new Vector3(1f, 1f, 1);
                                    flyThrowStartPos.y += 0;
                                    flyThrowStartPos.x += 150 * direct;
                                    flyThrowObj.SetThrowTypeBasic(flyThrowStartPos, newSize3, dir, true, 0f, 0);
                                    flyThrowObj.setPoinyToMove(flyThrowObj, targetCreature, flyThrowStartPos, pointEnd, ThrowObject.PointToPointType.MoveUp, 100, 0, timeScale, false, true, FlyFinishDelegate);
                                    break;
                                case 3:
                                    pointEnd.x += distance;
                                    Vector3 newSize4 = new Vector3(1f, 1f, 1);
                                    flyThrowStartPos.y += 50;
                                    flyThrowStartPos.x += 150 * direct;
                                    flyThrowObj.SetThrowTypeBasic(flyThrowStartPos, newSize4, dir, true, 0f, 0);
                                    flyThrowObj.setPoinyToMove(flyThrowObj, targetCreature, flyThrowStartPos, pointEnd, ThrowObject.PointToPointType.MoveUp, 0, 0, timeScale, false, true, FlyFinishDelegate);
                                    break;
                                case 4:
                                    pointEnd.x += distance * 2;
                                    Vector3 newSize5 = new Vector3(1f, 1f, 1);
                                    flyThrowStartPos.y += 100;
                                    flyThrowStartPos.x += 150 * direct;
                                    flyThrowObj.SetThrowTypeBasic(flyThrowStartPos, newSize5, dir, true, 0f, 0);
                                    flyThrowObj.setPoinyToMove(flyThrowObj, targetCreature, flyThrowStartPos, pointEnd, ThrowObject.PointToPointType.MoveUp, 100, 0, timeScale, false, true, FlyFinishDelegate);
                                    break;
                                case 5:
                                    pointEnd.x += distance * 3;
                                    Vector3 newSize6 = new Vector3(1f, 1f, 1);
                                    flyThrowStartPos.y += 150;
                                    flyThrowStartPos.x += 150 * direct;
                                    flyThrowObj.SetThrowTypeBasic(flyThrowStartPos, newSize6, dir, true, 0f, 0);
                                    flyThrowObj.setPoinyToMove(flyThrowObj, targetCreature, flyThrowStartPos, pointEnd, ThrowObject.PointToPointType.MoveUp, 0, 0, timeScale, false, true, FlyFinishDelegate);
                                    break;

                            }
                        }
                    }

                    break;
                case BattleInfos.EnumAction.ToSkill_1:
                    // The skill object starts 200 above the character with a zero direction
                    // vector, plays "skill_1" once rather than looping, and ignores time scale.
                    ThrowObject lastCircle = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                    Vector3 skill1StartPos = creatureBasic.cachedTransform.localPosition;
                    lastCircle.thisTransform.localScale = new Vector3(1, 1, 1);

                    SkeletonAnimation skill1Skeleton = lastCircle.skeletonAnimation;
                    lastCircle.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos,throwInfos);

                    skill1Skeleton.state.SetAnimation(0, "skill_1", false);

                    skill1Skeleton.IgnoreTimeScale = true;
                    skill1StartPos = creatureBasic.cachedTransform.localPosition;
                    skill1StartPos.y += 200;
                    //업과 다른점 캐릭터마다 타점이 다르니까 수치 다르게주면된다.

                    lastCircle.SetThrowTypeBasic(skill1StartPos, new Vector3(1, 1, 1), new Vector2(0, 0), false, 0f, 0);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Callback given to every Action1 projectile. It takes an effect from this creature's pool,
    /// binds it to Action1, plays "action1_1" once at normal speed while ignoring time scale, draws
    /// it at the OrderThrow sorting order and places it at the projectile's local position with
    /// scale 1. Without a PrefabManager instance it does nothing.
    /// </summary>
    void FlyFinishDelegate(ThrowObject targetObj)
    {
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            EffectObject acidArea = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
            SkeletonAnimation acidAreaSkeleton = acidArea.effectSkeleton;
            acidArea.setThrowForEffect(creatureBasic, BattleInfos.EnumAction.Action1, null,0,true);
            acidAreaSkeleton.state.SetAnimation(0, "action1_1", false);
            acidAreaSkeleton.state.TimeScale = 1;
            acidAreaSkeleton.IgnoreTimeScale = true;
            acidAreaSkeleton.cachedRenderer.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderThrow;
            acidArea.cachedTransform.localPosition = targetObj.cachedTransform.localPosition;
            float area = UnityEngine.Random.Range(1f, 1f);
            acidArea.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        }
    }


    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);

        switch (action.action)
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
            default:
                break;
        }
    }

    /// <summary>
    /// Only the two dash actions act here, and only at toReady1: the push lasts the dash
    /// animation's Duration, uses DashForce times getDashDirect(DashKind) and is capped at
    /// DashMaxSpeed.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) break;
                Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                // AddForceVelocity is a struct filled field by field without new, so every field
                // must be set before the call; a field added to the struct must be set here too or
                // this will not compile.
                AddForceVelocity afv;
                afv.onTime = anim.Duration;
                afv.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                afv.MaxSpeed = DashMaxSpeed;
                afv.pastTime = 0;
                afv.isReducing = false;
                afv.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(afv);
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) break;
                Spine.Animation anim1 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity afv1;
                afv1.onTime = anim1.Duration;
                afv1.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                afv1.MaxSpeed = DashMaxSpeed;
                afv1.pastTime = 0;
                afv1.isReducing = false;
                afv1.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(afv1);
                break;
            case BattleInfos.EnumAction.toTouch:
                switch (pStatus)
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
                    default:
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action1:
                switch (pStatus)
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
                    default:
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action2:
                switch (pStatus)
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
                    default:
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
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
                    default:
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action4:
                switch (pStatus)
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
                    default:
                        break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus)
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
                    default:
                        break;
                }
                break;
        }
    }
    #endregion



    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);
    }

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }
    /// <summary>
    /// Discards the base result and returns getTeamList's list directly, sized by the skill's
    /// multi-target count; the skillRangeTargetList field is not assigned here.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill,true,true);
    }
}
