/*
 * Shows one of a creature's skills (icon, name, description) and, when the creature's rarity is
 * below the skill's required rarity, a lock overlay with stars for that rarity. getTargetSkill
 * maps a skill type to the matching Skill on the creature and is shared with the subclass.
 * setCreatureSkill records the skill level as a baseline on its first call, and UpdateInfo
 * re-renders without overwriting that baseline, so a subclass can compare the live level with it.
 * onInit must run first because SkillLock relies on the star list it builds.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
///  장비창-패시브 스킬
/// </summary>
public class Cell_CreatureInfoSkillPassive : Common_Init
{
    public Cell_SkillIcon SkillIcon;

    public GameObject SkillLockObj;
    public UILabel SkillNameLabel;
    public UILabel SkillCommentLabel;

    public UIGrid GradeGrid;
    public UILabel LockCommentLabel;
    private List<UISprite> GradeStars;

    private Creature _UserCreature;
    private Skill.ENUM_SKILL_TYPE _SkillType;
    private int _OriginSkillLevel;

    public int OriginSkillLevel
    {
        get
        {
            return _OriginSkillLevel;
        }
    }

    public Creature UserCreature
    {
        get
        {
            return _UserCreature;
        }
    }

    public Skill.ENUM_SKILL_TYPE SkillType
    {
        get
        {
            return _SkillType;
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // The stars come from the shared rarity grid helper, and the depth of 25 is applied to
        // every one of them.
        GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid, 1f);
        for (int i = 0; i < GradeStars.Count; i++)
            GradeStars[i].depth = 25;
    }

    /// <summary>
    /// ACTION and the two combi types read fixed list slots (0, 0 and 1), so those lists must be
    /// long enough; any other type returns null.
    /// </summary>
    public static Skill getTargetSkill(Creature UserCreature, Skill.ENUM_SKILL_TYPE SkillType)
    {
        Skill Skill = null;
        switch (SkillType)
        {
            case Skill.ENUM_SKILL_TYPE.ACTION: Skill = UserCreature.mActionList[0]; break;
            case Skill.ENUM_SKILL_TYPE.SKILL: Skill = UserCreature.mSkill1; break;
            case Skill.ENUM_SKILL_TYPE.PASSIVE: Skill = UserCreature.getCreaturePassive(false); break;
            case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1: Skill = UserCreature.mCombiList[0]; break;
            case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2: Skill = UserCreature.mCombiList[1]; break;
        }

        return Skill;
    }

    /// <summary>
    /// IsOrigin true records the current level as OriginSkillLevel; UpdateInfo passes false so that
    /// a level changed since then keeps the earlier baseline.
    /// </summary>
    public virtual void setCreatureSkill(Creature UserCreature, Skill.ENUM_SKILL_TYPE SkillType, bool IsOrigin = true)
    {
        SkillIcon.setUserCreatureSkill(UserCreature, SkillType, UserCreature.IsChain(SkillType), true);

        _UserCreature = UserCreature;
        _SkillType = SkillType;

        Skill Skill = getTargetSkill(UserCreature, SkillType);
        if (IsOrigin)
        {
            _OriginSkillLevel = Skill.Level; 
        }

        bool IsViewSkillLevel = SkillType == Skill.ENUM_SKILL_TYPE.ACTION || SkillType == Skill.ENUM_SKILL_TYPE.SKILL;
        // For example, a skill with EnableRarity 5 on a rarity-4 creature is locked and shows five
        // stars; at rarity 5 or above it is unlocked.
        bool IsLockSkill = Skill.EnableRarity > UserCreature.CharRarity;

        SkillLockObj.SetActive(IsLockSkill);
        if (IsLockSkill)
            SkillLock(Skill.EnableRarity);
        
        SkillNameLabel.text = Skill.Name;
        SkillCommentLabel.text = Skill.Comment;
    }

    /// <summary>
    /// Re-reads the stored creature and type, so setCreatureSkill must have been called once before
    /// this.
    /// </summary>
    public virtual void UpdateInfo()
    {
        setCreatureSkill(UserCreature, SkillType, false);
    }

    protected virtual void SkillLock(int Rarity)
    {
        // A star is active only for indices below Rarity, so Rarity 3 shows stars 0-2 and hides
        // the rest; every star, shown or hidden, is re-skinned for that rarity.
        for (int i = 0; i < GradeStars.Count; i++)
        {
            GradeStars[i].cachedGameObject.SetActive(Rarity > i);
            SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], Rarity);
        }
    }

    public virtual void UpgradeEffect()
    {

    }
}
