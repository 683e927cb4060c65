using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class EquipTests
{
	// The README's "Equipment" row: an Oak Bow is made from the guest's recipe and materials (the make effect, then the piece shown),
	// the Leather Vest sold, the new bow put on Tamsin and upgraded with the spare bow (first without a material: refused), and its
	// options rerolled and the new ones applied.
	internal const string Session = "tap LobbyScene.onClickBtn Popup_Equip\nwait 2\ntap EquipWeaponMakeTab\nwait 1\n"
		+ "tap MakeScroll/Cell_EquipMakeInfo(Clone)/EquipMakeBtn\nwait 1\ntap EquipMakeBtn\nwait 3\nscreen\ntap ConfirmButton\nwait 2\nscreen\ntap HomeBtn\nwait 2\n"
		+ "tap LobbyScene.onClickBtn Popup_Equip\nwait 2\ntap ArmorTab\nwait 1\ntap MyEquipScroll/Cell_EquipInfo(Clone)/EquipSellBtn\n"
		+ "tap SellBtn\nwait 1\ntap Popup_Confirm.onClickConfirm\nwait 2\ntap WeaponTab\nwait 1\nscreen\ntap HomeBtn\nwait 2\n"
		+ "tap New Game Object\nwait 2\ntap Popup_CreatureInfo(Clone)/Cell_EquipEquipped\nwait 1\ntap EquipScroll/Cell_CreatureInfoEquip(Clone)\n"
		+ "tap Popup_Confirm.onClickConfirm\nwait 2\nscreen\ntap Popup_CreatureInfo(Clone)/Cell_EquipEquipped/UpgradeBtn\nwait 2\n"
		+ "tap EquipUpgradeBtn\nwait 1\nscreen\ntap Popup_Message.onClickConfirm\ntap EquipListScroll/Cell_EquipUpgradeMaterialInfo(Clone)/Button\n"
		+ "wait 1\ntap EquipUpgradeBtn\nwait 5\nscreen\ntap Popup_EquipUpgradeResult.onClickExit\nwait 1\ntap ExitBtn\nwait 1\n"
		+ "tap OptionChangeBtn\nwait 1\ntap ResetButton\nwait 3\nscreen\ntap confirmResetBtn\nwait 2\ntap Popup_Message.onClickConfirm\nwait 2\n";

	[Fact]
	public void A_new_player_makes_sells_equips_upgrades_and_rerolls_equipment_and_an_upgrade_without_material_is_refused()
	{
		string[] screens = Setup.Play(Setup.Lobby + Session, "equip").Split("> screen");
		// The make effect's third light shows the piece made; the recipe, two stones and three ores went into it, and 300 gold.
		Assert.Contains("popup Popup_SummonResult\n  ItemNameLabel: Oak Bow", screens[1].Replace("\r", ""));
		screens = screens.Skip(1).ToArray();
		Assert.Contains("ItemCountLabel: [FF0000]0[-]/1", screens[1]);
		Assert.Contains("ItemCountLabel: [FFFFFF]3[-]/2", screens[1]);
		Assert.Contains("GOLDLabel: 9,700", screens[1]);
		// The vest sold for 100: the bow made and the spare one are left.
		Assert.Contains("EquipCountLabel: 2/50", screens[2]);
		Assert.Contains("GOLDLabel: 9,800", screens[2]);
		// The new bow (attack 30, attack +2%) raises Tamsin's attack from 364.
		Assert.Contains("StatusAttLabel: 401", screens[3]);
		Assert.Contains("MessageLabel: Choose equipment to use as material.", screens[4]);
		Assert.Contains("UpgradeValue: 33", screens[5]);
		Assert.Contains("UpgradeAdd: (+3)", screens[5]);
		// The reroll's result: the option before and the one drawn, which is applied: attack +6% raises Tamsin's attack to 419.
		Assert.Contains("oldOptionLabelArr0: Attack 2%\n  newOptionLabelArr0: Attack 6%", screens[6].Replace("\r", ""));
		Assert.Contains("NowOptionLabels0: Attack 6%", screens[7]);
		Assert.Contains("RemainResetCountLabel: 4 resets left", screens[7]);
		Assert.Contains("StatusAttLabel: 419", screens[7]);

		JsonNode alice = Setup.Account("equip");
		// One piece is left: the new bow, on Tamsin (tag 3) in her first slot, upgraded once, rerolled once (100 gems), the rerolled
		// options applied and none left waiting.
		JsonArray bow = alice["Bag"]["Equips"].AsArray()[0].AsArray();
		Assert.Single(alice["Bag"]["Equips"].AsArray());
		Assert.Equal("[5001,1,3,1,1]", new JsonArray((int)bow[2], (int)bow[5], (int)bow[7], (int)bow[8], (int)bow[9]).ToJsonString());
		Assert.Empty(bow[10].AsArray());
		Assert.Equal(200, (int)alice["Resource"]["Cash"]);
		Assert.Equal(9560, (int)alice["Resource"]["Gold"]);
		Assert.Equal(640, (int)alice["Resource"]["Garnet"]);
	}

	[Fact]
	public void A_sold_piece_leaves_the_shown_list_at_once()
	{
		// The vest sold on the armour tab is gone from that tab's list and count, before another tab is chosen.
		string screen = Setup.Play(Setup.Lobby + "tap LobbyScene.onClickBtn Popup_Equip\nwait 2\ntap ArmorTab\nwait 1\n"
			+ "tap MyEquipScroll/Cell_EquipInfo(Clone)/EquipSellBtn\ntap SellBtn\nwait 1\ntap Popup_Confirm.onClickConfirm\nwait 2\n", "equip-sold");
		Assert.Contains("EquipCountLabel: 1/50", screen);
		Assert.DoesNotContain("EquipNameLabel: Leather Vest", screen);
	}

	// A bow put on Tamsin, then another chosen for her slot: "clear, then equip" is cancelled at its price, and a plain clear
	// afterwards takes the bow off and equips nothing.
	[Fact]
	public void A_plain_clear_after_a_cancelled_clear_and_equip_equips_nothing()
	{
		Setup.Play(Setup.Lobby + "tap LobbyScene.onClickBtn Popup_Equip\nwait 2\ntap EquipWeaponMakeTab\nwait 1\n"
			+ "tap MakeScroll/Cell_EquipMakeInfo(Clone)/EquipMakeBtn\nwait 1\ntap EquipMakeBtn\nwait 3\ntap ConfirmButton\nwait 2\ntap HomeBtn\nwait 2\n"
			+ "tap New Game Object\nwait 2\ntap Popup_CreatureInfo(Clone)/Cell_EquipEquipped\nwait 1\ntap EquipScroll/Cell_CreatureInfoEquip(Clone)\n"
			+ "tap Popup_Confirm.onClickConfirm\nwait 2\ntap EquipScroll/Cell_CreatureInfoEquip(Clone)\nwait 1\ntap CallbackBtn1\nwait 1\n"
			+ "tap Popup_Confirm.onClickExit\nwait 1\ntap ClearBtn\nwait 1\ntap Popup_Confirm.onClickConfirm\nwait 2\n", "equip-clear");
		JsonNode alice = Setup.Account("equip-clear");
		// The clear's 10 gold paid once, and no piece worn.
		Assert.Equal(9690, (int)alice["Resource"]["Gold"]);
		Assert.All(alice["Bag"]["Equips"].AsArray(), e => Assert.Equal(0, (int)e[7]));
	}
}
