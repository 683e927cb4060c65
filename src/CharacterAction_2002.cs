/*
 * Sets up and runs a second melee battle character on top of AutoActionDetecter, with a skill
 * reach far beyond its Action1 distance. Awake writes body, attack-type and distance values, and
 * OnEnable starts a coroutine that calls BasicUpdate every frame. The action hooks push the
 * character on toTouch, set a dash force while getting ready to dash front or back, and build hit
 * areas for toTouch and Action1 once the action is done. Each hit goes through setTargetAttack,
 * which rewrites the shared attInfos in setAttackInfo, giving stronger knockback on a combo's
 * final counted hit and calling setShake on Action1 and on skill hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using static BattleInfos;

///////////////////////////////////////////////////////
public class CharacterAction_2002 : AutoActionDetecter
{
    public CharacterAction_2002() { }

    /// <summary>
    /// Awake writes the values the base logic reads later, so they exist before Start calls
    /// BasicStart.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(250, 320), new Vector2(0, 0));
        // The attack-type count is 9 here, and the reach adds 150 to the shared minimum melee
        // distance from BattleDataManager.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 9, SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 150);

        // These ability values go straight onto creatureBasic after BasicAwake; nAttMaxCount is 1
        // for this character.
        this.creatureBasic.ability.mAbility.nMoveForce = 20;
        this.creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
        this.creatureBasic.ability.mAbility.fFlyHeight = 0;
        this.creatureBasic.ability.mAbility.nBasicRange = 100;

        // Skill1 is used from 700, well beyond Action1's 200, and SkillMaxRange caps the skill at
        // 800.
        this.actionDistance.Action1 = 200;
        this.actionDistance.Skill1 = 700;
        this.actionDistance.SkillMaxRange = 800;
    }
    void Start()
    {
        BasicStart();
    }
    void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }
    /// <summary>
    /// Endless loop that calls BasicUpdate once per frame; yield return null resumes it on the next
    /// frame.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {}

    void OnTriggerEnter2D(Collider2D col)
    {
        // Every 2D trigger contact goes to the base handler together with the currently active
        // action.
        ActionTriggerEnter2D(col, this.activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // attInfos is refilled by setAttackInfo before setDamaged reads it, so the target gets
        // this hit's knockback and flags rather than the previous hit's.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(this.attInfos, true);
    }

    //================================================================//
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);
        // Only toTouch adds behaviour at start: a 50-unit push toward the facing direction, +50 on
        // x facing right and -50 facing left.
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                if (creatureBasic.facingRight)
                {
                    this.creatureBasic.setCreatureAddForce(new Vector2(50, 0), true, 1, 0);
                }
                else
                {
                    this.creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true, 1, 0);
                }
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
        // ref lets the base step change actionInfo first. toTouch and Action1 build a hit area
        // through setAttColinder when done, while ToSkill_1 resolves its hits with
        // SetSkillRangeTargetAttack.
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttColinder(actionInfo);
                break;

            case BattleInfos.EnumAction.Action1:
                setAttColinder(actionInfo);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                SetSkillRangeTargetAttack(actionInfo);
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
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // The velocity is created only at status toReady1 and lasts the front-dash
                // animation's Duration, with MaxForce set to DashForce times getDashDirect for the
                // current DashKind.
                if (pStatus != EnumActionStatus.toReady1){}
                else
                {
                    Spine.Animation aniLen = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity velocity = new AddForceVelocity();
                    velocity.onTime = aniLen.Duration;
                    velocity.MaxForce = this.DashForce * getDashDirect(creatureBasic.DashKind);
                    velocity.MaxSpeed = this.DashMaxSpeed;
                    velocity.pastTime = 0;
                    velocity.isReducing = false;
                    velocity.isPreventAutoStop = false;
                    this.creatureBasic.setAddForceVelocity(velocity);
                }
                break;

            // The back dash times its force by the back-dash animation but uses the same DashForce
            // and getDashDirect call as the front dash, so the push direction comes from DashKind
            // and not from which case this is.
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1) { }
                else
                {
                    Spine.Animation aniLen = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity velocity = new AddForceVelocity();
                    velocity.onTime = aniLen.Duration;
                    velocity.MaxForce = this.DashForce * getDashDirect(creatureBasic.DashKind);
                    velocity.MaxSpeed = this.DashMaxSpeed;
                    velocity.pastTime = 0;
                    velocity.isReducing = false;
                    velocity.isPreventAutoStop = false;
                    this.creatureBasic.setAddForceVelocity(velocity);
                }
                break;
        }

        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;

                    case BattleInfos.EnumActionStatus.toReady2:
                        break;

                    case BattleInfos.EnumActionStatus.toReady3:
                        break;

                    case BattleInfos.EnumActionStatus.toReady4:
                        break;

                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;

                    case BattleInfos.EnumActionStatus.toReady2:
                        break;

                    case BattleInfos.EnumActionStatus.toReady3:
                        break;

                    case BattleInfos.EnumActionStatus.toReady4:
                        break;

                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action2:
                break;

            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;

                    case BattleInfos.EnumActionStatus.toReady2:
                        break;

                    case BattleInfos.EnumActionStatus.toReady3:
                        break;

                    case BattleInfos.EnumActionStatus.toReady4:
                        break;

                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action4:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;

                    case BattleInfos.EnumActionStatus.toReady2:
                        break;

                    case BattleInfos.EnumActionStatus.toReady3:
                        break;

                    case BattleInfos.EnumActionStatus.toReady4:
                        break;

                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;

                    case BattleInfos.EnumActionStatus.toReady2:
                        break;

                    case BattleInfos.EnumActionStatus.toReady3:
                        break;

                    case BattleInfos.EnumActionStatus.toReady4:
                        break;

                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
        }
    }

    //================================================================//
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        // After BasicAttColinder, toTouch and Action1 share the first vector 350×400 and a
        // second-vector y of 200; only the second vector's x differs, 155 for toTouch and 275 for
        // Action1.
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttFinish(new Vector2(350, 400), new Vector2(155, 200), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(350, 400), new Vector2(275, 200), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action2:
                break;

            case BattleInfos.EnumAction.Action3:
                break;

            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // This branch takes the creatures getCreatureList returns for the side opposite
                // isOriginAliance and calls setTargetAttack on each in list order, with no
                // distance check.
                List<CreatureBasic> tempList = SingleInstance<CreateCharacterManager>.Instance.getCreatureList(!this.creatureBasic.isOriginAliance());
                int count = 0;
                for (int i = 0; i < tempList.Count; ++i)
                {
                    CreatureBasic target = tempList[i];
                    setTargetAttack(target, actionInfo);
                    ++count;
                    // The limit is checked after each hit, so a non-empty list always gets at
                    // least one hit even if damageAbleCount is 0; with damageAbleCount 3 and five
                    // creatures, the first three are hit. damageAbleCount is read from attInfos as
                    // the latest setAttackInfo left it.
                    if (count >= this.attInfos.damageAbleCount)
                        break;
                }
                break;
        }
    }

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo fills attInfos for the action with argument 1 first; the switch then
        // overrides only the fields it names.
        BasicAttackInfo(actionInfo, 1);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                this.attInfos.addForceToX = 150;
                break;

            case BattleInfos.EnumAction.Action1:
                // trigeredDoneCount 4 is the finisher, pushing 350 on x and 200 on y and marking a
                // down attack; any other count gets a light 50/50 push. Both use BASIC force.
                if (actionInfo.trigeredDoneCount == 4)
                {
                    this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    this.attInfos.addForceToX = 350;
                    this.attInfos.addForceToY = 200;
                    this.attInfos.isDownAttack = true;
                }
                else
                {
                    this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    this.attInfos.addForceToX = 50;
                    this.attInfos.addForceToY = 50;
                }

                // Every Action1 hit, finisher or not, calls setShake(0.3f, 12, 1) after its force
                // is chosen.
                this.creatureBasic.setShake(0.3f, 12, 1);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:

                // Skill hits depend on trigeredDoneCount: counts 1 and 2 push 50 on x and call
                // setShake(0.3f, 10, 1). Any count other than 1, 2 or 3 keeps BasicAttackInfo's
                // values and calls no shake.
                switch(actionInfo.trigeredDoneCount)
                {
                    case 1:
                    case 2:
                        this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;                        
                        this.attInfos.addForceToX = 50;

                        this.creatureBasic.setShake(0.3f, 10, 1);
                        break;
                    // Count 3 is the heavy hit: 500 on x, 200 on y, a down attack, and
                    // setShake(0.7f, 20, 1).
                    case 3:

                        this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        this.attInfos.addForceToX = 500;
                        this.attInfos.addForceToY = 200;
                        this.attInfos.isDownAttack = true;

                        this.creatureBasic.setShake(0.7f, 20, 1);
                        break;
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
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    //================================================================//
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        if (triggerCount != 1){}else{}
    }
    
    ///////////////////////////////////////////////////////////////////
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        // Both event overrides only forward to the base class.
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base search runs first, but the list returned here comes from
        // getOtherTeamNearOrderList, limited by the multiAttackToSkill ability value.
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
///////////////////////////////////////////////////////
