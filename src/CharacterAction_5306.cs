/*
 * Drives one ranged character: Awake sets its stats and ranges, and OnEnable starts a per-frame
 * coroutine that runs the shared BasicUpdate loop. When a toTouch or Action1 action completes,
 * BasicActionDoneFunc calls setThrowAttack, which fills the shared attInfos and throwInfos through
 * setAttackInfo and launches a projectile from PrefabManager. Hits reach setTargetAttack, which
 * rebuilds attInfos before damaging the target. ToSkill_1 applies buffs or debuffs to the
 * skill-range targets and to a team list. CheckAiActionAble allows the AI to choose ToSkill_1 only
 * while a living ally's hpAmount is at or below SkillHealMinHpRate.
 */
using UnityEngine;
using Spine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_5306 : AutoActionDetecter
{
	int randDetectCount;
	
	public CharacterAction_5306()
	{
	}


	/// <summary>
	/// Runs BasicAwake and BasicAttType first, then overwrites ability fields on creatureBasic, so
	/// these values replace whatever the base setup put there.
	/// </summary>
	private void Awake()
	{
		BasicAwake (new Vector2 (140, 240), new Vector2 (0, 0));
		BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);

		// Basic range 600 matches actionDistance.Action1 below, so the AI's reach and the Action1
		// trigger distance stay equal if both are changed together.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 600;

		// Skill1 distance is 0, while Action1 distance is 600.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;

		//기본 무기 셋
		SingleInstance<PrefabManager>.Instance.InitThrowDic (this.creatureBasic, creatureBasic.ability, 3, true);

	}
	// Use this for initialization
	void Start ()
	{
		BasicStart ();

	}

	/// <summary>
	/// OnEnable runs each time the object is enabled, and each run starts a new UpdateRator
	/// coroutine.
	/// </summary>
	void OnEnable()
	{
		BasicOnEnable ();

		StartCoroutine(UpdateRator());
	}

	/// <summary>
	/// Stands in for Update: it calls BasicUpdate once per frame until Unity stops the coroutine,
	/// for example when the object is deactivated.
	/// </summary>
	private IEnumerator UpdateRator()
	{
		while(true)
		{
			BasicUpdate (); //update 대체.
			yield return null;
		}
	}



	/// <summary>
	/// The body is empty, so calling this has no effect in this class.
	/// </summary>
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{				
	}
	

	/// <summary>
	/// Forwards every 2D trigger contact to the base handler, paired with the action that is
	/// currently active.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D (col, this.activeAction);
	}
	

	/// <summary>
	/// Base handling runs first; then attInfos is rebuilt for this action so the damage uses the
	/// current action's settings, not those of an earlier call.
	/// </summary>
	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);
		
		setAttackInfo (actionInfo);
		colCreature.setDamaged (attInfos, true);
	}

	
	/// <summary>
	/// Writes into the shared attInfos and throwInfos fields, which setThrowAttack and
	/// setTargetAttack read right after this returns. Actions with no case here keep the values
	/// that BasicAttackInfo produced.
	/// </summary>
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		//기본 속성을 넣고.
		BasicAttackInfo (actionInfo, 1f);

		// 원하는것만 바꾸기.
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 120;
			
			// The centre sits at half the width: 150 * 0.5 = 75.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX*0.5f;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			
			throwInfos.isArrowAngle = true;
			break;
			
		// Action1 is set up the same way as toTouch, except that its throw kind is HIT_SPEAR
		// instead of HIT_ONE.
		case BattleInfos.EnumAction.Action1:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_SPEAR;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 120;
			
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX*0.5f;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			
			throwInfos.isArrowAngle = true;
			break;
		}
	}


	//행동 시작시..제일 초기
	public override void BasicActionStartFunc (NoteActionInfo actionInfo)
	{
		// Every case only breaks, so action start behaviour comes entirely from the base class.
		base.BasicActionStartFunc (actionInfo);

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


	// 행동 캔슬Action
	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		// toTouch and Action1 pass activeAction to setThrowAttack rather than the actionInfo
		// parameter.
		BattleInfos.EnumAction nActionK = actionInfo.action;
		switch (nActionK)
		{
		case BattleInfos.EnumAction.toTouch:
			setThrowAttack (activeAction);
			break;
			
		case BattleInfos.EnumAction.Action1:
			setThrowAttack (activeAction);
			

			break;
			
		// Applies effect set 1 to each target in skillRangeTargetList, then effect set 2 to each
		// creature in the team list from getTeamList. A creature found by both lookups is
		// processed once per list.
		case BattleInfos.EnumAction.ToSkill_1:
			{
				CreatureBasic targetCre = null;
				
				if(skillRangeTargetList.Count > 0) //마법진 범위
				{
					for(int pI = 0; pI < skillRangeTargetList.Count; pI++)
					{
						targetCre = skillRangeTargetList[pI].targetCreature;
						
					    AddBuffDebuffTarget(targetCre, actionInfo.action, 1);
					}
				}
				//중심점 몬스터(예제로 스캔 범위 가운데 몬스터). 추가됨.
				List<DistanceCreature> enemyDis = getTeamList(true, GetEtcTargetCount(actionInfo.action, 2), true, true);
				// When getTeamList returns no creatures, only the skill-range targets receive an
				// effect.
				if(enemyDis.Count > 0)
				{
					for(int pI = 0; pI < enemyDis.Count; pI++)
					{
						AddBuffDebuffTarget(enemyDis[pI].targetCreature, actionInfo.action, 2);
					}
				}
			}
			break;
		}
	}

	// 행동 끝
	public override void BasicActionFinishFunc (NoteActionInfo action)
	{
		// Every case is empty, so finishing an action runs only the base logic.
		base.BasicActionFinishFunc (action);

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


 

	//ToWait시 탐색 갱신.
	//설정된 거리 갱신.
	//공격속도 갱신.
	public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		// Only the dash actions do work here, and only at status toReady1. Every other action and
		// status pair falls through empty cases after the base call.
		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			if(pStatus != BattleInfos.EnumActionStatus.toReady1)
				break;
				
			{ //180725. ToDash_Front,  ToDash_Back 질주 추가.
				// The dash force lasts exactly as long as the dash animation: onTime is taken from
				// the animation's Duration.
				Spine.Animation animE = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
				
				AddForceVelocity addForceE;
				
				addForceE.onTime = animE.Duration;
				// The force is DashForce multiplied by the value getDashDirect returns for the
				// current DashKind.
				addForceE.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addForceE.MaxSpeed = DashMaxSpeed;
				addForceE.pastTime = 0;
				addForceE.isReducing = false;
				addForceE.isPreventAutoStop  = false;
				
				creatureBasic.setAddForceVelocity(addForceE);
			}
			break;
			
		case BattleInfos.EnumAction.ToDash_Back:
			if(pStatus != BattleInfos.EnumActionStatus.toReady1)
				break;
				
			{ //180725. ToDash_Front,  ToDash_Back 질주 추가.
				Spine.Animation animE = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
				
				AddForceVelocity addForceE;
				
				addForceE.onTime = animE.Duration;
				addForceE.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addForceE.MaxSpeed = DashMaxSpeed;
				addForceE.pastTime = 0;
				addForceE.isReducing = false;
				addForceE.isPreventAutoStop  = false;
				
				creatureBasic.setAddForceVelocity(addForceE);
			}
			break;
		
		// Each toReadyN case below only breaks.
		case BattleInfos.EnumAction.toTouch:
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
	/// setAttackInfo runs before the projectile is fetched, so setThrowInfos receives the updated
	/// attInfos and throwInfos. If no PrefabManager instance exists, nothing is launched.
	/// </summary>
	void setThrowAttack(NoteActionInfo actionInfo)
	{
		//기본셋에 세팅하고. 
		setAttackInfo (actionInfo);


		if(SingleInstance<PrefabManager>.IsInstanceNotNull() == true)
		{
			// A throw object is requested for this creature before the action is checked.
			ThrowObject skillThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);

			Vector3 pPos = creatureBasic.creatureTransform.localPosition;
			float absRadious = Mathf.Abs(pPos.y);

			switch (actionInfo.action)
			{
			case BattleInfos.EnumAction.toTouch:
				SkeletonAnimation skeletonAni = skillThrowObj.skeletonAnimation;
				
				skillThrowObj.setThrowInfos(creatureBasic, 
				                            			 actionInfo, 
				                            			 buffDebuffInfos,
				                                         attInfos,
				                            			 throwInfos);

				// The animation is configured after setThrowInfos and before SetThrowTypeBasic,
				// which launches the object.
				skeletonAni.state.SetAnimation(0, "attack1_1", true);
				
				// The spawn point is offset from the creature's local position: 170 up, and 180
				// forward along direct. For example, with direct = -1, x moves by -180 and the
				// force becomes (-350, 30).
				pPos.y += 170;
				pPos.x += 180 * direct;

				skillThrowObj.SetThrowTypeBasic(
					pPos,
					new Vector3(1,1,1),
				                               	new Vector2(350 * direct,30),// 스킬 포스.
				                               	true, 
				                               	1.4f, 
				                               	0);  

				break;
				
			case BattleInfos.EnumAction.Action1:
				SkeletonAnimation skeletonAni1 = skillThrowObj.skeletonAnimation;
				
				skillThrowObj.setThrowInfos(creatureBasic, 
				                            			 actionInfo, 
				                            			 buffDebuffInfos,
				                                         attInfos,
				                            			 throwInfos);

				// Action1 uses a different animation, a scale of 3 instead of 1, and a horizontal
				// force of 400 instead of 350.
				skeletonAni1.state.SetAnimation(0, "action1_1", true);
				
				pPos.y += 170;
				pPos.x += 180 * direct;

				skillThrowObj.SetThrowTypeBasic(
					pPos,
					new Vector3(3,3,1),
				                               	new Vector2(400 * direct,30),// 스킬 포스.
				                               	true, 
				                               0.5f, 
				                               	0);  

				break;
			}

		}
	}



	/// <summary>
	/// The returned answer comes only from the switch below. Action1 and every other action return
	/// false.
	/// </summary>
	public override bool CheckAiActionAble (BattleInfos.EnumAction targetAction)
	{
		base.CheckAiActionAble (targetAction);

		bool bCheck = false;

		switch(targetAction)
		{
		case BattleInfos.EnumAction.Action1:
			break;
			
		case BattleInfos.EnumAction.ToSkill_1:
			{
				// Walks team 0, asking for indices 1 through the count reported by
				// GetCharacterCreatureCount.
				for(int pI = 0, pIEnd = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount (0); pI < pIEnd; pI++) // 현 인원 확인. 
				{
					CreatureBasic pCre = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(pI + 1, 0);
					if(pCre == null || pCre.IsDead == true)
						continue;
					
					// One living ally with hpAmount at or below SkillHealMinHpRate is enough to
					// allow the skill, and the loop stops at the first match.
					if(pCre.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate) //체력 이하인 아군이 있다.
					{
						bCheck = true;
						break;
					}
				}
			}
			break;
		}
		
		return bCheck;
	}

	// 스킬
	public override void BasicSkillEventFunc (string[] strEvent)
	{
		// Both event hooks only forward to the base class.
		base.BasicSkillEventFunc (strEvent);
	}
	
	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
	{	
		base.BasicActionEventFunc (pAction, strEvent);
	}



	//적용대상자 찾기.
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		base.SkillTargetSearch ();

		// Returns the list from getTeamMinHpList; the target count comes from GetEtcTargetCount
		// for ToSkill_1 with argument 1.
		return getTeamMinHpList (true, GetEtcTargetCount (BattleInfos.EnumAction.ToSkill_1, 1));
	}
}
