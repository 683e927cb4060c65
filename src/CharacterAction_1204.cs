/*
 * Gives one combat character its stats, per-frame update loop and attacks on top of
 * AutoActionDetecter. Awake writes fixed movement, range and action-distance values into
 * creatureBasic's ability and then sets up the throw-object pool, and OnEnable starts a coroutine
 * that calls BasicUpdate every frame. Each overridden action callback calls its base version first
 * and then adds per-action work. Most of that work happens when an action is done: toTouch and
 * Action1 launch a pooled throw object, and ToSkill_1 goes to SetSkillRangeTargetAttack.
 * setAttackInfo refills the inherited attInfos and throwInfos for the current action, so it runs
 * before those fields are handed to a throw or a damaged target. Action1's thrown object later
 * reports "action1_2_finish", and that switches it into a looping wave-damage phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_1204 : AutoActionDetecter {
    public CharacterAction_1204() {
    }
    /// <summary>
    /// Starts at 1 and is negated after every ToSkill_1 throw in setThrowAttack, so the sign of
    /// that throw's random height offset alternates: +, -, +, and so on.
    /// </summary>
    private int randDetectCount = 1;
    private void Awake()
    {
        // The base setup runs before the ability values below are written into creatureBasic.
        BasicAwake(new Vector2(140,260), new Vector2(0,0));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = -150;
        creatureBasic.ability.mAbility.nBasicRange = 600;
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 800;
		actionDistance.SkillMaxRange = 800;
		// Receives creatureBasic's ability object only after all of the fields above have been
		// filled in.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability);
    }

	void Start(){
        BasicStart();
	}

    void OnEnable()
    {
        BasicOnEnable();
        // Unity stops a GameObject's coroutines when it is deactivated, so each activation starts
        // one fresh update loop.
        StartCoroutine(UpdateRator());
	}

	/// <summary>
	/// Yielding null resumes on the next frame, so BasicUpdate runs once per frame for as long as
	/// the loop lives.
	/// </summary>
	IEnumerator UpdateRator(){
		while (true) {
            BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature){
	}

  void OnTriggerEnter2D(Collider2D col){
      // Forwards every 2D trigger contact, together with the action currently in progress, to the
      // base handler.
      ActionTriggerEnter2D(col, this.activeAction);
  }

    /// <summary>
    /// Direct-hit path. The base runs first. attInfos is then rebuilt for this action before
    /// setDamaged reads it, so the target gets values for the current action rather than the
    /// previous one.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    /// <summary>
    /// BasicAttackInfo runs first, and each case then writes only the fields it needs. Any action
    /// without a case keeps what BasicAttackInfo left. ToSkill_1 sets only the attack type and
    /// leaves throwInfos alone.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);
        BattleInfos.EnumAction eAction = actionInfo.action;
        switch (eAction)
        {
            // Single-hit projectile with a 150 by 120 box on its centre, rotated to its direction
            // of flight.
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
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
                // Action1 takes its damage from the creature's resultAttBasicSetting rather than
                // keeping the value left by BasicAttackInfo.
                attInfos.damage = creatureBasic.resultAttBasicSetting;
				// Read back from the throw's own attInfos in SendThrowEventInfo when the wave
				// phase starts.
				attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction (creatureBasic, actionInfo.action);
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 250;
                throwInfos.ThrowSizeY = 200;
                throwInfos.ThrowCenterX = 0;
                // A 250 by 200 box raised 100 units, which fades out over 0.3 seconds when it
                // finishes.
                throwInfos.ThrowCenterY = 100;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = false;
                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.finishAlphaDuration = 0.3f;
                throwInfos.isPreventDetectRemove = true;
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                break;
        }
    }

    /// <summary>
    /// Only ToSkill_1 gets a finish area. Its second vector is exactly half of the first (1500,75
    /// against 3000,150).
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        BattleInfos.EnumAction eAction = actionInfo.action;
        switch (eAction)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(3000,150), new Vector2(1500,75), false, 0.1f);
                break;
        }
    }

	/// <summary>
	/// Every case is empty, so starting an action behaves exactly as the base does.
	/// </summary>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo){
		base.BasicActionStartFunc (actionInfo);
		switch (actionInfo.action) {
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
	/// Only these three actions do extra work on done. Action2 to Action4 do only what the base
	/// does.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo){
		base.BasicActionDoneFunc (ref actionInfo);
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
            setThrowAttack(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
            setThrowAttack(actionInfo);
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			SetSkillRangeTargetAttack (actionInfo);
			break;
		}
	}

	public override void BasicActionFinishFunc (NoteActionInfo action){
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
	/// Only the two dashes act here, and only at toReady1. They push a force of DashForce times
	/// getDashDirect(DashKind), capped at DashMaxSpeed, for as long as the dash animation lasts.
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus){
		base.BasicActionReadyFunc (action, pStatus);
		switch (action.action) {
		case BattleInfos.EnumAction.ToDash_Front:
			// Any later ready stage of a dash skips this, so the force is applied once per dash.
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				break;
			Spine.Animation dashAni = this.creatureBasic.isExistAnimation (this.creatureBasic.actionStruct.act_dash_front);
			AddForceVelocity forceVelo1;
			// The dash animation's Duration sets how long the added force stays on.
			forceVelo1.onTime = dashAni.Duration;
			forceVelo1.MaxForce = this.DashForce * this.getDashDirect (this.creatureBasic.DashKind);
			forceVelo1.MaxSpeed = this.DashMaxSpeed;
			forceVelo1.pastTime = 0;
			forceVelo1.isReducing = false;
			forceVelo1.isPreventAutoStop = false;
			this.creatureBasic.setAddForceVelocity (forceVelo1);
			break;
		// Same as the front dash except for the animation. The force direction still comes from
		// getDashDirect(DashKind), not from this case.
		case BattleInfos.EnumAction.ToDash_Back:
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				break;
			Spine.Animation dashAni2 = this.creatureBasic.isExistAnimation (this.creatureBasic.actionStruct.act_dash_back);
			AddForceVelocity forceVelo2;
			forceVelo2.onTime = dashAni2.Duration;
			forceVelo2.MaxForce = this.DashForce * this.getDashDirect (this.creatureBasic.DashKind);
			forceVelo2.MaxSpeed = this.DashMaxSpeed;
			forceVelo2.pastTime = 0;
			forceVelo2.isReducing = false;
			forceVelo2.isPreventAutoStop = false;
			this.creatureBasic.setAddForceVelocity (forceVelo2);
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

    /// <summary>
    /// attInfos and throwInfos are refreshed first, because setThrowInfos copies them into the
    /// throw object.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {

        setAttackInfo(actionInfo);
        // Without a PrefabManager instance nothing is launched, but attInfos and throwInfos have
        // still been updated.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
            Vector3 throwPos = this.creatureBasic.cachedTransform.localPosition;
            float throwScaleX = Mathf.Abs(throwPos.y);
            // A pooled object's scale is reset to 1 before each use. Action1 then sets its own 1.5
            // scale through SetThrowTypeBasic.
            throwObj.thisTransform.localScale = new Vector3(1, 1, 1);
            SkeletonAnimation skeAni;
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    skeAni = throwObj.skeletonAnimation;
                    throwObj.setThrowInfos(this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    skeAni.state.SetAnimation(0, "attack1_1", true);
                    // Example: creature at (0,0) with direct = 1 spawns at (130,125) with velocity
                    // (350,30). With direct = -1 it spawns at (-130,125) with velocity (-350,30).
                    throwPos.y += 125;
                    throwPos.x += 130 * direct;
                    throwObj.SetThrowTypeBasic(throwPos, new Vector3(1,1,1), new Vector2(350 * direct, 30), true, 1.4f);
                    break;
                case BattleInfos.EnumAction.ToSkill_1:
					skeAni = throwObj.skeletonAnimation;
					throwObj.setThrowInfos(this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					skeAni.state.SetAnimation(0, "action1_1", true);
					// y is set outright here, not offset. Random.Range(0,100) on ints gives 0 to
					// 99, so y falls in 30 to 129 while randDetectCount is 1 and in -69 to 30
					// while it is -1.
					throwPos.y = 30 + UnityEngine.Random.Range(0,100) * this.randDetectCount;
					throwPos.x += 130 * direct;
					throwObj.SetThrowTypeBasic(throwPos, new Vector3(1,1,1), new Vector2(350 * direct, 30), true, 1.4f);
					this.randDetectCount *= -1;
					break;
                case BattleInfos.EnumAction.Action1:
					throwObj.setThrowInfos(this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					throwObj.skeletonAnimation.state.SetAnimation(0, "action1_2", false);
                    // The strike is placed at ground level 300 units ahead. It plays action1_2
                    // once, at 1.5 scale with zero velocity.
                    throwPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
                    throwPos.x += 300 * direct;
					// When FindFrontBackOtherTeam(true) returns a creature, that creature's pivot
					// x replaces the 300-unit offset. Otherwise the offset stands.
					CreatureBasic frontEnemy = FindFrontBackOtherTeam(true);
					if (frontEnemy != null) {
						throwPos.x = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos (frontEnemy).x;
					}
					throwObj.SetThrowTypeBasic(throwPos, new Vector3(1.5f ,1.5f ,1), new Vector2(0,0), false);
					break;
			}
		}
	}

    /// <summary>
    /// Other event names reach only the base. "action1_2_finish" follows the non-looping action1_2
    /// started for Action1. It blocks the throw's own finish handling, loops action1_3, and starts
    /// wave damage for the duration stored in setAttackInfo.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);
        switch (strEvent)
        {
            case "action1_2_finish":
                targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_3", true);
                targetThrow.setWaveDamageDurationRator (targetThrow.attInfos.waveDuration);
                break;
        }

    }

	public override void BasicSkillEventFunc(string[] strEvent){
		base.BasicSkillEventFunc(strEvent);
	}

	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent){
		base.BasicActionEventFunc (pAction, strEvent);
	}

    /// <summary>
    /// The base search still runs, but its result is discarded. The list comes from
    /// getOtherTeamNearOrderList with multiAttackToSkill, 0 and true.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return this.getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
