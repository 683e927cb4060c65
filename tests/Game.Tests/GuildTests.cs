using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class GuildTests
{
	// The README's "Guild" row, from the lobby.
	internal const string Session =
		"tap LobbyDoorButton\nwait 2\ntap GuildCreateButton\nwait 3\ntype _Input Ironhold\ntap _CreateButton\nwait 2\nscreen\n" +
		"tap Popup_Message.onClickExit\ntype _Input Dawn\ntap _CreateButton\nwait 5\n" +
		"tap GuildLobbyScene.onClickBtn Popup_GuildDonate\nwait 3\ntap Popup_GuildDonation.onGoldSlideValueChange 0.5\ntap goldDonationBtn\nwait 2\nscreen\n" +
		"tap ExitBtn\nwait 2\ntap GuildLobbyScene.onClickBtn Popup_GuildShop\nwait 3\ntap Button\nwait 1\ntap Popup_Confirm.onClickConfirm\nwait 2\nscreen\n" +
		"tap Popup_ItemGet.onClickExit\ntap ExitBtn\nwait 2\ntap GuildLobbyScene.onClickBtn Popup_GuildInfo\nwait 3\ntap _guildInfoTab\nwait 2\n" +
		"tap GuildNotice\nwait 1\ntype Popup_GuildNotice Welcome to Dawn\ntap _ConfirmButton\nwait 2\n" +
		"tap GuildRequestJoinUser\nwait 2\ntap _ConfirmButton\nwait 2\ntap CellButton\nwait 1\ntap GuildNominateSubMaster\nwait 2\nscreen\n" +
		"tap Popup_Message.onClickExit\ntap GuildMasterGive\nwait 2\ntap CellButton\ntap _ConfirmButton\nwait 2\n";
	// The second session's row: a new guest asks to join the top guild, whose master takes every request.
	internal const string Join = "tap LobbyDoorButton\nwait 2\ntap GuildJoinButton\nwait 3\ntap GuildJoinRequestBtn\nwait 2\ntap Popup_Message.onClickExit\ntap ExitBtn\nwait 2\ntap LobbyDoorButton\nwait 3\n";

	[Fact]
	public void A_guest_makes_a_guild_under_a_free_name_gives_buys_takes_a_member_and_hands_them_the_guild()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "guild").Split("> screen");
		// A name that a guild of the data set has: the game's message, and no guild made.
		Assert.Contains("MessageLabel: That guild name is taken.", screens[1]);
		Assert.DoesNotContain("scene GuildLobbyScene", screens[1]);
		// 5,000 gold given: the guest's and the guild's figures, and the guild coins it earned.
		Assert.Contains("GoldLabel: 5,000", screens[2]);
		Assert.Contains("guildPointLabel: 500pt", screens[2]);
		Assert.Contains("CoinLabel: 100", screens[2]);
		Assert.Contains("RestBuyCountLabel: Left this week:2", screens[3]);
		Assert.Contains("popup Popup_ItemGet", screens[3]);
		Assert.Contains("_GuildNotiLabel: Welcome to Dawn", screens[4]);
		Assert.Contains("MessageLabel: Mira is now a sub master.", screens[4]);
		// Mira is the master now, Alice a member who may only leave.
		Assert.Contains("_MasterNick: Mira", screens[5]);
		Assert.Contains("_ButtonLabelArr0: Leave guild", screens[5]);
		Assert.Contains("humanLabel: [FFF001]2[-]/30", screens[5]);

		// The guild made costs 1,000 gold and the gift 5,000 (the refused name nothing); the crest costs 50 of the 100 coins.
		JsonNode alice = Setup.Account("guild");
		Assert.Equal(4000, (int)alice["Resource"]["Gold"]);
		Assert.Equal(50, (int)alice["Resource"]["GuildCoin"]);

		// In a new week (the guest's counted in a week long gone) the shop offers the crest three times again.
		string file = Path.Combine(Setup.Folder("guild"), "server-accounts.json");
		JsonObject accounts = JsonNode.Parse(File.ReadAllText(file)).AsObject();
		accounts.Select(a => a.Value).First(a => (string)a["Nick"] == "Alice")["UserGuild"]["user_guild"]["g_week"] = "2020-01-06";
		File.WriteAllText(file, accounts.ToJsonString());
		string shop = Setup.Play("wait 20\ntap Intro_Animation.requestDataUser\nwait 10\ntap CancelButton\ntap LobbyDoorButton\nwait 2\ntap GuildLobbyScene.onClickBtn Popup_GuildShop\nwait 3\n", "guild");
		Assert.Contains("RestBuyCountLabel: Left this week:3", shop);

		string bob = Setup.Play(Setup.Lobby.Replace("Alice", "Bob") + Join, "guild-bob");
		Assert.Contains("scene GuildLobbyScene", bob);
		Assert.Contains("guileTitle: Ironhold", bob);
		Assert.Contains("humanLabel: [FFF001]4[-]/30", bob);
	}
}
