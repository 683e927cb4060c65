/*
 * Runs the battle actions of a melee character on top of AutoActionDetecter, overriding its
 * per-action hooks and its hit handler. Awake fixes the body, attack type, movement and distances,
 * and OnEnable starts a per-frame BasicUpdate loop. The touch attack and Action1 each get an
 * attack box when done. The skill gives this creature a buff/debuff entry when it starts, then
 * calls SetSkillRangeTargetAttack when done. Landed hits rebuild the shared attInfos field through
 * setAttackInfo before the struck creature receives it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Each override calls its base first and then adds cases for this character, keyed by
/// BattleInfos.EnumAction.
/// </summary>
public class CharacterAction_4102 : AutoActionDetecter
{

    void Awake()
    {
        // BasicAwake gets (250, 300) and a zero vector; the attack type is melee with 1 at the
        // battle manager's MinMilleDistance.
        BasicAwake(new Vector2(250, 300), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // control ability
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        // Top speed 1.2 joins the move force of 20 above; fly height is 0 and the basic range 100.
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        // Only one attack at most here, where the 4004 and 4101 scripts set 2.
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;
        // Action1 and Skill1 both sit at 200, twice the basic range; SkillMaxRange is 500.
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
        // Every enable starts its own update loop.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Steps BasicUpdate once a frame via yield return null. With no exit of its own, it runs until
    /// Unity stops the coroutine, as when the GameObject is deactivated.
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
        // Hands each 2D trigger entry to ActionTriggerEnter2D with activeAction, so contact
        // handling follows the action running at that moment.
        ActionTriggerEnter2D(col, activeAction);
    }
    
    /// <summary>
    /// A hit runs base handling, then setAttackInfo to rewrite attInfos, then setDamaged on the
    /// target; setDamaged depends on attInfos already holding this hit's values.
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
                // Touch start push of 50 along x toward the facing side: +50 when facingRight, -50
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
                // On skill start, this creature gives itself the skill's buff/debuff entry 1
                // through AddBuffDebuffTarget, while the skill's targets are handled at done time.
                AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
                break;
        }
    }
    /// <summary>
    /// actionInfo comes by ref, so the switch reads the action after any change the base call made.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Touch and Action1 get their attack box from setAttColinder; the skill instead
                // goes to SetSkillRangeTargetAttack below.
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
    /// Ready stages toReady1 to toReady5 reach here; only the two dashes act, and only at toReady1.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // This return exits the whole method rather than the case, which ends the call
                // just as break would because nothing follows the switch.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) return;
                {
                    // Forward dash push: lasts the dash animation's Duration from pastTime 0, with
                    // force DashForce times getDashDirect(DashKind) and MaxSpeed DashMaxSpeed. The
                    // animation has to exist, since its Duration is read unchecked.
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
                    // Back dash: the same push timed by the back-dash animation, still directed by
                    // getDashDirect(DashKind) rather than by this case.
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
    /// Starts from BasicAttColinder, then passes per-action values to setAttFinish.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Touch: (350, 400) and (105, 200), 105 being 350 × 0.3.
                setAttFinish(new Vector2(350f, 400f), new Vector2(350f * 0.3f, 200f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action1:
                // Action1: same first vector as the touch, but (375, 200) as the second, 270 more
                // on x than the touch's 105.
                setAttFinish(new Vector2(350f, 400f), new Vector2(375f, 200f), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Skill values (500, 400) and (275, 200), with 275 = 500 × 0.55.
                setAttFinish(new Vector2(500f, 400f), new Vector2(500f * 0.55f, 200f), false, 0.1f);
                break;
        }
    }

    /// <summary>
    /// Rebuilds attInfos per hit: BasicAttackInfo with 1, then each action's force kind and x
    /// force; no extra options are added here.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo, 1);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // The touch pushes 150 along x, three times the 50 of Action1 and the skill; all
                // use ATTACK_FORCE_KIND.BASIC.
                attInfos.addForceToX = 150f;
                break;

            case BattleInfos.EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                // setShake(0.3, 10, 1, false) runs on each call, so one Action1 or skill hit on
                // three targets calls it three times.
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
        // The base result is thrown away; once getOtherTeamNearOrderList has run with the
        // multiAttackToSkill count, 0 and true, the skillRangeTargetList field is returned as it
        // stands.
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
        return skillRangeTargetList;
    }
}
