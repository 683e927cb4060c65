/*
 * Sets up a ranged character on Awake, runs the shared base update once per frame from a coroutine
 * started on each enable, and hooks the base action lifecycle. The touch action fires a pooled
 * projectile when the action is done. Action1 and ToSkill_1 apply buff/debuff entries to creatures
 * from getTeamMinHpList. The AI allows ToSkill_1 only while some living ally's hpAmount is at or
 * below the heal threshold. The two dash actions add a timed force when they reach their first
 * ready status.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class CharacterAction_3208 : AutoActionDetecter
{
    private int randDetectCount = 0;

    private void Awake()
    {
        base.BasicAwake(new Vector2(140f, 260f), new Vector2(0.0f, 0.0f));
        // Marks the creature as a ranged attacker; the two numbers are passed to the base as they
        // stand.
        this.BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        this.creatureBasic.ability.mAbility.nMoveForce = 20f;
        this.creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
        this.creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        // Basic range and the Action1 distance are both 600, so Action1 is checked at the same
        // reach as the basic attack. Skill1 is left at 0.
        this.creatureBasic.ability.mAbility.nBasicRange = 600;
        this.actionDistance.Action1 = 600;
        this.actionDistance.Skill1 = 0;
        // Runs last in Awake, after the ability fields above are set, and passes this creature's
        // ability object in.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, 1, true);
    }

    private void Start()
    {
        this.BasicStart();
    }

    private void OnEnable()
    {
        this.BasicOnEnable();
        // Started again on every enable because deactivating the GameObject stops its running
        // coroutines.
        this.StartCoroutine(this.UpdateRator());
    }

    private System.Collections.IEnumerator UpdateRator()
    {
        // Never exits on its own. Each pass runs BasicUpdate once and then yields null, which
        // waits one frame.
        while (true)
        {
            this.BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Forwards the collision with the action that is active now, not one captured when the
        // action began.
        this.ActionTriggerEnter2D(col, this.activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The base call runs first, then attInfos is rebuilt for this action, so the damage
        // applied below uses the values just written.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        this.setAttackInfo(actionInfo);
        colCreature.setDamaged(this.attInfos, true);
    }

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // A factor of 1 gives the base attack info at full strength.
        float fPrecent = 1f;
        this.BasicAttackInfo(actionInfo, fPrecent);
        BattleInfos.EnumAction action = actionInfo.action;
        // Only toTouch changes the info past the base values; every other action keeps what
        // BasicAttackInfo set.
        if (action != BattleInfos.EnumAction.toTouch)
            return;
        this.attInfos.attType = AttackEffectType.RANGE;
        this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
        // toTouch projectiles hit a single target through a 150 by 150 box centred on the
        // projectile, with no extra radius.
        this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
        this.throwInfos.ThrowSizeX = 150f;
        this.throwInfos.ThrowSizeY = 150f;
        this.throwInfos.ThrowCenterX = 0.0f;
        this.throwInfos.ThrowCenterY = 0.0f;
        this.throwInfos.ThrowExRadious = 0.0f;
    }

    private void setAttColinder(NoteActionInfo actionInfo)
    {
        this.BasicAttColinder();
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

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        BattleInfos.EnumAction action = actionInfo.action;
        // Only toTouch, Action1 and ToSkill_1 do work when an action finishes its done step; other
        // actions only run the base handler.
        switch (action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Uses activeAction rather than the actionInfo argument, so the projectile is
                // built from whichever action is active at this moment.
                this.setThrowAttack(this.activeAction);
                break;
            case BattleInfos.EnumAction.Action1:
                // The target count comes from multiAttackToAction1, and each returned creature
                // gets entries 1 and 2 of this action.
                List<DistanceCreature> teamMinHpList1 = this.getTeamMinHpList(true, this.creatureBasic.ability.mAbility.multiAttackToAction1);
                for (int index = 0; index < teamMinHpList1.Count; ++index)
                {
                    CreatureBasic targetCreature = teamMinHpList1[index].targetCreature;
                    this.AddBuffDebuffTarget(targetCreature, actionInfo.action, 1);
                    this.AddBuffDebuffTarget(targetCreature, actionInfo.action, 2);
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Entry 1 and entry 2 each use their own target count and their own list. For
                // example, with counts 3 and 1, up to three creatures get entry 1, and only the
                // first creature in the second list gets entry 2.
                List<DistanceCreature> teamMinHpList2 = this.getTeamMinHpList(true, this.GetEtcTargetCount(actionInfo.action, 1));
                for (int index = 0; index < teamMinHpList2.Count; ++index)
                {
                    CreatureBasic targetCreature = teamMinHpList2[index].targetCreature;
                    this.AddBuffDebuffTarget(targetCreature, actionInfo.action, 1);
                }
                List<DistanceCreature> teamMinHpList3 = this.getTeamMinHpList(true, this.GetEtcTargetCount(actionInfo.action, 2));
                for (int index = 0; index < teamMinHpList3.Count; ++index)
                {
                    CreatureBasic targetCreature = teamMinHpList3[index].targetCreature;
                    this.AddBuffDebuffTarget(targetCreature, actionInfo.action, 2);
                }
                break;
        }
    }

    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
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
            case BattleInfos.EnumAction.ToDash_Front:
                // The force is added only when the dash reaches toReady1, so later ready statuses
                // of the same dash add nothing.
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                    break;
                Spine.Animation animation1 = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity onForce1;
                // The push lasts as long as the dash animation, and pastTime starts at 0 so the
                // full duration is used.
                onForce1.onTime = animation1.Duration;
                // The sign comes from getDashDirect for the current DashKind. For example, a
                // DashForce of 10 and a returned -1 give a MaxForce of -10.
                onForce1.MaxForce = this.DashForce * (float)this.getDashDirect(this.creatureBasic.DashKind);
                onForce1.MaxSpeed = this.DashMaxSpeed;
                onForce1.pastTime = 0.0f;
                onForce1.isReducing = false;
                onForce1.isPreventAutoStop = false;
                this.creatureBasic.setAddForceVelocity(onForce1);
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != BattleInfos.EnumActionStatus.toReady1)
                    break;
                Spine.Animation animation2 = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity onForce2;
                onForce2.onTime = animation2.Duration;
                // Same setup as the front dash, except that the duration comes from the back-dash
                // animation.
                onForce2.MaxForce = this.DashForce * (float)this.getDashDirect(this.creatureBasic.DashKind);
                onForce2.MaxSpeed = this.DashMaxSpeed;
                onForce2.pastTime = 0.0f;
                onForce2.isReducing = false;
                onForce2.isPreventAutoStop = false;
                this.creatureBasic.setAddForceVelocity(onForce2);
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

    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Attack and throw info are filled before any early return, so for toTouch the throw
        // settings set in setAttackInfo are ready before they are handed to the projectile.
        this.setAttackInfo(actionInfo);
        // Without a PrefabManager instance, nothing is thrown, although attack info has already
        // been updated.
        if (!SingleInstance<PrefabManager>.IsInstanceNotNull())
            return;
        // The same projectile object is set up for the action, given its animation and launched in
        // the toTouch case below.
        ThrowObject ableThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
        Vector3 localPosition = this.creatureBasic.creatureTransform.localPosition;
        float num = Mathf.Abs(localPosition.y);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                SkeletonAnimation skeletonAnimation = ableThrowObj.skeletonAnimation;
                ableThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
                // Track 0 plays attack1_1 with looping on for the projectile's own skeleton.
                skeletonAnimation.state.SetAnimation(0, "attack1_1", true);
                localPosition.y += 170f;
                // The launch point is 170 above the creature and 180 ahead in its facing
                // direction. For example, at x 500 with direct -1, the projectile starts at x 320.
                localPosition.x += 180f * (float)this.direct;
                // The velocity of 350 along x follows direct, and the 30 along y is unsigned. The
                // remaining arguments are passed as they stand.
                ableThrowObj.SetThrowTypeBasic(localPosition, new Vector3(1f, 1f, 1f), new Vector2(350f * (float)this.direct, 30f), true, 1.4f, 0);
                break;
        }
    }

    public override bool CheckAiActionAble(BattleInfos.EnumAction targetAction)
    {
        // The base result is discarded, so the return value depends only on the switch below.
        base.CheckAiActionAble(targetAction);
        bool flag = false;
        switch (targetAction)
        {
            // Action1 and any action not listed leave flag false, so the AI never picks them
            // through this check.
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                int characterCreatureCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
                for (int index = 0; index < characterCreatureCount; ++index)
                {
                    // The loop index is shifted by one, so creatures are looked up at indices 1
                    // through the count from GetCharacterCreatureCount(0).
                    CreatureBasic characterCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(index + 1, 0);
                    // Null and dead creatures are skipped. The first living creature whose
                    // hpAmount is at or below SkillHealMinHpRate enables the skill and stops the
                    // search.
                    if (characterCreature != null && !characterCreature.IsDead && (double)characterCreature.battleOrigin.hpAmount <= (double)SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate)
                    {
                        flag = true;
                        break;
                    }
                }
                break;
        }
        return flag;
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
        // The base search result is thrown away. The returned list is sized by multiAttackToSkill,
        // while the skill's done step sizes its own lists with GetEtcTargetCount.
        base.SkillTargetSearch();
        return this.getTeamMinHpList(true, this.creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
