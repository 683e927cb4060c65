/*
 * Fills one damage-rank row with the player's level and nickname, contribution with thousand
 * separators, try count, and a rank number taken from the row's position in its owner list. The
 * visit button opens that user.
 */
using UnityEngine;

public class Cell_AdventDamageRank : Cell_Base {

	public UILabel nick;
	public UILabel accDamage;
	public UILabel tryCnt;
	public UILabel RankNum;
	public Cell_ItemDefaultInfo mascot;

	AdventDamageRankInfo rankInfo;

	public override void SetCell (object data)
	{
		rankInfo = data as AdventDamageRankInfo;
		mascot.UserObj = rankInfo.mascot;

		string temp = CommonNew.StrBuilder.AppendFormat (
			SingleInstance<StringManager>.Instance.getString("Advent_BossLevel"), rankInfo.userLevel).ToString ();
		temp += " ";
		temp += rankInfo.userNick;
		nick.text = temp;

		// "n0" formats with group separators and no decimals, for example 1234567 becomes
		// "1,234,567" under an English culture.
		accDamage.text =  rankInfo.contribute.ToString ("n0");

		temp = CommonNew.StrBuilder.AppendFormat (
			SingleInstance<StringManager>.Instance.getString("Advent_BossTryCnt_Rank"), rankInfo.tryCnt).ToString ();
		tryCnt.text = temp;

		// The owner list is zero-based, so index 0 is displayed as rank "1".
		RankNum.text = (Owner.GetIndex (rankInfo) + 1).ToString();
	}

	public void OnClickVisit()
	{
		MonoSingleInstance<AccountManager>.Instance.Visit (rankInfo.userNo);
	}
}
