using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class DayDungeonTests
{
	// The README's "Day dungeon" row. The world map's day dungeon is open to the stage that a new guest has reached, but its popup
	// lets in only a player who has reached stage 1-15 or the next act; then today's dungeon (any day of the week) at its first
	// level, fought with auto battle to its result, takes the one chance that a new guest has of three (and 5 stamina); entered
	// again with none left, the game offers to charge them, and the charge brings the three back for 40 gems.
	internal const string Locked = "tap LobbyScene.onClickBtn WorldMapScene\nwait 3\ntap DayDungeon/m_dungeonObj\nwait 3\n";
	internal const string Session = "tap LobbyScene.onClickBtn WorldMapScene\nwait 3\ntap DayDungeon/m_dungeonObj\nwait 3\nscreen\n"
		+ "tap Popup_DayDungeon.OnClickEnter\nwait 2\ntap BattleStartBtn\nwait 8\ntap StageAuto\nwait 20\nscreen\n"
		+ "tap Popup_DayDungeonResult.onClickExitDungeon\nwait 3\ntap Popup_DayDungeon.OnClickEnter\nscreen\ntap Popup_Confirm.onClickConfirm\nwait 2\n";

	[Fact]
	public void Today_s_dungeon_is_fought_to_its_result_for_a_chance_and_with_none_left_the_game_offers_to_charge_them()
	{
		string locked = Setup.Play(Setup.Lobby + Locked, "daydungeon");
		Assert.Contains("MessageLabel: Clear Act 1 stage 1-15 first.", locked);
		Assert.DoesNotContain("popup Popup_DayDungeon", locked);

		// The guest as if it had played through the first act: the next act is open.
		string file = Path.Combine(Setup.Folder("daydungeon"), "server-accounts.json");
		JsonObject accounts = JsonNode.Parse(File.ReadAllText(file)).AsObject();
		accounts.Select(a => a.Value).First(a => (string)a["Nick"] == "Alice")["Stage"]["Stage"]["2"] = new JsonArray(1, 0);
		File.WriteAllText(file, accounts.ToJsonString());

		string[] screens = Setup.Play("wait 20\ntap Intro_Animation.requestDataUser\nwait 10\ntap CancelButton\n" + Session, "daydungeon").Split("> screen");
		string dungeon = screens[1], result = screens[2], none = screens[3], charged = screens[4];
		Assert.Contains("f_lbLeftCntToEnter: [FAED7D]1[-]/3", dungeon);
		Assert.Contains("popup Popup_DayDungeonResult", result);
		Assert.Contains("f_lbLeftCntToEnter: [FAED7D]0[-]/3(", none);
		Assert.Contains("MessageLabel: No chances left today. Charge them?", none);
		Assert.Contains("PriceLabel: 40", none);
		Assert.Contains("f_lbLeftCntToEnter: [FAED7D]3[-]/3", charged);
		Assert.Contains("CASHLabel: 260", charged);
		Assert.Contains("MessageLabel: The chances are charged.", charged);

		// The level's reward (a magic stone) kept, the first level cleared, 5 stamina spent.
		JsonNode alice = Setup.Account("daydungeon");
		Assert.Equal(6, (int)alice["Bag"]["Materials"].AsArray().First(m => (int)m[1] == 4001)[2]);
		Assert.Contains(":1", (string)alice["UserDayDungeonStatus"]["clear_level"]);
		Assert.Equal(25, (int)alice["Resource"]["Stamina"]);
	}
}
