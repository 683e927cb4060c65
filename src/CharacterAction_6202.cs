/*
 * Sets up and runs a ranged character on AutoActionDetecter whose skill fires one arrow per target
 * and resolves in one timed impact. Awake sizes the effect and throw pools by m_iMaxEnemyCnt, and
 * OnEnable starts a coroutine that calls BasicUpdate every frame. At an action's done point,
 * toTouch launches a straight projectile and Action1 opens a wide hit box through setAttColinder.
 * ToSkill_1 sends an arrow to each entry of skillRangeTargetList. When the first arrow arrives,
 * SkillArrowMoveFinishCall retires all arrows and spawns impact visuals, and the impact throw's
 * actDone event triggers SetSkillRangeTargetAttack.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;

public class CharacterAction_6202 : AutoActionDetecter
{
	//자동감지형태로바뀌며 타이밍 체크역활만함
	int randDetectCount=0;
	/// <summary>
	/// Holds the arrows of the latest ToSkill_1 cast. It is cleared at the start of each cast.
	/// SkillArrowMoveFinishCall finishes every entry and copies entry 0's attack data into the
	/// impact.
	/// </summary>
	List<ThrowObject> _temptargetThrow = new List<ThrowObject>();

	public CharacterAction_6202()
	{
	}

	void Awake()
	{
		BasicAwake(new Vector2(140,260), new Vector2(0,0));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0;
		this.creatureBasic.ability.mAbility.nBasicRange = 650;
		
		actionDistance.Action1 = 1000;
		actionDistance.Skill1 = 1000;
		actionDistance.SkillMaxRange = 0;
		
		// Both pools use m_iMaxEnemyCnt. The skill takes one throw object per target for arrows,
		// plus one for the impact, and one effect object for each target after the first.
		SingleInstance<PrefabManager>.Instance.InitEffectDic(this.creatureBasic, this.creatureBasic.ability, m_iMaxEnemyCnt);
		SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, m_iMaxEnemyCnt);
	}

	void Start()
	{
		BasicStart();
	}
	
	void OnEnable()
	{
		BasicOnEnable();
		// This runs on every enable. The loop never exits, so BasicUpdate runs once per frame
		// while the coroutine is alive.
		this.StartCoroutine(this.UpdateRator());
	}
	
	IEnumerator UpdateRator()
	{
		while(true)
		{
			BasicUpdate();
			yield return null;
		}
	}
	
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		// Every 2D trigger contact goes to the base handler along with the action active at that
		// moment.
		ActionTriggerEnter2D(col,activeAction);
	}
	
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo,ThrowObject throwObj=null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		// attInfos is rebuilt for this action before setDamaged reads it.
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos);
	}
	
	/// <summary>
	/// Fills attInfos and throwInfos for the action, after BasicAttackInfo. It is called for each
	/// hit and before each projectile spawn.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo);
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 120;
			// This moves the hit box centre forward by 20% of its width: 150 * 0.2 = 30.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX*0.2f;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			throwInfos.isArrowAngle = true;
			break;
		case BattleInfos.EnumAction.Action1:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			// Only Action1's first trigger (trigeredDoneCount 1) adds the option BattleDataManager
			// returns for this creature, this action and 1. Later triggers add nothing.
			if(actionInfo.trigeredDoneCount==1)
			{
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			throwInfos.isArrowAngle = true;
			break;
		}
	}
	
	/// <summary>
	/// Used at Action1's done point. After BasicAttColinder, the first vector is 1000 wide and 1.5
	/// collider heights tall, and the second is half of it on each axis. With ChaColSize.y = 260
	/// that gives 390 and 195.
	/// </summary>
	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.Action1:
			setAttFinish(new Vector2(1000f, ChaColSize.y*1.5f), new Vector2(500f, ChaColSize.y*1.5f*0.5f), false, 0.1f);
			break;
		}
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		
		switch(actionInfo.action)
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
		base.BasicActionDoneFunc(ref actionInfo);
		
		// toTouch fires a projectile. Action1 relies on the hit box from setAttColinder, with no
		// projectile. ToSkill_1 starts the arrow volley.
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			setThrowAttack(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			setThrowAttack(actionInfo);
			break;
		}
	}
	
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		
		switch(action.action)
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
		base.BasicActionReadyFunc(action, pStatus);
		
		switch(action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			// The dash push is set once, at the first ready stage, and lasts as long as the
			// front-dash animation. DashForce is scaled by getDashDirect of the current DashKind.
			if(pStatus==BattleInfos.EnumActionStatus.toReady1)
			{
				var entry = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity advel;
				advel.onTime = entry.Duration;
				advel.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				advel.MaxSpeed = DashMaxSpeed;
				advel.pastTime = 0;
				advel.isReducing = false;
				advel.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(advel);
			}
			break;
		case BattleInfos.EnumAction.ToDash_Back:
			// This matches the front dash, except the duration comes from the back-dash animation.
			if(pStatus==BattleInfos.EnumActionStatus.toReady1)
			{
				var entry = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity advel;
				advel.onTime = entry.Duration;
				advel.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				advel.MaxSpeed = DashMaxSpeed;
				advel.pastTime = 0;
				advel.isReducing = false;
				advel.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(advel);
			}
			break;
			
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
			} //end switch(pStatus)
			break;
		}
	}

	/// <summary>
	/// setAttackInfo runs first so the pooled objects receive current attInfos and throwInfos.
	/// Nothing spawns if there is no PrefabManager instance.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo(actionInfo);
		
		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			switch(actionInfo.action)
			{
			case BattleInfos.EnumAction.toTouch:
				ThrowObject inst_Throw = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
				Vector3 tempPos = creatureBasic.cachedTransform.localPosition;
				
				inst_Throw.thisTransform.localScale = new Vector3(1,1,1);
				SkeletonAnimation throwSkel = inst_Throw.skeletonAnimation;
				inst_Throw.setThrowInfos(
					this.creatureBasic,actionInfo, buffDebuffInfos, attInfos, throwInfos);
				throwSkel.state.SetAnimation(0, "attack1_1", true);
				tempPos.y = tempPos.y + 170f;
				tempPos.x = tempPos.x+(180*direct);
				// The shot spawns 170 up and 180 ahead in the facing direction, with velocity (350
				// * direct, 30). For example, direct = -1 gives (-350, 30).
				inst_Throw.SetThrowTypeBasic(tempPos, new Vector3(1,1,1), new Vector2(350*direct, 30), true, 1f, 0);
				break;
			case BattleInfos.EnumAction.ToSkill_1:
				// The list is cleared each cast, so arrows from an earlier cast stop being
				// tracked. With no targets in skillRangeTargetList, nothing is launched and the
				// finish callback never fires.
				_temptargetThrow.Clear();
				if(skillRangeTargetList!=null 
				   && skillRangeTargetList.Count>0)
				{
					for (int i=0; i<skillRangeTargetList.Count; i++)
					{
						ActionFinishDelegate delFunc = null;
						DistanceCreature curDistCreature = skillRangeTargetList[i];
						CreatureBasic targetCr = curDistCreature.targetCreature;
						ThrowObject inst_arrow = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
						_temptargetThrow.Add(inst_arrow);
						// Only the first arrow gets the finish callback, so
						// SkillArrowMoveFinishCall runs once per cast, not once per arrow.
						if(i==0)
							delFunc = new ActionFinishDelegate(SkillArrowMoveFinishCall);
						
						inst_arrow.setThrowInfos(this.creatureBasic, actionInfo, buffDebuffInfos, attInfos,throwInfos);
						inst_arrow.skeletonAnimation.state.SetAnimation(0, "skill_1", true);
						// The arrow animation ignores the game's time scale.
						inst_arrow.skeletonAnimation.IgnoreTimeScale = true;
						
						// tempPos is the variable declared in the toTouch section. Switch sections
						// share one scope, and it is assigned here before use. Every arrow starts
						// from the same point, 170 up and 180 ahead.
						tempPos = creatureBasic.cachedTransform.localPosition;
						tempPos.y = tempPos.y + 170f;
						tempPos.x = tempPos.x+(180*direct);
						inst_arrow.cachedTransform.localPosition = tempPos;
						
						// Adds Common_Action if the arrow lacks one, then moves the arrow linearly
						// to the target's pivot over 0.25 seconds. All arrows share this duration,
						// so the first arrow's arrival stands for the whole volley.
						Common_Action com_action = NGUITools.AddMissingComponent<Common_Action>(inst_arrow.cachedGameObject);
						com_action.ActionMove(
							ActionKind.move
							, ActionType.actionTo
							, ActionEaseType.linear
							, inst_arrow
							, SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCr)
							, 0
							, 0.25f*1
							, delFunc
							, true
							, true);
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Runs when the first arrow reaches its target. It finishes every arrow of the cast, then
	/// places an impact at each current skill target.
	/// </summary>
	private void SkillArrowMoveFinishCall(GameObject targetObj)
	{
		ThrowObject mainArrowObj = _temptargetThrow[0];
		for (int j=0; j< _temptargetThrow.Count; j++)
		{
			_temptargetThrow[j].finishThrow(true, false);
		}
		
		// This reads skillRangeTargetList as it stands when the callback runs. If the list is
		// empty, no impact is spawned.
		List<DistanceCreature> tdistList = skillRangeTargetList;
		if(tdistList.Count>0)
		{
			ThrowObject mainThrowObj = null;
			SkeletonAnimation showEffectSkel = null;
			for (int j= 0; j< tdistList.Count; j++)
			{
				CreatureBasic targetCr = tdistList[j].targetCreature;
				
				// Target 0 gets a pooled ThrowObject carrying the first arrow's action, buff,
				// attack and throw infos. It is set on the first pass, so every later pass can use
				// its sorting order.
				if(j==0)
				{
					mainThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
					showEffectSkel = mainThrowObj.skeletonAnimation;
					mainThrowObj.setThrowInfos(this.creatureBasic, mainArrowObj.throwAction, mainArrowObj.buffDebuffInfos, mainArrowObj.attInfos, mainArrowObj.throwInfos);
				}
				else
				{
					EffectObject effectObj = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(this.creatureBasic);
					showEffectSkel = effectObj.effectSkeleton;
					// Targets after the first get only an effect object, drawn at the main throw's
					// sorting order.
					effectObj.setThrowForEffect(this.creatureBasic, BattleInfos.EnumAction.ToSkill_1, null, mainThrowObj.skeleton.cachedRenderer.sortingOrder, false);
				}
				
				showEffectSkel.state.SetAnimation(0, "skill_2", false);
				showEffectSkel.IgnoreTimeScale = true;
				// skill_2 plays once in unscaled time. Facing right mirrors it with x scale -1,
				// facing left keeps scale 1, and it is placed at the target's position.
				if(creatureBasic.facingRight)
				{
					showEffectSkel.cachedTransform.localScale = new Vector3(-1,1,1);
				}
				else
				{
					showEffectSkel.cachedTransform.localScale = new Vector3(1,1,1);
				}
				showEffectSkel.cachedTransform.localPosition = targetCr.creatureTransform.localPosition;
			}
		}
	}
	
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent,targetThrow);
		switch(targetThrow.throwAction.action)
		{
		// ToSkill_1 damage is dealt here. When the impact throw raises actDone,
		// SetSkillRangeTargetAttack runs with the action that throw was given.
		case BattleInfos.EnumAction.ToSkill_1:
			switch(strEvent)
			{
			case "actDone":
				SetSkillRangeTargetAttack(targetThrow.throwAction);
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
	{
		// The base search runs, but its result is dropped. The returned targets come from
		// getOtherTeamFarOrderList, limited by multiAttackToSkill.
		base.SkillTargetSearch();
		return getOtherTeamFarOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
	}
}
