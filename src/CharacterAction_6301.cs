/*
 * Sets up one ranged creature's stats and attack distances on Awake, then runs its per-frame
 * update from a coroutine started in OnEnable. When an action reaches its done point,
 * BasicActionDoneFunc does one of two things. For toTouch and Action1 it launches a pooled throw
 * object, after setThrowAttack has filled attInfos and throwInfos through setAttackInfo. For
 * ToSkill_1 it applies a buff or debuff to each creature held in skillRangeTargetList. The Action1
 * throw first plays "action1_1" once, and its "action1_1_finish" event in SendThrowEventInfo
 * switches it to a looping "action1_2" that deals wave damage. setTargetAttack rebuilds attInfos
 * for the given action before passing them to setDamaged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_6301 : AutoActionDetecter
{
	void Awake()
	{
		BasicAwake(new Vector2(140, 260), new Vector2(0, 0));

		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		// These ability values are written before InitThrowDic, which is handed the same ability
		// object.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 600;

		// Action1's distance equals nBasicRange (600), while Skill1 reaches further at 800.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;
		actionDistance.SkillMaxRange = 0;

		// 쓰로우 오브젝트 생성
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 2);
	}

	void Start()
	{
		BasicStart();
    }

	void OnEnable()
    {
		BasicOnEnable();
		// Each enable starts a new UpdateRator loop, so BasicUpdate resumes every frame after the
		// object is reactivated.
		StartCoroutine(UpdateRator());
	}

    IEnumerator UpdateRator()
    {
        for (;;)
        {
			// The loop never exits by itself: it calls BasicUpdate once per frame until the
			// coroutine is stopped.
			BasicUpdate();
            yield return null;
        }
    }

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Forwards the collider together with the action that is active at the moment of contact.
		ActionTriggerEnter2D(col, activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		// The base call runs first, then attInfos is rebuilt for this specific action, because
		// setDamaged reads attInfos on the next line.
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}

	/// <summary>
	/// Starts from the values BasicAttackInfo sets, then overrides them per action; actions without
	/// a case keep the base values.
	/// </summary>
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo, 1);

		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

				// toTouch is a single-hit projectile with a 150 by 120 hit box centred on the
				// throw.
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150;
				throwInfos.ThrowSizeY = 120;
				throwInfos.ThrowCenterX = 0;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0;

				throwInfos.isArrowAngle = true;
				break;				

			case BattleInfos.EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				attInfos.attType = AttackEffectType.WAVE;
                // Action1 damage comes from resultAttBasicSetting. The wave duration stored here
                // is read again when the throw's "action1_1_finish" event starts its wave damage.
                attInfos.damage = creatureBasic.resultAttBasicSetting;
                attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction(creatureBasic, actionInfo.action);

                // The Action1 area is 700 wide and 200 tall, with its centre raised 100 so the box
                // sits on top of the placement point.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
				throwInfos.ThrowSizeX = 700;
				throwInfos.ThrowSizeY = 200;
				throwInfos.ThrowCenterX = 0;
				throwInfos.ThrowCenterY = 100;
				throwInfos.ThrowExRadious = 0;

				throwInfos.isArrowAngle = false;
				throwInfos.isDontGroundTrigerAble = true;
				throwInfos.finishAlphaDuration = 0.3f;
				throwInfos.isPreventDetectRemove = true;
				break;

			// ToSkill_1 sets only the attack and force types; it fills no throwInfos because this
			// skill launches no throw.
			case BattleInfos.EnumAction.ToSkill_1:
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
	
				break;				
		}
	}

	void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();

		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
				break;				

			case BattleInfos.EnumAction.Action1:
				break;

			case BattleInfos.EnumAction.ToSkill_1:
				// The second vector passed to setAttFinish (1500, 75) is exactly half the first
				// (3000, 150).
				setAttFinish(new Vector2(3000, 150), new Vector2(1500, 75), false, 0.1f);
				break;
		}
	}

	#region factory func

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);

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

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);

		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
				setThrowAttack(actionInfo);
				break;				

			case BattleInfos.EnumAction.Action1:
				setThrowAttack(actionInfo);
				break;

			case BattleInfos.EnumAction.ToSkill_1:
				// The skill damages nothing directly; it relies on skillRangeTargetList already
				// holding the targets when the action is done.
				if(skillRangeTargetList.Count > 0)
				{
					for(int i=0; i<skillRangeTargetList.Count; i++)
					{
						CreatureBasic target = skillRangeTargetList[i].targetCreature;
						// Each listed target receives the buff or debuff entry 1 for ToSkill_1.
						AddBuffDebuffTarget(target, actionInfo.action, 1);												
					}
				}
				break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);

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


	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);

		switch (action.action)
		{
			case BattleInfos.EnumAction.ToDash_Front:
				// The dash push is applied only once, at toReady1; later ready stages add nothing.
				if (pStatus == BattleInfos.EnumActionStatus.toReady1)
				{
					Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

					AddForceVelocity force = new AddForceVelocity();
					// onTime is taken from the dash animation's Duration, so the push lasts as
					// long as that animation plays.
					force.onTime = animation.Duration;
					// getDashDirect turns DashKind into the factor that sets the push's direction.
					force.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					force.MaxSpeed = DashMaxSpeed;
					force.pastTime = 0f;
					force.isReducing = false;
					force.isPreventAutoStop = false;

					creatureBasic.setAddForceVelocity(force);
				}
				break;

			case BattleInfos.EnumAction.ToDash_Back:
				if (pStatus == BattleInfos.EnumActionStatus.toReady1)
				{
					// Same push as the front dash, but timed to the back-dash animation.
					Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

					AddForceVelocity force = new AddForceVelocity();
					force.onTime = animation.Duration;
					force.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					force.MaxSpeed = DashMaxSpeed;
					force.pastTime = 0f;
					force.isReducing = false;
					force.isPreventAutoStop = false;

					creatureBasic.setAddForceVelocity(force);
				}
				break;

			case BattleInfos.EnumAction.toTouch:
				switch (pStatus)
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
				switch (pStatus)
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
				switch (pStatus)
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
				switch (pStatus)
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
				switch (pStatus)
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
				switch (pStatus)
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
	#endregion

	#region basic attack process

	void setThrowAttack(NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos must be filled before they are copied into the throw via
		// setThrowInfos.
		setAttackInfo(actionInfo);

		// 쓰로우 액션이 있으면 오브젝트 던짐
		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			ThrowObject throwObject;
			Vector3 throwPos;
			float creatureHeight;

			switch (actionInfo.action)
			{
				case BattleInfos.EnumAction.toTouch:
					throwObject = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
					throwPos = creatureBasic.cachedTransform.localPosition;
					creatureHeight = Mathf.Abs(throwPos.y);

					throwObject.thisTransform.localScale = new Vector3(1f, 1f, 1f);

					throwObject.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					throwObject.skeletonAnimation.state.SetAnimation(0, "attack1_1", true);

					// The projectile spawns 125 above and 130 ahead of the creature. direct scales
					// both the x offset and the x velocity, so with direct -1 it spawns 130 to the
					// left and moves at -350.
					throwPos.y += 125;
					throwPos.x += 130 * direct;
					throwObject.SetThrowTypeBasic(throwPos, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 30), true, 1f);
					break;

				case BattleInfos.EnumAction.Action1:
					// Looked up first so the ground effect can be placed under that enemy if one
					// exists.
					CreatureBasic frontEnemy = FindFrontBackOtherTeam(true);

					throwObject = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
					throwPos = creatureBasic.cachedTransform.localPosition;

					throwObject.thisTransform.localScale = new Vector3(1f, 1f, 1f);

					throwObject.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					throwObject.skeletonAnimation.state.SetAnimation(0, "action1_1", false);

					// The effect is pinned to ground height and placed 300 ahead of the creature.
					// If a front enemy exists, it moves to that enemy's pivot x instead.
					throwPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
					throwPos.x += 300 * direct;
					if (frontEnemy != null)
					{
						throwPos.x = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(frontEnemy).x;
					}
					// Zero velocity: the Action1 effect stays where it appears and does not fly.
					throwObject.SetThrowTypeBasic(throwPos, new Vector3(1f, 1f, 1f), new Vector2(0, 0), false, 0f);
					break;
			}
		}
	}
	#endregion

	//throw 오브젝트에 사용
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent, targetThrow);

		switch(strEvent)
		{		
			case "action1_1_finish":
				// Set before the looping animation starts, so the end of "action1_1" leads into
				// the looping "action1_2" phase without going through the usual animation-finish
				// handling.
				targetThrow.isPreventAniFinishTriger = true;
				targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_2", true);
                // Uses the waveDuration that setAttackInfo stored for Action1 when this throw was
                // launched.
                targetThrow.setWaveDamageDurationRator(targetThrow.attInfos.waveDuration);
				break;
		}
	}

	#region Spine event function and targeting func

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
		base.SkillTargetSearch();
		// The base search's return value is unused. Targets come from getTeamList, limited by
		// multiAttackToSkill.
		return getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill, true);
	}


#endregion
}
