/*
 * Drives one ranged battle character. Awake sets its stats and registers its throw objects, and
 * OnEnable starts a loop that calls the shared BasicUpdate every frame. The base detector calls
 * the ready, start, done and finish hooks as an action moves through its stages. Here toTouch
 * fires a projectile, Action1 opens a wide collider with a knock-down hit, and ToSkill_1 hands off
 * to the shared range attack. Every damage path goes through setAttackInfo, which rebuilds the
 * shared attInfos and throwInfos fields for the action and its trigger count, so it must run right
 * before those fields are read.
 */
using System.Collections.Generic;
using static BattleInfos;
using UnityEngine;
public class CharacterAction_7303 : AutoActionDetecter
{
    private int randDetectCount;

    /// <summary>
    /// Unity runs Awake before the first OnEnable and Start, so the values written here are in
    /// place before BasicStart and the update loop use them.
    /// </summary>
    private void Awake()
    {
        BasicAwake(new Vector2(140f, 240f), new Vector2(0f, 0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        // nBasicRange and actionDistance.Action1 share the value 600; keep them in step when
        // tuning either one.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = -150f;
        creatureBasic.ability.mAbility.nBasicRange = 600;
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 0;
        actionDistance.SkillMaxRange = 0;
        // Registers throw objects for this creature with PrefabManager up front. setThrowAttack
        // later asks the same manager for one through getAbleThrowObj, so this has to happen
        // before the first toTouch release.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }

    /// <summary>
    /// Runs once, after Awake and the first OnEnable, per Unity's call order.
    /// </summary>
    private void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Unity stops a GameObject's coroutines when the object is deactivated, so each reactivation
    /// starts the update loop afresh.
    /// </summary>
    private void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Calls BasicUpdate once per frame while the coroutine lives; yield return null resumes it on
    /// the next frame.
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
    /// Collisions are judged against activeAction, the action playing at the moment of contact,
    /// rather than any action passed in.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Base bookkeeping runs first. attInfos is then rebuilt for this action before setDamaged
    /// reads it. Because attInfos is a shared field, calling setDamaged earlier would apply
    /// whatever the previous action left in it.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    /// <summary>
    /// BasicAttackInfo lays down the common values for the action, and the switch then overrides
    /// them. trigeredDoneCount lets a multi-hit action change its payload per hit, with 1 meaning
    /// the first hit.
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
                // ThrowCenterX is derived from the width, 150 * 0.5 = 75, so changing ThrowSizeX
                // moves the center with it.
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 250f;
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            case EnumAction.ToSkill_1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // Only the first trigger adds the level-based etc option and calls setShake, so
                // any later trigger of the skill lands without either.
                if (actionInfo.trigeredDoneCount == 1)
                {
                    attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action));
                    creatureBasic.setShake(1f, 30f, 1f, true);
                }
                break;
            case EnumAction.Action1:
                // The first hit carries the etc option, a force of 400 on X and 200 on Y, and
                // isDownAttack. A second hit keeps what BasicAttackInfo gave it.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action));
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 400f;
                        attInfos.addForceToY = 200f;
                        attInfos.isDownAttack = true;
                        break;
                    case 2:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// BasicAttColinder prepares the attack collider; only Action1 then sizes it.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                break;
            case EnumAction.Action1:
                // The first vector is 900 wide and 200 taller than the character collider, and the
                // second is (275, half the character height). For example, with ChaColSize.y = 240
                // this gives 900 by 440 and (275, 120).
                setAttFinish(new Vector2(900f, ChaColSize.y + 200f), new Vector2(275f, ChaColSize.y * 0.5f));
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
    /// When Action1 starts, attInfos is filled ahead of any contact. setTargetAttack rebuilds it
    /// again on each hit, so this early fill is not the last word.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                break;
            case EnumAction.Action1:
                setAttackInfo(actionInfo);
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
    /// The base done logic runs before the per-action release, so it sees the action before any
    /// projectile, collider or skill hit is created.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // activeAction is passed here, not the ref parameter, so the projectile is built
                // from the detector's current action record.
                setThrowAttack(activeAction);
                break;
            case EnumAction.Action1:
                setAttColinder(actionInfo);
                break;
            case EnumAction.ToSkill_1:
                SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }

    /// <summary>
    /// Only the base finish logic runs; none of the listed actions does cleanup of its own.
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
    /// Called once per ready stage, toReady1 to toReady5. Only the two dash actions react, and only
    /// on their first stage.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case EnumAction.ToDash_Front:
                if (pStatus == EnumActionStatus.toReady1)
                {
                    // onTime is taken from the dash animation's Duration, so the push lasts
                    // exactly as long as the dash clip plays.
                    Spine.Animation parAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity parForceVelocity = default(AddForceVelocity);
                    parForceVelocity.onTime = parAnimation.Duration;
                    // The force is DashForce scaled by getDashDirect for the current DashKind, so
                    // the direction comes from DashKind and not from which dash case is running.
                    parForceVelocity.MaxForce = DashForce * (float)getDashDirect(creatureBasic.DashKind);
                    parForceVelocity.MaxSpeed = DashMaxSpeed;
                    // The struct starts from default, so any field not assigned here is zero or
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
                    // Same formula as the front dash: the back dash relies on DashKind, through
                    // getDashDirect, to point the force the other way.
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
    /// setAttackInfo runs first so attInfos and throwInfos hold the toTouch payload when
    /// setThrowInfos gives them to the projectile. Nothing is fired when PrefabManager has no
    /// instance.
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
                        // The projectile loops attack1_1 on track 0 for as long as it flies.
                        parSkeleton2.state.SetAnimation(0, "attack1_1", loop: true);
                        // The launch point is 180 up and 180 toward the facing side. For example,
                        // with direct = -1 a creature at (1000, 0) launches from (820, 180) with
                        // the vector (-350, 30).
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
        // The list the base returns is not used; the one built below replaces it.
        base.SkillTargetSearch();
        // Skill targets are the nearest enemies up to the multi-skill count.
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
