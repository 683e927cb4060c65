/*
 * Fills one ranking row from a user. Assigning TargetUser is the only refresh, and the setter
 * reads the user's nickname, rumble data and level without a null check.
 */
using UnityEngine;

public class Cell_RumbleBattleRank : Common_Init
{
	public UILabel NickLabel;
	public UILabel RankLabel;
	public UILabel LevelLabel;
	public UILabel BattlePointLabel;
	public UILabel RankPointLabel;

	public UIButton SquadCheckBtn;

	private User _TargetUser;
	public User TargetUser { get { return _TargetUser; } set {
			_TargetUser = value;
			NickLabel.text = TargetUser.NickName;
			RankLabel.text = TargetUser.RoyalRumbleData.Rank.ToString();
			BattlePointLabel.text = TargetUser.RoyalRumbleData.Power.ToString();
			RankPointLabel.text = CommonNew.StrBuilder.AppendFormat("{0}pt", TargetUser.RoyalRumbleData.Point).ToString();
			LevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", TargetUser.Level.Value).ToString();

			// Any rank below 4 shows the decoration sprites. For example, rank 3 shows them and
			// rank 4 hides them.
			bool isActive = TargetUser.RoyalRumbleData.Rank < 4;
			for(int ii = 0; ii < RankDecoSprites.Length; ii++)
				RankDecoSprites[ii].cachedGameObject.SetActive(isActive);

			// Re-arranges the widgets under RankParentObj around a center pivot after the text and
			// decoration visibility change.
			NGUIManager.WidgetsSort(RankParentObj, 3, UIWidget.Pivot.Center);
		} }
	public GameObject RankParentObj;
	public UISprite[] RankDecoSprites;
}
