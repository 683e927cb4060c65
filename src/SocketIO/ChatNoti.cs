namespace SocketIO
{
	/// <summary>
	/// A notice label that shows the latest chat line while the chat popup is closed.
	/// </summary>
	public class ChatNoti : Common_Cached
	{
		public UILabel NotiLabel;

		public void SetChatNotiText(string text)
		{
			NotiLabel.text = text;
		}
	}
}
