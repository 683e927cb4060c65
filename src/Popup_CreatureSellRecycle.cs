/*
 * Works like the gold sell popup but trades creatures for the RECYCLE currency. The list comes
 * from the bag's recycle materials, the rarity buttons cover only a configured range, and each
 * creature's price grows with rarity through three configured weights. CreatureList, SellList and
 * AllPrice are kept in step in the same way, with every add or remove going through
 * setPriceCreature. The server response reloads the popup through InitCreatureSell, which clears
 * the selection and the total.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Popup_CreatureSellRecycle : PopupInstance<Popup_CreatureSellRecycle>
{

	public UltimateScroll	CreatureScroll;
	public UIButton			SellBtn;
	public CommonPrice		Price;
	public UISprite			BgSprite;

    private List<Creature>					CreatureList;
	private List<Cell_CreatureSell>			CellList;
	private List<Creature>					SellList;
    private List<Cell_CreatureSellRarity>	RarityCheckList;
	int											AllPrice = 0;
    int[]										rarityRange;
    /// <summary>
    /// Recycle price weights, parsed with the invariant culture so that a decimal point is read the
    /// same way on every device locale.
    /// </summary>
    float										priceWeight1, priceWeight2, priceWeight3;

	static Popup_CreatureSellRecycle()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureSell/Popup_CreatureSellRecycle";
	}

	protected override void onInit()
	{
		base.onInit();

        // RecycleShopRarityRange is read as a JSON array whose first two entries are the lowest
        // and highest rarity offered as buttons.
        SimpleJSON.JSONNode rarityNode = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RecycleShopRarityRange"));
        rarityRange = new int[2];
        rarityRange[0] = rarityNode[0].AsInt;
        rarityRange[1] = rarityNode[1].AsInt;

		SellList		= new List<Creature>();
        RarityCheckList = new List<Cell_CreatureSellRarity>();

		EventDelegate clickSell = new EventDelegate(this, "onClickSell");
		SellBtn.onClick.Add(clickSell);

        GameObject cellRarity = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSell/Cell_CreatureSellRarity") as GameObject;

        // One button per rarity in the inclusive range: for [2, 4] this makes three cells with
        // Rarity 2, 3 and 4 at x = -600, -450 and -300. If the upper bound is below the lower one,
        // no cell is made.
        for (int i = 0; i < (rarityRange[1] - rarityRange[0] + 1); i++)
        {
            Cell_CreatureSellRarity script = NGUITools.AddChild(BgSprite.cachedGameObject, cellRarity).GetComponent<Cell_CreatureSellRarity>();
             script.cachedTransform.localPosition = new UnityEngine.Vector3(-600 + i * 150, 277, 0);            
			script.Rarity = rarityRange[0] + i;
            RarityCheckList.Add(script);
        }

        priceWeight1 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureRecycleSellWeight1"), CultureInfo.InvariantCulture);
        priceWeight2 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureRecycleSellWeight2"), CultureInfo.InvariantCulture);
        priceWeight3 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureRecycleSellWeight3"), CultureInfo.InvariantCulture);
	}

    protected override void onStart()
    {
        base.onStart();

        // Handlers are attached here because the cells exist only after onInit; each delegate
        // carries its own cell.
        for (int i = 0; i < RarityCheckList.Count; i++)
        {
            EventDelegate cSell = new EventDelegate(this, "onClickRarity");
            cSell.parameters[0].value = RarityCheckList[i];
            RarityCheckList[i].Button.onClick.Add(cSell);
        }
    }

	protected override void UIUpdate()
	{
		base.UIUpdate();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("CreatureSellTitle"),
			GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, 
			new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.RECYCLE }
		);

		setBackGround();
        InitCreatureSell();

		HideUI();
	}

    private void InitCreatureSell()
    {
        CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getCreatureRecycleMaterials();
		UserBag.CreatureSort(ENUM_TEAM_TYPE.PVE_1, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_LOW, CreatureList, false);

		SellList.Clear();
		setCreatureList(true);

		AllPrice = 0;
		// The total starts at zero in the RECYCLE currency, the same currency setPriceCreature
		// later shows.
		Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.RECYCLE);

        for (int i = 0; i < RarityCheckList.Count; i++)
        {
            RarityCheckList[i].IsSelect = false;
        }
    }

	private void setCreatureCell(int CellIndex, int index)
	{
		CellList[CellIndex].UserCreature	= CreatureList[index];
		// The scroll reuses cells, so the mark is recomputed from SellList for whichever creature
		// the slot now shows.
		CellList[CellIndex].IsSell			= SellList.Contains(CreatureList[index]);
	}

	private int getCreatureCount()
	{
		if(CreatureList != null)
			return CreatureList.Count;
		return 0;
	}

	private void setCreatureList(bool IsReposition = true)
	{
		// Only the first call builds cells and wires their clicks; later calls refresh every cell
		// and scroll to the top only when asked.
		if(CreatureScroll.IsInit == false)
		{
			GameObject scroll		= Resources.Load("Prefabs/UI/Popup/Popup_CreatureSell/Cell_CreatureSell") as GameObject;
			CellList				= CreatureScroll.setUltimateScroll<Cell_CreatureSell>(
				scroll, 
				getCreatureCount,
				setCreatureCell
			);

			for(int i = 0; i < CellList.Count; i++)
			{
				EventDelegate cSell = new EventDelegate(this, "onClickCell");
				cSell.parameters[0].value	= CellList[i];
				CellList[i].button.onClick.Add(cSell);
			}
		}

		if(IsReposition)
			CreatureScroll.ResetPosition(0);
		CreatureScroll.CallNotiAllCell();
	}

	private void onClickCell(Cell_CreatureSell cell)
	{
		cell.IsSell = !cell.IsSell;

		if(cell.IsSell)
		{
            SellList.Add(cell.UserCreature);
            setPriceCreature(cell.UserCreature, true);
        }
		else
		{
            SellList.Remove(cell.UserCreature);
            setPriceCreature(cell.UserCreature, false);
        }
	}

	private void onClickSell()
	{
		if(SellList.Count > 0 )
		{
            int WarningRarity = 4;
            // The warning rule is the same as in the gold sell popup: rarity 4 or above, or
            // IsAlreadyLevelExceed, asks for confirmation first.
            Creature IsWarning = SellList.Find(target => target.CharRarity >= WarningRarity || target.IsAlreadyLevelExceed == true);
            if(IsWarning != null)
            {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ConfirmSellWarningCreature"), WarningRarity).ToString(), ConfirmSell);
            }
            else
            {
                ConfirmSell();
            }
		}
	}

    private void ConfirmSell()
    {
        // The confirmation uses the recycle wording and shows the type and amount held by Price;
        // RequestCreatureSell runs only if the player accepts.
        PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(string.Empty, UnityEngine.Color.white,
            SingleInstance<StringManager>.Instance.getString("CreatureRecycleMessage"),
            SingleInstance<StringManager>.Instance.getString("Recycle"), RequestCreatureSell, Price._type, Price._price, 1);

    }

	private void RequestCreatureSell()
	{
		SimpleJSON.JSONArray object_no = new SimpleJSON.JSONArray();

		for (int i = 0; i < SellList.Count; i++)
			object_no.Add(SellList[i].CharTag);

		Dictionary<string, string> parameters = new Dictionary<string, string>();

		// Sends the CharTags of all chosen creatures as a JSON array; the item type comes from the
		// first chosen creature, which exists because onClickSell requires a non-empty SellList.
		parameters.Add("item_no",		object_no.ToString());
        parameters.Add("item_type",		SellList[0].ProductTypeString);
		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_recycle_shop.php", parameters, ResponseCreatureSell);
	}

	private void ResponseCreatureSell(SimpleJSON.JSONNode data)
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_pay_money");
		InitCreatureSell();
	}

    private void onClickRarity(Cell_CreatureSellRarity cell)
     {
         cell.IsSelect = !cell.IsSelect;

        if (cell.IsSelect)
        {
            for (int i = 0; i < CreatureList.Count; i++)
            {
                if (CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.MILLE_DEALER || CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.RANGE_DEALER
                   || CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_BUFFER || CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER
                   || CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.NONE)
                {
                    // Adds only creatures of the listed types with a matching rarity that are not
                    // already chosen, so a second rarity click cannot count a creature twice.
                    if (CreatureList[i].CharRarity == cell.Rarity && !SellList.Contains(CreatureList[i]))
                    {
                        setPriceCreature(CreatureList[i], true);
                        SellList.Add(CreatureList[i]);
                    }
                }
            }
        }
        else
        {
            // The backward walk keeps indexes valid while entries are removed; every chosen
            // creature of that rarity goes, whatever its type.
            for (int i = SellList.Count-1; i >=0; i--)
            {
                if (SellList[i].CharRarity == cell.Rarity)
                {
                    setPriceCreature(SellList[i], false);
                    SellList.Remove(SellList[i]);
                }
            }
	}

        setCreatureList(false);
    }

    private void setPriceCreature(Creature creature, bool IsAdd)
    {
        // The price starts at priceWeight3. For each rarity step from 4 up to the creature's
        // rarity, it is multiplied by priceWeight1 and then increased by priceWeight2, so rarity 3
        // or lower keeps priceWeight3 unchanged. With weights 2, 5 and 10, rarity 5 gives 10*2+5 =
        // 25, then 25*2+5 = 55.
        float price = priceWeight3;
        for(int i=4; i<=creature.CharRarity; i++)
        {
            price = (price * priceWeight1) + priceWeight2;
        }

        // The price is rounded to a whole number before it is added or subtracted, so adding and
        // then removing the same creature cancels exactly.
        AllPrice += (IsAdd ? 1 : -1) * UnityEngine.Mathf.RoundToInt(price);
        Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.RECYCLE);
    }
}
