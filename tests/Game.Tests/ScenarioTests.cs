using System.Text.Json.Nodes;
using Xunit;

public class ScenarioTests
{
	// The README's "Scenario" row: a new guest's first start downloads the resources while the prologue plays; in the lobby the
	// first talk is tapped through and the giant tutorial's focus leads through its two buttons; the next start has neither.
	const string First = "wait 20\nscreen\ntap ConfirmButton\nwait 3\nscreen\ntap mBtnExit\nwait 3\n"
		+ "tap Popup_AccessTerms.onClickAgree\ntap Intro_Animation.requestDataUser\nwait 10\ntype Popup_UserNickName Alice\ntap Popup_UserNickName.onClickConfirm\n"
		+ "tap Popup_Confirm.onClickConfirm\ntap Popup_CountrySelect.onClickConfirm\nwait 10\nscreen\n"
		+ "wait 3\ntap ScreenButton\nwait 3\nscreen\ntap ScreenButton\nwait 3\ntap ScreenButton\nwait 3\ntap ScreenButton\nwait 2\nscreen\n"
		+ "tap ScenarioFocusSprite\nwait 3\nscreen\ntap ScenarioFocusSprite\nwait 3\nscreen\ntap ExitBtn\nwait 2\n"
		+ "tap GiantBuyButton#1\ntap Popup_Confirm.onClickConfirm\nquit\n";
	const string Next = "wait 20\nscreen\ntap Intro_Animation.requestDataUser\nwait 10\n";

	[Fact]
	public void A_new_guest_sees_the_prologue_the_lobby_talk_and_the_tutorial_once()
	{
		string[] screens = Setup.Play(First + Next, "scenario").Split("> screen");
		Assert.Contains("MessageLabel: 1.0 MB of resources will be downloaded. Download them now?", screens[1]);
		Assert.Contains("m_MainLabel: Long ago, the giants walked the world.", screens[2]);
		Assert.Contains("popup ScenarioMaker", screens[3]);
		Assert.Contains("leftNameLabel: Tamsin", screens[3]);
		Assert.Contains("Alice[-], you made it! Welcome to the camp.", screens[3]);
		Assert.Contains("leftNameLabel: Garo", screens[4]);
		Assert.Contains("commentLabel: The shadows took the road behind us. We hold here for now.", screens[4]);
		// The talk's end starts the tutorial: its focus on the lobby's giant button, then on Ymir's in the giant list, then it ends.
		Assert.Contains("popup Popup_ScenarioFocus", screens[5]);
		Assert.DoesNotContain("popup ScenarioMaker", screens[5]);
		Assert.Contains("popup Popup_GiantSelect", screens[6]);
		Assert.Contains("popup Popup_ScenarioFocus", screens[6]);
		Assert.Contains("GiantNameLabel: Ymir", screens[7]);
		Assert.DoesNotContain("Popup_ScenarioFocus", screens[7]);

		// The server keeps the step after the talk, and the tutorial that the next call (Thalassa bought) reported.
		JsonNode alice = Setup.Account("scenario");
		Assert.Equal("[1,2]", alice["ScenarioData"].ToJsonString());
		Assert.Equal("[\"8\"]", alice["Tutorial"].ToJsonString());

		// The next start downloads nothing and plays no prologue; the lobby goes on after the talk, with the day's attendance.
		Assert.DoesNotContain("resources will be downloaded", screens[8]);
		Assert.DoesNotContain("m_MainLabel", screens[8]);
		Assert.Contains("popup Popup_AttendReward", screens[9]);
		Assert.DoesNotContain("ScenarioMaker", screens[9]);
		Assert.DoesNotContain("Popup_ScenarioFocus", screens[9]);
	}
}
