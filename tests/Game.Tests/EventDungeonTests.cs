using Xunit;

public class EventDungeonTests
{
	// The README's "Event dungeons" row: the point event's level won, a good too dear for the points, one exchanged; the stamp
	// event's level won and its next stamp.
	internal const string Session = "tap EventLobbyBtn.OnClickBtn\nwait 3\nscreen\n"
		+ "tap Cell_EventDungeonBanner(Clone)#1\nwait 3\ntap Popup_EventDungeonLevelSelect.OnClickEnter EnterBtn\nwait 2\ntap BattleStartBtn\nwait 8\ntap StageAuto\ntap fastButton\nwait 20\nscreen\n"
		+ "tap Popup_DayDungeonResult.onClickExitDungeon\nwait 8\ntap Popup_EventDungeonLevelSelect.OnClickExchangeShop\nwait 2\ntap Cell_ExchangeEventItem(Clone)#1\nscreen\n"
		+ "tap ConfirmButton\ntap Cell_ExchangeEventItem(Clone)#2\nwait 1\ntap Popup_ExchangeItemConfirm.ClickBuy\nwait 2\nscreen\n"
		+ "tap Popup_ItemGet.onClickExit\ntap ExitBtn\nwait 1\ntap ExitBtn\nwait 1\n"
		+ "tap Cell_EventDungeonBanner(Clone)#2\nwait 3\ntap Popup_EventDungeonLevelSelect.OnClickEnter EnterBtn\nwait 2\ntap BattleStartBtn\nwait 8\ntap StageAuto\nwait 20\nscreen\n"
		+ "tap Popup_DayDungeonResult.onClickExitDungeon\nwait 8\n";

	[Fact]
	public void A_point_level_gives_points_that_buy_what_they_are_enough_for_and_a_stamp_level_gives_its_stamp()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "eventdungeon").Split("> screen");
		string list = screens[1], points = screens[2], tooDear = screens[3], bought = screens[4], stamp = screens[5], next = screens[6];

		Assert.Contains("popup Popup_EventDungeonSelector", list);
		Assert.Contains("EVENT_STAMINALabel: 5", list);

		// 60 points and two lanterns for the point level.
		Assert.Contains("popup Popup_DayDungeonResult", points);
		Assert.Contains("m_pointLabel: 60", points);
		Assert.Contains("UILabel: X2", points);

		// The crown takes 150 points: the game's message, nothing spent.
		Assert.Contains("MessageLabel: Not enough points.", tooDear);
		Assert.Contains("m_pointLabel: 60", tooDear);
		// Two lanterns for 50 of them: 10 left, 4 more exchanges.
		Assert.Contains("ItemNameLabel: Paper Lantern", bought);
		Assert.Contains("m_pointLabel: 10", bought);
		Assert.Contains("firstLabel: Left: 4/5", bought);

		// The stamp level's first clear (three magic stones) and its first stamp (two seals); the level now offers the second.
		Assert.Contains("popup Popup_DayDungeonResult", stamp);
		Assert.Contains("UILabel: X3", stamp);
		Assert.Contains("number: 2", next);
		Assert.Contains("EVENT_STAMINALabel: 3", next);
	}
}
