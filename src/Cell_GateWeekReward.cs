/*
 * Shows one weekly reward tier. setUserWeekReward fills the tier text and the inherited item
 * display (UserObj), and shows or hides a marker sprite from the caller's clear flag.
 */
using UnityEngine;

public class Cell_GateWeekReward : Cell_ItemDefaultInfo
{
    private GateDefenceReward _UserWeekReward;
    public UILabel WeekRewardLabel;
    public UISprite GetSprite;
    private GateDefenceReward UserWeekReward { get { return _UserWeekReward; } set {
            _UserWeekReward = value;

            if (UserWeekReward != null)
            {
                WeekRewardLabel.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("GateDefenceWeekRewardGate"),UserWeekReward.GateRewardCount).ToString();
                UserObj = UserWeekReward.Reward;
            }
        } }

    public void setUserWeekReward(GateDefenceReward WeekReward, bool IsClear)
    {
        UserWeekReward = WeekReward;
        // The marker follows IsClear even when WeekReward is null, while the text and item keep
        // their earlier values.
        GetSprite.cachedGameObject.SetActive(IsClear);
    }
}
