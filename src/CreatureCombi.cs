/*
 * Passive skill tied to a partner creature. Its atlas, image, name and comment show the real skill
 * data only once that creature appears in the creature book list. Until then they fall back to a
 * fixed thumbnail atlas and image, an empty name and a comment string fetched from StringManager.
 * The book check runs once per instance on first access and is then cached, so an instance does
 * not notice the creature being added later.
 */
using UnityEngine;

public class CreatureCombi : Passive
{
    private static readonly string CombiHideAtlas = "StageThum_0_Atlas";
    private static readonly string CombiHideImage = "thum";

    protected int _CombiCreatureNo;

    private bool _IsEnableCombi;
    private bool IsInitCombi;

    public CreatureCombi(ENUM_SKILL_TYPE Type, ENUM_PASSIVE_MODE mode, ENUM_PASSIVE_TRIGGER trigger, EtcOption etcInfo, float triggerValue, int passiveCount, float passiveCooldown, int combiCreatureNo, int EnableRarity)
        : base(Type, mode, trigger, etcInfo, triggerValue, passiveCount, passiveCooldown)
    {
        _CombiCreatureNo = combiCreatureNo;
        // Rarity goes into the base field that EnableRarity returns.
        _EnableRarity = EnableRarity;
    }

    public int CombiCreatureNo
    {
        get
        {
            return _CombiCreatureNo;
        }
    }

    public override string SkillAtlas
    {
        get
        {
            return IsEnableCombi == true ? base.SkillAtlas : CombiHideAtlas;
        }
        set
        {
            base.SkillAtlas = value;
        }
    }

    public override string Image
    {
        get
        {
            return IsEnableCombi == true ? base.Image : CombiHideImage;
        }
        set
        {
            base.Image = value;
        }
    }

    public override string Name
    {
        get
        {
            return IsEnableCombi == true ? base.Name : string.Empty;
            
        }
        set
        {
            base.Name = value;
        }
    }

    public override string Comment
    {
        get
        {

            return IsEnableCombi == true ? base.Comment : SingleInstance<StringManager>.Instance.getCreatureCombiCommentString("0");
        }
    }

    /// <summary>
    /// IsInitCombi is set before the lookup runs, and MemberwiseClone copies both flags, so clones
    /// keep the cached answer.
    /// </summary>
    private bool IsEnableCombi
    {
        get
        {
            if (!IsInitCombi)
            {
                IsInitCombi = true;
                _IsEnableCombi = SingleInstance<ClientDataManager>.Instance.getCreatureBookListData().Find(target => target.mInfo.CharNo == _CombiCreatureNo) != null;
            }
            return _IsEnableCombi;
        }
    }
}
