/*
 * Drives one melee character. Awake sets its collider, attack type and movement stats, and
 * OnEnable starts a coroutine that runs the shared BasicUpdate once per frame. The base
 * AutoActionDetecter calls the overridden hooks as an action moves through its stages.
 * BasicActionReadyFunc pushes the body during dashes, BasicActionStartFunc nudges it forward on
 * toTouch, and BasicActionDoneFunc builds the hit area for toTouch and Action1 through
 * setAttColinder. When setTargetAttack is called for a struck creature, it refills the shared
 * attInfos field through setAttackInfo and passes it to that creature's setDamaged, so the attack
 * data is written again on every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_3902 : AutoActionDetecter {
    /// <summary>
    /// Unity calls Awake before OnEnable and Start, so the stats and distances set here are in
    /// place before BasicOnEnable, BasicStart and the first BasicUpdate read them.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(140f, 250f), new Vector2(0f, 0f));
        // The reach setting comes from the battle-wide minimum melee distance in
        // BattleDataManager, so tuning that shared value also changes this character.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, BattleDataManager.Instance.MinMilleDistance);
        // These assignments come after BasicAwake, so they take effect over anything BasicAwake
        // wrote into mAbility.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;        
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;       // 0 이상이어야 공중유닛.
		creatureBasic.ability.mAbility.nBasicRange = 100;      // 기본 칼날 길이

        // Action1 and Skill1 both use 200, which is twice the 100 basic range set above.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
    }
    void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Unity stops coroutines on this object when its GameObject is deactivated, and OnEnable then
    /// starts a fresh update loop when the object is activated again.
    /// </summary>
    void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }
    /// <summary>
    /// Yielding null resumes the loop on the next frame, so BasicUpdate runs once per frame for as
    /// long as the coroutine lives. The loop has no exit of its own.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }
	
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature) {

	}

    #region Action_Common_Range

    #endregion

    #region CollisionTrigger

    /// <summary>
    /// Each 2D trigger contact goes to the shared handler together with the action running at that
    /// moment. How the contact is handled therefore depends on activeAction when the overlap
    /// begins.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    #endregion

    /// <summary>
    /// 지속시간 있는 공격 적용.  충돌시가 아닌 발판~칼날간 공격 이펙트와 연계.
    /// </summary>
    /// <param name="colCreature">충돌체</param>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The order matters. The base runs first, then setAttackInfo refills the shared attInfos
        // for this action, and only then is attInfos passed to setDamaged. If setDamaged came
        // earlier, the target would receive whatever attInfos held from the previous hit.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The push is 50 on x in the facing direction: +50 when facing right, -50
                // otherwise. The y component is always 0.
                if( creatureBasic.facingRight )
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0f));
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f));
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
        // The hit area is built only at the done stage, and only the toTouch and Action1 cases
        // build one here. The remaining cases do nothing after the base call.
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
        // Dash force is applied only at the toReady1 stage, so later ready stages of the same dash
        // do not push the body again.
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                if( pStatus == BattleInfos.EnumActionStatus.toReady1)       
                {
                    Spine.Animation dashAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // The local is never created with new, so C# requires every field of this
                    // struct to be assigned before it is passed on. Adding a field to
                    // AddForceVelocity means adding an assignment here.
                    AddForceVelocity forceVelocity;
                    // The push lasts as long as the front dash animation, read from its Spine
                    // duration.
                    forceVelocity.onTime = dashAni.Duration;
                    // Direction comes from getDashDirect on the creature's DashKind, not from
                    // which dash case is running. The front and back branches therefore differ
                    // only in which animation sets onTime.
                    forceVelocity.MaxForce  = DashForce * getDashDirect(creatureBasic.DashKind);
                    forceVelocity.MaxSpeed = DashMaxSpeed;
                    // The elapsed time starts at zero, and both flags are cleared before the
                    // struct is handed to setAddForceVelocity.
                    forceVelocity.pastTime = 0f;   
                    forceVelocity.isReducing = false;  
                    forceVelocity.isPreventAutoStop = false;                                   
                    creatureBasic.setAddForceVelocity(forceVelocity);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if( pStatus == BattleInfos.EnumActionStatus.toReady1)       
                {
                    // Same setup as the front dash, but the back dash animation supplies the
                    // duration.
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
	
    /// <summary>
    /// BasicAttColinder runs first, then setAttFinish shapes the area for the current action. In
    /// both cases the second vector's y is half of the first vector's y. For example, Action1 gets
    /// a 400 x 400 area with (120.00001, 200).
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The height follows this character's ChaColSize.y. If that were 250, this would
                // give a 350 x 250 area with the second vector at (105.00001, 125).
                setAttFinish(new Vector2(350f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(400f, 400f), new Vector2(120.00001f, 200f), false, 0.1f);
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
    /// BasicAttackInfo fills attInfos for the action first. The cases below only overwrite single
    /// fields on top of that result.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch hits use the basic force kind with a push of 50 on x. This matches the
                // 50 the body itself moves at the start of toTouch.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50.0f;
                break;
            case BattleInfos.EnumAction.Action1:
                // Only when trigeredDoneCount equals 5 does this method set 150 on x, 50 on y and
                // the down flag. For any other count it writes none of these three fields.
                if(actionInfo.trigeredDoneCount == 5)
                {
                    attInfos.addForceToX = 150.0f;
                    attInfos.addForceToY = 50.0f;
                    attInfos.isDownAttack = true;
                }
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

    private void setAttEffect(NoteActionInfo actionInfo)
    {
        string atk_eff = string.Empty;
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


    #region Listen_Effect_Trigger
    // 관통형 공격 실체 오브젝트 트리거

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1 :
                break;
        }
    }
    #endregion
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
        // skillRangeTargetList is cleared right before it is returned, so this override always
        // returns that shared list with no entries, whatever base.SkillTargetSearch left in it.
        skillRangeTargetList.Clear();

        return skillRangeTargetList;
    }
}
