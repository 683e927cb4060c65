/*
 * Equipment popup with four tabs: the first shows the equipment bag, and each of the other three
 * lists the craftable recipes of one equipment type. UIUpdate adds the navigation bar and reopens
 * FirstSelectTab. Each make tab filters Combine.CombineList into a recycled scroll, whose cells
 * open the make detail popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_Equip : PopupInstance<Popup_Equip>
{
	public GameObject TabObj;
	public UIButton EquipBagTab;
	public UIButton EquipWeaponMakeTab;
	public UIButton EquipArmorMakeTab;
	public UIButton EquipAccMakeTab;
	public Cell_Equip EquipBagArea;
	public GameObject EquipMakeArea;
	public UltimateScroll MakeScroll;

	public UIButton FirstSelectTab { get; set; }

	TabList TypeTab;
	List<Combine> MakeList = new List<Combine>();
	List<Cell_EquipMakeInfo> MakeCellList;

	static Popup_Equip()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_Equip";
	}

	protected override void onInit()
	{
		base.onInit();

		TypeTab = new TabList();
		// Tab order matters: onClickTab treats index 0 as the bag and maps every other index,
		// minus 1, to an equipment type.
		UIButton[] tabs = new UIButton[] { EquipBagTab, EquipWeaponMakeTab, EquipArmorMakeTab, EquipAccMakeTab };
		for (int i = 0; i < tabs.Length; i++)
		{
			TypeTab.AddTab(tabs[i]);
			EventDelegate ed = new EventDelegate(this, "onClickTab");
			ed.parameters[0].value = tabs[i];
			tabs[i].onClick.Add(ed);
		}
		// UIUpdate opens this tab, so setting FirstSelectTab before showing the popup chooses the
		// starting tab.
		FirstSelectTab = EquipBagTab;
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("EquipTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
		                          Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
		onClickTab(FirstSelectTab);
	}

	public void setViewTab(bool IsViewTab)
	{
		TabObj.SetActive(IsViewTab);
	}

	void onClickTab(UIButton button)
	{
		int index = TypeTab.onClickEvent(button);
		EquipBagArea.cachedGameObject.SetActive(index == 0);
		EquipMakeArea.SetActive(index > 0);
		// The bag tab needs no make list.
		if (index == 0)
		{
			return;
		}

		// Tab index 1 maps to ENUM_EQUIP_TYPE value 0, and index 3 to value 2.
		Equip.ENUM_EQUIP_TYPE type = (Equip.ENUM_EQUIP_TYPE)(index - 1);
		MakeList = Combine.CombineList.FindAll(target => target.CombineTarget.EquipType == type);

		// Cells are created and wired only on the first visit to a make tab; later tab switches
		// reuse them.
		if (!MakeScroll.IsInit)
		{
			GameObject prefab = Resources.Load("Prefabs/UI/Popup/Popup_Equip/Cell_EquipMakeInfo") as GameObject;
			// The scroll reads through getMakeCount and setMakeCell, so MakeList must already be
			// set before it refreshes.
			MakeCellList = MakeScroll.setUltimateScroll<Cell_EquipMakeInfo>(prefab, getMakeCount, setMakeCell);
			for (int i = 0; i < MakeCellList.Count; i++)
			{
				EventDelegate ed = new EventDelegate(this, "onClickMake");
				// Each delegate is bound to its own cell, so onClickMake gets whichever recipe
				// that cell shows at click time.
				ed.parameters[0].obj = MakeCellList[i];
				MakeCellList[i].EquipMakeBtn.onClick.Add(ed);
			}
		}
		// Going back to the top and refreshing every cell shows the new tab's list from its start.
		MakeScroll.ResetPosition(0);
		MakeScroll.CallNotiAllCell();
	}

	int getMakeCount()
	{
		return MakeList.Count;
	}

	void setMakeCell(int CellIndex, int index)
	{
		MakeCellList[CellIndex].UserCombine = MakeList[index];
	}

	void onClickMake(Cell_EquipMakeInfo cell)
	{
		PopupInstance<Popup_EquipMakeDetail>.Show().UserEquipMake = cell.UserCombine;
	}
}
