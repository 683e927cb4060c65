using System;
using System.Diagnostics;
using System.IO;
using GameServer;
using Xunit;

public class StartTests
{
	const string NewPlayer = "wait 20\ntap Popup_AccessTerms.onClickAgree\ntap Intro_Animation.requestDataUser\nwait 10\ntype Popup_UserNickName Alice\ntap Popup_UserNickName.onClickConfirm\ntap Popup_Confirm.onClickConfirm\ntap Popup_CountrySelect.onClickConfirm\n";

	// Runs the Player as the program runs, on its own data folder, and returns what it printed from its first `screen` on.
	static string Play(string session, string data, string server = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["GAME_DATA_DIR"] = Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), data);
		start.Environment["GAME_SERVER_URL"] = server;
		using (Process player = Process.Start(start))
		{
			player.StandardInput.Write(session + "screen\n");
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			Assert.True(player.WaitForExit(120000));
			return output.Substring(output.IndexOf("> screen"));
		}
	}

	[Fact]
	public void A_new_player_reaches_the_lobby_under_the_nickname_given()
	{
		string screen = Play(NewPlayer + "wait 10\ntap CancelButton\n", "start");
		Assert.Contains("scene LobbyScene", screen);
		Assert.Contains("UserNickLabel: Alice", screen);
	}

	[Fact]
	public void Against_a_server_that_holds_Alice_her_nickname_is_refused_to_others_and_her_saved_key_signs_her_in()
	{
		const string Back = "wait 20\nscreen\ntap Intro_Animation.requestDataUser\nwait 10\n";
		using (Server server = Server.Start())
		{
			Play(NewPlayer + "wait 10\n", "alice", server.Url);
			string taken = Play(NewPlayer, "other", server.Url);
			Assert.Contains("popup Popup_Message", taken);
			Assert.Contains("That nickname is taken.", taken);

			string back = Play(Back + "tap CancelButton\n", "alice", server.Url);
			Assert.Contains("UserNickLabel: Alice", back);
			Assert.DoesNotContain("Popup_AccessTerms", back);
		}
		// A server that no longer knows her key: she is asked for a nickname again.
		Assert.Contains("popup Popup_UserNickName", Play(Back, "alice"));
	}
}
