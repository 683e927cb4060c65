/*
 * Drives one ranged monster type on top of AutoActionDetecter. Awake fills in the creature's stats
 * and reserves its effect and throw objects, and OnEnable starts a coroutine that runs BasicUpdate
 * once per frame. The base class then calls the ready, start, done and finish overrides for each
 * action. toTouch lunges forward at start and sets up an attack collider when done, Action1 buffs
 * teammates when done, and ToSkill_1 places a skill animation over each nearest enemy. Every hit
 * first rebuilds the shared attInfos through setAttackInfo, then damages the target with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

/// <summary>
/// Per-action behaviour lives in switches over BattleInfos.EnumAction. Most cases are empty and
/// fall back to what the base methods already did.
/// </summary>
public class CharacterAction_18 : AutoActionDetecter
{
    #region 초기화

    //처음 실행함수
    void Awake()
    {
        // 몬스터 이니셜라이즈 처리.
        BasicAwake(new Vector2(140, 230), new Vector2(0, 0));

        // 원거리 몬스터
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // 기본 어빌리티치 개별 설정. - 필요한 수치를 뽑아와서 사용하면 된다.
        this.creatureBasic.ability.mAbility.nMoveForce = 20;
        // These are written after BasicAwake, so any value it put in these ability fields is
        // replaced here.
        this.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        //몬스터에 원거리 사거리.
        creatureBasic.ability.mAbility.nBasicRange = 600;

        // Action1 is given the same 600 reach as nBasicRange; Skill1 is set to 0.
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 0;

        // 이펙트 가지고 있게끔 
        SingleInstance<PrefabManager>.Instance.InitEffectDic(this.creatureBasic, this.creatureBasic.ability, 6);

        // 던질 무기들 ㄱㄱ
        SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, 1, true);
    }

    // Use this for initialization
    void Start()
    {
        // Runs after Awake, so BasicStart sees the stats and pools set up there.
        this.BasicStart();
    }

    private void OnEnable()
    {
        this.BasicOnEnable();
        // Unity stops coroutines when the GameObject is deactivated, so the update loop is started
        // again on each enable.
        this.StartCoroutine(this.UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // Yielding null resumes the loop next frame, so BasicUpdate runs exactly once per frame
        // until the coroutine is stopped.
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }
    #endregion
    #region 자동 조작 감지
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }
    #endregion
    #region 투사체 공격
    #region 충돌 처리
    void OnTriggerEnter2D(Collider2D col)
    {
        // The current activeAction is passed along so the base routine can tell which action made
        // the contact.
        ActionTriggerEnter2D(col, this.activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // attInfos must be rebuilt for this action before setDamaged reads it; without this step
        // the target would take the previous action's values.
        this.setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos, true);

        //총알인 경우 여기서 타격효과 발동시킴.
        this.setTargetHitEffect(colCreature, actionInfo);
    }
    #endregion
    #region actionInfo에 의한 처리
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        this.setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            // 공격 앞쪽으로 조금 있다가
            case BattleInfos.EnumAction.toTouch:
                // The lunge follows facing: facing left gives (-50, 0), facing right gives (50,
                // 0).
                if (this.creatureBasic.facingRight)
                {
                    this.creatureBasic.setCreatureAddForce(new Vector2(50, 0), true, 1);
                }
                else
                {
                    this.creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true, 1);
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

    //BasicActionDoneFunc
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            // 액션 결과 값.
            case BattleInfos.EnumAction.toTouch:
                // This reads activeAction rather than the actionInfo argument when it shapes the
                // collider.
                this.setAttColinder(activeAction);
                break;

            case BattleInfos.EnumAction.Action1:

                // 노트 유닛일때만 적용 - ActionCount 만큼 팀원들 타겟팅 및 버프 적용. - Action1
                List<DistanceCreature> pList = this.getTeamList(true, this.GetEtcTargetCount(actionInfo.action, 1), true, true);

                // A null list means nobody is buffed; the action still finishes normally.
                if (pList != null)
                {
                    for (int i = 0; i < pList.Count; i++)
                    {
                        CreatureBasic targetCreature = pList[i].targetCreature;
                        this.AddBuffDebuffTarget(targetCreature, actionInfo.action, 1);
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
                // The skill's visuals and attack data are set up only once the action is done, not
                // when it starts.
                this.setThrowAttack(actionInfo);
                break;
        }
    }

    // BasicActionFinishFunc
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
            // 몬스터 Dash 용.
            case BattleInfos.EnumAction.ToDash_Front:
                // The dash force is applied once, at the first ready stage, and lasts as long as
                // the front-dash animation.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // Animation을 찾아냄.
                    Spine.Animation dash_f = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);

                    // 대쉬 주기.
                    AddForceVelocity addForce;
                    addForce.onTime = dash_f.Duration;
                    // getDashDirect turns DashKind into a multiplier on DashForce, and the sign of
                    // that multiplier sets the push direction.
                    addForce.MaxForce = DashForce * getDashDirect(this.creatureBasic.DashKind);
                    addForce.MaxSpeed = DashMaxSpeed;
                    addForce.pastTime = 0;
                    addForce.isReducing = false;
                    addForce.isPreventAutoStop = false;

                    this.creatureBasic.setAddForceVelocity(addForce);
                }
                break;

            // 처다보기 예 ㅋㅋ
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

    //>>>>>>>>>>>> 공격 정보.
    //공격 콜리더의 위치 및 크기를 조절함.
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // The base collider setup runs first; afterwards only toTouch reshapes the collider, and
        // every other action keeps what BasicAttColinder set.
        this.BasicAttColinder();

        switch (actionInfo.action)
        {
            // 칼 휘두름.
            case BattleInfos.EnumAction.toTouch:
                // The first vector is 800 wide and the full character collider height; the second
                // is 500 with half that height.
                this.setAttFinish(new Vector2(800f, this.ChaColSize.y), new Vector2(500f, this.ChaColSize.y * 0.5f), false, 0.1f);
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
    #endregion
    #region 공격 사용, 받음등 공통
    //공격 정보 만드는 함수.
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Base values are built first, with the 1f argument, and each case below overwrites only
        // the fields it names.
        this.BasicAttackInfo(actionInfo, 1f);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch is marked as a ranged hit with no knockback force.
                this.attInfos.attType = AttackEffectType.RANGE;
                this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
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
                // 공격이 발동 되면 사용함.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.addForceToX = 200;
                    attInfos.addForceToY = 250;
                    attInfos.isDownAttack = true;
                    attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                }
                break;
        }
    }

    // 파이선 총알 처럼 캐스팅 가능 스킬 인경우 따로 설정 해준다.
    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        // attInfos is filled before the throw object copies it in setThrowInfos, so the thrown
        // skill carries this action's attack data.
        this.setAttackInfo(actionInfo);

        // Nothing is spawned if the PrefabManager singleton does not exist.
        if ((SingleInstance<PrefabManager>.IsInstanceNotNull()))
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.ToSkill_1:
                    // Targets are the nearest enemies, with the count taken from
                    // multiAttackToSkill. This is the same query SkillTargetSearch returns, so
                    // both see the same targets.
                    List<DistanceCreature> enemyList = this.getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
                    
                    if (enemyList.Count > 0)
                    {
                        // 기본 스몬이펙트.
                        ThrowObject summonObj = null;

                        for (int ix = 0; ix < enemyList.Count; ix++)
                        {
                            SkeletonAnimation throwAni = null;
                            CreatureBasic enemyCreature = enemyList[ix].targetCreature;

                            // Only the first target gets a real ThrowObject holding the attack
                            // info; the rest get EffectObjects that are visual only. With three
                            // enemies, index 0 spawns the throw and indices 1 and 2 spawn effects.
                            if (ix == 0)
                            {
                                // 스폰 시켜줌.
                                summonObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                                throwAni = summonObj.skeletonAnimation;

                                summonObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
                            }
                            else
                            {
                                // 스몬에펙트 만들어 주기.
                                EffectObject effectBasic = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
                                throwAni = effectBasic.effectSkeleton;

                                // Effects reuse summonObj's sorting order, which is why the throw
                                // object must be created on index 0 before any effect.
                                effectBasic.setThrowForEffect(this.creatureBasic, BattleInfos.EnumAction.ToSkill_1, null, summonObj.skeleton.cachedRenderer.sortingOrder, false);
                            }

                            // 스킬 에니메이션으로 돌림.
                            throwAni.state.SetAnimation(0, "skill", false);
                            throwAni.IgnoreTimeScale = true;

                            if (creatureBasic.facingRight)
                            {
                                // Facing right mirrors the animation with an x scale of -1; facing
                                // left keeps it unmirrored.
                                throwAni.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
                            }
                            else
                            {
                                throwAni.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                            }

                            // Each animation is placed at its enemy's local position instead of
                            // travelling from the caster.
                            throwAni.cachedTransform.localPosition = enemyCreature.creatureTransform.localPosition;
                        }
                    }
                    break;
            }
        }
    }

    #region 투사체 사용에 의한 함수 호출
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        // The skill's range attack starts only when the throw object's animation raises "actDone";
        // other events and actions are passed to the base method only.
        switch (targetThrow.throwAction.action)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                {
                    switch (strEvent)
                    {
                        //스페셜 어택 , 근접 몹 스캔.
                        case "actDone":
                            this.SetSkillRangeTargetAttack(targetThrow.throwAction);
                            break;
                    }
                }
                break;
        }
    }
    #endregion
    #endregion

    //default actionInfo 제외 필요시 정의 하여 사용.
    private void setAttEffect(NoteActionInfo actionInfo)
    {
        string msg = string.Empty;
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;
        }
    }

    //해당 대상에게 공격 사용시. 대상 이펙트
    private void setTargetHitEffect(CreatureBasic targetCreature, NoteActionInfo actionInfo)
    {
        // Only toTouch shows a target hit effect, and only while the PrefabManager singleton
        // exists.
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                if ((SingleInstance<PrefabManager>.IsInstanceNotNull()))
                {
                    EffectObject effectBasic = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
                    effectBasic.setThrowForEffect(targetCreature, BattleInfos.EnumAction.NoneAction, null, 0, true);

                    Vector3 loc = targetCreature.cachedTransform.localPosition;
                    // The effect keeps the target's x but is set to the ground y, so it plays on
                    // the floor under a jumping or knocked-up target.
                    loc.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
                    effectBasic.cachedTransform.localPosition = loc;
                    // Scale is reset to 1 because pooled effects may come back with the mirrored
                    // scale set elsewhere.
                    effectBasic.cachedTransform.localScale = new Vector3(1, 1, 1);

                    effectBasic.effectSkeleton.state.SetAnimation(0, "attack1", false);
                }
                break;
        }
    }
    #endregion

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        if (triggerCount == 1)
        {
        }
    }

    // 몬스터 스킬 이벤트 설정.(몬스터 스킬 이벤트용 읽어들임.)
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    // 액션 투사체 처리 - 플레이어 등등에서 사용.
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    // 스킬 타겟 검출
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base result is thrown away; this class always returns its own nearest-enemy list,
        // sized by multiAttackToSkill.
        base.SkillTargetSearch();

        return this.getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
