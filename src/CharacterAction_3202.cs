/*
 * Configures one character's combat on top of AutoActionDetecter. Awake sets its size, ranged
 * attack type, movement stats and action reaches, and prepares a pool of thrown objects. A
 * coroutine started in OnEnable then calls BasicUpdate every frame. At an action's done point,
 * BasicActionDoneFunc sends toTouch, Action1 and ToSkill_1 into setThrowAttack, which fills the
 * shared attInfos and throwInfos through setAttackInfo and then launches a pooled ThrowObject that
 * carries those values. The skill's damage is deferred: its effect object raises an "actDone"
 * event in SendThrowEventInfo, and only then do the base done handler and the range attack run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

/// <summary>
/// creatureBasic, attInfos, throwInfos, buffDebuffInfos, direct and the Basic* helpers are not
/// declared in this class, so they come from AutoActionDetecter or its ancestors; every method
/// below reads or writes that inherited state.
/// </summary>
public class CharacterAction_3202 : AutoActionDetecter {
    private int randDetectCount = 0;

    void Awake()
    {
        BasicAwake(new Vector2(140, 280), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // These writes follow BasicAwake, so any value that call places in mAbility for these
        // fields is replaced here.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 650;

        // setThrowAttack divides the distance to an Action1 target by
        // creatureBasic.actionDector.actionDistance.Action1 to get the homing rate. If that is
        // this same 1000, a target 500 away gives a rate of 0.5.
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 1000;
        actionDistance.SkillMaxRange = 1000;

        // Sets up the pool that getAbleThrowObj later draws from, with a count of m_iMaxEnemyCnt +
        // 1. Awake runs before any action, so the pool exists by the first throw.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, (m_iMaxEnemyCnt + 1), true);
    }
    // Use this for initialization
    void Start () {
        BasicStart();
	}
    void OnEnable()
    {
        BasicOnEnable();

        // Starts the per-frame loop that stands in for Update. It is started again on each enable
        // because deactivating the GameObject stops its coroutines.
        StartCoroutine(UpdateRator());
    }
    /// <summary>
    /// Calls BasicUpdate once per frame for as long as the coroutine runs; yield return null
    /// resumes it on the next frame.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();

            yield return null;
        }
    }
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY,CreatureBasic enemyCreature)
    {

    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes the contact on together with activeAction, so the base can tell which running
        // action the collider belongs to.
        ActionTriggerEnter2D(col, activeAction);
    }
    /// <summary>
    /// Handles a creature that has been struck. The base handler runs first, then attInfos is
    /// rebuilt for this action, and the damage is applied from it.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // attInfos is shared by every action, so it is refilled for this action before damage is
        // applied. This keeps it from holding whatever values the last throw left in it.
        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos, true);
    }
    /// <summary>
    /// Starts from BasicAttackInfo with a 1.0 factor, then overrides fields per action. Actions
    /// with no case here keep only the base values.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo, 1.0f);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                {
                    // Touch attack: a single-hit throw with a 120 by 250 box at zero centre offset
                    // and no extra radius.
                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                    throwInfos.ThrowSizeX = 120;
                    throwInfos.ThrowSizeY = 250;
                    throwInfos.ThrowCenterX = 0;
                    throwInfos.ThrowCenterY = 0;
                    throwInfos.ThrowExRadious = 0;
                }
                break;
            case BattleInfos.EnumAction.Action1:
                {
                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                    // Action1 projectiles are single-hit with a small 40 by 40 box, and
                    // isDontGroundTrigerAble is set to true.
                    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                    throwInfos.ThrowSizeX = 40;
                    throwInfos.ThrowSizeY = 40;
                    throwInfos.ThrowCenterX = 0;
                    throwInfos.ThrowCenterY = 0;
                    throwInfos.ThrowExRadious = 0;
                    throwInfos.isDontGroundTrigerAble = true;

                    // Only Action1's fourth hit gets an extra option. It comes from
                    // BattleDataManager for this creature and action with level argument 1; hits 1
                    // to 3 add nothing.
                    switch (actionInfo.trigeredDoneCount)
                    {
                        case 4:
                            attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                            break;
                    }
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill's force settings apply only on the hit whose trigeredDoneCount equals
                // attackDoneCount.skill1. With skill1 = 3, hits 1 and 2 keep the base info, and
                // hit 3 gets a 300 by 300 BASIC force with isDownAttack set.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 300;
                    attInfos.addForceToY = 300;
                    attInfos.isDownAttack = true;
                }

                break;
        }
    }
    /// <summary>
    /// On top of BasicAttColinder, ToSkill_1 passes a 3000 by 150 vector and a 1500 by 75 vector to
    /// setAttFinish. The second vector is half the first on each axis.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                {
                    setAttFinish(new Vector2(3000, 150), new Vector2(1500, 75),false);
                }
                break;
        }
    }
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
        }
    }
    /// <summary>
    /// toTouch and Action1 call the base done handler and then throw. ToSkill_1 only spawns its
    /// effect here, because its base done handler runs later from SendThrowEventInfo on "actDone".
    /// Any other action, dashes included, does nothing here, not even the base call.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                base.BasicActionDoneFunc(ref actionInfo);
                setThrowAttack(actionInfo);
                break;
            case BattleInfos.EnumAction.Action1:
                {
                    base.BasicActionDoneFunc(ref actionInfo);

                    setThrowAttack(actionInfo);
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // No base call for the skill here; see the "actDone" case in SendThrowEventInfo.
                setThrowAttack(actionInfo);
                break;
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
        }
    }
    /// <summary>
    /// The base handler always runs first. Only the two dash actions then add work, pushing the
    /// creature at their first ready stage.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                {
                    // Only toReady1 applies the push, so later ready stages of the same dash don't
                    // stack another force on it.
                    if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                        return;

                    // The push lasts for the front-dash animation's Duration, so a longer
                    // animation means a longer push.
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity forceInfo;
                    forceInfo.onTime = anim.Duration;
                    // The force size is DashForce multiplied by getDashDirect for the creature's
                    // current DashKind, capped by DashMaxSpeed.
                    forceInfo.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    forceInfo.MaxSpeed = DashMaxSpeed;
                    // The push starts with zero elapsed time, with isReducing and
                    // isPreventAutoStop both false.
                    forceInfo.pastTime = 0.0f;
                    forceInfo.isReducing = false;
                    forceInfo.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(forceInfo);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                {
                    if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                        return;

                    // Same push as the front dash, but timed by the back-dash animation. Its
                    // direction still comes from getDashDirect and DashKind, not from which case
                    // this is.
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity forceInfo;
                    forceInfo.onTime = anim.Duration;
                    forceInfo.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    forceInfo.MaxSpeed = DashMaxSpeed;
                    forceInfo.pastTime = 0.0f;
                    forceInfo.isReducing = false;
                    forceInfo.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(forceInfo);
                }
                break;
            case BattleInfos.EnumAction.toTouch:
                {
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
                }
                break;
            case BattleInfos.EnumAction.Action1:
                {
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
                }
                break;
            case BattleInfos.EnumAction.Action2:
                {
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
                }
                break;
            case BattleInfos.EnumAction.Action3:
                {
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
                }
                break;
            case BattleInfos.EnumAction.Action4:
                {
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
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                {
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
                }
                break;
        }
    }
    /// <summary>
    /// Fills attInfos and throwInfos first, because setThrowInfos gives them to the thrown object.
    /// Then, if the PrefabManager singleton exists, takes a pooled ThrowObject and places and
    /// launches it for the action.
    /// </summary>
    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        // With no PrefabManager instance no throw is made, though attInfos and throwInfos have
        // already been updated above.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull() == true)
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    {
                        ThrowObject targetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                        Vector3 cachedPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(creatureBasic);
                        // Scale is reset to 1 every time an object is taken from the pool.
                        targetThrowObj.thisTransform.localScale = new Vector3(1, 1, 1);

                        SkeletonAnimation atkEft = targetThrowObj.skeletonAnimation;

                        targetThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                        // The touch projectile loops attack1_1 on track 0 while it is alive.
                        atkEft.state.SetAnimation(0, "attack1_1", true);

                        // The start point is the creature's pivot, raised 50 and moved 170
                        // forward. direct flips both the x offset and the 350 x speed, so with
                        // direct = -1 the start is x - 170 and the velocity is (-350, 30).
                        cachedPos.y += 50;
                        cachedPos.x += 170 * direct;

                        targetThrowObj.SetThrowTypeBasic(cachedPos, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 30), true);
                    }
                    break;
                case BattleInfos.EnumAction.Action1:
                    {
                        // Action1 fires only if FindFrontBackOtherTeam(true) returns a creature.
                        // With none, no object is taken from the pool and nothing is thrown.
                        CreatureBasic nearTarget = FindFrontBackOtherTeam(true);

                        if (nearTarget != null)
                        {
                            ThrowObject targetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                            Vector3 cachedPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(creatureBasic);
                            targetThrowObj.thisTransform.localScale = new Vector3(1, 1, 1);

                            SkeletonAnimation atkEft = targetThrowObj.skeletonAnimation;

                            targetThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                            atkEft.state.SetAnimation(0, "action1_1", true);

                            // The rate is the distance from the pivot to the target divided by the
                            // Action1 reach, e.g. 500 / 1000 = 0.5 and 1500 / 1000 = 1.5. The
                            // distance is measured before the per-hit offsets below are added to
                            // cachedPos.
                            float trackingMoveRate = 1f;
                            float dist = Vector3.Distance(cachedPos, targetThrowObj.GetTargetPos(nearTarget));
                            float rate = dist / creatureBasic.actionDector.actionDistance.Action1;
                            trackingMoveRate *= rate;

                            // Every Action1 hit passes a zero velocity to SetThrowTypeBasic; the
                            // setPoinyToMove call after it is given nearTarget, the start point
                            // and the tracking rate.
                            Vector2 dirVec = new Vector2(0, 0);

                            // Each of the four hits has its own start and path. Hit 1 starts 400
                            // forward and 50 up at scale 1.3 on a Basic path. Hit 2 starts 200
                            // forward and 100 up at 1.1 on MoveUp with 100. Hit 3 starts 200
                            // forward and 70 down at 1.1 on MoveDown with 100. Hit 4 starts 200
                            // forward and 20 up at scale 1 on Basic. Any other count gets its
                            // infos and animation set here but is never placed or launched.
                            switch (actionInfo.trigeredDoneCount)
                            {
                                case 1:
                                    {
                                        Vector3 scale = new Vector3(1.3f, 1.3f, 1f);
                                        cachedPos.y += 50;
                                        cachedPos.x += 400 * direct;
                                        targetThrowObj.SetThrowTypeBasic(cachedPos, scale, dirVec, true, 0.0f);
                                        targetThrowObj.setPoinyToMove(
                                            targetThrowObj,
                                            nearTarget,
                                            cachedPos,
                                            new Vector3(0, 0, 0),
                                            ThrowObject.PointToPointType.Basic,
                                            0.0f,
                                            0.0f,
                                            trackingMoveRate,
                                            true,
                                            true);
                                    }
                                    break;
                                case 2:
                                    {
                                        Vector3 scale = new Vector3(1.1f, 1.1f, 1f);
                                        cachedPos.y += 100;
                                        cachedPos.x += 200 * direct;
                                        targetThrowObj.SetThrowTypeBasic(cachedPos, scale, dirVec, true, 0.0f);
                                        targetThrowObj.setPoinyToMove(
                                            targetThrowObj,
                                            nearTarget,
                                            cachedPos,
                                            new Vector3(0, 0, 0),
                                            ThrowObject.PointToPointType.MoveUp,
                                            100.0f,
                                            0.0f,
                                            trackingMoveRate,
                                            true,
                                            true);
                                    }
                                    break;
                                case 3:
                                    {
                                        Vector3 scale = new Vector3(1.1f, 1.1f, 1f);
                                        cachedPos.y -= 70;
                                        cachedPos.x += 200 * direct;
                                        targetThrowObj.SetThrowTypeBasic(cachedPos, scale, dirVec, true, 0.0f);
                                        targetThrowObj.setPoinyToMove(
                                            targetThrowObj,
                                            nearTarget,
                                            cachedPos,
                                            new Vector3(0, 0, 0),
                                            ThrowObject.PointToPointType.MoveDown,
                                            100.0f,
                                            0.0f,
                                            trackingMoveRate,
                                            true,
                                            true);
                                    }
                                    break;
                                case 4:
                                    {
                                        Vector3 scale = new Vector3(1f, 1f, 1f);
                                        cachedPos.y += 20;
                                        cachedPos.x += 200 * direct;
                                        targetThrowObj.SetThrowTypeBasic(cachedPos, scale, dirVec, true, 0.0f);
                                        targetThrowObj.setPoinyToMove(
                                            targetThrowObj,
                                            nearTarget,
                                            cachedPos,
                                            new Vector3(0, 0, 0),
                                            ThrowObject.PointToPointType.Basic,
                                            0.0f,
                                            0.0f,
                                            trackingMoveRate,
                                            true,
                                            true);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case BattleInfos.EnumAction.ToSkill_1:
                    {
                        // The skill also needs a target from FindFrontBackOtherTeam. Without one
                        // no effect is spawned, so this throw never sends "actDone", and the
                        // deferred base done handler and range attack don't run for it.
                        CreatureBasic nearTarget = FindFrontBackOtherTeam(true);

                        if (nearTarget != null)
                        {
                            ThrowObject targetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                            Vector3 cachedPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(creatureBasic);
                            targetThrowObj.thisTransform.localScale = new Vector3(1, 1, 1);

                            SkeletonAnimation atkEft = targetThrowObj.skeletonAnimation;
                            targetThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                            // The skill effect plays "skill" once instead of looping, and
                            // IgnoreTimeScale is set to true on it.
                            atkEft.state.SetAnimation(0, "skill", false);
                            atkEft.IgnoreTimeScale = true;

                            // The effect art gets x scale -1 when the creature faces right and 1
                            // otherwise. It is then placed at the creature's own local position
                            // rather than its pivot and is not launched through SetThrowTypeBasic.
                            if (creatureBasic.facingRight == true)
                            {
                                targetThrowObj.cachedTransform.localScale = new Vector3(-1, 1, 1);
                            }
                            else
                            {
                                targetThrowObj.cachedTransform.localScale = new Vector3(1, 1, 1);
                            }
                            targetThrowObj.cachedTransform.localPosition = creatureBasic.creatureTransform.localPosition;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The base handles the event first. The event is then matched against the action stored on the
    /// throw object that raised it.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        switch (targetThrow.throwAction.action)
        {
            case BattleInfos.EnumAction.Action1:
                switch (strEvent)
                {
                    // On "action1_2_finish" an Action1 projectile switches to looping action1_3 on
                    // track 0.
                    case "action1_2_finish":
                        targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_3", true);
                        break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (strEvent)
                {
                    case "actDone":
                        {
                            // Here the skill completes late. The base done handler gets the
                            // throw's stored action by ref, so any change it makes is written back
                            // to targetThrow.throwAction. SetSkillRangeTargetAttack then hits the
                            // targets for that action.
                            base.BasicActionDoneFunc(ref targetThrow.throwAction);

                            SetSkillRangeTargetAttack(targetThrow.throwAction);
                        }
                        break;
                }
                break;
        }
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
    /// The base search still runs, but its result is dropped. The list returned is
    /// getOtherTeamNearOrderList called with multiAttackToSkill, 0 and true.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
