/// <summary>
/// Holds EnumTable_2, whose two values are 3 and 25.
/// </summary>
public static class ScenarioTable
{
	public enum EnumTable_2
	{
		Character_3 = 3,
		Character_25 = 25
	}
}
