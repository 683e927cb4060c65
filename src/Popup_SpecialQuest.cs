/*
 * Runs the special quest popup. On show it fetches the quest list from the server, sorts it, and
 * splits it into an ongoing list and a completed list; two tabs then switch a recycling scroll
 * between those lists. The scroll asks getScrollCount for the length and uses setScrollCell to
 * bind pooled Cell_SpecialQuest rows. Each row's button sends a completion request, and a
 * successful reply re-sorts and refreshes the list. sortQuestList must have run before the scroll
 * is filled, because both scroll callbacks read the lists it builds.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 스페셜 퀘스트 팝업.
/// </summary>
public class Popup_SpecialQuest : PopupInstance<Popup_SpecialQuest> {
	static Popup_SpecialQuest() {
		_IsBg				= true;
		_IsBgExit			= false;	// 바깥영역 터치로 팝업 닫힘
		_IsPreventTouch		= true;		// 연속터치 막음여부
		_PopupName			= "Prefabs/UI/Popup/Popup_SpecialQuest/Popup_SpecialQuest";
	}
		
	[SerializeField] UltimateScroll	ulScroll		= null;
	[SerializeField] UIButton		closeButton		= null;
	[SerializeField] UIButton		tabButton1		= null;
	[SerializeField] UIButton		tabButton2		= null;
	/// <summary> 투두에 가이드라인으로 상세페이지까지 한번에 온 경우 </summary>
	public bool						fromTodoGuide	= false;

	/// <summary>
	/// 기본 팝업 연출이 끝나고 팝업 갱신
	/// </summary>
	protected override void ShowProcess() {
		// The base show step runs only inside the response callback, so the popup appears after
		// the data has arrived; the list is read from ClientDataManager, not from json.
		var param = new Dictionary<string, string> ();
		param.Add ("last_updated", SingleInstance<ClientDataManager>.Instance.InfoSpecialQuestListLastUpdated);
		SingleInstance<NetworkManager>.Instance.requestApi ("game_quest/special_quest.php", param, (json) => {
			questList = SingleInstance<ClientDataManager>.Instance.ValidInfoSpecialQuestList;
			sortQuestList();
			// 화면돌입시 isNew를 체크해서 아래 UpdateNewIconDate 호출 전에 UI에서 확인 가능하도록 처리
			for(var i = 0; i < ongoingQuestList.Count; i++) {
				// Only ongoing quests get CachedIsNew refreshed here; completed-tab cells show
				// whatever value their quest already holds.
				ongoingQuestList[i].CachedIsNew = ongoingQuestList[i].IsNew;
			}
			SingleInstance<ClientDataManager>.Instance.updateSpecialQuestNewIconDate(ongoingQuestList);

			if(fromTodoGuide) {	// 투두에서 본문에 가이드로 바로옴
				SingleInstance<ClientDataManager>.Instance.updateSpecialQuestNewTodo(0);
			}

			base.ShowProcess ();

		}, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	List<SpecialQuest>	questList;
	List<SpecialQuest>	ongoingQuestList;
	List<SpecialQuest>	completeQuestList;
	/// <summary>
	/// 0 selects the ongoing list; any other value selects the completed list in both scroll
	/// callbacks.
	/// </summary>
	int					listType			= 0;

	void sortQuestList() {
		var player = MonoSingleInstance<AccountManager>.Instance.Player;
		// Quests with every repeat used sort last. Among the rest, quests ready to claim come
		// first, then lower order, then higher no. For example, a claimable quest with order 9
		// precedes an in-progress quest with order 1.
		questList.Sort((x, y) => {
			var xProCount = player.getSpecialQuestProcessCount(x.no, x.completeCount);
			var xIsComplete = xProCount >= x.completeCount;

			var yProCount = player.getSpecialQuestProcessCount(y.no, y.completeCount);
			var yIsComplete = yProCount >= y.completeCount;

			var lessValue = -1;
			var greatValue = 1;
			var xIsComplateAll = (player.getSpecialQuestRepeatCount(x.no) >= x.repeatCount && x.repeatCount	!= -1);
			var yIsComplateAll = (player.getSpecialQuestRepeatCount(y.no) >= y.repeatCount && y.repeatCount != -1);
			if (xIsComplateAll && !yIsComplateAll) {		// X (O-완료, Y-진행) = > 1
				return greatValue;
			} else if (!xIsComplateAll && yIsComplateAll) {	// X (x-진행, Y-완료) = < -1
				return lessValue;
			} else if (xIsComplete && !yIsComplete) {		// X (O-완료, Y-진행) = > 1
				return lessValue;
			} else if (!xIsComplete && yIsComplete) {		// X (x-진행, Y-완료) = < -1
				return greatValue;
			} else if (x.order > y.order) {
				return greatValue;
			} else if (x.order < y.order) {
				return lessValue;
			} else if (x.no > y.no) {
				return lessValue;
			} else if (x.no < y.no) {
				return greatValue;
			}
			return 0;
		});

		if (ongoingQuestList == null) {
			ongoingQuestList = new List<SpecialQuest>();
		} else {
			ongoingQuestList.Clear();
		}

		if (completeQuestList == null) {
			completeQuestList = new List<SpecialQuest>();
		} else {
			completeQuestList.Clear();
		}

		for (var i = 0; i < questList.Count; i++) {
			var quest = questList[i];
			var xIsComplateAll = (player.getSpecialQuestRepeatCount(quest.no) >= quest.repeatCount
				&& quest.repeatCount != -1);
			var proCount = player.getSpecialQuestProcessCount(quest.no, quest.completeCount);
			var xIsComplate = proCount >= quest.completeCount;

			// A quest goes to the completed tab when all its repeats are used or when it is ready
			// to claim, so claimable quests appear only under tab 1.
			if (xIsComplateAll || xIsComplate) {
				completeQuestList.Add(questList[i]);
			} else {
				ongoingQuestList.Add(questList[i]);
			}
		}
	}

	protected override void onInit () {
		base.onInit ();
		cellList = new List<Cell_SpecialQuest>();

		var eventDlg = new EventDelegate(this, "onClickClose");
		closeButton.onClick.Add (eventDlg);

		eventDlg = new EventDelegate(this, "onClickTab");
		// The delegate's first parameter carries the tab index passed to onClickTab: 0 for
		// tabButton1 and 1 for tabButton2.
		eventDlg.parameters[0].value = 0;
		tabButton1.onClick.Add (eventDlg);

		eventDlg = new EventDelegate(this, "onClickTab");
		eventDlg.parameters[0].value = 1;
		tabButton2.onClick.Add (eventDlg);
	}

	/// <summary>
	/// Stores listType before refreshing because the scroll callbacks read it. The selected tab is
	/// disabled and drawn with the on sprite, while the other tab gets the off sprite and a gray
	/// label.
	/// </summary>
	void onClickTab(int flag) {
		listType		= flag;

		switch (flag) {
			case 0:
				tabButton1.isEnabled	= false;
				tabButton2.isEnabled	= true;
				tabButton1.titlelabel.color	= Color.white;
				tabButton2.titlelabel.color	= new Color(0.52156866f, 0.52156866f, 0.52156866f);
				tabButton1.normalSprite		= "tab_on";
				tabButton1.BtnSprite.name	= "tab_on";
				tabButton2.normalSprite		= "tab_off";
				tabButton2.BtnSprite.name	= "tab_off";
				break;
			case 1:
				tabButton1.isEnabled	= true;
				tabButton2.isEnabled	= false;
				tabButton1.titlelabel.color	= new Color(0.52156866f, 0.52156866f, 0.52156866f);
				tabButton2.titlelabel.color	= Color.white;
				tabButton1.normalSprite		= "tab_off";
				tabButton1.BtnSprite.name	= "tab_off";
				tabButton2.normalSprite		= "tab_on";
				tabButton2.BtnSprite.name	= "tab_on";
				break;
		}

		setScrollList(true);
	}

	protected override void UIUpdate() {
		base.UIUpdate ();
		// Every UI refresh returns to the ongoing tab and scrolls back to the top.
		onClickTab (0);
	}

	#region [스크롤]
	List<Cell_SpecialQuest> cellList;

	void setScrollList(bool IsReposition) {
		// The scroll is set up only once. It creates the pooled rows, so cellList is replaced by
		// them, and each row's button callback is wired here rather than in onInit.
		if (!ulScroll.IsInit) {
			var obj = Resources.Load ("Prefabs/UI/Popup/Popup_SpecialQuest/Cell_SpecialQuest") as GameObject;
			cellList = ulScroll.setUltimateScroll<Cell_SpecialQuest> (obj, getScrollCount, setScrollCell);

			for (var i = 0; i < cellList.Count; i++) {
				cellList[i].buttonCallback	= onClickGetRewardButton;
			}
		}

		if (IsReposition)
			ulScroll.ResetPosition();
		
		ulScroll.CallNotiAllCell ();
	}

	int getScrollCount() {
		if(listType == 0) {
			return ongoingQuestList.Count;
		} else {
			return completeQuestList.Count;
		}
	}

	/// <summary>
	/// CellIndex picks a pooled row in cellList, and Index picks the quest in the active list.
	/// </summary>
	void setScrollCell(int CellIndex, int Index) {
		if(listType == 0) {
			cellList [CellIndex].specialQuest = ongoingQuestList [Index];
		} else {
			cellList [CellIndex].specialQuest = completeQuestList [Index];
		}
	}
	#endregion [/스크롤]
	
	#region [API]
	/// <summary>
	/// 보상 받기 버튼 클릭.
	/// </summary>
	/// <param name="cellQuest">스페셜 퀘스트 셀 정보.</param>
	private void onClickGetRewardButton(Cell_SpecialQuest cellQuest)
	{
		// 프로토콜 설정.
		var param = new Dictionary<string, string> ();
		param.Add ("quest_no", cellQuest.specialQuest.no.ToString());

		// 요청.
		SingleInstance<NetworkManager>.Instance.requestApi("game_quest/special_quest_complete.php", param, responseGetReward, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	/// <summary>
	/// 스페셜 퀘스트 보상 받기 응답 처리.
	/// </summary>
	/// <param name="json">JSON.</param>
	private void responseGetReward(JSONNode json)
	{
		// On any error a message is shown, and the popup closes from that message's cancel
		// callback; an unknown code shows an empty message.
		if (json["error"] != null) {
			string strMessage = string.Empty;
			switch (json["error"].Value) {
			case "INVALID_SPECIAL_QUEST":	// 알 수 없는 스페셜 퀘스트 입니다.
				strMessage = SingleInstance<StringManager>.Instance.getString("SpecialQuest_Error_INVALID_SPECIAL_QUEST");
				break;
			case "NOT_COMPLETE":			// 아직 완료되지 않은 퀘스트 입니다.
				strMessage = SingleInstance<StringManager>.Instance.getString("SpecialQuest_Error_NOT_COMPLETE");
				break;
			case "ALREADY_COMPLETE":		// 감당할 수 잇는 최대 반복 횟수 입니다.
				strMessage = SingleInstance<StringManager>.Instance.getString("SpecialQuest_Error_ALREADY_COMPLETE");
				break;
			default:
				break;
			}

			PopupInstance<Popup_Message>.Show().setPopupCancel(strMessage, ()=>{
				onClickClose();
			});
			return;
		}

		// questList is not fetched again. Re-sorting re-reads the player's progress and repeat
		// counts, which moves the claimed quest, and the scroll is refilled from the top.
		sortQuestList ();
		setScrollList (true);

		MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow (null, false);
	}
	#endregion [/API]

	/// <summary> 닫기 클릭 </summary>
	void onClickClose() {
		fromTodoGuide = false;
		onClickExit();
	}
}
