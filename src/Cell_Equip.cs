/*
 * Shows the player's equipment bag as a tabbed, sortable, recycled scroll list where the player
 * can mark items for sale, sell them, extend the bag, open upgrade or option popups and unequip
 * items from creatures. Each activation arms a flag that the next Update turns into one
 * onUpdateView call, which clears the sale selection and replays the current type tab. A tab click
 * filters the bag by equip type into SelectedMyEquipList, a sort click sorts that list, and
 * SetEquipList pushes it into pooled cells through getEquipListCount and setEquipCell.
 * SelectedSellList is the shared sale selection; UpdateSellList derives the price row and Sell
 * button state from it, and server responses reload the list.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Cell_Equip : Common_Init
{
	/// <summary>
	/// Gate for the one-shot refresh: OnEnable sets ON, and the next Update moves it to USING
	/// before calling onUpdateView, so the refresh runs once per enable rather than every frame.
	/// </summary>
	enum E_SWITCH
	{
		ON,
		FALSE,
		USING
	}

	private E_SWITCH eSwitch = E_SWITCH.FALSE;

	/// <summary>
	/// Builds the tab group, reads the bag-size cap and the stage number that unlocks extension
	/// from client data, adds the sort tab prefab and wires the buttons to their handlers by method
	/// name. int.Parse throws if either client data value is not an integer.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		this.SelectedSellList = new List<Equip>();
		this.EquipTypeTab = new TabList();
		this.EquipTypeTab.AddTab(this.WeaponTab);
		this.EquipTypeTab.AddTab(this.ArmorTab);
		this.EquipTypeTab.AddTab(this.AccTab);
		this.ExtendBagMax = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipBagMax"));
		GameObject gobj = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
		this.SortTabObj = NGUITools.AddChild(base.cachedGameObject, gobj).GetComponent<SortTab>();
		this.SortTabObj.cachedTransform.localPosition = new Vector3(573f, 292f, 0f);
		// NGUI EventDelegate binds by method name; parameters[0] carries the tab button, so one
		// handler serves all three tabs.
		EventDelegate eventDelegate = new EventDelegate(this, "onClickTypeTab");
		eventDelegate.parameters[0].value = this.WeaponTab;
		this.WeaponTab.onClick.Add(eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate(this, "onClickTypeTab");
		eventDelegate2.parameters[0].value = this.ArmorTab;
		this.ArmorTab.onClick.Add(eventDelegate2);
		EventDelegate eventDelegate3 = new EventDelegate(this, "onClickTypeTab");
		eventDelegate3.parameters[0].value = this.AccTab;
		this.AccTab.onClick.Add(eventDelegate3);
		EventDelegate eventDelegate4 = new EventDelegate(this, "onClickExtend");
		this.EquipExtendBtn.onClick.Add(eventDelegate4);
		EventDelegate eventDelegate5 = new EventDelegate(this, "onClickSell");
		this.SellBtn.onClick.Add(eventDelegate5);
		EventDelegate eventDelegate6 = new EventDelegate(this, "onClickAllSell");
		this.AllSellBtn.onClick.Add(eventDelegate6);
		this.EquipTypeTab.AddTab(this.WeaponTab);
		this.EquipTypeTab.AddTab(this.ArmorTab);
		this.EquipTypeTab.AddTab(this.AccTab);
		this.ExtendStageNo = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BagExtendStage"));
	}

	/// <summary>
	/// onClickSortTab casts the sort tab's selected index straight to ENUM_EQUIP_SORT_TYPE, so the
	/// order of these entries must follow that enum's order.
	/// </summary>
	protected override void onStart()
	{
		base.onStart();
		this.SortTabObj.AddSortData(new SortTab.SortData[]
		{
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), new Action(this.onClickSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), new Action(this.onClickSortTab))
		});
	}


	/// <summary>
	/// Drops any sale selection, hides the sort tab and reruns the current type tab, which
	/// refilters, sorts, rebinds cells and refreshes the price row. The cast assumes each
	/// ENUM_EQUIP_TYPE value equals its tab's position in EquipTypeTab.Tabs.
	/// </summary>
	public void onUpdateView()
	{
		this.SelectedSellList.Clear();
		this.SortTabObj.Hide();
		this.onClickTypeTab(this.EquipTypeTab.Tabs[(int)this.SelectedEquipType]);
	}

	public void ClearView()
	{
		this.SelectedSellList.Clear();
		this.UpdateSellList();
	}

	/// <summary>
	/// Shows the price row only when something is selected and mirrors that in the Sell button,
	/// which is half transparent and disabled when nothing is selected. The price is rarity times
	/// the RaritySellPrice client value, summed over the selection; with a value of 100, items of
	/// rarity 3 and 5 give 800 gold.
	/// </summary>
	private void UpdateSellList()
	{
		this.EquipSellPrice.gameObject.SetActive(this.SelectedSellList.Count > 0);
		this.SellBtn.BtnSprite.alpha = ((!this.EquipSellPrice.gameObject.activeSelf) ? 0.5f : 1f);
		this.SellBtn.isEnabled = this.EquipSellPrice.gameObject.activeSelf;
		if (this.EquipSellPrice.gameObject.activeSelf)
		{
			int num = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));
			int num2 = 0;
			for (int i = 0; i < this.SelectedSellList.Count; i++)
			{
				num2 += this.SelectedSellList[i].ItemRarity * num;
			}
			this.EquipSellPrice.setPrice(num2, Item.ENUM_ITEM_BUY_TYPE.GOLD, false);
		}
	}

	/// <summary>
	/// TabList.onClickEvent returns the clicked tab's index, which is taken as the equip type.
	/// FindAll builds a new list, so later sorting or tutorial inserts leave the bag's own list
	/// untouched.
	/// </summary>
	private void onClickTypeTab(UIButton button)
	{
		this.SelectedEquipType = (Equip.ENUM_EQUIP_TYPE)this.EquipTypeTab.onClickEvent(button);
		this.SelectedMyEquipList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.FindAll((Equip target) => target.EquipType == this.SelectedEquipType);
		this.onClickSortTab();
	}

	/// <summary>
	/// Reads the sort choice and sorts the filtered list, then rebinds the cells with the scroll
	/// reset to the top and clears the sale selection, so switching tab or sort never keeps earlier
	/// marks.
	/// </summary>
	private void onClickSortTab()
	{
		this.SelectedSortType = (UserBag.ENUM_EQUIP_SORT_TYPE)this.SortTabObj.SelectedIndex;
		UserBag.EquipSort(this.SelectedSortType, this.SelectedMyEquipList);
		//튜토리얼일 때 재료 장비를 추가
		if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(TutorialManager.eTutorialID.EQUIP_UPGRADE))
		{
			// The tutorial item is inserted after sorting so it stays at the head of the list and
			// shows as the first cell.
			SimpleJSON.JSONNode tutorialTargetData = SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData;

			Equip userEquip = SingleInstance<GameManager>.Instance.makeItem(tutorialTargetData["item_no"].AsInt) as Equip;
			userEquip.setTutorialEquip(tutorialTargetData["main_value_index"].AsInt, 
										tutorialTargetData["sub_option_index"].AsInt, 
										tutorialTargetData["sub_value_index"].AsInt);
			this.SelectedMyEquipList.Insert(0, userEquip);
		}

		this.SetEquipList(true);
		this.ClearView();
	}

	/// <summary>
	/// Extension needs two checks before the purchase popup opens: StageData must contain
	/// ExtendStageNo, and EquipMax must still be below ExtendBagMax. Either failure shows a message
	/// and stops.
	/// </summary>
	private void onClickExtend()
	{
		Dictionary<int, List<int>> stageData = MonoSingleInstance<AccountManager>.Instance.Player.StageData;
		if (!stageData.ContainsKey(this.ExtendStageNo))
		{
			PopupInstance<Popup_Message>.Show().setMessage(string.Format(SingleInstance<StringManager>.Instance.getString("MessageBagExtend"), this.ExtendStageNo), null);
			return;
		}
		if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax >= this.ExtendBagMax)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipBagMaxMessage"), null);
			return;
		}
		Popup_Confirm confirmPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
		Item equipExtendItem = SingleInstance<ClientDataManager>.Instance.EquipExtendItem;
		confirmPopup.setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, equipExtendItem, 1, null, false, 1000);
	}

	/// <summary>
	/// Accessories cannot be upgraded. Other equipment opens the upgrade popup only while Upgrade
	/// is below Equip.MaxUpgrade; otherwise a max-level message is shown.
	/// </summary>
	private void onClickMyEquipUpgrade(Cell_EquipInfo cell)
	{
		if (cell.UserEquip.EquipType != Equip.ENUM_EQUIP_TYPE.ACC)
		{
			if (cell.UserEquip.Upgrade < Equip.MaxUpgrade)
			{
				PopupInstance<Popup_EquipUpgrade>.Show().UserUpgradeEquip = cell.UserEquip;
				return;
			}
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeMax"), null);
			return;
		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeAccError"), null);
		}
	}

	/// <summary>
	/// Toggles the cell's sale mark and keeps SelectedSellList in step with it, then recomputes the
	/// price and button state. Marks are kept by Equip object, so setEquipCell can restore them
	/// when cells are recycled.
	/// </summary>
	private void onClickMyEquipSell(Cell_EquipInfo cell)
	{
		cell.IsSell = !cell.IsSell;
		if (cell.IsSell)
		{
			this.SelectedSellList.Add(cell.UserEquip);
		}
		else
		{
			this.SelectedSellList.Remove(cell.UserEquip);
		}
		this.UpdateSellList();
	}

	/// <summary>
	/// Asks for confirmation, showing the selection count and the price UpdateSellList last set;
	/// only the confirm action sends the sale request.
	/// </summary>
	private void onClickSell()
	{
		PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(null, Color.white, string.Format(SingleInstance<StringManager>.Instance.getString("EquipAllSellComment"), this.SelectedSellList.Count), SingleInstance<StringManager>.Instance.getString("Sell"), new Action(this.RequestEquipSell), Item.ENUM_ITEM_BUY_TYPE.GOLD, this.EquipSellPrice._price, 1);
	}

	private void onClickAllSell()
	{
		PopupInstance<Popup_EquipSell>.Show();
	}

	private void onClickEquipOptionChange(Cell_EquipInfo cell)
	{
		PopupInstance<Popup_EquipOptionReset>.Show().UserEquip = cell.UserEquip;
	}

	/// <summary>
	/// Sends one request for the whole selection: each item's sell product tag goes into a JSON
	/// array, and the item type comes from the first selected item. Indexing [0] needs a non-empty
	/// selection, which holds because the Sell button is disabled when nothing is marked.
	/// </summary>
	private void RequestEquipSell()
	{
		SimpleJSON.JSONArray jsonarray = new SimpleJSON.JSONArray();
		for (int i = 0; i < this.SelectedSellList.Count; i++)
		{
			jsonarray.Add(null, this.SelectedSellList[i].ProductTag(ENUM_PRODUCT_ACTION_TYPE.SELL).ToString());
		}
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_pay_money", false, 1f);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("item_no", jsonarray.ToString());
		dictionary.Add("item_type", this.SelectedSellList[0].ProductTypeString);
		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_sell_shop.php", dictionary, new Action<JSONNode>(this.ResponseEquipSell), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	/// <summary>
	/// Once the server answers, the selection is dropped and the current tab is replayed, so the
	/// list is rebuilt from the bag's current contents.
	/// </summary>
	private void ResponseEquipSell(JSONNode data)
	{
		this.SelectedSellList.Clear();
		this.UpdateSellList();
		this.onClickTypeTab(this.EquipTypeTab.Tabs[(int)this.SelectedEquipType]);
	}

	/// <summary>
	/// On first use this creates the pooled scroll cells and binds each cell's four buttons,
	/// passing the cell itself as the parameter; later calls skip that step. IsReset false keeps
	/// the scroll position. Every visible cell is then rebound, and the label counts all equipment
	/// in the bag against EquipMax, not only the current tab.
	/// </summary>
	protected void SetEquipList(bool IsReset = true)
	{
		if (!this.MyEquipScroll.IsInit)
		{
			GameObject gobj = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_EquipInfo") as GameObject;
			// The scroll keeps a fixed pool of cells. It asks getEquipListCount for the list
			// length and calls setEquipCell to fill pooled cell CellIndex with list item index.
			this.EquipInfoList = this.MyEquipScroll.setUltimateScroll<Cell_EquipInfo>(gobj, new UltimateScroll.OnListCount(this.getEquipListCount), new UltimateScroll.OnListNotification(this.setEquipCell));
			for (int i = 0; i < this.EquipInfoList.Count; i++)
			{
				Cell_EquipInfo cell_EquipInfo = this.EquipInfoList[i];
				EventDelegate eventDelegate = new EventDelegate(this, "onClickMyEquipUpgrade");
				eventDelegate.parameters[0].obj = cell_EquipInfo;
				cell_EquipInfo.EquipUpgradeBtn.onClick.Add(eventDelegate);
				EventDelegate eventDelegate2 = new EventDelegate(this, "onClickMyEquipSell");
				eventDelegate2.parameters[0].obj = cell_EquipInfo;
				cell_EquipInfo.EquipSellBtn.onClick.Add(eventDelegate2);
				EventDelegate eventDelegate3 = new EventDelegate(this, "onClickEquipOptionChange");
				eventDelegate3.parameters[0].obj = cell_EquipInfo;
				cell_EquipInfo.EquipOptionChangeBtn.onClick.Add(eventDelegate3);
				EventDelegate eventDelegate4 = new EventDelegate(this, "onClickEquipClear");
				eventDelegate4.parameters[0].obj = cell_EquipInfo;
				cell_EquipInfo.CreatureEquippedInfo.Button.onClick.Add(eventDelegate4);
			}
		}
		if (IsReset)
		{
			this.MyEquipScroll.ResetPosition(0);
		}
		this.MyEquipScroll.CallNotiAllCell();
		this.EquipCountLabel.text = string.Format("{0}/{1}", MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Count, MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax);
	}

	private int getEquipListCount()
	{
		if (this.SelectedMyEquipList != null)
		{
			return this.SelectedMyEquipList.Count;
		}
		return 0;
	}

	private void setEquipCell(int CellIndex, int index)
	{
		if (this.SelectedMyEquipList != null)
		{
			// IsSell is recomputed on every bind because a pooled cell may now show a different
			// item than when it was marked.
			this.EquipInfoList[CellIndex].UserEquip = this.SelectedMyEquipList[index];
			this.EquipInfoList[CellIndex].IsSell = (this.SelectedSellList.IndexOf(this.EquipInfoList[CellIndex].UserEquip) >= 0);
		}
	}

	private void onClickEquipClear(Cell_EquipInfo cell)
	{
		// Stored because the confirm callback takes no parameters; ResponseClickClear reads the
		// item from it.
		this.FocusCell = cell;
		Equip userEquip = cell.UserEquip;
		Popup_Confirm popup_Confirm = PopupInstance<Popup_Confirm>.Show();
		popup_Confirm.setPopupConfirmPrice(userEquip.ItemName, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedClear"), SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedClearBtn"), new Action(this.ResponseClickClear), Item.ENUM_ITEM_BUY_TYPE.GOLD, (float)userEquip.EquipClearPrice, 1);
	}

	/// <summary>
	/// Runs on confirm. The request is sent only if checkForResource reports enough gold for
	/// EquipClearPrice, and the server identifies the item by its equip tag.
	/// </summary>
	private void ResponseClickClear()
	{
		Equip userEquip = this.FocusCell.UserEquip;
		if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, userEquip.EquipClearPrice, true))
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("equip_tag", userEquip.EquipTag.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_equip_clear.php", dictionary, new Action<JSONNode>(this.ResponseEquipClear), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
		}
	}

	private void ResponseEquipClear(JSONNode data)
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out", false, 1f);
		// Rebinds without resetting the scroll, so the player stays at the same place after
		// unequipping.
		this.SetEquipList(false);
	}

	private void OnEnable()
	{
		// Only arms the refresh; the work happens in the next Update.
		eSwitch = E_SWITCH.ON;
	}

	private void Update()
	{
		if (eSwitch == E_SWITCH.ON)
		{
			eSwitch = E_SWITCH.USING;
			onUpdateView();
		}
	}

	public UILabel EquipCountLabel;

	public CommonPrice EquipSellPrice;

	public UIButton WeaponTab;

	public UIButton ArmorTab;

	public UIButton AccTab;

	public UIButton SellBtn;

	public UIButton AllSellBtn;

	public UltimateScroll MyEquipScroll;

	public UIButton EquipExtendBtn;

	private TabList EquipTypeTab;

	private UserBag.ENUM_EQUIP_SORT_TYPE SelectedSortType;

	private Equip.ENUM_EQUIP_TYPE SelectedEquipType;

	private List<Cell_EquipInfo> EquipInfoList;

	/// <summary>
	/// The current tab's items in display order, possibly with a tutorial item at the head; the
	/// scroll cells read from it.
	/// </summary>
	private List<Equip> SelectedMyEquipList;

	/// <summary>
	/// Items marked for sale; cleared on refresh, on tab or sort change and after a sale.
	/// </summary>
	private List<Equip> SelectedSellList;

	/// <summary>
	/// Stage that must be present in StageData before the bag can be extended.
	/// </summary>
	private int ExtendStageNo;

	/// <summary>
	/// Upper bound for EquipMax; extension is refused once it is reached.
	/// </summary>
	private int ExtendBagMax;

	private SortTab SortTabObj;

	private Cell_EquipInfo FocusCell;
}
