/*
 * Plays the post-battle experience animation for one creature. SetExpSpine adds a
 * CreatureBattleExpSpineInfo cell showing the creature's model and must run first. SetExpCharacter
 * records the level and experience before and after into an ExpStruct, works out the total gained
 * and sets the bars to the starting fill; StartExpEvent then runs the animation. expBarMove fills
 * the bar toward the target. When a level was crossed, it fills the bar to full, jumps the shown
 * level straight to the final level, plays the level-up effect and then fills again from zero. The
 * delegate given to SetExpCharacter is called when the animation ends, or at once when nothing was
 * gained.
 */
using UnityEngine;

public class ExpCharacter : Common_Cached
{
    public delegate void ExpCharacterDelegate();
    public GameObject ExpInfo;
    public UILabel gainExpLabel;
    public ParticleControl particle;
    public UISprite expSprite;
    public UISprite NewExpSprite;
    /// <summary>
    /// True only when the computed gain is positive; it decides whether StartExpEvent animates or
    /// finishes straight away.
    /// </summary>
    public bool isGainExp = false;
    ExpCharacterDelegate expDelegate;
    Creature expAbility = null;
    ExpStruct expStruct;
    SkeletonAnimation levelupSkeleton;
    CreatureBattleExpSpineInfo infoCell;
    /// <summary>
    /// Makes the gain label and particle play at most once per component, even though the bar
    /// starts a second pass after a level-up.
    /// </summary>
    bool isGainExpEventOnce;

    void Awake()
    {
        isGainExpEventOnce = false;
        expStruct = new ExpStruct();
        // Hidden until ExpStartDelay shows it.
        gainExpLabel.cachedGameObject.SetActive(false);
    }

    System.Collections.IEnumerator noneExpDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (expDelegate != null)
        {
            expDelegate();
        }
    }

    /// <summary>
    /// infoCell is created here, and SetExpCharacter and setReinitExpInfo use it, so this call
    /// comes first.
    /// </summary>
    public void SetExpSpine(Creature ability)
    {
        GameObject prefab = Resources.Load("Prefabs/UI/Common/CreatureBattleExpSpineInfo") as GameObject;
        prefab = NGUITools.AddChild(cachedGameObject, prefab);
        infoCell = prefab.GetComponent<CreatureBattleExpSpineInfo>();
        infoCell.cachedTransform.localPosition = new Vector3(0, 0, 0);
        infoCell.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        infoCell.UserCreature = ability;
        // A negative x scale mirrors the model; this replaces the 0.9 scale the cell set.
        infoCell.Spine.cachedTransform.localScale = new Vector3(-0.7f, 0.7f, 1);
    }

    public void SetExpCharacter(Creature ability, SimpleJSON.JSONNode data, ExpCharacterDelegate setExpelegate)
    {
        isGainExp = false;

        expDelegate = setExpelegate;
        expAbility = ability;

        expStruct.charNo = ability.mInfo.CharNo;
        expStruct.CharRarity = ability.CharRarity;

        expStruct.before_Level = ability.mLevel.BeforeLevel;
        expStruct.before_Exp = ability.mLevel.BeforeExp;
        // Max experience per level depends on both the level and the rarity.
        expStruct.before_MaxExp = Creature.getMaxExp(expStruct.before_Level, expStruct.CharRarity);

        expStruct.after_Level = ability.mLevel.NowLevel;
        expStruct.after_Exp = ability.mLevel.NowExp;
        expStruct.after_MaxExp = Creature.getMaxExp(expStruct.after_Level, expStruct.CharRarity);

        // Same level: the gain is the plain difference, so going from 40 to 70 gives 30.
        if (expStruct.before_Level == expStruct.after_Level)
        {
            expStruct.gainExp = expStruct.after_Exp - expStruct.before_Exp;
        }
        else if (expStruct.after_Level > expStruct.before_Level)
        {
            int mBLevel = expStruct.before_Level;
            int mALevel = expStruct.after_Level;

            float mTempGainExp = expStruct.before_MaxExp - expStruct.before_Exp;
            for (int i = mBLevel + 1; i < mALevel; i++)
            {
                mTempGainExp += Creature.getMaxOriginExp(i, expStruct.CharRarity);
            }

            mTempGainExp += expStruct.after_Exp;
            expStruct.gainExp = NGUIManager.RoundToInt(mTempGainExp);
        }

        // Only a positive gain turns the animation on and presets both bars to the starting fill.
        if (expStruct.gainExp > 0)
        {
            isGainExp = true;
            float mFillExp = (float)expStruct.before_Exp / (float)expStruct.before_MaxExp;
            expSprite.fillAmount = mFillExp;
            NewExpSprite.fillAmount = mFillExp;
        }

        // The cell shows the starting level so the animation can count up from it.
        infoCell.setLevel(expStruct.before_Level, ability.IsLimitBreak);
    }

    public void StartExpEvent()
    {
        // Both bars start at the same fill. Only NewExpSprite grows, so expSprite keeps showing
        // the earlier amount.
        expSprite.fillAmount = (float)expStruct.before_Exp / (float)expStruct.before_MaxExp;
        NewExpSprite.fillAmount = expSprite.fillAmount;
        if (isGainExp)
        {
            SetExpStart(0.3f);
        }
        else
        {
            FinishDelegate();
        }
    }

    System.Collections.IEnumerator ExpStartDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (isGainExp && !isGainExpEventOnce)
        {
            isGainExpEventOnce = true;
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "common_1");
            particle.gameObject.transform.localPosition = new Vector3(0, 380, 0);
            particle.gameObject.SetActive(true);
            particle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 2);
            gainExpLabel.cachedGameObject.SetActive(true);
            gainExpLabel.cachedTransform.localPosition = new Vector3(0, 25, 0);
            gainExpLabel.cachedTransform.localScale = new Vector3(0, 0, 0);
            gainExpLabel.text = CommonNew.StrBuilder.AppendFormat("+ {0} EXP", expStruct.gainExp).ToString();
            StaticCoroutine.Instance.PingPong(gainExpLabel.cachedGameObject, 0.3f);
        }
    }

    /// <summary>
    /// Started by name, so the string must match the coroutine's method name.
    /// </summary>
    void SetExpStart(float delay = 0)
    {
        StartCoroutine("delayStartEvent", delay);
    }

    /// <summary>
    /// Starts the bar fill and, 0.3 s later, the one-time gain label and particle.
    /// </summary>
    System.Collections.IEnumerator delayStartEvent(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine("expBarMove");
        StartCoroutine("ExpStartDelay", 0.3f);
    }
    
    /// <summary>
    /// Makes the gain label pop from 1.2 to 1.4 scale over 0.2 s; iTween then calls gainExpScaleOut
    /// by name when it completes.
    /// </summary>
    void gainExpScaleFinish()
    {
        System.Collections.Hashtable args = new System.Collections.Hashtable();
        args.Add("looptype", iTween.LoopType.none);
        args.Add("islocal", true);
        args.Add("easetype", iTween.EaseType.easeOutElastic);
        args.Add("delay", 0);
        args.Add("time", 0.2f);
        args.Add("scale", new Vector3(1.4f, 1.4f, 1.0f));
        args.Add("oncompletetarget", this.gameObject);
        args.Add("oncomplete", "gainExpScaleOut");

        gainExpLabel.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 0);
        iTween.ScaleTo(gainExpLabel.cachedGameObject, args);
    }

    /// <summary>
    /// Fades the gain label to transparent over 1.5 s.
    /// </summary>
    void gainExpScaleOut()
    {
        System.Collections.Hashtable args = new System.Collections.Hashtable();
        args.Add("looptype", iTween.LoopType.none);
        args.Add("islocal", true);
        args.Add("easetype", iTween.EaseType.easeOutElastic);
        args.Add("delay", 0);
        args.Add("time", 1.5f);
        args.Add("alpha", 0);

        iTween.FadeTo(gainExpLabel.cachedGameObject, args);
    }

    System.Collections.IEnumerator expBarMove()
    {
        float timer = 0;

        float StartVal = 0;
        float EndVal = 0;
        bool isMaxVal = false;
        // Start and end are fill fractions, so 30 of 100 rising to 70 of 100 gives 0.3 to 0.7.
        StartVal = (float)expStruct.before_Exp / (float)expStruct.before_MaxExp;
        if (expStruct.before_Level == expStruct.after_Level)
        {
            EndVal = (float)expStruct.after_Exp / (float)expStruct.after_MaxExp;
        }
        else
        {
            // When the level changes, this pass only fills the bar to full.
            EndVal = 1;
            isMaxVal = true;
        }

        // Each pass lasts 0.5 s. The timer is clamped so that the last frame lands exactly on
        // EndVal.
        float duration = 0.5f;
        while (true)
        {
            yield return null;
           
            bool isFinish = false;
            timer += Time.deltaTime;
            if (timer > duration)
            {
                timer = duration;
                isFinish = true;
            }

            float perc = timer / duration;
            float toAmount = Mathf.Lerp(StartVal, EndVal, perc);
            NewExpSprite.fillAmount = toAmount;

            if (isFinish)
            {
                NewExpSprite.fillAmount = EndVal;

                if (isMaxVal)
                {
                    // The earlier-amount bar is hidden once a level has been gained.
                    expSprite.cachedGameObject.SetActive(false);
                    // Jumps straight to the final level, however many levels were gained, and
                    // starts that level at zero.
                    expStruct.before_Level = expStruct.after_Level;
                    expStruct.before_Exp = 0;
                    setReinitExpInfo();
                    // If the final experience is 0, the animation ends here. Otherwise a second
                    // pass, with no delay, fills from 0 to the final fraction.
                    if (expStruct.before_Level == expStruct.after_Level && expStruct.before_Exp == expStruct.after_Exp)
                        FinishDelegate();
                    else
                        SetExpStart(0);
                }
                else
                {
                    expStruct.before_Exp = expStruct.after_Exp;
                    FinishDelegate();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Updates the max experience for the new level so the second pass computes its fraction
    /// against it, then updates the level label and plays the effect.
    /// </summary>
    void setReinitExpInfo()
    {
        expStruct.before_MaxExp = Creature.getMaxExp(expStruct.before_Level, expStruct.CharRarity);
        infoCell.setLevel(expStruct.before_Level, expAbility.IsLimitBreak);
        loadLevelUpEffect();
    }

    void FinishDelegate()
    {
        if (expDelegate != null)
        {
            expDelegate();
        }
    }

    /// <summary>
    /// The Spine level-up effect comes from an asset bundle and the particle from Resources. Both
    /// are placed under ExpInfo and sorted two above the current popup depth so they draw over it.
    /// The Spine plays "levelup" once at half speed.
    /// </summary>
    void loadLevelUpEffect()
    {
        string mFileName = "LevelUp_Spine";
        GameObject tempObj = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(mFileName, mFileName);
        tempObj = NGUITools.AddChild(ExpInfo, tempObj);
        tempObj.GetComponent<Renderer>().sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 2;
        tempObj.transform.localScale = new Vector3(1f, 1f, 1f);
        tempObj.transform.localPosition = new Vector3(0, 270, 0);
        levelupSkeleton = tempObj.GetComponent<SkeletonAnimation>();
        levelupSkeleton.customTimeScale = 0.5f;
        levelupSkeleton.state.SetAnimation(0, "levelup", false);

        GameObject mParticleObj = Resources.Load("Prefabs/Particle/LevelUp_Particle1") as GameObject;
        mParticleObj = NGUITools.AddChild(ExpInfo, mParticleObj);
        mParticleObj.transform.localPosition = new Vector3(0, 130, 0);
        mParticleObj.transform.localScale = new Vector3(1f, 1f, 1f);
        mParticleObj.GetComponent<ParticleControl>().SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 2);
    }
}
