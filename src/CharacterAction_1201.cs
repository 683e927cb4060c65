/*
 * Drives one combat character. Awake sets its stats and registers its throw objects, and a
 * coroutine forwards to BasicUpdate every frame. When the base class reports an action done,
 * BasicActionDoneFunc picks the attack: toTouch fires one projectile through setThrowAttack,
 * Action1 sets an attack area through setAttColinder, and the skill applies its range attack at
 * once. setAttackInfo fills the shared attInfos and throwInfos, both before a projectile is
 * spawned and again in setTargetAttack before damage is applied to a creature hit on contact.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class CharacterAction_1201 : AutoActionDetecter
{
	private int 		randDetectCount;
	
    public CharacterAction_1201() 
  {

	}

    private void Awake()
    {
    	// The per-character stats below are assigned after the two base setup calls, so they win
    	// over any values those calls give the same fields.
    	BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
      BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

			creatureBasic.ability.mAbility.nMoveForce = 20;
			creatureBasic.ability.mAbility.fMaxSpeed = 1.2f; 
			creatureBasic.ability.mAbility.nAttMaxCount = 1;
			creatureBasic.ability.mAbility.fFlyHeight = 0;
			creatureBasic.ability.mAbility.nBasicRange = 500;

			// Action1 reaches 600 and the skill 800, both beyond the basic range of 500.
			actionDistance.Action1 = 600;
			actionDistance.Skill1 = 800;
			actionDistance.SkillMaxRange = 800;

			// Registers throw objects for this creature with the count 1. setThrowAttack later
			// draws one from PrefabManager for the same creatureBasic.
			SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }

    // Use this for initialization
    private void Start()
    {
    	BasicStart();
    }

		private void OnEnable()
    {
    	BasicOnEnable();
			// Ticks BasicUpdate once per frame through yield return null until Unity stops the
			// coroutine. Each OnEnable starts one.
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
    	ActionTriggerEnter2D(col, activeAction);
    }


    
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
    	// Base handling runs first. setAttackInfo then rebuilds attInfos, so the damage carries
    	// this action's values rather than whatever attInfos last held.
    	base.setTargetAttack(colCreature, actionInfo, throwObj);
    	
    	setAttackInfo(actionInfo);
			colCreature.setDamaged(attInfos, true);
    }

    /// <summary>
    /// BasicAttackInfo runs first, and each case overrides only the fields it names. Actions
    /// without a case keep just the base values.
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
		    		throwInfos.ThrowSizeX = 100;
				    throwInfos.ThrowSizeY = 100;
						// The 100 by 100 hit box has zero offset, so it is centred on the
						// projectile.
						throwInfos.ThrowCenterX = 0;
						throwInfos.ThrowCenterY = 0;
						throwInfos.ThrowExRadious = 0;

				        
				    throwInfos.isArrowAngle = true;
	    		}
			    break;

	    	case BattleInfos.EnumAction.Action1:
	    		// Action1 adds only a sideways push of 50 on top of the base info. Its area comes
	    		// from setAttColinder.
	    		attInfos.addForceToX = 50;
		    	break;

	    	case BattleInfos.EnumAction.ToSkill_1:
	    		{
		    		// The down flag is tied to the fixed trigger count 2: only that call knocks
		    		// down, and counts 1, 3 and later do not.
		    		if(actionInfo.trigeredDoneCount == 2)
		    		{
							attInfos.isDownAttack = true;
		    		}
	    		}
	    		break;
    	}
    }

    /// <summary>
    /// After the base collider setup, only Action1 and ToSkill_1 change the attack area. The other
    /// cases keep the base setup.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
    	BasicAttColinder();
    	switch(actionInfo.action)
    	{
    		case BattleInfos.EnumAction.toTouch:
    			break;

    		case BattleInfos.EnumAction.Action1:
				// The first Action1 trigger uses (200, 150) as the second vector. Any other count,
				// including 0 and 2 and up, widens it to (600, 150); the first vector stays (600,
				// 300).
				switch(actionInfo.trigeredDoneCount)
				{
					case 1:
						setAttFinish(new Vector2(600, 300), new Vector2(200, 150), false, 0.1f);		// normal hit
						break;
					default:
						setAttFinish(new Vector2(600, 300), new Vector2(600, 150), false, 0.1f);		// normal hit
						break;
				}
    			break;

    		case BattleInfos.EnumAction.Action2:
    			break;

    		case BattleInfos.EnumAction.Action3:
    			break;

    		case BattleInfos.EnumAction.Action4:
    			break;

    		case BattleInfos.EnumAction.ToSkill_1:
				// The skill uses (400, 300) and (660, 150) whatever the trigger count.
				setAttFinish(new Vector2(400, 300), new Vector2(660, 150), false, 0.1f);		// normal hit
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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
		// Base done handling runs first for every action, then each action's own attack: a
		// projectile for toTouch, an attack area for Action1, and an immediate range attack for
		// ToSkill_1.
		base.BasicActionDoneFunc(ref actionInfo);
		switch(actionInfo.action)
    	{
	    	case BattleInfos.EnumAction.toTouch:
				{
					setThrowAttack(actionInfo);
				}
				break;

	    	case BattleInfos.EnumAction.Action1:
	    		{
					setAttColinder(actionInfo);
	    		}
	    		break;

	    	case BattleInfos.EnumAction.ToSkill_1:
	    		{
					SetSkillRangeTargetAttack(actionInfo);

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
    /// Only the dash actions do work here, and only at toReady1. Other statuses return before a
    /// push is built.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
    	base.BasicActionReadyFunc(action, pStatus);

    	Spine.Animation	useAnimation;
    	switch(action.action)
    	{
    		case BattleInfos.EnumAction.ToDash_Front:
				if(BattleInfos.EnumActionStatus.toReady1 != pStatus) return;
	    		useAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

    			AddForceVelocity velocity_Front = new AddForceVelocity();
				// The push lasts as long as the front-dash clip, because onTime takes its
				// Duration.
				velocity_Front.onTime = useAnimation.Duration;
				velocity_Front.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				velocity_Front.MaxSpeed = DashMaxSpeed;
				velocity_Front.pastTime = 0;
				velocity_Front.isReducing = false;
				velocity_Front.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(velocity_Front);
    			break;


    		case BattleInfos.EnumAction.ToDash_Back:
    			if(BattleInfos.EnumActionStatus.toReady1 != pStatus) return;

	    		useAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

    			AddForceVelocity velocity_Back = new AddForceVelocity();
				// Timed to the back-dash clip. The direction still comes from getDashDirect on
				// DashKind.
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
	//============================================================================
	// Throw Managed Function
	// 
	//============================================================================
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		// setAttackInfo must run before setThrowInfos receives attInfos and throwInfos. Without a
		// PrefabManager instance nothing spawns, and only toTouch spawns anything.
		setAttackInfo(actionInfo);

		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			Vector3 firePos = creatureBasic.cachedTransform.localPosition;
	    	float abs_y = Mathf.Abs(firePos.y); 

		    	switch(actionInfo.action)
		    	{
			    	case BattleInfos.EnumAction.toTouch:
					{
				    	ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
				    	SkeletonAnimation	useSkeletonAnimation	= throwObj.skeletonAnimation;
						throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);


	                	// The projectile loops attack1_1 while it travels.
	                	useSkeletonAnimation.state.SetAnimation(0, "attack1_1", true);

	                	// The shot starts 180 up and 180 ahead, mirrored by direct. At x = 0 with
	                	// direct = 1 it starts at x = 180 and moves with velocity (350, 30).
	                	firePos.y += 180;
	                	firePos.x += 180 * direct;
						throwObj.SetThrowTypeBasic(firePos, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 30), true, 1.4f);
					}
					break;

			    	case BattleInfos.EnumAction.Action1:
			    		{
			    		}
			    		break;

			    	case BattleInfos.EnumAction.ToSkill_1:
			    		{
			    		}
			    		break;
		    }
		}
	}

	/// <summary>
	/// Starts SetRemoteEffectRator, which waits one frame and then ends with no further effect.
	/// </summary>
	public void SetRemoteEffect(NoteActionInfo actionInfo, Vector3 toPos)
	{
		StartCoroutine(SetRemoteEffectRator(actionInfo, toPos));
	}

	IEnumerator SetRemoteEffectRator(NoteActionInfo actionInfo, Vector3 toPos)
	{
		yield return null;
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
		
		// Runs the base search and the other-team near-order search sized by multiAttackToSkill,
		// but returns the inherited skillRangeTargetList field rather than the value of either
		// call.
		base.SkillTargetSearch();
		getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
		return skillRangeTargetList; 
	}

}
