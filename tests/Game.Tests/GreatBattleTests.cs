using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class GreatBattleTests
{
	// The README's "Great battle" row: a guild made, a defence squad of five (Kael among them) signed up, the status, Vesk of the
	// opposing guild picked, the fight started with no creature in the squad, then with five, played to its result and back to the
	// status.
	internal const string Session =
		"tap LobbyDoorButton\nwait 2\ntap GuildCreateButton\nwait 3\ntype _Input Dawn\ntap _CreateButton\nwait 5\n" +
		"tap GuildLobbyScene.onClickBtn Popup_GuildGreatBattleSquad\nwait 3\ntap squadButton\nwait 1\n" +
		"tap button#2\ntap button#4\ntap button#6\ntap button#7\ntap button#9\ntap joinButton\ntap Popup_Confirm.onClickConfirm\nwait 2\nscreen\n" +
		"tap Popup_Message.onClickConfirm\ntap ExitBtn\nwait 2\ntap GuildLobbyScene.onClickBtn Popup_GuildGreatBattle\nwait 3\n" +
		"tap ulScrollView2/Cell_GuildGreatBattleBasic(Clone)\nwait 2\ntap startBattleButton\nscreen\n" +
		"tap Popup_Message.onClickConfirm\ntap squadButton\nwait 1\ntap button#1\ntap button#2\ntap button#4\ntap button#5\ntap button#3\n" +
		"tap backButton\nwait 1\ntap startBattleButton\nwait 95\nscreen\ntap resultOkButton\nwait 3\n";
	// Then the master closes the guild and signs up another squad (Kael swapped for Lio): refused.
	const string Closed = "screen\ntap ExitBtn\nwait 2\ntap GuildLobbyScene.onClickBtn Popup_GuildInfo\nwait 3\ntap _guildInfoTab\nwait 2\ntap GuildClosed\n" +
		"wait 2\ntap ConfirmButton\nwait 2\ntap ExitBtn\nwait 2\ntap GuildLobbyScene.onClickBtn Popup_GuildGreatBattleSquad\nwait 3\ntap squadButton\nwait 1\n" +
		"tap addButton\ntap button#6\ntap joinButton\ntap Popup_Confirm.onClickConfirm\nwait 2\n";

	[Fact]
	public void A_signed_up_member_fights_a_defender_of_the_opposing_guild_to_the_result_that_the_status_shows_and_an_empty_squad_starts_no_fight()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session + Closed, "greatbattle").Split("> screen").Skip(1).ToArray();
		Assert.Contains("MessageLabel: Your squad is signed up for the great battle.", screens[0]);
		Assert.Contains("joinMemberLabel: [FCFB75]1[-]/30", screens[0]);

		// No creature in the attacking squad: the game's message, no battle, both attacks left.
		Assert.Contains("MessageLabel: Put five creatures in your squad first.", screens[1]);
		Assert.Contains("userNameLabel2: Vesk", screens[1]);
		Assert.Contains("remainAttackCountLabel: 2", screens[1]);
		Assert.DoesNotContain("PlayGameScene", screens[1]);

		// Won: the guild's points and the guild coins.
		Assert.Contains("scene PlayGameScene", screens[2]);
		Assert.Contains("TitleLabel: Great battle result", screens[2]);
		Assert.Contains("resultGuildPointLabel1: +10", screens[2]);
		Assert.Contains("resultGuildCoinLabel1: +10", screens[2]);

		// The status: Dawn's points, one attack left.
		Assert.Contains("scene GuildLobbyScene", screens[3]);
		Assert.Contains("guildNameLabel2: Greyfang", screens[3]);
		Assert.Contains("badgeCountLabel1: 10", screens[3]);
		Assert.Contains("remainAttackCountLabel: 1", screens[3]);

		// A closing guild's sign-up: the game's message only, no success.
		Assert.Contains("MessageLabel: The guild is closing.", screens[4]);
		Assert.DoesNotContain("signed up", screens[4]);

		// Vesk lost a badge; Alice spent an attack and earned the coins. Kael (9601) is the defence squad's fifth.
		JsonNode alice = Setup.Account("greatbattle");
		Assert.Contains(alice["Bag"]["Creatures"].AsArray(), c => (int)c[2] == 9601 && (int)c[6][7] == 5);
		Assert.Equal(1, (int)alice["Nantoo"]["a_count"]);
		Assert.Equal(10, (int)alice["Resource"]["GuildCoin"]);
		Assert.Equal(1, (int)Setup.Account("greatbattle", "Vesk")["Nantoo"]["d_life"]);
	}
}
