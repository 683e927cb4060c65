/*
 * Runs a battle creature's per-frame behaviour and turns its Spine animation callbacks into battle
 * actions. UpdateRutine0 moves the body, limits velocity and refreshes grounding each frame, and
 * UpdateRutine1 periodically tries a skill, then a note action, then checks whether a basic attack
 * is possible. AniStart, AniEvent and AniEnd map animation and event names to ActiveActionManager
 * phases, start cooldowns and release control flags. setActiveAction and checkAbleSkillStatus gate
 * attacks, actions and skills on cooldowns, existing clips, grounding, AI state and global pause,
 * and SetAnimation stretches action clips to configured durations. Shared state: moveDirect,
 * isActioning, PreventSlide, AttackCount, actionNoteInfo and coolDownStruct.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using SimpleJSON;

public partial class CreatureBasic : BuffControl
{
	/// <summary>
	/// Static, so one switch affects every creature; Set3DConvert writes it. While it is true,
	/// UpdateRutine0 tilts each creature around X to the follow camera's fRotationX, and
	/// setCreatureFollowInfos leaves the follow-player UI untouched.
	/// </summary>
	public static bool Is3DConverting;

	//+++++++++++++++++++++++++++++++++++++CONVERT3D+++++++++++++++++++++++++++++++++++++//
	float pivotCalValue = 0f;

	//+++++++++++++++++++++++++++++++++++++UPDATE RUTINE+++++++++++++++++++++++++++++++++++++//
	IEnumerator UpdateRutine0()
	{
		// Loops for as long as the coroutine lives; SetOnUpdateRutine(0) starts it by name from
		// OnEnable, and StopAllCoroutines in StopCretureUpdateRutine ends it. Yielding first puts
		// each pass one frame after the start. The steps run in a fixed order: UpdateData pushes
		// or moves using the isStandGrounded value from the previous frame, and only afterwards
		// does checkGroundStatus refresh it.
		while(true)
		{
			yield return null;
			UpdateData();
			checkUpdateSpineEffectOrder();
			creatureColinderUpdate();
			checkGroundStatus();
			checkDamagedVelocity();

			// The whole creature is rotated every frame. With 3D conversion on it matches the
			// camera's X tilt; otherwise it is forced back to zero rotation, which also discards
			// any rotation physics may have applied.
			if(Is3DConverting)
				cachedTransform.rotation = Quaternion.Euler(followCamera.fRotationX, 0, 0);
			else
				cachedTransform.rotation = Quaternion.Euler(0, 0, 0);
		}
	}

	/// <summary>
	/// Every 0.3 s of scaled time starts a fresh checkAbleActionStatus coroutine, so the AI choice
	/// of skill, note action or basic attack is retried about three times a second. WaitForSeconds
	/// follows Time.timeScale, so these checks stop while the engine time scale is zero.
	/// </summary>
	IEnumerator UpdateRutine1()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(checkAbleActionStatus());
		}
	}

	/// <summary>
	/// Puts the hit effect and both etc skeletons exactly one sorting order above the body
	/// renderer. It runs every frame, so any later change to the body's order
	/// (setCreatureBasicSetting sets 1, initDataStart sets aniSortOrder) carries over to the
	/// effects. Example: body order 5 gives the three effects order 6.
	/// </summary>
	void checkUpdateSpineEffectOrder()
	{
		int orderValue = skeletonAnimation.cachedRenderer.sortingOrder+1;
		effectHitAnimator.cachedRenderer.sortingOrder = orderValue;
		etcSkeleton1.cachedRenderer.sortingOrder = orderValue;
		etcSkeleton2.cachedRenderer.sortingOrder = orderValue;
	}

	/// <summary>
	/// Converts the side's giant gauge into whole soul units and stores them in
	/// battleOrigin.soulCount, which OnClick_Skill1 compares with soulToSkill1 and setSkillAction
	/// spends. The gauge is multiplied by 10, truncated and capped at the skill's soul cost.
	/// Example: GiantGageAliance 0.37 gives 3.7, truncated to 3; with soulToSkill1 = 2 the stored
	/// count is 2.
	/// </summary>
	public void checkSkillSoul()
	{
		int nowSoulCount = 0;
		if(isOriginAliance())
		{
			float gageValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().GiantGageAliance * 10f;
			// The int cast truncates toward zero, so a gauge of 0.09 still yields zero souls.
			nowSoulCount = (int)gageValue;
		}
		else
		{
			float gageValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().GiantGageEnemy * 10f;
			nowSoulCount = (int)gageValue;
		}

		// The cap keeps one creature from holding more souls than its own skill costs, so
		// setSkillAction never takes more than that cost from the shared gauge.
		if(nowSoulCount > ability.mAbility.soulToSkill1)
			nowSoulCount = ability.mAbility.soulToSkill1;

		battleOrigin.soulCount = nowSoulCount;
	}

	/// <summary>
	/// Refreshes isStandGrounded with a 2D linecast from the creature's position to the
	/// CharacterGroundCheck point, hitting only the layer named by strGround. Landing while
	/// isDown2Status is set (set when down1 finishes) ends the knock-down: a dead creature plays
	/// dead1, a living one plays down3, and the flag is cleared so this happens once per fall.
	/// </summary>
	void checkGroundStatus()
	{
		bool isPrevGround = isStandGrounded;
		// Shifting 1 by the layer index builds a mask that holds just that one layer.
		isStandGrounded = Physics2D.Linecast(creatureTransform.position, CharacterGroundCheck.position, 1 << LayerMask.NameToLayer(strGround));
		if(isStandGrounded)
		{
			if(isDown2Status)
			{
				isDown2Status = false;
				if(IsDead)
					SetAnimation(0, actionStruct.act_dead1, false, BattleInfos.EnumAction.NoneAction);
				else
					SetAnimation(0, actionStruct.act_down3, false, BattleInfos.EnumAction.NoneAction);
			}
		}
		// Dust plays only on the landing frame, grounded now but not in the previous frame;
		// standing on the ground does not repeat it.
		if(isStandGrounded && isPrevGround != isStandGrounded)
			SetBasicSmokeEffect("dust_skill",true);
	}

	/// <summary>
	/// Shapes vertical speed while the creature is in a hit reaction (groggy1, groggy2, damage,
	/// down1, down2), in any animation whose name contains the idle name, or has no animation.
	/// Upward speed loses 4% and downward speed gains 5% on each call, so knocked-up bodies rise
	/// less and drop faster. Example: vy 10 becomes 9.6; vy -10 becomes -10.5. The factors apply
	/// once per frame rather than per second.
	/// </summary>
	void checkDamagedVelocity()
	{
		bool isAbleForcePlus = false;
		string currentAni = skeletonAnimation.AnimationName;
		if(currentAni != null)
		{
			bool isFlyHitAni = false;
			switch(currentAni)
			{
			case "groggy1":
			case "groggy2":
			case "damage":
			case "down1":
			case "down2":
				isFlyHitAni = true;
				break;
			}

			// Contains rather than equality, so any animation whose name includes the idle
			// animation's name qualifies as well.
			if(isFlyHitAni || currentAni.Contains(actionStruct.act_idle))
				isAbleForcePlus = true;
		}
		else
		{
			isAbleForcePlus = true;
		}

		if(isAbleForcePlus)
		{
			Vector2 setForce = CreatureStand.GetRigidbody().velocity;
			if(setForce.y > 0)
				setForce.y *= 0.96f;
			else
				setForce.y *= 1.05f;

			// Repeated multiplication by 1.05 while falling keeps growing the speed; the infinity
			// check keeps an infinite value out of the rigidbody.
			if(!float.IsInfinity(setForce.x) && !float.IsInfinity(setForce.y))
				CreatureStand.GetRigidbody().velocity = setForce;
		}
	}

	/// <summary>
	/// Chooses between two movement modes each frame. While an add-force burst is set (onTime !=
	/// 0), it pushes with MaxForce as long as horizontal speed is under MaxSpeed, and once pastTime
	/// exceeds onTime it starts fading MaxSpeed over 30% of onTime. Otherwise it runs normal
	/// movement through Move. The early returns for blocking flags, a force-stopped skeleton or a
	/// zero timeScaleRate also skip the pastTime increment, so the burst clock pauses together with
	/// the animation.
	/// </summary>
	public void UpdateData()
	{
		if(addForceVelocity.onTime != 0)
		{
			if(IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_IsAbleUpdateData))
				return;

			//Skeleton Stop Check
			if(skeletonAnimation.isSkeletonForceStop)
				return;
			if(skeletonAnimation.timeScaleRate <= 0f)
				return;
			
			//Force Plus Execute
			addForceVelocity.pastTime += Time.deltaTime;
			// isReducing keeps the push going after onTime while reduceAddForce lowers MaxSpeed
			// toward zero, so the speed cap shrinks instead of the push stopping at once.
			if(addForceVelocity.onTime > addForceVelocity.pastTime || addForceVelocity.isReducing)
			{
				if(Mathf.Abs(CreatureStand.GetRigidbody().velocity.x) < addForceVelocity.MaxSpeed)
				{
					// The push points along +x scaled by MaxForce, so the caller's sign on
					// MaxForce sets the direction. Because MaxForce is non-zero here,
					// setCreatureAddForce zeroes velocity first, so each frame's push starts from
					// rest instead of adding up.
					setCreatureAddForce(Vector2.right*addForceVelocity.MaxForce, false,1);
				}
			}
			else
			{
				// Example: onTime 2 s gives a 0.6 s fade. reduceAddForceDuration ignores calls
				// while isReducing is set, so later frames that reach this point do not restart
				// the fade.
				reduceAddForceDuration(addForceVelocity.onTime*0.3f);
				return;
			}
		}
		else 
		{
			// A freeze or a move lock skips Move completely, including its speed clamp and idle
			// damping, so the body keeps whatever velocity physics gives it.
			if(IsImmuneDamageFreez || IsUnableStatus(UnableStatus.Move))
			{
				return;
			}
			Move();
		}
	}

	/// <summary>
	/// Does normal movement in three stages. A grounded or flying creature whose current animation
	/// name contains the run name gets a push from moveForce. Unless it is dead (a remaining
	/// skeleton is the exception), horizontal speed is then clamped to resultMoveSpeed, or, when
	/// under it while standing with no move lock, damped by 20% per frame. A dead creature that is
	/// falling has its downward speed raised by 10% per frame.
	/// </summary>
	void Move()
	{
		float moveSpeed = (float)resultMoveSpeed;
		string currentAni = skeletonAnimation.AnimationName;
		
		//Move
		if(isAbleGroundAction() && currentAni != null)
		if(currentAni.Contains(actionStruct.act_run))
		{
			moveForce(currentAni);
		}
		
		//Velocity == Limit
		if(!IsDead || isSkeletonDeadRemain)
		{
			// Example with resultMoveSpeed 5: vx -7 is clamped to -5; vx 3 with moveDirect 0
			// becomes 2.4 on the next frame.
			float xValue = CreatureStand.GetRigidbody().velocity.x;
			if(Mathf.Abs(xValue) > moveSpeed)
			{
				// Mathf.Sign keeps the direction while the magnitude is capped; vertical speed is
				// untouched.
				CreatureStand.GetRigidbody().velocity = new Vector2(Mathf.Sign(CreatureStand.GetRigidbody().velocity.x) * moveSpeed, CreatureStand.GetRigidbody().velocity.y);
			}
			else
			{
				//Idle  Velocity Min
				if(isAbleGroundAction() && moveDirect == 0 && !isPreventMove)
				{
					xValue = CreatureStand.GetRigidbody().velocity.x;
					xValue *= 0.8f;
					CreatureStand.GetRigidbody().velocity = new Vector2(xValue, CreatureStand.GetRigidbody().velocity.y);
				}
			}
		}
		
		//Velocity DeadYcontrol
		if(IsDead)
		{
			// Only downward motion is amplified: -4 becomes -4.4, while a rising body is left
			// alone until it turns.
			float yValue = (CreatureStand.GetRigidbody().velocity.y);
			if(yValue < 0f)
			{
				yValue = (CreatureStand.GetRigidbody().velocity.y);
				yValue *= 1.1f;
				if(!float.IsInfinity(yValue))
					CreatureStand.GetRigidbody().velocity = new Vector2(CreatureStand.GetRigidbody().velocity.x, yValue);
			}
		}
	}

	/// <summary>
	/// Works out the running push. The base is resultMoveForce, cut to 1% while isRunSlowStatus is
	/// set and to 70% while run_back plays. In battle the speed cap is resultMoveSpeed and the
	/// force triples while isPosSideStatus holds. Outside battle, enemy giants keep their own cap
	/// and normal force, and every other creature uses a fixed force of 100 with a cap of 8. The
	/// push is added only while velocity along moveDirect is below the cap.
	/// </summary>
	void moveForce(string currentAni)
	{
		float originRunForce = resultMoveForce;
		if(isRunSlowStatus)
			originRunForce *= 0.01f;
		
		// setRunAnimation may swap run and run_back here, but the 70% check below reads the name
		// captured before the call, so a swap changes the force from the next frame on.
		setRunAnimation();

		if(currentAni.CompareTo(actionStruct.act_run_back)==0)
			originRunForce *= 0.7f;
		
		float SpeedValue = 0;
		if(IsBattleCheckStatus)
		{
			SpeedValue = (float)resultMoveSpeed;
			if(isPosSideStatus)
			{
				originRunForce *= 3.0f;
			}
		}
		else
		{
			if(isGiantCreature && !isOriginAliance())
			{
				SpeedValue = (float)resultMoveSpeed;
			}
			else
			{
				originRunForce = 100f;
				SpeedValue = 8.0f;
			}
		}
		
		// Signed speed test: moveDirect -1 with vx -3 and cap 5 gives 3 < 5, so the push is added;
		// at vx -6 the product 6 reaches the cap and nothing is added. originMass is 1 from
		// setBasicMass, and initVelocity false keeps the current velocity unless an add-force
		// burst is active.
		if(moveDirect*CreatureStand.GetRigidbody().velocity.x < SpeedValue)
			setCreatureAddForce(Vector2.right*originMass*(float)moveDirect*originRunForce,false,1);
	}

	//+++++++++++++++++++++++++++++++++++++CREATURE ACTION+++++++++++++++++++++++++++++++++++++//
	void ToTouch(NoteActionInfo noteInfo)
	{
		// Advances the basic-attack chain, playing attack1, attack2 and so on up to nAttMaxCount
		// and wrapping afterwards. Example with nAttMaxCount 3: counts run 1, 2, 3, then reset to
		// 0 and step to 1 again. ActionCoolDownTrigger starts the touch cooldown only when the
		// count equals the maximum, and actionInitFinish chains the next hit while it is below.
		actionStatus = noteInfo.action;
		if(AttackCount >= ability.mAbility.nAttMaxCount)
			AttackCount = 0;
		AttackCount += 1;
		StringBuilder strBuilder = CommonNew.StrBuilder;
		strBuilder.AppendFormat("{0}{1}",actionStruct.origin_attack, AttackCount);
	
		// Passing the action makes SetAnimation stretch the clip to durationStruct.Touch.
		SetAnimation(0, strBuilder.ToString(), false, actionStatus);
		// Only the start phase is reported here; the ready, done and finish phases come from
		// AniEvent as the clip's events fire.
		SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toStart);
	}

	/// <summary>
	/// After delay seconds clears actionNoteInfo.action to NoneAction; setNoteAction only proceeds
	/// when this field equals the requested action.
	/// </summary>
	IEnumerator delayActionInit(float delay)
	{
		yield return new WaitForSeconds(delay);
		actionNoteInfo.action = BattleInfos.EnumAction.NoneAction;
	}
	
	/// <summary>
	/// ToAction1 to ToAction4 differ only in the clip: each records the action as actionStatus,
	/// plays the slot's clip stretched to its configured duration, and reports toStart. Later
	/// phases arrive through AniEvent, matched by the animation names action1 to action4.
	/// </summary>
	void ToAction1(NoteActionInfo noteInfo)
	{
		actionStatus = noteInfo.action;
		SetAnimation(0, actionStruct.act_action1, false, actionStatus);
		SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toStart);
	}
	
	void ToAction2(NoteActionInfo noteInfo)
	{
		actionStatus = noteInfo.action;
		SetAnimation(0, actionStruct.act_action2, false, actionStatus);
		SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toStart);
	}
	
	void ToAction3(NoteActionInfo noteInfo)
	{
		actionStatus = noteInfo.action;
		SetAnimation(0, actionStruct.act_action3, false, actionStatus);
		SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toStart);
	}
	
	void ToAction4(NoteActionInfo noteInfo)
	{
		actionStatus = noteInfo.action;
		SetAnimation(0, actionStruct.act_action4, false, actionStatus);
		SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toStart);
	}

	/// <summary>
	/// Picks one entry of SummonList at random (the int overload of Random.Range excludes its upper
	/// bound, so every index from 0 to Count-1 is possible), places it on this creature and resets
	/// it through setSummonOn. Returns false only for an empty list.
	/// </summary>
	public bool callSummonCreature()
	{
		if(SummonList.Count <= 0)
			return false;
		
		CreatureBasic summonCreature = SummonList[Random.Range(0, SummonList.Count)];
		summonCreature.setSummonOn(this);

		return true;
	}

	//+++++++++++++++++++++++ FACADE CALLED FUNCTIONS +++++++++++++++++++++++++//
	public void setCreatureBasicSetting(bool isAutoAi = true, bool notInitSortingOrder = false)
	{
		// Returns the creature to a fresh, living state for summon, reset and revive: death,
		// immunity, skill-ready, dash, down and groggy flags are cleared and the touch cooldown is
		// zeroed. StopCoroutine with a string only stops coroutines started with the string
		// overload, which is how setDashDelay, among others, is started.
		IsDead = false;
		IsAutoControl = false;
		isOnceCooldownExecute = false;
		isPassiveBattleStart = false;
		coolDownStruct.cooldownTouch = 0f;
		StopCoroutine("RecoverExtrardinaryAction");
		StopCoroutine("setDeadRutine");
		StopCoroutine("setDashDelay");
		StopCoroutine("preventMoveTimer");
		StopShakeSpine();
		IsCheckDownStatus = false;
		isPreventMove = false;
		isSilentStatus = false;
		IsImmuneDamage = false;
		IsImmuneDamageStatus = false;
		IsImmuneDamageFreez = false;
		IsImmuneExtrardinary = false;
		isImmuneForce = false;
		isSkillReady = false;
		isDeadAniOn = false;
		AttackCount = 0;
		// SetCreatureOn_Reset passes true to keep an order already assigned, such as the giant
		// order from initDataStart; every other caller puts the body back at order 1.
		if(notInitSortingOrder == false)
			skeletonAnimation.cachedRenderer.sortingOrder = 1;
		PhysicCol.enabled = true;		//PC Collider ON
		CreatureCol.enabled = true;		//PC Collider ON
		isDown2Status = false;
		IsDashDelay = false;
		IsExtrardinaryStatus = false;
		moveDirect = 0;
		
		// RecoverDown also clears the action and control locks and, for flying creatures, turns
		// gravity off again.
		RecoverDown();
		
		// A non-zero fFlyHeight marks a flying creature: gravity stays off and its flying state is
		// restored so it hovers rather than falls.
		if(ability.mAbility.fFlyHeight != 0f)
		{
			creatureBody.gravityScale = 0f;
			CreatureStand.isiTweenFlying = false;
			CreatureStand.setRecoverFlyDown();
			CreatureStand.isRutineAble = true;
		}
		
		// The AI starts only when BattleDataManager reports a running battle; otherwise the
		// creature is shown but stays idle.
		if(isAutoAi)
			setCreatureOn(SingleInstance<BattleDataManager>.Instance.isBattleStatus);
   }
	/// <summary>
	/// Places the summon on its master's local position, resets it and reapplies battle data
	/// through characterEnter; setCreatureBasicSetting's default arguments start its AI if a battle
	/// is running.
	/// </summary>
	public void setSummonOn(CreatureBasic MasterCreature)
	{
		creatureTransform.localPosition = MasterCreature.creatureTransform.localPosition;
		setCreatureBasicSetting();
		characterEnter.battleDataSetting(this, this.ability,false);
	}
	
	/// <summary>
	/// Brings a creature back at a given local position while keeping its sorting order. The
	/// renderer is re-enabled first because the death blink leaves it off. setCreatureBasicSetting
	/// already calls setCreatureOn with the battle status; the later call with isAiStart runs it
	/// again, and AutoControl ignores a second request to turn on.
	/// </summary>
	public void SetCreatureOn_Reset(Vector3 _pos, bool isAiStart = true)
	{
		skeletonAnimation.cachedRenderer.enabled = true;
		cachedTransform.localPosition = _pos;
		setCreatureBasicSetting(true, true);
		characterEnter.battleDataSetting(this, ability, false);
		setCreatureOn(isAiStart);
	}

	/// <summary>
	/// Shows the skill-ready aura behind and in front of a non-giant. Both particle prefabs are
	/// loaded and attached under particleArea once, then reused; each call restarts them one order
	/// below the body, set to ignore time scale, as setSkillAction has just set AllGameTimeScale to
	/// 0 when it calls here. The back particle spins five turns around Z over 2 s. Colours are warm
	/// yellow for allies, pure red for bosses and softer reds for other enemies.
	/// </summary>
	public void setSkillReadyParticle()
	{
		if(isGiantCreature)
			return;

		if(skillParticleBack == null)
		{
			GameObject skillParticleObject = null;
			string prefabName = "Prefabs/Particle/CustomSkillBack";
			skillParticleObject = (GameObject)Resources.Load(prefabName);
			skillParticleObject = NGUITools.AddChild(particleArea,skillParticleObject);
			skillParticleBack = skillParticleObject.GetComponent<ParticleControl>();
		}
		// Deactivating then activating restarts the particle from its beginning even if it was
		// already playing.
		skillParticleBack.cachedGameObject.SetActive(false);
		skillParticleBack.cachedGameObject.SetActive(true);
		skillParticleBack.SetSortingOrder((skeletonAnimation.cachedRenderer.sortingOrder-1), 0 , NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		skillParticleBack.ignoreTimeScale = true;
		float rotateToXValue = -80f;
		skillParticleBack.cachedTransform.localRotation = Quaternion.Euler(rotateToXValue, 0f, 0f);
		Hashtable parameter = new Hashtable();   
		parameter.Add("looptype", iTween.LoopType.none);
		parameter.Add("islocal", true);
		parameter.Add("ignoretimescale", true);
		parameter.Add("easetype", iTween.EaseType.easeInOutQuint);
		parameter.Add("time", 2f);
		// Keeps the -80 X tilt and eases Z to 1800 degrees, five full turns.
		parameter.Add("rotation", new Vector3(rotateToXValue, 0f, 1800f));
		iTween.RotateTo(skillParticleBack.cachedGameObject, parameter);
		
		if(skillParticleFront == null)
		{
			GameObject skillParticleObject = null;
			string prefabName = "Prefabs/Particle/CustomSkillFront";
			skillParticleObject = (GameObject)Resources.Load(prefabName);
			skillParticleObject = NGUITools.AddChild(particleArea,skillParticleObject);
			skillParticleFront = skillParticleObject.GetComponent<ParticleControl>();
		}
		skillParticleFront.cachedGameObject.SetActive(false);
		skillParticleFront.cachedGameObject.SetActive(true);
		skillParticleFront.SetSortingOrder((skeletonAnimation.cachedRenderer.sortingOrder-1), 0 , NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		skillParticleFront.ignoreTimeScale = true;
		
		// The ParticleSystem components are looked up once and cached for the colour changes
		// below.
		if(skillParticleSystemFront == null)
			skillParticleSystemFront = skillParticleFront.GetComponent<ParticleSystem>();
		if(skillParticleSystemBack == null)
			skillParticleSystemBack = skillParticleBack.GetComponent<ParticleSystem>();
		if(isOriginAliance())
		{
			skillParticleSystemBack.startColor = new Color(1f, 0.92f, 0.49f);
			skillParticleSystemFront.startColor = new Color(1f, 0.92f, 0.49f);
		}
		else
		{
			if(creatureMonsterScript.isBoss)
			{
				skillParticleSystemBack.startColor = Color.red;
				skillParticleSystemFront.startColor = Color.red;
			}
			else
			{
				skillParticleSystemBack.startColor = new Color(0.8f, 0.23f, 0.23f);
				skillParticleSystemFront.startColor = new Color(1f, 0.66f, 0.66f);
			}
		}
	}
	/// <summary>
	/// Dead creatures get no particle. The work runs in a coroutine whose body finishes before its
	/// only yield, so the particle is set up during this call.
	/// </summary>
	public void setCreatureParticlePlay(ParticleControl targetParticle , int addOrder = 1, bool isIgnoreTimeScale = false
	                                    				, bool isIgnorePause = false)
	{
		if(!IsDead)
			StartCoroutine(setCreatureParticlePlayRator(targetParticle, addOrder, isIgnoreTimeScale, isIgnorePause));
	}
	
	IEnumerator setCreatureParticlePlayRator(ParticleControl targetParticle , int addOrder, bool isIgnoreTimeScale, bool isIgnorePause)
	{
		targetParticle.cachedGameObject.SetActive(false);
		targetParticle.cachedGameObject.SetActive(true);
		targetParticle.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getCreatureLocalPivotPos(this);
		targetParticle.SetSortingOrder((aniSortOrder+addOrder),0,NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		targetParticle.ignoreTimeScale = isIgnoreTimeScale;
		targetParticle.ignoreTimeScaleNoneStopStatus = isIgnorePause;
		yield return null;
	}
	

	//+++++++++++++++++++++++ CREATURE ACTION CORE FUNCTION ++++++++++++++++++//
#region + CREATURE ACTION CORE FUNCTION

	void PlaySoundEvent(string eventName)
	{
		// Plays voice lines for animation events whose name contains strSoundPer, when
		// CountryVoiceManager accepts the event. Voices rotate through the soundVoice sources so
		// overlapping lines land on different sources. Example with three sources: 0, 1, 2, then 0
		// again.
		if(eventName.Contains(strSoundPer))
		{
			if(CountryVoiceManager.PlayGameBasicSoundEvent(eventName))
			{
				string[] soundInfo = eventName.Split(new char[]{'/'});
				// Wraps before indexing so soundOrder stays within the array.
				if(soundOrder >= soundVoice.Length)
				{
					soundOrder = 0;
				}
				AudioSource voiceSource = soundVoice[soundOrder];
				soundOrder++;
				
				if(voiceSource != null)
				{
					SingleInstance<SoundManager>.Instance.playSoundEvent(ability.mInfo.CharNo, eventName, voiceSource, true);
				}
			}
		}
	}

	/// <summary>
	/// Called from AniStart with the new clip's name and plays a clip from the character's sound
	/// bundle on the first voice source. attack1 picks attack_1 to attack_3 at random (the int
	/// upper bound is excluded), skill_ready picks skill_ready_0 to skill_ready_3, and groggy1,
	/// down1 and damage_1 all play damage_1. Any other name plays nothing.
	/// </summary>
	void PlaySoundCountryEvent(string strAction)
	{
		AudioSource voiceSource = soundVoice[0];
		bool isPlayedEffect = false;
		string soundBackName = CountryVoiceManager.CharacterSoundBundle(ability);
		
		if(strAction != null)
		{
			switch(strAction)
			{
			case "attack1":
				isPlayedEffect = true;
				SingleInstance<SoundManager>.Instance.playSourceClipEffect(voiceSource, soundBackName, CommonNew.StrBuilder2.AppendFormat("attack_{0}", Random.Range(1,4)).ToString(), true, 1f);
				break;
			case "action1":
				isPlayedEffect = true;
				SingleInstance<SoundManager>.Instance.playSourceClipEffect(voiceSource, soundBackName, "action_1", true, 1f);
				break;
			case "skill_ready":
				isPlayedEffect = true;
				SingleInstance<SoundManager>.Instance.playSourceClipEffect(voiceSource, soundBackName, CommonNew.StrBuilder2.AppendFormat("skill_ready_{0}", Random.Range(0,4)).ToString(), true, 1f);
				break;
			case "groggy1":
			case "down1":
			case "damage_1":
				isPlayedEffect = true;
				SingleInstance<SoundManager>.Instance.playSourceClipEffect(voiceSource, soundBackName, "damage_1", true, 1f);
				break;
			case "dead":
				isPlayedEffect = true;
				SingleInstance<SoundManager>.Instance.playSourceClipEffect(voiceSource, soundBackName, "dead", true, 1f);
				break;
			}
		}
	}

	/// <summary>
	/// Every creature except a minion answers true, and only then does time_pause_finish release
	/// the skill time pause.
	/// </summary>
	bool IsSkillStopCheckCreature()
	{
		bool isSkillStop = true;
		if(isMinionCreature())
		{
			isSkillStop = false;
		}

		return isSkillStop;
	}



	/// <summary>
	/// Spine event handler attached in initDataStart. Each event first goes to PlaySoundEvent and
	/// actionDector, then is matched by event name and by the clip on that track. actReady1 to
	/// actReady5 and actDone become ActiveActionManager phases for dashes, skill, skill_target,
	/// action1 to action4 and attack clips; actFinish handles end-of-clip transitions and then
	/// always runs setInitFinish. Last, any event containing skillEvent_ or actionEvent_ is split
	/// on underscores and forwarded.
	/// </summary>
	public void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// The clip name comes from the track's current entry, so the event is matched against the
		// clip that fired it.
		string stateAni = state.GetCurrent(trackIndex).animation.name;
		string eventInfo = e.ToString();


		PlaySoundEvent(eventInfo);

		actionDector.AniEvent(state, trackIndex, eventInfo);

		switch(eventInfo)
		{
		case "time_pause_finish":
			if(IsSkillStopCheckCreature())
			{
				actionDector.SkillTimePauseOff();
				actionDector.SkillTimePauseOffEvent();
			}
			
			break;
		case "actShake":
			// A camera shake requested by the clip itself.
			followCamera.setShake(0.3f, 10, 1, true);
			break;
		case "actDone":
		case "actReady1":		//Trigger Ready!!
		case "actReady2":		//Trigger Ready!!
		case "actReady3":		//Trigger Ready!!
		case "actReady4":		//Trigger Ready!!
		case "actReady5":		//Trigger Ready!!
			if(stateAni != null)
			{
				switch(stateAni)
				{
				// Dashes report only actReady1, and only outside skill-ready, so a dash cut short
				// by a skill sends no phase.
				case "dash_front":
					if(!isSkillReady)
						switch(eventInfo)
						{
						case "actReady1":
							NoteActionInfo dashFrontInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
							dashFrontInfo.action = BattleInfos.EnumAction.ToDash_Front;
							SingleInstance<ActiveActionManager>.Instance.setAction(this, dashFrontInfo, BattleInfos.EnumActionStatus.toReady1);
							break;

						default:
							break;
						}
					break;

				case "dash_back":
					if(!isSkillReady)
						switch(eventInfo)
						{
						case "actReady1":
							NoteActionInfo dashBackInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
							dashBackInfo.action = BattleInfos.EnumAction.ToDash_Back;
							SingleInstance<ActiveActionManager>.Instance.setAction(this, dashBackInfo, BattleInfos.EnumActionStatus.toReady1);
							break;
						
						default:
							break;
						}
					break;

				// skill_target only reports its done phase.
				case "skill_target":
					NoteActionInfo skillTargetInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
					skillTargetInfo.action = BattleInfos.EnumAction.ToSkillTarget;
					switch(eventInfo)
					{
					case "actDone":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, skillTargetInfo, BattleInfos.EnumActionStatus.toDone);
						break;
						
					default:
						break;
					}
					break;
				// Each skill phase carries a fresh ToSkill_1 info, and actReadyN maps one to one
				// onto toReadyN.
				case "skill":
					NoteActionInfo skillInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
					skillInfo.action = BattleInfos.EnumAction.ToSkill_1;

					switch(eventInfo)
					{
					case "actDone":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, skillInfo, BattleInfos.EnumActionStatus.toDone);
						break;
					case "actReady1":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, skillInfo, BattleInfos.EnumActionStatus.toReady1);
						break;
					case "actReady2":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, skillInfo, BattleInfos.EnumActionStatus.toReady2);
						break;
					case "actReady3":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, skillInfo, BattleInfos.EnumActionStatus.toReady3);
						break;
					case "actReady4":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, skillInfo, BattleInfos.EnumActionStatus.toReady4);
						break;
					case "actReady5":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, skillInfo, BattleInfos.EnumActionStatus.toReady5);
						break;
					default:
						break;
					}

					break;
				default:
					// Action clips report through the shared actionNoteInfo stored by
					// setActionExecute or checkNoteAction, so the manager sees the same object
					// from start to done. Attack clips, matched by containing origin_attack, get a
					// new toTouch info for each event instead.
					if(stateAni.Contains(actionStruct.origin_action))
					{
						switch(stateAni)
						{
						case "action1":
							switch(eventInfo)
							{
							case "actDone":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toDone);
								break;
							case "actReady1":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady1);
								break;
							case "actReady2":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady2);
								break;
							case "actReady3":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady3);
								break;
							case "actReady4":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady4);
								break;
							case "actReady5":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady5);
								break;
								
							default:
								break;
							}
							break;
						
						case "action2":
							switch(eventInfo)
							{
							case "actDone":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toDone);
								break;
							case "actReady1":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady1);
								break;
							case "actReady2":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady2);
								break;
							case "actReady3":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady3);
								break;
							case "actReady4":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady4);
								break;
							case "actReady5":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady5);
								break;
								
							default:
								break;
							}
							break;

						case "action3":
							switch(eventInfo)
							{
							case "actDone":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toDone);
								break;
							case "actReady1":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady1);
								break;
							case "actReady2":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady2);
								break;
							case "actReady3":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady3);
								break;
							case "actReady4":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady4);
								break;
							case "actReady5":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady5);
								break;
								
							default:
								break;
							}
							break;

						case "action4":
							switch(eventInfo)
							{
							case "actDone":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toDone);
								break;
							case "actReady1":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady1);
								break;
							case "actReady2":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady2);
								break;
							case "actReady3":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady3);
								break;
							case "actReady4":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady4);
								break;
							case "actReady5":
								SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toReady5);
								break;
								
							default:
								break;
							}
							break;
						}
					}
					else if(stateAni.Contains(actionStruct.origin_attack))
					{
						NoteActionInfo noteInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
						noteInfo.action = BattleInfos.EnumAction.toTouch;
							
						switch(eventInfo)
						{
						case "actDone":
							SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toDone);
							break;
						case "actReady1":
							SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toReady1);
							break;
						case "actReady2":
							SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toReady2);
							break;
						case "actReady3":
							SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toReady3);
							break;
						case "actReady4":
							SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toReady4);
							break;
						case "actReady5":
							SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toReady5);
							break;
						}
					}
					break;
				}
			}


			break;
		case "actFinish":
			if(stateAni != null)
			switch(stateAni)
			{
			// The warning clip leads straight into the real skill attempt once it ends.
			case "skill_warning":
				setSkillAction(1,true);
				break;
				
			// When skill_ready ends, a giant's skeleton returns to scaled time, the creature is
			// removed from the slide-action dictionary and the skill clip starts through
			// SetSkillStartExecute; giants also play their side's giant start effect.
			case "skill_ready":
				if(isGiantCreature)
				{
					skeletonAnimation.IgnoreTimeScale = false;
				}
				checkStopSkillReady();

				//Effect Init
				SetSkillStartExecute();

				if(isGiantCreature)
					sceneColtrol.giantStartEffect.StartGiantEffect(isOriginAliance(), true, 600f);
					
				break;
				
			// A finished forward dash releases dash state; in battle the creature resumes walking
			// toward the enemy side (right for allies, left for enemies), elsewhere it idles.
			case "dash_front":
				if(!isSkillReady)
				{
					DashKind = DASH_KIND.NONE;
					PreventSlide = false;
					isActioning = false;

					if(IsBattleCheckStatus)
					{
						if(isOriginAliance())
							SetMove(DIRECTION.RIGHT);
						else
							SetMove(DIRECTION.LEFT);

						if(isOriginAliance())
							SetMove(DIRECTION.RIGHT);
						else
							SetMove(DIRECTION.LEFT);
					}
					else
					{
						setIdleAnimation();
					}
				}
				break;
			
			case "dash_back":
				if(!isSkillReady)
				{
					DashKind = DASH_KIND.NONE;
					PreventSlide = false;
					isActioning = false;
					setIdleAnimation();
				}
				break;
				
			// When down1 ends in the air, isDown2Status is set, and checkGroundStatus then plays
			// down3 or dead1 on landing.
			case "down1":
				isDown2Status = true;
				break;
				
			case "down2":
				RecoverDown();
				setIdleAnimation();
				break;
			case "damage":
				PreventAllControl = false;
				isActioning = false;
				setIdleAnimation();
				break;
				
			// winActionCount is the number of win plays still owed. Example: SetWinAction(2) plays
			// win; its finish drops the count to 1 and replays; the next finish drops it to 0 and
			// switches to looping idle.
			case "win":
				winActionCount--;
				if(winActionCount > 0)
				{
					SetWinAction(winActionCount);
				}
				else
				{
					setAnimationBasic(actionStruct.act_idle,true);
				}
				
				break;

			case "dead":
				isDeadAniOn = false;
				break;

			// The skill's end lifts knockback immunity and reports toFinish; the rest of the
			// cleanup follows in setInitFinish through skillFinishStatus.
			case "skill":
				isImmuneForce = false;
				NoteActionInfo skillFinishInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
				skillFinishInfo.action = BattleInfos.EnumAction.ToSkill_1;
				SingleInstance<ActiveActionManager>.Instance.setAction(this, skillFinishInfo, BattleInfos.EnumActionStatus.toFinish);

				break;
				
			default:
				if(stateAni.Contains(actionStruct.origin_action))
				{
					switch(stateAni)
					{
					case "action1":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toFinish);
						break;
					
					case "action2":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toFinish);
						break;

					case "action3":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toFinish);
						break;

					case "action4":
						SingleInstance<ActiveActionManager>.Instance.setAction(this, actionNoteInfo, BattleInfos.EnumActionStatus.toFinish);
						break;
					}
				}
				else if(stateAni.Contains(actionStruct.origin_attack))
				{
						NoteActionInfo noteInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
						noteInfo.action = BattleInfos.EnumAction.toTouch;
						SingleInstance<ActiveActionManager>.Instance.setAction(this, noteInfo, BattleInfos.EnumActionStatus.toFinish);
				}
				break;
			}

			// Runs for every actFinish, after the per-clip handling above.
			setInitFinish(stateAni, eventInfo);
			break;
		}
		
		
		//action event
		if(eventInfo.Contains("skillEvent_"))
		{
			// An event such as skillEvent_a_b is split on underscores, and the whole array,
			// including the skillEvent prefix, goes to setSkillEvent.
			NoteActionInfo skillEventInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
			skillEventInfo.action = BattleInfos.EnumAction.ToSkill_1;

			string[] eventInfos = eventInfo.Split(new char[]{'_'});
			SingleInstance<ActiveActionManager>.Instance.setSkillEvent(this, eventInfos);
		}
		else if(eventInfo.Contains("actionEvent_"))
		{
			// The action slot is read from the clip name; any other clip leaves the info at its
			// default action.
			NoteActionInfo actionEventInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();

			if(stateAni != null)
			switch(stateAni)
			{
			case "action1":
				actionEventInfo.action = BattleInfos.EnumAction.Action1;
				break;
			case "action2":
				actionEventInfo.action = BattleInfos.EnumAction.Action2;
				break;
			case "action3":
				actionEventInfo.action = BattleInfos.EnumAction.Action3;
				break;
			case "action4":
				actionEventInfo.action = BattleInfos.EnumAction.Action4;
				break;
			}
			string[] eventInfos = eventInfo.Split(new char[]{'_'});
			SingleInstance<ActiveActionManager>.Instance.setActionEvent(this, actionEventInfo, eventInfos);
		}
	}

	/// <summary>
	/// Starts the skill proper: the skill clip is stretched to durationStruct.Skill1 and
	/// ActiveActionManager receives toStart for ToSkill_1.
	/// </summary>
	void SetSkillStartExecute()
	{
		actionStatus = BattleInfos.EnumAction.ToSkill_1;
		SetAnimation(0, actionStruct.act_skill1, false, actionStatus);
		NoteActionInfo skillStartInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
		skillStartInfo.action = BattleInfos.EnumAction.ToSkill_1;
		SingleInstance<ActiveActionManager>.Instance.setAction(this, skillStartInfo, BattleInfos.EnumActionStatus.toStart);
	}

	/// <summary>
	/// Thin wrapper over the skeleton state's lookup; a null result is used throughout as "this
	/// creature has no such clip".
	/// </summary>
	public Spine.Animation isExistAnimation(string animationName)
	{
		return skeletonAnimation.state.isExistAnimation(animationName);
	}

	/// <summary>
	/// Dead creatures ignore win poses. actCount is how many times win plays in a row, and the
	/// actFinish handler for win counts it down.
	/// </summary>
	public void SetWinAction(int actCount)
	{
		if(IsDead)
			return;

		winActionCount = actCount;
		SetAnimation(0, actionStruct.act_win, false);
	}

	/// <summary>
	/// Sets track 0 directly, with no existence check and no speed change, so the clip plays at
	/// whatever customTimeScale is already set.
	/// </summary>
	public void setAnimationBasic(string animationName, bool loop)
	{
		skeletonAnimation.state.SetAnimation(0, animationName, loop);
	}

	/// <summary>
	/// Plays a clip and sets its speed. For an action, customTimeScale becomes the clip's Duration
	/// divided by the configured duration, so the clip fits that time; a configured 0 keeps speed
	/// 1. Example: a 1.2 s attack clip with durationStruct.Touch 0.6 gets scale 2.0 and plays in
	/// 0.6 s. Skill ready always gets 1.0. With no action, down2 and dead play common sounds and
	/// speed is 1. A missing clip falls back to the idle animation.
	/// </summary>
	public void SetAnimation(int trackIndex, string animationName, bool loop, BattleInfos.EnumAction action = BattleInfos.EnumAction.NoneAction)
	{
		float speedPlusValue = 0f;
		Spine.Animation animationData = isExistAnimation(animationName); 
		
		if(animationData != null)
		{
			if(action != BattleInfos.EnumAction.NoneAction)
			{
				if(action == BattleInfos.EnumAction.ToSkillReady_1)
				{
					skeletonAnimation.customTimeScale = 1.0f+speedPlusValue;
				}
				else
				{
					float durationTime = 1f;
					switch(action)
					{
					case BattleInfos.EnumAction.toTouch:
						if(durationStruct.Touch != 0)
							durationTime = animationData.Duration/durationStruct.Touch;
						break;
					case BattleInfos.EnumAction.Action1:
						if(durationStruct.Action1 != 0)
							durationTime = animationData.Duration/durationStruct.Action1;
						break;
					case BattleInfos.EnumAction.Action2:
						if(durationStruct.Action2 != 0)
							durationTime = animationData.Duration/durationStruct.Action2;
						break;
					case BattleInfos.EnumAction.Action3:
						if(durationStruct.Action3 != 0)
							durationTime = animationData.Duration/durationStruct.Action3;
						break;
					case BattleInfos.EnumAction.Action4:
						if(durationStruct.Action4 != 0)
							durationTime = animationData.Duration/durationStruct.Action4;
						break;
					case BattleInfos.EnumAction.ToSkill_1:
						if(durationStruct.Skill1 != 0)
							durationTime = animationData.Duration/durationStruct.Skill1;
						break;
					}
					skeletonAnimation.customTimeScale = durationTime+speedPlusValue;
				}
			}
			else
			{
				if(animationName != null)
				{
					switch(animationName)
					{
					case "down2":
						SingleInstance<SoundManager>.Instance.playSourceClipEffect(soundVoice[0], "Sound_GamePlay_Character_Common", "down", false, 1f);
						break;
					case "dead":
						SingleInstance<SoundManager>.Instance.playSourceClipEffect(soundVoice[0], "Sound_GamePlay_Character_Common", "dead", false, 1f);
						break;
					}
				}
				skeletonAnimation.customTimeScale = 1.0f;
			}
			
			setAnimationBasic(animationName, loop);
		}
		else
		{
			setIdleAnimation();
		}
	}

	/// <summary>
	/// Keeps the running clip in step with moveDirect. For allies +1 is toward the enemy and -1
	/// away; for enemies it is the reverse. Moving away plays run_back in battle when that clip
	/// exists and run otherwise, moving toward plays run, and 0 goes to idle. While a clip is
	/// playing, a new one is set only when the name differs, so running is not restarted each
	/// frame. The creature-flag early return applies only when something is playing.
	/// </summary>
	protected override void setRunAnimation()
	{
		base.setRunAnimation();
		string currentAni = skeletonAnimation.AnimationName;
		
		if(currentAni != null)
		{
			if(IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_FlagIsAbleIdleAction))
				return;

			if(isOriginAliance())
			{
				switch(getDirection())
				{
				case -1:
					if(IsBattleCheckStatus)
					{
						if(isExistAnimation(actionStruct.act_run_back)!=null)
						if(currentAni.CompareTo(actionStruct.act_run_back)!=0)
						{
							setAnimationBasic(actionStruct.act_run_back,true);
						}
					}
					else
					{
						if(currentAni.CompareTo(actionStruct.act_run)!=0)
						{
							setAnimationBasic(actionStruct.act_run,true);
						}
					}
					break;
						
				case 1:
					if(currentAni.CompareTo(actionStruct.act_run)!=0)
					{
						setAnimationBasic(actionStruct.act_run,true);
					}
					break;
					
				case 0:
					setIdleAnimation();
					break;
				}
			}
			else
			{
				switch(getDirection())
				{
				case -1:
					if(currentAni.CompareTo(actionStruct.act_run)!=0)
					{
						setAnimationBasic(actionStruct.act_run,true);
					}
					break;
				case 1:
					
					if(IsBattleCheckStatus)
					{
						if(isExistAnimation(actionStruct.act_run_back)!=null) 
						if(currentAni.CompareTo(actionStruct.act_run_back)!=0)
						{
							setAnimationBasic(actionStruct.act_run_back,true);
						}
					}
					else
					{
						if(currentAni.CompareTo(actionStruct.act_run)!=0)
						{
							setAnimationBasic(actionStruct.act_run,true);
						}
					}
					break;
				
				case 0:
					setIdleAnimation();
					break;
				}
			}
		}
		else
		{
			if(isOriginAliance())
			{
				switch(getDirection())
				{
				case -1:
					
					if(IsBattleCheckStatus)
					{
						if(isExistAnimation(actionStruct.act_run_back)!=null)
							setAnimationBasic(actionStruct.act_run_back,true);
						else
							setAnimationBasic(actionStruct.act_run,true);
					}
					else
						setAnimationBasic(actionStruct.act_run,true);
					break;
					
				case 1:
					setAnimationBasic(actionStruct.act_run,true);
					break;
					
				case 0:
					setIdleAnimation();
					break;
				}
			}
			else
			{
				switch(getDirection())
				{
				case -1:
					setAnimationBasic(actionStruct.act_run,true);
					break;
				case 1:
					
					if(IsBattleCheckStatus)
					{
						if(isExistAnimation(actionStruct.act_run_back)!=null)
							setAnimationBasic(actionStruct.act_run_back,true);
						else
							setAnimationBasic(actionStruct.act_run,true);
					}
					else
						setAnimationBasic(actionStruct.act_run,true);
					break;
					
				case 0:
					setIdleAnimation();
					break;
				}
			}
		}
	}



	/// <summary>
	/// Moves to idle without restarting it. In battle idle_battle is preferred; when nothing plays
	/// and it is missing, plain idle is used, but when a clip is playing and idle_battle is
	/// missing, the current clip keeps running. Outside battle plain idle is set unless it already
	/// plays.
	/// </summary>
	public void setIdleAnimation()
	{
		if(IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_FlagIsAbleIdleAction))
			return;

		string currentAni = skeletonAnimation.AnimationName;
		if(IsBattleCheckStatus)
		{
			if(currentAni == null)
			{
				if(isExistAnimation(actionStruct.act_idle_battle)!=null)
				{
					setAnimationBasic(actionStruct.act_idle_battle,true);
				}
				else
				{
					setAnimationBasic(actionStruct.act_idle,true);
				}
			}
			else
			{
				if(isExistAnimation(actionStruct.act_idle_battle)!=null) 
				if(currentAni.CompareTo(actionStruct.act_idle_battle)!=0)
				{
					setAnimationBasic(actionStruct.act_idle_battle,true);
				}
			}
		}
		else
		{
			if(currentAni == null || currentAni.CompareTo(actionStruct.act_idle)!=0)
			{
				setAnimationBasic(actionStruct.act_idle,true);
			}
		}
	}


	/// <summary>
	/// Hands attack-collider init to actionDector; optionally it first ends any add-force burst
	/// and, for flying creatures, afterwards re-inits their flight movement.
	/// </summary>
	public void initAttackCol(bool initWithVelocity = false, bool isFlyInit = true, bool isTrigerCreatureCheck = true)
	{
		if(initWithVelocity)
			initReduceAddForceDuration();

		actionDector.initAttCol(isTrigerCreatureCheck);

		if(isFlyInit)
		if(ability.mAbility.fFlyHeight != 0)
			CreatureStand.setFlyMoveInit(true);
	}
	
	
	
	/// <summary>
	/// Starts cooldowns when a clip begins. The real play time is Duration divided by
	/// customTimeScale. Example: action1 lasting 1.5 s at scale 2 plays 0.75 s; with
	/// resultAddCoolDownAction1 = 3 the remaining cooldown is set to 3.75 at once, then
	/// setActionDelayToAction1(3) waits out the clip and counts down the 3 s. Attacks start a
	/// cooldown only on the last hit of the chain, coolDownToTouch plus that hit's play time.
	/// </summary>
	void ActionCoolDownTrigger(Spine.AnimationState state, int trackIndex)
	{
		Spine.TrackEntry trackEntry = state.GetCurrent(trackIndex);
		string stateAni = trackEntry.animation.name;
		float currentDuration = trackEntry.animation.Duration * (1f/skeletonAnimation.customTimeScale);
		float plusCoolDown = 0f;
		
		switch(stateAni)
		{
		case "action1":
			plusCoolDown = resultAddCoolDownAction1;
			coolDownStruct.cooldownAction1 = currentDuration + plusCoolDown;
			StartCoroutine("setActionDelayToAction1", plusCoolDown);
			break;
			
		case "action2":
			plusCoolDown = resultAddCoolDownAction2;
			coolDownStruct.cooldownAction2 = currentDuration + plusCoolDown;
			StartCoroutine("setActionDelayToAction2", plusCoolDown);
			break;
			
		case "action3":
			plusCoolDown = resultAddCoolDownAction3;
			coolDownStruct.cooldownAction3 = currentDuration + plusCoolDown;
			StartCoroutine("setActionDelayToAction3", plusCoolDown);
			break;
			
		case "action4":
			plusCoolDown = resultAddCoolDownAction4;
			coolDownStruct.cooldownAction4 = currentDuration + plusCoolDown;
			StartCoroutine("setActionDelayToAction4", plusCoolDown);
			break;
			
		default:
			if(stateAni.ToString().Contains(actionStruct.origin_attack))
				if(AttackCount == ability.mAbility.nAttMaxCount)
			{
				coolDownStruct.cooldownTouch = ability.mAbility.coolDownToTouch+currentDuration;
				StartCoroutine("setActionDelayToTouch", coolDownStruct.cooldownTouch);
			}
			break;
		}
	}




	/// <summary>
	/// Spine start handler. Every new clip ends an add-force burst, which also cuts velocity to
	/// 20%, and clears slow running; cooldowns start and the start voice plays. Hit and dash clips
	/// outside skill-ready also run initAttackCol. Dashes and any clip containing the dash, attack,
	/// action or skill prefix set PreventSlide and isActioning, which AniEnd clears.
	/// </summary>
	public void AniStart(Spine.AnimationState state, int trackIndex)
	{
		initReduceAddForceDuration();
		isRunSlowStatus = false;
		string stateAni = state.GetCurrent(trackIndex).animation.name;

		//Action Cool Down Start
		ActionCoolDownTrigger(state, trackIndex);

		PlaySoundCountryEvent(stateAni);
		switch(stateAni)
		{
		case "dead":
		case "groggy1":
		case "damage":
		case "down1":
		case "dash_front":
		case "dash_back":
		// initAttackCol(true, ...) ends the add-force burst a second time; the last false argument
		// is handed to actionDector.initAttCol.
		if(!isSkillReady)
				initAttackCol(true, true, false);	
					
				break;
			
		default:
				break;
		}
		
		bool isDashAction = false;
		if(stateAni != null)
		{
			switch(stateAni)
			{
			case "dash_front":
			case "dash_back":
				if(!isSkillReady)
					isDashAction = true;
				break;
				
			default:
				// Prefix containment covers numbered variants such as attack2 or action3.
				if(stateAni.Contains(actionStruct.origin_dash) || stateAni.Contains(actionStruct.origin_attack) 
				   || stateAni.Contains(actionStruct.origin_action) || stateAni.Contains(actionStruct.origin_skill))
					isDashAction = true;
				break;
			}
		}
		
		if(isDashAction)
		{
			PreventSlide = true;
			isActioning = true;
		}
	}

	/// <summary>
	/// Each time the hit effect starts, its hide timer restarts with the clip's duration, so
	/// back-to-back hits keep it visible until the last one ends.
	/// </summary>
	public void AniEffectStart(Spine.AnimationState state, int trackIndex)
	{
		Spine.TrackEntry trackEntry = state.GetCurrent(trackIndex);
		float aniTotal = trackEntry.animation.Duration;
		StopCoroutine("AniEffectEndRator");
		StartCoroutine("AniEffectEndRator", aniTotal);
	}

	/// <summary>
	/// Counts unscaled time so the effect is hidden on schedule even while the game clock is slowed
	/// or stopped.
	/// </summary>
	IEnumerator AniEffectEndRator(float delay)
	{
		float timer = 0f;
		while(true)
		{
			timer += Time.unscaledDeltaTime;
			if(timer > delay)
				break;

			yield return null;
		}
		effectHitAnimator.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Any clip end releases the slide and action flags set in AniStart before actionDector handles
	/// the end.
	/// </summary>
	public void AniEnd(Spine.AnimationState state, int trackIndex)
	{
		PreventSlide = false;
		isActioning = false;
		actionDector.AniEnd(state, trackIndex);
	}

	/// <summary>
	/// Drops this creature's entry, keyed by its ability, from the slide-action dictionary filled
	/// by AddSlideActionCreatue; a missing entry changes nothing.
	/// </summary>
	void checkStopSkillReady()
	{
		CreatureBasic dicCreature = null;
		if(SingleInstance<BattleDataManager>.Instance.slideActionCreatureDic.TryGetValue(ability, out dicCreature))
		{
			SingleInstance<BattleDataManager>.Instance.slideActionCreatureDic.Remove(ability);
		}
	}

	/// <summary>
	/// Runs after every clip finish. Attacks chain into the next hit while the AI controls the
	/// creature and the chain is short of nAttMaxCount; otherwise the action locks are released. A
	/// finished skill goes through skillFinishStatus, with a tutorial hook for an enemy giant, and
	/// a giant waiting on its finish listener ends giant battle. Any attack, action or skill then
	/// returns to idle unless dead or in skill-ready.
	/// </summary>
	void actionInitFinish(string aniAction)
	{
		DashKind = DASH_KIND.NONE;
		if(aniAction.Contains(actionStruct.origin_attack) || aniAction.Contains(actionStruct.origin_action) || aniAction.Contains(actionStruct.origin_skill))
		{
			if(aniAction.Contains(actionStruct.origin_attack))
			{
				// Example with nAttMaxCount 3: attack1 ends with AttackCount 1, so setBasicAttack
				// plays attack2; after attack3 the count is 3 and the chain stops.
				if(AttackCount < ability.mAbility.nAttMaxCount && IsAutoControl == true)
				{
					setBasicAttack();
				}
				else
				{
					PreventSlide = false;
					isActioning = false;
				}
			}
			else
			{
				switch(aniAction)
				{
				case "skill":
					// Only scenario 0 at step 9 fires the giant-skill tutorial event, and only for
					// an enemy giant.
					int mainScenarioNo = MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo;
					if(mainScenarioNo == 0)
					{
						int mainScenarioStepNo = MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo;
						if(mainScenarioStepNo == 9)
						{
							if(!isOriginAliance() && isGiantCreature)
								CheckScenarioEvent("tutorial_giant_skill_finish");
						}
					}
					skillFinishStatus();
					break;
				}
				if(isGiantCreature)
				{
					if(summonGiantTimerInfo.isGiantActionFinishListener)
					{
						summonGiantTimerInfo.isGiantActionFinishListener = false;
						sceneColtrol.GiantBattleOff(this, true);
					}
				}
			}
			
			if(!IsDead && !isSkillReady)
			setIdleAnimation();
		}
		
		checkAbleActionStatus();
	}

	/// <summary>
	/// Undoes skill state: flags and immunity are cleared, the physics collider is turned back on,
	/// the interface skill button is re-enabled during battle, and the global isSkillReadyStopIng
	/// is released so other creatures may cast again. The skill cooldown of resultAddCoolDownSkill
	/// starts last.
	/// </summary>
	void skillFinishStatus()
	{
		isSkillReady = false;
		IsImmuneDamageStatus = false;
		IsImmuneExtrardinary = false;
		if(!IsDead)
			PreventAllControl = false;
		setIdleAnimation();
		SetPhysicColControl(true);
		
		if(SingleInstance<BattleDataManager>.Instance.isBattleStatus)
			if(SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer != null)
			SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.SetButtonPushStatus(true);
		SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = false;
		coolDownStruct.cooldownSkill1 = resultAddCoolDownSkill;
		StartCoroutine("setActionDelayToSkill1", coolDownStruct.cooldownSkill1);
	}
	void setInitFinish(string aniAction, string aniEvent)
	{
		actionInitFinish(aniAction);
	}

	/// <summary>
	/// First half of the boss-death slow motion: over 2.5 s AllGameTimeScale eases linearly from 1
	/// to 0.1 (at 1.25 s it is 0.55), holds for 5 s, then hands over to setBossDeadEffect2, which
	/// eases back to 1 over 3 s and restores the default camera zoom.
	/// </summary>
	IEnumerator setBossDeadEffect1()
	{
		float timer = 0f;
		float lerpTime = 2.5f;
		while(true)
		{
			timer += Time.deltaTime;
			bool isFinish = false;
			if(timer > lerpTime)
			{
				// Clamping the timer makes the last step land exactly on the end value.
				timer = lerpTime;
				isFinish = true;
			}
			
			float perc = (timer/lerpTime);
			
			float toTimeScale = Mathf.Lerp(1f, 0.1f, perc);
			SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = toTimeScale;

			if(isFinish)
			{
				yield return new WaitForSeconds(5f);
				StopCoroutine("setBossDeadEffect1");
				StartCoroutine("setBossDeadEffect2");
				break;
			}
			
			yield return null;
		}
	}

	IEnumerator setBossDeadEffect2()
	{
		float timer = 0f;
		float lerpTime = 3f;
		while(true)
		{
			timer += Time.deltaTime;
			bool isFinish = false;
			if(timer > lerpTime)
			{
				timer = lerpTime;
				isFinish = true;
			}
			
			float perc = (timer/lerpTime);
			
			float toTimeScale = Mathf.Lerp(0.1f, 1f, perc);
			SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = toTimeScale;
			
			if(isFinish)
			{
				setCameraZoom(FollowCamera.ZoomStatus.Default, true, true, 0f, FollowCamera.ZoomStatus.Default);
				StopCoroutine("setBossDeadEffect2");
				SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;
				break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// True when the creature is already groggy, stunned or frozen; the down and reset paths use it
	/// so they do not override these states.
	/// </summary>
	public bool checkEtcDebuffDuplication()
	{
		bool EtcCheck = false;
		if(IsExtrardinaryStatus)
			EtcCheck = true;
		if(isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_STUN))
			EtcCheck = true;
		if(isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_FREEZ))
			EtcCheck = true;
		return EtcCheck;
	}
	
	
	/// <summary>
	/// Puts the creature into groggy for duration seconds, where zero or negative means 1 s. The
	/// timer is restarted by name, so a new groggy replaces the remaining time rather than
	/// stacking.
	/// </summary>
	public void setExtrardinaryAction(float duration = -1)
	{
		IsExtrardinaryStatus = true;
		basicDownInfo();
		SetAnimation(0, actionStruct.act_groggy1, false, BattleInfos.EnumAction.NoneAction);
		if(duration <= 0f) duration = 1f;
		if(duration > 0f)
		{
			StopCoroutine("ExtrardinaryDuration");
			StartCoroutine("ExtrardinaryDuration", duration);
		}
	}

	IEnumerator ExtrardinaryDuration(float duration)
	{
		yield return new WaitForSeconds(duration);
		setRecoverExtrardinaryAction();
	}
	
	/// <summary>
	/// The flags are cleared even for a dead creature, but only a living one gets its controls back
	/// and goes idle.
	/// </summary>
	public void setRecoverExtrardinaryAction()
	{
		IsExtrardinaryStatus = false;
		IsCheckDownStatus = false;
		if(IsDead)
			return;

		RecoverDown();
		setIdleAnimation();
	}
	
	/// <summary>
	/// Lifts every control lock; flying creatures go back to zero gravity and leave their falling
	/// state.
	/// </summary>
	void RecoverDown()
	{
		IsCheckDownStatus = false;
		isActioning = false;
		PreventSlide = false;
		PreventAllControl = false;

		if(ability.mAbility.fFlyHeight != 0)
		{
			creatureBody.gravityScale = 0f;
			CreatureStand.setRecoverFlyDown();
		}
	}

	/// <summary>
	/// Locks movement, sliding and all control and cancels a dash; RecoverDown, skillFinishStatus
	/// or the damage finish handler undo it.
	/// </summary>
	void PreventAllStatus()
	{
		DashKind = DASH_KIND.NONE;
		isActioning = true;
		PreventSlide = true;
		PreventAllControl = true;
	}
	
	
	/// <summary>
	/// Locks control and drops a flying creature with normal gravity, unless it is already falling.
	/// </summary>
	void basicDownInfo()
	{
		PreventAllStatus();
		
		if(ability.mAbility.fFlyHeight != 0)
		{
			if(!CreatureStand.getIsFlyDown())
			{
				CreatureStand.setFlyDown();
				creatureBody.gravityScale = 1f;
			}
		}
	}
	
	public void SetMoveStop()
	{
		moveDirect = 0;
	}

	public int getDirection()
	{
		return moveDirect;
	}

	public bool setAction(NoteActionInfo action, bool isUserControl = false)
	{
		return setActiveAction(isUserControl, action , false);
	}

	/// <summary>
	/// Flying creatures always count as able; ground creatures only while standing.
	/// </summary>
	public bool isAbleGroundAction()
	{
		bool isAble = true;
		if(ability.mAbility.fFlyHeight == 0f)
			isAble = isStandGrounded;

		return isAble;
	}

	public bool isMinionCreature()
	{
		if(ability.mInfo.CharType == ENUM_CREATURE_TYPE.MINION)
			return true;
		
		return false;
	}

	public void setSilentStatus(bool status)
	{
		isSilentStatus = status;
	}

	/// <summary>
	/// Checks whether an attack or action can start and, unless onlyCheck, starts it. Touch needs
	/// no running cooldown, an attack1 clip and attack data; actions need no cooldown, not being
	/// wave-triggered, no silence, their clip and a range test. Then come grounding, the minion
	/// rule (touch only), blocking flags, active AI and an unpaused game. Returns true whenever
	/// every gate passes, including with onlyCheck.
	/// </summary>
	public bool setActiveAction(bool isUserControl, NoteActionInfo actionInfo , bool onlyCheck = false)
	{
		bool isOtherReturn = false;
		if(ability.mInfo.CharType == ENUM_CREATURE_TYPE.MINION)
			isOtherReturn = true;

		bool isBasicActionAble = false;
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			// Touch is the one action open to minions, so the minion flag is cleared here.
			isOtherReturn = false;
			if(coolDownStruct.cooldownTouch == 0)
				if(isExistAnimation(actionStruct.act_attack1) != null)
					if(isExistAttack)
				{
					isBasicActionAble = true;
				}
			break;
		case BattleInfos.EnumAction.Action1:
			// Range test: allowed when user-ordered, when the action has no range (0), or when the
			// range exceeds the nearest enemy's X distance. Example: range 300 with the enemy at
			// 250 passes; at 400 it fails unless the user ordered it.
			if(coolDownStruct.cooldownAction1 == 0)
				if(!ability.mAbility.isWaveAction1)
					if(!isSilentStatus)
					if(isExistAnimation(actionStruct.act_action1)!=null)
					if(isUserControl || actionDector.actionDistance.Action1 == 0 ||
							actionDector.actionDistance.Action1 > autoDecter.absNearEnemyDistanceX)
			{
				isBasicActionAble = true;
			}
			break;
		case BattleInfos.EnumAction.Action2:
			if(coolDownStruct.cooldownAction2 == 0)
				if(!ability.mAbility.isWaveAction2)
					if(!isSilentStatus)
					if(isExistAnimation(actionStruct.act_action2)!=null)
					if(isUserControl || actionDector.actionDistance.Action2 == 0 ||
						actionDector.actionDistance.Action2 > autoDecter.absNearEnemyDistanceX)
					{
						isBasicActionAble = true;
					}
			break;
		case BattleInfos.EnumAction.Action3:
			if(coolDownStruct.cooldownAction3 == 0)
				if(!ability.mAbility.isWaveAction3)
					if(!isSilentStatus)
					if(isExistAnimation(actionStruct.act_action3)!=null)
					if(isUserControl || actionDector.actionDistance.Action3 == 0 ||
						actionDector.actionDistance.Action3 > autoDecter.absNearEnemyDistanceX)
					{
						isBasicActionAble = true;
					}
			break;
		case BattleInfos.EnumAction.Action4:
			if(coolDownStruct.cooldownAction4 == 0)
				if(!ability.mAbility.isWaveAction4)
					if(!isSilentStatus)
					if(isExistAnimation(actionStruct.act_action4)!=null)
					if(isUserControl || actionDector.actionDistance.Action4 == 0 ||
						actionDector.actionDistance.Action4 > autoDecter.absNearEnemyDistanceX)
					{
						isBasicActionAble = true;
					}
			break;
		}

		if(isOtherReturn) return false;
		if(!isBasicActionAble) return false;
	
		if(!isAbleGroundAction()) return false;

		if(actionInfo.action != BattleInfos.EnumAction.toTouch)
		if(isMinionCreature())	//소환 타입이면 평타 이외의 것 실행 불가
			return false;

		// AllGameTimeScale is 0 during a skill pause, so no action starts then.
		if(IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_ActionPreventStatus) || !IsAutoControl || SingleInstance<BattleDataManager>.Instance.AllGameTimeScale == 0f)
		return false;

		if(!onlyCheck)
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
			ToTouch(actionInfo);
			break;
		case BattleInfos.EnumAction.Action1:
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
			setActionExecute(actionInfo);
			break;
		}
		
		return true;
	}


	/// <summary>
	/// Starts an action without the checks of setActiveAction, which setWaveStartAction relies on.
	/// actionNoteInfo is stored first because AniEvent reports the action's phases through it. Slot
	/// N uses mActionList[N-1] and increments actionBalanceList[N-1], which checkNoteAction reads
	/// to balance giant actions; ACTION_START passives then fire and the action name is shown.
	/// </summary>
	public void setActionExecute(NoteActionInfo actionInfo)
	{
		actionNoteInfo = actionInfo;
		SetActionEvent(actionInfo);
		SetBasicSmokeEffect("dust_skill");

		bool isActionSucess = false;
		string strActionName = string.Empty;
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.Action1:
			ToAction1(actionInfo);
			strActionName = ability.mActionList[0].Name;
			isActionSucess = true;
			actionBalanceList[0]++;
			break;
		case BattleInfos.EnumAction.Action2:
			ToAction2(actionInfo);
			strActionName = ability.mActionList[1].Name;
			isActionSucess = true;
			actionBalanceList[1]++;
			break;
		case BattleInfos.EnumAction.Action3:
			ToAction3(actionInfo);
			strActionName = ability.mActionList[2].Name;
			isActionSucess = true;
			actionBalanceList[2]++;
			break;
		case BattleInfos.EnumAction.Action4:
			ToAction4(actionInfo);
			strActionName = ability.mActionList[3].Name;
			isActionSucess = true;
			actionBalanceList[3]++;
			break;
		}

		if(isActionSucess)
		{
			SetPassiveEventTriggerBuff(Passive.ENUM_PASSIVE_TRIGGER.ACTION_START);
			SetPassiveEventTriggerDebuff(Passive.ENUM_PASSIVE_TRIGGER.ACTION_START, this, null);
		}
			
		if(!string.IsNullOrEmpty(strActionName))
		{
			battleStatus.SetSkillInfo(strActionName, 1001);
		}
	}

	/// <summary>
	/// Starts a forward or backward dash and returns whether it did. It refuses on blocking flags,
	/// no current clip, skill_ready or skill playing, a paused game, skill-ready, a ground creature
	/// in the air, or a falling flier. The back dash's dust is mirrored. setDashDelay keeps
	/// IsDashDelay true for 2 s.
	/// </summary>
	public bool setDashAction(DASH_KIND kind, bool isPlayerControl = false)
	{
		bool result = false;

		if(IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_DashPreventStatus))
			return result;
		
		string currentAni = skeletonAnimation.AnimationName;
		if(currentAni == null)
			return result;

		if(currentAni.CompareTo(actionStruct.act_skill_ready1)==0 || currentAni.CompareTo(actionStruct.act_skill1)==0)
			return result;

		if(SingleInstance<BattleDataManager>.Instance.AllGameTimeScale == 0 || isSkillReady)
			return result;

		if(!isStandGrounded && ability.mAbility.fFlyHeight == 0)
			return result;

		if(CreatureStand.getIsFlyDown())
			return result;
		
		DashKind = kind;
		isActioning = true;
	
		if(DashKind == DASH_KIND.FRONT)
		{
			SetBasicSmokeEffect("dust_dash");
			SetAnimation(0, actionStruct.act_dash_front, false);
		}
		else
		{
			SetBasicSmokeEffect("dust_dash", false, 0, true);
			SetAnimation(0, actionStruct.act_dash_back, false);
		}

		StartCoroutine("setDashDelay", 2f);
		result = true;
		return result;
	}

	/// <summary>
	/// Drops the immunity flags and, when alive, active and not groggy, stunned or frozen, releases
	/// the locks and stops movement. Without isForce, creatures in skill-ready are left alone.
	/// </summary>
	public void ClearCreatureAction(bool isForce = false)
	{
		if(!isForce)
		if(isSkillReady)
			return;
		
		IsImmuneExtrardinary = false;
		IsImmuneDamageStatus = false;
		isImmuneForce = false;
		
		if(!IsDead)
		if(cachedGameObject.activeSelf)
		if(!checkEtcDebuffDuplication())
		{
			RecoverDown();
			SetMove(DIRECTION.NONE);
		}
	}

	/// <summary>
	/// One AI decision, started every 0.3 s by UpdateRutine1. The skill comes first; if it does not
	/// start, two frames pass and a note action is tried; if that also fails, after two more frames
	/// a dry run of touch only updates isAbleStatusTouch, without attacking.
	/// </summary>
	IEnumerator checkAbleActionStatus()
	{
		if(checkAbleSkillStatus())
		{
		}
		else
		{
			yield return null;
			yield return null;
			if(checkNoteAction())
			{
			}
			else
			{
				yield return null;
				yield return null;
				
				NoteActionInfo TouchInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
				TouchInfo.action = BattleInfos.EnumAction.toTouch;
				if(setActiveAction(false, TouchInfo, true))
				{
					isAbleStatusTouch = true;
				}
				else
				{
					isAbleStatusTouch = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Refreshes souls, then either tries a skill for the AI or only updates isAbleStatusSkill.
	/// Allies try only in auto mode, enemies always, and never while sliding. A try needs no
	/// cooldown, 2 s of real time since battle start, the ready flag from an earlier dry run, range
	/// and skill balance; rumble and guild battles cast directly, elsewhere a creature with an
	/// interface slot casts through it. Returns true when the cast call returned 0.
	/// </summary>
	public bool checkAbleSkillStatus(bool isAutoCheck = true)
	{
		checkSkillSoul();

		bool isCheckAble = false;
		if(isAutoCheck)
		{
			if(isOriginAliance())
			{
				if(SingleInstance<GameManager>.Instance.IsAutoStatus)
				{
					isCheckAble = true;
				}
			}
			else
			{
				isCheckAble = true;
			}
		}
	
		bool ableActionRate = false;
		if(isCheckAble && !PreventSlide)
		{
			if(coolDownStruct.cooldownSkill1 == 0)
			{
				// realtimeSinceStartup ignores time scale, so the 2 s grace holds even if the
				// battle starts slowed.
				if(Time.realtimeSinceStartup - sceneColtrol.BattleStartTime < 2f)
					return ableActionRate;

				isAbleStatusSkill = false;
				bool skillDistanceCheck = actionDector.CheckAiActionAble(BattleInfos.EnumAction.ToSkill_1);
				if(IsSkillExecuteReady)
				if(skillDistanceCheck)
				if(SingleInstance<BattleDataManager>.Instance.IsAbleSkillUseBalance(this))
				{
					switch(SingleInstance<BattleStageManager>.Instance.stageMode)
					{
					case BattleStageMode.RUMBLE_BATTLE:
					case BattleStageMode.GUILD_GREAT_BATTLE:
						if(setSkillAction(1,true) == 0)
						{
							ableActionRate = true;
						}
						break;
					default:
						//Interface Player
						if(InterfaceNo != 0)
						{
							// InterfaceNo is 1-based with 0 meaning no slot, hence InterfaceNo-1
							// as the list index.
							if(interfaceAliance.interfaceCreatureList[InterfaceNo-1].sendInterface() == 0)
							{
								ableActionRate = true;
							}
						}
						else
						{
							if(setSkillAction(1,true) == 0)
							{
								ableActionRate = true;
							}
						}
						break;
					}
				}
			}
		}
		else
		{
			// Dry run: nothing is cast, and the result only says whether the skill should show as
			// ready.
			if(setSkillAction(1,false) == 0)
			{
				isAbleStatusSkill = true;
			}
			else
			{
				isAbleStatusSkill = false;
			}
		}

		return ableActionRate;
	}
#endregion
}
