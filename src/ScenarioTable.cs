/// <summary>
/// Step numbers of scenario 2 that have a character event scene.
/// </summary>
public static class ScenarioTable
{
	public enum EnumTable_2
	{
		Character_3 = 3,
		Character_25 = 25
	}
}
