/// <summary>
/// Exposes the creature an implementer currently uses.
/// </summary>
public interface IUseCreature
{
	Creature GetUsingCreature();
}
