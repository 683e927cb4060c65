/*
 * Configures a faster melee character with a shorter reach and drives its attacks through the base
 * action callbacks. Awake sets stats and action distances, and OnEnable starts a loop that calls
 * BasicUpdate every frame. At action start, the touch attack nudges the character forward and the
 * skill applies a buff or debuff to the character itself. At the done point, touch and Action1
 * build hit boxes sized from the character's collider height, and the skill hands off to
 * SetSkillRangeTargetAttack. setAttackInfo fills in each hit inside setTargetAttack before the
 * target receives it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Follows the same base class and callback layout as CharacterAction_3104. Its behaviour lives in
/// the overrides and in the private helpers setAttColinder and setAttackInfo.
/// </summary>
public class CharacterAction_3105 : AutoActionDetecter
{
    public CharacterAction_3105()
    {

    }
    /// <summary>
    /// Compared with CharacterAction_3104, this character is faster (fMaxSpeed 1.6 against 1.2),
    /// has a smaller first BasicAwake vector (200 by 230 against 250 by 320), and engages at
    /// exactly the minimum melee distance with no added margin.
    /// </summary>
    void Awake()
    {
		BasicAwake (new Vector2 (200, 230), new Vector2 (0, 0));
		BasicAttType (ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 and Skill1 are both set to 200, so the skill gets no extra reach over the normal
        // attack. SkillMaxRange is set to 400.
        actionDistance.Action1	 = 200;
		actionDistance.Skill1 = 200;
		actionDistance.SkillMaxRange = 400;
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Restarted on each enable, because Unity stops a behaviour's coroutines when its
        // GameObject is deactivated.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Runs BasicUpdate once per frame. yield return null waits a single frame, and the loop has no
    /// exit of its own.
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
    {
    }

    #region COLIDDER
    void OnTriggerEnter2D(Collider2D col)
    {
        // Hands every 2D trigger contact to the base handler along with the action in progress.
        ActionTriggerEnter2D(col, activeAction);
    }
    #endregion


    #region BasicActionStartFunc
    /// <summary>
    /// setAttackInfo must run between the base call and setDamaged so that the target receives this
    /// hit's values rather than whatever attInfos held before.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos,true);
    }
    
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Pushes the character 50 units forward in the direction it faces: +50 when facing
                // right, -50 when facing left.
                if (creatureBasic.facingRight)
                {
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0), true);
                }
                else
                {
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0), true);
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
				// Applies the skill's buff or debuff to this character itself at action start,
				// with 1 as the last argument, before any hits land at the done point.
				AddBuffDebuffTarget (creatureBasic, actionInfo.action, 1);
                break;
        }
    }
    #endregion

    #region BasicActionDoneFunc

    /// <summary>
    /// At the done point, touch and Action1 build their hit boxes, and the skill applies ranged
    /// hits through SetSkillRangeTargetAttack.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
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
				SetSkillRangeTargetAttack (actionInfo);
                break;
        }
    }

    #endregion

    #region BasicActionFinishFunc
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
    #endregion

    #region BasicActionReadyFunc
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
		base.BasicActionReadyFunc (action, pStatus);
		switch (action.action)
		{
			// Acts only on toReady1, so later ready stages of the dash return at once and add no
			// second push.
			case BattleInfos.EnumAction.ToDash_Front:
					if (pStatus != BattleInfos.EnumActionStatus.toReady1)
						return;
					Spine.Animation actionDashFront = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

					AddForceVelocity aa = new AddForceVelocity();
					// The push lasts for the front-dash animation's duration, uses DashForce
					// signed by getDashDirect for the current DashKind, and is capped at
					// DashMaxSpeed. pastTime 0 starts the timer fresh.
					aa.onTime = actionDashFront.Duration;
					aa.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					aa.MaxSpeed = DashMaxSpeed;
					aa.pastTime =  0.0f;
					aa.isReducing = false;
					aa.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity(aa);
					break;

			case BattleInfos.EnumAction.ToDash_Back:
					if (pStatus != BattleInfos.EnumActionStatus.toReady1)
						return;
					Spine.Animation actionDashBack = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);

					AddForceVelocity bb = new AddForceVelocity();
					// Identical to the front dash except that the duration comes from the
					// back-dash animation. The direction still comes from getDashDirect, not from
					// this case.
					bb.onTime = actionDashBack.Duration;
					bb.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					bb.MaxSpeed = DashMaxSpeed;
					bb.pastTime =  0.0f;
					bb.isReducing = false;
					bb.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity(bb);
					break;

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
    #endregion

    /// <summary>
    /// Both hit boxes take their height from ChaColSize.y and set the second vector's y to half of
    /// it, so they scale with the character's collider. For a height of 200, the box is 200 tall
    /// with a y of 100. Action1 is wider (550 against 350) and shifted further on x (275 against
    /// about 105).
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttFinish(new Vector2(350.0f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(550.0f, ChaColSize.y), new Vector2(275.0f, ChaColSize.y * 0.5f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action2:
                break;

            case BattleInfos.EnumAction.Action3:
                break;

            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // Reuses the touch hit box values exactly.
                setAttFinish(new Vector2(350.0f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
                break;
        }
    }

    /// <summary>
    /// Called once per hit from setTargetAttack. BasicAttackInfo sets the base values, and each
    /// case overrides only the fields it lists.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
            // Touch and Action1 differ only in horizontal push, 50 against 70. Both use the basic
            // force kind and set no vertical push here.
            case BattleInfos.EnumAction.toTouch:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 50f;
                break;

            case BattleInfos.EnumAction.Action1:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 70f;
                break;

            case BattleInfos.EnumAction.Action2:
                break;

            case BattleInfos.EnumAction.Action3:
                break;

            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // Only the first and sixth done events of the skill are shock attacks. All other
                // counts, such as 2 through 5, keep the values from BasicAttackInfo.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                    case 6:
						attInfos.isShockAttack = true;
                        break;
                }
                break;
        }
    }

    #region BasicRating  설정
    private void setAttEffect(NoteActionInfo actionInfo)
    {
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
    #endregion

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

    /// <summary>
    /// The base search runs, but its result is discarded. The returned list is the other team's
    /// creatures from getOtherTeamNearOrderList, called with multiAttackToSkill as the first
    /// argument.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
