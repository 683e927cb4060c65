/*
 * Defines one character's battle behaviour as a subclass of AutoActionDetecter. Awake sets
 * movement and range stats, and OnEnable starts a per-frame loop that drives the base update. Each
 * attack runs in order: the action starts, then its ready stages, then it is done, then it
 * finishes. Hits from triggers reach setTargetAttack, which fills attInfos before applying damage.
 * The basic touch attack also buffs the teammate that getTeamMinHpList puts first, and the skill
 * shakes the creature and adds an extra option only on its first trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base class supplies creatureBasic, attInfos, throwInfos, actionDistance, activeAction and
/// the dash values used below, so these overrides only adjust what this character does differently.
/// </summary>
public class CharacterAction_6904 : AutoActionDetecter
{
    int randDetectCount;

    // Use this for initialization
    void Awake()
    {
        // The stats below are written after BasicAwake so they replace whatever it set up for the
        // creature's ability.
        BasicAwake(new Vector2(140f, 250f), new Vector2(0f, 0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 600;

        // Action1 reach matches nBasicRange (600), and the skill reaches further (800), so the
        // skill can start from a distance where the normal action cannot.
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 800;
    }
    void Start()
    {
        // Start only hands over to the base; all setup this class needs happens in Awake.
        BasicStart();
    }

    //기믹에 의해 활성화 or 비 활성화 되는 부분 
    new void OnEnable()
    {
        // A new UpdateRator coroutine starts on every enable. Unity stops coroutines when the
        // GameObject is deactivated, so re-enabling restarts the loop instead of stacking a second
        // one.
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // The loop yields once per frame, so BasicUpdate runs exactly once a frame while the
        // coroutine is alive.
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    //화면 사용자 기준 적 거리 판단
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    //적, 우리편 체크롤
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes the current activeAction so the base can decide whether the collider belongs to a
        // target of the running action.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The base runs first, then attInfos is rebuilt for this action, and only then is it
        // handed to setDamaged, so the damage uses this character's settings for the action.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Starts from the base defaults. Cases not listed below, and Action1, keep those defaults
        // unchanged.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                //#### 공격위치 
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;

                // Moves the hit box's X center by half its width (150 * 0.5 = 75), so the box sits
                // in front of the creature's origin rather than centered on it.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0;

                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Every call for the skill shakes the creature, whatever the trigger count.
                creatureBasic.setShake(1f, 30f, 1f);
                // trigeredDoneCount counts how often this action has triggered. The extra option
                // is added only when it equals 1, so a second or later trigger of the same skill
                // gets no extra option.
                int actionCount = actionInfo.trigeredDoneCount;

                if (actionCount == 1)
                  attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));

                break;
        }
    }

    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // The base collider setup is all that happens here, because none of the listed actions add
        // anything to it.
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

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        // Only the base start logic applies, since the toTouch case adds nothing.
        base.BasicActionStartFunc(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;

        }
    }

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
               // The list is called with true, and only its first entry receives the buff. When
               // the list is empty, no buff is applied.
               var teamDistanceList = getTeamMinHpList(true);
                if (teamDistanceList.Count > 0)
                {
                    AddBuffDebuffTarget(teamDistanceList[0].targetCreature, actionInfo.action,1);
                }
                break;

            case BattleInfos.EnumAction.Action1:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Finishing an action uses only the base behaviour.
        base.BasicActionFinishFunc(action);
        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;

        }
    }

    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // Dash force is applied only at the first ready stage. Later stages of the dash do
                // nothing extra here.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation entry = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // The struct is declared without new, so C# requires every field below to be
                    // assigned before it is passed on. A field added to AddForceVelocity must get
                    // a line here too.
                    AddForceVelocity addforceVelocity;
                    // The push lasts exactly as long as the dash animation found on the creature.
                    addforceVelocity.onTime = entry.Duration;
                    // DashForce is scaled by getDashDirect for the creature's current DashKind.
                    addforceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addforceVelocity.MaxSpeed = DashMaxSpeed;
                    addforceVelocity.pastTime = 0;
                    addforceVelocity.isReducing = false;
                    addforceVelocity.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(addforceVelocity);
                }

                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // Same setup as the forward dash, but timed by the back-dash animation.
                    Spine.Animation entry = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity addforceVelocity;
                    addforceVelocity.onTime = entry.Duration;
                    addforceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addforceVelocity.MaxSpeed = DashMaxSpeed;
                    addforceVelocity.pastTime = 0;
                    addforceVelocity.isReducing = false;
                    addforceVelocity.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(addforceVelocity);
                }

                break;

            // 상황별 기타 행동 부분
            case BattleInfos.EnumAction.toTouch:
                // Every ready stage of the remaining actions falls through to the base handling
                // only.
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

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // Animation events are handled only by the base.
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    //#### 스킬 타켓 설정
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base search still runs, but its returned list is not used. Targets come from the
        // other team's nearest-first list, capped by multiAttackToSkill.
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
