/*
 * Sets up one melee character and reacts to the action lifecycle hooks it inherits from
 * AutoActionDetecter. Awake fills in the size, attack type, movement ability and action ranges,
 * and OnEnable starts a coroutine that calls BasicUpdate once per frame. Each lifecycle override
 * calls its base method first and then switches on the action. When an action starts, toTouch
 * pushes the character forward. The ready stage gives the two dashes a timed force. When an action
 * is done, it places a hit box or runs the skill range attack. Hits then come back through
 * setTargetAttack, which rebuilds attInfos and passes it to the creature that was hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CharacterAction_19 : AutoActionDetecter {

	public CharacterAction_19 () {
	}

	void Awake () {

		BasicAwake (new Vector2 (200, 230), new Vector2 (0, 0));

		BasicAttType (ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;

		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 100;

		// The skill has a reach of 500 and a range ceiling of 600, both wider than the 200 used by
		// Action1.
		actionDistance.Action1 = 200;
		actionDistance.Skill1 = 500;
		actionDistance.SkillMaxRange = 600;
	}
	// Use this for initialization
	void Start () {

		BasicStart ();
	}
	void OnEnable()
	{
		BasicOnEnable ();
		// The loop starts in OnEnable rather than Start, so it begins again each time the object
		// is enabled. It yields null, so BasicUpdate runs once per frame.
		StartCoroutine (UpdateRator());
	}
	IEnumerator UpdateRator()
	{
		while (true) {
			BasicUpdate ();
			yield return null;
		}
	}
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		// The collider is handed on together with the action running at the moment of contact.
		ActionTriggerEnter2D (col,activeAction);
	}
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj=null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);
		// attInfos has to be rebuilt for this action before setDamaged reads it. Otherwise the hit
		// would carry the values left over from the previous action.
		setAttackInfo (actionInfo);
		colCreature.setDamaged (attInfos,true);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		setAttEffect (actionInfo);

		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			// The push follows the facing. It is +50 on x when facing right and -50 when facing
			// left.
			if(creatureBasic.facingRight)
				creatureBasic.setCreatureAddForce(new Vector2(50,0),true,1);
			else
				creatureBasic.setCreatureAddForce(new Vector2(-50,0),true,1);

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

		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			// toTouch and Action1 deal damage through a hit box placed by setAttColinder.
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
			// ToSkill_1 has no hit box and attacks through SkillTargetSearch's range instead.
			SetSkillRangeTargetAttack(actionInfo);
			break;
		}
	}
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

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
		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action) 
		{
		case BattleInfos.EnumAction.ToDash_Front:
			// The force is applied only at the first ready stage. This keeps later stages of the
			// same dash from adding it again.
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				break;
			Spine.Animation dashF = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

			AddForceVelocity addForceF;
			// The force lasts exactly as long as the front dash animation. pastTime starts at 0 so
			// the timer begins fresh.
			addForceF.onTime = dashF.Duration;
			addForceF.MaxForce  = DashForce * getDashDirect (creatureBasic.DashKind);
			addForceF.MaxSpeed  = DashMaxSpeed;
			addForceF.pastTime  = 0;
			addForceF.isReducing = false;
			addForceF.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity (addForceF);
			break;
		// This matches the front dash except that its duration comes from the back dash animation.
		case BattleInfos.EnumAction.ToDash_Back:
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				break;
			Spine.Animation dashB = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

			AddForceVelocity addForceB;
			addForceB.onTime = dashB.Duration;
			addForceB.MaxForce  = DashForce * getDashDirect (creatureBasic.DashKind);
			addForceB.MaxSpeed  = DashMaxSpeed;
			addForceB.pastTime  = 0;
			addForceB.isReducing = false;
			addForceB.isPreventAutoStop = false;
			creatureBasic.setAddForceVelocity (addForceB);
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

	void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder ();

		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			// The toTouch box is 350 wide with an x offset of 105. Its height equals the character
			// collider, offset by half that height.
			setAttFinish (new Vector2 (350, ChaColSize.y), new Vector2(105.00001f,ChaColSize.y*0.5f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action1:
			// Action1 doubles the width to 700 and moves the x offset out to 350, which is half
			// its width.
			setAttFinish (new Vector2 (700, ChaColSize.y), new Vector2(350,ChaColSize.y*0.5f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			// ToSkill_1 reuses the toTouch box unchanged.
			setAttFinish (new Vector2 (350, ChaColSize.y), new Vector2(105.00001f,ChaColSize.y*0.5f), false, 0.1f);
			break;
		}
	}
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo (actionInfo);

		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			// A toTouch hit uses the basic force kind with a push of 50 on x, and no y push is set
			// here.
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50;
			break;
		case BattleInfos.EnumAction.Action1:
			
			// The extra option is added only on the hit whose trigger count equals
			// attackDoneCount.action1. For example, if action1 is 1, the first hit gets both this
			// option and the case 1 knockback below.
			if(actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.action1)
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic,actionInfo.action,1));
			
			// Only the first trigger changes the force: 150 on x, 200 on y and a down attack. Any
			// other count keeps whatever BasicAttackInfo set.
			switch (actionInfo.trigeredDoneCount)
			{
			case 1:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 150;
				attInfos.addForceToY = 200;
				attInfos.isDownAttack = true;
				break;

			}
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			switch (actionInfo.trigeredDoneCount)
			{
			case 1:
				// The skill adds its option on the first trigger only, so later triggers carry
				// none from here.
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic,actionInfo.action,1));
				break;
			}
			break;
		}
	}
	void setAttEffect(NoteActionInfo actionInfo)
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
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		// No trigger count has any effect yet, so physics object triggers are ignored.
		switch (triggerCount) 
		{
		case 1:
			break;
		}
	}
	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}
	public override List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch ();

		// The list the base search returns is not used. This method returns its own list of the
		// other team, built in order of nearness and with multiAttackToSkill passed as its first
		// argument.
		return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill,0,true);
	}
}
