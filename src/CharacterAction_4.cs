/*
 * Fills in the per-action hooks of an AutoActionDetecter for one battle character. Awake sets the
 * body size, melee attack type, movement stats and action ranges, and fills pools of effect and
 * throw objects; OnEnable then starts a coroutine that calls BasicUpdate once per frame. The
 * start, done and ready overrides pick behavior by action. A touch attack nudges forward and opens
 * an attack collider. Action1 buffs the character and nearby allies, pushes it backward and
 * launches a physics throw object, while skill 1 runs a range target attack. Hits go through
 * setTargetAttack, which fills attInfos, applies damage and shows a randomized hit effect; the
 * throw overrides animate the thrown object and handle its collisions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_4 : AutoActionDetecter {
	
	// Use this for initialization
	void Awake ()
    {
        // The first vector is 200 by 260 and the second is zero. The ability and range assignments
        // below run after this call, so they take precedence over any of the same fields it sets.
        BasicAwake(new Vector2(200,260), new Vector2(0,0));
        // Melee attack with a count of 1, using the shared minimum melee distance from the
        // BattleDataManager singleton.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        // A fly height of zero keeps this character on the ground.
        creatureBasic.ability.mAbility.fFlyHeight = 0;

        // The basic range of 200 matches Action1's distance; skill 1 starts at 300 and reaches at
        // most 400.
        creatureBasic.ability.mAbility.nBasicRange = 200;
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 300;
        actionDistance.SkillMaxRange = 400;

        // Pools 5 effect objects and 1 throw object for this creature; setTargetAttack takes from
        // the first pool through getAbleEffectObj, and setThrowAttack takes from the second
        // through getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitEffectDic(creatureBasic, creatureBasic.ability, 5);
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
	}

    void Start()
    {
        BasicStart();
    }

	void OnEnable()
    {
        BasicOnEnable();
        // Unity stops a MonoBehaviour's coroutines when the object is disabled, so starting the
        // loop here on each enable keeps exactly one update loop running while the object is
        // active.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // Runs until the coroutine is stopped, yielding once per frame, so BasicUpdate runs once
        // per frame.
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
        // Forwards the collider together with whichever action is active at the moment of contact.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The base runs first, then setAttackInfo fills attInfos for this action; attInfos must be
        // complete before setDamaged reads it.
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos, true);

        // Damage is already applied at this point; the hit effect is skipped only when no
        // PrefabManager instance exists.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            EffectObject effectObj = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
            SkeletonAnimation skeletonAni = effectObj.effectSkeleton;

            effectObj.setThrowForEffect(creatureBasic, actionInfo.action);
            // Plays "damage_1" once without looping, at normal speed and unaffected by the global
            // time scale.
            skeletonAni.state.SetAnimation(0, "damage_1", false);
            skeletonAni.state.TimeScale = 1f;
            skeletonAni.IgnoreTimeScale = true;

            // While a skill is ready, the effect is drawn one sorting step above the attacker's
            // own renderer so the effect stays in front of it.
            if (creatureBasic.isSkillReady)
                skeletonAni.cachedRenderer.sortingOrder = creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder + 1;

            // Centers the effect on the struck target's pivot, not on the attacker.
            effectObj.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(colCreature);

            // A random horizontal stretch from 2.3 to 3.5 varies each hit; the Y scale of -1 set
            // below flips the effect vertically.
            float effectScaleX = Random.Range(2.3f, 3.5f);

            // Rotation cycles through four angles by hit count: for example, a trigeredDoneCount
            // of 5 gives 5 % 4 = 1, so 60 degrees, and counts 0 to 3 give 0, 60, 120 and 180
            // degrees.
            int angleCount = attInfos.noteAction.trigeredDoneCount % 4;
            int angle = angleCount * 60;

            effectObj.cachedTransform.localScale = new Vector3(effectScaleX, -1, 1);
            effectObj.cachedTransform.localRotation = Quaternion.Euler(0, 0, angle);
        }
    }

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            // The touch attack gives a small 50-unit impulse in the facing direction.
            case EnumAction.toTouch:
                if (creatureBasic.facingRight == true)
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0), true);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0), true);
                break;
            case EnumAction.Action1:
                // Buffs the character itself with entry 1, then each ally found below with entry
                // 2.
                AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);

                // The target count comes from GetEtcTargetCount for Action1 with a fallback
                // argument of 2; an empty list simply skips the loop.
                List<DistanceCreature> targetList = getTeamList(true, GetEtcTargetCount(EnumAction.Action1, 2), true, true);
                if (targetList.Count > 0)
                {
                    for (int i = 0; i < targetList.Count; i++)
                        AddBuffDebuffTarget(targetList[i].targetCreature, actionInfo.action, 2);
                }

                // Pushes the character 200 units away from its facing direction, four times the
                // touch nudge and opposite to it.
                if (creatureBasic.facingRight == true)
                    creatureBasic.setCreatureAddForce(new Vector2(-200f, 0), true);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(200f, 0), true);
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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // The touch hitbox opens only when the action reaches its done point, not at
                // start.
                setAttColinder(actionInfo);
                break;
            case EnumAction.Action1:
                // Action1 deals its effect through the thrown object instead of a hitbox.
                setThrowAttack(actionInfo);
                break;
            case EnumAction.Action2:

                break;
            case EnumAction.Action3:

                break;
            case EnumAction.Action4:

                break;
            case EnumAction.ToSkill_1:
                // Skill 1 hits by range through the base SetSkillRangeTargetAttack.
                SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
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
                // The dash force is applied once, on the first ready status; every other status
                // returns early.
                if (pStatus != EnumActionStatus.toReady1) return;

                // Looks up the front-dash animation so that its Duration sets how long the force
                // lasts.
                Spine.Animation myAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                AddForceVelocity addForce;
                addForce.onTime = myAnimation.Duration;
                // getDashDirect turns the dash kind into a direction factor that scales DashForce.
                addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForce.MaxSpeed = DashMaxSpeed;
                // A past time of zero starts the force fresh, and with isReducing false its
                // strength does not fall off over time.
                addForce.pastTime = 0;
                addForce.isReducing = false;
                addForce.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForce);
            break;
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

    #region 어택 컬라이더
    /// <summary>
    /// BasicAttColinder runs first, then setAttFinish gives the size, center offset and duration of
    /// the hitbox for this action.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Touch hitbox: 400 wide and the full body height, centered 105 units forward at
                // half height, lasting 0.1 seconds.
                setAttFinish(new Vector2(400f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action1:
                // Action1 hitbox: 1.5 times the body height, so its center at half that height is
                // 0.75 of the body height.
                setAttFinish(new Vector2(400f, ChaColSize.y * 1.5f), new Vector2(120.00001f, ChaColSize.y * 1.5f * 0.5f), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action2:
                         
                break;
            case BattleInfos.EnumAction.Action3:

                break;
            case BattleInfos.EnumAction.Action4:
              
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(0, 0), new Vector2(0, 0), false, 0.1f);
       
                break;
        }
    }
    #endregion

    #region 어택 정보
    /// <summary>
    /// BasicAttackInfo runs first, then each case writes only the fields it overrides;
    /// setTargetAttack and setThrowAttack both rely on this method.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // The touch attack pushes the target 50 units along X.
                attInfos.addForceToX = 50;
                break;
            case BattleInfos.EnumAction.Action1:
                // Action1 hits by range with no knockback; its projectile box is 200 by 460,
                // offset -50 in X and 160 in Y.
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.NONE;
                throwInfos.ThrowSizeX = 200;
                throwInfos.ThrowSizeY = 460;
                throwInfos.ThrowCenterX = -50;
                throwInfos.ThrowCenterY = 160;
                throwInfos.ThrowExRadious = 0;

                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.finishAlphaDuration = 0.3f;
                throwInfos.isPhysicObj = true;
                // isPreventDetectRemove is set to true here; ThrowPhysicTrigger2D_Throw below
                // removes an enemy throw only when this flag is false on that throw.
                throwInfos.isPreventDetectRemove = true;
                throwInfos.isPhysicFixAngle = true;
                break;
            case EnumAction.Action2:
              
                break;
            case EnumAction.Action3:
              
                break;
            case EnumAction.Action4:
              
                break;
            case EnumAction.ToSkill_1:
                // Shake strength grows with the hit number: hits 1 to 3 use 20, hits 4 to 7 use 30
                // and hits 8 to 13 use 40; any other count gets no shake. Hit 1 also adds the
                // level-based extra option for this action.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                        creatureBasic.setShake(0.5f, 20, 1f, true);
                        break;
                    case 2:
                    case 3:
                        creatureBasic.setShake(0.5f, 20, 1f, true);
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        creatureBasic.setShake(0.5f, 30, 1f, true);
                        break;
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                        creatureBasic.setShake(0.5f, 40, 1f, true);
                        break;
                }
                // Only the final hit of skill 1 launches the target, 150 along X and 50 along Y,
                // and knocks it down. For example, if attackDoneCount.skill1 is 10, hit ten shakes
                // at 40 and launches.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 150;
                    attInfos.addForceToY = 50;
                    attInfos.isDownAttack = true; //다운 시키면서 띄어 올림
                }
                break;
        }
        
    }
    #endregion

    #region 던지기
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Fills attInfos and throwInfos first, because setThrowInfos below passes them to the
        // thrown object.
        setAttackInfo(actionInfo);
        
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            
            Vector3 throwPos = creatureBasic.cachedTransform.localPosition;
            float pivotY = Mathf.Abs(throwPos.y);

            // The thrown object's X scale is -1 times direct, which mirrors it according to the
            // value of direct.
            throwObj.thisTransform.localScale = new Vector3(-1f * direct, 1f, 1f);

            switch (actionInfo.action)
            {
                case EnumAction.Action1:
                    SkeletonAnimation myAnimation = throwObj.skeletonAnimation;
                    // Hands the throw object this creature together with the current buff, attack
                    // and throw settings for the action.
                    throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                    // "action1_1" plays once; when it ends, SendThrowEventInfo receives
                    // "action1_1_finish" and changes the thrown object's animation.
                    myAnimation.state.SetAnimation(0, "action1_1", false);

                    throwPos.y += 50;
                    throwPos.x += -20 * direct;

                    // Registers this creature with the thrown object under the "action1" event
                    // name.
                    throwObj.thisThrowCreatureBasic.SetThrowEventAction(creatureBasic, "action1");
                    break;

            }
            
        }
    }

    #endregion

    #region 이펙트 셋업

    void setAttEffect(NoteActionInfo actionInfo)
    {
        string effectStr = string.Empty;

        switch (actionInfo.action)
        {
            case EnumAction.Action3:

                break;
            case EnumAction.Action4:

                break;
            case EnumAction.ToSkill_1:

                break;
        }
    }
    #endregion
    #region 추가 발사체 (방향) 트리가 이벤트

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            #region action1
            case 1:
          
                break;
            case 2:
              
                break;
            case 3:
             
                break;
            #endregion
        }
    }

    #endregion

    #region 던지기
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        switch (strEvent)
        {
            // After the first throw animation ends, sets isPreventAniFinishTriger, switches to the
            // looping "action1_2" and calls setTriggerOn(false).
            case "action1_1_finish":    
                targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_2", true);
                targetThrow.setTriggerOn(false);

                break;
            case "action1_2_finish":
               
                break;
        }
    }
    #endregion
    #region 던지기 물리체 충돌
    public override void ThrowPhysicTrigger2D_Creature(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_Creature(isSameTeam, trigerCreature, myThrowObj);

    }
    public override void ThrowPhysicTrigger2D_Throw(bool isSameTeam, ThrowObject trigerThrow, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_Throw(isSameTeam, trigerThrow, myThrowObj);

        // Only enemy throws are handled, and only those without isPreventDetectRemove; each one
        // gets the "battle_effect2" effect at its own position, scaled 2 and drawn above this
        // throw, and is then finished.
        if (isSameTeam == false)
        {
            if (trigerThrow.throwInfos.isPreventDetectRemove == false)
            {
                trigerThrow.DefaultThrowEffect(new Vector3(2f, 2f, 1), trigerThrow.cachedTransform.localPosition, "battle_effect2", myThrowObj.skeletonAnimation.cachedRenderer.sortingOrder + 1);
                trigerThrow.finishThrow(true, false);
            }
        }
    }
    public override void ThrowPhysicTrigger2D_AttObj(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_AttObj(isSameTeam, trigerCreature, myThrowObj);

        if (isSameTeam == false)
        {
            // For an enemy attack object that has an attacker, its forceTargetList is cleared and
            // refilled so that this creature is its only entry.
            if (trigerCreature.actionDector.attInfos.attackerCreature != null)
            {
                trigerCreature.actionDector.attInfos.forceTargetList.Clear();
                trigerCreature.actionDector.attInfos.forceTargetList.Add(creatureBasic);
            }
        }
    }
    #endregion
    #region 이벤트 정보

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);

    }
    #endregion
    #region 서치 타입
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base result is discarded; the other team's creatures are returned in near order,
        // limited by multiAttackToSkill.
        base.SkillTargetSearch();

        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }
    #endregion
}//end of class
