/*
 * Configures and runs a ranged character. Awake sets its body, attack type, movement and range
 * numbers and registers its throw objects. A coroutine started in OnEnable then calls the shared
 * per-frame update once every frame. When a toTouch action finishes its done stage, setThrowAttack
 * rebuilds attInfos and throwInfos and launches a projectile, and setTargetAttack rebuilds
 * attInfos again before handing them to the struck creature. Both dash actions push the body with
 * a timed force that lasts as long as the matching dash animation.
 */
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;

public class CharacterAction_4903 : AutoActionDetecter
{
    private int randDetectCount;

    public CharacterAction_4903()
    {
    }

    private void Awake()
    {
        // The base setup runs first, and the lines after it overwrite individual ability values on
        // creatureBasic.
        BasicAwake(new Vector2(140f, 250f), new Vector2(0f, 0f));
        // Marks the character as ranged; the two numbers are passed to the base class as they
        // stand.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        // The trigger distances grow in steps: the basic range is 550, Action1 is 600 and Skill1
        // is 800, all in the same units as the hit box sizes below.
        creatureBasic.ability.mAbility.nBasicRange = 550;
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 800;
        // Registers throw objects for this creature with the PrefabManager singleton.
        // setThrowAttack later asks the same singleton for one through getAbleThrowObj, so this
        // runs during Awake, before any attack can fire.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }

    private void Start()
    {
        BasicStart();
    }

    private void OnEnable()
    {
        BasicOnEnable();
        // Starts here rather than in Start, so the update loop begins again each time the object
        // is re-enabled after deactivation has stopped its coroutines.
        StartCoroutine(UpdateRator());
    }

    private IEnumerator UpdateRator()
    {
        // Yielding null resumes on the next frame, so BasicUpdate runs exactly once per frame for
        // as long as the coroutine is alive.
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Passes the current activeAction, so the shared trigger handling can judge the contact
        // against the action that is playing.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo,
        ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        // attInfos is shared state, so it is rebuilt for this action before setDamaged reads it;
        // otherwise the target would receive values left over from whichever action last filled
        // it.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // The base call fills default attack values at a multiplier of 1, and only toTouch then
        // overrides them for its projectile.
        BasicAttackInfo(actionInfo, 1f);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                // The hit box is 150 wide and 120 high. Its centre X is half the width, 150 × 0.5
                // = 75, and its centre Y is 0, so the box sits on the throw's origin.
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            case EnumAction.Action1:
                break;
            case EnumAction.ToSkill_1:
                break;
        }
    }

    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // Only the base collider setup takes effect, because every case below leaves it unchanged.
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

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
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
                // The projectile is built from the activeAction field rather than from the ref
                // parameter, and it launches only once toTouch reaches its done stage.
                setThrowAttack(activeAction);
                break;
            case EnumAction.Action1:
                break;
            case EnumAction.ToSkill_1:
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
                // Acting only on toReady1 means the dash force is applied once per dash, even
                // though this hook is also called for the later ready statuses.
                if (pStatus != EnumActionStatus.toReady1)
                    return;
                // onTime takes the Spine animation's Duration, so the push lasts exactly as long
                // as the front-dash animation plays.
                var ani13 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                var addforcevelocity3 = new AddForceVelocity
                {
                    onTime = ani13.Duration
                };
                // Front and back dashes use the same formula. The sign of the push comes from
                // getDashDirect applied to DashKind, and not from which case ran.
                addforcevelocity3.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addforcevelocity3.MaxSpeed = DashMaxSpeed;
                // Resetting pastTime to 0 starts the push's timer fresh, with no reduction over
                // time and without blocking the automatic stop.
                addforcevelocity3.pastTime = 0f;
                addforcevelocity3.isReducing = false;
                addforcevelocity3.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addforcevelocity3);
                break;
            case EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1)
                    return;
                // Mirrors the front dash, but times the push by the back-dash animation's
                // duration.
                var ani12 = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                var addforcevelocity2 = new AddForceVelocity
                {
                    onTime = ani12.Duration
                };
                addforcevelocity2.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addforcevelocity2.MaxSpeed = DashMaxSpeed;
                addforcevelocity2.pastTime = 0f;
                addforcevelocity2.isReducing = false;
                addforcevelocity2.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addforcevelocity2);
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

    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Attack and throw info are refreshed even when no PrefabManager exists, in which case
        // nothing is launched.
        setAttackInfo(actionInfo);
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            var ableThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            // localPosition is a Vector3 copy, so the offsets below move only the spawn point and
            // not the creature.
            var localPosition = creatureBasic.creatureTransform.localPosition;
            switch (actionInfo.action)
            {
                case EnumAction.toTouch:
                {
                    var skeletonAnime = ableThrowObj.skeletonAnimation;
                    // The projectile receives its owner, action, buffs, attack values and throw
                    // shape before it is positioned and launched.
                    ableThrowObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    // Plays "attack1_1" on Spine track 0 with looping on, for as long as the
                    // projectile flies.
                    skeletonAnime.state.SetAnimation(0, "attack1_1", true);
                    // The spawn point is 150 above and 130 ahead of the creature. Multiplying by
                    // direct flips the forward side: if direct is -1, the X offset is -130 and the
                    // launch velocity is (-350, 30).
                    localPosition.y += 150f;
                    localPosition.x += 130f * direct;
                    var localScale = new Vector3(1f, 1f, 1f);
                    var forceVelocity = new Vector2(350f * direct, 30f);
                    ableThrowObj.SetThrowTypeBasic(localPosition, localScale, forceVelocity, true, 1.4f, 0);
                    break;
                }
                case EnumAction.Action1:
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
        // The shared skillRangeTargetList is cleared and then returned, so every caller receives
        // the same list instance and the near-order list fetched here is left out of it.
        var otherTeamNearOrderList = getOtherTeamNearOrderList(0, 0, true);
        skillRangeTargetList.Clear();
        return skillRangeTargetList;
    }
}
