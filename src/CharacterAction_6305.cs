/*
 * Configures one ranged character and drives its combat through overrides of AutoActionDetecter.
 * Awake sets movement and range stats and registers throw data with PrefabManager, and OnEnable
 * starts a coroutine that calls BasicUpdate once per frame. When a toTouch action completes,
 * BasicActionDoneFunc calls setThrowAttack, which fills attInfos and throwInfos through
 * setAttackInfo and launches a thrown object along a curve. Action1 and ToSkill_1 instead apply
 * buff/debuff entries to lists of team members. Dash actions push force for the length of their
 * clip, and CheckAiActionAble allows ToSkill_1 only when some character's hp is at or below a
 * threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_6305 : AutoActionDetecter
{
		public CharacterAction_6305 ()
		{
		}

		void Awake ()
		{
				// Base setup runs first, so the stat writes below are applied on top of it rather
				// than being set before it.
				BasicAwake (new Vector2 (140, 290), new Vector2 (0, 0));
				BasicAttType (ENUM_ATTACK_TYPE.RANGE);
				creatureBasic.ability.mAbility.nMoveForce = 20;
				creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
				creatureBasic.ability.mAbility.nAttMaxCount = 1;
				creatureBasic.ability.mAbility.fFlyHeight = 0;
				// Basic range and the Action1 distance share the value 600; changing one without
				// the other makes them disagree.
				creatureBasic.ability.mAbility.nBasicRange = 600;	
				actionDistance.Action1 = 600;
				actionDistance.Skill1 = 0;	
				// Registration comes after the ability fields are written, so PrefabManager
				// receives the configured ability rather than the defaults.
				SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability);
				
		}

		// Use this for initialization
		void Start ()
		{

				BasicStart ();
		}

		void OnEnable ()
		{
				BasicOnEnable ();
				// Deactivating the GameObject stops its coroutines, so the per-frame loop is
				// started again on each enable.
				StartCoroutine (UpdateRator ());

		}

		IEnumerator UpdateRator ()
		{
				// Endless loop yielding null, so BasicUpdate runs once per frame for as long as
				// the coroutine lives.
				for (;;) {	
						BasicUpdate ();
						yield return null;	
				}		
		}

		public void setAutoDetecterRange (int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
		{
		}

		void OnTriggerEnter2D (Collider2D col)
		{
				// Each 2D trigger contact is forwarded with the action running at that moment, so
				// the contact is handled against whatever action is active.
				ActionTriggerEnter2D (col, activeAction);				
		}
	
	
		#region attack event Function

		public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
		{
				base.setTargetAttack (colCreature, actionInfo, throwObj);
				//스로잉 오브젝트 안쓸때
				setAttackInfo (actionInfo);
				// attInfos has just been refilled by setAttackInfo, so the target is damaged with
				// this action's values and not with those left over from an earlier action.
				colCreature.setDamaged (attInfos);	
		}

		#endregion	

		#region action Function

		public override void BasicActionStartFunc (NoteActionInfo actionInfo)
		{
				base.BasicActionStartFunc (actionInfo);
				
				setAttEffect (actionInfo);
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

		/// <summary>
		/// Runs when an action completes, which is where its effects land: toTouch launches a
		/// projectile, Action1 and ToSkill_1 apply buff/debuff entries, and the other actions get
		/// only the base handling.
		/// </summary>
		public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
		{
				base.BasicActionDoneFunc (ref actionInfo);
				switch (actionInfo.action) {
				// The touch attack deals no damage here; it hands attInfos, throwInfos and
				// buffDebuffInfos to a thrown object through setThrowAttack.
				case BattleInfos.EnumAction.toTouch:
								//스로잉 오브젝트 생성..
						setThrowAttack (actionInfo );		
						break;
				case BattleInfos.EnumAction.Action1:
						// The list is built fresh each time from the team side with
						// multiAttackToAction1, so the targets reflect positions at the moment the
						// action ends.
						List <DistanceCreature> atkDamageTargetList = getTeamList (true, creatureBasic.ability.mAbility.multiAttackToAction1);
						
						for (int i = 0; i < atkDamageTargetList.Count; i++) {		
								DistanceCreature tmpInfo = atkDamageTargetList [i];		
								CreatureBasic AddTargetCrt = tmpInfo.targetCreature;
								// Each target receives two entries for this action, indices 1 and
								// 2; with three targets that makes six AddBuffDebuffTarget calls.
								AddBuffDebuffTarget (AddTargetCrt, actionInfo.action, 1);
								AddBuffDebuffTarget (AddTargetCrt, actionInfo.action, 2);
						}
		
						break;

				case BattleInfos.EnumAction.Action2:
						break;
				case BattleInfos.EnumAction.Action3:
						break;
				case BattleInfos.EnumAction.Action4:
						break;
						
				case  BattleInfos.EnumAction.ToSkill_1:
						// This method does not fill skillRangeTargetList; it uses whatever the
						// list holds when the skill completes and applies nothing when the list is
						// empty.
						if (skillRangeTargetList.Count > 0) {
								for (int i = 0; i < skillRangeTargetList.Count; i++) {
										CreatureBasic tmpCrt = skillRangeTargetList [i].targetCreature;
										AddBuffDebuffTarget (tmpCrt, actionInfo.action, 1);	
								}	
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

		public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
		{
				base.BasicActionReadyFunc (action, pStatus);

				switch (action.action) {
				case BattleInfos.EnumAction.ToDash_Front:
						// Force is applied only at the first ready stage and the method returns
						// for every other stage, so a dash pushes once rather than once per stage.
						if (pStatus != BattleInfos.EnumActionStatus.toReady1)
								return;
	                   Spine.Animation tmpFrontDash = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
						AddForceVelocity DashSet;
						// The push lasts exactly as long as the dash clip, so the movement and the
						// animation end together.
						DashSet.onTime = tmpFrontDash.Duration;
						// Direction comes only from getDashDirect(DashKind); the back dash uses
						// the same formula, so front and back differ only through DashKind and the
						// clip length.
						DashSet.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
						DashSet.MaxSpeed = DashMaxSpeed;
						// The timer starts at zero so the full clip duration is used.
						DashSet.pastTime = 0;
						DashSet.isReducing = false;	
						DashSet.isPreventAutoStop =false ;
						creatureBasic.setAddForceVelocity (DashSet);
						
						break;

				case BattleInfos.EnumAction.ToDash_Back:
						if (pStatus != BattleInfos.EnumActionStatus.toReady1)
								return;
						
						Spine.Animation tmpBackDash = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
						AddForceVelocity DashBackSet;
						// The timing is taken from the back-dash clip, while force and speed
						// follow the same rules as the front dash.
						DashBackSet.onTime = tmpBackDash.Duration;
						DashBackSet.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
						DashBackSet.MaxSpeed = DashMaxSpeed;
						DashBackSet.pastTime = 0;
						DashBackSet.isReducing = false;	
						DashBackSet.isPreventAutoStop = false ;
						creatureBasic.setAddForceVelocity (DashBackSet);
						
						break;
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

		private void setAttColinder (NoteActionInfo actionInfo)
		{
		
				BasicAttColinder ();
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

		private void setAttackInfo (NoteActionInfo actionInfo)
		{
				// Base values are set first with 1 as the second argument; the toTouch case then
				// overrides the type, the force and the projectile shape, and the other actions
				// keep the base values.
				BasicAttackInfo (actionInfo, 1);
				switch (actionInfo.action) {
				case BattleInfos.EnumAction.toTouch:
						attInfos.attType = AttackEffectType.RANGE;
						attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
						// Hit box of 150 by 120 with its centre shifted along X by 0.2 of its
						// width, which gives ThrowCenterX = 150 * 0.2 = 30.
						throwInfos.ThrowSizeX = 150f;
						throwInfos.ThrowSizeY = 120f;
						throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
						throwInfos.ThrowCenterY = 0;
						throwInfos.ThrowExRadious = 0f;
						// With an extra radius of 0 and HIT_ONE, the projectile hits a single
						// target.
						throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
						throwInfos.isArrowAngle = true;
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

		private void setAttEffect (NoteActionInfo actionInfo)
		{
				switch (actionInfo.action) {
				case BattleInfos.EnumAction.Action1:
				case BattleInfos.EnumAction.Action2:
				case BattleInfos.EnumAction.Action3:
				case BattleInfos.EnumAction.Action4:	
						break;
				case BattleInfos.EnumAction.ToSkill_1:				
						break;
				}	
		}

	/// <summary>
	/// Builds the toTouch projectile; setAttackInfo runs first because attInfos and throwInfos are
	/// passed into the thrown object, and nothing is launched when no PrefabManager instance
	/// exists.
	/// </summary>
	private void setThrowAttack (NoteActionInfo actionInfo)
		{
				setAttackInfo (actionInfo);
				if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
						ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
						// The curve's end point starts from the character's local position, so it
						// is relative to where the character stands when the action completes.
						Vector3 bezierEndPos = creatureBasic.cachedTransform.localPosition;
						float deltaY = Mathf.Abs (bezierEndPos.y);



						// Unit scale is set on every launch so the object does not keep a scale
						// set on it earlier.
						throwObj.thisTransform.localScale = new Vector3 (1, 1, 1);
						switch (actionInfo.action) {
						case BattleInfos.EnumAction.toTouch:
								SkeletonAnimation skeletonAnimation = throwObj.skeletonAnimation;
			
								throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
								// Plays on track 0 and loops, so the projectile animation repeats
								// while it flies.
								skeletonAnimation.state.SetAnimation (0, "attack1_1", true);

										


								// Trace: a character at (100, -40) with direct = 1 gets the end
								// point (280, 110); with direct = -1 it gets (-80, 110), so only X
								// is mirrored.
								bezierEndPos.y = bezierEndPos.y + 150f;
								bezierEndPos.x = bezierEndPos.x + 180f * direct;

								// The launch vector (350 * direct, 30) mirrors the same way, so
								// facing flips both the end point and the launch direction.
								throwObj.SetThrowTypeBasic (bezierEndPos, new Vector3 (1, 1, 1), new Vector2 (350 * direct,30f), true, 1.4f);
								break;
						case BattleInfos.EnumAction.ToSkill_1:
								break;
						}
				}
		}

		#endregion

		#region ai Function


		/// <summary>
		/// Only ToSkill_1 can yield true; for Action1 and every other action this override returns
		/// false, whatever the base call returned.
		/// </summary>
		public override bool CheckAiActionAble (BattleInfos.EnumAction targetAction)
		{
				bool activeAble = false;
				base.CheckAiActionAble (targetAction);
				switch (targetAction) {
				case BattleInfos.EnumAction.Action1:
						break;
				
				case BattleInfos.EnumAction.ToSkill_1:
						// Characters are fetched by 1-based index: with a count of 3 the loop asks
						// for 1, 2 and 3.
						int healerCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount ();
						for (int i = 0; i < healerCount; i++) {
								CreatureBasic healer = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature (i + 1);
								// The first living character whose hpAmount is at or below
								// SkillHealMinHpRate enables the skill and ends the search; null
								// entries and dead characters are skipped.
								if (healer != null && !healer.IsDead && healer.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate) {
										activeAble = true;
										break;
								}	
						}
						break;
				}				
				return activeAble;
		}

		#endregion

		#region atack event function
		public override void  BasicSkillEventFunc (string[] strEvent)
		{
				base.BasicSkillEventFunc (strEvent);
		}

		public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
		{
				base.BasicActionEventFunc (pAction, strEvent);
		}

		#endregion

		#region skill

		/// <summary>
		/// 스킬에 필요한 대상을 찾는 함수
		/// </summary>
		/// <returns>The skill target.</returns>
		public override List<DistanceCreature> SkillTargetSearch ()
		{
				// The base result is not used; the targets come from getTeamList with the skill's
				// multi-attack value.
				base.SkillTargetSearch ();

				return getTeamList (true, creatureBasic.ability.mAbility.multiAttackToSkill);
		}
		#endregion


		#region command Function


		#endregion
}
