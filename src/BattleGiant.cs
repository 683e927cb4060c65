using SimpleJSON;

// The giant that the player's guild is fighting in giant battle, from the "BattleGiant" block.
public class BattleGiant
{
	double _EndTime;

	public Giant TargetGiant { get; private set; }
	public int GiantCurrentLevel { get; private set; }
	public int GiantMaxLevel { get; private set; }
	public int GiantNowHp { get; private set; }
	public int GiantMaxHp { get; private set; }
	public int GiantPieceRewardCount { get; private set; }
	public int GiantDailyTryCount { get; private set; }
	public bool IsNewGiant { get; private set; }

	public Creature TargetGiantCreature { get { return TargetGiant.UserCreature; } }

	// Seconds left on the server clock; negative once the giant has left.
	public double GiantRemainTime { get { return _EndTime - SingleInstance<GameManager>.Instance.NowTime; } }

	public void setBattleGiantData(JSONNode data)
	{
		TargetGiant = new Giant(data["giant_no"].AsInt);
		GiantCurrentLevel = data["level"].AsInt;
		GiantMaxLevel = data["max_level"].AsInt;
		GiantNowHp = data["now_hp"].AsInt;
		GiantMaxHp = data["max_hp"].AsInt;
		GiantPieceRewardCount = data["piece_reward_count"].AsInt;
		GiantDailyTryCount = data["daily_try_count"].AsInt;
		IsNewGiant = data["is_new"].AsBool;
		_EndTime = SingleInstance<GameManager>.Instance.NowTime + data["remain_time"].AsDouble;
	}
}
