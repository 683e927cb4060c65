/*
 * Sets up one melee creature on top of AutoActionDetecter. Awake fixes its body size, attack type,
 * movement limits and action ranges, and OnEnable starts a loop that calls BasicUpdate every
 * frame. The overridden hooks handle each action phase: the ready phase adds dash forces, the
 * start phase pushes toTouch forward, and the done phase builds attack colliders or a skill range
 * attack. setTargetAttack fills the shared attInfos and applies it to the creature that was hit.
 * setAttColinder and setAttackInfo each call a base reset first and then overwrite only the
 * per-action values, so nothing from the previous action carries over.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_5102 : AutoActionDetecter
{
	public CharacterAction_5102() { }

	private void Awake()
	{
		//크리쳐 행동 정보 초기화 ------------------------------------------- start
		BasicAwake (new Vector2(250f, 320f), new Vector2(0f, 0f));

		// The attack type is melee with a count of 1, and its minimum distance comes from the
		// BattleDataManager singleton rather than from a local constant.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

		//크리쳐 행동 정보 초기화 ------------------------------------------- end
		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;

		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 100;

		// Action1 and Skill1 both use a distance of 200, while SkillMaxRange allows the skill to
		// reach as far as 500.
		actionDistance.Action1 = 200;
		actionDistance.Skill1 = 200;

		actionDistance.SkillMaxRange = 500;
	}

	void Start()
	{
		BasicStart ();
	}

	void OnEnable()
	{
		BasicOnEnable ();
		// Deactivating the GameObject stops its coroutines, so each activation starts a fresh
		// update loop.
		StartCoroutine (UpdateRator ());
	}

	IEnumerator UpdateRator()
	{
		// The loop never exits by itself; yield return null resumes it on the next frame, so
		// BasicUpdate runs once per frame.
		while(true)
		{
			BasicUpdate ();

			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{

	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Passing the current activeAction lets the base class judge the contact against whatever
		// action is playing right now.
		ActionTriggerEnter2D (col, activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);

		// Order matters here: attInfos is rebuilt for this action after the base call, and only
		// then handed to setDamaged, so the target never receives stale values.
		setAttackInfo (actionInfo);

		colCreature.setDamaged (attInfos);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		setAttEffect (actionInfo);

		switch (actionInfo.action)
		{
		case EnumAction.toTouch:


			// The push is 50 along x in the facing direction, for example -50 when the creature
			// faces left.
			if (creatureBasic.facingRight)
				creatureBasic.setCreatureAddForce (new Vector2 (50f, 0f), true, 1);
			else
				creatureBasic.setCreatureAddForce (new Vector2 (-50f, 0f), true, 1);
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

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
			// toTouch and Action1 open a hit box when they finish, while ToSkill_1 hits through
			// SetSkillRangeTargetAttack instead of a collider.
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
			SetSkillRangeTargetAttack(actionInfo);
			break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

		switch (action.action)
		{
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

	//행동 준비
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action)
		{
		case EnumAction.ToDash_Front:

			// Only toReady1 adds the dash force and every other ready status returns early, so
			// each dash receives its impulse once.
			if (pStatus != EnumActionStatus.toReady1)
				return;

			Spine.Animation anim_dash_front = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

			AddForceVelocity newForce_dash_front;
			// The force lasts exactly as long as the dash animation, so its length follows the
			// animation's Duration.
			newForce_dash_front.onTime = anim_dash_front.Duration;
			// The direction sign comes from getDashDirect on DashKind, not from the action, which
			// is why the back dash below is built the same way.
			newForce_dash_front.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
			newForce_dash_front.MaxSpeed = DashMaxSpeed;
			newForce_dash_front.pastTime = 0f;
			newForce_dash_front.isReducing = false;
			newForce_dash_front.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity (newForce_dash_front);
			break;
		case EnumAction.ToDash_Back:
			if (pStatus != EnumActionStatus.toReady1)
				return;

			Spine.Animation anim_dash_back = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);

			AddForceVelocity newForce_dash_back;
			newForce_dash_back.onTime = anim_dash_back.Duration;
			newForce_dash_back.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
			newForce_dash_back.MaxSpeed = DashMaxSpeed;
			newForce_dash_back.pastTime = 0f;
			newForce_dash_back.isReducing = false;
			newForce_dash_back.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity (newForce_dash_back);
			break;

		case EnumAction.toTouch:

			switch (pStatus)
			{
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

			switch (pStatus)
			{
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

			switch (pStatus)
			{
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
			switch (pStatus)
			{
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
			switch (pStatus)
			{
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

	//어택콜라이더 설정
	void setAttColinder(NoteActionInfo actionInfo)
	{
		// BasicAttColinder resets the collider before setAttFinish sets new values. toTouch and
		// Action1 share 350x400 but differ in the second x value, 105 against 375. ToSkill_1
		// widens the first value to 500 with 275 as the second x value.
		BasicAttColinder ();

		switch(actionInfo.action)
		{
		case EnumAction.toTouch:
			setAttFinish (new Vector2 (350f, 400f), new Vector2(105.00001f, 200f), false);
			break;
			
		case EnumAction.Action1:
			setAttFinish (new Vector2 (350f, 400f), new Vector2(375f, 200f), false);
			break;
		case EnumAction.Action2:
			break;
		case EnumAction.Action3:
			break;
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			setAttFinish (new Vector2 (500f, 400f), new Vector2(275f, 200f), false);
			break;
		}

	}
	
	//어택 정보
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		//정보 초기화
		BasicAttackInfo (actionInfo);

		// BasicAttackInfo has already reset attInfos, so actions left empty here hit with only the
		// base values.
		switch (actionInfo.action)
		{
		case EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 150f;
			break;
			
		case EnumAction.Action1:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			// Action1 pushes harder than toTouch, 200 against 150, and also calls setShake.
			attInfos.addForceToX = 200f;

			creatureBasic.setShake(0.3f, 10f, 1f, false);
			break;
		case EnumAction.Action2:
			break;
		case EnumAction.Action3:
			break;
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:

			// Only the first done trigger of the skill adds the extra option and the strong shake.
			// A second trigger, for example, keeps only the reset values.
			if (actionInfo.trigeredDoneCount != 1)
				break;

			// The option's level is looked up for this creature and this action on every
			// qualifying hit.
			attInfos.etcOptionList.Add (SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo (creatureBasic, actionInfo.action));

			creatureBasic.setShake (1.0f, 30f, 1f, true);
			break;
		}
	}

	void setAttEffect(NoteActionInfo actionInfo)
	{
		// No action sets an effect here, even though BasicActionStartFunc calls this method on
		// every start.
		switch (actionInfo.action)
		{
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

	/// <summary>
	/// 오브젝트, 오브젝트-몬스터 충돌시 감지 함수
	/// </summary>
	/// <param name="detectedObject">Detected object.</param>
	/// <param name="triggerCount">Trigger count.</param>
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		switch(triggerCount)
		{
		case 1:
			break;
		}
	}



	/// <summary>
	/// 스킬 이벤트 함수
	/// </summary>
	/// <param name="strEvent">String event.</param>
	public override void BasicSkillEventFunc (string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}

	/// <summary>
	/// 다른 행동 이벤트 함수
	/// </summary>
	/// <param name="pAction">Action.</param>
	/// <param name="strEvent">String event.</param>
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}

	/// <summary>
	/// 조인 게이지 스킬
	/// </summary>
	/// <returns>The join skill target search.</returns>
	public override List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch ();

		// The base search result is discarded, and the list returned is the nearest other-team
		// creatures, requested with the count multiAttackToSkill.
		return base.getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
