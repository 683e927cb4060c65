/*
 * A tab cell for one stage difficulty level. The setters switch its label, tab sprites, open
 * overlay and star text.
 */
using UnityEngine;

public class Cell_StageLevel : Common_Init
{
    public UISprite StageLevelBgSprite = null;
    public UILabel StageLevelLabel = null;
    public UISprite StageOpenBgSprite = null;
    public UILabel StageOpenLabel = null;
    public UIButton StageTabButton = null;
    public UILabel StageStarLabel = null;
    
    static Color DefaultLevelLabelColor = new Color(56f/255f, 34f/255f, 12f/255f);

    /// <summary>
    /// Write-only. Example: value 0 reads the string key StageInfoLevel0, and sets the sprites
    /// scale_category_01_off as normal and scale_category_01_on as disabled, since sprite numbers
    /// start at 1.
    /// </summary>
    public int StageLevel
    {
        set 
        {
            StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("StageInfoLevel{0}", value).ToString());
            StageTabButton.BtnSprite.spriteName = CommonNew.StrBuilder1.AppendFormat("scale_category_0{0}_off", value + 1).ToString();
            StageTabButton.normalSprite = StageTabButton.BtnSprite.spriteName;
            StageTabButton.disabledSprite = CommonNew.StrBuilder.AppendFormat("scale_category_0{0}_on", value + 1).ToString();
            StageLevelLabel.color = DefaultLevelLabelColor;
        }
    }

    /// <summary>
    /// Write-only. Only toggles the StageOpenBgSprite object for this level.
    /// </summary>
    public bool IsOpen
    {
        set
        {
            StageOpenBgSprite.cachedGameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Shows collected stars over the maximum, e.g. 12/30.
    /// </summary>
    public void setStageStar(int NowCount, int MaxCount)
    {
        StageStarLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", NowCount, MaxCount).ToString();
    }
}
