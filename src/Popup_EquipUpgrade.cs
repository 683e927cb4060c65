/*
 * Runs the equip upgrade popup. The player chooses material equips for a target equip, up to the
 * number of material slots. The popup then shows the predicted upgrade level, the experience fill
 * and the gold and garnet cost, and sends the upgrade request. Setting UserUpgradeEquip redraws
 * the target panel and the material scroll. Each material added or removed reruns
 * UpdateResultEquip, SetEquipList and setMaterialList, in that order. After the server replies,
 * the slots animate and the last one starts a shine effect; its callbacks then either reveal the
 * result popup or animate the experience gauge.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_EquipUpgrade : PopupInstance<Popup_EquipUpgrade>
{
	private delegate void ObjectDelegate(GameObject targetObj);

	/// <summary>
	/// Seconds for a full 0-to-1 gauge fill; GaugeAnimationRoutine scales this by the size of the
	/// fill change.
	/// </summary>
	private static float UpgradeEffectTime = 0.5f;

	public UILabel EquipNameLabel;

	public UILabel EquipMaxUpgrade;

	public UILabel EquipNowUpgrade;

	public UILabel EquipNowUpgradeExp;

	public UISprite EquipNowUpgradeExpSprite;

	public UILabel EquipResultUpgrade;

	public UISprite EquipResultUpgradeExpSprite;

	public UltimateScroll EquipListScroll;

	public UIButton EquipUpgradeBtn;

	public UILabel[] EquipOptionLabel;

	public UILabel[] EquipOptionValueLabel;

	private Cell_ItemDefaultInfo EquipTargetBg;

	public UIGrid MaterialSlotGrid;

	public GameObject MaterialListBg;

	public CommonPrice GoldPrice;

	public CommonPrice MedalPrice;

	public Cell_GameEvent GameEventCell;

	private SortTab SortTabObj;

	private List<Equip> EquipList;

	private List<Equip> MaterialList;

	private List<Cell_EquipUpgradeMaterial> MaterialSlotList;

	private UserBag.ENUM_EQUIP_SORT_TYPE SelectedEquipSortType;

	private Equip _UserUpgradeEquip = null;

	/// <summary>
	/// Predicted level for the current materials, written by setUpgradeLabel.
	/// onClickUpgradeMaterial refuses new materials once this reaches Equip.MaxUpgrade.
	/// </summary>
	private int UpgradeResultValue;

	/// <summary>
	/// This field and EquipUpgradeMaxCount use MinValue to mean "not loaded yet". onInit parses
	/// each from client data only once, and later popup instances reuse the static value.
	/// </summary>
	private static float UpgradPerExpRate = float.MinValue;

	private static int EquipUpgradeMaxCount = int.MinValue;

	private int UpgradePriceA;

	private int UpgradePriceB;

	private int UpgradePriceC;

	private float UpgradeMedalPrice;

	private Popup_EquipUpgradeResult UpgradeResultPopup;

	private List<Cell_EquipUpgradeMaterialInfo> EquipUpgradeMaterialCellList;

	/// <summary>
	/// Extra experience multiplier from the EQUIP_EXP_UP event, set by GameEventRate. It stays 0
	/// until the event cell reports a rate.
	/// </summary>
	private float _EventRate;

	/// <summary>
	/// Clone of the target taken just before the request is sent. After the reply it is compared
	/// with the current target to see whether the level changed, and it is the "before" side of the
	/// result popup.
	/// </summary>
	private Equip UserUpgradeBeforeEquip { get; set; }

	public override bool IsEnablePopup
	{
		get
		{
			return SingleInstance<TutorialManager>.Instance.IsAbleContent(4);
		}
	}

	public Equip UserUpgradeEquip
	{
		get
		{
			return _UserUpgradeEquip;
		}
		// Assigning null only sets the field and leaves the panel as it was. Otherwise it redraws
		// the name, the levels, both experience fills and the options. It then rebuilds the
		// material scroll without scrolling it back to the top.
		set
		{
			int i = 0;
			_UserUpgradeEquip = value;
			if (UserUpgradeEquip != null)
			{
				EquipTargetBg.UserObj = UserUpgradeEquip;
				EquipNameLabel.text = UserUpgradeEquip.ItemName;
				setUpgradeLabel(UserUpgradeEquip.Upgrade);
				EquipMaxUpgrade.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipUpgradeMaxUpgrade"), Equip.MaxUpgrade).ToString();
				EquipNowUpgrade.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipUpgradeNowUpgrade"), UserUpgradeEquip.Upgrade).ToString();
				float equipNowExpPercent = getEquipNowExpPercent(UserUpgradeEquip);
				EquipNowUpgradeExpSprite.fillAmount = equipNowExpPercent;
				EquipResultUpgradeExpSprite.fillAmount = equipNowExpPercent;
				// Labels past the item's option count are hidden; options past the label count
				// are not shown.
				for (i = 0; i < EquipOptionLabel.Length; i++)
				{
					if (UserUpgradeEquip.OptionList.Count > i)
					{
						EquipOptionLabel[i].cachedGameObject.SetActive(true);
						EquipOptionValueLabel[i].cachedGameObject.SetActive(true);
						EquipOptionLabel[i].text = UserUpgradeEquip.OptionList[i].OptionName;
						EquipOptionValueLabel[i].text = UserUpgradeEquip.OptionList[i].OptionValueComment;
					}
					else
					{
						EquipOptionLabel[i].cachedGameObject.SetActive(false);
						EquipOptionValueLabel[i].cachedGameObject.SetActive(false);
					}
				}
				SetEquipList(UserUpgradeEquip.EquipType, SelectedEquipSortType, false);
			}
		}
	}

	static Popup_EquipUpgrade()
	{
		PopupInstance<Popup_EquipUpgrade>._IsBg = true;
		PopupInstance<Popup_EquipUpgrade>._IsBgExit = false;
		PopupInstance<Popup_EquipUpgrade>._IsPreventTouch = true;
		PopupInstance<Popup_EquipUpgrade>._PopupName = "Prefabs/UI/Popup/Popup_EquipUpgrade";
	}

	protected override void onInit()
	{
		base.onInit();
		GameObject original = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		EquipTargetBg = NGUITools.AddChild(base.cachedGameObject, original).GetComponent<Cell_ItemDefaultInfo>();
		EquipTargetBg.cachedTransform.localPosition = new Vector3(-530f, 167f, 0f);
		// The garnet cost is the gold cost times this factor; see UpdateResultEquip.
		UpgradeMedalPrice = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradeGarnetPrice"));
		GameObject original2 = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
		SortTabObj = NGUITools.AddChild(MaterialListBg, original2).GetComponent<SortTab>();
		SortTabObj.cachedTransform.localPosition = new Vector3(273f, 335f, 0f);
		SelectedEquipSortType = UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_HIGH;
		MaterialSlotList = new List<Cell_EquipUpgradeMaterial>();
		MaterialList = new List<Equip>();
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onClickEquipUpgrade");
		EquipUpgradeBtn.onClick.Add(eventDelegate);
		EquipTargetBg.AddGradeDepth = 20;
		EquipTargetBg.GradeScale = 0.7f;
		if (UpgradPerExpRate == float.MinValue)
		{
			UpgradPerExpRate = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradeExpPer"));
		}
		if (EquipUpgradeMaxCount == int.MinValue)
		{
			EquipUpgradeMaxCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradeMaxCount"));
		}
		// Coefficients of the per-material gold formula in UpdateResultEquip. Unlike the two
		// static values, these are re-read on every init.
		UpgradePriceA = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradePriceA"));
		UpgradePriceB = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradePriceB"));
		UpgradePriceC = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradePriceC"));
		GameEventCell.EventType = GameEvent.ENUM_EVENT_TYPE.EQUIP_EXP_UP;
		GameEventCell.EventCallback = GameEventRate;
	}

	protected override void onStart()
	{
		base.onStart();
		SortTabObj.AddSortData(new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), onClickSortTab), new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), onClickSortTab));
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		// onClickSortTab reads UserUpgradeEquip.EquipType, so the target must already be set
		// before UIUpdate runs.
		SortTabObj.Hide();
		onClickSortTab();
		onUpdateView();
		// Tutorial pre-fill: the target equip itself is added as a material, at most once per
		// slot. Filling stops right after the first addition that changes the predicted level.
		if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(4))
		{
			for (int i = 0; i < MaterialSlotList.Count; i++)
			{
				MaterialList.Add(UserUpgradeEquip);
				if (UpdateResultEquip() != UserUpgradeEquip.Upgrade)
				{
					break;
				}
			}
			setMaterialList();
		}
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("EquipUpgradeTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GARNET);
		HideUI();
		setBackGround();
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}

	private void onUpdateView()
	{
		// Clears the chosen materials and zeroes both prices. The predicted level and fill are not
		// recomputed here.
		MaterialList.Clear();
		setMaterialList();
		GoldPrice.setPrice(0f, Item.ENUM_ITEM_BUY_TYPE.GOLD, false);
		MedalPrice.setPrice(0f, Item.ENUM_ITEM_BUY_TYPE.GARNET, false);
	}

	private void onClickSortTab()
	{
		// The tab's selected index is cast straight to the sort enum, so the order in which
		// onStart adds the tabs must follow that enum.
		SelectedEquipSortType = (UserBag.ENUM_EQUIP_SORT_TYPE)SortTabObj.SelectedIndex;
		SetEquipList(UserUpgradeEquip.EquipType, SelectedEquipSortType);
	}

	protected void SetEquipList(Equip.ENUM_EQUIP_TYPE EquipType, UserBag.ENUM_EQUIP_SORT_TYPE Type, bool IsReset = true)
	{
		EquipList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipListClone;
		// The chosen materials and the target are removed from the list so they cannot be picked
		// again.
		for (int i = 0; i < MaterialList.Count; i++)
		{
			EquipList.Remove(MaterialList[i]);
		}
		EquipList.Remove(UserUpgradeEquip);
		UserBag.EquipSort(Type, EquipList);
		// The cells are created and wired only once. Each cell's button passes the cell itself to
		// onClickUpgradeMaterial through the delegate's first parameter.
		if (!EquipListScroll.IsInit)
		{
			GameObject original = Resources.Load("Prefabs/UI/Popup/Popup_Equip/Cell_EquipUpgradeMaterialInfo") as GameObject;
			EquipUpgradeMaterialCellList = EquipListScroll.setUltimateScroll<Cell_EquipUpgradeMaterialInfo>(original, GetEquipListCount, SetEquipCell);
			for (int i = 0; i < EquipUpgradeMaterialCellList.Count; i++)
			{
				Cell_EquipUpgradeMaterialInfo cell_EquipUpgradeMaterialInfo = EquipUpgradeMaterialCellList[i];
				EventDelegate eventDelegate = new EventDelegate();
				eventDelegate.Set(this, "onClickUpgradeMaterial");
				eventDelegate.parameters[0].obj = cell_EquipUpgradeMaterialInfo;
				cell_EquipUpgradeMaterialInfo.Button.IsPlayButtonEffect = false;
				cell_EquipUpgradeMaterialInfo.Button.onClick.Add(eventDelegate);
			}
		}
		if (IsReset)
		{
			EquipListScroll.ResetPosition(0);
		}
		// Redraws the visible cells through GetEquipListCount and SetEquipCell, which map a
		// visible cell index to a list index.
		EquipListScroll.CallNotiAllCell();
	}

	private int GetEquipListCount()
	{
		if (EquipList != null)
		{
			return EquipList.Count;
		}
		return 0;
	}

	private void SetEquipCell(int CellIndex, int index)
	{
		Cell_EquipUpgradeMaterialInfo cell_EquipUpgradeMaterialInfo = EquipUpgradeMaterialCellList[CellIndex];
		cell_EquipUpgradeMaterialInfo.UserEquip = EquipList[index];
	}

	private void setMaterialList()
	{
		// Four slots are created on the first call, each calling onClickSelectedMaterial with
		// itself; later calls only rebind them. Slot j shows MaterialList[j] or is cleared, so
		// removing a material shifts the later ones left.
		if (MaterialSlotList.Count == 0)
		{
			GameObject original = Resources.Load("Prefabs/UI/Popup/Popup_EquipUpgrade/Cell_EquipUpgradeMaterial") as GameObject;
			for (int i = 0; i < 4; i++)
			{
				Cell_EquipUpgradeMaterial cell_EquipUpgradeMaterial = NGUITools.AddChild(MaterialSlotGrid.cachedGameObject, original).GetComponent<Cell_EquipUpgradeMaterial>();
				cell_EquipUpgradeMaterial.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
				EventDelegate eventDelegate = new EventDelegate();
				eventDelegate.Set(this, "onClickSelectedMaterial");
				eventDelegate.parameters[0].obj = cell_EquipUpgradeMaterial;
				cell_EquipUpgradeMaterial.Button.IsPlayButtonEffect = false;
				cell_EquipUpgradeMaterial.Button.onClick.Add(eventDelegate);
				MaterialSlotList.Add(cell_EquipUpgradeMaterial);
			}
			MaterialSlotGrid.Reposition();
		}
		for (int j = 0; j < MaterialSlotList.Count; j++)
		{
			if (j < MaterialList.Count)
			{
				MaterialSlotList[j].UserObj = MaterialList[j];
			}
			else
			{
				MaterialSlotList[j].UserObj = null;
			}
		}
	}

	private void onClickUpgradeMaterial(Cell_EquipUpgradeMaterialInfo cell)
	{
		// Ignored when the cell is empty, the equip is already chosen, or every slot is filled.
		if (cell.UserEquip == null || MaterialList.Contains(cell.UserEquip) || MaterialList.Count >= MaterialSlotList.Count)
		{
			return;
		}
		// This checks the level predicted before the new material is added, so the material that
		// first reaches the cap is still accepted.
		if (UpgradeResultValue < Equip.MaxUpgrade)
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in");
			MaterialList.Add(cell.UserEquip);
			// The order matters: the prediction is recomputed first, then the scroll drops the new
			// material, then the slots show it.
			UpdateResultEquip();
			SetEquipList(UserUpgradeEquip.EquipType, SelectedEquipSortType, false);
			setMaterialList();
		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeMax"));
		}
	}

	private void onClickSelectedMaterial(Cell_EquipUpgradeMaterial cell)
	{
		if (cell.UserObj != null)
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out");
			MaterialList.Remove(cell.UserObj as Equip);
			UpdateResultEquip();
			SetEquipList(UserUpgradeEquip.EquipType, SelectedEquipSortType, false);
			setMaterialList();
		}
	}

	public void onClickEquipUpgrade()
	{
		if (MaterialList.Count == 0)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeMaterialLeak"));
		}
		else
		{
			// Outside tutorial 4, the request is sent only if the gold and garnet costs currently
			// shown are both covered.
			if (!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(4) && (!MonoSingleInstance<AccountManager>.Instance.checkForResource(GoldPrice._type, GoldPrice._price) || !MonoSingleInstance<AccountManager>.Instance.checkForResource(MedalPrice._type, MedalPrice._price)))
			{
				return;
			}
			UserUpgradeBeforeEquip = UserUpgradeEquip.Clone() as Equip;
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("equip_tag", string.Empty + UserUpgradeEquip.EquipTag);
			// Tags are joined with commas; materials tagged 11, 12 and 13 give "11,12,13".
			System.Text.StringBuilder strBuilder = CommonNew.StrBuilder;
			for (int i = 0; i < MaterialList.Count; i++)
			{
				if (i == 0)
				{
					strBuilder.Append(MaterialList[i].EquipTag);
				}
				else
				{
					strBuilder.AppendFormat(",{0}", MaterialList[i].EquipTag);
				}
			}
			dictionary.Add("material_tags", strBuilder.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_equip/equip_upgrade.php", dictionary, ResponseEquipUpgrade);
		}
	}

	private void ResponseEquipUpgrade(SimpleJSON.JSONNode data)
	{
		// The focus covers the target and every filled slot. Empty slots are detached and hidden
		// during the effect until ResetMaterialCellList restores them.
		Popup_EventFocus popup_EventFocus = PopupInstance<Popup_EventFocus>.Show();
		popup_EventFocus.AddObject(EquipTargetBg.cachedGameObject, null);
		int num = 0;
		for (int i = 0; i < MaterialSlotList.Count; i++)
		{
			if (MaterialSlotList[i].UserObj != null)
			{
				popup_EventFocus.AddObject(MaterialSlotList[i].cachedGameObject, null);
				num++;
			}
			else
			{
				MaterialSlotList[i].cachedTransform.parent = null;
				MaterialSlotList[i].cachedGameObject.SetActive(false);
			}
		}
		UpgradeEffect(num);
		SetEquipList(UserUpgradeEquip.EquipType, SelectedEquipSortType, false);
		setMaterialList();
	}

	private void UpgradeEffect(int MaterialCount)
	{
		float cellWidth = MaterialSlotGrid.cellWidth;
		// Centres the animating slots around zero. With 3 materials and cellWidth 100, num is 100
		// and the slots start at x = -100, 0 and 100, then move toward the target. Only the last
		// slot gets FinishEffectEvent as its callback.
		float num = (float)(MaterialCount - 1) / 2f * cellWidth;
		Color rareLabelColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(EquipTargetBg.UserObj.ObjectRarity);
		for (int i = 0; i < MaterialCount; i++)
		{
			System.Action callback = null;
			if (MaterialCount - 1 == i)
			{
				callback = FinishEffectEvent;
			}
			MaterialSlotList[i].UpgradeAnimation(new Vector3((0f - num) + cellWidth * (float)i, 0f, 0f), EquipTargetBg.cachedTransform.localPosition, i, callback, rareLabelColor);
		}
		// The result popup is created now but kept inactive until ShineTopEvent. When the level is
		// unchanged the field stays null, and that selects the gauge animation path later.
		if (UserUpgradeBeforeEquip.Upgrade != UserUpgradeEquip.Upgrade || SingleInstance<TutorialManager>.Instance.IsRunningTutorial(4))
		{
			UpgradeResultPopup = PopupInstance<Popup_EquipUpgradeResult>.Show();
			UpgradeResultPopup.exitCallback = UpdateUserEquipInfo;
			UpgradeResultPopup.cachedGameObject.SetActive(false);
		}
		else
		{
			UpgradeResultPopup = null;
		}
	}

	private int UpdateResultEquip()
	{
		// Returns the predicted level. It sets the result fill to the leftover experience divided
		// by the need at the current level, or to full when the level would rise.
		int Exp = 0;
		int equipUpgrade = getEquipUpgrade(ref Exp);
		if (equipUpgrade == UserUpgradeEquip.Upgrade)
		{
			float num = (float)Exp / (float)getEquipNeedExp(UserUpgradeEquip.EquipUpgradeExpValue, UserUpgradeEquip.Upgrade);
			EquipResultUpgradeExpSprite.fillAmount = num;
		}
		else
		{
			EquipResultUpgradeExpSprite.fillAmount = 1f;
		}
		setUpgradeLabel(equipUpgrade);
		int num2 = 0;
		for (int i = 0; i < MaterialList.Count; i++)
		{
			// Gold per material is C*r - A*r*r + B for rarity r. For example, A=10, B=100, C=50
			// and r=2 give 100 - 40 + 100 = 160. The garnet cost is the total times
			// UpgradeMedalPrice, rounded down.
			num2 += UpgradePriceC * MaterialList[i].ItemRarity - UpgradePriceA * MaterialList[i].ItemRarity * MaterialList[i].ItemRarity + UpgradePriceB;
		}
		GoldPrice.setPrice(num2, Item.ENUM_ITEM_BUY_TYPE.GOLD, false);
		MedalPrice.setPrice(Mathf.FloorToInt((float)num2 * UpgradeMedalPrice), Item.ENUM_ITEM_BUY_TYPE.GARNET, false);
		return equipUpgrade;
	}

	private int getEquipUpgrade(ref int Exp)
	{
		// Adds each material's share of experience, plus its event bonus, to the target's current
		// experience, then spends the total level by level.
		int equipExp = UserUpgradeEquip.EquipExp;
		int num2 = UserUpgradeEquip.Upgrade;
		int num3 = getEquipNeedExp(UserUpgradeEquip.EquipUpgradeExpValue, num2);
		for (int i = 0; i < MaterialList.Count; i++)
		{
			int num4 = getEquipExp(MaterialList[i]);
			// Event bonus: a share of 62 with a rate of 0.5 adds 31.
			num4 += Mathf.FloorToInt((float)num4 * _EventRate);
			equipExp += num4;
		}
		// A level is gained only when experience is strictly above the need. With a need of 100 at
		// level 3 and 180 experience, the result is level 4 with 80 left, which is then compared
		// with the need for level 4. At MaxUpgrade any leftover experience stays unspent.
		while (num2 < Equip.MaxUpgrade && num3 < equipExp)
		{
			num2++;
			equipExp -= num3;
			num3 = getEquipNeedExp(UserUpgradeEquip.EquipUpgradeExpValue, num2);
		}
		Exp = equipExp;
		return Mathf.Min(Equip.MaxUpgrade, num2);
	}

	private static float getEquipNowExpPercent(Equip equip)
	{
		// Fraction of the current level's need already held; a negative value reads as 0.
		return Mathf.Max(0f, (float)equip.EquipExp / (float)getEquipNeedExp(equip.EquipUpgradeExpValue, equip.Upgrade));
	}

	private static int getEquipExp(Equip material)
	{
		// Integer division: a value of 250 with EquipUpgradeMaxCount 4 gives 62.
		return material.EquipUpgradeExpValue / EquipUpgradeMaxCount;
	}

	private static int getEquipNeedExp(int Value, int Upgrade)
	{
		// Need = Value * (base + Upgrade * rate), rounded. For example, Value 200, base 1, rate
		// 0.5 and Upgrade 2 give 400. The base is parsed from client data on every call.
		float num = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradeExpBase")) + (float)Upgrade * UpgradPerExpRate;
		int result = NGUIManager.RoundToInt((float)Value * num);
		return result;
	}

	private void setUpgradeLabel(int DefaultUpgrade)
	{
		EquipResultUpgrade.text = CommonNew.StrBuilder.AppendFormat("{0} :{1}", SingleInstance<StringManager>.Instance.getString("EquipUpgradeUpgradeResult"), DefaultUpgrade).ToString();
		// Also records the level that onClickUpgradeMaterial compares with MaxUpgrade.
		UpgradeResultValue = DefaultUpgrade;
	}

	private void FinishEffectEvent()
	{
		// The shine lasts 1.5 with a result popup and 1 without one. ShineTopEvent and
		// ShineFinishEvent are its two callbacks.
		if (UpgradeResultPopup != null)
		{
			PopupInstance<ShineEffect>.Show().SetShineEffect(0f, 1.5f, ShineTopEvent, ShineFinishEvent);
		}
		else
		{
			PopupInstance<ShineEffect>.Show().SetShineEffect(0f, 1f, ShineTopEvent, ShineFinishEvent);
		}
	}

	private void ResetMaterialCellList()
	{
		for (int i = 0; i < MaterialSlotList.Count; i++)
		{
			// Undoes what ResponseEquipUpgrade and the animations changed: reattaches hidden slots
			// to the grid, shows them, stops their effects and restores scale and rotation.
			MaterialSlotList[i].cachedTransform.parent = MaterialSlotGrid.cachedTransform;
			MaterialSlotList[i].cachedGameObject.SetActive(true);
			MaterialSlotList[i].StopEffect();
			MaterialSlotList[i].cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
			MaterialSlotList[i].cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		MaterialSlotGrid.Reposition();
	}

	private void ShineTopEvent()
	{
		ResetMaterialCellList();
		onUpdateView();
		if (UpgradeResultPopup != null)
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SuccessFail", "success", true);
			UpgradeResultPopup.cachedGameObject.SetActive(true);
			if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(4))
			{
				// In the tutorial, the "after" equip is the first bag entry rather than the
				// target, and the popup closes at once.
				Equip upgradeAfterEquip = MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetObjs[0] as Equip;
				UpgradeResultPopup.setUpgrade(UserUpgradeBeforeEquip, upgradeAfterEquip);
				onClickExit();
			}
			else
			{
				UpgradeResultPopup.setUpgrade(UserUpgradeBeforeEquip, UserUpgradeEquip);
			}
		}
		else
		{
			// With no level change the panel is redrawn. The Now fill is then set back to the
			// pre-upgrade value so GaugeAnimationRoutine can grow it to the new one.
			UpdateUserEquipInfo();
			EquipResultUpgradeExpSprite.fillAmount = 0f;
			EquipNowUpgradeExpSprite.fillAmount = getEquipNowExpPercent(UserUpgradeBeforeEquip);
		}
		PopupInstance<Popup_EventFocus>.ActivePopup().ExitFocus(null);
	}

	private void ShineFinishEvent()
	{
		// With a result popup, the end of the shine hides it and clears the field; without one, it
		// starts the gauge animation.
		if (UpgradeResultPopup != null)
		{
			UpgradeResultPopup.setHideUI();
			UpgradeResultPopup = null;
		}
		else
		{
			StartCoroutine(GaugeAnimationRoutine());
		}
	}

	private System.Collections.IEnumerator GaugeAnimationRoutine()
	{
		float time = Time.realtimeSinceStartup;
		float ResultTime = UpgradeEffectTime;
		float StartFill = 0f;
		float NeedFill = 1f;
		StartFill = EquipNowUpgradeExpSprite.fillAmount;
		NeedFill = getEquipNowExpPercent(UserUpgradeEquip) - StartFill;
		// The duration scales with the gap: going from 0.2 to 0.6 takes 0.5 * 0.4 = 0.2 seconds.
		// It is measured in real time, so Time.timeScale does not affect it.
		ResultTime = UpgradeEffectTime * NeedFill;
		float ChangeTime = 0f;
		while (true)
		{
			ChangeTime = Time.realtimeSinceStartup - time;
			EquipNowUpgradeExpSprite.fillAmount = StartFill + NeedFill * Mathf.Min(1f, ChangeTime / ResultTime);
			yield return null;
			if (ChangeTime <= ResultTime)
			{
				continue;
			}
			break;
		}
	}

	private void UpdateUserEquipInfo()
	{
		// Self-assignment reruns the setter, which redraws the panel from the target's current
		// data.
		UserUpgradeEquip = UserUpgradeEquip;
	}

	private void GameEventRate(float rate)
	{
		// A new event rate reruns the prediction so levels and prices include the bonus. This is
		// skipped while no target is set.
		_EventRate = rate;
		if (UserUpgradeEquip != null)
		{
			UpdateResultEquip();
		}
	}
}
