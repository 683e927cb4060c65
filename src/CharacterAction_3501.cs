/*
 * Sets up and runs one ranged unit on top of AutoActionDetecter, and its real work happens when an
 * action is done. Awake fixes its stats and prepares its throw objects. OnEnable starts a
 * per-frame update loop. The base class then calls the Ready, Start, Done and Finish hooks in
 * turn. On Done, toTouch throws a projectile, Action1 gives nearby allies two buff entries, and
 * ToSkill_1 buffs each target in the skill range. setAttackInfo fills the shared attInfos and
 * throwInfos; setThrowAttack and setTargetAttack both call it first so that later steps read
 * current values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_3501 : AutoActionDetecter
{
    #region 캐릭터 리소스 Awake/Start/OnEnable
    public CharacterAction_3501()
    {
    }
    /// <summary>
    /// Stats are written here, before Start and OnEnable run, so BasicStart and the first
    /// BasicUpdate already see them.
    /// </summary>
    void Awake()
    {
        // The two vectors are passed straight to BasicAwake; their use is defined there.
        BasicAwake(new Vector2(140.0f, 290.0f), new Vector2(0.0f, 0.0f));
        // Marks the unit as a ranged attacker; the 1 and 100 are passed on as given.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        // The basic range of 600 matches actionDistance.Action1 below. Skill1 is left at 0.
        creatureBasic.ability.mAbility.nBasicRange = 600;
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 0;

        // Prepares throw objects for this creature with a count argument of 1. setThrowAttack
        // later takes one from the same PrefabManager through getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);
    }
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // A new update loop starts on every enable. Unity stops a behaviour's coroutines when its
        // GameObject is deactivated, so re-enabling does not leave two loops running.
        StartCoroutine(UpdateRator());
    }
    #endregion
    #region 캐릭터 리소스
    
    /// <summary>
    /// Calls BasicUpdate once per frame: it yields null after each call and never exits on its own.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }
    #endregion
    #region Detect, Collider 설정
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Hands the collider to the base trigger handling, together with whichever action is
        // active at the moment of contact.
        ActionTriggerEnter2D(col, activeAction);
    }
    #endregion
    #region 유틸
    /// <summary>
    /// Order matters here. The base handling runs first, then setAttackInfo fills attInfos for this
    /// action, and only then is that filled attInfos passed to the target's setDamaged.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }
    #endregion
    #region 액션

    /// <summary>
    /// The base start handling runs before the per-action effect setup. setAttEffect sets nothing
    /// for any action, so only the base behaviour takes effect.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // 들고 있던 첫 번째 아이템 던지기
                break;
            case BattleInfos.EnumAction.Action1:
                // 주변 아군에게 투사체 부활 강화
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // 대상의 저주 제거
                break;
        }
    }

    /// <summary>
    /// Most of this unit's visible effects happen here, when an action completes rather than when
    /// it starts.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // 들고 있던 첫 번째 아이템 던지기
                setThrowAttack(activeAction);
                break;
            case BattleInfos.EnumAction.Action1:
                // 주변 아군에게 투사체 부활 강화
                List<DistanceCreature> teamTargets = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1);

                for (int i = 0; i < teamTargets.Count; i++)
                {
                    // 투사체 부활 강화
                    CreatureBasic targetCreature = teamTargets[i].targetCreature;
                    AddBuffDebuffTarget(targetCreature, actionInfo.action, 1);
                    AddBuffDebuffTarget(targetCreature, actionInfo.action, 2);
                }
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            // Uses skillRangeTargetList as already filled by the skill target search, and gives
            // each entry buff entry 1. If the list is empty, nothing is applied.
            case BattleInfos.EnumAction.ToSkill_1:
                // 대상의 저주 제거
                if (skillRangeTargetList.Count > 0)
                {
                    for (int i = 0; i < skillRangeTargetList.Count; i++)
                    {
                        CreatureBasic targetCreature = skillRangeTargetList[i].targetCreature;
                        AddBuffDebuffTarget(targetCreature, actionInfo.action, 1);
                    }
                }
                break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);
        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // 들고 있던 첫 번째 아이템 던지기
                break;
            case BattleInfos.EnumAction.Action1:
                // 주변 아군에게 투사체 부활 강화
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // 대상의 저주 제거
                break;
        }
    }

    // 공격 준비
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        // For dashes, the base ready handling runs first. Force is then added only at toReady1;
        // every other status leaves the dash untouched.
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                {
                    //대쉬 전진 준비 ================================================
                    if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                        break;
                    // The added force lasts exactly as long as the forward dash animation, because
                    // onTime is set to that animation's Duration.
                    Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity enableForce;
                    enableForce.onTime = animation.Duration;
                    // Force strength is DashForce times the value getDashDirect returns for the
                    // creature's DashKind, so that value sets both the direction and the size.
                    enableForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    enableForce.MaxSpeed = DashMaxSpeed;
                    // pastTime starts at 0 so the full onTime runs. With isReducing false the
                    // force does not reduce, and with isPreventAutoStop false auto stop is not
                    // prevented.
                    enableForce.pastTime = 0f;
                    enableForce.isReducing = false;
                    enableForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(enableForce);
                    break;
                }
            case BattleInfos.EnumAction.ToDash_Back:
                {
                    //대쉬 후진 준비 ================================================
                    if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                        break;
                    // Same setup as the forward dash, but timed by the backward dash animation.
                    // The direction still comes from getDashDirect and DashKind, not from the
                    // case.
                    Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity enableForce;
                    enableForce.onTime = animation.Duration;
                    enableForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    enableForce.MaxSpeed = DashMaxSpeed;
                    enableForce.pastTime = 0f;
                    enableForce.isReducing = false;
                    enableForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(enableForce);
                    break;
                }
            // Each ready status for the attacks and the skill is listed, but none of them changes
            // state here.
            case BattleInfos.EnumAction.toTouch:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        //타격준비_1 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        //타격준비_2 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        //타격준비_3 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        //타격준비_4 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        //타격준비_5 ================================================
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        //추적준비_1 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        //추적준비_2 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        //추적준비_3 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        //추적준비_4 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        //추적준비_5 ================================================
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        //추적준비_1 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        //추적준비_2 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        //추적준비_3 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        //추적준비_4 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        //추적준비_5 ================================================
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action4:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        //추적준비_1 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        //추적준비_2 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        //추적준비_3 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        //추적준비_4 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        //추적준비_5 ================================================
                        break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        //추적준비_1 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        //추적준비_2 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        //추적준비_3 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        //추적준비_4 ================================================
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        //추적준비_5 ================================================
                        break;
                }
                break;
        }
    }

    // 공격 콜라이더
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs for every action. No action adds its own collider settings
        // afterwards.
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

    // 유닛별 공격 데이터 셋팅
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Base attack data is filled first. Only toTouch then overrides fields, so every other
        // action keeps the base values.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // 들고 있던 첫 번째 아이템 던지기
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150.0f;
                throwInfos.ThrowSizeY = 120.0f;
                // The centre is set to half the width so the throw area is offset to one side.
                // With a width of 150, ThrowCenterX is 75.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0.0f;
                throwInfos.ThrowExRadious = 0.0f;
                // Leaves no extra radius beyond the box, and asks for the arrow angle to be
                // applied to the thrown object.
                throwInfos.isArrowAngle = true;
                break;
            case BattleInfos.EnumAction.Action1:
                // 주변 아군에게 투사체 부활 강화
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // 대상의 저주 제거
                break;
        }
    }

    // 유닛별 공격 이펙트 셋팅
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
        // setAttackInfo must run first, because setThrowInfos below copies attInfos and throwInfos
        // into the throw object. Without it the projectile would carry data from the previous
        // action.
        setAttackInfo(actionInfo);
        // If no PrefabManager instance exists, nothing is thrown and the method simply returns.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull() == true)
        {
            ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            // The spawn point starts from the creature's local position before the per-action
            // offsets are added.
            Vector3 throwPos = creatureBasic.creatureTransform.localPosition;

            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    {
                        // 들고 있던 첫 번째 아이템 던지기
                        throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        throwObj.skeletonAnimation.state.SetAnimation(0, "attack1_1", true);
                        // The projectile appears 170 units up and 150 units forward. With direct
                        // at 1 and the creature at (0, 0), the spawn point is (150, 170); with
                        // direct at -1 it is (-150, 170).
                        throwPos.y = throwPos.y + 170;
                        throwPos.x = throwPos.x + 150.0f * direct;
                        // The launch vector (50 × direct, 30) uses the same direct, so the
                        // projectile moves the same way as the offset above.
                        throwObj.SetThrowTypeBasic(throwPos, new Vector3(1.0f, 1.0f, 1.0f), new Vector2(50.0f * direct, 30), true, 1, 0);
                        // UnityEngine.Random.Range with int arguments excludes the upper bound.
                        // The first value passed to Throw_Wave is therefore 110 to 199, together
                        // with 0.2.
                        StartCoroutine(Throw_Wave(throwObj, UnityEngine.Random.Range(10, 100) + 100, 0.2f));
                    }
                    break;
                case BattleInfos.EnumAction.Action1:
                    {
                    }
                    break;
            }
        }
    }
    #endregion
    #region Throw

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        if (triggerCount != 1)
            return;
    }

    /// <summary>
    /// The bool returned is decided only by the switch below. It stays false for Action1 and for
    /// every action that has no case.
    /// </summary>
    public override bool CheckAiActionAble(BattleInfos.EnumAction targetAction)
    {
        base.CheckAiActionAble(targetAction);

        bool action_1_able = false;
        switch (targetAction)
        {
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                {
                    // Friends are fetched by index 1 through friendCount. With a count of 3,
                    // indexes 1, 2 and 3 are checked.
                    int friendCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
                    for (int i = 0; i < friendCount; i++)
                    {
                        CreatureBasic friendCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
                        // Slots that return null, and friends that are dead, are skipped, so they
                        // can never make the skill usable.
                        if (friendCreature == null)
                            continue;
                        if (friendCreature.IsDead == true)
                            continue;

                        // The skill is usable as soon as one living friend has hpAmount at or
                        // below SkillHealMinHpRate, and the loop stops there. If no friend
                        // qualifies, the method returns false.
                        if (friendCreature.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate)
                        {
                            action_1_able = true;
                            break;
                        }
                    }
                    break;
                }
        }
        return action_1_able;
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
    /// The base search still runs. The list returned comes only from the friendly team list,
    /// limited by multiAttackToSkill.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill);
    }
    #endregion
}
