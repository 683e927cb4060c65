/// <summary>
/// Tracks whether a scenario is running, and its number, step and step info.
/// </summary>
public struct ExecuteScenarioInfo
{
	public bool isRunning;
	public int scenarioNo;
	public int scenarioStepNo;
	public ScenarioStepInfo stepInfo;
}
