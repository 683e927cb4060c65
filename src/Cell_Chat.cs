/*
 * One chat row. Setting TargetChat fills the labels from the user talk data when it is present,
 * and otherwise from the system message with an empty talker.
 */
using UnityEngine;

// A split message names its talker only on its first piece.
public class Cell_Chat : Common_Init
{
	public UILabel TalkerLabel;
	public UILabel MessageLabel;

	SocketIO.Chat _TargetChat;
	public SocketIO.Chat TargetChat
	{
		get { return _TargetChat; }
		set
		{
			_TargetChat = value;
			if (_TargetChat.ChatUserTalkData != null)
			{
				// LineNo 0 or 1 counts as the first piece.
				TalkerLabel.text = _TargetChat.LineNo <= 1 ? _TargetChat.ChatUserTalkData.strTalkerNick : string.Empty;
				MessageLabel.text = _TargetChat.ChatUserTalkData.strMsg;
			}
			else
			{
				TalkerLabel.text = string.Empty;
				MessageLabel.text = _TargetChat.ChatSystemMessageData.strMsg;
			}
		}
	}
}
