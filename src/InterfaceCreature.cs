/*
 * Adds an HP bar, a revive-potion button, combination and area-chain markers, three rotating info
 * texts and ready-mode covers to the base skill slot. Start deactivates the slot if no creature is
 * bound yet. Otherwise it starts UpdateRator, which each frame refreshes dead state, souls,
 * availability and cooldown in that order. setDamage reads current HP and animates the bar through
 * AmountHpAction, except in rumble and guild great battle. InterfaceArea calls
 * SetInterfaceReadyMode to swap between normal covers and the area ready cover.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterfaceCreature : InterfaceBasic
{
    public InfoText[] interfaceText;
    /// <summary>
    /// Index of the next InfoText to use. It cycles 0, 1, 2 so new messages don't cut off ones
    /// still showing.
    /// </summary>
    int interfaceTextActNo = 0;

    public UISprite areaChainSprite;
    public UISprite combiSprite;
    public UISprite hpSprite;
    public UISprite hpEffectSprite;
    public GameObject revivePotion;
    public UILabel reviveButtonLabel;

    public UISprite modeReadyCover;

    ParticleControl healEffectParticle = null;

    float aMountHp = 1;
    float saveAmountHp = 0f;

    bool isInterfaceReadyMode = false;

    /// <summary>
    /// targetCreature must already be set when Start runs; if not, the slot is deactivated here and
    /// never updates.
    /// </summary>
    protected virtual void Start()
    {
        if (targetCreature == null)
        {
            // 2. 창조물 정보가 없을 때 클릭 불가
            cachedGameObject.SetActive(false);
        }
        else
        {
            InitDatas();

            // 2. 각종 수치 업데이트.
            StartCoroutine("UpdateRator");

            // 칵테일 설정.
            if (targetCreature.combiCreatureList.Count > 0)
            {
                // The combination marker shows only when the creature has at least one combination
                // partner.
                combiSprite.cachedGameObject.SetActive(true);
            }
            else
            {
                combiSprite.cachedGameObject.SetActive(false);
            }

            // 구역찬스 표시.
            if (SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.DEMO_CREATURE && targetCreature.IsAreaChainStatus && targetCreature.InterfaceNo < 3)
            {
                // The area-chain marker shows only outside demo mode, and only for a creature with
                // area-chain status and an InterfaceNo below 3.
                areaChainSprite.cachedGameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the revive potion, fills the ready cover, and empties both HP bars if the creature
    /// starts out dead.
    /// </summary>
    protected override void InitDatas()
    {
        base.InitDatas();
        
        #region 초기 상태.

        // 1) 부활포션 부활해서 등장하는 창조물이 있을 수 있으므로. 다시 체크. 
        revivePotion.SetActive(false);

        modeReadyCover.fillAmount = 1;

        // 2) HP 바 설정.
        if (targetCreature.IsDead)
        {
            hpSprite.fillAmount = 0;
            hpEffectSprite.fillAmount = 0;
        }

        #endregion
    }

    public void updateRevivePotionText(int count)
    {
        string reviveText = CommonNew.StrBuilder.AppendFormat("x {0}", count) .ToString();
        reviveButtonLabel.text = reviveText;
    }

    /// <summary>
    /// Acts only when IsDead differs from the tracked flag, and updates it through the ref
    /// argument. Slots with InterfaceNo 0 change no visuals. On death, the cooldown label hides and
    /// the revive potion shows, except in arena and giant battles. On revival, the potion hides and
    /// the label returns.
    /// </summary>
    void setInerfaceDeadStatus(CreatureBasic creature, ref bool deadStatus)
    {
        if (creature != null && creature.IsDead != deadStatus)
        {
            deadStatus = creature.IsDead;

            if (creature.InterfaceNo != 0)
            {
                if (deadStatus)
                {
                    skillCoolDownLabel.alpha = 0;

                    switch (SingleInstance<BattleStageManager>.Instance.stageMode)
                    {
                        case BattleStageMode.ARENA_BATTLE:
                        case BattleStageMode.GIANT_BATTLE:
                            {
                                break;    
                            }
                            default:
                        {
                            revivePotion.SetActive(true);
                            break;
                        }
                    }              
                }
                else
                {
                    revivePotion.SetActive(false);
                    skillCoolDownLabel.alpha = 1;
                }
            }
        }
    }

    /// <summary>
    /// Yields first, so the first refresh runs on the frame after Start. Dead state is checked
    /// before availability and cooldown are drawn.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            yield return null;

            setInerfaceDeadStatus(targetCreature, ref deadStatus);
            checkSoulStatus();
            setAbleStatus();
            setCooldownStatus();
        }
    }

    /// <summary>
    /// In rumble and guild great battle the HP bar is never animated.
    /// </summary>
    public override void setDamage()
    {
        base.setDamage();

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            // 르블 시 체력바 불가.
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
                {
                    break;
                }
            default:
                {
                    StartCoroutine(setDamageRator());
                    break;
                }
        }
    }

    /// <summary>
    /// Works out the target fill. For example, hp 300 of 1200 gives 0.25, and any hp of 0 or less
    /// gives 0. The bar animation is restarted by name so a new hit replaces one still running.
    /// </summary>
    IEnumerator setDamageRator()
    {
        if (targetCreature != null)
        {
            int hp = targetCreature.battleOrigin.hp;
            int hpTotal = targetCreature.battleOrigin.hpTotal;

            saveAmountHp = aMountHp;

            if (hp <= 0)
            {
                aMountHp = 0;
            }
            else
            {
                aMountHp = (float)hp / (float)hpTotal;
            }

            StopCoroutine("AmountHpAction");
            StartCoroutine("AmountHpAction");
        }

        yield return null;
    }


    /// <summary>
    /// For a dead creature it only shows the skill cover. For a living one, ready mode hides both
    /// covers and shows the ready cover, while leaving ready mode puts both covers back full. Soul
    /// pips and glow are hidden in ready mode either way.
    /// </summary>
    public void SetInterfaceReadyMode(bool isOn)
    {
        isInterfaceReadyMode = isOn;

        // 2. 죽은 상태에서는 ready에 대한 커버 가림. 
        if (targetCreature != null && targetCreature.IsDead)
        {
            skillCover.cachedGameObject.SetActive(true);
        }
        else
        {
            // ) ReadyCoverSprite 비활성화. 
            modeReadyCover.alpha = 0;

            preventSkillCover.cachedGameObject.SetActive(!isInterfaceReadyMode);

            skillCover.cachedGameObject.SetActive(!isInterfaceReadyMode);

            #region 레디 모드 상태.
            if (isInterfaceReadyMode) // On
            {
                preventSkillCover.alpha = 0;
                skillCover.fillAmount = 0;

                modeReadyCover.alpha = 1;
            }
            else // Off.
            {
                preventSkillCover.alpha = 1;
                skillCover.fillAmount = 1;
            }
            #endregion
        }
        CreatureSoulGrid.cachedGameObject.SetActive(!isInterfaceReadyMode);

        glowEffect.cachedGameObject.SetActive(!isInterfaceReadyMode);
    }

    /// <summary>
    /// Slides hpSprite from its current fill to aMountHp in half a second of unscaled time, since
    /// the timer grows at twice real speed. On damage, the effect bar jumps straight to the new
    /// value. On healing, it starts from the old value and moves with the main bar. Lerp clamps t,
    /// so the last frame lands exactly on the target.
    /// </summary>
    IEnumerator AmountHpAction()
    {
        float timer = 0.0f;
        float StartVal = hpSprite.fillAmount;
        float EndVal = aMountHp;

        bool isPlusHp = false;
        if (StartVal < EndVal)
        {
            isPlusHp = true;
            hpEffectSprite.fillAmount = StartVal;
        }
        else
        {
            hpEffectSprite.fillAmount = EndVal;
        }

        while (true)
        {
            timer += Time.unscaledDeltaTime * 2.0f;
            float toAmount = Mathf.Lerp(StartVal, EndVal, timer);
            hpSprite.fillAmount = toAmount;

            if (isPlusHp)
            {
                hpEffectSprite.fillAmount = toAmount;
            }

            if (timer >= 1.0f)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Uses the three InfoText slots in turn, so interfaceText needs at least three entries.
    /// Nothing is shown in rumble or guild great battle.
    /// </summary>
    public void setInterfaceTextShow(string strInfo, Color toColor)
    {
        // 르블 인포 텍스트는 나오지 않음.
        BattleStageMode mode = SingleInstance<BattleStageManager>.Instance.stageMode;

        switch (mode)
        {
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
                {
                    break;
                }
            default:
                {
                    InfoText targetText = interfaceText[interfaceTextActNo];
                    targetText.SetInfoTextEffect(new Vector3(0, 10, 0), strInfo, toColor);

                    interfaceTextActNo++;

                    if (interfaceTextActNo == 3)
                    {
                        interfaceTextActNo = 0;
                    }
                    break;
                }
        }
    }

    public override void StopInterfaceAllRator()
    {
        base.StopInterfaceAllRator();
        StopAllCoroutines();
    }

    /// <summary>
    /// After the base binding, it pushes the creature's current HP to the bar through setDamage.
    /// </summary>
    public override void setCharacterInfo(CreatureBasic checkCreature)
    {
        base.setCharacterInfo(checkCreature);

        targetCreature = checkCreature;
        // Unity Editor에서 체크.
        if (targetCreature != null)
        {
            setDamage();
        }
    }

    /// <summary>
    /// Passes the bound creature to scene control, which handles spending the potion.
    /// </summary>
    public void ClickRevive()
    {
        SingleInstance<BattleDataManager>.Instance.getSceneControl().ClickRevivePotion(targetCreature);
    }

    /// <summary>
    /// Loads the Heal_2 prefab and parents it to the slot only on the first call, then reuses it.
    /// Turning it off and on again restarts the particle each time.
    /// </summary>
    public void SetHealEffect()
    {
        if (healEffectParticle == null)
        {
            GameObject damageParticle = null;

            string particleRoute = "Prefabs/Particle/Heal_2";
            damageParticle = Resources.Load(particleRoute) as GameObject;

            damageParticle = NGUITools.AddChild(cachedGameObject, damageParticle);
            healEffectParticle = damageParticle.GetComponent<ParticleControl>();
            healEffectParticle.SetSortingOrder(1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
            healEffectParticle.ignoreTimeScale = true;
            healEffectParticle.cachedTransform.localPosition = new Vector3(0, 12, 0);
        }  

        healEffectParticle.cachedGameObject.SetActive(false);
        healEffectParticle.cachedGameObject.SetActive(true);   
    }

  
}
