/*
 * Sets up one melee character on top of AutoActionDetecter and answers the base class's action
 * hooks for it. Awake sets its attack type, movement stats and per-action distances, and OnEnable
 * runs BasicUpdate once per frame through a coroutine. The hooks follow an action through its
 * stages: ready (pushes for dashes), start (a small push for the touch attack), done and finish.
 * At done, touch and Action1 build an attack box through setAttColinder, and ToSkill_1 runs a
 * range attack instead. setTargetAttack fills the shared attInfos for the current action through
 * setAttackInfo and then hands it to the hit creature's setDamaged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_3 : AutoActionDetecter
{
    void Awake()
    {
        // Called before the ability fields are assigned, so the values set below win over anything
        // the base setup writes to the same fields.
        BasicAwake(new Vector2(200f, 230f), new Vector2(0f, 0f));
        // The melee range comes from the shared BattleDataManager singleton, so every character
        // using that minimum stays in step with the battle settings.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        creatureBasic.ability.mAbility.nMoveForce = 20f;                        //이동 힘
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;                                 //최대 이동 속력
        creatureBasic.ability.mAbility.nAttMaxCount = 1;                          //최대 공격 타겟 수
        creatureBasic.ability.mAbility.fFlyHeight = 0f;                    //나는 높이. 0이면 걍 걸어간다.
        creatureBasic.ability.mAbility.nBasicRange = 100;      //기본 공격 범위

        // Per-action distances in the same units as nBasicRange above: Action1 at 200, Skill1 at
        // 300, with SkillMaxRange set to 600.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 300;
        actionDistance.SkillMaxRange = 600;
    }

    void Start()
    {
        BasicStart();
    }

    private Coroutine updateRoutine;

    void OnEnable()
    {
        BasicOnEnable();

        // The update loop starts again each time the object is enabled. Disabling only the
        // component does not stop its coroutines, so any earlier loop is stopped first.
        if (updateRoutine != null)
        {
            StopCoroutine(updateRoutine);
        }
        updateRoutine = StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Yielding null resumes the loop on the next frame, so BasicUpdate runs once per frame. The
    /// loop has no exit; it ends only when StopCoroutine is called or Unity stops the object's
    /// coroutines on deactivation or destruction.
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
        // Every 2D trigger contact is passed on together with the action running at that moment;
        // the base class decides whether it counts as a hit.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Order matters: the base runs first, then attInfos is filled for this action and hit count,
    /// and only then is it passed to setDamaged. Calling setDamaged before setAttackInfo would send
    /// values left over from an earlier hit.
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
            // The touch attack nudges the creature forward with a force of 50 along x, with the
            // sign taken from the way it faces; facing left gives (-50, 0).
            case BattleInfos.EnumAction.toTouch:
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
    /// actionInfo is passed by ref, so the base may change it before the switch reads its action.
    /// Touch and Action1 hit through a collider box, while ToSkill_1 skips the box and attacks by
    /// range search.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttColinder(actionInfo);
                break;
            case BattleInfos.EnumAction.Action1:
                setAttColinder(actionInfo);
                break;

            case BattleInfos.EnumAction.Action2:
            break;

            case BattleInfos.EnumAction.Action3:
            break;

            case BattleInfos.EnumAction.Action4:
            break;

            case BattleInfos.EnumAction.ToSkill_1:
                SetSkillRangeTargetAttack(actionInfo);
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
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            // The dash push is set up only at the toReady1 stage, so it is applied once per dash
            // and not again at the later ready stages.
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                {
                    return;
                }

                Spine.Animation nowAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                // AddForceVelocity is declared without new, so C# needs every field assigned
                // before the value can be passed on; dropping any one of these lines stops it
                // compiling.
                AddForceVelocity addForceVelocity;
                // The push lasts exactly as long as the front-dash animation plays.
                addForceVelocity.onTime = nowAnimation.Duration;
                addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForceVelocity.MaxSpeed = DashMaxSpeed;
                addForceVelocity.pastTime = 0f;
                addForceVelocity.isReducing = false;
                addForceVelocity.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForceVelocity);
                break;

            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                {
                    return;
                }

                // Same setup as the front dash, but timed by the back-dash animation. The
                // direction still comes from getDashDirect(DashKind), not from this case, so
                // forward or back is set by DashKind.
                Spine.Animation nowAnimation2 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity addForceVelocity2;
                addForceVelocity2.onTime = nowAnimation2.Duration;
                addForceVelocity2.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForceVelocity2.MaxSpeed = DashMaxSpeed;
                addForceVelocity2.pastTime = 0f;
                addForceVelocity2.isReducing = false;
                addForceVelocity2.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForceVelocity2);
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




    /// <summary>
    /// BasicAttColinder runs first, then setAttFinish sets the box size and offset for each action.
    /// The height always matches ChaColSize.y and the y offset is half of it. For Action1 the x
    /// offset of 275 is exactly half the width of 550.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false);
                break;

            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(275f, ChaColSize.y * 0.5f), false);
                break;

            case BattleInfos.EnumAction.Action2:
            break;

            case BattleInfos.EnumAction.Action3:
            break;

            case BattleInfos.EnumAction.Action4:
            break;

            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false);
                break;
        }
    }

    /// <summary>
    /// BasicAttackInfo sets the base values first; each case below changes only the fields it names
    /// and keeps the rest. Touch always pushes 50 along x.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                break;

            case BattleInfos.EnumAction.Action1:
                // Only the second triggered hit of Action1 launches, with 150 along x and 200
                // along y, and counts as a down attack; the first and any later hits keep the base
                // values.
                if(actionInfo.trigeredDoneCount == 2)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 150f;
                    attInfos.addForceToY = 200f;
                    attInfos.isDownAttack = true;
                }
                break;

            case BattleInfos.EnumAction.Action2:
            break;

            case BattleInfos.EnumAction.Action3:
            break;

            case BattleInfos.EnumAction.Action4:
            break;

            case BattleInfos.EnumAction.ToSkill_1:
                // In the skill, triggered hits 1 and 6 are shock attacks; any other count, such as
                // 3, keeps the base values.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                    case 6:
                        attInfos.isShockAttack = true;
                    break;
                }
                break;
        }
    }

    void setAttEffect(NoteActionInfo actionInfo)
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


    /// <summary>
    /// Adds nothing to the base handling of skill events.
    /// </summary>
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    /// <summary>
    /// Adds nothing to the base handling of action events.
    /// </summary>
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    /// <summary>
    /// The base search still runs, but its result is dropped. The list returned is the other team's
    /// creatures in nearness order, built with the ability's multiAttackToSkill value.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }

}
