/*
 * Runs a second ranged battle character on AutoActionDetecter with the same setup and hook
 * structure as its sibling. It adds two long-running coroutines. WalkEffectRator drops a run
 * effect each time the grounded creature has moved far enough. ActionEffectRator plays Action1 as
 * five effects stepping forward from where the action began, and sets up the hit area partway
 * through the sequence. setTargetAttack rebuilds attInfos before each hit, and toTouch fires a
 * pooled projectile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_5305 : AutoActionDetecter
{
	int randDetectCount = 0;
	#region UnityBasedFunction

	void Awake ()
	{
		BasicAwake (new Vector2 (140f, 290f), new Vector2 (0f, 0f));

		BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;

		creatureBasic.ability.mAbility.nBasicRange = 650;
		actionDistance.Action1 = 700;
		actionDistance.Skill1 = 700;
		actionDistance.SkillMaxRange = 0;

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

		StartCoroutine (UpdateRator ());
		// Started by name string, unlike UpdateRator, so it can be stopped with the same name. It
		// keeps running every 0.15 seconds for as long as the coroutine lives.
		StartCoroutine ("WalkEffectRator");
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
		ActionTriggerEnter2D (col, activeAction); 
	}

	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);

		// Rebuilds the shared attInfos for this action before setDamaged reads it.
		setAttackInfo (actionInfo);
		colCreature.setDamaged (attInfos, true);
	}

	void setAttackInfo (NoteActionInfo actionInfo)
	{
		BasicAttackInfo (actionInfo);
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;

				throwInfos.ThrowSizeX = 150f;
				throwInfos.ThrowSizeY = 120f;
				// The centre x offset is derived from the width: 150 * 0.2 = 30.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0f;
				throwInfos.ThrowExRadious = 0f;
				throwInfos.isArrowAngle = true;
			}
			break;
		case EnumAction.Action1:
			{
				// Action1 hits with basic force, 100 on each axis, and isDownAttack is set.
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 100f;
				attInfos.addForceToY = 100f;
				attInfos.isDownAttack = true;

				// Only the first trigger adds the extra option and the lighter shake of 15.
				if (actionInfo.trigeredDoneCount == 1) {
					attInfos.etcOptionList.Add (SingleInstance<BattleDataManager>.Instance.
						CheckEtcOptionLevelInfo (creatureBasic, actionInfo.action, 1));
					creatureBasic.setShake (1f, 15f, 1f, true);
				}
			}
			break;
		case EnumAction.ToSkill_1:
			{
				// The skill shakes on every call, unlike Action1. The extra option is still added
				// only on the first trigger.
				creatureBasic.setShake (1f, 35f, 1f, true);
				if (actionInfo.trigeredDoneCount == 1) {
					attInfos.etcOptionList.Add (SingleInstance<BattleDataManager>.Instance.
						CheckEtcOptionLevelInfo (creatureBasic, actionInfo.action, 1));
				}
			}
			break;
		}
	}

	void setAttColinder (NoteActionInfo actionInfo)
	{

		// Only Action1 adds a finishing hit area through setAttFinish. Any other action gets just
		// the BasicAttColinder setup.
		BasicAttColinder ();
		switch (actionInfo.action) {
		case EnumAction.Action1:
			{
				setAttFinish (new Vector2 (1000f, 200f), new Vector2 (500f, 100f), false, 0.1f);
			}
			break;
		}
	}

	//---------------------------------------Action Function

	public override void BasicActionStartFunc (NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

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

		switch (actionInfo.action) {
		case EnumAction.toTouch:
			setThrowAttack (actionInfo);
			break;
		case EnumAction.Action1:
			// Started by name with actionInfo as the single argument. Action1's hit area and
			// effects appear over time inside ActionEffectRator, not here.
			StartCoroutine ("ActionEffectRator", actionInfo);

			break;
		case EnumAction.ToSkill_1:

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
				if (pStatus != EnumActionStatus.toReady1)
					return;

				Spine.Animation animation = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

				AddForceVelocity forceVelocity;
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
	void setThrowAttack (NoteActionInfo actionInfo)
	{
		// Fills attInfos and throwInfos before setThrowInfos passes them to the projectile.
		setAttackInfo (actionInfo);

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

					// Spawns 210 up and 180 forward. Example: direct = -1 from (0, 0) gives (-180,
					// 210).
					startPos.y += 210f;
					startPos.x += 180f * direct;
					// Unlike the sibling character, the scale stays (1, 1, 1) and is not mirrored.
					// The velocity rises slightly, 30 on y against 350 * direct on x.
					throwObjComponent.SetThrowTypeBasic (startPos, new Vector3 (1f, 1f, 1f), 
						new Vector2 (350f * direct, 30f), true, 1.4f);
				}
				break;
			}
		}
	}

	IEnumerator ActionEffectRator (NoteActionInfo actionInfo)
	{
		// The start point is captured once, so moving during the sequence does not shift the row
		// of effects.
		Vector3 startPos = creatureBasic.cachedTransform.localPosition;
		float addDistance = 200f;
		// ii runs from 1 to 5, placing effects 200, 400, 600, 800 and 1000 units ahead along
		// direct. The hit area is set just before the fourth effect, at 800 ahead.
		for (int ii = 1; ii < 6; ii++) {
			if (ii == 4) {
				setAttColinder (actionInfo);
			}

			if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
				EffectObject throwObjComponent = SingleInstance<PrefabManager>.Instance.getAbleEffectObj (creatureBasic);
				SkeletonAnimation skeleton = throwObjComponent.effectSkeleton;
				throwObjComponent.setThrowForEffect (creatureBasic, EnumAction.Action1, null);
				skeleton.state.SetAnimation (0, "action1_1", false);
				throwObjComponent.cachedTransform.localPosition = startPos + new Vector3 (addDistance * ii
					* direct, 0f, 0f);
				throwObjComponent.cachedTransform.localScale = new Vector3 (direct * -1f, 1f, 1f);
				// The 0.15 second wait sits inside the PrefabManager check. With no manager, the
				// loop finishes in one frame, and setAttColinder still runs at ii == 4.
				yield return new WaitForSeconds (0.15f);
			}
		}
		yield return null;
	}

	IEnumerator WalkEffectRator ()
	{
		// prevPos starts at the origin, so the first run effect appears once the ground position
		// is more than 170 units from it.
		Vector3 prevPos = new Vector3 ();
		while (true) {
			yield return new WaitForSeconds (0.15f);
			// Skips the check while the creature is missing, dead or off the ground, so no effect
			// spawns in the air.
			if (creatureBasic != null && !creatureBasic.IsDead && creatureBasic.isStandGrounded) {
				Vector3 pos = creatureBasic.cachedTransform.localPosition;
				// y is zeroed on both points, so only ground movement counts toward the 170
				// threshold.
				pos.y = 0f;
				float distance = Vector3.Distance (prevPos, pos);
				// Example: prevPos x at 0 and a move to x 200 gives a distance of 200, over 170.
				// An effect spawns and prevPos becomes x 200.
				if (distance > 170f) {
					prevPos = creatureBasic.cachedTransform.localPosition;
					prevPos.y = 0f;
					if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
						EffectObject throwObjComponent = SingleInstance<PrefabManager>.Instance.getAbleEffectObj (creatureBasic);
						SkeletonAnimation skeleton = throwObjComponent.effectSkeleton;
						throwObjComponent.setThrowForEffect (creatureBasic, EnumAction.Action1, null);
						skeleton.state.SetAnimation (0, "run_effect1", false);
						// The effect takes the creature's full position, including y, although y
						// was ignored when measuring the distance.
						throwObjComponent.cachedTransform.localPosition = creatureBasic.cachedTransform.localPosition;
						throwObjComponent.cachedTransform.localScale = new Vector3 (direct * -1f, 1f, 1f);
					}
				}
			}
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

		// Discards the base result and targets the nearest creatures of the other team, capped by
		// multiAttackToSkill.
		return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill);
	}
}
