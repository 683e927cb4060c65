/*
 * Drives one creature's default touch attack, Action1 and skill in battle by reacting to Spine
 * animation events and to the action lifecycle callbacks of AutoActionDetecter. Awake overwrites
 * the creature's movement stats, copies the action and skill ranges, finds the throw pivot bones
 * and pre-pools throw objects sized by the "throw" and "skill_bg" events it finds.
 * BasicActionStartFunc stores the running action in currentAct and fills disCreatures with
 * targets. The later AniEvent, ready, done and finish callbacks read that state to spawn, launch
 * and pull objects and to build attack info, so the start callback must run before that action's
 * events. ThrowObjEventHandler remembers the last throw-style event so that a later "throw_off"
 * event knows how to launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Spine;
using System.Text.RegularExpressions;


public class CharacterAction_Default : AutoActionDetecter
{
    protected CreatureSkill mSkill = null;
    protected CreatureAction mAction = null;
    /// <summary>
    /// Keeps the most recent throw-style event name seen in AniEvent; "throw_off" handling reads
    /// its type, which may come from an earlier event in the same animation.
    /// </summary>
    ThrowObjEventHandler throwObjEventHandler = new ThrowObjEventHandler();
    /// <summary>
    /// Maps the number parsed from a "throw_onN" event to the object spawned for it, so the
    /// matching "throw_offN" launches that same object; a repeated number replaces the entry, and
    /// nothing here removes entries.
    /// </summary>
    Dictionary<int, ThrowObject> dicThrow = new Dictionary<int, ThrowObject>();
    /// <summary>
    /// Shared target list that SetDiscreature and SkillTargetSearch clear and refill; the instant
    /// throws, PullingObj and the Action1 done step all read it.
    /// </summary>
    List<DistanceCreature> disCreatures = new List<DistanceCreature>();
    /// <summary>
    /// Pivot bones found by name in InitThrowObj, indexed by the event number minus one, so
    /// "throw_on1" attaches to element 0.
    /// </summary>
    List<Bone> throwPivotList;
    Bone pivotAnchor;
    Bone pivotPull;

    /// <summary>
    /// Handle of the running pull coroutine, kept so AniEnd can stop it; the "end" pull event sets
    /// it back to null.
    /// </summary>
    private Coroutine pullObjRoutine;

    /// <summary>
    /// Action passed to the last BasicActionStartFunc; the animation event handlers use it to build
    /// attack and throw info.
    /// </summary>
    NoteActionInfo currentAct;
    /// <summary>
    /// Sets a fixed move force of 20, max speed 1.5, one attack and no fly height, whatever the
    /// ability data held, then copies the action and skill target ranges into actionDistance for
    /// the detecter.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(200f, 260f), new Vector2(0.0f, 0f));
        InitThrowObj();
        BasicAttType(creatureBasic.ability.clonedInfoData.creatureSubInfo.AiType, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        creatureBasic.ability.mAbility.nBasicRange = creatureBasic.ability.clonedInfoData.creatureSubInfo.Range;
        // Only the first entry of mActionList and mSkill1 drive Action1 and ToSkill_1 in this
        // class.
        mAction = creatureBasic.ability.mActionList[0];
        mSkill = creatureBasic.ability.mSkill1;
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.5f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        mSkill.InitInBattle(this);
        mAction.InitInBattle(this);
        //init info
        actionDistance.Action1 = mAction.targetType.Range;
        actionDistance.Skill1 = mSkill.targetType.Range;
        actionDistance.SkillMaxRange = mSkill.targetType.Range;
    }

    void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Inserts or replaces the object stored for an event number.
    /// </summary>
    void UpdateIndexThrowObj(int _index, ThrowObject _th)
    {
        if (dicThrow.ContainsKey(_index))
            dicThrow[_index] = _th;
        else
            dicThrow.Add(_index, _th);
    }

    /// <summary>
    /// Counts how many throw-related events the attack1, action1 and skill animations contain so
    /// PrefabManager can pre-create that many throw objects. The same throwEvent collector is
    /// passed to all three lookups, and its Count is read only after the last one, together with
    /// skillBG. If the total is zero, no pool is set up.
    /// </summary>
    void InitThrowObj()
    {
        throwPivotList = creatureBasic.skeletonAnimation.FindBone("throw_start_pivot");
        pivotAnchor = creatureBasic.skeletonAnimation.FindBonsOne(new SkeletonAnimation.BonsParam("pivot_anchor"));
        pivotPull = creatureBasic.skeletonAnimation.FindBonsOne(new SkeletonAnimation.BonsParam("pivot_pull"));

        KeyValue throwEvent = new KeyValue("throw");
        KeyValue skillBG = new KeyValue("skill_bg");

        creatureBasic.skeletonAnimation.state.FindSpineEvent("attack1", throwEvent);
        creatureBasic.skeletonAnimation.state.FindSpineEvent("action1", throwEvent);
        creatureBasic.skeletonAnimation.state.FindSpineEvent("skill", throwEvent, skillBG);
        int throwCnt = throwEvent.Count + skillBG.Count;
        if (throwCnt != 0)
            SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, throwCnt, true);
    }


    /// <summary>
    /// Ignores events from any animation other than attack1, action1, skill and skill_ready. Every
    /// accepted event first goes to the handler's setter, which keeps only throw-style names. The
    /// Contains checks then handle the throw_on, throw_off and pivot_pull events, and the switch
    /// below also runs for exact names such as "throw_instant" and "skill_bg".
    /// </summary>
    public override void AniEvent(Spine.AnimationState state, int trackIndex, string aniEvent)
    {
        string aniName = state.GetAniName(trackIndex);

        switch (aniName)
        {
            case "attack1":
            case "action1":
            case "skill":
            case "skill_ready":
                break;
            default: return;
        }


        throwObjEventHandler.AniEvent = aniEvent;
        // Builds attack info before spawning, because MakeThrowObj copies attInfos and throwInfos
        // into the new object; the object then follows its pivot bone until its throw_off event.
        if (aniEvent.Contains("throw_on"))
        {
            setAttackInfo(currentAct);
            ThrowObject throwObj = MakeThrowObj(aniName, aniEvent, true);
            // Strips every non-digit and parses what is left, so "throw_on2" gives 2 and pivot
            // index 1; a name with no digits leaves an empty string, and int.Parse throws on it.
            string parseIndexStr = System.Text.RegularExpressions.Regex.Replace(aniEvent, @"\D", string.Empty);
            int parseIndex = int.Parse(parseIndexStr);
            throwObj.StartFollowTargetPivot(throwPivotList[parseIndex - 1], skeletonAnimation.cachedTransform, this);
            UpdateIndexThrowObj(parseIndex, throwObj);
        }
        else if (aniEvent.Contains("throw_off"))
        {
            string parseIndexStr = System.Text.RegularExpressions.Regex.Replace(aniEvent, @"\D", string.Empty);
            int parseIndex = int.Parse(parseIndexStr);

            // A throw_off whose number never had a throw_on, or whose object was never stored, is
            // ignored.
            if (!dicThrow.ContainsKey(parseIndex))
                return;


            ThrowObject throwObj = dicThrow[parseIndex];

            throwObj.ExcuteAct();

            switch (throwObjEventHandler.AniEventType)
            {
                case ThrowObjEventHandler.ThrowType.Straight:
                    // Straight launch at 350 units horizontally in the facing direction (direct)
                    // and 30 upward.
                    throwObj.SetThrowTypeBasic(new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f), true, 1.4f);
                    break;
                case ThrowObjEventHandler.ThrowType.Curve:
                    {
                        // Curve launch raises the vertical part with the log of the distance to
                        // the nearest creature: for distance 100, ln 100 ≈ 4.6, so y ≈ 161. A
                        // distance under 1 gives a negative y. With no creature found, y stays 30.
                        List<DistanceCreature> targetOrgList = getTeamNear(1);
                        Vector3 throwAngle = new Vector3(350f * direct, 30f, 0);
                        if (targetOrgList.Count >= 1)
                        {
                            DistanceCreature a = targetOrgList[0];
                            throwAngle.y = Mathf.Log(a.distance) * 35f;
                        }
                        throwObj.SetThrowTypeBasic(new Vector3(1f, 1f, 1f), throwAngle, true, 4.0f);
                    }
                    break;
                case ThrowObjEventHandler.ThrowType.Chase:
                    {
                        // Chase turns the object toward the nearest creature's position plus 0.5
                        // up and launches it at 400 along its forward axis. With no creature
                        // found, it keeps its current facing.
                        List<DistanceCreature> targetOrgList = getTeamNear(1);
                        Vector3 throwAngle = new Vector3(350f, 30f, 0);
                        if (targetOrgList.Count >= 1)
                        {
                            DistanceCreature a = targetOrgList[0];
                            throwObj.cachedTransform.LookAt(a.targetCreature.cachedTransform.position + Vector3.up * 0.5f);
                        }
                        throwObj.SetThrowTypeBasic(new Vector3(1f, 1f, 1f), throwObj.cachedTransform.forward * 400f, true);
                    }
                    break;
            }
        }
        else if (aniEvent.Contains("pivot_pull"))
        {
            // The digits in the event set the pull strength: values of 50 or more are multiplied
            // by 10, so 30 stays 30 and 60 becomes 600, before PullingObj multiplies by 20 again
            // (600 or 12000). Any earlier pull started by name is stopped first, so only one pull
            // runs at a time.
            if (aniEvent.Contains("start"))
            {
                string pullValueStr = System.Text.RegularExpressions.Regex.Replace(aniEvent, @"\D", string.Empty);
                int pullValue = int.Parse(pullValueStr);

                StopCoroutine("PullingObj");

                if (pullValue >= 50)
                    pullValue *= 10;

                pullObjRoutine = StartCoroutine("PullingObj", pullValue);
            }
            else if (aniEvent.Contains("end"))
            {
                pullObjRoutine = null;
                
                StopCoroutine("PullingObj");
            }
        }

        switch (aniEvent)
        {
            // For an attack animation, one stand-trigger object is dropped at the pivot of the
            // nearest opposing creature, found within range 1000. If there is none, nothing is
            // spawned. For other animations, one object is dropped at each creature in
            // disCreatures.
            case "throw_instant":
                {
                    setAttackInfo(currentAct);
                    if (aniName.Contains("attack"))
                    {
                        List<DistanceCreature> teamFariorityList = getOtherTeamNearOrderList(1, 1000, true);
                        if (teamFariorityList.Count == 0)
                            return;

                        Vector3 pos;
                        DistanceCreature nearByCreature = teamFariorityList[0];
                        pos = nearByCreature.targetCreature.PivotPos;
                        // throwKind must be set before MakeThrowObj, which copies throwInfos into
                        // the object.
                        throwInfos.throwKind = ThrowObject.THROW_KIND.STAND_TRIGER;

                        ThrowObject throwObj = MakeThrowObj(aniName, aniEvent, false);
                        throwObj.cachedTransform.localPosition = pos;
                        throwObj.SetThrowTypeBasic(new Vector3(1f, 1f, 1f), new Vector2(0f, 0f), true);
                    }
                    else
                    {
                        foreach (DistanceCreature dis in disCreatures)
                        {
                            Vector3 pos = dis.targetCreature.PivotPos;

                            throwInfos.throwKind = ThrowObject.THROW_KIND.STAND_TRIGER;

                            ThrowObject throwObj = MakeThrowObj(aniName, aniEvent, false);
                            throwObj.cachedTransform.localPosition = pos;
                            throwObj.SetThrowTypeBasic(new Vector3(1f, 1f, 1f), new Vector2(0f, 0f), true);
                        }
                    }

                }
                break;
            // Shows the skill background: a pooled object plays "skill_bg" once. It ignores the
            // time scale so it keeps animating during a skill pause. It is drawn at the
            // skill-background sort order and placed at the camera's x and y with z forced to 0.
            case "skill_bg":
                {
                    setAttackInfo(currentAct);

                    ThrowObject frame_bg = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                    SkeletonAnimation skeletonAniForText = frame_bg.skeleton;
                    frame_bg.setThrowInfos(creatureBasic, currentAct, null, attInfos, throwInfos);
                    skeletonAniForText.state.SetAnimation(0, "skill_bg", false);
                    skeletonAniForText.IgnoreTimeScale = true;

                    skeletonAniForText.cachedRenderer.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderSkillBg;
                    Vector3 tPos = followCamera.cachedTransform.localPosition;
                    tPos.z = 0;
                    frame_bg.cachedTransform.localPosition = tPos;
                    frame_bg.cachedTransform.localScale = new Vector3(1, 1, 1);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Takes a pooled throw object, gives it the current action, buff, attack and throw info, and
    /// plays the animation named after the source animation with "_1" added ("skill" becomes
    /// "skill_1"), looping when bloop is true.
    /// </summary>
    ThrowObject MakeThrowObj(string aniName, string aniEvent, bool bloop)
    {
        StringBuilder loopName = CommonNew.StrBuilder;
        loopName.Append(aniName);
        loopName.Append("_1");

        string temp = loopName.ToString();

        ThrowObject cloneGo = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
        SkeletonAnimation ske = cloneGo.skeletonAnimation;
        cloneGo.setThrowInfos(creatureBasic, currentAct, buffDebuffInfos, attInfos, throwInfos);
        ske.state.SetAnimation(0, temp, bloop);
        return cloneGo;
    }

    /// <summary>
    /// Each frame until stopped, or at once if the pivot_pull bone is missing, moves the targets in
    /// disCreatures toward the pull bone. A target is skipped when no front creature is found this
    /// frame, when it is null, or when it has the Anchor unable status. It moves only when the pull
    /// direction's x sign matches its side (1 for the origin alliance, -1 otherwise). The speed is
    /// pullValue units per second of unscaled time, so pulling continues while the game is
    /// time-paused.
    /// </summary>
    IEnumerator PullingObj(int pullValue)
    {
        pullValue *= 20;
        while (true)
        {
            if (pivotPull == null)
                break;

            // 정면에 몬스터가 없으면 다른 몬스터 끌어당기기 없음.
            CreatureBasic cbFirst = FindFrontBackMyTeam(true, true);

            Vector3 anchorWorldPos = pivotPull.GetWorldPosition(skeletonAnimation.cachedTransform);
            for (int i = 0; i < disCreatures.Count; i++)
            {
                if (cbFirst == null || disCreatures[i].targetCreature == null || disCreatures[i].targetCreature.IsUnableStatus(UnableStatus.Anchor))
                    continue;

                Vector3 dir = (anchorWorldPos - disCreatures[i].targetCreature.cachedTransform.position).normalized;
                int direct = disCreatures[i].targetCreature.isOriginAliance() ? 1 : -1;

                if (direct * dir.x > 0)
                    disCreatures[i].targetCreature.cachedTransform.localPosition += dir * pullValue * Time.unscaledDeltaTime;

                // 가장 가까운 몬스터 10_0
                float xDist = cbFirst.cachedTransform.localPosition.x - disCreatures[i].targetCreature.cachedTransform.localPosition.x;
                if (direct == 1)
                {
                    if (xDist > direct * 100)
                        continue;
                }
                else
                {
                    if (xDist < direct * 100)
                        continue;
                }

                Vector3 subPos = disCreatures[i].targetCreature.cachedTransform.localPosition;
                subPos.x = cbFirst.cachedTransform.localPosition.x - 100 * direct;
                disCreatures[i].targetCreature.cachedTransform.localPosition = subPos;
            }

            yield return null;
        }
    }


    /// <summary>
    /// Starts a per-frame loop that calls BasicUpdate for as long as the coroutine runs, instead of
    /// using Update.
    /// </summary>
    void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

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

    /// <summary>
    /// Forwards the trigger hit together with the currently active action to the shared detecter
    /// logic.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// After the base handling, rebuilds attInfos for the given action so its damage multiplier and
    /// knock-down force are current, then damages the hit creature with them.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(this.attInfos, true);
    }

    /// <summary>
    /// Records the action for later animation events. A touch gives a 50-unit push in the facing
    /// direction, and Action1 and ToSkill_1 refill disCreatures from their own target types for the
    /// throws and pulls that follow.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);
        currentAct = actionInfo;

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0.0f), true, 1, 0f);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0.0f), true, 1, 0f);

                break;

            case BattleInfos.EnumAction.Action1:
                SetDiscreature(mAction.targetType);
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                {
                    SetDiscreature(mSkill.targetType);
                }
                break;
        }
    }

    /// <summary>
    /// When an action's hit moment is reached, a touch sets up its attack collider, the skill hits
    /// its range targets, and Action1 passes the targets gathered at start to
    /// SkillSearchTargetAttack.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                {
                    setAttColinder(actionInfo);
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                {
                    SetSkillRangeTargetAttack(actionInfo);
                }
                break;

            case BattleInfos.EnumAction.Action1:
                creatureBasic.actionDector.SkillSearchTargetAttack(disCreatures, actionInfo);
                break;
        }
    }
    /// <summary>
    /// Stops a pull that is still running when any animation ends, so a missing "end" event cannot
    /// leave targets being pulled.
    /// </summary>
    public override void AniEnd(Spine.AnimationState state, int trackIndex)
    {
        base.AniEnd(state, trackIndex);

        if (pullObjRoutine != null)
            StopCoroutine(pullObjRoutine);
    }

    public override void SkillTimePauseOffEvent()
    {
        mSkill.ExcuteEtc();
    }

    /// <summary>
    /// Only Action1 has a follow-up when an action finishes: it runs the action's ExcuteEtc.
    /// </summary>
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);
        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;
            case BattleInfos.EnumAction.Action1:
                mAction.ExcuteEtc();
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
    /// On the first ready stage of a front or back dash, applies a force for the length of the
    /// matching dash animation. The force is DashForce scaled by getDashDirect for the creature's
    /// dash kind, and speed is capped at DashMaxSpeed.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                {
                    if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                    {
                        Spine.Animation dashAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                        AddForceVelocity addTemp;
                        addTemp.onTime = dashAni.Duration;
                        addTemp.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                        addTemp.MaxSpeed = DashMaxSpeed;
                        addTemp.pastTime = 0.0f;
                        addTemp.isReducing = false;
                        addTemp.isPreventAutoStop = false;
                        creatureBasic.setAddForceVelocity(addTemp);
                    }
                }

                break;
            case BattleInfos.EnumAction.ToDash_Back:
                {
                    if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                    {
                        Spine.Animation dashAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                        AddForceVelocity addTemp;
                        addTemp.onTime = dashAni.Duration;
                        addTemp.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                        addTemp.MaxSpeed = DashMaxSpeed;
                        addTemp.pastTime = 0.0f;
                        addTemp.isReducing = false;
                        addTemp.isPreventAutoStop = false;
                        creatureBasic.setAddForceVelocity(addTemp);
                    }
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
    /// After the base collider setup, sizes the finishing hit box per action. A melee touch box is
    /// the basic range plus 350 wide, so range 150 gives 500 by 400 at offset (105, 200). A ranged
    /// touch gets no box here.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                if (creatureBasic.attType != ENUM_ATTACK_TYPE.RANGE)
                    setAttFinish(new Vector2(creatureBasic.ability.mAbility.nBasicRange + 350, 400f), new Vector2(350f * 0.3f, 200f), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(350, 400f), new Vector2(375f, 200f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(500, 400f), new Vector2(275f, 200f), false, 0.1f);
                break;
        }
    }

    /// <summary>
    /// Fills attInfos and throwInfos for the given action. A ranged touch becomes a single-hit 100
    /// by 100 arrow projectile. Action1 and the skill split a total multiplier of 5 over their hit
    /// counts: 4 hits give 1.25 per hit, and a hit count of 0 gives an infinite multiplier. Only
    /// the final hit, when trigeredDoneCount equals the count, adds a knock-down force of DownPower
    /// × 16 on x and × 10 on y (DownPower 2 gives 32 and 20).
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                BasicAttackInfo(actionInfo, 1f);
                if (creatureBasic.attType == ENUM_ATTACK_TYPE.RANGE)
                {
                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                    throwInfos.ThrowSizeX = 100;
                    throwInfos.ThrowSizeY = 100;
                    throwInfos.ThrowCenterX = 0;
                    throwInfos.ThrowCenterY = 0;
                    throwInfos.ThrowExRadious = 0;
                    throwInfos.isArrowAngle = true;
                }
                break;
            case BattleInfos.EnumAction.Action1:
                {
                    BasicAttackInfo(actionInfo, 1.0f / creatureBasic.attackDoneCount.action1 * 5.0f);
                    if (mAction.DownPower > 0 && actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.action1)
                    {
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = mAction.DownPower * 16f;
                        attInfos.addForceToY = mAction.DownPower * 10;
                        attInfos.isDownAttack = true;
                    }
                }
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                {
                    BasicAttackInfo(actionInfo, 1.0f / creatureBasic.attackDoneCount.skill1 * 5.0f);
                    if (mSkill.DownPower > 0 && actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                    {
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = mSkill.DownPower * 16f;
                        attInfos.addForceToY = mSkill.DownPower * 10;
                        attInfos.isDownAttack = true;
                    }
                }
                break;
        }
    }
    void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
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

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
    }

    /// <summary>
    /// When a thrown object reports "actDone", calls the base done step directly, not this class's
    /// override, so the touch and Action1 branches above do not run; then applies the skill range
    /// attack for the throw's own action.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);
        switch (strEvent)
        {
            case "actDone":
                {
                    base.BasicActionDoneFunc(ref targetThrow.throwAction);
                    SetSkillRangeTargetAttack(targetThrow.throwAction);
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
    /// The base search result is discarded. disCreatures is replaced by up to Cnt targets of the
    /// skill's target type, and the returned list is the one also stored in skillRangeTargetList.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        disCreatures.Clear();
        skillRangeTargetList = getTargets(mSkill.targetType, mSkill.targetType.Cnt, 0, true);
        disCreatures.AddRange(skillRangeTargetList);
        return skillRangeTargetList;
    }

    /// <summary>
    /// Returns the shared field itself, so a later clear or refill changes what the caller holds.
    /// </summary>
    List<DistanceCreature> SetDiscreature(TargetType _type)
    {
        disCreatures.Clear();
        disCreatures.AddRange(getTargets(_type, _type.Cnt, 0, true));
        return disCreatures;
    }

    /// <summary>
    /// Pairs an event name with an initially empty list that FindSpineEvent is given to fill; Count
    /// is the size of that list.
    /// </summary>
    public class KeyValue
    {
        public KeyValuePair<string, List<string>> keyVlaues;
        public KeyValue(string key)
        {
            this.keyVlaues = new KeyValuePair<string, List<string>>(key, new List<string>());
        }
        public int Count
        {
            get
            {
                return this.keyVlaues.Value.Count;
            }
        }
    }
}

/// <summary>
/// Records the last event name that contains one of the four throw-style substrings; other names
/// leave the stored value unchanged.
/// </summary>
public class ThrowObjEventHandler
{
    public ThrowObjEventHandler() { }

    string aniEvent;
    public string AniEvent
    {
        set
        {
            if (value.Contains("throw_curve") || value.Contains("throw_straght") || value.Contains("throw_chase") || value.Contains("throw_bg"))
                aniEvent = value;
        }
    }

    /// <summary>
    /// Matches the stored name exactly, so a name stored only because it contains a substring, such
    /// as "throw_curve_1", falls through. An unset name also falls through, and both give Straight.
    /// </summary>
    public ThrowType AniEventType
    {
        get
        {
            switch (aniEvent)
            {
                case "throw_straght":
                    return ThrowType.Straight;
                case "throw_curve":
                    return ThrowType.Curve;
                case "throw_chase":
                    return ThrowType.Chase;
                case "throw_bg":
                    return ThrowType.Bg;
            }

            return ThrowType.Straight;
        }
    }

    /// <summary>
    /// AniEvent has no launch branch for Bg, so a throw_off under Bg only runs the object's
    /// ExcuteAct.
    /// </summary>
    public enum ThrowType
    {
        Straight,
        Curve,
        Chase,
        Bg,
    }
}
