/*
 * Sets up one ranged creature's stats, runs its update every frame, and customises the shared
 * AutoActionDetecter action hooks for it. Awake fixes the body and range values and prepares
 * throws through PrefabManager. OnEnable starts a coroutine that calls BasicUpdate once per frame.
 * When the base class reaches the done step of a toTouch action, BasicActionDoneFunc calls
 * setThrowAttack. That method fills attInfos and throwInfos through setAttackInfo, then launches a
 * pooled throw object carrying them. A hit routed through setTargetAttack rebuilds the same attack
 * data before damage is applied, and dash actions get a timed force at their first ready step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_1903 : AutoActionDetecter 
{
	private int randDetectCount = 0;

	public CharacterAction_1903()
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
		// nBasicRange (350) is shorter than the distances set just below: actionDistance.Action1
		// is 600 and Skill1 is 800.
		creatureBasic.ability.mAbility.nBasicRange = 350;

		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;
		
		// This runs last, so InitThrowDic receives the ability values written above.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability);
    }

    void Start () 
    {
		BasicStart();
    }
    
    void OnEnable()
    {
        //Start에서 실행 할 시, 타 몬스터 소환 시 Start를 통과하여 실행을 안함, 때문에 다시 추가*****

		BasicOnEnable();

        // Unity stops coroutines when the GameObject is deactivated, so each activation starts a
        // fresh update loop here.
        StartCoroutine(UpdateRator());
    }
	
    /// <summary>
    /// yield return null resumes on the next frame, so BasicUpdate runs once per frame for as long
    /// as this coroutine lives.
    /// </summary>
    private IEnumerator UpdateRator()
	{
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
		// Every trigger contact is forwarded with activeAction, the action in progress, rather
		// than with anything read from the collider.
		ActionTriggerEnter2D(col , activeAction);
	}

	/// <summary>
	/// Base handling runs first. setAttackInfo then rebuilds attInfos for this action, so
	/// setDamaged reads data that matches the action that hit rather than whatever an earlier
	/// action left behind.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) 
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);

		setAttackInfo(actionInfo );

		colCreature.setDamaged(attInfos, true);
	}


	/// <summary>
	/// BasicAttackInfo with factor 1f lays down the default attack data on every call. Only toTouch
	/// overrides fields afterwards, so Action1 and ToSkill_1 keep the defaults.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo ) {
		BasicAttackInfo(actionInfo, 1f);

		switch(actionInfo.action){
		// 잡기
		case BattleInfos.EnumAction.toTouch: {
			attInfos.attType				= AttackEffectType.RANGE;
			attInfos.attForceType 			= ATTACK_FORCE_KIND.NONE;

			throwInfos.throwKind 			= ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX			= 150f;
			throwInfos.ThrowSizeY			= 120f;
			// The centre is half the box width: 150 * 0.5 = 75. Changing ThrowSizeX moves the
			// centre with it.
			throwInfos.ThrowCenterX			= throwInfos.ThrowSizeX*0.5f;
			throwInfos.ThrowCenterY			= 0f;
			throwInfos.ThrowExRadious		= 0f;
			throwInfos.isArrowAngle 		= true;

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
	/// For toTouch, the done step is where the projectile is launched. setThrowAttack is given
	/// activeAction, not the actionInfo passed in.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) { 

		base.BasicActionDoneFunc( ref actionInfo);

		switch(actionInfo.action){
		// 잡기
		case BattleInfos.EnumAction.toTouch: {
			setThrowAttack(activeAction);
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
	/// Dash force is queued only at toReady1, so each dash pushes once rather than at every ready
	/// step. The other actions add nothing beyond the base handling.
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus) {
		
		base.BasicActionReadyFunc(action, pStatus);
		
		switch(action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front: {
			if(pStatus == BattleInfos.EnumActionStatus.toReady1){
				Spine.Animation animation1 	= creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front); // animation 지속 시간 동안 
				// pAdd is a struct declared without new, so C# requires every field to be assigned
				// before it is passed. A new AddForceVelocity field must also be set here and in
				// the back-dash branch.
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
				// The back dash takes its push duration from the act_dash_back clip, so the two
				// dashes can last different times.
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

	/// <summary>
	/// setAttackInfo runs first, so attInfos and throwInfos describe this action before
	/// setThrowInfos hands them to the throw object. If PrefabManager has no instance, no throw is
	/// launched.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo) {
		setAttackInfo(actionInfo);
		if(SingleInstance<PrefabManager>.IsInstanceNotNull()){
			ThrowObject tmpThrowObject	= SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			Vector3 thisPos 			= creatureBasic.creatureTransform.localPosition;
			float thisPosY				= Mathf.Abs(thisPos.y);
		
			switch(actionInfo.action){
			case BattleInfos.EnumAction.toTouch:{
				SkeletonAnimation tmpSkeletonAnimation = tmpThrowObject.skeletonAnimation;
			
				tmpThrowObject.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos );
				// Looping is on, so the clip repeats on track 0 until something replaces it.
				tmpSkeletonAnimation.state.SetAnimation(0, "animation", true);
		
				// The launch point is 150 above and 130 ahead of the creature, and direct mirrors
				// both the x offset and the vector's x. For example, with direct = -1 the throw
				// starts at x - 130 with a vector of (-350, 30).
				thisPos.y			+=	150f;
				thisPos.x			+=	(130f* direct);
				tmpThrowObject.SetThrowTypeBasic(thisPos, new Vector3(1f, 1f, 1f), new Vector2(350f*direct, 30f) , true, 1.4f, 0);
			}break;
			case BattleInfos.EnumAction.Action1:{
			
			}break;
			case BattleInfos.EnumAction.ToSkill_1: {
			} break;
			}
		}
	}

	public override void BasicSkillEventFunc(string[] strEvent) {
		base.BasicSkillEventFunc(strEvent);
	}
	
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
		base.BasicActionEventFunc(pAction, strEvent);
	}

	/// <summary>
	/// The base result is discarded. skillRangeTargetList is then cleared and returned, so callers
	/// of this override receive an empty list.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch() {
        base.SkillTargetSearch();
        List<DistanceCreature> searchList = getOtherTeamNearOrderList(0, 0);

        skillRangeTargetList.Clear();

		return skillRangeTargetList;
	}

}
