/*
 * Drives one character in battle: Awake writes its stats and prepares its throw objects, and
 * OnEnable starts a per-frame BasicUpdate loop. The base class calls the staged action hooks, each
 * of which switches on the action kind. Only the touch attack launches a ThrowObject; Action1 and
 * skill 1 apply buffs or debuffs straight to creatures at their done stage. CheckAiActionAble lets
 * the AI choose skill 1 only when some living team creature's hpAmount is at or below
 * SkillHealMinHpRate. SkillTargetSearch returns a list from the character's own team instead of
 * enemies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_3403 : AutoActionDetecter {

	//==========================================================================================
	//==========================================================================================
	void Awake() {
		// The braces after BasicAwake are only a scope; these writes run after it returns and
		// replace any values it left in these ability fields.
		BasicAwake( new Vector2( 140f, 290f ),
					new Vector2( 0, 0 ) ); {

			BasicAttType( ENUM_ATTACK_TYPE.RANGE, 1, 100 );
			creatureBasic.ability.mAbility.nMoveForce = 20f;
			creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
			creatureBasic.ability.mAbility.nAttMaxCount = 1;
			creatureBasic.ability.mAbility.fFlyHeight = 0f;
			creatureBasic.ability.mAbility.nBasicRange = 600;

			actionDistance.Action1 = 600;
			// Skill 1 is given a distance of 0, and InitThrowDic below is passed 1; the touch
			// attack is the only action here that launches a throw.
			actionDistance.Skill1 = 0;

			SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic,
																creatureBasic.ability,
																1, true);
		}
	} // Awake()
	//------------------------------------------------------------------------------------------
	void Start() {
		BasicStart();
	} // Start()
	//------------------------------------------------------------------------------------------
	void OnEnable() {
		BasicOnEnable();

		// The returned Coroutine is not stored; the loop started here runs until it is stopped or
		// the GameObject is deactivated.
		StartCoroutine( UpdateRator() );
	} // OnEnable()
	//------------------------------------------------------------------------------------------
	IEnumerator UpdateRator() {
		// yield return null resumes on the next frame, so BasicUpdate runs once per frame, and the
		// loop has no exit of its own.
		while( true ) {
			BasicUpdate();

			yield return null;
		}
	} // UpdateRator()
	//==========================================================================================
	//==========================================================================================


	//==========================================================================================
	#region about Action
	//------------------------------------------------------------------------------------------
	public void setAutoDetecterRange( int nearEnemyRangeX,
										int nearEnemyRangeY,
										CreatureBasic enemyCreature ) {
	} // setAutoDetecterRange()
	//------------------------------------------------------------------------------------------
	void OnTriggerEnter2D( Collider2D col ) {
		// Passes each 2D trigger contact with the current activeAction, so the hit is handled
		// against the action running now.
		ActionTriggerEnter2D( col, activeAction );
	} // OnTriggerEnter2D()
	//------------------------------------------------------------------------------------------
	public override void setTargetAttack( CreatureBasic colCreature,
										NoteActionInfo actionInfo,
										ThrowObject throwObj = null ) {
		// setAttackInfo must rebuild the shared attInfos for this action before setDamaged reads
		// it; otherwise the last attack info built, possibly for another action, would be applied.
		base.setTargetAttack( colCreature, actionInfo, throwObj );

		setAttackInfo( actionInfo );
		colCreature.setDamaged( attInfos, true );
	} // setTargetAttack()
	#endregion
	//==========================================================================================


	//==========================================================================================
	//==========================================================================================
	public override void BasicActionStartFunc(NoteActionInfo actionInfo) {
		// Nothing starts here beyond the base step and setAttEffect, whose cases do no per-action
		// work.
		base.BasicActionStartFunc( actionInfo );

		setAttEffect( actionInfo );


		switch( actionInfo.action ) {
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
		} // switch
	} // BasicActionStartFunc()
	//------------------------------------------------------------------------------------------
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) {
		// Touch launches its throw here, while Action1 and skill 1 apply their buffs or debuffs
		// directly instead of through throw objects.
		base.BasicActionDoneFunc( ref actionInfo );


		switch( actionInfo.action ) {
			case EnumAction.toTouch:
				setThrowAttack( actionInfo );
				break;

			case EnumAction.Action1:
				do {
					// Action1 calls AddBuffDebuffTarget with index 1 only, for each creature from
					// getTeamList sized by the Action1 multi-attack count; an empty list does
					// nothing.
					List<DistanceCreature> tempList
						= getTeamList( true,
											creatureBasic.ability.mAbility.multiAttackToAction1,
											true, true
											);
					for( int i=0; i<tempList.Count; ++i ) {
						CreatureBasic target = tempList[ i ].targetCreature;
						AddBuffDebuffTarget( target, actionInfo.action, 1 );
					}
				} while( false );
				break;

			case EnumAction.Action2:
				break;

			case EnumAction.Action3:
				break;

			case EnumAction.Action4:
				break;

			case EnumAction.ToSkill_1:
				do {
					// Skill 1 works on skillRangeTargetList; each target gets indices 1 and 2, and
					// an empty list ends the case at once.
					if( skillRangeTargetList.Count < 1 ) {
						break;
					}


					for( int i=0; i<skillRangeTargetList.Count; ++i ) {
						CreatureBasic target = skillRangeTargetList[ i ].targetCreature;
						AddBuffDebuffTarget( target, actionInfo.action, 1 );
						AddBuffDebuffTarget( target, actionInfo.action, 2 );
					}
				} while( false );
				break;
		} // switch
	} // BasicActionDoneFunc()
	//------------------------------------------------------------------------------------------
	public override void BasicActionFinishFunc(NoteActionInfo action) {
		base.BasicActionFinishFunc( action );

		switch( action.action ) {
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
		} // switch
	} // BasicActionFinishFunc()
	//------------------------------------------------------------------------------------------
	public override void BasicActionReadyFunc(NoteActionInfo action,
												BattleInfos.EnumActionStatus pStatus) {
		// Only the dash actions do work, and only at toReady1, so the force is applied once per
		// dash.
		base.BasicActionReadyFunc( action, pStatus );


		switch( action.action ) {
			case EnumAction.ToDash_Front:
				do {
					if( pStatus != BattleInfos.EnumActionStatus.toReady1 ) {
						break;
					}

					Spine.Animation animInfos
						= creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front );

					BattleInfos.AddForceVelocity addForce;
					// The push lasts as long as the dash animation; a 0.5 second clip gives an
					// onTime of 0.5.
					addForce.onTime = animInfos.Duration;
					addForce.MaxForce = DashForce
											* getDashDirect( creatureBasic.DashKind );
					addForce.MaxSpeed = DashMaxSpeed;
					addForce.pastTime = 0f;
					addForce.isReducing = false;
					addForce.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity( addForce );
				} while( false );
				break;			

			case EnumAction.ToDash_Back:
				// Same as the front dash except that act_dash_back sets the duration; direction
				// still comes from getDashDirect on DashKind.
				do {
					if( pStatus != BattleInfos.EnumActionStatus.toReady1 ) {
						break;
					}

					Spine.Animation animInfos
						= creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_back );

					BattleInfos.AddForceVelocity addForce;
					addForce.onTime = animInfos.Duration;
					addForce.MaxForce = DashForce
											* getDashDirect( creatureBasic.DashKind );
					addForce.MaxSpeed = DashMaxSpeed;
					addForce.pastTime = 0f;
					addForce.isReducing = false;
					addForce.isPreventAutoStop = false;
					creatureBasic.setAddForceVelocity( addForce );
				} while( false );
				break;			

			// The remaining cases have no ready-stage work, so only the base call runs for them.
			case EnumAction.toTouch:
				switch( pStatus ) {
					case EnumActionStatus.toReady1:		break;
					case EnumActionStatus.toReady2:		break;
					case EnumActionStatus.toReady3:		break;
					case EnumActionStatus.toReady4:		break;
					case EnumActionStatus.toReady5:		break;
				} // switch
				break;

			case EnumAction.Action1:
				switch( pStatus ) {
					case EnumActionStatus.toReady1:		break;
					case EnumActionStatus.toReady2:		break;
					case EnumActionStatus.toReady3:		break;
					case EnumActionStatus.toReady4:		break;
					case EnumActionStatus.toReady5:		break;
				} // switch
				break;

			case EnumAction.Action2:
				break;

			case EnumAction.Action3:
				switch( pStatus ) {
					case EnumActionStatus.toReady1:		break;
					case EnumActionStatus.toReady2:		break;
					case EnumActionStatus.toReady3:		break;
					case EnumActionStatus.toReady4:		break;
					case EnumActionStatus.toReady5:		break;
				} // switch
				break;

			case EnumAction.Action4:
				switch( pStatus ) {
					case EnumActionStatus.toReady1:		break;
					case EnumActionStatus.toReady2:		break;
					case EnumActionStatus.toReady3:		break;
					case EnumActionStatus.toReady4:		break;
					case EnumActionStatus.toReady5:		break;
				} // switch
				break;

			case EnumAction.ToSkill_1:
				switch( pStatus ) {
					case EnumActionStatus.toReady1:		break;
					case EnumActionStatus.toReady2:		break;
					case EnumActionStatus.toReady3:		break;
					case EnumActionStatus.toReady4:		break;
					case EnumActionStatus.toReady5:		break;
				} // switch
				break;
		} // switch
	} // BasicActionReadyFunc()
	//------------------------------------------------------------------------------------------
	private void setAttColinder( NoteActionInfo actionInfo ) {
		// Only BasicAttColinder runs; no action case adds to it.
		BasicAttColinder( );

		switch( actionInfo.action ) {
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
		} // switch
	} // setAttColinder()
	//------------------------------------------------------------------------------------------
	private void setAttackInfo( NoteActionInfo actionInfo ) {
		// BasicAttackInfo lays down the common values with a factor of 1f; only toTouch then
		// overwrites fields of attInfos and throwInfos.
		BasicAttackInfo( actionInfo, 1f );

		switch( actionInfo.action ) {
			case EnumAction.toTouch:
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				throwInfos.ThrowSizeX = 150f;
				throwInfos.ThrowSizeY = 120f;
				// The box centre sits a fifth of its width ahead: 150 × 0.2 = 30.
				throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0;
				throwInfos.isArrowAngle = true;
				break;			

			case EnumAction.Action1:
				break;			

			case EnumAction.Action2:
				break;			

			case EnumAction.Action3:
				break;			

			case EnumAction.Action4:
				break;			

			// Skill 1 keeps the attack info BasicAttackInfo built and sets no throw fields.
			case EnumAction.ToSkill_1:
				break;			
		} // switch
	} // setAttackInfo()
	//------------------------------------------------------------------------------------------
	private void setAttEffect( NoteActionInfo actionInfo ) {
		switch( actionInfo.action ) {
			case EnumAction.Action1:
			case EnumAction.Action2:
			case EnumAction.Action3:
			case EnumAction.Action4:
				break;			

			case EnumAction.ToSkill_1:
				break;			
		} // switch
	} // setAttEffect()
	//------------------------------------------------------------------------------------------
	private void setThrowAttack( NoteActionInfo actionInfo ) {
		// setAttackInfo runs first so the shared fields hold this action's values. Inside the
		// guard, a throw object is fetched and set to unit scale before the action is checked;
		// only toTouch then configures and launches it, and ToSkill_1 leaves it untouched.
		setAttackInfo( actionInfo );


		if( SingleInstance<PrefabManager>.IsInstanceNotNull() ) {
			ThrowObject curThrow = SingleInstance<PrefabManager>.Instance
								.getAbleThrowObj( creatureBasic );
			Vector3 pos = creatureBasic.cachedTransform.localPosition;
			float groundY = Mathf.Abs( pos.y );
			curThrow.thisTransform.localScale = new Vector3(1, 1, 1);


			switch( actionInfo.action ) {
				case EnumAction.toTouch:
					do {
						SkeletonAnimation skeletonAnimation = curThrow.skeletonAnimation;


						curThrow.setThrowInfos( creatureBasic,
												actionInfo,
												buffDebuffInfos,
												attInfos,
												throwInfos );
						skeletonAnimation.state.SetAnimation( 0, "attack1_1", true );
						// Spawned 150 up and 180 along direct, launched at 350 along direct with
						// 30 upward; with direct of 1 starting from x 0, it starts at x 180 moving
						// at (350, 30).
						pos.y += 150f;
						pos.x += (180f * direct);
						curThrow.SetThrowTypeBasic(	pos,
													new Vector3(1,1,1),
													new Vector2( 350f * direct, 30f ),
													true, 1.4f, 0 );
					} while( false );
					break;			
				

				case EnumAction.ToSkill_1:
					break;			


			} // switch( actionInfo.action )
		} // if
	} // setThrowAttack()
	//==========================================================================================


	//==========================================================================================
	//==========================================================================================
	public override bool CheckAiActionAble( BattleInfos.EnumAction targetAction ) {
		// The base answer is ignored: Action1 and every other action not listed return false, and
		// only skill 1 can return true.
		base.CheckAiActionAble( targetAction );

		bool isAiCheck = false;
		switch( targetAction ) {
			case EnumAction.Action1:
				break;
			
			case EnumAction.ToSkill_1:
				// Team 0's creatures are read with 1-based indices: a count of 3 checks
				// GetCharacterCreature with (1, 0), (2, 0) and (3, 0).
				int creatureCount = SingleInstance<CreateCharacterManager>.Instance
														.GetCharacterCreatureCount( 0 );
				for( int i=0; i<creatureCount; ++i ) {
					CreatureBasic teamCreature
						= SingleInstance<CreateCharacterManager>.Instance
												.GetCharacterCreature( i+1, 0 );
					// The first creature that is present, alive and has hpAmount at or below
					// SkillHealMinHpRate makes the answer true and ends the scan; null and dead
					// entries are skipped.
					if( teamCreature != null
						&& !teamCreature.IsDead
						&& (teamCreature.battleOrigin.hpAmount
							<= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate) ) {
						isAiCheck = true;
						break;
					}
				}
				break;		
		} // switch

		return isAiCheck;
	} // CheckAiActionAble()
	//------------------------------------------------------------------------------------------
	public override void BasicSkillEventFunc( string[] strEvent ) {
		base.BasicSkillEventFunc( strEvent );
	} // BasicSkillEventFunc()
	//------------------------------------------------------------------------------------------
	public override void BasicActionEventFunc( NoteActionInfo pAction,
												string[] strEvent ) {
		base.BasicActionEventFunc( pAction, strEvent );
	} // BasicActionEventFunc()
	//==========================================================================================


	//==========================================================================================
	//==========================================================================================
	public override List<DistanceCreature> SkillTargetSearch() {
		// The base search's result is discarded; this returns creatures from getTeamList sized by
		// the skill's multi-attack count, the same call Action1 makes with its own count.
		base.SkillTargetSearch();

		return getTeamList( true,
							creatureBasic.ability.mAbility.multiAttackToSkill,
							true, true );
	} // SkillTargetSearch()
	//==========================================================================================
}
