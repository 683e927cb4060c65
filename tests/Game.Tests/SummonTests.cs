using System.Linq;
using Xunit;

public class SummonTests
{
	// The README's "Summon" row: the daily free summon, two gem summons (the start benefit makes the first 4★ or better, and the third
	// summon fills the lucky gauge, whose ticket brings Lio), 10+1 with too few gems, then the creature list and the quests that the
	// three summons count (a special quest's reward asked for before it is done gets the game's message, which closes the list).
	internal const string Session =
		"tap LobbyScene.onClickBtn Popup_Summon\n" +
		"wait 3\n" +
		"screen\n" +
		"tap Cell_Summon(Clone)/SummonBtn\n" +
		"wait 5\n" +
		"screen\n" +
		"tap ConfirmButton\n" +
		"wait 2\n" +
		"tap SummonBtn\n" +
		"tap Popup_Confirm.onClickConfirm\n" +
		"wait 5\n" +
		"tap ConfirmButton\n" +
		"wait 2\n" +
		"tap SummonBtn\n" +
		"tap Popup_Confirm.onClickConfirm\n" +
		"wait 5\n" +
		"tap ConfirmButton\n" +
		"wait 2\n" +
		"tap Summon10Btn\n" +
		"tap Popup_Confirm.onClickConfirm\n" +
		"screen\n" +
		"tap ExitBtn\n" +
		"tap MenuBtn\n" +
		"wait 2\n" +
		"tap creatureBtn\n" +
		"wait 3\n" +
		"screen\n" +
		"tap ExitBtn\n" +
		"wait 2\n" +
		"tap LobbyScene.onClickBtn Popup_Quest\n" +
		"wait 3\n" +
		"screen\n" +
		"tap ExitBtn\n" +
		"wait 2\n" +
		"tap LobbyScene.onClickBtn Popup_SpecialQuest\n" +
		"wait 3\n" +
		"tap Cell_SpecialQuest(Clone).onClickButton\n" +
		"screen\n" +
		"tap ConfirmButton\n" +
		"tap LobbyScene.onClickBtn Popup_SpecialQuest\n" +
		"wait 3\n" +
		"tap tabButton2\n";

	[Fact]
	public void Summons_for_free_for_gems_and_by_the_lucky_ticket_bring_creatures_to_the_list_and_too_few_gems_spend_nothing()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "summon").Split("> screen").Skip(1).ToArray();
		Assert.Contains("CASHLabel: 300", screens[0]);
		Assert.Contains("FreeLabel: Free", screens[0]);
		Assert.Contains("FixedRarityLabel: First summon: 4★ or better", screens[0]);
		Assert.Contains("popup Popup_SummonResult", screens[1]);
		Assert.Contains("illustNameLabel: ", screens[1]);
		// Two summons of 100 gems; the gauge is back at 0 after its gift; the 10+1 for 1,000 is refused and spends nothing.
		Assert.Contains("MessageLabel: Not enough gems.", screens[2]);
		Assert.Contains("CASHLabel: 100", screens[2]);
		Assert.Contains("CountLabel: 0/3", screens[2]);
		Assert.Contains("SummonTimeLabel: Free again in 23:59:", screens[2]);
		// The guest's creatures (the summon tutorial's Lio among them), three summoned and Lio from the ticket.
		Assert.Contains("popup Popup_Squad", screens[3]);
		Assert.Contains("CreatureCountLabel: 15/50", screens[3]);
		Assert.Contains("CreatureNameLabel: Lio", screens[3]);
		// The three summons: "Summon 1 times" done (its reward button, no mark), "First summons" 3/3 among the special quests to take.
		Assert.DoesNotContain("MarkLabel", screens[4].Split("TitleLabel: Summon 1 times")[1].Split("TitleLabel:")[0]);
		Assert.Contains("MessageLabel: This special quest is not done yet.", screens[5]);
		Assert.Contains("titleLabel: First summons", screens[6]);
		Assert.Contains("processLabel: 3/3", screens[6]);
	}
}
