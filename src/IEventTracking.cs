/// <summary>
/// Receives tracking events, plus stage clears by main number, sub number and level.
/// </summary>
public interface IEventTracking
{
	void trackEvent(TrackingEventType eventToken);
	void trackStageClearEvent(int MainNo, int SubNo, int level);
}
