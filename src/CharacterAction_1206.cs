/*
 * Gives another combat character its stats, update loop and attacks on top of AutoActionDetecter.
 * Awake writes fixed ability and action-distance values and sets up the throw pool, also passing
 * m_iMaxEnemyCnt. OnEnable starts a per-frame BasicUpdate coroutine, and OnDisable calls
 * OnDestroyScript. toTouch fires a single arcing projectile. Action1 refreshes a random target
 * list when it starts, and on each done trigger launches a re-skinned effect from a height picked
 * by the trigger count, sending it toward a random target over a time scaled by distance.
 * ToSkill_1 is a melee attack through SetSkillRangeTargetAttack, and its third trigger is flagged
 * as a down attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_1206 : AutoActionDetecter {	
    public CharacterAction_1206()
    {
    }

    private int randDetectCount;
    /// <summary>
    /// Pairs with OnEnable: every disable runs OnDestroyScript, and every enable runs BasicOnEnable
    /// and starts a new update loop.
    /// </summary>
    void OnDisable(){
        this.OnDestroyScript ();
    }

	void Awake()
    {
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 500;
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 700;
        actionDistance.SkillMaxRange = 700;
        // Unlike a plain setup, this also passes m_iMaxEnemyCnt to the throw pool.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, this.m_iMaxEnemyCnt);
    }

    void Start()
    {
		BasicStart ();
	}

    void OnEnable()
    {
		BasicOnEnable ();
		StartCoroutine(UpdateRator());
	}

	/// <summary>
	/// Yielding null resumes on the next frame, so BasicUpdate runs once per frame while the loop
	/// lives.
	/// </summary>
	IEnumerator UpdateRator(){
		while (true) {
            BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature){
	}

    /// <summary>
    /// Forwards every 2D trigger contact, with the action in progress, to the base handler.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, this.activeAction);
    }

    /// <summary>
    /// attInfos is rebuilt for this action before setDamaged reads it, so the target sees the
    /// current action's values.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        this.setAttackInfo(actionInfo);
        colCreature.setDamaged(this.attInfos);
    }

    /// <summary>
    /// BasicAttackInfo runs first, and each case then writes only what it needs. Any action without
    /// a case keeps the base values.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        this.BasicAttackInfo(actionInfo);
        BattleInfos.EnumAction eAction = actionInfo.action;
        switch (eAction)
        {
            // 100 by 100 single-hit projectile on its centre, rotated to its flight direction.
            case BattleInfos.EnumAction.toTouch:
                this.attInfos.attType = AttackEffectType.RANGE;
                this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                this.throwInfos.ThrowSizeX = 100;
                this.throwInfos.ThrowSizeY = 100;
                this.throwInfos.ThrowCenterX = 0;
                this.throwInfos.ThrowCenterY = 0;
                this.throwInfos.ThrowExRadious = 0;
                this.throwInfos.isArrowAngle = true;
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                this.attInfos.attType = AttackEffectType.MILLE;
                this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                // Example: on the third done trigger isDownAttack is set. On triggers 1 and 2 it
                // is left as BasicAttackInfo set it.
                int trigeredCount = actionInfo.trigeredDoneCount;
                switch(trigeredCount)
                {
                    case 3:
                        this.attInfos.isDownAttack = true;
                        break;
                }
                break;
            // Same projectile shape as toTouch, plus a sideways push of 50 through addForceToX.
            case BattleInfos.EnumAction.Action1:
                this.attInfos.addForceToX = 50;
                this.attInfos.attType = AttackEffectType.RANGE;
                this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                this.throwInfos.ThrowSizeX = 100;
                this.throwInfos.ThrowSizeY = 100;
                this.throwInfos.ThrowCenterX = 0;
                this.throwInfos.ThrowCenterY = 0;
                this.throwInfos.ThrowExRadious = 0;
                this.throwInfos.isArrowAngle = true;
                break;
        }
    }

    /// <summary>
    /// For ToSkill_1, only triggers 1 and 2 get a finish area of 800 by 300 at (550,150). Trigger 3
    /// and any later trigger set none here.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        this.BasicAttColinder();
        BattleInfos.EnumAction eAction = actionInfo.action;
        switch (eAction)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                int trigeredCount = actionInfo.trigeredDoneCount;
                switch (trigeredCount)
                {
                    case 1: case 2:
                        this.setAttFinish(new Vector2(800,300), new Vector2(550,150), false, 0.1f);
                        break;
                }
                break;
        }
    }

	/// <summary>
	/// Only Action1 does extra work at start.
	/// </summary>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo){
		base.BasicActionStartFunc (actionInfo);
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			break;
		case BattleInfos.EnumAction.Action1:
			// Action1 refreshes saveCreatureList once when it starts, using getRandTeamList(false,
			// 2, true).
			saveCreatureList = getRandTeamList(false, 2, true);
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
	/// Only these three actions do extra work on done. Each Action1 done trigger runs
	/// setThrowAttack again.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo){
		base.BasicActionDoneFunc (ref actionInfo);
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			this.setThrowAttack (actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			this.setThrowAttack (actionInfo);
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			this.SetSkillRangeTargetAttack (actionInfo);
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
	/// The two dashes push a force at toReady1 only, lasting for the dash animation's Duration.
	/// Every other case is empty.
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus){
		base.BasicActionReadyFunc (action, pStatus);
		switch (action.action) {
		case BattleInfos.EnumAction.ToDash_Front:
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				break;
			// The animation's Duration sets how long the force of DashForce times
			// getDashDirect(DashKind), capped at DashMaxSpeed, stays on.
			Spine.Animation dashAni = this.creatureBasic.isExistAnimation (this.creatureBasic.actionStruct.act_dash_front);
			AddForceVelocity forceVelo1;
			forceVelo1.onTime = dashAni.Duration;
			forceVelo1.MaxForce = this.DashForce * this.getDashDirect (this.creatureBasic.DashKind);
			forceVelo1.MaxSpeed = this.DashMaxSpeed;
			forceVelo1.pastTime = 0;
			forceVelo1.isReducing = false;
			forceVelo1.isPreventAutoStop = false;
			this.creatureBasic.setAddForceVelocity (forceVelo1);
			break;
		case BattleInfos.EnumAction.ToDash_Back:
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				break;
			// Same as the front dash apart from the animation used.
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
    /// A throw object is taken from the pool inside each case, so actions without a case, ToSkill_1
    /// among them, take none.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                
                case BattleInfos.EnumAction.toTouch:
                    ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
                    Vector3 throwPos = this.creatureBasic.cachedTransform.localPosition;
                    float throwScaleX = Mathf.Abs(throwPos.y);
                    SkeletonAnimation skeAni = throwObj.skeletonAnimation;
                    throwObj.setThrowInfos(this.creatureBasic, actionInfo, buffDebuffInfos, this.attInfos, throwInfos);
					skeAni.state.SetAnimation(0, "attack1_1", true);
					// Example: creature at (0,0) with direct = 1 spawns at (180,180) with velocity
					// (350,30). With direct = -1 it spawns at (-180,180) with velocity (-350,30).
					throwPos.y += 180;
					throwPos.x += 180 * direct;
					throwObj.SetThrowTypeBasic(throwPos, new Vector3(1,1,1), new Vector2(350 * direct, 30), true, 1.4f);
					break;
                case BattleInfos.EnumAction.Action1:
                    // When GetRandOrderTarget(2) returns null, this trigger launches nothing and
                    // takes no pool object.
                    CreatureBasic moveTarget = this.GetRandOrderTarget(2);
                    if (moveTarget != null)
                    {
                        ThrowObject changeThrow = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
                        Vector3 throwPos1 = this.creatureBasic.cachedTransform.localPosition;
                        float throwScaleX1 = Mathf.Abs(throwPos1.y);
                        // The pooled object's skeleton is switched to the named effect assets
                        // first, so the action1_1 animation set next must exist in that data.
                        SingleInstance<SpineManager>.Instance.ChangeEffectSpine(changeThrow.skeletonAnimation, "ThrowEffect_1206", "throw_1206.skel", "EffectSkeletonData", "EffectAtlas");
                        SkeletonAnimation changeThrowSke = changeThrow.skeletonAnimation;
                        changeThrow.setThrowInfos(this.creatureBasic, actionInfo, buffDebuffInfos, this.attInfos, throwInfos);
                        changeThrowSke.state.SetAnimation(0, "action1_1", true);
                        // The done count 1 to 7 picks the spawn offset above the creature. For
                        // example, 2 gives (+0, +400) and 3 gives (-50 times direct, +350). Any
                        // count outside 1 to 7 spawns at the creature's own position.
                        int doneCount = actionInfo.trigeredDoneCount;
                        switch(doneCount)
                        {
                            case 1:
                                throwPos1.y += 350;
                                throwPos1.x += 50 * direct;
                                break;
                            case 2:
                                throwPos1.y += 400;
                                throwPos1.x += 0 * direct;
                                break;
                            case 3:
                                throwPos1.y += 350;
                                throwPos1.x += -50 * direct;
                                break;
                            case 4:
                                throwPos1.y += 300;
                                throwPos1.x += 50 * direct;
                                break;
                            case 5:
                                throwPos1.y += 400;
                                throwPos1.x += 50 * direct;
                                break;
                            case 6:
                                throwPos1.y += 300;
                                throwPos1.x += 0 * direct;
                                break;
                            case 7:
                                throwPos1.y += 350;
                                throwPos1.x += 50 * direct;
                                break;
                        }
                        // Zero velocity here. The later setPoinyToMove call carries the target and
                        // start point.
                        changeThrow.SetThrowTypeBasic(throwPos1, new Vector3(1,1,1), new Vector2(0,0), true);
                        // moveTarget is added to the throw's forceOnlyTarget list.
                        changeThrow.forceOnlyTarget.Add(moveTarget);
						// Timer = 0.3 times distance divided by nBasicRange. With the 500 set in
						// Awake, a distance of 1000 gives 0.6, a distance of 250 gives 0.15, and a
						// distance of 0 gives 0.
						float timer = 0.3f;
						float targetDistance = Vector3.Distance(throwPos1,changeThrow.GetTargetPos(moveTarget));
						float basicDistance = targetDistance / this.creatureBasic.ability.mAbility.nBasicRange;
						timer *= basicDistance;
                        // The distance-scaled timer is passed along with the target, the start
                        // point and ThrowObject.PointToPointType.Basic.
                        changeThrow.setPoinyToMove(changeThrow, moveTarget, throwPos1, new Vector3(0,0,0), ThrowObject.PointToPointType.Basic, 0, 0, timer, true, true);
                    }
                    break;
            }
        }
    }

	public override void BasicSkillEventFunc(string[] strEvent){
		base.BasicSkillEventFunc(strEvent);
	}

	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent){
		base.BasicActionEventFunc (pAction, strEvent);
	}

    /// <summary>
    /// The base search runs, but its result is discarded. The list comes from
    /// getOtherTeamNearOrderList with multiAttackToSkill, 0 and true.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return this.getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
