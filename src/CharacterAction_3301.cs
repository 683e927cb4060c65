/*
 * Sets up and runs one AutoActionDetecter character. Awake sets its movement values, a ranged
 * attack type and a 600 reach, and registers the creature with PrefabManager's throw dictionary
 * with a count of 1. OnEnable starts a coroutine that calls BasicUpdate once per frame. The base
 * class calls the overridden Basic*Func hooks as an action moves through ready, start, done and
 * finish. On done, toTouch fires a projectile through setThrowAttack, Action1 applies buff/debuff
 * slot 1 to a team list, and ToSkill_1 applies slots 1 and 2. CheckAiActionAble allows ToSkill_1
 * only when some living character's hpAmount is at or below a shared threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

//==================================================
public class CharacterAction_3301 : AutoActionDetecter
{
    private int randDetectCount;
    public CharacterAction_3301() { }
    // Use this for initialization
    void Awake()
    {
        BasicAwake(new Vector2(140, 240), new Vector2(0, 0));
        // Ranged attack type. nBasicRange and actionDistance.Action1 below both use 600, so the
        // basic attack and Action1 have the same reach.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        // Movement tuning: nMoveForce is the push applied to the creature and fMaxSpeed caps the
        // speed it reaches.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        // Limits the creature to one attack at a time, with no fly height.
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;

        creatureBasic.ability.mAbility.nBasicRange = 600;

        actionDistance.Action1 = 600;
        // Skill1 gets a distance of 0. Whether the skill is used is decided by CheckAiActionAble
        // and SkillTargetSearch below.
        actionDistance.Skill1 = 0;

        // Passes this creature and its ability to PrefabManager with a count of 1. setThrowAttack
        // later takes its projectile from PrefabManager.getAbleThrowObj.
        PrefabManager.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);
    }
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }
    private void OnEnable()
    {
        BasicOnEnable();
        // Unity stops coroutines when the GameObject is deactivated, so each enable starts a fresh
        // update loop.
        StartCoroutine(UpdateRator());
    }
    IEnumerator UpdateRator()
    {
        // The loop yields once per iteration, so BasicUpdate runs exactly once per frame for as
        // long as the coroutine lives.
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }
    //==================================================
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes the collider to the base handler together with the action that is active at the
        // moment of contact.
        ActionTriggerEnter2D(col, activeAction);
    }

    //==================================================
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        // setAttackInfo must run before setDamaged, because it refills the attInfos that
        // setDamaged reads for this action.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Starts from the base values for the action. Only toTouch overrides them below; every
        // other listed action keeps the base values.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // AttInfo
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                // ThrowInfo
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150.0f;
                throwInfos.ThrowSizeY = 120.0f;
                // The hit box centre sits half its width ahead: 150 * 0.5 = 75.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0.0f;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
                break;

            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // Only BasicAttColinder does work here. Each listed action ends in an empty break.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }
    //==================================================
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        // The base start logic runs first. None of the listed actions adds anything after it.
        base.BasicActionStartFunc(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        BattleInfos.EnumAction pAction = actionInfo.action;
        switch (pAction)
        {
            case BattleInfos.EnumAction.toTouch:
                // Uses the activeAction field rather than the actionInfo parameter to build the
                // projectile.
                setThrowAttack(activeAction);
                break;

            case BattleInfos.EnumAction.Action1:
                // Every creature returned, up to the multiAttackToAction1 setting, gets
                // buff/debuff slot 1. An empty list applies nothing.
                List<DistanceCreature> result_action1 = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);
                for (int i = 0; i < result_action1.Count; ++i)
                {
                    DistanceCreature target = result_action1[i];
                    CreatureBasic targetCreature = target.targetCreature;
                    AddBuffDebuffTarget(targetCreature, actionInfo.action, 1);
                }
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                {
                    // Slot 1 goes only to the first skill target, and only when the list is
                    // non-empty. A creature that is also in the team list below receives slot 2 as
                    // well.
                    if (skillRangeTargetList.Count > 0)
                    {
                        AddBuffDebuffTarget(skillRangeTargetList[0].targetCreature, actionInfo.action, 1);
                    }

                    // Unlike Action1, passes 0 as the second argument. Each returned creature gets
                    // slot 2.
                    List<DistanceCreature> result_skill = getTeamList(true, 0, true, true);
                    for (int i = 0; i < result_skill.Count; ++i)
                    {
                        CreatureBasic target = result_skill[i].targetCreature;
                        AddBuffDebuffTarget(target, actionInfo.action, 2);
                    }
                }

                break;
        }
    }
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Only the base finish logic has an effect; each listed case is empty.
        base.BasicActionFinishFunc(action);
        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch:
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:  // dash
                // Dash force is applied once, at the first ready stage. Later stages leave the
                // velocity alone.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                    break;

                Spine.Animation reserved_ani = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                AddForceVelocity addForce;
                // The force lasts as long as the front-dash animation. Its direction comes from
                // getDashDirect on DashKind, not from which dash case ran.
                addForce.onTime = reserved_ani.Duration;
                addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForce.MaxSpeed = DashMaxSpeed;
                // Elapsed time starts at 0, with reducing and auto-stop prevention both off.
                addForce.pastTime = 0.0f;
                addForce.isReducing = false;
                addForce.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForce);
                break;

            case BattleInfos.EnumAction.ToDash_Back:  // dash
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                    break;

                Spine.Animation reserved_ani_1 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                AddForceVelocity addForce_1;
                // Same setup as the front dash, except that the duration comes from the back-dash
                // animation.
                addForce_1.onTime = reserved_ani_1.Duration;
                addForce_1.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForce_1.MaxSpeed = DashMaxSpeed;
                addForce_1.pastTime = 0.0f;
                addForce_1.isReducing = false;
                addForce_1.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForce_1);
                break;

            case BattleInfos.EnumAction.toTouch:
                // Ready stages 1 to 5 for the remaining actions only reach empty breaks. Their
                // behaviour is the base class's.
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action2:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action4:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
        }
    }
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Refreshes attInfos and throwInfos first, because setThrowInfos below hands both to the
        // projectile.
        setAttackInfo(actionInfo);

        // Nothing is spawned when no PrefabManager instance exists.
        if (PrefabManager.IsInstanceNotNull())
        {
            Vector3 localposition = creatureBasic.creatureTransform.localPosition;
            float basicPosition = Mathf.Abs(localposition.y);

            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    ThrowObject throwObj = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                    throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    // The projectile loops the "attack1_1" animation on track 0.
                    throwObj.skeletonAnimation.state.SetAnimation(0, "attack1_1", true);

                    // Spawns 180 above and 150 ahead, with direct (the facing sign) flipping the x
                    // offset and the x velocity. For example, a creature at (200, -50) with direct
                    // = 1 spawns at (350, 130) with velocity (50, 30); with direct = -1 it spawns
                    // at (50, 130) with velocity (-50, 30).
                    localposition.y = localposition.y + 180;
                    localposition.x = localposition.x + (150 * direct);
                    throwObj.SetThrowTypeBasic(localposition, new Vector3(1.0f, 1.0f, 1.0f), new Vector2(50.0f * direct, 30.0f), true, 1.0f);

                    // Unity's integer Random.Range excludes its maximum, so the second argument
                    // falls between 110 and 199, passed together with 0.2.
                    StartCoroutine(Throw_Wave(throwObj, Random.Range(10, 100) + 100, 0.2f));
                    break;

                case BattleInfos.EnumAction.Action1:
                // These actions spawn no projectile.
                case BattleInfos.EnumAction.ToSkill_1:
                    break;
            }
        }
    }
    public override bool CheckAiActionAble(BattleInfos.EnumAction targetAction)
    {
        // The base result is discarded. Every action other than ToSkill_1, including Action1,
        // returns false.
        base.CheckAiActionAble(targetAction);

        bool bResult = false;

        switch (targetAction)
        {
            case BattleInfos.EnumAction.Action1:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                {
                    // Characters are fetched by index i + 1, so indexes 1 through the count are
                    // checked.
                    int loopCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount();
                    for (int i = 0; i < loopCount; ++i)
                    {
                        CreatureBasic checkTarget = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i+1);
                        if (checkTarget != null && checkTarget.IsDead == false)
                        {
                            // For example, with a threshold of 30, a living character with
                            // hpAmount 25 makes the skill usable. This break leaves only the for
                            // loop.
                            if (checkTarget.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate)
                            {
                                bResult = true;
                                break;
                            }
                        }
                    }
                }
                break;
        }
        return bResult;
    }
    //==================================================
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
        // The base result is discarded, and the list from getTeamMinHpList, limited by
        // multiAttackToSkill, is returned.
        base.SkillTargetSearch();
        return getTeamMinHpList(true, creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}//#class CharacterAction_3301
