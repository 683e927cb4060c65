/*
 * Sets up a second melee battle character on the same AutoActionDetecter hooks as 3101. Awake sets
 * its body size, attack type, ability values and action distances, and OnEnable starts a per-frame
 * coroutine around BasicUpdate. The ready, start, done and finish overrides each run the base
 * version first and then branch on actionInfo.action. For toTouch and Action1 the done hook builds
 * a hit box; for ToSkill_1 it starts a range-targeted attack. On a hit, setAttackInfo writes
 * attInfos, including a down attack and screen shake for Action1 and an extra option plus a strong
 * push on the skill's first hit, before setDamaged passes it to the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static BattleInfos;

public class CharacterAction_3103 : AutoActionDetecter {
	private void Awake()
	{
        // 현재상황에서 공통적으로 들어가야할 함수
        BasicAwake(new Vector2(200, 270), new Vector2(0, 0));

        // The minimum melee distance is read from the BattleDataManager singleton when Awake runs,
        // not stored in this class.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // BasicAwake 함수 이후부터 본인의 어빌리티 수치 적용
        this.creatureBasic.ability.mAbility.nMoveForce              = 20;     // 오브젝트 힘
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;            // MAX스피드 ( 일반온도의 10칸 이동거리 )
        creatureBasic.ability.mAbility.nAttMaxCount = 2;    // 최대 공격 횟수
        creatureBasic.ability.mAbility.fFlyHeight       = 0;       // 비행높이

        // 기본 히트레인지
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // 탐지 거리 // -- 이 부분은 범위 단위이다..
        actionDistance.Action1 = 300; // Action1 스킬 사용거리
        // Action1 and Skill1 both start at 300, and SkillMaxRange is 450. The use distances are
        // wider than 3101's 200, but the maximum is narrower than its 500.
        actionDistance.Skill1 = 300; // 스킬1 사용거리
        actionDistance.SkillMaxRange = 450; // 스킬 최대거리 (넓음)
    }

	void Start()
	{
        // Awake has already run by this point, because Unity calls Awake before Start.
        this.BasicStart();
    }

	void OnEnable()
	{
		this.BasicOnEnable();

		// The update loop is started here so that it begins again whenever the object is
		// re-enabled.
		StartCoroutine(this.UpdateRator());
	}

	/// <summary>
	/// This is an endless loop that yields null, which resumes it on the next frame. BasicUpdate
	/// therefore runs every frame until Unity stops the coroutine.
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
        // The collider and the currently active action are handed together to the shared base
        // handler.
        ActionTriggerEnter2D(col, activeAction);
    }

	/// <summary>
	/// attInfos is a shared field, so setAttackInfo has to fill it for this action before
	/// setDamaged reads it.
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
                // The push direction follows facingRight: +50 on x when facing right, -50
                // otherwise.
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
            // Unlike 3101, starting ToSkill_1 here applies no buff or debuff to the character
            // itself.
            case EnumAction.ToSkill_1:
                break;
		}
	}

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		// Because actionInfo is passed by ref, the switch sees any change the base call made to
		// it.
		base.BasicActionDoneFunc(ref actionInfo);

		switch (actionInfo.action)
		{
			case EnumAction.toTouch:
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
				// The skill hits targets chosen by range through SetSkillRangeTargetAttack rather
				// than through a hit box.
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
                // Any status other than toReady1 returns at once, so the dash force is applied a
                // single time per dash.
                if (pStatus != EnumActionStatus.toReady1) return;

                Spine.Animation anim_1 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity pPower1;
                // The force lasts as long as the front dash animation, because onTime is that
                // Spine animation's Duration.
                pPower1.onTime = anim_1.Duration;
                pPower1.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);    // 최대력
                pPower1.MaxSpeed = DashMaxSpeed;                 // 최대속력
                // Every field of the AddForceVelocity struct local must be assigned before the
                // call, as C# requires. A new field in that struct needs a line here.
                pPower1.pastTime = 0;           // 경과 시간
                pPower1.isReducing = false;   // 감소 여부
                pPower1.isPreventAutoStop = false;  // AutoStop 방지 여부
                creatureBasic.setAddForceVelocity(pPower1);
                break;

            case EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1) return;

                Spine.Animation anim_2 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity pPower2;
                // The back dash takes its duration from act_dash_back. Its direction, like the
                // front dash's, comes from getDashDirect on DashKind.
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
        // The base collider step runs first, and setAttFinish then sets the size and offset. The
        // offsets differ from 3101: toTouch is 350 wide with an x offset of 175 (350 × 0.5), and
        // Action1 is 550 wide with an x offset of 165 (550 × 0.3).
        this.BasicAttColinder();

        switch (actionInfo.action)
		{
			case EnumAction.toTouch:
                this.setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350f * 0.5f, ChaColSize.y * 0.5f), false, 0.1f);
                break;
			case EnumAction.Action1:
                this.setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(550f * 0.3f, ChaColSize.y * 0.5f), false, 0.10f);
                break;
			case EnumAction.Action2:
				break;
			case EnumAction.Action3:
				break;
			case EnumAction.Action4:
				break;
			case EnumAction.ToSkill_1:
                // The ToSkill_1 box matches Action1's width of 550 but uses a 0.5 factor, giving
                // an x offset of 275.
                this.setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(550f * 0.5f, ChaColSize.y * 0.5f), false, 0.10f);
                break;
		}
	}

    private void setAttackInfo(NoteActionInfo actionInfo)
	{
        // BasicAttackInfo fills attInfos first, and each case below then overwrites only the
        // fields it names.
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
                // Action1 is the only case that sets isDownAttack. It also shakes the creature
                // with the same four arguments used for the skill's first hit.
                attInfos.isDownAttack = true;
                creatureBasic.setShake(0.3f, 15, 1f, false);
                break;
			case EnumAction.Action2:
				break;
			case EnumAction.Action3:
				break;
			case EnumAction.Action4:
				break;
			case EnumAction.ToSkill_1:
                // Only the first triggered hit of the skill gets the extra option, the x force of
                // 200 and the shake. Later hits keep what BasicAttackInfo and earlier writes left
                // in attInfos.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        
                        // The option added depends on this creature and the action, as worked out
                        // by BattleDataManager. Because the entry is appended to etcOptionList, it
                        // is added to whatever that list already holds.
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action));

                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 200;
                        
                        creatureBasic.setShake(0.3f, 15, 1f, false);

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
        // The base call's return value is ignored. Targets come from getOtherTeamNearOrderList
        // with multiAttackToSkill and 0 as its arguments.
        base.SkillTargetSearch();

        return this.getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);
    }
    #endregion
}
