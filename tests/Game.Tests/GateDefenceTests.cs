using System.Text.Json.Nodes;
using Xunit;

public class GateDefenceTests
{
	// The README's "Gate defence" row: the battle modes' gate defence, its auto skill bought for 100 gems, the first gate defended
	// with auto battle to its result (its rewards: 2 x 1,000 gold and 3 magic stones), the gate list again (the gate cleared, one
	// gate this week), the cleared gate refused, and the gates reset for 50 gems.
	internal const string Session = "tap LobbyScene.onClickBtn Popup_BattleMode\nwait 3\ntap Cell_battleMode#2\nwait 3\nscreen\n"
		+ "tap AutoSkill.onClickAutoSkill\ntap Popup_Confirm.onClickConfirm\nwait 2\ntap GateDefenceBtn\nwait 3\ntap BattleStartBtn\nwait 8\ntap StageAuto\nwait 25\nscreen\n"
		+ "tap GateExitButton\nwait 3\ntap ExitBtn\nwait 2\ntap Cell_battleMode#2\nwait 3\ntap GateDefenceBtn\nscreen\n"
		+ "tap Popup_Message.onClickConfirm\ntap Popup_GateDefence.OnClickGateReset\ntap Popup_Confirm.onClickConfirm\nwait 2\n";

	[Fact]
	public void A_gate_is_defended_by_auto_battle_its_rewards_kept_the_cleared_gate_refused_and_the_gates_reset()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "gate").Split("> screen");
		string gates = screens[1], result = screens[2], cleared = screens[3], reset = screens[4];
		Assert.Contains("popup Popup_GateDefence", gates);
		Assert.Contains("GateNumberLabel: 1", gates);
		Assert.Contains("BossNameLabel: Gate Warden", gates);

		Assert.Contains("popup Popup_GateDefenseResult", result);
		Assert.Contains("UILabel: X2\n  UILabel: X3", result.Replace("\r", ""));

		// Gold 10,000 + 2,000, gems 300 - 100 for the auto skill, stamina 30 - 5; the gate cleared hides its number.
		Assert.Contains("GOLDLabel: 12,000", cleared);
		Assert.Contains("CASHLabel: 200", cleared);
		Assert.Contains("STAMINALabel: 25", cleared);
		Assert.Contains("WeekCountLabel: Gates this week: 1", cleared);
		Assert.DoesNotContain("GateNumberLabel: 1", cleared);
		Assert.Contains("MessageLabel: This gate can not be entered.", cleared);

		Assert.Contains("CASHLabel: 150", reset);
		Assert.Contains("GateNumberLabel: 1", reset);
		JsonNode alice = Setup.Account("gate");
		Assert.Equal(1, (int)alice["GateDefence"][0]);
		Assert.Equal(1, (int)alice["UserGateDefenceReset"]["reset_count"]);
	}
}
