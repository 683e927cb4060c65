/*
 * Configures one melee character's stats and attack shapes, then responds to the base action
 * pipeline's callbacks. Awake sets movement, range and action distances, and OnEnable starts a
 * per-frame loop that drives BasicUpdate. When an action starts, the touch attack nudges the
 * character forward. When an action reaches its done point, touch and Action1 build a hit box
 * through setAttColinder, and the skill hands off to SetSkillRangeTargetAttack. Every hit goes
 * through setTargetAttack, which fills the shared attInfos via setAttackInfo before the target
 * reads it in setDamaged, while dash actions push the character for the length of their Spine
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Overrides the AutoActionDetecter callbacks. Helpers such as BasicAttackInfo, BasicAttColinder
/// and setAttFinish, and the fields attInfos, activeAction, actionDistance and creatureBasic, come
/// from that base.
/// </summary>
public class CharacterAction_3104 : AutoActionDetecter
{
    public CharacterAction_3104()
	{

	}
    /// <summary>
    /// Unity runs Awake before Start, so these stats are in place before BasicStart and the first
    /// BasicUpdate. BasicAwake and BasicAttType run first, and the lines after them overwrite
    /// individual ability fields.
    /// </summary>
    void Awake()
    {
		BasicAwake (new Vector2 (250, 320), new Vector2 (0, 0));
		// Sets the melee attack type with an engage distance 150 beyond the global minimum melee
		// distance. For example, a minimum of 100 gives 250.
		BasicAttType (ENUM_ATTACK_TYPE.MILLE, 9, SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 150);

        creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 is set closer than Skill1 (200 against 400), so the skill has twice the reach of
        // the normal attack. SkillMaxRange is set to 500.
        actionDistance.Action1	 = 200;
		actionDistance.Skill1 = 400;
		actionDistance.SkillMaxRange = 500;
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // The loop is started on each enable rather than in Start, so it is restarted when the
        // object is reactivated, because Unity stops a behaviour's coroutines when its GameObject
        // is deactivated.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Calls BasicUpdate once per frame. Because yield return null waits exactly one frame and the
    /// condition is always true, the loop never ends on its own.
    /// </summary>
    IEnumerator UpdateRator()
	{
		while (true)
		{
			BasicUpdate();

			yield return null;
		}
	}

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY,CreatureBasic enemyCreature)
    {
    }

    #region COLIDDER
    void OnTriggerEnter2D(Collider2D col)
    {
        // Forwards every 2D trigger contact to the base handler, together with the action
        // currently in progress.
        ActionTriggerEnter2D(col,activeAction);
    }
    #endregion

    
    #region BasicActionStartFunc

    /// <summary>
    /// The order matters. The base runs first, then setAttackInfo rewrites attInfos for this action
    /// and hit count, and only then does the target receive it through setDamaged. Calling
    /// setDamaged earlier would pass whatever attInfos held before.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature,NoteActionInfo actionInfo , ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo,throwObj);
		setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos,true);
    }

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            // The touch attack gives a 50-unit horizontal push in the facing direction: +50 when
            // facing right, -50 otherwise.
            case BattleInfos.EnumAction.toTouch:
				if (creatureBasic.facingRight)
				{
					creatureBasic.setCreatureAddForce(new Vector2 (50f, 0), true);
				}
				else
				{
					creatureBasic.setCreatureAddForce(new Vector2 (-50f, 0), true);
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
    #endregion

    #region BasicActionDoneFunc
    
	/// <summary>
	/// Runs when an action reaches its done point. Touch and Action1 create their hit box here, and
	/// the skill applies its ranged hits through SetSkillRangeTargetAttack. The other actions are
	/// left to the base call alone.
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
			// Front and back dashes share one recipe and act only on toReady1. Any other ready
			// status returns at once, so later ready stages do not add another push.
			case BattleInfos.EnumAction.ToDash_Front:
					if (pStatus != BattleInfos.EnumActionStatus.toReady1)
						return;
					Spine.Animation actionDashFront = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

					AddForceVelocity aa = new AddForceVelocity();
					// The push lasts exactly as long as the dash animation. getDashDirect for the
					// current DashKind gives the sign of the force, speed is capped at
					// DashMaxSpeed, and pastTime 0 starts the timer fresh.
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
					// Same as the front dash except that the duration comes from the back-dash
					// animation. The direction still comes from getDashDirect and DashKind, not
					// from which case was taken.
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
    /// Resets the hit box through BasicAttColinder, then sizes it per action with setAttFinish.
    /// Touch and Action1 share the same first vector, 350 by 400, and differ only in the second
    /// vector's x: 155 for touch and 275 for Action1.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        BattleInfos.EnumAction act = actionInfo.action;
        switch (act)
        {
            case BattleInfos.EnumAction.toTouch:
				setAttFinish(new Vector2(350, 400.0f), new Vector2(155.0f, 200.0f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action1:
				setAttFinish(new Vector2(350, 400.0f), new Vector2(275.0f, 200.0f), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action2:
                break;

            case BattleInfos.EnumAction.Action3:
                break;

            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
				// Negating this creature's alliance flag selects the opposing side's creature
				// list.
				List<CreatureBasic> otherTeam = SingleInstance<CreateCharacterManager>.Instance.getCreatureList(!creatureBasic.isOriginAliance(), false);
				int attCount = 0;
				// Hits enemies in list order and stops once attCount reaches
				// attInfos.damageAbleCount. With a count of 3 and five enemies, the first three
				// are hit. The check runs after each hit, so at least one enemy is hit whenever
				// the list is non-empty.
				for (int ii = 0; ii < otherTeam.Count; ++ii)
				{
					CreatureBasic otherCreature = otherTeam[ii];
					setTargetAttack(otherCreature, actionInfo );

					++attCount;
					if (attCount >= attInfos.damageAbleCount)
					{
						break;
					}
				}
                break;
        }
    }

    /// <summary>
    /// Called once per hit from setTargetAttack. BasicAttackInfo sets the base values first, and
    /// each case then overrides only the fields it needs, so cases with no assignments keep the
    /// base values.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);
        switch (actionInfo.action)
        {
			case BattleInfos.EnumAction.toTouch:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 150f;
                break;

            // Action1 is the heavy hit. It applies a knockback of 800 on x and 350 on y, marks a
            // down attack, and shakes this creature with 0.7, 20 and 1.
            case BattleInfos.EnumAction.Action1:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 800f;
				attInfos.addForceToY = 350f;
				attInfos.isDownAttack = true;
				creatureBasic.setShake(0.7f, 20, 1f);
                break;

            case BattleInfos.EnumAction.Action2:
                break;

            case BattleInfos.EnumAction.Action3:
                break;

            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:
				// The skill's values depend on how many times its done point has fired. The first
				// hit is a light 50 by 50 push, and the second adds an extra option plus a 200
				// push on x. Any other count keeps the BasicAttackInfo values.
				switch (actionInfo.trigeredDoneCount)
				{
					case 1:
						attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
						attInfos.addForceToX = 50f;
						attInfos.addForceToY = 50f;
						creatureBasic.setShake(0.3f, 20, 1f);
						break;

					case 2:
						// Looks up an option for this creature and action through
						// BattleDataManager and appends it to etcOptionList rather than replacing
						// the list.
						attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(this.creatureBasic, actionInfo.action) );
                        
						attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
						attInfos.addForceToX = 200f;
						creatureBasic.setShake(0.3f, 15, 1f);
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
    /// The base search still runs, but its result is discarded. The returned list comes from
    /// getOtherTeamNearOrderList, with this creature's multiAttackToSkill value as the first
    /// argument.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
