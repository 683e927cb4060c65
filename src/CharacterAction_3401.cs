/*
 * Sets up and runs a second AutoActionDetecter character. It has the same per-frame update
 * coroutine and the same 600 ranged setup, and registers with PrefabManager's throw dictionary
 * with a count of 2. Both toTouch and ToSkill_1 end in setThrowAttack, which fills attInfos and
 * throwInfos through setAttackInfo and then places a ThrowObject. Action1 instead applies
 * buff/debuff slot 1 to a team list. The skill object sits on GroundBasicY at the first skill
 * target's pivot x. When it reports "skill_1_finish" through SendThrowEventInfo, it switches to a
 * looping "skill_2" animation and starts its wave damage timing. The duplicate tag read in
 * BasicActionStartFunc is stamped onto the skill's etc option in setAttackInfo, so start must come
 * before done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

//==================================================
public class CharacterAction_3401 : AutoActionDetecter
{
    /// <summary>
    /// Written when ToSkill_1 starts and read when the skill's attack info is built at done time.
    /// If done runs without a new start, the previous cast's value is still in the field.
    /// </summary>
    int optionDuplicateTagValue;

    private int skillWaveCount = 3;

    public CharacterAction_3401() { }

    // Use this for initialization
    void Awake()
    {
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
        // Ranged attack type. The 600 reach is shared by nBasicRange and actionDistance.Action1.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        // Movement is the same as the other ranged setup except for a maximum speed of 1.3.
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;

        creatureBasic.ability.mAbility.nBasicRange = 600;
        
        actionDistance.Action1 = 600;
        // Skill1 gets a distance of 0. Skill use goes through SkillTargetSearch and its target
        // list.
        actionDistance.Skill1 = 0;

        // Passes a count of 2. Both toTouch and ToSkill_1 below take objects from
        // PrefabManager.getAbleThrowObj.
        PrefabManager.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 2);
    }
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }
    private void OnEnable()
    {
        BasicOnEnable();
        // A fresh update loop starts on each enable, since Unity stops coroutines when the
        // GameObject is deactivated.
        StartCoroutine(UpdateRator());
    }
    IEnumerator UpdateRator()
    {
        // Yields once per pass, so BasicUpdate runs once per frame.
        while (true) 
        {
            BasicUpdate();
            yield return null;
        }
    }
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }
    //==================================================
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes the collider to the base handler along with whichever action is active right now.
        ActionTriggerEnter2D(col, activeAction);
    }

    //==================================================
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        // attInfos is rebuilt for this action before setDamaged reads it.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }
    //==================================================
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        // setAttEffect runs for every action before the switch, though each of its cases is empty.
        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // Captures the tag at skill start. setAttackInfo copies this value onto the
                // skill's etc option when done builds the throw.
                optionDuplicateTagValue = SingleInstance<BattleDataManager>.Instance.CreateOptionDuplicateTag;
                break;
        }
    }

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        BattleInfos.EnumAction pAction = actionInfo.action;
        switch (pAction)
        {
            case BattleInfos.EnumAction.toTouch:
                // Unlike the basic attack path elsewhere, this passes the actionInfo parameter
                // itself.
                setThrowAttack(actionInfo);
                break;

            case BattleInfos.EnumAction.Action1:
                {
                    // Every creature returned, up to multiAttackToAction1, gets buff/debuff slot
                    // 1. An empty list applies nothing.
                    List<DistanceCreature> result = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);
                    for (int i = 0; i < result.Count; ++i)
                    {
                        CreatureBasic target = result[i].targetCreature;
                        AddBuffDebuffTarget(target, actionInfo.action, 1);
                    }
                }
                break;

            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // The skill reuses the throw path. setThrowAttack spawns nothing unless
                // skillRangeTargetList has an entry.
                setThrowAttack(actionInfo);
                break;
        }
    }
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        // Only the base finish logic has an effect.
        base.BasicActionFinishFunc(action);
        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch:
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:  // dash
                // Dash force is applied only at the first ready stage.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                    break;

                Spine.Animation reserved_ani = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                AddForceVelocity addForce;
                // The force lasts for the dash animation's duration. Its direction comes from
                // getDashDirect on DashKind.
                addForce.onTime = reserved_ani.Duration;
                addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForce.MaxSpeed = DashMaxSpeed;
                addForce.pastTime = 0.0f;
                addForce.isReducing = false;
                addForce.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForce);
                break;

            case BattleInfos.EnumAction.ToDash_Back:  // dash
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                    break;

                Spine.Animation reserved_ani_1 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                AddForceVelocity addForce_1;
                // Identical to the front dash except that the timing comes from the back-dash
                // animation.
                addForce_1.onTime = reserved_ani_1.Duration;
                addForce_1.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addForce_1.MaxSpeed = DashMaxSpeed;
                addForce_1.pastTime = 0.0f;
                addForce_1.isReducing = false;
                addForce_1.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addForce_1);
                break;

            case BattleInfos.EnumAction.toTouch:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action2:
            // Action2 and Action3 share one status switch. Like the other action cases, it only
            // reaches empty breaks.
            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action4:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                    case BattleInfos.EnumActionStatus.toReady2:
                    case BattleInfos.EnumActionStatus.toReady3:
                    case BattleInfos.EnumActionStatus.toReady4:
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
        }
    }
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // Only BasicAttColinder does work; each listed action ends in an empty break.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Base values come first; toTouch and ToSkill_1 then override parts of them.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // AttInfo
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                // ThrowInfo
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150.0f;
                throwInfos.ThrowSizeY = 120.0f;
                // The hit box centre sits 150 * 0.2 = 30 ahead.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0.0f;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
                break;

            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                attInfos.attType = AttackEffectType.WAVE;

                // Skill damage is the creature's resultAttBasicSetting, and waveDuration is looked
                // up per creature and action. SendThrowEventInfo later reads waveDuration back
                // from the thrown object.
                attInfos.damage = creatureBasic.resultAttBasicSetting;
                attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction(creatureBasic, actionInfo.action);

                // Each ToSkill_1 call appends one option to etcOptionList, stamped with the tag
                // captured at skill start.
                EtcOption opt = SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action);
                opt.OptionDuplicateTag = optionDuplicateTagValue;
                attInfos.etcOptionList.Add(opt);

                // A 300 by 300 hit area centred on the object, with no extra radius.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 300.0f;
                throwInfos.ThrowSizeY = 300.0f;
                throwInfos.ThrowCenterX = 0.0f;
                throwInfos.ThrowCenterY = 0.0f;
                throwInfos.ThrowExRadious = 0.0f;

                // 던져진 오브젝트 자체가 특수한 형태를 가져서, 바닥 inbound 를 하지 않도록 합니다.
                throwInfos.isDontGroundTrigerAble = true;

                // 2019-01-21 뭔가 특수한 명령이 되면, 사라짐 방지 체크를 하지 않도록 합니다.
                throwInfos.isPreventDetectRemove = true;

                break;
        }
    }
    void setAttEffect(NoteActionInfo actionInfo)
    {
        // Each listed case is empty and toTouch is not listed, so no action changes anything here.
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        // Nothing is spawned when no PrefabManager instance exists.
        if (PrefabManager.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    {
                        ThrowObject throwObj_1 = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                        Vector3 localposition_1 = creatureBasic.cachedTransform.localPosition;
                        float basicPosition_1 = Mathf.Abs(localposition_1.y);


                        // The object's scale is reset to 1 before use. The skill branch gives the
                        // object a scale of magnitude 1.5 instead.
                        throwObj_1.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                        SkeletonAnimation target_1 = throwObj_1.skeletonAnimation;

                        // Hands over the attack and throw info that setAttackInfo just filled.
                        throwObj_1.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        target_1.state.SetAnimation(0, "attack1_1", true);

                        // Spawns 170 above and 180 ahead. For example, a creature at (0, -40) with
                        // direct = -1 spawns at (-180, 130) with velocity (-350, 30), passing true
                        // and 1.4 as the last two arguments.
                        localposition_1.y = localposition_1.y + 170;
                        localposition_1.x = localposition_1.x + (180 * direct);
                        throwObj_1.SetThrowTypeBasic(localposition_1, new Vector3(1.0f, 1.0f, 1.0f), new Vector2(350.0f * direct, 30.0f), true, 1.4f);
                    }
                    break;

                case BattleInfos.EnumAction.ToSkill_1:
                    {
                        // Without a skill target the skill spawns nothing.
                        if(skillRangeTargetList.Count > 0)
                        {
                            ThrowObject throwObj_1 = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                            Vector3 localposition_1 = creatureBasic.cachedTransform.localPosition;
                            float basicPosition_1 = Mathf.Abs(localposition_1.y);


                            throwObj_1.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                            SkeletonAnimation target_1 = throwObj_1.skeletonAnimation;
                            throwObj_1.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                            // "skill_1" plays once without looping. SendThrowEventInfo handles the
                            // "skill_1_finish" event that follows.
                            target_1.state.SetAnimation(0, "skill_1", false);
                            throwObj_1.setTriggerOff();
                            // The object is placed on the ground line GroundBasicY. Its x is 300
                            // ahead unless the first target exists, in which case that target's
                            // pivot x replaces it. For example, a creature at x = 100 facing 1
                            // gives 400, and a target pivot at 520 makes it 520.
                            localposition_1.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
                            localposition_1.x = localposition_1.x + (300 * direct);
                            CreatureBasic target = skillRangeTargetList[0].targetCreature ;
                            if (target != null)
                            {
                                localposition_1.x = (SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(target)).x;
                            }
                            // The x scale is -1.5 * direct, so it is -1.5 when facing 1 and 1.5
                            // when facing -1. The object gets zero velocity, false and 0.
                            throwObj_1.SetThrowTypeBasic(localposition_1, new Vector3(-1.5f * direct, 1.5f, 1.0f), new Vector2(0.0f, 0.0f), false, 0.0f);
                        }
                    }
                    break;
            }
        }
    }
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
    }

    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        // The base handling runs before the event is checked.
        base.SendThrowEventInfo(strEvent, targetThrow);
        switch (strEvent)
        {
            case "skill_1_finish":
                // Sets the flag first, then replaces the finished one-shot animation with looping
                // "skill_2". It then starts the wave damage timing with the waveDuration stored in
                // the object's attInfos.
                targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0, "skill_2", true);
                targetThrow.setWaveDamageDurationRator(targetThrow.attInfos.waveDuration);
                break;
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
        // The base result is discarded. This returns getOtherTeamNearOrderList with arguments 0,
        // 300 and true.
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(0, 300, true);
    }
}//#class CharacterAction_3401
