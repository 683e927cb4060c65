/*
 * Shows a side popup for choosing the item to place in one equipment slot of a creature, with the
 * currently equipped item in a cell on top and the player's matching bag items in a scrolling list
 * below. setEquipCreatureTarget must run first: it stores the creature and slot type, then
 * UpdateEquipped sets the layout and calls onClickEquipSortTab, which rebuilds the list through
 * SetEquipList. Tapping a list cell either equips at once or offers clear-then-equip, and
 * clearAndEquip carries that choice across the clear request and its reply. Each server reply
 * refreshes the list without moving the scroll.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Popup_CreatureInfoEquip : PopupInstance<Popup_CreatureInfoEquip>
{
	public UltimateScroll EquipScroll;

	public UILabel EquipNullLabel;

	public UISprite ScrollBg;

	public UIWidget ScrollContainer;

	public Transform BgTrans;

	private UserBag.ENUM_EQUIP_SORT_TYPE SelectedEquipSortType;

	private Equip.ENUM_EQUIP_TYPE _SelectedEquipType;

	private SortTab SortTabObj;

	private Creature _UserCreature;

	private Equip SelectedEquip;

	private List<Equip> EquipList;

	private List<Cell_CreatureInfoEquip> CreatureInfoEquipList;

	private Cell_CreatureInfoEquipped EquippedEquip;
	
	private int BoxHeight = 600;

	private bool IsInit;

	private bool clearAndEquip;

	public Equip.ENUM_EQUIP_TYPE SelectedEquipType
	{
		get
		{
			return this._SelectedEquipType;
		}
	}

	private Creature UserCreature
	{
		get
		{
			return this._UserCreature;
		}
	}

	/// <summary>
	/// Runs once before any instance exists, so the popup opens with no background, no touch
	/// blocking and no close-on-background, loaded from the given prefab path.
	/// </summary>
	static Popup_CreatureInfoEquip()
	{
		PopupInstance<Popup_CreatureInfoEquip>._IsBg = false;
		PopupInstance<Popup_CreatureInfoEquip>._IsPreventTouch = false;
		PopupInstance<Popup_CreatureInfoEquip>._IsBgExit = false;
		PopupInstance<Popup_CreatureInfoEquip>._PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo/Popup_CreatureInfoEquip";
	}

	/// <summary>
	/// Sets the starting sort and slot type. The sort tab is parented to BgTrans so it moves when
	/// UpdateEquipped repositions BgTrans, while the equipped cell hangs from the popup root at a
	/// fixed height.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		this.SelectedEquipSortType = UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_HIGH;
		this._SelectedEquipType = Equip.ENUM_EQUIP_TYPE.WEAPON;
		GameObject original = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
		this.SortTabObj = NGUITools.AddChild(this.BgTrans.gameObject, original).GetComponent<SortTab>();
		this.SortTabObj.cachedTransform.localPosition = new Vector3(153f, 310f, 0f);
		GameObject original2 = Resources.Load("Prefabs/UI/Popup/Popup_CreatureInfo/Cell_CreatureInfoEquipped") as GameObject;
		this.EquippedEquip = NGUITools.AddChild(this.cachedGameObject, original2).GetComponent<Cell_CreatureInfoEquipped>();
		this.EquippedEquip.cachedTransform.localPosition = new Vector3(0f, 290f, 0f);
	}

	protected override void onStart()
	{
		base.onStart();
		base.PopupPos = new Vector3(-355f, 0f, 0f);
		// Both tabs share one handler; it reads SortTabObj.SelectedIndex, so the tab order here
		// must match the order of UserBag.ENUM_EQUIP_SORT_TYPE.
		this.SortTabObj.AddSortData(new SortTab.SortData[]
		{
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), new Action(this.onClickEquipSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), new Action(this.onClickEquipSortTab))
		});
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickChange");
		// The equipped cell is passed as the delegate's first parameter, so onClickChange receives
		// it as its cell argument.
		eventDelegate.parameters[0].obj = this.EquippedEquip;
		this.EquippedEquip.OptionChangeBtn.onClick.Add(eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate();
		eventDelegate2.Set(this, "onClickClear");
		this.EquippedEquip.ClearBtn.onClick.Add(eventDelegate2);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		this.SortTabObj.Hide();
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, false);
	}

	/// <summary>
	/// Must be called before any list refresh, because SetEquipList reads UserCreature.mInfo
	/// without a null check.
	/// </summary>
	public void setEquipCreatureTarget(Creature Creature, Equip.ENUM_EQUIP_TYPE EquipType)
	{
		this._UserCreature = Creature;
		this._SelectedEquipType = EquipType;
		this.UpdateEquipped();
	}

	/// <summary>
	/// On the first call IsInit is false, so equip stays null, the no-equipped layout is applied,
	/// and the method calls itself once more with IsInit set to read the real slot. Later calls
	/// read the slot once.
	/// </summary>
	private void UpdateEquipped()
	{
		Equip equip = null;
		bool flag = false;

		if (!this.IsInit)
		{
			this.IsInit = true;
			flag = true;
		}
		else
		{
			switch (this._SelectedEquipType)
			{
			case Equip.ENUM_EQUIP_TYPE.WEAPON:
				equip = this._UserCreature.mEquips[Popup_CreatureInfo.GetEkeyConvertIndex()].Weapon;
				break;
			case Equip.ENUM_EQUIP_TYPE.ARMOR:
				equip = this._UserCreature.mEquips[Popup_CreatureInfo.GetEkeyConvertIndex()].Armor;
				break;
			case Equip.ENUM_EQUIP_TYPE.ACC:
				equip = this._UserCreature.mEquips[Popup_CreatureInfo.GetEkeyConvertIndex()].Acc;
				break;
			}
		}

		if (equip != null)
		{
			this.EquippedEquip.cachedGameObject.SetActive(true);
			// With an item equipped, BoxHeight 600 becomes a 440 background and a 430 panel, which
			// leaves room for the equipped cell above.
			this.ScrollBg.height = this.BoxHeight - 160;
			this.EquipScroll.ScrollView.panel.SetRect(0, 0, this.ScrollBg.width, this.ScrollBg.height - 10);
			this.ScrollBg.cachedTransform.localPosition = new Vector3(0f, -114f);
			this.BgTrans.localPosition = new Vector3(0f, -180f);
		}
		else
		{
			this.EquippedEquip.cachedGameObject.SetActive(false);
			// With no item equipped the list uses the full 600 height, so the panel is 590.
			this.ScrollBg.height = this.BoxHeight;
			this.EquipScroll.ScrollView.panel.SetRect(0, 0, this.ScrollBg.width, this.ScrollBg.height - 10);
			this.ScrollBg.cachedTransform.localPosition = new Vector3(0f, -30f);
			this.BgTrans.localPosition = new Vector3(0f, -16f);
		}

		this.EquippedEquip.setEquipInfo(equip, null);
		this.ScrollContainer.height = this.ScrollBg.height;
		// Rebuilds the list for the current slot type and sort after every layout change.
		this.onClickEquipSortTab();
		
		if (flag)
			this.UpdateEquipped();
	}
	
	private void onClickEquipSortTab()
	{
		// Maps the tab index straight to the sort enum, for example index 1 becomes the second
		// enum value.
		this.SelectedEquipSortType = (UserBag.ENUM_EQUIP_SORT_TYPE)this.SortTabObj.SelectedIndex;
		this.SetEquipList(this.SelectedEquipType, this.SelectedEquipSortType, true);
	}

	protected void SetEquipList(Equip.ENUM_EQUIP_TYPE EquipType, UserBag.ENUM_EQUIP_SORT_TYPE Type, bool IsReset = true)
	{
		// Lists only bag items of the given slot type that fit this creature's CharType, then
		// sorts that list in place.
		this.EquipList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(EquipType, this.UserCreature.mInfo.CharType, false);
		UserBag.EquipSort(Type, this.EquipList);

		// Runs only until the scroll is built. The scroll creates a fixed pool of cells that are
		// reused while scrolling, so click handlers are attached once per pooled cell here and not
		// per item.
		if (!this.EquipScroll.IsInit)
		{
			GameObject original = Resources.Load("Prefabs/UI/Popup/Popup_CreatureInfo/Cell_CreatureInfoEquip") as GameObject;
			this.CreatureInfoEquipList = this.EquipScroll.setUltimateScroll<Cell_CreatureInfoEquip>(original, new UltimateScroll.OnListCount(this.GetEquipListCount), new UltimateScroll.OnListNotification(this.SetEquipCell));

			for (int i = 0; i < this.CreatureInfoEquipList.Count; i++)
			{
				Cell_CreatureInfoEquip cell = this.CreatureInfoEquipList[i];
				EventDelegate eventDelegate = new EventDelegate();
				eventDelegate.Set(this, "onClickEquipped");
				eventDelegate.parameters[0].obj = cell;
				cell.Button.onClick.Add(eventDelegate);
			}
		}

		// Equip and clear replies pass false so the player keeps their scroll position after the
		// list refreshes.
		if (IsReset)
			this.EquipScroll.ResetPosition(0);

		this.EquipScroll.CallNotiAllCell();
		// The empty-list label is shown only when the filtered list has no entries.
		this.EquipNullLabel.cachedGameObject.SetActive(this.GetEquipListCount() == 0);
	}

	private int GetEquipListCount()
	{
		if (this.EquipList != null)
			return this.EquipList.Count;

		return 0;
	}

	/// <summary>
	/// CellIndex selects the pooled cell and index selects the item in EquipList. Each cell
	/// receives the creature's current item in the selected slot along with its own item, or null
	/// when no creature is set or the slot is empty.
	/// </summary>
	private void SetEquipCell(int CellIndex, int index)
	{
		Equip equip = null;

		if (this.UserCreature != null)
		{
			switch (this.SelectedEquipType)
			{
			case Equip.ENUM_EQUIP_TYPE.WEAPON:
				equip = this.UserCreature.mEquips[Popup_CreatureInfo.GetEkeyConvertIndex()].Weapon;
				break;
			case Equip.ENUM_EQUIP_TYPE.ARMOR:
				equip = this.UserCreature.mEquips[Popup_CreatureInfo.GetEkeyConvertIndex()].Armor;
				break;
			case Equip.ENUM_EQUIP_TYPE.ACC:
				equip = this.UserCreature.mEquips[Popup_CreatureInfo.GetEkeyConvertIndex()].Acc;
				break;
			}
		}

		Cell_CreatureInfoEquip cell_CreatureInfoEquip = this.CreatureInfoEquipList[CellIndex];
		cell_CreatureInfoEquip.setEquipInfo(this.EquipList[index], equip);
	}

	private void onClickChange(Cell_CreatureInfoEquip cell)
	{
		Popup_EquipOptionReset popup_EquipOptionReset = PopupInstance<Popup_EquipOptionReset>.Show();
		popup_EquipOptionReset.UserEquip = cell.UserEquip;
	}

	/// <summary>
	/// Records the tapped item for the later equip request. An empty slot gets a simple confirm. An
	/// occupied slot gets a guide with two choices: clear the current item first and then equip, or
	/// equip directly.
	/// </summary>
	private void onClickEquipped(Cell_CreatureInfoEquip cell)
	{
		this.SelectedEquip = cell.UserEquip;

		if (this.EquippedEquip.UserEquip == null)
		{
			Popup_Confirm confirmPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
			confirmPopup.setPopupConfirm(cell.UserEquip.ItemName, Color.white, SingleInstance<StringManager>.Instance.getString("ConfirmEquipped"), SingleInstance<StringManager>.Instance.getString("Equipped"), new Action(this.ResponseClickEquipped));
		}
		else
		{
			Popup_Guide.GuideBtnData[] btnDatas = new Popup_Guide.GuideBtnData[]
			{
				new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedGuideBtn1"), delegate
				{
					// The order matters: onClickClear resets clearAndEquip to false, so the flag
					// must be set after it for ResponseEquipClear to go on and equip.
					this.onClickClear();
					this.clearAndEquip = true;
				}),
				new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedGuideBtn2"), delegate
				{
					this.ResponseClickEquipped();
				})
			};
			
			Popup_Guide popupEquipGuide = PopupInstance<Popup_Guide>.Show();
			popupEquipGuide.setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedGuide"), SelectedEquip.ItemName).ToString(), SingleInstance<StringManager>.Instance.getString("Cancel"), btnDatas);
		}

		MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, false);
	}

	/// <summary>
	/// Shows a gold-priced confirm for removing the equipped item at its EquipClearPrice;
	/// confirming leads to ResponseClickClear.
	/// </summary>
	private void onClickClear()
	{
		this.clearAndEquip = false;
		Equip userEquip = this.EquippedEquip.UserEquip;
		Popup_Confirm confirmPopup = PopupInstance<Popup_Confirm>.Show();
		confirmPopup.setPopupConfirmPrice(userEquip.ItemName, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedClear"), SingleInstance<StringManager>.Instance.getString("CreatureInfoEquipEquippedClearBtn"), new Action(this.ResponseClickClear), Item.ENUM_ITEM_BUY_TYPE.GOLD, (float)userEquip.EquipClearPrice, 1);
	}

	private void ResponseClickClear()
	{
		Equip userEquip = this.EquippedEquip.UserEquip;

		// Nothing is sent when gold is short; clearAndEquip then stays set until the next clear
		// confirm is opened.
		if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, userEquip.EquipClearPrice, true))
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("equip_tag", userEquip.EquipTag.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_equip_clear.php", parameters, new Action<JSONNode>(this.ResponseEquipClear), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
		}
	}

	/// <summary>
	/// After a clear succeeds, the list is refreshed. If the clear started from the guide's
	/// clear-then-equip choice, the equip request for SelectedEquip is sent now and the flag is
	/// reset.
	/// </summary>
	private void ResponseEquipClear(JSONNode data)
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out", false, 1f);
		this.SetEquipList(this.SelectedEquipType, this.SelectedEquipSortType, false);

		if (this.clearAndEquip)
		{
			this.ResponseClickEquipped();
			this.clearAndEquip = false;
		}
	}

	/// <summary>
	/// Writes the slot position from Popup_CreatureInfo.eNowLimitKey into SelectedEquip before the
	/// request is sent, then sends the item tag, that position and the creature tag.
	/// </summary>
	private void ResponseClickEquipped()
	{
		this.SelectedEquip.WhereEuquip = (int)Popup_CreatureInfo.eNowLimitKey;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("equip_tag", this.SelectedEquip.EquipTag.ToString());
		parameters.Add("equipped_pos", this.SelectedEquip.WhereEuquip.ToString());
		parameters.Add("creature_tag", this.UserCreature.CharTag.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_equip.php", parameters, new Action<JSONNode>(this.ResponseEquipEquipped), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	private void ResponseEquipEquipped(JSONNode data)
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in", false, 1f);

		// The two analytics events are tracked only when the scenario check with these arguments
		// reports true.
		if (MonoSingleInstance<ScenarioManager>.Instance.checkCurrentScenarioNoAndStep(0, 32))
		{
			MonoSingleInstance<Analytics>.Instance.trackEvent(TrackingEventType.First_Weapon_Equip);
			MonoSingleInstance<Analytics>.Instance.trackEvent(TrackingEventType.First_Login_Bonus);
		}


		this.SetEquipList(this.SelectedEquipType, this.SelectedEquipSortType, false);
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, false);
	}

	/// <summary>
	/// Every popup refresh re-reads the equipped slot, so the layout and list follow changes made
	/// elsewhere.
	/// </summary>
	protected override void updatePopup()
	{
		base.updatePopup();
		this.UpdateEquipped();
	}
}
