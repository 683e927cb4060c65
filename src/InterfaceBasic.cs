/*
 * Base behaviour for one creature skill slot. setCharacterInfo binds a CreatureBasic and sets up
 * the thumbnail, glow and soul pips. Subclasses then call checkSoulStatus, setAbleStatus and
 * setCooldownStatus each frame to refresh pips, glow and cooldown cover. SetButtonPushStatus(true)
 * starts a per-frame watch of the skill button: holding it shows the skill range and slows game
 * time to 0.35, and releasing it restores both. A tap goes through setSkillButton, which asks the
 * creature to use skill 1 and shows a localized message for failure codes 1 to 6.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterfaceBasic : Common_Cached
{
    public UIGrid CreatureSoulGrid = new UIGrid();
    /// <summary>
    /// Three soul pips. setSoulEffect indexes them by soul count, so a count above 3 would go past
    /// the array.
    /// </summary>
    public UISprite[] CreatureSoulSprite = new UISprite[3];

    public UISprite skillBgSprite;
    public UIButton skillButton;
    public UISprite skillImgSprite;

    public UISprite skillCover;
    public UISprite preventSkillCover;
    public UILabel skillCoolDownLabel;

    public ParticleControl skillParticleControl;

    public UISprite glowEffect;

    public bool isPreventTouch = false;

    /// <summary>
    /// Last observed state of the skill button. UpdatBbuttonPushStatus compares against it to react
    /// only when the state changes.
    /// </summary>
    UIButtonColor.State prevSkillButtonStatus = UIButtonColor.State.Normal;

    /// <summary>
    /// Handle to the running glow fade, kept so a new fade can stop the old one first.
    /// </summary>
    IEnumerator glowAniRator;
    /// <summary>
    /// True once a fade-in has been started and false once a fade-out has. This keeps the per-frame
    /// setAbleStatus from restarting the same fade every frame.
    /// </summary>
    bool buttonAniBoolStatus;

    /// <summary>
    /// Stays null for an empty slot. setCharacterInfo then deactivates the slot, and the per-frame
    /// refresh methods return early.
    /// </summary>
    public CreatureBasic targetCreature = null;
    protected bool deadStatus = false;

    int interfacesoulCount;
    int prevInterfacesoulCount = 0;

    /// <summary>
    /// Resets the remembered cooldown and turns the glow fully off before updates begin.
    /// </summary>
    protected virtual void InitDatas()
    {
        prevSkillCoolDown = 0f;
        glowEffect.alpha = 0;
        buttonAniBoolStatus = false;
    }

    public virtual void StopInterfaceAllRator()
    {
        this.StopAllCoroutines();
    }

    /// <summary>
    /// Does nothing during the tutorial scenario (ScenarioNo 0) at steps 0 to 1 and 6 to 10, or in
    /// rumble battle; for example, step 7 returns at once. On starts the per-frame watch. Off stops
    /// the watch and hides the range view. If the button was held at that moment, it also clears
    /// the range flag and puts time scale back to 1, unless a skill-ready stop is active.
    /// </summary>
    public virtual void SetButtonPushStatus(bool isOn)
    {
        bool heroLockStatus = false;

        if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0)
        {
            int scenarioNo = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioStepNo;

            if (scenarioNo < 2 || (scenarioNo>=6 && scenarioNo <=10))
                heroLockStatus = true;

        }

        if (heroLockStatus || SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.RUMBLE_BATTLE)
            return;

        if (isOn)
        {
            StartCoroutine("UpdatBbuttonPushStatus");
        }
        else
        {
            StopCoroutine("UpdatBbuttonPushStatus");
            SingleInstance<BattleDataManager>.Instance.getSceneControl().skillRangeEffect.SetStopView();

            if (prevSkillButtonStatus == UIButtonColor.State.Pressed)
            {
                SingleInstance<BattleDataManager>.Instance.isSkillRangeStatus = false;

                if (!SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng)
                {
                    SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1;
                }
            }

            // Reset so the next watch starts from Normal and does not see a stale press.
            prevSkillButtonStatus = UIButtonColor.State.Normal;
        }
	}

	/// <summary>
	/// Acts only on frames where the button state differs from the last recorded one, and records
	/// the new state after handling it.
	/// </summary>
	protected IEnumerator UpdatBbuttonPushStatus()
	{
		while (true)
		{
			if (prevSkillButtonStatus != skillButton.state)
            {
                // 2. 버튼이 정지 상태에서 눌러 졌는지만 확인.
                if (prevSkillButtonStatus == UIButtonColor.State.Pressed)
                {
                    // When leaving Pressed, the range preview is hidden before the new state is
                    // handled.
                    SingleInstance<BattleDataManager>.Instance.getSceneControl().skillRangeEffect.SetStopView();
                }

				ChangedButtonPushStatus(skillButton);
			}

			prevSkillButtonStatus = skillButton.state;

			yield return null;
		}
	}

	/// <summary>
	/// Ignores changes when there is no creature, during a skill-ready stop, or outside battle.
	/// Pressed shows this creature's skill range and slows all game time to 0.35. Any other state
	/// clears the range flag and puts time back to 1, unless a skill-ready stop holds it.
	/// </summary>
	void ChangedButtonPushStatus(UIButton targetButton)
	{

        if (targetCreature == null || SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng || !SingleInstance<BattleDataManager>.Instance.isBattleStatus)
            return;

		UIButtonColor.State currentState = UIButtonColor.State.Normal;
		currentState = targetButton.state;

        switch (currentState)
        {
            case UIButtonColor.State.Pressed:
                {
                    SingleInstance<BattleDataManager>.Instance.isSkillRangeStatus = true;
                    SingleInstance<BattleDataManager>.Instance.getSceneControl().skillRangeEffect.SetSkillRangeView(targetCreature);
                    SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0.35f;
                    break;
                }
            default:
                {
                    SingleInstance<BattleDataManager>.Instance.isSkillRangeStatus = false;

                    if (!SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng)
                    {
                        SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1;
                    }

                    break;
                }
        }
	}

	/// <summary>
	/// A null creature deactivates the whole slot. Otherwise the glow sprite name comes from the
	/// soul count that skill 1 needs; for example, 2 gives character_thumbnail_cover_light_2. The
	/// thumbnail is copied into normalSprite so the button keeps it when its state changes. Giant
	/// creatures hide the pips and use their own glow position and frame.
	/// </summary>
	public virtual void setCharacterInfo(CreatureBasic checkCreature)
    {
        targetCreature = checkCreature;

        // Unity Editor에서 체크.
        if (targetCreature != null)
        {
            interfacesoulCount = checkCreature.ability.mAbility.soulToSkill1;

            glowEffect.spriteName = CommonNew.StrBuilder.AppendFormat("character_thumbnail_cover_light_{0}", interfacesoulCount ).ToString();

            SingleInstance<GameManager>.Instance.setStageThumImage(skillButton.BtnSprite, targetCreature.ability, false);

            skillButton.normalSprite = skillButton.BtnSprite.spriteName;

            skillCover.fillAmount = 0.0f;

            for (int ii = 0; ii < CreatureSoulSprite.Length; ii++)
            {
                // Hides every pip whose index is at least soulToSkill1. With soulToSkill1 of 2,
                // only index 2 hides.
                if (ii > targetCreature.ability.mAbility.soulToSkill1 -1 )
                    CreatureSoulSprite[ii].cachedGameObject.SetActive(false);
            }


            // 거대 크리쳐 스킬 임시 수정. 
            if (targetCreature.isGiantCreature)
            {
                // Giant creatures show no soul pips at all, so the grid is hidden instead of
                // repositioned.
                CreatureSoulGrid.cachedGameObject.SetActive(false);

                glowEffect.spriteName = "giant_thumbnail_cover_light";
                glowEffect.cachedTransform.localPosition = new Vector3(-1, 30, 0);

                skillBgSprite.spriteName = "titan_thumbnail_cover";
            }
            else
            {
                CreatureSoulGrid.Reposition();
            }            
        }
        else
        {
            cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Acts only when the creature's battle soul count differs from the count shown last.
    /// </summary>
    protected void checkSoulStatus()
    {
        if (targetCreature != null)
        {
            interfacesoulCount = targetCreature.battleOrigin.soulCount;
            if (interfacesoulCount != prevInterfacesoulCount)
            {
                setSoulEffect(interfacesoulCount, 1);
                // Updated after setSoulEffect because that method reads the old count as the start
                // of the range it fills.
                prevInterfacesoulCount = interfacesoulCount;
            }
        }
    }

    /// <summary>
    /// Fills pips from the previous count up to the new one and gives each a bounce scale tween
    /// that ignores time scale; going from 1 to 3 fills indices 1 and 2. When the count drops, the
    /// fill loops do nothing, and kind 1 instead resets every pip from the new count upward to the
    /// empty sprite. Kind 0 always resets those pips.
    /// </summary>
    void setSoulEffect(int count, int soulKind, bool isWithEffect = true)
    {
        string soulSpriteName = CommonNew.StrBuilder.AppendFormat("soul_{0}",1).ToString();

        int tempPrevCount = prevInterfacesoulCount;
        // This range is empty unless the count grew.
        for (int ii = tempPrevCount; ii < count; ii++)
        {
            CreatureSoulSprite[ii].spriteName = soulSpriteName;
        }

        if (isWithEffect)
        {
            for (int ii = tempPrevCount; ii < count; ii++)
            {
                CreatureSoulSprite[ii].cachedTransform.localScale = new Vector3(0, 0, 1);

                TweenScale tweenScale = TweenScale.Begin(CreatureSoulSprite[ii].cachedGameObject, 0.5f, new Vector3(1, 1, 1));
                tweenScale.ignoreTimeScale = true;
                tweenScale.method = UITweener.Method.BounceIn;
            }
        }

        switch(soulKind){
            case 0:
                {
                    for (int ii = count; ii < CreatureSoulSprite.Length; ii++)
                    {
                        soulSpriteName = CommonNew.StrBuilder.AppendFormat("soul_{0}",0).ToString();
                        CreatureSoulSprite[ii].spriteName = soulSpriteName;
                    }

                    break;
                }
            case 1: 
                {
                    if (prevInterfacesoulCount > interfacesoulCount)
                    {
                        for (int ii = count; ii < CreatureSoulSprite.Length; ii++)
                        {
                            soulSpriteName = CommonNew.StrBuilder.AppendFormat("soul_{0}", 0).ToString();
                            CreatureSoulSprite[ii].spriteName = soulSpriteName;
                        }
                    }
                    break;
                }
           
        }        
    }

    /// <summary>
    /// When the creature can use its skill, the block cover hides and the glow fades in once, but
    /// only during battle. Otherwise both covers show and the glow fades out once. onOff always
    /// ends up as 1 or 2, so the glow branch runs on every call.
    /// </summary>
    public void setAbleStatus()
    {
        if (targetCreature == null)
        {
            return;
        }

        float enableValue = 1f;
        int onOff = 0;

        if (targetCreature.isAbleStatusSkill)
        {
            preventSkillCover.alpha = 0;
            skillCover.alpha = 1;
            onOff = 1;
        }
        else
        {
            preventSkillCover.alpha = enableValue;
            skillCover.alpha = enableValue;
            onOff = 2;
        }

        ButtonOnEffect tempObject = null;

        // 2. 1이거나 2일때 수행. 
        if (onOff != 0)
        {
            int iiIndex = targetCreature.InterfaceNo - 1;

            if (onOff == 1 && SingleInstance<BattleDataManager>.Instance.isBattleStatus)
            {
                    // 문양 스킬.
                    if (!buttonAniBoolStatus)
                    {
                        buttonAniBoolStatus = true;

                        if (glowAniRator != null)
                        {
                            StopCoroutine(glowAniRator);
                        }

                        // The old fade is stopped first so two coroutines never fight over the
                        // glow's alpha.
                        glowAniRator = targetImageGlowEffect(glowEffect, true);
                        StartCoroutine(glowAniRator);
                    }
            }
            else 
            {
                // 버튼 빛 나기.
                if (buttonAniBoolStatus)
                {
                    buttonAniBoolStatus = false;

                    if (glowAniRator != null)
                    {
                        StopCoroutine(glowAniRator);
                    }

                    glowAniRator = targetImageGlowEffect(glowEffect, false);
                    StartCoroutine(glowAniRator);
                }
            }
        }
    }

    /// <summary>
    /// Eases alpha from its current value to 1 or 0 over 0.3 s. It uses unscaled time, so it still
    /// runs while the game is slowed. The sine curve eases out: halfway through, t is sin(pi/4),
    /// about 0.71.
    /// </summary>
    IEnumerator targetImageGlowEffect(UISprite targetSprite,bool isOn)
    {
        float lerpTime = 0.3f;
        float currentLerpTime = 0;
        float startValue = targetSprite.alpha;
        float endValue = targetSprite.alpha;

        if (isOn)
        {
            endValue = 1f;
        }
        else
        {
            endValue = 0;
        }

        while (true)
        {
            bool isFinish = false;
            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            t = Mathf.Sin(t * Mathf.PI * 0.5f);

            targetSprite.alpha = Mathf.Lerp(startValue, endValue, t);

            if (isFinish) {
                targetSprite.alpha = endValue;
                break;
            }
           
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Moves alpha straight from 0 to 1, or 1 to 0, at three times unscaled speed, which takes
    /// about a third of a second. It stops once the end value is reached.
    /// </summary>
    IEnumerator ChaLightEffect(UISprite targetSprite, bool isOn)
    {
        float timer = 0;
        float StartVal = 0;
        float EndVal = 1;

        if (!isOn)
        {
            StartVal = 1;
            EndVal = 0;
        }

        while (true)
        {
            timer += Time.unscaledDeltaTime * 3f;
            float toAmount = Mathf.Lerp(StartVal, EndVal, timer);
            targetSprite.alpha = toAmount;

            if (isOn && toAmount >= EndVal)
                break;
            else if (!isOn && toAmount <= EndVal)
                break;
            yield return null;
        }
    }

    float prevSkillCoolDown = 0;

    /// <summary>
    /// The label shows the remaining cooldown rounded with N0, and is empty at zero. The cover
    /// fills as 1 minus the charged amount, so an amount of 0.25 leaves the cover at 0.75.
    /// </summary>
    public void setCooldownStatus()
    {
        if (targetCreature == null)
        {
            return;
        }

        float cooldownSkill = targetCreature.coolDownStruct.cooldownSkill1;

        if (cooldownSkill != 0)
        {
            skillCoolDownLabel.text = cooldownSkill.ToString("N0");
        }
        else
        {
            skillCoolDownLabel.text = string.Empty;
        }

        // Unity's bool test on an object is false when the sprite is unassigned or destroyed, so
        // the cover update is skipped then.
        if (skillCover)
        {
            float tempAmount = targetCreature.coolDownStruct.coolAmountSkill1;

            skillCover.fillAmount = 1 - tempAmount;

            prevSkillCoolDown = targetCreature.coolDownStruct.coolAmountSkill1;
        }
    }

    /// <summary>
    /// Empty hook; InterfaceCreature overrides it to animate the HP bar.
    /// </summary>
    public virtual void setDamage()
    {

    }

    /// <summary>
    /// Returns 1 at once while touch is blocked. It asks the creature to use skill 1, where result
    /// 0 means success, and replays the particle only when isExecute is set and the skill
    /// succeeded. A user click returns the creature's code and shows a message for codes 1 to 6.
    /// Other calls return 1 whatever happened.
    /// </summary>
    int setSkillButton(bool isExecute, bool isUserClick = false)
    {
        if (isPreventTouch)
        {
            return 1;
        }

        int isExecuteResult = 0;
        int skillResult = 0;

        if (isUserClick)
        {
            // Gives bounce feedback on every user tap, even one that then fails.
            StaticCoroutine.Instance.PingPong(skillButton.cachedGameObject, 0f);
        }

        // With no creature or a dead one, skillResult stays 0 and isExecuteResult stays 0, so no
        // particle plays.
        if (targetCreature != null && !targetCreature.IsDead)
        {
            skillResult = targetCreature.setSkillAction(1, isExecute, false, isUserClick);

            if (skillResult == 0)
            {
                isExecuteResult = 1;
            }
        }

        if (isExecute && isExecuteResult != 0)
        {
            ParticleControl particleControl = skillParticleControl;
            // Turning the object off and on again restarts the particle from its start.
            particleControl.cachedGameObject.SetActive(false);
            particleControl.cachedGameObject.SetActive(true);
            particleControl.ignoreTimeScale = true;
            particleControl.ignoreTimeScaleNoneStopStatus = true;
            particleControl.SetSortingOrder(10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        }

        // 유저 클릭이면. 문구 출력.
        if (isUserClick)
        {
            switch (skillResult)
            {
                // 문양에서 자동 수행 에러. 
                case -1:
                    {
                        break;
                    }
                // 성공.
                case 0:
                    {
                        break;
                    }
                // 실패들 체크. 
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        // The string key is built from the code; result 3, for example, reads
                        // PlayGameSkillEnableComment_3.
                        string targetKey =  CommonNew.StrBuilder1.AppendFormat("PlayGameSkillEnableComment_{0}",skillResult).ToString();
                        string commentString = SingleInstance<StringManager>.Instance.getString(targetKey);
                        SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(commentString, Color.yellow, 50);

                        //스킬 발동 불가능                         
                        break;
                    }
            }
            return skillResult;
        }

        return 1;
    }

    /// <summary>
    /// Triggers the skill without the tap bounce or failure message.
    /// </summary>
    public int sendInterface()
    {
        return setSkillButton(true);
    }

    /// <summary>
    /// Player tap path: plays the bounce and shows any failure message.
    /// </summary>
    public void onClickInterface()
    {
        setSkillButton(true, true);
    }
}
