/*
 * Extends the skill row with level display, an upgrade price, and apply/reset buttons that become
 * active once the live skill level differs from the baseline the base class recorded. For ACTION
 * and SKILL types it lazily builds a pool of two Spine upgrade effects on the first
 * setCreatureSkill call; UpgradeEffect plays a free one, and each returns to the pool when its
 * animation completes. The price is recomputed at the end of every setCreatureSkill, from the
 * skill's price less the SkillEventValue fraction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;


/// <summary>
///  장비창-스킬 스킬
/// </summary>
public class Cell_CreatureInfoSkillSkill : Cell_CreatureInfoSkillPassive
{
    public GameObject SkillUpgradeBgObj;
    public UILabel SkillLevelLabel;
    public UIButton Button;
    public UIPanel EffectPanel;
    public UILabel CompleteLabel;
    public UIButton ResetButton;
    public UIButton ApplyButton;

    /// <summary>
    /// Stays null until setCreatureSkill is called with ACTION or SKILL, because only those types
    /// build the pool.
    /// </summary>
    private List<UpgradeEffectData> UpgradeEffectList;
    public CommonPrice Price;
    public int ResultSkillPrice { get; private set; }
    /// <summary>
    /// Fraction taken off the skill price; 0 means full price.
    /// </summary>
    public float SkillEventValue;

    #region Spine
    /// <summary>
    /// 업그레이드 이펙트 데이터
    /// </summary>
    class UpgradeEffectData
    {
        SkeletonAnimation EffectSpine;

        /// <summary>
        /// New effects start available for Play.
        /// </summary>
        protected UpgradeEffectData()
        {
            IsEnable = true;
        }

        public UpgradeEffectData(SkeletonAnimation Spine)
            : this()
        {
            EffectSpine = Spine;
            // The completion callback returns the effect to the pool on its own, so nothing else
            // has to call Stop after a normal play.
            EffectSpine.state.Complete += new global::Spine.AnimationState.CompleteDelegate(EndEffect);
        }

        /// <summary>
        /// 사용여부
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 이펙트 플레이
        /// </summary>
        public void Play ()
        {
            // Marked busy before the animation starts, so UpgradeEffect skips it until the
            // Complete event fires.
            IsEnable = false;
            EffectSpine.cachedGameObject.SetActive(true);
            EffectSpine.state.SetAnimation(0, "animation" , false);

            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureUpgrade", "act_effect1", true, 1.0f);
        }

        /// <summary>
        /// 이펙트 종료 처리
        /// </summary>
        public void Stop()
        {
            IsEnable = true;
            EffectSpine.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// 상세 이펙트 종료
        /// </summary>
        void EndEffect(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            Stop();
        }
    }
    #endregion //Spine

    /// <summary>
    /// Runs the base setup first, which also records the baseline level when IsOrigin is true, then
    /// redraws the icon with the chain flag forced off and adds the level, button and price state.
    /// </summary>
    public override void setCreatureSkill(Creature UserCreature, Skill.ENUM_SKILL_TYPE SkillType, bool IsOrigin = true)
    {
        base.setCreatureSkill(UserCreature, SkillType, IsOrigin);
        SkillIcon.setUserCreatureSkill(UserCreature, SkillType, false, true);

        bool IsMaxSkillLevel = false;
        bool IsSkill = false;

        Skill SkillScript = Cell_CreatureInfoSkillPassive.getTargetSkill(UserCreature, SkillType);
        switch (SkillType)
        {
            // Max level depends on the creature's current rarity, so the same level can stop being
            // max after the rarity rises.
            case Skill.ENUM_SKILL_TYPE.ACTION: IsSkill = true; IsMaxSkillLevel = UserCreature.mActionList[0].Level == UserCreature.mActionList[0].MaxSkillLevel(UserCreature.CharRarity); break;
            case Skill.ENUM_SKILL_TYPE.SKILL: IsSkill = true; IsMaxSkillLevel = UserCreature.mSkill1.Level == UserCreature.mSkill1.MaxSkillLevel(UserCreature.CharRarity); break;
        }

        if (IsSkill && UpgradeEffectList == null)
        {
            UpgradeEffectList = new List<UpgradeEffectData>();

            var PrefabObj = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("UI_CreatureUpgrade_Effect", "UI_CreatureUpgrade_Effect");
            // Two instances allow a second upgrade effect to start while the first is still
            // animating.
            for (int i = 0; i < 2; i++)
            {
                SkeletonAnimation SkeletonAni = NGUITools.AddChild(EffectPanel.cachedGameObject, PrefabObj).GetComponent<SkeletonAnimation>();
                SkeletonAni.Reset();
                SkeletonAni.cachedGameObject.SetActive(false);
                UpgradeEffectList.Add(new UpgradeEffectData(SkeletonAni));
            }
        }

        bool IsViewSkillLevel = SkillType == Skill.ENUM_SKILL_TYPE.ACTION || SkillType == Skill.ENUM_SKILL_TYPE.SKILL;
        bool IsLockSkill = SkillScript.EnableRarity > UserCreature.CharRarity;

        SkillLevelLabel.cachedGameObject.SetActive(IsViewSkillLevel);

        // The upgrade panel is shown unless the skill is at max and unchanged since the baseline;
        // reaching max during this session keeps it visible, so the pending change can still be
        // applied or reset.
        SkillUpgradeBgObj.SetActive(IsViewSkillLevel && (!IsMaxSkillLevel || IsMaxSkillLevel && !IsOrigin));
        // The completion message appears only for an already-maxed skill at the baseline, which
        // makes it mutually exclusive with the upgrade panel.
        CompleteLabel.cachedGameObject.SetActive(IsViewSkillLevel && IsMaxSkillLevel && IsOrigin);

        if (CompleteLabel.cachedGameObject.activeSelf)
        {
            StringBuilder Builder = CommonNew.StrBuilder;
            Builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillMax"), UserCreature.CharRarity);

            // The line pointing to the next rarity is added only below both Creature.MaxRarity and
            // 6, e.g. at rarity 4 it names rarity 5.
            if (UserCreature.CharRarity < Creature.MaxRarity && UserCreature.CharRarity < 6)
            {
                Builder.Append("\n");
                Builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillMaxAdd"), UserCreature.CharRarity + 1);
            }

            CompleteLabel.text = Builder.ToString();
        }

        // Compares against the baseline from the base class, so the buttons stay disabled right
        // after an IsOrigin call and enable once upgrades are previewed.
        bool IsChangeSpin = SkillScript.Level != OriginSkillLevel;
        ApplyButton.isEnabled = IsChangeSpin;
        ResetButton.isEnabled = IsChangeSpin;
        Button.isEnabled = !IsMaxSkillLevel;

        ApplyButton.BtnSprite.color = IsChangeSpin ? Color.white : Color.black;
        ResetButton.BtnSprite.color = IsChangeSpin ? Color.white : Color.black;
        Button.BtnSprite.color = Button.isEnabled ? Color.white : Color.black;

        SkillNameLabel.text = SkillScript.Name;
        SkillCommentLabel.text = SkillScript.Comment;
        // For example, level 3 with a cap of 10 at the current rarity reads "Lv3/10".
        SkillLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv{0}/{1}", SkillScript.Level, SkillScript.MaxSkillLevel(UserCreature.CharRarity)).ToString();

        // Must come after SkillUpgradeBgObj is set above, because the price is only refreshed
        // while that panel is active.
        UpdateSkillPrice();
    }

	public override void UpgradeEffect()
	{
		base.UpgradeEffect ();

        // Takes the first free effect; if both are still playing, none starts and only the sound
        // below plays.
        for (int i = 0; i < UpgradeEffectList.Count; i++)
		{
			if(UpgradeEffectList[i].IsEnable == true)
			{
                UpgradeEffectList[i].Play();
			    break;
			}
		}

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureUpgrade", "act_effect1", true, 1.0f);
	}

	protected override void SkillLock(int Rarity)
    {
		base.SkillLock(Rarity);

		// Centers the star row and the lock text as one unit: with cellWidth 30, Rarity 3 and a
		// 100-wide label, gridWidth is 90, startPos is -(90+5+100)/2 = -97.5, and the label starts
		// at -2.5.
		float gridWidth = GradeGrid.cellWidth*Rarity;
		int SpaceWidth = 5;
		float startPos = -(gridWidth + SpaceWidth + LockCommentLabel.width)/2f;
		GradeGrid.cachedTransform.localPosition = new Vector3(startPos, 0f, 0f);
		LockCommentLabel.cachedTransform.localPosition = new Vector3(startPos + gridWidth + SpaceWidth, 0f, 0f);
	}

    private void UpdateSkillPrice()
    {
        // While the panel is hidden, ResultSkillPrice keeps its last value.
        if (SkillUpgradeBgObj.activeSelf)
        {
            int Skillprice = Cell_CreatureInfoSkillPassive.getTargetSkill(UserCreature, SkillType).SkillPrice;

            ResultSkillPrice = CalculateSkillPrice(Skillprice);

            Price.setPrice((float)ResultSkillPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD);
        }
    }

    public void StopEffect()
    {
        // Forces every effect back to the available, hidden state.
        for (int i = 0; i < UpgradeEffectList.Count; i++)
            UpgradeEffectList[i].Stop();
    }

    public int CalculateSkillPrice(int SkillPrice)
    {
        // Discount followed by floor, e.g. price 1000 with SkillEventValue 0.15 gives 850, and
        // with 0.333 gives floor(667.0) = 667.
        return Mathf.FloorToInt(SkillPrice - (SkillPrice * SkillEventValue));
    }
}
