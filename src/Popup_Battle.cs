/*
 * Base for battle-entry popups that combine squad selection with purchasable pre-battle buffs and
 * potions. onInit builds one Cell_BattleBuff per buff item usable for BuffType, placing creature
 * buffs under BuffBg and potions under PotionBg in a two-column grid. It also wires the start,
 * squad and buff buttons. onClickBuff toggles cells in and out of BuffList. Derived classes price
 * the selection with BuffAllPrice or CheckBuffPrice, serialise it with BuffNoParam and validate
 * the team with CheckForTeamStatus. UIUpdate clears the selection unless IsBuffLock is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class Popup_Battle<T> : Popup_SquadSetting<T> where T : Popup_SquadSetting<T> {

	public UISprite PotionBg;
	public UISprite BuffBg;
	public UIButton BattleStartBtn;
	public UIButton SquadBtn;
	public GameObject[] CreatureTeamBg;
	public List<Buff>	BuffList;
	protected List<Cell_BattleBuff> BuffCellList;
	public CommonPrice StageEnterPrice;
	/// <summary>
	/// Read by onInit to filter which buffs get cells; its value at that moment decides the grid.
	/// </summary>
	protected Buff.ENUM_BUFF_CONTENT_TYPE	BuffType;
	/// <summary>
	/// Price tier passed to every cell and price lookup; changed through UpdateBuffPrice.
	/// </summary>
	private int PriceLevel = 0;

	protected bool IsBuffLock = false;

	protected override void onInit()
	{
		base.onInit();
		IsCreatureDataLock = false;
		BuffList = new List<Buff>();
		BuffCellList  = new List<Cell_BattleBuff>();
		IsPreventTeamChangeCheck = true;

		// The buff grid is built only when both backgrounds are assigned.
		if(BuffBg != null && PotionBg != null)
		{
			GameObject CellObj = Resources.Load("Prefabs/UI/Popup/Popup_StageEnter/Cell_BattleBuff") as GameObject;
			List<Item.ItemInfoData> InfoBuff = SingleInstance<ClientDataManager>.Instance.getItemListWithType(Item.ENUM_ITEM_TYPE.BUFF);

			List<Buff> BuffCreatureList = new List<Buff>();
			List<Buff> BuffPotionList = new List<Buff>();

			// Grid cell i sits in column i % 2 and row i / 2: i = 3 lands at x = -65 + 130 = 65, y
			// = 80 - 160 = -80.
			float StartX = -65f;
			float XWork = 130;
			float StartY = 80f;
			float YWork = 160;

			for(int i = 0; i < InfoBuff.Count; i ++)
			{
				Buff NewBuff = SingleInstance<GameManager>.Instance.makeItem(InfoBuff[i].ItemNo) as Buff; 
				if(NewBuff.IsEnableBuff(BuffType))
				{
					// Buffs of any other detail type get no cell.
					switch (NewBuff.BuffDetailType)
					{
						case Buff.ENUM_BUFF_DETAIL_TYPE.BUFF:
							BuffCreatureList.Add(NewBuff);
							break;
						case Buff.ENUM_BUFF_DETAIL_TYPE.POTION:
							BuffPotionList.Add(NewBuff);
							break;
					}
				}
			}
			
			for(int i = 0; i < BuffCreatureList.Count; i++)
			{
				var Bufficon = NGUITools.AddChild(BuffBg.cachedGameObject,CellObj).GetComponent<Cell_BattleBuff>();
				Bufficon.cachedTransform.localPosition = new Vector3( StartX + XWork * (i % 2), StartY - YWork * (i / 2),0.0f);
				var ButtonDelegate = new EventDelegate();
				ButtonDelegate.Set(this, "onClickBuff");
				// The clicked cell is bound as the delegate's argument, so onClickBuff knows which
				// one was toggled.
				ButtonDelegate.parameters[0].value = Bufficon;
				Bufficon.Button.onClick.Add(ButtonDelegate);
				
				Bufficon.setBuffData(BuffCreatureList[i], PriceLevel);
				BuffCellList.Add(Bufficon);
			}
			
			for(int i = 0; i < BuffPotionList.Count; i++)
			{
				var Bufficon = NGUITools.AddChild(PotionBg.cachedGameObject,CellObj).GetComponent<Cell_BattleBuff>();
				Bufficon.cachedTransform.localPosition = new Vector3(StartX + XWork * (i % 2),StartY- YWork * (i / 2),0.0f);
				var ButtonDelegate = new EventDelegate();
				ButtonDelegate.Set(this, "onClickBuff");
				ButtonDelegate.parameters[0].value = Bufficon;
				Bufficon.Button.onClick.Add(ButtonDelegate);
				
				Bufficon.setBuffData(BuffPotionList[i], PriceLevel);
				BuffCellList.Add(Bufficon);
			}
		}

		// A start handler already assigned on the button is kept; the default one is added only
		// when there is none.
		if(BattleStartBtn.onClick.Count == 0)
		{
			var ButtonDelegate = new EventDelegate();
			ButtonDelegate.Set(this, "onClickStageEnter");
			BattleStartBtn.onClick.Add(ButtonDelegate);
		}
		var SquadButtonDelegate = new EventDelegate();
		SquadButtonDelegate.Set(this, "onClickSquadPopup");
		SquadBtn.onClick.Add(SquadButtonDelegate);

		// Team selection for this popup is PVE_1.
		SelectTeamType = ENUM_TEAM_TYPE.PVE_1;
	}
	protected override void onStart()
	{
		base.onStart();

		BattleStartBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_1") );
		BattleStartBtn.PushEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_2") );
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// IsBuffLock keeps the chosen buffs across UI refreshes; onClickExit clears it.
		if(IsBuffLock == false)
		{
			BuffReset();
		}
	}

	protected void BuffReset()
	{
		// Empties the selection and deselects every cell so the two stay in step.
		BuffList.Clear();
		for(int i = 0; i < BuffCellList.Count; i++)
		{
			BuffCellList[i].IsSelect = false;
		}
	}

	protected override void onClickSquad(Cell_Creature obj)
	{
		if(obj.UserCreature == null)
		{
			return;
		}
		Creature Selected = obj.UserCreature;
		ENUM_TEAM_TYPE SearchTeamType = SelectTeamType;
		PopupInstance<Popup_CreatureInfo>.Show().setPopup(Selected, Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION, SearchTeamType);
	}

	protected abstract void onClickStageEnter();

	protected void UpdateBuffPrice(int Level)
	{
		PriceLevel = Level;

		// Each cell is re-set with its own buff so its shown price follows the new level.
		for(int i = 0 ; i < BuffCellList.Count ; i++)
		{
			BuffCellList[i].setBuffData(BuffCellList[i].UserBuff, PriceLevel);
		}
	}

	/// <summary>
	/// Sums the stage price of each selected buff the player holds none of; owned buffs (ItemAmount
	/// &gt; 0) cost nothing. Prices of different buy types are added into one number;
	/// CheckBuffPrice keeps them apart.
	/// </summary>
	protected float BuffAllPrice()
	{
		float price = 0.0f;
		for(int i = 0 ; i < BuffList.Count ; i ++ )
		{
			var PlayerBuff = MonoSingleInstance<AccountManager>.Instance.Player.Bag.BuffList.Find(target => target.ItemNo == BuffList[i].ItemNo) as Buff;
			if(PlayerBuff != null)
			{
				if(PlayerBuff.ItemAmount > 0) 
				{
					continue;
				}
			}
			price += BuffList[i].BuffPriceStageData(PriceLevel);
		}
		return price;
	}

	/// <summary>
	/// Totals the unowned selected buffs per buy type, then checks each total with checkForResource
	/// and returns false at the first shortfall, showing a message when IsMessage is set. An empty
	/// selection returns true.
	/// </summary>
	protected bool CheckBuffPrice(bool IsMessage = true)
	{
		Dictionary<Item.ENUM_ITEM_BUY_TYPE,float> haveData = new Dictionary<Item.ENUM_ITEM_BUY_TYPE, float>();
		for(int i = 0 ; i < BuffList.Count ; i ++ )
		{
			var PlayerBuff = MonoSingleInstance<AccountManager>.Instance.Player.Bag.BuffList.Find(target => target.ItemNo == BuffList[i].ItemNo) as Buff;
			if(PlayerBuff != null)
			{
				if(PlayerBuff.ItemAmount > 0) 
				{
					continue;
				}
			}
			if(!haveData.ContainsKey(BuffList[i].ItemBuyType)) 
			{
				haveData.Add(BuffList[i].ItemBuyType,0.0f);
			}


			float del = haveData[BuffList[i].ItemBuyType];
			haveData[BuffList[i].ItemBuyType] = del + BuffList[i].BuffPriceStageData(PriceLevel);

		}
		
		foreach(KeyValuePair<Item.ENUM_ITEM_BUY_TYPE,float> kvp in haveData)
		{
			if(!MonoSingleInstance<AccountManager>.Instance.checkForResource(kvp.Key, kvp.Value, IsMessage))
			{
				return false;
			}
		}

		return true;
	}
	
	protected void onClickBuff(Cell_BattleBuff cell) 
	{
		cell.IsSelect = !cell.IsSelect;

		if(cell.IsSelect)
		{
			// The Contains check keeps a buff from being listed twice.
			if(!BuffList.Contains(cell.UserBuff))
			{
				BuffList.Add(cell.UserBuff);
			}
		}
		else
		{
			BuffList.Remove(cell.UserBuff);
		}

		// Runs the scenario check after every toggle.
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, false);
	}

	void onClickSquadPopup()
	{
		PopupInstance<Popup_Squad>.Show().setViewTab(false);
	}

	/// <summary>
	/// Returns a JSON array string of the selected item numbers in selection order; an empty
	/// selection gives an empty array.
	/// </summary>
	protected string BuffNoParam()
	{
		System.Text.StringBuilder	param = CommonNew.StrBuilder;
		
		SimpleJSON.JSONArray json = new SimpleJSON.JSONArray();
		for(int i = 0 ; i < BuffList.Count; i++)
		{
			json.Add(new SimpleJSON.JSONData(BuffList[i].ItemNo));
		}
		return json.ToString();
	}

	protected override void updatePopup()
	{
		base.updatePopup();
		UpdateSquad();
	}

	protected override void UpdateSquad()
	{
	}
	
	/// <summary>
	/// Same check as CheckForTeamStatus for the selected team, plus an error popup when it fails.
	/// </summary>
	protected bool CheckForTeamStatusWithMessage(bool IsMaxTeam = false)
	{
		bool CreatureCheck = CheckForTeamStatus(SelectTeamType, IsMaxTeam);
		if (CreatureCheck == false)
		{
			PopupInstance<Popup_Message>.Show().setMessage(
				SingleInstance<StringManager>.Instance.getString("StageEnterTeamError"),
				null);
		}
		return CreatureCheck;
	}
	/// <summary>
	/// Without IsMaxTeam at least one slot must hold a creature; with it, every slot must. A team
	/// with two of three slots filled passes the first and fails the second.
	/// </summary>
	protected bool CheckForTeamStatus(ENUM_TEAM_TYPE TeamType, bool IsMaxTeam)
	{
		if (IsMaxTeam == false && getJoinCreatureInfoList(TeamType).Find(target => target.UserCreature != null) == null ||
			IsMaxTeam == true && getJoinCreatureInfoList(TeamType).Find(target => target.UserCreature == null) != null)
		{
			return false;
		}
		return true;
	}

	protected override void onClickExit()
	{
		base.onClickExit();
		IsBuffLock = false;
	}
	
}
