/*
 * Plays the Player through settings scenarios and checks its printed screens and what it saved.
 * The first test reads the client's SQLite file to confirm the sound choice outlived a logout; the
 * second runs a server on the drop folder, sends the drop by HTTP, then plays two logins against
 * it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using GameServer;
using Microsoft.Data.Sqlite;
using Xunit;

public class SettingTests
{
	/// <summary>
	/// A new start's intro wait and login tap, used for both logins of the drop test.
	/// </summary>
	const string Back = "wait 20\ntap Intro_Animation.requestDataUser\nwait 10\n";

	static string GameClientData(string data, string key)
	{
		// Pooling=False makes disposal close the file itself rather than return the connection to
		// a pool.
		using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(Setup.Folder(data), "FantasySquadMain.db") + ";Pooling=False"))
		{
			db.Open();
			SqliteCommand select = db.CreateCommand();
			select.CommandText = "select info_data from INFO_GAME_CLIENT where info_name = $key";
			select.Parameters.AddWithValue("$key", key);
			return (string)select.ExecuteScalar();
		}
	}

	[Fact]
	public void Sound_off_stays_off_after_a_new_start_a_coupon_gives_once_and_a_wrong_one_is_refused_and_the_guest_logs_out()
	{
		// Screens 1 to 3 follow the unknown, first and repeated coupon; screen 4 is the one Play
		// appends after the logout.
		string[] screens = Setup.Play(Setup.Lobby + "tap SettingBtn\ntap BgSoundCheckBtn/CheckBtn\n"
			+ "tap Popup_Setting.onClickCoupon\ntype CouponInput NOSUCH\ntap ConfirmBtn\nscreen\ntap ConfirmButton\n"
			+ "tap Popup_Setting.onClickCoupon\ntype CouponInput WELCOME\ntap ConfirmBtn\nscreen\ntap ConfirmButton\n"
			+ "type CouponInput WELCOME\ntap ConfirmBtn\nscreen\ntap ConfirmButton\n"
			+ "tap LogOutBtn\ntap Popup_Confirm.onClickConfirm\nwait 20\n", "settings").Split("> screen");
		Assert.Contains("That coupon code does not exist.", screens[1]);
		Assert.Contains("ItemNameLabel: Magic Stone", screens[2]);
		Assert.Contains("x3", screens[2]);
		Assert.Contains("You have used this coupon already.", screens[3]);
		Assert.Contains("scene IntroScene", screens[4]);
		Assert.DoesNotContain("LobbyScene", screens[4]);

		Assert.Contains("scene IntroScene", Setup.Play("wait 20\n", "settings"));
		// Settings are stored as a boolean's text, so only the toggled background sound reads
		// False.
		Assert.Equal("False", GameClientData("settings", "SoundBg"));
		Assert.Equal("True", GameClientData("settings", "SoundEffect"));
	}

	[Fact]
	public async Task A_dropped_account_meets_its_drop_at_the_next_login_and_cancels_it()
	{
		Setup.Play(Setup.Lobby, "drop");
		// The server works on the drop folder, where the first play saved the account.
		using (Server server = Server.Start(null, Setup.Folder("drop")))
		{
			// A guest's drop button is off (Popup_Setting.PlatformUpdate) and the sign-in stand-in links no account, so the test sends
			// the drop that the settings' second confirm sends.
			JsonNode alice = Setup.Account("drop");
			using (HttpClient http = new HttpClient())
			{
				FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "un", alice["No"].ToString() }, { "token", (string)alice["Token"] } });
				HttpResponseMessage dropped = await http.PostAsync(server.Url + "/api/game_user/user_drop_immediate.php", form);
				Assert.Contains("\"rs\":0", await dropped.Content.ReadAsStringAsync());
			}
			// Passing server.Url makes the Player use this same server; screens 1 and 2 follow the
			// first login's notice and its cancel, screen 3 is the second login's lobby.
			string[] screens = Setup.Play(Back + "screen\ntap ConfirmButton\nscreen\ntap ConfirmButton\n" + Back + "tap CancelButton\n", "drop", server.Url).Split("> screen");
			Assert.Contains("This account will be deleted on", screens[1]);
			Assert.Contains("The deletion is canceled.", screens[2]);
			Assert.Contains("UserNickLabel: Alice", screens[3]);
		}
	}
}
