/*
 * Drives one ranged combat character. Awake sets its stats and registers its throw objects, and a
 * coroutine forwards to BasicUpdate every frame. When the base class reports an action done,
 * setThrowAttack fills the shared attInfos and throwInfos through setAttackInfo and hands them to
 * throw objects. The basic attack fires one travelling projectile, Action1 drops one projectile on
 * each chosen target, and the skill places one projectile ahead of the character. That
 * projectile's "actDone" event comes back through SendThrowEventInfo, which ends the skill and
 * applies its range attack. Contact damage goes through setTargetAttack, which rebuilds attInfos
 * before applying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class CharacterAction_12 : AutoActionDetecter
{
	private int 		randDetectCount;
	
    public CharacterAction_12() 
  {

	}

    private void Awake()
    {
    	// The per-character stats below are assigned after the two base setup calls, so they win
    	// over any values those calls give the same fields.
    	BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
      BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

			creatureBasic.ability.mAbility.nMoveForce = 20;
			creatureBasic.ability.mAbility.fMaxSpeed = 1.3f; 
			creatureBasic.ability.mAbility.nAttMaxCount = 1;
			creatureBasic.ability.mAbility.fFlyHeight = 0;
			creatureBasic.ability.mAbility.nBasicRange = 650;

			// Action1 and the skill are both given 1000, above the 650 basic range set just
			// before.
			actionDistance.Action1 = 1000;
			actionDistance.Skill1 = 1000;
			actionDistance.SkillMaxRange = 1000;

			// getAbleThrowObj later asks PrefabManager for a throw object for this same
			// creatureBasic, so this registration, with the count 5, is done up front in Awake.
			SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 5, true);
    }

    // Use this for initialization
    private void Start()
    {
    	BasicStart();
    }

		private void OnEnable()
    {
    	BasicOnEnable();
			// Ticks BasicUpdate once per frame through yield return null. The loop never exits by
			// itself, so it runs until Unity stops the coroutine, and each OnEnable starts one.
			StartCoroutine(UpdateRator());
		}

		IEnumerator UpdateRator()
		{
			while(true)
			{
				BasicUpdate();
				yield return null;
			}
		}
	//============================================================================
	// Var Managed Function
	// none
	//============================================================================
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {}


    private void OnTriggerEnter2D(Collider2D col)
    {
    	// Forwards every 2D trigger entry to the shared handler, together with whatever action is
    	// active at that moment.
    	ActionTriggerEnter2D(col, activeAction);
    }


    
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
    	// Base handling runs first. setAttackInfo then rebuilds attInfos for this action, so the
    	// damage applied to colCreature carries this character's per-action values rather than
    	// whatever attInfos last held.
    	base.setTargetAttack(colCreature, actionInfo, throwObj);
    	
    	setAttackInfo(actionInfo);
			colCreature.setDamaged(attInfos, true);
    }

    /// <summary>
    /// Fills attInfos and throwInfos for one action. BasicAttackInfo runs first, and each case
    /// overrides only the fields it names, so untouched fields keep whatever BasicAttackInfo or an
    /// earlier call left. Actions without a case get only the BasicAttackInfo values.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
    	BasicAttackInfo(actionInfo);
    	switch(actionInfo.action)
    	{
	    	case BattleInfos.EnumAction.toTouch:
	    		{
		    		attInfos.attType = AttackEffectType.RANGE;
		    		attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
		    		
		    		
				    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
		    		throwInfos.ThrowSizeX = 150;
				    throwInfos.ThrowSizeY = 120;
						// Shifts the hit box forward by a fifth of its width: 150 * 0.2 = 30.
						throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
						throwInfos.ThrowCenterY = 0;
						throwInfos.ThrowExRadious = 0;

				        
				    throwInfos.isArrowAngle = true;
	    		}
			    break;

	    	case BattleInfos.EnumAction.Action1:
	    		{
		    		attInfos.attType = AttackEffectType.RANGE;
		    		attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

						// Adds one extra-option entry to etcOptionList, looked up for this
						// creature and action at level 1.
						attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));

				    throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
		    		throwInfos.ThrowSizeX = 100;
				    throwInfos.ThrowSizeY = 50;
						throwInfos.ThrowCenterX = 0;
						throwInfos.ThrowCenterY = 0;
						throwInfos.ThrowExRadious = 0;
	    		}
	    		break;

	    	case BattleInfos.EnumAction.ToSkill_1:
	    		{
		    		// The shake happens on every call for the skill, whatever the trigger count.
		    		creatureBasic.setShake(1, 20, 1, true);

		    		// The push and down flag apply only when the trigger count equals the
		    		// creature's skill1 done count. With skill1 = 3, calls with counts 1 and 2
		    		// only shake, and count 3 also pushes 350 by 350.
		    		if(actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
		    		{
		    			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;

			    		
			    		attInfos.addForceToX = 350;
			    		attInfos.addForceToY = 350;
							attInfos.isDownAttack = true;
		    		}
	    		}
	    		break;
    	}
    } 


    /// <summary>
    /// After the base collider setup, only the skill changes the attack area, passing zero vectors
    /// to setAttFinish. Other actions keep the base setup.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
    	BasicAttColinder();
    	switch(actionInfo.action)
    	{
    		case BattleInfos.EnumAction.ToSkill_1:
    			{
						setAttFinish(new Vector2(0.0f, 0), new Vector2(0, 0), false, 0.1f);		// normal hit
    			}
    			break;
    	}
    }



    //============================================================================
	// Attack Managed Function
	// 
	//============================================================================
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
			base.BasicActionStartFunc(actionInfo);

		    	switch(actionInfo.action)
		    	{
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
    /// toTouch and Action1 go through the base done hook and then fire at once. ToSkill_1 only
    /// spawns its projectile here; its base done handling waits until that projectile raises
    /// "actDone" in SendThrowEventInfo.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
			switch(actionInfo.action)
	    	{
		    	case BattleInfos.EnumAction.toTouch:
					{
						base.BasicActionDoneFunc(ref actionInfo);
						setThrowAttack(actionInfo);
					}
					break;

		    	case BattleInfos.EnumAction.Action1:
		    		{
						base.BasicActionDoneFunc(ref actionInfo);
						setThrowAttack(actionInfo);
		    		}
		    		break;

		    	case BattleInfos.EnumAction.ToSkill_1:
		    		{
			    		setThrowAttack(actionInfo);
			    		

		    		}
		    		break;
			}
			

		}
		
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
    	base.BasicActionFinishFunc(action);
    	switch(action.action)
    	{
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
    /// Only the dash actions do work here, and only at toReady1. Any other status returns before a
    /// force is built, so each dash sets up its push once.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
    	base.BasicActionReadyFunc(action, pStatus);

    	Spine.Animation	useAnimation;
    	switch(action.action)
    	{
    		case BattleInfos.EnumAction.ToDash_Front:
				if(BattleInfos.EnumActionStatus.toReady1 != pStatus) return;
	    		// The push lasts as long as the front-dash animation, because onTime takes that
	    		// clip's Duration.
	    		useAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

    			AddForceVelocity velocity_Front = new AddForceVelocity();
				velocity_Front.onTime = useAnimation.Duration;
				velocity_Front.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				velocity_Front.MaxSpeed = DashMaxSpeed;
				velocity_Front.pastTime = 0;
				// pastTime starts at 0 and both flags are off, so each dash begins a new push
				// instead of continuing an old one.
				velocity_Front.isReducing = false;
				velocity_Front.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(velocity_Front);
    			break;

    		case BattleInfos.EnumAction.ToDash_Back:
    			if(BattleInfos.EnumActionStatus.toReady1 != pStatus) return;

	    		// Same setup as the front dash but timed to the back-dash clip. The direction
	    		// still comes from getDashDirect on DashKind, not from this case.
	    		useAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

    			AddForceVelocity velocity_Back = new AddForceVelocity();
				velocity_Back.onTime = useAnimation.Duration;
				velocity_Back.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				velocity_Back.MaxSpeed = DashMaxSpeed;
				velocity_Back.pastTime = 0;
				velocity_Back.isReducing = false;
				velocity_Back.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(velocity_Back);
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
			    }
			    break;
		}
	}

	

	/// <summary>
	/// setAttackInfo runs first because setThrowInfos receives attInfos and throwInfos, which must
	/// already hold this action's values. Nothing spawns when no PrefabManager instance exists.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo(actionInfo);

		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
		    	switch(actionInfo.action)
		    	{
			    	case BattleInfos.EnumAction.toTouch:
					{
				    	ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

						Vector3 firePos = creatureBasic.cachedTransform.localPosition;
				    	float abs_y = Mathf.Abs(firePos.y); 
						
						throwObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
				    	SkeletonAnimation	useSkeletonAnimation	= throwObj.skeletonAnimation;
						throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);


	                	// The projectile loops the attack1 animation while it travels.
	                	useSkeletonAnimation.state.SetAnimation(0, "attack1", true);

	                	// The shot starts 170 up and 180 ahead, mirrored by direct. At x = 0 with
	                	// direct = -1 it starts at x = -180 and moves with velocity (-350, 30).
	                	firePos.y += 170;
	                	firePos.x += 180 * direct;
						throwObj.SetThrowTypeBasic(firePos, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 30), true, 1.4f);
					}
					break;

			    	case BattleInfos.EnumAction.Action1:
			    		{
			    			// Targets come from getTeamList, sized by multiAttackToAction1. An
			    			// empty list spawns nothing, and each target gets its own projectile.
			    			List<DistanceCreature> targetList = getTeamList(false, creatureBasic.ability.mAbility.multiAttackToAction1);
							if(targetList.Count > 0)
							{
								for(int i=0; i<targetList.Count; i++)
								{
									DistanceCreature distanceCreature = targetList[i];
									CreatureBasic targetCreature = distanceCreature.targetCreature;
						    		ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

									Vector3 firePos = creatureBasic.cachedTransform.localPosition;
							    	float abs_y = Mathf.Abs(firePos.y); 
									
									throwObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
							    	SkeletonAnimation	useSkeletonAnimation	= throwObj.skeletonAnimation;
									throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);


				                	useSkeletonAnimation.state.SetAnimation(0, "action1", false);

									// Ties this projectile to its one target through
									// forceOnlyTarget.
									throwObj.forceOnlyTarget.Add(targetCreature);

				                	Vector3 toPos =	SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreature);
				                	// The projectile is placed on the target's pivot, raised by a
				                	// fifth of its collider height (a height of 200 gives +40),
				                	// and is given zero velocity.
				                	toPos.y += targetCreature.CreatureCol.size.y * 0.2f;
									throwObj.SetThrowTypeBasic(toPos, new Vector3(1f, 1f, 1f), new Vector2(0, 0), true, 0);
								}
							}
		    			}
						break;

			    	case BattleInfos.EnumAction.ToSkill_1:
			    		{

				    		ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

							Vector3 firePos = creatureBasic.cachedTransform.localPosition;
					    	float abs_y = Mathf.Abs(firePos.y); 
							
							throwObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
					    	SkeletonAnimation	useSkeletonAnimation	= throwObj.skeletonAnimation;
							throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);


		                	useSkeletonAnimation.state.SetAnimation(0, "skill", false);
		                	// With IgnoreTimeScale set, the skill animation plays at normal speed
		                	// even if the time scale changes.
		                	useSkeletonAnimation.IgnoreTimeScale = true;

		                	// The skill projectile appears 700 units ahead on the facing side. Its
		                	// x scale is set to direct, so it is mirrored when direct is -1.
		                	Vector3 toPos = creatureBasic.cachedTransform.localPosition 
		                		+ new Vector3(700f * direct, 0, 0);

							throwObj.SetThrowTypeBasic(toPos, new Vector3(1f*direct, 1f, 1f), new Vector2(0, 0), false, 0);
			    		}
			    		break;

		    	}
		}
	}

	public override void SendThrowEventInfo(string strEvent,ThrowObject targetThrow)
	{
		// Only the skill's projectile acts on "actDone". It completes the skill through the base
		// done hook, passing the throw's own action info by reference, then applies the range
		// attack. Every other event or action gets only the base handling.
		base.SendThrowEventInfo(strEvent,targetThrow);
		
		switch(targetThrow.throwAction.action)
    	{
	    	case BattleInfos.EnumAction.ToSkill_1:
				{
					switch(strEvent)
					{
						case "actDone":
							{

								base.BasicActionDoneFunc(ref targetThrow.throwAction);
								SetSkillRangeTargetAttack(targetThrow.throwAction);

							}
							break;
					}
				}
				break;
		}

	}
	

	//============================================================================
	// Skill Managed Function
	// 
	//============================================================================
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
		
		// The base search result is not used. The returned list is a new near-order list of the
		// other team, sized by multiAttackToSkill.
		base.SkillTargetSearch();
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true); 
	}
}
