/*
 * Sets up a second ranged creature on the same AutoActionDetecter flow: Awake configures stats and
 * throw objects, and a per-enable coroutine calls BasicUpdate each frame. The Done hook spawns
 * throws through setThrowAttack, which rebuilds attInfos and throwInfos first. Action1 places one
 * throw at the nearest enemy and restricts it to the enemies found. The skill spawns several
 * throws, each tied to one target and each dealing its own damage when its actDone event reaches
 * SendThrowEventInfo. Contact hits go through setTargetAttack, which rebuilds attInfos for the
 * hit's action before calling setDamaged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAction_4204 : AutoActionDetecter
{
    private void Awake()
    {
        // Base setup runs first, so the ability and distance values written below replace anything
        // it assigns to the same fields.
        BasicAwake(new Vector2(140.0f, 260.0f), new Vector2(0.0f, 0.0f));

        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        // The basic range is 650, Action1's reach is 700 and Skill1's is 0, the same as the
        // sibling creature.
        creatureBasic.ability.mAbility.nBasicRange = 650;
        actionDistance.Action1 = 700;
        actionDistance.Skill1 = 0;

        // Throw objects are prepared with a fixed count of 2, before any Done hook requests one
        // from getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 2, true);
    }
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // A new update loop starts on each enable; deactivating the GameObject stops Unity
        // coroutines, so each activation runs one loop.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();

            // Yielding null waits one frame, so BasicUpdate runs once per frame.
            yield return null;
        }
    }
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
        
    }

    //물리 컬리젼 트리거 처리.
    void OnTriggerEnter2D(Collider2D col)
    {
        // The collider is judged against activeAction, the action in progress when the contact
        // happens.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// attInfos is shared and may hold another action's values, so it is rebuilt for actionInfo
    /// before setDamaged reads it. For ToSkill_1, this rebuild also shakes the creature on every
    /// hit.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        //어택 정보세팅
        setAttackInfo(actionInfo);

        //공격 성공 처리
        colCreature.setDamaged(attInfos, true);
    }
    #region BasicActionFunc
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        //공격 성공시 사용하는 속성변경 이팩트
        setAttEffect(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch: //col_1
                // The touch attack pushes the creature 50 units in the direction it faces: (50, 0)
                // when facingRight is true, otherwise (-50, 0).
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50.0f, 0), true, 1);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50.0f, 0), true, 1); break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:

                break;


            case BattleInfos.EnumAction.ToSkill_1: //col_ult
                break;
        }
    }

	/// <summary>
	/// Throws are spawned only for toTouch, Action1 and ToSkill_1; any other action gets just the
	/// base Done handling.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch: //col_1
                setThrowAttack(actionInfo); break;
            case BattleInfos.EnumAction.Action1:
                setThrowAttack(actionInfo); break;

            case BattleInfos.EnumAction.ToSkill_1: //col_ult
                setThrowAttack(actionInfo); break;
        }
    }
    public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);
        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch: //col_1
                break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:

                break;


            case BattleInfos.EnumAction.ToSkill_1: //col_ult
                break;
        }
    }
    /// <summary>
    /// Each dash case returns unless the status is toReady1. It then applies a force for one
    /// playback of the dash clip, with pastTime reset to 0.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) return;
                Spine.Animation dashAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity dashInfos = new AddForceVelocity();
                dashInfos.onTime = dashAni.Duration;
                // The push is DashForce times the direction getDashDirect gives for DashKind; the
                // back dash below uses the same formula with the back clip's duration.
                dashInfos.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                dashInfos.MaxSpeed = DashMaxSpeed;
                dashInfos.pastTime = 0.0f;
                dashInfos.isReducing = false;
                dashInfos.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(dashInfos);
                break;

            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1) return;
                Spine.Animation dashBackAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity dashBackInfos = new AddForceVelocity();
                dashBackInfos.onTime = dashBackAni.Duration;
                dashBackInfos.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                dashBackInfos.MaxSpeed = DashMaxSpeed;
                dashBackInfos.pastTime = 0.0f;
                dashBackInfos.isReducing = false;
                dashBackInfos.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(dashBackInfos);
                break;
            case BattleInfos.EnumAction.toTouch: //col_1
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
            case BattleInfos.EnumAction.Action1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
            case BattleInfos.EnumAction.Action4:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: break;
                    case BattleInfos.EnumActionStatus.toReady2: break;
                    case BattleInfos.EnumActionStatus.toReady3: break;
                    case BattleInfos.EnumActionStatus.toReady4: break;
                    case BattleInfos.EnumActionStatus.toReady5: break;
                }
                break;
        }
    }
    /// <summary>
    /// setAttackInfo must run before setThrowInfos, which copies in attInfos and throwInfos. When
    /// PrefabManager has no instance, no throw is spawned.
    /// </summary>
    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {

                case BattleInfos.EnumAction.toTouch:
                    ThrowObject tmpThrow = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                    Vector3 finalPos = creatureBasic.cachedTransform.localPosition;
                    float yPos = Mathf.Abs(finalPos.y);
                    tmpThrow.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    SkeletonAnimation throwAnim = tmpThrow.skeletonAnimation;
                    tmpThrow.setThrowInfos(creatureBasic, actionInfo, this.buffDebuffInfos, attInfos, this.throwInfos);
                    throwAnim.state.SetAnimation(0, "attack1_1", true);
                    // The spawn point is 170 up and 180 along direct. For example, from (0, -200)
                    // with direct 1 it is (180, -30) and the velocity is (350, 30).
                    finalPos.y = finalPos.y + 170;
                    finalPos.x = finalPos.x + (180 * direct);
                    tmpThrow.SetThrowTypeBasic(finalPos, new Vector3(1.0f, 1.0f, 1.0f), new Vector2(350.0f * direct, 30.0f), true, 1.0f);
                    break;

                case BattleInfos.EnumAction.Action1:
                    // Collects up to multiAttackToAction1 other-team creatures in near order, with
                    // 300 and false passed through. An empty list means no throw.
                    List<DistanceCreature> enermyList = getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToAction1, 300, false);
                    if (enermyList.Count > 0)
                    {
                        ThrowObject tmpThrow1 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                        Vector3 finalPos1 = creatureBasic.cachedTransform.localPosition;
                        float yPos1 = Mathf.Abs(finalPos1.y);
                        tmpThrow1.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        SkeletonAnimation throwAnim1 = tmpThrow1.skeletonAnimation;
                        tmpThrow1.setThrowInfos(creatureBasic, actionInfo, this.buffDebuffInfos, attInfos, this.throwInfos);
                        // Every creature found is added to forceOnlyTarget, while the throw itself
                        // is placed only at the first one.
                        for (int j = 0; j < enermyList.Count; j++)
                            tmpThrow1.forceOnlyTarget.Add(enermyList[j].targetCreature);
                        throwAnim1.state.SetAnimation(0, "action1_1", false);
                        DistanceCreature target = enermyList[0];
                        finalPos1 = target.targetCreature.cachedTransform.localPosition;
                        finalPos1.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
                        tmpThrow1.SetThrowTypeBasic(
                            finalPos1,
                            new Vector3(-1.0f * direct, 1.0f, 1.0f),
                            new Vector2(0, 0)
                            ,false,0.0f);

                    }

                    break;

                case BattleInfos.EnumAction.ToSkill_1:
                    // One throw is spawned per multiAttackToSkill count, cycling through the range
                    // list. With a count of 5 and 2 targets, non-null entries are used in the
                    // order 0, 1, 0, 1, 0.
                    List<DistanceCreature> rangeList = skillRangeTargetList;
                    if (rangeList.Count > 0)
                    {
                        int checkIdx = 0;
                        for (int i = 0; i < creatureBasic.ability.mAbility.multiAttackToSkill; i++)
                        {
                            // The index wraps to 0 once it passes the end of the list, so more
                            // throws than targets reuse targets from the start.
                            if (checkIdx >= rangeList.Count)
                                checkIdx = 0;
                            CreatureBasic enemyCreature = rangeList[checkIdx].targetCreature;
                            if (enemyCreature != null)
                            {
                                ThrowObject tmpThrow1 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                                Vector3 finalPos1 = creatureBasic.cachedTransform.localPosition;
                                float yPos1 = Mathf.Abs(finalPos1.y);
                                SkeletonAnimation throwAnim1 = tmpThrow1.skeletonAnimation;
                                tmpThrow1.setThrowInfos(creatureBasic, actionInfo, this.buffDebuffInfos, attInfos, this.throwInfos);
                                // Each skill throw is tied to a single target; SendThrowEventInfo
                                // later reads that target back as forceOnlyTarget[0].
                                tmpThrow1.forceOnlyTarget.Add(enemyCreature);
                                throwAnim1.state.SetAnimation(0, "skill", false);
                                throwAnim1.IgnoreTimeScale = true;
                                // One more than the target's sorting order draws the skill clip in
                                // front of the creature it lands on.
                                throwAnim1.cachedRenderer.sortingOrder = enemyCreature.skeletonAnimation.cachedRenderer.sortingOrder + 1;
                                finalPos1 = enemyCreature.cachedTransform.localPosition;
                                // The throw sits at the target's x on the shared ground height,
                                // with no velocity and an x scale of direct.
                                finalPos1.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
                                tmpThrow1.SetThrowTypeBasic(
                                    finalPos1,
                                    new Vector3(direct, 1.0f, 1.0f),
                                    new Vector2(0, 0)
                                    , false, 0.0f);
                                checkIdx++;
                            }
                            else
                            {
                                //타겟이 널이면.
                            }
                        }
                    }

                    break;
            }
        }
    }

    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // Runs the base collider setup; only ToSkill_1 then calls setAttFinish, with zero vectors,
        // false and 0.1.
        BasicAttColinder();
        switch (actionInfo.action)
        {

            case BattleInfos.EnumAction.ToSkill_1: //col_ult
                setAttFinish(new Vector2(0, 0), new Vector2(0, 0), false, 0.1f);  break;
        }
    }
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo runs before the per-action overrides, so any field a case does not set
        // keeps the base value.
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;
                throwInfos.ThrowSizeY = 120;
                // The touch hit box is 150 × 120, with its center 30 ahead (150 × 0.2).
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                // Action1 adds its first etc option at the level for this action; the add happens
                // each time the info is set, so the list depends on BasicAttackInfo clearing it.
                attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                // Action1 sets a 200 × 200 box raised 100, and sets isDontGroundTrigerAble on the
                // throw.
                throwInfos.ThrowSizeX = 200;
                throwInfos.ThrowSizeY = 200;
                throwInfos.ThrowCenterX = 0;
                throwInfos.ThrowCenterY = 100;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isDontGroundTrigerAble = true;
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The shake runs every time ToSkill_1's info is set, not only on the final hit.
                creatureBasic.setShake(1f, 35f, 1.0f, true);
                // Only the hit whose trigeredDoneCount equals attackDoneCount.skill1 gets the 350
                // × 350 push and the down flag; earlier hits keep the base force settings.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 350.0f;
                    attInfos.addForceToY = 350.0f;
                    attInfos.isDownAttack = true;
                }
                break;
        }
    }
    private void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4: break;
            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        // Events are routed by the action stored on the throw, so late events still follow the
        // action that spawned it.
        switch (targetThrow.throwAction.action)
        {
            case BattleInfos.EnumAction.Action1:
                switch (strEvent)
                {
                    case "actDone":
                        // The trigger is turned off before it is turned back on, so the Action1
                        // throw ends each actDone event with its trigger on.
                        targetThrow.setTriggerOff();
                        targetThrow.setTriggerOn();
                        break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (strEvent)
                {
                    case "actDone":
                        // Each skill throw damages its own single target when its clip reports
                        // actDone, using the throw's action info rather than the creature's
                        // current action.
                        setTargetAttack(targetThrow.forceOnlyTarget[0], targetThrow.throwAction);
                        break;
                }
                break;
        }
    }
	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}

	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base search runs and its result is discarded. The list returned is
        // getOtherTeamNearOrderList, limited by multiAttackToSkill, with 0 and true passed
        // through.
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
    #endregion

}
