/*
 * Sets up and runs one ranged fighter on top of AutoActionDetecter. Awake sets a 140 by 250 body,
 * a RANGE attack type and a basic range of 600, and OnEnable starts a per-frame loop that calls
 * BasicUpdate. When the touch action reaches its done stage, it takes the first entry of the list
 * that getTeamMinHpList returns and applies a buff or debuff tied to that action to the creature
 * in it. When setTargetAttack is reached for a struck creature, it builds attInfos with
 * BasicAttackInfo and hands it to that creature. Dashes get a timed velocity push whose length is
 * taken from the dash animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;

public class CharacterAction_2904 : AutoActionDetecter
{
    int randDetectCount;

    //-------------------------------------------------------------------------
    void Awake()
    {
        // Shared setup with a 140 by 250 body and zero offset; the ability writes that follow need
        // creatureBasic to be usable once this returns.
        BasicAwake(new Vector2(140, 250), new Vector2(0, 0));

        // Ranged type with count 1 and a fixed third argument of 100, while the nBasicRange set
        // below is 600.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // Movement force 20 with top speed capped at 1.6, attack max count 1, fly height 0 and a
        // basic range of 600.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        creatureBasic.ability.mAbility.nBasicRange = 600;

        // Action1's distance of 600 matches the basic range, and Skill1 reaches further at 800.
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 800;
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
        // The loop is started on every enable; Unity stops a GameObject's coroutines when it is
        // deactivated, so starting it here brings the loop back after reactivation.
        StartCoroutine(UpdateRator());
    }

    //-------------------------------------------------------------------------
    IEnumerator UpdateRator()
    {
        while (true)
        {
            // Runs BasicUpdate once per frame; yield return null resumes the loop on the next
            // frame.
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

        // attInfos has to be built for this action before setDamaged receives it, so this order
        // must be kept.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    //-------------------------------------------------------------------------
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // 어택 정보 만들기
        BasicAttackInfo(actionInfo, 1f);
        // No case changes attInfos, so every hit uses attInfos as BasicAttackInfo left it with the
        // 1f argument.
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                break;
            case EnumAction.Action1:
                break;
            case EnumAction.ToSkill_1:
                break;
            default:
                break;
        }
    }

    void setAttColinder(NoteActionInfo actionInfo)
    {
        // set attack 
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
            default:
                break;
        }
    }

    //-------------------------------------------------------------------------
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
                // The list comes from getTeamMinHpList with arguments true and 1, and only its
                // first entry is used.
                List<DistanceCreature> myTeamMembers = getTeamMinHpList(true, 1);
                // The Count check keeps an empty list from throwing on index 0; with no entries
                // the touch applies nothing.
                if (myTeamMembers.Count > 0)
                {
                    // The buff or debuff is keyed by the current action, toTouch here, with a
                    // value of 1, and goes to that entry's targetCreature.
                    AddBuffDebuffTarget(myTeamMembers[0].targetCreature, actionInfo.action, 1);
                }
                break;
            case EnumAction.Action1:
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
                // Only the first ready stage sets up the dash; other stages return, so the push is
                // applied once per dash.
                if (pStatus != EnumActionStatus.toReady1) return;
                // The front-dash animation's Duration becomes onTime, so the push lasts as long as
                // that animation plays.
                Animation anime = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity dashAddForce;
                dashAddForce.onTime = anime.Duration;
                // The force is DashForce scaled by the factor getDashDirect returns for the
                // creature's DashKind, capped at DashMaxSpeed.
                dashAddForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                dashAddForce.MaxSpeed = DashMaxSpeed;
                // Timing starts from zero at this call, with reducing and auto-stop prevention
                // both off.
                dashAddForce.pastTime = 0;
                dashAddForce.isReducing = false;
                dashAddForce.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(dashAddForce);
                break;
            case EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1) return;
                // The back dash times itself on the back-dash animation; otherwise its settings
                // match the front dash, and its sign also comes from getDashDirect.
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
    // override virtual ability.
    //-------------------------------------------------------------------------

    // scene start -> active skill func
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // Skill events go straight to the base class.
        base.BasicSkillEventFunc(strEvent);
    }

    //-------------------------------------------------------------------------
    // 액션 이펙트 구간. - 시간 체크.
    // 보통은 타격시간.
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        // Action events go straight to the base class.
        base.BasicActionEventFunc(pAction, strEvent);
    }

    // 스킬 로직. 검색로직.
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        List<DistanceCreature> testList = getOtherTeamNearOrderList(0, 0, true);
        // The list is cleared just before it is returned, so callers always receive the shared
        // skillRangeTargetList field with zero entries.
        skillRangeTargetList.Clear();

        return skillRangeTargetList;
    }
}
