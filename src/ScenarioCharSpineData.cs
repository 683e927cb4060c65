/// <summary>
/// The character a scenario event shows: its number, lane (1 to 3), extra height for fliers and
/// its data.
/// </summary>
public class ScenarioCharSpineData
{
	public int spineNo;
	public int spineLine;
	public int spineAddFlyHeight;
	public Creature ability;
}
