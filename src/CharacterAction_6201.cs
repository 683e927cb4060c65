/*
 * Sets up and runs one ranged character built on AutoActionDetecter. Awake fixes its stats and
 * action ranges and fills a throw pool with a count of 2. A coroutine started in OnEnable then
 * calls BasicUpdate every frame. At an action's done point, toTouch and Action1 launch pooled
 * projectiles, while ToSkill_1 hits the skill target list directly. setTargetAttack rebuilds
 * attInfos for the action and applies them to the struck creature. Action1's ground projectile can
 * only hit once its animation raises the actDone event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_6201 : AutoActionDetecter
{
	//자동감지형태로바뀌며 타이밍 체크역활만함
	int randDetectCount=0;

	public CharacterAction_6201()
	{
	}

	void Awake()
	{
		BasicAwake(new Vector2(140,260), new Vector2(0,0));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		
		// These values are written straight into creatureBasic's ability data during Awake, which
		// Unity runs before BasicStart in Start.
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0;
		this.creatureBasic.ability.mAbility.nBasicRange = 650;

		actionDistance.Action1 = 1000;
		actionDistance.Skill1 = 1000;
		actionDistance.SkillMaxRange = 1000;

		// setThrowAttack draws its projectiles from this pool through getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, 2);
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

		// attInfos is rebuilt for this action first, and the throw-specific flag is added on top.
		// Both steps must finish before setDamaged reads attInfos.
		setAttackInfo(actionInfo);
		setThrowAttackInfo(actionInfo, throwObj);

		colCreature.setDamaged(attInfos);
	}

	/// <summary>
	/// Fills the shared attInfos and throwInfos for the action, after BasicAttackInfo.
	/// setTargetAttack and setThrowAttack both call it, so a projectile and its hit read the same
	/// values.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo, ThrowObject throwObj = null)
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

			throwInfos.isDontGroundTrigerAble = true;
			throwInfos.isPreventDetectRemove = true;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			throwInfos.ThrowSizeX = 700;
			throwInfos.ThrowSizeY = 500;
			throwInfos.ThrowCenterX = 0;
			// A centre Y of 250 is half the 500 height. setThrowAttack places this projectile on
			// the ground line.
			throwInfos.ThrowCenterY = 250;
			throwInfos.ThrowExRadious = 0;
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			// The shake runs on every ToSkill_1 hit. Only the hit whose trigeredDoneCount equals
			// the skill1 done count adds force (300, 300) and the down flag.
			creatureBasic.setShake(1f, 35f, 1f, true);
			if(actionInfo.trigeredDoneCount==creatureBasic.attackDoneCount.skill1)
			{
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 300f;
				attInfos.addForceToY = 300f;
				attInfos.isDownAttack = true;
			}
			break;
		}
	}


	private void setThrowAttackInfo(NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// This applies only to projectile hits. A throw whose throwDoneCount is 1 turns the hit
		// into a down attack. Other counts, and hits with no throw, keep what setAttackInfo wrote.
		if(throwObj!=null)
		{
			switch(throwObj.throwDoneCount)
			{
			case 1:
				attInfos.isDownAttack = true;
				break;
			}
		}
	}


	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.ToSkill_1:
			setAttFinish(new Vector2(0, 0), new Vector2(0, 0), false, 0.1f);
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

		// toTouch and Action1 spawn projectiles. ToSkill_1 applies its attack to the skill target
		// list at once, with no projectile. Other actions get only the base handling.
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			setThrowAttack(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			setThrowAttack(actionInfo);
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			SetSkillRangeTargetAttack(actionInfo);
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
	/// setAttackInfo runs first so setThrowInfos hands current data to the pooled object. Nothing
	/// spawns if there is no PrefabManager instance, and ToSkill_1 spawns nothing here.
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
				// The spawn point is 170 up and 180 ahead in the facing direction, and the speed
				// is 350 the same way. With direct = -1 and x = 100, the spawn x is -80 and the
				// velocity is (-350, 0).
				tempPos.y = tempPos.y + 170f;
				tempPos.x = tempPos.x+(180*direct);
				inst_Throw.SetThrowTypeBasic(tempPos, new Vector3(1,1,1), new Vector2(350*direct, 0), true);
				break;
			case BattleInfos.EnumAction.Action1:
				// Action1 needs an enemy from FindFrontBackOtherTeam. If none is found, no
				// projectile is spawned.
				CreatureBasic attCreature = FindFrontBackOtherTeam(true);

				if(attCreature!=null)
				{
					ThrowObject inst_throw = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
					Vector3 temppos = creatureBasic.cachedTransform.localPosition;

					inst_throw.thisTransform.localScale = new Vector3(1,1,1);

					SkeletonAnimation throwskel = inst_throw.skeletonAnimation;
					inst_throw.setThrowInfos(this.creatureBasic,actionInfo, buffDebuffInfos, attInfos, throwInfos);
					throwskel.state.SetAnimation(0, "action1_1", false);

					// The projectile appears under the target. X and z come from the target's
					// pivot, and y is replaced by the shared ground line. It is scaled 1.3 and
					// mirrored by direct, with zero velocity.
					temppos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(attCreature);
					temppos.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
					
					inst_throw.SetThrowTypeBasic(temppos, new Vector3(1.3f*direct, 1.3f, 1f), new Vector2(0, 0), false);
					// It starts with its trigger off. SendThrowEventInfo turns it back on at the
					// actDone event, so the hit lines up with that moment.
					inst_throw.setTriggerOff();
				}
				break;
			case BattleInfos.EnumAction.ToSkill_1:
				break;
			}
		}
	}

	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent,targetThrow);

		// Only Action1 throws react here. At actDone the trigger is switched off and then on again
		// with setTriggerOn(false), which makes the ground hit box live from then on.
		switch(targetThrow.throwAction.action)
		{
		case BattleInfos.EnumAction.Action1:
			switch(strEvent)
			{
			case "actDone":
				targetThrow.setTriggerOff();
				targetThrow.setTriggerOn(false);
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
		// getOtherTeamNearOrderList, limited by multiAttackToSkill.
		base.SkillTargetSearch();
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
	}
}
