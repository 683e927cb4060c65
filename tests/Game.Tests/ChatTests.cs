using Xunit;

public class ChatTests
{
	[Fact]
	public void Alice_says_hello_in_the_chat_and_sees_it_then_a_channel_that_does_not_exist_is_refused_and_another_one_taken()
	{
		string[] screens = Setup.Play(Setup.Lobby + "tap ChatStatus.onClickChat\ntype InputText hello\nscreen\n"
			+ "tap ChannelButton\ntype ChannelInput 0\ntap ConfirmButton\nscreen\ntap Popup_Confirm.onClickConfirm\n"
			+ "tap ChannelButton\ntype ChannelInput 2\ntap ConfirmButton\n", "chat").Split("> screen");
		// The server sends the message to everyone in the room, the sender too.
		Assert.Contains("ChannelLabel: Channel 1", screens[1]);
		Assert.Contains("TalkerLabel: Alice", screens[1]);
		Assert.Contains("MessageLabel: hello", screens[1]);
		Assert.Contains("That channel can not be joined.", screens[2]);
		Assert.Contains("ChannelLabel: Channel 1", screens[2]);
		// Another channel: its title, and the list of the first one gone.
		Assert.Contains("ChannelLabel: Channel 2", screens[3]);
		Assert.DoesNotContain("MessageLabel: hello", screens[3]);
	}
}
