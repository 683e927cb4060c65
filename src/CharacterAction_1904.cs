/*
 * Configures a second ranged creature that uses the same per-frame update and action hooks, but
 * its toTouch action launches no projectile. Awake writes the stats and action distances. OnEnable
 * starts a coroutine that calls BasicUpdate every frame. When a toTouch action reaches its done
 * step, BasicActionDoneFunc takes the first creature from getTeamMinHpList(true, 1) and applies
 * that action's entry to it through AddBuffDebuffTarget. Hits routed to setTargetAttack deal
 * damage built by BasicAttackInfo alone, and dash actions get a timed force at their first ready
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_1904 : AutoActionDetecter 
{
	private int randDetectCount = 0;

	public CharacterAction_1904()
	{
	}

	void Awake()
    {
		BasicAwake(new Vector2(140, 250), new Vector2(0,0) );
		
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed  = 1.6f	;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		// nBasicRange is 600, equal to actionDistance.Action1. No throw setup is done through
		// PrefabManager here, which matches toTouch launching no throw object.
		creatureBasic.ability.mAbility.nBasicRange = 600;

		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;
    }

    void Start () 
    {
		BasicStart();
    }
    
    void OnEnable()
    {
        //Start에서 실행 할 시, 타 몬스터 소환 시 Start를 통과하여 실행을 안함, 때문에 다시 추가*****

		BasicOnEnable();

        // Unity stops coroutines when the GameObject is deactivated, so each activation starts one
        // fresh update loop.
        StartCoroutine(UpdateRator());
    }
	
    private IEnumerator UpdateRator()
	{
		// yield return null resumes on the next frame, so BasicUpdate runs once per frame.
		while(true){
			BasicUpdate();

			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{	
	}



	void OnTriggerEnter2D(Collider2D col)
	{
		// Trigger contacts are forwarded together with activeAction, the action currently in
		// progress.
		ActionTriggerEnter2D(col , activeAction);
	}

	/// <summary>
	/// setAttackInfo must rebuild attInfos after the base handling and before setDamaged reads it,
	/// so damage matches the action that hit.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) 
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);

		setAttackInfo(actionInfo );

		colCreature.setDamaged(attInfos, true);
	}


	/// <summary>
	/// No case overrides anything, so every action keeps the defaults that BasicAttackInfo sets
	/// with factor 1f.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo ) {
		BasicAttackInfo(actionInfo, 1f);

		switch(actionInfo.action){
		// 잡기
		case BattleInfos.EnumAction.toTouch: {
		}break;
		case BattleInfos.EnumAction.Action1: {
		
		}break;
		case BattleInfos.EnumAction.ToSkill_1: {

		}break;
		}
	}



	/// <summary>
	/// Only BasicAttColinder has an effect here, because every action case is empty.
	/// </summary>
	private void setAttColinder(NoteActionInfo actionInfo ) {
		BasicAttColinder();

		switch(actionInfo.action){
		// 잡기
		case BattleInfos.EnumAction.toTouch: {
		}break;

		case BattleInfos.EnumAction.Action1: {
		}break;
		case BattleInfos.EnumAction.Action2: {
		}break;
		case BattleInfos.EnumAction.Action3: {
		}break;
		case BattleInfos.EnumAction.Action4: {
		}break;

		case BattleInfos.EnumAction.ToSkill_1: {
		}break;
		}
	}



	public override void BasicActionStartFunc(NoteActionInfo actionInfo) {

		base.BasicActionStartFunc(actionInfo);

		switch(actionInfo.action)
		{
		// 잡기
		case BattleInfos.EnumAction.toTouch: {
		}break;

		case BattleInfos.EnumAction.Action1: {
		}
		break;

		case BattleInfos.EnumAction.Action2: {
		}
		break;
		case BattleInfos.EnumAction.Action3: {
		}
		break;
		case BattleInfos.EnumAction.Action4: {
		}
		break;

		case BattleInfos.EnumAction.ToSkill_1: {
		}break;
		}
	}

	/// <summary>
	/// After the base done handling, only toTouch does extra work: it applies the action's entry to
	/// one creature from the team list.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) { 

		base.BasicActionDoneFunc( ref actionInfo);

		switch(actionInfo.action){
		// 잡기
		case BattleInfos.EnumAction.toTouch: {
			// Only index 0 of the list is used. The Count check skips the call on an empty list
			// instead of throwing on addList[0].
			List<DistanceCreature> addList = getTeamMinHpList(true, 1);
		
			if(addList.Count > 0) {
            	AddBuffDebuffTarget(addList[0].targetCreature, actionInfo.action, 1);
			}
			
		}break;
		case BattleInfos.EnumAction.Action1: {
		
		}break;
			
		case BattleInfos.EnumAction.ToSkill_1: {

		}break;
		}
	}
	

	public override void BasicActionFinishFunc(NoteActionInfo action) { 
		base.BasicActionFinishFunc( action );
		
		switch(action.action){
		// 잡기
		case BattleInfos.EnumAction.toTouch: {
		}break;

		case BattleInfos.EnumAction.Action1: {
		}break;
		
		case BattleInfos.EnumAction.Action2: {
		}break;
		case BattleInfos.EnumAction.Action3: {
		}break;
		case BattleInfos.EnumAction.Action4: {
		}break;
		case BattleInfos.EnumAction.ToSkill_1: {
		}break;
		}
	}

	/// <summary>
	/// Dash force is queued only at toReady1, so each dash pushes once. The other actions add
	/// nothing beyond the base handling.
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus) {
		
		base.BasicActionReadyFunc(action, pStatus);
		
		switch(action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front: {
			if(pStatus == BattleInfos.EnumActionStatus.toReady1){
				Spine.Animation animation1 	= creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front); // animation 지속 시간 동안 
				// pAdd is a struct declared without new, so every field must be assigned before
				// setAddForceVelocity receives it. This applies in both dash branches.
				AddForceVelocity	pAdd;
				pAdd.onTime				= animation1.Duration;													// 지속 시간
				pAdd.MaxForce			= DashForce * getDashDirect(creatureBasic.DashKind);	// 이동력 (실제 좌,우 이동 적용은 방향에 따라 더해 짐)
				pAdd.MaxSpeed			= DashMaxSpeed;												// 최대 속도
				pAdd.pastTime			= 0f;														// 흐른 시간
				pAdd.isReducing			= false;													// 감소 여부
				pAdd.isPreventAutoStop	= false;													// 자동 정지 방지 여부
				
				// 대쉬 이동 정보 전달
				creatureBasic.setAddForceVelocity(pAdd);
			}
		}break;
		case BattleInfos.EnumAction.ToDash_Back: {
			if(pStatus == BattleInfos.EnumActionStatus.toReady1){
				// The back dash lasts as long as the act_dash_back clip, which is independent of
				// the front-dash clip.
				Spine.Animation animation1 	= creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back); // animation 지속 시간 동안 
				AddForceVelocity	pAdd;
				pAdd.onTime				= animation1.Duration;													// 지속 시간
				pAdd.MaxForce			= DashForce * getDashDirect(creatureBasic.DashKind);	// 이동력 (실제 좌,우 이동 적용은 방향에 따라 더해 짐)
				pAdd.MaxSpeed			= DashMaxSpeed;												// 최대 속도
				pAdd.pastTime			= 0f;														// 흐른 시간
				pAdd.isReducing			= false;													// 감소 여부
				pAdd.isPreventAutoStop	= false;													// 자동 정지 방지 여부
				
				// 대쉬 이동 정보 전달
				creatureBasic.setAddForceVelocity(pAdd);
			}
		}break;

		case BattleInfos.EnumAction.toTouch: {
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:{
			}break;
			case BattleInfos.EnumActionStatus.toReady2: {
			}break;
			case BattleInfos.EnumActionStatus.toReady3: {
			}break;
			case BattleInfos.EnumActionStatus.toReady4: {
			}break;
			case BattleInfos.EnumActionStatus.toReady5: {
			}break;
			}
		}break;

		case BattleInfos.EnumAction.Action1: {
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:{
			}break;
			case BattleInfos.EnumActionStatus.toReady2: {
			}break;
			case BattleInfos.EnumActionStatus.toReady3: {
			}break;
			case BattleInfos.EnumActionStatus.toReady4: {
			}break;
			case BattleInfos.EnumActionStatus.toReady5: {
			}break;
			}
		}break;

		case BattleInfos.EnumAction.Action2: {
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:{
			}break;
			case BattleInfos.EnumActionStatus.toReady2: {
			}break;
			case BattleInfos.EnumActionStatus.toReady3: {
			}break;
			case BattleInfos.EnumActionStatus.toReady4: {
			}break;
			case BattleInfos.EnumActionStatus.toReady5: {
			}break;
			}
		}break;
		case BattleInfos.EnumAction.Action3: {
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:{
			}break;
			case BattleInfos.EnumActionStatus.toReady2: {
			}break;
			case BattleInfos.EnumActionStatus.toReady3: {
			}break;
			case BattleInfos.EnumActionStatus.toReady4: {
			}break;
			case BattleInfos.EnumActionStatus.toReady5: {
			}break;
			}
		}break;
		case BattleInfos.EnumAction.Action4: {
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:{
			}break;
			case BattleInfos.EnumActionStatus.toReady2: {
			}break;
			case BattleInfos.EnumActionStatus.toReady3: {
			}break;
			case BattleInfos.EnumActionStatus.toReady4: {
			}break;
			case BattleInfos.EnumActionStatus.toReady5: {
			}break;
			}
		}break;

		case BattleInfos.EnumAction.ToSkill_1: {
			switch(pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:{
			}break;
			case BattleInfos.EnumActionStatus.toReady2: {
			}break;
			case BattleInfos.EnumActionStatus.toReady3: {
			}break;
			case BattleInfos.EnumActionStatus.toReady4: {
			}break;
			case BattleInfos.EnumActionStatus.toReady5: {
			}break;
			}
		}break;
		}
	}
	public override void BasicSkillEventFunc(string[] strEvent) {
		base.BasicSkillEventFunc(strEvent);
	}
	
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
		base.BasicActionEventFunc(pAction, strEvent);
	}

	/// <summary>
	/// The base result and searchList are not used. skillRangeTargetList is cleared and then
	/// returned, so callers of this override receive an empty list.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch() {
        base.SkillTargetSearch();
        List<DistanceCreature> searchList = getOtherTeamNearOrderList(0, 0);

        skillRangeTargetList.Clear();

		return skillRangeTargetList;
	}

}
