/// <summary>
/// moveTo goes to a position; moveBy moves by an offset from the current one.
/// </summary>
public enum ScenarioMoveType
{
	moveTo,
	moveBy
}
