/*
 * Battle entry popup for day, stamp and point dungeon levels. SetDungeonLevel stores the level,
 * sets the entry price and the decoration or boss cell, and lays out the teams. UIUpdate then
 * picks the navigation title from the level's event type. Entering runs CanEnterStage, sends the
 * battle request with buffs, plays the price animation, and starts the stage in BattleStart.
 * PhpSend and BeforePhpSend let other callers send their own request through the same animation
 * path. Battle point updates recompute the stage level and buff price for the selected team.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Popup_LevelDungeonEnter : Popup_Battle<Popup_LevelDungeonEnter>, IUseCreature {
	public Cell_StageMonster cell_boss;
	public UISprite DecoIlu;	
	public UILabel TeamBattlePoint;
	public GameObject TeamBattlePointParent;

	Action<JSONNode> battleStartCallback;
	Action<JSONNode> responeseBattleInCallback;

	static Popup_LevelDungeonEnter() {
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_EventDungeon/Popup_LevelDungeonEnter";
	}

	protected override void onInit() {
		base.onInit();

		//각 팀 셀을 넣음
		GameObject gobj = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureDetailInfo") as GameObject;
		// For each team background and each of the three team types, three cells are built from
		// the first offset in steps of 178 on x. Every cell's button calls onClickSquad with that
		// cell as its parameter.
		for (int i = 0; i < CreatureTeamBg.Length; i++) {
			for (int j = 0; j < 3; j++) {
				ENUM_TEAM_TYPE teamType = (ENUM_TEAM_TYPE)j;
				List<Cell_CreatureDetailInfo> cellCreatureList = InitCreatureTeam<Cell_CreatureDetailInfo>(teamType, gobj, CreatureTeamBg[i], new Vector3(-177, -30, 0), new Vector3(178, 0, 0), 3);
				
				for (int k = 0; k < cellCreatureList.Count; k++) {
					EventDelegate callback = new EventDelegate();
					callback.Set(this, "onClickSquad");
					callback.parameters[0].obj = cellCreatureList[k];
					cellCreatureList[k].button.onClick.Add(callback);
				}
			}
		}

		//버프 스케일 조정
		float scale = 0.8f;
		int potion = 0;
		int classes = 0;
		for (int i = 0; i < BuffCellList.Count; i++) {
			BuffCellList[i].cachedTransform.localScale = new Vector3(scale, scale, 1);
			
			if (BuffCellList[i].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.POTION) {
				Vector3 localPosition = BuffCellList[i].cachedTransform.localPosition;
				localPosition.y = -20f;
				// Potion buffs sit at y = -20 in a row spaced 100 apart. The first potion is at x
				// = -50, the second at 50.
				localPosition.x = - (50f) + (100 * potion);
				BuffCellList[i].cachedTransform.localPosition = localPosition;
				potion++;
			}
			if (BuffCellList[i].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.BUFF) {
				Vector3 localPosition = BuffCellList[i].cachedTransform.localPosition;
				localPosition.y = -20f;
				// Class buffs use the same row and spacing but start at x = -150. The third one
				// lands at 50.
				localPosition.x = - (150) + (100 * classes);
				BuffCellList[i].cachedTransform.localPosition = localPosition;
				classes++;
			}
		}
	}

	public SpecialDungeon.DungeonLevel DungeonLevel;

	internal void BattleStartInit() {
		MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
		// Records the selected PvE team type and the current team JSON before a battle starts.
		SingleInstance<BattleDataManager>.Instance.m_TeamData = getCurrentTeamJsonArray().ToString();
	}

	internal void PhpSend(string v, Dictionary<string, string> datas, Action<JSONNode> _responeseBattleIn, Action<JSONNode> _battleStart) {
		responeseBattleInCallback = _responeseBattleIn;
		// The callbacks are kept in fields until the response arrives, so a second PhpSend call
		// replaces the first one's callbacks.
		battleStartCallback = _battleStart;
		SingleInstance<NetworkManager>.Instance.requestApi(v, datas, PrcieAnimationRespon);
	}

	void PrcieAnimationRespon(JSONNode obj) {
		if (obj["error"] == null) {
			// The price animation, ending in the start callback, runs only when the response has
			// no error. The battle-in callback runs in both cases.
			PrcieAnimation(obj, battleStartCallback);
		}
		responeseBattleInCallback(obj);
	}

	protected override void UIUpdate() {
		base.UIUpdate();
		// DungeonLevel must already be set by SetDungeonLevel. STAMP and POINT share the event
		// dungeon title, and other types add no navigation here.
		switch (DungeonLevel.m_EventType) {
		case DungeonEventType.DAY_DUNGEON:
			popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("DayDungeon"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
			break;
		case DungeonEventType.NORMAL:
			popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GateDefenceBattleReady"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
			break;
		case DungeonEventType.STAMP_DUNGEON:
		case DungeonEventType.POINT_DUNGEON:
			popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Event_Dungeon"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
			break;
		}
		updatePopup();
	}

	public bool CanEnterStage() {
		// Checks run in this order, and the first failure stops entry. They are entry price, buff
		// price, a full creature bag, a full equipment bag, then team status.
		if (!MonoSingleInstance<AccountManager>.Instance.checkForResource(StageEnterPrice._type, StageEnterPrice._price)) {
			return false;
		}

		if (!CheckBuffPrice()) {
			return false;
		}

		//크리쳐 슬롯 체크
		if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax) {
			PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.CREATURE);
			return false;
		}
		//장비 슬롯 체크
		if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax) {
			PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.EQUIP);
			return false;
		}
		
		return CheckForTeamStatusWithMessage(false);
	}


	protected override void onClickStageEnter() {
		if (!CanEnterStage()) 
			return;

		Dictionary<string, string> datas = new Dictionary<string, string>();
		datas.Add("dungeon_id", DungeonLevel.DungeonID.ToString());
		datas.Add("dungeon_level", DungeonLevel.level.ToString());
		// BuffNoParam is read before BuyBuffList is cleared and refilled.
		datas.Add("buff_list", BuffNoParam());

		MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Clear();

		//일단 튜토리얼에선 구매 안하고 가도록
		if (!SingleInstance<GameManager>.Instance.IsScenarioTutorialOn) {
			for (int i = 0; i < BuffList.Count; i++) {
				MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Add(BuffList[i].ItemNo);
			}
		}


		SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/event_dungeon_battle.php", datas, responeseBattleIn);
	}

	void responeseBattleIn(JSONNode data) {
		if (data["error"] != null) {
			// Only INVALID_DUNGEON is handled here. It shows the error, closes this popup and
			// hides Popup_DayDungeon. Every other response goes on to the price animation.
			if (data["error"].Value == "INVALID_DUNGEON") {
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_DAYDUNGEONOUT"), null);
				onClickExit();
				PopupInstance<Popup_DayDungeon>.Hide();
				return;
			}
		}
		PopupInstance<Popup_PriceAnimation>.Show().StartAnimation(BattleStartBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData(StageEnterPrice._price, StageEnterPrice._type));
	}

	public void PrcieAnimation(JSONNode data, Action<JSONNode> callback) {
		PopupInstance<Popup_PriceAnimation>.Show().StartAnimation(BattleStartBtn.cachedTransform.position, data, callback, new Popup_PriceAnimation.PriceData(StageEnterPrice._price, StageEnterPrice._type));
		MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
	}



	void BattleStart(JSONNode data) {
		MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
		// The target stage is found by the response's main_no and sub_no, and the first entry at
		// that position is used. Every level type here starts in DAY_DUNGEON_BATTLE mode.
		SingleInstance<PlayGameManager>.Instance.TargetStage = SingleInstance<ClientDataManager>.Instance.getStageData(data["stage"]["scene"]["main_no"].AsInt)[data["stage"]["scene"]["sub_no"].AsInt][0];
		SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.DAY_DUNGEON_BATTLE, data, BuffList);
		SceneControl.m_TeamData = this.getTeamJsonArray(SelectTeamType).ToString();

		onClickExit();
	}

	protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType) {
		// Only the selected team's battle point is shown and used.
		if (TeamType != SelectTeamType) return;

		// The "#,#" format groups thousands, turning 12345 into "12,345". A point of 0 formats as
		// an empty string.
		TeamBattlePoint.text = Point.ToString("#,#");
		NGUIManager.WidgetsSort(TeamBattlePointParent, 5f);

		// The buff level is read before the stage level is updated, so UpdateBuffPrice gets the
		// previous value.
		int beforeLv = DungeonLevel.buffLevel;
		SaveBattlePoint = Point;
		UpdateStageLevel(Point);
		UpdateBuffPrice(beforeLv);
	}

	void UpdateStageLevel(int Point) {
		// Without a level, the maximum power is taken as 0.
		int max_power = DungeonLevel == null ? 0 : DungeonLevel.power;
		LevelCell.UpdateStageLevel(max_power, Point);
	}

	public void SetStaminaInfo(IStaminaInfo _staminaInfo) {
		// The price changes only when stamina info is given. The level is refreshed with the last
		// saved battle point either way.
		if (_staminaInfo != null) {
			//_staminaInfo의 price를 입력.
			//dungeon에서 넘어오는 _staminaInfo는 null이다.


			StageEnterPrice.setPrice(_staminaInfo.Stamina._price, _staminaInfo.Stamina._type);
		}
		UpdateStageLevel(SaveBattlePoint);


		if (DungeonLevel != null) {
			UpdateBuffPrice(DungeonLevel.buffLevel);
		}
	}

	int SaveBattlePoint;

	public Cell_StageLevelLabel LevelCell;

	public void SetDungeonLevel(SpecialDungeon.DungeonLevel _dungeonlevel, IStaminaInfo _staminaInfo = null) {
		
		// Both the decoration and the boss cell are hidden first. The event type then decides
		// which one, if either, is shown again.
		DecoIlu.cachedGameObject.SetActive(false);
		cell_boss.cachedGameObject.SetActive(false);
		DungeonLevel = _dungeonlevel;
		switch (DungeonLevel.m_EventType) {
		case DungeonEventType.DAY_DUNGEON:
			StageEnterPrice.setPrice(DungeonLevel.costStamina, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
			DecoIlu.cachedGameObject.SetActive(true);
			break;
		case DungeonEventType.STAMP_DUNGEON:
		case DungeonEventType.POINT_DUNGEON:
			// Stamp and point levels charge event stamina and show the level's boss.
			StageEnterPrice.setPrice(DungeonLevel.costStamina, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
			cell_boss.cachedGameObject.SetActive(true);

			string path = DungeonLevel.boss.IllustBattleAtlas;
			cell_boss.UserCreature = DungeonLevel.boss;
			break;
		default:
			// Any other type, including NORMAL, takes its price from the optional stamina info.
			SetStaminaInfo(_staminaInfo);
			break;
		}
		
		setTeamCreature();
		// Every component on this object or its children that has InvalidateObj is refreshed with
		// this popup. Objects without the method are ignored.
		BroadcastMessage("InvalidateObj", this, SendMessageOptions.DontRequireReceiver);
	}

	public Creature GetUsingCreature() {
		return DungeonLevel.boss;
	}

	public void BeforePhpSend(Dictionary<string, string> datas) {
		// Adds the same buff parameter and buy list bookkeeping as onClickStageEnter to a request
		// built elsewhere, for example one then sent through PhpSend.
		datas.Add("buff_list", BuffNoParam());

		MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Clear();

		//일단 튜토리얼에선 구매 안하고 가도록
		if (!SingleInstance<GameManager>.Instance.IsScenarioTutorialOn) {
			for (int i = 0; i < BuffList.Count; i++) {
				MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Add(BuffList[i].ItemNo);
			}
		}
	}
}
