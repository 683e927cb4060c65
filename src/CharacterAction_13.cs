/*
 * Drives one melee character. Awake writes a five-hit melee attack type, stats, action ranges and
 * an effect pool, and OnEnable starts a per-frame loop into BasicUpdate. At the done point of the
 * touch attack and Action1, setAttColinder builds an instant hit box, while ToSkill_1 damages
 * range targets directly and spawns a full-screen skill effect when it starts. Every struck
 * creature goes through setTargetAttack, which rebuilds the shared attInfos for the current action
 * and trigger count before dealing damage.
 */
using UnityEngine;
using System.Collections;
using static BattleInfos;
using System.Collections.Generic;
using Spine;

public class CharacterAction_13 : AutoActionDetecter
{

    public CharacterAction_13()
    {
	}


    #region Base_Unity_Funcs

    /// <summary>
    /// BasicAttType sets MILLE with 5 hits and takes its distance from BattleDataManager.
    /// BattleDataManager.Instance must therefore already exist when this Awake runs.
    /// </summary>
    void Awake()
    {
        // Set default attack size
 		BasicAwake (new Vector2 (200f, 230f), new Vector2 (0f, 0f));
		//어트랙션 키 타입 , 타격횟수, 공격거리값 등을 설정한다.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 5, BattleDataManager.Instance.MinMilleDistance);

        // 능력
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
		// nBasicRange is 100 here, and the action ranges below stay within 600.
		creatureBasic.ability.mAbility.nBasicRange = 100;

        //Binding Action 캐릭터 마다 바인드액션 기본 값이 틀림으로 이곳에서 초기화 함.
        //Default Action Status check.
		actionDistance.Action1      = 200;
		actionDistance.Skill1        = 300;
		actionDistance.SkillMaxRange = 600;

		//Effect Setting
		PrefabManager.Instance.InitEffectDic(creatureBasic, creatureBasic.ability, 1);
    }

    void Start()
    {
        // 캐릭터 Basic Loading;
        BasicStart();
    }

    /// <summary>
    /// Unity stops coroutines when the GameObject is deactivated, so the per-frame loop is
    /// restarted on every activation, after BasicOnEnable.
    /// </summary>
    void OnEnable()
    {
        BasicOnEnable();
        //상태 체크 시작.
        StartCoroutine(UpdateRator());
    }
    #endregion

    #region RATOR

    /// <summary>
    /// Calls BasicUpdate once per frame; yield null resumes on the next frame.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    #endregion

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Rebuilds attInfos after the base call and before damage, so the creature receives this
    /// action's knockback, shake and options.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    /// <summary>
    /// The base start logic runs first, then setAttEffect, then the per-action extras.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
		base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // The touch attack nudges the character 50 units forward in the direction it
                // faces, negative when facing left.
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50.0f, 0f), true);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50.0f, 0f), true);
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
				//예시 : 아래 효과의 스파인 이펙트에 돌게 됨.
				if (PrefabManager.IsInstanceNotNull())
				{
                    EffectObject effectObj = PrefabManager.Instance.getAbleEffectObj(creatureBasic);
					//오브젝 안에 접근
					SkeletonAnimation skeletonEffect = effectObj.effectSkeleton;
                    // The effect is bound as ToSkill_1 while it plays the skill animation.
                    effectObj.setThrowForEffect(creatureBasic, EnumAction.ToSkill_1);
                    skeletonEffect.state.SetAnimation(0, "skill_1", false);
					skeletonEffect.IgnoreTimeScale = true;
					// Sorts the effect one step above colorSpritePanel, so it draws over that
					// panel.
					skeletonEffect.cachedRenderer.sortingOrder = BattleDataManager.Instance.getSceneControl().colorSpritePanel.sortingOrder + 1;

                    // Places the effect at the character's local position and scales it to 15 on
                    // both axes.
                    effectObj.cachedTransform.localPosition = creatureBasic.cachedTransform.localPosition;
					effectObj.cachedTransform.localScale = new Vector3 (15.0F, 15.0F, 1f);
				}
                break;
			}
    }

    /// <summary>
    /// The touch attack and Action1 deal damage through a hit box built at their done point. The
    /// skill goes through SetSkillRangeTargetAttack.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                setAttColinder(actionInfo);
				break;

            case EnumAction.Action1:
                setAttColinder(actionInfo);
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

    /// <summary>
    /// Only the two dash cases act, and only at toReady1. The others leave everything to the base
    /// call.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case EnumAction.ToDash_Front:
                // Returning at later stages applies the dash force once per dash.
                if (pStatus != EnumActionStatus.toReady1)
                    return;

                Spine.Animation myAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity addDashFront;
                addDashFront.onTime = myAnimation.Duration;
                // Both dashes take their sign from getDashDirect(DashKind) and last for their
                // animation's Duration.
                addDashFront.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addDashFront.MaxSpeed = DashMaxSpeed;
                addDashFront.pastTime = 0;
				addDashFront.isReducing = false;
				addDashFront.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addDashFront);
                break;
            case EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1)
                    return;

                Spine.Animation myBackAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity addDashBack;
                addDashBack.onTime = myBackAnimation.Duration;
                addDashBack.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addDashBack.MaxSpeed = DashMaxSpeed;
                addDashBack.pastTime = 0;
				addDashBack.isReducing = false;
				addDashBack.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addDashBack);
                break;

            case EnumAction.toTouch:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.Action1:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.Action2:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.Action3:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.Action4:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
        }
    }

	/// <summary>
	/// BasicAttColinder runs first, then the hit box size is set per action. Its height is always
	/// the character collider's height ChaColSize.y, and the second vector's y is half of that.
	/// </summary>
	void setAttColinder (NoteActionInfo actionInfo)//순간데미지 공격체 설정
	{
        BasicAttColinder();
		switch (actionInfo.action)
		{
            case EnumAction.toTouch:
                // The touch box is 350 wide with an x value of 105.00001.
                setAttFinish(new Vector2(350f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f));
				break;

            case EnumAction.Action1:
                // The Action1 box is 550 wide with an x value of 275, exactly half its width.
                setAttFinish(new Vector2(550f, ChaColSize.y), new Vector2(275f, ChaColSize.y * 0.5f));
				break;

            case EnumAction.Action2:
				break;

            case EnumAction.Action3:
				break;

            case EnumAction.Action4:
				break;

            case EnumAction.ToSkill_1:
                setAttFinish(new Vector2(350f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f));
				break;
		}
	}

	/// <summary>
	/// Calls BasicAttackInfo with a factor of 1f, then overrides fields per action and trigger
	/// count.
	/// </summary>
	void setAttackInfo (NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo,1f);
		switch (actionInfo.action)
		{
            case EnumAction.toTouch:
                // The touch hit pushes with a BASIC force of 50 along x on every trigger.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50F;
                break;
            case EnumAction.Action1:
                // Only Action1's first trigger launches the target (150 along x, 200 along y),
                // knocks down, adds the level 1 etc option and shakes the screen. Later triggers
                // keep BasicAttackInfo's values.
                if (actionInfo.trigeredDoneCount == 1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 150f;
                    attInfos.addForceToY = 200f;
                    attInfos.isDownAttack = true;
                    attInfos.etcOptionList.Add(BattleDataManager.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                    // setAttackInfo runs once per struck creature from setTargetAttack. The shake
                    // is therefore requested once for each creature hit on that trigger.
                    creatureBasic.setShake(1f, 20, 1, true);
                }
                break;

            case EnumAction.Action2:
				break;

            case EnumAction.Action3:
				break;

            case EnumAction.Action4:

				break;

            case EnumAction.ToSkill_1:
                // The skill's first trigger adds the level 1 etc option, shakes harder (strength
                // 30) than Action1, and knocks down. Later triggers keep BasicAttackInfo's values.
                if (actionInfo.trigeredDoneCount == 1)
                {
                    attInfos.etcOptionList.Add(BattleDataManager.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                    creatureBasic.setShake(1f, 30, 1, true);
                    attInfos.isDownAttack = true;
                }
                break;
            default:
				break;
        }
	}

	void setAttEffect (NoteActionInfo actionInfo)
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
        if (triggerCount > 1)
            return;
    }

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }


	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc(pAction,strEvent);
	}

    /// <summary>
    /// Runs the base search, then returns the other team ordered by nearness, capped at
    /// multiAttackToSkill entries.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
