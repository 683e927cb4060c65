/*
 * Sets up one creature type on top of AutoActionDetecter and defines what its touch attack,
 * Action1 and skill do. Awake writes its body, attack type, movement and range values and asks
 * PrefabManager to prepare one throw object for it. OnEnable starts a coroutine that calls
 * BasicUpdate once per frame. Each action hook runs its base version first and then branches on
 * the action kind. The touch action pushes the creature forward when it starts and, when done,
 * launches a throw object set up by setAttackInfo; Action1 and the skill apply buffs or debuffs to
 * listed creatures. attInfos and throwInfos are shared fields that setAttackInfo rewrites before
 * each use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static BattleInfos;

public class CharacterAction_5302 : AutoActionDetecter {
    /// <summary>
    /// Empty constructor; all setup happens in Awake, which Unity calls on the component.
    /// </summary>
    public CharacterAction_5302()
    {
    }
    //========================== 유니티 및 시스템 호출 메서드 Start... ==================================================
    private void Awake() 
    {
        // Runs before the ability writes below, which all go through creatureBasic; this file
        // never assigns creatureBasic itself.
        BasicAwake(new Vector2 (140f, 260f), new Vector2 (0f, 0f));

        BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);
        // These ability values are written after BasicAttType, so they are the last values Awake
        // leaves on mAbility.
        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        // Matches the Action1 range set just below (both 600).
        creatureBasic.ability.mAbility.nBasicRange = 600; //기본범위


        actionDistance.Action1 = 600;         // 액션1의 공격 유효범위
        // Zero range for the skill; its targets come from SkillTargetSearch instead.
        actionDistance.Skill1 = 0;         // 스킬1의 공격 유효범위
      // Prepares throw objects for this creature with a count of 1; setThrowAttack later asks
      // PrefabManager for an available one.
      SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 1);
    }				// Call by Unity Engine...

    void Start() 
    {
        BasicStart ();
    }

    void OnEnable() {
        BasicOnEnable ();
        // A new loop is started every time the component is enabled; Unity stops a MonoBehaviour's
        // coroutines when its GameObject is deactivated.
        StartCoroutine (UpdateRator ());
    }

    IEnumerator UpdateRator()
    {
        while (true) {
            BasicUpdate ();
            // Yielding null resumes the loop on the next frame, so BasicUpdate runs once per frame
            // while the loop lives.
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
        // The base call runs first; then attInfos is rebuilt for this specific action so the
        // damage passed on matches it, e.g. for toTouch attType RANGE with no force kind.
        base.setTargetAttack (colCreature, actionInfo, throwObj);
        setAttackInfo (actionInfo);
        colCreature.setDamaged (attInfos, true);
    }


    //========================== 유니티 및 시스템 호출 메서드 End... ==================================================


    //========================== 액션, 스킬 메서드 Start... ==================================================
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc (actionInfo);
        // setAttEffect has empty cases here, so this call leaves all state as it was.
        setAttEffect (actionInfo);

        switch (actionInfo.action) {
        case BattleInfos.EnumAction.toTouch:
            // Pushes 50 units along x in the facing direction: facing right gives (50, 0), facing
            // left gives (-50, 0).
            if (creatureBasic.facingRight) {
                creatureBasic.setCreatureAddForce (new Vector2 (50f, 0f), true);
            } else {
                creatureBasic.setCreatureAddForce (new Vector2 (-50f, 0f), true);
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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc (ref actionInfo);

        EnumAction litmitAction = actionInfo.action;// 낸액션
        switch(litmitAction) {
        case EnumAction.toTouch:
            // The throw is built from the activeAction field rather than from the ref parameter.
            setThrowAttack (activeAction);
            break;
        case EnumAction.Action1:
            // Each creature in the returned list gets the buff or debuff tied to Action1; a null
            // list skips the loop.
            List<DistanceCreature> tempResultList = getTeamList (true, creatureBasic.ability.mAbility.multiAttackToAction1, true);
            if (tempResultList != null) {
                for(int i = 0;i < tempResultList.Count; ++i) {
                    DistanceCreature tempCreature = tempResultList [i];

                    CreatureBasic triggerCreatrue = tempCreature.targetCreature;
                    AddBuffDebuffTarget (triggerCreatrue, actionInfo.action);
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
            // Applies the skill's buff or debuff to every creature in skillRangeTargetList; with
            // an empty list nothing happens.
            if (skillRangeTargetList.Count > 0) {
                for (int i = 0; i < skillRangeTargetList.Count; i++) {
                    CreatureBasic triggerCreatrue = skillRangeTargetList [i].targetCreature;
                    AddBuffDebuffTarget (triggerCreatrue, actionInfo.action);
                }
            }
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

        // Of all action and status pairs, only ToDash_Front at toReady1 does any work here.
        switch (action.action) {
        case EnumAction.ToDash_Front:
            switch (pStatus) {
            case BattleInfos.EnumActionStatus.toReady1:
                {
                    // The dash push lasts as long as the front dash animation.
                    Spine.Animation anim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

                    // Every field is assigned before the call because the struct is declared
                    // without new, and C# refuses to pass it until all fields are assigned.
                    AddForceVelocity temStruct;
                    temStruct.onTime = anim.Duration;
                    // The direction comes from getDashDirect applied to the creature's DashKind
                    // and scales DashForce.
                    temStruct.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
                    temStruct.MaxSpeed = DashMaxSpeed;
                    // pastTime starts at 0 so the push runs for its full onTime.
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

        // Every case is empty, so the only effect of this method is the BasicAttColinder call
        // above.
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
        // BasicAttackInfo fills attInfos first, so each case below overrides only the fields it
        // names.
        BasicAttackInfo (actionInfo);
        EnumAction litmitAction = actionInfo.action;// 낸액션
        switch(litmitAction) 
        {
        case EnumAction.toTouch:                // 인접 공격
            attInfos.attType = AttackEffectType.RANGE;

            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

            // A touch projectile hits one target with a 150 by 120 box centred on the throw object
            // and no extra radius.
            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
            throwInfos.ThrowSizeX = 150;
            throwInfos.ThrowSizeY = 120;
            throwInfos.ThrowCenterX = 0;
            throwInfos.ThrowCenterY = 0;
            throwInfos.ThrowExRadious = 0;
            break;
        case EnumAction.Action1:                // 원거리 공격
            // 몬스터정보로부터 얻는다...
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
        case EnumAction.ToSkill_1:              // 인접 공격
            // The extra knock-back (100 right, 50 up) and down attack apply only when
            // trigeredDoneCount is 1; on any other count the BasicAttackInfo values stand.
            int nCurCount = actionInfo.trigeredDoneCount;
            if (nCurCount == 1) {
                attInfos.addForceToX = 100f;
                attInfos.addForceToY = 50f;
                attInfos.isDownAttack = true;
            }
            break;
        }
    }
    //========================== 부모 호출 메서드 End... ===========================================

    //========================== 상속 및 개별 메서드 Start... =======================================
    private void setThrowAttack (NoteActionInfo actionInfo)
    {
        // Refreshes attInfos and throwInfos first, because setThrowInfos below hands both to the
        // throw object.
        setAttackInfo (actionInfo);
        // null 일 경우 기본 컬라이더 사용(몸체)
        if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
            ThrowObject  throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
            Vector3 targetPos = creatureBasic.creatureTransform.localPosition;
            float basicAddY = Mathf.Abs (targetPos.y);
            EnumAction litmitAction = actionInfo.action;// 낸액션
            switch (litmitAction) {
            case EnumAction.toTouch:
                SkeletonAnimation skele = throwObj.skeletonAnimation;
                throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                // Spine's SetAnimation with true loops "attack1_1" on track 0 for the projectile's
                // flight.
                skele.state.SetAnimation (0, "attack1_1", true);
                // With the creature at (0, 0) and direct = 1, the projectile starts at (180, 120)
                // with scale (-1, 1, 1) and velocity (350, 30); direct = -1 gives (-180, 120),
                // scale (1, 1, 1) and velocity (-350, 30).
                targetPos.y = targetPos.y + 120f;
                targetPos.x = targetPos.x + 180f * direct;
                throwObj.SetThrowTypeBasic (targetPos, new Vector3 (direct * -1f, 1f, 1f), new Vector2 (350f * direct, 30f), true, 1.4f);
                break;
            case EnumAction.Action1:
                break;
            case EnumAction.ToSkill_1:
                break;
            }
        }
    }
    private void setAttEffect (NoteActionInfo actionInfo)
    {
        string strResult = string.Empty;

        // No case assigns anything, so the method has no effect for any action.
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
        // The base result is discarded; only the getTeamList result built with the skill's
        // multi-attack count is returned.
        base.SkillTargetSearch(); //참고로만...
        return getTeamList (true, creatureBasic.ability.mAbility.multiAttackToSkill, true);
    }

}
