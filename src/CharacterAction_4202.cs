/*
 * Sets up a second ranged character on the same AutoActionDetecter hooks, with several differences
 * from the first. Its touch shots alternate between two spawn heights. Its Action1 spawns one
 * throw object per target, mirroring each successive object. Its skill places a single throw
 * object at one opposing creature found by FindFrontBackOtherTeam. Two fields carry state between
 * calls: touchAttackControl from one touch shot to the next, and actionDirectControl through one
 * Action1. When the skill object raises actDone, it registers the skill targets in
 * triggerEnterCreatureDic and calls stopAttFinish.
 */
using static BattleInfos;
using UnityEngine;

public class CharacterAction_4202 : AutoActionDetecter
{
	/// <summary>
	/// Steps 1, 2, 1, 2… across touch shots to pick the spawn height; it is reset from 2 to 0 just
	/// before it is incremented.
	/// </summary>
	private int touchAttackControl;

	/// <summary>
	/// The x scale sign, +1 or -1, of the next Action1 throw object; it is flipped after each
	/// spawned object.
	/// </summary>
	private float actionDirectControl = 1f;

	private void Awake()
	{
		BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		base.creatureBasic.ability.mAbility.nMoveForce = 20f;
		base.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		base.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		base.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		base.creatureBasic.ability.mAbility.nBasicRange = 650;
		actionDistance.Action1 = 700;
		// Skill1 distance is 0 here, against 800 in the other character.
		actionDistance.Skill1 = 0;
		// The throw count comes from the inherited m_iMaxEnemyCnt rather than a fixed 3.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(base.creatureBasic, base.creatureBasic.ability, m_iMaxEnemyCnt);
	}

	private void Start()
	{
		BasicStart();
	}

	private void OnEnable()
	{
		BasicOnEnable();
		StartCoroutine(UpdateRator());
	}

	private System.Collections.IEnumerator UpdateRator()
	{
		while (true)
		{
			BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D(col, activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
			if (base.creatureBasic.facingRight)
			{
				base.creatureBasic.setCreatureAddForce(new Vector2(50f, 0f));
			}
			else
			{
				base.creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f));
			}
			break;
		case EnumAction.Action1:
			// Resetting here means the first object of every Action1 uses scale +1, whatever the
			// previous Action1 ended on.
			actionDirectControl = 1f;
			break;
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			break;
		}
	}

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
			setThrowAttack(actionInfo);
			break;
		case EnumAction.Action1:
			setThrowAttack(actionInfo);
			break;
		// Unlike the other character, the skill also goes through setThrowAttack and spawns a
		// throw object.
		case EnumAction.ToSkill_1:
			setThrowAttack(actionInfo);
			break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch (action.action)
		{
		case EnumAction.toTouch:
		case EnumAction.Action1:
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
		case EnumAction.ToSkill_1:
			break;
		}
	}

	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
		case EnumAction.ToDash_Front:
			if (pStatus != EnumActionStatus.toReady1)
			{
				break;
			}
			else
			{
				Spine.Animation animation2 = base.creatureBasic.isExistAnimation(base.creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity value2;
				value2.onTime = animation2.Duration;
				value2.MaxForce = DashForce * getDashDirect(base.creatureBasic.DashKind);
				value2.MaxSpeed = DashMaxSpeed;
				value2.pastTime = 0f;
				value2.isReducing = false;
				value2.isPreventAutoStop = false;
				base.creatureBasic.setAddForceVelocity(value2);
				break;
			}
		case EnumAction.ToDash_Back:
			if (pStatus != EnumActionStatus.toReady1)
			{
				break;
			}
			else
			{
				Spine.Animation animation = base.creatureBasic.isExistAnimation(base.creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity value;
				value.onTime = animation.Duration;
				value.MaxForce = DashForce * getDashDirect(base.creatureBasic.DashKind);
				value.MaxSpeed = DashMaxSpeed;
				value.pastTime = 0f;
				value.isReducing = false;
				value.isPreventAutoStop = false;
				base.creatureBasic.setAddForceVelocity(value);
				break;
			}
		case EnumAction.toTouch:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		case EnumAction.Action1:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		case EnumAction.Action2:
		case EnumAction.Action3:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		case EnumAction.Action4:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		case EnumAction.ToSkill_1:
			switch (pStatus)
			{
			case EnumActionStatus.toReady1:
			case EnumActionStatus.toReady2:
			case EnumActionStatus.toReady3:
			case EnumActionStatus.toReady4:
			case EnumActionStatus.toReady5:
				break;
			}
			break;
		}
	}

	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo(actionInfo);
		if (!SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			return;
		}
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
		{
			ThrowObject ableThrowObj3 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(base.creatureBasic);
			Vector3 localPosition3 = base.creatureBasic.cachedTransform.localPosition;
			float absY = Mathf.Abs(localPosition3.y);
			ableThrowObj3.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			SkeletonAnimation skeletonAnimation3 = ableThrowObj3.skeletonAnimation;
			ableThrowObj3.setThrowInfos(base.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
			skeletonAnimation3.state.SetAnimation(0, "attack1_1", true);
			// Worked values: the first shot raises the counter from 0 to 1, giving a height of
			// 120+60 = 180; the second raises it to 2, giving 240; the third resets to 0 and then
			// raises to 1, giving 180 again.
			if (touchAttackControl >= 2)
			{
				touchAttackControl = 0;
			}
			float heightStep = 60f;
			touchAttackControl++;
			localPosition3.y += 120f + (float)touchAttackControl * heightStep;
			localPosition3.x += 180f * direct;
			ableThrowObj3.SetThrowTypeBasic(localPosition3, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f));
			break;
		}
		case EnumAction.Action1:
		{
			int multiAttackToAction = base.creatureBasic.ability.mAbility.multiAttackToAction1;
			// Targets come from getTeamList(false, multiAttackToAction, true); an empty list
			// spawns nothing.
			System.Collections.Generic.List<DistanceCreature> teamList = getTeamList(false, multiAttackToAction, true);
			if (teamList.Count <= 0)
			{
				break;
			}
			int targetIndex = 0;
			// The loop runs multiAttackToAction passes and wraps targetIndex, so 3 passes over
			// targets A and B hit A, B, A. A null targetCreature does not advance targetIndex, so
			// every pass after it lands on the same entry and spawns nothing.
			for (int i = 0; i < multiAttackToAction; i++)
			{
				if (targetIndex >= teamList.Count)
				{
					targetIndex = 0;
				}
				DistanceCreature distanceCreature = teamList[targetIndex];
				CreatureBasic targetCreature = distanceCreature.targetCreature;
				if (!(targetCreature == null))
				{
					ThrowObject ableThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(base.creatureBasic);
					Vector3 localPosition = base.creatureBasic.cachedTransform.localPosition;
					float absY = Mathf.Abs(localPosition.y);
					SkeletonAnimation skeletonAnimation = ableThrowObj.skeletonAnimation;
					ableThrowObj.setThrowInfos(base.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					// Each object gets only its own target in forceOnlyTarget, unlike the single
					// shared object in the other character.
					ableThrowObj.forceOnlyTarget.Add(targetCreature);
					skeletonAnimation.state.SetAnimation(0, "action1_1", false);
					localPosition = targetCreature.cachedTransform.localPosition;
					localPosition.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
					// The x scale alternates +1, -1, +1 across successive objects because
					// actionDirectControl flips after each spawn.
					ableThrowObj.SetThrowTypeBasic(localPosition, new Vector3(1f * actionDirectControl, 1f, 1f), new Vector2(0f, 0f));
					actionDirectControl *= -1f;
					targetIndex++;
				}
			}
			break;
		}
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
		{
			ThrowObject ableThrowObj2 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(base.creatureBasic);
			Vector3 localPosition2 = base.creatureBasic.cachedTransform.localPosition;
			float absY = Mathf.Abs(localPosition2.y);
			ableThrowObj2.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			// The skill object is placed at the creature returned by FindFrontBackOtherTeam(true),
			// with y set to GroundThrowBasicY; when it returns null, setThrowInfos and
			// SetThrowTypeBasic are not called.
			CreatureBasic creatureBasic = FindFrontBackOtherTeam(true);
			if (!(creatureBasic == null))
			{
				SkeletonAnimation skeletonAnimation2 = ableThrowObj2.skeletonAnimation;
				ableThrowObj2.setThrowInfos(base.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				skeletonAnimation2.state.SetAnimation(0, "skill", false);
				skeletonAnimation2.IgnoreTimeScale = true;
				// The effect copies the caster's renderer sortingOrder so it draws at the caster's
				// layer.
				skeletonAnimation2.cachedRenderer.sortingOrder = base.creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder;
				localPosition2 = creatureBasic.cachedTransform.localPosition;
				localPosition2.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
				ableThrowObj2.SetThrowTypeBasic(localPosition2, new Vector3(1f, 1f, 1f), new Vector2(0f, 0f));
			}
			break;
		}
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		EnumAction action = actionInfo.action;
		if (action == EnumAction.ToSkill_1)
		{
			setAttFinish(new Vector2(0f, 0f), new Vector2(0f, 0f), false, 0.1f);
		}
	}

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo);
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150f;
			throwInfos.ThrowSizeY = 120f;
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
			throwInfos.ThrowCenterY = 0f;
			throwInfos.ThrowExRadious = 0f;
			throwInfos.isArrowAngle = true;
			break;
		case EnumAction.Action1:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			throwInfos.ThrowSizeX = 200f;
			throwInfos.ThrowSizeY = 200f;
			throwInfos.ThrowCenterX = 0f;
			throwInfos.ThrowCenterY = 100f;
			throwInfos.ThrowExRadious = 0f;
			throwInfos.isDontGroundTrigerAble = true;
			break;
		case EnumAction.ToSkill_1:
			base.creatureBasic.setShake(1f, 35f, 1f);
			if (actionInfo.trigeredDoneCount == base.creatureBasic.attackDoneCount.skill1)
			{
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 350f;
				attInfos.addForceToY = 350f;
				attInfos.isDownAttack = true;
				// On the qualifying skill hit only, the level option from CheckEtcOptionLevelInfo
				// for this action is appended to etcOptionList.
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(base.creatureBasic, actionInfo.action));
			}
			break;
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
			break;
		}
	}

	private void setAttEffect(NoteActionInfo actionInfo)
	{
		switch (actionInfo.action)
		{
		case EnumAction.Action1:
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:
		case EnumAction.ToSkill_1:
			break;
		}
	}

	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent, targetThrow);
		// The reaction depends on the throw object's own action. toTouch objects get no extra
		// handling here.
		switch (targetThrow.throwAction.action)
		{
		case EnumAction.Action1:
			if (strEvent != null && strEvent == "actDone")
			{
				targetThrow.setTriggerOff();
				targetThrow.setTriggerOn();
			}
			break;
		case EnumAction.ToSkill_1:
			// On actDone from the skill object, each creature in skillRangeTargetList has its
			// CreatureCol entered in triggerEnterCreatureDic with the throw's action;
			// stopAttFinish(true) is called only after that.
			if (strEvent != null && strEvent == "actDone")
			{
				for (int i = 0; i < skillRangeTargetList.Count; i++)
				{
					triggerEnterCreatureDic.Add(skillRangeTargetList[i].targetCreature.CreatureCol, targetThrow.throwAction);
				}
				creatureBasic.actionDector.stopAttFinish(true);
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

	public override System.Collections.Generic.List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch();
		// The same search as the other character but with 300 as the second argument, and again
		// only the skillRangeTargetList field is returned.
		getOtherTeamNearOrderList(base.creatureBasic.ability.mAbility.multiAttackToSkill, 300, true);
		return skillRangeTargetList;
	}
}
