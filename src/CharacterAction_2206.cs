/*
 * Sets up and runs one ranged creature on top of AutoActionDetecter. Awake fills in the hit box,
 * attack type, movement and range stats and the throw setup, and OnEnable starts a coroutine that
 * calls BasicUpdate once per frame. When an action completes, BasicActionDoneFunc has touch and
 * Action1 fire a projectile through setThrowAttack, which first fills the shared attInfos and
 * throwInfos through setAttackInfo and then passes them to a ThrowObject from PrefabManager.
 * ToSkill_1 instead goes to SetSkillRangeTargetAttack, and SkillTargetSearch supplies the list of
 * targets. Dash actions push the creature for as long as their animation lasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_2206 : AutoActionDetecter
{
	public CharacterAction_2206 ()
	{
	}

	void Awake ()
	{
		BasicAwake (new Vector2 (140.0f, 260.0f), new Vector2 (0.0f, 0.0f));
		BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;

		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
		creatureBasic.ability.mAbility.nBasicRange = 500;

		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;

		// Runs after the ability fields above are set, so the ability object it receives already
		// holds those values.
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 1, false);
	}


	void Start ()
	{
		BasicStart ();
	}

	void OnEnable ()
	{ 
		BasicOnEnable (); 

		// Each enable starts a new update loop. Unity stops a MonoBehaviour's coroutines when its
		// GameObject is deactivated, so a loop from an earlier activation does not keep running
		// alongside the new one.
		StartCoroutine (UpdateRator ()); 
	}

	IEnumerator UpdateRator ()
	{
		// BasicUpdate runs once per frame, and the yield of null resumes the loop on the next
		// frame until the coroutine is stopped.
		while (true) { 
			BasicUpdate ();

			yield return null; 
		} 
	}

	public void setAutoDetecterRange (int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		// Passes the action currently in progress, not one taken from the collider, so the hit is
		// judged against whatever activeAction holds at this moment.
		ActionTriggerEnter2D (col, activeAction);
	}


	/// <summary>
	/// Order matters here. The base runs first, then setAttackInfo rebuilds attInfos for this
	/// action, and only then does setDamaged read attInfos. Without that rebuild the hit would
	/// carry whatever the last prepared action left behind.
	/// </summary>
	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);

		setAttackInfo (actionInfo);

		colCreature.setDamaged (attInfos, true);
	}

	void setAttackInfo (NoteActionInfo actionInfo)
	{
		// The base call fills in the default fields, and the switch then overrides them per
		// action. Actions with no case, such as Action2, keep only what BasicAttackInfo set.
		BasicAttackInfo (actionInfo, 1.0f);

		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 100.0f;
				throwInfos.ThrowSizeY = 120.0f;
				// The throw centre sits at half the width, so 100 times 0.5 gives 50.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
				throwInfos.ThrowCenterY = 0.0f;
				throwInfos.ThrowExRadious = 0.0f;
				throwInfos.isArrowAngle = true;
			}
			break;
		case BattleInfos.EnumAction.Action1:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

				// Action1 adds one extra option entry, looked up for this creature and action with
				// argument 1. It uses Add, so the entry goes onto whatever etcOptionList already
				// contains.
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
					
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
				throwInfos.ThrowSizeX = 100.0f;
				throwInfos.ThrowSizeY = 120.0f;
				// The centre here is 100 times 0.2, which is 20, nearer the origin than the touch
				// shot's 50.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0.0f;
				throwInfos.ThrowExRadious = 0.0f;
				throwInfos.isArrowAngle = true;
			}
			break;
		// The skill changes only the attack type and force kind. throwInfos keeps whatever an
		// earlier call stored.
		case BattleInfos.EnumAction.ToSkill_1:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			}
			break;
		}
	}

	void setAttColinder (NoteActionInfo actionInfo)
	{
		BasicAttColinder ();

		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			{
			}
			break;
		case BattleInfos.EnumAction.Action1:
			{
			}
			break;
		case BattleInfos.EnumAction.Action2:
			{
			}
			break;
		case BattleInfos.EnumAction.Action3:
			{
			}
			break;
		case BattleInfos.EnumAction.Action4:
			{
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			{
			}
			break;
		}
	}


	public override void BasicActionStartFunc (NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);
		
		switch (actionInfo.action) {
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

	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		// Both projectile cases pass the activeAction field to setThrowAttack rather than the ref
		// parameter. The skill case uses the parameter directly.
		base.BasicActionDoneFunc (ref actionInfo);
		
		switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			{
				setThrowAttack (activeAction);
			}
			break;
		case BattleInfos.EnumAction.Action1:
			{
				setThrowAttack (activeAction);
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			{
				SetSkillRangeTargetAttack (actionInfo);
			}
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

	
	public override void BasicActionReadyFunc (NoteActionInfo action, 
	                                           BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action) {
		case BattleInfos.EnumAction.ToDash_Front:
			{
				// Each dash does its work only at the first ready status. Every later status
				// returns without doing anything, so the force is added once per dash.
				if (BattleInfos.EnumActionStatus.toReady1 != pStatus)
					return;

				Spine.Animation targetAni = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

				AddForceVelocity addForceV = new AddForceVelocity ();

				// The push lasts as long as the dash animation clip. Its direction comes from
				// getDashDirect, which is given the creature's DashKind, multiplied by DashForce.
				addForceV.onTime = targetAni.Duration;
				addForceV.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				addForceV.MaxSpeed = DashMaxSpeed;
				addForceV.pastTime = 0.0f;
				addForceV.isReducing = false;
				addForceV.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (addForceV);
			}
			break;
		case BattleInfos.EnumAction.ToDash_Back:
			{
				if (BattleInfos.EnumActionStatus.toReady1 != pStatus)
					return;
				
				Spine.Animation targetAni = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
				
				AddForceVelocity addForceV = new AddForceVelocity ();
				
				addForceV.onTime = targetAni.Duration;
				addForceV.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				addForceV.MaxSpeed = DashMaxSpeed;
				addForceV.pastTime = 0.0f;
				addForceV.isReducing = false;
				addForceV.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (addForceV);
			}
			break;
		// These remaining action and status cases do nothing beyond the base handling.
		case BattleInfos.EnumAction.toTouch:
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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
		case BattleInfos.EnumAction.Action3:
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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

	void setThrowAttack (NoteActionInfo actionInfo)
	{
		setAttackInfo (actionInfo);

		// If no PrefabManager instance exists, no projectile is created, even though setAttackInfo
		// has already updated the shared attack data.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull () == true) {
			Vector3 creaturePos = creatureBasic.creatureTransform.localPosition;
			
			float height = Mathf.Abs (creaturePos.y);
			
			switch (actionInfo.action) {
			case BattleInfos.EnumAction.toTouch:
				{
					ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
					
					SkeletonAnimation pAni = throwObj.skeletonAnimation;

					throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
						
					// The projectile's own skeleton animation is switched off before it is
					// launched.
					pAni.enabled = false;
					
					// The projectile starts 150 units above the creature and 150 units ahead of
					// it. With direct at -1, x shifts by -150 and the launch velocity becomes
					// (-500, 0), so the shot always travels the way the creature faces.
					creaturePos.y = creaturePos.y + 150.0f;
					creaturePos.x = creaturePos.x + (150.0f * direct);
					
					throwObj.SetThrowTypeBasic (creaturePos, new Vector3 (1.0f, 1.0f, 1.0f)
					                            , new Vector2 (500.0f * direct, 0.0f), true, 0.0f, 0);
				}
				break;
			case BattleInfos.EnumAction.Action1:
				{
					// The enemy list is requested with multiAttackToAction1, 0 and false. If it
					// comes back empty, nothing is fired. Otherwise one projectile is created and
					// every listed enemy is added to its forceOnlyTarget list.
					List<DistanceCreature> enemyList = 
						getOtherTeamFarOrderList (creatureBasic.ability.mAbility.multiAttackToAction1, 0, false);
					
					if (enemyList.Count > 0) {
						ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
						
						SkeletonAnimation pAni = throwObj.skeletonAnimation;
						
						pAni.enabled = false;
						
						throwObj.setThrowInfos (creatureBasic, actionInfo,
						                        buffDebuffInfos, attInfos, throwInfos);
						
						for (int i = 0; i < enemyList.Count; ++i) {
							throwObj.forceOnlyTarget.Add (enemyList [i].targetCreature);
						}
						
						creaturePos.y = creaturePos.y + 150.0f;
						creaturePos.x = creaturePos.x + (150.0f * direct);
						
						throwObj.SetThrowTypeBasic (creaturePos, new Vector3 (1.0f, 1.0f, 1.0f)
						                            , new Vector2 (500.0f * direct, 0.0f), true, 0.0f, 0);
					}
				}
				break;
			}
		}
	}
	


	public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent, targetThrow);
		
		// When a projectile's animation sends the "action1_1_finish" event, track 0 switches to
		// "action1_2" and loops it.
		if ("action1_1_finish" == strEvent) {
			targetThrow.skeletonAnimation.state.SetAnimation (0, "action1_2", true);
		}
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
		base.SkillTargetSearch ();
		
		// The base result is discarded. Skill targets come from the far-order list, called with
		// the skill's multi-attack count and the arguments 300 and true.
		return getOtherTeamFarOrderList (creatureBasic.ability.mAbility.multiAttackToSkill, 300, true);
	}
}
