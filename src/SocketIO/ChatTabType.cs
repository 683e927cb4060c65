/*
 * Two chat tabs: Channel is 0 and Guild is 1.
 */
namespace SocketIO
{
	public enum ChatTabType
	{
		Channel,
		Guild
	}
}
