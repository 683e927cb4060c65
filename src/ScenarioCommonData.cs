/// <summary>
/// Groups integer constants in nested classes: one scenario id and one step.
/// </summary>
public static class ScenarioCommonData
{
	public static class ENUM_SCENARIO
	{
		public const int UTG_001_009 = 0;
	}

	public static class ENUM_STEP
	{
		public const int SCENARIO_STEP_26 = 26;
	}
}
