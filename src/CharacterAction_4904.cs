/*
 * Sets up a ranged character on top of AutoActionDetecter and hooks into the base class's action
 * lifecycle. Awake writes movement, range and attack tuning. OnEnable starts a coroutine that
 * calls BasicUpdate once per frame. Trigger hits go through setTargetAttack, which lets the base
 * record the hit, fills attInfos and then applies damage to the struck creature. When the touch
 * action finishes, the first teammate from getTeamMinHpList(true) gets a buff or debuff. Front and
 * back dashes push the creature for as long as the matching dash animation lasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_4904 : AutoActionDetecter {

	int randDetectCount = 0;

	public CharacterAction_4904() {
	}

	// Use this for initialization
	void Awake () {
		// The ability values below are written after base setup, so they are the values the
		// creature keeps, whatever base setup assigned.
		BasicAwake(new Vector2(140f, 250f), new Vector2(0f, 0f));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		
		creatureBasic.ability.mAbility.nMoveForce = 20f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0f;
		creatureBasic.ability.mAbility.nBasicRange = 600;
		// Action1 reach matches nBasicRange (600 each), while Skill1 reaches further at 800.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;
	}
	void Start () {
		BasicStart();
	}

	void OnEnable()
	{
		BasicOnEnable();
		
		// Unity stops a GameObject's coroutines when it is deactivated, so each re-activation
		// starts one new update loop.
		StartCoroutine(UpdateRator());
	}

	IEnumerator UpdateRator(){
		while(true){
			BasicUpdate();
			
            // Yielding null resumes on the next frame, so BasicUpdate runs once per frame for as
            // long as the coroutine lives.
            yield return null;
        }
    }
	
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// The current activeAction is passed in, so a hit is resolved against whichever action is
		// running at the moment of contact.
		ActionTriggerEnter2D(col, activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// Order matters: the base handles the hit first, setAttackInfo then fills attInfos, and
		// only then does setDamaged read attInfos, so moving setDamaged earlier would apply stale
		// attack data.
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
	}
	
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		// A factor of 1.0f is passed, so every action uses the base attack values unscaled.
		BasicAttackInfo(actionInfo, 1.0f);
		
		switch (actionInfo.action)
		{
			case EnumAction.toTouch: {
				break;
			}
			case EnumAction.Action1: {
					break;
				}
			case EnumAction.ToSkill_1: {
					break;
				}
		}
	}
	
	void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		switch (actionInfo.action) {
		case EnumAction.toTouch: {
				break;
		}
		case EnumAction.Action1: {
				break;
		}
		case EnumAction.Action2: {
				break;
		}
		case EnumAction.Action3: {
				break;
		}
		case EnumAction.Action4: {
				break;
		}
		case EnumAction.ToSkill_1: {
				break;
			}
		}
	}
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		switch(actionInfo.action) {
		case EnumAction.toTouch: {
				break;
		}
		case EnumAction.Action1: {
				break;
		}
		case EnumAction.Action2: {
				break;
		}
		case EnumAction.Action3: {
				break;
		}
		case EnumAction.Action4: {
				break;
		}
		case EnumAction.ToSkill_1: {
				break;
			}
		}
	}

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) {
		base.BasicActionDoneFunc(ref actionInfo);
		EnumAction action = actionInfo.action;
		switch (actionInfo.action) {
		case EnumAction.toTouch: {
				// The true flag and the creature choice are both left to getTeamMinHpList; this
				// code simply takes the list's first entry.
				List<DistanceCreature> targetList = getTeamMinHpList(true);
				// An empty list skips the buff, which avoids indexing into nothing.
				if(targetList.Count > 0) {
					AddBuffDebuffTarget(targetList[0].targetCreature, actionInfo.action);
				}
				break;
		}
		case EnumAction.Action1: {
				break;
		}
		case EnumAction.ToSkill_1: {
				break;
			}
		}
	}
	
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch(action.action) {
		case EnumAction.toTouch: {
				break;
		}
		case EnumAction.Action1: {
				break;
		}
		case EnumAction.Action2: {
				break;
		}
		case EnumAction.Action3: {
				break;
		}
		case EnumAction.Action4: {
				break;
		}
		case EnumAction.ToSkill_1: {
				break;
			}
		}
	}
	
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch(action.action) {
			case EnumAction.ToDash_Front: {
				// Only the toReady1 status applies dash force, so the force is set once per dash
				// and other ready statuses return without acting.
				if(pStatus != EnumActionStatus.toReady1) {
					return;
				}
		        Spine.Animation dashAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				// The struct is built without new, so C# requires every field to be assigned below
				// before it is passed on; a field added to the struct must be set here as well.
				AddForceVelocity addForceVelocity;
				// Taking the duration from the front dash animation makes the push last exactly as
				// long as the animation plays.
				addForceVelocity.onTime = dashAnimation.Duration;
				// The direction factor comes from getDashDirect for the creature's current
				// DashKind and scales DashForce.
				addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addForceVelocity.MaxSpeed = DashMaxSpeed;
				// Resetting pastTime to 0 starts the force timer fresh for this dash.
				addForceVelocity.pastTime = 0;
				addForceVelocity.isReducing = false;				
				addForceVelocity.isPreventAutoStop = false;				
				creatureBasic.setAddForceVelocity(addForceVelocity);

				break;
			}
			case EnumAction.ToDash_Back: {
				if(pStatus != EnumActionStatus.toReady1) {
					return;
				}
		        // This mirrors the front dash but times the push by the back dash animation.
		        Spine.Animation dashAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity addForceVelocity;
				addForceVelocity.onTime = dashAnimation.Duration;
				addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addForceVelocity.MaxSpeed = DashMaxSpeed;
				addForceVelocity.pastTime = 0;
				addForceVelocity.isReducing = false;
				addForceVelocity.isPreventAutoStop = false;				
				creatureBasic.setAddForceVelocity(addForceVelocity);

				break;
			}
			case EnumAction.toTouch: {
				switch (pStatus)
				{
					case EnumActionStatus.toReady1: {
                        break;
                    }
					case EnumActionStatus.toReady2: {
						break;
					}
					case EnumActionStatus.toReady3: {
						break;
					}
					case EnumActionStatus.toReady4: {
						break;
					}
					case EnumActionStatus.toReady5: {
						break;
					}
				}
				break;
			}
			case EnumAction.Action1: {
				switch (pStatus)
				{
					case EnumActionStatus.toReady1: {
						break;
					}
					case EnumActionStatus.toReady2: {
						break;
					}
					case EnumActionStatus.toReady3: {
						break;
					}
					case EnumActionStatus.toReady4: {
						break;
					}
					case EnumActionStatus.toReady5: {
						break;
					}
				}
				break;
			}
			case EnumAction.Action2: {
				switch (pStatus)
				{
					case EnumActionStatus.toReady1: {
						break;
					}
					case EnumActionStatus.toReady2: {
						break;
					}
					case EnumActionStatus.toReady3: {
						break;
					}
					case EnumActionStatus.toReady4: {
						break;
					}
					case EnumActionStatus.toReady5: {
						break;
					}
				}
				break;
			}
			case EnumAction.Action3: {
				switch (pStatus)
				{
					case EnumActionStatus.toReady1: {
						break;
					}
					case EnumActionStatus.toReady2: {
						break;
					}
					case EnumActionStatus.toReady3: {
						break;
					}
					case EnumActionStatus.toReady4: {
						break;
					}
					case EnumActionStatus.toReady5: {
						break;
					}
				}
				break;
			}
			case EnumAction.Action4: {
				switch (pStatus)
				{
					case EnumActionStatus.toReady1: {
						break;
					}
					case EnumActionStatus.toReady2: {
						break;
					}
					case EnumActionStatus.toReady3: {
						break;
					}
					case EnumActionStatus.toReady4: {
						break;
					}
					case EnumActionStatus.toReady5: {
						break;
					}
				}
				break;
			}
			case EnumAction.ToSkill_1: {
				switch (pStatus)
				{
					case EnumActionStatus.toReady1: {
						break;
					}
					case EnumActionStatus.toReady2: {
						break;
					}
					case EnumActionStatus.toReady3: {
						break;
					}
					case EnumActionStatus.toReady4: {
						break;
					}
					case EnumActionStatus.toReady5: {
						break;
					}
				}
				break;
			}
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
		List<DistanceCreature> targetList = getOtherTeamNearOrderList();
		// skillRangeTargetList is a shared field that is cleared in place and returned by
		// reference, so a caller holding it sees it emptied by the next call.
		skillRangeTargetList.Clear();
		return skillRangeTargetList;
	}
}
