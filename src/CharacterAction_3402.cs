/*
 * Drives one ranged character in battle: Awake writes its movement, range and attack stats and
 * prepares its throw objects, and OnEnable starts a coroutine that runs BasicUpdate every frame.
 * The base class calls the action hooks in stages, and each hook switches on the action kind; most
 * branches are empty, so only the base behaviour runs for them. The touch attack and skill 1 both
 * launch a ThrowObject from setThrowAttack, after setAttackInfo has filled the shared attInfos and
 * throwInfos fields. Skill 1 takes a tag when it starts, and setAttackInfo later attaches that tag
 * to the skill's option. Its throw switches to a damaging loop when the skill_1_finish event comes
 * back through SendThrowEventInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_3402 : AutoActionDetecter {
	/// <summary>
	/// Tag taken from BattleDataManager when skill 1 starts and assigned to the skill's etc option
	/// in setAttackInfo, so every attack info built during one cast carries the same value until
	/// the next skill 1 start replaces it. It holds 0 until the first skill 1 start.
	/// </summary>
	private int optionDuplicateTagValue;

	/// <summary>
	/// The update loop started in OnEnable.
	/// </summary>
	private Coroutine updateRoutine;


	public CharacterAction_3402() {
	}


	//==========================================================================================
	//==========================================================================================
	void Awake() {
		// The braced block after BasicAwake is only a scope; its writes run after BasicAwake
		// returns, so they replace any values it left in these ability fields.
		BasicAwake( new Vector2( 140f, 260f ),
					new Vector2( 0, 0 ) ); {

			BasicAttType( ENUM_ATTACK_TYPE.RANGE, 1, 100 );
			creatureBasic.ability.mAbility.nMoveForce = 20f;
			creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
			creatureBasic.ability.mAbility.nAttMaxCount = 1;
			creatureBasic.ability.mAbility.fFlyHeight = 0f;
			creatureBasic.ability.mAbility.nBasicRange = 600;

			// Action1 gets the same 600 as nBasicRange, while skill 1 is given a longer 800.
			actionDistance.Action1 = 600;
			actionDistance.Skill1 = 800;

			// Called in Awake, before any action hook can run, because setThrowAttack asks
			// PrefabManager for a throw object for this creatureBasic; it comes after the ability
			// writes above, so it receives those values.
			SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic,
																creatureBasic.ability,
																2, true);
		}
	} // Awake()
	//------------------------------------------------------------------------------------------
	void Start() {
		BasicStart();
	} // Start()
	//------------------------------------------------------------------------------------------
	void OnEnable() {
		// StartCoroutine runs the loop body up to its first yield at once, so the first
		// BasicUpdate happens right after BasicOnEnable has finished.
		BasicOnEnable();

		// Started on every enable; a loop left from an earlier enable is stopped first, since
		// disabling only the component does not stop its coroutines.
		if( updateRoutine != null ) {
			StopCoroutine( updateRoutine );
		}
		updateRoutine = StartCoroutine( UpdateRator() );
	} // OnEnable()
	//------------------------------------------------------------------------------------------
	IEnumerator UpdateRator() {
		// Calls BasicUpdate once per frame: yield return null resumes the loop on the next frame,
		// and the loop has no exit, so it ends only when the coroutine is stopped or its
		// GameObject is deactivated.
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
		// Forwards every 2D trigger contact together with the current activeAction, so the contact
		// is handled against whichever action is active at that moment.
		ActionTriggerEnter2D( col, activeAction );
	} // OnTriggerEnter2D()
	//------------------------------------------------------------------------------------------
	public override void setTargetAttack( CreatureBasic colCreature,
										NoteActionInfo actionInfo,
										ThrowObject throwObj = null ) {
		// The base step runs first, then setAttackInfo rebuilds the shared attInfos for this
		// action before setDamaged reads it; swapping the last two calls would apply whatever
		// attack info was built last, possibly for another action.
		base.setTargetAttack( colCreature, actionInfo, throwObj );

		setAttackInfo( actionInfo );
		colCreature.setDamaged( attInfos, true );
	} // setTargetAttack()
	#endregion
	//==========================================================================================


	//==========================================================================================
	//==========================================================================================
	public override void BasicActionStartFunc(NoteActionInfo actionInfo) {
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
				// A tag is taken only at skill 1 start; setAttackInfo reads it later for the throw
				// and for each hit, so this start hook has to run before the done hook builds the
				// skill's attack info.
				optionDuplicateTagValue = SingleInstance<BattleDataManager>.Instance.CreateOptionDuplicateTag;
				break;			
		} // switch
	} // BasicActionStartFunc()
	//------------------------------------------------------------------------------------------
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) {
		// Effects land at the done stage: touch and skill 1 launch throws, Action1 applies buffs
		// or debuffs, and the other actions add nothing to the base step.
		base.BasicActionDoneFunc( ref actionInfo );


		List<DistanceCreature> tempList;
		switch( actionInfo.action ) {
			case EnumAction.toTouch:
				setThrowAttack( actionInfo );
				break;

			case EnumAction.Action1:
				// Action1 collects creatures through getTeamList, sized by the Action1
				// multi-attack count, and calls AddBuffDebuffTarget twice for each one, with
				// indices 1 and 2; an empty list applies nothing.
				tempList = getTeamList( true,
										creatureBasic.ability.mAbility.multiAttackToAction1,
										true, true
										);
				for( int i=0; i<tempList.Count; ++i ) {
					CreatureBasic target = tempList[ i ].targetCreature;
					AddBuffDebuffTarget( target, actionInfo.action, 1 );
					AddBuffDebuffTarget( target, actionInfo.action, 2 );
				}
				break;

			case EnumAction.Action2:
				break;

			case EnumAction.Action3:
				break;

			case EnumAction.Action4:
				break;

			case EnumAction.ToSkill_1:
				// Skill 1 reuses the throw path; setThrowAttack takes no throw object when
				// skillRangeTargetList is empty.
				setThrowAttack( actionInfo );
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
		// Only the two dash actions do work here, and only at toReady1, so the push is applied
		// once per dash rather than at every later ready stage.
		base.BasicActionReadyFunc( action, pStatus );


		switch( action.action ) {
			case EnumAction.ToDash_Front:
				// The do/while(false) wrapper lets the status check break out and skip the force
				// setup without leaving the outer switch case.
				do {
					if( pStatus != BattleInfos.EnumActionStatus.toReady1 ) {
						break;
					}

					Spine.Animation animInfos
						= creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front );

					BattleInfos.AddForceVelocity addForce;
					// The push lasts as long as the dash animation; for example, a 0.5 second
					// act_dash_front clip gives an onTime of 0.5.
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

			// Identical to the front dash except that act_dash_back sets the duration; the force's
			// direction still comes from getDashDirect on DashKind, not from this case.
			case EnumAction.ToDash_Back:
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

			// The remaining cases, down to skill 1, have no ready-stage work; only the base call
			// above runs for them.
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
					case EnumActionStatus.toReady1:
						break;
					
					case EnumActionStatus.toReady2:
						break;
					
					case EnumActionStatus.toReady3:
						break;
					
					case EnumActionStatus.toReady4:
						break;
					
					case EnumActionStatus.toReady5:
						break;
				} // switch
				break;

			case EnumAction.Action2:
				break;

			case EnumAction.Action3:
				switch( pStatus ) {
					case EnumActionStatus.toReady1:
						break;
					
					case EnumActionStatus.toReady2:
						break;
					
					case EnumActionStatus.toReady3:
						break;
					
					case EnumActionStatus.toReady4:
						break;
					
					case EnumActionStatus.toReady5:
						break;
				} // switch
				break;

			case EnumAction.Action4:
				switch( pStatus ) {
					case EnumActionStatus.toReady1:
						break;
					
					case EnumActionStatus.toReady2:
						break;
					
					case EnumActionStatus.toReady3:
						break;
					
					case EnumActionStatus.toReady4:
						break;
					
					case EnumActionStatus.toReady5:
						break;
				} // switch
				break;

			case EnumAction.ToSkill_1:
				switch( pStatus ) {
					case EnumActionStatus.toReady1:
						break;
					
					case EnumActionStatus.toReady2:
						break;
					
					case EnumActionStatus.toReady3:
						break;
					
					case EnumActionStatus.toReady4:
						break;
					
					case EnumActionStatus.toReady5:
						break;
				} // switch
				break;
		} // switch
	} // BasicActionReadyFunc()
	//------------------------------------------------------------------------------------------
	private void setAttColinder( NoteActionInfo actionInfo ) {
		// Only BasicAttColinder runs; none of the action cases adds anything to it.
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
		// BasicAttackInfo lays down the common values with a factor of 1f, and each case below
		// then overwrites fields on the same attInfos and throwInfos, so the base call has to come
		// first.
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

			case EnumAction.ToSkill_1:
				// Skill 1 deals wave damage from resultAttBasicSetting, and waveDuration is kept
				// in attInfos so SendThrowEventInfo can later start the wave timer from the
				// throw's own attInfos.
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				attInfos.attType = AttackEffectType.WAVE;
				attInfos.damage = creatureBasic.resultAttBasicSetting; 
				attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance
													.GetWaveDuearionAction(creatureBasic,
																			actionInfo.action);
				{
					// Level 1 option for this action, stamped with the tag captured when the
					// current cast started.
					EtcOption etcOption = SingleInstance<BattleDataManager>.Instance
														.CheckEtcOptionLevelInfo(creatureBasic,
																				  actionInfo.action,
																				  1);
					etcOption.OptionDuplicateTag = optionDuplicateTagValue;
					attInfos.etcOptionList.Add( etcOption );
				}
				
			
				// A 400 by 400 box centred 100 above the throw's position, with the two flags
				// below turning off ground triggering and preventing removal on detection.
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
				throwInfos.ThrowSizeX = 400f;
				throwInfos.ThrowSizeY = 400f;
				throwInfos.ThrowCenterX = 0;
				throwInfos.ThrowCenterY = 100f;
				throwInfos.ThrowExRadious = 0;
				throwInfos.isDontGroundTrigerAble = true;
				throwInfos.isPreventDetectRemove = true;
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
		// setAttackInfo runs first so attInfos and throwInfos hold this action's values when
		// setThrowInfos receives them; without a PrefabManager instance nothing is launched,
		// though the attack info is still rebuilt.
		setAttackInfo( actionInfo );


		if( SingleInstance<PrefabManager>.IsInstanceNotNull() ) {
			switch( actionInfo.action ) {
				case EnumAction.toTouch:
					do {
						// Touch shot: spawned 150 up and 180 along direct from the character and
						// launched at 350 along direct with 30 upward; with direct of -1 starting
						// from x 0, it starts at x -180 moving at (-350, 30).
						ThrowObject curThrow = SingleInstance<PrefabManager>.Instance
											.getAbleThrowObj( creatureBasic );
						Vector3 pos = creatureBasic.cachedTransform.localPosition;
						float groundY = Mathf.Abs( pos.y );
						curThrow.thisTransform.localScale = new Vector3(1, 1, 1);
						SkeletonAnimation skeletonAnimation = curThrow.skeletonAnimation;


						curThrow.setThrowInfos( creatureBasic,
												actionInfo,
												buffDebuffInfos,
												attInfos,
												throwInfos );
						skeletonAnimation.state.SetAnimation( 0, "attack1_1", true );
						pos.y += 150f;
						pos.x += (180f * direct);
						curThrow.SetThrowTypeBasic(	pos,
													new Vector3(1,1,1),
													new Vector2( 350f * direct, 30f ),
													true, 1.4f, 0 );
					} while( false );
					break;			
				

				case EnumAction.ToSkill_1:
					do {
						// Skill 1 needs at least one entry in skillRangeTargetList; with none, the
						// case ends before any throw object is taken.
						if( skillRangeTargetList.Count < 1 ) {
							break;
						}

						ThrowObject curThrow = SingleInstance<PrefabManager>.Instance
											.getAbleThrowObj( creatureBasic );
						Vector3 pos = creatureBasic.cachedTransform.localPosition;
						float groundY = Mathf.Abs( pos.y );
						curThrow.thisTransform.localScale = new Vector3(1, 1, 1);
						SkeletonAnimation skeletonAnimation = curThrow.skeletonAnimation;


						curThrow.setThrowInfos( creatureBasic,
												actionInfo,
												buffDebuffInfos,
												attInfos,
												throwInfos );
						// skill_1 plays once without looping; SendThrowEventInfo replaces it with
						// looping skill_2 when the skill_1_finish event arrives.
						skeletonAnimation.state.SetAnimation( 0, "skill_1", false );
						curThrow.setTriggerOff();

						// The throw sits on the ground line, 300 along direct by default, and
						// moves to the first target's pivot x when that target exists; from x 100
						// with direct 1 it defaults to 400.
						pos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
						pos.x += (300f * direct);
						CreatureBasic target = skillRangeTargetList[ 0 ].targetCreature;
						if( target != null ) {
							pos.x = SingleInstance<BattleDataManager>.Instance
													.getCreaturePivotPos( target ).x;
						}

						// Scaled 1.5 times and mirrored against direct on x, and given zero
						// velocity.
						curThrow.SetThrowTypeBasic( pos,
													new Vector3( -1.5f * direct, 1.5f, 1f ),
													new Vector2( 0, 0 ),
													false, 0, 0 );
					} while( false );
					break;			


			} // switch( actionInfo.action )
		} // if
	} // setThrowAttack()
	//==========================================================================================


	//==========================================================================================
	//==========================================================================================
	public void ListenPhysicObjectTrigger(
									GameObject detectedObject, 
									int triggerCount
									) {
		// Only a trigger count of exactly 1 gets past this check, and nothing follows it.
		if( triggerCount != 1 ) {
			return;
		}

	} // ListenPhysicObjectTrigger()
	//------------------------------------------------------------------------------------------
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow) {
		base.SendThrowEventInfo( strEvent, targetThrow );

		switch( strEvent ) {
			case "skill_1_finish":
				// On skill_1_finish the throw switches to looping skill_2 with
				// isPreventAniFinishTriger set, and its wave damage timer starts from the
				// waveDuration its attInfos carries, set by setAttackInfo for skill 1. actDone and
				// skill_2_actFinish add nothing to the base handling.
				targetThrow.isPreventAniFinishTriger = true;

				targetThrow.skeletonAnimation.state.SetAnimation( 0, "skill_2", true );
				targetThrow.setWaveDamageDurationRator( targetThrow.attInfos.waveDuration );
				break;

			case "actDone":
				break;

			case "skill_2_actFinish":
				break;
		} // switch
	} // SendThrowEventInfo()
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
		// The base search's result is discarded; the targets returned are the other team's list
		// from getOtherTeamNearOrderList with 0, 300 and true.
		base.SkillTargetSearch();

		return getOtherTeamNearOrderList(  0,
											300,
											true );
	} // SkillTargetSearch()
	//==========================================================================================
}
