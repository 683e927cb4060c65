/*
 * Defines another character's battle behaviour as an AutoActionDetecter subclass that attacks by
 * launching thrown objects. Awake sets stats and ranges and then prepares thrown objects through
 * PrefabManager, and OnEnable starts a per-frame update loop. When a touch attack is done,
 * setThrowAttack builds the attack data, fetches a throw object and launches it ahead of the
 * creature. Action1 buffs the lowest-HP teammates, and CheckAiActionAble allows it only when some
 * living character's hpAmount is at or below 0.8. The skill hits its targets through the base
 * range attack with a basic knockback of 50 on X.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base class provides creatureBasic, attInfos, throwInfos, buffDebuffInfos, actionDistance,
/// activeAction, direct and the dash values that these overrides adjust.
/// </summary>
public class CharacterAction_7 : AutoActionDetecter
{
    int randDetectCount;

    // Use this for initialization
    void Awake()
    {
        // The stats set below overwrite what BasicAwake prepared, so they must stay after this
        // call.
        BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));

        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 600;
        actionDistance.Action1 = 600;
        // The skill reach (900) is also given as SkillMaxRange, and it is longer than Action1's
        // reach of 600.
        actionDistance.Skill1 = 900;
        actionDistance.SkillMaxRange = 900;

        // Runs last in Awake, after the ability values above are set, because it receives
        // creatureBasic.ability.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);
    }
    void Start()
    {
        BasicStart();
    }

    //기믹에 의해 활성화 or 비 활성화 되는 부분 
    new void OnEnable()
    {
        // Each enable starts a fresh loop. Deactivating the GameObject stops its coroutines in
        // Unity, so the loops do not pile up.
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // Yields once per frame, so BasicUpdate runs once a frame while the object is active.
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
        // The running activeAction is passed so the base can match the collider against the
        // current attack.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // attInfos is rebuilt by setAttackInfo before setDamaged reads it. Reversing these two
        // lines would apply stale attack data.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Base defaults come first. Only toTouch and ToSkill_1 change them.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                // The touch hit box is 120 by 130 and centered on the throw at (0, 0), so it
                // extends both ways from the projectile.
                throwInfos.ThrowSizeX = 120f;
                throwInfos.ThrowSizeY = 130f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;

                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // The skill pushes struck targets with a basic force of 50 along X.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;


                break;
        }
    }

    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // Only the skill adds to the base setup. It calls setAttFinish with two size/offset
        // vectors, false and 0.1.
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
                setAttFinish(new Vector2(350f, 400f), new Vector2(350f, 200f), false, 0.1f);
                break;
        }
    }

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        // Starting an action here relies entirely on the base, since every case is empty.
        base.BasicActionStartFunc(actionInfo);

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
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Launches from activeAction, not from the actionInfo argument, so the throw
                // follows whatever action is currently active.
                setThrowAttack(activeAction);
                break;

            case BattleInfos.EnumAction.Action1:
                //#### 타켓수 
                var teamDistanceList = getTeamMinHpList(true, GetEtcTargetCount(actionInfo.action, 1));
                if (teamDistanceList.Count > 0)
                {
                    // Every returned teammate gets the buff. An empty list buffs no one.
                    for (int i = 0; i < teamDistanceList.Count; i++)
                    {
                        CreatureBasic tempTarget = teamDistanceList[i].targetCreature;
                        AddBuffDebuffTarget(tempTarget, actionInfo.action,1);
                    }
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill does no throw of its own and lets the base range attack find and hit
                // its targets.
                SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Finishing an action needs nothing beyond the base.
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
                // Dash force is set only at the first ready stage.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation entry = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // The struct is declared without new, so every field must be assigned before
                    // it is passed. A new field in AddForceVelocity needs an assignment here.
                    AddForceVelocity addforceVelocity;
                    // The push lasts as long as the dash-front animation.
                    addforceVelocity.onTime = entry.Duration;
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
                    // Timed by the dash-back animation instead, and otherwise identical to the
                    // front dash.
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
                // The ready stages of the remaining actions all rely on the base handling only.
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


    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Attack data is filled first, because setThrowInfos below passes attInfos and throwInfos
        // to the throw object.
        setAttackInfo(actionInfo);
        // Without a PrefabManager instance, nothing is launched, although attInfos has already
        // been updated.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject throw_obj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            // Offsets are applied to this local copy of the position, so the creature itself does
            // not move.
            Vector3 creaturePosition = creatureBasic.creatureTransform.localPosition;
            float mass_cen = Mathf.Abs(creaturePosition.y);
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    // Swaps the throw object's skeleton to this character's effect data before the
                    // animation is set on it.
                    SingleInstance<SpineManager>.Instance.ChangeEffectSpine(throw_obj.skeletonAnimation, "ThrowEffect_7", "throw_7.skel", "EffectSkeletonData", "EffectAtlas");
                  
                    SkeletonAnimation tempSkeleton = throw_obj.skeletonAnimation;
                    throw_obj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                   
                    // Loops "attack_1" on track 0 for the projectile's flight.
                    tempSkeleton.state.SetAnimation(0, "attack_1", true);
                    creaturePosition.y = creaturePosition.y + 170;
                    // direct flips the offset side. For example, with the creature at (100, -50)
                    // and direct = -1, the throw spawns at (-80, 120).
                    creaturePosition.x = creaturePosition.x + 180f * direct;

                    // Launches with a scale of 1, a velocity of (350 * direct, 30), true and 1.0.
                    throw_obj.SetThrowTypeBasic(creaturePosition, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f), true, 1.0f);
                    break;
                case BattleInfos.EnumAction.Action1:
                    break;

                case BattleInfos.EnumAction.ToSkill_1:
                    SkeletonAnimation tempSkeleton2 = throw_obj.skeletonAnimation;
                    throw_obj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                   
                    tempSkeleton2.state.SetAnimation(0, "skill_1", true);
                    // The integer Random.Range excludes its upper bound, so the height offset
                    // falls between 120 and 279 (200 plus -80 to 79). This spreads successive
                    // skill throws vertically.
                    creaturePosition.y = creaturePosition.y + (Random.Range(-80, 80) + 200);
                    creaturePosition.x = creaturePosition.x + 180f * direct;

                    throw_obj.SetThrowTypeBasic(creaturePosition, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f), true, 1.0f);
                    break;
            }
        }
    }

    public override bool CheckAiActionAble(BattleInfos.EnumAction targetAction)
    {
        // The base result is ignored. Only the two cases below can return true, and any other
        // action returns false.
        base.CheckAiActionAble(targetAction);
        bool isPossible = false;

        switch (targetAction)
        {
            case BattleInfos.EnumAction.Action1:
                // Characters are fetched with indices 1 to count, with 0 as the second argument.
                // For a count of 3, the loop checks indices 1, 2 and 3.
                int characterCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
                for (int i = 0; i < characterCount; i++)
                {
                    CreatureBasic th1_creature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
                    // The first living character with hpAmount at or below 0.8 allows Action1, and
                    // the loop stops there. A null entry or a dead character is skipped.
                    if (th1_creature != null && !th1_creature.IsDead && th1_creature.battleOrigin.hpAmount <= 0.8f)
                    {
                        isPossible = true;
                        break;
                    }
                }

                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // The AI may use the skill at any time. Range and targets are decided elsewhere.
                isPossible = true;
                break;

        }
        return isPossible;

    }

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // Skill animation events fall through to the base only.
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    //#### 스킬 타켓 설정
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base search runs, but its list is discarded. The returned targets are the other team
        // sorted by nearness and capped by multiAttackToSkill.
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
