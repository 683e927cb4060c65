/*
 * Sets up and drives a ranged character whose basic attack launches one throw object, while its
 * Action1 and skill apply buffs or debuffs to other creatures instead of throwing. Awake writes
 * hitbox sizes, stats and action distances and has PrefabManager prepare a throw dictionary;
 * OnEnable starts a coroutine that runs BasicUpdate once per frame. In the done stage, toTouch
 * goes through setThrowAttack, which fills attInfos and throwInfos before handing them to the
 * throw object. Action1 targets the entries from getTeamList, and the skill targets
 * skillRangeTargetList, both through AddBuffDebuffTarget. setTargetAttack rebuilds attInfos for
 * the action before it damages the hit creature.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_1403 : AutoActionDetecter
{
    public CharacterAction_1403()
    {
    }

    /// <summary>
    /// Runs before OnEnable and Start, so stats and distances exist before BasicStart. Only the
    /// throw dictionary is prepared here, with the argument 1; no effect dictionary is set up.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
        BasicAttType( ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        // A top speed of 1.3 with a move force of 20, an nAttMaxCount of 1, no fly height and a
        // basic range of 600, the same as the Action1 distance; Skill1 is set to 0.
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 600;

        actionDistance.Action1 = 600;

        actionDistance.Skill1 = 0;
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }

    void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Deactivating the GameObject stops its coroutines, so the update loop is restarted here after
    /// BasicOnEnable each time the object becomes active.
    /// </summary>
    void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// yield return null resumes on the next frame, so BasicUpdate runs once per frame until the
    /// coroutine is stopped.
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
    /// Passes each 2D trigger entry to the base with the activeAction field, so the hit is judged
    /// against the action running at that moment.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// attInfos is shared by every action, so it is rebuilt for actionInfo after the base call and
    /// before setDamaged reads it.
    /// </summary>
    override public void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    /// <summary>
    /// Apart from the base call and setAttEffect, no action takes a step at start.
    /// </summary>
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

    /// <summary>
    /// The done stage is where this character's actions take effect: toTouch launches a throw,
    /// while Action1 and the skill hand out buffs or debuffs.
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
                // getTeamList is called with true and multiAttackToAction1. Each returned creature
                // receives the Action1 buff or debuff with the argument 2 in PvP battle mode and 1
                // otherwise; an empty list skips the loop.
                List<DistanceCreature> varInfo = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1);
                if (varInfo.Count > 0)
                {
                    for (int i = 0; i < varInfo.Count; i++)
                    {
                        DistanceCreature varTargetInfo = varInfo[i];
                        CreatureBasic varTarget = varInfo[i].targetCreature;
                        if (SingleInstance<BattleDataManager>.Instance.IsPvpBattleMode())
                        {
                            AddBuffDebuffTarget(varTarget, actionInfo.action, 2);
                        }
                        else
                        {
                            AddBuffDebuffTarget(varTarget, actionInfo.action, 1);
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
                // The skill walks the inherited skillRangeTargetList rather than calling
                // SkillTargetSearch. It gives each entry's creature the skill's buff or debuff
                // with the argument 1, and an empty list applies nothing.
                for (int al = 0; al < skillRangeTargetList.Count; al++)
                {
                    CreatureBasic varTarget = skillRangeTargetList[al].targetCreature;
                    AddBuffDebuffTarget(varTarget, actionInfo.action, 1);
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

    /// <summary>
    /// Only the dash actions do work, and only at toReady1; every other action and stage ends after
    /// the base call.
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
                    // Declared without new and fully assigned field by field, which C# allows only
                    // for a struct, so any new field must also be set here.
                    AddForceVelocity addForceInfo;
                    // The dash lasts for the Duration of the front dash animation, with DashForce
                    // scaled by getDashDirect for the current DashKind and pastTime starting at
                    // zero.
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
                    // The back dash is timed by act_dash_back, but its direction still comes from
                    // getDashDirect(DashKind).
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
    /// Starts from BasicAttackInfo. Only toTouch overrides it, with a HIT_ONE 150 by 150 box
    /// centred on the throw. Action1 and the skill apply buffs in the done stage rather than
    /// launching throws, so their cases keep the defaults.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;
                throwInfos.ThrowSizeY = 150;
                throwInfos.ThrowCenterX = 0;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;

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
    /// Called from BasicActionStartFunc. None of its cases change any state.
    /// </summary>
    void setAttEffect(NoteActionInfo actionInfo)
    {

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
    /// attInfos and throwInfos are filled even when no PrefabManager instance exists. The creature
    /// position is read once before the switch, and only the toTouch case uses it.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            Vector3 varCreatureLocalScale = creatureBasic.creatureTransform.localPosition;
            float varTemp = Mathf.Abs(varCreatureLocalScale.y);

            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    // The throw receives the creature, action, buffDebuffInfos, attInfos and
                    // throwInfos before its animation is set; attack1_1 loops on track 0.
                    ThrowObject varTargetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
 
                    SkeletonAnimation throwSkeletonAni = varTargetThrowObj.skeletonAnimation;
                    varTargetThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    throwSkeletonAni.state.SetAnimation(0, "attack1_1", true);
                    // The spawn point is 180 up and 180 times direct forward: with the creature at
                    // (100, 0) and direct 1, it appears at (280, 180), and SetThrowTypeBasic gets
                    // (350, 30), whose x also follows direct.
                    varCreatureLocalScale.y = varCreatureLocalScale.y + 180;
                    varCreatureLocalScale.x = varCreatureLocalScale.x + 180 * direct;
                    varTargetThrowObj.SetThrowTypeBasic(varCreatureLocalScale, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 30), true, 1.0f);

                    break;

                // Action1 and the skill launch nothing here, because their effect comes from
                // AddBuffDebuffTarget in BasicActionDoneFunc.
                case BattleInfos.EnumAction.Action1:

                    break;
                case BattleInfos.EnumAction.ToSkill_1:
                    break;
            }
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        if (triggerCount != 1)
            return;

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
    /// result.
    /// </summary>
    override public List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
