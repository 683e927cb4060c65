/*
 * Drives one ranged creature in battle. Awake sets its body, attack type, movement stats and
 * action distances, and prepares throw objects through the PrefabManager; OnEnable starts a
 * coroutine that runs BasicUpdate every frame. The base detector calls the action hooks: when an
 * action is done, toTouch and Action1 launch projectiles through setThrowAttack, and ToSkill_1
 * hits through SetSkillRangeTargetAttack. Before each throw, setAttackInfo fills the shared
 * attInfos and throwInfos fields, which are then handed to the throw object. An Action1 projectile
 * sends "action1_2_done" back through SendThrowEventInfo, which fires a secondary projectile at
 * the same target, and "action1_2_finish" ends it.
 */
using UnityEngine;
using System.Collections;

using Spine;
using System.Collections.Generic;

public class CharacterAction_5 : AutoActionDetecter
{
    int randDetectCount;

    public CharacterAction_5() : base()
    {
    }

    // 해당 객체가 생성될때 호출되는 함수.
    //____________________________________________________________________________________________________________
    void Awake()
    {
        // Base setup comes first, because the lines below write into creatureBasic.ability and
        // actionDistance.
        BasicAwake(new Vector2(140, 260), new Vector2(0.00f, 0f));
        // Marks the creature as a ranged attacker, so its hits come from projectiles rather than
        // contact.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 650;
        // All three action distances are 1000, which is wider than the 650 basic range.
        // Action1_Fire later divides the travel distance by an Action1 distance to scale the
        // flight time.
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 1000;
        actionDistance.SkillMaxRange = 1000;

        // Throw objects must be prepared here, before any attack, because setThrowAttack and
        // Action1_Fire both fetch them with getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 15, true);
    }

    // 최초 매니저 실행시 호출되는 함수.
    //____________________________________________________________________________________________________________
    void Start()
    {
        BasicStart();
    }

    // 객체가 매니저에서 활성화되면 호출되는 함수.
    //____________________________________________________________________________________________________________
    void OnEnable()
    {
        // The base enable logic runs before the update loop starts, so the first BasicUpdate sees
        // a state that has already been re-enabled.
        BasicOnEnable();

        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Loops without end and yields once per frame, so BasicUpdate runs once per frame for as long
    /// as the coroutine is alive. A new loop is started on every OnEnable.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Passes each trigger contact to the shared handler, together with whichever action is
        // active at that moment.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Runs the base handling first, then rebuilds attInfos for this action, so the damage applied
    /// to colCreature reflects the current action's settings.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos, true);
    }

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Resets the common attack fields at a factor of 1 before the action-specific values below
        // overwrite the ones they need.
        BasicAttackInfo(actionInfo, 1f);

        switch (actionInfo.action)
        {
            // The touch attack is a single-hit projectile. Its hit box is 150 by 120, with the
            // center pushed forward by 150 * 0.2 = 30 units.
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            // Action1 uses a small 50 by 50 HIT_APEAR box with a centered origin. Action1_Fire
            // later switches the settings carried by that projectile to HIT_ONE.
            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 50f;
                throwInfos.ThrowSizeY = 50f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The shake runs on every ToSkill_1 hit, not only on the last one.
                creatureBasic.setShake(1.00f, 35f, 1f, true);
                // Only the hit whose trigger count equals skill1's done count gets knockback (300
                // on each axis) and the down flag. Earlier hits keep the force values set by
                // BasicAttackInfo.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 300f;
                    attInfos.addForceToY = 300f;

                    attInfos.isDownAttack = true;
                }
                break;
        }


    }

    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // Resets the common attack collider values. Only ToSkill_1 then adds a finishing setting,
        // with zero offsets and a 0.10 time value.
        BasicAttColinder();

        BattleInfos.EnumAction targetAction = actionInfo.action;
        switch (targetAction)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(0.00f, 0f), new Vector2(0.00f, 0f), false, 0.10f);
                break;
        }
    }

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        // Every case below is empty, so starting any of these actions does only what the base
        // class does.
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
        }
    }
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        // The base bookkeeping runs first. The action is then resolved: toTouch and Action1 launch
        // projectiles, and ToSkill_1 hits every target from SkillTargetSearch.
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setThrowAttack(actionInfo);
                break;
            case BattleInfos.EnumAction.Action1:
                setThrowAttack(actionInfo);
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Every case is empty, so finishing an action does only what the base class does.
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
        }
    }

    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        // Only the two dash actions do extra work here. The attack actions list each ready stage
        // but leave them empty.
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // This return exits the whole method, so the dash force is applied only once, at
                // the toReady1 stage.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) // 미리 요청해주길 기대하지말고 필요한 애가 직접 요청해라.
                    return;
                Spine.Animation anim_time = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                AddForceVelocity addForce;
                // The force lasts exactly as long as the dash animation, so the push ends together
                // with the animation.
                addForce.onTime = (anim_time.Duration);
                // The direction comes from getDashDirect applied to the creature's DashKind, and
                // the same formula is used for the back dash.
                addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForce.MaxSpeed = DashMaxSpeed;
                addForce.pastTime = 0f;
                addForce.isReducing = false;
                addForce.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForce);

                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) // 미리 요청해주길 기대하지말고 필요한 애가 직접 요청해라.
                    return;
                // Mirrors the front dash, but times the force with the back-dash animation.
                Spine.Animation anim_time1 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                AddForceVelocity addForce1;
                addForce1.onTime = (anim_time1.Duration);
                addForce1.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForce1.MaxSpeed = DashMaxSpeed;
                addForce1.pastTime = 0f;
                addForce1.isReducing = false;
                addForce1.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForce1);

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
                }
                break;
        }

    }


    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Attack settings are filled even when the PrefabManager check below fails and nothing is
        // thrown.
        setAttackInfo(actionInfo);
        if (!SingleInstance<PrefabManager>.IsInstanceNotNull())
            return;

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                {
                    ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                    // The position is taken before the offsets below are added, so it starts from
                    // the creature's own local position.
                    Vector3 targetThrowPos = creatureBasic.cachedTransform.localPosition;
                    throwObj.thisTransform.localScale = new Vector3(1, 1, 1);
                    SkeletonAnimation targetThrowSpine = throwObj.skeletonAnimation;

                    // The throw receives the owner, the action, and the buff, attack and throw
                    // settings that were just filled, before its animation and path are set.
                    throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                    targetThrowSpine.state.SetAnimation(0, "attack1_1", true);
                    // Spawns the shot 170 units up and 180 units along direct. With direct at -1,
                    // x moves by -180.
                    targetThrowPos.y += 170;
                    targetThrowPos.x += 180 * direct;
                    #region Using( 일직선 )
                    // A straight-line throw, as the region label says. The x component of the
                    // Vector2 also follows direct, so its sign matches the spawn offset.
                    throwObj.SetThrowTypeBasic(targetThrowPos, new Vector3(1, 1, 1), new Vector2(350 * direct, 30), true, 1.4f, 0);

                    #endregion

                }
                break;
            case BattleInfos.EnumAction.Action1:
                {
                    // Action1 needs a target of the other team. Without one, no projectile is
                    // created.
                    CreatureBasic target = FindFrontBackOtherTeam(false);
                    if (target != null)
                    {
                        ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                        Vector3 targetThrowPos = creatureBasic.cachedTransform.localPosition;
                        throwObj.thisTransform.localScale = new Vector3(1, 1, 1);
                        SkeletonAnimation targetThrowSpine = throwObj.skeletonAnimation;

                        throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                        targetThrowSpine.state.SetAnimation(0, "action1_1", true);

                        // The spawn point is measured from the target's pivot, not from this
                        // creature.
                        targetThrowPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(target);
                        // The spawn sits 400 units above the target and 400 units to one side:
                        // minus x for an origin-alliance creature, plus x otherwise. A target
                        // pivot at (1000, 0) therefore gives (600, 400) or (1400, 400).
                        if (creatureBasic.isOriginAliance())
                        {
                            targetThrowPos.x -= 400;
                            targetThrowPos.y += 400;
                        }
                        else
                        {
                            targetThrowPos.x += 400;
                            targetThrowPos.y += 400;
                        }
                        throwObj.SetThrowTypeBasic(targetThrowPos, new Vector3(-1, 1, 1), new Vector2(0, 0), false, 0f, 0);

                        // The projectile traces the target, and forceOnlyTarget records it.
                        // Action1_Fire reads that target back from index 0 when the
                        // "action1_2_done" event arrives.
                        throwObj.setAutoTraceDirect(target, false);
                        throwObj.forceOnlyTarget.Add(target);
                    }

                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }

    }

    #region Action_1_use_attack
    private void Action1_Fire(NoteActionInfo actionInfo, ThrowObject targetThrow)
    {
        // The target comes from the parent projectile's list, filled in setThrowAttack, not from
        // actionInfo.
        CreatureBasic target = targetThrow.forceOnlyTarget[0];
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            // A dead or missing target stops the follow-up shot, and the done count is then not
            // increased.
            if (target != null && !target.IsDead)
            {
                targetThrow.throwAction.customThrowDoneCount++; // 이벤트가 요청받는 객체가 customThrowDoneCount에 대한 설정과 reset을 하는 유일한 객체이다.

                ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                SkeletonAnimation targetThrowSpine = throwObj.skeletonAnimation;

                // These lines rewrite the parent projectile's own attack and throw settings before
                // they are passed to the new throw, so the parent also carries the HIT_ONE,
                // zero-force values afterwards.
                targetThrow.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                targetThrow.attInfos.addForceToX = 0f;
                targetThrow.attInfos.addForceToY = 0f;

                targetThrow.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                targetThrow.throwInfos.ThrowSizeX = 50f;
                targetThrow.throwInfos.ThrowSizeY = 50f;
                targetThrow.throwInfos.ThrowCenterX = 0f;
                targetThrow.throwInfos.ThrowCenterY = 0f;
                targetThrow.throwInfos.ThrowExRadious = 0f;

                // The new throw takes the parent's throwAction and buff settings, so its hits
                // count toward the original Action1.
                throwObj.setThrowInfos(creatureBasic, targetThrow.throwAction, targetThrow.buffDebuffInfos, targetThrow.attInfos, targetThrow.throwInfos);

                // The integer Random.Range excludes the upper bound, so the animation is one of
                // action1_2 to action1_5.
                string aniName = CommonNew.StrBuilder.AppendFormat("action1_{0}", UnityEngine.Random.Range(2, 6)).ToString();
                targetThrowSpine.state.SetAnimation(0, aniName, true);
                throwObj.SetThrowTypeBasic(targetThrow.thisTransform.localPosition, new Vector3(1, 1, 1), new Vector2(0, 0), true, 0f, 0);

                Vector3 targetThrowPos = targetThrow.thisTransform.localPosition;
                // The start point is jittered by -100 to 99 on each axis around the parent
                // projectile, spreading out repeated shots.
                targetThrowPos.x += Random.Range(-100, 100);
                targetThrowPos.y += Random.Range(-100, 100);

                Vector3 cTargetPosition = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(target);
                throwObj.forceOnlyTarget.Add(target);

                // The throw is placed at the jittered point after SetThrowTypeBasic, so this
                // position replaces the parent position passed there.
                throwObj.thisTransform.localPosition = targetThrowPos;
                throwObj.setAutoTraceDirect(target, false);
                // The flight time grows with the distance: 0.35 seconds times the distance divided
                // by the Action1 distance. With an Action1 distance of 1000, a 500-unit gap gives
                // 0.175 seconds, and a gap of 0 gives 0 seconds.
                float actionTime = 0.35f;
                var tdistance = Vector3.Distance(targetThrowPos, throwObj.GetTargetPos(target));
                var ratioDis = (tdistance / creatureBasic.actionDector.actionDistance.Action1);
                actionTime *= ratioDis;
                // Moves the shot from the jittered start to the target's pivot over the scaled
                // time.
                throwObj.setPoinyToMove(throwObj, target, targetThrowPos, cTargetPosition, ThrowObject.PointToPointType.Basic, 0f, 0f, actionTime, true, true);
            }
        }
    }
    #endregion

    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        // The base handling runs before the Action1 events, which are matched by exact string.
        base.SendThrowEventInfo(strEvent, targetThrow);
        switch (strEvent)
        {
            case "action1_2_done":
                // A fresh NoteActionInfo with only its action set is enough here, because
                // Action1_Fire takes its action data from the parent throw.
                NoteActionInfo na = new NoteActionInfo();
                na.action = BattleInfos.EnumAction.Action1;
                Action1_Fire(na, targetThrow);
                break;
            case "action1_2_finish":
                // Ends the projectile that raised the event. Both flags are passed as true.
                targetThrow.finishThrow(true, true);
                break;
        }
    }

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // No skill events of its own; the base handles them all.
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        // No action events of its own; the base handles them all.
        base.BasicActionEventFunc(pAction, strEvent);
    }

    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base result is ignored. Targets are the nearest creatures of the other team, counted
        // by multiAttackToSkill, with 0 and true passed through to the list search.
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
