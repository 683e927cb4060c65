using System.IO;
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
}
