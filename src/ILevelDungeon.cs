/// <summary>
/// Exposes a dungeon level of the SpecialDungeon.DungeonLevel type the event dungeon levels derive
/// from.
/// </summary>
public interface ILevelDungeon
{
	SpecialDungeon.DungeonLevel GetDungeonLevel();
}
