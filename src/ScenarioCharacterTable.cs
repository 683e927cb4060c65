/// <summary>
/// Scenario numbers of the character event scenes.
/// </summary>
public static class ScenarioCharacterTable
{
	public enum enumMain
	{
		Main_2 = 2
	}
}
