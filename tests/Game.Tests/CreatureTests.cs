using System.Text.Json.Nodes;
using Xunit;

public class CreatureTests
{
	// The README's "Creatures" row: Tamsin (a lobby creature) is levelled up with the spare Tamsin as material, her skill
	// upgraded and reviewed; from the squad list Garo (at his level cap) evolves; Lio is locked, refused for sale, unlocked and sold.
	internal const string Session = "tap New Game Object\nwait 2\ntap LevelUpBtn\nwait 2\ntap CreatureListScroll/Cell_CreatureInfo(Clone)/button\n"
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
		// Sold for 100 gold: the info popup closes on the squad list.
		Assert.DoesNotContain("popup Popup_CreatureInfo", screens[6]);
		Assert.Contains("GOLDLabel: 9,619", screens[6]);

		JsonNode alice = Setup.Account("creatures");
		// 10000 gold less 211 (the material), 170 (the skill) and 100 (the evolution), and 100 for Lio.
		Assert.Equal(9619, (int)alice["Resource"]["Gold"]);
		// Of the nine creatures the material and Lio are gone.
		Assert.Equal(7, alice["Bag"]["Creatures"].AsArray().Count);
		// A new start shows the level in the lobby.
		Assert.Contains("CreatureLevelLabel: Lv 3", Setup.Play("wait 20\ntap Intro_Animation.requestDataUser\nwait 10\ntap CancelButton\n", "creatures"));
	}
}
