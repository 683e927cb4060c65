/*
 * Sets up one melee character and runs its attack logic on top of AutoActionDetecter. Awake fixes
 * its hitbox, attack type, movement numbers and action ranges, and OnEnable starts a loop that
 * calls BasicUpdate once per frame. Each action goes through ready, start, done and finish hooks.
 * Every hook calls its base version first and then adds work for the current action: pushes for
 * dashes and Action1, a shove for toTouch, and hitbox sizing or skill-range targeting once an
 * action is done. When a hit lands, setTargetAttack fills attInfos for that action and hands it to
 * the struck creature.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAction_1002 : AutoActionDetecter
{
    public CharacterAction_1002()
    {
    }

    /// <summary>
    /// The ability numbers are assigned after BasicAwake and BasicAttType, so they override any
    /// value those calls write to the same fields.
    /// </summary>
    void Awake()
    {

        BasicAwake(new Vector2(220, 280), new Vector2(0, 0));
        // Declares a melee attack with the value 1 and takes the shortest melee distance from the
        // BattleDataManager singleton.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);



        //Basic Att
        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 100;
        
        // Action1 and Skill1 both use 200, while the skill search may reach twice as far, to 400.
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
        // Every enable starts a new loop, so the per-frame update depends on this call rather than
        // on Unity's Update message.
        StartCoroutine(UpdateRator());
    }


    IEnumerator UpdateRator()
    {
        // The loop never ends by itself; yield return null pauses it until the next frame, so
        // BasicUpdate runs once per frame.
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
        ActionTriggerEnter2D(col, activeAction); //트리거에서 타격 대상을 설정함.
    }
    /// <summary>
    /// The order matters: attInfos must be rebuilt for this action before setDamaged reads it, or
    /// the target would receive the values left from the previous hit.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    /// <summary>
    /// VFX and SFX are chosen before the per-action work, and toTouch is the only action given
    /// extra work when it starts.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Pushes the character 50 units along its facing, so a character facing left gets
                // (-50, 0).
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50, 0));
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50, 0));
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
    /// toTouch and Action1 build a hitbox once they finish, while ToSkill_1 hits targets found by
    /// the range search instead of using a collider.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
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
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // The dash force is only set up in the first ready phase. It lasts as long as the
                // dash animation, and getDashDirect on DashKind supplies the sign, so front and
                // back dashes share the same formula.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    AddForceVelocity addForce = new AddForceVelocity();
                    addForce.onTime = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front).Duration;
                    addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForce.MaxSpeed = DashMaxSpeed;
                    addForce.pastTime = 0f;
                    addForce.isReducing = false;
                    // Dashes leave auto-stop enabled, unlike the Action1 lunge below.
                    addForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(addForce);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    AddForceVelocity addForce = new AddForceVelocity();
                    addForce.onTime = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back).Duration;
                    addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForce.MaxSpeed = DashMaxSpeed;
                    addForce.pastTime = 0f;
                    addForce.isReducing = false;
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

                        {
                            AddForceVelocity addForce = new AddForceVelocity();
                            addForce.onTime = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_action1).Duration;
                            // The Action1 lunge has a fixed force of 35 in direction direct and
                            // lasts for the action1 animation. With isPreventAutoStop set to true,
                            // the push is not cut off automatically.
                            addForce.MaxForce = 35 * direct;
                            addForce.MaxSpeed = DashMaxSpeed;
                            addForce.pastTime = 0f;
                            addForce.isReducing = false;
                            addForce.isPreventAutoStop = true;
                            creatureBasic.setAddForceVelocity(addForce);
                        }
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        // The second ready phase of Action1 shortens the push started in toReady1,
                        // passing 0.5f to reduceAddForceDuration.
                        creatureBasic.reduceAddForceDuration(0.5f);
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



    void setAttColinder(NoteActionInfo actionInfo)  //어택 콜라이더 및 사이즈 설정
    {
        // BasicAttColinder runs first, so the sizes set below are applied on top of the base
        // collider setup.
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The box is 350 wide and as tall as ChaColSize.y; the second vector is 350 / 2f =
                // 175 on both axes.
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 / 2f, 350 / 2f));
                break;
            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 / 2f, 350 / 2f));
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill hitbox depends on which trigger is done. The first gives 350x400 with
                // (175, 200), the second 500x400 with (250, 200). Any other count keeps only the
                // base setup.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        setAttFinish(new Vector2(350, 400), new Vector2(350f / 2f, 400f / 2f));
                        break;
                    case 2:
                        setAttFinish(new Vector2(500, 400), new Vector2(500f / 2f, 400f / 2f));
                        break;
                }
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo with the value 1 sets the defaults. The cases below only change the
        // knockback kind and size for this action.
        BasicAttackInfo(actionInfo, 1);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // toTouch knocks back 200 on X, twice as far as Action1's 100.
                attInfos.addForceToX = 200;
                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 100;
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // On the skill's second trigger the target is thrown 700 on X and 400 on Y and
                // marked as a down attack; the first trigger keeps the default values from
                // BasicAttackInfo.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        break;
                    case 2:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 700;
                        attInfos.addForceToY = 400;
                        attInfos.isDownAttack = true;
                        break;
                }
                break;
        }
    }

    void setAttEffect(NoteActionInfo actionInfo) //VFX, SFX 설정
    {
        string fxName = string.Empty;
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
        // The base result is discarded. The list returned is the shared skillRangeTargetList
        // field, after getOtherTeamNearOrderList runs with the skill's multi-attack count.
        base.SkillTargetSearch();
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
        return skillRangeTargetList;
    }
}
