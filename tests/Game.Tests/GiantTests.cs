using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class GiantTests
{
	// The README's "Giant" row: from the lobby's giant button, beside Ymir whom a new player has, Thalassa (the second cell) is bought
	// with 300 of the new player's 400 pieces and Brontes (the last, 500) is refused; Thalassa is set to fight, her first stat levelled
	// up (100) and a second time refused (200 more); leaving the info saves the level, and the info opened again shows it.
	internal const string Session = "tap LobbyScene.onClickBtn Popup_GiantInfo\ntap GiantBuyButton#1\ntap Popup_Confirm.onClickConfirm\n"
		+ "tap GiantBuyButton\ntap Popup_Confirm.onClickConfirm\nscreen\ntap ExitBtn\ntap GiantSelectButton\n"
		+ "tap GiantButton#2\ntap SkillUpgrade\ntap SkillUpgrade\nscreen\ntap ExitBtn\ntap ExitBtn\ntap GiantButton#2\n";

	[Fact]
	public void A_new_player_buys_sets_and_levels_up_a_giant_and_what_the_pieces_left_do_not_pay_for_is_refused()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "giant").Split("> screen");
		Assert.Contains("popup Popup_Guide", screens[1]);
		Assert.Contains("MessageLabel: Not enough giant pieces.", screens[1]);
		Assert.Contains("SkillUpgradeLabel: Upgrade 1", screens[2]);
		Assert.Contains("MessageLabel: Not enough giant pieces.", screens[2]);
		Assert.Contains("GiantNameLabel: Thalassa", screens[3]);
		Assert.Contains("SkillUpgradeLabel: Upgrade 1", screens[3]);
		Assert.DoesNotContain("popup Popup_Guide", screens[3]);

		// The server kept what was bought, set and levelled, and took the 400 pieces; a new start shows the level.
		JsonNode alice = Setup.Account("giant");
		Assert.Equal("[2,[[1,[0,0,0,0,0]],[2,[1,0,0,0,0]]]]", alice["Giant"].ToJsonString());
		Assert.Equal(0, (int)alice["Resource"]["GiantPoint"]);
		string back = Setup.Play("wait 20\ntap Intro_Animation.requestDataUser\nwait 10\ntap CancelButton\ntap LobbyScene.onClickBtn Popup_GiantInfo\ntap GiantButton#2\n", "giant");
		Assert.Contains("SkillUpgradeLabel: Upgrade 1", back);
	}

	// The README's giant battle: Brontes is refused for want of pieces and the guide leads to the giant battle, whose start is
	// refused while the second team (the lobby's page 2) is empty; the squad fills it, Hilda fights beside, and auto battle slays
	// the boss: its pieces and Hilda's pay for Brontes. The squad's list cells are `button#4` on (after team 2's three slots): team 2's
	// creatures, team 1's three, then the others by battle power; the first of the others joins, three times (Tamsin and Garo of
	// level 10, Nyx).
	const string JoinTeam = "tap button#7\ntap TeamChangeBtn\ntap button#8\ntap TeamChangeBtn\ntap button#9\ntap TeamChangeBtn\n";
	internal const string Battle = "tap RightPageBtn\nwait 2\ntap LobbyScene.onClickBtn Popup_GiantInfo\ntap GiantBuyButton\ntap Popup_Confirm.onClickConfirm\n"
		+ "tap CallbackBtn1\nwait 2\ntap BattleStartBtn\nscreen\ntap Popup_Message.onClickConfirm\ntap SquadBtn\nwait 2\n" + JoinTeam
		+ "tap ExitBtn\nwait 2\ntap FriendList.InitCooperList\ntap Cell_Cooperator#1\nscreen\ntap BattleStartBtn\nwait 8\ntap StageAuto\nwait 150\nscreen\n"
		+ "tap Popup_GiantBattleResult.ClickExitButton\nwait 3\ntap LobbyScene.onClickBtn Popup_GiantInfo\ntap GiantBuyButton\ntap Popup_Confirm.onClickConfirm\n";

	[Fact]
	public void A_giant_battle_with_both_teams_and_a_player_beside_slays_the_boss_and_its_pieces_buy_a_giant()
	{
		string[] screens = Setup.Play(Setup.Lobby + Battle, "giantbattle").Split("> screen");
		string refused = screens[1], ready = screens[2], result = screens[3], bought = screens[4];

		Assert.Contains("Label_GiantName: Brontes", refused);
		Assert.Contains("TargetGiantHpLabel: 18597/18597", refused);
		Assert.Contains("MessageLabel: Fill both teams to fight the giant.", refused);
		Assert.Contains("STAMINALabel: 30", refused);

		Assert.Contains("BattlePointLabels1: 5,306", ready);
		Assert.Contains("m_labelNickName: Hilda (Lv. 18)", ready);
		Assert.Contains("battlePoint: 3279", ready);

		Assert.Contains("popup Popup_GiantBattleResult", result);
		Assert.Contains("giantHpLeftLabel: 0", result);
		Assert.Contains("rewardGiantValueLabel: 100", result);
		Assert.Contains("rewardValueGiantValue_Added: 10", result);
		// The slain boss stays for the data set's day: the time left counts down from 24 hours.
		Assert.Contains("changeTimeValuieLabel: 23:", result);

		// 400 pieces, 100 for the boss and 10 for the player beside, 500 for Brontes.
		Assert.Contains("GIANT_PIECELabel: 10", bought);
		Assert.DoesNotContain("popup Popup_Guide", bought);
		JsonNode alice = Setup.Account("giantbattle");
		Assert.Equal(0, (int)alice["GiantBoss"]["hp"]);
		Assert.Equal(25, (int)alice["Resource"]["Stamina"]);
		Assert.Contains("[3,[0,0,0,0,0]]", alice["Giant"].ToJsonString());
		// Team 2 (a creature's second team place) holds Tamsin, Garo and Nyx, none of them in team 1.
		JsonNode[] team2 = alice["Bag"]["Creatures"].AsArray().Where(c => (int)c[6][1] > 0).OrderBy(c => (int)c[6][1]).ToArray();
		Assert.Equal(new[] { 1003, 1001, 1005 }, team2.Select(c => (int)c[2]));
		Assert.All(team2, c => Assert.Equal(0, (int)c[6][0]));
	}
}
