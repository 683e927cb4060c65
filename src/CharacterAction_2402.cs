/*
 * Drives one ranged character built on AutoActionDetecter. Awake sets its body size, ranged attack
 * type, movement and range stats, and one pooled projectile; OnEnable then starts a per-frame loop
 * that hands control to BasicUpdate. The base class calls back into the action hooks. When a touch
 * or Action1 finishes, setThrowAttack launches a pooled projectile set up by setAttackInfo.
 * setTargetAttack rebuilds attInfos before damaging the creature hit. The skill applies a buff or
 * debuff to every creature in skillRangeTargetList, and forward and back dashes push the body for
 * the length of their animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;
using Spine.Unity;

/*
 * 회복 아쳐 
 * */

public class CharacterAction_2402 : AutoActionDetecter
{
    public CharacterAction_2402()
    {
    }

    private void Awake()
    {
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // These ability values are written after the Basic setup calls. nBasicRange and
        // actionDistance.Action1 are both 600, so change them together to keep the shot's range
        // and its trigger distance equal.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 600;

        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 0;

        // 스킬시 사용할 오브젝트 풀링 
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // The loop lives only as long as this coroutine. Unity stops coroutines when the
        // GameObject is deactivated, and the next OnEnable starts a fresh loop.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        while (true)
        {
            // Yielding null resumes the loop on the next frame, so BasicUpdate runs once per frame
            // instead of in Update.
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Trigger hits are resolved against whichever action is stored in activeAction at the
        // moment of contact, not against the action that started the motion.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // attInfos is refreshed for this action before setDamaged reads it. Without this call the
        // hit would carry whatever values the previous action left in the shared attInfos.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);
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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // The projectile is built from the activeAction field rather than the actionInfo
                // parameter, so its settings come from the action currently held as active.
                setThrowAttack(activeAction);
                break;
            case EnumAction.Action1:
                setThrowAttack(activeAction);
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:

                // When the list is empty nothing is applied. The loop reads each entry's
                // targetCreature and hands it the buff or debuff tied to the skill action.
                if (skillRangeTargetList.Count > 0)
                {
                    for (int inx = 0; inx < skillRangeTargetList.Count; inx++)
                    {
                        CreatureBasic colCreature = skillRangeTargetList[inx].targetCreature;
                        AddBuffDebuffTarget(colCreature, actionInfo.action, 1);
                    }
                }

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

    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case EnumAction.ToDash_Front:

                // The dash force is applied once, at the first ready stage. Later ready stages of
                // the same dash add nothing.
                if (pStatus == EnumActionStatus.toReady1)
                {
                    // The clip lookup happens before the force is built because the push lasts
                    // exactly as long as the dash animation, taken from the clip's Duration.
                    Spine.Animation animClip = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity addForce;
                    addForce.onTime = animClip.Duration;
                    // The push direction comes from getDashDirect on the creature's DashKind, not
                    // from which dash case was chosen.
                    addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForce.MaxSpeed = DashMaxSpeed;
                    // The local struct is declared without initialisation, so every field must be
                    // assigned before it is passed on. pastTime starts at 0 so the push runs from
                    // the start of its time window.
                    addForce.pastTime = 0;
                    addForce.isReducing = false;
                    addForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(addForce);
                }

                break;
            case EnumAction.ToDash_Back:

                if (pStatus == EnumActionStatus.toReady1)
                {
                    Spine.Animation animClip = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity addForce;
                    addForce.onTime = animClip.Duration;
                    // The back dash mirrors the front dash and differs only in reading the
                    // act_dash_back clip for its duration. Its direction still comes from
                    // getDashDirect.
                    addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForce.MaxSpeed = DashMaxSpeed;
                    addForce.pastTime = 0;
                    addForce.isReducing = false;
                    addForce.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(addForce);
                }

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

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Shared attack values are filled first, then the switch overrides them per action. Only
        // toTouch and Action1 are customised, and with identical settings.
        BasicAttackInfo(actionInfo, 1f);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;               //x
                throwInfos.ThrowSizeY = 150;                //y
                // The throw centre sits half the throw width ahead. With ThrowSizeX at 150 this
                // gives ThrowCenterX = 150 * 0.5 = 75.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;                 //화면상에서 캐릭터 기준 위치 
                throwInfos.ThrowCenterY = 0;                //화면상에서 캐릭터 기준 위치
                throwInfos.ThrowExRadious = 0;              //보정 거리 (쏘는 방향으로 몇 이동하고 파괴 시킬건가
                throwInfos.isArrowAngle = true; //방향에 따른 화살표 바라보는 방향 설정
                break;
            case EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;               //x
                throwInfos.ThrowSizeY = 150;                //y
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;                 //화면상에서 캐릭터 기준 위치 
                throwInfos.ThrowCenterY = 0;                //화면상에서 캐릭터 기준 위치
                throwInfos.ThrowExRadious = 0;              //보정 거리 (쏘는 방향으로 몇 이동하고 파괴 시킬건가
                throwInfos.isArrowAngle = true; //방향에 따른 화살표 바라보는 방향 설정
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

    void setAttEffect(NoteActionInfo actionInfo)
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
        if (triggerCount != 1)
        {
            return;
        }
    }

    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // The attack and throw data are rebuilt first so that setThrowInfos below copies values
        // for this action, not leftovers from an earlier one.
        setAttackInfo(actionInfo);

        // If no PrefabManager instance exists, no projectile is launched, though the attack data
        // above has already been set.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            // localPosition returns a Vector3 value, so the offsets below change only this local
            // copy and never move the character.
            Vector3 setPosition = creatureBasic.creatureTransform.localPosition;
            float yaPosition = Mathf.Abs(setPosition.y);

            switch (actionInfo.action)
            {
                case EnumAction.toTouch:
                    {
                        // A projectile is taken from the pool belonging to this creature, the one
                        // Awake prepared with InitThrowDic.
                        ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                        SkeletonAnimation skeletonAni = throwObj.skeletonAnimation;
                        // The creature, action, buff, attack and throw data are handed to the
                        // projectile before its animation starts and before SetThrowTypeBasic
                        // places and launches it.
                        throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // The animation is set on Spine track 0 with looping on, so it repeats for
                        // as long as the projectile is alive.
                        skeletonAni.state.SetAnimation(0, "attack1_1", true);          //스킬 attack

                        setPosition.y = setPosition.y + 180;       //위치 더해줌 
                        // The spawn point moves 180 up and 180 toward the facing side. With direct
                        // at -1 and the character at x = 0, the projectile starts at x = -180.
                        setPosition.x = setPosition.x + (180 * direct);       //위치 더해줌

                        // The launch vector is 350 along the facing side with a slight 20 upward.
                        // With direct at -1 it becomes (-350, 20), so the shot flies the way the
                        // character faces.
                        throwObj.SetThrowTypeBasic(setPosition, new Vector3(1, 1, 1), new Vector2(350f * direct, 20f), true, 1f, 0);
                    }
                    break;
                case EnumAction.Action1:
                    {
                        ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                        SkeletonAnimation skeletonAni = throwObj.skeletonAnimation;
                        throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // Action1 launches the same way as a touch. It differs only in the
                        // animation name played on the projectile.
                        skeletonAni.state.SetAnimation(0, "action1_1", true);          //스킬 attack

                        setPosition.y = setPosition.y + 180;       //위치 더해줌 
                        setPosition.x = setPosition.x + (180 * direct);       //위치 더해줌

                        throwObj.SetThrowTypeBasic(
                            setPosition,
                            new Vector3(1, 1, 1),
                            new Vector2(350f * direct, 20f),
                            true,
                            1f,
                            0);
                    }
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


    //스킬에 필요한 타겟을 찾아냄
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base search runs for its own effects, but its returned list is dropped in favour of
        // the list returned below.
        base.SkillTargetSearch();

        // Targets are the nearest creatures of the other team, ordered by distance. How many are
        // returned is set by multiAttackToSkill in the ability data.
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }

}
