using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The game keeps its singletons in statics, so the tests run one at a time, in a data folder of their own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	// A new guest from the start to the lobby, as the README runs it: the first start downloads the resources, and the prologue
	// that plays meanwhile is left as soon as they are in.
	internal const string NewPlayer = "wait 20\ntap ConfirmButton\nwait 3\ntap mBtnExit\nwait 3\ntap Popup_AccessTerms.onClickAgree\ntap Intro_Animation.requestDataUser\nwait 10\ntype Popup_UserNickName Alice\ntap Popup_UserNickName.onClickConfirm\ntap Popup_Confirm.onClickConfirm\ntap Popup_CountrySelect.onClickConfirm\n";
	// In the lobby the first scenario talk plays (skipped), then the summon tutorial asks for two buttons (the summons, the
	// tutorial's free summon: a Lio joins); the lobby's banners and the day's attendance wait while a scenario runs, so they come
	// with the next start, which follows the "quit".
	internal const string FirstLobby = "wait 10\ntap PassButton\nwait 2\ntap ScenarioFocusSprite\nwait 3\ntap ScenarioFocusSprite\nwait 5\ntap ConfirmButton\nwait 2\ntap ExitBtn\nwait 2\nquit\n"
		+ "wait 20\ntap Intro_Animation.requestDataUser\n";
	internal const string Lobby = NewPlayer + FirstLobby + "wait 10\ntap Button\nwait 3\ntap ConfirmButton\nwait 3\ntap CancelButton\n";

	[ModuleInitializer]
	internal static void DataFolder()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "run-data");
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		// The prefabs as the Player builds them.
		Program.RegisterPrefabs();
	}

	internal static string Folder(string data)
	{
		return Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), data);
	}

	// The account that the server stand-in saved in a data folder for the player of that nickname.
	internal static JsonNode Account(string data, string nick = "Alice")
	{
		foreach (var account in JsonNode.Parse(File.ReadAllText(Path.Combine(Folder(data), "server-accounts.json"))).AsObject())
			if ((string)account.Value["Nick"] == nick) return account.Value;
		return null;
	}

	// Runs the Player as the program runs, on its own data folder (and its own server, unless one is given), and returns what it
	// printed from its first `screen` on. What follows a "quit" is a new start of the Player on the same data folder.
	internal static string Play(string session, string data, string server = null)
	{
		string output = "";
		foreach (string run in (session + "screen\n").Split("quit\n"))
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
			start.Environment["GAME_DATA_DIR"] = Folder(data);
			start.Environment["GAME_SERVER_URL"] = server;
			using (Process player = Process.Start(start))
			{
				player.StandardInput.Write(run);
				player.StandardInput.Close();
				output += player.StandardOutput.ReadToEnd();
				Assert.True(player.WaitForExit(120000));
			}
		}
		return output.Substring(output.IndexOf("> screen"));
	}

	// The engine and the game's singletons as a fresh start finds them, with the UI root that popups open on.
	internal static void Fresh()
	{
		Engine.Reset();
		SingleInstance<NetworkManager>.Instance.Destroy();
		SingleInstance<PopupManager>.Instance.Destroy();
		SingleInstance<ClientDataManager>.Instance.Destroy();
		SingleInstance<GameManager>.Instance.Destroy();
		SingleInstance<DBManager>.Instance.Destroy();
		new GameObject("UIRoot", typeof(UIRoot));
	}
}
