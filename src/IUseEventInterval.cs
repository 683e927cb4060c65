/// <summary>
/// Gives an event's start and end dates as strings.
/// </summary>
public interface IUseEventInterval
{
	string GetStartDate();
	string GetEndDate();
}
