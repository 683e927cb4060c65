using System.IO;
using GameServer;
using Xunit;

public class StartTests
{
	[Fact]
	public void A_new_player_reaches_the_lobby_under_the_nickname_given()
	{
		string screen = Setup.Play(Setup.Lobby, "start");
		Assert.Contains("scene LobbyScene", screen);
		Assert.Contains("UserNickLabel: Alice", screen);
	}

	[Fact]
	public void Alice_comes_back_with_a_new_start_her_nickname_is_refused_to_others_and_a_server_that_lost_her_asks_again()
	{
		const string Back = "wait 20\nscreen\ntap Intro_Animation.requestDataUser\nwait 10\n";
		Setup.Play(Setup.Lobby, "alice");
		// A new start of the Player: its server reads the accounts that the last one saved in the data folder.
		string back = Setup.Play(Back + "tap CancelButton\n", "alice");
		Assert.Contains("ServerNameLabel: Erashed", back);
		Assert.Contains("UserNickLabel: Alice", back);
		Assert.DoesNotContain("Popup_AccessTerms", back);
		Assert.DoesNotContain("Popup_UserNickName", back);

		using (Server server = Server.Start(null, Setup.Folder("alice")))
		{
			string taken = Setup.Play(Setup.NewPlayer, "other", server.Url);
			Assert.Contains("popup Popup_Message", taken);
			Assert.Contains("That nickname is taken.", taken);
		}
		// A server with a data folder of its own no longer knows her key: she is asked for a nickname again.
		using (Server server = Server.Start(null, Setup.Folder("lost-server")))
			Assert.Contains("popup Popup_UserNickName", Setup.Play(Back, "alice", server.Url));
	}
}
