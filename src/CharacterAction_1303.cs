/*
 * Runs one ranged battle character on the AutoActionDetecter hooks, which move each action through
 * ready, start, done and finish. Awake sets movement, range and throw setup, and OnEnable starts a
 * coroutine that calls BasicUpdate every frame. A touch attack launches a projectile whose hit
 * settings come from setAttackInfo. Action1 and the skill instead add buff or debuff entries to
 * creatures taken from getTeamMinHpList or skillRangeTargetList. CheckAiActionAble allows the
 * skill only while some living team-0 creature has an hpAmount at or below the heal threshold. The
 * shared attInfos and throwInfos fields are rebuilt before every use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;
using Spine.Unity;


public class CharacterAction_1303 : AutoActionDetecter {

	private int randDetectCount;

    // Use this for initialization
    private void Awake () {
		BasicAwake(new Vector2(140.0f, 260.0f),new Vector2(0.0f,0.0f));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
		// nBasicRange and actionDistance.Action1 are both 600, so Action1 works at the basic
		// attack's reach, while Skill1 is left at 0.
		creatureBasic.ability.mAbility.nBasicRange = 600;
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;
		// This runs in Awake, before any touch attack can ask getAbleThrowObj for a projectile in
		// setThrowAttack; the third argument is 1 for this character.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }

    // Use this for initialization
    private void Start () {
		BasicStart();
	}

    private void OnEnable()
    {
        BasicOnEnable();

        // Each enable starts a new UpdateRator loop. Unity stops coroutines when the GameObject is
        // deactivated, which ends the previous loop in that case.
        StartCoroutine(UpdateRator() );
    }

    IEnumerator UpdateRator()
    {
        while(true)
        {
            // BasicUpdate runs once per frame because yield return null resumes on the next frame;
            // the loop has no exit of its own.
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature )
    {
		
    }


	//충돌 처리부분....
	private void OnTriggerEnter2D(Collider2D col)
    {
		// The base class gets the current activeAction along with the collider, so what a contact
		// does depends on the action in progress at that moment.
		ActionTriggerEnter2D (col, activeAction);
    }

	public override void setTargetAttack(CreatureBasic colCreature, BattleInfos.NoteActionInfo actionInfo, ThrowObject throwObj = null )
	{
		// The base runs first, then setAttackInfo rebuilds attInfos for this action, and only then
		// is damage applied, so setDamaged never sees settings left over from an earlier action.
		base.setTargetAttack (colCreature, actionInfo, throwObj);
		setAttackInfo (actionInfo );
		colCreature.setDamaged (attInfos, true);
	}

	private void setAttackInfo( BattleInfos.NoteActionInfo actionInfo )
	{
		// BasicAttackInfo runs with a factor of 1.0 before the per-action fields below, so these
		// assignments win over anything it writes to the same fields.
		BasicAttackInfo (actionInfo, 1.0f);

		switch( actionInfo.action)
		{
		case EnumAction.toTouch:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150;
				throwInfos.ThrowSizeY = 120;
				// The centre sits at half the width: 150 × 0.5 = 75, with no vertical offset.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0;
				throwInfos.isArrowAngle = true;
				break;
			}
		case EnumAction.ToSkill_1:
			{
				// The skill sets only type and force kind; throwInfos keeps whatever values it
				// already holds.
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				break;
			}
		}
	}

	private void setAttColinder( BattleInfos.NoteActionInfo actionInfo )
	{
		BasicAttColinder ();

		switch( actionInfo.action)
		{
		case EnumAction.toTouch:
			{
				break;
			}
		case EnumAction.Action1:
			{
				break;
			}
		case EnumAction.Action2:
			{
				break;
			}
		case EnumAction.Action3:
			{
				break;
			}
		case EnumAction.Action4:
			{
				break;
			}
		case EnumAction.ToSkill_1:
			{
				break;
			}
		}
	}

	public override void BasicActionStartFunc(BattleInfos.NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		switch (actionInfo.action) 
		{
		case EnumAction.toTouch:
			break;
		case EnumAction.Action1:
			break;
		case EnumAction.Action2:
			break;
		case EnumAction.Action3:
			break;
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			break;
		}
	}

	public override void BasicActionDoneFunc( ref BattleInfos.NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		switch (actionInfo.action) {
		case EnumAction.toTouch:
			{
				// Launches the touch projectile through setThrowAttack, using the activeAction
				// field.
				setThrowAttack (activeAction);
				break;
			}
		case EnumAction.Action1:
			{
				// Two separate passes. The list sized by GetEtcTargetCount(action, 1) gets buff
				// entry 1, then a second list sized by GetEtcTargetCount(action, 2) gets entry 2.
				// With counts 2 and 3, the first two creatures of the ordering get both entries
				// and the third gets only entry 2.
				List<DistanceCreature> targetList = getTeamMinHpList (true, GetEtcTargetCount( actionInfo.action, 1 ) );
				if( targetList.Count > 0)
				{
					int i;
					DistanceCreature targetDc;
					for (i = 0; i < targetList.Count; i++) 
					{
						targetDc = targetList [i];
						AddBuffDebuffTarget (targetDc.targetCreature, actionInfo.action, 1);
					}
				}

				List<DistanceCreature> list = getTeamMinHpList (true, GetEtcTargetCount( actionInfo.action, 2 ) );
				if( list.Count > 0)
				{
					for (int i = 0; i < list.Count; i++) 
					{
						AddBuffDebuffTarget (list [i].targetCreature, actionInfo.action, 2);
					}
				}
				break;
			}
		case EnumAction.ToSkill_1:
			{
				// Adds buff entry 1 to each creature in skillRangeTargetList; an empty list adds
				// nothing.
				if (skillRangeTargetList.Count > 0) {
					for (int i = 0; i < skillRangeTargetList.Count; i++) {
						AddBuffDebuffTarget (skillRangeTargetList [i].targetCreature, actionInfo.action, 1);
					}
				}
				break;
			}
		}
	}

	public override void BasicActionFinishFunc(BattleInfos.NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

		switch( action.action)
		{
		case EnumAction.toTouch:
			{

				break;
			}
		case EnumAction.Action1:
			{
				break;
			}
		case EnumAction.Action2:
			{
				break;
			}
		case EnumAction.Action3:
			{
				break;
			}
		case EnumAction.Action4:
			{
				break;
			}
		case EnumAction.ToSkill_1:
			{
				break;
			}
		}
	}

	public override void BasicActionReadyFunc(BattleInfos.NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc (action, pStatus);

		switch( action.action)
		{
		case EnumAction.ToDash_Front:
			{
				// The dash force is applied once, at toReady1; every other ready stage returns
				// before touching velocity.
				if( pStatus != EnumActionStatus.toReady1)
					return;
				
				Spine.Animation anim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity add_force;
				// The push lasts exactly as long as the front-dash animation, and DashForce is
				// scaled by getDashDirect(DashKind) before it is capped at DashMaxSpeed.
				add_force.onTime = anim.Duration;
				add_force.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				add_force.MaxSpeed = DashMaxSpeed;
				add_force.pastTime = 0.0f;
				add_force.isReducing = false;
				add_force.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (add_force);
				break;
			}
		case EnumAction.ToDash_Back:
			{
				if( pStatus != EnumActionStatus.toReady1)
					return;

				// This matches the front dash, but its duration comes from the back-dash
				// animation.
				Spine.Animation anim = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity add_force;
				add_force.onTime = anim.Duration;
				add_force.MaxForce = DashForce * getDashDirect( creatureBasic.DashKind );
				add_force.MaxSpeed = DashMaxSpeed;
				add_force.pastTime = 0.0f;
				add_force.isReducing = false;
				add_force.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity (add_force);
				break;
			}
		case EnumAction.toTouch:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{

						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.Action1:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{
						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.Action2:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{
						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.Action3:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{
						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.Action4:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{

						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		case EnumAction.ToSkill_1:
			{
				switch (pStatus) 
				{
				case EnumActionStatus.toReady1:
					{
						break;
					}
				case EnumActionStatus.toReady2:
					{
						break;
					}
				case EnumActionStatus.toReady3:
					{
						break;
					}
				case EnumActionStatus.toReady4:
					{
						break;
					}
				case EnumActionStatus.toReady5:
					{
						break;
					}
				}
				break;
			}
		}
	}


	void setThrowAttack( NoteActionInfo actionInfo)
	{
		// attInfos and throwInfos are rebuilt first because setThrowInfos below passes both to the
		// projectile.
		setAttackInfo (actionInfo);

		// Nothing is launched if the PrefabManager singleton is absent.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
			Vector3 loc = creatureBasic.creatureTransform.localPosition;
			switch (actionInfo.action) {
			case EnumAction.toTouch:
				ThrowObject obj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
				SkeletonAnimation skObj = obj.skeletonAnimation;
				obj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				// Loops attack1_1 on track 0 of the projectile's skeleton.
				skObj.state.SetAnimation (0, "attack1_1", true);
				// The spawn point is 180 up and 180 along direct, so with direct = -1 the x offset
				// becomes -180.
				loc.y += 180.0f;
				loc.x += 180.0f * direct;
				// The initial velocity is (50 × direct, 30), so the projectile rises as it moves
				// forward.
				obj.SetThrowTypeBasic (loc, new Vector3 (1.0f, 1.0f, 1.0f), new Vector2 (50.0f * direct, 30), true, 1 * 1.0f, 0);
				// Random.Range with int arguments excludes the upper bound, so the value handed to
				// Throw_Wave is 110 to 199, passed along with 0.2f.
				StartCoroutine (Throw_Wave (obj, Random.Range (10, 100) + 100, 0.2f));
				break;
			case EnumAction.Action1:
				break;
			}
		}
	}


	public override bool CheckAiActionAble( EnumAction targetAction)
	{
		base.CheckAiActionAble (targetAction);
		// The result starts false, so Action1 and every action outside the switch return false;
		// the base call's return value is not used.
		bool bResult = false;

		switch( targetAction)
		{
		case EnumAction.Action1:
			{

				break;
			}
		case EnumAction.ToSkill_1:
			{
				int charTeam = 0;
				int charCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount (charTeam);

				for (int i = 0; i < charCount; i++) 
				{
					// Creatures are fetched by index i + 1, so slots 1 to charCount of team 0 are
					// checked. Null and dead ones are skipped. The first one whose hpAmount is at
					// or below SkillHealMinHpRate sets the result and stops the loop: a threshold
					// of 0.3 and an hpAmount of 0.25 allows the skill.
					CreatureBasic allyCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature (i+1, charTeam );
					if (allyCreature != null && !allyCreature.IsDead) 
					{
						if (allyCreature.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate) 
						{
							bResult = true;
							break;
						}
					}
				}

				break;
			}
		}

		return bResult;
	}

	public override void BasicSkillEventFunc( string[] strEvent )
	{
		base.BasicSkillEventFunc (strEvent);
	}

	public override void BasicActionEventFunc( BattleInfos.NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}

	public override List<DistanceCreature> SkillTargetSearch ()
	{
		// The base search result is discarded. The skill targets the getTeamMinHpList result,
		// capped at multiAttackToSkill.
		base.SkillTargetSearch ();
		return getTeamMinHpList (true, creatureBasic.ability.mAbility.multiAttackToSkill);
	}
}
