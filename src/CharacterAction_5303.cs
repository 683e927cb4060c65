/*
 * Sets up a ranged creature type on top of AutoActionDetecter and defines what its touch attack,
 * Action1 and skill do. Awake writes body, movement and range values and asks PrefabManager to
 * prepare effect objects (m_iMaxEnemyCnt) and three throw objects. OnEnable starts a coroutine
 * that calls BasicUpdate each frame. When an action is done, touch launches a projectile. Action1
 * applies a buff or debuff to each creature in a team list and plays an "action1_1" effect at its
 * pivot. The skill places a wave throw object at the first skill target. SendThrowEventInfo turns
 * that throw's "skill_1_finish" event into a looping "skill_2" animation with timed wave damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static BattleInfos;

public class CharacterAction_5303 : AutoActionDetecter {
    /// <summary>
    /// Empty constructor; setup happens in Awake.
    /// </summary>
    public CharacterAction_5303()
    {
    }
    //========================== 유니티 및 시스템 호출 메서드 Start... ==================================================
    private void Awake() 
    {
        // Runs before the ability writes below, which all go through creatureBasic; this file
        // never assigns creatureBasic itself.
        BasicAwake(new Vector2 (140f, 270f), new Vector2 (0f, 0f));

        BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);
        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        // The basic range is 500, while Action1 is given a longer reach of 1000 just below.
        creatureBasic.ability.mAbility.nBasicRange = 500; //기본범위


        actionDistance.Action1 = 1000;         // 액션1의 공격 유효범위
        // Zero range for the skill; skill targets come from SkillTargetSearch instead.
        actionDistance.Skill1 = 0;         // 스킬1의 공격 유효범위
    
        // Action1 draws one effect object per target, so the effect count here is m_iMaxEnemyCnt.
        SingleInstance<PrefabManager>.Instance.InitEffectDic (creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt);
        // Three throw objects are prepared; touch and the skill each fetch one through
        // getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 3);
    }				// Call by Unity Engine...

    void Start() 
    {
        BasicStart ();
    }

    void OnEnable() {
        BasicOnEnable ();
        // A new update loop starts on every enable; Unity stops the previous one when the
        // GameObject is deactivated.
        StartCoroutine (UpdateRator ());
    }

    IEnumerator UpdateRator()
    {
        while (true) {
            BasicUpdate ();
            // Yielding null resumes the loop on the next frame, giving one BasicUpdate per frame.
            yield return null;
        }
    }
    
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }
    
    private void OnTriggerEnter2D(Collider2D col) 	
    {
        // Hands every trigger contact to the shared handler together with the action currently
        // running.
        ActionTriggerEnter2D (col, activeAction);
    }
    
    public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) 
    {
        // After the base call, attInfos is rebuilt for this action before damage is applied, so a
        // hit by Action1 carries the RANGE type and no force kind.
        base.setTargetAttack (colCreature, actionInfo, throwObj);
        setAttackInfo (actionInfo);
        colCreature.setDamaged (attInfos, true);
    }


    //========================== 유니티 및 시스템 호출 메서드 End... ==================================================


    //========================== 액션, 스킬 메서드 Start... ==================================================
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc (actionInfo);
        // setAttEffect has empty cases, and the switch below has no work in any case, so only the
        // base call has an effect.
        setAttEffect (actionInfo);

        switch (actionInfo.action) {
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
        base.BasicActionDoneFunc (ref actionInfo);

        EnumAction litmitAction = actionInfo.action;// 낸액션
        switch(litmitAction) {
        case EnumAction.toTouch:
            // Unlike Action1, touch builds its projectile from the actionInfo passed in.
            setThrowAttack (actionInfo);
            break;
        case EnumAction.Action1:
            // A null list skips the loop; otherwise each listed creature is handled in order.
            List<DistanceCreature> tempResultList = getTeamList (false, creatureBasic.ability.mAbility.multiAttackToAction1, true);
            if(tempResultList != null) {
                for(int i = 0; i < tempResultList.Count; ++i) {
                    CreatureBasic creature = tempResultList[i].targetCreature;
                    // The buff or debuff is applied even when no PrefabManager exists; only the
                    // visual effect below depends on it.
                    AddBuffDebuffTarget (creature, actionInfo.action);

                    if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
                        EffectObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleEffectObj (creatureBasic);
                        // Set explicitly to unit scale before the effect is shown.
                        throwObj.cachedTransform.localScale = new Vector3 (1f, 1f, 1f);
                        SkeletonAnimation skele = throwObj.effectSkeleton;
                        throwObj.setThrowForEffect (creatureBasic, actionInfo.action, creature);
                        // Passing false plays "action1_1" once on track 0 instead of looping it.
                        skele.state.SetAnimation(0, "action1_1", false);

                        // The effect is placed at the target's pivot as given by
                        // BattleDataManager, not at the caster.
                        Vector3 targetPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos (creature);
                        throwObj.cachedTransform.localPosition = targetPos;
                    }
                }
            }
            break;
        case EnumAction.Action2:
            break;
        case EnumAction.Action3:
            break;
        case EnumAction.Action4:
            break;
        case EnumAction.ToSkill_1:
            // The skill, like touch, goes through setThrowAttack, which only launches when skill
            // targets exist.
            setThrowAttack (actionInfo);
            break;
        }
    }

    //------------------------ Time Speed User Funcs ---------------------------
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Only the base behaviour runs; every case below is empty.
        base.BasicActionFinishFunc (action);

        switch (action.action) {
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

    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc (action, pStatus);

        switch (action.action) {
        // Only the two dash actions at toReady1 do any work in this method.
        case EnumAction.ToDash_Front:
            switch (pStatus) {
            case BattleInfos.EnumActionStatus.toReady1:
                {
                    // The push lasts as long as the front dash animation.
                    Spine.Animation anim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

                    // The struct is declared without new, so every field is assigned before C#
                    // allows it to be passed.
                    AddForceVelocity temStruct;
                    temStruct.onTime = anim.Duration;
                    // Force direction comes from getDashDirect of the creature's DashKind, not
                    // from which dash case ran.
                    temStruct.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
                    temStruct.MaxSpeed = DashMaxSpeed;
                    temStruct.pastTime = 0;
                    temStruct.isReducing = false;
                    temStruct.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity (temStruct);
                }
                break;
            }
            break;
        case EnumAction.ToDash_Back:
            switch (pStatus) {
            case BattleInfos.EnumActionStatus.toReady1:
                {
                    // Same push as the front dash, but timed by the back dash animation's length.
                    Spine.Animation anim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);

                    AddForceVelocity temStruct;
                    temStruct.onTime = anim.Duration;
                    temStruct.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
                    temStruct.MaxSpeed = DashMaxSpeed;
                    temStruct.pastTime = 0;
                    temStruct.isReducing = false;
                    temStruct.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity (temStruct);
                }
                break;
            }
            break;
        case EnumAction.toTouch:
            switch (pStatus) {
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
        case EnumAction.Action1:
            switch (pStatus) {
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
        case EnumAction.Action2:
            break;
        case EnumAction.Action3:
            switch (pStatus) {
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
        case EnumAction.Action4:
            switch (pStatus) {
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
        case EnumAction.ToSkill_1:
            switch (pStatus) {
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

    //========================== 액션, 스킬 메서드 End... ==================================================

    //========================== 부모 호출 메서드 Start... ==================================================
    private void setAttColinder (NoteActionInfo actionInfo)
    {
        // null 일 경우 기본 컬라이더 사용(몸체)
        // null 일 경우 기본 컬라이더 사용(몸체)
        BasicAttColinder ();

        // Every case is empty, so the only effect is the BasicAttColinder call.
        switch (actionInfo.action) {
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

    private void setAttackInfo (NoteActionInfo actionInfo)
    {
        // BasicAttackInfo fills attInfos first, so each case overrides only the fields it names.
        BasicAttackInfo (actionInfo);
        EnumAction litmitAction = actionInfo.action;// 낸액션
        switch(litmitAction) 
        {
        case EnumAction.toTouch:                // 인접 공격
            attInfos.attType = AttackEffectType.RANGE;

            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

            // A touch projectile hits one target with a square 150 by 150 box centred on it.
            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
            throwInfos.ThrowSizeX = 150;
            throwInfos.ThrowSizeY = 150;
            throwInfos.ThrowCenterX = 0;
            throwInfos.ThrowCenterY = 0;
            throwInfos.ThrowExRadious = 0;
            break;
        case EnumAction.Action1:    
            attInfos.attType = AttackEffectType.RANGE;

            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

            // Action1 uses HIT_APEAR with a narrow 50 by 100 box and ground triggering switched
            // off.
            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
            throwInfos.ThrowSizeX = 50;
            throwInfos.ThrowSizeY = 100;
            throwInfos.ThrowCenterX = 0;
            throwInfos.ThrowCenterY = 0;
            throwInfos.ThrowExRadious = 0;
            throwInfos.isDontGroundTrigerAble = true;
            break;
        case EnumAction.Action2:                // 원거리 공격
            // 몬스터정보로부터 얻는다...
            break;
        case EnumAction.Action3:
            // 몬스터정보로부터 얻는다...
            break;
        case EnumAction.Action4:
            // 몬스터정보로부터 얻는다...
            break;
         case EnumAction.ToSkill_1:
            // The skill is a WAVE attack whose damage is the creature's resultAttBasicSetting.
            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
            attInfos.attType = AttackEffectType.WAVE;
            attInfos.damage = creatureBasic.resultAttBasicSetting;
            // waveDuration is stored here and read back in SendThrowEventInfo to time the wave
            // damage.
            attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction (creatureBasic, actionInfo.action);

            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
            throwInfos.ThrowSizeX = 300f;
            throwInfos.ThrowSizeY = 200f;
            throwInfos.ThrowCenterX = 0;
            // A 300 by 200 box with its centre raised by 100, so it covers the area above its
            // placement point.
            throwInfos.ThrowCenterY = 100;
            throwInfos.ThrowExRadious = 0;
            throwInfos.isDontGroundTrigerAble = true;
            // Set together with the ground flag so the skill area stays active.
            throwInfos.isPreventDetectRemove = true;
            break;
        }
    }
    //========================== 부모 호출 메서드 End... ===========================================

    //========================== 상속 및 개별 메서드 Start... =======================================
    private void setThrowAttack (NoteActionInfo actionInfo)
    {
        // Refreshes attInfos and throwInfos before setThrowInfos passes them to the throw object.
        setAttackInfo (actionInfo);
        // null 일 경우 기본 컬라이더 사용(몸체)
        if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
            ThrowObject  throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
            Vector3 targetPos = creatureBasic.cachedTransform.localPosition;
            float basicAddY = Mathf.Abs (targetPos.y);
            // Unit scale is set first; the touch and skill cases then pass their own scale to
            // SetThrowTypeBasic.
            throwObj.thisTransform.localScale = new Vector3 (1f, 1f, 1f);
            EnumAction litmitAction = actionInfo.action;// 낸액션
            switch (litmitAction) {
            case EnumAction.toTouch:
                {
                    SkeletonAnimation skele = throwObj.skeletonAnimation;
                    throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    // The true argument loops "attack1_1" on track 0 during flight.
                    skele.state.SetAnimation (0, "attack1_1", true);
                    // With the creature at (0, 0) and direct = 1, the projectile starts at (180,
                    // 170) with scale (-1, 1, 1) and moves at (350, 0), with no vertical speed.
                    targetPos.y = targetPos.y + 170;                                    
                    targetPos.x = targetPos.x + 180f * direct;
                    throwObj.SetThrowTypeBasic (targetPos, new Vector3 (direct * -1f, 1f, 1f), new Vector2 (350f * direct, 0f), true, 1f);
                }
                break;
            case EnumAction.Action1:
                {
                }
                break;
            case EnumAction.ToSkill_1:
                {
                    // With no skill targets, nothing is set up for the skill at all.
                    if(skillRangeTargetList.Count > 0) {
                        SkeletonAnimation skele = throwObj.skeletonAnimation;
                        throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // "skill_1" plays once; its "skill_1_finish" event is handled in
                        // SendThrowEventInfo.
                        skele.state.SetAnimation (0, "skill_1", false);
                        skele.IgnoreTimeScale = true;
                        throwObj.setTriggerOff ();
                        // The skill object sits on the ground line, 300 units ahead by default: a
                        // creature at x = 100 facing direct = -1 gives x = -200.
                        targetPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
                      targetPos.x = targetPos.x + 300f * direct;

                        // When the first skill target exists, its pivot x replaces the default x;
                        // the ground y is kept.
                        CreatureBasic targetCreature = skillRangeTargetList [0].targetCreature;
                        if (targetCreature != null) {
                            targetPos.x = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos (targetCreature).x;
                        } 
                        // Zero velocity with a false flag places the object in the spot set above,
                        // scaled 1.5 and mirrored against direct.
                        throwObj.SetThrowTypeBasic (targetPos, new Vector3 (-1.5f * direct, 1.5f, 1f), new Vector2 (0f, 0f), false, 0f, 0);
                    }
                }
                break;
            }
        }
    }
    private void setAttEffect (NoteActionInfo actionInfo)
    {
        // No case assigns anything, so this method has no effect.
        switch (actionInfo.action) {
        case EnumAction.Action1:
        case EnumAction.Action2:
        case EnumAction.Action3:
        case EnumAction.Action4:
            break;
        case EnumAction.ToSkill_1:
            break;
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        // Only a trigger count of 1 has a case, and it is empty.
        switch (triggerCount) {
        case 1:
            break;
        }
    }
    //========================== 상속 및 개별 메서드 End... =========================================

    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        // The base handling runs first for every event; only "skill_1_finish" gets extra handling
        // here.
        base.SendThrowEventInfo (strEvent, targetThrow);
        switch (strEvent) {
        case "skill_1_finish":
            // After the one-shot "skill_1", the flag is set before "skill_2" starts looping,
            // followed by wave damage over the waveDuration stored by setAttackInfo.
            targetThrow.isPreventAniFinishTriger = true;
            targetThrow.skeletonAnimation.state.SetAnimation (0, "skill_2", true);
            targetThrow.setWaveDamageDurationRator (targetThrow.attInfos.waveDuration);
            break;
        }
    }

    //========================== 외부 연결 메서드 Start... ==========================================
    //PhysicObjectListener throwObject Animator Event
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // Adds nothing to the base handling of throw object animator events.
        base.BasicSkillEventFunc (strEvent);
    }
    //Creature Animation Event
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        // Adds nothing to the base handling of creature animation events.
        base.BasicActionEventFunc (pAction, strEvent);
    }
    //========================== 외부 연결 메서드 End... ============================================

    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base result is discarded; the returned list comes from getOtherTeamNearOrderList
        // with 0 and 300, and 300 is also the skill's default forward offset in setThrowAttack.
        base.SkillTargetSearch(); //참고로만...
        return getOtherTeamNearOrderList (0, 300, true);
    }

}
