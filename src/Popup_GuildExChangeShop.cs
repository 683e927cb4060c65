/*
 * Guild exchange shop popup that trades pieces for creatures. Two type tabs (hero, equipment) set
 * TabType through TabList. A category scroll lists creature book tabs, and the selected book fills
 * a pooled item scroll of Cell_GuildExchangeShop cells. Control runs from ShowProcess to
 * onClickTypeTab, which calls refreshPieceCount and initCatScrolView, then to onClickCatTab and
 * setItems; the scroll views call the count and cell callbacks to fill visible cells. Clicking a
 * cell asks for confirmation and buys one exchange, and the reply refreshes the owned count and
 * the cells without scrolling back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_GuildExChangeShop : Popup_UpDownAnimation<Popup_GuildExChangeShop>
{
	private TabList _tabList;

	/// <summary>
	/// Cast from the value TabList.onClickEvent returns, so each tab's value must match
	/// Piece.ENUM_PIECE_TYPE.
	/// </summary>
	private Piece.ENUM_PIECE_TYPE TabType;

	[SerializeField]
	private UIButton HeroTab;

	[SerializeField]
	private UIButton EquipTab;

	[SerializeField]
	private UltimateScroll _UlScrollView;

	[SerializeField]
	private UltimateScroll catScrollView;

	[SerializeField]
	private UISprite GuildGrade;

	[SerializeField]
	private UILabel GuildGradeLabel;

	[SerializeField]
	private UILabel GuildGradeTitleLabel;

	[SerializeField]
	private UILabel PrepareLabel;

	[SerializeField]
	private UISprite pieceSprite;

	[SerializeField]
	private UILabel pieceCountLabel;

	private List<Piece> ShopItemList;

	private List<Cell_GuildExchangeShop> MarketCellList;

	private List<Cell_GuildExchangeShopCatTap> CatTabCellList;

	/// <summary>
	/// Category tabs from the creature book data, loaded once in onInit and shared by both type
	/// tabs.
	/// </summary>
	private List<Popup_Squad.BookTab> BookTabList;

	/// <summary>
	/// Null until the first onClickCatTab, which initCatScrolView forces with skipCheck true.
	/// </summary>
	private Popup_Squad.BookTab SelectBookTab;

	private int creaturePieceNo;

	private int equipPieceNo;

	static Popup_GuildExChangeShop()
	{
		PopupInstance<Popup_GuildExChangeShop>._IsPreventTouch = true;
		PopupInstance<Popup_GuildExChangeShop>._IsBg = true;
		PopupInstance<Popup_GuildExChangeShop>._IsBgExit = false;
		PopupInstance<Popup_GuildExChangeShop>._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildExChangeShop/Popup_GuildExChangeShop";
	}

	protected override void onInit()
	{
		base.onInit();
		this._tabList = new TabList();
		this._tabList.AddTab(this.HeroTab);
		this._tabList.AddTab(this.EquipTab);
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickTypeTab");
		eventDelegate.parameters[0].value = this.EquipTab;
		this.EquipTab.onClick.Add(eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate();
		eventDelegate2.Set(this, "onClickTypeTab");
		eventDelegate2.parameters[0].value = this.HeroTab;
		this.HeroTab.onClick.Add(eventDelegate2);
		// The popup starts on the hero tab.
		this.TabType = (Piece.ENUM_PIECE_TYPE)this._tabList.onClickEvent(this.HeroTab);
		this.BookTabList = SingleInstance<ClientDataManager>.Instance.getCreatureBookTabData();
		// The creature piece is the first item of type CREATURE_PIECE; that list must have at
		// least one entry.
		this.creaturePieceNo = SingleInstance<ClientDataManager>.Instance.getItemListWithType(Item.ENUM_ITEM_TYPE.CREATURE_PIECE)[0].ItemNo;
		this.pieceCountLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.getPieceCount(this.creaturePieceNo).ToString("N0");
	}

	/// <summary>
	/// Builds the category scroll on first use and resets it to the top, then force-selects the tab
	/// held by the first cell in CatTabCellList, which also reloads the item list.
	/// </summary>
	private void initCatScrolView()
	{
		this.setCatTabScroll(true);
		this.onClickCatTab(this.CatTabCellList[0], true);
	}

	/// <summary>
	/// The tab buttons and ShowProcess both call this; it resets the category selection each time.
	/// </summary>
	private void onClickTypeTab(UIButton button)
	{
		this.TabType = (Piece.ENUM_PIECE_TYPE)this._tabList.onClickEvent(button);
		this.refreshPieceCount();
		this.initCatScrolView();
	}

	private void refreshPieceCount()
	{
		switch (this.TabType)
		{
		case Piece.ENUM_PIECE_TYPE.CREATURE:
			this.pieceSprite.spriteName = "piece_hero";
			this.pieceCountLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.getPieceCount(this.creaturePieceNo).ToString("N0");
			break;
		case Piece.ENUM_PIECE_TYPE.ITEM:
			this.pieceSprite.spriteName = "piece_equip";
			this.pieceCountLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.getPieceCount(this.equipPieceNo).ToString("N0");
			break;
		}
	}

	protected override void onStart()
	{
		base.onStart();
		this.initCatScrolView();
		Guild.ENUM_GUILD_GRADE grade = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade;
		SingleInstance<GameManager>.Instance.SetGuildGradeMark(this.GuildGrade, grade);
		SingleInstance<GameManager>.Instance.SetGuildGradeName(this.GuildGradeLabel, grade);
		NGUIManager.WidgetsSort(this.GuildGrade.transform.parent.gameObject, 5f, UIWidget.Pivot.Right, null);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		this.popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GuildExchabgeShop"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]
		{
			Item.ENUM_ITEM_BUY_TYPE.GOLD,
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN
		});
	}

	protected override void ResponseExit()
	{
		base.ResponseExit();
		// Refreshes guild lobby data after the popup exits.
		SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
	}

	protected override void FinishMoveOn()
	{
		base.FinishMoveOn();
		this.HideUI();
	}

	protected override void ShowProcess()
	{
		// Selects the hero tab before the base show, so the lists are filled when the popup
		// appears.
		this.onClickTypeTab(this.HeroTab);
		base.ShowProcess();
	}

	/// <summary>
	/// Pass reposition false to keep the scroll position, as is done after a purchase.
	/// </summary>
	private void setItems(bool reposition = true)
	{
		// The item tab shows the prepare label and hides the list and piece icon; it loads no
		// data.
		if (this.TabType == Piece.ENUM_PIECE_TYPE.ITEM)
		{
			this.PrepareLabel.cachedGameObject.SetActive(true);
			this._UlScrollView.cachedGameObject.SetActive(false);
			this.pieceSprite.cachedGameObject.SetActive(false);
		}
		else
		{
			this.pieceSprite.cachedGameObject.SetActive(true);
			this.PrepareLabel.cachedGameObject.SetActive(false);
			this._UlScrollView.cachedGameObject.SetActive(true);
			// Creature pieces for the selected book; SelectBookTab must already be set.
			this.ShopItemList = SingleInstance<ClientDataManager>.Instance.getPieceCreatureData(this.SelectBookTab.BookNo);
			// Cells are created only once. Each handler is bound to a cell object that gets reused
			// for other pieces, so onClickCell reads cell.piece at click time.
			if (!this._UlScrollView.IsInit)
			{
				GameObject original = (GameObject)Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildExChangeShop/Cell_GuildExchangeShop");
				this.MarketCellList = this._UlScrollView.setUltimateScroll<Cell_GuildExchangeShop>(original, new UltimateScroll.OnListCount(this.getItemListCount), new UltimateScroll.OnListNotification(this.setItemListCell));
				for (int i = 0; i < this.MarketCellList.Count; i++)
				{
					Cell_GuildExchangeShop cell_GuildExchangeShop = this.MarketCellList[i];
					EventDelegate eventDelegate = new EventDelegate();
					eventDelegate.Set(this, "onClickCell");
					eventDelegate.parameters[0].value = cell_GuildExchangeShop;
					cell_GuildExchangeShop.Button.onClick.Add(eventDelegate);
				}
			}
			if (reposition)
			{
				this._UlScrollView.ResetPosition(0);
			}
			// Refills every visible cell through setItemListCell.
			this._UlScrollView.CallNotiAllCell();
		}
	}

	private int getItemListCount()
	{
		if (this.ShopItemList != null)
		{
			return this.ShopItemList.Count;
		}
		return 0;
	}

	/// <summary>
	/// CellIndex picks the pooled cell and index picks the data row; currentPieceNo is set before
	/// piece because the piece setter reads it.
	/// </summary>
	private void setItemListCell(int CellIndex, int index)
	{
		Piece.ENUM_PIECE_TYPE tabType = this.TabType;
		if (tabType != Piece.ENUM_PIECE_TYPE.CREATURE)
		{
			if (tabType == Piece.ENUM_PIECE_TYPE.ITEM)
			{
				this.MarketCellList[CellIndex].currentPieceNo = this.equipPieceNo;
			}
		}
		else
		{
			this.MarketCellList[CellIndex].currentPieceNo = this.creaturePieceNo;
		}
		this.MarketCellList[CellIndex].piece = this.ShopItemList[index];
	}

	private void onClickCell(Cell_GuildExchangeShop cell)
	{
		Popup_Confirm popup_Confirm = PopupInstance<Popup_Confirm>.Show();
		// Fills the localized confirm text with the target's name.
		popup_Confirm.setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildExchangeShopConfirmTitle"), cell.piece.CompleteTarget.ObjectName).ToString(), null);
		popup_Confirm.setConfirmCallback(delegate
		{
			// Buys whatever piece the cell holds when the user confirms.
			this.confirmBuy(cell.piece);
		});
	}

	private void confirmBuy(Piece piece)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("piece_no", piece.No.ToString());
		// Each request exchanges exactly one.
		dictionary.Add("piece_count", 1.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_buy_piece.php", dictionary, delegate(SimpleJSON.JSONNode json)
		{
			// Shows the received items; when ItemGetShow returns false, ItemMailGetShow is shown
			// instead.
			if (!MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow(null))
			{
				MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow(null, false);
			}
			this.refreshPieceCount();
			// Refreshes the cells without resetting, so the list stays where the user was.
			this.setItems(false);
		}, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	private void setCatTabScroll(bool IsReposition = true)
	{
		if (!this.catScrollView.IsInit)
		{
			GameObject original = (GameObject)Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildExChangeShop/Cell_GuildExchangeShopCatTap");
			this.CatTabCellList = this.catScrollView.setUltimateScroll<Cell_GuildExchangeShopCatTap>(original, new UltimateScroll.OnListCount(this.getCatTabScrollCount), new UltimateScroll.OnListNotification(this.setCatTabScrollCell));
			for (int i = 0; i < this.CatTabCellList.Count; i++)
			{
				EventDelegate eventDelegate = new EventDelegate();
				eventDelegate.Set(this, "onClickCatTab");
				eventDelegate.parameters[0].value = this.CatTabCellList[i];
				// Clicks pass skipCheck false, so clicking the already selected tab again does
				// nothing.
				eventDelegate.parameters[1].value = false;
				this.CatTabCellList[i].Button.onClick.Add(eventDelegate);
			}
		}
		if (IsReposition)
		{
			this.catScrollView.ResetPosition(0);
		}
		this.catScrollView.CallNotiAllCell();
	}

	private int getCatTabScrollCount()
	{
		return this.BookTabList.Count;
	}

	private void setCatTabScrollCell(int CellIndex, int Index)
	{
		this.CatTabCellList[CellIndex].setCell(this.BookTabList[Index], this.SelectBookTab);
	}

	/// <summary>
	/// Returns early when the tab is already selected unless skipCheck is set; otherwise it marks
	/// only this cell as selected, reloads the items and scrolls the list to the top.
	/// </summary>
	private void onClickCatTab(Cell_GuildExchangeShopCatTap tab, bool skipCheck = false)
	{
		if (tab.UserBookTab == this.SelectBookTab && !skipCheck)
		{
			return;
		}
		this.SelectBookTab = tab.UserBookTab;
		for (int i = 0; i < this.CatTabCellList.Count; i++)
		{
			Cell_GuildExchangeShopCatTap cell_GuildExchangeShopCatTap = this.CatTabCellList[i];
			cell_GuildExchangeShopCatTap.selected(cell_GuildExchangeShopCatTap == tab);
		}
		this.setItems(true);
	}
}
