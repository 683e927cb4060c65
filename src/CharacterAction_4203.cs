/*
 * Sets up one ranged creature and runs its actions on top of AutoActionDetecter. Awake writes
 * movement and range values and prepares throw objects; each enable starts a coroutine that calls
 * BasicUpdate once per frame. The Done hook is the one that spawns attacks: setThrowAttack first
 * rebuilds the shared attInfos and throwInfos through setAttackInfo, then hands them to a throw
 * object drawn from PrefabManager. Hits come back through OnTriggerEnter2D and setTargetAttack,
 * and throw animation events come back through SendThrowEventInfo. Those callbacks rebuild
 * attInfos for their own action before they deal damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAction_4203 : AutoActionDetecter
{
    private void Awake()
    {
        // Base setup runs first, so the ability and distance values written below override
        // anything it assigns to the same fields.
        BasicAwake(new Vector2(140.0f, 260.0f), new Vector2(0.0f, 0.0f));

        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        // The basic range is 650, Action1 gets a reach of 700 (50 more) and Skill1 gets 0.
        creatureBasic.ability.mAbility.nBasicRange = 650;
        actionDistance.Action1 = 700;
        actionDistance.Skill1 = 0;

        // Prepares this creature's throw objects in the shared PrefabManager during Awake, before
        // any Done hook asks getAbleThrowObj for one; the count passed is m_iMaxEnemyCnt.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt, true);
    }
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // A new update loop starts on every enable; Unity stops coroutines when the GameObject is
        // deactivated, so each activation has its own loop.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();

            // Yielding null resumes on the next frame, so BasicUpdate runs once per frame for as
            // long as the loop is alive.
            yield return null;
        }
    }
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
        
    }

    //물리 컬리젼 트리거 처리.
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes the collider together with the action in progress, so the base class judges the
        // contact against activeAction.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// attInfos is shared by every action, and it may still hold the values of the last throw that
    /// was spawned. It is rebuilt for this hit's action before setDamaged reads it, after the base
    /// handling has run.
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
                // The touch attack nudges the creature 50 units along x in the direction it faces:
                // (50, 0) when facingRight is true, otherwise (-50, 0).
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
	/// Only toTouch, Action1 and ToSkill_1 spawn a throw at this point; every other action gets
	/// only the base handling.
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
    /// The dash cases act only on the toReady1 status and return at once for any other status. The
    /// push lasts exactly as long as the dash animation plays.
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
                // onTime is the dash clip's length and pastTime starts at 0, so the force timer
                // covers one full playback from the start.
                dashInfos.onTime = dashAni.Duration;
                // The sign of the push comes from getDashDirect on the creature's DashKind, scaled
                // by DashForce.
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
                // The back dash uses the same force formula as the front dash; only the clip, and
                // so the duration, differ. Its direction still comes from DashKind alone.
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
    /// Attack info is filled before the throw is configured, because setThrowInfos receives
    /// attInfos and throwInfos as they stand. With no PrefabManager instance, the info is still set
    /// but nothing is spawned.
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
                    // The touch projectile loops its clip (the last argument is true) for as long
                    // as it flies.
                    throwAnim.state.SetAnimation(0, "attack1_1", true);
                    // Offsets the spawn point from the creature. For example, at (0, -200) with
                    // direct 1 it spawns at (180, -30) and gets a velocity of (350, 30); with
                    // direct -1 it spawns at (-180, -30) and gets (-350, 30).
                    finalPos.y = finalPos.y + 170;
                    finalPos.x = finalPos.x + (180 * direct);
                    tmpThrow.SetThrowTypeBasic(finalPos, new Vector3(1.0f, 1.0f, 1.0f), new Vector2(350.0f * direct, 30.0f), true, 1.0f);
                    break;
                case BattleInfos.EnumAction.Action1:
                    // Action1 spawns only when FindFrontBackOtherTeam returns a creature; with
                    // null, nothing is thrown.
                    CreatureBasic frontTarget = FindFrontBackOtherTeam();
                    if(frontTarget != null)
                    {
                        ThrowObject tmpThrow1 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                        Vector3 finalPos1 = creatureBasic.cachedTransform.localPosition;
                        float yPos1 = Mathf.Abs(finalPos1.y);
                        tmpThrow1.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        SkeletonAnimation throwAnim1 = tmpThrow1.skeletonAnimation;
                        tmpThrow1.setThrowInfos(creatureBasic, actionInfo, this.buffDebuffInfos, attInfos, this.throwInfos);
                        throwAnim1.state.SetAnimation(0, "action1_1", false);
                        // The throw is placed at the target's x, with y replaced by the shared
                        // ground height, and it has zero velocity, so it appears at the target
                        // rather than travelling there.
                        finalPos1 = frontTarget.cachedTransform.localPosition;
                        finalPos1.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;

                        tmpThrow1.SetThrowTypeBasic(
                            finalPos1,
                            new Vector3(1.0f, 1.0f, 1.0f),
                            new Vector2(0, 0)
                            , false, 0.0f);
                    }
                    
                    break;

                case BattleInfos.EnumAction.ToSkill_1:
                    // The skill needs at least one entry in skillRangeTargetList. The throw is
                    // placed at the first entry, and every entry's creature is added to
                    // forceOnlyTarget.
                    if (skillRangeTargetList.Count > 0)
                    {
                        DistanceCreature dist = skillRangeTargetList[0];
                        CreatureBasic enemyCreature = dist.targetCreature;
                        if (enemyCreature != null)
                        {
                            ThrowObject tmpThrow1 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                            Vector3 finalPos1 = creatureBasic.cachedTransform.localPosition;
                            float yPos1 = Mathf.Abs(finalPos1.y);

                            tmpThrow1.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            SkeletonAnimation throwAnim1 = tmpThrow1.skeletonAnimation;
                            tmpThrow1.setThrowInfos(creatureBasic, actionInfo, this.buffDebuffInfos, attInfos, this.throwInfos);
                            throwAnim1.state.SetAnimation(0, "skill", false);
                            for(int j = 0; j < skillRangeTargetList.Count; j++)
                            {
                                tmpThrow1.forceOnlyTarget.Add(skillRangeTargetList[j].targetCreature);
                            }
                            // IgnoreTimeScale lets the skill clip play without regard to the time
                            // scale, and the throw takes the caster's sorting order.
                            throwAnim1.IgnoreTimeScale = true;
                            throwAnim1.cachedRenderer.sortingOrder = creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder;
                            finalPos1 = enemyCreature.cachedTransform.localPosition;
                            // As with Action1, the spawn point uses the target's x and the shared
                            // ground y.
                            finalPos1.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;

                            tmpThrow1.SetThrowTypeBasic(
                                finalPos1,
                                new Vector3(1.0f, 1.0f, 1.0f),
                                new Vector2(0, 0)
                                , false, 0.0f);
                        }
                    }
                    break;
            }
        }
    }
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // Runs the base collider setup; only ToSkill_1 then calls setAttFinish, with two zero
        // vectors, false and 0.1.
        BasicAttColinder();
        switch (actionInfo.action)
        {

            case BattleInfos.EnumAction.ToSkill_1: //col_ult
                setAttFinish(new Vector2(0, 0), new Vector2(0, 0), false, 0.1f);  break;
        }
    }
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo runs first, and the cases below override only the fields they name;
        // actions without a case keep the base values.
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;
                throwInfos.ThrowSizeY = 120;
                // The hit box center sits 20 percent of the width ahead: 150 × 0.2 = 30.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 400;
                throwInfos.ThrowSizeY = 300;
                throwInfos.ThrowCenterX = 0;
                throwInfos.ThrowCenterY = 120;
                throwInfos.ThrowExRadious = 0;
                // Action1 sets a 400 × 300 box raised 120, and sets isDontGroundTrigerAble on the
                // throw.
                throwInfos.isDontGroundTrigerAble = true;
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The knock-up settings apply only on the hit whose trigeredDoneCount equals
                // attackDoneCount.skill1; for example, if skill1 is 3, only the third counted hit
                // pushes 120 upward, and earlier hits keep the base settings.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attType = AttackEffectType.RANGE;
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.isDownAttack = true;
                    attInfos.addForceToX = 0;
                    attInfos.addForceToY = 120.0f;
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

        // Events are routed by the action stored on the throw, not by the creature's current
        // action.
        switch (targetThrow.throwAction.action)
        {
            case BattleInfos.EnumAction.Action1:
                switch (strEvent)
                {
                    case "actDone":
                        // Switching the trigger off before switching it back on leaves the throw
                        // with its trigger on after each actDone event.
                        targetThrow.setTriggerOff();
                        targetThrow.setTriggerOn();
                        break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (strEvent)
                {
                    case "actDone":
                        // The skill deals its damage on the throw's actDone event through
                        // SetSkillRangeTargetAttack, using the throw's own action info.
                        SetSkillRangeTargetAttack(targetThrow.throwAction);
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
        // The base search still runs, but its result is discarded. The list returned is
        // getOtherTeamFarOrderList, limited by multiAttackToSkill and called with 300.
        base.SkillTargetSearch();
        return getOtherTeamFarOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 300);
    }
    #endregion

}
