using Xunit;

public class FriendTests
{
	// The README's "Friends" row: the lobby's beginner's quest points at the friends, a medal goes to Bram, Cora's request is
	// accepted, a nickname that no one has is searched for, a request goes to Dario, Cora's lobby is visited and Cora removed
	// again; the beginner's quest of a first friend is then done.
	[Fact]
	public void Friends_are_found_asked_accepted_given_medals_visited_and_removed()
	{
		string screen = Setup.Play(Setup.Lobby + "screen\ntap TodoNewicon\nscreen\ntap FriendBtn\nwait 3\nscreen\ntap Medal\ntap TabFriendSign\nwait 1\nscreen\n"
			+ "tap Accept\ntap Popup_Confirm.onClickConfirm\nwait 1\ntap TabFriendRecommand\nwait 1\ntype NickField Zed\ntap Popup_Friend.onClickSearch\nscreen\n"
			+ "tap ConfirmButton\ntype NickField Dario\ntap Popup_Friend.onClickSearch\ntap Request\ntap Popup_Confirm.onClickConfirm\nwait 1\n"
			+ "tap TabFriendSign\ntap TabRequestWait\nwait 1\nscreen\ntap TabFriendGame\nwait 1\nscreen\ntap Visit\nwait 3\nscreen\n"
			+ "tap ExitBtn\nwait 3\ntap Delete\ntap Popup_Confirm.onClickConfirm\nwait 1\nscreen\n"
			+ "tap ExitBtn\nwait 2\ntap LobbyScene.onClickBtn Popup_Quest\nwait 3\ntap BeginerRequestTab\n", "friend");
		string[] screens = screen.Split("> screen");
		// The lobby's hint: the beginner's quest points at the friend button.
		Assert.Contains("TextLabel: Make a friend", screens[1]);
		Assert.Contains("popup Popup_QuestBeginer", screens[2]);
		Assert.Contains("LabelFriendly: Friendship 2", screens[3]);
		Assert.Contains("LabelNickName: Cora", screens[4]);
		Assert.Contains("MessageLabel: No player has that nickname", screens[5]);
		Assert.Contains("LabelNickName: Dario", screens[6]);
		Assert.Contains("Label_FriendCount: Friends 2/30", screens[7]);
		Assert.Contains("LabelFriendly: Friendship 3", screens[7]);
		Assert.Contains("scene FriendLobbyScene", screens[8]);
		Assert.Contains("UserNickLabel: Cora", screens[8]);
		Assert.Contains("Label_FriendCount: Friends 1/30", screens[9]);
		Assert.DoesNotContain("LabelNickName: Cora", screens[9]);
		// The beginner's quest "Make a friend", done by Cora's friendship, waits for its reward.
		Assert.Contains("TitleLabel: Make a friend", screens[10]);
		Assert.DoesNotContain("MarkLabel: In progress", screens[10]);
	}
}
