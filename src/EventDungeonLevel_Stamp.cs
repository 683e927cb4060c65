/*
 * Builds a stamp event dungeon level from server JSON: its name, the battle-end endpoint, the
 * first-clear rewards and the stamp rewards, each reward made into an object by
 * GameManager.MakeObj.
 */
using System.Collections.Generic;
using SimpleJSON;

public class EventDungeonLevel_Stamp : SpecialDungeon.DungeonLevel
{
	public List<CommonObj> m_listFirstClearReward;
	public List<CStampReward> m_listAccReward;

	public EventDungeonLevel_Stamp(JSONNode json) : base(json)
	{
		m_EventType = DungeonEventType.STAMP_DUNGEON;
		_dungeonName = json["dungeon_name"].Value;
		phpFinishBattle = "game_special_dungeon/event_dungeon_battle_end.php";
		m_listFirstClearReward = new List<CommonObj>();
		JSONNode FirstClearReward = json["first_clear_reward"];
		for (int i = 0; i < FirstClearReward.Count; i++)
		{
			m_listFirstClearReward.Add(SingleInstance<GameManager>.Instance.MakeObj(FirstClearReward[i]));
		}

		m_listAccReward = new List<CStampReward>();
		JSONNode StampReward = json["stamp_reward"];
		for (int i = 0; i < StampReward.Count; i++)
		{
			// Stamp rewards are numbered from 1 in array order, so the first entry becomes stamp 1
			// and the third stamp 3.
			m_listAccReward.Add(new CStampReward(SingleInstance<GameManager>.Instance.MakeObj(StampReward[i]), i + 1));
		}
	}
}
