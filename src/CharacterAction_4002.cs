/*
 * Sets up one melee character and adds its own behavior to the action callbacks it overrides from
 * AutoActionDetecter. Awake writes the body, attack type, movement and range values, and OnEnable
 * starts a coroutine that calls BasicUpdate once per frame. Each override calls its base method
 * first and then handles a few actions. On toTouch, the character gets a forward push at start and
 * a hit box when the action is done. On Action1 it applies buffs or debuffs to a team list, and on
 * ToSkill_1 it runs a ranged skill attack. The attInfos field links the two hit methods:
 * setAttackInfo fills it, and setTargetAttack then hands it to the struck creature.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_4002 : AutoActionDetecter
{
    public  CharacterAction_4002()
    {
    }


    void Awake()
    {
        // The ability and distance values below are written after BasicAwake and BasicAttType, so
        // if those calls set the same fields, these later writes win.
        BasicAwake(new Vector2(250, 320) , new Vector2(0 , 0) );

        // Melee attack with 1 as the count argument; the minimum distance is read from the
        // BattleDataManager singleton each time Awake runs.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, BattleDataManager.Instance.MinMilleDistance);
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 and Skill1 share a distance of 200, while SkillMaxRange is set wider, to 500.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
        actionDistance.SkillMaxRange = 500;
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // The loop never exits and yields null, so BasicUpdate runs once per frame until Unity
        // stops the coroutine.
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
        // The collision is passed on together with whichever action is currently active, so hit
        // handling depends on activeAction at the moment of contact.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// The order matters here: setAttackInfo must refresh attInfos before setDamaged reads it.
    /// Otherwise the target would receive values left over from the previous attack.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos);
    }

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        //상황에 따른 이펙트 처리 
        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            // For toTouch, the push of 50 follows the facing direction. A creature facing right
            // gets (50, 0), and one facing left gets (-50, 0).
            case EnumAction.toTouch:
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50, 0));
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50, 0));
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

    // 준비 동작이 모두 끝난 경우 실행되는 함수 
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // For toTouch, the hit box is created only when preparation is done, not at start,
                // so a hit cannot land during the wind-up.
                setAttColinder(actionInfo);
                break;
            case EnumAction.Action1:
                // The number of targets comes from multiAttackToAction1. If the list is empty, the
                // loop does nothing and no buff or debuff is applied.
                List<DistanceCreature> skillRangeTargetList_multi = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1 , true , true);
                for (int i = 0;i<skillRangeTargetList_multi.Count;i++)
                {
                    CreatureBasic target = skillRangeTargetList_multi[i].targetCreature;
                    // Each target gets the effect for Action1, with 1 as the third argument.
                    AddBuffDebuffTarget(target, actionInfo.action,1);
                }
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                // The skill's damage goes through SetSkillRangeTargetAttack rather than through
                // the hit box in setAttColinder.
                SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }

    // 액션이 모두 끝나면 다음 액션을 준비하게 됨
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


    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case EnumAction.ToDash_Front:
                {
                    // The dash force is set up only on the first ready status. Other statuses
                    // return after the base call and add no force.
                    if (pStatus != EnumActionStatus.toReady1)
                        return;
                    Spine.Animation dasAnim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // AddForceVelocity is declared without new, so C# requires every field to be
                    // assigned before the value is passed. Any field added to that type must also
                    // be set in both dash branches.
                    AddForceVelocity dashForce;
                    // The force lasts exactly as long as the dash animation. A longer or shorter
                    // animation changes how long the push applies.
                    dashForce.onTime = dasAnim.Duration;
                    // The direction comes from getDashDirect applied to DashKind, not from the
                    // front or back case. The two dash branches differ only in which animation
                    // sets the duration.
                    dashForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    dashForce.MaxSpeed = DashMaxSpeed;
                    dashForce.pastTime = 0;
                    dashForce.isReducing = false;
                    dashForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(dashForce);
                }
                break;
            case EnumAction.ToDash_Back:
                {
                    if (pStatus != EnumActionStatus.toReady1)
                        return;
                    // This mirrors the front dash but takes its duration from the back-dash
                    // animation.
                    Spine.Animation dasAnim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity dashForce;
                    dashForce.onTime = dasAnim.Duration;
                    dashForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    dashForce.MaxSpeed = DashMaxSpeed;
                    dashForce.pastTime = 0;
                    dashForce.isReducing = false;
                    dashForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(dashForce);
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


    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs before setAttFinish for every action, including those with empty
        // cases.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // Within this file, only toTouch calls this method, from BasicActionDoneFunc. The
                // ToSkill_1 case, with the wider (500, 400) and (275, 200) vectors, is never
                // reached from here.
                setAttFinish(new Vector2(350, 400), new Vector2(105.00001f, 200), false, 0.1f);
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                {
                    setAttFinish(new Vector2(500, 400), new Vector2(275, 200), false, 0.1f);
                }
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // The multiplier 1.0f keeps damage at the base amount; the per-action values below only
        // set knockback and shake.
        BasicAttackInfo(actionInfo, 1.0f);      //100% 동일한 데미지 

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // Knockback grows by action: 150 on X for toTouch, 50 for Action1, and 200 on X
                // with 300 on Y for ToSkill_1.
                attInfos.addForceToX = 150;
                break;
            case EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                creatureBasic.setShake(0.3f, 10, 1, false);
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                // The extra option is added only when actDoneCount is 1, so a later hit of the
                // same skill gets the force and shake but no new entry in etcOptionList.
                if (actDoneCount == 1)
                {
                    attInfos.etcOptionList.Add(BattleDataManager.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                }
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 200;
                attInfos.addForceToY = 300;
                creatureBasic.setShake(1.0f, 30, 1, true);
                break;
        }
    }

    void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case EnumAction.Action1:
            case EnumAction.Action2:
            case EnumAction.Action3:
            case EnumAction.Action4:
            case EnumAction.ToSkill_1:
                break;
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        // Any trigger count other than 1 returns at once.
        if (triggerCount != 1)
            return;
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
        // The base result is discarded; only the search below decides what is returned.
        base.SkillTargetSearch();

        // The target count is taken from multiAttackToSkill, with 0 and true as the other
        // arguments.
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);      // 앞쪽으로  찾기 
        // The returned list is the shared skillRangeTargetList field, so callers get whatever the
        // search above leaves in it.
        return skillRangeTargetList;
    }
}
