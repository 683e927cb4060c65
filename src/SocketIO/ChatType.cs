namespace SocketIO
{
	// Ban and TooMuch stand for the "block" and "too_much_talk" events.
	public enum ChatType
	{
		UserTalk = 0,
		GameMasterTalk = 1,
		SystemMessage = 2,
		Ban,
		TooMuch
	}
}
