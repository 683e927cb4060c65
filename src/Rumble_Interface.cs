/*
 * Runs the rumble battle HUD, which shows up to five thumbnail slots per side with animated HP
 * bars and soul gauges, and queues each side's waiting fighters to enter the field one at a time.
 * Awake caches the slot widgets. SetRumbleInterfaceSetting then fills the ally and enemy lists,
 * gives each creature a 1-based InterfaceNo and draws its slot. StartRumbleBattleTimer starts one
 * polling coroutine per creature and a countdown per side that has someone waiting. The polling
 * coroutines compare current HP and gauge values with the last shown ones and restart short tweens
 * when they differ. Every slot array is indexed by InterfaceNo - 1, and each finished countdown
 * spawns its fighter before chaining the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rumble_Interface : Common_Cached
{
    /// <summary>
    /// Seconds each waiting fighter counts down before spawning; the same span drives the drain of
    /// the cooldown circle in delayCircleEffect.
    /// </summary>
    public float mTimeLimitSpawn = 12f; //최대스폰 타임리밋
    public int rumbleWaveCount;

    public UISprite alianceSoulSprite;
    public UISprite enemySoulSprite;
    public UILabel alianceSoulText;
    public UILabel enemySoulText;

    /// <summary>
    /// Despite the name, these hold the 0-based list index of the next fighter to spawn per side,
    /// so index 1 is the second creature in the list.
    /// </summary>
    private int nextAlianceWaveInterfaceNo = 1;
    private int nextEnemyWaveInterfaceNo = 1;

    /// <summary>
    /// Last HP fraction handed to an HP tween per slot, indexed InterfaceNo - 1; Awake presets 1
    /// (full), and AmountHpAction overwrites it as soon as a tween starts.
    /// </summary>
    private float[] aliancePrevHpAmount = new float[5];
    private float[] enemyPrevHpAmount = new float[5];

    /// <summary>
    /// Last gauge value drawn per side; it starts at 0 to match the empty fill set in Awake, so the
    /// first nonzero gauge triggers an update.
    /// </summary>
    private float prevAlianceSoulValue;
    private float prevEnemySoulValue;

    /// <summary>
    /// Per-creature polling coroutines (UpdateHpStatue) keyed by InterfaceNo, kept so
    /// AmountHpAction can stop a dead creature's polling.
    /// </summary>
    private Dictionary<int, IEnumerator> alianceBasicRatorDic = new Dictionary<int, IEnumerator>();
    private Dictionary<int, IEnumerator> enemyBasicRatorDic = new Dictionary<int, IEnumerator>();
    /// <summary>
    /// Currently running HP tweens keyed by InterfaceNo, so a new HP change stops the old tween
    /// before starting a fresh one.
    /// </summary>
    private Dictionary<int, IEnumerator> alianceRatorDic = new Dictionary<int, IEnumerator>();
    private Dictionary<int, IEnumerator> enemyRatorDic = new Dictionary<int, IEnumerator>();

    private IEnumerator alianceSoulRator;
    private IEnumerator enemySoulRator;

    /// <summary>
    /// Slot widgets for the five UI slots per side; lists longer than five would index past these
    /// arrays.
    /// </summary>
    private UISprite[] alianceThumbImageArr = new UISprite[5];
    private UISprite[] enemyThumbImageArr = new UISprite[5];

    private UILabel[] alianceLevelArr = new UILabel[5];
    private UILabel[] enemyLevelArr = new UILabel[5];

    private UIGrid[] alianceStarArr = new UIGrid[5];
    private UIGrid[] enemyStarArr = new UIGrid[5];

    private UISprite[] alianceHpArr = new UISprite[5];
    private UISprite[] enemyHpArr = new UISprite[5];
    private UISprite[] alianceHpEffectArr = new UISprite[5];
    private UISprite[] enemyHpEffectArr = new UISprite[5];

    private UISprite[] alianceCoverArr = new UISprite[5];
    private UISprite[] enemyCoverArr = new UISprite[5];

    private UISprite[] alianceCircleArr = new UISprite[5];
    private UISprite[] enemyCircleArr = new UISprite[5];

    private UILabel[] alianceCircleTimeArr = new UILabel[5];
    private UILabel[] enemyCircleTimeArr = new UILabel[5];

    private UISprite[] alianceThumBox = new UISprite[5];
    private UISprite[] enemyThumBox = new UISprite[5];

    private UISprite[] alianceCombiArr = new UISprite[5];
    private UISprite[] enemyCombiArr = new UISprite[5];

    private UISprite[] alianceAreaChainArr = new UISprite[5];
    private UISprite[] enemyAreaChainArr = new UISprite[5];

    private List<CreatureBasic> alianceList = new List<CreatureBasic>();
    private List<CreatureBasic> enemyList = new List<CreatureBasic>();

    /// <summary>
    /// Heal particle instance attached under each matched creature's thumbnail, replayed by
    /// SetHealEffect.
    /// </summary>
    private Dictionary<CreatureBasic, ParticleControl> healEffectDic = new Dictionary<CreatureBasic, ParticleControl>();

    private bool isSpawnFinish;

    /// <summary>
    /// Soul gauges are cleared in every stage mode, while slot lookups happen only in rumble mode.
    /// </summary>
    private void Awake()
    {
        alianceSoulSprite.fillAmount = 0f;
        enemySoulSprite.fillAmount = 0f;
        alianceSoulText.text = "0";
        enemySoulText.text = "0";

        BattleStageMode stageNo = SingleInstance<BattleStageManager>.Instance.stageMode;

        // Outside rumble battle the slot arrays stay filled with nulls and the previous HP values
        // stay at 0.
        if (stageNo != BattleStageMode.RUMBLE_BATTLE)
            return;

        //Hp, Thumnail Set
        GameObject alianceObj = transform.Find("Aliance").gameObject;
        GameObject enemyObj = transform.Find("Enemy").gameObject;

        // Each side's root holds children named "1" to "5", each with the same subtree, so slot i
        // is found under child i + 1.
        for (int i = 0; i < alianceThumbImageArr.Length; i++)
        {            
            aliancePrevHpAmount[i] = 1f;
            alianceThumbImageArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Image", i + 1).ToString()).GetComponent<UISprite>();
            alianceStarArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/StarGrid", i + 1).ToString()).GetComponent<UIGrid>();
            alianceHpArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/HpBg/Hp", i + 1).ToString()).GetComponent<UISprite>();
            alianceHpEffectArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/HpBg/HpEffect", i + 1).ToString()).GetComponent<UISprite>();
            alianceThumBox[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/BoxBg_Image", i + 1).ToString()).GetComponent<UISprite>();
            alianceLevelArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/LevelLabel", i + 1).ToString()).GetComponent<UILabel>();

            alianceCoverArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Cover", i + 1).ToString()).GetComponent<UISprite>();
            alianceCircleArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Cover_Circle", i + 1).ToString()).GetComponent<UISprite>();
            alianceCircleTimeArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Cover_Label", i + 1).ToString()).GetComponent<UILabel>();

            alianceCombiArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Combi", i + 1).ToString()).GetComponent<UISprite>();
            alianceAreaChainArr[i] = alianceObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_AreaChain", i + 1).ToString()).GetComponent<UISprite>();
        }

        for (int i = 0; i < enemyThumbImageArr.Length; i++)
        {            
            enemyPrevHpAmount[i] = 1f;
            enemyThumbImageArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Image", i + 1).ToString()).GetComponent<UISprite>();
            enemyStarArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/StarGrid", i + 1).ToString()).GetComponent<UIGrid>();
            enemyHpArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/HpBg/Hp", i + 1).ToString()).GetComponent<UISprite>();
            enemyHpEffectArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/HpBg/HpEffect", i + 1).ToString()).GetComponent<UISprite>();
            enemyThumBox[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/BoxBg_Image", i + 1).ToString()).GetComponent<UISprite>();
            enemyLevelArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/LevelLabel", i + 1).ToString()).GetComponent<UILabel>();

            enemyCoverArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Cover", i + 1).ToString()).GetComponent<UISprite>();
            enemyCircleArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Cover_Circle", i + 1).ToString()).GetComponent<UISprite>();
            enemyCircleTimeArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Cover_Label", i + 1).ToString()).GetComponent<UILabel>();

            enemyCombiArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_Combi", i + 1).ToString()).GetComponent<UISprite>();
            enemyAreaChainArr[i] = enemyObj.transform.Find(CommonNew.StrBuilder.AppendFormat("{0}/Thum_AreaChain", i + 1).ToString()).GetComponent<UISprite>();
        }
    }

    void Start()
    {

    }


    /// <summary>
    /// Must run after SetRumbleInterfaceSetting has set InterfaceNo, because that number is the
    /// dictionary key; a second call throws, since Dictionary.Add rejects existing keys.
    /// </summary>
    private void SetRumbleHpUpdate()
    {
        if (alianceList != null)
        {
            for (int i = 0; i < alianceList.Count; i++)
            {
                var obj = alianceList[i];
                IEnumerator ie = UpdateHpStatue(obj);
                StartCoroutine(ie);
                // StartCoroutine has already run the coroutine up to its first yield, so it is
                // stored only after it is running.
                alianceBasicRatorDic.Add(obj.InterfaceNo, ie);
            }
        }

        if (enemyList != null)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                var obj = enemyList[i];
                IEnumerator ie = UpdateHpStatue(obj);
                StartCoroutine(ie);
                enemyBasicRatorDic.Add(obj.InterfaceNo, ie);
            }
        }
    }

    /// <summary>
    /// Creatures with no registered particle are ignored; toggling the object off then on restarts
    /// the effect even if it is still playing.
    /// </summary>
    public void SetHealEffect(CreatureBasic targetCreature)
    {
        ParticleControl targetLoader = null;
        if (healEffectDic.TryGetValue(targetCreature, out targetLoader))
        {
            // Deactivating first makes the following SetActive(true) re-enable the particle, which
            // replays it from the start.
            targetLoader.cachedGameObject.SetActive(false);
            targetLoader.cachedGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds each side's list in the order of the team selection from the bag, matching by
    /// CharTag, then draws every slot and sets the 1-based InterfaceNo that the rest of the class
    /// indexes by.
    /// </summary>
    public void SetRumbleInterfaceSetting(List<CreatureBasic> infoAlianceList, List<CreatureBasic> infoEnemyList)
    {
        // The ally order comes from the player's rumble team and the opponent order from the PvP
        // defender team.
        List<Creature> userAliance = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE);
        List<Creature> opponent = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
        for (int i = 0; i < userAliance.Count; i++)
        {
            int charTag = userAliance[i].CharTag;
            for (int j = 0; j < infoAlianceList.Count; j++)
            {
                // Only the first battle creature with a matching CharTag is taken for each
                // selected creature, because of the break below.
                if (charTag == infoAlianceList[j].ability.CharTag)
                {
                    alianceList.Add(infoAlianceList[j]);
                    GameObject obj = null;
                    string resKey = "Prefabs/Particle/Heal_2";
                    obj = Resources.Load(resKey) as GameObject;
                    // The heal particle is parented to the thumbnail sprite, so it is drawn on
                    // that slot and starts inactive until SetHealEffect.
                    obj = NGUITools.AddChild(alianceThumbImageArr[i].cachedGameObject, obj);
                    ParticleControl targetLoader = obj.GetComponent<ParticleControl>();
                    targetLoader.SetSortingOrder(1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                    targetLoader.ignoreTimeScale = true;
                    targetLoader.cachedGameObject.SetActive(false);
                    healEffectDic.Add(infoAlianceList[j], targetLoader);
                    break;
                }
            }
        }

        for (int i = 0; i < opponent.Count; i++)
        {
            int charTag = opponent[i].CharTag;
            for (int j = 0; j < infoEnemyList.Count; j++)
            {
                if (charTag == infoEnemyList[j].ability.CharTag)
                {
                    enemyList.Add(infoEnemyList[j]);
                    GameObject obj = null;
                    string resKey = "Prefabs/Particle/Heal_2";
                    obj = Resources.Load(resKey) as GameObject;
                    obj = NGUITools.AddChild(enemyThumbImageArr[i].cachedGameObject, obj);
                    ParticleControl targetLoader = obj.GetComponent<ParticleControl>();
                    targetLoader.SetSortingOrder(1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                    targetLoader.ignoreTimeScale = true;
                    targetLoader.cachedGameObject.SetActive(false);
                    healEffectDic.Add(infoEnemyList[j], targetLoader);
                    break;
                }
            }
        }

        // The second pass runs after both lists are complete, so slot index i and InterfaceNo i +
        // 1 always agree for each listed creature.
        for (int i = 0; i < alianceList.Count; i++)
        {
            CreatureBasic targetInfo = alianceList[i];
            targetInfo.InterfaceNo = i + 1;
            if (targetInfo.combiCreatureList.Count > 0)
            {
                alianceCombiArr[i].alpha = 1;
            }
            else
            {
                alianceCombiArr[i].alpha = 0;
            }
            // The area chain marker is only hidden here, never shown, so it keeps whatever state
            // the prefab gave it when the creature has the status.
            if (!targetInfo.IsAreaChainStatus)
            {
                alianceAreaChainArr[i].cachedGameObject.SetActive(false);
            }

            SingleInstance<GameManager>.Instance.setThumImage(alianceThumbImageArr[i], targetInfo.ability, false);
            SingleInstance<GameManager>.Instance.setCreatureLevelLabel(alianceLevelArr[i], targetInfo.ability);
            SingleInstance<GameManager>.Instance.setRarityBox(alianceThumBox[i], targetInfo.ability);

            //별
            int star = targetInfo.ability.CharRarity;
            List<UISprite> starList = SingleInstance<GameManager>.Instance.InitRarityGrid(alianceStarArr[i], 1f);
            for (int j = 0; j < starList.Count; j++)
            {
                // Shows the first CharRarity stars: for rarity 3 with five star sprites, indices 0
                // to 2 are active and 3 and 4 are hidden.
                starList[j].cachedGameObject.SetActive(star > j ? true : false);
                starList[j].depth = 1;
                SingleInstance<GameManager>.Instance.ChangeStar(starList[j], star);
            }
            alianceStarArr[i].Reposition();

            //Cover
            if (i == 0)
            {
                //첫번째는 커버가 안보이게
                alianceCoverArr[i].alpha = 0f;
            }
            else
            {
                // Every slot after the first starts under a cover, which delayCircleEffect removes
                // when that fighter's countdown ends.
                alianceCoverArr[i].spriteName = "v1_thum_cover";
                alianceCoverArr[i].alpha = 1f;
            }

            //Circle
            alianceCircleArr[i].alpha = 0f;
            // Alpha 0 on the circle is the marker setNextSpawnDelay uses to start the circle drain
            // only once per slot.
            alianceCircleTimeArr[i].alpha = 0f;
        }

        for (int i = 0; i < enemyList.Count; i++)
        {
            CreatureBasic targetInfo = enemyList[i];
            targetInfo.InterfaceNo = i + 1;
            if (targetInfo.combiCreatureList.Count > 0)
            {
                enemyCombiArr[i].alpha = 1;
            }
            else
            {
                enemyCombiArr[i].alpha = 0;
            }
            if (!targetInfo.IsAreaChainStatus)
            {
                enemyAreaChainArr[i].cachedGameObject.SetActive(false);
            }

            SingleInstance<GameManager>.Instance.setThumImage(enemyThumbImageArr[i], targetInfo.ability, false);
            SingleInstance<GameManager>.Instance.setCreatureLevelLabel(enemyLevelArr[i], targetInfo.ability);
            SingleInstance<GameManager>.Instance.setRarityBox(enemyThumBox[i], targetInfo.ability);

            //별
            int star = targetInfo.ability.CharRarity;
            List<UISprite> starList = SingleInstance<GameManager>.Instance.InitRarityGrid(enemyStarArr[i], 1f);
            for (int j = 0; j < starList.Count; j++)
            {
                starList[j].cachedGameObject.SetActive(star > j ? true : false);
                starList[j].depth = 1;
                SingleInstance<GameManager>.Instance.ChangeStar(starList[j], star);
            }
            enemyStarArr[i].Reposition();

            //Cover
            if (i == 0)
            {
                //첫번째는 커버가 안보이게
                enemyCoverArr[i].alpha = 0f;
            }
            else
            {
                enemyCoverArr[i].spriteName = "v1_thum_cover";
                enemyCoverArr[i].alpha = 1f;
            }

            //Circle
            enemyCircleArr[i].alpha = 0f;
            enemyCircleTimeArr[i].alpha = 0f;
        }

    }

    /// <summary>
    /// Tweens a gauge fill from its current value to toValue over 0.5 s, so a restart mid-tween
    /// continues from where the bar is and does not jump.
    /// </summary>
    private IEnumerator SoulGageAmountRator(UISprite SoulSprite, float toValue)
    {
        float lerpTime = 0.5f;
        float currentLerpTime = 0f;
        float startValue = SoulSprite.fillAmount;
        float endValue = toValue;

        while (true)
        {
            bool isFinish = false;
            // Unscaled time keeps the gauge moving at the same speed when the game time scale is
            // changed or paused.
            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            // Smoothstep easing: t = 0.25 becomes 0.0625 × 2.5 = 0.15625, and t = 0.5 stays 0.5,
            // so the fill eases in and out.
            t = t * t * (3f - 2f * t);
            float value = Mathf.Lerp(startValue, endValue, t);

            SoulSprite.fillAmount = value;

            if (isFinish == true)
            {
                SoulSprite.fillAmount = endValue;
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Called every frame by every polling coroutine, and the comparison with the previous value
    /// keeps repeated calls in one frame from restarting the tween.
    /// </summary>
    private void CheckSoulSprite(bool isAliance)
    {
        float soulGageValue = 0f;
        UISprite targetSprite = null;
        UILabel targetLabel = null;
        float prevValue = 0f;
        if (isAliance)
        {
            prevValue = prevAlianceSoulValue;
            soulGageValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().GiantGageAliance;
            targetSprite = alianceSoulSprite;
            targetLabel = alianceSoulText;

        }
        else
        {
            prevValue = prevEnemySoulValue;
            soulGageValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().GiantGageEnemy;
            targetSprite = enemySoulSprite;
            targetLabel = enemySoulText;
        }

        // Any change restarts the tween, including drops back to 0.
        if (prevValue != soulGageValue)
        {
            const float criteria = 9f;
            // The label shows the gauge times ten, truncated: 4.57 shows "45"; at 9 or more the
            // label is left at its last value.
            if (soulGageValue < criteria)
            {
                float soulAmount = soulGageValue * 10;
                int soulInt = (int)soulAmount;
                targetLabel.text = soulInt.ToString();
            }

            // The fill is the gauge divided by 9, since 100/9 × value × 0.01 = value/9: a gauge of
            // 4.5 gives a fill of 0.5, and 9 fills the bar.
            float criteriaValue = 100f / criteria;
            float toValue = soulGageValue * criteriaValue;
            toValue *= 0.01f;

            if (isAliance)
            {
                if (alianceSoulRator != null)
                {
                    // The old gauge tween is stopped so two tweens never write the same sprite at
                    // once.
                    StopCoroutine(alianceSoulRator);
                    alianceSoulRator = null;
                }
                alianceSoulRator = SoulGageAmountRator(targetSprite, toValue);
                StartCoroutine(alianceSoulRator);
                prevAlianceSoulValue = soulGageValue;
            }
            else
            {
                if (enemySoulRator != null)
                {
                    StopCoroutine(enemySoulRator);
                    enemySoulRator = null;
                }

                enemySoulRator = SoulGageAmountRator(targetSprite, toValue);
                StartCoroutine(enemySoulRator);
                prevEnemySoulValue = soulGageValue;
            }

        }
    }

    /// <summary>
    /// Polls one creature every frame for gauge and HP changes until it dies; the wait at the top
    /// means the first check happens the frame after StartRumbleBattleTimer.
    /// </summary>
    private IEnumerator UpdateHpStatue(CreatureBasic targetCreature)
    {
        while (true)
        {
            yield return null;
            CheckSoulSprite(true);
            CheckSoulSprite(false);

            if (targetCreature.isOriginAliance())
            {
                // AmountHpAction writes the new HP into the previous-HP array before its first
                // yield, so the next frame sees no difference unless HP changes again.
                if (aliancePrevHpAmount[targetCreature.InterfaceNo - 1] != targetCreature.battleOrigin.hpAmount)
                {
                    IEnumerator ie = null;
                    if (alianceRatorDic.TryGetValue(targetCreature.InterfaceNo, out ie))
                    {
                        StopCoroutine(ie);
                        alianceRatorDic.Remove(targetCreature.InterfaceNo);
                    }

                    // The new tween is started after the old one is stopped and removed, because
                    // Add would throw on the existing key.
                    ie = AmountHpAction(targetCreature);
                    alianceRatorDic.Add(targetCreature.InterfaceNo, ie);
                    StartCoroutine(ie);
                }
            }
            else
            {
                if (enemyPrevHpAmount[targetCreature.InterfaceNo - 1] != targetCreature.battleOrigin.hpAmount)
                {
                    IEnumerator ie = null;
                    if (enemyRatorDic.TryGetValue(targetCreature.InterfaceNo, out ie))
                    {
                        StopCoroutine(ie);
                        enemyRatorDic.Remove(targetCreature.InterfaceNo);
                    }

                    ie = AmountHpAction(targetCreature);
                    enemyRatorDic.Add(targetCreature.InterfaceNo, ie);
                    StartCoroutine(ie);
                }
            }

            // Checked after the HP update, so the final drop to 0 still starts a tween that can
            // show the death cover.
            if (targetCreature.IsDead)
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Tweens one slot's HP bar from the last shown value to the creature's current hpAmount over
    /// 0.5 s, then marks the slot dead if HP reached 0.
    /// </summary>
    private IEnumerator AmountHpAction(CreatureBasic targetCreature)
    {
        float timer = 0f;
        float StartVal = 0f;
        float EndVal = targetCreature.battleOrigin.hpAmount;

        UISprite hpSprite = null;
        UISprite effectSprite = null;

        if (targetCreature.isOriginAliance())
        {
            // StartVal is the previous target, not the bar's current fill, so a tween cut short
            // restarts from its intended end value.
            StartVal = aliancePrevHpAmount[targetCreature.InterfaceNo - 1];
            aliancePrevHpAmount[targetCreature.InterfaceNo - 1] = EndVal;
            hpSprite = alianceHpArr[targetCreature.InterfaceNo - 1];
            effectSprite = alianceHpEffectArr[targetCreature.InterfaceNo - 1];
        }
        else
        {
            StartVal = enemyPrevHpAmount[targetCreature.InterfaceNo - 1];
            enemyPrevHpAmount[targetCreature.InterfaceNo - 1] = EndVal;
            hpSprite = enemyHpArr[targetCreature.InterfaceNo - 1];
            effectSprite = enemyHpEffectArr[targetCreature.InterfaceNo - 1];
        }
        bool isPlusHp = false;
        // On a heal the effect bar starts at the old value and follows the HP bar up; on damage it
        // jumps straight to the new lower value.
        if (StartVal < EndVal)
        {
            isPlusHp = true;
            effectSprite.fillAmount = StartVal;
        }
        else
        {
            effectSprite.fillAmount = EndVal;
        }

        while (true)
        {
            // Doubling the unscaled delta makes the tween last 0.5 s; for example, 0.8 to 0.5
            // shows 0.65 after 0.25 s, and Lerp clamps any overshoot past 1.
            timer += Time.unscaledDeltaTime * 2f;
            float toAmount = Mathf.Lerp(StartVal, EndVal, timer);
            hpSprite.fillAmount = toAmount;
            if (isPlusHp)
            {
                effectSprite.fillAmount = toAmount;                
            }
            if (timer >= 1f)
            {
                break;
            }
            yield return null;
        }

        // Runs only when the tween ended at 0 and the creature is flagged dead.
        if (EndVal <= 0 && targetCreature.IsDead)
        {
            if (targetCreature.isOriginAliance())
            {
                IEnumerator ie = null;
                // Stops this creature's polling coroutine, which may already have ended on its own
                // IsDead check.
                alianceBasicRatorDic.TryGetValue(targetCreature.InterfaceNo, out ie);
                if (ie != null)
                {
                    StopCoroutine(ie);
                    alianceBasicRatorDic.Remove(targetCreature.InterfaceNo);
                }

                
                alianceCoverArr[targetCreature.InterfaceNo - 1].spriteName = "v1_thum_dead_cover";
                alianceCoverArr[targetCreature.InterfaceNo - 1].alpha = 1f;
                alianceCircleTimeArr[targetCreature.InterfaceNo - 1].text =
                                SingleInstance<StringManager>.Instance.getString("RumbleBattle_Dead");
                alianceCircleTimeArr[targetCreature.InterfaceNo - 1].alpha = 1f;
                alianceCircleTimeArr[targetCreature.InterfaceNo - 1].fontSize = 30;
            }
            else
            {
                IEnumerator ie = null;
                enemyBasicRatorDic.TryGetValue(targetCreature.InterfaceNo, out ie);
                if (ie != null)
                {
                    StopCoroutine(ie);
                    enemyBasicRatorDic.Remove(targetCreature.InterfaceNo);
                }             

                enemyCoverArr[targetCreature.InterfaceNo - 1].spriteName = "v1_thum_dead_cover";
                enemyCoverArr[targetCreature.InterfaceNo - 1].alpha = 1f;
                enemyCircleTimeArr[targetCreature.InterfaceNo - 1].text =
                                SingleInstance<StringManager>.Instance.getString("RumbleBattle_Dead");
                enemyCircleTimeArr[targetCreature.InterfaceNo - 1].alpha = 1f;
                enemyCircleTimeArr[targetCreature.InterfaceNo - 1].fontSize = 30;
            }
        }
    }

    /// <summary>
    /// After one second of scaled time, hides the time label and cover at the given 0-based slot on
    /// both sides.
    /// </summary>
    private IEnumerator delaySecond(int nextValue)
    {
        yield return new WaitForSeconds(1.0f);
        alianceCircleTimeArr[nextValue].alpha = 0f;
        alianceCoverArr[nextValue].alpha = 0f;
        enemyCircleTimeArr[nextValue].alpha = 0f;
        enemyCoverArr[nextValue].alpha = 0f;
    }

    /// <summary>
    /// Drains one slot's cooldown circle from full to empty over mTimeLimitSpawn seconds, then
    /// hides the circle, cover and countdown label together, which reveals the thumbnail as the
    /// fighter spawns.
    /// </summary>
    private IEnumerator delayCircleEffect(CreatureBasic targetCreature)
    {
        // Auto-controlled creatures get no circle drain.
        if(targetCreature.IsAutoControl)
        {
            yield break;
        }
        UISprite targetCover = null;
        UISprite targetSprite = null;
        UILabel targetLabel = null;
        if (targetCreature.isOriginAliance())
        {
            targetCover = alianceCoverArr[targetCreature.InterfaceNo - 1];
            targetSprite = alianceCircleArr[targetCreature.InterfaceNo - 1];
            targetLabel = alianceCircleTimeArr[targetCreature.InterfaceNo - 1];
        }
        else
        {
            targetCover = enemyCoverArr[targetCreature.InterfaceNo - 1];
            targetSprite = enemyCircleArr[targetCreature.InterfaceNo - 1];
            targetLabel = enemyCircleTimeArr[targetCreature.InterfaceNo - 1];
        }

        float timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            // Linear drain in scaled time: with 12 s, the fill is 0.75 after 3 s and 0 at 12 s,
            // ending with the countdown in rumbleTimerRator.
            float toValue = Mathf.Lerp(1f, 0f, timer / mTimeLimitSpawn);
            targetSprite.fillAmount = toValue;

            // Death or a switch to auto control ends the drain early, hiding the slot overlays at
            // once.
            if (toValue <= 0f || targetCreature.IsDead || targetCreature.IsAutoControl)
            {
                targetSprite.alpha = 0f;
                targetCover.alpha = 0f;

                targetLabel.text = string.Empty;
                targetLabel.alpha = 0f;
                yield break;
            }

            yield return null;
        }

    }

    /// <summary>
    /// Starts health polling, then a countdown beginning at index 1 for each side with a fighter waiting.
    /// </summary>
    public void StartRumbleBattleTimer()
    {
        // Must come after SetRumbleInterfaceSetting; index 0 gets no countdown because its slot
        // was left uncovered in setup.
        SetRumbleHpUpdate();
        nextAlianceWaveInterfaceNo = 1;
        nextEnemyWaveInterfaceNo = 1;
        // A side with one creature or none starts no countdown.
        if (nextAlianceWaveInterfaceNo < alianceList.Count)
            StartCoroutine(rumbleTimerRator(nextAlianceWaveInterfaceNo, true));
        if (nextEnemyWaveInterfaceNo < enemyList.Count)
            StartCoroutine(rumbleTimerRator(nextEnemyWaveInterfaceNo, false));
    }

    /// <summary>
    /// Counts down one waiting fighter at list index nextWaveNo, updates its label once per whole
    /// second, and then spawns it and starts the next fighter's countdown on the same side.
    /// </summary>
    private IEnumerator rumbleTimerRator(int nextWaveNo, bool isAliance)
    {
        float timer = mTimeLimitSpawn;
        int prevTime = 0;
        while (true)
        {
            timer -= Time.deltaTime;
            // Shows the seconds left rounded up: timer 11.3 shows 12, 0.4 shows 1, and a slightly
            // negative final value still shows 1.
            int remainTime = (int)timer + 1;

            if (prevTime != remainTime)
            {
                prevTime = remainTime;
                setNextSpawnDelay(nextWaveNo, remainTime, isAliance);

            }
            //대기중에 생성합수 있는 콜로세움 기사가 없어졌을 경우
            bool isAllDead = true;
            // If every fighter already sent out before this one is dead, the wait is cut short:
            // for nextWaveNo 2, indices 0 and 1 are checked, and if both are dead the fighter
            // spawns now.
            if (isAliance)
            {
                if (nextWaveNo < alianceList.Count)
                {
                    for (int i = 0; i < nextWaveNo; i++)
                    {
                        if (alianceList[i].IsDead == false)
                        {
                            isAllDead = false;
                            break;
                        }
                    }
                }
            }
            else if (nextWaveNo < enemyList.Count)
            {
                for (int i = 0; i < nextWaveNo; i++)
                {
                    if (enemyList[i].IsDead == false)
                    {
                        isAllDead = false;
                        break;
                    }
                }
            }

            if (isAllDead)
            {
                break;
            }

            if (timer <= 0f)
            {
                break;
            }
            yield return null;
        }
        // When the battle has ended during the wait, nothing spawns and no further countdown is
        // chained.
        if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == false)
        {
            yield break;
        }
        // Countdowns per side are strictly sequential, because the next one is started only here
        // after this spawn.
        SpawnNextRumble(nextWaveNo, isAliance);
        if (isAliance)
        {
            nextAlianceWaveInterfaceNo++;
            if (nextAlianceWaveInterfaceNo < alianceList.Count)
                StartCoroutine(rumbleTimerRator(nextAlianceWaveInterfaceNo, true));
        }
        else
        {
            nextEnemyWaveInterfaceNo++;
            if (nextEnemyWaveInterfaceNo < enemyList.Count)
                StartCoroutine(rumbleTimerRator(nextEnemyWaveInterfaceNo, false));
        }
    }

    /// <summary>
    /// Shows the whole seconds left on a slot's label and, the first time the circle is still
    /// hidden, shows it and starts its drain coroutine.
    /// </summary>
    private void setNextSpawnDelay(int nextWaveNo, int remainTime, bool isAliance)
    {
        if (isAliance)
        {
            // The alpha 0 check means repeated calls each second start delayCircleEffect only once
            // per slot.
            if (alianceCircleArr[nextWaveNo].alpha == 0)
            {
                alianceCircleArr[nextWaveNo].alpha = 1f;

                StartCoroutine("delayCircleEffect", alianceList[nextWaveNo]);
            }
            alianceCircleTimeArr[nextWaveNo].alpha = 1f;
            alianceCircleTimeArr[nextWaveNo].text = string.Format("{0}", remainTime);
        }
        else
        {
            if (enemyCircleArr[nextWaveNo].alpha == 0)
            {
                enemyCircleArr[nextWaveNo].alpha = 1f;

                StartCoroutine("delayCircleEffect", enemyList[nextWaveNo]);
            }

            enemyCircleArr[nextWaveNo].alpha = 1f;
            enemyCircleTimeArr[nextWaveNo].alpha = 1f;
            enemyCircleTimeArr[nextWaveNo].text = string.Format("{0}", remainTime);
        }
    }

    /// <summary>
    /// Places the fighter at the side edge of the limit area, 100 units above the ground baseline,
    /// and switches it on.
    /// </summary>
    private void SpawnNextRumble(int nextWaveNo, bool isAliance)
    {
        // For example, with a stage x of 0, an area size of 1000 and a collider width of 80, the
        // ally spawns at x = -460 and the enemy at x = 460.
        float halfValue = SingleInstance<BattleDataManager>.Instance.RimitAreaSize * .5f;
        const int groundValue = 100;
        if (isAliance)
        {
            Vector3 spawnPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
            spawnPos.x -= halfValue;
            spawnPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY + groundValue;
            // Offsetting by half the collider width keeps the whole body inside the area edge
            // instead of centred on it.
            spawnPos.x += alianceList[nextWaveNo].PhysicCol.size.x * .5f;
            alianceList[nextWaveNo].creatureTransform.localPosition = spawnPos;
            alianceList[nextWaveNo].setCreatureOn(true);
        }
        else
        {
            Vector3 spawnPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
            spawnPos.x += halfValue;
            spawnPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY + groundValue;
            spawnPos.x -= enemyList[nextWaveNo].PhysicCol.size.x * .5f;
            enemyList[nextWaveNo].creatureTransform.localPosition = spawnPos;
            enemyList[nextWaveNo].setCreatureOn(true);
        }
    }

    /// <summary>
    /// Stops every coroutine on this component (polling, tweens, countdowns and circle drains); the
    /// coroutine dictionaries keep their entries.
    /// </summary>
    public void StopAllRutines()
    {
        StopAllCoroutines();
    }
}
