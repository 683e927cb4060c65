/// <summary>
/// Shows a guild's gold, medal and cash donations, either for the current week or accrued in total,
/// as grouped numbers on three labels.
/// </summary>
public class Area_GuildDonation : Common_Cached
{
	public UILabel GoldLabel;
	public UILabel MedalLabel;
	public UILabel CashLabel;

	public void SetGuildDonationData(Popup_GuildDonation.ENUM_TYPE_DATE DateType, Guild Data)
	{
		bool IsWeek = DateType == Popup_GuildDonation.ENUM_TYPE_DATE.WEEK;
		// N0 groups digits and drops decimals, e.g. 12345 shows as 12,345 in an English culture.
		GoldLabel.text = (IsWeek ? Data.getWeeklyDonationData(1) : Data.getAccrueDonationData(1)).ToString("N0");
		MedalLabel.text = (IsWeek ? Data.getWeeklyDonationData(2) : Data.getAccrueDonationData(2)).ToString("N0");
		CashLabel.text = (IsWeek ? Data.getWeeklyDonationData(3) : Data.getAccrueDonationData(3)).ToString("N0");
	}
}
