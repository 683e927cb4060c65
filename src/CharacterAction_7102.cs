/*
 * Tunes a melee character whose skill hurts through a thrown object rather than direct hits. Awake
 * prepares that throw object with PrefabManager. When ToSkill_1 is done and skillRangeTargetList
 * is not empty, a throw object gets the attack and throw settings. It is placed on the ground,
 * either 300 units ahead or under the nearest enemy, and plays "skill_1". When it reports
 * "actFinish", SendThrowEventInfo switches it to a looping "skill_2" and starts wave damage for
 * the duration set in setAttackInfo. Plain toTouch and Action1 hits build their damage in
 * setTargetAttack from the action's hit count.
 */
using UnityEngine;
using System.Collections;
using static BattleInfos;
using System.Collections.Generic;


public class CharacterAction_7102 : AutoActionDetecter
{

	void Awake()
	{

		BasicAwake (new Vector2 (250f, 320f), new Vector2 (0f, 0f));
		// Melee attack with 1 as its count, using the shared minimum melee distance from
		// BattleDataManager.
		BasicAttType (ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
		//test
		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 100;

		// Only Action1 has a distance, 300; both skill distances are 0.
		actionDistance.Action1 = 300;
		actionDistance.Skill1 = 0;
		actionDistance.SkillMaxRange = 0;
	
		// Prepares throw objects for this creature from the named effect and skeleton, which
		// getAbleThrowObj hands out when the skill is done.
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, "ThrowEffect_7102", "Throw_7102.skel", 1);
	}

	void Start ()
	{
		BasicStart ();
	}

	void OnEnable ()
	{
		BasicOnEnable ();

		StartCoroutine (this.UpdateRator ());
	}

	IEnumerator UpdateRator ()
	{
		while (true) {
			BasicUpdate ();
			yield return null;
		}
	}
		
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature )
	{
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		ActionTriggerEnter2D (col, activeAction);
	}


	//setTargetAttack 시 발동
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) {
		// base.setTargetAttack is not called here; the method only rebuilds attInfos for the
		// action and passes it to the struck creature.
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}


	//각 액션 상태가 바뀔때마다 발동
	public override void BasicActionStartFunc(NoteActionInfo actionInfo) {
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			if (creatureBasic.facingRight) {
				// Pushes 50 units along x, signed by facingRight.
				creatureBasic.setCreatureAddForce (new Vector2 (50f, 0f), true);
			} else {
				creatureBasic.setCreatureAddForce (new Vector2 (-50f, 0f), true);
			}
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


	//각 액션이 끝나기전 불리는 함수(연타,선입력 구분을 위한 Enum값 리턴:End 면 종료임) (여기에 있는 애들은 특정 액션만 실행되게 설정되 있다.)
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) {
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			setAttColinder (actionInfo);
			break;
		case EnumAction.Action1:
			setAttColinder (actionInfo);
			break;
		case EnumAction.Action2:
			break;
		case EnumAction.Action3:
			break;
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			// setAttackInfo must run before setThrowInfos, so attInfos and throwInfos already hold
			// the skill's wave and hit area values when they go to the throw object.
			setAttackInfo (actionInfo);

			// With no target in skill range, nothing is thrown and the skill does no damage here.
			if ( 0 < skillRangeTargetList.Count) {
				//throw object
				ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
				Vector3 pos3 = creatureBasic.cachedTransform.localPosition;
				float posYBase = Mathf.Abs(pos3.y);
				throwObj.thisTransform.localScale = new Vector3 (1f, 1f, 1f);
				SkeletonAnimation thrObjSpine = throwObj.skeletonAnimation;
				throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				// The throw object's trigger is turned off after "skill_1" starts.
				thrObjSpine.state.SetAnimation (0, "skill_1", false);
				throwObj.setTriggerOff ();

				// The throw lands at ground height, 300 units ahead along direct. Worked example:
				// x = 1000 with direct = -1 gives 700.
				pos3.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY ;
				pos3.x = pos3.x + 300f * direct;


				// If there is an enemy in front or behind, its pivot x replaces the 300-unit
				// guess.
				CreatureBasic nearObj = FindFrontBackOtherTeam(true);
				//타겟 위치를 변경한다.
				if (nearObj != null) {						
					pos3.x = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(nearObj).x;
				}

				// The x scale of -1.5 * direct mirrors the throw with the character's direction:
				// direct = 1 gives -1.5, and -1 gives 1.5.
				throwObj.SetThrowTypeBasic (pos3, new Vector3 (-1.5f * direct, 1.5f, 1f), new Vector2 (0f, 0f), false, 0f, 0);
			}
			break;
		}
	}


	//각 액션이 끝났을때 발동
	public override void BasicActionFinishFunc(NoteActionInfo action) {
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

	//액션의 단계별 세팅
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus) {

		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action) {

		case EnumAction.ToDash_Front:
			if(pStatus == EnumActionStatus.toReady1) {
				Spine.Animation aniInfo = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity info;
				info.onTime = aniInfo.Duration;
				info.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				info.MaxSpeed = DashMaxSpeed;
				info.pastTime = 0f;
				info.isReducing = false;
				info.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (info);
			}
			break;

		case EnumAction.ToDash_Back:			

			if(pStatus == EnumActionStatus.toReady1) {
				Spine.Animation aniInfo = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity info;
				info.onTime = aniInfo.Duration;
				info.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				info.MaxSpeed = DashMaxSpeed;
				info.pastTime = 0f;
				info.isReducing = false;
				info.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (info);
			}
			break;

		case EnumAction.toTouch:
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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



	//===================================== 각 액션 끝나고 발동 함수들==============================================
	/**   action Colinder  ***/
	private void setAttColinder(NoteActionInfo actionInfo) {

		BasicAttColinder ();

		switch (actionInfo.action) {
		case EnumAction.toTouch:
			// toTouch box: 350 by 400, offset 105 on x and 200 on y.
			setAttFinish (new Vector2 (350f, 400f), new Vector2 (350f * 0.3f, 400 * 0.5f), false, 0.1f);
			break;

		case EnumAction.Action1:
			// Action1 box: 350 by 400, offset 750 * 0.5 = 375 on x and 200 on y.
			setAttFinish (new Vector2 (350f, 400f), new Vector2 (750f * 0.5f, 400 * 0.5f), false, 0.1f);
			break;
		
		case EnumAction.Action2:
			break;

		case EnumAction.Action3:
			break;

		case EnumAction.Action4:
			break;

		case EnumAction.ToSkill_1:
			// Skill box: 500 by 400, offset 550 * 0.5 = 275 on x and 200 on y.
			setAttFinish (new Vector2 (500f, 400f), new Vector2 (550f * 0.5f, 400 * 0.5f), false, 0.1f);
			break;
		}
	}


	/** Attack Info **/
	private void setAttackInfo(NoteActionInfo actionInfo) {

		BasicAttackInfo (actionInfo);

		switch (actionInfo.action) {
		case EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 150f;
			break;

		case EnumAction.Action1:
			
			// The hit count picks the effect: hit 1 pushes 200 on x with a shake of strength 10,
			// and hit 2 is a knockdown pushing 300 on x and 400 on y with a shake of strength 15.
			// Any other count keeps the base values.
			int firstTouchCount = actionInfo.trigeredDoneCount;
			switch (firstTouchCount) {
			case 1:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 200f;
				creatureBasic.setShake(0.3f,10f,1f);
				break;
			case 2:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 300f;
				attInfos.addForceToY = 400f;
				attInfos.isDownAttack = true;
				creatureBasic.setShake(0.3f,15f,1f);
				break;
			}
			break;
		
		case EnumAction.Action2:
			break;

		case EnumAction.Action3:
			break;

		case EnumAction.Action4:
			break;

		case EnumAction.ToSkill_1:
			// The skill does not push. It deals WAVE damage equal to resultAttBasicSetting,
			// lasting as long as GetWaveDuearionAction gives; SendThrowEventInfo later reads that
			// length from the throw object's attInfos.
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			attInfos.attType = AttackEffectType.WAVE;
			attInfos.damage = creatureBasic.resultAttBasicSetting;
			attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction (creatureBasic,actionInfo.action);

			// The throw's hit area is 300 by 200, centred 100 units up. It does not trigger on the
			// ground, and it is not removed on detection.
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			throwInfos.ThrowSizeX = 300f;
			throwInfos.ThrowSizeY = 200f;
			throwInfos.ThrowCenterX = 0f;
			throwInfos.ThrowCenterY = 100f;
			throwInfos.ThrowExRadious = 0f;
			throwInfos.isDontGroundTrigerAble = true;
			throwInfos.isPreventDetectRemove = true;
			break;
		}
	}

	private void setAttEffect (NoteActionInfo actionInfo)
	{
		switch (actionInfo.action) {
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


	//========================= 기타 ==================================
	public void ListenPhysicObjectTrigger( GameObject detectedObject, int triggerCount)
	{
	}
		

	//skill start
	public override void BasicSkillEventFunc(string[] strEvent) {		
		base.BasicSkillEventFunc (strEvent);
	}

	//action start
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
		base.BasicActionEventFunc (pAction,strEvent);
	}


	public override List<DistanceCreature> SkillTargetSearch(){
		base.SkillTargetSearch ();
		// The nearest-enemy call is made, but the method returns the skillRangeTargetList field,
		// which the done hook checks before throwing.
		getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
		return skillRangeTargetList;
	}

	public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent,targetThrow);
		// Only "actFinish" is handled; any other event string goes to the base alone. The
		// animation-finish trigger is blocked so the looping "skill_2" keeps the object alive
		// while wave damage runs.
		switch (strEvent) {
		case "actFinish":
			targetThrow.isPreventAniFinishTriger = true;
			targetThrow.skeletonAnimation.state.SetAnimation (0, "skill_2", true);			
			targetThrow.setWaveDamageDurationRator (targetThrow.attInfos.waveDuration);
			break;
		}
	}
}
