/*
 * Sets up and runs one melee battle character on top of AutoActionDetecter, adding per-action
 * behaviour through overrides of the base class's action hooks. Awake writes movement, attack-type
 * and action-distance values, and OnEnable starts a coroutine that calls BasicUpdate every frame
 * until OnDisable stops it. When an action runs, BasicActionStartFunc applies pushes or buffs and
 * BasicActionDoneFunc builds the hit area or runs the skill's range attack. Each hit reaches
 * setTargetAttack, which rewrites the shared attInfos through setAttackInfo before handing it to
 * the struck creature, so attInfos is refilled for every hit before it is passed on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using static BattleInfos;

///////////////////////////////////////////////////////
public class CharacterAction_2001 : AutoActionDetecter
{
    public CharacterAction_2001() {}

    /// <summary>
    /// Awake writes the body and hit values the base logic reads later, so they are in place before
    /// Start calls BasicStart.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(200, 280), new Vector2(0, 0));
        // Melee attack type; the third argument is the shared minimum melee distance from
        // BattleDataManager, used unchanged here.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // These ability fields are written straight onto creatureBasic after BasicAwake, so they
        // replace whatever values it held at that point.
        this.creatureBasic.ability.mAbility.nMoveForce = 20;
        this.creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        this.creatureBasic.ability.mAbility.nAttMaxCount = 2;
        this.creatureBasic.ability.mAbility.fFlyHeight = 0;
        this.creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 and Skill1 both use a distance of 200, while SkillMaxRange lets the skill be
        // used up to 400, twice that.
        this.actionDistance.Action1 = 200;
        this.actionDistance.Skill1 = 200;
        this.actionDistance.SkillMaxRange = 400;
    }
    void Start()
    {
        BasicStart();
    }
    /// <summary>
    /// Handle of the running update loop, kept so OnDisable can stop exactly this coroutine; it is
    /// null while no loop runs.
    /// </summary>
    private Coroutine updateRoutine;
    void OnEnable()
    {
        BasicOnEnable();
        // The base enable step runs before the loop starts, so the first BasicUpdate call comes
        // after it.
        updateRoutine = StartCoroutine(UpdateRator());
    }
    void OnDisable()
    {
        // Disabling a MonoBehaviour does not by itself stop its coroutines, so the loop is stopped
        // and the handle cleared here; a later OnEnable then starts one fresh loop instead of a
        // second one beside the first.
        if (updateRoutine != null)
        {
            StopCoroutine(updateRoutine);
            updateRoutine = null;
        }
    }
    /// <summary>
    /// Endless loop that calls BasicUpdate once per frame; yield return null resumes it on the next
    /// frame, and it ends only when stopped, or when the object is deactivated or destroyed.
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
    {}

    void OnTriggerEnter2D(Collider2D col)
    {
        // Forwards every 2D trigger contact to the base handler together with the currently active
        // action, which decides how the contact is treated.
        ActionTriggerEnter2D(col, this.activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The base step runs first, then setAttackInfo rewrites attInfos for this action, and only
        // then is attInfos passed to setDamaged; swapping the last two would send the previous
        // hit's values.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(this.attInfos, true);
    }

    //================================================================//
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        // After the base start step and setAttEffect, only toTouch, Action1 and ToSkill_1 add
        // behaviour here; the other actions pass through with nothing extra.
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch pushes the character 50 units toward the way it faces: +50 on x when
                // facing right, -50 when facing left.
                if (creatureBasic.facingRight) {
                    this.creatureBasic.setCreatureAddForce(new Vector2(50, 0), true, 1, 0);
                }else{
                    this.creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true, 1, 0);
                }
                break;

            case BattleInfos.EnumAction.Action1:
                // Action1 fetches a list whose length comes from GetEtcTargetCount for this action
                // with argument 2, and applies buff/debuff entry 2 to each listed creature. Entry
                // 1 is then applied to this character itself, so an empty list still gives the
                // self effect.
                List<DistanceCreature> distanceList = getTeamList(true, GetEtcTargetCount(actionInfo.action, 2), true, true);
                for (int i = 0; i < distanceList.Count; ++i) {
                    CreatureBasic targetCreature = distanceList[i].targetCreature;
                    AddBuffDebuffTarget(targetCreature, actionInfo.action, 2);
                }
                AddBuffDebuffTarget(this.creatureBasic, actionInfo.action, 1);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // ToSkill_1 pushes 350 units against the facing direction: -350 on x when facing
                // right and +350 when facing left, so the character moves away from what it faces
                // as the skill begins.
                if (creatureBasic.facingRight) {
                    this.creatureBasic.setCreatureAddForce(new Vector2(-350, 0), true, 1, 0);
                }
                else {
                    this.creatureBasic.setCreatureAddForce(new Vector2(350, 0), true, 1, 0);
                }
                break;
        }
    }

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        // ref lets the base step change actionInfo before the switch reads its action. toTouch and
        // Action1 open a hit area through setAttColinder, while ToSkill_1 resolves its hits with
        // SetSkillRangeTargetAttack and builds no hit area here.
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
        // Only the base finish step does work; every case in this switch is empty.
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
        // The first switch sets up dashing; the second holds the per-status steps of the other
        // actions, all of which are empty.
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // The dash force is set up only at status toReady1; every later status leaves it
                // alone, so one dash gets one velocity.
                if (pStatus != EnumActionStatus.toReady1){}
                else
                {
                    // The force lasts exactly as long as the front-dash animation: onTime is the
                    // Spine animation's Duration in seconds, MaxForce is DashForce times the
                    // direction getDashDirect gives for the current DashKind, and pastTime 0
                    // starts the timer from the beginning.
                    Spine.Animation aniLen = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity velocity = new AddForceVelocity();
                    velocity.onTime = aniLen.Duration;
                    velocity.MaxForce = this.DashForce * getDashDirect(creatureBasic.DashKind);
                    velocity.MaxSpeed = this.DashMaxSpeed;
                    velocity.pastTime = 0;
                    velocity.isReducing = false;
                    velocity.isPreventAutoStop = false;
                    this.creatureBasic.setAddForceVelocity(velocity);
                }
                break;
        }

        switch (action.action)
        {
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

    //================================================================//
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs first, then setAttFinish sets the hit area for the action. In both
        // cases the second vector's y is half the first's; with ChaColSize.y at 280, toTouch gives
        // 350×280 and 140×140, and Action1 gives 400×420 and 240×210.
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttFinish(new Vector2(350, this.ChaColSize.y), new Vector2(140, this.ChaColSize.y * 0.5f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(400, this.ChaColSize.y * 1.5f), new Vector2(240.00002f, this.ChaColSize.y * 1.5f * 0.5f), false, 0.1f);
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

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo fills attInfos for the action with argument 1 first; the switch then
        // overrides only the fields it names, so every other field keeps the value BasicAttackInfo
        // gave it.
        BasicAttackInfo(actionInfo, 1);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                this.attInfos.addForceToX = 50;
                break;

            case BattleInfos.EnumAction.Action1:
                // Only the hit counted as trigeredDoneCount 5 becomes a finisher, adding 150 on x
                // and 50 on y and marking a down attack; any other count keeps the base values.
                if (actionInfo.trigeredDoneCount == 5)
                {
                    this.attInfos.addForceToX = 150;
                    this.attInfos.addForceToY = 50;
                    this.attInfos.isDownAttack = true;
                }
                break;

            case BattleInfos.EnumAction.Action2:
                break;

            case BattleInfos.EnumAction.Action3:
                break;

            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill hit is marked as a range attack with force kind NONE, so this info
                // carries no push for the targets.
                this.attInfos.attType = AttackEffectType.RANGE;
                this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                break;
        }
    }

    private void setAttEffect(NoteActionInfo actionInfo)
    {
        string strPath = string.Empty;
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    //================================================================//
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                break;

            case 2:
                break;

            case 3:
                break;
        }
    }
    
    /// <summary>
    /// Keeps the base behaviour unchanged; the three throw trigger overrides below likewise only
    /// forward to the base class.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);
    }
    public override void ThrowPhysicTrigger2D_Creature(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_Creature(isSameTeam, trigerCreature, myThrowObj);
    }
    public override void ThrowPhysicTrigger2D_Throw(bool isSameTeam, ThrowObject trigerThrow, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_Throw(isSameTeam, trigerThrow, myThrowObj);

    }
    public override void ThrowPhysicTrigger2D_AttObj(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_AttObj(isSameTeam, trigerCreature, myThrowObj);

    }

    ///////////////////////////////////////////////////////////////////
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // Both event overrides only forward to the base class.
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base search runs first, but the list returned here comes from
        // getOtherTeamNearOrderList, limited by the multiAttackToSkill ability value.
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
///////////////////////////////////////////////////////
