/*
 * Keeps the signed-in player's account state and drives the login sequence, resource checks and
 * purchases. RequestLogin posts the saved key and platform. ResponseLogin either retries, reports
 * failure or shows a platform popup, and closing that popup starts a chain: banner image download,
 * summon banner request, bundle preloading and finally Scene.LogIn. rewardJson spreads a server
 * reply over Player, the banner lists and the controller objects built in Awake. checkForResource,
 * CheckForBag and BuyItem gate shop actions, and checkForResource reads the per-currency guide
 * messages that initDB must build first.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Selberix;

using SimpleJSON;

public class AccountManager : MonoSingleInstance<AccountManager>
{
    /// <summary>
    /// Text and guide buttons shown by checkForResource when the player lacks a currency; the array
    /// is empty for currencies that have no follow-up screen.
    /// </summary>
    public class ResourceLeakData
    {
        public string Message;
        public Popup_Guide.GuideBtnData[] BtnData;

        protected ResourceLeakData() { }
        public ResourceLeakData(string _Message, Popup_Guide.GuideBtnData[] _BtnData)
        {
            Message = _Message;
            BtnData = _BtnData;
        }
    }

    public CostumeBannerData m_CostumeBannerData = new CostumeBannerData();
    private List<string> requestBannerInfo;

    enum ENUM_LOGIN_PROGRESS_TYPE
    {
        USER_INFO = 0,
        RESOURCE,
    }

    private Action _LoginFailCallback;


	#region Server login
	private string SaveLoginIdKey;
	private GameManager.ENUM_LOGIN_PLATFORM SavePlatform;
    public Dictionary<Item.ENUM_ITEM_BUY_TYPE, ResourceLeakData> ResourceLeakCallback;
    private Dictionary<Quest.ENUM_QUEST_TYPE, List<Quest>> _QuestList;
    private List<QuestBeginer> _BeginerQuestList;
    private List<Quest> _QuestAllList;

    public InAppBilling Billing { get { return _Billing; } }
    public Ctrl_Summon SummonData { get { return _SummonData; } }
    public Ctrl_GameEvent GameEventData { get { return _GameEventData; } }
    public Ctrl_DiscountCreatureCostume DiscountCreatureCostumeData { get { return _DiscountCreatureCostumeData; } }
    /// <summary>
    /// Read-once flag: reading it returns the value LoginRoutine set and resets it to false, so
    /// only the first reader after a login sees true.
    /// </summary>
    public bool IsLogin { get { bool Result = _IsLogin; _IsLogin = false; return Result; } }

    /// <summary>
    /// Falls back to 0 or an empty token without creating a User, unlike Player, which creates one
    /// on first access.
    /// </summary>
    public int UserNo { get { return _Player != null ? _Player.No : 0; } }
    public string UserToken { get { return _Player != null ? _Player.Token : string.Empty; } }

    public SpecialShop SpecialShopData { get; private set; }

    public Dictionary<Quest.ENUM_QUEST_TYPE, List<Quest>> QuestList { get { return _QuestList; } }
    public List<QuestBeginer> BeginerQuestList { get { return _BeginerQuestList; } }
    public List<Quest> QuestAllList { get { return _QuestAllList; } }

    public Scenario UserScenario { get; set; }

    private int _UserStamina;
    private User _Player;
    public User Player
    {
        get
        {
            // Lazily created, so after ClearPlayer the next access yields a fresh, empty User.
            if (_Player == null) _Player = new User();
            return _Player;
        }
    }
    private User _VisitPlayer;
    public User VisitPlayer { get { return _VisitPlayer; } set { _VisitPlayer = value; } }

    private InAppBilling _Billing;
    private Ctrl_Summon _SummonData;
    private Ctrl_GameEvent _GameEventData;
    private Ctrl_DiscountCreatureCostume _DiscountCreatureCostumeData;

    private bool _IsLogin;

	#endregion


	#region Unity Method    

	protected override void Awake()
	{
        base.Awake();

        _SummonData = new Ctrl_Summon();
        _GameEventData = new Ctrl_GameEvent();
        _DiscountCreatureCostumeData = new Ctrl_DiscountCreatureCostume();

		_QuestList = new Dictionary<Quest.ENUM_QUEST_TYPE, List<Quest>>();
		_BeginerQuestList = new List<QuestBeginer>();
		_QuestAllList = new List<Quest>();


		// The billing component lives on a child object parented to this singleton, so it exists
		// as long as this manager does.
		GameObject billinggo = new GameObject();
		billinggo.transform.parent = gameObject.transform;
		_Billing = billinggo.AddComponent<InAppBilling>();

        SpecialShopData = new SpecialShop();
	}

    public void initDB()
    {
        // Rebuilds the quest grouping from the client data, so calling initDB again does not
        // duplicate entries; each quest goes into the list for its QuestType, and a list is
        // created the first time a type is seen.
        QuestList.Clear();

        _QuestAllList = SingleInstance<ClientDataManager>.Instance.QuestList;
        for (int Count = 0; Count < QuestAllList.Count; Count++)
        {
            if (!QuestList.ContainsKey(QuestAllList[Count].QuestType))
            {
                QuestList.Add(QuestAllList[Count].QuestType, new List<Quest>());
            }

            QuestList[QuestAllList[Count].QuestType].Add(QuestAllList[Count]);
        }
        
		_BeginerQuestList = SingleInstance<ClientDataManager>.Instance.getQuestBeginerList();

        // A new dictionary is built on each call, which keeps the Add calls below from throwing on
        // a second initDB.
        ResourceLeakCallback = new Dictionary<Item.ENUM_ITEM_BUY_TYPE, ResourceLeakData>();

        Popup_Guide.GuideBtnData[] Data = new Popup_Guide.GuideBtnData[]{
            new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("MessageGoldLeakCallback"), () =>
			{
				Popup_Shop Popup = PopupInstance<Popup_Shop>.Show();
				Popup.FirstSelectTab = Popup.GoldTab;
			})
        };
        ResourceLeakData leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageGoldLeak"), Data);
        ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.GOLD, leakdata);

		Data = new Popup_Guide.GuideBtnData[] {
			new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("MessageEventStaminaLeakCallback"), () =>
			{	
				Popup_Shop Popup = PopupInstance<Popup_Shop>.Show();
				Popup.firstFromEventStamina = true;
				Popup.FirstSelectTab = Popup.StaminaTab;
			})
		};
		leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageEventStaminaLeak"), Data);
		ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA, leakdata);

        Data = new Popup_Guide.GuideBtnData[] { 
			new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("MessageCashLeakCallback"), () =>
			{
				Popup_Shop Popup = PopupInstance<Popup_Shop>.Show();
				Popup.FirstSelectTab = Popup.CashTab;
			})
        };
        leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageCashLeak"), Data);
        ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.CASH, leakdata);
        
        Data = new Popup_Guide.GuideBtnData[] { 
			new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("MessageStaminaLeakCallback"), () =>
			{
				Popup_Shop Popup = PopupInstance<Popup_Shop>.Show();
				Popup.FirstSelectTab = Popup.StaminaTab;
			}) 
		};
        leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageStaminaLeak"), Data);
        ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.STAMINA, leakdata);

		Data = new Popup_Guide.GuideBtnData[] {
			new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("MessageGarnetLeakCallback3"), () =>
			{	PopupInstance<Popup_BattleMode>.Show(); })
		};
		leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageGarnetLeak"), Data);
		ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.GARNET, leakdata);

		Data = new Popup_Guide.GuideBtnData[] {
			new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("MessageGiantPointLeakCallback1"), () =>
			{	PopupInstance<Popup_GiantBattle>.Show(); })
		};
		leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageGiantPointLeak"), Data);
		ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE, leakdata);

		Data = new Popup_Guide.GuideBtnData[] {
			new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("MessageEvolutionStoneLeakCallback"), () =>
			{	PopupInstance<Popup_DayDungeon>.Show(); })
		};
		leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageEvolutionStoneLeak"), Data);
		
		// Every buy type from EVOLUTION_FIRE1 up to, but not including, the enum value 109 shares
		// one ResourceLeakData instance that points to the day dungeon.
		for(Item.ENUM_ITEM_BUY_TYPE type = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1; (int)type < 109; type++)
			ResourceLeakCallback.Add(type, leakdata);

		Data = new Popup_Guide.GuideBtnData[0];
		leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageGuildCoinNotEnough"), Data);
		ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN, leakdata);

		Data = new Popup_Guide.GuideBtnData[0];
		leakdata = new ResourceLeakData(SingleInstance<StringManager>.Instance.getString("MessageRecyclePointLeak"), Data);
		ResourceLeakCallback.Add(Item.ENUM_ITEM_BUY_TYPE.RECYCLE, leakdata);
    }

    public void rewardJson(JSONNode data)
    {
        // setMailInfo's result decides whether the session mail data is refreshed; a value of 0 or
        // below skips both Update calls.
        int Result = SingleInstance<DBManager>.Instance.setMailInfo(data);
        SingleInstance<DBManager>.Instance.setSystemMailInfo(data);

        if (Result > 0)
        {
            // Session data set
            SingleInstance<ClientDataManager>.Instance.UpdateMailData(Result);
            SingleInstance<ClientDataManager>.Instance.UpdateSystemMailData(Result);
        }

        SingleInstance<ClientDataManager>.Instance.setInfoSpecialQuest(data);

        // Each optional key is applied only when present in the reply, so a partial reply leaves
        // the other parts of Player unchanged.
        m_CostumeBannerData.ResponseSummonBanner(data);
        JSONNode SessionData;
        if (data["User"] != null)
        {
            SessionData = data["User"];

            Player.setJsonData(SessionData);
        }

		if(data["lobby_contents"] != null)
			Player.setAdventLobbyData(data);

        SessionData = data["banner_package"];
        if (SessionData != null)
        {
            // New banners are appended without clearing the list, so each call adds to what
            // earlier calls stored.
            for (int Count = 0; Count < SessionData.Count; Count++)
            {
                SpecialPackage banner = new SpecialPackage(SessionData[Count]);
                Player.PackageBannerList.Add(banner);
            }

            // Sorted by ViewDepth descending, so the deepest banner comes first; for example,
            // depths 1, 5 and 3 become 5, 3, 1. ShowBanner relies on this order.
            Player.PackageBannerList.Sort((BannerPackage x, BannerPackage y) =>
            {
                return y.ViewDepth.CompareTo(x.ViewDepth);
            });
        }

        SessionData = data["banner_image"];
        if (SessionData != null)
        {
            for (int Count = 0; Count < SessionData.Count; Count++)
            {
                BannerImage banner = new BannerImage(SessionData[Count], Player.No);
                Player.ImageBannerList.Add(banner);
            }            

            Player.ImageBannerList.Sort((BannerImage x, BannerImage y) =>
            {
                return y.ViewDepth.CompareTo(x.ViewDepth);
            });
        }

        // Notice banners are appended in reply order and not sorted.
        SessionData = data["notice_banner_image"];
        if (SessionData != null)
        {
            for (int Count = 0; Count < SessionData.Count; Count++)
            {
                BannerNotice banner = new BannerNotice(SessionData[Count]);
                Player.NoticeBannerList.Add(banner);
            }
        }

        _SummonData.setJsonData(data);
        _GameEventData.setJsonData(data);
        _DiscountCreatureCostumeData.setJsonData(data);
        SpecialShopData.setJsonData(data);
    }

    public bool IsBagEquipCount(int Count)
    {
        // Fails only when the total would pass the cap. With EquipMax 100 and 98 items, Count 2
        // gives 100 and passes, while Count 3 gives 101 and fails.
        if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax < MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Count + Count)
            return false;
        return true;
    }

    public bool IsBagCreatureCount(int Count)
    {
        if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax < MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count + Count)
            return false;        
        return true;
    }

    /// <summary>
    /// Real-money products go to the store billing flow; every other currency opens a buy
    /// confirmation popup for a single unit.
    /// </summary>
    public void PurchaseItem(ProductInterface obj, Action<JSONNode> Callback, int AgeType)
    {
        switch (obj.ProductBuyType)
        {
            case Item.ENUM_ITEM_BUY_TYPE.MONEY:
                Billing.PurchaseItem(obj, Callback, AgeType);
                break;
            default:
                PopupInstance<Popup_Confirm>.Show().setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, obj, 1, Callback, false, 1000);
                break;
        }
    }

    public void BuyItem(ProductInterface item, int count, Dictionary<string, string> datas, Action<JSONNode> callback)
    {
        BuyItem(item, count, datas, callback, false);
    }

    /// <summary>
    /// Keeps the full bag and resource checks by passing false for both IsBuyFree and
    /// IsIgnoreCheckForBag.
    /// </summary>
    public void BuyItem(ProductInterface item, int count, Dictionary<string, string> datas, Action<JSONNode> callback, bool IsPlaySound)
    {
        BuyItem(item, count, datas, callback, false, false, IsPlaySound);
    }

    /// <summary>
    /// Runs three gates in order: product lock, then resource (skipped when IsBuyFree), then bag
    /// space (skipped when IsIgnoreCheckForBag). If any gate fails, the method returns without
    /// calling callback; the resource and bag checks show their own popups.
    /// </summary>
    public void BuyItem(ProductInterface item, int count, Dictionary<string, string> datas, Action<JSONNode> callback, bool IsBuyFree, bool IsIgnoreCheckForBag, bool IsPlaySound)
    {
		if (!item.IsProductLock(true))
		{
			if (IsBuyFree || checkForResource(item.ProductBuyType, item.ProductBuyPrice * count, true))
			{
				bool IsIapObj = false;

				switch (item.ProductBuyType)
				{
					case Item.ENUM_ITEM_BUY_TYPE.MONEY:
						IsIapObj = true;
						break;
				}

				// A MONEY product that passes the gates is not sent to the server here; callback
				// receives null instead.
				if (IsIgnoreCheckForBag || CheckForBag(item, count))
				{
					if (!IsIapObj)
					{
						string url = null;

						if (item.ProductBuyType == Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN)
						{
							url = "game_guild/guild_buy_item.php";
						}
						else
						{
							// Pull products go to the summon endpoint unless they are limited
							// items, which use the regular shop endpoint like every other type.
							switch (item.ProductTypeString)
							{
								case "CREATURE_PULL":
								case "EQUIP_PULL":
									if (item.ProductIsLimit)
									{
										url = "game_shop/item_buy_shop.php";
										break;
									}
									else
									{
										url = "game_shop/item_summon_shop_new.php";
										break;
									}
								default:
									url = "game_shop/item_buy_shop.php";
									break;
							}
						}

						// The caller's dictionary is filled in place, so it must not already hold
						// these keys, because Dictionary.Add throws on a duplicate key.
						if (datas == null)
							datas = new Dictionary<string, string>();

						datas.Add("item_no", item.ProductTag(ENUM_PRODUCT_ACTION_TYPE.BUY).ToString());
						datas.Add("item_count", count.ToString());
						datas.Add("shop_no", item.ShopNo.ToString());
						datas.Add("item_type", item.ProductTypeString);

						string EventType = "NORMAL";
						// The exact-type check means only Item_ShopResource itself, not a
						// subclass, can mark the purchase as an event purchase.
						if (item.GetType() == typeof(Item_ShopResource))
						{
							Item_ShopResource shopItem = item as Item_ShopResource;
							if (shopItem.IsEnableEvent)
								EventType = "EVENT";
						}

						datas.Add("event_type", EventType);

                        if (IsPlaySound)
							SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_pay_money");

						SingleInstance<NetworkManager>.Instance.requestApi(url, datas, callback, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);

					}
					else
						callback(null);
				}
			}
		}
    }

    /// <summary>
    /// A price of 0 always passes, and MONEY always passes because store purchases are paid outside
    /// the game. Any other type is looked up in ResourceLeakCallback when short, so initDB must
    /// have run and the type must have an entry.
    /// </summary>
    public bool checkForResource(Item.ENUM_ITEM_BUY_TYPE BuyType, float price, bool IsMessage = true)
    {
        if (price == 0)
            return true;

        if (BuyType != Item.ENUM_ITEM_BUY_TYPE.MONEY)
        {
            if (Player.getResourceValue(BuyType) < price)
            {
                if (IsMessage)
                {
                    Popup_Guide Popup = PopupInstance<Popup_Guide>.Show();
                    Popup.setMessage(ResourceLeakCallback[BuyType].Message, ResourceLeakCallback[BuyType].BtnData);                    
                }
                return false;
            }
        }
        return true;
    }

	/// <summary>
	/// Integer division gives how many whole purchases the balance covers; for example, 250 at
	/// price 100 gives 2. A price of 0 returns int.MaxValue instead of dividing.
	/// </summary>
	public int howNumCanUseFromPrice(Item.ENUM_ITEM_BUY_TYPE BuyType, int price)
	{
		if(price == 0)
			return int.MaxValue;

		int item = Player.getResourceValue(BuyType);
		int count = item / price;
		return count;
	}

    /// <summary>
    /// Only creatures and items are checked for bag space; every other common type passes.
    /// </summary>
    public bool CheckForBagForCommonObj(CommonObj item, int count)
    {
        switch (item.Type)
        {
            case CommonObj.ENUM_COMMON_TYPE.CREATURE:
                return CheckForBag(item as Creature, count);
            case CommonObj.ENUM_COMMON_TYPE.ITEM:
                return CheckForBag(item as Item, count);
        }

        return true;
    }

    /// <summary>
    /// Only the four listed product strings are checked, and any other string passes. A full bag
    /// shows one message popup and returns false.
    /// </summary>
    public bool CheckForBagForString(string ItemString, int count)
    {
        string Message = null;
        switch (ItemString)
        {
            case "EQUIP" :
            case "EQUIP_PULL":
                if (!IsBagEquipCount(count))
                    Message = SingleInstance<StringManager>.Instance.getString("MessageEquipFull");
                break;
            case "CREATURE":
            case "CREATURE_PULL":
                if (!IsBagCreatureCount(count))
                    Message = SingleInstance<StringManager>.Instance.getString("MessageCreatureFull");
                break;
        }

        bool Result = string.IsNullOrEmpty(Message);
        if (!Result)
            PopupInstance<Popup_Message>.Show().setMessage(Message, null);
        return Result;
    }

    public bool CheckForBag(ProductInterface item, int count)
    {
        return CheckForBagForString(item.ProductTypeString, count);
    }

    /// <summary>
    /// StageData[MainNo] holds the furthest level at index 1 and the sub stage at index 0. A stage
    /// counts as cleared when the stored level is higher, or equal with a higher sub number. With
    /// stored level 2 and sub 5, the call (2, MainNo, 4) is true and (2, MainNo, 5) is false.
    /// </summary>
    public bool IsClearStage(int Level, int MainNo, int SubNo)
    {
        return Player.StageData.ContainsKey(MainNo) &&
            ((Player.StageData[MainNo][1] > Level) || ((Player.StageData[MainNo][1] == Level) && (Player.StageData[MainNo][0] > SubNo)));
    }

    public void Visit(int UserNo)
    {
        Dictionary<string, string> value = new Dictionary<string, string>();
        value.Add("friend_no", UserNo.ToString());

        SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_visit.php", value, responseVisit, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
    }

    /// <summary>
    /// VisitPlayer is replaced and the friend lobby opened only when the reply has a "visit" node;
    /// otherwise nothing changes.
    /// </summary>
    private void responseVisit(JSONNode data)
    {
        if (data["visit"] != null)
        {
            MonoSingleInstance<AccountManager>.Instance.VisitPlayer = new User();
            MonoSingleInstance<AccountManager>.Instance.VisitPlayer.setJsonData(data["visit"]);
            Scene.ShowScene("FriendLobbyScene", true, false, -1);
        }
    }

    /// <summary>
    /// Queues every pending clear into one popup, then empties the list so each clear is animated
    /// only once. Returns whether a popup was shown.
    /// </summary>
    public bool CallClearQuestList(Action ExitCallback = null)
    {
        if (Player.CompleteQuestClearList.Count > 0)
        {            
            Popup_QuestClear Popup = PopupInstance<Popup_QuestClear>.Show();
            Popup.exitCallback = ExitCallback;
            for (int Count = 0; Count < Player.CompleteQuestClearList.Count; Count++)
            {
                Popup.StartAnimation(Player.CompleteQuestClearList[Count].Type, Player.CompleteQuestClearList[Count].ClearName, 
                    Player.CompleteQuestClearList[Count].BundleName, Player.CompleteQuestClearList[Count].SpriteName);
            }

            Player.CompleteQuestClearList.Clear();

            return true;
        }

        return false;
    }
        
    /// <summary>
    /// Opens one popup per banner enabled for ViewType: package banners first, then image banners,
    /// each prefab loaded at most once. Only the first popup created gets Callback as its exit
    /// callback, and the method returns false when none was shown.
    /// </summary>
    public bool ShowBanner(Banner.ENUM_VIEW_TYPE ViewType, Action Callback = null)
    {
        Common_Popup ResultPopup = null;
        GameObject PackagePrefab = null;
        for (int Count = 0; Count < Player.PackageBannerList.Count; Count++)
        {
            if (Player.PackageBannerList[Count].IsEnableView(ViewType))
            {
                if (PackagePrefab == null)
                {
                    PackagePrefab = Resources.Load("Prefabs/UI/Popup/Popup_Banner/Popup_BannerPackage") as GameObject;
                }
                Popup_BannerPakcage Popup = SingleInstance<PopupManager>.Instance.addPopup(PackagePrefab, true, true, false).GetComponent<Popup_BannerPakcage>();
                Popup.Package = Player.PackageBannerList[Count];
                if (ResultPopup == null)
                    ResultPopup = Popup;
            }
        }

        GameObject ImagePrefab = null;
        for (int Count = 0; Count < Player.ImageBannerList.Count; Count++)
        {
            if (Player.ImageBannerList[Count].IsEnableView(ViewType))
            {
                if (ImagePrefab == null)
                {
                    ImagePrefab = Resources.Load("Prefabs/UI/Popup/Popup_Banner/Popup_BannerImage") as GameObject;
                }
                Popup_BannerImage Popup = SingleInstance<PopupManager>.Instance.addPopup(ImagePrefab, true, true, false).GetComponent<Popup_BannerImage>();
                Popup.Image = Player.ImageBannerList[Count];
                if (ResultPopup == null)
                    ResultPopup = Popup;
            }
        }

        if (ResultPopup != null)
        {
            ResultPopup.exitCallback = Callback;

            return true;
        }

        return false;
    }




	#endregion



	#region Login


    public void ClearPlayer()
    {
        _Player = null;
    }

    /// <summary>
    /// Clears the current player and stores the key, platform and fail callback so ResponseLogin
    /// can resend the same request on a busy error.
    /// </summary>
    public void RequestLogin(string IDKey, GameManager.ENUM_LOGIN_PLATFORM Platform, Action LoginFailCallback)
	{
        ClearPlayer();
		SaveLoginIdKey = IDKey;
        SavePlatform = Platform;
        _LoginFailCallback = LoginFailCallback;
        
		Dictionary<string, string> data = new Dictionary<string, string>();

        int MailInfoTime = 0;
        // The stored mail update times default to 0 when absent; a stored value must parse as an
        // int, or int.Parse throws.
        string MailInfoUpdatedTime = SingleInstance<ClientDataManager>.Instance.getUserClientData("MailInfoUpdatedTime");
        if (!string.IsNullOrEmpty(MailInfoUpdatedTime))
        {
            MailInfoTime = int.Parse(MailInfoUpdatedTime);
        }

        int FlexibleMailInfoTime = 0;
        string FlexibleMailInfoUpdatedTime = SingleInstance<ClientDataManager>.Instance.getUserClientData("FlexibleMailInfoUpdatedTime");
        if (!string.IsNullOrEmpty(FlexibleMailInfoUpdatedTime))
        {
            FlexibleMailInfoTime = int.Parse(FlexibleMailInfoUpdatedTime);
        }         

        data.Add("mail_info_time", MailInfoTime.ToString());
        data.Add("flexible_mail_info_time", FlexibleMailInfoTime.ToString());
        data.Add("user_key", IDKey);
        data.Add("user_type", ((int)Platform).ToString());
        data.Add("user_device", SystemInfo.deviceModel);
        data.Add("user_rooting", Selberix.PLSecurity.isRootingStatus() == false ? "0" : "1");

        // Marks the bag as loading for the duration of the login request; the success branch of
        // ResponseLogin resets it.
        MonoSingleInstance<AccountManager>.Instance.Player.Bag.IsLoginProcess = true;
		SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_login_v2.php", data, ResponseLogin, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

    private void ResponseLogin(JSONNode data)
    {
        if (data["error"] != null)
        {
            //계정정보 틀림
            if (data["error"].Value == "busy_connect") //server error handle
            {
                // A "busy_connect" error resends the login with the saved values with no retry
                // limit; any other error goes to the fail callback when one was given.
                RequestLogin(SaveLoginIdKey, SavePlatform, _LoginFailCallback);
            }
            else
            {
                if (_LoginFailCallback != null)
                {
                    _LoginFailCallback();
                }
            }
        }
        else
        {
            // The success popup text follows GameManager.LoginType, not the platform passed to
            // RequestLogin, and an unlisted type leaves the text unset.
            Popup_LoginPlatform PopupLoginPlatform = PopupInstance<Popup_LoginPlatform>.Show();

            switch (SingleInstance<GameManager>.Instance.LoginType)
            {
                case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
                    PopupLoginPlatform.setText(SingleInstance<StringManager>.Instance.getString("PlatFormLoginAndroid"));
                    break;
                case GameManager.ENUM_LOGIN_PLATFORM.IOS:
                    PopupLoginPlatform.setText(SingleInstance<StringManager>.Instance.getString("PlatFormLoginOS"));
                    break;
                case GameManager.ENUM_LOGIN_PLATFORM.FACEBOOK:
                    PopupLoginPlatform.setText(SingleInstance<StringManager>.Instance.getString("PlatFormLoginFaceBook"));
                    break;
                case GameManager.ENUM_LOGIN_PLATFORM.GUEST:
                    PopupLoginPlatform.setText(SingleInstance<StringManager>.Instance.getString("PlatFormLoginGuest"));
                    break;
            }

            // The rest of the login sequence only continues once the player closes this popup.
            PopupLoginPlatform.exitCallback = RequestBannerImage;

            MonoSingleInstance<AccountManager>.Instance.Player.Bag.IsLoginProcess = false;

            SmartBeat.SmartBeat.setUserId(MonoSingleInstance<AccountManager>.Instance.UserNo.ToString());
        }
    }

    /// <summary>
    /// Shows the scene loading popup, then downloads images for every image banner followed by
    /// every package banner before the summon banners are requested.
    /// </summary>
    private void RequestBannerImage()
    {
        PopupInstance<Popup_SceneLoading>.Show().StartSceneLoad(-1);
        List<BannerParent> BannerList = new List<BannerParent>();
        for (int Count = 0; Count < MonoSingleInstance<AccountManager>.Instance.Player.ImageBannerList.Count; Count++)
        {
            BannerList.Add(MonoSingleInstance<AccountManager>.Instance.Player.ImageBannerList[Count]);            
        }
        for (int Count = 0; Count < MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerList.Count; Count++)
        {
            BannerList.Add(MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerList[Count]);            
        }

        SingleInstance<GameManager>.Instance.DownloadBannerImage(BannerList, "BannerImage", ResponseBannerImage);
    }

    private void ResponseBannerImage()
    {  
        Summon.RequestBanner(SummonData.SummonList, ResponseSummonBannerImage);
    }

    private void ResponseSummonBannerImage()
    {
        StartCoroutine(RequestAsyncBundle());
    }

    /// <summary>
    /// Waits five frames before preloading. Then each line of the three cached lists (atlases,
    /// Spine data, audio) is requested from the bundle manager with no callback, and Login runs
    /// after all lines have been issued.
    /// </summary>
    private IEnumerator RequestAsyncBundle()
    {
        int Count = 0;
        while (Count < 5)
        {
            Count++;
            yield return null;
        }

        SingleInstance<PlayGameManager>.Instance.SetPreloadUserResource();
        
        {
            TextAsset InputTextAsset = Resources.Load("UI/CachedResource") as TextAsset;
            ByteReader Reader = new ByteReader(InputTextAsset);
            while(Reader.canRead)
            {
                string Path = Reader.ReadLine();
                MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(Path, null, false);
            }
        }

        {
            TextAsset InputTextAsset = Resources.Load("UI/CachedSpine") as TextAsset;
            ByteReader Reader = new ByteReader(InputTextAsset);
            while(Reader.canRead)
            {
                string Path = Reader.ReadLine();
                MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(Path, null, false);
            }
        }
        

        {
            TextAsset InputTextAsset = Resources.Load("UI/CachedSound") as TextAsset;
            ByteReader Reader = new ByteReader(InputTextAsset);
            while(Reader.canRead)
            {
                string Path = Reader.ReadLine();
                MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(Path, null, false);
            }
        }
        

		Login();
    }

    private void Login()
	{
        StartCoroutine(LoginRoutine());
	}

    /// <summary>
    /// After a 0.1 second delay, sets the flag that IsLogin reports once, then hands control to
    /// Scene.LogIn.
    /// </summary>
    private IEnumerator LoginRoutine()
    {
        yield return new WaitForSeconds(0.1f);
        _IsLogin = true;
        Scene.LogIn();        
    }


	#endregion

    /// <summary>
    /// Checks the stage cost in its own currency, then the buff cost in gold, then free creature
    /// and equip slots. A bag exactly at its cap fails here, since entering needs room for at least
    /// one more; each failure shows its own popup.
    /// </summary>
    public bool CheckResourceEnterStage(Item.ENUM_ITEM_BUY_TYPE type, int price, int buffprice)
	{
		if(!MonoSingleInstance<AccountManager>.Instance.checkForResource(type, price, true))
			return false;

		if(!MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, buffprice, true))
			return false;

		if(MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax)
		{
			PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.CREATURE, null);
			return false;
		}

		if((MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax))
		{
			PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.EQUIP, null);
			return false;
		}

		return true;
	}
}
