/*
 * Drives a second melee character with the same body setup, ranges, per-frame loop and dash
 * handling as its sibling. The difference lies in Action1 and the skill. At the done stage,
 * Action1 opens its hit box and also adds a short, fading forward lunge. Its two hits push targets
 * with different forces, and the skill's first and sixth hits are shock attacks. As in the
 * sibling, setTargetAttack fills the shared attInfos for the current action and hit count before
 * damage is applied, and the ready hook gives each dash one timed force at its first stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_6002 : AutoActionDetecter {

  

    public CharacterAction_6002()
    {

    }

    void Awake()
    {
        // The two vectors passed here are 200 by 230 and zero; the ability and range values below
        // are written after this call returns.
        BasicAwake(new Vector2(200, 230), new Vector2(0, 0));
        // Melee attack type with count 1, using the minimum melee distance held by the
        // BattleDataManager singleton.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
        // Movement numbers: force 20, top speed 1.2, one attack at a time, and a fly height of 0.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;
        // Per-action distances: Action1 at 200, the first skill at 300, and no skill beyond 600.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 300;
        actionDistance.SkillMaxRange = 600;
    }
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Unity stops coroutines when the GameObject is deactivated, so each reactivation starts
        // the loop here again.
        StartCoroutine(UpdateRator());
    }

    private IEnumerator UpdateRator()
    {
       
        // Stands in for Update: yield return null resumes on the next frame, so BasicUpdate runs
        // once per frame.
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    /// <summary>
    /// Accepts a range and an enemy but has an empty body, so calling it changes nothing.
    /// </summary>
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The collider is paired with whatever activeAction holds at contact, so the hit counts
        // for the running action.
        ActionTriggerEnter2D(col, activeAction);
    }


    /// <summary>
    /// setAttackInfo must fill attInfos before setDamaged reads it, or the target would get values
    /// left from the previous hit.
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
        // setAttEffect runs before the switch, but all of its branches are empty.
        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // The touch nudge follows facing: (50, 0) when facing right, (-50, 0) when facing
                // left.
                if (creatureBasic.facingRight)
                {
                    creatureBasic.setCreatureAddForce(new Vector2(50, 0), true);
                }
                else
                {
                    creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true);
                }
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
                // The skill's buff or debuff entry 1 targets this creature itself.
                AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
                break;
        }

    }

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                setAttColinder(actionInfo);
                break;
            case EnumAction.Action1:
                // The hit box is opened before the lunge force is added, in the same done stage.
                setAttColinder(actionInfo);

                //-----dash force----
                Spine.Animation foundAnim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_action1);

                AddForceVelocity forceVelo = new AddForceVelocity();
                // The lunge lasts a fixed 0.2, not an animation length.
                forceVelo.onTime = 0.2f; 
                // Force is 300 times direct, so its sign follows direct; the speed cap is three
                // times the normal dash cap. For example, a DashMaxSpeed of 2 allows up to 6.
                forceVelo.MaxForce = 300f * direct;
                forceVelo.MaxSpeed = DashMaxSpeed*3f;
                forceVelo.pastTime = 0f;
                // Unlike the dashes, this force fades (isReducing) and sets isPreventAutoStop.
                forceVelo.isReducing = true;
                forceVelo.isPreventAutoStop = true;
                creatureBasic.setAddForceVelocity(forceVelo);
                break;

            case EnumAction.Action2:

                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                // The skill does not use a hit box here; it strikes through
                // SetSkillRangeTargetAttack.
                SetSkillRangeTargetAttack(actionInfo);
                break;
        }

    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Every branch below is empty, so finishing an action runs only the base logic.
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
                // Dash force is applied only at toReady1; later stages return early, so one dash
                // gets one force.
                if (pStatus != EnumActionStatus.toReady1)
                {
                    return;
                }
                // The dash animation's Duration decides how long the force lasts.
                Spine.Animation foundAnim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                AddForceVelocity forceVelo = new AddForceVelocity();
                forceVelo.onTime = foundAnim.Duration;
                // getDashDirect on DashKind sets the sign of the force, not the facing.
                forceVelo.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                forceVelo.MaxSpeed = DashMaxSpeed;
                forceVelo.pastTime = 0f;
                forceVelo.isReducing = false;
                forceVelo.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(forceVelo);
                break;

            case EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1)
                {
                    return;
                }

                // Same as the front dash except the animation that supplies the duration.
                Spine.Animation foundAnim2 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                AddForceVelocity forceVelo2 = new AddForceVelocity();
                forceVelo2.onTime = foundAnim2.Duration;
                forceVelo2.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                forceVelo2.MaxSpeed = DashMaxSpeed;
                forceVelo2.pastTime = 0f;
                forceVelo2.isReducing = false;
                forceVelo2.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(forceVelo2);
                break;

            // The remaining stage switches have only empty cases, so these actions run just the
            // base ready logic.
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

    /// <summary>
    /// BasicAttColinder runs first, then setAttFinish receives a size and an offset built from
    /// ChaColSize.y.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // Touch box: 350 wide at full height, offset 105 (350 * 0.3) across and half the
                // height up.
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 * 0.3f, ChaColSize.y * 0.5f));
                break;
            case EnumAction.Action1:
                // Action1 box: 550 wide with offset 275, half its width, so it reaches 550 forward
                // from the body.
                setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(550 * 0.5f, ChaColSize.y * 0.5f));

                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 * 0.3f, ChaColSize.y * 0.5f));
                break;
        }
    }

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Base attack values are set first; each case only overrides some of them.
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                break;
            case EnumAction.Action1:

                // trigeredDoneCount picks the hit: the first is a down attack pushed 600 across
                // and 500 up, and the second pushes 200 and 200 without knocking down.
                switch(actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.isDownAttack = true;
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 600;
                        attInfos.addForceToY = 500;
                        break;
                    case 2:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 200;
                        attInfos.addForceToY = 200;
                        break;
                }

                break;
            case EnumAction.Action2:

                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                // Only the skill's first and sixth hits are shock attacks; hits 2 through 5 keep
                // the base values.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                    case 6:
                        attInfos.isShockAttack = true;
                        break;
                }
                break;

        }
    }

    /// <summary>
    /// Every branch is empty, so no effect is played for any action.
    /// </summary>
    private void setAttEffect(NoteActionInfo actionInfo)
    {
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



        }
    }

    /// <summary>
    /// The only case, trigger count 1, has an empty body.
    /// </summary>
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:

                break;
        }
    }

    /// <summary>
    /// Both event hooks only pass their arguments to the base class.
    /// </summary>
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
        // The base result is discarded; the list returned below is what callers get.
        base.SkillTargetSearch();

       
        // Passes multiAttackToSkill, 0 and true to getOtherTeamNearOrderList and returns that list
        // as the skill's targets.
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);

    }

   

   
}
