using Xunit;

public class MailTests
{
	// The README's "Mail" row: the mail of the new guest (the day's attendance reward among them), one received, then all the
	// gold and gem mail; receiving all again finds none, and the last mail empties the box.
	[Fact]
	public void Mail_received_one_then_all_empties_the_box_into_the_resources()
	{
		string screen = Setup.Play(Setup.Lobby + "tap MailBtn\nwait 3\nscreen\ntap RewardBtn\ntap ConfirmButton\ntap AllCurrencyRecieveBtn\nscreen\n"
			+ "tap ConfirmButton\ntap AllCurrencyRecieveBtn\nscreen\ntap ConfirmButton\ntap RewardBtn\n", "mail");
		string[] screens = screen.Split("> screen");
		Assert.Contains("MailCountLabel: 4/100", screens[1]);
		Assert.Contains("DetailLabel: Attendance day 1: 1000 Gold.", screens[1]);
		Assert.Contains("DetailLabel: Bram sent you Magic Stone.", screens[1]);
		Assert.Contains("GOLDLabel: 17,000", screens[2]);
		Assert.Contains("CASHLabel: 400", screens[2]);
		Assert.Contains("MailCountLabel: 1/100", screens[2]);
		Assert.Contains("MessageLabel: There is no gold, gem or stamina mail to receive.", screens[3]);
		Assert.Contains("MailCountLabel: 1/100", screens[3]);
		Assert.Contains("MailCountLabel: 0/100", screens[4]);
		Assert.Contains("ItemNameLabel: Magic Stone", screens[4]);
	}
}
