/*
 * Compares a point requirement with a team point to pick one of five difficulty levels, then shows
 * that level's text, color and numbered background sprite. Awake reads four coefficients from
 * client data, and this must happen before UpdateStageLevel is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_StageLevelLabel : MonoBehaviour
{
    public UILabel		StageLevelLabel;
    public UISprite		StageLevelBgSprite;

    List<float>  StageLevelList;

    void Awake()
    {
        StageLevelList = new List<float>();
        // Reads keys StageLevel1 to StageLevel4; float.Parse throws if a value is not numeric.
        for (int i = 1; i < 5; i++)
        {
            float Level = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(CommonNew.StrBuilder.AppendFormat("StageLevel{0}", i).ToString()));
            StageLevelList.Add(Level);
        }
    }

    /// <summary>
    /// The level starts at 1 and rises once for each coefficient until DungeonPoint is at most
    /// Point times that coefficient. With coefficients 0.8, 1.0, 1.2 and 1.5, DungeonPoint 1100 and
    /// Point 1000: 1100 &gt; 800 gives 2, 1100 &gt; 1000 gives 3, and 1100 &lt;= 1200 stops at 3.
    /// If no coefficient stops it, the level is 5.
    /// </summary>
    public void UpdateStageLevel(int DungeonPoint, int Point)
    {
        int StageLevel = 1;
        for (int i = 0; i < StageLevelList.Count; i++)
        {
            if (DungeonPoint <= Point * StageLevelList[i])
                break;
            StageLevel++;
        }
        switch (StageLevel)
        {
            case 1:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel1");
                StageLevelLabel.color = new Color(0, 0.8941177f, 1);
                StageLevelBgSprite.spriteName = "1";
                break;
            case 2:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel2");
                StageLevelLabel.color = new Color(0.5686275f, 1, 0.2196078f);
                StageLevelBgSprite.spriteName = "2";
                break;
            case 3:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel3");
                StageLevelLabel.color = new Color(1, 0.9176471f, 0.2196078f);
                StageLevelBgSprite.spriteName = "3";
                break;
            case 4:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel4");
                StageLevelLabel.color = new Color(1, 0.4745098f, 0.1882353f);
                StageLevelBgSprite.spriteName = "4";
                break;
            case 5:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel5");
                StageLevelLabel.color = new Color(1, 0.2196078f, 0.2196078f);
                StageLevelBgSprite.spriteName = "5";
                break;
        }
    }
}
