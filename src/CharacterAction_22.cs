/*
 * Two Unity character controllers built on AutoActionDetecter configure a creature's movement and
 * range in Awake and call BasicUpdate once per frame from a coroutine started in OnEnable. They
 * hook the base class's action lifecycle callbacks: ready (dash force), start, done (hits, throws
 * and buffs) and finish. Attacks share the inherited attInfos and throwInfos fields, so
 * setAttackInfo must fill them before a thrown object receives them through setThrowInfos, or
 * before setDamaged reads attInfos. Projectiles and effects come from the PrefabManager pools that
 * each Awake sets up. The second class runs its skill as a ground wave whose looping damage phase
 * is started by a throw event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;

/// <summary>
/// Range-attack creature: toTouch fires a projectile, Action1 buffs or debuffs a list of creatures
/// and draws an effect under each, and ToSkill_1 gives each skill target two buff/debuff entries
/// while the battle status panel is hidden.
/// </summary>
public class CharacterAction_22 : AutoActionDetecter
{
	private int randDetectCount;

	public CharacterAction_22()
	{
	}
		
	/// <summary>
	/// Ability values are written only after BasicAwake and BasicAttType have run. The pools are
	/// set up last: the effect pool is given 5 and the throw pool 1, for use by Action1 and
	/// toTouch.
	/// </summary>
	private void Awake()
	{
		BasicAwake (new Vector2 (140, 240));
		BasicAttType (ENUM_ATTACK_TYPE.RANGE);

		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = -150f;
		creatureBasic.ability.mAbility.nBasicRange = 600;

		// The Action1 distance matches nBasicRange (600), and the skill distance is 0.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;


		SingleInstance<PrefabManager>.Instance.InitEffectDic (creatureBasic, creatureBasic.ability, 5);
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 1, true);

	}

	private void Start()
	{
		BasicStart ();
	}

	void OnEnable()
	{
		BasicOnEnable ();
		// Unity stops coroutines when the GameObject is deactivated, so each activation starts the
		// per-frame loop again here.
		StartCoroutine(UpdateRator());
	}

	/// <summary>
	/// yield return null resumes on the next frame, so BasicUpdate runs once per rendered frame for
	/// as long as the coroutine lives.
	/// </summary>
	IEnumerator UpdateRator()
	{
		while(true)
		{
			BasicUpdate();
			yield return null;
		}
	}




	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}


	/// <summary>
	/// Passes the collider on together with the action the base class currently holds, so the hit
	/// is resolved against that action.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D (col, activeAction);
	}

	/// <summary>
	/// Runs the base handling first, then rebuilds attInfos for this action so that setDamaged
	/// reads this action's values and not those left by a previous one.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);


		setAttackInfo (actionInfo);
		colCreature.setDamaged (attInfos);
	}

	/// <summary>
	/// BasicAttackInfo sets the baseline, and the switch then overrides only what differs. For now
	/// only toTouch changes anything, so the other actions keep the base values.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo (actionInfo);

		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
		case BattleInfos.EnumAction.toTouch:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150f;
				throwInfos.ThrowSizeY = 120;
				// Centre X is derived from the width: 150 × 0.5 = 75. If ThrowSizeX is changed,
				// the centre follows it.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
				throwInfos.ThrowCenterY = 0f;
				throwInfos.ThrowExRadious = 0f;
				throwInfos.isArrowAngle = true;

			}
			break;

		case BattleInfos.EnumAction.Action1:
			{


			}
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			{

			}
			break;
		default:
			{
	
			}
			break;
		}


	}

	/// <summary>
	/// Calls BasicAttColinder. Every case is empty, so the result is the same for every action.
	/// </summary>
	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder ();

		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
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



	// 액션 시작시에 호출됨
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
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
				// The status area panel is made invisible for the duration of the skill.
				// BasicActionFinishFunc sets alpha back to 1 for ToSkill_1, so the two assignments
				// must stay paired.
				SingleInstance<BattleDataManager>.Instance.getSceneControl().battleStatusAreaPanel.alpha = 0;


			}
			break;
		}
	}


	// 액션이 실행되었을시 호출됨.  여기서 명중 계산을 처리해야됨
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		// The base handling runs first, and the per-action hit work follows it.
		base.BasicActionDoneFunc (ref actionInfo);

		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
		case BattleInfos.EnumAction.toTouch:
			{
				// Passes the activeAction field rather than the actionInfo parameter, so the throw
				// is built for the action the base class currently holds.
				setThrowAttack (activeAction);
			}
			break;
		case BattleInfos.EnumAction.Action1:
			{
				
				// Each entry returned for Action1 gets buff/debuff index 1 and an effect drawn
				// beneath it. The list size is bounded by whatever getTeamList does with
				// multiAttackToAction1.
				List<DistanceCreature> targetList = getTeamList (false, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);
				for (int i = 0; i < targetList.Count; ++i) {
					DistanceCreature DC = targetList [i];
					CreatureBasic findCreature = DC.targetCreature;
					AddBuffDebuffTarget (findCreature, actionInfo.action, 1);

					// The buff is applied even when no PrefabManager instance exists. Only the
					// visual effect is skipped in that case.
					if(SingleInstance<PrefabManager>.IsInstanceNotNull())
					{
						EffectObject effObj = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
						effObj.setThrowForEffect(findCreature ,EnumAction.NoneAction,null,0,true);

						Vector3 vPos = findCreature.cachedTransform.localPosition;
						// Y is pinned to the ground line, so the effect is drawn on the ground
						// under the target whatever the target's height. X keeps the target's
						// local x.
						vPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
						effObj.cachedTransform.localPosition = vPos;
						effObj.cachedTransform.localScale = new Vector3 (1f, 1f, 1f);
						// Plays "action1_1" once on track 0 (loop false).
						effObj.effectSkeleton.state.SetAnimation (0, "action1_1", false);

					}
				}
			}
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			{
				// Every skill target gets two entries, indexes 1 and 2, for the same action. An
				// empty list does nothing.
				if (skillRangeTargetList.Count > 0) {
					for (int i = 0; i < skillRangeTargetList.Count; ++i) {
						CreatureBasic findCreature = skillRangeTargetList [i].targetCreature;
						AddBuffDebuffTarget (findCreature, actionInfo.action, 1);
						AddBuffDebuffTarget (findCreature, actionInfo.action, 2);

					}
				}
			}
			break;
		}
	}

	// 액션 종료후에 호출됨
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

		EnumAction activeState = action.action;
		switch (activeState)  
		{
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
				// Restores the status panel that BasicActionStartFunc hid when the skill began.
				SingleInstance<BattleDataManager>.Instance.getSceneControl().battleStatusAreaPanel.alpha = 1;

			}
			break;

		}
	}

	// 액션이 준비됨
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{
		// Dash force is applied only at toReady1. It lasts for the dash animation's Duration, and
		// its direction comes from getDashDirect on the creature's DashKind.
		base.BasicActionReadyFunc (action, pStatus);

		switch(action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			{
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				{

				}
				else
				{

					Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);


					// The struct is declared without new, so C# requires every field to be
					// assigned before it is passed. Any field added to AddForceVelocity must also
					// be set here and in the matching dash blocks.
					AddForceVelocity addForce;
					addForce.onTime = animation.Duration;
					addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					addForce.MaxSpeed = DashMaxSpeed;
					addForce.pastTime = 0f;
					addForce.isReducing = false;
					addForce.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity(addForce);

				}
			}
			break;

		case BattleInfos.EnumAction.ToDash_Back:
			{
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				{

				}
				else
				{

					Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);


					// Same setup as the front dash except for the animation used for timing. The
					// direction still comes from DashKind, not from the action.
					AddForceVelocity addForce;
					addForce.onTime = animation.Duration;
					addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					addForce.MaxSpeed = DashMaxSpeed;
					addForce.pastTime = 0f;
					addForce.isReducing = false;
					addForce.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity(addForce);

				}
			}
			break;
		case BattleInfos.EnumAction.toTouch:
			{
				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}
			}
			break;

		case BattleInfos.EnumAction.Action1:
			{
				

				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}
			}
			break;
		case BattleInfos.EnumAction.Action2:
			{
			}
			break;
		case BattleInfos.EnumAction.Action3:
			{
				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}
			}
			break;

		case BattleInfos.EnumAction.Action4:
			{
				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			{

				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}

			}	
			break;

		}
	}





	/// <summary>
	/// Fills attInfos and throwInfos first, because setThrowInfos below receives those fields. The
	/// throw object is taken from the pool set up in Awake.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo (actionInfo);

		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

			Vector3 vPos = creatureBasic.creatureTransform.localPosition;
			float absY = Mathf.Abs (vPos.y);

			EnumAction activeState = actionInfo.action;
			switch (activeState)  
			{
			case BattleInfos.EnumAction.toTouch:
				{

					// Re-skins the pooled throw object with the effect skeleton data before its
					// animation is set. A pooled object may carry a different skeleton from an
					// earlier use.
					SingleInstance<SpineManager>.Instance.ChangeEffectSpine(throwObj.skeletonAnimation, "ThrowEffect_22", "throw_22.skel","EffectSkeletonData", "EffectAtlas");
					SkeletonAnimation action = throwObj.skeletonAnimation;

					// 어택시에 적용
					throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

					action.state.SetAnimation (0, "attack1_1", true);
					// The spawn point is offset 180 up and 180 along direct. For example, a
					// creature at (100, 0) with direct 1 throws from (280, 180); with direct -1 it
					// throws from (-80, 180).
					vPos.y = vPos.y + 180;
					vPos.x = vPos.x + 180f * direct;
					// Starting velocity is 350 horizontally (signed by direct) and 30 vertically.
					throwObj.SetThrowTypeBasic (vPos, new Vector3 (1, 1, 1), new Vector2 (350f * direct, 30f),true, 1.1f, 0);

				}
				break;

	

			case BattleInfos.EnumAction.Action1: 
				{
				

				}
				break;

			}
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


	/// <summary>
	/// Discards the base result and returns getOtherTeamNearOrderList limited by the creature's
	/// multiAttackToSkill.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch ();

		return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill);
	}



}



/// <summary>
/// Second range creature. toTouch and Action1 fire projectiles, and ToSkill_1 drops a wave object
/// on the ground that switches to a looping damage animation when its first animation ends.
/// </summary>
public class CharacterAction_2202 : AutoActionDetecter
{

	public CharacterAction_2202()
	{
	}

	private void Awake()
	{
		// Taller body size than the first class (260) and lower fly height (-100).
		BasicAwake (new Vector2 (140, 260));
		BasicAttType (ENUM_ATTACK_TYPE.RANGE);

		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = -100f;
		creatureBasic.ability.mAbility.nBasicRange = 500;

		// Action1 is used out to 1000, twice nBasicRange (500). The skill distance is 0.
		actionDistance.Action1 = 1000;
		actionDistance.Skill1 = 0;

		// Only a throw pool is set up, sized by m_iMaxEnemyCnt. This class never takes effect
		// objects.
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt, true);

	}

	private void Start()
	{
		BasicStart ();
	}

	void OnEnable()
	{
		BasicOnEnable ();
		// As in the first class, each activation starts a fresh per-frame loop running
		// BasicUpdate.
		StartCoroutine(UpdateRator());
	}

	IEnumerator UpdateRator()
	{
		while(true)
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
		ActionTriggerEnter2D (col, activeAction);
	}

	/// <summary>
	/// Rebuilds attInfos for the hitting action before setDamaged reads it, after the base
	/// handling.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);


		setAttackInfo (actionInfo);
		colCreature.setDamaged (attInfos);
	}



	// 액션 시작시에 호출됨
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		// setAttEffect runs before the per-action switch, but all of its branches are currently
		// empty.
		setAttEffect (actionInfo);

		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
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


	// 액션이 실행되었을시 호출됨.  여기서 명중 계산을 처리해야됨
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
		case BattleInfos.EnumAction.toTouch:
			{
				// toTouch, Action1 and ToSkill_1 all go through setThrowAttack, which picks the
				// projectile or wave set-up by action.
				setThrowAttack (actionInfo);
			}
			break;
		case BattleInfos.EnumAction.Action1:
			{
				setThrowAttack (actionInfo);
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

				setThrowAttack (actionInfo);
			
			}
			break;
		}
	}

	// 액션 종료후에 호출됨
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

		switch(action.action)
		{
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

	// 액션이 준비됨
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{
		// Dash handling is the same as in the first class: force only at toReady1, timed by the
		// dash animation.
		base.BasicActionReadyFunc (action, pStatus);

		switch(action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			{
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				{

				}
				else
				{

					Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);


					// Declared without new, so every field must be assigned before
					// setAddForceVelocity is called.
					AddForceVelocity addForce;
					addForce.onTime = animation.Duration;
					addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					addForce.MaxSpeed = DashMaxSpeed;
					addForce.pastTime = 0f;
					addForce.isReducing = false;
					addForce.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity(addForce);

				}
			}
			break;

		case BattleInfos.EnumAction.ToDash_Back:
			{
				if (pStatus != BattleInfos.EnumActionStatus.toReady1)
				{

				}
				else
				{

					Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);


					AddForceVelocity addForce;
					addForce.onTime = animation.Duration;
					addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
					addForce.MaxSpeed = DashMaxSpeed;
					addForce.pastTime = 0f;
					addForce.isReducing = false;
					addForce.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity(addForce);


				}
			}
			break;
		case BattleInfos.EnumAction.toTouch:
			{
				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}
			}
			break;

		case BattleInfos.EnumAction.Action1:
			{



				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}
			}
			break;
		case BattleInfos.EnumAction.Action2:
			{
			}
			break;
		case BattleInfos.EnumAction.Action3:
			{
				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}
			}
			break;

		case BattleInfos.EnumAction.Action4:
			{
				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			{

				switch(pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady2:
					{

					}
					break;

				case BattleInfos.EnumActionStatus.toReady3:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady4:
					{
					}
					break;

				case BattleInfos.EnumActionStatus.toReady5:
					{

					}
					break;
				}

			}	
			break;
		}



	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder ();

		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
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

	/// <summary>
	/// BasicAttackInfo sets the baseline, and each case then overrides its values. Action2, Action3
	/// and Action4 keep the baseline.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo (actionInfo);

		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
		case BattleInfos.EnumAction.toTouch:
			{
				// toTouch uses a 150 × 150 single-hit box with zero centre offsets, unlike the
				// first class's 150 × 120 box centred at 75.
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150f;
				throwInfos.ThrowSizeY = 150;
				throwInfos.ThrowCenterX = 0f;
				throwInfos.ThrowCenterY = 0f;
				throwInfos.ThrowExRadious = 0f;

			}
			break;

		case BattleInfos.EnumAction.Action1:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;


				// Action1 uses a narrow 50 × 100 box of kind HIT_APEAR and sets
				// isDontGroundTrigerAble.
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;

				throwInfos.ThrowSizeX = 50f;
				throwInfos.ThrowSizeY = 100;
				throwInfos.ThrowCenterX = 0f;
				throwInfos.ThrowCenterY = 0f;
				throwInfos.ThrowExRadious = 0f;

				throwInfos.isDontGroundTrigerAble = true;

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
				// The skill is a WAVE attack. damage is assigned after BasicAttackInfo, so it
				// replaces any damage that call set.
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				attInfos.attType = AttackEffectType.WAVE;
				attInfos.damage = creatureBasic.resultAttBasicSetting;
				// waveDuration is stored here and read back from the throw's attInfos in
				// SendThrowEventInfo when the looping phase starts.
				attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction (creatureBasic, actionInfo.action);

				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
				throwInfos.ThrowSizeX = 300f;
				throwInfos.ThrowSizeY = 200;
				throwInfos.ThrowCenterX = 0f;
				throwInfos.ThrowCenterY = 100;
				throwInfos.ThrowExRadious = 0f;
				throwInfos.isDontGroundTrigerAble = true;
				throwInfos.isPreventDetectRemove = true;

			}
			break;

		}


	}

	/// <summary>
	/// Unlike the first class, each branch takes its own pooled throw object, so a skill with no
	/// targets consumes none.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo (actionInfo);

		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			

			EnumAction activeState = actionInfo.action;
			switch (activeState)  
			{
			
			case BattleInfos.EnumAction.toTouch:
				{
					ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

					Vector3 vPos = creatureBasic.cachedTransform.localPosition;
					float absY = Mathf.Abs (vPos.y);
					throwObj.thisTransform.localScale = new Vector3 (1f, 1f, 1f);
					SkeletonAnimation action = throwObj.skeletonAnimation;

					// 어택시에 적용
					throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

					action.state.SetAnimation (0, "attack1_1", true);
					// Spawns 70 up and 180 along direct, moving at 350 × direct with no vertical
					// speed. The fifth argument is 1 here and 0 for Action1.
					vPos.y = vPos.y + 70;
					vPos.x = vPos.x + 180f * direct;
					throwObj.SetThrowTypeBasic (vPos, new Vector3 (1, 1, 1), new Vector2 (350f * direct, 0f),true, 1f, 0);
			
				}
				break;



			case BattleInfos.EnumAction.Action1:
				{
					ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

					Vector3 vPos = creatureBasic.cachedTransform.localPosition;
					float absY = Mathf.Abs (vPos.y);
					throwObj.thisTransform.localScale = new Vector3 (1f, 1f, 1f);
					SkeletonAnimation action = throwObj.skeletonAnimation;

					// 어택시에 적용
					throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

					// Action1 reuses the touch set-up but plays "action1_1" and moves at 150 ×
					// direct.
					action.state.SetAnimation (0, "action1_1", true);
					vPos.y = vPos.y + 70;
					vPos.x = vPos.x + 180f * direct;
					throwObj.SetThrowTypeBasic (vPos, new Vector3 (1, 1, 1), new Vector2 (150f * direct, 0f),true, 0f, 0);

				}
				break;

			case BattleInfos.EnumAction.ToSkill_1:
				{

					// The wave is created only when skillRangeTargetList has entries.
					if (skillRangeTargetList.Count > 0) {
						ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

						Vector3 vPos = creatureBasic.cachedTransform.localPosition;
						float absY = Mathf.Abs (vPos.y);
						throwObj.thisTransform.localScale = new Vector3 (1f, 1f, 1f);
						SkeletonAnimation action = throwObj.skeletonAnimation;

						// 어택시에 적용
						throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
						// "skill_1" plays once, and its "skill_1_finish" event drives the second
						// phase in SendThrowEventInfo. setTriggerOff is applied right after.
						action.state.SetAnimation (0, "skill_1", false);
						throwObj.setTriggerOff ();

						// The wave sits on the ground line, 300 along direct by default. If
						// FindFrontBackOtherTeam(true) returns a creature, x snaps to that
						// creature's pivot x. For example, a creature at x 0 with direct 1 gives
						// 300, or 420 if the found creature's pivot is at 420.
						vPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
						vPos.x = vPos.x  + 300f * direct;
						CreatureBasic findCre = FindFrontBackOtherTeam (true);
						if (findCre != null)
						{
							vPos.x = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos ( findCre).x;
						}
						// The x scale of -1.5 × direct mirrors the sprite against direct, and both
						// axes are enlarged 1.5 times. Zero velocity keeps the wave in place.
						throwObj.SetThrowTypeBasic (vPos, new Vector3 (-1.5f * direct, 1.5f, 1f), new Vector2 (0f, 0) ,false, 0f, 0);

					}
				
	
				}
				break;





			}
		}
	}

	private void setAttEffect(NoteActionInfo actionInfo)
	{
		EnumAction activeState = actionInfo.action;
		switch (activeState)  
		{
		case BattleInfos.EnumAction.Action1:
		case BattleInfos.EnumAction.Action2: 
		case BattleInfos.EnumAction.Action3: 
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

	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		if (triggerCount == 1)
		{
			

		}
		else
		{
			
		}

	}

	/// <summary>
	/// Second phase of the skill wave: on "skill_1_finish" the throw switches to looping "skill_2"
	/// and starts timed wave damage using the waveDuration set in setAttackInfo.
	/// isPreventAniFinishTriger is set first, before the looping animation starts.
	/// </summary>
	public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent, targetThrow);

		if (strEvent == "skill_1_finish") {
			targetThrow.isPreventAniFinishTriger = true;
			targetThrow.skeletonAnimation.state.SetAnimation (0, "skill_2", true);
			targetThrow.setWaveDamageDurationRator (targetThrow.attInfos.waveDuration);
		} else if (strEvent == "skill_2_done") {

		} else if (strEvent == "skill_2_finish") {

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

	/// <summary>
	/// Ignores the base result and calls getOtherTeamNearOrderList with the fixed arguments 0 and
	/// 300 rather than an ability value.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch()
	{
		base.SkillTargetSearch ();

		return getOtherTeamNearOrderList (0, 300);
	}
}
