/*
 * Sets up and runs one melee fighter on top of AutoActionDetecter. Awake fixes its body size,
 * attack type and movement numbers, and OnEnable starts a per-frame loop that calls BasicUpdate.
 * The base action pipeline calls back into the overrides here at the ready, start, done and finish
 * stages of each action. For the touch action, the start stage pushes the creature 50 units along
 * x toward its facing side, and the done stage builds a hit box through setAttColinder. When
 * setTargetAttack is reached for a struck creature, it fills attInfos through setAttackInfo and
 * hands it to that creature. Dashes get a timed velocity push whose length is taken from the dash
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;

public class CharacterAction_2902 : AutoActionDetecter
{
    //-------------------------------------------------------------------------
    void Awake()
    {
        // Shared setup with a 140 by 250 body and zero offset; the lines after it write into
        // creatureBasic.ability, so creatureBasic must be usable once BasicAwake returns.
        BasicAwake(new Vector2(140, 250), new Vector2(0, 0));

        // Melee type with count 1; the distance comes from BattleDataManager's MinMilleDistance,
        // so this unit's reach follows that shared setting instead of a number fixed here.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // Movement force 20 with top speed capped at 1.6, attack max count 1, fly height 0 and a
        // basic range of 100.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 and Skill1 distances are both 200, double the nBasicRange of 100 set above.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
    }

    //-------------------------------------------------------------------------
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }

    //-------------------------------------------------------------------------
    void OnEnable()
    {
        BasicOnEnable();
        // The loop is a coroutine started on each enable; Unity stops a GameObject's coroutines
        // when it is deactivated, so starting it here instead of in Start brings the loop back
        // after every reactivation.
        StartCoroutine(UpdateRator());
    }

    //-------------------------------------------------------------------------
    IEnumerator UpdateRator()
    {
        // Calls BasicUpdate once per frame for as long as the coroutine runs; yield return null
        // resumes it on the next frame.
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    //-------------------------------------------------------------------------
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {

    }


    //-------------------------------------------------------------------------
    // override virtual func ListenTrigger...
    //-------------------------------------------------------------------------
    void OnTriggerEnter2D(Collider2D col)
    {
        // Hands each 2D trigger entry to the shared handler together with the action that is
        // active at that moment.
        ActionTriggerEnter2D(col, activeAction);
    }

    //-------------------------------------------------------------------------
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // set attack 
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // setDamaged takes attInfos as its argument, so setAttackInfo must fill it for this action
        // first; the base call runs before both.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    //-------------------------------------------------------------------------
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // Touch lunges along x toward the facing side, +50 when facingRight and -50
                // otherwise; the other arguments (true, 1, 0.0f) are the same on both sides.
                if (creatureBasic.facingRight)
                {
                    creatureBasic.setCreatureAddForce(new Vector2(50, 00), true, 1, 0.0f);
                }
                else
                {
                    creatureBasic.setCreatureAddForce(new Vector2(-50, 00), true, 1, 0.0f);
                }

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
            default:
                break;
        }
    }

    //-------------------------------------------------------------------------
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // Touch and Action1 build their hit box when the action reaches its done stage;
                // setAttColinder then picks the box size for each action.
                setAttColinder(actionInfo);
                break;
            case EnumAction.Action1:
                setAttColinder(actionInfo);
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                break;
            default:
                break;
        }
    }

    //-------------------------------------------------------------------------
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);

        // 타격 종료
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
            default:
                break;
        }
    }

    //-------------------------------------------------------------------------
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case EnumAction.ToDash_Front:
                // Only the first ready stage starts the dash; later stages return, so the push is
                // set once per dash.
                if (pStatus != EnumActionStatus.toReady1) return;
                // The dash lasts as long as the front-dash animation, because that animation's
                // Duration becomes onTime.
                Animation anime = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity dashAddForce;
                dashAddForce.onTime = anime.Duration;
                // MaxForce is DashForce scaled by what getDashDirect returns for the creature's
                // DashKind; the sign is not taken from facingRight.
                dashAddForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                dashAddForce.MaxSpeed = DashMaxSpeed;
                // pastTime starts at 0, so the push is timed from this call; isReducing and
                // isPreventAutoStop are both off.
                dashAddForce.pastTime = 0;
                dashAddForce.isReducing = false;
                dashAddForce.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(dashAddForce);
                break;
            case EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1) return;
                // The back dash is set up the same way as the front dash but takes its length from
                // the back-dash animation; its force still comes from getDashDirect and DashKind.
                Animation anime2 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity dashAddForce2;
                dashAddForce2.onTime = anime2.Duration;
                dashAddForce2.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                dashAddForce2.MaxSpeed = DashMaxSpeed;
                dashAddForce2.pastTime = 0;
                dashAddForce2.isReducing = false;
                dashAddForce2.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(dashAddForce2);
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
                    default:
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
                    default:
                        break;
                }
                break;
            case EnumAction.Action2:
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
                    default:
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
                    default:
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
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    //-------------------------------------------------------------------------
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // set attack 
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // Touch hit box: 350 wide and as tall as ChaColSize, with offset 105 in x and half
                // the height in y; for a height of 250 the offset is (105, 125).
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
                break;
            case EnumAction.Action1:
                // Action1 uses a fixed 400 by 400 box with offset (120, 200), which does not scale
                // with ChaColSize.
                setAttFinish(new Vector2(400, 400), new Vector2(120.00001f, 200), false, 0.1f);
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                break;
            default:
                break;
        }
    }

    //-------------------------------------------------------------------------
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // 어택 정보 만들기
        BasicAttackInfo(actionInfo, 1f);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // Touch hits use the BASIC force kind with a push of 50 along x.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50.0f;
                break;
            case EnumAction.Action1:
                // Only the fifth triggered hit of Action1 (trigeredDoneCount == 5) gets a push of
                // 150 in x and 50 in y and is marked as a down attack; hits 1 to 4 keep attInfos
                // as BasicAttackInfo left it.
                if (actionInfo.trigeredDoneCount == 5)
                {
                    attInfos.addForceToX = 150.0f;
                    attInfos.addForceToY = 50.0f;
                    attInfos.isDownAttack = true;
                }
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                break;
            default:
                break;
        }
    }

    //-------------------------------------------------------------------------
    void setAttEffect(NoteActionInfo actionInfo)
    {
        string attackEffect = string.Empty;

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
            default:
                break;
        }
    }

    //-------------------------------------------------------------------------
    // ListenPhysicObjectTrigger...
    //-------------------------------------------------------------------------

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        if (triggerCount != 1) return;
    }

    //-------------------------------------------------------------------------
    // override virtual ability.
    //-------------------------------------------------------------------------

    // scene start -> active skill func
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // Skill events are passed to the base class with nothing added here.
        base.BasicSkillEventFunc(strEvent);
    }

    //-------------------------------------------------------------------------
    // 액션 이펙트 구간. - 시간 체크.
    // 보통은 타격시간.
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        // Action events are passed to the base class with nothing added here.
        base.BasicActionEventFunc(pAction, strEvent);
    }

    // 스킬 로직. 검색로직.
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        List<DistanceCreature> testList = getOtherTeamNearOrderList(0, 0, true);
        // Because the list is cleared right before it is returned, every caller gets the shared
        // skillRangeTargetList field with zero entries.
        skillRangeTargetList.Clear();

        return skillRangeTargetList;

    }
}
