/*
 * Builds one chat entry from a socket message. For user and game-master talk, the sender's nick
 * comes from the JSON and the text from the msg argument. Every other type takes its text from the
 * JSON's "msg" field. A key that is missing or set to JSON null becomes an empty string.
 */
namespace SocketIO
{
	// LineNo numbers the pieces of a split message from 1, 0 when unsplit.
	public class Chat
	{
		public class ChatUserTalk
		{
			public string strTalkerNick;
			public string strMsg;
		}

		public class ChatSystemMessage
		{
			public string strMsg;
		}

		public ChatType Type;
		public int ChetNo;
		public int LineNo;
		public ChatUserTalk ChatUserTalkData;
		public ChatSystemMessage ChatSystemMessageData;

		public Chat(ChatType type, JSONObject msgData, string msg, int chetNo, int lineNo)
		{
			Type = type;
			ChetNo = chetNo;
			LineNo = lineNo;

			switch (type)
			{
			case ChatType.UserTalk:
			case ChatType.GameMasterTalk:
				ChatUserTalkData = new ChatUserTalk();
				ChatUserTalkData.strTalkerNick = getString(msgData, "user_nick");
				ChatUserTalkData.strMsg = msg;
				break;
			default:
				ChatSystemMessageData = new ChatSystemMessage();
				ChatSystemMessageData.strMsg = getString(msgData, "msg");
				break;
			}
		}

		static string getString(JSONObject data, string key)
		{
			JSONObject value = data[key];
			// For example, {"msg":null} and a message with no "msg" key both give "".
			return value == null || value.IsNull ? string.Empty : value.str;
		}
	}
}
