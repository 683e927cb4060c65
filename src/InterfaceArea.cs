/*
 * Drives one team area of the battle interface, which is a group button over three creature skill
 * slots. CreateInterfaceAreaMode must run first to fill interfaceCreature, because every other
 * method only loops over that list. Tapping the area forwards InterfaceAreaNo to the scene's
 * InterfacePlayer, but only while touch is allowed and IsClickAbleStatus passes. StartAreaCoolDown
 * starts a countdown that fills areaBg, and it also starts a periodic heal on each living
 * creature. When the countdown ends, a short charge sweep plays. The shared cooldownAreaTime is
 * nonzero while the countdown runs, and it gates both clicking and the all-dead check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterfaceArea : Common_Cached
{
    public int InterfaceAreaNo;

    public UISprite areaBgEffect;
    public UISprite areaBg;
    public UISprite areaBgBlack;
    public UILabel teamLabel;

    public UILabel teamNoLabel;

    public UILabel teamTimerLabel;

    public UIGrid interfaceGrid;

    public UIButton groupButton;

    /// <summary>
    /// Defaults to 30 seconds, but Start replaces it with element 0 of the GiantBattleAreaInfo
    /// client data before any cooldown can run.
    /// </summary>
    private float areaCoolTime = 30.0f;

    /// <summary>
    /// Holds the seconds elapsed in the current area cooldown. InterfaceAreaCoolRator writes it
    /// every frame and sets it back to 0 when the cooldown finishes. If that coroutine is stopped
    /// early, the field keeps its last value.
    /// </summary>
    public float cooldownAreaTime = 0f;

    /// <summary>
    /// Fraction of hpTotal healed per tick by RevocerHpRator. For example, 0.05 of 2000 HP heals
    /// 100 every two seconds.
    /// </summary>
    private float recoverHpValue = 0.05f;

    /// <summary>
    /// Fetched lazily from groupButton the first time isPreventTouch is read or written.
    /// </summary>
    private Collider boxCollider;

    public List<InterfaceCreature> interfaceCreature = new List<InterfaceCreature>();

    /// <summary>
    /// Does not store its own flag; it reads and writes the enabled state of the group button's
    /// collider. True means the collider is off, so the button gets no taps.
    /// </summary>
    public bool isPreventTouch
    {
        get
        {
            if (boxCollider == null) boxCollider = groupButton.GetComponent<Collider>();
            if (boxCollider.enabled)
            {
                return false;
            }
            return true;
        }
        set
        {
            if (boxCollider == null) boxCollider = groupButton.GetComponent<Collider>();
            if (value)
            {
                boxCollider.enabled = false;
            }
            else
            {
                boxCollider.enabled = true;
            }
        }
    }


    void Start()
    {
        // Element 0 of the parsed GiantBattleAreaInfo array is the cooldown length in seconds, and
        // element 1 is the HP fraction healed per tick.
        areaCoolTime = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantBattleAreaInfo"))[0].AsFloat;
        recoverHpValue = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantBattleAreaInfo"))[1].AsFloat;

        teamTimerLabel.text = string.Empty;
        areaBg.spriteName = "team_bg_on";

        areaBgEffect.alpha = 0;

        BattleStageMode mode = SingleInstance<BattleStageManager>.Instance.stageMode;

        switch (mode)
        {
            // 거대 전투.
            case BattleStageMode.GIANT_BATTLE:
                
                // Only giant battle mode starts the polling coroutine; every other mode starts
                // nothing here. Starting it by name lets StopCoroutine with the same string stop
                // it.
                StartCoroutine("CheckAbleRator");
                break;
        }
    }


    /// <summary>
    /// Runs IsClickAbleStatus once every three frames until coroutines on this component are
    /// stopped.
    /// </summary>
    IEnumerator CheckAbleRator()
    {
        while (true)
        {
            IsClickAbleStatus();
            yield return null;
            yield return null;
            yield return null;
        }
    }

    /// <summary>
    /// Shows the area as out of play. It stops any running cooldown, fills the background fully in
    /// 80% black, and hides the timer while keeping the team labels visible.
    /// </summary>
    public void SetDeadBg()
    {
        StopCoroutine("InterfaceAreaCoolRator");

        areaBg.spriteName = "team_bg";
        areaBg.color = Color.black;
        areaBg.alpha = 0.8f;
        areaBg.fillAmount = 1;

        teamTimerLabel.alpha = 0;
        teamNoLabel.alpha = 1;
        teamLabel.alpha = 1;
    }

    /// <summary>
    /// The area is clickable only when all four hold: no cooldown is running, BattleDataManager is
    /// not in its skill-ready stop, time is not paused, and at least one assigned creature is
    /// alive. Passing false skips the cooldown shortcut in IsAllDeadAreaCreatures, so that call
    /// only checks creatures.
    /// </summary>
    bool IsClickAbleStatus()
    {
        bool isReturn = true;

        bool isAllDeadCheck = IsAllDeadAreaCreatures(false);

        if (cooldownAreaTime != 0 || SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng || Time.timeScale <= 0 || isAllDeadCheck)
        {
            isReturn = false;
        }

        return isReturn;
    }

    /// <summary>
    /// Always makes exactly three InterfaceCreature prefabs and adds each to both this area's list
    /// and the caller's list. So calling it twice would give six slots here. gridRange becomes the
    /// grid's cell width; for example, 120 puts the three slots 120 units apart.
    /// </summary>
    public void CreateInterfaceAreaMode(int gridRange,List<InterfaceCreature> interfaceCreatureList)
    {
        int temp = 3;

        for (int ii = 0; ii < temp; ii++)
        {
            Vector3 scale = new Vector3(1, 1, 0);
            GameObject intefaceObject = Instantiate(Resources.Load("Prefabs/PlayGame/InterfaceCreature"), scale, Quaternion.identity) as GameObject;
            InterfaceCreature tempScript = intefaceObject.GetComponent<InterfaceCreature>();

            this.interfaceCreature.Add(tempScript);
            interfaceCreatureList.Add(tempScript);

            // The parent is set first so that the local scale that follows is relative to the
            // grid.
            tempScript.cachedTransform.parent = this.interfaceGrid.cachedTransform;
            tempScript.cachedTransform.localScale = scale;

            switch (ii)
            {
                case 0:
                    {
                        intefaceObject.name = "a";
                        break;
                    }
                case 1:
                    {
                        intefaceObject.name = "b";
                        break;
                    }
                case 2:
                    {
                        intefaceObject.name = "c";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }                    
        }

        // Reposition lays the new children out using the cell width set just before it.
        interfaceGrid.cellWidth = gridRange;
        interfaceGrid.Reposition();
	}


    /// <summary>
    /// Taps are dropped while the collider is off or the area is not clickable. Otherwise,
    /// InterfacePlayer decides what selecting this area number does.
    /// </summary>
    public void ClickInterfaceArea()
    {
        if (isPreventTouch || !IsClickAbleStatus())
            return;

        SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.ChangeInterfaceStatus(InterfaceAreaNo);
    }

    

    /// <summary>
    /// Switches between the area as a whole and its single skills. On, the area labels and
    /// background show, the group button takes taps, the slot skill buttons stop taking taps, and
    /// any charge sweep is cleared. Off, healing stops, the area visuals hide, the group button is
    /// blocked, and the skill buttons work again.
    /// </summary>
    public void SetInterfaceReadyMode(bool isOn)
    {
        for (int ii = 0; ii < interfaceCreature.Count; ii++)
        {
            interfaceCreature[ii].SetInterfaceReadyMode(isOn);
        }

        if (isOn)
        {
            isPreventTouch = false;

            teamNoLabel.text = InterfaceAreaNo.ToString();
            teamLabel.alpha = 1;
            teamNoLabel.alpha = 1;
            areaBg.alpha = 1;
            areaBgBlack.alpha = 0.7f;

            SetInterfaceClickAble(false);

            ClearChargetEffect();
        }
        else
        {
            // Stopping by name ends every RevocerHpRator instance started on this component, one
            // per healed creature.
            StopCoroutine("RevocerHpRator");
            isPreventTouch = true;

            teamLabel.alpha = 0;
            teamNoLabel.alpha = 0;
            areaBg.alpha = 0;
            areaBgBlack.alpha = 0;

            SetInterfaceClickAble(true);
        }
    }

    /// <summary>
    /// Starts one heal coroutine per slot whose creature exists and is alive. Empty or dead slots
    /// get none.
    /// </summary>
    void SetRevocerHpStatus()
    {

        for (int ii = 0; ii < interfaceCreature.Count; ii++)
        {
            CreatureBasic targetCreature = interfaceCreature[ii].targetCreature;

            if (targetCreature != null && !targetCreature.IsDead)
            {
                StartCoroutine("RevocerHpRator", targetCreature);
            }
        }
    }

    /// <summary>
    /// Heals right away, then every two seconds. The amount is cut to an int: hpTotal 1234 times
    /// 0.05 is 61.7, which heals 61. Only a stop by name ends the loop.
    /// </summary>
    IEnumerator RevocerHpRator(CreatureBasic targetCreature)
    {
        while (true)
        {
            int recoverHp = (int)(targetCreature.battleOrigin.hpTotal * recoverHpValue);

            targetCreature.setRecoverHp(recoverHp, true, false, false, false, true);
            yield return new WaitForSeconds(2);
        }
    }

    /// <summary>
    /// Each earlier cooldown and heal is stopped before it is started again, so repeated calls
    /// restart the timer from zero instead of running copies side by side.
    /// </summary>
    public void StartAreaCoolDown()
    {
        InterFace playRobby = SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer;

        StopCoroutine("InterfaceAreaCoolRator");
        this.StartCoroutine("InterfaceAreaCoolRator");

        StopCoroutine("RevocerHpRator");
        SetRevocerHpStatus();
    }

    /// <summary>
    /// Fills areaBg from 0 to 1 over areaCoolTime and counts the label down. With areaCoolTime 30,
    /// at 10.5 s t is 0.35 and Lerp(30, 0, 0.35) is 19.5, which truncates to 19. The label shows
    /// that as 20 on the next frame, because it prints the previous frame's value plus one. The
    /// first frame shows 31.
    /// </summary>
    IEnumerator InterfaceAreaCoolRator()
    {
        float lerpTime = areaCoolTime;
        float currentLerpTime = 0;

        float startValue = 0;
        float endValue = 1;

        int startTime = (int)areaCoolTime;
        int endTime = 0;

        int toDurationTime = startTime;
        int writeDuration = startTime;

        while (true)
        {
            // TimerView
            if (writeDuration != toDurationTime)
            {
                // Copies the value computed on the last loop, so the label always runs one frame
                // behind the fill.
                writeDuration = toDurationTime;
            }

            teamTimerLabel.text = CommonNew.StrBuilder1.AppendFormat("{0}",writeDuration + 1).ToString();

            bool isFinish = false;
            // Uses scaled deltaTime, so the cooldown halts while Time.timeScale is 0 and runs
            // slower in slow motion.
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            float toAmount = Mathf.Lerp(startValue, endValue, t);
            toDurationTime = (int)Mathf.Lerp(startTime, endTime, t);

            // Stays above zero for the whole run, which keeps IsClickAbleStatus false until the
            // finish block resets it.
            cooldownAreaTime = currentLerpTime;

            // 스킬 게이지
            areaBg.fillAmount = toAmount;

            // At the end, each slot's ready cover is hidden, the timer text is cleared,
            // cooldownAreaTime is reset so the area can be clicked again, and the charge sweep
            // plays.
            if (isFinish)
            {
                for (int ii = 0; ii < interfaceCreature.Count; ii++)
                {
                    interfaceCreature[ii].modeReadyCover.alpha = 0;
                }

                teamTimerLabel.text = string.Empty;
                cooldownAreaTime = 0;

                ChargeOnEffect();

                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Turns the collider of every slot's skill button on or off together.
    /// </summary>
    public void SetInterfaceClickAble(bool isOn)
    {
        for (int ii = 0; ii < interfaceCreature.Count; ii++)
        {
            interfaceCreature[ii].skillButton.GetComponent<Collider>().enabled = isOn;
        }
    }

    /// <summary>
    /// Stops every coroutine on this component at once: the polling, cooldown, heal and sweep
    /// coroutines.
    /// </summary>
    public void StopAllRator()
    {
        base.StopAllCoroutines();
    }

    /// <summary>
    /// Returns true when no slot holds a living creature. A null target counts as dead, so an empty
    /// list returns true. With the default argument, a running cooldown also returns true without
    /// checking any creature.
    /// </summary>
    public bool IsAllDeadAreaCreatures(bool isCheckCool = true)
    {
        bool isReturn = true;

        if (isCheckCool && cooldownAreaTime != 0)
        {
            return isReturn;
        }

        List<InterfaceCreature> interfaceList = interfaceCreature;

        for (int ii = 0; ii < interfaceList.Count; ii++)
        {
            if (interfaceList[ii].targetCreature != null)
            {
                if (!interfaceList[ii].targetCreature.IsDead)
                {
                    isReturn = false;
                    break;
                }
            }
        }

        return isReturn;
    }

    /// <summary>
    /// Ends any sweep in progress and hides the effect sprite.
    /// </summary>
    void ClearChargetEffect()
    {
        StopCoroutine("AreaBgEffectRator");
        areaBgEffect.alpha = 0;
    }

    /// <summary>
    /// Clears first so a sweep that is still running cannot overwrite the new one's fill and alpha.
    /// </summary>
    void ChargeOnEffect()
    {
        ClearChargetEffect();

        areaBgEffect.alpha = 1;
        areaBgEffect.fillAmount = 0;
        StartCoroutine("AreaBgEffectRator");
    }

    /// <summary>
    /// Runs in two phases on scaled time. First the effect's fill sweeps from 0 to 1 in 0.3 s, then
    /// its alpha fades from 1 to 0 in 1 s. Each phase clamps its timer and sets the exact end value
    /// before it moves on.
    /// </summary>
    IEnumerator AreaBgEffectRator()
    {
        float startValue = 0;
        float endValue = 1;

        // 스킬 게이지
        float timer = 0;
        float duration = 0.3f;
        while (true)
        {
                bool isFinish = false;
                timer += Time.deltaTime;
                if (timer > duration)
                {
                    timer = duration;
                    isFinish = true;
                }          

                float t = timer / duration;
                float toAmount = Mathf.Lerp(startValue, endValue, t);

                areaBgEffect.fillAmount = toAmount;

            if (isFinish) 
            {
                areaBgEffect.fillAmount = endValue;
                break;
            }

            yield return null;
        }

        // 2. A) EndOn
        timer = 0;
        // The second phase reuses the timer and lerp limits, now fading alpha over one second.
        duration = 1f;

        startValue = 1;
        endValue = 0;
        while (true)
        {
            bool isFinish = false;
            timer += Time.deltaTime;
            if (timer > duration)
            {
                timer = duration;
                isFinish = true;
            }
           

            float t = timer / duration;
            float toValue = Mathf.Lerp(startValue, endValue, t);

            areaBgEffect.alpha = toValue;

            if (isFinish) 
            {
                areaBgEffect.alpha = endValue;
                break;
            }

           
            yield return null;
        }
    }

}
