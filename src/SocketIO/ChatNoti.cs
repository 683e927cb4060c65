/*
 * Sets a single label's text for a chat notification.
 */
namespace SocketIO
{
	public class ChatNoti : Common_Cached
	{
		public UILabel NotiLabel;

		public void SetChatNotiText(string text)
		{
			NotiLabel.text = text;
		}
	}
}
