/// <summary>
/// Holds the enumMain enum, whose single value Main_2 is 2.
/// </summary>
public static class ScenarioCharacterTable
{
	public enum enumMain
	{
		Main_2 = 2
	}
}
