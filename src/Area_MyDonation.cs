// Donation numbers: 1 gold, 2 medal, 3 cash.
public class Area_MyDonation : Common_Cached
{
	public UILabel GoldLabel;
	public UILabel MedalLabel;
	public UILabel CashLabel;
	public UILabel PointLabel;
	public UILabel CoinLabel;

	/// <summary>
	/// Any date type other than WEEK shows the accrued totals; the choice is made once and used for
	/// every label.
	/// </summary>
	public void SetMyDonationData(Popup_GuildDonation.ENUM_TYPE_DATE DateType, UserGuild Data)
	{
		bool IsWeek = DateType == Popup_GuildDonation.ENUM_TYPE_DATE.WEEK;
		GoldLabel.text = (IsWeek ? Data.getWeeklyDonationData(1) : Data.getAccrueDonationData(1)).ToString("N0");
		MedalLabel.text = (IsWeek ? Data.getWeeklyDonationData(2) : Data.getAccrueDonationData(2)).ToString("N0");
		CashLabel.text = (IsWeek ? Data.getWeeklyDonationData(3) : Data.getAccrueDonationData(3)).ToString("N0");
		// Points and coins come from their own properties rather than the numbered lookup, but
		// follow the same weekly-or-accrued choice.
		PointLabel.text = (IsWeek ? Data.GuildWeeklyDonationPoint : Data.GuildAccrueDonationPoint).ToString("N0");
		CoinLabel.text = (IsWeek ? Data.GuildWeeklyCoin : Data.GuildAccrueCoin).ToString("N0");
	}
}
