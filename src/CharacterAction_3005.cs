/*
 * Sets up one melee character and drives its per-frame logic by overriding the action hooks of
 * AutoActionDetecter. Awake fixes movement and range stats, and OnEnable starts a coroutine that
 * calls BasicUpdate every frame. For each action, the start, ready and done hooks run the
 * character-specific steps: a forward push, dash forces, a hitbox, buffs or a skill-range attack.
 * setTargetAttack fills the shared attInfos through setAttackInfo and hands it to the struck
 * creature. Which hit of an action is being resolved, read from trigeredDoneCount, decides the
 * knockback, shake and flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;

public class CharacterAction_3005 : AutoActionDetecter
{
    public CharacterAction_3005()
    {

    }

    void Awake()
    {
        BasicAwake(new Vector2(250, 320), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // These ability values are assigned after BasicAwake and BasicAttType, so they win over
        // anything those calls put into the same fields.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 and Skill1 share a 200 action distance, while SkillMaxRange allows the skill to
        // reach up to 400.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;

        actionDistance.SkillMaxRange = 400;

    }

    private void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // Deactivating the GameObject stops its coroutines, which is why the update loop is
        // started again on every enable rather than once in Start.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // The loop never ends by itself; yield return null resumes it on the next frame, so
        // BasicUpdate runs once per frame until the coroutine is stopped.
        while (true)
        {
            BasicUpdate();

            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Every 2D trigger contact is forwarded together with whichever action is currently
        // active, so the base class can tell which attack the contact belongs to.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // Order matters: the base call runs first, then setAttackInfo overwrites attInfos for this
        // action and hit count, and only then is the filled attInfos passed to setDamaged.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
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
                // At the start of the touch attack the character is pushed 50 units in the
                // direction it faces, +50 when facing right and -50 otherwise.
                if (creatureBasic.facingRight == true) creatureBasic.setCreatureAddForce(new Vector2(50f, 0f));
                else creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f));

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
                // The touch hitbox is built when the action reaches its done point, not when it
                // starts.
                setAttColinder(actionInfo);

                break;

            case EnumAction.Action1:
                // Action1 builds no hitbox here; every creature returned by getTeamList, called
                // with true and multiAttackToAction1, receives buff/debuff entries 1 and 2 for
                // this action. An empty list means nothing is applied.
                List<DistanceCreature> saveEnemy = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1);

                for (int i = 0; i < saveEnemy.Count; i++)
                {
                    CreatureBasic attackTarget = saveEnemy[i].targetCreature;
                    AddBuffDebuffTarget(attackTarget, actionInfo.action, 1);
                    AddBuffDebuffTarget(attackTarget, actionInfo.action, 2);
                }

                break;

            case EnumAction.Action2:
                break;

            case EnumAction.Action3:
                break;

            case EnumAction.Action4:
                break;

            case EnumAction.ToSkill_1:
                // Skill1 hits are resolved through the range-based target attack instead of a
                // collider.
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

    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case EnumAction.ToDash_Front:
                // The return exits the whole method, so a dash only sets its force on toReady1 and
                // ignores every later ready status.
                if (pStatus != EnumActionStatus.toReady1) return;

                Spine.Animation dashFrontAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                AddForceVelocity setForce;
                // The force lasts exactly as long as the dash animation, and pastTime starts at 0
                // so the timer begins fresh.
                setForce.onTime = dashFrontAni.Duration;
                // getDashDirect gives the factor applied to DashForce for the current DashKind, so
                // this one line sets both the strength and the direction of the push.
                setForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                setForce.MaxSpeed = DashMaxSpeed;
                setForce.pastTime = 0;
                setForce.isReducing = false;
                setForce.isPreventAutoStop = false;              

                creatureBasic.setAddForceVelocity(setForce);

                break;

            case EnumAction.ToDash_Back:

                if (pStatus != EnumActionStatus.toReady1) return;

                Spine.Animation dashBackAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                // A struct local declared without new must have every field assigned before it is
                // passed on, so any field added to AddForceVelocity has to be set here and in the
                // front dash too.
                AddForceVelocity setForceM;

                setForceM.onTime = dashBackAni.Duration;
                setForceM.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                setForceM.MaxSpeed = DashMaxSpeed;
                setForceM.pastTime = 0;
                setForceM.isReducing = false;
                setForceM.isPreventAutoStop = false;               

                creatureBasic.setAddForceVelocity(setForceM);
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

                    case EnumActionStatus.toReady5: break;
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

                    case EnumActionStatus.toReady5: break;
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

                    case EnumActionStatus.toReady5: break;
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

                    case EnumActionStatus.toReady5: break;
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

                    case EnumActionStatus.toReady5: break;
                }
                break;
        }
    }

    private void setAttColinder(NoteActionInfo actionInfo)
    {//콜라이더 만드는 구간.
        // BasicAttColinder runs first, and the per-action setAttFinish call then gives the box its
        // two vectors.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // Touch and Action1 share the 350 by 400 first vector and differ only in the x of
                // the second (105 versus 375); Skill1 widens the first vector to 500 by 400.
                setAttFinish(new Vector2(350f, 400f), new Vector2(105.00001f, 200f));
                break;

            case EnumAction.Action1:

                setAttFinish(new Vector2(350, 400), new Vector2(375f, 200));

                break;

            case EnumAction.Action2:
                
                break;

            case EnumAction.Action3:

                break;

            case EnumAction.Action4:

                break;

            case EnumAction.ToSkill_1:

                setAttFinish(new Vector2(500f, 400f), new Vector2(275f, 200f));
                break;
        }
    }

    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo fills attInfos with a factor of 1f; the cases below only override the
        // force, flag and shake values for the current action.
        BasicAttackInfo(actionInfo, 1f);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150f;
                break;

            //att Action1
            case EnumAction.Action1:
                
                // trigeredDoneCount selects the hit. Hit 1 pushes 200 on x with shake strength 10.
                // Hit 2 pushes 700 on x and 200 on y, marks a shock attack and shakes at 15. Any
                // other count keeps only the BasicAttackInfo values.
                switch(actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 200f;

                        creatureBasic.setShake(0.3f, 10, 1, false);
                        break;

                    case 2:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 700f;
                        attInfos.addForceToY = 200f;


                        attInfos.isShockAttack = true;
                        creatureBasic.setShake(0.3f, 15, 1, false);
                        break;
                }

                

                break;

            case EnumAction.Action2:
                break;

            case EnumAction.Action3:

                break;

            case EnumAction.Action4:

                break;

            //att Skill1
            case EnumAction.ToSkill_1:

                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        // The first skill hit appends the entry that CheckEtcOptionLevelInfo
                        // returns for this creature, ToSkill_1 and index 1, is a shock attack, and
                        // pushes 200 on x.
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, EnumAction.ToSkill_1, 1));

                        attInfos.isShockAttack = true;

                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 200f;

                        creatureBasic.setShake(0.3f, 15, 1, false);
                        break;

                    case 2:
                        // The second skill hit launches harder than Action1's second hit (350
                        // versus 200 on y), knocks the target down and uses the strongest shake,
                        // 20.
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 700f;
                        attInfos.addForceToY = 350f;

                        attInfos.isDownAttack = true;

                        creatureBasic.setShake(0.3f, 20, 1, false);
                        break;
                }
                

                break;
        }
    }

    private void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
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

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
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
        base.SkillTargetSearch();

        // The base search result is discarded; skill targets are the other team's creatures from
        // getOtherTeamNearOrderList, called with multiAttackToSkill.
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);

    }
}
