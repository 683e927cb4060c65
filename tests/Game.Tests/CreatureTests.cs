using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class CreatureTests
{
	// The README's "Creatures" row: the summon's tip opens the book on Nyx; Tamsin (a lobby creature) is levelled up with the spare
	// Tamsin as material, her skill upgraded and reviewed; from the squad list Garo (at his level cap) evolves; Nyx is locked, refused
	// for sale, unlocked and sold.
	internal const string Session = "tap LobbyScene.onClickBtn Popup_Summon\nwait 3\ntap TipButton\nwait 2\nscreen\ntap Popup_CreatureBook.onClickExit\nwait 1\n"
		+ "tap ExitBtn\nwait 2\ntap New Game Object\nwait 2\ntap LevelUpBtn\nwait 2\ntap CreatureListScroll/Cell_CreatureInfo(Clone)/button\n"
		+ "tap levelupButton\ntap Popup_Confirm.onClickConfirm\nwait 5\nscreen\ntap ExitBtn\nwait 1\n"
		+ "tap CreatureSkillBtn\nwait 2\ntap Cell_CreatureInfoSkillSkill(Clone)/Button\ntap Cell_CreatureInfoSkillSkill(Clone)/ApplyButton\n"
		+ "tap Popup_Message.onClickConfirm\nwait 2\nscreen\ntap Popup_CreatureInfoSkillUpgrade.onClickExit\nwait 1\n"
		+ "tap Popup_CreatureInfo.OnClickCreatureReviewBtn\nwait 2\ntap Popup_CreatureReview.OnClickSubmitOpinion Sharp eyes, never misses a shot.\n"
		+ "wait 2\nscreen\ntap Popup_CreatureReview.onClickExit\ntap Popup_CreatureInfo.onClickExit\nwait 1\n"
		+ "tap LobbyScene.onClickBtn Popup_Squad\nwait 2\ntap CreatureListScroll/Cell_CreatureInfo(Clone)/button\nwait 2\n"
		+ "tap RightPageBtn\ntap RightPageBtn\ntap RightPageBtn\ntap CreatureUpgradeBtn\nwait 2\ntap evolutionButton\nwait 4\nscreen\n"
		+ "tap Popup_CreatureEvolution.onClickExit\nwait 1\ntap RightPageBtn\ntap CreatureLockBtn\ntap Popup_Confirm.onClickConfirm\nwait 1\n"
		+ "tap SellBtn\nwait 1\nscreen\ntap Popup_Message.onClickConfirm\ntap CreatureLockBtn\ntap Popup_Confirm.onClickConfirm\nwait 1\n"
		+ "tap SellBtn\ntap Popup_Confirm.onClickConfirm\nwait 2\n";

	[Fact]
	public void A_new_player_levels_up_evolves_upgrades_reviews_locks_and_sells_creatures_and_a_locked_one_is_not_sold()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "creatures").Split("> screen");
		// The book shows the summon's special creature, whom the guest does not own, at her highest level, with her five skills.
		Assert.Contains("popup Popup_CreatureBook\n  NameLabel: Nyx", screens[1].Replace("\r", ""));
		Assert.Contains("SkillNameLabel: [b]Nyx's Burst[/b][00FFFC](Cool time:20 s)[-]", screens[1]);
		Assert.Contains("SkillNameLabel: [b]Nyx and Garo[/b] (opens at 6 stars)", screens[1]);
		Assert.Contains("StatusAttLabel: 2950", screens[1]);
		screens = screens.Skip(1).ToArray();
		// Level 1 to 3 on the spare Tamsin's exp; she is gone from the materials and the lobby shows the new level.
		string levelUp = screens[1].Substring(screens[1].IndexOf("popup Popup_CreatureLevelup"));
		Assert.Contains("nowLevelLabel: Lv 3", levelUp);
		Assert.DoesNotContain("CreatureNameLabel: Tamsin", levelUp);
		Assert.Contains("CreatureLevelLabel: Lv 3\n  CreatureNameLabel: Tamsin", screens[1].Replace("\r", ""));
		Assert.Contains("SkillLevelLabel: Lv2/15", screens[2]);
		Assert.Contains("SkillPointLabel: Skill points : 9", screens[2]);
		Assert.Contains("Lb_comment: Sharp eyes, never misses a shot.", screens[3]);
		Assert.Contains("Lb_nick: Alice", screens[3]);
		// Garo rose from one star to two: his cap went from level 10 to 20.
		Assert.Contains("nowLevelLabel: Lv 20", screens[4]);
		Assert.Contains("MessageLabel: A locked creature can not be sold.", screens[5]);
		// Sold for 100 gold (Nyx, the page after Garo's): the info popup closes on the squad list.
		Assert.DoesNotContain("popup Popup_CreatureInfo", screens[6]);
		Assert.Contains("GOLDLabel: 9,619", screens[6]);

		JsonNode alice = Setup.Account("creatures");
		// 10000 gold less 211 (the material), 170 (the skill) and 100 (the evolution), and 100 for Nyx.
		Assert.Equal(9619, (int)alice["Resource"]["Gold"]);
		// Of the eleven creatures the material and Nyx are gone.
		Assert.Equal(9, alice["Bag"]["Creatures"].AsArray().Count);
		// A new start shows the level in the lobby.
		Assert.Contains("CreatureLevelLabel: Lv 3", Setup.Play("wait 20\ntap Intro_Animation.requestDataUser\nwait 10\ntap CancelButton\n", "creatures"));
	}

	// The rest of the row, from the squad list: Garo (of the team) wears the Summer Garo costume bought on his costume screen (200 gems),
	// twenty fire stones make two of the next kind, his limit break shows its price with no material that qualifies; Tamsin takes the
	// spare Garo as a free transmission (critical +4%); Lio's transmission changes from block to critical for 100 gems.
	internal const string More = "tap LobbyScene.onClickBtn Popup_Squad\nwait 2\ntap CreatureListScroll/Cell_CreatureInfo(Clone)/button\nwait 2\n"
		+ "tap Popup_CreatureInfo.OnClickCostumeBtn\nwait 2\ntap Cell_CostumeCard#2\ntap BtnBuy\ntap Popup_Confirm.onClickConfirm\nwait 2\n"
		+ "tap Popup_Message.onClickConfirm\ntap BtnEquip\nwait 2\nscreen\ntap Popup_Message.onClickConfirm\ntap Popup_CreatureCostumeInfo.onClickExit\nwait 2\n"
		+ "tap CreatureUpgradeBtn\nwait 2\ntap stoneMakeButton\nwait 2\ntap rightButton#1\ntap rightButton#1\ntap exchangeButton\nwait 3\nscreen\n"
		+ "tap Popup_EvolutionStoneMake.onClickExit\nwait 1\ntap Popup_CreatureEvolution.onClickExit\nwait 1\ntap breakLimitButton\nwait 2\nscreen\n"
		+ "tap Popup_CreatureBreakLimit.onClickExit\nwait 1\ntap RightPageBtn\ntap RightPageBtn\ntap CreatureRebirthBtn\nwait 2\ntap button#9\nscreen\n"
		+ "tap ConfirmButton\nwait 3\nscreen\ntap Popup_CreatureTransmission.onClickExit\nwait 1\ntap RightPageBtn\ntap RightPageBtn\ntap RightPageBtn\ntap RightPageBtn\ntap RightPageBtn\n"
		+ "tap TransResetBtn\nwait 2\nscreen\ntap resetBtn\nwait 2\ntap Popup_Message.onClickConfirm\nwait 1\n";

	[Fact]
	public void A_new_player_dresses_a_creature_exchanges_evolution_stones_and_passes_and_changes_transmissions()
	{
		string[] screens = Setup.Play(Setup.Lobby + More, "creature-screens").Split("> screen");
		Assert.Contains("MessageLabel: Summer Garo is worn now.", screens[1]);
		Assert.Contains("EVOLUTION_FIRE1Label: 0\n  EVOLUTION_FIRE2Label: 2", screens[2].Replace("\r", ""));
		Assert.Contains("GOLDLabel: 9,998", screens[2]);
		// Garo is of three stars: the break needs five, and no copy of five stars is there to use.
		Assert.Contains("creatureCountLabel: 0/50", screens[3]);
		Assert.Contains("CASHLabel: 100", screens[3]);
		Assert.Contains("Critical+4% (cap 20%)", screens[4]);
		Assert.Contains("PriceLabel: Free x1", screens[4]);
		Assert.Contains("infoLabel: 4% Critical", screens[5]);
		Assert.Contains("StatusCriLabel: 14% ([56BFDC]4/[D95C4B]20%[-])", screens[5]);
		Assert.Contains("nowTransOption: Transmission: Block +2%", screens[6]);
		Assert.Contains("titlelabel: Transmission: Critical +2%", screens[6]);
		Assert.Contains("NameLabel: Lio", screens[7]);
		Assert.Contains("TransmissionValueLabel: Transmission: Critical +2%", screens[7]);

		JsonNode alice = Setup.Account("creature-screens");
		Assert.Equal(0, (int)alice["Resource"]["Cash"]);
		Assert.Equal(2, (int)alice["Resource"]["EvolutionStoneFire_2"]);
		JsonArray creatures = alice["Bag"]["Creatures"].AsArray();
		// Garo (tag 1) wears the costume; the spare Garo (tag 5) sits in Tamsin's (tag 3) first slot; Lio (tag 6) holds critical.
		Assert.Equal(2401, (int)creatures.First(c => (int)c[1] == 1)[11]);
		Assert.Equal("{\"t_no\":2,\"t_tag\":3,\"t_pos\":1}", creatures.First(c => (int)c[1] == 5)[10].ToJsonString());
		Assert.Equal(2, (int)creatures.First(c => (int)c[1] == 6)[10]["t_no"]);
		Assert.Equal(0, (int)alice["Transmission"]["free_count"]);
	}
}
