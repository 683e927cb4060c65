/*
 * Fills one season reward row. The rank range text is built from RankInfoList, joined by "~". Then
 * each reward slot gets the amount and icon of the matching entry, and slots without one are
 * hidden. Assigning null stores null and leaves the previous text and slots untouched.
 */
using UnityEngine;
using System.Text;

public class Cell_RumbleBattleSeasonReward : Common_Init
{
	public UILabel LeagueLabel;
	public UILabel RankLabel;
	public UILabel[] RewardCountLabel;
	public UISprite[] RewardIcon;
	public UIWidget[] RewardContainer;

	private RumbleBattleSeasonReward _TargetReward;

	public RumbleBattleSeasonReward TargetReward { get { return _TargetReward; } set {
			_TargetReward = value;

			if(TargetReward != null)
			{
				LeagueLabel.text = TargetReward.LeagueName;

				StringBuilder RankSb = CommonNew.StrBuilder1;
				bool IsPercentCount = false;
				for(int ii = 0; ii < TargetReward.RankInfoList.Count; ii++)
				{
					// Example: ranks 1 and 10, not percent, give the "Ranking" text for 1, then
					// "~", then the "Ranking" text for 10.
					if(ii > 0) RankSb.Append("~");

					SeasonReward.RankInfo info = TargetReward.RankInfoList[ii];

					if(info.IsPercent)
					{
						// Only the first percent entry uses the localized top-percent format.
						// Later ones are a bare number, so percents 1 and 10 read as the formatted
						// 1 plus "%~10%".
						if(!IsPercentCount)
						{
							IsPercentCount = true;
							RankSb.AppendFormat(SingleInstance<StringManager>.Instance.getString("RumbleBattleTopRankPercent"), TargetReward.RankInfoList[ii].Rank);
							RankSb.Append("%");
						}
						else
						{
							RankSb.AppendFormat("{0}%", TargetReward.RankInfoList[ii].Rank);
						}
					}
					else
					{
						RankSb.AppendFormat(SingleInstance<StringManager>.Instance.getString("Ranking"), TargetReward.RankInfoList[ii].Rank);            
					}
					
					
				}
				RankLabel.text = RankSb.ToString();

				// The loop follows RewardCountLabel's length and indexes RewardContainer and
				// RewardIcon the same way, so those arrays must be at least as long.
				for(int ii = 0; ii < RewardCountLabel.Length; ii++)
				{
					if(TargetReward.RewardList.Count > ii)
					{
						RewardContainer[ii].cachedGameObject.SetActive(true);
						// With the "#.#" format, 5 prints as "5", 2.5 as "2.5", and 0 as an empty
						// string.
						RewardCountLabel[ii].text = TargetReward.RewardList[ii].ItemAmount.ToString("#.#");
						SingleInstance<GameManager>.Instance.setItemImage(RewardIcon[ii], TargetReward.RewardList[ii]);
						NGUIManager.WidgetsSort(RewardContainer[ii].cachedGameObject, 5, UIWidget.Pivot.Center);
					}
					else
					{						
						RewardContainer[ii].cachedGameObject.SetActive(false);
					}
				}
			}                
		} }
}
