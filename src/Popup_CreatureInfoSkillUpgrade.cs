/*
 * Lets the player stage level-ups on two active skills of one creature, with three passive skills
 * shown for reference, and then apply them through the server. Each staged level adds its gold
 * price and one skill point to running totals, and the resource displays show those totals as
 * pending costs. Reset and the server response take the totals back down. The discount rate from
 * the event cell is passed to the skill cells. While a confirmation prompt is open or the popup is
 * out of use, a rate change is only recorded, and ResponseUpgradeEnd replays it later. A coroutine
 * refreshes the skill point label and charge countdown once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_CreatureInfoSkillUpgrade : PopupInstance<Popup_CreatureInfoSkillUpgrade> {
	public UILabel SkillPointLabel;
	public UserResource GoldResource;
	public UserResource CashResource;
	public Cell_GameEvent EventCell;
	
	/// <summary>
	/// The gold and skill points held by staged level-ups that are not yet applied, summed over
	/// both skill cells. AddSkillPrice raises them, and RemoveSkillPrice, responseSkillUpgrade and
	/// Reset lower them.
	/// </summary>
	int AllSkillPrice;
	int AllSkillPoint;
	/// <summary>
	/// The cell whose upgrade request is in flight, so that responseSkillUpgrade knows which skill
	/// to settle.
	/// </summary>
	Cell_CreatureInfoSkillSkill UpgradeSkill;
	
	/// <summary>
	/// Set in onInit from the "SkillPointCharge" client data: the points a charge grants, the
	/// currency it costs and its price.
	/// </summary>
	int SkillChargePoint;
	Item.ENUM_ITEM_BUY_TYPE SkillChargeBuyType;
	int SkillChargePointPrice;
	
	List<Cell_CreatureInfoSkillPassive> PassiveCellList;
	List<Cell_CreatureInfoSkillSkill> SkillCellList;

	/// <summary>
	/// IsUIStart becomes true one frame after UIUpdate; before that, rate changes update the cells
	/// silently. While IsPreventChangeEvent is set, rate changes only set IsEventChange.
	/// IsEventEnable is the event state sent to the server as is_skill_event.
	/// </summary>
	bool IsUIStart = false;
	bool IsPreventChangeEvent = false;
	bool IsEventChange = false;
	bool IsEventEnable = false;

	Creature _UserCreature;
	Creature UserCreature {
		get {
			return _UserCreature;
		}
	}
	float EventRate;
	/// <summary>
	/// Used by onClickExit to ask before staged level-ups are discarded.
	/// </summary>
	public bool IsSkillUpgrade {
		get {
			return AllSkillPrice > 0;
		}
	}
	
	static Popup_CreatureInfoSkillUpgrade() {
		_IsBg = false;
		_IsBgExit = false;
		
		_IsPreventTouch = true;
		
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo/Popup_CreatureInfoSkillUpgrade";
	}
	
	protected override void onInit() {
		base.onInit();

		PassiveCellList = new List<Cell_CreatureInfoSkillPassive>();
		SkillCellList = new List<Cell_CreatureInfoSkillSkill>();

		GameObject SkillObj = Resources.Load("Prefabs/UI/Popup/Popup_CreatureInfo/Cell_CreatureInfoSkillSkill") as GameObject;
		// The list order matters: setSkillUpgrade gives cell i the skill type (ENUM_SKILL_TYPE)i.
		for (int i = 0; i < 2; i++) {
			Cell_CreatureInfoSkillSkill Cell = NGUITools.AddChild(cachedGameObject, SkillObj).GetComponent<Cell_CreatureInfoSkillSkill>();
			SkillCellList.Add(Cell);
			switch(i) {
			case 0:
				Cell.cachedTransform.localPosition = new Vector3(-283f, 66f, 0f);
				break;
			case 1:
				Cell.cachedTransform.localPosition = new Vector3(283f, 66f, 0f);
				break;
			}
		}

		GameObject PassiveObj = Resources.Load("Prefabs/UI/Popup/Popup_CreatureInfo/Cell_CreatureInfoSkillPassive") as GameObject;
		for (int i = 0; i < 3; i++) {
			Cell_CreatureInfoSkillPassive Cell = NGUITools.AddChild(cachedGameObject, PassiveObj).GetComponent<Cell_CreatureInfoSkillPassive>();
			PassiveCellList.Add(Cell);
			switch(i) {
			case 0:
				Cell.cachedTransform.localPosition = new Vector3(-380f, -220f, 0f);
				break;
			case 1:
				Cell.cachedTransform.localPosition = new Vector3(0f, -220f, 0f);
				break;
			case 2:
				Cell.cachedTransform.localPosition = new Vector3(380f, -220f, 0f);
				break;
			}
		}

		AllSkillPrice = 0;
		AllSkillPoint = 0;

		// The data is read as [points, [buyType, price]]; for example [5, ["x", 100]] gives 5
		// points bought for 100 of the currency that "x" maps to.
		JSONNode ClientData = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("SkillPointCharge"));
		SkillChargePoint = ClientData[0].AsInt;
		SkillChargeBuyType = Item.getItemBuyType(ClientData[1][0].Value);
		SkillChargePointPrice = ClientData[1][1].AsInt;

		EventCell.EventType = GameEvent.ENUM_EVENT_TYPE.CREATURE_SKILL_UP_DISCOUNT_PRICE;
		EventCell.EventCallback = GameEventRate;
	}
	
	protected override void onStart() {
		base.onStart();

		// EventDelegate binds handlers by method name, so renaming onClickSkillUpgrade,
		// onClickResetUpgrade or onClickUpgradeApply breaks these buttons. Parameter 0 carries the
		// cell, so one handler can serve both cells.
		for (int i = 0; i < SkillCellList.Count; i++) {
			EventDelegate Delegate = new EventDelegate();
			Delegate.Set(this, "onClickSkillUpgrade");
			Delegate.parameters[0].value = SkillCellList[i];
			SkillCellList[i].Button.onClick.Add(Delegate);

			EventDelegate ResetDelegate = new EventDelegate();
			ResetDelegate.Set(this, "onClickResetUpgrade");
			ResetDelegate.parameters[0].value = SkillCellList[i];
			SkillCellList[i].ResetButton.onClick.Add(ResetDelegate);

			EventDelegate ApplyDelegate = new EventDelegate();
			ApplyDelegate.Set(this, "onClickUpgradeApply");
			ApplyDelegate.parameters[0].value = SkillCellList[i];
			SkillCellList[i].ApplyButton.onClick.Add(ApplyDelegate);
		}

		setQuestBeginer ();
	}

	protected override void onUse() {
		base.onUse();
		// Clears the prevent flag and replays any rate change that was recorded while the popup
		// was not in use.
		ResponseUpgradeEnd(false);
	}
	protected override void onNotUse() {
		base.onNotUse();
		IsPreventChangeEvent = true;
	}

	protected override void UIUpdate() {
		base.UIUpdate();
		// Started by name, so the method must keep the name StartRoutine. It sets IsUIStart one
		// frame later, which keeps the first rate callback from showing a message or resetting the
		// staged levels.
		StartCoroutine("StartRoutine");
	}

	IEnumerator StartRoutine() {
		yield return null;
		IsUIStart = true;
	}

	/// <summary>
	/// Always stores the rate so that it can be replayed later. When changes are allowed, it pushes
	/// the rate to every skill cell. Once the UI has started, it also announces the change and
	/// calls Reset, because staged prices were computed at the old rate.
	/// </summary>
	void GameEventRate(float rate) {
		EventRate = rate;
		if (!IsPreventChangeEvent) {
			IsEventEnable = EventCell.IsEnable;
			for (int i = 0; i < SkillCellList.Count; i++) {
				SkillCellList[i].SkillEventValue = EventRate;
			}

			if (IsUIStart) {
				ShowEventChangeMessage();
				Reset();
			}
		} else {
			IsEventChange = true;
		}
	}
	
	public void setSkillUpgrade(Creature Creature) {
		_UserCreature = Creature;

		for (int i = 0; i < SkillCellList.Count; i++) {
			// Cells 0 and 1 take the first two ENUM_SKILL_TYPE values, matching their creation
			// order in onInit.
			SkillCellList[i].setCreatureSkill (UserCreature, (Skill.ENUM_SKILL_TYPE)i, true);
		}

		for (int i = 0; i < PassiveCellList.Count; i++) {
			switch(i) {
			case 0:
				PassiveCellList[i].setCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE, true);
				break;
			case 1:
				PassiveCellList[i].setCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1, true);
				break;
			case 2:
				PassiveCellList[i].setCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2, true);
				break;
			}
		}

		// Each call starts another timer loop, which refreshes the label every second for as long
		// as the coroutine runs.
		StartCoroutine(SkillTimer());
		UpdateResource();
	}

	protected override void onClickExit() {
		if (IsSkillUpgrade) {
			// On confirm, Reset puts the staged levels back before the popup closes, so the
			// creature is not left with unpaid levels.
			PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillUpgradeReset"),
                ()=> {
                    Reset();
                    IsUIStart = false;
                    base.onClickExit();
                }
			);
		} else {
			IsUIStart = false;
			base.onClickExit();
		}
	}

	/// <summary>
	/// Checks that the player can afford the whole staged total plus the new price; for example,
	/// with 300 staged and a price of 200, it checks for 500 gold. The totals change only if that
	/// check passes.
	/// </summary>
	bool AddSkillPrice(int Price) {
		int temp = AllSkillPrice + Price;
		bool Res = MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, temp);
		if(Res) {
			AllSkillPoint ++;
			AllSkillPrice = temp;
			updatePopup();
		}

		return Res;
	}

	/// <summary>
	/// Has no floor check. The caller must pass the price of the exact level being removed, or the
	/// totals drift.
	/// </summary>
	public void RemoveSkillPrice(int Price) {
		int temp = AllSkillPrice - Price;
		AllSkillPoint --;
		AllSkillPrice = temp;
		updatePopup();
	}

	void onClickSkillUpgrade(Cell_CreatureInfoSkillSkill cell) {
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item");
		
		bool IsUpgrade = false;
		int SkillPrice = 0;

		Skill Skill = Cell_CreatureInfoSkillPassive.getTargetSkill(UserCreature, cell.SkillType);
		// The next level needs AllSkillPoint + 1 points. A player with 3 points and 3 already
		// staged fails the check (3 < 4) and is offered the charge purchase instead.
		if (MonoSingleInstance<AccountManager>.Instance.Player.SkillPoint < AllSkillPoint + 1) {
			PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(null, Color.white, CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillPointLeak"), SkillChargePoint).ToString(),
                SingleInstance<StringManager>.Instance.getString("Confirm"),RequestSkillPoint,SkillChargeBuyType,SkillChargePointPrice,1);
		} else {
			IsUpgrade = Skill.IsSkillUpgrade(cell.UserCreature.CharRarity);
			SkillPrice = cell.ResultSkillPrice;
			
			// The level is raised in memory only when the skill allows another level and the price
			// is affordable. The server sees it only on apply.
			if (IsUpgrade && AddSkillPrice(SkillPrice)) {
				Skill.Level ++;
				cell.UpdateInfo();
				UpdateTime();
			}
		}
	}

	void onClickResetUpgrade(Cell_CreatureInfoSkillSkill cell) {
		Skill Skill = Cell_CreatureInfoSkillPassive.getTargetSkill(UserCreature, cell.SkillType);
		if (Skill != null) {
			int origin = cell.OriginSkillLevel;
			int Current = Skill.Level;

			// Lowers the level one step at a time and prices each step at the level just reached.
			// For origin 2 and current 4, it removes the price at level 3 and then the price at
			// level 2, the same prices responseSkillUpgrade sums upward.
			for (int i = Current; i > origin; i--) {
				Skill.Level --;
				int Price = cell.CalculateSkillPrice(Skill.SkillPrice);
				RemoveSkillPrice(Price);
			}

			cell.setCreatureSkill(UserCreature, cell.SkillType, false);
			UpdateTime();
		}
	}

	void onClickUpgradeApply(Cell_CreatureInfoSkillSkill cell) {
		// Rate changes stay deferred while the prompt is open. Both prompt paths must end in
		// ResponseUpgradeEnd (cancel directly, confirm through the server response) to lift this.
		IsPreventChangeEvent = true;
		
		Skill Skill = Cell_CreatureInfoSkillPassive.getTargetSkill(UserCreature, cell.SkillType);
        PopupInstance<Popup_Message>.Show().setPopupConfirm(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillUpgradeMessage"), Skill.Name).ToString(), 
            () => {
                requestSkillUpgrade(cell);
            },
            () => {
                ResponseUpgradeEnd(false);
            });
	}

	/// <summary>
	/// IsReset forces a replay of the stored rate even when no change was recorded. On the error
	/// path, that replay resets the staged levels once the UI has started.
	/// </summary>
	void ResponseUpgradeEnd(bool IsReset) {
		IsPreventChangeEvent = false;
		if (IsEventChange || IsReset) {
			GameEventRate(EventRate);
			IsEventChange = false;
		}
	}

	void ShowEventChangeMessage() {
		if(EventCell.IsEnable) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillUpgradeEventOn"));
		} else {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillUpgradeEventOff"));
		}
	}

	/// <summary>
	/// Skill point
	/// </summary>
	#region Skill Point
	void RequestSkillPoint() {
		// Sends the request only if the charge price is affordable. The response handler just
		// refreshes the label.
		if (MonoSingleInstance<AccountManager>.Instance.checkForResource(SkillChargeBuyType, SkillChargePointPrice)) {
			SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_skill_point_charge.php", null, ResponseSkillPoint, Popup_Loading.LoadingType.Basic);
		}
	}

	void ResponseSkillPoint(JSONNode data) {
		UpdateTime();
	}

	IEnumerator SkillTimer() {
		while (true) {
			UpdateTime();
			yield return new WaitForSeconds(1f);
		}
	}

	void UpdateTime() {
		double SkillChargeRemainingTime = MonoSingleInstance<AccountManager>.Instance.Player.SkillPointTime;
		// The seconds left in the current point interval. For example, 250 seconds remaining with
		// an interval of 180 gives 250 % 180 = 70, shown as "1:10".
		int SkillEverySecond = (int)(SkillChargeRemainingTime - SingleInstance<GameManager>.Instance.NowTime) % SingleInstance<GameManager>.Instance.PerSkillPointTime;
		// Shows the points left after staged level-ups.
		int SkillPoint = MonoSingleInstance<AccountManager>.Instance.Player.SkillPoint - AllSkillPoint;

		System.Text.StringBuilder sb = CommonNew.StrBuilder;
		sb.AppendFormat("{0} : {1}", SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillPoint"), SkillPoint);
		if (SkillChargeRemainingTime > SingleInstance<GameManager>.Instance.NowTime) {
			sb.AppendFormat(" ({0}:{1:00})", SkillEverySecond / 60, SkillEverySecond % 60);
		}

		SkillPointLabel.text = sb.ToString();
	}
	#endregion

	#region Skill Upgrade
	public void requestSkillUpgrade(Cell_CreatureInfoSkillSkill cell) {
		Skill Skill = Cell_CreatureInfoSkillPassive.getTargetSkill(UserCreature, cell.SkillType);
		string strSkillType = null;
		// Only SKILL and ACTION have server codes. For any other type, no request is sent.
		switch(Skill.SkillType) {
		case Skill.ENUM_SKILL_TYPE.SKILL:
			strSkillType = "s";
			break;
		case Skill.ENUM_SKILL_TYPE.ACTION:
			strSkillType = "a";
			break;
		}

		if (!string.IsNullOrEmpty(strSkillType)) {
			UpgradeSkill = cell;

			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("creature_no", UserCreature.CharTag.ToString());
			data.Add("creature_skill_type", strSkillType);
			// Sends the staged level, not the number of steps.
			data.Add("creature_skill_level", Skill.Level.ToString());
			data.Add("is_skill_event", IsEventEnable ? "1" : "0");

			SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_skill_upgrade.php", data, responseSkillUpgrade, Popup_Loading.LoadingType.Basic);
		}
	}

	void responseSkillUpgrade(JSONNode data) {
		JSONNode error = data["error"];
		// Any error node makes ResponseUpgradeEnd replay the rate with a reset, which drops every
		// staged level.
		if (error != null) {
			ResponseUpgradeEnd(true);
		} else {
			Skill Skill = Cell_CreatureInfoSkillPassive.getTargetSkill(UserCreature, UpgradeSkill.SkillType);
			int originLevel = UpgradeSkill.OriginSkillLevel;
			int nowLevel = Skill.Level;
			int SkillUpgradePrice = 0;

			// Recomputes what the applied cell had staged. It prices each level from the origin up
			// before raising it; for origin 1 and now 3, that is the price at 1 plus the price at
			// 2. Only that share leaves the totals, so the other cell's staged levels stay
			// counted.
			Skill.Level = originLevel;
			for (int i = originLevel;i < nowLevel;i ++) {
				SkillUpgradePrice += UpgradeSkill.CalculateSkillPrice(Skill.SkillPrice);
				Skill.Level ++;
			}
			AllSkillPrice -= SkillUpgradePrice;
			AllSkillPoint -= (nowLevel - originLevel);

			Skill.Level = nowLevel;
			UpgradeSkill.setCreatureSkill(UserCreature, UpgradeSkill.SkillType, true);
			UpgradeSkill.UpgradeEffect();
			
			ResponseUpgradeEnd(false);
			UpdateResource();
		}
	}
	#endregion

	protected override void updatePopup() {
		base.updatePopup();
		UpdateResource();
	}

	void UpdateResource() {
		// The negative gap shows gold as it will be after the staged cost. It is copied to the
		// global navigation bar so both displays match.
		GoldResource.ResourceGapValue = -AllSkillPrice;
		GoldResource.UpdateResource();
		CashResource.UpdateResource();

		GlobalNavigation.NaviObj.getResourceUI(Item.ENUM_ITEM_BUY_TYPE.GOLD).ResourceGapValue = GoldResource.ResourceGapValue;
	}

	/// <summary>
	/// Only the skill cells are reverted, each to its OriginSkillLevel. Passive cells are never
	/// staged, so they are left alone.
	/// </summary>
	void Reset() {
		for (int i = 0; i < SkillCellList.Count; i++) {
			int origin = SkillCellList[i].OriginSkillLevel;
			Skill Skill = Cell_CreatureInfoSkillPassive.getTargetSkill(UserCreature, SkillCellList[i].SkillType);

			Skill.Level = origin;
			SkillCellList[i].setCreatureSkill (UserCreature, SkillCellList[i].SkillType, true);
			SkillCellList[i].StopEffect();
		}

		AllSkillPrice = 0;
		AllSkillPoint = 0;

		UpdateResource();
	}
}
