/*
 * Sets up a melee creature and fills in its per-action behaviour through the AutoActionDetecter
 * hooks it overrides. Awake writes its body size, attack type, movement stats and action
 * distances, and OnEnable starts a coroutine that calls BasicUpdate every frame. The start hook
 * gives the touch attack a forward shove, and the done hook sizes the hit box for toTouch and
 * Action1. setTargetAttack fills attInfos with this character's knockback values and hands it to
 * the struck creature. Front and back dashes get a timed velocity boost at their first ready
 * stage, and state such as creatureBasic, attInfos and activeAction lives in the base class and is
 * shared by all these hooks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;

public class CharacterAction_5901 : AutoActionDetecter
{
	void Awake()
    {
        // BasicAwake runs before the ability writes below, so wherever it sets any of the same
        // fields, the values written here are the ones that remain.
        BasicAwake(new Vector2(140f, 260f), new Vector2(0,0));
		//공격 타입
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
		// Movement stats for this creature: move force 20, top speed 1.6, nAttMaxCount of 1 and a
		// fly height of 0.
		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;
        // Action1 and Skill1 both get an action distance of 200, double the nBasicRange of 100 set
        // just above.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
    }

    void Start ()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Deactivating a GameObject stops its coroutines in Unity, so the update loop is started
        // again here each time the object is enabled.
        StartCoroutine( UpdateRator());
    }

    //업데이트 함수를 나누었다. 업데이트 중 몇가지 함수를 조건에 따라 구동 순서를 조절하기 위함
    IEnumerator UpdateRator()
    {
        while (true)
        {
            // BasicUpdate runs once, then yield return null suspends until the next frame, so the
            // loop costs one BasicUpdate per frame and never exits on its own; it ends only when
            // Unity stops the coroutine.
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Every 2D trigger contact goes to the shared handler together with activeAction, the
        // action in progress at the moment of contact.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The base handling runs first, then setAttackInfo rebuilds attInfos for this action, so
        // the values the target reads in setDamaged are this character's per-action ones and not
        // those left over from an earlier hit.
        base.setTargetAttack(colCreature,actionInfo,throwObj);
        setAttackInfo(actionInfo);
        // setDamaged receives true as its second argument for every hit this character lands.
        colCreature.setDamaged(attInfos,true);
    }

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        // setAttEffect runs for every action, after the base start handling and before the
        // per-action switch.
        setAttEffect(actionInfo);
        switch(actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The shove is along x only and its sign follows facing: (50, 0) when facingRight
                // is true, (-50, 0) otherwise.
                if (creatureBasic.facingRight) 
                    creatureBasic.setCreatureAddForce(new Vector2(50,0), true, 1, 0);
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
        // After the base done handling, only toTouch and Action1 build a hit box through
        // setAttColinder; the other listed actions add no collider here.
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
        // The base ready handling runs before any dash boost is applied.
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // The boost is set up only on toReady1, so later ready stages of the same dash do
                // not call setAddForceVelocity again.
                if(pStatus == EnumActionStatus.toReady1)
                {
                    // onTime takes the Duration of the front-dash animation returned by
                    // isExistAnimation, so a clip of 0.4 seconds gives an onTime of 0.4.
                    var anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front); 
                    AddForceVelocity pAddVelocity = new AddForceVelocity();
                    pAddVelocity.onTime = anim.Duration;
                    // MaxForce is DashForce multiplied by getDashDirect(DashKind); the sign comes
                    // from the creature's DashKind, not from which dash case was entered.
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
                    // Same recipe as the front dash, but onTime comes from the back-dash
                    // animation's Duration; MaxForce still uses getDashDirect on DashKind.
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
                switch(pStatus)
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
                switch(pStatus)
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
        // BasicAttColinder is called before the action switch, then setAttFinish receives two
        // vectors chosen per action.
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // For toTouch the first vector is 350 by ChaColSize.y and the second is at x
                // 105.00001 with half that height; a ChaColSize.y of 260 gives (350, 260) and
                // (105.00001, 130).
                setAttFinish(new Vector2(350,ChaColSize.y),new Vector2(105.00001f, ChaColSize.y * 0.5f));
                break;
            case BattleInfos.EnumAction.Action1:
                // Action1 uses fixed vectors (400, 400) and (120.00001, 200), which do not follow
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
        // BasicAttackInfo fills attInfos for the action first; the cases below only override
        // fields on top of it, so any field not set here keeps the value BasicAttackInfo gave it.
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch hits use the BASIC force kind with an addForceToX of 50.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                break;
            case BattleInfos.EnumAction.Action1:
                // Action1 changes the knockback only when trigeredDoneCount is exactly 5: that hit
                // adds 150 on x and 50 on y and is marked as a down attack, while counts 1 to 4 or
                // 6 keep BasicAttackInfo's values.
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
        // skillRangeTargetList is cleared and returned as is, so this search hands back an empty
        // list; it is the base-class list, so anyone already holding that reference sees it
        // emptied too.
        skillRangeTargetList.Clear();
        return skillRangeTargetList;
    }
}
