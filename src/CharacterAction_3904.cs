/*
 * Drives one ranged character that also acts on a teammate. Awake sets its collider, ranged attack
 * type and movement stats, and OnEnable starts a coroutine running the shared BasicUpdate every
 * frame. The base AutoActionDetecter calls the overridden stage hooks. Of these, only the dash
 * branches of BasicActionReadyFunc and the toTouch branch of BasicActionDoneFunc act, the latter
 * applying AddBuffDebuffTarget to the first creature returned by getTeamMinHpList. Hits reported
 * through setTargetAttack refill the shared attInfos with setAttackInfo before setDamaged receives
 * it. Every reach here is larger than in a melee setup: 600 for the basic range and Action1, and
 * 800 for Skill1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_3904 : AutoActionDetecter {
    
    int randDetectCount;
    /// <summary>
    /// Unity calls Awake before OnEnable and Start, so these stats and distances exist before
    /// BasicOnEnable, BasicStart and the first BasicUpdate use them.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(140f, 250f), new Vector2(0f, 0f));
        // Ranged attack type, with a fixed 100 in place of the battle-wide melee minimum used by
        // melee characters.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // These assignments come after BasicAwake, so they take effect over any values BasicAwake
        // wrote into mAbility.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;        
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;       // 0 이상이어야 공중유닛.
		creatureBasic.ability.mAbility.nBasicRange = 600;      // 기본 칼날 길이

        // Action1 shares the 600 basic range, while Skill1 reaches further at 800.
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 800;
    }
    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        // Unity stops coroutines on this object when its GameObject is deactivated, and OnEnable
        // starts a new update loop on each activation.
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }
    /// <summary>
    /// Yielding null resumes the loop one frame later, so BasicUpdate runs once per frame until the
    /// coroutine is stopped. The loop has no exit condition.
    /// </summary>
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

    #region Action_Common_Range

    #endregion

    #region CollisionTrigger

    void OnTriggerEnter2D(Collider2D col)
    {
        // Each 2D trigger contact is forwarded with the action running at that instant, so the
        // result depends on activeAction when the overlap starts.
        ActionTriggerEnter2D(col, activeAction);
    }

    #endregion

    /// <summary>
    /// 지속시간 있는 공격 적용.  충돌시가 아닌 발판~칼날간 공격 이펙트와 연계.
    /// </summary>
    /// <param name="colCreature">충돌체</param>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // Order matters. setAttackInfo must refill the shared attInfos before setDamaged reads it;
        // otherwise the target would receive the data left from the previous hit.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    /// <summary>
    /// No case changes attInfos after BasicAttackInfo, so every hit carries exactly what
    /// BasicAttackInfo produced for the action.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }    
    private void setAttColinder(NoteActionInfo actionInfo)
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

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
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
        // toTouch does its work at the done stage and reaches a teammate through a list lookup,
        // not through a collision.
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:                
                // getTeamMinHpList is called with true and 1, and only the first entry of the
                // result is used below.
                List<DistanceCreature> teamHpList = getTeamMinHpList(true, 1);
                // The count check keeps the [0] access from throwing when the list comes back
                // empty. In that case toTouch finishes without affecting any creature.
                if( teamHpList.Count > 0)
                {
                    // The effect is keyed by the action that produced it, which in this branch is
                    // always toTouch, with 1 as the last argument.
                    AddBuffDebuffTarget(teamHpList[0].targetCreature, actionInfo.action, 1);
                }
                break;
            case BattleInfos.EnumAction.Action1:                
                break;
            case BattleInfos.EnumAction.ToSkill_1:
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
        // Dash force is set only at the toReady1 stage, so the later ready stages of a dash add no
        // further push.
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                if( pStatus == BattleInfos.EnumActionStatus.toReady1)       
                {
                    Spine.Animation dashAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // The struct local is not created with new, so C# requires all of its fields
                    // to be assigned before the call below. A new field in AddForceVelocity must
                    // be set here too.
                    AddForceVelocity forceVelocity;
                    // The push lasts for the Spine duration of the front dash animation.
                    forceVelocity.onTime = dashAni.Duration;
                    // getDashDirect on DashKind decides the sign of the force. Front and back
                    // dashes differ only in which animation supplies onTime.
                    forceVelocity.MaxForce  = DashForce * getDashDirect(creatureBasic.DashKind);
                    forceVelocity.MaxSpeed = DashMaxSpeed;
                    forceVelocity.pastTime = 0f;   
                    forceVelocity.isReducing = false;   
                    forceVelocity.isPreventAutoStop = false;                                  
                    creatureBasic.setAddForceVelocity(forceVelocity);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if( pStatus == BattleInfos.EnumActionStatus.toReady1)       
                {
                    // Same setup as the front dash, timed by the back dash animation instead.
                    Spine.Animation dashAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity forceVelocity;
                    forceVelocity.onTime = dashAni.Duration;
                    forceVelocity.MaxForce  = DashForce * getDashDirect(creatureBasic.DashKind);
                    forceVelocity.MaxSpeed = DashMaxSpeed;
                    forceVelocity.pastTime = 0f;   
                    forceVelocity.isReducing = false;   
                    forceVelocity.isPreventAutoStop = false;                                 
                    creatureBasic.setAddForceVelocity(forceVelocity);
                }
                break;
            case BattleInfos.EnumAction.toTouch:
                switch( pStatus)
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
                switch( pStatus)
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
                switch( pStatus)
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
                switch( pStatus)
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
                switch( pStatus)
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
                switch( pStatus)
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

    public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc(strEvent);
	}
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc(pAction, strEvent);
	}
    public override List<DistanceCreature> SkillTargetSearch()
    {           // 스킬 범위안에 +-1 팀 캐릭터 (아군 / 적군 / 전체)  것중 타겟팅 하여 결과 리스트 출력      
        base.SkillTargetSearch();
        List<DistanceCreature> srchTargetList = getOtherTeamNearOrderList(0, 0, true);     // 가까운대상/n초과/드론포함  일 경우 근거리는 1캐릭               
        // skillRangeTargetList is emptied just before being returned, so callers always get that
        // shared list with no entries, whatever base.SkillTargetSearch placed in it.
        skillRangeTargetList.Clear();

        return skillRangeTargetList;
    }
}
