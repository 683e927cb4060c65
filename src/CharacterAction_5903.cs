/*
 * Sets up a ranged creature whose touch attack fires a ThrowObject instead of striking with a hit
 * box. Awake writes the ranged attack type, movement stats and longer action distances, then calls
 * PrefabManager.InitThrowDic for this creature, and OnEnable starts a per-frame BasicUpdate
 * coroutine. When toTouch reaches its done stage, setThrowAttack fills attInfos and throwInfos,
 * takes a throw object from PrefabManager, hands it those infos and a looping Spine animation, and
 * places it at an offset scaled by direct. setTargetAttack rebuilds attInfos and applies it to the
 * creature that was hit. Dashes get a timed velocity boost at their first ready stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;

public class CharacterAction_5903 : AutoActionDetecter
{
    int randDetectCount = 0;

    void Awake()
    {
        // BasicAwake runs ahead of the ability writes, so the values set below are the ones left
        // in any field it also sets.
        BasicAwake(new Vector2(140f, 250f), new Vector2(0, 0));
        //공격 타입
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        // Movement stats: move force 20, top speed 1.6, nAttMaxCount 1 and fly height 0.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        // nBasicRange is 550, and Action1 and Skill1 get action distances of 600 and 800, both
        // beyond that range.
        creatureBasic.ability.mAbility.nBasicRange = 550;
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 800;
        // InitThrowDic is called after every ability write above, receiving creatureBasic, its
        // ability and the count 1.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Unity stops coroutines when the GameObject is deactivated, so each enable starts the
        // update loop again.
        StartCoroutine( UpdateRator());
    }

    //업데이트 함수를 나누었다. 업데이트 중 몇가지 함수를 조건에 따라 구동 순서를 조절하기 위함
    IEnumerator UpdateRator()
    {
        while (true)
        {
            // One BasicUpdate per frame: yield return null resumes on the next frame, and the
            // endless loop stops only when Unity stops the coroutine.
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Each 2D trigger contact is forwarded with activeAction, the action running when the
        // contact occurred.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // setAttackInfo runs after the base handling, so the target's setDamaged reads the
        // attInfos built for this action.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        // Every hit is reported to the target with true as setDamaged's second argument.
        colCreature.setDamaged(attInfos,true);
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo fills attInfos first; the toTouch case then overrides fields of attInfos
        // and also writes throwInfos, which setThrowAttack later hands to the thrown object.
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch hits are marked as RANGE with force kind NONE, so these overrides add no
                // knockback kind of their own.
                attInfos.attType = BattleInfos.AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;
                throwInfos.ThrowSizeY = 120;
                // The throw centre x is half the size x, so a ThrowSizeX of 150 puts ThrowCenterX
                // at 75, with ThrowCenterY at 0.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
                break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    void setAttColinder(NoteActionInfo actionInfo)
    {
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

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        // After the base done handling, toTouch fires its throw; the call passes activeAction
        // rather than the ref parameter, and setThrowAttack switches on that value.
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setThrowAttack(activeAction);
                break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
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
        // Base ready handling comes before the dash boost.
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // The boost is built only on toReady1, so later ready stages do not call
                // setAddForceVelocity again.
                if (pStatus == EnumActionStatus.toReady1)
                {
                    // onTime copies the Duration of the front-dash animation from
                    // isExistAnimation; a 0.3 second clip gives an onTime of 0.3.
                    var anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity pAddVelocity = new AddForceVelocity();
                    pAddVelocity.onTime = anim.Duration;
                    // MaxForce is DashForce times getDashDirect(DashKind), so its sign follows
                    // DashKind and not the dash case.
                    pAddVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    pAddVelocity.MaxSpeed = DashMaxSpeed;
                    pAddVelocity.pastTime = 0;
                    pAddVelocity.isReducing = false;
                    pAddVelocity.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(pAddVelocity);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus == EnumActionStatus.toReady1)
                {
                    // Same as the front dash, with onTime from the back-dash animation and
                    // MaxForce again from getDashDirect on DashKind.
                    var anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity pAddVelocity = new AddForceVelocity();
                    pAddVelocity.onTime = anim.Duration;
                    pAddVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    pAddVelocity.MaxSpeed = DashMaxSpeed;
                    pAddVelocity.pastTime = 0;
                    pAddVelocity.isReducing = false;
                    pAddVelocity.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(pAddVelocity);
                }
                break;
            case BattleInfos.EnumAction.toTouch:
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
            case BattleInfos.EnumAction.Action1:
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
            case BattleInfos.EnumAction.Action2:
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
            case BattleInfos.EnumAction.Action3:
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
            case BattleInfos.EnumAction.Action4:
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
            case BattleInfos.EnumAction.ToSkill_1:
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
    
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // attInfos and throwInfos are rebuilt before any object is taken from the pool, so
        // setThrowInfos below is handed this action's values.
        setAttackInfo(actionInfo);
        // Without a PrefabManager instance nothing is thrown, though setAttackInfo has already
        // run.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject prefabThrow = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            // The spawn point starts from the creature's local position and is offset per action
            // below.
            Vector3 prefabPos = creatureBasic.creatureTransform.localPosition;
            float fanSizeY = Mathf.Abs(prefabPos.y);
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    {
                        SkeletonAnimation skeleton = prefabThrow.skeletonAnimation;
                        // The throw infos are set before the animation starts and before the
                        // object is placed by SetThrowTypeBasic.
                        prefabThrow.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // Spine's SetAnimation on track 0 with loop true keeps "attack1_1"
                        // repeating for as long as the object plays it.
                        skeleton.state.SetAnimation(0, "attack1_1", true);
                        //Trail Pos
                        prefabPos.y = prefabPos.y + 150;
                        // The x offset of 130 is multiplied by direct, so with direct at -1 and
                        // the creature at (0, 0) the spawn point is (-130, 150).
                        prefabPos.x = prefabPos.x + 130 * direct;
                        // The second vector's x also scales with direct, so direct at -1 gives
                        // (-350, 30); scale is (1, 1, 1) and the last two arguments are true and
                        // 1.4.
                        prefabThrow.SetThrowTypeBasic(prefabPos, new Vector3(1f, 1f, 1f), new Vector2(350 * direct, 30), true, 1.4f);
                    }
                    break;
                case BattleInfos.EnumAction.Action1:
                    break;
            }
        }
    }

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        List<DistanceCreature> detectableList = getOtherTeamNearOrderList(0, 0);
        // skillRangeTargetList is cleared and returned unchanged, so this search yields an empty
        // list, and other holders of the same base-class list see it emptied.
        skillRangeTargetList.Clear();
        return skillRangeTargetList;
    }
    

}
