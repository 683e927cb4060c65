/*
 * Runs a ranged support character on AutoActionDetecter: Awake sets stats and throw objects, and
 * OnEnable starts the per-frame BasicUpdate loop. The touch attack launches a looping-animated
 * projectile and starts Throw_Wave on it. Action1 and ToSkill_1 hit no enemy; in the done phase
 * they apply buff or debuff slots to the lowest-HP teammates found by getTeamMinHpList.
 * CheckAiActionAble lets the AI use ToSkill_1 only while a living team member is at or below
 * BattleDataManager's SkillHealMinHpRate, and SkillTargetSearch picks the skill's targets by
 * lowest HP.
 */
using UnityEngine;
using System.Collections;
using static BattleInfos;
using System.Collections.Generic;

using Spine.Unity;
using Spine;


public class CharacterAction_2301 : AutoActionDetecter
{
    public CharacterAction_2301()
    {
    }

	void Awake () {
		// Stats are set after BasicAwake, so these values replace whatever mAbility held at that
		// point.
		BasicAwake(new Vector2(140, 260), new Vector2(0,0));

		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        creatureBasic.ability.mAbility.nBasicRange = 600;

		actionDistance.Action1 = 600;
		// Skill1 gets a trigger distance of 0, while Action1 uses 600.
		actionDistance.Skill1 = 0;

        // Prepares this creature's throw objects, which setThrowAttack later requests with
        // getAbleThrowObj; the last argument is true here.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
	}
	
	
	void Start () {
		BasicStart ();
	}

    void OnEnable()
    {
        BasicOnEnable();
        // Unity stops coroutines when the GameObject is deactivated, so the update loop is
        // restarted on each enable.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        while(true)
        {
            // One BasicUpdate per frame while active.
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes each entering collider to the base handler with the current active action.
        ActionTriggerEnter2D(col, activeAction);
    }
    
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // After the base handling, attInfos is rebuilt for the action and then applied to the hit
        // creature.
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    //행동 시작시 동작하는 이벤트 함수
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        // setAttEffect runs after the base start handling, but every case in it is empty.
        setAttEffect(actionInfo);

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
        // The base receives actionInfo by ref before the switch reads it.
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // The touch throw is built from activeAction, not from the actionInfo parameter.
                setThrowAttack(activeAction);
                break;

			case EnumAction.Action1:
                {
					// Slot 1 goes to the lowest-HP teammates, as many as GetEtcTargetCount gives
					// for slot 1; an empty list applies nothing.
					var lowHpCreatureList = this.getTeamMinHpList (true, GetEtcTargetCount(actionInfo.action, 1));
					if(lowHpCreatureList.Count > 0){
						for (int i = 0; i < lowHpCreatureList.Count; ++i) {
							var doCreature = lowHpCreatureList [i];

                            AddBuffDebuffTarget(doCreature.targetCreature, actionInfo.action, 1);
                        }
                    }

					// A second, separate lookup sized by slot 2's count applies slot 2, so one
					// teammate can receive both slots.
					var lowHpCreatureList2 = this.getTeamMinHpList (true, GetEtcTargetCount(actionInfo.action, 2));
					if(lowHpCreatureList2.Count > 0){
						for (int i = 0; i < lowHpCreatureList2.Count; ++i) {
							var doCreature = lowHpCreatureList2 [i];

                            AddBuffDebuffTarget(doCreature.targetCreature, actionInfo.action, 2);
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
                {
					// Slot 1 of the skill goes to the creatures already in skillRangeTargetList.
					if(this.skillRangeTargetList.Count > 0){
						for (int i = 0; i < this.skillRangeTargetList.Count; ++i) {
							var doCreature = this.skillRangeTargetList [i];

                            AddBuffDebuffTarget(doCreature.targetCreature, actionInfo.action, 1);
                        }
                    }

					// Slot 2 goes to a fresh lowest-HP list sized by GetEtcTargetCount for slot 2,
					// independent of skillRangeTargetList.
					var lowHpCreatureList = this.getTeamMinHpList (true, GetEtcTargetCount(actionInfo.action, 2));
					if(lowHpCreatureList.Count > 0){
						for (int i = 0; i < lowHpCreatureList.Count; ++i) {
							var doCreature = lowHpCreatureList [i];

                            AddBuffDebuffTarget(doCreature.targetCreature, actionInfo.action, 2);
                        }
                    }
                }
				break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Only the base finish handling applies.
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
        // Only the dash actions act, each once at toReady1; the other actions have empty status
        // switches.
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
			case BattleInfos.EnumAction.ToDash_Front:
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
					return;


                var dashAni_front = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

				AddForceVelocity addForce_front;
                // The force runs for the dash animation's Duration, with its timer starting from
                // 0.
                addForce_front.onTime = dashAni_front.Duration;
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
                // The back dash uses the same DashKind-based direction and force as the front
                // dash.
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


    void setAttColinder(NoteActionInfo actionInfo)
    {
        // Runs the base collider setup; no listed action changes it.
        BasicAttColinder();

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

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Only the touch attack overrides the base values; the other actions keep what
        // BasicAttackInfo set.
        base.BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;
                throwInfos.ThrowSizeY = 150;
                // The center sits at half the width: 150 * 0.5 = 75.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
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
    /// Called at action start; every case is empty.
    /// </summary>
    void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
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

    //쓰로우 처리 
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // The attack data is filled first because setThrowInfos passes it to the throw object;
        // with no PrefabManager instance nothing is thrown.
        setAttackInfo(actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull()) {
			Vector3 throwPos = this.creatureBasic.creatureTransform.localPosition;
			float centerY = Mathf.Abs (throwPos.y);


			// Only the touch action produces a throw; any other action leaves setThrowAttack with
			// no effect.
			switch (actionInfo.action) {
                case EnumAction.toTouch:
            {
					ThrowObject throwObject = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
					throwObject.setThrowInfos(this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        
					// The projectile plays "attack1_1" on Spine track 0, looping.
					throwObject.skeletonAnimation.state.SetAnimation(0, "attack1_1", true);

					// The spawn point is 180 up and 180 toward the facing side.
					throwPos.y = throwPos.y + 180;
					throwPos.x = throwPos.x + 180 * this.direct;
					// Starts with velocity (50 * direct, 30), drifting forward and upward, and
					// passes an extra 1.0f argument.
					throwObject.SetThrowTypeBasic (throwPos, new Vector3 (1.0f, 1.0f, 1.0f), new Vector2 (50 * this.direct, 30), true, 1.0f);
					// UnityEngine.Random.Range with ints excludes its upper bound, so the first
					// value passed to Throw_Wave is 110 to 199.
					StartCoroutine(Throw_Wave(throwObject, Random.Range(10, 100)+100, 0.2f));
                    break;
                }
            }
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        // No trigger count does anything here.
        switch (triggerCount)
        {
            case 1:
                break;
        }
    }

    #region 어빌리티 발동
    public override bool CheckAiActionAble(EnumAction targetAction)
    {
        // The base call's result is not used. isAble starts false, so every action without its own
        // check, Action1 included, returns false.
        base.CheckAiActionAble(targetAction);

        bool isAble = false;

        switch (targetAction)
        {
            case EnumAction.Action1:
                break;

            case EnumAction.ToSkill_1:
                // Counts team 0's characters and checks slots 1 through that count; with 3
                // characters it looks at 1, 2 and 3.
                int maxTeamPCCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);

                for (int i = 0; i < maxTeamPCCount; i++)
                {
                    CreatureBasic newCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
					// Null or dead entries are skipped; the first living member whose hpAmount is
					// at or below SkillHealMinHpRate allows the skill and ends the search.
					if (newCreature != null && newCreature.IsDead == false && newCreature.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate)
                    {
                        isAble = true;
                        break;
                    }
                }
                break;
        }
        return isAble;
    }
    #endregion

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
        // The base result is not used; the skill targets the lowest-HP teammates, as many as
        // multiAttackToSkill, with the same true flag used in the done phase.
        base.SkillTargetSearch();

		return this.getTeamMinHpList (true, this.creatureBasic.ability.mAbility.multiAttackToSkill);
	}

    #endregion
}
