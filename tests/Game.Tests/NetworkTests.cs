/*
 * Drives NetworkManager inside the test process against a GameServer started per test, advancing
 * the engine with Engine.RunFor. Each test first resets the singletons with Setup.Fresh and points
 * the manager at the server with ChangeRoute before any requestApi; the checks read the client
 * data or the open Popup_Message labels.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	static string[] Messages()
	{
		// Collects the text of every open message popup, so a test can assert exactly which
		// messages appeared.
		return Object.FindObjectsOfType<Popup_Message>().Select(m => m.MessageLabel.text).ToArray();
	}

	[Fact]
	public void Game_data_loaded_through_NetworkManager_is_what_the_client_reads()
	{
		Setup.Fresh();
		SingleInstance<DBManager>.Instance.UpdateDB();
		using (Server server = Server.Start())
		{
			SingleInstance<NetworkManager>.Instance.ChangeRoute(server.Url);
			Dictionary<string, string> param = new Dictionary<string, string> { { "InfoUpdatedTime", "-1" }, { "FlexibleUpdatedTime", "-1" }, { "info_version", "1.0.0" }, { "info_no", "0" } };
			SingleInstance<NetworkManager>.Instance.requestApi("gamedata/load_info_db.php", param, SingleInstance<DBManager>.Instance.setInfoData);
			// Runs inside the using block so the server still answers while the engine processes
			// the reply.
			Engine.RunFor(5);
		}
		Assert.Equal("300", SingleInstance<ClientDataManager>.Instance.getClientData("StaminaTime"));
	}

	[Fact]
	public void An_error_code_from_the_server_shows_its_message_and_the_queue_moves_on()
	{
		Setup.Fresh();
		bool refused = false, next = false;
		using (Server server = Server.Start())
		{
			SingleInstance<NetworkManager>.Instance.ChangeRoute(server.Url);
			SingleInstance<NetworkManager>.Instance.requestApi("gamedata/no_such_call.php", null, d => refused = true);
			SingleInstance<NetworkManager>.Instance.requestApi("gamedata/check_route.php", null, d => next = true);
			Engine.RunFor(5);
		}
		// The failing call's callback must not run, yet the call queued after it must still
		// complete.
		Assert.False(refused);
		Assert.True(next);
		Assert.Equal(new[] { "Something went wrong with the data. Please try again." }, Messages());
	}

	[Fact]
	public void A_call_that_gets_no_answer_is_retried_then_the_player_may_reconnect()
	{
		Setup.Fresh();
		// A server started and then disposed leaves a URL that nothing listens on.
		Server gone = Server.Start();
		string url = gone.Url;
		gone.Dispose();
		bool answered = false;
		SingleInstance<NetworkManager>.Instance.ChangeRoute(url);
		SingleInstance<NetworkManager>.Instance.requestApi("gamedata/check_route.php", null, d => answered = true);
		Engine.RunFor(1);
		Assert.Empty(Messages());
		Engine.RunFor(5);
		Popup_Message prompt = PopupInstance<Popup_Message>.ActivePopup();
		Assert.Equal("Could not connect to the server. Check your network.", prompt.MessageLabel.text);
		Assert.Equal("Reconnect", prompt.ConfirmLabel.text);

		// A new server on the same URL lets the Reconnect button's resend get its answer.
		using (Server.Start(url))
		{
			UICamera.Click(prompt.ConfirmButton.gameObject);
			Engine.RunFor(5);
		}
		Assert.True(answered);
	}
}
