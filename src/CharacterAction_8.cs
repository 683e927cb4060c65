/*
 * Sets up and runs one ranged character's combat on top of AutoActionDetecter. Awake writes body,
 * attack-type, movement and range stats and prepares throw objects, and OnEnable starts a
 * per-frame loop that calls BasicUpdate. The base class calls the overridden hooks in stages
 * (ready, start, done, finish). In the done stage the basic attack and the skill fire projectiles
 * and Action1 buffs teammates. setThrowAttack fills the shared attInfos and throwInfos through
 * setAttackInfo before handing them to a throw object, and the skill ends when its throw object
 * reports "actDone".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;



public class CharacterAction_8 : AutoActionDetecter
{
    public CharacterAction_8()
    {

    }


    // Use this for initialization
    void Awake()
    {
        BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // These are written after BasicAwake and BasicAttType, so they override anything those
        // calls set for the same fields. nBasicRange and actionDistance.Action1 are both 600, so
        // the basic-attack reach and the Action1 trigger distance match.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 600;

        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 0;

        // Prepares throw objects for this creature ahead of time, so setThrowAttack can later
        // fetch one with getAbleThrowObj instead of creating it mid-attack.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 2);

    }

    // Use this for initialization
    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Drives BasicUpdate from a coroutine instead of Update. yield return null resumes it once
        // per frame, and it loops until Unity stops the coroutine, for example when the GameObject
        // is deactivated.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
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
        // Passes every 2D trigger contact to the base handler together with the current
        // activeAction, so the hit is judged against whichever action is running now.
        ActionTriggerEnter2D(col, activeAction);
    }


    /// <summary>
    /// The base runs first, then setAttackInfo rebuilds attInfos for this specific action before
    /// setDamaged reads it. Swapping the last two calls would deal damage with whatever attInfos
    /// held from the previous action.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {

        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }


    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        // Base start handling runs before setAttEffect, and no case in the switch below adds
        // further behavior.
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);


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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        // Done stage, where the actual effects of an action are produced after the base
        // bookkeeping.
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Fires the basic projectile for the activeAction field, while the ToSkill_1 case
                // below passes the actionInfo parameter instead.
                setThrowAttack(activeAction);
                break;
            case BattleInfos.EnumAction.Action1:
                // Every creature in the list from getTeamMinHpList receives this action's
                // buff/debuff. When the list is empty the loop is skipped and Action1 has no
                // effect here.
                List<DistanceCreature> subList = getTeamMinHpList(true, 0);
                if (subList.Count > 0)
                {
                    for (int i = 0; i < subList.Count; i++)
                    {
                        CreatureBasic buffTarget = subList[i].targetCreature;

                        AddBuffDebuffTarget(buffTarget, actionInfo.action, 1);


                    }
                }

                break;
            case BattleInfos.EnumAction.Action2:

                break;
            case BattleInfos.EnumAction.Action3:

                break;
            case BattleInfos.EnumAction.Action4:


                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Unlike toTouch, the skill does not fly from the caster; setThrowAttack places
                // its effect on a chosen enemy.
                setThrowAttack(actionInfo);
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
        // Ready stage, called per readiness status. Only the dash cases act, and only on toReady1.
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // Any other status leaves immediately, so the dash impulse is applied once per
                // dash rather than once per readiness step.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                {
                    return;
                }
                else
                {
                    // The dash animation's Duration becomes the force's onTime, so the push lasts
                    // exactly as long as the clip. Changing the clip length changes the dash
                    // distance.
                    Spine.Animation referenceAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                    AddForceVelocity addForce = new AddForceVelocity();
                    addForce.onTime = referenceAnimation.Duration;
                    // The direction comes from getDashDirect(DashKind), not from which case
                    // matched. Front and back therefore build the same force and differ only in
                    // the animation used for timing.
                    addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForce.MaxSpeed = DashMaxSpeed;
                    addForce.pastTime = 0f;
                    addForce.isReducing = false;
                    addForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(addForce);
                }
                break;

            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                {
                    return;
                }
                else
                {
                    // Same construction as the front dash, timed by the back-dash animation
                    // instead.
                    Spine.Animation referenceAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                    AddForceVelocity addForce = new AddForceVelocity();
                    addForce.onTime = referenceAnimation.Duration;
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

    void setAttColinder(NoteActionInfo actionInfo)
    {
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


    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo lays down the defaults first. The cases below then overwrite the fields
        // on the shared attInfos and throwInfos that later throws and damage calls read.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Basic attack: a single-hit ranged projectile with a 120 x 130 hit box centered
                // on the object and no knockback force.
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 120f;
                throwInfos.ThrowSizeY = 130f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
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
                // The skill values are applied only when this trigger's done count equals the
                // skill's configured done count. For any other trigger, attInfos and throwInfos
                // keep what BasicAttackInfo set.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    // Adds the skill's level-1 extra option looked up from BattleDataManager for
                    // this creature and action.
                    attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));


                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    // A downing hit that pushes the target by 150 on X and 250 on Y.
                    attInfos.isDownAttack = true;
                    attInfos.addForceToX = 150;
                    attInfos.addForceToY = 250;

                    // HIT_APEAR area of 300 x 200 with its center raised 100, which is half the
                    // height. Ground triggering is disabled for it.
                    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                    throwInfos.ThrowSizeX = 300f;
                    throwInfos.ThrowSizeY = 200f;
                    throwInfos.ThrowCenterX = 0f;
                    throwInfos.ThrowCenterY = 100f;
                    throwInfos.ThrowExRadious = 0f;
                    throwInfos.isArrowAngle = false;
                    throwInfos.isDontGroundTrigerAble = true;
                }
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

    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Attack and throw data are rebuilt before any throw object exists. Each throw object
        // receives them through setThrowInfos, so this order must hold.
        setAttackInfo(actionInfo);
        // Without a PrefabManager instance nothing is launched, although setAttackInfo has already
        // updated attInfos and throwInfos.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    // Projectile for the basic attack. It is bound to this creature's data, loops
                    // "attack1_1", and spawns 180 up and 180 toward the facing side.
                    ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                    Vector3 ownerPos = creatureBasic.creatureTransform.localPosition;

                    float posY = Mathf.Abs(ownerPos.y);
                    SkeletonAnimation throwAnimation = throwObj.skeletonAnimation;


                    throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                    throwAnimation.state.SetAnimation(0, "attack1_1", true);
                    ownerPos.y += 180f;
                    // direct signs the X offset and velocity. For example, with the owner at (0,
                    // -50) and direct = -1, the spawn is (-180, 130) and the velocity is (-350,
                    // 30).
                    ownerPos.x += 180f*direct;
                    throwObj.SetThrowTypeBasic(ownerPos, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 30), true, 1f);
                    break;

                case BattleInfos.EnumAction.ToSkill_1:
                    // The skill needs an enemy from FindFrontBackOtherTeam. If none is found, no
                    // throw object is taken and the skill produces nothing here.
                    CreatureBasic fTarget = FindFrontBackOtherTeam(true);
                    if (fTarget != null)
                    {
                        ThrowObject throwObj2 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                        Vector3 ownerPos2 = creatureBasic.creatureTransform.localPosition;

                        float posY2 = Mathf.Abs(ownerPos2.y);
                        SkeletonAnimation throwAnimation2 = throwObj2.skeletonAnimation;
                        throwObj2.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // Plays "skill_1" once while ignoring time scale, so slow-motion does not
                        // stretch it. The render order is copied from the caster so the effect
                        // draws at the same layer.
                        throwAnimation2.state.SetAnimation(0, "skill_1", false);
                        throwAnimation2.IgnoreTimeScale = true;
				        throwAnimation2.cachedRenderer.sortingOrder=creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder;
                        // The effect is placed at the target's local position with zero velocity,
                        // so it appears on the enemy rather than travelling to it.
                        ownerPos2 = fTarget.cachedTransform.localPosition;
                        throwObj2.SetThrowTypeBasic(ownerPos2, new Vector3(1f, 1f, 1f), new Vector2(0, 0),false,0f);
                    }
                    break;
            }

        }

    }


    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {

        base.SendThrowEventInfo(strEvent, targetThrow);
        // The throw object's stored action decides the handling, so events from basic-attack
        // projectiles fall through untouched.
        switch ((BattleInfos.EnumAction)targetThrow.throwAction.action)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                // Only the skill animation's "actDone" event ends the skill. Other event names are
                // ignored.
                if (strEvent.CompareTo("actDone") == 0)
                {
                    for (int i = 0; i < skillRangeTargetList.Count; i++)
                    {

                        // Each creature in skillRangeTargetList, the list SkillTargetSearch
                        // returns, is registered under its collider with the skill's action info.
                        // Then stopAttFinish ends the attack.
                        triggerEnterCreatureDic.Add(skillRangeTargetList[i].targetCreature.CreatureCol, targetThrow.throwAction);

                    }
                    creatureBasic.actionDector.stopAttFinish();

                }
                break;
        }
    }


    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {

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
        // The base result is discarded. This class returns its own skillRangeTargetList field
        // after getOtherTeamNearOrderList runs with the ability's multiAttackToSkill value.
        base.SkillTargetSearch();

        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 300, true);
        return skillRangeTargetList;

    }


}
