/*
 * Sets up and runs one ranged character type on top of AutoActionDetecter. Awake sets its body,
 * attack type, movement stats and action distances, and prepares throw objects; OnEnable starts a
 * loop that calls BasicUpdate each frame. The base class calls the overridden ready, start, done
 * and finish hooks as an action moves through its phases. In the done phase, the basic touch
 * attack fires a projectile, Action1 applies buffs or debuffs to two target groups, and ToSkill_1
 * hits targets in skill range. setAttackInfo fills the shared attInfos and throwInfos, which both
 * projectiles and direct hits read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAction_7301 : AutoActionDetecter {

	public CharacterAction_7301()
	{
	}

	void Awake ()
	{
		base.BasicAwake (new Vector2 (200f, 230f), new Vector2 (0f, 0f));

		BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		this.creatureBasic.ability.mAbility.nBasicRange = 650;

		// Action1 is chosen at 600, inside the basic range of 650 set above; the skill reaches
		// 800, up to a maximum of 1000.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;
		actionDistance.SkillMaxRange = 1000;

		// Registers throw objects for this creature; setThrowAttack later asks PrefabManager for
		// one with getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic (this.creatureBasic, this.creatureBasic.ability, 3, true);
	}

	// Use this for initialization
	void Start ()
	{
		base.BasicStart ();
	}

	void OnEnable ()
	{
		BasicOnEnable ();
		// Unity stops a coroutine when its GameObject is deactivated, so each enable starts one
		// fresh update loop.
		StartCoroutine (UpdateRator ());
	}

	IEnumerator UpdateRator ()
	{
		// yield return null resumes on the next frame, so BasicUpdate runs once per frame while
		// the object is active.
		while (true) {
			base.BasicUpdate ();
			yield return null;
		}
	}

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    void OnTriggerEnter2D (Collider2D col)
	{
		// Passes the current action so the base class can match the collision to whatever action
		// is running.
		base.ActionTriggerEnter2D (col, this.activeAction);
	}

	/// <summary>
	/// Calls the base first, then rebuilds attInfos for this action, so the damage applied next
	/// uses this character's per-action values.
	/// </summary>
	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);
		setAttackInfo (actionInfo);
		colCreature.setDamaged (attInfos, true);
	}

	public override void BasicActionStartFunc (NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		setAttEffect (actionInfo);
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			// At the start of a touch attack, the creature is pushed 50 units toward the side it
			// faces.
			if (creatureBasic.facingRight == true) {
				creatureBasic.setCreatureAddForce (new Vector2 (50f, 0f), true, 1, 0f);
			} else {
				creatureBasic.setCreatureAddForce (new Vector2 (-50f, 0f), true, 1, 0f);
			}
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

	/// <summary>
	/// Effects are applied here, when an action completes, not when it starts.
	/// </summary>
	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			// The touch attack's projectile is launched only once the action is done.
			setThrowAttack (actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			// Each group's size comes from GetEtcTargetCount for slot 1 or 2 of Action1. The same
			// slot number goes to AddBuffDebuffTarget, so each group receives its own effect
			// entry.
			List<DistanceCreature> enemys = getTeamList (true, GetEtcTargetCount(BattleInfos.EnumAction.Action1,1), true, true);
			for (int i = 0; i < enemys.Count; i++) {
				AddBuffDebuffTarget(enemys [i].targetCreature, actionInfo.action, 1);
			}
			List<DistanceCreature> enemys2 = getTeamList (true, GetEtcTargetCount(BattleInfos.EnumAction.Action1,2), true, true);
			for (int i = 0; i < enemys2.Count; i++) {
				AddBuffDebuffTarget(enemys2 [i].targetCreature, actionInfo.action, 2);
			}
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			// The skill hits the targets found for its range when it completes.
			SetSkillRangeTargetAttack (actionInfo);
			break;
		}
	}

	public override void BasicActionFinishFunc (NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);
		switch (action.action) {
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

	/// <summary>
	/// Only the two dash actions do work here. Both act only on toReady1, so each dash applies its
	/// force once.
	/// </summary>
	public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action) {
		case BattleInfos.EnumAction.ToDash_Front:
			if (pStatus != BattleInfos.EnumActionStatus.toReady1) {
				return;
			}
			Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
			AddForceVelocity addForce;
			// The force lasts exactly as long as the dash animation.
			addForce.onTime = anim.Duration;

			// Front and back dashes use the same formula; the sign of the force comes from
			// getDashDirect for the creature's DashKind.
			addForce.MaxForce = DashForce * getDashDirect ( creatureBasic.DashKind );
			addForce.MaxSpeed = DashMaxSpeed;
			addForce.pastTime = 0f;
			// AddForceVelocity is a struct declared without new, so every field must be assigned
			// before it is passed. A new field needs a line in both dash cases.
			addForce.isReducing = false;
			addForce.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity (addForce);

			break;

		case BattleInfos.EnumAction.ToDash_Back:
			if (pStatus != BattleInfos.EnumActionStatus.toReady1) {
				return;
			}	
			Spine.Animation anim1 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
			AddForceVelocity addForce1;
			addForce1.onTime = anim1.Duration;
			addForce1.MaxForce = DashForce * getDashDirect ( creatureBasic.DashKind );
			addForce1.MaxSpeed = DashMaxSpeed;
			addForce1.pastTime = 0f;
			addForce1.isReducing = false;
			addForce1.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity (addForce1);
			break;

		case BattleInfos.EnumAction.toTouch:
			switch (pStatus) {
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
			switch (pStatus) {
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
		break;
		case BattleInfos.EnumAction.Action3:
			switch (pStatus) {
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

		switch (pStatus) {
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

		switch (pStatus) {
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

	void setAttColinder (NoteActionInfo actionInfo)
	{
		BasicAttColinder ();
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			break;
		case BattleInfos.EnumAction.Action1:
			setAttFinish (new Vector2 (700f, 400f), new Vector2 (550f, 200f), false, 0.1f);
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

	/// <summary>
	/// Every call first resets the attack data through BasicAttackInfo with a multiplier of 1, then
	/// applies per-action overrides. It is called both for direct hits and before building a
	/// projectile.
	/// </summary>
	void setAttackInfo (NoteActionInfo actionInfo)
	{
		BasicAttackInfo (actionInfo, 1f);
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;		
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150f;
			throwInfos.ThrowSizeY = 120f;
			// The hit box is shifted forward by a fifth of its width: 150 × 0.2 = 30 units.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
			throwInfos.ThrowCenterY = 0f;
			throwInfos.ThrowExRadious = 0f;
			throwInfos.isArrowAngle = true;
			break;
		case BattleInfos.EnumAction.Action1:
			// Action1 hits push the target 200 on X. The shake runs each time setAttackInfo is
			// called for Action1.
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 200f;
			creatureBasic.setShake (0.3f, 10f, 1f, false);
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

	/// <summary>
	/// Does nothing when no PrefabManager instance exists.
	/// </summary>
	void setThrowAttack (NoteActionInfo actionInfo)
	{
		// Must run before setThrowInfos, which hands the freshly filled attInfos and throwInfos to
		// the projectile.
		setAttackInfo (actionInfo);
		if (SingleInstance<PrefabManager>.IsInstanceNotNull () == true) {
			ThrowObject anyThrow = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
			Vector3 vThrowPos = creatureBasic.cachedTransform.localPosition;
			float fheightValue = Mathf.Abs(vThrowPos.y);
			anyThrow.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			switch (actionInfo.action) {
			case BattleInfos.EnumAction.toTouch:
				SkeletonAnimation skel = anyThrow.skeletonAnimation;
					anyThrow.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				skel.state.SetAnimation (0, "attack1_1", true);

				// With direct at 1, the projectile starts 180 ahead and 170 up and moves at (350,
				// 30). A direct of -1 mirrors both x values.
				vThrowPos.y += 170f;
				vThrowPos.x += 180 * this.direct;
				anyThrow.SetThrowTypeBasic (vThrowPos, new Vector3(1f,1f,1f), new Vector2(350f * this.direct, 30f), true, 1.4f, 0);
				break;
			case BattleInfos.EnumAction.Action1:
				SkeletonAnimation skel1 = anyThrow.skeletonAnimation;

				anyThrow.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				skel1.state.SetAnimation (0, "action1_1", true);

				vThrowPos.y += 170f;
				vThrowPos.x += 180 * this.direct;
				anyThrow.SetThrowTypeBasic (vThrowPos, new Vector3(1f,1f,1f), new Vector2(350f * this.direct, 30f), true, 1.4f, 0);
				break;

			}
		}
	}

	void setAttEffect (NoteActionInfo actionInfo)
	{
		return;
	}

	public void ListenPhysicObjectTrigger (GameObject detectedObject, int triggerCount)
	{
		if (triggerCount != 1) {
			return;
		}
	}

	public override void BasicSkillEventFunc (string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}

	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);

		switch (pAction.action)
		{
		case BattleInfos.EnumAction.toTouch:
			break;		
		}
	}

	/// <summary>
	/// Skill targets come from getOtherTeamFarOrderList, limited to multiAttackToSkill creatures,
	/// rather than from the base method's list.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch ()
	{

		base.SkillTargetSearch ();

		return this.getOtherTeamFarOrderList (this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
