/*
 * Configures one melee fighter and reacts to the stages of its actions. Awake sets sizes, attack
 * type, movement numbers and action ranges. OnEnable starts a per-frame loop that drives
 * BasicUpdate. The overridden Ready, Start, Done and Finish hooks each call the base version
 * first, then branch on the action kind. Touch and Action1 place an attack area and ToSkill_1 hits
 * its range targets; on a hit, setTargetAttack fills the shared attInfos field through
 * setAttackInfo and hands it to the struck creature.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterAction_5101 : AutoActionDetecter
{
    public CharacterAction_5101()
    {
    }

    /// <summary>
    /// Runs the two base setup calls before writing the ability fields, so any defaults those calls
    /// put in the same fields are replaced by the values below.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(250f, 320f), new Vector2(0f, 0f));
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, BattleDataManager.Instance.MinMilleDistance);

        // Movement and attack tuning: a move force of 20, a top speed of 1.2, one attack at a
        // time, no flying height and a basic range of 100.
        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Per-action engage distances: Action1 at 200 and Skill1 at 100, with 500 as the farthest
        // skill reach.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 100;
        actionDistance.SkillMaxRange = 500;
    }

    void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Each enable runs the base enable logic first, then starts the update loop.
    /// </summary>
    void OnEnable()
    {
        
        BasicOnEnable();

        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Drives BasicUpdate once per frame through a coroutine rather than an Update method. The loop
    /// only runs from the frame the component is enabled.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while(true)
        {
            BasicUpdate();
            // Yielding null resumes the loop on the next frame, so BasicUpdate runs once per
            // frame.
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {

    }

    /// <summary>
    /// Every 2D trigger contact goes to the shared handler together with the action that is active
    /// at that moment.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// The order matters here. setAttackInfo must rebuild attInfos before setDamaged reads it.
    /// Otherwise the struck creature would receive values left over from the previous hit.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    /// <summary>
    /// Start-of-action hook. The base runs first, then the effect step, then a per-action push.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                    // Touch lunges the creature 50 units along x toward the side it faces. Facing
                    // right gives (50, 0) and facing left gives (-50, 0).
                    if (creatureBasic.facingRight)
                    {
                        creatureBasic.setCreatureAddForce(new Vector2(50f,0f),true);
                    }
                    else {
                        creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), true);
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
    /// Done-stage hook: each action kind chooses how its hit is delivered.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            // Touch and Action1 both hit through an attack area that setAttColinder places.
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
                // The skill does not place an attack area. It applies its attack to the targets
                // gathered for the skill range.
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
    /// Ready-stage hook. Only the two dash actions do work here, and only at the first ready
    /// status. Any other status returns right after the base call.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            // For a front dash, the push lasts exactly as long as the front-dash animation. Its
            // force is DashForce scaled by getDashDirect for the current DashKind, and its speed
            // is capped at DashMaxSpeed.
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                {
                    return;
                }
                else {
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // AddForceVelocity is declared without new, so every field must be assigned
                    // before it can be passed on. A field added to this type needs a line here and
                    // in the back-dash case.
                    AddForceVelocity addForce;
                    addForce.onTime         = anim.Duration;
                    addForce.MaxForce       = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForce.MaxSpeed       = DashMaxSpeed;
                    // pastTime starts at 0 so the push runs for its full onTime.
                    addForce.pastTime       = 0;
                    addForce.isReducing     = false;
                    addForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(addForce);
                }
                break;
            // The back dash matches the front dash except that it times the push from the
            // back-dash animation.
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                {
                    return;
                }
                else
                {
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity addForce;
                    addForce.onTime         = anim.Duration;
                    addForce.MaxForce       = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForce.MaxSpeed       = DashMaxSpeed;
                    addForce.pastTime       = 0;
                    addForce.isReducing     = false;
                    addForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(addForce);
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

    /// <summary>
    /// Resets the attack area through BasicAttColinder, then sets two per-action vectors. Touch and
    /// Action1 share (350, 400) and differ only in the second x value. The skill uses (500, 400)
    /// and (275, 200). Action2 to Action4 keep only the base result.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttFinish(new Vector2(350f, 400f), new Vector2(105.00001f, 200f));
                break;
            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(350f, 400f), new Vector2(375f, 200f));
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(500f, 400f), new Vector2(275f, 200f));
                break;
        }
    }

    /// <summary>
    /// Rebuilds attInfos from the base at a factor of 1.0, then overrides per action. Action1 and
    /// the skill branch on trigeredDoneCount, so a multi-hit action can change its knockback on
    /// each hit.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo, 1.0f);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                    // Touch gives a basic 150 push along x.
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX  = 150f;
                break;
            case BattleInfos.EnumAction.Action1:
                switch (actionInfo.trigeredDoneCount)
                {
                    // First Action1 hit: a 200 push along x and a 0.3-long shake at strength 10.
                    case 1:
                            attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                            attInfos.addForceToX = 200;
                            creatureBasic.setShake(0.3f,10f);
                        break;
                    // Second Action1 hit: a 300 push along x and 400 along y, marked as a down
                    // attack, with a stronger shake of 15. Any other count keeps the base values.
                    case 2:
                            attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                            attInfos.addForceToX  = 300;
                            attInfos.addForceToY  = 400;
                            attInfos.isDownAttack = true;
                            creatureBasic.setShake(0.3f,15f);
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
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                            // On the first skill hit, the extra option from BattleDataManager for
                            // this creature's ToSkill_1 at level 1 is appended. A heavier shake
                            // follows.
                            attInfos.etcOptionList.Add(BattleDataManager.Instance.CheckEtcOptionLevelInfo(creatureBasic, BattleInfos.EnumAction.ToSkill_1, 1));
                            creatureBasic.setShake(1f,30f,1f,true);
                        break;
                }
                break;
        }
    }

    private void setAttEffect(NoteActionInfo actionInfo)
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

	public void ListenPhysicObjectTrigger(GameObject detectedObject , int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                break;
        }
    }

    /// <summary>
    /// Skill events pass straight through to the base handling.
    /// </summary>
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    /// <summary>
    /// Orders nearby creatures of the other team, bounded by multiAttackToSkill. The result comes
    /// from the skillRangeTargetList field, read after that ordering call.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);

        return skillRangeTargetList;
    }  
}
