using System.Linq;
using Xunit;

public class RumbleTests
{
	// The README's "Rumble" row: from the battle modes, the royal rumble's league (the guest last, 0 points), five defenders, a fight
	// against Sable (5 stamina), the five lines placed at once and the battle won, its result, and the league with the guest risen.
	internal const string Session =
		"tap LobbyScene.onClickBtn Popup_BattleMode\nwait 3\ntap Cell_battleMode(Clone)#1\nwait 3\nscreen\n" +
		"tap DefenderBtn\nwait 2\ntap button#6\ntap button#7\ntap button#9\ntap button#12\ntap button#13\ntap DefenderPickBtn\nwait 2\n" +
		"tap BattleBtn#1\nwait 3\ntap AutoBatchBtn\nwait 1\ntap BattleBtn\nwait 8\ntap fastButton\nwait 90\nscreen\n" +
		"tap Popup_RumbleBattleResult.ClickRumble Popup_RumbleBattleResult\nwait 4\n";

	[Fact]
	public void A_target_s_defenders_are_beaten_and_the_league_shows_the_guest_s_new_rank_and_points()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "rumble").Split("> screen").Skip(1).Select(s => s.Replace("\r", "")).ToArray();

		Assert.Contains("MyRankLabel: 6\n  MyPointLabel: 0pt", screens[0]);
		Assert.Contains("NickLabel: Sable\n  RankLabel: 10pt", screens[0]);

		// Won against Sable: 40 points, from sixth to fourth, 11 garnets.
		Assert.Contains("popup Popup_RumbleBattleResult\n  rankValueLabel: 4", screens[1]);
		Assert.Contains("totalPointValueLabel: 40 Pt", screens[1]);
		Assert.Contains("weekValueLabel: 1 won 0 lost", screens[1]);
		Assert.Contains("PriceLabel: 11", screens[1]);

		Assert.Contains("STAMINALabel: 25", screens[2]);
		Assert.Contains("MyRankLabel: 4\n  MyPointLabel: 40pt", screens[2]);
		Assert.Contains("NickLabel: Alice\n  RankLabel: 4", screens[2]);
		Assert.Equal(1011, (int)Setup.Account("rumble")["Resource"]["Garnet"]);
	}
}
