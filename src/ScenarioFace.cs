/// <summary>
/// Two facing values: right is 0 and left is 1.
/// </summary>
public enum ScenarioFace
{
	right,
	left
}
