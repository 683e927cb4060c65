/*
 * Builds a point event dungeon level from server JSON, adding its name, clear point and battle-end
 * endpoint.
 */
using SimpleJSON;

public class EventDungeonLevel_Point : SpecialDungeon.DungeonLevel
{
	public EventDungeonLevel_Point(JSONNode json) : base(json)
	{
		m_EventType = DungeonEventType.POINT_DUNGEON;
		_dungeonName = json["dungeon_name"].Value;
		phpFinishBattle = "game_special_dungeon/event_dungeon_battle_end.php";
		_clearPoint = json["clear_point"].AsInt;
	}
}
