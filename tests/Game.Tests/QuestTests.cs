using System.IO;
using Xunit;

public class QuestTests
{
	// The README's "Quests" row: the attendance quest, done by the day's attendance at login, gives its reward and the
	// experience that reaches level 2, whose level rewards come with it; the special quest of the day's attendance sends its
	// reward to the mail.
	[Fact]
	public void A_quest_done_at_login_and_a_special_quest_give_their_rewards_and_the_level_reward()
	{
		string screen = Setup.Play(Setup.Lobby + "tap LobbyScene.onClickBtn Popup_Quest\nwait 3\nscreen\ntap RewardBtn\nscreen\ntap ConfirmButton\n"
			+ "tap ExitBtn\nwait 2\ntap UserLevelRewardBtn\nscreen\ntap Popup_UserLevelUpReward.onClickExit\n"
			+ "tap LobbyScene.onClickBtn Popup_SpecialQuest\nwait 3\ntap tabButton2\ntap button\n", "quest");
		string[] screens = screen.Split("> screen");
		Assert.Contains("TitleLabel: Days attended: 1", screens[1]);
		Assert.Contains("MarkLabel: In progress", screens[1]);
		Assert.Contains("ItemNameLabel: 50 Gems", screens[2]);
		Assert.Contains("ItemNameLabel: 1000 Gold", screens[2]);
		Assert.Contains("GOLDLabel: 13,000", screens[2]);
		Assert.Contains("TitleLabel: Days attended: 7", screens[2]);
		Assert.Contains("UserLevelLabel: Lv 2", screens[3]);
		Assert.Contains("LevelLabel: Lv3", screens[3]);
		Assert.Contains("processTitleLabel: Done", screens[4]);
		Assert.Contains("MailLabel: Sent to your mail.", screens[4]);
	}

	// The README's "Attendance" row: the day's reward shows at login and goes to the mail, the attendance quest shows done,
	// the contents open for the stage reached are registered; a new start on the same day shows no attendance.
	[Fact]
	public void The_day_s_attendance_shows_at_login_once_a_day()
	{
		string screen = Setup.Play(Setup.NewPlayer + Setup.FirstLobby + "wait 10\nscreen\ntap Button\nwait 3\nscreen\ntap ConfirmButton\nscreen\nwait 3\ntap CancelButton\n", "attend");
		string[] screens = screen.Split("> screen");
		Assert.Contains("popup Popup_AttendReward", screens[1]);
		Assert.Contains("NameLabel: 1000 Gold", screens[1]);
		Assert.Contains("MailLabel: Sent to your mail.", screens[2]);
		Assert.Contains("ItemNameLabel: 1000 Gold", screens[2]);
		Assert.Contains("DetailLabel: Days attended: 1", screens[3]);
		// The day dungeons, open from the stage that the new guest has reached, were registered with the server at login.
		Assert.Contains("\"OpenContent\":[[11,0]]", File.ReadAllText(Path.Combine(Setup.Folder("attend"), "server-accounts.json")));

		string back = Setup.Play("wait 20\ntap Intro_Animation.requestDataUser\nwait 10\n", "attend");
		Assert.DoesNotContain("Popup_AttendReward", back);
		Assert.Contains("MessageLabel: Guest data is lost with the device.", back);
	}
}
