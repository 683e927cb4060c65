/*
 * Two classes make up a shop that sells items for the recycle currency. Cell_RecycleShopItem fills
 * in its widgets whenever a RecycleShopItem is assigned to ShopItem. Popup_RecycleShop picks a
 * shop type from its tabs (equip pull, material recipe, buff ticket). For recipes it also filters
 * by three equip-type check buttons, then shows the matches in an UltimateScroll through
 * getItemCount and setItemCell. A cell click opens a confirm dialog with a count. The purchase
 * request is sent only if the player has enough recycle currency, and the list is refreshed when
 * the reply arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Cell_RecycleShopItem : Common_Init {
	
	[SerializeField]
	private UILabel ItemNameLabel;
	
	[SerializeField]
	private CommonPrice ItemPrice;
	
	[SerializeField]
	private UISprite disableDim;
	public UIButton Button; 
	
	[SerializeField]
	private UISprite ItemSprite;
	
	[SerializeField]
	private UISprite BgSprite;
	
	[SerializeField]
	private UISprite LockSprite;
	
	[SerializeField]
	private UISprite typeSprite;
	
	
	
	private RecycleShopItem _ShopItem;
	/// <summary>
	/// Assigning null leaves the widgets as they were; any other value redraws the whole cell.
	/// </summary>
	public RecycleShopItem ShopItem {
		get {
			return _ShopItem;
		}
		set {
			_ShopItem = value;

			if(_ShopItem != null) {

				// Recipes show a half-scale type icon taken from the first creature type that can
				// equip the recipe's combine target.
				if(_ShopItem.TargetItem.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE) {
					
					typeSprite.cachedGameObject.SetActive(true);
					
					typeSprite.spriteName = Creature.getTypeSpriteNameWithType((_ShopItem.TargetItem as Recipe).Parent.CombineTarget.EquipEnableCreatureType[0]);
					typeSprite.MakePixelPerfect();
					typeSprite.cachedTransform.localScale = new Vector3(0.5f,0.5f,1f);
				} else {
					typeSprite.cachedGameObject.SetActive(false);
				}
				

				SingleInstance<GameManager>.Instance.setItemImage(ItemSprite, _ShopItem.TargetItem);
				ItemNameLabel.text = _ShopItem.TargetItem.ItemName;

				ItemPrice.setPrice(_ShopItem.Price, _ShopItem.ItemBuyType);

				// The background atlas name comes from rarity, for example rarity 3 gives
				// UI_MysticShop_Rarity3_Atlas; the same string is used as both bundle name and
				// object name.
				string rareName = CommonNew.StrBuilder.AppendFormat("UI_MysticShop_Rarity{0}_Atlas", _ShopItem.TargetItem.ItemRarity).ToString();

				BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(rareName, rareName);

				// With IsEnable false the dim and lock are hidden and the button stays clickable
				// for every item.
				bool IsEnable = false;
				
				disableDim.cachedGameObject.SetActive(IsEnable);
				
				LockSprite.cachedGameObject.SetActive(IsEnable);
				
				Button.isEnabled = !IsEnable;
			}
		}
	}
}

public class Popup_RecycleShop : PopupInstance<Popup_RecycleShop> {
	
	/// <summary>
	/// Static settings that the popup base class reads for this popup type.
	/// </summary>
	static Popup_RecycleShop () {
		
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		
		_PopupName = "Prefabs/UI/Popup/Popup_RecycleShop/Popup_RecycleShop";
	}
	
	public UIPanel NaviPanel;
	
	[SerializeField]
	private UltimateScroll ShopScroll;
	
	[SerializeField]
	private UIGrid grid;
	
	[SerializeField]
	private UIWidget checkButtonContainer;
	
	/// <summary>
	/// Filled in onStart with three buttons for WEAPON, ARMOR and ACC; only the recipe tab reads
	/// them.
	/// </summary>
	private List<Cell_EquipTypeCheckButton> checkButtonList;
	
	private TabList Tabs;
	
	private List<RecycleShopItem> ShopItemList;
	
	private List<Cell_RecycleShopItem> ShopItemCellList;
	
	/// <summary>
	/// Overwritten by the first tab click, which picks the first visible tab.
	/// </summary>
	private Item.ENUM_ITEM_TYPE shopType = Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE;
	
	private RecycleShopItem purchaseItem;
	
	private Popup_Confirm popupConfirm;
	
	protected override void onInit () {
		base.onInit();
		
		checkButtonList = new List<Cell_EquipTypeCheckButton>();
		
		Tabs = new TabList();
		
		// With SwitchType NONE, onClickEvent is used here only to turn a button into its index.
		Tabs.SwitchType = TabList.ENUM_TABLIST_SWITCH.NONE;
		
		// Tab order follows the buttons' order under the grid, and onClickTab maps index 0, 1, 2
		// to equip pull, recipe and buff ticket.
		UIButton[] BtnObjs = grid.GetComponentsInChildren<UIButton>();
		for(int i = 0; i < BtnObjs.Length; i++) {
			Tabs.AddTab(BtnObjs[i]);
			
			EventDelegate del = new EventDelegate();
			del.Set(this, "onClickTab");
			del.parameters[0].value = BtnObjs[i];
			BtnObjs[i].onClick.Add(del);

			// Stack Ticket Rebuild A : It need opening rule for recycle ticket.
			if(i == 0) {
				// The first tab is shown only when the RECYCLE_SHOP_SUMMON_TICKET content is open.
				BtnObjs[i].cachedGameObject.SetActive(SingleInstance<ClientDataManager>.Instance.IsContentOpen("RECYCLE_SHOP_SUMMON_TICKET"));
			}
		}
		
		grid.Reposition();
	}
	
	protected override void onStart () {
		base.onStart ();

		// Creates the check buttons in a row at x = -506, -356 and -206 and y = 283, all
		// unchecked. Any toggle calls onClickClassCheckButton, which rebuilds the list.
		for(int i = 0; i < 3; i++) {
			
			GameObject loadResource = Resources.Load<GameObject>("Prefabs/UI/Popup/Common/Cell_EquipTypeCheckButton");
			Cell_EquipTypeCheckButton checkButton = NGUITools.AddChild(checkButtonContainer.cachedGameObject, loadResource).GetComponent<Cell_EquipTypeCheckButton>();
			
			checkButton.callback = onClickClassCheckButton;
			switch(i) {
			case 0:
				checkButton.type = Equip.ENUM_EQUIP_TYPE.WEAPON;
				break;
				
			case 1:
				checkButton.type = Equip.ENUM_EQUIP_TYPE.ARMOR;
				break;
				
			case 2:
				checkButton.type = Equip.ENUM_EQUIP_TYPE.ACC;
				break;
			}
			
			checkButton.cachedTransform.localPosition = new Vector3(-506f + i * 150f, 283f, 0);
			checkButton.isCheck = false;
			checkButtonList.Add(checkButton);
		}
		
		clickFirstTab();
	}
	
	protected override void onClickExit () {
		
		base.onClickExit();

		// Unchecks every filter so the next opening lists all equip types.
		for(int i = 0; i < checkButtonList.Count; i++) {
			checkButtonList[i].isCheck = false;
		}
	}
	
	/// <summary>
	/// Clicks the first active tab; when the first tab is hidden, the recipe tab becomes the
	/// default.
	/// </summary>
	private void clickFirstTab() {
		for(int i = 0; i < Tabs.Tabs.Count; i++) {
			UIButton nowButton = Tabs.Tabs[i];
			if(nowButton.cachedGameObject.activeSelf) {
				onClickTab(nowButton);
				break;
			}
		}
	}

	public void onClickTab(UIButton button) {
		
		int Index = Tabs.onClickEvent(button);
		
		// Only the recipe tab shows the check buttons and lowers the scroll to y = -22 to make
		// room for them; the other tabs put it back at y = 0. An index above 2 keeps the previous
		// shopType.
		switch(Index) {
		case 0: // Equip
			shopType = Item.ENUM_ITEM_TYPE.EQUIP_PULL;
			
			checkButtonContainer.cachedGameObject.SetActive(false);
			
			Vector3 equipPos = ShopScroll.cachedTransform.localPosition;
			
			equipPos.y = 0;
			
			ShopScroll.cachedTransform.localPosition = equipPos;
			break;
			
		case 1: // Meterial
			shopType = Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE;
			
			checkButtonContainer.cachedGameObject.SetActive(true);
			
			Vector3 materialPos = ShopScroll.cachedTransform.localPosition;
			
			materialPos.y = -22;
			
			ShopScroll.cachedTransform.localPosition = materialPos;
			break;

		case 2: // Buff Ticket
			shopType = Item.ENUM_ITEM_TYPE.BUFF_TICKET;
			
			checkButtonContainer.cachedGameObject.SetActive(false);
			
			Vector3 buffPos = ShopScroll.cachedTransform.localPosition;
			
			buffPos.y = 0;
			
			ShopScroll.cachedTransform.localPosition = buffPos;
			break;
		}
		
		setItemList();
	}
	
	private void onClickClassCheckButton(Equip.ENUM_EQUIP_TYPE type) {
		
		setItemList();
	}

	protected override void UIUpdate () {
		base.UIUpdate();
		
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("RecycleShop"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, false, new Item.ENUM_ITEM_BUY_TYPE[] {
			Item.ENUM_ITEM_BUY_TYPE.GOLD,
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.RECYCLE
		});
		
		clickFirstTab();
		HideUI();
	}
	
	// UIScrollView Callback
	private int getItemCount() {
		if(ShopItemList != null) {
			return ShopItemList.Count;
		}
		return 0;
	}
	
	private void setItemCell(int CellIndex, int index) {
		if(ShopItemList != null) {
			
			Cell_RecycleShopItem targetCell = ShopItemCellList[CellIndex];
			
			targetCell.ShopItem = ShopItemList[index];
		}
	}
	
	private void setItemList(bool IsReposition = true) {
		
		// Recipes are filtered by the checked equip types, and having nothing checked means all
		// three types. Other types are filtered only by item type. FindAll returns a new list each
		// time.
		if(shopType == Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE) {
			List<Equip.ENUM_EQUIP_TYPE> typeList = new List<Equip.ENUM_EQUIP_TYPE>();
			for(int i = 0; i < checkButtonList.Count; i++) {
				if(checkButtonList[i].isCheck) {
					typeList.Add(checkButtonList[i].type);
				}
			}

			if(typeList.Count == 0) {
				typeList.Add(Equip.ENUM_EQUIP_TYPE.ACC);
				typeList.Add(Equip.ENUM_EQUIP_TYPE.ARMOR);
				typeList.Add(Equip.ENUM_EQUIP_TYPE.WEAPON);
			}

			ShopItemList = SingleInstance<ClientDataManager>.Instance.RecycleShopList.RecycleShopList.FindAll(delegate(RecycleShopItem target) { return target.TargetItem.ItemType == shopType && typeList.Contains((target.TargetItem as Recipe).Parent.CombineTarget.EquipType); });
		} else {
			ShopItemList = SingleInstance<ClientDataManager>.Instance.RecycleShopList.RecycleShopList.FindAll(delegate(RecycleShopItem target) { return target.TargetItem.ItemType == shopType; });
		}
		
		// Cells are built once, and each cell's button calls onClickCell with that cell as the
		// argument.
		if(!ShopScroll.IsInit) {
			
			GameObject targetCellResource = Resources.Load("Prefabs/UI/Popup/Popup_RecycleShop/Cell_RecycleShopItem") as GameObject;
			
			ShopItemCellList = ShopScroll.setUltimateScroll<Cell_RecycleShopItem>(targetCellResource, getItemCount, setItemCell);
			
			for(int i=0;i<ShopItemCellList.Count;i++) {
				Cell_RecycleShopItem targetShopCell = ShopItemCellList[i];
				
				EventDelegate del = new EventDelegate();
				
				del.Set(this, "onClickCell");
				del.parameters[0].value = targetShopCell;
				
				targetShopCell.Button.onClick.Add(del);
			}
		}
		
		if(IsReposition) {
			ShopScroll.ResetPosition();
		}
		
		ShopScroll.CallNotiAllCell();
	}
	
	
	private void onClickCell(Cell_RecycleShopItem cell) {
		
		purchaseItem = cell.ShopItem;

		// Integer division gives how many the player can afford, for example 250 recycle at price
		// 100 gives 2. It is raised to at least 1, so the dialog allows 1 even when nothing is
		// affordable.
		int AbleMaxCount = MonoSingleInstance<AccountManager>.Instance.Player.Recycle.Value / (int)cell.ShopItem.Price;

		// Paradox : some case equip can't buy anymore. but it visual max count set 1.
		AbleMaxCount = Mathf.Max(1, AbleMaxCount);
		popupConfirm = PopupInstance<Popup_Confirm>.Show();
		popupConfirm.setPopupConfirmPriceMultiCount(cell.ShopItem.TargetItem.ItemName, Color.white, SingleInstance<StringManager>.Instance.getString("ConfirmBuy"), SingleInstance<StringManager>.Instance.getString("Buy"), confirmBuy, cell.ShopItem.ItemBuyType, cell.ShopItem.Price, 1, true, AbleMaxCount);
	}
	
	private void confirmBuy() {
		
		// The count is read before the dialog reference is dropped. The total cost is checked
		// again here, and a shortfall shows the guide registered for that buy type instead of
		// sending a request.
		int BuyCount = popupConfirm.getCount();
		
		popupConfirm = null;
		
		if(MonoSingleInstance<AccountManager>.Instance.Player.Recycle.Value < purchaseItem.Price * BuyCount) {
			PopupInstance<Popup_Guide>.Show().setMessage(MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[purchaseItem.ItemBuyType].Message, MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[purchaseItem.ItemBuyType].BtnData);
			return;
		}
		
		Dictionary<string, string> request = new Dictionary<string, string>();
		
		request.Add("item_no", purchaseItem.TargetItem.ItemNo.ToString());
		request.Add("recycle_no", purchaseItem.RecycleNo.ToString());
		request.Add("item_count", BuyCount.ToString());
		
		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_buy_recycle.php", request, ResponseBuyResult, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	
	/// <summary>
	/// After the reply, gained items are shown and the list is redrawn without resetting the
	/// scroll.
	/// </summary>
	private void ResponseBuyResult(JSONNode data) {
		MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow();
		
		setItemList(false);
	}
}
