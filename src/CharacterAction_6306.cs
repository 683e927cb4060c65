/*
 * Sets up a ranged character and runs its combat by overriding hooks of AutoActionDetecter. Awake
 * writes movement and range stats and registers throw data, and OnEnable starts a per-frame
 * coroutine that calls BasicUpdate. Completing toTouch goes through setThrowAttack, where
 * setAttackInfo fills attInfos and throwInfos before a thrown object is launched along a curve.
 * Action1 and ToSkill_1 place one buff/debuff entry on each target in their lists. Dashes add
 * force for the length of their animation, and the AI may choose ToSkill_1 only while some
 * character's hp is at or below a threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_6306 : AutoActionDetecter
{
		public CharacterAction_6306 ()
		{
		}

		void Awake ()
		{
				// The base setup comes before the ability writes below, so those writes are
				// applied on top of it rather than being set before it.
				BasicAwake (new Vector2 (140, 290), new Vector2 (0, 0));
				BasicAttType (ENUM_ATTACK_TYPE.RANGE);
				creatureBasic.ability.mAbility.nMoveForce = 20;
				creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
				creatureBasic.ability.mAbility.nAttMaxCount = 1;
				creatureBasic.ability.mAbility.fFlyHeight = 0;
				// Basic range and the Action1 distance are both 600; keep the two in step when
				// tuning.
				creatureBasic.ability.mAbility.nBasicRange = 600;	
				actionDistance.Action1 = 600;
				actionDistance.Skill1 = 0;	
				// This runs only after the ability fields are set, so PrefabManager is given the
				// configured ability.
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
				// Coroutines stop when the GameObject is deactivated, so every enable starts the
				// update loop again.
				StartCoroutine (UpdateRator ());

		}

		IEnumerator UpdateRator ()
		{
				// The loop never exits and yields null, giving one BasicUpdate call per frame
				// while the coroutine runs.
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
				// The collider is passed along with the currently active action, so each contact
				// is judged against the action in progress at that moment.
				ActionTriggerEnter2D (col, activeAction);				
		}
	
	
		#region attack event Function

		public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
		{
				base.setTargetAttack (colCreature, actionInfo, throwObj);
				//스로잉 오브젝트 안쓸때
				setAttackInfo (actionInfo);
				// setDamaged reads attInfos, which setAttackInfo has just rebuilt for this action;
				// swapping the two calls would apply stale attack data.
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
		/// The completion hook where effects are applied: toTouch fires a projectile, Action1 and
		/// ToSkill_1 add buff/debuff entries, and the remaining actions rely on the base call
		/// alone.
		/// </summary>
		public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
		{
				base.BasicActionDoneFunc (ref actionInfo);
				switch (actionInfo.action) {
				// No damage is dealt directly here; setThrowAttack passes attInfos, throwInfos and
				// buffDebuffInfos to a thrown object.
				case BattleInfos.EnumAction.toTouch:
								//스로잉 오브젝트 생성..
						setThrowAttack (actionInfo );		

						break;
				case BattleInfos.EnumAction.Action1:
						// The targets are queried from the team side each time, using
						// multiAttackToAction1, so they match positions at the moment the action
						// finishes.
						List <DistanceCreature> atkDamageTargetList = getTeamList (true, creatureBasic.ability.mAbility.multiAttackToAction1);
						
						for (int i = 0; i < atkDamageTargetList.Count; i++) {		
								DistanceCreature tmpInfo = atkDamageTargetList [i];		
								CreatureBasic AddTargetCrt = tmpInfo.targetCreature;
							// One entry, index 1, goes to each target; with four targets that
							// makes four AddBuffDebuffTarget calls.
							AddBuffDebuffTarget (AddTargetCrt, actionInfo.action, 1);
		
						}
		
						break;

				case BattleInfos.EnumAction.Action2:


						break;
				case BattleInfos.EnumAction.Action3:


						break;
				case BattleInfos.EnumAction.Action4:



						break;
						
				case  BattleInfos.EnumAction.ToSkill_1:
						// skillRangeTargetList is read as it stands when the skill completes; if
						// it holds no entries, nothing is applied.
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
						// Only toReady1 applies the force; any other stage returns at once, so
						// each dash pushes a single time.
						if (pStatus != BattleInfos.EnumActionStatus.toReady1)
								return;
				Spine.Animation tmpFrontDash = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
						AddForceVelocity DashSet;
						// The force duration equals the front-dash clip length, so the push and
						// the animation finish together.
						DashSet.onTime = tmpFrontDash.Duration;
						// The direction depends only on getDashDirect(DashKind); the back dash
						// uses the same expression, so the two differ only by DashKind and clip
						// length.
						DashSet.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
						DashSet.MaxSpeed = DashMaxSpeed;
						// Elapsed time starts at zero, so the whole clip duration counts.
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
						// The duration here comes from the back-dash clip; the force and speed
						// settings match the front dash.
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
				// Base attack data is set first with 1 as the second argument, and the toTouch
				// case then overrides the type, the force and the projectile shape; the other
				// actions keep the base data.
				BasicAttackInfo (actionInfo, 1);
				switch (actionInfo.action) {
				case BattleInfos.EnumAction.toTouch:
						attInfos.attType = AttackEffectType.RANGE;
						attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
						// A 150 by 120 hit area whose centre is offset in X by a fifth of its
						// width: 150 * 0.2 = 30.
						throwInfos.ThrowSizeX = 150f;
						throwInfos.ThrowSizeY = 120f;
						throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
						throwInfos.ThrowCenterY = 0;
						throwInfos.ThrowExRadious = 0f;
						// No extra radius and HIT_ONE make the projectile stop at a single target.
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
	/// Creates the toTouch projectile; setAttackInfo must run first because its output is handed to
	/// the thrown object, and without a PrefabManager instance nothing is launched.
	/// </summary>
	private void setThrowAttack (NoteActionInfo actionInfo)
		{
				setAttackInfo (actionInfo);
				if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
						ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
						// The curve end is computed from the character's local position at the
						// moment the action completes.
						Vector3 bezierEndPos = creatureBasic.cachedTransform.localPosition;
						float deltaY = Mathf.Abs (bezierEndPos.y);

						// The scale is set back to one on each launch so no earlier scale carries
						// over.
						throwObj.thisTransform.localScale = new Vector3 (1, 1, 1);
						switch (actionInfo.action) {
						case BattleInfos.EnumAction.toTouch:
								SkeletonAnimation skeletonAnimation = throwObj.skeletonAnimation;
			
								throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
								// Track 0 with looping on, so the flight animation repeats until
								// the object is done.
								skeletonAnimation.state.SetAnimation (0, "attack1_1", true);

										


								// Trace: from (50, 20) with direct = 1 the end point is (230,
								// 170); with direct = -1 it is (-130, 170), so only X flips.
								bezierEndPos.y = bezierEndPos.y + 150f;
								bezierEndPos.x = bezierEndPos.x + 180f * direct;

								// The launch vector (350 * direct, 30) flips with facing in the
								// same way, so the end point and the launch direction stay
								// consistent.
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
		/// This override returns true only for ToSkill_1; Action1 and all other actions give false
		/// regardless of the base call's result.
		/// </summary>
		public override bool CheckAiActionAble (BattleInfos.EnumAction targetAction)
		{
				bool activeAble = false;
				base.CheckAiActionAble (targetAction);
				switch (targetAction) {
				case BattleInfos.EnumAction.Action1:

						break;
				
				case BattleInfos.EnumAction.ToSkill_1:
						// Indices start at 1: with a count of 2 the loop requests characters 1 and
						// 2.
						int healerCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount ();
						for (int i = 0; i < healerCount; i++) {
								CreatureBasic healer = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature (i + 1);
								// The search stops at the first non-null, living character whose
								// hpAmount is at or below SkillHealMinHpRate, and that character
								// enables the skill.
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
				// The base call's return value is dropped; the targets returned come from
				// getTeamList with multiAttackToSkill.
				base.SkillTargetSearch ();

				return getTeamList (true, creatureBasic.ability.mAbility.multiAttackToSkill);
		}
		#endregion
	
		#region command Function


		#endregion
}
