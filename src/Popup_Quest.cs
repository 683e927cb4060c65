/*
 * Shows the player's quests in a scrolling list split across four tabs, where each tab stands for
 * one quest type. onInit registers the tabs and fills QuestTypeList in the same order, so the
 * index that TabList returns for a tab is also the index of its quest type. A tab change comes
 * from UIUpdate, a tab click or the FocusQuest setter. It fetches that type's list from
 * AccountManager, sorts it in place, and redraws the scroll through the getQuestCount and
 * setQuestCell callbacks. A reward click on a cell sends a completion request, and the response
 * shows either a summon result or a message. QuestBeginerManager.CheckForQuestBeginer is re-run
 * after the open animation, after a tab change and after exit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Popup_Quest : Popup_UpDownAnimation<Popup_Quest> {

	#region Target GameObject and Script Identifier

	/// <summary>
	/// Static settings that the popup base class reads for this popup type; they are set once,
	/// before the type is first used.
	/// </summary>
	static Popup_Quest () {
		_IsBgExit = false;
		_IsBg = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Quest";
	}
	#endregion

	/// <summary>
	/// The declaration order differs from the tab order; onInit registers them as Normal, Period,
	/// Special, Beginer.
	/// </summary>
	public UIButton SpecialRequestTab;
	public UIButton PeriodRequestTab;
	public UIButton NormalRequestTab;
	public UIButton BeginerRequestTab;

	public UltimateScroll QuestScroll;
	
	/// <summary>
	/// Pooled cells built by the scroll; there can be fewer cells than quests, so these are indexed
	/// by cell index, not quest index.
	/// </summary>
	private List<Cell_Quest> QuestCellList;
	/// <summary>
	/// Parallel to Tabs.Tabs: entry i is the quest type of tab i.
	/// </summary>
	private List<Quest.ENUM_QUEST_TYPE> QuestTypeList;
	
	private TabList Tabs;

	/// <summary>
	/// Holds the same list object stored in AccountManager.QuestList, not a copy, so the in-place
	/// sorts in setQuestView reorder the account's list too. It is null when the account has no
	/// entry for the chosen type.
	/// </summary>
	private List<Quest> SelectedQuestList;
	
	// Reward for Show After Closing Quest Reward Alert.
	private CommonObj SelectedReward;
	
	private Quest _FocusQuest;
	public Quest FocusQuest {
		get {
			return _FocusQuest;
		}
		// Setting a quest also switches to the tab of its type, for example a REPEAT quest gives
		// index 1, which is PeriodRequestTab. A type missing from QuestTypeList gives -1 and is
		// ignored, and setting null changes no tab.
		set {
			_FocusQuest = value;

			if(FocusQuest != null) {
				int Index = QuestTypeList.IndexOf(FocusQuest.QuestType);

				if(Index >= 0 && Tabs.Tabs.Count > Index) {

					UIButton tabButton = Tabs.Tabs[Index];

					onClickTab(tabButton);
				}
			}
		}
	}
	/// <summary>
	/// Each tab's EventDelegate calls onClickTab by name with its own button as the argument.
	/// AddTab order and QuestTypeList.Add order must stay in step: Normal to NORMAL, Period to
	/// REPEAT, Special to WEEKLY, Beginer to BEGINER.
	/// </summary>
	protected override void onInit () {
		base.onInit();
		Tabs = new TabList();
		
		QuestTypeList = new List<Quest.ENUM_QUEST_TYPE>();
		
		Tabs.AddTab(NormalRequestTab);
		Tabs.AddTab(PeriodRequestTab);
		Tabs.AddTab(SpecialRequestTab);
		Tabs.AddTab(BeginerRequestTab);
		
		EventDelegate del = new EventDelegate();
		del.Set(this, "onClickTab");
		del.parameters[0].value = NormalRequestTab;
		NormalRequestTab.onClick.Add(del);
		
		QuestTypeList.Add(Quest.ENUM_QUEST_TYPE.NORMAL);
		
		del = new EventDelegate();
		del.Set(this, "onClickTab");
		del.parameters[0].value = PeriodRequestTab;
		PeriodRequestTab.onClick.Add(del);
		
		QuestTypeList.Add(Quest.ENUM_QUEST_TYPE.REPEAT);
		
		del = new EventDelegate();
		del.Set(this, "onClickTab");
		del.parameters[0].value = SpecialRequestTab;
		SpecialRequestTab.onClick.Add(del);
		
		QuestTypeList.Add(Quest.ENUM_QUEST_TYPE.WEEKLY);
		
		del = new EventDelegate();
		del.Set(this, "onClickTab");
		del.parameters[0].value = BeginerRequestTab;
		BeginerRequestTab.onClick.Add(del);
		
		QuestTypeList.Add(Quest.ENUM_QUEST_TYPE.BEGINER);
	}
	protected override void UIUpdate () {
		base.UIUpdate();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Quest"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[] {
			Item.ENUM_ITEM_BUY_TYPE.GOLD,
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.STAMINA,
			Item.ENUM_ITEM_BUY_TYPE.GARNET
		});

		// Every UI update returns the view to the normal tab.
		onClickTab(NormalRequestTab);
		setBackGround();
	}

	protected override void FinishMoveOn() {
		base.FinishMoveOn();
		HideUI();
		MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer();
	}
	
	/// <summary>
	/// TabList.onClickEvent gives the tab's index, which selects the quest type from the parallel
	/// QuestTypeList.
	/// </summary>
	private void onClickTab(UIButton button) {
		int TabIndex = Tabs.onClickEvent(button);

		Quest.ENUM_QUEST_TYPE QuestType = QuestTypeList[TabIndex];

		if(MonoSingleInstance<AccountManager>.Instance.QuestList.ContainsKey(QuestType)) {
			SelectedQuestList = MonoSingleInstance<AccountManager>.Instance.QuestList[QuestType];
		} else {
			SelectedQuestList = null;
		}
		setQuestView();

		// While the open animation is still running the beginner check is skipped; FinishMoveOn
		// runs it once the animation ends.
		if (IsEndAnimation) {
			MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer();
		}
	}
	
	// UIScrollView Callback
	private int getQuestCount() {
		if(SelectedQuestList != null) {
			return SelectedQuestList.Count;
		}
		return 0;
	}
	
	/// <summary>
	/// CellIndex picks the pooled cell and index picks the quest shown in it. The focus sprite is
	/// lit only when that cell's quest is the focused quest and that quest is COMPLETE.
	/// </summary>
	private void setQuestCell(int CellIndex, int index) {
		Cell_Quest targetQuestCell = QuestCellList[CellIndex];

		targetQuestCell.UserQuest = SelectedQuestList[index];

		targetQuestCell.FocusSprite.cachedGameObject.SetActive((FocusQuest != null && targetQuestCell.UserQuest == FocusQuest && FocusQuest.QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE));
	}
	
	/// <summary>
	/// The first call builds the cells lazily and wires every cell's reward event to
	/// onClickQuestReward with the cell itself as the argument.
	/// </summary>
	private void setQuestView(bool IsReposition = true) {
		if(!QuestScroll.IsInit) {
			GameObject targetCellResource = Resources.Load("Prefabs/UI/Popup/Popup_Quest/Cell_Quest") as GameObject;

			QuestCellList = QuestScroll.setUltimateScroll<Cell_Quest>(targetCellResource, getQuestCount, setQuestCell);

			for(int i=0;i<QuestCellList.Count;i++) {
				Cell_Quest targetQuestCell = QuestCellList[i];

				EventDelegate del = new EventDelegate();

				del.Set(this, "onClickQuestReward");
				del.parameters[0].value = targetQuestCell;

				targetQuestCell.setEvent(del);
			}
		}

		if(SelectedQuestList != null) {

			int TargetQuestNo = MonoSingleInstance<QuestBeginerManager>.Instance.CheckForLink();
			// A positive quest number from CheckForLink is pinned to the top. The rest sort by
			// status ascending, then QuestOrder descending, then QuestNo ascending. For example,
			// two quests with the same status and orders 3 and 5 come out with order 5 first.
			if(TargetQuestNo > 0) {
				SelectedQuestList.Sort(delegate(Quest x, Quest y) {
					
					if(x.QuestNo == TargetQuestNo && y.QuestNo == TargetQuestNo) {
						return 0;
					} else if(x.QuestNo == TargetQuestNo) {
						return -1;
					} else if(y.QuestNo == TargetQuestNo) {
						return 1;
					} else if(x.QuestStatus != y.QuestStatus) {
						return x.QuestStatus.CompareTo(y.QuestStatus);
					} else if(x.QuestOrder != y.QuestOrder) {
						return y.QuestOrder.CompareTo(x.QuestOrder);
					} else {
						return x.QuestNo.CompareTo(y.QuestNo);
					}
				});
			} else {
				// Quest Order, not cyclic also.
				SelectedQuestList.Sort(delegate(Quest x, Quest y) { 
					// With no linked quest, a focused quest that is COMPLETE is pinned first
					// instead; otherwise the same status, order and number rules apply.
					if(FocusQuest != null && FocusQuest.QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE) {
						
						if(x == FocusQuest && y == FocusQuest) {
							return 0;
						} else if(x == FocusQuest) {
							return -1;
						} else if(y == FocusQuest) {
							return 1;
						}
					} 

					if(x.QuestStatus != y.QuestStatus) {
						return x.QuestStatus.CompareTo(y.QuestStatus);
					} else if(x.QuestOrder != y.QuestOrder) {
						return y.QuestOrder.CompareTo(x.QuestOrder);
					} else {
						return x.QuestNo.CompareTo(y.QuestNo);
					}
				});
			}
		}
		
		// updatePopup passes false so a refresh keeps the scroll where the player left it.
		if(IsReposition) {
			QuestScroll.ResetPosition();
		}
		
		QuestScroll.CallNotiAllCell();
	}

	private void onClickQuestReward(Cell_Quest cell) {

		// Kept so that responseQuestReward, which receives only the server reply, knows which
		// reward was claimed.
		SelectedReward = cell.UserQuest.QuestReward;

		Dictionary<string, string> request = new Dictionary<string, string>();
		JSONArray array = new JSONArray();

		// The quest number is sent as a one-element JSON array serialized into the quest_no field.
		array.Add(new JSONData(cell.UserQuest.QuestNo));

		request.Add("quest_no", array.ToString());
		
		SingleInstance<NetworkManager>.Instance.requestApi("game_quest/quest_complete.php", request, responseQuestReward, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	
	private void responseQuestReward(JSONNode data) {
		
		// A reply without an "error" key counts as success. Only the "day break" error gets a
		// message here; other errors show nothing from this method.
		if(data["error"] == null) {


			bool IsShowItem = true;

			if(SelectedReward != null) {
				// A pull-type reward opens the summon result with the bag contents. Any other
				// reward falls back to ItemGetShow, and the generic OK message appears only when
				// that returns false.
				Item_Pull itemPullReward = SelectedReward as Item_Pull;

				if(itemPullReward != null) {

					PopupInstance<Popup_SummonResult>.Show().setRewardSummon(MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetObjs, itemPullReward);

					IsShowItem = false;
				}
			}

			if(IsShowItem) {

				if(MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow() == false) {
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("QuestRewardOkMessage"));
				}
			}

		} else if(data["error"].Value.CompareTo("day break") == 0) {

			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("PubRewardDayError"));
		}
	}

	/// <summary>
	/// Re-sorts and redraws the current tab without resetting the scroll position.
	/// </summary>
	protected override void updatePopup () {
		base.updatePopup();

		setQuestView(false);
	}

	protected override void onClickExit ()
	{
		base.onClickExit();
		// Cleared after the base exit; setting null does not switch tabs.
		FocusQuest = null;
	}

	protected override void ResponseExit () {
		base.ResponseExit();

		MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer();
	}
}
