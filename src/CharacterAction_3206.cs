/*
 * Configures another character on AutoActionDetecter, with a ranged touch attack, a buff on
 * Action1 and an area skill. Awake sets its size, movement, reaches and a throw pool, and a
 * coroutine from OnEnable calls BasicUpdate every frame. At each done point BasicActionDoneFunc
 * calls the base first. Then toTouch launches a pooled projectile through setThrowAttack, Action1
 * applies a buff/debuff to every creature getTeamList returns, and ToSkill_1 hits its range
 * targets directly without spawning a projectile. setTargetAttack rebuilds the shared attInfos
 * through setAttackInfo before applying damage to a struck creature.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

/// <summary>
/// Like the other character classes, it relies on inherited state (creatureBasic, attInfos,
/// throwInfos, direct) that its methods fill in and read back.
/// </summary>
public class CharacterAction_3206 : AutoActionDetecter {

    void Awake()
    {
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // Set after BasicAwake, so these values replace whatever that call gave the same fields.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.1f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 500;

        actionDistance.Action1 = 1000;
        // The skill reach is 700, shorter than Action1's 1000, so the skill must be closer to
        // start than Action1.
        actionDistance.Skill1 = 700;
        actionDistance.SkillMaxRange = 700;

        // Unlike a count based on an enemy total, the pool here is set up with a fixed count of 1.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }
    // Use this for initialization
    void Start () {
        BasicStart();
	}
    void OnEnable()
    {
        BasicOnEnable();

        // Starts the per-frame BasicUpdate loop. It is restarted on enable because deactivating
        // the GameObject stops its coroutines.
        StartCoroutine(UpdateRator());
    }
    /// <summary>
    /// Calls BasicUpdate once per frame; yield return null resumes on the next frame.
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
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes contacts to the base together with the action running at that moment.
        ActionTriggerEnter2D(col, activeAction);
    }
    /// <summary>
    /// For a struck creature, the base runs first, then attInfos is refilled for this action so the
    /// damage matches it, and then damage is applied.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos, true);
    }
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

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
        // Here the base done handler runs first for every action, including the skill, before any
        // per-action work.
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setThrowAttack(actionInfo);
                break;
            case BattleInfos.EnumAction.Action1:
                {
                    // Action1 collects creatures with getTeamList, passing multiAttackToAction1,
                    // and applies Action1's buff/debuff at index 1 to each one. An empty list
                    // applies nothing.
                    List<DistanceCreature> effectList = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);

                    if (effectList.Count > 0)
                    {
                        for (int i = 0; i < effectList.Count; i++)
                        {
                            CreatureBasic distCreature = effectList[i].targetCreature;

                            AddBuffDebuffTarget(distCreature, actionInfo.action, 1);
                        }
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
                {
                    // The skill's damage is applied at once through SetSkillRangeTargetAttack,
                    // with no projectile and no wait for an event.
                    SetSkillRangeTargetAttack(actionInfo);
                }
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
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        // Runs the base ready handler first; the dash cases after it push the creature once, at
        // toReady1.
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                {
                    // A dash pushes only on its first ready stage, so later stages don't add
                    // another force.
                    if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                        return;

                    // The push lasts for the dash animation's Duration, and its size is DashForce
                    // times getDashDirect for the current DashKind.
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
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
            case BattleInfos.EnumAction.ToDash_Back:
                {
                    if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                        return;

                    // Same push as the front dash, timed by the back-dash animation instead.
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
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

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
    /// Two switches run in turn. The first sets the toTouch values, and the second sets the other
    /// actions; toTouch has an empty case there, so its 100 by 150 single-hit box survives. Any
    /// action without a case keeps the values from BasicAttackInfo.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo, 1.0f);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                {
                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                    throwInfos.ThrowSizeX = 100;
                    throwInfos.ThrowSizeY = 150;
                    throwInfos.ThrowCenterX = 0;
                    throwInfos.ThrowCenterY = 0;
                    throwInfos.ThrowExRadious = 0;
                }
                break;
        }

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                {
                }
                break;
            case BattleInfos.EnumAction.Action1:
                {
                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                    // Action1 uses a HIT_APEAR throw with a 50 by 100 box, and
                    // isDontGroundTrigerAble is set to true.
                    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                    throwInfos.ThrowSizeX = 50;
                    throwInfos.ThrowSizeY = 100;
                    throwInfos.ThrowCenterX = 0;
                    throwInfos.ThrowCenterY = 0;
                    throwInfos.ThrowExRadious = 0;
                    throwInfos.isDontGroundTrigerAble = true;
                }
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                {
                    // The skill's box is 300 by 200 with its centre raised 100, no force, and
                    // isDontGroundTrigerAble set to true.
                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                    throwInfos.ThrowSizeX = 300;
                    throwInfos.ThrowSizeY = 200;
                    throwInfos.ThrowCenterX = 0;
                    throwInfos.ThrowCenterY = 100;
                    throwInfos.ThrowExRadious = 0;
                    throwInfos.isDontGroundTrigerAble = true;
                }
                break;
        }
    }
    /// <summary>
    /// Fills attInfos and throwInfos before setThrowInfos gives them to the object. Unlike a pivot
    /// from BattleDataManager, the start point here is the creature's cachedTransform local
    /// position.
    /// </summary>
    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull() == true)
        {
            Vector3 cachedPos = creatureBasic.cachedTransform.localPosition;
            float magY = Mathf.Abs(cachedPos.y);

            // The pooled object is taken and its scale reset to 1 before the action is checked, so
            // it starts from a known scale.
            ThrowObject targetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            targetThrowObj.thisTransform.localScale = new Vector3(1, 1, 1);

            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    {
                        SkeletonAnimation atkEft = targetThrowObj.skeletonAnimation;
                        targetThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // The touch projectile loops skill_1 and starts 180 up and 180 forward.
                        // With direct = 1 and the creature at (0, 0), it starts at (180, 180) and
                        // moves at (350, 20).
                        atkEft.state.SetAnimation(0, "skill_1", true);

                        cachedPos.y += 180;
                        cachedPos.x += 180 * direct;

                        targetThrowObj.SetThrowTypeBasic(cachedPos, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 20), true);
                    }
                    break;
                case BattleInfos.EnumAction.ToSkill_1:
                    {
                        SkeletonAnimation atkEft = targetThrowObj.skeletonAnimation;
                        targetThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        atkEft.state.SetAnimation(0, "skill_1", true);

                        // For ToSkill_1, y starts 150 up and each hit count adds its own offset.
                        // Hit 2 ends at +240, hit 3 at +80, hit 4 at +190, hit 5 at +90 and hit 6
                        // at +160. Hit 1, and any count outside 1 to 6, stays at +150.
                        cachedPos.y += 150;

                        switch (actionInfo.trigeredDoneCount)
                        {
                            case 1:
                                break;
                            case 2:
                                cachedPos.y += 90;
                                break;
                            case 3:
                                cachedPos.y -= 70;
                                break;
                            case 4:
                                cachedPos.y += 40;
                                break;
                            case 5:
                                cachedPos.y -= 60;
                                break;
                            case 6:
                                cachedPos.y += 10;
                                break;
                        }
                        // The object starts 150 forward and is launched flat at 250 * direct with
                        // zero vertical speed.
                        cachedPos.x += 150 * direct;

                        targetThrowObj.SetThrowTypeBasic(cachedPos, new Vector3(1f, 1f, 1f), new Vector2(250 * direct, 0), true, 0.0f);
                    }
                    break;
            }
        }
    }
    private void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                break;
        }
    }
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        // Only the base event handling applies here, since this character's skill damage is
        // applied in BasicActionDoneFunc rather than from an effect event.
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
    /// The base search runs, but its result is dropped. The list returned is
    /// getOtherTeamNearOrderList called with multiAttackToSkill, 0 and true.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
