/*
 * Renders one creature skill as an NGUI icon with a tooltip. onInit builds all decoration at
 * runtime on the cell: a horizontal grid of three soul sprites above the icon, a cover frame, a
 * lock sprite and a chain sprite below, each taking its depth from the public depth fields.
 * setUserCreatureSkill then picks the skill by type, loads its atlas and image, chooses the cover,
 * shows the lock and chain markers and tints the thumbnail. When NGUI sends OnTooltip, the text is
 * assembled from the same creature and type, and nothing is shown until a creature has been set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell_SkillIcon : Common_Init
{
    static string SoulSpriteName = "soul_icon";
    static string ActiveCoverSpriteName = "skill_btn_cover2";
    static string PassiveCoverSpriteName = "skill_btn_cover1";
    static string ChainCoverSpriteName = "skill_btn_cover3";
    static string LockSpriteName = "skill_locked_icon";
    static string ChainSpriteName = "icon_chain";
    static string SkillAtlas = "UI_Skill_Atlas";
    public object obj;
    /// <summary>
    /// Read only once, at the end of onInit; changing it later does not hide or show the cover.
    /// </summary>
    public bool DecoOff;
    /// <summary>
    /// When set, OnTooltip returns before showing anything.
    /// </summary>
    public bool bCantTouch;
    UISprite SkillThum;
    UISprite SkillDecoSprite;
    UISprite SkillLockSprite;
    UISprite SkillChainSprite;
    UIGrid SoulGrid;
    Skill.ENUM_SKILL_TYPE _SkillType;
    CreatureAction _UserSlide;
    CreatureSkill _UserSkill;
    Creature UserCreature;
    UIButton Button;
    List<UISprite> SoulSpriteList;

    bool _IsEnableSoulBubble;
    /// <summary>
    /// Toggles the whole soul grid. The grid exists only after onInit, so setting this earlier
    /// dereferences null.
    /// </summary>
    public bool IsEnableSoulBubble
    {
        get { return _IsEnableSoulBubble; }
        set
        {
            _IsEnableSoulBubble = value;
            SoulGrid.cachedGameObject.SetActive(IsEnableSoulBubble);
        }
    }
    /// <summary>
    /// The depth fields are applied only in onInit, so they must be assigned before initialization
    /// to take effect.
    /// </summary>
    [HideInInspector]
    public int SoulDepth = 21;
    [HideInInspector]
    public int SkillDecoDepth = 20;
    [HideInInspector]
    public int SkillLockDepth = 21;
    [HideInInspector]
    public int SkillChainDepth = 21;

    // 체인 체크할때 내가 그 스킬을 가지고 있는지 아닌지 체크 여부
    public bool IsChainCheckHaveCreature = true;

    /// <summary>
    /// True while the lock sprite is active, which happens when setUserCreatureSkill found the
    /// creature's rarity below the skill's requirement and IsViewLock was set.
    /// </summary>
    protected bool IsLock
    {
        get { return SkillLockSprite.cachedGameObject.activeSelf; }
    }
    protected override void onInit()
    {
        base.onInit();
        Button = GetComponent<UIButton>();
        SkillThum = GetComponent<UISprite>();
        SoulSpriteList = new List<UISprite>();
        // The soul grid is a new child object. hideInactive makes hidden souls give up their slot,
        // so Reposition centers only the visible ones.
        SoulGrid = NGUITools.AddChild(cachedGameObject).AddComponent<UIGrid>();
        SoulGrid.cellWidth = 20;
        SoulGrid.cellHeight = 20;
        SoulGrid.hideInactive = true;
        SoulGrid.arrangement = UIGrid.Arrangement.Horizontal;
        SoulGrid.pivot = UIWidget.Pivot.Center;

        // Places the soul row 30 units above the icon center; the chain sprite is later placed 30
        // units below it.
        SoulGrid.cachedTransform.localPosition = new Vector3(0, 30, 0);

        // The soul, cover, lock and chain sprites all come from this one atlas, with SkillAtlas
        // passed as both arguments.
        UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(SkillAtlas, SkillAtlas);

        for (int i = 0; i < 3; i++)
        {
            UISprite sprite = NGUITools.AddSprite(SoulGrid.cachedGameObject, atlas, SoulSpriteName, int.MaxValue);
            sprite.depth = SoulDepth;
            SingleInstance<GameManager>.Instance.setSpriteOriginSize(sprite, 0.6f);
            SoulSpriteList.Add(sprite);
        }

        SkillDecoSprite = NGUITools.AddSprite(cachedGameObject, atlas, ActiveCoverSpriteName, int.MaxValue);

        SkillDecoSprite.depth = SkillDecoDepth;
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(SkillDecoSprite, 1f);

        SkillLockSprite = NGUITools.AddSprite(cachedGameObject, atlas, LockSpriteName, int.MaxValue);
        SkillLockSprite.depth = SkillLockDepth;
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(SkillLockSprite, 1f);

        SkillChainSprite = NGUITools.AddSprite(cachedGameObject, atlas, ChainSpriteName, int.MaxValue);
        SkillChainSprite.depth = SkillChainDepth;
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(SkillChainSprite, 1f);
        SkillChainSprite.cachedTransform.localPosition = new Vector3(0, -30, 0);

        setSoulCount(0);

        SkillDecoSprite.cachedGameObject.SetActive(!DecoOff);
    }
    /// <summary>
    /// The type must be one of the five handled cases; any other type leaves _skill null, and the
    /// atlas lookup below would then dereference null. IsChain controls the chain marker and the
    /// tint of combination skills, and IsViewLock lets callers suppress the lock marker.
    /// </summary>
    public virtual void setUserCreatureSkill(Creature creature, Skill.ENUM_SKILL_TYPE SkillType, bool IsChain = false, bool IsViewLock = true)
    {
        _SkillType = SkillType;
        UserCreature = creature;
        // A null creature hides the entire cell and leaves the rest of its state as it was; any
        // non-null creature re-enables the cell.
        if (UserCreature == null)
        {
            cachedGameObject.SetActive(false);
            return;
        }else
            cachedGameObject.SetActive(true);

        Skill _skill = null;
        bool IsPassive = false;

        switch (_SkillType)
        {

            case Skill.ENUM_SKILL_TYPE.ACTION:
                _skill = UserCreature.mActionList[0];
                SkillDecoSprite.spriteName = ActiveCoverSpriteName;
                break;
            case Skill.ENUM_SKILL_TYPE.SKILL:
                _skill = UserCreature.mSkill1;
                SkillDecoSprite.spriteName = ActiveCoverSpriteName;
                // The soul count comes from soulToSkill1, so 2 shows two of the three souls. The
                // other types never touch the souls, so a reused cell keeps its previous count.
                setSoulCount(creature.mAbility.soulToSkill1);
                break;
            case Skill.ENUM_SKILL_TYPE.PASSIVE:
                // The icon uses getCreaturePassive(false) as its single image, while the tooltip
                // lists every passive.
                _skill = UserCreature.getCreaturePassive(false);
                SkillDecoSprite.spriteName = PassiveCoverSpriteName;
                break;
            case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1:
                _skill = UserCreature.mCombiList[0];
                SkillDecoSprite.spriteName = ChainCoverSpriteName;
                // IsPassive is set only for the two combination types, not for PASSIVE, and it
                // gates both the chain marker and the tint logic.
                IsPassive = true;
                break;
            case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2:
                _skill = UserCreature.mCombiList[1];
                SkillDecoSprite.spriteName = ChainCoverSpriteName;
                IsPassive = true;
                break;
        }

        SkillThum.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(_skill.SkillAtlas, _skill.SkillAtlas, false, false);
        SkillThum.spriteName = _skill.Image;

        // The lock appears only when rarity is below EnableRarity and IsViewLock is true. Rarity 3
        // against EnableRarity 5 shows it, while rarity 5 hides it.
        SkillLockSprite.cachedGameObject.SetActive((UserCreature.CharRarity >= _skill.EnableRarity ? false : IsViewLock));
        SkillChainSprite.cachedGameObject.SetActive((!IsChain ? false : IsPassive));

        if (IsPassive && IsChainCheckHaveCreature)
        {
            // A creature owned by another user is always drawn white. For the local player's
            // creatures, or those with no TargetUser, the tint is black unless IsChain is set.
            if (UserCreature.TargetUser != null && UserCreature.TargetUser != MonoSingleInstance<AccountManager>.Instance.Player)
                SkillThum.color = Color.white;
            else
            {
                CreatureCombi combi = _skill as CreatureCombi;
                Dictionary<int, int> CharDic = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureNoDic;
                SkillThum.color = (!IsChain ? Color.black : Color.white);
            }
        }
        else
        {
            SkillThum.color = Color.white;
        }

        // Copies the thumbnail into the button's normal sprite when the cell has a UIButton.
        if (Button != null)
            Button.normalSprite = SkillThum.spriteName;
    }
    /// <summary>
    /// Shows the first Count souls and hides the rest: 2 shows indexes 0 and 1, 5 shows all three,
    /// and 0 or a negative count shows none. Reposition then recenters the visible ones.
    /// </summary>
    void setSoulCount(int Count)
    {
        Transform GridTransform = SoulGrid.cachedTransform;
        for (int i = 0; i < SoulSpriteList.Count; ++i)
        {
            if (Count > i)
                SoulSpriteList[i].cachedGameObject.SetActive(true);
            else
                SoulSpriteList[i].cachedGameObject.SetActive(false);
        }
        SoulGrid.Reposition();
    }

    /// <summary>
    /// NGUI hover handler: data is true to show the tooltip and false to hide it, and both values
    /// are passed to Tooltip.Show. Text is built only when showing.
    /// </summary>
    void OnTooltip(bool data)
    {
        if (UserCreature == null || bCantTouch)
            return;
        Popup_InfoTooltip tooltip = Tooltip<Popup_InfoTooltip>.Show(data, SkillThum);

        if (data)
        {
            switch (_SkillType)
            {
                case Skill.ENUM_SKILL_TYPE.SKILL:
                    {
                        // Builds the name, then a parenthesized cooldown in the RED text color
                        // made from the localized CoolTime label and the Sec format, then a blank
                        // line and the description.
                        System.Text.StringBuilder stb = CommonNew.StrBuilder;
                        stb.AppendFormat("{0}", UserCreature.mSkill1.Name);
                        stb.AppendFormat("[{0}]({1} : ", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), SingleInstance<StringManager>.Instance.getString("CoolTime"));
                        // The cooldown is the sum of the base, added and buff values, formatted
                        // with up to two decimals: 12.5 gives "12.5", 3 gives "3" and 1.234 gives
                        // "1.23".
                        stb.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), (UserCreature.mAbility.coolDownToSkill1 + UserCreature.mAddAbility.coolDownToSkill1 + UserCreature.mBuffAbility.coolDownToSkill1).ToString("0.##"));
                        stb.AppendFormat(")[-]");
                        stb.AppendFormat("\n\n{0}", UserCreature.mSkill1.Comment);

                        tooltip.setToolTip(stb.ToString());
                    }
                    break;
                // Same layout as SKILL, but using the first action and its own cooldown fields.
                case Skill.ENUM_SKILL_TYPE.ACTION:
                    {
                        System.Text.StringBuilder stb = CommonNew.StrBuilder;
                        stb.AppendFormat("{0}", UserCreature.mActionList[0].Name);
                        stb.AppendFormat("[{0}]({1} : ", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), SingleInstance<StringManager>.Instance.getString("CoolTime"));
                        stb.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), (UserCreature.mAbility.coolDownToAction1 + UserCreature.mAddAbility.coolDownToAction1 + UserCreature.mBuffAbility.coolDownToAction1).ToString("0.##"));
                        stb.AppendFormat(")[-]");
                        stb.AppendFormat("\n\n{0}", UserCreature.mActionList[0].Comment);

                        tooltip.setToolTip(stb.ToString());
                    }
                    break;
                case Skill.ENUM_SKILL_TYPE.PASSIVE:
                    {
                        List<CreaturePassive> PassiveList = UserCreature.getCreaturePassiveList;
                        System.Text.StringBuilder stb = CommonNew.StrBuilder;
                        // Every passive is listed. A passive gets a lock note in the RED color
                        // with its EnableRarity when the creature's rarity is lower. Three line
                        // breaks separate entries, but none follow the last one.
                        for (int i = 0; i < PassiveList.Count; ++i)
                        {
                            CreaturePassive Passive = PassiveList[i];
                            stb.Append(Passive.Name);
                            if (Passive.EnableRarity > UserCreature.CharRarity)
                            {
                                stb.AppendFormat(" [{0}] (", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)));
                                stb.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), Passive.EnableRarity);
                                stb.Append(")[-]");
                            }
                            stb.AppendFormat("\n\n{0}", Passive.Comment);
                            if (i < PassiveList.Count - 1)
                            {
                                stb.AppendLine();
                                stb.AppendLine();
                                stb.AppendLine();
                            }
                        }
                        tooltip.setToolTip(stb.ToString());
                    }
                    break;
                case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1:
                    {
                        System.Text.StringBuilder stb = CommonNew.StrBuilder.Append(UserCreature.mCombiList[0].Name);
                        if (UserCreature.mCombiList[0].EnableRarity > UserCreature.CharRarity)
                        {
                            stb.AppendFormat(" [{0}] (", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)));
                            stb.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), UserCreature.mCombiList[0].EnableRarity);
                            stb.Append(")[-]");
                        }
                        // Puts a blank line before the description only when the builder already
                        // holds text, so the tooltip does not start with newlines.
                        if (stb.ToString().Length > 0)
                            stb.AppendFormat("\n\n{0}", UserCreature.mCombiList[0].Comment);
                        else
                            stb.AppendFormat("{0}", UserCreature.mCombiList[0].Comment);
                        tooltip.setToolTip(stb.ToString());
                    }
                    break;
                case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2:
                    {
                        // Same as the first combination, but for index 1 of mCombiList.
                        System.Text.StringBuilder stb = CommonNew.StrBuilder.Append(UserCreature.mCombiList[1].Name);
                        if (UserCreature.mCombiList[1].EnableRarity > UserCreature.CharRarity)
                        {
                            stb.AppendFormat(" [{0}] (", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)));
                            stb.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), UserCreature.mCombiList[1].EnableRarity);
                            stb.Append(")[-]");
                        }
                        if (stb.ToString().Length > 0)
                            stb.AppendFormat("\n\n{0}", UserCreature.mCombiList[1].Comment);
                        else
                            stb.AppendFormat("{0}", UserCreature.mCombiList[1].Comment);
                        tooltip.setToolTip(stb.ToString());
                    }
                    break;

            }
        }
    }
}
