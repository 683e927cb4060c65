namespace SocketIO
{
	/// <summary>
	/// A chat message's kind; the first three are the server's "type" numbers, Ban and TooMuch are
	/// set by the client for the "block" and "too_much_talk" events.
	/// </summary>
	public enum ChatType
	{
		UserTalk = 0,
		GameMasterTalk = 1,
		SystemMessage = 2,
		Ban,
		TooMuch
	}
}
