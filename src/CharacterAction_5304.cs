/*
 * Runs one ranged battle character on top of AutoActionDetecter. Awake sets its size, attack type,
 * movement and range values and prepares the effect and throw pools in PrefabManager, and OnEnable
 * starts a loop that calls BasicUpdate every frame. The action hooks are overrides that each
 * receive the running NoteActionInfo. When an action completes, toTouch fires a pooled projectile,
 * Action1 applies a buff or debuff and plays an effect on each target, and ToSkill_1 hands off to
 * SetSkillRangeTargetAttack. Every hit goes through setTargetAttack, which rebuilds attInfos for
 * that action before damage is applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_5304 : AutoActionDetecter
{
	#region UnityBasedFunction

	void Awake ()
	{
		BasicAwake (new Vector2 (140f, 270f), new Vector2 (0f, 0f));

		BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;

		creatureBasic.ability.mAbility.nBasicRange = 500;
		actionDistance.Action1 = 1000;
		actionDistance.Skill1 = 900;
		actionDistance.SkillMaxRange = 900;

		// Unity runs Awake before OnEnable, so both pools are ready before the update loop below
		// can start acting.
		SingleInstance<PrefabManager>.Instance.InitEffectDic (creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt, null, null);
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 3, true);

	}

	void Start ()
	{
		BasicStart ();
	}

	void OnEnable ()
	{
		BasicOnEnable ();

		// The loop never exits on its own. Each yield return null resumes it on the next frame, so
		// BasicUpdate runs once per frame while the coroutine is alive.
		StartCoroutine (UpdateRator ());
	}

	IEnumerator UpdateRator ()
	{
		while (true) {
			BasicUpdate ();

			yield return null;
		}
	}

	#endregion //UnityBasedFunction

	//-----------------------------------------Collider Base function

	public void setAutoDetecterRange (int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{

	}

	void OnTriggerEnter2D (Collider2D col)
	{
		// Passes the collider together with whichever action is active at this moment, so the same
		// contact can count for different actions.
		ActionTriggerEnter2D (col, activeAction); 
	}

	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);

		// attInfos is shared state, so it is rebuilt for this action right before setDamaged reads
		// it. Otherwise the hit would carry settings left over from the last action that filled
		// it.
		setAttackInfo (actionInfo);
		colCreature.setDamaged (attInfos, true);
	}

	//---------------------------------------Action Function

	public override void BasicActionStartFunc (NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		setAttEffect (actionInfo);

		switch (actionInfo.action) {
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

	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		EnumAction action = actionInfo.action;
		switch (action) {
		case EnumAction.toTouch:
			// The basic touch attack does no direct hit check. setThrowAttack launches a
			// projectile, which later delivers the hit.
			setThrowAttack (actionInfo);
			break;
		case EnumAction.Action1:
			// The returned list is sized by multiAttackToAction1. A null result skips the whole
			// loop, so no buff and no effect is applied.
			List<DistanceCreature> targetCreature = getTeamList (false, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);
			if (targetCreature != null) {
				for (int ii = 0; ii < targetCreature.Count; ii++) {
					CreatureBasic creature = targetCreature [ii].targetCreature;
					// The buff or debuff is applied before the PrefabManager check, so targets
					// still receive it when no effect can be spawned.
					AddBuffDebuffTarget (creature, actionInfo.action, 1);

					if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
						EffectObject throwObjComponent = SingleInstance<PrefabManager>.Instance.getAbleEffectObj (creatureBasic);
						// Pooled effect objects are reused, so scale is set back to 1 on every
						// spawn and this effect is never mirrored.
						throwObjComponent.cachedTransform.localScale = new Vector3 (1f, 1f, 1f);
						SkeletonAnimation skeleton = throwObjComponent.effectSkeleton;
						throwObjComponent.setThrowForEffect (creatureBasic, actionInfo.action, creature, 0, false);

						// Plays once with loop set to false, so the effect does not repeat on the
						// target.
						skeleton.state.SetAnimation (0, "action1_1", false);
						Vector3 pos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos (creature);

						// Set after setThrowForEffect, so the effect ends up on the target's pivot
						// whatever position that call gave it.
						throwObjComponent.cachedTransform.localPosition = pos;
					}
				}
			}

			break;
		case EnumAction.Action2:
			break;
		case EnumAction.Action3:

			break;
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:

			// The skill's hits come from SetSkillRangeTargetAttack, using the targets that
			// SkillTargetSearch at the end of this class returns.
			SetSkillRangeTargetAttack (actionInfo);
			break;
		}
	}

	public override void BasicActionFinishFunc (NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

		switch (action.action) {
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


	public override void BasicActionReadyFunc (NoteActionInfo action, EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);
		switch (action.action) {
		case EnumAction.ToDash_Front:
			{
				// The dash force is added only at toReady1. Every other ready status returns at
				// once, so one dash never stacks force twice.
				if (pStatus != EnumActionStatus.toReady1)
					return;

				Spine.Animation animation = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

				// The local is assigned field by field with no new, which the language allows only
				// for a struct whose fields are all set before use. Every field must therefore be
				// filled before the setAddForceVelocity call.
				AddForceVelocity forceVelocity;
				// The push lasts exactly as long as the dash animation, and its sign comes from
				// getDashDirect applied to DashKind.
				forceVelocity.onTime = animation.Duration;
				forceVelocity.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				forceVelocity.MaxSpeed = DashMaxSpeed;
				forceVelocity.pastTime = 0;
				forceVelocity.isReducing = false;
				forceVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (forceVelocity);
			}
			break;
		case EnumAction.ToDash_Back:
			{
				if (pStatus != EnumActionStatus.toReady1)
					return;

				Spine.Animation animation = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);

				AddForceVelocity forceVelocity;
				forceVelocity.onTime = animation.Duration;
				// The back dash uses the same direction formula as the front dash. Only the
				// animation that sets the duration differs.
				forceVelocity.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				forceVelocity.MaxSpeed = DashMaxSpeed;
				forceVelocity.pastTime = 0;
				forceVelocity.isReducing = false;
				forceVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (forceVelocity);
			}
			break;
		case EnumAction.toTouch:
			{
				switch (pStatus) {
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
			}
			break;
		case EnumAction.Action1:
			{
				switch (pStatus) {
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
			}
			break;
		case EnumAction.Action2:
			{
			}
			break;
		case EnumAction.Action3:
			{
				switch (pStatus) {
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
			}
			break;
		case EnumAction.Action4:
			{
				switch (pStatus) {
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
			}
			break;
		case EnumAction.ToSkill_1:
			{
				switch (pStatus) {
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
			}
			break;
		}
	}


	//----------------------------------------------Custom Action Function

	#region Custom Function

	void setAttColinder (NoteActionInfo actionInfo)
	{
		
		BasicAttColinder ();
		switch (actionInfo.action) {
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

	void setAttackInfo (NoteActionInfo actionInfo)
	{
		// BasicAttackInfo builds the shared attack data first. The cases below then override only
		// the fields that differ for each action.
		BasicAttackInfo (actionInfo);
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

				// The projectile has a 150 by 150 hit box centred on itself with no extra radius,
				// and the HIT_ONE kind is set.
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;

				throwInfos.ThrowSizeX = 150f;
				throwInfos.ThrowSizeY = 150f;
				throwInfos.ThrowCenterX = 0f;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0f;
			}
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
			{
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				// The extra option and the screen shake are added only when trigeredDoneCount is
				// 1. Later triggers of the same skill hit without them.
				if (actionInfo.trigeredDoneCount == 1) {
					attInfos.etcOptionList.Add (SingleInstance<BattleDataManager>.Instance.
						CheckEtcOptionLevelInfo (creatureBasic, actionInfo.action, 1));
					creatureBasic.setShake (1f, 30f, 1f, true);
				}
			}
			break;
		}
	}


	void setThrowAttack (NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos must be filled before setThrowInfos hands them to the
		// projectile.
		setAttackInfo (actionInfo);

		// No projectile is fired when the PrefabManager singleton does not exist. attInfos has
		// still been rebuilt at that point.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
			ThrowObject throwObjComponent = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);

			Vector3 startPos = creatureBasic.cachedTransform.localPosition;

			float posYFromBase = Mathf.Abs (startPos.y);

			throwObjComponent.thisTransform.localScale = new Vector3 (1f, 1f, 1f);

			switch (actionInfo.action) {
			case EnumAction.toTouch:
				{
					SkeletonAnimation throwSkel = throwObjComponent.skeletonAnimation;
					throwObjComponent.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					throwSkel.state.SetAnimation (0, "attack1_1", true);

					// Spawn offset example from a creature at (0, 0): direct = 1 gives (180, 170),
					// and direct = -1 gives (-180, 170).
					startPos.y += 170f;
					startPos.x += 180f * direct;
					// X scale is -direct, which mirrors the sprite against facing. The velocity is
					// 350 * direct on x and 0 on y, so the shot flies straight ahead.
					throwObjComponent.SetThrowTypeBasic (startPos, new Vector3 (direct * -1, 1f, 1f), 
						new Vector2 (350f * direct, 0f), true, 1f);
				}
				break;
			}
		}
	}

	void setAttEffect (NoteActionInfo actionInfo)
	{
		switch (actionInfo.action) {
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


	public void ListenPhysicObjectTrigger (GameObject detectedObject, int triggerCount)
	{
		switch (triggerCount) {
		case 1:
			{
			}
			break;
		}
	}

	#endregion //==================================Custom Function

	//----------------------------------------------Skill

	public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent, targetThrow);
	}

	public override void BasicSkillEventFunc (string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}

	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}

	public override List<DistanceCreature> SkillTargetSearch ()
	{
		base.SkillTargetSearch ();

		// The list from the base call is discarded. Skill targets are the nearest creatures of the
		// other team, capped by multiAttackToSkill.
		return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill);
	}
}
