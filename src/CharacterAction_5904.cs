/*
 * Sets up one ranged character's stats on Awake and plugs per-action behaviour into the
 * AutoActionDetecter lifecycle hooks. Each enable starts a coroutine that calls BasicUpdate once
 * per frame. When a hit lands, setTargetAttack lets the base record it, fills attInfos and
 * throwInfos through setAttackInfo, and then damages the hit creature with those values. When
 * toTouch completes, a buff is added to the first creature from getTeamMinHpList. Front and back
 * dashes push the creature with a force that lasts as long as the dash animation. Skill targets
 * come from getOtherTeamNearOrderList, capped at multiAttackToSkill.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class CharacterAction_5904 : AutoActionDetecter
{
	private int randDetectCount;

	public CharacterAction_5904()
	{
	}

	/// <summary>
	/// The base setup calls run first, and the ability fields are written after them. The result is
	/// a basic range of 600, with Action1 at 600 and Skill1 at 800 in actionDistance.
	/// </summary>
	private void Awake()
	{
		base.BasicAwake(new Vector2(140f, 250f), new Vector2(0f, 0f));
		base.BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		this.creatureBasic.ability.mAbility.nBasicRange = 600;
		this.actionDistance.Action1 = 600;
		this.actionDistance.Skill1 = 800;
	}

	private void Start()
	{
		base.BasicStart();
	}

	/// <summary>
	/// Unity stops a MonoBehaviour's coroutines when its GameObject is deactivated, so every
	/// re-enable starts one new update loop here.
	/// </summary>
	private void OnEnable()
	{
		base.BasicOnEnable();
		base.StartCoroutine(this.UpdateRator());
	}

	/// <summary>
	/// The loop never ends on its own. Yielding null makes BasicUpdate run once per frame for as
	/// long as the coroutine lives.
	/// </summary>
	private IEnumerator UpdateRator()
	{
		while (true)
		{
			base.BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// The trigger is resolved against whichever action is active at the moment of contact.
		base.ActionTriggerEnter2D(col, this.activeAction);
	}

	/// <summary>
	/// Order matters here. setAttackInfo must fill attInfos before setDamaged reads them, or the
	/// target would take damage with the values left from the previous hit.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		this.setAttackInfo(actionInfo);
		colCreature.setDamaged(this.attInfos, true);
	}

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// BasicAttackInfo sets the common values first, and the cases below only override fields
		// for specific actions.
		base.BasicAttackInfo(actionInfo, 1f);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			this.throwInfos.ThrowSizeX = 150f;
			this.throwInfos.ThrowSizeY = 120f;
			// The centre is half the width, so with ThrowSizeX at 150 the centre X is 75.
			this.throwInfos.ThrowCenterX = this.throwInfos.ThrowSizeX * 0.5f;
			this.throwInfos.ThrowCenterY = 0f;
			this.throwInfos.ThrowExRadious = 0f;
			this.throwInfos.isArrowAngle = true;
			break;
		case BattleInfos.EnumAction.Action1:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			// The shake runs on every ToSkill_1 hit, not only the first.
			this.creatureBasic.setShake(1f, 30f, 1f, true);
			// Only the first done trigger of the skill appends the etc option, so later triggers
			// of the same skill do not add it again.
			if (actionInfo.trigeredDoneCount == 1)
			{
				this.attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(this.creatureBasic, actionInfo.action, 1));
			}
			break;
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		base.BasicAttColinder();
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

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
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

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
		{
			// The list can be empty, so the Count check guards the index into element 0. Only that
			// first entry receives the buff.
			List<DistanceCreature> teamMinHpList = base.getTeamMinHpList(true, 1);
			if (teamMinHpList.Count > 0)
			{
				base.AddBuffDebuffTarget(teamMinHpList[0].targetCreature, actionInfo.action, 1);
			}
			break;
		}
		case BattleInfos.EnumAction.Action1:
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

	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
		{
			// Only the toReady1 status applies the dash force. The other statuses return before
			// the force is built, so the push is set once per dash.
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
				return;
			}
			Spine.Animation animation = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
			AddForceVelocity addForceVelocity;
			// The force lasts for the dash animation's Duration, so the push and the animation end
			// together.
			addForceVelocity.onTime = animation.Duration;
			// The direction comes from getDashDirect applied to the creature's DashKind,
			// multiplied into DashForce. The same formula serves both front and back dashes.
			addForceVelocity.MaxForce = this.DashForce * base.getDashDirect(this.creatureBasic.DashKind);
			addForceVelocity.MaxSpeed = this.DashMaxSpeed;
			// pastTime starts at 0, so the force's timer runs from the beginning each time it is
			// set.
			addForceVelocity.pastTime = 0f;
			addForceVelocity.isReducing = false;
			addForceVelocity.isPreventAutoStop = false;
			this.creatureBasic.setAddForceVelocity(addForceVelocity);
			break;
		}
		case BattleInfos.EnumAction.ToDash_Back:
		{
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
				return;
			}
			Spine.Animation animation2 = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_back);
			AddForceVelocity addForceVelocity;
			addForceVelocity.onTime = animation2.Duration;
			addForceVelocity.MaxForce = this.DashForce * base.getDashDirect(this.creatureBasic.DashKind);
			addForceVelocity.MaxSpeed = this.DashMaxSpeed;
			addForceVelocity.pastTime = 0f;
			addForceVelocity.isReducing = false;
			addForceVelocity.isPreventAutoStop = false;
			this.creatureBasic.setAddForceVelocity(addForceVelocity);
			break;
		}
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
		// The base search runs for its side effects and its return value is discarded. The enemy
		// list below is returned instead.
		base.SkillTargetSearch();
		return base.getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
