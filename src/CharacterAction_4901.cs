/*
 * Sets up one melee creature's size, attack type and movement numbers, then answers the action
 * callbacks of AutoActionDetecter. Awake configures the creature, and OnEnable starts a loop that
 * calls BasicUpdate every frame. When an action starts, toTouch gives a shove in the facing
 * direction. When toTouch or Action1 reaches its done stage, a hit box is placed. When a trigger
 * hits a creature, setTargetAttack fills attInfos through setAttackInfo and hands them to that
 * creature. Both dashes get a timed force on their first ready stage.
 */
using System.Collections;
using UnityEngine;

public class CharacterAction_4901 : AutoActionDetecter
{
	private void Awake()
	{
		// The two vectors go to the shared setup; the sibling character passes 250 instead of 260
		// for the second component.
		BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));
		// Melee type, with the minimum melee distance read from the BattleDataManager singleton.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
		// These ability values are written after both Basic setup calls, so they take precedence
		// over anything those calls put in the same fields.
		base.creatureBasic.ability.mAbility.nMoveForce = 20f;
		base.creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
		base.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		base.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		base.creatureBasic.ability.mAbility.nBasicRange = 100;
		// Action1 and Skill1 both use a distance of 200.
		base.actionDistance.Action1 = 200;
		base.actionDistance.Skill1 = 200;
	}

	private void Start()
	{
		BasicStart();
	}

	private void OnEnable()
	{
		BasicOnEnable();
		// BasicUpdate runs from this coroutine rather than from Update, starting from the moment
		// the component is enabled.
		StartCoroutine(UpdateRator());
	}

	private IEnumerator UpdateRator()
	{
		// The loop never exits on its own; yield return null resumes it on the next frame until
		// the coroutine is stopped.
		while (true)
		{
			BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// Passes the currently active action along with the collider, so the shared handler can
		// tie the contact to the move that produced it.
		ActionTriggerEnter2D(col, base.activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// Order matters: base handling runs first, then attInfos is rebuilt for this action, and
		// only then is damage sent to the hit creature.
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		// The effect step runs for every action before the per-action switch.
		setAttEffect(actionInfo);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// The horizontal force takes its sign from facing: +50 when facing right, -50 when
			// facing left, with no vertical part.
			if (base.creatureBasic.facingRight)
			{
				base.creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), true, 1, 0f);
			}
			else
			{
				base.creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), true, 1, 0f);
			}
			break;
		}
	}

	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		// Only toTouch and Action1 place a hit box at the done stage; any other action creates
		// none here.
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			setAttColinder(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
			setAttColinder(actionInfo);
			break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch (action.action)
		{
		}
	}

	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action)
		{
		// Dashes act only at toReady1; every later stage breaks out without applying force.
		case BattleInfos.EnumAction.ToDash_Front:
		{
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
				break;
			}
			AddForceVelocity force = default(AddForceVelocity);
			// The Duration of the returned animation is read directly, so the front dash animation
			// must exist for this creature.
			Spine.Animation spine_animi = base.creatureBasic.isExistAnimation(base.creatureBasic.actionStruct.act_dash_front);
			force.onTime = spine_animi.Duration;
			// The force lasts as long as the dash animation and starts from zero elapsed time. Its
			// direction comes from getDashDirect applied to DashKind.
			force.MaxForce = DashForce * getDashDirect(base.creatureBasic.DashKind);
			force.MaxSpeed = DashMaxSpeed;
			force.pastTime = 0f;
			force.isReducing = false;
			force.isPreventAutoStop = false;
			base.creatureBasic.setAddForceVelocity(force);
			break;
		}
		case BattleInfos.EnumAction.ToDash_Back:
		{
			if (pStatus != BattleInfos.EnumActionStatus.toReady1)
			{
				break;
			}
			AddForceVelocity force2 = default(AddForceVelocity);
			Spine.Animation spine_animi2 = base.creatureBasic.isExistAnimation(base.creatureBasic.actionStruct.act_dash_back);
			force2.onTime = spine_animi2.Duration;
			// The back dash differs only in which animation sets the duration; its direction still
			// comes from DashKind, not from which dash case this is.
			force2.MaxForce = DashForce * getDashDirect(base.creatureBasic.DashKind);
			force2.MaxSpeed = DashMaxSpeed;
			force2.pastTime = 0f;
			force2.isReducing = false;
			force2.isPreventAutoStop = false;
			base.creatureBasic.setAddForceVelocity(force2);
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

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		// The base collider step runs first, then setAttFinish sizes and offsets the box for the
		// action.
		BasicAttColinder();
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// toTouch uses a 350-wide box as tall as ChaColSize.y, offset 105 forward and half its
			// height up. Action1 uses a 400 by 400 box offset 120 forward and 200 up, so in both
			// cases the vertical offset is half the box height.
			setAttFinish(new Vector2(350f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
			break;
		case BattleInfos.EnumAction.Action1:
			setAttFinish(new Vector2(400f, 400f), new Vector2(120.00001f, 200f), false, 0.1f);
			break;
		}
	}

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// BasicAttackInfo sets the defaults first; each case below overrides only the fields it
		// names.
		BasicAttackInfo(actionInfo);
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50f;
			break;
		case BattleInfos.EnumAction.Action1:
			// Only the done count of exactly 5 gets the stronger knock of 150 along x and 50 along
			// y plus a down attack. Any other count keeps the default values.
			if (actionInfo.trigeredDoneCount == 5)
			{
				attInfos.addForceToX = 150f;
				attInfos.addForceToY = 50f;
				attInfos.isDownAttack = true;
			}
			break;
		}
	}

	private void setAttEffect(NoteActionInfo actionInfo)
	{
		string EffectPath = string.Empty;
		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.Action1:
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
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

	public override System.Collections.Generic.List<DistanceCreature> SkillTargetSearch()
	{
		// Runs the base search, then clears skillRangeTargetList and returns that same list, so
		// callers always receive an empty list.
		base.SkillTargetSearch();
		System.Collections.Generic.List<DistanceCreature> otherTeamNearOrderList = getOtherTeamNearOrderList();
		skillRangeTargetList.Clear();
		return skillRangeTargetList;
	}
}
