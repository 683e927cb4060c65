/*
 * Drives a ranged battle character whose basic attack is a thrown projectile, while its Action1
 * and skill work by applying buffs or debuffs to listed targets. Awake sets its stats and
 * registers both throw and effect objects with PrefabManager, and OnEnable starts a per-frame
 * BasicUpdate loop. In BasicActionDoneFunc, toTouch fires the projectile built from setAttackInfo.
 * Action1 buffs or debuffs each creature from getTeamList and plays an effect on it, and ToSkill_1
 * does the same without the effect. The numbers of targets for both come from GetEtcTargetCount,
 * and so does the target count in SkillTargetSearch.
 */
using System.Collections.Generic;
using static BattleInfos;
using UnityEngine;
public class CharacterAction_7304 : AutoActionDetecter
{
    private int randDetectCount;

    /// <summary>
    /// Unity calls Awake before OnEnable and Start, so these stats are set before the shared start
    /// and update code runs.
    /// </summary>
    private void Awake()
    {
        BasicAwake(new Vector2(140f, 240f), new Vector2(0f, 0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        // nBasicRange and actionDistance.Action1 are both 600; change them together when tuning
        // range.
        creatureBasic.ability.mAbility.nBasicRange = 600;
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 0;
        actionDistance.SkillMaxRange = 0;
        // Throw objects serve setThrowAttack, and effect objects serve the Action1 branch of
        // BasicActionDoneFunc. Both are registered here so getAbleThrowObj and getAbleEffectObj
        // have something to hand out.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 3, true);
        SingleInstance<PrefabManager>.Instance.InitEffectDic(creatureBasic, creatureBasic.ability, 5);
    }

    private void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Because Unity stops coroutines when the GameObject is deactivated, every activation starts a
    /// new update loop here.
    /// </summary>
    private void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// BasicUpdate runs once per frame; yield return null waits for the next frame before looping.
    /// </summary>
    private System.Collections.IEnumerator UpdateRator()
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
    /// Collisions are handed to the shared handler together with activeAction, the action playing
    /// when contact happens.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// The base call runs first, and attInfos is then rebuilt for this action before setDamaged
    /// reads it. attInfos is shared, so reversing the last two lines would deal the previous
    /// action's payload.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    /// <summary>
    /// Only toTouch changes anything after BasicAttackInfo; Action1 and ToSkill_1 keep the common
    /// values it lays down.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 250f;
                // Derived from the width: 150 * 0.5 = 75, so the center follows any change to
                // ThrowSizeX.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            case EnumAction.ToSkill_1:
                break;
            case EnumAction.Action1:
                break;
        }
    }

    /// <summary>
    /// Only the shared BasicAttColinder runs; no action here sizes the collider itself.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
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

    /// <summary>
    /// Start adds nothing to the base behaviour for any of the listed actions.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        switch (actionInfo.action)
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

    /// <summary>
    /// Done is where each action takes effect. Action1 and ToSkill_1 here work through
    /// AddBuffDebuffTarget on a target list, not through colliders.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                setThrowAttack(activeAction);
                break;
            case EnumAction.Action1:
                {
                    // The count comes from GetEtcTargetCount for Action1. getTeamList gets false
                    // as its first flag here and true in the ToSkill_1 branch.
                    List<DistanceCreature> parList = getTeamList(false, GetEtcTargetCount(actionInfo.action, 1), true);
                    CreatureBasic targetCreature;
                    for (int i = 0; i < parList.Count; i++)
                    {
                        targetCreature = parList[i].targetCreature;
                        // The buff or debuff is applied even when PrefabManager has no instance;
                        // only the visual effect depends on it.
                        AddBuffDebuffTarget(targetCreature, actionInfo.action, 1);
                        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
                        {
                            EffectObject parEffect = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
                            SkeletonAnimation parEffectSkeleton = parEffect.effectSkeleton;
                            parEffect.setThrowForEffect(creatureBasic, EnumAction.ToSkill_1);
                            // The effect plays action1_1 once, with no loop, on track 0.
                            parEffectSkeleton.state.SetAnimation(0, "action1_1", loop: false);
                            // IgnoreTimeScale keeps the effect animating when the game's time
                            // scale changes, and the sorting order one above colorSpritePanel
                            // draws it over that panel.
                            parEffectSkeleton.IgnoreTimeScale = true;
                            parEffectSkeleton.cachedRenderer.sortingOrder = SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.sortingOrder + 1;
                            // The effect sits on the target's local position at unit scale, so it
                            // is not mirrored by the caster's direct.
                            parEffect.cachedTransform.localPosition = targetCreature.cachedTransform.localPosition;
                            parEffect.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                        }
                    }
                    break;
                }
            case EnumAction.ToSkill_1:
                {
                    // Each listed creature receives the ToSkill_1 buff or debuff; the count again
                    // comes from GetEtcTargetCount.
                    List<DistanceCreature> parList2 = getTeamList(true, GetEtcTargetCount(actionInfo.action, 1), true);
                    // An empty list leaves the case at once; the loop below would also do nothing
                    // then.
                    if (parList2.Count <= 0)
                    {
                        break;
                    }
                    for (int j = 0; j < parList2.Count; j++)
                    {
                        CreatureBasic targetCreature2 = parList2[j].targetCreature;
                        AddBuffDebuffTarget(targetCreature2, actionInfo.action, 1);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// The base finish logic is all that runs; every listed action case is left empty.
    /// </summary>
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);
        switch (action.action)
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

    /// <summary>
    /// Runs for each ready stage. Only ToDash_Front and ToDash_Back act, and only at toReady1.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case EnumAction.ToDash_Front:
                if (pStatus == EnumActionStatus.toReady1)
                {
                    // The push's onTime equals the dash animation's Duration, so force and clip
                    // end together.
                    Spine.Animation parAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity parForceVelocity = default(AddForceVelocity);
                    parForceVelocity.onTime = parAnimation.Duration;
                    // DashForce is scaled by getDashDirect for creatureBasic.DashKind; the front
                    // and back cases share this formula, so the direction rests on DashKind.
                    parForceVelocity.MaxForce = DashForce * (float)getDashDirect(creatureBasic.DashKind);
                    parForceVelocity.MaxSpeed = DashMaxSpeed;
                    // The struct starts from default, so any field left unassigned is zero or
                    // false.
                    parForceVelocity.pastTime = 0f;
                    parForceVelocity.isReducing = false;
                    parForceVelocity.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(parForceVelocity);
                }
                break;
            case EnumAction.ToDash_Back:
                if (pStatus == EnumActionStatus.toReady1)
                {
                    Spine.Animation parAnimation2 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity parForceVelocity2 = default(AddForceVelocity);
                    parForceVelocity2.onTime = parAnimation2.Duration;
                    // As in the front dash, only DashKind through getDashDirect decides which way
                    // this force points.
                    parForceVelocity2.MaxForce = DashForce * (float)getDashDirect(creatureBasic.DashKind);
                    parForceVelocity2.MaxSpeed = DashMaxSpeed;
                    parForceVelocity2.pastTime = 0f;
                    parForceVelocity2.isReducing = false;
                    parForceVelocity2.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(parForceVelocity2);
                }
                break;
            case EnumAction.toTouch:
                switch (pStatus)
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
                switch (pStatus)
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
                switch (pStatus)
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
            case EnumAction.Action3:
                switch (pStatus)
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
                switch (pStatus)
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
                switch (pStatus)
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

    /// <summary>
    /// attInfos and throwInfos are refilled first so setThrowInfos gives the projectile the toTouch
    /// values. No projectile is made when PrefabManager has no instance.
    /// </summary>
    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject parThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            Vector3 localPosition = creatureBasic.creatureTransform.localPosition;
            switch (actionInfo.action)
            {
                case EnumAction.ToSkill_1:
                    break;
                case EnumAction.toTouch:
                    {
                        SkeletonAnimation parSkeleton2 = parThrowObj.skeletonAnimation;
                        parThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // attack1_1 loops on track 0 for the projectile's whole flight.
                        parSkeleton2.state.SetAnimation(0, "attack1_1", loop: true);
                        // The launch point is 180 up and 180 toward the facing side. With direct =
                        // 1 and the creature at (0, 0), the projectile starts at (180, 180) with
                        // the vector (350, 30).
                        localPosition.y += 180f;
                        localPosition.x += 180f * (float)direct;
                        parThrowObj.SetThrowTypeBasic(localPosition, new Vector3(1f, 1f, 1f), new Vector2((float)direct * 350f, 30f), true, 1.1f);
                        break;
                    }
                case EnumAction.Action1:
                    break;
            }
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

    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The value the base returns is dropped; the list below is what callers get.
        base.SkillTargetSearch();
        // Skill targets come from the etc target count of ToSkill_1 rather than the multi-skill
        // ability value, in nearest order.
        return getOtherTeamNearOrderList(GetEtcTargetCount(EnumAction.ToSkill_1, 1), 0, true);
    }
}
