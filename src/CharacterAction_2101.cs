/*
 * Sets up one melee character and handles its actions by overriding AutoActionDetecter hooks.
 * Awake writes movement and range numbers, Start runs the shared setup, and OnEnable starts a
 * coroutine that calls BasicUpdate once per frame. As an action moves through ready, start and
 * done, the overrides push the creature, size the hit box or apply buffs and debuffs for that
 * action. A hit arrives at setTargetAttack, which fills attInfos for the current action before the
 * struck creature's setDamaged receives it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_2101 : AutoActionDetecter
{
    public CharacterAction_2101 ()	{	}
	void Awake ()
	{
        BasicAwake (new Vector2 (200f, 260f), new Vector2 (0f, 0f));
        // The reach passed here is the battle manager's minimum melee distance plus 200, so a
        // minimum of 100 gives 300.
        BasicAttType (ENUM_ATTACK_TYPE.MILLE, 8, (SingleInstance<BattleDataManager>.Instance.MinMilleDistance + 200));
        
        // These ability values overwrite fields on creatureBasic directly, so they must be set
        // after BasicAwake has run above.
        creatureBasic.ability.mAbility.nMoveForce		= 20f;
        creatureBasic.ability.mAbility.fMaxSpeed		= 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount		= 2;
        
        creatureBasic.ability.mAbility.fFlyHeight		= 0f;
        creatureBasic.ability.mAbility.nBasicRange		= 100;
        // Action1 and Skill1 share a 200 distance, while SkillMaxRange of 400 is twice that.
        actionDistance.Action1		= 200;
        actionDistance.Skill1		= 200;
        actionDistance.SkillMaxRange = 400;	
	}

	void Start ()
	{
        BasicStart ();
    }

    void OnEnable()
    {
        BasicOnEnable ();
        // Each enable starts another loop, and the loop has no exit of its own, so it keeps
        // calling BasicUpdate until Unity stops the coroutine.
        StartCoroutine (UpdateRator ());
    }
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate ();
            // Yielding null resumes the loop on the next frame, so BasicUpdate runs once per
            // frame.
            yield return null;
        }
    }
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }
    void OnTriggerEnter2D (Collider2D col)
    {
        // The trigger is matched against whichever action is active when the collider enters.
        ActionTriggerEnter2D (col, activeAction);
    }
	/// <summary>
	/// The order matters here. setAttackInfo must fill attInfos before setDamaged reads it, and it
	/// runs after the base call.
	/// </summary>
	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
        base.setTargetAttack (colCreature, actionInfo, throwObj);
        setAttackInfo (actionInfo);
        colCreature.setDamaged (attInfos);
    }
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc (actionInfo);

        setAttEffect (actionInfo);

		switch(actionInfo.action)
		{
			// The touch action gets a 50-unit horizontal push, positive when facing right and
			// negative otherwise, so it always moves forward.
			case BattleInfos.EnumAction.toTouch:
                if (creatureBasic.facingRight) {
					creatureBasic.setCreatureAddForce (new Vector2(50f,0f), true,1,0f);
				} else {
					creatureBasic.setCreatureAddForce (new Vector2(-50f,0f), true,1,0f);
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
        base.BasicActionDoneFunc (ref actionInfo);
        switch (actionInfo.action) {
			case BattleInfos.EnumAction.toTouch:
                setAttColinder (actionInfo);
                break;
			case BattleInfos.EnumAction.Action1:
                // The buff and debuff step runs only on the first done trigger of Action1. The hit
                // box below is set on every done trigger.
                if (actionInfo.trigeredDoneCount == 1) {
                    // The target count comes from GetEtcTargetCount for Action1. Each returned
                    // entry's targetCreature then gets the Action1 buff or debuff.
                    List<DistanceCreature> checkTargetList = getTeamList (false, GetEtcTargetCount (BattleInfos.EnumAction.Action1, 1), true);
					if (checkTargetList.Count > 0) {
						for(int i = 0; i < checkTargetList.Count; i++) {
                            AddBuffDebuffTarget (checkTargetList [i].targetCreature, actionInfo.action);
						}
					}
                }
                setAttColinder (actionInfo);
                break;
			case BattleInfos.EnumAction.Action2:
				break;
			case BattleInfos.EnumAction.Action3:
				break;
			case BattleInfos.EnumAction.Action4:
				break;
			case BattleInfos.EnumAction.ToSkill_1:
                // The skill uses a range-target attack here instead of a hit box from
                // setAttColinder.
                SetSkillRangeTargetAttack (actionInfo);
				break;
        }
    }
    public override void BasicActionFinishFunc (NoteActionInfo action)
    {
        base.BasicActionFinishFunc (action);
        switch (action.action) {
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
	public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
        base.BasicActionReadyFunc (action, pStatus);
		switch (action.action) {
			case BattleInfos.EnumAction.ToDash_Front:
			{
				// Only the toReady1 status applies the push, so each dash gets a single push and
				// not one per ready status.
				if(pStatus != BattleInfos.EnumActionStatus.toReady1)
				{
					break;
				}
                Spine.Animation actAnimation = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity setForce;
                // The push lasts as long as the dash animation, so movement ends when the
                // animation ends.
                setForce.onTime = actAnimation.Duration;
                // The direction comes from getDashDirect on the creature's DashKind, multiplied
                // into DashForce. It does not depend on which dash case was matched.
                setForce.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
                setForce.MaxSpeed = DashMaxSpeed;
                setForce.pastTime = 0f;
                setForce.isReducing = false;
                setForce.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity (setForce);
				break;
			}
			case BattleInfos.EnumAction.ToDash_Back:
			{
				if(pStatus != BattleInfos.EnumActionStatus.toReady1)
				{
					break;
				}
                // This mirrors the front dash, except the duration comes from the back-dash
                // animation.
                Spine.Animation actAnimation = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity setForce;
                setForce.onTime = actAnimation.Duration;
                setForce.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
                setForce.MaxSpeed = DashMaxSpeed;
                setForce.pastTime = 0f;
                setForce.isReducing = false;
                setForce.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity (setForce);
				break;
			}
			case BattleInfos.EnumAction.toTouch:
				switch(pStatus)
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
				switch(pStatus)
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
				switch(pStatus)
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
				switch(pStatus)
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
				switch(pStatus)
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
	private void setAttColinder(NoteActionInfo actionInfo)
	{
        // The shared collider step runs first. The cases below then set the size and offset of the
        // hit area for each action.
        BasicAttColinder ();
		switch(actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
                // With a collider height of 260, the touch box is 350 by 260, with offset
                // (105.00001, 130), which is half the height.
                setAttFinish (new Vector2 (350f, ChaColSize.y), new Vector2 (105.00001f, ChaColSize.y * 0.5f), fWaitTime: 0.1f);
				break;
			case BattleInfos.EnumAction.Action1:
                setAttFinish (new Vector2 (350f, ChaColSize.y), new Vector2 (105.00001f, ChaColSize.y * 0.5f), fWaitTime: 0.1f);
				break;
			case BattleInfos.EnumAction.Action2:
				break;
			case BattleInfos.EnumAction.Action3:
				break;
			case BattleInfos.EnumAction.Action4:
				break;
			case BattleInfos.EnumAction.ToSkill_1:
                // The skill box is wider and taller than the touch box. With a height of 260 it is
                // 400 by 390, with offset (120.00001, 195).
                setAttFinish (new Vector2 (400f, ChaColSize.y * 1.5f), new Vector2 (120.00001f, ChaColSize.y * 1.5f * 0.5f), fWaitTime: 0.1f);
				break;
		}
	}
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo fills attInfos first. Only the fields set below are overridden, and
        // Action2 through Action4 keep the base values.
        BasicAttackInfo (actionInfo);
        switch (actionInfo.action) {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // Action1 knocks back five times as far in x as the touch attack, 250 against 50.
                attInfos.addForceToX = 250f;
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Only the fourth done trigger of the skill adds the 150 by 50 knockback and marks
                // the hit as a down attack. Earlier skill hits use the base values.
                if(actionInfo.trigeredDoneCount == 4)
                {
                    attInfos.addForceToX = 150f;
                    attInfos.addForceToY = 50f;
                    attInfos.isDownAttack = true;
                }
                break;
        }
    }
    void setAttEffect(NoteActionInfo actionInfo)
    {
        string strEff = string.Empty;
        switch (actionInfo.action) {
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        if (triggerCount != 1)
            return;
    }
    public override void BasicSkillEventFunc (string[] strEvent)
    {
        base.BasicSkillEventFunc (strEvent);
    }
    public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc (pAction, strEvent);
    }
    public override List<DistanceCreature> SkillTargetSearch ()
    {
        // The base call's returned list is not used. The result is the other team's list ordered
        // by nearness, limited by multiAttackToSkill.
        base.SkillTargetSearch ();

        return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
