/*
 * Lets the player choose creatures to sell for gold, one cell at a time or a whole rarity at once,
 * and shows a running total in Price. CreatureList holds the sellable creatures from the bag
 * sorted by rarity, SellList holds the chosen ones, and AllPrice holds their summed price. Every
 * add or remove goes through setPriceCreature, so the total follows SellList. A sale passes
 * through an optional warning, a price confirmation and a server request, and the response reloads
 * everything through InitCreatureSell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_CreatureSell : PopupInstance<Popup_CreatureSell>
{

	public UltimateScroll CreatureScroll;
	public UIButton SellBtn;
	public CommonPrice Price;
	public UISprite BgSprite;

    private List<Creature> CreatureList;
	private List<Cell_CreatureSell> CellList;
	private List<Creature> SellList;
    private List<Cell_CreatureSellRarity> RarityCheckList;
	int AllPrice = 0;
    /// <summary>
    /// Gold per rarity step, parsed from the RaritySellPrice client data; int.Parse throws if that
    /// value is not an integer.
    /// </summary>
    int RarityPerPrice = 0;


    static Popup_CreatureSell()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureSell/Popup_CreatureSell";
	}

	protected override void onInit()
	{
		base.onInit();

		SellList		= new List<Creature>();
        RarityCheckList = new List<Cell_CreatureSellRarity>();

		EventDelegate clickSell = new EventDelegate(this, "onClickSell");
		SellBtn.onClick.Add(clickSell);

        GameObject cellRarity = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSell/Cell_CreatureSellRarity") as GameObject;


        // One check cell per rarity from 1 to Creature.MaxRarity, placed 130 units apart from x =
        // -600, so the cell with i = 2 sits at x = -340 and has Rarity 3.
        for (int i = 0; i < Creature.MaxRarity; i++)
        {
             Cell_CreatureSellRarity script = NGUITools.AddChild(BgSprite.cachedGameObject, cellRarity).GetComponent<Cell_CreatureSellRarity>();
             script.cachedTransform.localPosition = new Vector3((-600) + i * 130, 282, 0);
            
            script.CheckSprite.width    = (int)(script.CheckSprite.width * 0.8f);
            script.CheckSprite.height   = (int)(script.CheckSprite.height * 0.8f);
            script.Rarity = i + 1;
            RarityCheckList.Add(script);
        }

        RarityPerPrice = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));
	}

    protected override void onStart()
    {
        base.onStart();

        // Rarity click handlers are attached here, after onInit has created the cells; each
        // delegate carries its own cell as the parameter.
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
			new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH }
		);

		setBackGround();
        // Each UI refresh reloads the list and drops any selection, so the popup starts with
        // nothing chosen and a zero price.
        InitCreatureSell();

		HideUI();
	}

    private void InitCreatureSell()
    {
        CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getCreatureSellList();
        UserBag.CreatureSort(ENUM_TEAM_TYPE.PVE_1, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_LOW, CreatureList, false);

		SellList.Clear();
		setCreatureList(true);

		AllPrice = 0;
		Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD);

        for (int i = 0; i < RarityCheckList.Count; i++)
        {
            RarityCheckList[i].IsSelect = false;
        }
    }

	private void setCreatureCell(int CellIndex, int index)
	{
		// The scroll calls this for each visible cell, pairing a reused slot with a position in
		// CreatureList, so the sell mark is recomputed from SellList rather than kept on the cell.
		CellList[CellIndex].UserCreature	= CreatureList[index];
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
		// Cells and their click handlers are created only on the first call; later calls only
		// reposition when asked and refresh every cell.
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
		// The cell flips its own mark here, so no list refresh is needed; SellList and the price
		// follow the new state.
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
            // If any chosen creature has rarity 4 or above or is flagged IsAlreadyLevelExceed, a
            // confirm message with 4 inserted into its text opens first; otherwise the price
            // confirmation opens directly.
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
        PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(string.Empty, UnityEngine.Color.white,
            SingleInstance<StringManager>.Instance.getString("CreatureSellMessage"),
            SingleInstance<StringManager>.Instance.getString("Sell"), RequestCreatureSell, Price._type, Price._price, 1);

    }

	private void RequestCreatureSell()
	{
		// Sends the CharTag of every chosen creature as a JSON array and the item type of the
		// first one; onClickSell reaches this only with at least one creature chosen.
		SimpleJSON.JSONArray object_no = new SimpleJSON.JSONArray();
        
		for (int i = 0; i < SellList.Count; i++)
			object_no.Add(SellList[i].CharTag);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
        
        parameters.Add("item_no",		object_no.ToString());
        parameters.Add("item_type",		SellList[0].ProductTypeString);
		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_sell_shop.php", parameters, ResponseCreatureSell);
	}

	private void ResponseCreatureSell(SimpleJSON.JSONNode data)
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_pay_money");
		InitCreatureSell();
	}

    private void onClickRarity(Cell_CreatureSellRarity cell)
     {
         // Selecting a rarity adds every creature of that rarity and of the listed types that is
         // not yet chosen; deselecting removes every chosen creature of that rarity, whatever its
         // type.
         cell.IsSelect = !cell.IsSelect;

        if (cell.IsSelect)
        {
            for (int i = 0; i < CreatureList.Count; i++)
            {
                if (CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.MILLE_DEALER || CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.RANGE_DEALER
                   || CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_BUFFER || CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER
                   || CreatureList[i].mInfo.CharType == ENUM_CREATURE_TYPE.NONE)
                {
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
            // Walks backward so that removing an entry does not skip the next one.
            for (int i = SellList.Count-1; i >=0; i--)
            {
                if (SellList[i].CharRarity == cell.Rarity)
                {
                    setPriceCreature(SellList[i], false);
                    SellList.Remove(SellList[i]);
                }
            }
	}

        // Refreshes every cell without scrolling back to the top.
        setCreatureList(false);
    }

    private void setPriceCreature(Creature creature, bool IsAdd)
    {
        // Example: with a RarityPerPrice of 100, a rarity 3 creature raises the total by 300 when
        // added and lowers it by 300 when removed.
        if(IsAdd == true)
            AllPrice += creature.CharRarity * RarityPerPrice;
        else
            AllPrice -= creature.CharRarity * RarityPerPrice;
        Price.setPrice(AllPrice, Item.ENUM_ITEM_BUY_TYPE.GOLD);
    }
}
