/*
 * Sets up and drives a melee character on top of AutoActionDetecter. Awake fixes its body size,
 * melee attack type, movement stats and the distances at which Action1 and the skill begin, and
 * every enable starts a coroutine that calls BasicUpdate once per frame. The overridden lifecycle
 * hooks act per action: at start the touch attack shoves the creature forward, ready-stage dashes
 * get a timed push, and at done time touch and Action1 build an attack collider while ToSkill_1
 * goes through SetSkillRangeTargetAttack. When a hit lands, setTargetAttack rebuilds attInfos for
 * that action and hit number and hands it to the struck creature.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;


/// <summary>
/// Declares no fields of its own; every value read or written here, such as creatureBasic,
/// attInfos, actionDistance and skillRangeTargetList, is inherited from AutoActionDetecter, so the
/// hooks below share state only through it.
/// </summary>
public class CharacterAction_1003 : AutoActionDetecter
{

    #region Initial Function

    /// <summary>
    /// Unity calls Awake before OnEnable and Start, so the stats and distances below are in place
    /// before the first BasicUpdate runs.
    /// </summary>
    private void Awake()
    {
        // The ability and distance values below are written after this call, so they take
        // precedence over anything it puts in the same fields.
        BasicAwake(new Vector2(250, 320), new Vector2(0, 0));
        //공격 타입
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
        //캐릭터 능력치
        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 100;
        //액션을 시작하기 전에 타겟하는 거리.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
        actionDistance.SkillMaxRange = 500;
    }

    private void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// BasicOnEnable must come first because StartCoroutine runs UpdateRator up to its first yield
    /// at once. The first BasicUpdate therefore happens inside this call, which on the first enable
    /// is even before Start and BasicStart.
    /// </summary>
    private void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Endless per-frame loop: yield return null resumes it on the next frame, and it ends only
    /// when Unity stops the coroutine, for example when the GameObject is deactivated or destroyed.
    /// </summary>
    private IEnumerator UpdateRator()
    {
        while (true)
        {

            BasicUpdate();
            yield return null;
        }
    }
    #endregion

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    /// <summary>
    /// Forwards every 2D trigger contact together with the action currently running; no layer or
    /// tag filtering happens here.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    #region Attcker

    /// <summary>
    /// Order matters: setAttackInfo must rebuild attInfos for this action before setDamaged reads
    /// it, otherwise the struck creature would receive the values left from the previous hit.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    #endregion

    #region Action Control From CharacterAction_2103
    /// <summary>
    /// The base call and setAttEffect run for every action; only toTouch adds something of its own,
    /// a one-off horizontal push.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The push follows facing: +50 on x when facing right, -50 when facing left, with
                // no vertical part.
                if (creatureBasic.facingRight)
                {
                    creatureBasic.setCreatureAddForce(new Vector2(50, 0), true, 1);
                }
                else
                {
                    creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true, 1);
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
            default:
                break;
        }
    }

    /// <summary>
    /// actionInfo is passed by ref, so the switch reads the action after the base class could have
    /// changed it. Touch and Action1 place an attack collider through setAttColinder, ToSkill_1
    /// hands the action to SetSkillRangeTargetAttack instead, and Action2 to Action4 add nothing.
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

    /// <summary>
    /// Runs for each ready stage of an action. Only the two dash actions act here, and only at
    /// toReady1, so each dash sets its push once rather than at every stage.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) break;
                // The push lasts exactly as long as the dash animation: its Duration becomes
                // onTime and pastTime starts at 0. The back dash does the same with its own
                // animation, and both take their sign from getDashDirect(DashKind), not from which
                // case runs.
                Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                // AddForceVelocity is a struct filled field by field without new, so every field
                // must be assigned before it is passed; a field added to the struct must be set
                // here too or this will not compile.
                AddForceVelocity afv;
                afv.onTime = anim.Duration;
                afv.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                afv.MaxSpeed = DashMaxSpeed;
                afv.pastTime = 0;
                afv.isReducing = false;
                afv.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(afv);
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) break;
                Spine.Animation anim1 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity afv1;
                afv1.onTime = anim1.Duration;
                afv1.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                afv1.MaxSpeed = DashMaxSpeed;
                afv1.pastTime = 0;
                afv1.isReducing = false;
                afv1.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(afv1);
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
    #endregion

    #region SetAttacInfo(attInfos) & setAttackEffect & setAttackCollider
    /// <summary>
    /// 공격 컬라이더 정의
    /// </summary>
    /// <param name="actionInfo"></param>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs first, then setAttFinish gets two vectors and a time per action.
        // Touch and Action1 share the first vector (350, 400) and differ only in the second
        // vector's x, 105.00001 against 375; ToSkill_1 uses (500, 400) and (275, 200). Other
        // actions get only the base call.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttFinish(new Vector2(350, 400), new Vector2(105.00001f, 200), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(350, 400), new Vector2(375, 200), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(500, 400), new Vector2(275, 200), false, 0.1f);
                break;
            default:
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo fills attInfos first; the cases below only overwrite chosen fields, so
        // anything not set for an action or hit keeps the value the base call left.
        BasicAttackInfo(actionInfo, 1);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150;

                break;
            case BattleInfos.EnumAction.Action1:

                // trigeredDoneCount picks the hit: hit 1 pushes 200 on x and calls setShake with
                // 10; hit 2 pushes 300 on x and 400 on y, sets isDownAttack and calls setShake
                // with 15. A third or later hit keeps only the base values.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 200;
                        creatureBasic.setShake(0.3f, 10, 1, false);
                        break;
                    case 2:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 300;
                        attInfos.addForceToY = 400;
                        attInfos.isDownAttack = true;
                        creatureBasic.setShake(0.3f, 15, 1, false);
                        break;
                    default:
                        break;
                }

                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // For the skill, hit 1 only calls setShake; hit 2 also adds the etc option
                // BattleDataManager returns for this creature, action and index 1, and pushes 700
                // on x and 400 on y.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        creatureBasic.setShake(1, 30, 1, true);
                        break;
                    case 2:

                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));

                        creatureBasic.setShake(1, 30, 1, true);
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 700;
                        attInfos.addForceToY = 400;
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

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
            default:
                break;
        }
    }
    #endregion



    /// <summary>
    /// DetectCollider에 물리체가 들어왔을때, 처리에 대한 설정.
    /// </summary>
    /// <param name="detectedObject"></param>
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                break;
            default:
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
    /// The base result is discarded; getOtherTeamNearOrderList is called with the skill's
    /// multi-target count, and the skillRangeTargetList field itself is returned, not a copy.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
        return skillRangeTargetList;
    }
}
