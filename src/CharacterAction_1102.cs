/*
 * Configures one melee creature and fills in its action callbacks on top of the shared base class.
 * Awake sets the collider, the melee attack type, movement stats and action distances. OnEnable
 * starts a coroutine that runs BasicUpdate every frame until OnDisable stops it. Across an action,
 * the ready stage gives dashes a timed push and the start stage nudges toTouch forward. The done
 * stage sets hit boxes or gathers skill targets, and setTargetAttack fills attInfos for the action
 * and hit count before damaging the struck creature. The ToSkill_1 done case reads
 * skillRangeTargetList, the same list that SkillTargetSearch returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAction_1102 : AutoActionDetecter
{
    public CharacterAction_1102() { }

    /// <summary>
    /// Handle of the running per-frame coroutine, kept so OnDisable can stop it; null while none is
    /// running.
    /// </summary>
    private Coroutine updateRoutine;

    void OnDisable()
    {
        if (updateRoutine != null)
        {
            StopCoroutine(updateRoutine);
            // Clearing the handle stops a later OnDisable from calling StopCoroutine on a
            // coroutine that has already been stopped.
            updateRoutine = null;
        }

        // Runs on every disable, whether or not a coroutine was running.
        OnDestroyScript();
    }

    void Awake()
    {
        BasicAwake(new Vector2(200, 260), new Vector2(0, 0));

        // Registers the creature as melee, using the global minimum melee distance from
        // BattleDataManager.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 9, BattleDataManager.Instance.MinMilleDistance);

        // These per-character values are written after BasicAwake, so they replace whatever that
        // setup left in mAbility.
        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.7f;
        creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 and Skill1 share a 200 distance, while SkillMaxRange is twice that; 400 also
        // matches the width of the ToSkill_1 hit box in setAttColinder.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
        actionDistance.SkillMaxRange = 400;
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // Per-frame logic runs in this coroutine instead of in Update. OnDisable stops the
        // coroutine, and OnEnable starts a new one.
        updateRoutine = StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Loops forever and yields one frame per pass, so BasicUpdate runs once per frame. The
    /// coroutine ends only when it is stopped, which OnDisable does.
    /// </summary>
    System.Collections.IEnumerator UpdateRator()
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
        // Hands the contact to the base class along with whichever action is currently active, so
        // the hit is tied to that action.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Order matters: the base call runs first, then setAttackInfo rebuilds attInfos for this
    /// action and hit count, and only then does setDamaged read attInfos. Swapping the last two
    /// steps would apply the previous hit's settings.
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
            case BattleInfos.EnumAction.toTouch:
                // Pushes 50 units along x toward the facing side, for example -50 when the
                // creature faces left.
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50, 0), true, 1, 0f);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true, 1, 0f);
                break;
            case BattleInfos.EnumAction.Action1: break;
            case BattleInfos.EnumAction.Action2: break;
            case BattleInfos.EnumAction.Action3: break;
            case BattleInfos.EnumAction.Action4: break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch and Action1 build their hit box at the done stage, through
                // setAttColinder.
                setAttColinder(actionInfo);
                break;
            case BattleInfos.EnumAction.Action1: setAttColinder(actionInfo); break;
            case BattleInfos.EnumAction.Action2: break;
            case BattleInfos.EnumAction.Action3: break;
            case BattleInfos.EnumAction.Action4: break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Fills skillRangeTargetList for this hit. Only the first done trigger applies the
                // buff or debuff, and only to the entry at index 0. The Count check avoids
                // indexing an empty list when nobody is in range.
                SetSkillRangeTargetAttack(actionInfo);
                if (actionInfo.trigeredDoneCount == 1 && skillRangeTargetList.Count > 0)
                {
                    AddBuffDebuffTarget(skillRangeTargetList[0].targetCreature, actionInfo.action, 1);
                }
                break;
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
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // Dashes act only at the first ready status; every other status returns without
                // adding force.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                    return;

                // The push lasts as long as the dash animation plays. Its force is DashForce
                // scaled by getDashDirect for the current DashKind, and it is capped at
                // DashMaxSpeed. The back dash below is identical except that it times itself by
                // act_dash_back.
                var palyTime = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity forceVelocity;
                forceVelocity.onTime = palyTime.Duration;
                forceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                forceVelocity.MaxSpeed = DashMaxSpeed;
                forceVelocity.pastTime = 0.0f;
                forceVelocity.isReducing = false;
                forceVelocity.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(forceVelocity);
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                    return;

                var playTimeBack = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity forceVelocityBack;
                forceVelocityBack.onTime = playTimeBack.Duration;
                forceVelocityBack.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                forceVelocityBack.MaxSpeed = DashMaxSpeed;
                forceVelocityBack.pastTime = 0.0f;
                forceVelocityBack.isReducing = false;
                forceVelocityBack.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(forceVelocityBack);
                break;
            case BattleInfos.EnumAction.toTouch:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
            case BattleInfos.EnumAction.Action1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
            case BattleInfos.EnumAction.Action2: break;
            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
            case BattleInfos.EnumAction.Action4:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
        }
    }

    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs first, and the switch below then sets the box for this action.
        // Action2 to Action4 add nothing of their own.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The box is 350 wide and as tall as the character collider, with its y offset at
                // half that height.
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(175, ChaColSize.y * 0.5f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill box is 1.5 times the character's height, and its y offset is again
                // half the box height.
                setAttFinish(new Vector2(400, ChaColSize.y * 1.5f), new Vector2(200, ChaColSize.y * 1.5f * 0.5f), false, 0.1f);
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Base attack info is built first with multiplier 1f; the cases below only override push
        // and hit-type fields on it.
        BasicAttackInfo(actionInfo, 1f);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.addForceToX = 50;
                break;

            case BattleInfos.EnumAction.Action1:
                attInfos.addForceToX = 10;
                // Only the first done trigger of Action1 is a shock attack; later triggers keep
                // just the 10 x push.
                if (actionInfo.trigeredDoneCount == 1)
                {
                    attInfos.isShockAttack = true;
                }
                break;

            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Example: trigger 1 pushes x 50; trigger 2 knocks down with x 150 and y 100;
                // trigger 3 or any other value falls back to x 50.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.addForceToX = 50;
                        break;
                    case 2:
                        attInfos.isDownAttack = true;
                        attInfos.addForceToX = 150;
                        attInfos.addForceToY = 100;
                        break;
                    default:
                        attInfos.addForceToX = 50;
                        break;
                }
                break;
        }
    }

    void setAttEffect(NoteActionInfo actionInfo)
    {
        string strEffect = string.Empty;

        switch (actionInfo.action)
        {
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
        if (triggerCount == 1)
        {
            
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
    /// The base result is discarded. getOtherTeamNearOrderList is called with the skill's
    /// multi-attack count, 0 and true, and the method returns the shared skillRangeTargetList field
    /// that the ToSkill_1 done case reads.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);

        return skillRangeTargetList;
    }
}
