/*
 * Runs the battle HUD. It lays out one or two team panels according to the stage mode and checks
 * the giant's soul state every third frame to drive the giant glow and button effects. It also
 * forwards per-creature UI updates, which callers address by 1-based interface number. Team swaps
 * run as a timed sequence: the game is frozen, the two panels trade places, the outgoing team
 * flashes white and is squashed away, and the incoming team pops in. The sequence ends when
 * SetTargetWhiteEffect3Finish restores time. prevLiveCreatreList and nowLiveCreatreList are shared
 * by ChangeInterfaceStatus and the effect callbacks, and only SetTargetWhiteEffect3Finish clears
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterFace : Common_Cached 
{
	public InterfaceSkill interfaceGiantSkill;
	private float interfaceAreaCoolDuration = 2.0f;
	public List<InterfaceArea> interfaceAreaList;
	public List<InterfaceCreature> interfaceCreatureList;
	public InterfaceGiantArea interfaceGiantArea;
	public ButtonOnEffect buttonEffectGiant;

	public UISprite glowGiantEffect;
	public Common_Action giantButtonAction;

	public bool isPreventTouch = false;
	public bool isPlayer = false;

	public int NowMainInterfaceArea
	{ 
		get	{ return nowMainInterfaceArea; }
	}
	/// <summary>
	/// 1-based number of the team area currently in control. It starts at 1 in Awake, and
	/// ChangeInterfaceStatus uses it as interfaceAreaList[number - 1].
	/// </summary>
	private int nowMainInterfaceArea;
    private IEnumerator glowGiantRator;

	float interfaceAreaCoolAmount;

	/// <summary>
	/// Living members of the outgoing team, gathered during a swap. The scale-finish callbacks only
	/// receive a GameObject, so they search this list to find the creature to deactivate.
	/// </summary>
	private List<CreatureBasic> prevLiveCreatreList;
	/// <summary>
	/// Living members of the incoming team, gathered during a swap and animated in by
	/// ChangeTeamIncomeEffectRator.
	/// </summary>
	private List<CreatureBasic> nowLiveCreatreList;

	void Awake()
	{
        // Both lists must exist before any ChangeInterfaceStatus call, because the swap appends to
        // them rather than recreating them.
        prevLiveCreatreList = new List<CreatureBasic>();
        nowLiveCreatreList = new List<CreatureBasic>();
        this.nowMainInterfaceArea = 1;
		UpdateRevivePotionCount();
	}

	void Start()
	{
		InitInterface();

        // The giant polling coroutine is never started in these four modes, so the glow and pulse
        // effects stay at whatever state they start in.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        { 
            case BattleStageMode.GIANT_BATTLE:
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.DEMO_CREATURE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
                break;

            default:
                StartCoroutine("GiantAbleRator");
                break;
        }
	}

	private void InitInterfaceArea()
	{
		// Area 0 starts as the active team (ready mode off) and area 1 waits in ready mode. In
		// non-giant modes area 1 is deactivated, but it still receives this call.
		interfaceAreaList[0].SetInterfaceReadyMode(false);
		interfaceAreaList[1].SetInterfaceReadyMode(true);
	}

	private void InitInterface()
	{
		// x -300 and y -175 match the lowered position that setGiantButtonOn computes (75 - 250).
		interfaceGiantSkill.cachedTransform.localPosition = new Vector3(-300.0f, -175.0f, 0.0f);
		int areaWidth = 200;

		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{ 
			case BattleStageMode.GIANT_BATTLE:
				// Only GIANT_BATTLE builds a second team area. It uses a narrower width of 180 and
				// places area 1 at the right at 0.7 scale; ChangeInterfaceStatus later swaps these
				// slots between the two areas.
				areaWidth = 180;
                interfaceAreaList[0].cachedTransform.localPosition = new Vector3(-300.0f, 0.0f, 0.0f);
                interfaceAreaList[1].cachedTransform.localPosition = new Vector3(225.0f, -10.0f, 0.0f);
                interfaceAreaList[1].cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.0f);
                interfaceAreaList[0].CreateInterfaceAreaMode(areaWidth, interfaceCreatureList);
                interfaceAreaList[1].CreateInterfaceAreaMode(areaWidth, interfaceCreatureList);

                // The cooperator entry is appended after both areas have been built from
                // interfaceCreatureList, so it takes the highest interface number in
                // setInterfaceTextShow and setDamage.
                MakeFriendCreatureInterface();
                interfaceGiantArea.RightArea.cachedGameObject.SetActive(false);
				break;

			default:
				interfaceAreaList[0].cachedTransform.localPosition = new Vector3(-300.0f, 0.0f, 0.0f);
				interfaceAreaList[0].CreateInterfaceAreaMode(areaWidth, interfaceCreatureList);
				interfaceAreaList[1].cachedGameObject.SetActive(false);
				break;        
		}

		InitInterfaceArea();
	}

	private void MakeFriendCreatureInterface()
	{
		Vector3 origin_scale = new Vector3(1.0f, 1.0f, 0.0f);

		// Loads the cooperator creature prefab by resource path; it is then appended to
		// interfaceCreatureList.
		GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/PlayGame/InterfaceCreature_for_Cooperator"), origin_scale, Quaternion.identity) as GameObject;
		
		InterfaceCreature target = go.GetComponent<InterfaceCreature>();

		interfaceCreatureList.Add(target);
		// Parenting comes before the scale and position are set, so those values are applied
		// relative to this HUD's transform.
		target.cachedTransform.parent = this.cachedTransform;
		target.cachedTransform.localScale = origin_scale;
		target.cachedTransform.localPosition  = new Vector3(702.0f, 132.7f, 0.0f);
		go.name = "a";
	}

    /// <summary>
    /// Moves the giant skill button to x -300 with y 75 when on, or y 75 - 250 = -175 when off. The
    /// 0.8 scale is applied immediately rather than animated.
    /// </summary>
    public void setGiantButtonOn(bool isOn)
    {
        Vector3 from = new Vector3(-300.0f, 0.0f, 0.0f);

        float downYamount = 250.0f;

        if (isOn == true)
        {
            from.y = 75.0f;
        }
        else   // 내려가 있어야한다면.
        {
            from.y = 75.0f - downYamount;
        }

        interfaceGiantSkill.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1);

        giantButtonAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, interfaceGiantSkill, from, 0.0f, 0.5f, null);
    }

	public int revivePotionCount;
	/// <summary>
	/// Recomputed from scratch on each call: 0 when there is no buff list or no revive buff,
	/// otherwise the count of the first REVIVE_POTION buff found. In GATE_DEFENSE, potions already
	/// used this battle are subtracted; for example, a buff count of 3 with 1 used gives 2.
	/// </summary>
	public void UpdateRevivePotionCount() 
	{
		revivePotionCount = 0;

		if (SingleInstance<BattleStageManager>.Instance.userBuffList != null)
		{
            Buff revieveBuff = SingleInstance<BattleStageManager>.Instance.userBuffList.Find(target => target.BuffType == Buff.ENUM_BUFF_TYPE.REVIVE_POTION);

			if (revieveBuff != null)
			{
				revivePotionCount = revieveBuff.BuffCount;
				switch (SingleInstance<BattleStageManager>.Instance.stageMode)
				{
					case BattleStageMode.GATE_DEFENSE:
						revivePotionCount -= SingleInstance<PlayGameManager>.Instance.useRevivePotionCount;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Loops forever, re-evaluating the giant state once every three frames. The loop is not
	/// throttled by time, so its rate follows the frame rate.
	/// </summary>
	private IEnumerator GiantAbleRator()
	{
		while (true)
		{
			setAbleGiantEffect();

			yield return null;
			yield return null;
			yield return null;
		}
	}

	
	public void StopInterfaceAllRator()
	{
		// Besides the giant polling loop, this also stops any team-swap coroutines running on this
		// component.
		StopAllCoroutines();
		interfaceGiantArea .StopAllCoroutines();

		for (int i = 0; i < interfaceAreaList.Count; i++)
		{
			interfaceAreaList[i].StopAllRator();

			for (int k = 0; k < interfaceAreaList[i].interfaceCreature.Count; k++)
			{
				interfaceAreaList[i].interfaceCreature[k].StopInterfaceAllRator();
			}
		}
	}

	/// <summary>
	/// Ignores the request during scenario 0 tutorial steps below 2 or from 6 to 10, and in
	/// RUMBLE_BATTLE. For example, step 7 is ignored and step 3 applies. Otherwise it forwards the
	/// request only to entries that are non-null and active.
	/// </summary>
	public void SetButtonPushStatus(bool isOn)
	{
		bool isSceanrio = false;
		if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0)
		{
			// lastExecuteScenario is read only when ScenarioNo is 0, so other scenarios never
			// touch it.
			int scenarioStepNo = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioStepNo;
			
			if (scenarioStepNo < 2)
			{
				isSceanrio = true;
			}
			else if (scenarioStepNo >= 6 && scenarioStepNo <= 10)
			{
				isSceanrio = true;
			}
		}

		if (isSceanrio || SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.RUMBLE_BATTLE)
		{
			return;
		}

		for (int i = 0; i < interfaceCreatureList.Count; i++)
		{
			if (interfaceCreatureList[i] != null && interfaceCreatureList[i].cachedGameObject.activeSelf == true)
			{
				interfaceCreatureList[i].SetButtonPushStatus(isOn);
			}
		}
	}

	/// <summary>
	/// Decides whether the giant is ready and sets the glow, button pulse and ping-pong to match.
	/// When the battle is not running or a skill pause is active, including during a team swap,
	/// everything is switched off. When the giant area has no creature, nothing is changed.
	/// </summary>
	private void setAbleGiantEffect()
	{
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:
			case BattleStageMode.DEMO_CREATURE:
				break;

			default:
				// ChangeInterfaceStatus sets isSkillReadyStopIng to true, so the glow fades out
				// for the whole duration of a team swap.
				if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == true && SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng == false)
				{
					CreatureBasic giantCreature		= (interfaceGiantArea).giantCreature; // 최상단 자이언트.
					bool isEnoughGiantSoul			= false ; // 소울이 가득찼는가?
				
					
					// 자이언트가 맨위에 올라가있으면서 전투 조건중임.
					if (giantCreature != null)
					{
						// Once giant mode is on, readiness follows the creature's battle-check
						// status instead of the soul counter.
						if (giantCreature.isGiantModeOn == true)
						{
							if (giantCreature.IsBattleCheckStatus == true) 
							{
								isEnoughGiantSoul = true;
							}   
						}
						else
						{
							// Only an exactly full counter counts as ready; a count below the
							// total leaves the glow off.
							if (giantCreature.summonGiantTimerInfo.giantSummonSoulCount == giantCreature.summonGiantTimerInfo.giantSummonSoulTotal)
							{
								isEnoughGiantSoul = true;
							}
						}
					
						if (isEnoughGiantSoul == true)
						{
							if (giantCreature.isOriginAliance() == true)
							{
								
								// Only an originally allied giant clears the giant status on the
								// minimi.
								SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true).SetClearGiantStatus();
							}

							// The glow coroutine is restarted on every poll. targetImageGlowEffect
							// reads the current alpha as its start value, so each restart
							// continues the fade from where it stands instead of jumping.
							if (glowGiantRator != null)
							{
								StopCoroutine(glowGiantRator);
							}
							glowGiantRator = targetImageGlowEffect(glowGiantEffect , true);
							StartCoroutine(glowGiantRator);

							// The pulse and ping-pong effects run only while time is not paused
							// and before giant mode is active. Once the giant is out, the glow
							// stays on but the pulse stops.
							if (Time.timeScale > 0.0f && giantCreature.isGiantModeOn == false)
							{
								buttonEffectGiant.StartEffect(80, 1);
								(interfaceGiantArea).StartGiantPingPongRator(true);
							}
							else
							{
								buttonEffectGiant.StopEffect();
								(interfaceGiantArea).StartGiantPingPongRator(false);
							}
						}
						else
						{
							if (glowGiantRator != null)
							{
								StopCoroutine(glowGiantRator);
							}

							glowGiantRator = targetImageGlowEffect(glowGiantEffect, false);
							StartCoroutine(glowGiantRator);

							buttonEffectGiant.StopEffect();
							(interfaceGiantArea).StartGiantPingPongRator(false);
						}
					}
				}
				else
				{
					if (glowGiantRator != null)
					{
						StopCoroutine(glowGiantRator);
					}

					glowGiantRator = targetImageGlowEffect(glowGiantEffect, false);
					StartCoroutine(glowGiantRator);
					buttonEffectGiant.StopEffect();
					(interfaceGiantArea).StartGiantPingPongRator(false);
				}
				break;
		}
	}

	/// <summary>
	/// Eases the sprite's alpha from its current value to 1 (on) or 0 (off) over 0.3 seconds, using
	/// a sine ease-out. For example, at 0.15 s, t = 0.5 and sin(π/4) ≈ 0.71, so a fade-in from 0
	/// has reached about 0.71. Unscaled time keeps the fade moving while Time.timeScale is 0.
	/// </summary>
	IEnumerator targetImageGlowEffect(UISprite targetSprite, bool isOn)
	{
		float lerpTime = 0.3f;

		float currentLerpTime = 0;
		float startValue = targetSprite.alpha;
		float endValue = 0;

		if (isOn == true)
		{
			endValue = 1.0f;
		}
		else
		{
			endValue = 0.0f;
		}

		while (true)
		{
			bool isFinish = false;

			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				// Clamping to lerpTime makes the final frame land exactly on endValue.
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			t = Mathf.Sin(t * Mathf.PI * 0.5f);
			targetSprite.alpha = Mathf.Lerp(startValue, endValue, t);

			if (isFinish == true)
			{
				targetSprite.alpha = endValue;
				break;
			}

			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// targetInterfaceNo is 1-based and 0 means no interface. The text is shown on
	/// interfaceCreatureList[number - 1] and is skipped in rumble and guild great battle.
	/// </summary>
	public void setInterfaceTextShow(int targetInterfaceNo, string strInfo, Color toColor)
	{
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:
				break;

			default:
				if (targetInterfaceNo != 0)
				{
					InterfaceCreature target = interfaceCreatureList[targetInterfaceNo - 1];
					if (target != null)
					{
						target.setInterfaceTextShow(strInfo, toColor);
					}
				}
                break;
		}
	}

	/// <summary>
	/// Pairs creatureList[i] with interfaceCreatureList[i] by position, so creatureList must not be
	/// longer than the interface list.
	/// </summary>
	public void setCharacterInfo(List<CreatureBasic> creatureList)
	{
		for (int i = 0; i < creatureList.Count; i++)
		{
			interfaceCreatureList[i].setCharacterInfo(creatureList[i]);
		}
	}

	public void updateRevivePotionText(int count)
	{
		for (int i = 0; i < this.interfaceCreatureList.Count; i++)
		{
			this.interfaceCreatureList[i].updateRevivePotionText(count);
		}
	}

	/// <summary>
	/// Uses the same 1-based numbering as setInterfaceTextShow: 0 does nothing, and 2 flashes
	/// interfaceCreatureList[1].
	/// </summary>
	public void setDamage(int interfaceNo)
	{
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:
				break;

			default:
				if (interfaceNo != 0 && interfaceCreatureList[interfaceNo - 1] != null)
				{
					interfaceCreatureList[interfaceNo - 1].setDamage();
				}
				break;
		}
	}


	/// <summary>
	/// Matches areas by their own InterfaceAreaNo rather than by list position, and puts every area
	/// except the main one into ready mode.
	/// </summary>
	public void UpdateMainInterfaceArea()
	{
		for (int i = 0; i < interfaceAreaList.Count; i++)
		{
			if (interfaceAreaList[i].InterfaceAreaNo == nowMainInterfaceArea)
			{
				interfaceAreaList[i].SetInterfaceReadyMode(false);
			}
			else
			{
				interfaceAreaList[i].SetInterfaceReadyMode(true);
			}
		}
	}

    /// <summary>
    /// Swaps control to the 1-based team interfaceNo. It freezes the game, swaps the two panels'
    /// slots, hides and resets the outgoing team, and places the incoming team at scale zero. The
    /// rest is left to the effect coroutines, which unfreeze the game at the end.
    /// </summary>
    public void ChangeInterfaceStatus(int interfaceNo)
	{
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GIANT_BATTLE:
                SingleInstance<GiantBattleData>.Instance.m_GiantBurstData.OnClickPowerDown();
                break;
        }

        // The freeze is lifted only in SetTargetWhiteEffect3Finish, at the end of the incoming
        // animation.
        SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
        SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0f;

		SingleInstance<CreateCharacterManager>.Instance.SelectedCharacterTeamNo = interfaceNo;

		int prevInterfaceNo = nowMainInterfaceArea;
		nowMainInterfaceArea = interfaceNo;

		// If interfaceNo equals the current area, both references point to the same area and the
		// position swap has no effect.
		InterfaceArea beforeInterfaceArea = interfaceAreaList[prevInterfaceNo - 1];
		InterfaceArea nowInterfaceArea = interfaceAreaList[nowMainInterfaceArea - 1];

        // The incoming panel takes the outgoing panel's position and scale, and the reverse. In
        // giant battle this moves the new team into the full-size left slot.
        Vector3 changeBeforePos = nowInterfaceArea.cachedTransform.localPosition;
        Vector3 changeBeforeScale = nowInterfaceArea.cachedTransform.localScale;

        Vector3 changeAfterPos = beforeInterfaceArea.cachedTransform.localPosition;
        Vector3 changeAfterScale = beforeInterfaceArea.cachedTransform.localScale;

		// 위치 변경 작업.
        beforeInterfaceArea.cachedTransform.localPosition = changeBeforePos;
        beforeInterfaceArea.cachedTransform.localScale = changeBeforeScale;

        nowInterfaceArea.cachedTransform.localPosition = changeAfterPos;
        nowInterfaceArea.cachedTransform.localScale = changeAfterScale;

        // 이전팀 죽음 처리.
        CreatureBasic lastStickChar = SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackAliance(true, false, true, true);
        // The spawn anchor defaults to the saved position of a dead ally. It is replaced by the
        // ally found by FindFrontBackAliance, then by each living outgoing creature in turn, so
        // the last living one wins.
        Vector3 liveCreateTargetPos = SingleInstance<BattleDataManager>.Instance.saveDeadAliancePos;

        if (lastStickChar != null)
        {
            liveCreateTargetPos = lastStickChar.cachedTransform.localPosition;  
        }
       
        // 모두 다 설정 해제.
        for (int i = 0; i < beforeInterfaceArea.interfaceCreature.Count; i++)
        {
            CreatureBasic targetCre = beforeInterfaceArea.interfaceCreature[i].targetCreature;
            if (targetCre.IsDead == false)
            {
                prevLiveCreatreList.Add(targetCre);

                // The outgoing creatures lose auto control and have their skill cooldowns and
                // extra buff options reset, so they return fresh if this team is selected again.
                targetCre.AutoControl(false);
                liveCreateTargetPos = targetCre.cachedTransform.localPosition;


                targetCre.ResetActionSkillCoolDown();
                targetCre.buffControl.setEtcOptionAllClear(true);
                beforeInterfaceArea.interfaceCreature[i].setCooldownStatus();
                beforeInterfaceArea.interfaceCreature[i].setAbleStatus();
            }
        }
        

        
        // 남은팀 생존.
        CreatureBasic lastCreature = null;

        Vector3 initCreaturePos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
		// The spawn range's other edge is stage position 1 moved left by half of RimitAreaSize.
		initCreaturePos.x = initCreaturePos.x + (SingleInstance<BattleDataManager>.Instance.RimitAreaSize * (-0.5f));

        // The soul rate is rebuilt from zero and then summed over the incoming team in the loop
        // below.
        SingleInstance<BattleStageManager>.Instance.getSceneControl().ResetBuffSoulRate();

		for (int i = 0; i < nowInterfaceArea.interfaceCreature.Count; i++)
        {
            CreatureBasic targetCre = nowInterfaceArea.interfaceCreature[i].targetCreature;
            if (targetCre.IsDead == false)
            {
                lastCreature = targetCre;

                targetCre.checkAbleSkillStatus(false);

                nowLiveCreatreList.Add(targetCre);


                targetCre.setCreatureBasicSetting(false, false);


                nowInterfaceArea.interfaceCreature[i].setCooldownStatus();
                nowInterfaceArea.interfaceCreature[i].setAbleStatus();

                // Spawn x is chosen between the anchor and the stage edge, whichever is smaller.
                // Unity's int Random.Range excludes its maximum: an anchor of 120 and an edge of
                // -80 give x in -80..119, and equal values give exactly that value.
                int minX = 0;
                int maxX = 0;
                if (liveCreateTargetPos.x < initCreaturePos.x)
                {
                    minX = (int)liveCreateTargetPos.x;
                    maxX = (int)initCreaturePos.x;
                }
                else
                {    
                    minX = (int)initCreaturePos.x;
                    maxX = (int)liveCreateTargetPos.x;
                }

                targetCre.cachedTransform.localPosition = new Vector3(Random.Range(minX, maxX), SingleInstance<BattleDataManager>.Instance.GroundBasicY, 0.0f);
                // Zero scale hides the creature until ChangeTeamIncomeEffectRator scales it up.
                targetCre.cachedTransform.localScale = new Vector3(0, 0, 0);
            }

			// Every incoming creature adds its soul charge, dead or alive. The sum covers base,
			// added and buff ability values.
			SingleInstance<BattleStageManager>.Instance.getSceneControl().AddBuffSoulRate(targetCre.ability.mAbility.nSouldCharge + targetCre.ability.mAddAbility.nSouldCharge + targetCre.ability.mBuffAbility.nSouldCharge);
        }

        if (lastCreature != null)
        {
            // The giant minimi follows the last living incoming creature, if there is one.
            SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true).SetFollowCreature(lastCreature);
        }

        

		// 타겟 제거.
		SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(false, null);

		// An outgoing team with survivors goes on cooldown and waits in ready mode; a fully dead
		// team only gets the dead background.
		if (beforeInterfaceArea.IsAllDeadAreaCreatures(false) == false)
		{
			beforeInterfaceArea.StartAreaCoolDown();
			beforeInterfaceArea.SetInterfaceReadyMode(true);
		}
		else
		{
			beforeInterfaceArea.SetDeadBg();
		}

        nowInterfaceArea.SetInterfaceReadyMode(false);


        // The shared list itself is passed, so the scale callbacks search the same list the
        // coroutine iterates.
        StartCoroutine(SetChangeEffect(prevLiveCreatreList));
	}

    /// <summary>
    /// With no living outgoing creatures, the incoming effect starts at once. Otherwise each
    /// outgoing creature is processed 0.1 s apart in unscaled time. Only the last one's chain
    /// (SetTargetWhiteEffect1Finish, then SetTargetScaleEffect1Finish) starts the incoming team.
    /// </summary>
    private IEnumerator SetChangeEffect(List<CreatureBasic> prevCreatureList)
    {
		if (prevCreatureList.Count == 0)
		{
            StartCoroutine(ChangeTeamIncomeEffectRator());
		}
		else
		{
			for (int i = 0; i < prevCreatureList.Count; i++)
			{
				float timer = 0.0f;

				while (true)
				{
					timer += Time.unscaledDeltaTime;
					if (timer > 0.1f)
					{
						break;
					}

					yield return null;
				}

				CreatureBasic targetCreature = prevCreatureList[i];
				if (targetCreature.IsDead == false)
				{
					SceneControl.CreatureWhiteEffectDelegate targetDelegate = null;

					if (i == prevCreatureList.Count - 1)
					{
						targetDelegate = SetTargetWhiteEffect1Finish;

					}
					else
					{
						targetDelegate = SetTargetWhiteEffect2Finish;
					}

					StartCoroutine(SingleInstance<BattleDataManager>.Instance.getSceneControl().CreatureWhileEffectRator(targetCreature, 1.0f, 0.2f, targetDelegate));
				}
			}
		}

        yield return null;
    }

	/// <summary>
	/// Squashes the creature to (0, 20, 1) over 0.12 s. When its GameObject is already null, it
	/// calls the finish step directly with null, so the incoming effect still starts.
	/// </summary>
	private void SetTargetWhiteEffect1Finish(CreatureBasic targetCreature)
	{
		if (targetCreature.cachedGameObject != null)
		{
			targetCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetCreature, new Vector3(0.0f, 20.0f, 1.0f), 0.0f, 0.12f, SetTargetScaleEffect1Finish, true);
		}
		else
		{
			SetTargetScaleEffect1Finish(targetCreature.cachedGameObject);
		}
	}

	private void SetTargetWhiteEffect2Finish(CreatureBasic targetCreature)
	{
		if (targetCreature.cachedGameObject != null)
		{
			targetCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetCreature, new Vector3(0.0f, 20.0f, 1.0f), 0.0f, 0.12f, SetTargetScaleEffect2Finish, true);
		}
		else
		{
			SetTargetScaleEffect2Finish(targetCreature.cachedGameObject);
		}
	}

    /// <summary>
    /// Deactivates the hidden creature and starts bringing in the new team; this is the
    /// last-creature path.
    /// </summary>
    private void SetTargetScaleEffect1Finish(GameObject targetObj)
    {
        CreatureBasic creature = prevLiveCreatreList.Find(target => target.cachedGameObject == targetObj);
        if (creature != null)
        {
            creature.cachedGameObject.SetActive(false);
        }

        StartCoroutine(ChangeTeamIncomeEffectRator());
    }

    /// <summary>
    /// Same deactivation as SetTargetScaleEffect1Finish, but it does not start the incoming effect,
    /// because other creatures remain.
    /// </summary>
    private void SetTargetScaleEffect2Finish(GameObject targetObj)
    {
        CreatureBasic creature = prevLiveCreatreList.Find(target => target.cachedGameObject == targetObj);
        if (creature != null)
        {
            creature.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For each living incoming creature: shake the camera, start it white at scale (0, 20, 0), and
    /// scale it to 1 over 0.1 s. Each creature waits 0.1 s of unscaled time after the previous one.
    /// The last creature's completion leads to SetTargetWhiteEffect3Finish.
    /// </summary>
    private IEnumerator ChangeTeamIncomeEffectRator()
    {
        float timer = 0.0f;

        for (int i = 0; i < nowLiveCreatreList.Count; i++)
        {
            CreatureBasic targetNowCreature = nowLiveCreatreList[i];
			if (targetNowCreature.IsDead == false)
			{
				SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.setShake(0.5f, 20.0f, 1.0f, true, 0.0f);
				targetNowCreature.setCreatureOn(false);
				targetNowCreature.cachedTransform.localScale = new Vector3(0.0f, 20.0f, 0.0f);
				targetNowCreature.skeletonAnimation.WhiteValue = 1.0f;

				if (i == nowLiveCreatreList.Count - 1)
				{
					targetNowCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetNowCreature, new Vector3(1.0f, 1.0f, 1.0f), 0, 0.1f, SetTargetScaleEffect3Finish, true);
				}
				else
				{
					targetNowCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetNowCreature, new Vector3(1.0f, 1.0f, 1.0f), 0, 0.1f, SetTargetScaleEffect4Finish, true);
				}


				timer = 0.0f;
				while (true)
				{
					timer += Time.unscaledDeltaTime;
					if (timer > 0.1f)
					{
						break;
					}

					yield return null;
				}
			}
        }
	}

    /// <summary>
    /// Runs the scene's white effect on the last incoming creature and chains into
    /// SetTargetWhiteEffect3Finish, which ends the swap.
    /// </summary>
    private void SetTargetScaleEffect3Finish(GameObject targetObj)
    {
        CreatureBasic creature = nowLiveCreatreList.Find(target => target.cachedGameObject == targetObj);
        if (creature != null)
        {
            StartCoroutine(SingleInstance<BattleDataManager>.Instance.getSceneControl().CreatureWhileEffectRator(creature, 0.0f, 0.2f, SetTargetWhiteEffect3Finish));
        }
    }

	/// <summary>
	/// Same white effect for the non-last creatures, with no follow-up step.
	/// </summary>
	private void SetTargetScaleEffect4Finish(GameObject targetObj)
	{
		CreatureBasic creature = nowLiveCreatreList.Find(target => target.cachedGameObject == targetObj);
		if (creature != null)
		{
			StartCoroutine(SingleInstance<BattleDataManager>.Instance.getSceneControl().CreatureWhileEffectRator(creature, 0.0f, 0.2f, null));
		}
	}



    /// <summary>
    /// Ends the swap. It empties both lists so the next swap starts clean, then lifts the skill
    /// pause, restores time scale 1 and hands battle control back through
    /// SetBattleTeamOnControl(0).
    /// </summary>
    private void SetTargetWhiteEffect3Finish(CreatureBasic targetCreature)
    {
        prevLiveCreatreList.Clear();
        nowLiveCreatreList.Clear();

        SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = false;
        SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;

		SingleInstance<BattleDataManager>.Instance.getSceneControl().SetBattleTeamOnControl(0);
	}

    /// <summary>
    /// Picks the lowest-numbered area, other than the current one, that still has someone alive. It
    /// swaps to that area and flags the giant burst data. It returns the chosen 1-based number, or
    /// 0 when no other team can fight; for example, current 1 with area 2 alive returns 2.
    /// </summary>
    public int AutoChangeInterfaceStatus()
    {
        int reuslt = 0;
        for (int i = 0; i < interfaceAreaList.Count; i++)
        {
            int adjustNum = i + 1;

            if (nowMainInterfaceArea != adjustNum)
            {
                bool isDead = interfaceAreaList[adjustNum - 1].IsAllDeadAreaCreatures(true);
                if (isDead == false)
                {
                    reuslt = adjustNum;
                    break;
                }
            }
        }

        if (reuslt != 0)
        {
            ChangeInterfaceStatus(reuslt);
            SingleInstance<GiantBattleData>.Instance.m_GiantBurstData.m_bCalledDead = true;
        }

        return reuslt;
    }

	/// <summary>
	/// Counts non-null, living creatures in the 1-based area; for example, areaNo 2 reads
	/// interfaceAreaList[1].
	/// </summary>
	public int CheckAreaLiveCreatureCount(int areaNo)
	{
		int result = 0;

		List<InterfaceCreature> creatureList = interfaceAreaList[areaNo - 1].interfaceCreature;
		for (int i = 0; i < creatureList.Count; i++)
		{
			if (creatureList[i].targetCreature != null && creatureList[i].targetCreature.IsDead == false)
			{
				result++;
			}
		}

		return result;
	}
}
