/*
 * Sets up a second ranged character with the same lifecycle as CharacterAction_1301: Awake
 * configures stats and throw data, a per-frame coroutine calls BasicUpdate, and the Ready, Start,
 * Done and Finish hooks add per-action behaviour. It differs in several ways. It uses a fly height
 * of -150, gives the touch projectile a box offset by half its width with isArrowAngle set, and
 * applies dash forces for both front and back dashes. The AI allows ToSkill_1 only when some
 * living character's hpAmount is at or below SkillHealMinHpRate, and skill targets are sized by
 * multiAttackToSkill.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CharacterAction_1302: AutoActionDetecter {


    private int randDetectCount;

    /// <summary>
    /// Left empty; all setup happens in Awake.
    /// </summary>
    public CharacterAction_1302(){
    }


    private void Awake(){
        // The first vector differs from CharacterAction_1301's (140,260). The base setup runs
        // before this character's stat writes.
        BasicAwake(new Vector2(140, 240), new Vector2(0,0));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1 , 100);


		// A move force of 20 and a top speed of 1.2.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
        // A fly height of -150, while CharacterAction_1301 uses 0.
        creatureBasic.ability.mAbility.fFlyHeight = -150;
        creatureBasic.ability.mAbility.nBasicRange = 600;

        // Action1 is chosen at 600, matching nBasicRange; Skill1 gets a distance of 0.
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 0;

    // Receives the ability configured above, with a count of 1.
    SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);


	}

	void Start(){
		BasicStart ();
	}

    void OnEnable(){
        BasicOnEnable();
        // Unity stops a GameObject's coroutines when it is deactivated, so the loop is started
        // again on each enable.
        StartCoroutine(UpdateRator());
    }

	/// <summary>
	/// yield return null runs BasicUpdate once per frame.
	/// </summary>
	IEnumerator UpdateRator(){
       while(true){
            BasicUpdate();
            yield return null;
        }
	}

    #region bassic Func

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature){
    }



    void OnTriggerEnter2D(Collider2D col) {
        // Passes each trigger contact to the base with the action that is currently active.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// After the base handling, attInfos is rebuilt for the hitting action and passed to
    /// setDamaged, so the damage uses values computed at hit time.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null){
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);

    }

    #region attack 

    private void setAttackInfo(NoteActionInfo actionInfo){
        // Fills in the base attack values, which the touch case then overrides.
        BasicAttackInfo(actionInfo,1);

        switch(actionInfo.action){
            case BattleInfos.EnumAction.toTouch:
            attInfos.attType = AttackEffectType.RANGE;
            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

            // The touch projectile hits a single target with a 150 by 120 box. ThrowCenterX works
            // out to 150 * 0.5 = 75, while CharacterAction_1301 uses 0.
            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
            throwInfos.ThrowSizeX = 150f;
            throwInfos.ThrowSizeY = 120f;
            throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
            throwInfos.ThrowCenterY = 0f;
            throwInfos.ThrowExRadious = 0f;

            // isArrowAngle is set only for the touch attack in this class.
            throwInfos.isArrowAngle = true;
            break;

            case BattleInfos.EnumAction.ToSkill_1:
            break;
            case BattleInfos.EnumAction.Action1:
            break;
        }
    }
    #endregion 



    private void setAttColinder(NoteActionInfo actionInfo){
        // Applies the base collider setup; no action changes it here.
        BasicAttColinder();
        switch(actionInfo.action){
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
    /// Basics the action start func. EnumAction.Action 시작시 관련 함수
    /// </summary>
    /// <param name="actionInfo">Action info.</param>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo){
        // Only the base Start handling runs; no action adds movement here, unlike
        // CharacterAction_1301's touch nudge.
        base.BasicActionStartFunc(actionInfo);

        switch(actionInfo.action){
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
    /// Basics the action done func. EnumAction.Action 진행중 가장 적은 타겟에게 한번 발동되는 함수 ActionInfo.trigeredDoneCount == 0
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo){
        base.BasicActionDoneFunc(ref actionInfo);

        switch(actionInfo.action){
            case BattleInfos.EnumAction.toTouch:
            // Builds the projectile from the activeAction field rather than from the ref
            // parameter.
            setThrowAttack(activeAction);
            break;
            case BattleInfos.EnumAction.Action1:
            // Each of up to multiAttackToAction1 team targets gets the Action1 buff or debuff with
            // an argument of 1.
            List<DistanceCreature> distanceCreatures = getTeamList(true, 
                        creatureBasic.ability.mAbility.multiAttackToAction1, true);
            for(int i =0; i < distanceCreatures.Count; i++){
                DistanceCreature distinfo = distanceCreatures[i];
                CreatureBasic targetCreature = distinfo.targetCreature;
             AddBuffDebuffTarget( targetCreature,
                 actionInfo.action, 1);
              }
                    
            break;
            case BattleInfos.EnumAction.ToSkill_1:
            // Walks skillRangeTargetList as it stands and gives each entry the ToSkill_1 buff or
            // debuff.
            if(skillRangeTargetList.Count > 0){
                for(int i =0; i < skillRangeTargetList.Count; i++){
                    CreatureBasic targetCreature = skillRangeTargetList[i].targetCreature;

                    AddBuffDebuffTarget( targetCreature,
                        BattleInfos.EnumAction.ToSkill_1, 1);
                   }
                }
            break;
        }
	}

    /// <summary>
    /// Basics the action finish func. EnumAction.Action 끝난후 1회 발동 함수
    /// </summary>
    /// <param name="action">Action.</param>
    public override void BasicActionFinishFunc(NoteActionInfo action){
        // The base Finish handling is the only work done here.
        base.BasicActionFinishFunc(action);

        switch(action.action){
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



    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus){
    base.BasicActionReadyFunc(action,pStatus);

        switch(action.action){
            case BattleInfos.EnumAction.ToDash_Front:
            // The front dash force is applied only at toReady1, once per dash.
            if(pStatus !=  BattleInfos.EnumActionStatus.toReady1) {
                break;
            }
            // The force lasts for the front dash animation's Duration. The struct fields must all
            // be assigned because it is declared without new.
            Spine.Animation dashAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
            AddForceVelocity forceVelocity;
            forceVelocity.onTime = dashAni.Duration;
            forceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
            forceVelocity.MaxSpeed = DashMaxSpeed;
            forceVelocity.pastTime = 0;
            forceVelocity.isReducing = false;
            forceVelocity.isPreventAutoStop = false;
            creatureBasic.setAddForceVelocity(forceVelocity);

            break;
            // Handled like the front dash, but timed by the back dash animation. The direction
            // still comes from getDashDirect for DashKind, not from which case this is.
            case BattleInfos.EnumAction.ToDash_Back:
            if(pStatus !=  BattleInfos.EnumActionStatus.toReady1) {
                break;
            }
            Spine.Animation dashAniBack = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
            AddForceVelocity forceVelocityBack;
            forceVelocityBack.onTime = dashAniBack.Duration;
            forceVelocityBack.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
            forceVelocityBack.MaxSpeed = DashMaxSpeed;
            forceVelocityBack.pastTime = 0;
            forceVelocityBack.isReducing = false;
            forceVelocityBack.isPreventAutoStop = false;
            creatureBasic.setAddForceVelocity(forceVelocityBack);
            break;


            case BattleInfos.EnumAction.toTouch:
            switch(pStatus){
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
            switch(pStatus){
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
            switch(pStatus){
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
            switch(pStatus){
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
            switch(pStatus){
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
            switch(pStatus){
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



    #region Throw

private void setThrowAttack(NoteActionInfo actionInfo){

        // The attack and throw settings are filled before the throw object copies them.
        setAttackInfo(actionInfo);


        if(SingleInstance<PrefabManager>.IsInstanceNotNull()){
            // Here the throw object is fetched before the switch, so one is taken for any action
            // while PrefabManager exists; only the touch case configures it.
            ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            Vector3 curPos = creatureBasic.creatureTransform.localPosition;
            float nScale = Mathf.Abs(curPos.y);

            switch(actionInfo.action){
                case BattleInfos.EnumAction.toTouch:
                SkeletonAnimation skeletonAnimation = throwObj.skeletonAnimation;

                throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                // Loops "attack1_1" on track 0.
                skeletonAnimation.state.SetAnimation(0, "attack1_1", true);
                // Offsets the spawn 180 up and 180 toward direct. From (0,0), a direct of -1 gives
                // (-180,180).
                curPos.y += 180;
                curPos.x += 180 * direct;
                throwObj.SetThrowTypeBasic(curPos, new Vector3(1,1,1), new Vector2(50f * direct, 30),true, 1, 0);

                // The integer form of Random.Range excludes 100, so the value passed falls between
                // 110 and 199.
                StartCoroutine(

                        Throw_Wave(throwObj, UnityEngine.Random.Range(10, 100) + 100 , 0.2f)
                                );


                    break;
                }
            }

        }

        #endregion

    #endregion

    #region event function 
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount){
        if(triggerCount == 1){

            }
    }

    #region event function Action.Skill1
    public override void BasicSkillEventFunc(string[] strEvent)
    {
                        // Skill events are passed to the base unchanged.
                        base.BasicSkillEventFunc(strEvent);
    }
    #endregion


    #region basic event function Action.Skill & Action
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent){
                          // Action events are passed to the base unchanged.
                          base.BasicActionEventFunc( pAction, strEvent);
    }
    #endregion

    #endregion



    #region basic ai skill check

    /// <summary>
    /// return : 조건 충족여부
    /// </summary>
    public override bool CheckAiActionAble(BattleInfos.EnumAction targetAction){
        // result starts false and only ToSkill_1 can set it, so Action1 and every other action
        // return false whatever the base call decides.
        base.CheckAiActionAble(targetAction);
        bool result = false;
        switch (targetAction){
            case BattleInfos.EnumAction.Action1:
            break;
            case BattleInfos.EnumAction.ToSkill_1:

            // 살아 있는 캐릭터 중 체력이 SkillHealMinHpRate 이하인 캐릭터가 하나라도 있으면 스킬 사용.
            int num = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount();
            // Characters are fetched by i+1, so with a count of 3 the indices 1, 2 and 3 are
            // checked. Null or dead entries are skipped.
            for (int i = 0; i < num; i++)
            {
                CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i+1);
                // The scan stops at the first living character whose hpAmount is at or below
                // SkillHealMinHpRate. For example, if the rate were 30, an amount of 30 qualifies
                // and 31 does not.
                if (creature != null && !creature.IsDead && creature.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate)
                {
                    result = true;
                    break;
                }
            }
            break;

            default:
            break;
        }

        return result;
    }

    #endregion

    /// <summary>
    /// Runs the base search, then returns up to multiAttackToSkill team targets from getTeamList.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch(){
        base.SkillTargetSearch();
        return getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill, true);
    }

}
