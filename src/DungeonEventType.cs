/// <summary>
/// Kinds of dungeon event; NONE is the first value, 0.
/// </summary>
public enum DungeonEventType
{
	NONE,
	DAY_DUNGEON,
	NORMAL,
	STAMP_DUNGEON,
	POINT_DUNGEON,
}
