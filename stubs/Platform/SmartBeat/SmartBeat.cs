// Stands in for the SmartBeat crash-reporting SDK: it takes the user id it is given and reports nothing.
namespace SmartBeat
{
	public static class SmartBeat
	{
		public static void setUserId(string userId) { }
	}
}
