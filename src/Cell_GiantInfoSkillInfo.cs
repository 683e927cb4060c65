/*
 * Shows one upgrade entry of a giant as a cell with an icon, a cover background and an "Upgrade N"
 * label. setGiantSkill looks at the entry type and picks the icon atlas, the sprite and the cover
 * from the giant. It also takes the level from the matching Giant property and keeps that level as
 * OriginSkillLevel. At the end it calls UpdateGiantSkill to fill in the label. UpdateGiantSkill
 * reads the level again from the stored giant, so it can be called again later to show a new
 * level, but only after setGiantSkill has stored that giant.
 */
using UnityEngine;

public class Cell_GiantInfoSkillInfo : Common_Init
{
	#region Varibale
	/// <summary>
	/// Assigned to SkillCoverSprite.spriteName as a sprite name, not as an atlas; the PASSIVE and
	/// SKILL rows use it.
	/// </summary>
	private static string SkillCoverAtlasName = "titan_skill_cover2";			//타이탄 스킬정보 배경
	/// <summary>
	/// Cover sprite name for the SUMMON_TIME, SUMMON_GAUGE and BATTLE_POINT rows.
	/// </summary>
	private static string ActionCoverAtlasName = "titan_skill_cover1";		//타이탄 액션정보 배경
    /// <summary>
    /// Holds the three fixed action icons and is passed as both the bundle name and the object name
    /// when the atlas is loaded.
    /// </summary>
    private static string SkillAtlasName = "UI_GiantInfoPopup_Atlas";
    /// <summary>
    /// Each value chooses which Giant level property the cell reads. setGiantSkill and
    /// UpdateGiantSkill each switch on it, so a new value needs a case in both.
    /// </summary>
    public enum ENUM_GIANTSKILL_TYPE
    {
        PASSIVE,							//소환물 근력                                                GiantPassiveLevel
        SKILL,								//소환물 스킬                                                GiantSkillLevel
        SUMMON_TIME,						//타이탄 액션(소환시간)                       UserGiantSummonTimeLevel
        SUMMON_GAUGE,						//타이탄 액션(소환게이지)                       UserGiantGaugeLevel
        BATTLE_POINT,						//타이탄 액션(전투력)                             UserGiantBattlePointLevel
    }

    #endregion
    public UISprite SkillIconSprite;
    public UISprite SkillCoverSprite;
    public UIButton Button;
    public UILabel SkillUpgradeLabel;
    public UISprite NewIcon;

    /// <summary>
    /// Set by setGiantSkill and read by UpdateGiantSkill; calling UpdateGiantSkill before any setup
    /// dereferences null.
    /// </summary>
    private Giant _UserGiant;
    /// <summary>
    /// Level captured at setup; UpdateGiantSkill does not change it, so a caller can compare it
    /// with the live level.
    /// </summary>
    private int _OriginSkillLevel;

    public ENUM_GIANTSKILL_TYPE SkillType
    { get; set; }   // 타입

    public int OriginSkillLevel
    {
        get
        {
            return _OriginSkillLevel;
        }
    }

    public void setGiantSkill(Giant UserGiant, ENUM_GIANTSKILL_TYPE Type)  //Setter
    {
        SkillType = Type;

        // The new badge is hidden on every setup, and nothing in this class turns it back on.
        this.NewIcon.cachedGameObject.SetActive(false);

        string atlas = null;
        string atlasCell = null;
        string atlasCover = null;
        string spriteName = null;
        int level = 0;
        _UserGiant = UserGiant;

        switch (Type)
        {
            #region [소환물 스킬]
            case ENUM_GIANTSKILL_TYPE.PASSIVE:
                // PASSIVE takes the first entry of mPassiveList, so the creature needs at least
                // one passive.
                atlasCell = UserGiant.UserCreature.mPassiveList[0].SkillAtlas;
                atlas = UserGiant.UserCreature.mPassiveList[0].SkillAtlas;
                atlasCover = SkillCoverAtlasName;
                spriteName = UserGiant.UserCreature.mPassiveList[0].Image;
                level = UserGiant.GiantPassiveLevel;
                break;
            case ENUM_GIANTSKILL_TYPE.SKILL:
                atlasCell = UserGiant.UserCreature.mSkill1.SkillAtlas;
                atlas = UserGiant.UserCreature.mSkill1.SkillAtlas;
                atlasCover = SkillCoverAtlasName;
                spriteName = UserGiant.UserCreature.mSkill1.Image;
                level = UserGiant.GiantSkillLevel;
                break;
            #endregion
            #region [타이탄 액션]
            case ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
                atlasCell = SkillAtlasName;
                atlas = SkillAtlasName;
                atlasCover = ActionCoverAtlasName;
                spriteName = "titan_skill2";
                level = UserGiant.UserGiantSummonTimeLevel;
                break;
            case ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
                atlasCell = SkillAtlasName;
                atlas = SkillAtlasName;
                atlasCover = ActionCoverAtlasName;
                spriteName = "titan_skill3";
                level = UserGiant.UserGiantGaugeLevel;
                break;
            case ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
                atlasCell = SkillAtlasName;
                atlas = SkillAtlasName;
                atlasCover = ActionCoverAtlasName;
                spriteName = "titan_skill1";
                level = UserGiant.UserGiantBattlePointLevel;
                break;
                #endregion
        }

        // Taken from the switch; a type with no case leaves it at 0.
        _OriginSkillLevel = level;
        
        {
            // In every case atlasCell and atlas hold the same name, so the bundle name and the
            // object name match.
            this.SkillIconSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasCell, atlas,
                                                                                                                            true,
                                                                                                                            false);
            this.SkillIconSprite.spriteName = spriteName;
            
            // Gives the button's normal state the same sprite name as the icon.
            this.Button.normalSprite = spriteName;

            this.SkillCoverSprite.spriteName = atlasCover;
        }

        this.UpdateGiantSkill();
    }

    public void UpdateGiantSkill() //Skill 강화시
    {
        int level = 0;
      
        switch(SkillType)
        {
            case ENUM_GIANTSKILL_TYPE.PASSIVE:
                level = this._UserGiant.GiantPassiveLevel;
                break;
            case ENUM_GIANTSKILL_TYPE.SKILL:
                level = this._UserGiant.GiantSkillLevel;
                break;
            case ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
                level = this._UserGiant.UserGiantSummonTimeLevel;
                break;
            case ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
                level = this._UserGiant.UserGiantGaugeLevel;
                break;
            case ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
                level = this._UserGiant.UserGiantBattlePointLevel;
                break;
        }

        // Reads the current level, not OriginSkillLevel; for example, level 3 shows the localized
        // "Upgrade" string followed by " 3".
        this.SkillUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), level).ToString();
    }
}
