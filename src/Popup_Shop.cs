/*
 * Resource shop popup with one tab per currency: cash, gold, stamina, evolution stone and
 * experience ticket. On show it first fetches the current bonus events from the server and only
 * then opens the chosen tab. Each tab loads that currency's items, keeps only today's dungeon
 * stones on the stone tab, stamps event bonuses on the items and feeds them to a recycling scroll
 * of cells. Clicking a cell buys the item, through an age check for real-money items, and closing
 * the shop reverts the bonuses. currencyEventDic is the state shared by the fetch, the tabs and
 * the exit step.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Popup_Shop : PopupInstance<Popup_Shop>
{
    /// <summary>
    /// Popup settings read by the base class: the background is shown, tapping it does not close
    /// the popup, touches below are blocked, and this is the prefab path to load.
    /// </summary>
    static Popup_Shop()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Shop";
    }

    [HideInInspector]
    UIButton _FirstSelectTab;

    public UIButton FirstSelectTab
    {
        get
        {
            return _FirstSelectTab;
        }
        set
        {
            _FirstSelectTab = value;
            // A non-null value opens that tab at once. Setting null, as onClickExit does, only
            // clears the choice, and UIUpdate then falls back to the cash tab.
            if (FirstSelectTab != null)
                onClickTab(FirstSelectTab);
        }
    }

    [SerializeField] UIGrid tabButtonsGrid;
    /// <summary>
    /// Holds only the tabs whose currency has items; onClickTab sends any other button to the cash
    /// tab.
    /// </summary>
    List<UIButton> tabButtonList;

    // Tabs
    public UIButton CashTab;
    public UIButton GoldTab;
    public UIButton StaminaTab;
    public UIButton EvoStoneTab;
    public UIButton TicketTab;

    /// <summary>
    /// When true, the first list layout scrolls to the event stamina item; UIUpdate clears it after
    /// opening the first tab.
    /// </summary>
    [HideInInspector]
    public bool firstFromEventStamina = false;
    public UIPanel NaviPanel;
    public UltimateScroll ShopScroll;

    [SerializeField] Popup_ShopToolTip ShopToolTip;
    [SerializeField] UIButton MyEvoStoneButton;

    TabList Tabs;
    Cell_ShopItem[] ItemCells;

    List<Item_ShopResource> ShopItemList = null;
    List<Cell_ShopItem> ShopItemCellList;

    Cell_ShopItem FocusItem;

    /// <summary>
    /// Maps item number to event bonus count for the current showing. ShowProcess refills it, and
    /// onClickTab and onClickExit read it.
    /// </summary>
    Dictionary<int, int> currencyEventDic;

    [SerializeField] UILabel bonusTipLabel;

    protected override void onInit()
    {
        base.onInit();

        ShopItemList = null;

        // The switch in onClickTab treats the tab index as this add order: 0 cash, 1 gold, 2
        // stamina, 3 evolution stone, 4 ticket.
        Tabs = new TabList();
        Tabs.SwitchType = TabList.ENUM_TABLIST_SWITCH.NONE;

        Tabs.AddTab(this.CashTab);
        Tabs.AddTab(this.GoldTab);
        Tabs.AddTab(this.StaminaTab);
        Tabs.AddTab(this.EvoStoneTab);
        Tabs.AddTab(this.TicketTab);

        // Each tab's delegate binds its own button as the single parameter of onClickTab, so one
        // handler serves all five tabs.
        EventDelegate CashED = new EventDelegate();
        CashED.Set(this, "onClickTab");
        CashED.parameters[0].value = this.CashTab;
        this.CashTab.onClick.Add(CashED);

        EventDelegate GoldED = new EventDelegate();
        GoldED.Set(this, "onClickTab");
        GoldED.parameters[0].value = this.GoldTab;
        this.GoldTab.onClick.Add(GoldED);

        EventDelegate StaminaED = new EventDelegate();
        StaminaED.Set(this, "onClickTab");
        StaminaED.parameters[0].value = this.StaminaTab;
        this.StaminaTab.onClick.Add(StaminaED);

        EventDelegate StoneED = new EventDelegate();
        StoneED.Set(this, "onClickTab");
        StoneED.parameters[0].value = this.EvoStoneTab;
        this.EvoStoneTab.onClick.Add(StoneED);

        EventDelegate TicketED = new EventDelegate();
        TicketED.Set(this, "onClickTab");
        TicketED.parameters[0].value = this.TicketTab;
        this.TicketTab.onClick.Add(TicketED);

        EventDelegate MyEvoStoneBtnED = new EventDelegate();
        MyEvoStoneBtnED.Set(this, "onClickMyEvoStone");
        MyEvoStoneButton.onClick.Add(MyEvoStoneBtnED);

        currencyEventDic = new Dictionary<int, int>();

        ShopToolTip.setMessage(SingleInstance<StringManager>.Instance.getString("ShopEvoStoneToolTip"));

        // A tab whose currency has no items is hidden and left out of tabButtonList, and the grid
        // is re-laid afterwards.
        tabButtonList = new List<UIButton>();

        if (SingleInstance<ClientDataManager>.Instance.ShopList.getShopData(ResourceShop.ENUM_CURRENCY_TYPE.CASH).Count == 0)
        {
            CashTab.cachedGameObject.SetActive(false);
        }
        else
        {
            tabButtonList.Add(CashTab);
        }

        if (SingleInstance<ClientDataManager>.Instance.ShopList.getShopData(ResourceShop.ENUM_CURRENCY_TYPE.GOLD).Count == 0)
        {
            GoldTab.cachedGameObject.SetActive(false);
        }
        else
        {
            tabButtonList.Add(GoldTab);
        }

        if (SingleInstance<ClientDataManager>.Instance.ShopList.getShopData(ResourceShop.ENUM_CURRENCY_TYPE.STAMINA).Count == 0)
        {
            StaminaTab.cachedGameObject.SetActive(false);
        }
        else
        {
            tabButtonList.Add(StaminaTab);
        }

        if (SingleInstance<ClientDataManager>.Instance.ShopList.getShopData(ResourceShop.ENUM_CURRENCY_TYPE.EVO_STONE).Count == 0)
        {
            EvoStoneTab.cachedGameObject.SetActive(false);
        }
        else
        {
            tabButtonList.Add(EvoStoneTab);
        }

        if (SingleInstance<ClientDataManager>.Instance.ShopList.getShopData(ResourceShop.ENUM_CURRENCY_TYPE.EXP_TICKET).Count == 0)
        {
            TicketTab.cachedGameObject.SetActive(false);
        }
        else
        {
            tabButtonList.Add(TicketTab);
        }

        tabButtonsGrid.Reposition();
    }

    protected override void ShowProcess()
    {
        // Cleared first so bonuses from an earlier opening do not carry over.
        currencyEventDic.Clear();

        SingleInstance<NetworkManager>.Instance.requestApi("game_shop/shop_enter.php", null,
            (jsonData) =>
            {
                if (jsonData["shop_currency_event"] != null)
                {

                    var currencyEventData = jsonData["shop_currency_event"]["event_data"];

                    if (currencyEventData != null)
                    {
                        for (int i = 0; i < currencyEventData.Count; i++)
                        {
                            var eventData = currencyEventData[i];

                            // If an item number appears twice, the first bonus wins.
                            if (!currencyEventDic.ContainsKey(eventData["item_no"].AsInt))
                            {
                                currencyEventDic.Add(eventData["item_no"].AsInt, eventData["bonus"].AsInt);
                            }
                        }
                    }
                }

                // The base show runs inside the response callback, so the popup appears only after
                // the event data is in place, and the first tab already sees it.
                base.ShowProcess();
            }, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Shop"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, false,
            Item.ENUM_ITEM_BUY_TYPE.GOLD,
            Item.ENUM_ITEM_BUY_TYPE.CASH,
            Item.ENUM_ITEM_BUY_TYPE.STAMINA,
            Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA,
            Item.ENUM_ITEM_BUY_TYPE.TICKET);

        // A tab chosen through FirstSelectTab before showing is reopened here now that the events
        // are loaded; otherwise the cash tab opens.
        if (FirstSelectTab == null)
        {
            onClickTab(this.CashTab);
        }
        else
        {
            onClickTab(FirstSelectTab);
        }

        // Cleared after the first tab opened, so only that first list layout jumps to the event
        // stamina item.
        this.firstFromEventStamina = false;

        HideUI();

        // The shop banner appears only when the beginner quest check returns false.
        if (MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer() == false)
        {
            MonoSingleInstance<AccountManager>.Instance.ShowBanner(Banner.ENUM_VIEW_TYPE.SHOP);
        }
    }

    public void onClickTab(UIButton button)
    {
        // Hidden tabs and null fall back to cash; with no gold items, for example, a request for
        // GoldTab opens the cash list.
        if (!tabButtonList.Contains(button))
        {
            button = CashTab;
        }

        int nIndex = Tabs.onClickEvent(button);

        // Cash is the default, covering index 0 and any index outside 1 to 4.
        ResourceShop.ENUM_CURRENCY_TYPE type = ResourceShop.ENUM_CURRENCY_TYPE.CASH;

        // 상점 타입.
        switch (nIndex)
        {
            case 1:
                type = ResourceShop.ENUM_CURRENCY_TYPE.GOLD;
                popupScript.UpdateGlobalNavi(
                    Item.ENUM_ITEM_BUY_TYPE.GOLD,
                    Item.ENUM_ITEM_BUY_TYPE.CASH,
                    Item.ENUM_ITEM_BUY_TYPE.STAMINA);
                break;
            case 2:
                type = ResourceShop.ENUM_CURRENCY_TYPE.STAMINA;
                popupScript.UpdateGlobalNavi(
                    Item.ENUM_ITEM_BUY_TYPE.GOLD,
                    Item.ENUM_ITEM_BUY_TYPE.CASH,
                    Item.ENUM_ITEM_BUY_TYPE.STAMINA,
                    Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
                break;
            case 3:
                type = ResourceShop.ENUM_CURRENCY_TYPE.EVO_STONE;
                popupScript.UpdateGlobalNavi(
                    Item.ENUM_ITEM_BUY_TYPE.GOLD,
                    Item.ENUM_ITEM_BUY_TYPE.CASH,
                    Item.ENUM_ITEM_BUY_TYPE.STAMINA);
                break;
            case 4:
                type = ResourceShop.ENUM_CURRENCY_TYPE.EXP_TICKET;
                popupScript.UpdateGlobalNavi(
                    Item.ENUM_ITEM_BUY_TYPE.GOLD,
                    Item.ENUM_ITEM_BUY_TYPE.CASH,
                    Item.ENUM_ITEM_BUY_TYPE.STAMINA,
                    Item.ENUM_ITEM_BUY_TYPE.TICKET);
                break;
            default:
                popupScript.UpdateGlobalNavi(
                    Item.ENUM_ITEM_BUY_TYPE.GOLD,
                    Item.ENUM_ITEM_BUY_TYPE.CASH,
                    Item.ENUM_ITEM_BUY_TYPE.STAMINA);
                break;
        }

        ShopItemList = SingleInstance<ClientDataManager>.Instance.ShopList.getShopData(type);

        // 홈홀 스톤 상점 던전에 맞는상품으로 
        if (type == ResourceShop.ENUM_CURRENCY_TYPE.EVO_STONE)
        {
            // Dungeon id 1, 2 or 3 adds the three fire, forest or water stone grades, other ids
            // add nothing, and Contains keeps each type once. With ids [1, 3], the fire and water
            // stones remain, in their list order.
            List<int> TodayDungeonIds = SingleInstance<ClientDataManager>.Instance.getTodayDayDungeonIds();
            List<Item.ENUM_ITEM_TYPE> TodayShopItems = new List<Item.ENUM_ITEM_TYPE>();

            for (int i = 0; i < TodayDungeonIds.Count; i++)
            {
                switch (TodayDungeonIds[i])
                {
                    case 1: // fire
                        {
                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE1))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE1);

                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE2))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE2);

                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE3))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE3);
                        }
                        break;
                    case 2: // forest
                        {
                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST1))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST1);

                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST2))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST2);

                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST3))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST3);
                        }
                        break;
                    case 3: // water
                        {
                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER1))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER1);

                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER2))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER2);

                            if (!TodayShopItems.Contains(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER3))
                                TodayShopItems.Add(Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER3);
                        }
                        break;
                }
            }

            // Filtering into a new list leaves the list returned by getShopData unchanged.
            List<Item_ShopResource> TempShopItemList = new List<Item_ShopResource>();
            for (int i = 0; i < ShopItemList.Count; i++)
            {
                if (TodayShopItems.Contains(ShopItemList[i].ItemType))
                    TempShopItemList.Add(ShopItemList[i]);
            }

            ShopItemList = TempShopItemList;
        }

        for (int i = 0; i < ShopItemList.Count; i++)
        {
            Item_ShopResource item = ShopItemList[i];

            // Only positive bonuses mark an item; items without one keep their current BonusCount
            // and IsEnableEvent.
            if (currencyEventDic.ContainsKey(item.ItemNo) && currencyEventDic[item.ItemNo] > 0)
            {
                item.BonusCount = currencyEventDic[item.ItemNo];
                item.IsEnableEvent = true;
            }
        }

        // 결제수단별 정렬
        if (ShopItemList != null && type == ResourceShop.ENUM_CURRENCY_TYPE.STAMINA)
            ShopItemList.Sort(delegate(Item_ShopResource x, Item_ShopResource y)
            {
                // Stamina items with buy type 0 sort first, and items of the same buy type go by
                // item number. For example, (type 1, no 5), (type 0, no 9), (type 0, no 2) end as
                // no 2, no 9, no 5.
                if (x.ProductBuyType == y.ProductBuyType) return x.ItemNo.CompareTo(y.ItemNo);

                return (x.ProductBuyType == 0) ? -1 : 1;

            });

        setItemList();

        if (type == ResourceShop.ENUM_CURRENCY_TYPE.CASH)
            bonusTipLabel.text = SingleInstance<StringManager>.Instance.getString("ShopCashBonusTip");
        else
            bonusTipLabel.text = string.Empty;

        // The stone button and its tooltip appear only on the evolution stone tab.
        MyEvoStoneButton.cachedGameObject.SetActive(type == ResourceShop.ENUM_CURRENCY_TYPE.EVO_STONE);
        ShopToolTip.cachedGameObject.SetActive(type == ResourceShop.ENUM_CURRENCY_TYPE.EVO_STONE);

        if (type == ResourceShop.ENUM_CURRENCY_TYPE.GOLD)
        {
            setQuestBeginer();
        }
    }

    /// <summary>
    /// Count callback for the scroll; it returns 0 before any tab has loaded a list.
    /// </summary>
    int getItemCount()
    {
        if (ShopItemList != null)
        {
            return ShopItemList.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Scroll callback that puts data entry index into the recycled cell at CellIndex.
    /// </summary>
    void setItemCell(int CellIndex, int index)
    {
        ShopItemCellList[CellIndex].UserItem = ShopItemList[index];
    }

    void setItemList(bool IsReposition = true)
    {
        // The cell objects and their click delegates are made once, on the first call; later calls
        // reuse them.
        if (!ShopScroll.IsInit)
        {
            GameObject SubResource = Resources.Load("Prefabs/UI/Popup/Cell_Shop") as GameObject;

            ShopItemCellList = ShopScroll.setUltimateScroll<Cell_ShopItem>(SubResource, getItemCount, setItemCell);

            for (int i = 0; i < ShopItemCellList.Count; i++)
            {
                Cell_ShopItem cell_item = ShopItemCellList[i];

                EventDelegate Temp_ED = new EventDelegate();
                Temp_ED.Set(this, "onClickItem");
                Temp_ED.parameters[0].value = cell_item;
                cell_item.Button.onClick.Add(Temp_ED);
            }
        }

        // A purchase refresh passes false so the scroll stays where the player was.
        if (IsReposition == true)
        {
            if (firstFromEventStamina)
            {
                // FindIndex gives -1 when no event stamina item is listed, and Max turns that into
                // the top of the list.
                int eventIndex = ShopItemList.FindIndex(target => target.ItemType == Item.ENUM_ITEM_TYPE.SHOP_EVENT_STAMINA);
                eventIndex = Mathf.Max(0, eventIndex);
                ShopScroll.ResetPosition(eventIndex);
            }
            else
            {
                ShopScroll.ResetPosition(0);
            }
        }

        // Refreshes the cells so they show the current ShopItemList entries and bonus flags.
        ShopScroll.CallNotiAllCell();
    }

    void onClickItem(Cell_ShopItem cell_item)
    {
        // Real-money items first go through the age check popup. Confirm calls confirmBuyItem with
        // this cell, cancel closes the shop, and the chosen age flag lands in ageType before the
        // purchase reads it.
        if (cell_item.UserItem.ItemBuyType == Item.ENUM_ITEM_BUY_TYPE.MONEY)
        {
            EventDelegate Temp_ED = new EventDelegate(this, "onClickExit");

            EventDelegate ED = new EventDelegate(this, "confirmBuyItem");
            ED.parameters[0].value = cell_item;

            PopupInstance<Popup_AgeCheckConfirm>.Show().setConfirmData(ED, Temp_ED, (flag) => { ageType = flag; });
        }
        else
        {
            // Other items with nothing left to buy do nothing.
            if (cell_item.RemainCount == 0)
                return;

            confirmBuyItem(cell_item);
        }
    }

    /// <summary>
    /// Age flag from the last age check; non-money purchases pass whatever value it holds, which is
    /// 0 until the first check.
    /// </summary>
    int ageType;

    void confirmBuyItem(Cell_ShopItem cell_item)
    {
        // Kept so the asynchronous response knows which item was bought.
        FocusItem = cell_item;
        MonoSingleInstance<AccountManager>.Instance.PurchaseItem(FocusItem.UserItem, ResponseBuyResult, ageType);
    }

    private void ResponseBuyResult(JSONNode data)
    {
        // Error codes other than the two below give an empty message, and closing the message also
        // closes the shop.
        if (data["error"] != null)
        {
            string ErrorMessage = string.Empty;
            if (data["error"].Value == "INVALID_BONUS_EVENT")
            {
                ErrorMessage = SingleInstance<StringManager>.Instance.getString("ShopGoldEventInvalid");
            }
            else if (data["error"].Value == "NOT_ENABLE_BUY_ITEM")
            {
                ErrorMessage = SingleInstance<StringManager>.Instance.getString("ShopItemInvalid");
            }

            PopupInstance<Popup_Message>.Show().setPopupCancel(ErrorMessage, () => { onClickExit(); });

            return;
        }

        // Shows the bought item, then refreshes the cells without moving the scroll so changed
        // counts appear.
        PopupInstance<Popup_ShopBuyResult>.Show().UserItem = FocusItem.UserItem;
        setItemList(false);
    }

    /// <summary>
    /// Clears the tab choice and undoes the bonus flags set on the shared shop items. Cash items
    /// are in this list too.
    /// </summary>
    protected override void onClickExit()
    { 
        base.onClickExit();
        // Null skips the setter's onClickTab, so the next showing opens cash unless a tab is set
        // again.
        FirstSelectTab = null;

        List<ResourceShop.ENUM_CURRENCY_TYPE> types = new List<ResourceShop.ENUM_CURRENCY_TYPE>();
        types.Add(ResourceShop.ENUM_CURRENCY_TYPE.CASH);
        types.Add(ResourceShop.ENUM_CURRENCY_TYPE.GOLD);
        types.Add(ResourceShop.ENUM_CURRENCY_TYPE.STAMINA);
        types.Add(ResourceShop.ENUM_CURRENCY_TYPE.EVO_STONE);
        types.Add(ResourceShop.ENUM_CURRENCY_TYPE.EXP_TICKET);

        // Every currency list is walked, not just the open tab, since any tab opened during this
        // showing may have marked items.
        for (int i = 0; i < types.Count; i++)
        {
            List<Item_ShopResource> lists = SingleInstance<ClientDataManager>.Instance.ShopList.getShopData(types[i]);

            for (int j = 0; j < lists.Count; j++)
            {
                Item_ShopResource item = lists[j];

                if (currencyEventDic.ContainsKey(item.ItemNo) && currencyEventDic[item.ItemNo] > 0)
                {
                    // A cash item goes back to its stored bonus, any other item to none.
                    Dictionary<string, int> bonusData = SingleInstance<ClientDataManager>.Instance.getShopItemBonusData(item.ItemNo);
                    item.BonusCount = bonusData != null ? bonusData["bonus_count"] : 0;
                    item.IsEnableEvent = false;
                }
            }
        }
    }

    /// <summary>
    /// Bound to MyEvoStoneButton in onInit; that button shows only on the evolution stone tab.
    /// </summary>
    void onClickMyEvoStone()
    {
        PopupInstance<Popup_MyBeYondStone>.Show();
    }
}
