using Xunit;

public class FriendTests
{
	// The README's "Friends" row: a medal to Bram, Cora's request accepted, a nickname that no one has searched for, a
	// request sent to Dario, a visit to Cora's lobby and Cora removed again; the beginner's quest of a first friend is done.
	[Fact]
	public void Friends_are_found_asked_accepted_given_medals_visited_and_removed()
	{
		string screen = Setup.Play(Setup.Lobby + "tap FriendBtn\nwait 3\nscreen\ntap Medal\ntap TabFriendSign\nwait 1\nscreen\n"
			+ "tap Accept\ntap Popup_Confirm.onClickConfirm\nwait 1\ntap TabFriendRecommand\nwait 1\ntype NickField Zed\ntap Popup_Friend.onClickSearch\nscreen\n"
			+ "tap ConfirmButton\ntype NickField Dario\ntap Popup_Friend.onClickSearch\ntap Request\ntap Popup_Confirm.onClickConfirm\nwait 1\n"
			+ "tap TabFriendSign\ntap TabRequestWait\nwait 1\nscreen\ntap TabFriendGame\nwait 1\nscreen\ntap Visit\nwait 3\nscreen\n"
			+ "tap ExitBtn\nwait 3\ntap Delete\ntap Popup_Confirm.onClickConfirm\nwait 1\nscreen\n"
			+ "tap ExitBtn\nwait 2\ntap LobbyScene.onClickBtn Popup_Quest\nwait 3\ntap BeginerRequestTab\n", "friend");
		string[] screens = screen.Split("> screen");
		Assert.Contains("LabelFriendly: Friendship 2", screens[1]);
		Assert.Contains("LabelNickName: Cora", screens[2]);
		Assert.Contains("MessageLabel: No player has that nickname", screens[3]);
		Assert.Contains("LabelNickName: Dario", screens[4]);
		Assert.Contains("Label_FriendCount: Friends 2/30", screens[5]);
		Assert.Contains("LabelFriendly: Friendship 3", screens[5]);
		Assert.Contains("scene FriendLobbyScene", screens[6]);
		Assert.Contains("UserNickLabel: Cora", screens[6]);
		Assert.Contains("Label_FriendCount: Friends 1/30", screens[7]);
		Assert.DoesNotContain("LabelNickName: Cora", screens[7]);
		// The beginner's quest "Make a friend", done by Cora's friendship, waits for its reward.
		Assert.Contains("TitleLabel: Make a friend", screens[8]);
		Assert.DoesNotContain("MarkLabel: In progress", screens[8]);
	}
}
