/// <summary>
/// Copies a season reward through the base constructor and adds a display league name looked up by
/// the string key "RumbleBattleLeague" followed by the league number, so league 3 uses
/// "RumbleBattleLeague3".
/// </summary>
public class RumbleBattleSeasonReward : SeasonReward
{
	private string _LeagueName;

	public string LeagueName
	{
		get
		{
			return this._LeagueName;
		}
	}

	protected RumbleBattleSeasonReward()
	{
	}

	public RumbleBattleSeasonReward(SeasonReward reward, int LeagueNo) : base(reward)
	{
		this._LeagueName = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("RumbleBattleLeague{0}", LeagueNo).ToString());
	}
}
