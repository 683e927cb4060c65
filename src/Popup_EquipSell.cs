/*
 * Popup for selling equipment in bulk. The player's equipment is shown in a recycled scroll after
 * sorting with RARITY_LOW. Single cells or whole rarity tiers 1–5 can be toggled, and SellList and
 * the gold total AllPrice change together. onInit builds the rarity toggles and reads the
 * per-rarity price, onStart wires their clicks, and each UIUpdate reloads the list. Selling runs
 * onClickSell, then an optional high-rarity warning, then ConfirmSell, RequestCreatureSell and
 * finally ResponseCreatureSell, which resets everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_EquipSell : PopupInstance<Popup_EquipSell>
{
    public UltimateScroll CreatureScroll;
	/// <summary>
	/// Holds the bag's own list object, not a copy.
	/// </summary>
	List<Equip> EquipList;
	List<Cell_EquipSell> CellList;

	/// <summary>
	/// AllPrice must stay equal to the sum of ItemRarity × RarityPerPrice over this list, so every
	/// Add or Remove is paired with setPriceEquip.
	/// </summary>
	List<Equip> SellList;

    public UIButton SellBtn;
    public CommonPrice Price;
    public UISprite BgSprite;

    List<Cell_CreatureSellRarity> RarityCheckList;

    static Popup_EquipSell()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_EquipSell/Popup_EquipSell";
	}

	protected override void onInit()
	{
		base.onInit();

        SellList = new List<Equip>();
        RarityCheckList = new List<Cell_CreatureSellRarity>();

        EventDelegate SellDele = new EventDelegate();
        SellDele.Set(this, "onClickSell");
        SellBtn.onClick.Add(SellDele);

        GameObject child = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSell/Cell_CreatureSellRarity") as GameObject;
        // Five tier toggles for rarities 1–5, placed at x = −600, −450, …, 0 and y = 277 on the
        // background.
        for (int i = 0; i < 5; i++)
        {
            Cell_CreatureSellRarity script = NGUITools.AddChild(BgSprite.cachedGameObject, child).GetComponent<Cell_CreatureSellRarity>();
            script.cachedTransform.localPosition = new Vector3(-600 + 150 * i, 277, 0);
            script.Rarity = i + 1;

            RarityCheckList.Add(script);
        }

        // int.Parse throws if the client-data value is not a valid integer.
        RarityPerPrice = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));
    }

    protected override void onStart()
    {
        base.onStart();

        for (int i = 0; i < RarityCheckList.Count; i++)
        {
            EventDelegate RarityDele = new EventDelegate();
            RarityDele.Set(this, "onClickRarity");
            // Passing the toggle as parameter 0 makes onClickRarity receive the toggle that was
            // clicked.
            RarityDele.parameters[0].value = RarityCheckList[i];

            RarityCheckList[i].Button.onClick.Add(RarityDele);
        }
    }

    protected override void UIUpdate()
	{
		base.UIUpdate();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("EquipSellTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH);
		setBackGround();

		InitCreatureSell();

     	HideUI();
	}

	/// <summary>
	/// Clears the selection, price and tier toggles and reloads from the bag; runs when the popup
	/// opens and after every successful sale.
	/// </summary>
	void InitCreatureSell()
    {
		EquipList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipList;
		UserBag.EquipSort(UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_LOW, EquipList);

        SellList.Clear();

        setCreatureList(true);

        AllPrice = 0;
        Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD, false);

        for (int i = 0; i < RarityCheckList.Count; i++)
        {
            RarityCheckList[i].IsSelect = false;
        }
    }

	void setCreatureCell(int CellIndex, int index)
	{
		CellList[CellIndex].UserEquip = EquipList[index];
		// The scroll reuses cells, so the check state is worked out again from SellList each time
		// a cell is bound to a new index.
		CellList[CellIndex].IsSell = SellList.Contains(EquipList[index]);
	}

	int getCreatureCount()
	{
		if(EquipList != null)
			return EquipList.Count;
		return 0;
	}

	/// <summary>
	/// The first call creates the pooled cells and wires each click with the cell as its parameter.
	/// Later calls only refresh the cells, and passing false keeps the current scroll offset.
	/// </summary>
	void setCreatureList(bool IsReposition=true)
	{
		if(!CreatureScroll.IsInit)
		{
			GameObject CellObj = Resources.Load("Prefabs/UI/Popup/Popup_EquipSell/Cell_EquipSell") as GameObject;
			CellList = CreatureScroll.setUltimateScroll<Cell_EquipSell>(CellObj, getCreatureCount, setCreatureCell);

			for(int i=0;i<CellList.Count;i++)
			{
				EventDelegate ed = new EventDelegate();
				ed.Set(this, "onClickCell");
				ed.parameters[0].value = CellList[i];
				CellList[i].button.onClick.Add(ed);
			}
		}

		if(IsReposition)
			CreatureScroll.ResetPosition();
		CreatureScroll.CallNotiAllCell();
	}

	void onClickCell(Cell_EquipSell cell)
	{
		cell.IsSell = !cell.IsSell;

		if(cell.IsSell)
		{
			SellList.Add(cell.UserEquip);
			setPriceEquip(cell.UserEquip, true);
		}
		else
		{
			SellList.Remove(cell.UserEquip);
			setPriceEquip(cell.UserEquip, false);
		}
	}
		
	void onClickSell()
	{
		// An empty selection does nothing.
		if (SellList.Count > 0)
		{
			int WarningRarity = 4;

			// Any selected item of rarity 4 or higher first shows a warning with 4 filled into the
			// message; a sale only goes ahead when the player confirms it.
			if (SellList.Find((Equip target) => { return target.ItemRarity >= WarningRarity; }) != null)
            {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(
                    CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ConfirmSellWarningEquip"), WarningRarity).ToString(),
                    delegate ()
                    {
                        ConfirmSell();
                    });
            }
			else
			{
				ConfirmSell();
			}
		}
	}

	void ConfirmSell()
	{
		// The price shown is whatever setPriceEquip last pushed into Price.
		PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(
             string.Empty,
             Color.white,
             SingleInstance<StringManager>.Instance.getString("ConfirmSellEquip"),
             SingleInstance<StringManager>.Instance.getString("Sell"),
             delegate()
			 {
				 RequestCreatureSell();
			 },
			 Price._type, Price._price, 1);
	}

	/// <summary>
	/// Sends every selected EquipTag as a JSON array. item_type comes from the first item alone,
	/// and onClickSell has already made sure the list is not empty.
	/// </summary>
	void RequestCreatureSell()
	{
		SimpleJSON.JSONArray SelectCreatureList = new SimpleJSON.JSONArray();

        int i = 0;
        for (i = 0; i < SellList.Count; i++)
        {
            SelectCreatureList.Add(new SimpleJSON.JSONData(SellList[i].EquipTag));
        }

        Dictionary<string,string> param = new Dictionary<string, string>();
        param.Add("item_no", SelectCreatureList.ToString());
		param.Add("item_type", SellList[0].ProductTypeString);

        SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_sell_shop.php", param, ResponseCreatureSell, Popup_Loading.LoadingType.Basic);
    }

    /// <summary>
    /// The response body is not read; the screen simply reloads from the bag.
    /// </summary>
    void ResponseCreatureSell(SimpleJSON.JSONNode data)
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_pay_money");
		InitCreatureSell();
	}

    int AllPrice = 0;
    /// <summary>
    /// Gold per rarity point: with a value of 100, a rarity-3 item adds 300.
    /// </summary>
    int RarityPerPrice = 0;


    void onClickRarity(Cell_CreatureSellRarity cell)
    {
        cell.IsSelect = !cell.IsSelect;

        if (cell.IsSelect)
        {
            for (int i = 0; i < EquipList.Count; i++)
            {
                // The Contains check stops items already picked one by one from being added twice,
                // which would also count their price twice.
                if (EquipList[i].ItemRarity == cell.Rarity && !SellList.Contains(EquipList[i]))
                {
                    setPriceEquip(EquipList[i], true);
                    SellList.Add(EquipList[i]);
                }
            }
        }
        else
        {
            // The loop walks backwards so that removing an item does not skip the next one. It
            // also drops items of this rarity that were picked one by one.
            for (int i = SellList.Count - 1; i >= 0; i--)
            {
                if (SellList[i].ItemRarity == cell.Rarity)
                {
                    setPriceEquip(SellList[i], false);
                    SellList.Remove(SellList[i]);
                }
            }
        }

        setCreatureList(false);
    }

    /// <summary>
    /// For example, with RarityPerPrice 100, adding a rarity-2 and a rarity-4 item gives 600, and
    /// removing the rarity-2 one leaves 400.
    /// </summary>
    void setPriceEquip(Equip creature, bool IsAdd)
    {
        if (IsAdd)
        {
            AllPrice += (creature.ItemRarity * RarityPerPrice);
        }
        else
        {
            AllPrice -= (creature.ItemRarity * RarityPerPrice);
        }

        Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD, false);
    }
}
