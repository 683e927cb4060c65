/// <summary>
/// Exposes a point dungeon's data and a price as read-only properties.
/// </summary>
public interface IEventPoint
{
	PoinDungeonData PointDungeon { get; }
	int Price { get; }
}
