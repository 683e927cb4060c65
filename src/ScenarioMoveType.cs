/// <summary>
/// Two move modes: moveTo is 0 and moveBy is 1.
/// </summary>
public enum ScenarioMoveType
{
	moveTo,
	moveBy
}
