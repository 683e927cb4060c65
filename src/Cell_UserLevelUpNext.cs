/*
 * Shows a level number and fills a fixed set of reward cells from a list. Each reward goes to the
 * cell with the same index. Cells past the end of the list are hidden, and rewards past the cell
 * count are not shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_UserLevelUpNext : Common_Init
{

    public UILabel LevelLabel;
    public Cell_UserLevelReward[] RewardItem;

    public void setReward(int Level, List<CommonObj> RewardList)
    {
        LevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv{0}", Level).ToString();

        // For example, with 3 cells and 2 rewards, cells 0 and 1 are shown and filled, and cell 2
        // is hidden.
        for (int i = 0; i < RewardItem.Length; i++)
        {
            if (RewardList.Count > i)
            {
                RewardItem[i].cachedGameObject.SetActive(true);
                RewardItem[i].UserObj = RewardList[i];
            }
            else
            {
                RewardItem[i].cachedGameObject.SetActive(false);
            }
        }
    }
}
