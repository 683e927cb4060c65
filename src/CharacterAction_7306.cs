/*
 * Defines a ranged character built on AutoActionDetecter with the same setup as
 * CharacterAction_7305. Awake sets its size, attack type, stats and distances and prepares
 * PrefabManager pools, and OnEnable starts a per-frame BasicUpdate coroutine. When the touch
 * action completes, a pooled projectile is fired from just in front of the caster without looking
 * up a target. Action1's done hook hands two effect slots to teammates from getTeamMinHpList, and
 * the skill's done hook gives both slots to every creature in skillRangeTargetList.
 * SkillTargetSearch draws the skill targets from the caster's own team.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

// 7306
public class CharacterAction_7306 : AutoActionDetecter
{

	public CharacterAction_7306 ()
	{

	}


	void Awake()
	{
		// Awake runs before OnEnable and Start, so everything set here is ready before the first
		// BasicUpdate.
		BasicAwake(new Vector2(140f,240f), new Vector2(0f,0f));		

		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1,100);

		// These stats and distances match CharacterAction_7305 value for value. Action1 reuses the
		// 600 of nBasicRange, and both skill distances are 0.
		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 600;

		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;
		actionDistance.SkillMaxRange= 0;

		// setThrowAttack later draws its projectile from the throw pool prepared here.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 3, true);
		SingleInstance<PrefabManager>.Instance.InitEffectDic(creatureBasic, creatureBasic.ability, 5, null, null);
	}


	// Use this for initialization
	void Start ()
	{
		BasicStart ();
	}



	/// <summary>
	/// 활성화시 업데이트 로직을 실행하도록 함.
	/// </summary>
	void OnEnable()
	{		
		BasicOnEnable ();
		// Each enable starts a new loop. Unity stops the coroutines of a deactivated GameObject,
		// so reactivating it leaves one loop running.
		StartCoroutine (UpdateRator());
	}
	
	
	/// <summary>
	/// 업데이트 rator.
	/// </summary>
	IEnumerator UpdateRator()
	{
		// yield return null resumes on the next frame, which gives one BasicUpdate per frame until
		// Unity stops the coroutine.
		while (true) {			
			BasicUpdate();		
			yield return null;
		}
	}


	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY ,CreatureBasic enemyCreature)
	{
	}
	


	void OnTriggerEnter2D(Collider2D col)
	{
		// Contacts are judged against the action running at that moment, which is held in
		// activeAction.
		ActionTriggerEnter2D (col, activeAction);
	}

	/// <summary>
	/// 각각의 캐릭터별로 현재 액션에 대한 타격.
	/// </summary>
	/// <param name="actionInfo">액션 정보.</param>
	public override void setTargetAttack(CreatureBasic colCreature , NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);		
		// setAttackInfo must refresh the shared attInfos after the base call and before setDamaged
		// reads it; otherwise the hit would use values from an earlier action.
		setAttackInfo ( actionInfo);
		colCreature.setDamaged (attInfos, true);

	}
	#region attack
	void setAttackInfo (NoteActionInfo actionInfo)
	{
		// Defaults come from BasicAttackInfo, and only the touch action overrides them below.
		BasicAttackInfo (actionInfo,1f);

		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			// 공격 방식 타입
			attInfos.attType = AttackEffectType.RANGE;
			// 공격시 경직이나 넉백 등을 표현하기 위한 타입
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			// Unlike CharacterAction_7305, the touch projectile here uses HIT_ONE and does not set
			// isDontGroundTrigerAble.
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 300;
			// The center follows the width: 150 * 0.5 = 75.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX*0.5f;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			throwInfos.isArrowAngle = true;
			
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;

		default:
			if( actionInfo.action == BattleInfos.EnumAction.Action1){				
			}
			break;
		}
	}
	/// <summary>
	/// 액션에 대한 콜라이더 설정.
	/// </summary>
	/// <param name="actionInfo">현재 액션 정보.</param>
	void setAttColinder (NoteActionInfo actionInfo)
	{	
		// Only BasicAttColinder changes anything; the switch cases leave its result as it is.
		BasicAttColinder ();
		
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

	/// <summary>
	/// 다음 동작을 실행하기 전에 실행할 코드를 작성합니다.
	/// </summary>
	/// <param name="actionInfo">이전 동작에 대한 정보.</param>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		// Beyond the base call, this start hook adds nothing for any action.
		base.BasicActionStartFunc (actionInfo);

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


	/// <summary>
	/// 다음 동작을 실행 완료하였을 경우. 동작에 대한 결과 처리 등을 실행.
	/// </summary>
	/// <param name="actionInfo">완료된 동작에 대한 정보.</param>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{		
		base.BasicActionDoneFunc ( ref actionInfo);

		BattleInfos.EnumAction act = actionInfo.action;
		switch (act) {
		case BattleInfos.EnumAction.toTouch:
			
			// This passes the activeAction field rather than the actionInfo parameter, so the
			// projectile follows activeAction as it stands here.
			setThrowAttack (activeAction);
			
			break;
		case BattleInfos.EnumAction.Action1:
			
			// Slot 1 goes to each creature in a getTeamMinHpList result sized by Action1's slot 1
			// target count.
			List<DistanceCreature> tfList = getTeamMinHpList(true,GetEtcTargetCount(actionInfo.action, 1));
			if(tfList.Count>0){
				for(int i=0; i<tfList.Count; i++)
				{
					DistanceCreature tf = tfList[i];
					AddBuffDebuffTarget(tf.targetCreature,actionInfo.action,1);
				}
			}

			// A second, separate list is fetched with the slot 2 count, so the two slots can reach
			// different teammates when the counts differ.
			List<DistanceCreature> tfList2 = getTeamMinHpList(true,GetEtcTargetCount(actionInfo.action, 2));
			if(tfList2.Count>0){
				for(int i=0; i<tfList2.Count; i++)
				{
					AddBuffDebuffTarget(tfList2[i].targetCreature,actionInfo.action,2);
				}
			}
			
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			
			// Each skill target receives both slots, slot 1 first and then slot 2.
			if(skillRangeTargetList.Count>0){							
				for(int i=0; i<skillRangeTargetList.Count; i++){
					CreatureBasic cc = skillRangeTargetList[i].targetCreature;
					
					AddBuffDebuffTarget(cc,actionInfo.action,1);
					AddBuffDebuffTarget(cc,actionInfo.action,2);
				}
			}
			break;
		}
		
	}



	/// <summary>
	/// 다음 / 완료된 동작 이후 최종적으로 실행할 코드를 작성합니다.
	/// </summary>
	/// <param name="action">마지막으로 완료된 동작에 대한 정보.</param>
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);
		
		switch (action.action) {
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
	/// 다음 / 완료된 동작 애니메이션이 시작될 때. 공통적으로 실행할 코드를 작성합니다. 
	/// <para>ex) 이펙트 재생</para>		
	/// </summary>
	/// <param name="action">다음 / 완료된 동작에 대한 정보.</param>
	/// <param name="pStatus">다음 / 완료된 동작의 상태.</param>
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);

		
		switch (action.action) {
		case BattleInfos.EnumAction.ToDash_Front:
			// The force is added only at toReady1, so it is applied once per dash.
			if( pStatus != BattleInfos.EnumActionStatus.toReady1) break;
			Spine.Animation tAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);						

			// This struct is declared without a constructor, so every field must be assigned
			// before the call. A new field in AddForceVelocity has to be set in both dash cases.
			AddForceVelocity tForce;
			// The force lasts as long as the dash animation, and its elapsed time starts at 0.
			tForce.onTime= tAni.Duration;
			// Both dash cases share this formula, so the direction comes only from getDashDirect
			// applied to DashKind.
			tForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
			tForce.MaxSpeed = DashMaxSpeed;
			tForce.pastTime = 0.0f;
			tForce.isReducing = false;
			tForce.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity(tForce);
			
			break;
		case BattleInfos.EnumAction.ToDash_Back:
			
			if( pStatus != BattleInfos.EnumActionStatus.toReady1) break;
			Spine.Animation tAni2 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);						

			AddForceVelocity tForce2;
			tForce2.onTime= tAni2.Duration;
			tForce2.MaxForce = DashForce* getDashDirect(creatureBasic.DashKind);
			tForce2.MaxSpeed = DashMaxSpeed;
			tForce2.pastTime = 0.0f;
			tForce2.isReducing = false;
			tForce2.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity(tForce2);
			
			break;
		case BattleInfos.EnumAction.toTouch:
			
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
		case BattleInfos.EnumAction.Action1:			
			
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
		case BattleInfos.EnumAction.Action2:			
			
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
		case BattleInfos.EnumAction.Action3:		
			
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
		case BattleInfos.EnumAction.Action4:		
			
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
		case BattleInfos.EnumAction.ToSkill_1:
			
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

	/// <summary>
	/// 투사체 형태의 공격 방식 설정.
	/// </summary>
	/// <param name="actionInfo">액션 정보.</param>
	void setThrowAttack(NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos are refreshed for this action before setThrowInfos receives
		// them.
		setAttackInfo (actionInfo);
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {

			
			switch (actionInfo.action) {
			case BattleInfos.EnumAction.toTouch:					
				
				
				// No enemy is looked up here, so firing does not depend on a target being present.
				ThrowObject throww = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
				Vector3 pos = creatureBasic.cachedTransform.localPosition;
				// The scale is set to 1 here and again through the scale argument of
				// SetThrowTypeBasic below.
				throww.thisTransform.localScale = new Vector3 (1, 1, 1);
				SkeletonAnimation throwskele = throww.skeletonAnimation;				
				throww.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				// Here "attack1_1" is set to loop, unlike the single play in CharacterAction_7305.
				throwskele.state.SetAnimation (0, "attack1_1", true);
				// The spawn point is offset 170 up and 180 along direct from the caster. For
				// example, a caster at (100, 0) with direct 1 gives (280, 170); with direct -1 it
				// gives (-80, 170).
				pos.y= pos.y +170f;
				pos.x= pos.x + 180f*direct;				
				// The Vector2 (350*direct, 30) flips its X sign with direct, giving (350, 30) or
				// (-350, 30), in step with the spawn offset above.
				throww.SetThrowTypeBasic(pos, new Vector3(1f,1f,1f), new Vector2(350f*direct,30f), true, 1.1f, 0);				
				break;
			case BattleInfos.EnumAction.ToSkill_1:
				
				
				
				break;
			default:
				if( actionInfo.action == BattleInfos.EnumAction.Action1){					
					
					
				}
				break;
			}
		}
	}
	#endregion
	/// <summary>
	/// 스킬 애니메이션시 발생하는 이벤트 처리.
	/// <para>ex) 이펙트 재생</para>
	/// </summary>
	/// <param name="strEvent">str event.</param>
	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);

	}

	/// <summary>
	/// 동작 애니메이션시 발생하는 이벤트 처리.
	/// <para>ex) 타점, 이펙트 재생, 등등</para>
	/// </summary>
	/// <param name="pAction">p action.</param>
	/// <param name="strEvent">str event.</param>
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);

		
	}

	/// <summary>
	/// Skills the target search.
	/// </summary>
	/// <returns>The target search (타겟이 되는 캐릭터 정보 리스트) </returns>
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		// The base call's return value is not kept. The skill targets come from the caster's own
		// team via getTeamList, sized by the skill's slot 1 target count.
		base.SkillTargetSearch ();	

		int targetCount =GetEtcTargetCount (BattleInfos.EnumAction.ToSkill_1,1);
		
		return getTeamList(true,targetCount,true, true);
		
	}



}
