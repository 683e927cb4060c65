/*
 * Reads one arena record from a JSON array and looks up the opponent by user number in the given
 * list; without a list or a match, TargetUser stays null.
 */
using System.Collections.Generic;
using SimpleJSON;

// data: [opponent user number, result, reward count].
public class ArenaHistory
{
	public enum ENUM_RESULT_TYPE
	{
		WIN,
		LOSE,
		DRAW,
	}

	public ArenaHistory(JSONNode data, List<User> UserList)
	{
		if (UserList != null)
		{
			TargetUser = UserList.Find(target => target.No == data[0].AsInt);
		}
		Result = (ENUM_RESULT_TYPE)data[1].AsInt;
		RewardCount = data[2].AsInt;
	}

	public User TargetUser { get; private set; }
	public ENUM_RESULT_TYPE Result { get; private set; }
	public int RewardCount { get; private set; }
}
