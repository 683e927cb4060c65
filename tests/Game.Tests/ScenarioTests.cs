using System.Text.Json.Nodes;
using Xunit;

public class ScenarioTests
{
	// The README's "Scenario" row: a new guest's first start downloads the resources while the prologue plays; in the lobby the
	// first talk is tapped through and the summon tutorial's focus leads through its two buttons; stage 1-1 has its story's talk
	// before and after the battle, stage 1-2 waits for the talk on the map; the next start has none of them.
	const string First = "wait 20\nscreen\ntap ConfirmButton\nwait 3\nscreen\ntap mBtnExit\nwait 3\n"
		+ "tap Popup_AccessTerms.onClickAgree\ntap Intro_Animation.requestDataUser\nwait 10\ntype Popup_UserNickName Alice\ntap Popup_UserNickName.onClickConfirm\n"
		+ "tap Popup_Confirm.onClickConfirm\ntap Popup_CountrySelect.onClickConfirm\nwait 10\nscreen\n"
		+ "wait 3\ntap ScreenButton\nwait 3\nscreen\ntap ScreenButton\nwait 3\ntap ScreenButton\nwait 3\ntap ScreenButton\nwait 2\nscreen\n"
		+ "tap ScenarioFocusSprite\nwait 3\nscreen\ntap ScenarioFocusSprite\nwait 5\nscreen\ntap ConfirmButton\nwait 2\ntap ExitBtn\nwait 2\n"
		+ "tap LobbyScene.onClickBtn WorldMapScene\ntap Area1/MapWidget\nwait 2\ntap StageInBtn\ntap BattleStartBtn\nwait 8\nscreen\ntap PassButton\nwait 2\n"
		+ "tap StageAuto\nwait 70\nscreen\ntap PassButton\nwait 10\ntap Popup_StageResult.ClickListener NextButton\nscreen\ntap ConfirmButton\n"
		+ "tap Popup_StageResult.ClickListener ExitButton\nwait 2\nscreen\ntap PassButton\nwait 2\nquit\n";
	const string Next = "wait 20\nscreen\ntap Intro_Animation.requestDataUser\nwait 10\n";

	[Fact]
	public void A_new_guest_sees_the_prologue_the_lobby_talk_the_tutorial_and_the_first_stage_story_once()
	{
		string[] screens = Setup.Play(First + Next, "scenario").Split("> screen");
		Assert.Contains("MessageLabel: 1.0 MB of resources will be downloaded. Download them now?", screens[1]);
		Assert.Contains("m_MainLabel: Long ago, the giants walked the world.", screens[2]);
		Assert.Contains("popup ScenarioMaker", screens[3]);
		Assert.Contains("leftNameLabel: Tamsin", screens[3]);
		Assert.Contains("Alice[-], you made it! Welcome to the camp.", screens[3]);
		Assert.Contains("leftNameLabel: Garo", screens[4]);
		Assert.Contains("commentLabel: The shadows took the road behind us. We hold here for now.", screens[4]);
		// The talk's end starts the tutorial: its focus on the lobby's summon button, then on the tutorial's free summon, which
		// brings Lio and ends it.
		Assert.Contains("popup Popup_ScenarioFocus", screens[5]);
		Assert.DoesNotContain("popup ScenarioMaker", screens[5]);
		Assert.Contains("popup Popup_Summon", screens[6]);
		Assert.Contains("popup Popup_ScenarioFocus", screens[6]);
		Assert.Contains("popup Popup_SummonResult", screens[7]);
		Assert.Contains("illustNameLabel: Lio", screens[7]);
		Assert.DoesNotContain("Popup_ScenarioFocus", screens[7]);

		// Stage 1-1's story: a talk as the battle starts and one when its last wave falls.
		Assert.Contains("scene PlayGameScene", screens[8]);
		Assert.Contains("commentLabel: Slimes at the forest gate! [EEC400]Alice[-], lead the squad through.", screens[8]);
		Assert.Contains("leftNameLabel: Rhea", screens[9]);
		Assert.Contains("commentLabel: That was the last of them. The gate is ours.", screens[9]);
		// Stage 1-2 is cleared for entry, but its story step comes with the talk on the map: the game's message, no entry popup.
		Assert.Contains("MessageLabel: The squad has more to tell first. Go back to the world map.", screens[10]);
		Assert.DoesNotContain("popup Popup_StageEnter", screens[10]);
		Assert.Contains("scene WorldMapScene", screens[11]);
		Assert.Contains("commentLabel: The Whisper Forest lies ahead, and its next clearing is open to us now.", screens[11]);

		// The server keeps the step after the map's talk, and the tutorial done.
		JsonNode alice = Setup.Account("scenario");
		Assert.Equal("[1,5]", alice["ScenarioData"].ToJsonString());
		Assert.Equal("[\"1\"]", alice["Tutorial"].ToJsonString());

		// The next start downloads nothing and plays no prologue; the lobby goes on after the talk, with the day's attendance.
		Assert.DoesNotContain("resources will be downloaded", screens[12]);
		Assert.DoesNotContain("m_MainLabel", screens[12]);
		Assert.Contains("popup Popup_AttendReward", screens[13]);
		Assert.DoesNotContain("ScenarioMaker", screens[13]);
		Assert.DoesNotContain("Popup_ScenarioFocus", screens[13]);
	}
}
