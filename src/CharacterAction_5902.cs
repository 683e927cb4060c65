/*
 * Configures a melee creature with a 140 by 250 body and supplies its action behaviour by
 * overriding the AutoActionDetecter hooks. Awake sets the melee attack type, movement stats and
 * action distances, and OnEnable launches a coroutine that runs BasicUpdate every frame. During an
 * action the start hook shoves toTouch forward, the done hook sizes a hit box for toTouch and
 * Action1, and setTargetAttack builds attInfos and passes it to the creature that was struck. Dash
 * actions receive a timed velocity boost on their first ready stage. All hooks share base-class
 * state such as creatureBasic, attInfos and activeAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;

public class CharacterAction_5902 : AutoActionDetecter
{
    
    void Awake()
    {
        // The base awake setup comes first, so the ability values assigned afterwards win over any
        // the base may have put in the same fields.
        BasicAwake(new Vector2(140f, 250f), new Vector2(0, 0));
        //공격 타입
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
        // Sets move force 20, maximum speed 1.6, nAttMaxCount 1 and fly height 0 on the creature's
        // ability.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;
        // Action1 and Skill1 share an action distance of 200, which is twice the nBasicRange of
        // 100 assigned on the line above.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Unity stops a GameObject's coroutines when it is deactivated, which is why the update
        // loop is launched anew on every enable.
        StartCoroutine( UpdateRator());
    }

    //업데이트 함수를 나누었다. 업데이트 중 몇가지 함수를 조건에 따라 구동 순서를 조절하기 위함
    IEnumerator UpdateRator()
    {
        while (true)
        {
            // Each pass calls BasicUpdate and then yields null to wait one frame; the while (true)
            // loop has no exit, so only Unity stopping the coroutine ends it.
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Hands each 2D trigger contact to the shared handler along with activeAction, the action
        // running when the contact happened.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // Base processing comes first and setAttackInfo second, so attInfos holds this action's
        // values by the time the target reads it in setDamaged.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        // Every hit from this character calls setDamaged with true as the second argument.
        colCreature.setDamaged(attInfos,true);
    }

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        // setAttEffect is called for each action, between the base start handling and the
        // per-action switch.
        setAttEffect(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The push has no y part and follows facing: facingRight true gives (50, 0), false
                // gives (-50, 0).
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50, 0), true, 1, 0);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50, 0), true, 1, 0);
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
        // Once the base done handling has run, setAttColinder is called for toTouch and Action1
        // only; no other listed action gets a collider here.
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
        // Base ready handling precedes the dash boost set up below.
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // Only toReady1 triggers the boost, so the later ready stages of a dash never
                // reach setAddForceVelocity.
                if (pStatus == EnumActionStatus.toReady1)
                {
                    // The boost's onTime copies the Duration of the front-dash animation from
                    // isExistAnimation; a 0.5 second clip yields an onTime of 0.5.
                    var anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity pAddVelocity = new AddForceVelocity();
                    pAddVelocity.onTime = anim.Duration;
                    // MaxForce is DashForce times getDashDirect(creatureBasic.DashKind), so the
                    // direction depends on DashKind rather than on which dash case matched.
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
                    // Mirrors the front dash except that onTime is taken from the back-dash
                    // animation; MaxForce is still computed from getDashDirect on DashKind.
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

    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs before any per-action sizing, and each case then passes two
        // vectors to setAttFinish.
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch passes (350, ChaColSize.y) and (105.00001, half of ChaColSize.y); with a
                // ChaColSize.y of 250 these become (350, 250) and (105.00001, 125).
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f));
                break;
            case BattleInfos.EnumAction.Action1:
                // Action1 passes constant vectors (400, 400) and (120.00001, 200) that ignore
                // ChaColSize.
                setAttFinish(new Vector2(400, 400), new Vector2(120.00001f, 200));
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

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // attInfos starts from what BasicAttackInfo writes for this action; the switch only
        // overrides chosen fields, and all others keep BasicAttackInfo's values.
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // A toTouch hit is given the BASIC force kind and an addForceToX of 50.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                break;
            case BattleInfos.EnumAction.Action1:
                // Only the hit whose trigeredDoneCount equals 5 is changed: it gets addForceToX
                // 150, addForceToY 50 and isDownAttack true, while any other count leaves
                // BasicAttackInfo's values in place.
                if (actionInfo.trigeredDoneCount == 5)
                {
                    attInfos.addForceToX = 150;
                    attInfos.addForceToY = 50;
                    attInfos.isDownAttack = true;
                }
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

    void setAttEffect(NoteActionInfo actionInfo)
    {
        string effPath = string.Empty;
        switch (actionInfo.action)
        {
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
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        if (triggerCount == 1)
        {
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
        // The base-class skillRangeTargetList is emptied and then returned, so this search reports
        // no targets and any other holder of the same list sees it cleared.
        skillRangeTargetList.Clear();
        return skillRangeTargetList;
    }
}
