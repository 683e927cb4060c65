using Xunit;

public class AdventTests
{
	// The README's "Advent dungeon" row: the lobby's advent button, the coin shop without coins, a tower fought to its result, the
	// boss that its clear calls up fought to its result, the friends asked for help, the points' boss creature, the damage rank, the
	// friends' bosses.
	internal const string Session = "tap AdventLobbyBtn.OnClickBtn\nwait 3\nscreen\n"
		+ "tap Popup_AdventDungeon.OnClickCoinShop\nwait 1\ntap Popup_AdventCoinShop.OnClickGatch\nscreen\ntap ConfirmButton\ntap Popup_AdventCoinShop.onClickExit\n"
		+ "tap fire1\nwait 2\ntap BattleStartBtn\nwait 8\ntap StageAuto\ntap fastButton\nwait 30\nscreen\n"
		+ "tap Popup_AdventDungeonResult.OnClickOut\nwait 8\ntap AdventBossAltar.OnClickBossEnter\nwait 2\nscreen\n"
		+ "tap Popup_AdventBossEnter.OnClickReadyBattle\nwait 2\ntap BattleStartBtn\nwait 8\ntap StageAuto\nwait 25\nscreen\n"
		+ "tap Popup_AdventBossResultBattle.OnClickHelpBtn\ntap ConfirmButton\ntap Popup_AdventBossResultBattle.OnClickOut\nwait 8\n"
		+ "tap MyPoint.OnClickGetCharacter\nwait 5\nscreen\ntap ConfirmButton\nwait 2\n"
		+ "tap AdventBossAltar.OnClickBossEnter\nwait 2\ntap Popup_AdventBossEnter.OnClickRecord\nwait 2\nscreen\n"
		+ "tap Popup_AdventDamageRank.onClickExit\ntap Popup_AdventBossEnter.onClickExit\ntap Popup_AdventDungeon.OnClickHelp\nwait 3\n";

	[Fact]
	public void A_tower_calls_up_the_boss_the_boss_is_fought_and_the_damage_rank_shows_the_guest()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "advent").Split("> screen");
		string dungeon = screens[1], noCoins = screens[2], tower = screens[3], boss = screens[4], fought = screens[5], got = screens[6], rank = screens[7], friends = screens[8];

		// The dungeon counts Bram's boss, which waits for help.
		Assert.Contains("popup Popup_AdventDungeon", dungeon);
		Assert.Contains("HelpNum: 1", dungeon);
		Assert.Contains("MessageLabel: Not enough advent coins.", noCoins);

		Assert.Contains("popup Popup_AdventDungeonResult", tower);
		Assert.Contains("pointNow: 100", tower);
		Assert.Contains("popup Popup_AdventBossEnter", boss);
		Assert.Contains("lbHp: HP 61380/61380", boss);
		Assert.Contains("lbUserNick: Alice", boss);

		Assert.Contains("popup Popup_AdventBossResultBattle", fought);
		Assert.Contains("mLbCoin: 30", fought);
		Assert.Contains("pointNow: 200", fought);
		Assert.Contains("illustNameLabel: Ashen Pyre Titan", got);

		// The rank shows what the server counted for the guest, who asked her friends for help.
		var advent = Setup.Account("advent")["Advent"];
		string id = ((int)advent["Boss"]["boss_id"]).ToString();
		Assert.Contains("popup Popup_AdventDamageRank", rank);
		Assert.Contains("nick: Lv 1 Alice", rank);
		Assert.Contains("accDamage: " + ((int)advent["Joined"][id][0]).ToString("n0"), rank);
		Assert.Contains("lbHp: HP " + (61380 - (int)advent["Joined"][id][0]) + "/61380", rank);
		Assert.Equal(1, (int)advent["Boss"]["opened"]);
		Assert.Equal(0, (int)advent["MyPoint"]);
		// Bram's level 2 boss has the hit points that its battle gives it (its power's, not twice level 1's), less Runa's 3,200.
		Assert.Contains("lbHp: HP 120260/123460", friends);
	}
}
