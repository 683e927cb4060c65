/*
 * Drives the rumble battle screen by fetching a league's ranking, the player's standing and a set
 * of battle targets from the server, and caching each league's top-rank list. ShowProcess and
 * SceneUpdate both go through RequestRumbleBattle. Its response fills the labels and target cells,
 * and opens the popup only when IsShowPopup is set. A fight runs onClickFight, CallbackFight,
 * ResponseFight and then BattleStart, which clears the cache so the fight popup's exit callback
 * refetches everything. ActivatedLeagueNo stays -1 until the first response selects the player's
 * own league tab.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Popup_RumbleBattle : Popup_SquadSetting<Popup_RumbleBattle>
{
	private enum ENUM_SWITCH_TYPE
	{
		BATTLE_TARGET,
		BATTLE_RANK
	}

	public TweenPosition BattleTargetTween;

	public TweenPosition BattleRankTween;

	public UIButton SwitchBtn;

	public UIButton DefenderBtn;

	public UIButton TipBtn;

	public GameObject DefenderBg;

	public UltimateScroll RankScroll;

	public UILabel MyRankLabel;

	public UILabel MyPointLabel;

	public UILabel MyRankPerLabel;

	public UILabel RankPointLabel;

	public UILabel NewSeasonLabel;

	public UILabel DailyCountLabel;

	public GameObject DailyCountObj;

	public UILabel TeamBattlePoint;

	/// <summary>
	/// Holds the panel currently shown; the property setter rewrites both tweens so the next Play
	/// moves away from it.
	/// </summary>
	private ENUM_SWITCH_TYPE _ViewSwitch;

	private List<User> TopRankList;

	private UILabel SwitchLabel;

	private GameObject MyRankObj;

	private Cell_RumbleBattleTarget[] BattleTargets;

	private Cell_RumbleBattleTarget FocusCell;

	private User FightUser;

	private List<Cell_RumbleBattleRank> RumbleBattleRankCellList;

	private Cell_RumbleBattleRank FocusRankCell;

	/// <summary>
	/// Number of defender slots built in onInit, and the size a defender team must reach before
	/// CallbackFight allows a fight.
	/// </summary>
	public static int MaxTeamCount = 5;

	/// <summary>
	/// True only for requests made by ShowProcess, so SceneUpdate can refresh an open popup without
	/// ResponseRumbleBattle calling ShowPopup again.
	/// </summary>
	private bool IsShowPopup;

	public UISprite RankEmblem;

	public GameObject TabButtonsContainer;

	private List<UIButton> LeagueTabButtonsList;

	private List<UILabel> LeagueTabLabelList;

	public UISprite MyRankUpIcon;

	public UISprite MyRankDownIcon;

	public UILabel MyRankUp;

	public UILabel MyRankDown;

	/// <summary>
	/// 1-based league number of the selected tab; -1 makes the next request send league_no -1 and
	/// lets the response pick the player's own league.
	/// </summary>
	private int ActivatedLeagueNo = -1;

	/// <summary>
	/// Top-rank lists keyed by league number; a hit lets RequestRumbleBattle skip the network.
	/// BattleStart and ExitPopup clear it.
	/// </summary>
	private Dictionary<int, List<User>> LeagueRankListDic;

	private ENUM_SWITCH_TYPE ViewSwitch
	{
		get
		{
			return _ViewSwitch;
		}
		set
		{
			_ViewSwitch = value;
			// Each case sets from/to so that Play slides the shown panel out and the other in. In
			// BATTLE_TARGET the target panel goes from -134 to -640 while the rank panel rises
			// from -676 to -170; BATTLE_RANK swaps both pairs. ResetToBeginning parks each tween
			// at its new start, and the label names the view the button will switch to.
			switch (ViewSwitch)
			{
			case ENUM_SWITCH_TYPE.BATTLE_RANK:
				BattleRankTween.from = new Vector3(0f, -170f, 0f);
				BattleRankTween.to = new Vector3(0f, -676f, 0f);
				BattleRankTween.duration = 0.5f;
				BattleRankTween.ResetToBeginning();
				BattleTargetTween.to = new Vector3(0f, -134f, 0f);
				BattleTargetTween.from = new Vector3(0f, -640f, 0f);
				BattleTargetTween.duration = 0.5f;
				BattleTargetTween.ResetToBeginning();
				SwitchLabel.text = SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleTarget");
				break;
			case ENUM_SWITCH_TYPE.BATTLE_TARGET:
				BattleRankTween.to = new Vector3(0f, -170f, 0f);
				BattleRankTween.from = new Vector3(0f, -676f, 0f);
				BattleRankTween.duration = 0.5f;
				BattleRankTween.ResetToBeginning();
				BattleTargetTween.to = new Vector3(0f, -640f, 0f);
				BattleTargetTween.from = new Vector3(0f, -134f, 0f);
				BattleTargetTween.duration = 0.5f;
				BattleTargetTween.ResetToBeginning();
				SwitchLabel.text = SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleRank");
				break;
			}
		}
	}

	public override bool IsEnablePopup
	{
		get
		{
			// The popup can be opened only while the RUMBLE_BATTLE content is open for the player.
			return MonoSingleInstance<AccountManager>.Instance.Player.IsOpenContent("RUMBLE_BATTLE", true);
		}
	}

	/// <summary>
	/// Sets the shared popup options for this type: no backdrop, no close on backdrop, touches
	/// blocked, and the prefab path to load.
	/// </summary>
	static Popup_RumbleBattle()
	{
		PopupInstance<Popup_RumbleBattle>._IsBgExit = false;
		PopupInstance<Popup_RumbleBattle>._IsBg = false;
		PopupInstance<Popup_RumbleBattle>._IsPreventTouch = true;
		PopupInstance<Popup_RumbleBattle>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattle";
	}

	protected override void onInit()
	{
		base.onInit();
		LeagueRankListDic = new Dictionary<int, List<User>>();
		IsCreatureDataLock = false;
		TopRankList = new List<User>();
		// SwitchLabel must be found before ViewSwitch is assigned below, because the setter writes
		// its text.
		SwitchLabel = SwitchBtn.GetComponentInChildren<UILabel>();
		base.SelectTeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
		ViewSwitch = ENUM_SWITCH_TYPE.BATTLE_TARGET;
		MyRankObj = MyRankLabel.cachedTransform.parent.gameObject;
		GameObject gameObject = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
		List<Cell_CreatureThum> list = InitCreatureTeam<Cell_CreatureThum>(SelectTeamType, gameObject, DefenderBg, Vector3.zero, Vector3.zero, MaxTeamCount);
		// Thumbs are laid out left to right from x -200 in steps of 100, so with MaxTeamCount 5
		// they land at -200, -100, 0, 100 and 200.
		Vector3 position = new Vector3(-200f, 0f, 0f);
		Vector3 vector = new Vector3(100f, 0f, 0f);
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate eventDelegate = new EventDelegate();
			eventDelegate.Set(this, "onClickSquad");
			// The cell itself becomes the onClickSquad argument through the delegate's first
			// parameter.
			eventDelegate.parameters[0].obj = list[i];
			list[i].button.onClick.Add(eventDelegate);
			list[i].cachedTransform.localPosition = position;
			list[i].cachedTransform.localScale = new Vector3(0.85f, 0.85f, 1f);
			position += vector;
		}
		EventDelegate eventDelegate2 = new EventDelegate();
		eventDelegate2.Set(this, "onClickSwitch");
		SwitchBtn.onClick.Add(eventDelegate2);
		EventDelegate eventDelegate3 = new EventDelegate();
		eventDelegate3.Set(this, "onClickDefender");
		DefenderBtn.onClick.Add(eventDelegate3);
		EventDelegate eventDelegate4 = new EventDelegate();
		eventDelegate4.Set(this, "onClickTip");
		TipBtn.onClick.Add(eventDelegate4);
		// Target cells are the children of the target tween object; their number caps how many
		// server targets can be shown.
		BattleTargets = BattleTargetTween.GetComponentsInChildren<Cell_RumbleBattleTarget>();
		for (int j = 0; j < BattleTargets.Length; j++)
		{
			EventDelegate eventDelegate5 = new EventDelegate();
			eventDelegate5.Set(this, "onClickFight");
			eventDelegate5.parameters[0].value = BattleTargets[j];
			BattleTargets[j].BattleBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
			BattleTargets[j].BattleBtn.onClick.Add(eventDelegate5);
		}
		UIButton[] componentsInChildren = TabButtonsContainer.GetComponentsInChildren<UIButton>();
		LeagueTabButtonsList = new List<UIButton>();
		for (int k = 0; k < componentsInChildren.Length; k++)
		{
			LeagueTabButtonsList.Add(componentsInChildren[k]);
		}
		// changeLeagueTab pairs labels with buttons by index, so it relies on both lists holding
		// the tabs in the same child order.
		UILabel[] componentsInChildren2 = TabButtonsContainer.GetComponentsInChildren<UILabel>();
		LeagueTabLabelList = new List<UILabel>();
		for (int l = 0; l < componentsInChildren2.Length; l++)
		{
			LeagueTabLabelList.Add(componentsInChildren2[l]);
		}
		IsPreventTeamChangeCheck = true;
	}

	protected override void onNotUse()
	{
		base.onNotUse();
		// Leaving use also closes any squad popup opened from the rank list.
		PopupInstance<Popup_RumbleBattleSquad>.Hide();
	}

	protected override void ShowProcess()
	{
		// Marks this as the opening request so the response calls ShowPopup.
		IsShowPopup = true;
		RequestRumbleBattle();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("RumbleBattleTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, false, false, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
		HideUI();
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}

	public override void SceneUpdate()
	{
		base.SceneUpdate();
		UIUpdate();
		// A scene refresh reloads data for a popup already on screen, so the response must not
		// show it again.
		IsShowPopup = false;
		RequestRumbleBattle();
	}

	protected override void onClickSquad(Cell_Creature obj)
	{
		// Empty defender slots have no creature and open nothing.
		if (obj.UserCreature == null)
		{
			return;
		}
		PopupInstance<Popup_CreatureBook>.Show().setPopup(obj.UserCreature);
	}

	private void RequestRumbleBattle()
	{
		// For a cached league only the ranking is redrawn; target cells and labels keep the values
		// from the last response.
		if (LeagueRankListDic.ContainsKey(ActivatedLeagueNo))
		{
			setRankList();
			return;
		}
		int leagueNo = ActivatedLeagueNo;
		// Target cells stay hidden while the request runs, and the response reactivates only those
		// it has data for.
		for (int i = 0; i < BattleTargets.Length; i++)
		{
			BattleTargets[i].cachedGameObject.SetActive(false);
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("league_no", leagueNo.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_view.php", dictionary, ResponseRumbleBattle, Popup_Loading.LoadingType.Basic);
	}

	private void ResponseRumbleBattle(JSONNode data)
	{
		JSONNode jSONNode = data["error"];
		bool flag = false;
		JSONNode jSONNode2 = data["RoyalRumble"];
		JSONNode jSONNode3 = jSONNode2["top_rank"];
		JSONNode jSONNode4 = jSONNode2["target"];
		JSONNode jSONNode5 = jSONNode2["reward"];
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		// Reward entries are [user number, count] pairs, and a repeated user number keeps the last
		// count: [[12,3],[12,5]] gives 12 → 5.
		for (int i = 0; i < jSONNode5.Count; i++)
		{
			if (!dictionary.ContainsKey(jSONNode5[i][0].AsInt))
			{
				dictionary.Add(jSONNode5[i][0].AsInt, jSONNode5[i][1].AsInt);
			}
			else
			{
				dictionary[jSONNode5[i][0].AsInt] = jSONNode5[i][1].AsInt;
			}
		}
		List<User> list = new List<User>();
		for (int j = 0; j < jSONNode3.Count; j++)
		{
			// Entries that are not JSON objects are skipped, so the list can be shorter than the
			// server array.
			if (jSONNode3[j].AsObject != null)
			{
				User user = new User();
				user.setJsonData(jSONNode3[j]);
				list.Add(user);
			}
		}
		// On the first response the player's own league tab is selected: LeagueNo 3 selects tab
		// index 2, sets ActivatedLeagueNo to 3 and shows "emblem_03".
		if (ActivatedLeagueNo == -1)
		{
			changeLeagueTab(MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo - 1);
			RankEmblem.spriteName = CommonNew.StrBuilder.Append("emblem_0").Append(MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo).ToString();
		}
		// The list is stored under the resolved number, so returning to this tab later hits the
		// cache.
		LeagueRankListDic.Add(ActivatedLeagueNo, list);
		setRankList();
		MyRankLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Rank.ToString();
		// The percentile is rank over user count, using float math and up to two decimals; rank 3
		// of 400 users gives 0.75, shown as "0.75%".
		MyRankPerLabel.text = CommonNew.StrBuilder.AppendFormat("({0} {1}%)", SingleInstance<StringManager>.Instance.getString("RankTopRate"), (MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Rank * 100f / MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.UserCount).ToString("0.##")).ToString();
		MyPointLabel.text = CommonNew.StrBuilder.AppendFormat("{0}pt", MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Point).ToString();
		// All four up/down indicators are turned on first; league 1 then loses the down pair and
		// league 5 loses the up pair.
		MyRankDownIcon.cachedGameObject.SetActive(true);
		MyRankDown.cachedGameObject.SetActive(true);
		MyRankUp.cachedGameObject.SetActive(true);
		MyRankUpIcon.cachedGameObject.SetActive(true);
		if (MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo == 1)
		{
			MyRankDownIcon.cachedGameObject.SetActive(false);
			MyRankDown.cachedGameObject.SetActive(false);
		}
		else if (MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo == 5)
		{
			MyRankUp.cachedGameObject.SetActive(false);
			MyRankUpIcon.cachedGameObject.SetActive(false);
		}
		// Both lines use the "Ranking" text as a format string, filled with the promotion and
		// demotion counts.
		MyRankUp.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Ranking"), MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueUpCount).ToString();
		MyRankDown.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Ranking"), MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueDownCount).ToString();
		NGUIManager.WidgetsSort(MyRankObj, 5f, UIWidget.Pivot.Right);
		Vector3 localPosition = RankPointLabel.cachedTransform.localPosition;
		localPosition.x += 10f;
		RankPointLabel.cachedTransform.localPosition = localPosition;
		Vector3 localPosition2 = MyPointLabel.cachedTransform.localPosition;
		localPosition2.x += 10f;
		MyPointLabel.cachedTransform.localPosition = localPosition2;
		// A target cell is filled while the server sent an entry at its index and hidden
		// otherwise. The stamina price is computed for every cell from its RewardCount.
		for (int k = 0; k < BattleTargets.Length; k++)
		{
			if (jSONNode4.Count > k)
			{
				User user2 = new User();
				user2.setJsonData(jSONNode4[k]);
				BattleTargets[k].cachedGameObject.SetActive(true);
				BattleTargets[k].TargetUser = user2;
				int num = 0;
				// Users missing from the reward list get a reward count of 0.
				if (dictionary.ContainsKey(user2.No))
				{
					num = dictionary[user2.No];
				}
				BattleTargets[k].RewardCount = num;
			}
			else
			{
				BattleTargets[k].cachedGameObject.SetActive(false);
			}
			RoyalRumble royalRumbleData = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData;
			int num2 = royalRumbleData.RoyalRumbleStaminaData.Price(BattleTargets[k].RewardCount);
			// The stamina badge shows only for a positive price; at price 0 it is hidden and
			// onClickFight skips the confirmation.
			if (num2 > 0)
			{
				BattleTargets[k].Stamina.cachedGameObject.SetActive(true);
				BattleTargets[k].Stamina.setPrice(num2, royalRumbleData.RoyalRumbleStaminaData.StaminaType);
			}
			else
			{
				BattleTargets[k].Stamina.cachedGameObject.SetActive(false);
			}
			NGUIManager.WidgetsSort(BattleTargets[k].BattleBtn.cachedGameObject, 10f, UIWidget.Pivot.Center);
		}
		// Negative remaining counts are shown as 0, and 0 turns red through NGUI colour markup: 0
		// of 5 renders as a red "0" followed by "/5".
		int num3 = Mathf.Max(0, MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.RemainCount);
		Color color = Color.white;
		if (num3 == 0)
		{
			color = Color.red;
		}
		DailyCountLabel.text = CommonNew.StrBuilder.AppendFormat("[{0}]{1}[-]/{2}", NGUIText.EncodeColor24(color), num3, MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.MaxCount).ToString();
		NGUIManager.WidgetsSort(DailyCountObj, 5f, UIWidget.Pivot.Left);
		// Only the "season_end" error shows the new-season label; any other error, or none, hides
		// it.
		if (jSONNode != null)
		{
			string value = jSONNode.Value;
			if (value != null && value == "season_end")
			{
				flag = true;
			}
		}
		NewSeasonLabel.cachedGameObject.SetActive(flag);
		if (IsShowPopup)
		{
			ShowPopup();
		}
	}

	private void onClickDefender()
	{
		PopupInstance<Popup_RumbleBattleDefender>.Show();
	}

	private void onClickTip()
	{
		PopupInstance<Popup_RumbleBattleTip>.Show();
	}

	private void onClickFight(Cell_RumbleBattleTarget cell)
	{
		FocusCell = cell;
		// Only a positive cash price asks for confirmation first. Every other cost goes straight
		// to CallbackFight, which still checks resources.
		if (FocusCell.Stamina._type == Item.ENUM_ITEM_BUY_TYPE.CASH && FocusCell.Stamina._price > 0f)
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleDailyEndMessage"), SingleInstance<StringManager>.Instance.getString("Confirm"), CallbackFight, FocusCell.Stamina._type, FocusCell.Stamina._price);
		}
		else
		{
			CallbackFight();
		}
	}

	private void CallbackFight()
	{
		// The fight stops if checkForResource fails, and also needs a defender team of
		// MaxTeamCount creatures.
		if (!MonoSingleInstance<AccountManager>.Instance.checkForResource(FocusCell.Stamina._type, FocusCell.Stamina._price))
		{
			return;
		}
		if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER).Count < MaxTeamCount)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("RumbleBattleNeedDefender"));
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("target_user_no", FocusCell.TargetUser.No.ToString());
		// The target is kept in FightUser because ResponseFight clears FocusCell before
		// BattleStart may run after the price animation.
		FightUser = FocusCell.TargetUser;
		SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_fight.php", dictionary, ResponseFight, Popup_Loading.LoadingType.Basic);
	}

	private void ResponseFight(JSONNode data)
	{
		JSONNode jSONNode = data["error"];
		if (jSONNode == null)
		{
			// A paid fight plays the price animation from the fight button and starts the battle
			// when it ends; a free fight starts at once.
			if (FocusCell.Stamina._price > 0f)
			{
				PopupInstance<Popup_PriceAnimation>.Show().StartAnimation(FocusCell.BattleBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData(FocusCell.Stamina._price, FocusCell.Stamina._type));
			}
			else
			{
				BattleStart(data);
			}
		}
		else
		{
			string value = jSONNode.Value;
			// Only "season_end" gets a message; other errors show nothing here.
			if (value != null && value == "season_end")
			{
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("RumbleBattleSeasonEndMessage"));
			}
		}
		// FocusCell is cleared on every response; the animation was already handed the button
		// position and price it needs.
		FocusCell = null;
	}

	private void BattleStart(JSONNode data)
	{
		// Dropping the cache makes RequestRumbleBattle, set below as the fight popup's exit
		// callback, fetch fresh ranks and targets.
		LeagueRankListDic.Clear();
		Popup_RumbleBattleFight popup_RumbleBattleFight = PopupInstance<Popup_RumbleBattleFight>.Show();
		popup_RumbleBattleFight.TargetUser = FightUser;
		popup_RumbleBattleFight.FightExitCallback = RequestRumbleBattle;
	}

	private void onClickSwitch()
	{
		// The button stays disabled until SwitchTweenEnd, so a second press cannot start tweens
		// mid-slide.
		SwitchBtn.isEnabled = false;
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Close");
		// The visible panel's tween plays first. Its finish handler, SwitchTweenCallback, plays
		// the other tween, and that tween's finish handler, SwitchTweenEnd, flips ViewSwitch.
		switch (ViewSwitch)
		{
		case ENUM_SWITCH_TYPE.BATTLE_RANK:
		{
			EventDelegate eventDelegate2 = new EventDelegate();
			eventDelegate2.Set(this, "SwitchTweenCallback");
			BattleRankTween.SetOnFinished(eventDelegate2);
			EventDelegate eventDelegate3 = new EventDelegate();
			eventDelegate3.Set(this, "SwitchTweenEnd");
			BattleTargetTween.SetOnFinished(eventDelegate3);
			BattleRankTween.Play();
			break;
		}
		case ENUM_SWITCH_TYPE.BATTLE_TARGET:
		{
			EventDelegate eventDelegate = new EventDelegate();
			eventDelegate.Set(this, "SwitchTweenCallback");
			BattleTargetTween.SetOnFinished(eventDelegate);
			EventDelegate eventDelegate4 = new EventDelegate();
			eventDelegate4.Set(this, "SwitchTweenEnd");
			BattleRankTween.SetOnFinished(eventDelegate4);
			BattleTargetTween.Play();
			break;
		}
		}
	}

	private void SwitchTweenCallback()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
		// Plays the incoming panel's tween, the second half of the slide.
		switch (ViewSwitch)
		{
		case ENUM_SWITCH_TYPE.BATTLE_RANK:
			BattleTargetTween.Play();
			break;
		case ENUM_SWITCH_TYPE.BATTLE_TARGET:
			BattleRankTween.Play();
			break;
		}
	}

	private void SwitchTweenEnd()
	{
		// Flipping ViewSwitch makes the setter reassign from/to, so the next press runs the slide
		// in reverse.
		switch (ViewSwitch)
		{
		case ENUM_SWITCH_TYPE.BATTLE_TARGET:
			ViewSwitch = ENUM_SWITCH_TYPE.BATTLE_RANK;
			break;
		case ENUM_SWITCH_TYPE.BATTLE_RANK:
			ViewSwitch = ENUM_SWITCH_TYPE.BATTLE_TARGET;
			break;
		}
		SwitchBtn.isEnabled = true;
	}

	/// <summary>
	/// Count callback for RankScroll; it returns 0 while the selected league has no cached list.
	/// </summary>
	private int getRankListCount()
	{
		if (!LeagueRankListDic.ContainsKey(ActivatedLeagueNo))
		{
			return 0;
		}
		return LeagueRankListDic[ActivatedLeagueNo].Count;
	}

	/// <summary>
	/// Fill callback for RankScroll: CellIndex picks a pooled cell and index picks the user in the
	/// selected league's list.
	/// </summary>
	private void setRankListCell(int CellIndex, int index)
	{
		RumbleBattleRankCellList[CellIndex].TargetUser = LeagueRankListDic[ActivatedLeagueNo][index];
	}

	private void setRankList()
	{
		// The scroll and its cells are built only on the first call; later calls only reset the
		// position and refresh the cells.
		if (!RankScroll.IsInit)
		{
			GameObject original = Resources.Load("Prefabs/UI/Popup/Popup_RumbleBattle/Cell_RumbleBattleRank") as GameObject;
			RumbleBattleRankCellList = RankScroll.setUltimateScroll<Cell_RumbleBattleRank>(original, getRankListCount, setRankListCell);
			for (int i = 0; i < RumbleBattleRankCellList.Count; i++)
			{
				EventDelegate eventDelegate = new EventDelegate();
				eventDelegate.Set(this, "onClickRankUserSquad");
				eventDelegate.parameters[0].value = RumbleBattleRankCellList[i];
				RumbleBattleRankCellList[i].SquadCheckBtn.onClick.Add(eventDelegate);
			}
		}
		RankScroll.ResetPosition();
		RankScroll.CallNotiAllCell();
	}

	protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
	{
		if (TeamType == SelectTeamType)
		{
			// "#,#" adds group separators, so 12345 becomes "12,345" and 0 formats as an empty
			// string. Only points for the current SelectTeamType update the label.
			TeamBattlePoint.text = Point.ToString("#,#");
		}
	}

	private void onClickRankUserSquad(Cell_RumbleBattleRank cell)
	{
		// The cell is kept in a field so the response knows which user and button to use.
		FocusRankCell = cell;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("target_user_no", cell.TargetUser.No.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_target_squad.php", dictionary, ResponseRankUserSquad, Popup_Loading.LoadingType.Basic);
	}

	private void ResponseRankUserSquad(JSONNode data)
	{
		if (data != null)
		{
			// When data arrives, the clicked user is updated from "target_user" before its
			// defender squad is read below.
			FocusRankCell.TargetUser.setJsonData(data["target_user"]);
		}
		// The button's world position is converted into the UI camera's local space to place the
		// squad popup, and an already open squad popup is reused.
		Vector3 popupPos = UICamera.mainCamera.transform.InverseTransformPoint(FocusRankCell.SquadCheckBtn.cachedTransform.position);
		Popup_RumbleBattleSquad popup_RumbleBattleSquad = (!PopupInstance<Popup_RumbleBattleSquad>.IsActive) ? PopupInstance<Popup_RumbleBattleSquad>.Show() : PopupInstance<Popup_RumbleBattleSquad>.ActivePopup();
		popup_RumbleBattleSquad.UserSquadList = FocusRankCell.TargetUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
		popup_RumbleBattleSquad.PopupPos = popupPos;
	}

	/// <summary>
	/// The argument is a 0-based tab index, and ActivatedLeagueNo becomes index + 1. The active tab
	/// gets the "on" sprite, bold font and depth 14; the others get "off", regular font and depth
	/// 13.
	/// </summary>
	private void changeLeagueTab(int activated)
	{
		for (int i = 0; i < LeagueTabButtonsList.Count; i++)
		{
			if (activated == i)
			{
				LeagueTabButtonsList[activated].BtnSprite.spriteName = "tab_league_on";
				LeagueTabButtonsList[activated].normalSprite = "tab_league_on";
				LeagueTabButtonsList[activated].pressedSprite = "tab_league_off";
				LeagueTabLabelList[activated].trueTypeFont = Resources.Load<Font>("Font/NotoSans-Bold");
				LeagueTabLabelList[activated].depth = 14;
			}
			else
			{
				LeagueTabButtonsList[i].BtnSprite.spriteName = "tab_league_off";
				LeagueTabButtonsList[i].normalSprite = "tab_league_off";
				LeagueTabButtonsList[i].pressedSprite = "tab_league_off";
				LeagueTabLabelList[i].trueTypeFont = Resources.Load<Font>("Font/NotoSans-Regular");
				LeagueTabLabelList[i].depth = 13;
			}
		}
		ActivatedLeagueNo = activated + 1;
	}

	public void onClickLeagueTabButton(UIButton button)
	{
		// The button's position in the list gives the 0-based index, and pressing the already
		// selected tab does nothing.
		int num = LeagueTabButtonsList.IndexOf(button);
		if (ActivatedLeagueNo != num + 1)
		{
			changeLeagueTab(num);
			RequestRumbleBattle();
		}
	}

	protected override void onClickExit()
	{
		base.onClickExit();
		if (PopupInstance<Popup_RumbleBattleSquad>.IsActive)
		{
			PopupInstance<Popup_RumbleBattleSquad>.Hide();
		}
		// Tab visuals go back to the first tab, then -1 is set so the next open resolves the
		// player's own league again.
		changeLeagueTab(0);
		ActivatedLeagueNo = -1;
	}

	protected override void ExitPopup()
	{
		base.ExitPopup();
		// The cache is cleared on exit, so a reopen fetches every league afresh.
		LeagueRankListDic.Clear();
	}

	protected override void onUse()
	{
		base.onUse();
		// The league result check runs one second after the popup comes into use.
		Invoke("ShowLeagueRankResult", 1f);
	}

	private void ShowLeagueRankResult()
	{
		RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS leagueStatus = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueStatus;
		// Any non-zero status opens the result popup, and the flag is true only for UP.
		if (leagueStatus != 0)
		{
			Popup_RumbleBattleLeagueResult popup_RumbleBattleLeagueResult = PopupInstance<Popup_RumbleBattleLeagueResult>.Show();
			popup_RumbleBattleLeagueResult.SetValue(MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.LeagueNo, leagueStatus == RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS.UP);
		}
	}
}
