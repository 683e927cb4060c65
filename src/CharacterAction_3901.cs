/*
 * Sets up one ground melee creature on top of the AutoActionDetecter base class, then adds
 * per-action behaviour through the base class's action hooks. Awake sets body and ability values,
 * and OnEnable starts a coroutine that calls BasicUpdate every frame. Each action then goes
 * through the start, ready, done and finish hooks, each of which calls the base version first. A
 * hit goes through setTargetAttack, which fills the shared attInfos and sends it to the target,
 * while setAttColinder resizes the attack box between the done hook and that hit.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Only toTouch, Action1 and the two dash actions get their own handling; the other action cases
/// fall through to base behaviour.
/// </summary>
public class CharacterAction_3901 : AutoActionDetecter {

    // Use this for initialization
    void Awake(){

        // The ability values below are written after this call, so they replace anything the base
        // setup wrote to the same fields.
        BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));

        // Marks the creature as melee, with its minimum attack distance taken from the shared
        // BattleDataManager singleton, so every creature using that value gets the same minimum.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        // One attack at a time, and a fly height of zero keeps the creature on the ground.
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 and Skill1 share the same trigger distance of 200.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // Unity stops a coroutine when its GameObject is deactivated, so starting it here brings
        // the update loop back each time the object is enabled again.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // Calls BasicUpdate once per frame through the coroutine instead of through an Update
        // method; the loop only ends when the coroutine is stopped.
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
        // Passes the current activeAction along with the collider, so the base class judges the
        // contact against the action that is playing now.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The order matters: base bookkeeping runs first, then setAttackInfo fills attInfos for
        // this action, and only then is attInfos sent to the target, so the target never gets
        // values left over from the previous action.
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);

        // 공격 대상에 공격판정을 보낸다.
        colCreature.setDamaged(attInfos, true);
    }

    // 액션 시작 초기화 세팅 ------------------------------------------
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        // The base start runs before this creature's effect and movement, so anything it resets is
        // already in place.
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:

                // 앞으로 전진시킨다.
                if (creatureBasic.facingRight)
                {
                    // The push follows the facing: facing right gives a force of (50, 0), facing
                    // left gives (-50, 0), so toTouch always lunges forward.
                    creatureBasic.setCreatureAddForce(new Vector2(50, 0), true);
                }
                else
                {
                    creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true);
                }

                break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.Action2: break;
            case BattleInfos.EnumAction.Action3: break;
            case BattleInfos.EnumAction.Action4: break;
            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }

    // 액션 공격범위 세팅체크 ------------------------------------------
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        // The attack box is rebuilt here, just before the hit is judged, and only for toTouch and
        // Action1; the other actions keep whatever box the base class set.
        base.BasicActionDoneFunc(ref actionInfo);
        // 설치한 어택범위의 크기를 공격하기전에 재설정해 줄수 있다.
        // 예: 범위질 스킬
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttColinder(actionInfo); break;
            case BattleInfos.EnumAction.Action1:
                setAttColinder(actionInfo); break;
            case BattleInfos.EnumAction.Action2: break;
            case BattleInfos.EnumAction.Action3: break;
            case BattleInfos.EnumAction.Action4: break;
            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);
        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch: break;
            case BattleInfos.EnumAction.Action1: break;
            case BattleInfos.EnumAction.Action2: break;
            case BattleInfos.EnumAction.Action3: break;
            case BattleInfos.EnumAction.Action4: break;
            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }

    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        // Dash motion is set only at the toReady1 status; the other statuses of a dash leave the
        // force that was already applied.
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                #region 대쉬 움직임 세팅
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        AddForceVelocity dashFront;
                        // The force lasts as long as the dash animation clip, so the movement and
                        // the animation end together.
                        dashFront.onTime = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front).Duration;
                        // The sign and size of the direction come from getDashDirect applied to
                        // DashKind, not from which dash case this is.
                        dashFront.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                        dashFront.MaxSpeed = DashMaxSpeed;
                        // pastTime starts at zero so the force timer counts from the start of the
                        // dash.
                        dashFront.pastTime = 0f;
                        dashFront.isReducing = false;
                        dashFront.isPreventAutoStop = false;
                        creatureBasic.setAddForceVelocity(dashFront);
                        break;
                }
                #endregion
                break;

            case BattleInfos.EnumAction.ToDash_Back:
                #region 대쉬 움직임 세팅

                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        AddForceVelocity dashBack;
                        // The back dash sets up its force the same way as the front dash; only the
                        // animation used for onTime differs.
                        dashBack.onTime = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back).Duration;
                        dashBack.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                        dashBack.MaxSpeed = DashMaxSpeed;
                        dashBack.pastTime = 0f;
                        dashBack.isReducing = false;
                        dashBack.isPreventAutoStop = false;
                        creatureBasic.setAddForceVelocity(dashBack);
                        break;
                }
                #endregion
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

    // 액션 공격범위 크기 재설정
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // 공격박스 좌표 초기화.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch gives a box 350 wide with the character collider's height, offset
                // 105.00001 forward and half the height up; if ChaColSize.y were 260, that is size
                // (350, 260) and offset (105.00001, 130).
                setAttFinish(new Vector2(350f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f));
                break;

            case BattleInfos.EnumAction.Action1:
                // Action1 uses a fixed 400 by 400 box with offset (120.00001, 200), which does not
                // depend on the collider size.
                setAttFinish(new Vector2(400, 400), new Vector2(120.00001f, 200));
                break;
            case BattleInfos.EnumAction.Action2: break;
            case BattleInfos.EnumAction.Action3: break;
            case BattleInfos.EnumAction.Action4: break;
            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }

    // 공격 정보 초기화
    void setAttackInfo(NoteActionInfo actionInfo)
    {

        // The base call fills attInfos first, so each case below only overrides the fields it sets
        // and keeps the base values for the rest.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch hits with the BASIC force kind and a knockback of 50 on X.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                break;
            case BattleInfos.EnumAction.Action1:
                // Only the hit whose trigeredDoneCount is 5 gets the stronger knockback, 150 on X
                // and 50 on Y, and is marked as a down attack; on any other count Action1 keeps
                // the base values.
                if (actionInfo.trigeredDoneCount == 5)
                {
                    attInfos.addForceToX = 150;
                    attInfos.addForceToY = 50;
                    attInfos.isDownAttack = true;
                }
                break;
            case BattleInfos.EnumAction.Action2: break;
            case BattleInfos.EnumAction.Action3: break;
            case BattleInfos.EnumAction.Action4: break;
            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }

    void setAttEffect(NoteActionInfo actionInfo)
    {
        string effectKinds = string.Empty;

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
            case BattleInfos.EnumAction.ToSkill_1:
                break;

            default:
                break;
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                {
                    break;
                }
            case 2:
                {
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // Skill events are handled by the base class alone; this creature adds nothing.
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        // Action events go to the base class first; Action2 is the only case listed here.
        base.BasicActionEventFunc(pAction, strEvent);

        switch (pAction.action)
        {
            case BattleInfos.EnumAction.Action2:
                break;
        }
    }

    public override System.Collections.Generic.List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        // 공격, 스킬, 지면, 공중에 구애 받지 않고 사거리가 안에 들어온 대상을 모은 리스트를 Return 한다.
        System.Collections.Generic.List<DistanceCreature> nearTargets = getOtherTeamNearOrderList(0, 0, true);

        skillRangeTargetList.Clear();

        return skillRangeTargetList;
    }

}
