using Xunit;

public class AdventureTests
{
	// The README's Adventure row: stage 1-1 fought with auto battle to its result (its story's talks passed), the lobby, the map,
	// and stage 1-2 with too little stamina.
	internal const string Stage = "tap LobbyScene.onClickBtn WorldMapScene\ntap Area1/MapWidget\nwait 2\ntap StageInBtn\ntap BattleStartBtn\nwait 8\ntap PassButton\nwait 2\n"
		+ "tap StageAuto\nwait 70\ntap PassButton\nwait 10\nscreen\n"
		+ "tap Popup_StageResult.ClickListener ExitButton\nwait 2\ntap PassButton\nwait 2\ntap ExitBtn\ntap Lobby/MapWidget\nwait 2\nscreen\n"
		+ "tap LobbyScene.onClickBtn WorldMapScene\ntap Area1/MapWidget\nwait 2\nscreen\ntap StageInBtn\ntap BattleStartBtn\n";

	[Fact]
	public void A_stage_is_won_by_fighting_its_rewards_reach_the_lobby_the_next_stage_opens_and_too_little_stamina_starts_no_battle()
	{
		string[] screens = Setup.Play(Setup.Lobby + Stage, "adventure").Split("> screen");
		string result = screens[1], lobby = screens[2], map = screens[3], refused = screens[4];

		Assert.Contains("popup Popup_StageResult", result);
		Assert.Contains("GoldValueLabel: +200", result);
		Assert.Contains("ExpValueLabel: +120", result);
		Assert.DoesNotContain("Cha1Damage: 0", result);

		// Gold 10,000 + 200, gems 300 + 50 for the three stars, stamina 30 - 6, and the level the experience gave.
		Assert.Contains("scene LobbyScene", lobby);
		Assert.Contains("GOLDLabel: 10,200\n  CASHLabel: 350\n  STAMINALabel: 24", lobby.Replace("\r", ""));
		Assert.Contains("UserLevelLabel: Lv 2", lobby);

		Assert.Contains("StageAreaLabel: Act. 1-2", map);
		Assert.Contains("StageStarLabel: 3/9", map);

		Assert.Contains("MessageLabel: Not enough stamina.", refused);
		Assert.DoesNotContain("PlayGameScene", refused);
		Assert.Contains("STAMINALabel: 24", refused);
	}

	[Fact]
	public void A_creature_taken_out_of_the_squad_leaves_the_lobby_and_stays_out_after_a_new_start()
	{
		const string Squad = "tap LobbyScene.onClickBtn Popup_Squad\ntap TeamBg/Cell_CreatureDetailInfo(Clone)/button\ntap TeamChangeBtn\ntap ExitBtn\nwait 2\n";
		string lobby = Setup.Play(Setup.Lobby + Squad, "squad");
		Assert.DoesNotContain("CreatureNameLabel: Garo", lobby);
		Assert.Contains("CreatureNameLabel: Rhea", lobby);
		Assert.Contains("BattlePointLabel: 2,004", lobby);

		// A new start of the Player on the same data folder: the team comes from the account the server saved.
		string back = Setup.Play("wait 20\ntap Intro_Animation.requestDataUser\nwait 10\ntap CancelButton\n", "squad");
		Assert.Contains("CreatureNameLabel: Tamsin", back);
		Assert.DoesNotContain("CreatureNameLabel: Garo", back);
	}
}
