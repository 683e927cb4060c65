// Stands in for the SmartBeat crash-reporting SDK: it keeps the user id it is given and reports nothing.
namespace SmartBeat
{
	public static class SmartBeat
	{
		public static string UserId { get; private set; }

		public static void setUserId(string userId) { UserId = userId; }
	}
}
