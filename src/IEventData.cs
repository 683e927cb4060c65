/// <summary>
/// Implemented by whatever can supply its EventData through GetEvent.
/// </summary>
public interface IEventData
{
	EventData GetEvent();
}
