/// <summary>
/// A scenario position (number and step), the step's data and whether it is playing. A struct, so
/// ScenarioManager's current and last positions are separate copies.
/// </summary>
public struct ExecuteScenarioInfo
{
	public bool isRunning;
	public int scenarioNo;
	public int scenarioStepNo;
	public ScenarioStepInfo stepInfo;
}
