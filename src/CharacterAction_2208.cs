/*
 * Configures and drives one ranged battle character built on AutoActionDetecter. Awake sets its
 * movement and range stats and prepares its throw objects, and OnEnable starts a coroutine that
 * calls BasicUpdate every frame. When an action reaches its done phase, BasicActionDoneFunc
 * launches projectiles for the touch attack and Action1 through setThrowAttack, and hands
 * ToSkill_1 to SetSkillRangeTargetAttack. setThrowAttack first fills the shared attInfos and
 * throwInfos through setAttackInfo and then passes both to the thrown object. setTargetAttack
 * rebuilds attInfos when a hit lands, and dash actions push the creature for as long as the dash
 * animation plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Spine.Unity;
using Spine;
using static BattleInfos;

//마카롱 만사바
public class CharacterAction_2208 : AutoActionDetecter
{
    public CharacterAction_2208()
    {
    }

	void Awake () {
        BasicAwake(new Vector2(140, 260), new Vector2(0,0));

        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // These stats are written after BasicAwake, so they replace whatever mAbility held at that
        // point; nBasicRange of 600 is shorter than the 700 trigger distances set below for
        // Action1 and Skill1.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        creatureBasic.ability.mAbility.nBasicRange = 600;

        // Action1 and Skill1 share the same 700 trigger distance.
        actionDistance.Action1 = 700;
        actionDistance.Skill1 = 700;

        // Prepares the throw objects for this creature that setThrowAttack later requests from
        // PrefabManager with getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, false);
    }
	
	void Start () {
		BasicStart ();
	}
    void OnEnable()
    {
        BasicOnEnable();
        // Unity stops a GameObject's coroutines when it is deactivated, so restarting the loop
        // here resumes updates after each reactivation.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// yield return null waits one frame, so BasicUpdate runs once per frame while the object stays
    /// active.
    /// </summary>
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
        // Forwards every collider entering the trigger to the base handler together with the
        // currently active action.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Runs when a hit lands: the base handling goes first, then attInfos is rebuilt for this
    /// action so the damage carries its per-action settings before it reaches the hit creature.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    /// <summary>
    /// Resets the attack data with BasicAttackInfo, then overrides attInfos and throwInfos per
    /// action; any action without a case keeps only the base values.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        base.BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 100;
                throwInfos.ThrowSizeY = 120;
                // The center sits at half the width: 100 * 0.5 = 50.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;

                break;
			case EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
				throwInfos.ThrowSizeX = 100;
				throwInfos.ThrowSizeY = 120;
				// Here the center is 100 * 0.2 = 20, closer to the start of the hit box than the
				// touch throw's 50.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0;
				throwInfos.isArrowAngle = true;

                // The extra option is added only when actDoneCount is 1; any other count adds
                // nothing to etcOptionList for this hit.
                switch (actDoneCount)
                {
				case 1:
					// The option comes from BattleDataManager for this creature and action, with 1
					// as the last argument.
					attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(this.creatureBasic, actionInfo.action, 1));
                    break;
				}
                break;

			case EnumAction.ToSkill_1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.isShockAttack = true;
                // Knockback applies only on the hit whose trigeredDoneCount equals
                // creatureBasic.attackDoneCount.skill1. If skill1 is 3, hits 1 and 2 carry no
                // force, and hit 3 pushes by (150, 200) and sets isDownAttack.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 150.0f;
                    attInfos.addForceToY = 200.0f;
                    attInfos.isDownAttack = true;
                }
                else
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                }
                break;
        }
    }

    /// <summary>
    /// Runs the base collider setup; none of the listed actions changes it afterwards.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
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

    //행동 시작시 동작하는 이벤트 함수
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        // Only the base start handling applies; every case below is empty.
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

    /// <summary>
    /// The base runs first and receives actionInfo by ref, so any change it makes is what the
    /// switch sees.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // The touch and Action1 throws are built from activeAction rather than the
                // actionInfo parameter, while ToSkill_1 below uses actionInfo.
                setThrowAttack(activeAction);
                break;

			case EnumAction.Action1:
                setThrowAttack(activeAction);
				break;

			case EnumAction.ToSkill_1:
                // The skill needs no thrown object; SetSkillRangeTargetAttack receives the action
                // directly.
                SetSkillRangeTargetAttack (actionInfo);
				break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Only the base finish handling applies; every case is empty.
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

    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        // Only the two dash actions act here, and only at toReady1; the other actions' status
        // switches are empty.
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
			case BattleInfos.EnumAction.ToDash_Front:
				// Returning at any other status keeps the dash force from being added again at
				// later ready stages.
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
					return;

                var dashAni_front = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

				AddForceVelocity addForce_front;
                // The push lasts as long as the dash animation, and pastTime starts at 0 so its
                // timer counts from the start of the dash.
                addForce_front.onTime = dashAni_front.Duration;
                // The sign comes from getDashDirect of the creature's DashKind, which the back
                // dash below uses in the same way.
                addForce_front.MaxForce = DashForce*getDashDirect(this.creatureBasic.DashKind);
                addForce_front.MaxSpeed = DashMaxSpeed;
                addForce_front.pastTime = 0.0f;
                addForce_front.isReducing = false;
                addForce_front.isPreventAutoStop = false;

                creatureBasic.setAddForceVelocity(addForce_front);
				break;

			case BattleInfos.EnumAction.ToDash_Back:
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
					return;

                var dashAni_back = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

				AddForceVelocity addForce_back;
                addForce_back.onTime = dashAni_back.Duration;
                // The back dash builds the same force as the front dash; only the animation that
                // sets its duration differs.
                addForce_back.MaxForce = DashForce*getDashDirect(this.creatureBasic.DashKind);
                addForce_back.MaxSpeed = DashMaxSpeed;
                addForce_back.pastTime = 0.0f;
                addForce_back.isReducing = false;
                addForce_back.isPreventAutoStop = false;

                creatureBasic.setAddForceVelocity(addForce_back);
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

    //쓰로우 처리 
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // attInfos and throwInfos must be filled before setThrowInfos hands them to the throw
        // object. If no PrefabManager instance exists, nothing is thrown.
        setAttackInfo(actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull()) {
			switch (actionInfo.action) {
                case EnumAction.toTouch:
            {
					// Each case takes its own free throw object from PrefabManager for this
					// creature.
					ThrowObject throwObject = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
					Vector3 throwPos = this.creatureBasic.creatureTransform.localPosition;
					float centerY = Mathf.Abs (throwPos.y);

					SkeletonAnimation skeletonAni = throwObject.skeletonAnimation;

					// The throw object receives the creature, action, buffs and both info structs
					// before its animation is disabled and it is placed.
					throwObject.setThrowInfos (this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                //애니메이션 미리 셋팅
					skeletonAni.enabled = false;

					// The spawn point is 150 up and 150 toward the facing side; with direct = -1
					// and x = 0 it appears at x = -150.
					throwPos.y = throwPos.y + 150;
					throwPos.x = throwPos.x + 150 * this.direct;
					// Flies horizontally at 500 per unit of direct, so (-500, 0) when facing left.
					throwObject.SetThrowTypeBasic (throwPos, new Vector3 (1.0f, 1.0f, 1.0f), new Vector2 (500 * this.direct, 0), true);
                    break;
            }

				case EnumAction.Action1:
                //거리가 긴 타겟 찾기
				var farCreatureList = this.getOtherTeamFarOrderList(this.creatureBasic.ability.mAbility.multiAttackToAction1, 0, false);
					
				// With no enemies in the list, Action1 throws nothing.
				if (farCreatureList.Count > 0) {
						ThrowObject throwObject = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (this.creatureBasic);
						Vector3 throwPos = this.creatureBasic.creatureTransform.localPosition;
						float centerY = Mathf.Abs (throwPos.y);

						SkeletonAnimation skeletonAni = throwObject.skeletonAnimation;

						throwObject.setThrowInfos (this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                    //애니메이션 미리 셋팅
						skeletonAni.enabled = false;

					// Each enemy found is added to forceOnlyTarget, limiting this throw to those
					// creatures.
					for (int i = 0; i < farCreatureList.Count; ++i) {
							CreatureBasic creature = farCreatureList [i].targetCreature;
							throwObject.forceOnlyTarget.Add (creature);
						}

						throwPos.y = throwPos.y + 150;
						throwPos.x = throwPos.x + 150 * this.direct;
						// Action1 and the skill fly slower than the touch throw: 400 instead of
						// 500.
						throwObject.SetThrowTypeBasic (throwPos, new Vector3 (1.0f, 1.0f, 1.0f), new Vector2 (400 * this.direct, 0), true);
					}
					break;

				case EnumAction.ToSkill_1:
					//거리가 긴 타겟 찾기
					var farCreatureList2 = this.getOtherTeamFarOrderList (this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);

				// The skill case picks enemies as SkillTargetSearch does, sized by
				// multiAttackToSkill with true as the last argument; an empty list means no throw.
				if (farCreatureList2.Count > 0) {
						ThrowObject throwObject = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (this.creatureBasic);
						Vector3 throwPos = this.creatureBasic.creatureTransform.localPosition;
						float centerY = Mathf.Abs (throwPos.y);

						SkeletonAnimation skeletonAni = throwObject.skeletonAnimation;

					throwObject.setThrowInfos(this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                    //애니메이션 미리 셋팅
					skeletonAni.enabled = false;

					for (int i = 0; i < farCreatureList2.Count; ++i) {
								throwObject.forceOnlyTarget.Add (farCreatureList2 [i].targetCreature);
							}

						throwPos.y = throwPos.y + 150;
						throwPos.x = throwPos.x + 150 * this.direct;
						throwObject.SetThrowTypeBasic (throwPos, new Vector3 (1.0f, 1.0f, 1.0f), new Vector2 (400 * this.direct, 0), true);
					}
                break;
        }
        }
    }

	/// <summary>
	/// When a throw object reports "action1_1_finish", its Spine track 0 switches to "action1_2",
	/// set to loop; other event names only get the base handling.
	/// </summary>
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow){
		base.SendThrowEventInfo (strEvent, targetThrow);

		switch (strEvent) {
			case "action1_1_finish":
				targetThrow.skeletonAnimation.state.SetAnimation (0, "action1_2", true);
				break;
		}
	}

    //스킬 이벤트
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    //액션 이벤트
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    #region 스킬에 따른 타겟 찾는 함수

    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base call's return value is not used; the result comes from getOtherTeamFarOrderList
        // with the same arguments as the skill case of setThrowAttack.
        base.SkillTargetSearch();

		return this.getOtherTeamFarOrderList (this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}

    #endregion
}
