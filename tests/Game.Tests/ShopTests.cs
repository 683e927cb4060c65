using System;
using System.IO;
using System.Linq;
using System.Reflection;
using OnePF;
using Xunit;

public class ShopTests
{
	// The README's "Shops" row: the special shop's pack (a cash purchase that the store cancels), gold for gems in the item shop (its
	// Starter Pack banner closed), a costume for gems, then a buff ticket for recycle points.
	internal const string Session =
		"tap LobbyScene.onClickBtn Popup_PremiumShop\n" +
		"wait 3\n" +
		"tap BuyBtn1\n" +
		"tap button3\n" +
		"wait 3\n" +
		"screen\n" +
		"tap ConfirmButton\n" +
		"tap ExitBtn\n" +
		"tap LobbyScene.onClickBtn Popup_ShopMode\n" +
		"wait 3\n" +
		"tap Cell_ShopMode#1\n" +
		"wait 3\n" +
		"tap ExitBtn\n" +
		"tap GoldTab\n" +
		"tap Cell_Shop\n" +
		"tap Popup_Confirm.onClickConfirm\n" +
		"wait 2\n" +
		"screen\n" +
		"tap Popup_ShopBuyResult.onClickExit\n" +
		"tap ExitBtn\n" +
		"tap Cell_ShopMode#3\n" +
		"wait 3\n" +
		"tap Cell_CostumeCardInShop\n" +
		"wait 3\n" +
		"tap BtnBuy\n" +
		"tap Popup_Confirm.onClickConfirm\n" +
		"wait 2\n" +
		"tap ConfirmButton\n" +
		"tap Popup_CreatureCostumeInfo.onClickExit\n" +
		"wait 2\n" +
		"screen\n" +
		"tap ExitBtn\n" +
		"tap Cell_ShopMode#2\n" +
		"wait 3\n" +
		"tap BuffTicketTab\n" +
		"tap Cell_RecycleShopItem(Clone)/Button\n" +
		"tap Popup_Confirm.onClickConfirm\n" +
		"wait 2\n";

	[Fact]
	public void A_new_player_buys_in_the_item_costume_and_recycle_shops_and_the_special_shops_pack_ends_unpaid()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "shops").Split("> screen").Skip(1).ToArray();
		Assert.Contains("titleLabel: Starter Pack", screens[0]);
		Assert.Contains("MessageLabel: The purchase was cancelled.", screens[0]);
		Assert.Contains("CASHLabel: 300", screens[0]);
		// 10 gems for 10,000 gold and the event's 2,000.
		Assert.Contains("CommentLabel: You bought 12000 Gold.", screens[1]);
		Assert.Contains("GOLDLabel: 22,000", screens[1]);
		Assert.Contains("CASHLabel: 290", screens[1]);
		// The costume for 200 gems, bought: its price is gone.
		Assert.Contains("c_CostumeName: Summer Garo", screens[2]);
		Assert.Contains("CASHLabel: 90", screens[2]);
		Assert.DoesNotContain("PriceLabel: 200", screens[2]);
		// 100 of the 300 recycle points.
		Assert.Contains("RECYCLELabel: 200", screens[3]);
		Assert.Contains("ItemNameLabel: Gold Buff Ticket", screens[3]);
	}

	[Fact]
	public void When_the_test_takes_the_payment_the_store_pays_and_the_server_grants_the_pack_and_the_gems()
	{
		const string Session =
			"tap LobbyScene.onClickBtn Popup_ShopMode\n" +
			"wait 3\n" +
			"tap Cell_ShopMode#1\n" +
			"wait 3\n" +
			"tap BuyBtn1\n" +
			"tap button3\n" +
			"wait 3\n" +
			"screen\n" +
			"tap Popup_ItemGet.onClickExit\n" +
			"tap ExitBtn\n" +
			"tap Cell_Shop\n" +
			"tap button3\n" +
			"tap Popup_Confirm.onClickConfirm\n" +
			"wait 3\n" +
			"screen\n";
		int order = 0;
		OpenIAB.TestPayment = sku => new Purchase { Sku = sku, PurchaseState = 0, OriginalJson = "{\"orderId\":\"test-" + ++order + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}" };
		string[] screens;
		try { screens = PlayHere(Setup.Lobby + Session, "paid").Split("> screen").Skip(1).ToArray(); }
		finally { OpenIAB.TestPayment = null; }
		// The pack's goods, and its buy button now done.
		Assert.Contains("MailLabel: Sent to your mail.", screens[0]);
		Assert.Contains("titlelabel: Bought", screens[0]);
		Assert.Contains("ItemNameLabel: Magic Stone", screens[0]);
		// 100 gems and their 10 bonus.
		Assert.Contains("CommentLabel: You bought 110 Gems.", screens[1]);
		Assert.Contains("CASHLabel: 410", screens[1]);
	}

	// Runs the Player's program in this process, on its own data folder, so that the store's payment is this test's own.
	static string PlayHere(string session, string data)
	{
		string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		// The starts before the last "quit" run as Setup.Play runs them; the last start runs here.
		int last = session.LastIndexOf("quit\n");
		if (last >= 0) Setup.Play(session.Substring(0, last), data);
		Setup.Fresh();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Setup.Folder(data));
		Console.SetIn(new StringReader(session.Substring(last < 0 ? 0 : last + 5)));
		Console.SetOut(printed);
		try { typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null); }
		finally
		{
			Console.SetIn(input);
			Console.SetOut(output);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		}
		string text = printed.ToString();
		return text.Substring(text.IndexOf("> screen"));
	}
}
