/*
 * Runs the battle actions of one melee character on top of AutoActionDetecter, overriding its
 * per-action hooks for the ready, start, done and finish phases and for hits. Awake fixes the
 * body, attack type, movement and action distances, and OnEnable starts a loop that calls
 * BasicUpdate every frame. When the touch attack starts, the creature is pushed toward the side it
 * faces, and when it is done an attack box is set. Action1 instead hands buff and debuff entries
 * to a gathered team list, and the skill calls SetSkillRangeTargetAttack. Each landed hit rebuilds
 * the shared attInfos field through setAttackInfo before the struck creature receives it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Every override below calls its base version first and then adds this character's cases, chosen
/// by BattleInfos.EnumAction.
/// </summary>
public class CharacterAction_4004 : AutoActionDetecter
{

    /// <summary>
    /// Sets the body with BasicAwake, using (250, 320) and a zero vector, then a melee attack type
    /// with 1 at the battle manager's MinMilleDistance.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(250, 320), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // control ability
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        // Top speed 1.2 goes with the move force of 20 set just above; fly height is 0 and the
        // basic range 100.
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        // At most two attacks here, as in the 4101 script; the 4102 script sets 1.
        creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;
        // Action1 and Skill1 distances are both 200, twice the basic range of 100, and
        // SkillMaxRange caps the skill at 500.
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

    /// <summary>
    /// Calls BasicUpdate once per frame, because yield return null resumes on the next frame. The
    /// loop never exits on its own; Unity stops it when the GameObject is deactivated or destroyed.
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
        // Every 2D trigger entry goes to the shared handler along with activeAction, so what a
        // contact does depends on the action running at that instant.
        ActionTriggerEnter2D(col, activeAction);
    }
    
    /// <summary>
    /// Applies one landed hit: after the base handling, setAttackInfo rewrites attInfos for this
    /// action and setDamaged hands it to the struck creature. setAttackInfo must run first, since
    /// setDamaged reads attInfos and would otherwise get whatever it last held.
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
                // Pushes the creature 50 units along x toward the side it faces: +50 when
                // facingRight and -50 otherwise, with the other arguments equal in both branches.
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
    /// actionInfo is passed by ref, so this switch sees any change the base call makes to it before
    /// choosing a case.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Of all the actions, only the touch attack gets an attack box from setAttColinder
                // at this point.
                setAttColinder(actionInfo);
                break;
            case BattleInfos.EnumAction.Action1:
                // Action1 sets no box. It gathers a team list using multiAttackToAction1 and gives
                // each target this action's buff/debuff entries 1 and then 2; an empty list
                // applies nothing.
                List<DistanceCreature> targetList = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);
                for (int i = 0; i < targetList.Count; i++)
                {
                    CreatureBasic tCreature = targetList[i].targetCreature;
                    AddBuffDebuffTarget(tCreature, actionInfo.action, 1);
                    AddBuffDebuffTarget(tCreature, actionInfo.action, 2);
                }
                break;

            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill sets no box here; SetSkillRangeTargetAttack handles it with this
                // action's data.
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
    /// Reacts to each ready stage of an action, toReady1 to toReady5; only the two dash actions do
    /// work, and then only at toReady1.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // A stage other than toReady1 returns from the whole method, not just the case;
                // nothing follows the switch, so this ends the call the same way a break would.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) return;
                {
                    // The forward dash pushes for as long as its animation lasts, starting from
                    // pastTime 0, with DashForce scaled by getDashDirect of the creature's
                    // DashKind and MaxSpeed set to DashMaxSpeed. Duration is read directly, so the
                    // dash animation must exist.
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
                    // The back dash builds the same push timed by the back-dash animation; its
                    // direction still comes from getDashDirect(DashKind), not from which case was
                    // taken.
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
    /// Calls BasicAttColinder first, then setAttFinish with per-action vectors.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Touch values: (350, 400) and (105, 200), where 105 is 0.3 × 350.
                setAttFinish(new Vector2(350f, 400f), new Vector2(350f * 0.3f, 200f), false, 0.1f);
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
                // Skill values: (500, 400) and (275, 200), where 275 is 0.55 × 500.
                setAttFinish(new Vector2(500f, 400f), new Vector2(500f * 0.55f, 200f), false, 0.1f);
                break;
        }
    }

    /// <summary>
    /// Rebuilds attInfos for one hit: BasicAttackInfo with 1 comes first, then each action sets its
    /// force kind and x force on top.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo, 1);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // The touch attack pushes hardest along x, at 150 against 50 for Action1 and the
                // skill; all three use ATTACK_FORCE_KIND.BASIC.
                attInfos.addForceToX = 150f;
                break;

            case BattleInfos.EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                // setShake(0.3, 10, 1, false) runs on every call, so an action that hits several
                // targets calls it once per target.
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

    /// <summary>
    /// The base result is discarded; getOtherTeamNearOrderList runs with the multiAttackToSkill
    /// count, 0 and true, and the method returns the skillRangeTargetList field as it stands
    /// afterwards.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
        return skillRangeTargetList;
    }
}
