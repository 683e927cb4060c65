/*
 * Configures a ranged creature with a fly height of -150 and wires its actions to three different
 * outcomes. Awake writes stats and distances and prepares throws, and OnEnable starts a coroutine
 * that calls BasicUpdate every frame. At an action's done step, toTouch launches a pooled throw
 * object built from setAttackInfo. Action1 applies the action's entry to each creature returned by
 * getTeamList. ToSkill_1 hands the action to SetSkillRangeTargetAttack. setAttackInfo also reruns
 * on every hit through setTargetAttack; for ToSkill_1 it adds an extra option and calls setShake
 * only on the first triggered done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_20 : AutoActionDetecter 
{
	private int randDetectCount = 0;

	public CharacterAction_20()
	{
	}

	void Awake()
    {
		BasicAwake(new Vector2(140, 240), new Vector2(0,0) );
		
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce 			= 20f;
        creatureBasic.ability.mAbility.fMaxSpeed  			= 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount 		= 1;
		creatureBasic.ability.mAbility.fFlyHeight 			= -150;
		creatureBasic.ability.mAbility.nBasicRange 			= 600;

		actionDistance.Action1 = 600;
		// Skill1 and SkillMaxRange are both 0, while nBasicRange and Action1 are both 600.
		actionDistance.Skill1 = 0;
		actionDistance.SkillMaxRange = 0;		

	// This runs after the ability block, so InitThrowDic receives the values just written.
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
	/// attInfos is rebuilt for this action between the base handling and setDamaged, so the damage
	/// call reads data for the action that hit.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) 
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);

		setAttackInfo(actionInfo );

		colCreature.setDamaged(attInfos, true);
	}


	private void setAttackInfo(NoteActionInfo actionInfo ) 
	{
		// BasicAttackInfo with factor 1f runs on every call before the switch. Action1 falls to
		// default and keeps those values. toTouch overrides the type, force and throw box.
		// ToSkill_1 changes the force kind and adds more only on its first triggered done.
		BasicAttackInfo(actionInfo, 1f);

		switch(actionInfo.action)
		{
			// 잡기
			case BattleInfos.EnumAction.toTouch: 
			{
				attInfos.attType				= AttackEffectType.RANGE;
				attInfos.attForceType 			= ATTACK_FORCE_KIND.NONE;
					
				throwInfos.throwKind 			= ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX			= 150f;
				throwInfos.ThrowSizeY			= 250f;
				// The centre is half the 150 width: 150 * 0.5 = 75.
				throwInfos.ThrowCenterX			= throwInfos.ThrowSizeX*0.5f;
				throwInfos.ThrowCenterY			= 0f;
				throwInfos.ThrowExRadious		= 0f;
				throwInfos.isArrowAngle 		= true;
			} 
			break;

			case BattleInfos.EnumAction.ToSkill_1: 
			{
				attInfos.attForceType 					= ATTACK_FORCE_KIND.BASIC;

				// trigeredDoneCount == 1 limits the extra option and the setShake call to the
				// first done trigger of the skill. Later triggers, with counts 2, 3 and so on,
				// keep only the BASIC force kind.
				if(actionInfo.trigeredDoneCount == 1) {
					// The option comes from BattleDataManager for this creature and action, with
					// argument 1, and is appended to attInfos.etcOptionList.
					attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
					creatureBasic.setShake(1f, 30f, 1f, true);
				}
			} 
			break;

			default: {
			}
			break;
		}
	}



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



	public override void BasicActionStartFunc(NoteActionInfo actionInfo) 
	{
		base.BasicActionStartFunc(actionInfo);

		switch(actionInfo.action)
		{
		// 잡기
		case BattleInfos.EnumAction.toTouch: 
		{
		}
		break;

		case BattleInfos.EnumAction.Action1: 
		{
		}
		break;

		case BattleInfos.EnumAction.Action2: 
		{
		}
		break;
		case BattleInfos.EnumAction.Action3: 
		{
		}
		break;
		case BattleInfos.EnumAction.Action4: 
		{
		}
		break;

		case BattleInfos.EnumAction.ToSkill_1: 
		{
		}
		break;
		}
	}

	/// <summary>
	/// After the base done handling, each action takes its own path: toTouch throws, Action1
	/// applies entries to allies, and ToSkill_1 runs the range skill attack.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) 
	{
		base.BasicActionDoneFunc( ref actionInfo);

		switch(actionInfo.action)
		{
			// 잡기
			case BattleInfos.EnumAction.toTouch: 
			{
				// setThrowAttack is given activeAction rather than the actionInfo passed in.
				setThrowAttack(activeAction);
			}break;

			case BattleInfos.EnumAction.Action1: 
			{
				// The ability's multiAttackToAction1 value is passed to getTeamList. Every
				// returned creature gets the same AddBuffDebuffTarget call, and an empty list
				// applies nothing.
				List<DistanceCreature> atkList =  getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);
                for (int i = 0; i < atkList.Count; i++)
                {
                    CreatureBasic atkObj = atkList[i].targetCreature;
                    AddBuffDebuffTarget(atkObj, actionInfo.action, 1);
                }
			}
			break;
				
			case BattleInfos.EnumAction.ToSkill_1: 
			{
				// Target choice and damage for the skill are left entirely to
				// SetSkillRangeTargetAttack.
				SetSkillRangeTargetAttack(actionInfo);
			}
			break;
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
				// pAdd is a struct declared without new, so every field must be assigned before it
				// is passed. This applies in both dash branches.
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
				// The back dash lasts as long as the act_dash_back clip.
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
	/// setAttackInfo runs first, so attInfos and throwInfos match toTouch before setThrowInfos
	/// hands them over. If PrefabManager has no instance, nothing is launched.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo) 
	{
		setAttackInfo(actionInfo);
		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			ThrowObject tmpThrowObject	= SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			Vector3 thisPos 			= creatureBasic.creatureTransform.localPosition;
			float thisPosY				= Mathf.Abs(thisPos.y);
		
			switch(actionInfo.action)
			{
				case BattleInfos.EnumAction.toTouch: 
				{
					SkeletonAnimation tmpSkeletonAnimation = tmpThrowObject.skeletonAnimation;
				
					tmpThrowObject.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos );
					// The attack1_1 clip loops on track 0 of the throw object until something
					// replaces it.
					tmpSkeletonAnimation.state.SetAnimation(0, "attack1_1", true);
			
					// The launch point is 180 above and 180 ahead of the creature, and direct
					// mirrors the x offset and the vector's x. For example, with direct = 1 the
					// throw starts at x + 180 with a vector of (350, 30).
					thisPos.y			+=	180f;
					thisPos.x			+=	(180f* direct);
					tmpThrowObject.SetThrowTypeBasic(thisPos, new Vector3(1f, 1f, 1f), new Vector2(350f*direct, 30f) , true, 1.1f, 0);
				}break;
				
				case BattleInfos.EnumAction.Action1: 
				{
				}break;
			}
		}
	}

	public override void BasicSkillEventFunc(string[] strEvent) {
		base.BasicSkillEventFunc(strEvent);
	}
	
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
		base.BasicActionEventFunc(pAction, strEvent);
	}

	public override List<DistanceCreature> SkillTargetSearch() {
		base.SkillTargetSearch();

		// The base result is discarded. The list from getOtherTeamNearOrderList, called with
		// multiAttackToSkill, 0 and true, is returned directly.
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
