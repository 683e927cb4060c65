/*
 * Sets up and runs one creature's combat on top of AutoActionDetecter. Awake fixes its body size,
 * a ranged attack type, movement and range stats, and a throw dictionary, and OnEnable starts a
 * loop that calls BasicUpdate every frame. As an action moves on, the base class calls the
 * overrides here: ready applies dash forces, start applies effects and a forward push, and done
 * sends toTouch, Action1 and ToSkill_1 to the projectile, collider and skill-hit paths.
 * setAttackInfo fills the shared attInfos and throwInfos fields, and both setThrowAttack and
 * setTargetAttack call it before they hand those fields on.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class CharacterAction_5201 : AutoActionDetecter
{
	private void Awake()
	{
		this.BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));
		this.BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		// These ability values are written straight after the two base setup calls. A basic range
		// of 650 sits just beyond Action1's trigger distance of 600.
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		this.creatureBasic.ability.mAbility.nBasicRange = 650;
		this.actionDistance.Action1 = 600;
		this.actionDistance.Skill1 = 0;
		this.actionDistance.SkillMaxRange = 0;
		// setThrowAttack later asks the same PrefabManager for a throw object for this creature
		// through getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, 2, true);
	}

	private void Start()
	{
		this.BasicStart();
	}

	private void OnEnable()
	{
		this.BasicOnEnable();
		// Each enable starts a new copy of the update loop below.
		this.StartCoroutine(this.UpdateRator());
	}

	private IEnumerator UpdateRator()
	{
		// The loop has no exit and yields null, so BasicUpdate runs once per frame while the
		// coroutine lives.
		for (;;)
		{
			this.BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// Trigger contacts are passed on with whatever action is active at that moment.
		this.ActionTriggerEnter2D(col, this.activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		// attInfos is rebuilt for this action before it is read, so the target gets the values for
		// the current action and not those of an earlier attack.
		this.setAttackInfo(actionInfo);
		colCreature.setDamaged(this.attInfos, true);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		this.setAttEffect(actionInfo);
		BattleInfos.EnumAction action = actionInfo.action;
		// Only toTouch gets a push at start: 50 units along X toward the facing side, so
		// facingRight gives +50 and otherwise -50.
		if (action != BattleInfos.EnumAction.toTouch)
		{
			if (action != BattleInfos.EnumAction.ToSkill_1)
			{
			}
		}
		else if (this.creatureBasic.facingRight)
		{
			this.creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), true, 1, 0f);
		}
		else
		{
			this.creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), true, 1, 0f);
		}
	}

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		// Hits are dealt when an action completes: toTouch fires a projectile, Action1 opens a
		// melee-style collider, ToSkill_1 strikes the skill targets, and the other actions do
		// nothing here.
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			this.setThrowAttack(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			this.setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			this.SetSkillRangeTargetAttack(actionInfo);
			break;
		default:
		{
		}
		break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
	}

	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			// Dash force is applied only at the toReady1 stage; later ready stages of a dash add
			// nothing.
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
			}
			else
			{
				Spine.Animation animation = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity pAddForceVelocity;
				// The push lasts exactly as long as the front-dash animation. Its force is
				// DashForce scaled by getDashDirect for the current DashKind, and it is capped at
				// DashMaxSpeed.
				pAddForceVelocity.onTime = animation.Duration;
				pAddForceVelocity.MaxForce = this.DashForce * this.getDashDirect(this.creatureBasic.DashKind);
				pAddForceVelocity.MaxSpeed = this.DashMaxSpeed;
				pAddForceVelocity.pastTime = 0f;
				pAddForceVelocity.isReducing = false;
				pAddForceVelocity.isPreventAutoStop = false;
				this.creatureBasic.setAddForceVelocity(pAddForceVelocity);
			}
			break;
		case BattleInfos.EnumAction.ToDash_Back:
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
			}
			else
			{
				Spine.Animation animation2 = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity pAddForceVelocity2;
				// Same setup as the front dash, but timed by the back-dash animation. Direction
				// still comes from getDashDirect, not from which branch ran.
				pAddForceVelocity2.onTime = animation2.Duration;
				pAddForceVelocity2.MaxForce = this.DashForce * this.getDashDirect(this.creatureBasic.DashKind);
				pAddForceVelocity2.MaxSpeed = this.DashMaxSpeed;
				pAddForceVelocity2.pastTime = 0f;
				pAddForceVelocity2.isReducing = false;
				pAddForceVelocity2.isPreventAutoStop = false;
				this.creatureBasic.setAddForceVelocity(pAddForceVelocity2);
			}
			break;
		case BattleInfos.EnumAction.toTouch:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			default:
			{
			}
			break;
			}
			break;
		case BattleInfos.EnumAction.Action1:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			default:
			{
			}
			break;
			}
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			default:
			{
			}
			break;
			}
			break;
		case BattleInfos.EnumAction.Action4:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			default:
			{
			}
			break;
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			switch (pStatus)
			{
			case BattleInfos.EnumActionStatus.toReady1:
			case BattleInfos.EnumActionStatus.toReady2:
			case BattleInfos.EnumActionStatus.toReady3:
			case BattleInfos.EnumActionStatus.toReady4:
			case BattleInfos.EnumActionStatus.toReady5:
				break;
			default:
			{
			}
			break;
			}
			break;
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		this.BasicAttColinder();
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			break;
		case BattleInfos.EnumAction.Action1:
			// Action1's collider is set up here. The base call runs first, then setAttFinish takes
			// the two size vectors, 700×400 and 550×200.
			this.setAttFinish(new Vector2(700f, 400f), new Vector2(550f, 200f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		default:
		{
		}
		break;
		}
	}

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// Base attack values are built first at multiplier 1, then the switch overrides fields for
		// each action.
		this.BasicAttackInfo(actionInfo, 1f);
		BattleInfos.EnumAction action = actionInfo.action;
		switch (action)
		{
		case BattleInfos.EnumAction.toTouch:
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = BattleInfos.ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			this.throwInfos.ThrowSizeX = 150f;
			this.throwInfos.ThrowSizeY = 120f;
			// The hit box is offset forward by a fifth of its width: 150 × 0.2 = 30.
			this.throwInfos.ThrowCenterX = this.throwInfos.ThrowSizeX * 0.2f;
			this.throwInfos.ThrowCenterY = 0f;
			this.throwInfos.ThrowExRadious = 0f;
			this.throwInfos.isArrowAngle = true;
			break;
		case BattleInfos.EnumAction.Action1:
			// Action1 knocks back 200 on X with a basic force and shakes the creature for 0.3.
			this.attInfos.attForceType = BattleInfos.ATTACK_FORCE_KIND.BASIC;
			this.attInfos.addForceToX = 200f;
			this.creatureBasic.setShake(0.3f, 10f, 1f, false);
			break;
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
		{
			int trigeredDoneCount = actionInfo.trigeredDoneCount;
			// The extra option and the heavy shake are added only on the first triggered
			// completion of the skill, and later completions leave attInfos at its base values.
			if (trigeredDoneCount == 1)
			{
				this.attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(this.creatureBasic, actionInfo.action, 1));
				this.creatureBasic.setShake(1f, 30f, 1f, true);
			}
			break;
		}
		default:
		{
		}
		break;
		}
	}

	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		this.setAttackInfo(actionInfo);
		// Without a PrefabManager instance, attack info is still set but no projectile is
		// launched.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			ThrowObject ableThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
			Vector3 localPosition = this.creatureBasic.cachedTransform.localPosition;
			float num = Mathf.Abs(localPosition.y);
			ableThrowObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
			switch (actionInfo.action)
			{
			case BattleInfos.EnumAction.toTouch:
			{
				SkeletonAnimation skeletonAnimation = ableThrowObj.skeletonAnimation;
				// The throw object gets the creature together with copies of the current buff,
				// attack and throw settings, so setAttackInfo above must already have run.
				ableThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
				skeletonAnimation.state.SetAnimation(0, "attack1_1", true);
				// The spawn point is 170 above the creature and 180 ahead of it. With direct = -1
				// the x offset becomes -180, and the launch velocity becomes (-350, 30).
				localPosition.y += 170f;
				localPosition.x += 180f * this.direct;
				ableThrowObj.SetThrowTypeBasic(localPosition, new Vector3(1f, 1f, 1f), new Vector2(350f * this.direct, 30f), true, 1.4f, 0);
				break;
			}
			default:
			{
			}
			break;
			}
		}
	}

	private void setAttEffect(NoteActionInfo actionInfo)
	{
		BattleInfos.EnumAction action = actionInfo.action;
		switch (action)
		{
		case BattleInfos.EnumAction.Action1:
			break;
		default:
			if (action != BattleInfos.EnumAction.Action3)
			{
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}
	}

	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		// Only the first trigger count is singled out, and that branch currently has no effect.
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
		// The skill target list comes from getOtherTeamFarOrderList, sized by the creature's
		// multiAttackToSkill, while the base search's return value is discarded.
		return base.getOtherTeamFarOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
