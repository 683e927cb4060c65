/// <summary>
/// Four easing modes, from linear (0) to easeInOut (3).
/// </summary>
public enum ScenarioEaseType
{
	linear,
	easeIn,
	easeOut,
	easeInOut
}
