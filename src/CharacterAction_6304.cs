/*
 * Sets up a ranged fighter on AutoActionDetecter: Awake fixes its collider, attack type, movement
 * stats and a 600 basic range and registers effect and throw objects with PrefabManager, and
 * OnEnable starts a per-frame BasicUpdate coroutine. Each overridden action hook calls its base
 * version first, then branches on the action kind. A finished toTouch launches a projectile, and a
 * finished ToSkill_1 goes to SetSkillRangeTargetAttack. A finished Action1 works in two passes:
 * creatures from getRandTeamList each get buff or debuff entry 1 and a spawned effect, then
 * creatures from getTeamList get entry 2. setAttackInfo refills attInfos before each projectile or
 * hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using static BattleInfos;

public class CharacterAction_6304 : AutoActionDetecter
{
	/// <summary>
	/// Runs before Start, so stats and action distances are set before BasicStart. Action1 gets the
	/// same 600 reach as nBasicRange, and Skill1 gets 0.
	/// </summary>
	private void Awake()
	{
		//CharacterCollider : Vector2 size, Vector2 offset
		BasicAwake(new Vector2(140.0f, 260.0f), 
			new Vector2(0.0f, 0.0f));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;

		creatureBasic.ability.mAbility.nBasicRange = 600;

		actionDistance.Action1 = 600;	
		actionDistance.Skill1 = 0;	
			
		// Effect objects are registered here because each finished Action1 takes one per target
		// with getAbleEffectObj; the throw objects below serve setThrowAttack.
		SingleInstance<PrefabManager>.Instance.InitEffectDic(
			creatureBasic,
			creatureBasic.ability,
			2
		);

		SingleInstance<PrefabManager>.Instance.InitThrowDic(
			creatureBasic,
			creatureBasic.ability,
			2,
			true
		);
	}

	// Use this for initialization
	void Start ()
	{
		BasicStart();
	}

	void OnEnable()
  	{
		BasicOnEnable();
       	// Each enable starts a new UpdateRator after BasicOnEnable has run.
       	StartCoroutine(UpdateRator());
	}
	
    /// <summary>
    /// Calls BasicUpdate once per frame, since yield return null resumes on the next frame; the
    /// loop has no exit of its own.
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

	void OnTriggerEnter2D(Collider2D col)
	{
		// Hands the contact to the base handler with activeAction as it stands when the contact
		// happens.
		ActionTriggerEnter2D(col, this.activeAction);
	}

	/// <summary>
	/// Order matters: setAttackInfo refills attInfos for this action after the base call, and only
	/// then is attInfos passed to setDamaged, so the damage carries this action's settings.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);

        this.setAttackInfo(actionInfo);
		colCreature.setDamaged(this.attInfos, true);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		switch (actionInfo.action)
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

	/// <summary>
	/// actionInfo is passed by reference, so the switch reads its action after the base step has
	/// had the chance to change it.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
						// Uses activeAction, not the actionInfo parameter, to build the
						// projectile.
						setThrowAttack(activeAction);
                        break;
			case BattleInfos.EnumAction.Action1:
				{
					// Pass one: each creature that getRandTeamList returns for false and Action1's
					// multi-attack count gets buff or debuff entry 1 of Action1 and its own effect
					// object.
					List<DistanceCreature> hTargetList = getRandTeamList(false, creatureBasic.ability.mAbility.multiAttackToAction1);
					
					if(hTargetList.Count > 0)
					{
						for(int i = 0; i < hTargetList.Count; i++)
						{
							CreatureBasic hCreature = hTargetList[i].targetCreature;
							AddBuffDebuffTarget(hCreature, actionInfo.action, 1);
						

							EffectObject effObj = PrefabManager.Instance.getAbleEffectObj(this.creatureBasic);
							SkeletonAnimation ani = effObj.effectSkeleton;
							effObj.setThrowForEffect(this.creatureBasic, actionInfo.action);
							// The effect is prepared for Action1 and plays action1_1 once on track
							// 0, since the last argument false stops it looping.
							ani.state.SetAnimation (0, "action1_1", false);
							Vector3 pos = hCreature.cachedTransform.localPosition;
							// The effect keeps the target's x and z but sits at GroundBasicY, so
							// it appears on the ground line whatever the target's height.
							pos.y = BattleDataManager.Instance.GroundBasicY;
							effObj.cachedTransform.localPosition = pos;
							// The x scale is -direct: with direct 1 the effect is mirrored to -1,
							// and with direct -1 it stays at 1.
							effObj.cachedTransform.localScale = new Vector3(-1.0f*this.direct, 1f, 1f);
						}
					}

					// Pass two reuses hTargetList: each creature that getTeamList returns for true
					// and 0 gets entry 2 of Action1, and this runs even when pass one found
					// nobody.
					hTargetList = getTeamList(true, 0);
					for(int j = 0; j < hTargetList.Count; j++)
					{
						CreatureBasic hCreature = hTargetList[j].targetCreature;
						AddBuffDebuffTarget(hCreature, actionInfo.action, 2);
						
					}
					break;
				}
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

	public override void BasicActionFinishFunc(BattleInfos.NoteActionInfo action)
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

	/// <summary>
	/// Only the two dash actions act, and only at toReady1, so each dash gets one push at its first
	/// ready stage.
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
			case BattleInfos.EnumAction.ToDash_Front:
				if (pStatus != BattleInfos.EnumActionStatus.toReady1) return;

				// The push lasts for the front dash animation's Duration, with pastTime starting
				// at 0.
				float length = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front).Duration;
				// This is a struct local declared without new, so every field must be set before
				// it is passed to setAddForceVelocity.
				AddForceVelocity forceVelo;
				forceVelo.onTime = length;
				// Front and back dashes share this formula; getDashDirect on the creature's
				// DashKind supplies the factor on DashForce.
				forceVelo.MaxForce = DashForce * getDashDirect(this.creatureBasic.DashKind);
				forceVelo.MaxSpeed = DashMaxSpeed;
				forceVelo.pastTime = 0f;
				forceVelo.isReducing = false;
				forceVelo.isPreventAutoStop = false;
				this.creatureBasic.setAddForceVelocity(forceVelo);
				break;
			case BattleInfos.EnumAction.ToDash_Back:
				if (pStatus != BattleInfos.EnumActionStatus.toReady1) return;
				
				float length2 = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_back).Duration;
				AddForceVelocity forceVelo2;
				forceVelo2.onTime = length2;
				forceVelo2.MaxForce = DashForce * getDashDirect(this.creatureBasic.DashKind);
				forceVelo2.MaxSpeed = DashMaxSpeed;
				forceVelo2.pastTime = 0f;
				forceVelo2.isReducing = false;
				forceVelo2.isPreventAutoStop = false;
				this.creatureBasic.setAddForceVelocity(forceVelo2);
				break;
			case BattleInfos.EnumAction.toTouch:
					switch (pStatus)
					{
						case EnumActionStatus.toReady1: break;
						case EnumActionStatus.toReady2: break;
						case EnumActionStatus.toReady3: break;
						case EnumActionStatus.toReady4: break;
						case EnumActionStatus.toReady5: break;
					}
					break;
			case BattleInfos.EnumAction.Action1:
					switch (pStatus)
					{
						case EnumActionStatus.toReady1: break;
						case EnumActionStatus.toReady2: break;
						case EnumActionStatus.toReady3: break;
						case EnumActionStatus.toReady4: break;
						case EnumActionStatus.toReady5: break;
					}
					break;
			case BattleInfos.EnumAction.Action2:
					break;
			case BattleInfos.EnumAction.Action3:
					switch (pStatus)
					{
						case EnumActionStatus.toReady1: break;
						case EnumActionStatus.toReady2: break;
						case EnumActionStatus.toReady3: break;
						case EnumActionStatus.toReady4: break;
						case EnumActionStatus.toReady5: break;
					}
					break;
			case BattleInfos.EnumAction.Action4:
					switch (pStatus)
					{
						case EnumActionStatus.toReady1: break;
						case EnumActionStatus.toReady2: break;
						case EnumActionStatus.toReady3: break;
						case EnumActionStatus.toReady4: break;
						case EnumActionStatus.toReady5: break;
					}
					break;
			case BattleInfos.EnumAction.ToSkill_1:
					switch (pStatus)
					{
						case EnumActionStatus.toReady1: break;
						case EnumActionStatus.toReady2: break;
						case EnumActionStatus.toReady3: break;
						case EnumActionStatus.toReady4: break;
						case EnumActionStatus.toReady5: break;
					}
					break;
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		switch (actionInfo.action)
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
	
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// BasicAttackInfo fills the defaults, and the switch overrides them per action: toTouch
		// becomes a ranged hit on one target with a 150 by 150 throw size, zero centre offsets, no
		// extra radius and no attack force.
		BasicAttackInfo(actionInfo);
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
						attInfos.attType 			= BattleInfos.AttackEffectType.RANGE;
						attInfos.attForceType 		= ATTACK_FORCE_KIND.NONE;
						throwInfos.throwKind 		= ThrowObject.THROW_KIND.HIT_ONE;
						throwInfos.ThrowSizeX 		= 150;
						throwInfos.ThrowSizeY 		= 150;
						throwInfos.ThrowCenterX 	= 0.0f;
						throwInfos.ThrowCenterY 	= 0.0f;
						throwInfos.ThrowExRadious 	= 0.0f;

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
				{
					// Only trigeredDoneCount 1 adds an option: the level-1 etc option for
					// ToSkill_1 is appended to attInfos.etcOptionList, and counts of 2 or more add
					// nothing.
					int trigCnt = actionInfo.trigeredDoneCount;
					switch (trigCnt)
					{
						case 1:
							attInfos.etcOptionList.Add(
								SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(
									creatureBasic,
									actionInfo.action, 1
								)
							);
							break;
					}
					break;
				}
			default:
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
			default:
				break;
		}
	}

	private void setThrowAttack(NoteActionInfo actionInfo)
	{
        // Runs first so that setThrowInfos copies current attInfos and throwInfos onto the
        // projectile; with no PrefabManager instance, nothing is launched.
        this.setAttackInfo(actionInfo);
		if (PrefabManager.IsInstanceNotNull())
		{
			ThrowObject prefab = PrefabManager.Instance.getAbleThrowObj(this.creatureBasic);
			Vector3 thisPos = creatureBasic.creatureTransform.localPosition;

            float groundY = System.Math.Abs(thisPos.y);

			switch (actionInfo.action)
			{
			case BattleInfos.EnumAction.toTouch:
					SkeletonAnimation ani = prefab.skeletonAnimation;
					prefab.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

					// The last argument true makes the Spine animation on track 0 loop.
					ani.state.SetAnimation(0, "attack1_1", true);
					// The start point is the thrower's position plus 180 in y and 180 times direct
					// in x. With direct 1 at (0, 0) it is (180, 180) and the Vector2 is (350, 30);
					// with direct -1 it is (-180, 180) and (-350, 30).
					thisPos.y += 180.0f;
					thisPos.x += (180 * direct);
					prefab.SetThrowTypeBasic(thisPos, new Vector3(1f, 1f, 1f), new Vector2(350.0f*this.direct, 30.0f), true);
					break;
			}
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
        // The list returned comes from getOtherTeamNearOrderList with the skill's multi-attack
        // count and 0, not from the base call.
        base.SkillTargetSearch();
		
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);
    }
}
