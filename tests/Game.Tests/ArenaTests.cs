using System.Linq;
using Xunit;

public class ArenaTests
{
	// The README's "Arena" row: from the battle modes, a draft of three (Tamsin, Garo, Lio) and the seven knights, an entry for 20
	// stamina, round 1 won against Tobin's draft and round 2 lost against Vesna's, the run's end and its history, the draft's history
	// (both players fought the guest's draft in turn) and its reward, then a second entry with 10 stamina left.
	internal const string Session =
		"tap LobbyScene.onClickBtn Popup_BattleMode\nwait 3\ntap Cell_battleMode(Clone)#3\nwait 3\n" +
		"tap DraftBtn\nwait 2\ntap button#4\ntap button#5\ntap button#7\ntap DraftPickBtn\nwait 2\n" +
		"tap button#8\ntap button#9\ntap button#10\ntap button#11\ntap button#14\ntap button#15\ntap button#16\n" +
		"tap ArenaInBtn\nwait 3\ntap button#1\ntap button#2\ntap button#3\nscreen\n" +
		"tap BattleBtn\nwait 8\ntap StageAuto\ntap fastButton\nwait 90\nscreen\n" +
		"tap ArenaStartButton\nwait 3\ntap BattleBtn\nwait 16\ntap ArenaStopButton\nwait 3\nscreen\n" +
		"tap Popup_ArenaBattleResult.onClickExit\nwait 3\ntap DraftRewardBtn\nwait 3\nscreen\ntap RewardBtn\nwait 3\nscreen\n" +
		"tap Popup_ItemGet.onClickExit\ntap Popup_ArenaDraftResult.onClickExit\ntap ArenaInBtn\nwait 2\n";

	[Fact]
	public void A_draft_plays_its_rounds_to_the_run_s_result_its_draft_reward_is_taken_and_too_little_stamina_enters_no_more()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "arena").Split("> screen").Skip(1).Select(s => s.Replace("\r", "")).ToArray();

		Assert.Contains("popup Popup_ArenaBattle", screens[0]);
		Assert.Contains("TargetNickLabel: Tobin", screens[0]);
		Assert.Contains("titlelabel: Round 1: fight", screens[0]);
		Assert.Contains("STAMINALabel: 10", screens[0]);

		Assert.Contains("popup Popup_ArenaResult\n  titlelabel: On to round 2\n  PriceLabel: 10", screens[1]);

		// The run's history: 10 garnets for the win, 3 for the loss.
		Assert.Contains("ArenaNickLabel: Tobin\n  ArenaRewardLabel: 10\n  ArenaRoundLabel: 2Round\n  ArenaNickLabel: Vesna\n  ArenaRewardLabel: 3", screens[2]);

		Assert.Contains("NowArenaInCountLabel: [FFFFFF]4[-]/5", screens[3]);
		Assert.Contains("GARNETLabel: 1,013", screens[3]);
		Assert.Contains("popup Popup_ArenaDraftResult\n  RewardCountLabel: 13", screens[3]);

		Assert.Contains("GARNETLabel: 1,026", screens[4]);
		Assert.Contains("popup Popup_ItemGet\n  ItemNameLabel: Garnet\n  UILabel: x13", screens[4]);
		Assert.Contains("ArenaRewardCountLabel: 0", screens[4]);

		// The second entry asks 20 stamina of the 10 left: the game's message, and nothing spent.
		Assert.Contains("MessageLabel: Not enough stamina.", screens[5]);
		Assert.Contains("STAMINALabel: 10", screens[5]);
		Assert.Contains("NowArenaInCountLabel: [FFFFFF]4[-]/5", screens[5]);
		Assert.Equal(1026, (int)Setup.Account("arena")["Resource"]["Garnet"]);
	}
}
