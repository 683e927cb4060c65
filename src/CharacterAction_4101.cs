/*
 * Runs the battle actions of a melee character on top of AutoActionDetecter, overriding its
 * per-action hooks and its hit handler. Awake fixes the body, attack type, movement and action
 * distances, and OnEnable starts a per-frame BasicUpdate loop. The touch attack and Action1 both
 * get an attack box when done, while the skill calls SetSkillRangeTargetAttack. On each landed hit
 * setAttackInfo rebuilds the shared attInfos field. For Action1 it also adds an extra option from
 * the battle data manager when the action's done count is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Each override calls its base version first, then adds the cases for this character by
/// BattleInfos.EnumAction.
/// </summary>
public class CharacterAction_4101 : AutoActionDetecter
{

    /// <summary>
    /// The body is set by BasicAwake with (250, 260) and a zero vector, then a melee attack type
    /// with 1 at MinMilleDistance from the battle manager.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(250, 260), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // control ability
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        // Top speed 1.2 pairs with the move force of 20 above; fly height is 0 and the basic range
        // 100.
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        // At most two attacks, the same as the 4004 script and one more than 4102.
        creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;
        // Action1 and Skill1 distances are both 200, twice the basic range of 100, while
        // SkillMaxRange is 500.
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
        // Each enable starts a new update loop through StartCoroutine.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// BasicUpdate runs once per frame, since yield return null resumes next frame. The loop has no
    /// exit and ends only when Unity stops the coroutine, such as on deactivating the GameObject.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    #region Auto Addeder Setting

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
        
    }

    #endregion

    // Getting trigger of collider
    void OnTriggerEnter2D(Collider2D col)
    {
        // Every trigger entry is handed to ActionTriggerEnter2D with activeAction, so a contact is
        // judged against whatever action is running right then.
        ActionTriggerEnter2D(col, activeAction);
    }
    
    /// <summary>
    /// Applies a hit in a fixed order: base handling, then setAttackInfo rewriting attInfos, then
    /// setDamaged on the struck creature. Swapping the last two would deliver attInfos as it was
    /// before this hit.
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
                // Touch start push: 50 along x toward the facing side, +50 if facingRight and -50
                // otherwise.
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), true, 1, 0f);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), true, 1, 0f);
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
    /// By ref, so the base call may alter actionInfo before the switch below reads its action.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Touch and Action1 both build their attack box here; setAttColinder picks the
                // values from the action.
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
                // The skill uses no box; SetSkillRangeTargetAttack takes the action instead.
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
    /// Handles the ready stages toReady1 to toReady5; only the dashes act, and only at toReady1.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // Returning here leaves the whole method, not only this case; as no code follows
                // the switch, it ends the same way a break would.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) return;
                {
                    // Forward dash: a push lasting the dash animation's Duration, counted from
                    // pastTime 0, with DashForce times getDashDirect(DashKind) and a MaxSpeed of
                    // DashMaxSpeed. The animation is read without a check, so it must exist.
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity addForce = new AddForceVelocity
                    {
                        onTime = anim.Duration,
                        MaxForce = DashForce * getDashDirect(creatureBasic.DashKind),
                        MaxSpeed = DashMaxSpeed,
                        pastTime = 0f,
                        isReducing = false,
                        isPreventAutoStop = false
                    };
                    creatureBasic.setAddForceVelocity(addForce);
                }
                break;

            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) return;
                {
                    // Same push for the back dash, timed by its own animation; direction still
                    // comes from getDashDirect(DashKind), not from this case.
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity addForce = new AddForceVelocity
                    {
                        onTime = anim.Duration,
                        MaxForce = DashForce * getDashDirect(creatureBasic.DashKind),
                        MaxSpeed = DashMaxSpeed,
                        pastTime = 0f,
                        isReducing = false,
                        isPreventAutoStop = false
                    };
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

    #region [Set Value Functions]

    /// <summary>
    /// BasicAttColinder runs first, then setAttFinish gets this action's values.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Touch: (350, 400) and (105, 200), where 105 = 350 × 0.3.
                setAttFinish(new Vector2(350f, 400f), new Vector2(350f * 0.3f, 200f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action1:
                // Action1 keeps (350, 400) but its second vector is (375, 200), 270 more on x than
                // the touch's 105.
                setAttFinish(new Vector2(350f, 400f), new Vector2(375f, 200f), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Skill: (500, 400) and (275, 200), 275 being 500 × 0.55.
                setAttFinish(new Vector2(500f, 400f), new Vector2(500f * 0.55f, 200f), false, 0.1f);
                break;
        }
    }

    /// <summary>
    /// Builds attInfos for a hit: BasicAttackInfo with 1 first, then per-action extras, force kind
    /// and x force.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo, 1);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150f;
                break;

            case BattleInfos.EnumAction.Action1:
                {
                    // trigeredDoneCount picks the extras per triggered step. At 1, an option from
                    // CheckEtcOptionLevelInfo(creature, action, 1) joins attInfos.etcOptionList;
                    // any other count adds none. For example, a trigger with count 2 skips this
                    // and only gets the force and shake below.
                    int trigedCount = actionInfo.trigeredDoneCount;
                    switch (trigedCount)
                    {
                        case 1:
                            attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                            break;
                    }
                }
                // Action1 and the skill push 50 along x, a third of the touch attack's 150, and
                // call setShake(0.3, 10, 1, false) once per hit target.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                creatureBasic.setShake(0.3f, 10f, 1f, false);
                break;

            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                creatureBasic.setShake(0.3f, 10f, 1f, false);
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
        }
    }

    #endregion

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                break;
        }
    }

    #region [ Notify Message Struct]

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);        
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }


    #endregion

    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        // The base return value is dropped; after getOtherTeamNearOrderList with the
        // multiAttackToSkill count, 0 and true, the skillRangeTargetList field is returned as it
        // then stands.
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
        return skillRangeTargetList;
    }
}
