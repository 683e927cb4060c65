/*
 * Fills one arena draft-history row the same way as the battle-result row and reuses that class's
 * static sprite names. Setting UserHistory updates the nickname and reward labels and picks the
 * win, lose or draw sprite. Assigning null stores it, but the labels and sprite keep showing the
 * previous entry.
 */
using UnityEngine;

public class Cell_ArenaDraftResult : Common_Init
{
	public UILabel ArenaNickLabel;
	
	public UISprite ArenaResultSprite;
	
	public UILabel ArenaRewardCountLabel;
	
	private ArenaHistory _UserHistory;
	public ArenaHistory UserHistory { get { return _UserHistory; } 
		set { 
			_UserHistory = value;
			if( UserHistory != null )
			{
				ArenaNickLabel.text = UserHistory.TargetUser.NickName;
				ArenaRewardCountLabel.text = UserHistory.RewardCount.ToString();
				
				switch( UserHistory.Result )
				{
				case ArenaHistory.ENUM_RESULT_TYPE.WIN:
					ArenaResultSprite.spriteName = Cell_ArenaBattleResult.WinSpriteName;
					break;
				case ArenaHistory.ENUM_RESULT_TYPE.LOSE:
					ArenaResultSprite.spriteName = Cell_ArenaBattleResult.LoseSpriteName;
					break;
				case ArenaHistory.ENUM_RESULT_TYPE.DRAW:
					ArenaResultSprite.spriteName = Cell_ArenaBattleResult.DrawSpriteName;
					break;
				}
				
				SingleInstance<GameManager>.Instance.setSpriteOriginSize( ArenaResultSprite, 1f );
			}
		}} 
}
