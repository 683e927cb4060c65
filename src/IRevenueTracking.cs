/// <summary>
/// Receives revenue events, each identified by a payment key string.
/// </summary>
public interface IRevenueTracking
{
	void trackRevenueEvent(string PayKey);
}
