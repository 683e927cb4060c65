/*
 * Guild shop popup: three tabs choose the item category, and the scroll list shows that category's
 * entries from ClientDataManager. Clicking an entry first shows the possible rewards when the
 * entry is a random box. It then checks guild grade and remaining count before opening the
 * purchase confirmation. After a purchase the list refreshes in place, and closing the popup
 * updates the guild lobby data.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_GuildShop : Popup_UpDownAnimation<Popup_GuildShop>
{
	private TabList _tabList;
	private GuildShop.ENUM_GUILD_SHOP_TAB TabType;
	[SerializeField] private UIButton ItemTab;
	[SerializeField] private UIButton EquipTab;
	[SerializeField] private UIButton HeroTab;
	
	[SerializeField] private UltimateScroll _UlScrollView;
	[SerializeField] private UISprite GuildGrade;
	[SerializeField] private UILabel GuildGradeLabel;
	[SerializeField] private UILabel GuildGradeTitleLabel;
	[SerializeField] private UISprite[] Curtains;

	private List<GuildShop> ShopItemList;
	private List<Cell_GuildShopItem> MarketCellList;

	/// <summary>
	/// Popup settings read by the base class: touch blocked, no background, no exit on background
	/// tap, and the prefab path.
	/// </summary>
	static Popup_GuildShop()
	{
		_IsPreventTouch	= true;
		_IsBg			= false;
		_IsBgExit		= false;
		_PopupName		= "Prefabs/UI/Popup/Popup_Guild/GuildShop/Popup_GuildShop";
	}
	
	protected override void onInit()
	{
        base.onInit();
		// Tabs are added in Item, Equip, Hero order. onClickEvent returns a tab index that is cast
		// to the tab enum, so this order must match the enum.
		_tabList = new TabList();
		_tabList.AddTab(ItemTab);
		_tabList.AddTab(EquipTab);
		_tabList.AddTab(HeroTab);

		EventDelegate _onClickitemTab = new EventDelegate();
		_onClickitemTab.Set(this, "onClickTypeTab");
		_onClickitemTab.parameters[0].value = ItemTab;
		ItemTab.onClick.Add(_onClickitemTab);

		EventDelegate _onClickEquipTab = new EventDelegate();
		_onClickEquipTab.Set(this, "onClickTypeTab");
		_onClickEquipTab.parameters[0].value = EquipTab;
		EquipTab.onClick.Add(_onClickEquipTab);

		EventDelegate _onClickHeroTab = new EventDelegate();
		_onClickHeroTab.Set(this, "onClickTypeTab");
		_onClickHeroTab.parameters[0].value = HeroTab;
		HeroTab.onClick.Add(_onClickHeroTab);

		// The popup opens on the item tab.
		TabType = (GuildShop.ENUM_GUILD_SHOP_TAB)_tabList.onClickEvent(ItemTab);
	}

	private void onClickTypeTab(UIButton button)
	{
		TabType = (GuildShop.ENUM_GUILD_SHOP_TAB)_tabList.onClickEvent(button);
		
		setItems();
	}

	protected override void onStart()
	{
		base.onStart();
		setItems();
		var grade = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade;
		SingleInstance<GameManager>.Instance.SetGuildGradeMark(GuildGrade, grade);
		SingleInstance<GameManager>.Instance.SetGuildGradeName(GuildGradeLabel, grade);

		NGUIManager.WidgetsSort(GuildGrade.transform.parent.gameObject, 5f, UIWidget.Pivot.Right);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		popupScript.AddGlobalNavi(
			SingleInstance<StringManager>.Instance.getString("GuildShop"),
			GlobalNavigation.ENUM_NAVI_TYPE.TEXT,
			true,
			new Item.ENUM_ITEM_BUY_TYPE[] {
				Item.ENUM_ITEM_BUY_TYPE.GOLD,
				Item.ENUM_ITEM_BUY_TYPE.CASH,
				Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN
			}
		);

		popupScript.setBackGround();
		// Adds the shop title and the gold, cash and guild coin displays to the navigation bar.
		HideUI();
	}

	/// <summary>
	/// Slides the two curtains as value changes. At value 0 the left curtain sits at x -1000 and
	/// the right at 1000; at value 1 they reach -595 and 595.
	/// </summary>
	protected override void onUpdateMoveEvent(float value)
	{
		base.onUpdateMoveEvent(value);
		int leftD = -1000;
		int rightD = 1000;
		int distance = 405;

		var tLeft = Curtains[0].cachedTransform.localPosition;
		var tRight = Curtains[1].cachedTransform.localPosition;

		tLeft.x = leftD + (distance * value);
		tRight.x = rightD - (distance * value);
		Curtains[0].cachedTransform.localPosition = tLeft;
		Curtains[1].cachedTransform.localPosition = tRight;
	}

	protected override void ResponseExit()
	{
		base.ResponseExit();
		SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
	}

	/// <summary>
	/// After a purchase, reposition is false so the list keeps its place while counts update. The
	/// scroll view and its cell click delegates are built only on first use.
	/// </summary>
	private void setItems(bool reposition = true)
	{
		ShopItemList = SingleInstance<ClientDataManager>.Instance.getGuildShopData(TabType);
		if (! _UlScrollView.IsInit)
		{
			GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildShop/Cell_GuildShopItem") as GameObject;
			MarketCellList = _UlScrollView.setUltimateScroll<Cell_GuildShopItem>(obj, getItemListCount, setItemListCell);

			for (var i = 0; i < MarketCellList.Count; i += 1)
			{
				var x = MarketCellList[i];
				EventDelegate _onClickCell = new EventDelegate();
				_onClickCell.Set(this, "onClickCell");
				_onClickCell.parameters[0].value = x;
				x.Button.onClick.Add(_onClickCell);
			}
		}

		if (reposition)
			_UlScrollView.ResetPosition(0);
		_UlScrollView.CallNotiAllCell();
	}


	/// <summary>
	/// Returns 0 before any shop data has been loaded.
	/// </summary>
	private int getItemListCount()
	{
		if (ShopItemList != null)
		{
			return ShopItemList.Count;
		}

		return 0;
	}
	
	private void setItemListCell(int CellIndex, int index)
	{
		MarketCellList[CellIndex].ShopItem = ShopItemList[index];
	}

	private void onClickCell(Cell_GuildShopItem cell)
	{
		// For random boxes, the purchase goes ahead only if the user confirms in the reward
		// preview.
		if (cell.ShopItem.GuildShopItem.ItemType == Item.ENUM_ITEM_TYPE.RANDOM_BOX)
		{
			var box = cell.ShopItem.GuildShopItem as RandomBox;
			PopupInstance<Popup_GuildShopBoxRandomList>.Show().setItem(cell.ShopItem, box, () =>
			{
				buyItem(cell);
			});
		}
		else
		{
			buyItem(cell);
		}
	}

	private void buyItem(Cell_GuildShopItem cell)
	{
		// Stops with a message when the guild grade is too low or no purchases remain.
		if (! cell.EnableGuildGrade)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildShopGradeError1"));
			return;
		}

		if (cell.EnableCount <= 0)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ShopEnableBuyCountZero"));
			return;
		}

		// isAvailable is true only for creature piece boxes; it goes to the confirm popup with
		// quantity 1 and the remaining EnableCount.
		bool isAvailable = cell.ShopItem.GuildShopItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_PIECE_BOX;

		PopupInstance<Popup_Confirm>.Show().setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, cell.ShopItem.GuildShopItem, 1, responseBuy, isAvailable, cell.EnableCount);
	}

	private void responseBuy(SimpleJSON.JSONNode json)
	{
		// Falls back to the mail display when ItemGetShow returns false, then refreshes counts
		// without resetting the scroll.
		if(! MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow())
			MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
		setItems(false);
	}
}
