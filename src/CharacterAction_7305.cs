/*
 * Defines a ranged character built on AutoActionDetecter. Awake sets its size, attack type,
 * movement stats and action distances, and prepares throw and effect pools in PrefabManager;
 * OnEnable then starts a coroutine that calls BasicUpdate once per frame. Each overridden action
 * hook first runs its base version and then switches on the action kind. When the touch action
 * completes, setThrowAttack fills attInfos and throwInfos through setAttackInfo and launches a
 * pooled projectile at the nearest enemy. Action1's start hook and the skill's done hook hand out
 * effect slots to teammates and skill targets through AddBuffDebuffTarget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

// 7305
public class CharacterAction_7305 : AutoActionDetecter
{

	int randDetectCount = 0;


	public CharacterAction_7305 ()
	{

	}


	void Awake()
	{
		// Unity calls Awake before OnEnable and Start, so the size, attack type, stats, distances
		// and pools set here are in place before the update coroutine first runs.
		BasicAwake(new Vector2(140f,240f), new Vector2(0f,0f));		

		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1,100);

		// These stats are written straight into the ability data of creatureBasic after BasicAwake
		// and BasicAttType, so they replace whatever those calls left in the same fields.
		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 600;

		// Action1 gets the same 600 distance as nBasicRange, and both skill distances are set to
		// 0.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;
		actionDistance.SkillMaxRange= 0;

		// The pools are prepared here because setThrowAttack later draws projectiles with
		// getAbleThrowObj, and BasicActionStartFunc draws effects with getAbleEffectObj, from this
		// same PrefabManager instance.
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
		// A new update loop starts on every enable. Unity stops a behaviour's coroutines when its
		// GameObject is deactivated, so reactivating the object begins one fresh loop.
		StartCoroutine (UpdateRator());
	}
	
	
	/// <summary>
	/// 업데이트 rator.
	/// </summary>
	IEnumerator UpdateRator()
	{
		// yield return null resumes the coroutine on the next frame, which gives one BasicUpdate
		// per frame until Unity stops the coroutine.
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
		// Trigger contacts go to the shared handler together with activeAction, so each hit is
		// judged against the action running at that moment.
		ActionTriggerEnter2D (col, activeAction);
	}

	/// <summary>
	/// 각각의 캐릭터별로 현재 액션에 대한 타격.
	/// </summary>
	/// <param name="actionInfo">액션 정보.</param>
	public override void setTargetAttack(CreatureBasic colCreature , NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// The order matters. The base call runs first, then setAttackInfo rebuilds the shared
		// attInfos for this action, and only then is attInfos handed to setDamaged. Calling
		// setDamaged earlier would apply values left over from a previous action.
		base.setTargetAttack (colCreature, actionInfo, throwObj);		
		setAttackInfo ( actionInfo);
		colCreature.setDamaged (attInfos, true);

	}
	#region attack
	void setAttackInfo (NoteActionInfo actionInfo)
	{
		// BasicAttackInfo fills in the default attack values. The switch then overrides fields for
		// the touch action only, so ToSkill_1, Action1 and every other action keep the defaults.
		BasicAttackInfo (actionInfo, 1f);

		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			// 공격 방식 타입
			attInfos.attType = AttackEffectType.RANGE;
			// 공격시 경직이나 넉백 등을 표현하기 위한 타입
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			// The touch projectile uses the HIT_APEAR kind with a box 150 wide and 300 high.
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 300;
			// The center is derived from the width: 150 * 0.5 = 75, so editing ThrowSizeX moves
			// the horizontal center with it.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX*0.5f;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			throwInfos.isArrowAngle = true;
			throwInfos.isDontGroundTrigerAble = true;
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
		// Only BasicAttColinder has an effect here; every case of the following switch leaves the
		// collider as the base call set it.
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
		base.BasicActionStartFunc (actionInfo);

		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			
			
			break;
		case BattleInfos.EnumAction.Action1:
			
			// Action1 reads two caps, one for effect slot 1 and one for slot 2. As the checks
			// below show, a cap of 0 removes the limit for that slot.
			int action1CECount = GetEtcTargetCount (actionInfo.action,1);
			int action1CECountIndex = 0;
			
			int action2CECount = GetEtcTargetCount (actionInfo.action, 2);
			int action2CECountIndex = 0;
						
			// Each creature returned by getRandTeamList is tested against both caps independently,
			// so it can receive slot 1, slot 2, both or neither.
			List<DistanceCreature> ownRandomList = getRandTeamList (false, 0,true, true);
			for(int i=0; i<ownRandomList.Count; i++)
			{
				CreatureBasic findCreature = ownRandomList[i].targetCreature;		

				// Slot 1 goes to the first listed creatures until the cap is reached. With a cap
				// of 2 and four teammates, the first two get it; with a cap of 0, every teammate
				// gets it.
				if(action1CECount == 0 ||action1CECountIndex<action1CECount){										
					action1CECountIndex ++;
					AddBuffDebuffTarget(findCreature,actionInfo.action,1);
				}
										
				// Because of the parentheses, the type check applies only when the cap is nonzero.
				// A cap of 0 gives slot 2 to every teammate of any type, while a nonzero cap
				// limits it to SUPPORTER_BUFFER or SUPPORTER_DEBUFFER teammates. For example, a
				// cap of 1 with the list [attacker, buffer, debuffer] gives slot 2 to the buffer
				// only.
				if(action2CECount == 0 || (action2CECountIndex<action2CECount
				                           && (findCreature.ability.mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_BUFFER ||findCreature.ability.mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER))){										
					action2CECountIndex ++;
					AddBuffDebuffTarget(findCreature,actionInfo.action,2);
					
					// The slot 2 effect has already been added above, so without a PrefabManager
					// the target still receives it and only the visual effect is skipped.
					if(SingleInstance<PrefabManager>.IsInstanceNotNull()){
						EffectObject effect = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
						SkeletonAnimation thowSke = effect.effectSkeleton;	
						effect.setThrowForEffect(creatureBasic, actionInfo.action,null,0,false);
						// The effect plays its "action1" animation once, without looping, and is
						// then moved onto the target's local position at unit scale.
						thowSke.state.SetAnimation(0, "action1", false);
						thowSke.IgnoreTimeScale = true;
						effect.cachedTransform.localPosition = findCreature.cachedTransform.localPosition;
						effect.cachedTransform.localScale = new Vector3(1,1,1);
					}
				}							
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


	/// <summary>
	/// 다음 동작을 실행 완료하였을 경우. 동작에 대한 결과 처리 등을 실행.
	/// </summary>
	/// <param name="actionInfo">완료된 동작에 대한 정보.</param>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{		
		// For the touch action, setThrowAttack receives the activeAction field rather than the
		// actionInfo parameter, so the projectile follows whatever activeAction holds at this
		// point.
		base.BasicActionDoneFunc ( ref actionInfo);

		BattleInfos.EnumAction act = actionInfo.action;
		switch (act) {
		case BattleInfos.EnumAction.toTouch:
			
			setThrowAttack (activeAction);
			
			break;
		case BattleInfos.EnumAction.Action1:
			break;
			
		case BattleInfos.EnumAction.ToSkill_1:
			
			// Every creature in skillRangeTargetList receives effect slot 1 of the skill.
			if(skillRangeTargetList.Count>0){			
				for(int i=0; i<skillRangeTargetList.Count; i++){
					DistanceCreature disCreature = skillRangeTargetList[i];
					CreatureBasic cc = disCreature.targetCreature;
					AddBuffDebuffTarget(cc,actionInfo.action,1);						
				}
			}

			// Slot 2 of the skill goes to teammates from getTeamList, with the list size taken
			// from the skill's slot 2 target count.
			List<DistanceCreature> ownRandomList = getTeamList(true, GetEtcTargetCount (BattleInfos.EnumAction.ToSkill_1,2),true, true);
			for(int i=0; i<ownRandomList.Count; i++)
			{
				CreatureBasic findCreature = ownRandomList[i].targetCreature;				
				AddBuffDebuffTarget(findCreature,actionInfo.action,2);				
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
			// The dash force is added only at toReady1, so each dash applies its force a single
			// time rather than at every status change.
			if( pStatus != BattleInfos.EnumActionStatus.toReady1) break;
			Spine.Animation tAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);						

			// This struct is declared without a constructor, so C# accepts the call below only if
			// every field is assigned first. Adding a field to AddForceVelocity means setting it
			// in both dash cases.
			AddForceVelocity tForce;
			// The force lasts as long as the dash animation, and its elapsed time starts at 0.
			tForce.onTime= tAni.Duration;
			// Front and back dashes use the same formula, so the push direction comes only from
			// getDashDirect applied to the creature's DashKind.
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
		// setAttackInfo runs first so that attInfos and throwInfos match this action before
		// setThrowInfos receives them.
		setAttackInfo (actionInfo);
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {

			Vector3 pos = creatureBasic.creatureTransform.localPosition;
			float y = Mathf.Abs (pos.y);

			switch (actionInfo.action) {
			case BattleInfos.EnumAction.toTouch:					

				
				// Only the single nearest enemy is requested. When that list is empty no
				// projectile is fetched, so the touch attack fires nothing if no enemy is found.
				List<DistanceCreature> nearList = getOtherTeamNearOrderList(1, 0, true);
				if(nearList.Count>0){
					
					ThrowObject throww = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);	
					SkeletonAnimation throwskele = throww.skeletonAnimation;					
					throww.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);					
					// The projectile's "attack1_1" animation plays once, without looping.
					throwskele.state.SetAnimation(0, "attack1_1", false);					
					pos.y= pos.y +180f;
					pos.x= pos.x + 180f*direct;				
					// The projectile is placed at the chosen enemy's local position, with its X
					// scale mirrored by -direct.
					throww.SetThrowTypeBasic(nearList[0].targetCreature.cachedTransform.localPosition, new Vector3(-direct,1f,1f) , new Vector2(0f,0f), true, 0f, 0);										
					// The same enemy is also recorded in the projectile's forceOnlyTarget list.
					throww.forceOnlyTarget.Add( nearList[0].targetCreature);
					
				}
				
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
	/// 스킬에 대한 타겟을 찾아 반환함.
	/// </summary>
	/// <returns>타겟이 되는 캐릭터 정보 리스트 </returns>
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		// The list returned by the base call is not kept. The result is built here from the other
		// team in far order, sized by the skill's slot 1 target count.
		base.SkillTargetSearch ();
		
		List<DistanceCreature> ret = null;

		int targetCount = GetEtcTargetCount (BattleInfos.EnumAction.ToSkill_1,1);
		
		ret = getOtherTeamFarOrderList (targetCount, 0,true);
		
		return ret;
	}



}
