/*
 * Sets up and drives one ranged character on top of AutoActionDetecter. Awake writes hitbox sizes,
 * movement stats and action distances, and has PrefabManager prepare throw and effect dictionaries
 * for the creature. OnEnable starts a coroutine that calls BasicUpdate once per frame. The
 * overridden stage hooks (ready, start, done, finish) add per-action work: dashes apply a timed
 * force at toReady1, and toTouch, Action1 and ToSkill_1 launch throw objects in the done stage
 * through setThrowAttack. setThrowAttack fills the shared attInfos and throwInfos fields through
 * setAttackInfo before handing them to each throw object, and setTargetAttack rebuilds the same
 * fields before applying damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_1402 : AutoActionDetecter
{
    public CharacterAction_1402()
    {
    }

    /// <summary>
    /// Unity runs Awake before OnEnable and Start, so the collider sizes, attack type, stats and
    /// action distances set here exist before BasicStart and the first BasicUpdate. PrefabManager
    /// prepares its throw dictionary (with the argument 4) and its effect dictionary for this
    /// creature here, before any action asks it for a throw object.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
        BasicAttType( ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // These write into the ability data of creatureBasic: a move force of 20, a top speed of
        // 0.5, an nAttMaxCount of 1, no fly height and a basic range of 500.
        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 0.5f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 500;

        // Action1 gets 600, more than the basic range of 500; the skill gets 200 with a
        // SkillMaxRange of 800.
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 200;
        actionDistance.SkillMaxRange = 800;

        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 4, true);
        SingleInstance<PrefabManager>.Instance.InitEffectDic(creatureBasic, creatureBasic.ability);
    }

    void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Deactivating the GameObject stops its coroutines, so the update loop is started again here
    /// after BasicOnEnable each time the object becomes active.
    /// </summary>
    void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Takes the place of Update: yield return null resumes on the next frame, so BasicUpdate runs
    /// once per frame until the coroutine is stopped.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while(true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    /// <summary>
    /// Passes every 2D trigger entry to the base together with the activeAction field, so the hit
    /// is resolved against whichever action is running at that moment.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// attInfos is one field that setAttackInfo rewrites for every action. It is rebuilt for
    /// actionInfo after the base handling and just before setDamaged reads it; without this call,
    /// the damage would use whatever the last configured action left behind.
    /// </summary>
    override public void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    /// <summary>
    /// setAttEffect runs before the switch. Only toTouch does anything at start; the other listed
    /// actions take no extra step here.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The push follows facing: facingRight gives (50, 0) and otherwise (-50, 0), so
                // the creature moves toward the side it faces as the basic attack starts.
                if (creatureBasic.facingRight)
                {
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0f));
                }
                else
                {
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f));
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
    /// Projectiles are launched in the done stage. toTouch, Action1 and ToSkill_1 each call
    /// setThrowAttack with the activeAction field, and any other action gets only the base
    /// handling.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setThrowAttack(activeAction);
                break;
            case BattleInfos.EnumAction.Action1:
                setThrowAttack(activeAction);

                break;
            case BattleInfos.EnumAction.ToSkill_1:
                setThrowAttack(activeAction); 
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
    /// Only the two dash actions do work here, and only at the toReady1 stage; every other action
    /// and stage ends after the base call.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                {
                }
                else
                {
                    Spine.Animation targetAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // AddForceVelocity is declared without new and every field is assigned before
                    // use, which C# allows only for a struct. Any field added to it must also be
                    // set here, or the call will not compile.
                    AddForceVelocity addForceInfo;
                    // The dash lasts as long as the front dash animation, because onTime takes its
                    // Duration. Its force is DashForce scaled by getDashDirect for the current
                    // DashKind, and pastTime starts at zero.
                    addForceInfo.onTime = targetAni.Duration;
                    addForceInfo.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForceInfo.MaxSpeed = DashMaxSpeed;
                    addForceInfo.pastTime = 0;
                    addForceInfo.isReducing = false;
                    addForceInfo.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(addForceInfo);
                }
                break;

            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                {
                }
                else
                {
                    // The back dash is timed by the act_dash_back animation. Its direction still
                    // comes from getDashDirect(DashKind), not from which case was taken.
                    Spine.Animation targetAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity addForceInfo;
                    addForceInfo.onTime = targetAni.Duration;
                    addForceInfo.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind);
                    addForceInfo.MaxSpeed = DashMaxSpeed;
                    addForceInfo.pastTime = 0;
                    addForceInfo.isReducing = false;
                    addForceInfo.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(addForceInfo);
                }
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

    void setAttColinder(NoteActionInfo actionInfo)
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
    /// Starts from BasicAttackInfo and then overrides the attack type and throw box for each
    /// action; Action2, Action3 and Action4 keep what BasicAttackInfo produced. setTargetAttack and
    /// setThrowAttack both call this first, so the shared fields match the action being resolved.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                // toTouch uses a HIT_ONE throw with a 100 by 100 box centred on the throw object.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 100;
                throwInfos.ThrowSizeY = 100;
                throwInfos.ThrowCenterX = 0;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;

                break;

            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                // Action1 uses a taller 100 by 120 box whose centre is shifted by (30, 45), and it
                // sets isDontGroundTrigerAble.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 100;
                throwInfos.ThrowSizeY = 120;
                throwInfos.ThrowCenterX = 30;
                throwInfos.ThrowCenterY = 45;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isDontGroundTrigerAble = true;


                // Only Action1 adds an entry to etcOptionList. The entry comes from
                // BattleDataManager for this creature and action, with the argument 1.
                attInfos.etcOptionList.Add(SingleInstance<BattleDataManager> .Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));

                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                // The skill switches to HIT_APEAR with a 100 by 150 box raised 60 on y, and it
                // also sets isDontGroundTrigerAble.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 100;
                throwInfos.ThrowSizeY = 150;
                throwInfos.ThrowCenterX = 0;
                throwInfos.ThrowCenterY = 60;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isDontGroundTrigerAble = true;
                break;
        }
    }

    /// <summary>
    /// setAttackInfo runs before the PrefabManager check, so attInfos and throwInfos are updated
    /// even when no instance exists and nothing is launched. Each launched object receives the
    /// creature, action, buffDebuffInfos, attInfos and throwInfos through setThrowInfos before its
    /// animation and placement are set.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    ThrowObject varTargetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                    // The basic throw starts from the creature's local position, moved 150 up and
                    // 100 times direct forward. With the creature at (200, 0) and direct 1, it
                    // appears at (300, 150), and SetThrowTypeBasic gets (40, 30), whose x also
                    // follows direct.
                    Vector3 varTargetThrowObjLocalScale = creatureBasic.creatureTransform.localPosition;
                    float varTemp = Mathf.Abs(varTargetThrowObjLocalScale.y);
                    SkeletonAnimation throwSkeletonAni = varTargetThrowObj.skeletonAnimation;
                    varTargetThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    throwSkeletonAni.state.SetAnimation(0, "attack1_1", true);
                    varTargetThrowObjLocalScale.y = varTargetThrowObjLocalScale.y + 150;
                    varTargetThrowObjLocalScale.x = varTargetThrowObjLocalScale.x + 100 * direct;
                    varTargetThrowObj.SetThrowTypeBasic(varTargetThrowObjLocalScale, new Vector3(1f, 1f, 1f), new Vector2( 40*direct, 30), true, 1.0f);
                    // The integer overload of Random.Range excludes its maximum, so Throw_Wave
                    // receives a value from 110 to 149, together with 0.2f.
                    StartCoroutine(Throw_Wave (varTargetThrowObj, UnityEngine.Random.Range(10, 50) + 100, 0.2f));

                    break;

                case BattleInfos.EnumAction.Action1:
                    ThrowObject varTargetThrowObj2 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                    Vector3 varTargetThrowObjLocalScale2 = creatureBasic.creatureTransform.localPosition;
                    float varTemp2 = Mathf.Abs(varTargetThrowObjLocalScale2.y);
                    SkeletonAnimation throwSkeletonAni2 = varTargetThrowObj2.skeletonAnimation;
                    varTargetThrowObj2.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    // action1_1 plays once. When its finish event reaches SendThrowEventInfo, the
                    // same throw object switches to the looping action1_2. The throw keeps the
                    // creature's y and is moved 100 times direct forward.
                    throwSkeletonAni2.state.SetAnimation(0, "action1_1", false);
                    varTargetThrowObjLocalScale2.y = varTargetThrowObjLocalScale2.y;
                    varTargetThrowObjLocalScale2.x = varTargetThrowObjLocalScale2.x + 100 * direct;
                    Vector3 varLocalScale = new Vector3(1f, 1f, 1f);
                    // The 1.5 scale is mirrored on x when facing right, so the initial (1, 1, 1)
                    // is always replaced. SetThrowTypeBasic then gets a zero vector, false and
                    // 0.0f, unlike the basic throw.
                    if (creatureBasic.facingRight)
                    {
                        varLocalScale = new Vector3(-1.5f, 1.5f, 1f);
                    }
                    else
                    {
                        varLocalScale = new Vector3(1.5f, 1.5f, 1f);
                    }

                    varTargetThrowObj2.SetThrowTypeBasic(varTargetThrowObjLocalScale2, varLocalScale, new Vector2(0, 0), false, 0.0f);
                    break;
                case BattleInfos.EnumAction.ToSkill_1:

                    // One throw object is placed for each non-null target in the SkillTargetSearch
                    // list, and an empty list launches nothing. Each object sits at the target's x
                    // and the caster's y: with the caster at (0, -20) and a target at (350, 10),
                    // it appears at (350, -20).
                    List<DistanceCreature> skillList = SkillTargetSearch();
                    for (int i =0; i < skillList.Count; i ++){
                        CreatureBasic targetCreature = skillList[i].targetCreature;
                        if (targetCreature != null)
                        {
                            ThrowObject varTargetThrowObj4 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                            Vector3 varTargetThrowObjLocalScale4 = creatureBasic.creatureTransform.localPosition;
                            float varTemp4 = Mathf.Abs(varTargetThrowObjLocalScale4.y);
                            SkeletonAnimation throwSkeletonAni4 = varTargetThrowObj4.skeletonAnimation;
                            varTargetThrowObj4.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                            throwSkeletonAni4.state.SetAnimation(0, "skill_1", false);
                            Vector3 myPos = creatureBasic.creatureTransform.localPosition;
                            varTargetThrowObjLocalScale4.y = myPos.y;
                            Vector3 targetPos = targetCreature.creatureTransform.localPosition;
                            varTargetThrowObjLocalScale4.x = targetPos.x;
                            // The scale is doubled and flipped on x when facing left, which is the
                            // opposite side from the mirroring in Action1.
                            Vector3 varLocalScale4 = new Vector3(2f, 2f, 1f);

                            if (creatureBasic.facingRight == false)
                            {
                                varLocalScale4.x = varLocalScale4.x * -1f;
                            }

                            varTargetThrowObj4.SetThrowTypeBasic(varTargetThrowObjLocalScale4, varLocalScale4, new Vector3(0f, 0f), true, 0.0f);
                        }
                    }

                    break;
            }

        }
    }

    /// <summary>
    /// Called from BasicActionStartFunc. None of its cases change any state.
    /// </summary>
    void setAttEffect(NoteActionInfo actionInfo)
    {
        string varTempString = string.Empty;
        switch (actionInfo.action)
        {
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
    /// Handles events sent back by throw objects, after the base handling. A null event is skipped
    /// before the comparison, and string.Compare returns 0 only for equal strings, so only
    /// action1_1_finish is acted on.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    { 
        base.SendThrowEventInfo(strEvent, targetThrow);
        if (strEvent != null)
        {
            if (string.Compare(strEvent, "action1_1_finish") == 0)
            {
                // Turns the finished Action1 throw into its second phase: isPreventAniFinishTriger
                // is set, action1_2 loops, the trigger is switched off and the body is pushed by
                // 40 times direct on x, so with direct -1 the force is (-40, 0).
                targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_2", true);
                targetThrow.setTriggerOn(false);
                targetThrow.body.AddForce(new Vector2(40 * direct, 0f));
            }
        }
    }

    override public void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    override public void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    /// <summary>
    /// Returns the list from getOtherTeamNearOrderList, built with multiAttackToSkill, not the base
    /// result. setThrowAttack places one skill throw for each entry.
    /// </summary>
    override public List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
