/*
 * Fills one arena battle-history row from an ArenaHistory. Assigning UserHistory writes the
 * opponent's nickname and reward count to labels, picks the result sprite by outcome, then resizes
 * that sprite to its source size. The draft-result row also reads the three static sprite names.
 */
using UnityEngine;

public class Cell_ArenaBattleResult : Common_Init
{
	public static string WinSpriteName = "win_text_icon_small";
	public static string LoseSpriteName = "lose_text_icon_small";
	public static string DrawSpriteName = "draw_text_icon_small";
	
	public UILabel ArenaRoundLabel;
	public UILabel ArenaNickLabel;

	public UISprite ArenaResultSprite;

	public UILabel ArenaRewardLabel;

	private ArenaHistory _UserHistory;
	public ArenaHistory UserHistory { get { return _UserHistory; } 
		set { 
			_UserHistory = value;
			if( UserHistory != null )
			{
				ArenaNickLabel.text = UserHistory.TargetUser.NickName;
				ArenaRewardLabel.text = UserHistory.RewardCount.ToString();

				// A Result other than WIN, LOSE or DRAW leaves the previous sprite name in place.
				switch( UserHistory.Result )
				{
					case ArenaHistory.ENUM_RESULT_TYPE.WIN:
						ArenaResultSprite.spriteName = WinSpriteName;
						break;
					case ArenaHistory.ENUM_RESULT_TYPE.LOSE:
						ArenaResultSprite.spriteName = LoseSpriteName;
						break;
					case ArenaHistory.ENUM_RESULT_TYPE.DRAW:
						ArenaResultSprite.spriteName = DrawSpriteName;
						break;
				}

				SingleInstance<GameManager>.Instance.setSpriteOriginSize( ArenaResultSprite, 1f );
			}
		}} 
}
