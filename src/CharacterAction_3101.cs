/*
 * Sets up one melee battle character on top of AutoActionDetecter. Awake fixes its body size,
 * attack type and ability numbers, and OnEnable starts a per-frame loop that drives the shared
 * BasicUpdate. Actions then pass through the ready, start, done and finish overrides; each one
 * calls the base version first and then adds work chosen by actionInfo.action. For toTouch and
 * Action1 the done hook places a melee hit box, and for ToSkill_1 it starts a range-targeted
 * attack. When a hit reaches setTargetAttack, setAttackInfo fills the shared attInfos before the
 * target's setDamaged reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static BattleInfos;

public class CharacterAction_3101 : AutoActionDetecter {
	/// <summary>
	/// BasicAwake is called before the ability fields are written, so the values below are the ones
	/// this character keeps. The only difference from character 3103 in this call is the second
	/// component of the first vector, 230 here against 270 there.
	/// </summary>
	private void Awake()
	{
        // 현재상황에서 공통적으로 들어가야할 함수
        BasicAwake(new Vector2(200, 230), new Vector2(0, 0));

        // The last argument is read from the BattleDataManager singleton at Awake time, so this
        // character uses whatever minimum melee distance that manager holds at that moment.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // BasicAwake 함수 이후부터 본인의 어빌리티 수치 적용
        this.creatureBasic.ability.mAbility.nMoveForce              = 20;     // 오브젝트 힘
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;            // MAX스피드 ( 일반온도의 10칸 이동거리 )
        creatureBasic.ability.mAbility.nAttMaxCount = 2;    // 최대 공격 횟수
        creatureBasic.ability.mAbility.fFlyHeight       = 0;       // 비행높이

        // 기본 히트레인지
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // 탐지 거리 // -- 이 부분은 범위 단위이다..
        actionDistance.Action1 = 200; // Action1 스킬 사용거리
        // Action1 and Skill1 use the same distance of 200, while SkillMaxRange allows 500. This
        // gives the skill a wider outer range than its use distance.
        actionDistance.Skill1 = 200; // 스킬1 사용거리
        actionDistance.SkillMaxRange = 500; // 스킬 최대거리 (넓음)
    }

	void Start()
	{
        // Unity runs Awake before Start, so BasicStart already sees the ability values and
        // distances set above.
        this.BasicStart();
    }

	void OnEnable()
	{
		this.BasicOnEnable();

		// The loop is started from OnEnable rather than Start, so it starts again each time the
		// object is enabled.
		StartCoroutine(this.UpdateRator());
	}

	/// <summary>
	/// The loop never exits, and yield return null resumes it on the next frame. BasicUpdate
	/// therefore runs once per frame until Unity stops the coroutine.
	/// </summary>
	IEnumerator UpdateRator() {
		while (true)
		{
			this.BasicUpdate();

			yield return null;
		}
	}

	#region ############ 탐색 컬라이더 ##############
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	// 액션콜리더 , 토스콜라이더 충돌처리
	void OnTriggerEnter2D(Collider2D col) {
        // The base handler receives the touching collider together with the currently active
        // action, so the hit can be resolved against that action.
        ActionTriggerEnter2D(col, activeAction);
    }

	/// <summary>
	/// The order here matters. setAttackInfo must fill attInfos for this action before setDamaged
	/// passes it to the target; otherwise the target would receive whatever attInfos held
	/// beforehand.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }
    #endregion 

    #region ############## 액션실행 #################
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);
		switch (actionInfo.action)
		{
			case EnumAction.toTouch:
                // The sign of the push follows facingRight: +50 on x when facing right, -50
                // otherwise. The touch lunge therefore always goes the way the character faces.
                if (creatureBasic.facingRight) creatureBasic.setCreatureAddForce(new Vector2(50, 0), true, 1, 0);
                else creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true, 1, 0);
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
                // The target passed is this character's own creatureBasic, so the ToSkill_1 buff
                // or debuff is applied to itself, keyed by the action and given the value 1.
                AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
                break;
		}
	}

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		// actionInfo is passed by ref, so any change the base call makes to it is what the switch
		// below sees.
		base.BasicActionDoneFunc(ref actionInfo);

		switch (actionInfo.action)
		{
			case EnumAction.toTouch:
                // toTouch and Action1 resolve their hits through a collider box built by
                // setAttColinder, while ToSkill_1 below picks its targets by range.
                this.setAttColinder(actionInfo);
				break;
			case EnumAction.Action1:
                this.setAttColinder(actionInfo);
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
		
	public override void BasicActionFinishFunc(NoteActionInfo action) {
        base.BasicActionFinishFunc(action);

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

    #endregion

    #region ################ 액션준비 ###############
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case EnumAction.ToDash_Front:
                // Returning for any status other than toReady1 means the dash force is set once
                // per dash, not once for every ready stage.
                if (pStatus != EnumActionStatus.toReady1) return;

                Spine.Animation anim_1 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity pPower1;
                // The force lasts exactly as long as the Spine dash animation, because onTime
                // takes that animation's Duration.
                pPower1.onTime = anim_1.Duration;
                pPower1.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);    // 최대력
                pPower1.MaxSpeed = DashMaxSpeed;                 // 최대속력
                // All fields of the AddForceVelocity local are assigned before it is passed on,
                // because C# requires a struct local to be fully assigned first. A field added to
                // that struct needs an assignment here too.
                pPower1.pastTime = 0;           // 경과 시간
                pPower1.isReducing = false;   // 감소 여부
                pPower1.isPreventAutoStop = false;  // AutoStop 방지 여부
                creatureBasic.setAddForceVelocity(pPower1);
                break;

            case EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1) return;

                // The back dash matches the front dash except that its duration comes from
                // act_dash_back. The force direction still comes from getDashDirect on DashKind,
                // not from this case.
                Spine.Animation anim_2 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity pPower2;
                pPower2.onTime = anim_2.Duration;
                pPower2.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);    // 최대력
                pPower2.MaxSpeed = DashMaxSpeed;                 // 최대속력
                pPower2.pastTime = 0;           // 경과 시간
                pPower2.isReducing = false;   // 감소 여부
                pPower2.isPreventAutoStop = false;  // AutoStop 방지 여부
                creatureBasic.setAddForceVelocity(pPower2);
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
    #endregion #############################

    #region ##################### 공격관련 #####################
	private void setAttColinder(NoteActionInfo actionInfo)
	{
        // BasicAttColinder runs before setAttFinish, so the size and offset chosen below are
        // applied after the base step. For example, toTouch gives a box 350 wide and ChaColSize.y
        // tall, offset 105 on x (350 × 0.3) and half the height on y. Action1 gives a box 550
        // wide, offset 275 on x (550 × 0.5).
        this.BasicAttColinder();

        switch (actionInfo.action)
		{
			case EnumAction.toTouch:
                this.setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350f * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
                break;
			case EnumAction.Action1:
                this.setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(550f * 0.5f, ChaColSize.y * 0.5f), false, 0.10f);
                break;
			case EnumAction.Action2:
				break;
			case EnumAction.Action3:
				break;
			case EnumAction.Action4:
				break;
			case EnumAction.ToSkill_1:
                this.setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350f * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);
                break;
		}
	}

    private void setAttackInfo(NoteActionInfo actionInfo)
	{
        // BasicAttackInfo runs first, and the cases below then override single fields of attInfos.
        // toTouch sets an x force of 50 and Action1 sets an x force of 70, both of the BASIC kind.
        this.BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
		{
			case EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                break;
			case EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 70;
                break;
			case EnumAction.Action2:
				break;
			case EnumAction.Action3:
				break;
			case EnumAction.Action4:
				break;
			case EnumAction.ToSkill_1:

                // Only the 1st and 6th triggered hit of the skill set isShockAttack. All other
                // counts leave that field untouched here.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                    case 6:
                        attInfos.isShockAttack = true;
                        break;
                }
				break;
		}
	}

    // 공격에 따른 이펙트 효과 설정 
    private void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case EnumAction.Action1:
            case EnumAction.Action2:
            case EnumAction.Action3:
            case EnumAction.Action4:
                break;
			case EnumAction.ToSkill_1:
                break;
        }
    }

	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		switch(triggerCount)
		{
			case 1:
				
			break;
			case 2:
			break;
		}
	}
    #endregion ##########################################################
    #region SPINE_EVENT
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }
    #endregion #############################

    #region 스킬 타겟팅 관련
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base result is discarded. The returned list comes from getOtherTeamNearOrderList,
        // with multiAttackToSkill as its first argument and 0 as its second.
        base.SkillTargetSearch();

        return this.getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);
    }
    #endregion
}
