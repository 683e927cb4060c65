/// <summary>
/// A plain data holder: spine number, line, extra fly height and a Creature.
/// </summary>
public class ScenarioCharSpineData
{
	public int spineNo;
	public int spineLine;
	public int spineAddFlyHeight;
	public Creature ability;
}
