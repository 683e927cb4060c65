using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class AdventureTests
{
	// The README's Adventure row: stage 1-1 fought with auto battle to its result (its story's talks passed), the lobby with the next
	// level's rewards, the quests, the map, and stage 1-2 with too little stamina.
	internal const string Stage = "tap LobbyScene.onClickBtn WorldMapScene\ntap Area1/MapWidget\nwait 2\ntap StageInBtn\ntap BattleStartBtn\nwait 8\ntap PassButton\nwait 2\n"
		+ "tap StageAuto\nwait 70\ntap PassButton\nwait 15\nscreen\n"
		+ "tap Popup_StageResult.ClickListener ExitButton\nwait 2\ntap PassButton\nwait 2\ntap ExitBtn\ntap Lobby/MapWidget\nwait 2\ntap UserLevelRewardBtn\nscreen\n"
		+ "tap Popup_UserLevelUpReward.onClickExit\ntap LobbyScene.onClickBtn Popup_Quest\nwait 3\nscreen\ntap ExitBtn\nwait 2\n"
		+ "tap LobbyScene.onClickBtn WorldMapScene\ntap Area1/MapWidget\nwait 2\nscreen\ntap StageInBtn\ntap BattleStartBtn\n";
	// The message's "Buy stamina" opens the shop on its stamina goods: 30 bought, which the lobby shows over the 24 left.
	const string BuyStamina = "screen\ntap CallbackBtn1\nwait 3\ntap Cell_Shop\ntap Popup_Confirm.onClickConfirm\nwait 2\ntap Popup_ShopBuyResult.onClickExit\ntap ExitBtn\ntap HomeBtn\nwait 2\n";

	[Fact]
	public void A_stage_is_won_by_fighting_its_rewards_reach_the_lobby_the_next_stage_opens_and_too_little_stamina_starts_no_battle()
	{
		string[] screens = Setup.Play(Setup.Lobby + Stage + BuyStamina, "adventure").Split("> screen");
		string result = screens[1], lobby = screens[2], quests = screens[3], map = screens[4], refused = screens[5];

		// The stage's 200 gold and level 2's 3,000; the damage that the battle dealt.
		Assert.Contains("popup Popup_StageResult", result);
		Assert.Contains("GoldValueLabel: +3200", result);
		Assert.Contains("ExpValueLabel: +120", result);
		Assert.Matches(@"Cha\dDamage: [1-9]", result);

		// Gold 10,000 + 3,200, gems 300 + 50 for the three stars, stamina 30 - 6, the level the experience gave and the next one's rewards.
		Assert.Contains("scene LobbyScene", lobby);
		Assert.Contains("GOLDLabel: 13,200\n  CASHLabel: 350\n  STAMINALabel: 24", lobby.Replace("\r", ""));
		Assert.Contains("UserLevelLabel: Lv 2", lobby);
		Assert.Contains("LevelLabel: Lv3", lobby);
		Assert.Contains("RewardInfoLabel: 50 Gems", lobby);

		// The clear counts towards the area's stage quest.
		Assert.Contains("Clear stages of the Whisper Forest.[-] ([FF0000]1[-]/3)", quests);

		Assert.Contains("StageAreaLabel: Act. 1-2", map);
		Assert.Contains("StageStarLabel: 3/21", map);

		Assert.Contains("MessageLabel: Not enough stamina.", refused);
		Assert.DoesNotContain("PlayGameScene", refused);
		Assert.Contains("STAMINALabel: 24", refused);
		Assert.Contains("STAMINALabel: 54", screens[6]);
	}

	// The README's auto repeat: the game offers it from stage 1-7 on, for a stage cleared with three stars. A new guest gets as far as
	// stage 1-2, so the test gives the saved account what a player at 1-7 holds: that progress, 1-1's three stars and the story's step.
	// Stage 1-7's repeat is refused (the game's guide); 1-1 runs once, then again by itself, and the stop ends it.
	const string Repeat = "tap LobbyScene.onClickBtn WorldMapScene\ntap Area1/MapWidget\nwait 2\ntap StageInBtn\ntap StageRepeatBtn\nscreen\n"
		+ "tap CancelButton\ntap ExitBtn\ntap Cell_StageInfo#1\ntap StageInBtn\ntap StageRepeatBtn\ntap StartBtn\nwait 8\ntap StageAuto\ntap fastButton\n"
		+ "wait 50\nscreen\ntap Popup_UserLevelUp.onClickExit\nwait 2\nscreen\nwait 6\nscreen\ntap StageAutoRepeatButton\ntap ConfirmButton\n";

	[Fact]
	public void A_stage_cleared_with_all_stars_runs_again_by_itself_until_the_repeat_is_stopped()
	{
		string[] starts = Setup.Lobby.Split("quit\n");
		Setup.Play(starts[0], "repeat");
		string file = Path.Combine(Setup.Folder("repeat"), "server-accounts.json");
		JsonNode accounts = JsonNode.Parse(File.ReadAllText(file));
		JsonNode alice = accounts.AsObject().Select(a => a.Value).First(a => (string)a["Nick"] == "Alice");
		alice["Stage"]["Stage"]["1"] = new JsonArray(7, 0);
		alice["StageHistory"] = JsonNode.Parse("[[\"0-1-1\", 1, 0, 3]]");
		alice["ScenarioData"] = new JsonArray(1, 5);
		File.WriteAllText(file, accounts.ToJsonString());

		string[] screens = Setup.Play(starts[1] + Repeat, "repeat").Split("> screen");
		Assert.Contains("TitleLabel: 1-7", screens[1]);
		Assert.Contains("popup Popup_StageRepeatGuide", screens[1]);
		Assert.Contains("popup Popup_StageResult", screens[2]);
		Assert.Contains("StageRepeatCountLabel: ([FFFFFF]1[-]/10)", screens[2]);
		// After the banner of the quest that the clear did, the result's retry opens the entry by itself, and its countdown starts the
		// next battle, which takes touches.
		Assert.Contains("popup Popup_StageEnterAuto", screens[3]);
		Assert.Contains("scene PlayGameScene", screens[4]);
		Assert.Contains("StageRepeatCountLabel: ([FFFFFF]2[-]/10)", screens[4]);
		Assert.DoesNotContain("popup Popup_Prevent", screens[4]);
		Assert.DoesNotContain("Label: Stop repeat", screens[5]);

		// Two entries of 6 stamina, both counted as repeats.
		alice = Setup.Account("repeat");
		Assert.Equal(2, (int)alice["Stage"]["RepeatCount"]);
		Assert.Equal(18, (int)alice["Resource"]["Stamina"]);
	}

	// Garo and Rhea are taken out of the team; the last creature, Tamsin, can not be (the game's message).
	[Fact]
	public void A_creature_taken_out_of_the_squad_leaves_the_lobby_and_stays_out_after_a_new_start()
	{
		const string Squad = "tap LobbyScene.onClickBtn Popup_Squad\ntap TeamBg/Cell_CreatureDetailInfo(Clone)/button\ntap TeamChangeBtn\n"
			+ "tap button#2\ntap TeamChangeBtn\ntap button#3\ntap TeamChangeBtn\nscreen\ntap Popup_Message.onClickConfirm\ntap Popup_CreatureInfo.onClickExit\ntap ExitBtn\nwait 2\n";
		string[] screens = Setup.Play(Setup.Lobby + Squad, "squad").Split("> screen");
		Assert.Contains("MessageLabel: A team needs at least one creature.", screens[1]);
		string lobby = screens[2];
		Assert.DoesNotContain("CreatureNameLabel: Garo", lobby);
		Assert.DoesNotContain("CreatureNameLabel: Rhea", lobby);
		Assert.Contains("CreatureNameLabel: Tamsin", lobby);
		Assert.Contains("BattlePointLabel: 1,002", lobby);

		// A new start of the Player on the same data folder: the team comes from the account the server saved.
		string back = Setup.Play("wait 20\ntap Intro_Animation.requestDataUser\nwait 10\ntap CancelButton\n", "squad");
		Assert.Contains("CreatureNameLabel: Tamsin", back);
		Assert.DoesNotContain("CreatureNameLabel: Garo", back);
	}
}
