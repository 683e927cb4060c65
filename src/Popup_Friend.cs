/*
 * Drives the friend popup. Three top tabs (game friends, recommended, requests) and two sub-tabs
 * under requests (accept and request) each set Type and FocusScroll. requestFriendList then either
 * calls the friend_list endpoint or goes straight to UpdateFriendList, which points FriendList at
 * the matching list on the player and redraws through setFriendList. The scroll calls back into
 * GetFriendCount and SetFriendCell, so FriendList, Type and FocusScroll must agree before any
 * redraw. Cell buttons go through onClickButton, which may open a confirm popup whose callback
 * replays the stored cell and button name into requestApi; most server replies end in
 * responseRequestFriend.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class Popup_Friend : Popup_UpDownAnimation<Popup_Friend>
{
	public GameObject TopFriendObj; // TopFriend
	public GameObject TopRecommandObj; // TopRecommand
	public GameObject TopSignObj; // TopSign

	// Tab
	public UIButton TabFriendGame;      // 게임친구
	public UIButton TabFriendRecommand; // 추천친구
	public UIButton TabFriendSign;      // 친구신청

	public UIButton MedalAllBtn;        // 전체메달받기
	// 요청받은 친구목록탭
	public UIButton TabAcceptWait;
	public UIButton TabRequestWait;

	public UltimateScroll FriendScroll; // FriendSlot
	public UIInput NickField;           // 닉네임

	public GameObject NullMessageObj; // 메시지

	/// <summary>
	/// Holds the same list object that lives on the player in AccountManager, not a copy.
	/// UpdateFriendList picks it from Type, and the scroll callbacks, count label and all-medal
	/// button read it.
	/// </summary>
	List<User> FriendList;

	#region 친구 갯수
	public UILabel Label_FriendCount;
	#endregion

	// 배경
	public UISprite BgSprite;
	public UISprite RecommandFriendBgSprite;

	#region 베스트 친구
	public UltimateScroll RecommandFriendScroll;
	#endregion

	private UltimateScroll FocusScroll;
	/// <summary>
	/// Maps each scroll to the cells it built the first time it was used, so SetFriendCell can find
	/// a cell of whichever scroll has focus. Each scroll gets one entry, added only once.
	/// </summary>
	private Dictionary<UltimateScroll, List<Cell_Friend>> ScrollCellDic;

	UILabel FriendNullLabel;
	UILabel SearchNullLabel;
	UILabel AcceptNullLabel;
	UILabel RequestNullLabel;

	/// <summary>
	/// Every label found under NullMessageObj at init; setNullMessage keeps at most one of them
	/// visible.
	/// </summary>
	UILabel[] NullMessageLabels;

	/// <summary>
	/// The three limits below are read from client data in onInit; int.Parse throws if a value is
	/// missing or not a number.
	/// </summary>
	int FriendMaxCount;
	int DailyMaxDeleteCount;
	int DailyMaxRequestCount;

	/// <summary>
	/// Sets the static popup flags and prefab path once, before the type is first used.
	/// </summary>
	static Popup_Friend()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Friend";
	}

	protected override void onInit()
	{
		base.onInit();

		// WaitType defaults to the accept list, which matches the sub-tab the requests tab opens
		// on.
		WaitType = Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED;
		ScrollCellDic = new Dictionary<UltimateScroll, List<Cell_Friend>>();

		// 닉네임
		NickField.onValidate = SingleInstance<GameManager>.Instance.CheckInput;

		// The order of AddTab calls fixes the indexes that onClickEvent returns, and the switch
		// cases in onClickTab and onClickWaitTab rely on that order.
		FriendTab = new TabList();
		FriendWaitTab = new TabList();

		FriendTab.AddTab(TabFriendGame);
		FriendTab.AddTab(TabFriendRecommand);
		FriendTab.AddTab(TabFriendSign);

		FriendWaitTab.AddTab(TabAcceptWait);
		FriendWaitTab.AddTab(TabRequestWait);

		// Each NGUI EventDelegate binds a handler by method name and fills its first parameter
		// with the clicked button, so one handler serves all tabs.
		EventDelegate eventTabFriendGame = new EventDelegate ();
		eventTabFriendGame.Set (this, "onClickTab");
		eventTabFriendGame.parameters [0].value = TabFriendGame;
		TabFriendGame.onClick.Add (eventTabFriendGame);

		EventDelegate eventTabFriendRecommand = new EventDelegate ();
		eventTabFriendRecommand.Set (this, "onClickTab");
		eventTabFriendRecommand.parameters [0].value = TabFriendRecommand;
		TabFriendRecommand.onClick.Add (eventTabFriendRecommand);

		EventDelegate eventTabFriendSign = new EventDelegate ();
		eventTabFriendSign.Set (this, "onClickTab");
		eventTabFriendSign.parameters [0].value = TabFriendSign;
		TabFriendSign.onClick.Add (eventTabFriendSign);

		EventDelegate eventFriendWaitTab1 = new EventDelegate ();
		eventFriendWaitTab1.Set (this, "onClickWaitTab");
		eventFriendWaitTab1.parameters [0].value = TabAcceptWait;
		TabAcceptWait.onClick.Add (eventFriendWaitTab1);

		EventDelegate eventFriendWaitTab2 = new EventDelegate ();
		eventFriendWaitTab2.Set (this, "onClickWaitTab");
		eventFriendWaitTab2.parameters [0].value = TabRequestWait;
		TabRequestWait.onClick.Add (eventFriendWaitTab2);

		EventDelegate eventAllMedal = new EventDelegate ();
		eventAllMedal.Set (this, "onClickAllMedal");
		MedalAllBtn.onClick.Add (eventAllMedal);

		// Unity's GetComponentsInChildren skips inactive children by default, so these labels must
		// be active when onInit runs or they are not found.
		NullMessageLabels = NullMessageObj.GetComponentsInChildren<UILabel>();

		for(int i=0; i<NullMessageLabels.Length; i++)
		{
			// Labels are matched by GameObject name. A label with any other name stays in the
			// array, so setNullMessage hides it, but nothing ever shows it.
			switch(NullMessageLabels[i].name)
			{
				case "Label_FriendNull":
					FriendNullLabel = NullMessageLabels[i];
					FriendNullLabel.text = SingleInstance<StringManager>.Instance.getString("FriendNoFriend");
					break;
				case "Label_SearchNull":
					SearchNullLabel = NullMessageLabels[i];
					SearchNullLabel.text = SingleInstance<StringManager>.Instance.getString("FriendNoFriendRecommand");
					break;
				case "Label_AcceptNull":
					AcceptNullLabel = NullMessageLabels[i];
					AcceptNullLabel.text = SingleInstance<StringManager>.Instance.getString("FriendNoRequestedFriend");
					break;
				case "Label_RequestNull":
					RequestNullLabel = NullMessageLabels[i];
					RequestNullLabel.text = SingleInstance<StringManager>.Instance.getString("FriendNoReuqestFriend");
					break;
			}
		}

		FriendMaxCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("FriendMax"));

		DailyMaxDeleteCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("FriendDailyDeleteCount"));
		DailyMaxRequestCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("FriendDailyRequestCount"));
	}

	/// <summary>
	/// Opens on the game-friend tab, then passes IsFirst true so the list is fetched from the
	/// server whatever the player's update flags say.
	/// </summary>
	protected override void ShowProcess()
	{
		onClickTab(TabFriendGame);
		requestFriendList(true);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Hides every empty-list message before the navigation bar and background are set up.
		setNullMessage(null);

		popupScript.AddGlobalNavi (SingleInstance<StringManager>.Instance.getString ("Friend"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, 
			new Item.ENUM_ITEM_BUY_TYPE[]
			{
				Item.ENUM_ITEM_BUY_TYPE.GOLD,
				Item.ENUM_ITEM_BUY_TYPE.CASH,
				Item.ENUM_ITEM_BUY_TYPE.GARNET,
				Item.ENUM_ITEM_BUY_TYPE.STAMINA
			}
		);

		setBackGround();
	}

	protected override void FinishMoveOn()
	{
		base.FinishMoveOn();

		HideUI();
		MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer();
	}

	/// <summary>
	/// Shows only the label equal to target and hides the rest; passing null hides them all.
	/// </summary>
	void setNullMessage(UILabel target)
	{
		for(int i=0; i<NullMessageLabels.Length; i++)
		{
			if(NullMessageLabels[i] == target)
			{
				NullMessageLabels[i].cachedGameObject.SetActive (true);
			}
			else
			{
				NullMessageLabels [i].cachedGameObject.SetActive (false);
			}
		}
	}

	#region 탭관련
	TabList FriendTab;
	TabList FriendWaitTab;

	void onClickTab(UIButton obj)
	{
		// Each case sets the visible background, FocusScroll and Type before fetching, because
		// requestFriendList and the scroll callbacks read those fields.
		switch (FriendTab.onClickEvent (obj)) {

		case 0:
			RecommandFriendBgSprite.cachedGameObject.SetActive (false);
			BgSprite.cachedGameObject.SetActive (true);

			FocusScroll = FriendScroll;
			
			Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND;

			TopFriendObj.SetActive (true);
			TopRecommandObj.SetActive (false);
			TopSignObj.SetActive (false);

			requestFriendList ();
			break;
		case 1: 
			// Clears any search text whenever the recommended tab is entered.
			NickField.value = null;

			RecommandFriendBgSprite.cachedGameObject.SetActive (true);
			BgSprite.cachedGameObject.SetActive (false);

			FocusScroll = RecommandFriendScroll;

			Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND;

			TopFriendObj.SetActive (false);
			TopRecommandObj.SetActive (true);
			TopSignObj.SetActive (false);

			requestFriendList ();

			// 퀘스트 비긴저(2)
			setQuestBeginer();

			break;
		case 2: 
			// The requests tab always restarts on the accept list. onClickWaitTab then selects
			// that sub-tab and does the fetch, so this case has no requestFriendList call of its
			// own.
			WaitType = Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED;

			RecommandFriendBgSprite.cachedGameObject.SetActive (false);
			BgSprite.cachedGameObject.SetActive (true);

			FocusScroll = FriendScroll;

			Type = WaitType;

			TopFriendObj.SetActive (false);
			TopRecommandObj.SetActive (false);
			TopSignObj.SetActive (true);

			onClickWaitTab (TabAcceptWait);
			break;
		// Index 3 hides every header, background and empty message, and fetches nothing.
		case 3 : 
			RecommandFriendBgSprite.cachedGameObject.SetActive (false);
			BgSprite.cachedGameObject.SetActive (false);

			TopFriendObj.SetActive (false);
			TopRecommandObj.SetActive (false);
			TopSignObj.SetActive (false);

			setNullMessage (null);

			break;
		}
	}

	/// <summary>
	/// The accept sub-tab maps to REQUESTED and the request sub-tab to REQUEST; any other index
	/// leaves WaitType unchanged. Type then follows WaitType, so the fetch and the cells use that
	/// list.
	/// </summary>
	void onClickWaitTab(UIButton button)
	{
		switch(FriendWaitTab.onClickEvent(button))
		{
			case 0: WaitType = Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED; break;
			case 1: WaitType = Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUEST; break;
		}

		Type = WaitType;
		requestFriendList ();
	}
	#endregion

	#region Init
	/// <summary>
	/// The current list kind. Its int value is sent as friend_status, and it also selects the list
	/// in UpdateFriendList, the empty message and each cell's CellType.
	/// </summary>
	Cell_Friend.ENUM_FRIEND_CELL_TYPE Type;
	Cell_Friend.ENUM_FRIEND_CELL_TYPE WaitType;

	/// <summary>
	/// Builds cells only the first time a scroll is used. On every call it resets the scroll when
	/// IsReposition is true, updates the count label and empty message, and refreshes the visible
	/// cells. FriendList must already be set.
	/// </summary>
	void setFriendList(bool IsReposition = true)
	{
		if (!FocusScroll.IsInit) 
		{
			// 셀 프리팹 가져옴
			GameObject original = Resources.Load ("Prefabs/UI/Popup/Popup_Friend/Cell_Friend") as GameObject;

			// 셀 만들고
			List<Cell_Friend>	CastCellList = FocusScroll.setUltimateScroll<Cell_Friend> (original, GetFriendCount, SetFriendCell);
			// Every button of every cell gets a delegate carrying both the cell and the button, so
			// onClickButton knows which user and action were clicked. This runs only on first
			// build, so handlers are added once per cell.
			for (int i = 0; i < CastCellList.Count; i++) 
			{
				Cell_Friend cell = CastCellList [i];

				List<UIButton> buttons = cell.ButtonList;

				// 버튼따로 처리
				for (int j = 0; j < buttons.Count; j++) 
				{
					EventDelegate eventCell_Button = new EventDelegate ();
					eventCell_Button.Set (this, "onClickButton");
					eventCell_Button.parameters [0].value = cell;
					eventCell_Button.parameters [1].value = buttons [j];

					buttons [j].onClick.Add (eventCell_Button);
				}
			}

			if (!ScrollCellDic.ContainsKey (FocusScroll)) 
				ScrollCellDic.Add (FocusScroll, CastCellList);
		}

		// 스크롤 리포지션
		// 처음이면 TRUE
		if (IsReposition)
			FocusScroll.ResetPosition (0);

		// 친구 탭에서만 표현
		if (Type == Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND) 
			Label_FriendCount.text = string.Format (SingleInstance<StringManager>.Instance.getString ("FriendCountValue"), FriendList.Count, FriendMaxCount);

		// 비어있는지 체크
		if (FriendList.Count == 0) 
		{
			// An empty list shows the message for the current Type. SEARCH has no case here, so an
			// empty search result leaves the messages as they were.
			switch (Type) 
			{
			case Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND:
				setNullMessage (FriendNullLabel);
				break;
			case Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND:
				setNullMessage (SearchNullLabel);
				break;
			case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUEST:
				setNullMessage (RequestNullLabel);
				break;
			case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED:
				setNullMessage (AcceptNullLabel);
				break;
			}
		} 
		else
			setNullMessage (null);

		// 보이는 셀 업데이트
		FocusScroll.CallNotiAllCell ();
	}

	/// <summary>
	/// Row count the scroll asks for; it throws if FriendList has not been assigned yet.
	/// </summary>
	int GetFriendCount()
	{
		return FriendList.Count;
	}

	/// <summary>
	/// CellIndex selects a cell from the list the focused scroll built, and index selects the user
	/// in FriendList. The lookup throws if the focused scroll has no entry in ScrollCellDic.
	/// </summary>
	void SetFriendCell(int CellIndex, int index) 
	{
		Cell_Friend Cast = ScrollCellDic [FocusScroll] [CellIndex];

		Cast.CellType = Type;

		Cast.UserFriend = FriendList [index];
	}
	#endregion

	#region 서버 호출
	/// <summary>
	/// With IsFirst false, the server is asked only when the player's update flag for the current
	/// Type is set, or for recommended when that list is empty; otherwise the cached list is
	/// redrawn. SEARCH matches no case, so it is never fetched here.
	/// </summary>
	public void requestFriendList(bool IsFirst = false)
	{
		bool IsRequest = IsFirst;

		if (!IsRequest) 
		{
			switch (Type) 
			{
			case Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND:
				IsRequest = MonoSingleInstance<AccountManager>.Instance.Player.IsFriendUpdate;
				break;
			case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUEST:
				IsRequest = MonoSingleInstance<AccountManager>.Instance.Player.IsFriendRequestUpdate;
				break;
			case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED:
				IsRequest = MonoSingleInstance<AccountManager>.Instance.Player.IsFriendRequestedUpdate;
				break;
			case Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND:
				IsRequest = MonoSingleInstance<AccountManager>.Instance.Player.FriendRecommandList.Count == 0;
				break;
			}
		}

		if (IsRequest) 
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			// friend_status is the enum's integer value for the current Type.
			param.Add ("friend_status", ((int)Type).ToString ());

			// 서버에서 친구정보 가져옴
			SingleInstance<NetworkManager>.Instance.requestApi ("game_friend/friend_list.php", param, responseApi, Popup_Loading.LoadingType.Basic);
		} 
		else 
		{
			// 업데이트 호출함
			UpdateFriendList ();
		}
	}

	/// <summary>
	/// Sends medals to every friend whose MedalPresentTime is zero or below. For example, friends
	/// with times 0, 30 and -5 give a request for the first and third.
	/// </summary>
	void onClickAllMedal()
	{
		List<User> userfriend = new List<User> ();

		// 모든 친구의 메달을 찾아서 보냄
		for(int i = 0; i < FriendList.Count; i++)
		{
			if (FriendList [i].MedalPresentTime <= 0)
				userfriend.Add (FriendList [i]);
		}

		// If no friend qualifies, an error message is shown and no request is sent.
		if (userfriend.Count == 0) 
		{
			PopupInstance<Popup_Message>.Show().setMessage (SingleInstance<StringManager>.Instance.getString ("FriendAllMedalError"), null);
			return;
		}

		// 메달 보냄
		RequestFriendMedal (userfriend, responseAllMedal);
	}

	public void onClickSearch()
	{
		// The nickname needs at least two characters; null and empty text fail this same check.
		if (string.IsNullOrEmpty (NickField.value) || NickField.value.Length < 2) 
		{
			PopupInstance<Popup_Message>.Show().setMessage (SingleInstance<StringManager>.Instance.getString ("FriendSearchError"), null);
			return;
		}

		Dictionary<string, string> param = new Dictionary<string, string>();
		
		param.Add ("friend_nick", NickField.value);

		SingleInstance<NetworkManager>.Instance.requestApi ("game_friend/friend_search.php", param, responseSearch);
	}

	/// <summary>
	/// Clears the search text and redraws the recommended list already held by the player, without
	/// a server call.
	/// </summary>
	public void onClickReset()
	{
		NickField.value = string.Empty;

		Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND;

		UpdateFriendList ();
	}

	/// <summary>
	/// On success, Type switches to SEARCH so UpdateFriendList reads the player's search list. Any
	/// error key shows the search error and leaves the current list on screen.
	/// </summary>
	void responseSearch(SimpleJSON.JSONNode data)
	{
		if (data ["error"] == null) 
		{
			Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.SEARCH;

			responseApi(data);
		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage (SingleInstance<StringManager>.Instance.getString ("FriendSearchError"), null);
		}
	}

	/// <summary>
	/// Runs the action named by the cell button. Visit goes through AccountManager; Accept, Delete
	/// and Request post the friend's number and report back to responseRequestFriend; Medal sends
	/// to one friend with no callback.
	/// </summary>
	void requestApi(Cell_Friend cell, string name)
	{
		switch(name)
		{
			case "Visit":

				MonoSingleInstance<AccountManager>.Instance.Visit(cell.UserFriend.No);

				break;
			case "Accept":

				Dictionary<string, string> param = new Dictionary<string, string> ();

				param.Add ("friend_no", "" + cell.UserFriend.No);

				SingleInstance<NetworkManager>.Instance.requestApi ("game_friend/friend_accept.php", param, responseRequestFriend, Popup_Loading.LoadingType.Basic);

				break;
			case "Delete":
				
				if(Type == Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND && MonoSingleInstance<AccountManager>.Instance.Player.FriendDailyDeleteCount >= DailyMaxDeleteCount)
					PopupInstance<Popup_Message>.Show().setMessage (string.Format(SingleInstance<StringManager>.Instance.getString ("FriendDailyMaxDelete"),DailyMaxDeleteCount), null);

				Dictionary<string, string> delparam = new Dictionary<string, string> ();

				delparam.Add ("friend_no", "" + cell.UserFriend.No);
				// Delete also sends the current Type as friend_status, so the same call is used
				// from the friend list and from both request lists.
				delparam.Add ("friend_status", "" + (int)Type);

				SingleInstance<NetworkManager>.Instance.requestApi("game_friend/friend_delete.php", delparam, responseRequestFriend, Popup_Loading.LoadingType.Basic);

				break;
			case "Request":

				if(MonoSingleInstance<AccountManager>.Instance.Player.FriendDailyRequestCount >= DailyMaxRequestCount)
					PopupInstance<Popup_Message>.Show().setMessage (string.Format(SingleInstance<StringManager>.Instance.getString ("FriendDailyMaxRequest"),DailyMaxRequestCount), null);

				Dictionary<string, string> reqparam = new Dictionary<string, string>();
				reqparam.Add ("friend_no", "" + cell.UserFriend.No);

				SingleInstance<NetworkManager>.Instance.requestApi ("game_friend/friend_request.php", reqparam, responseRequestFriend, Popup_Loading.LoadingType.Basic);

				break;
			case "Medal":

				List<User> MedalFriend = new List<User>();

				MedalFriend.Add(cell.UserFriend);

				RequestFriendMedal(MedalFriend, null);

				break;
		}
	}

	// 메달 전달해주기
	void RequestFriendMedal(List<User> MedalList, Action<SimpleJSON.JSONNode> del)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		
		// 특정 유저들만 선택해서 전부 메달 주기
		SimpleJSON.JSONArray FriendArray = new SimpleJSON.JSONArray();
		
		for(int i = 0; i < MedalList.Count; i++)
		{
			// Each friend's No becomes one array element, and friend_no carries the whole array
			// serialized as a single string.
			FriendArray.Add(new SimpleJSON.JSONData(MedalList[i].No));
		}
		
		param.Add ("friend_no", FriendArray.ToString ());
		
		// del may be null, as the single-medal path passes, in which case no reply handler runs
		// here.
		SingleInstance<NetworkManager>.Instance.requestApi ("game_friend/friend_medal.php", param, del , Popup_Loading.LoadingType.Basic);
	}

	void responseAllMedal(SimpleJSON.JSONNode data)
	{
		PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("FriendAllMedalMessage"), null);
	}

	/// <summary>
	/// Ignores the reply body; the redraw reads the lists held on the player object.
	/// </summary>
	void responseApi(SimpleJSON.JSONNode data)
	{
		UpdateFriendList ();
	}

	/// <summary>
	/// Opens the popup first if it is not active, selects the player list that matches Type, and
	/// redraws from the top.
	/// </summary>
	void UpdateFriendList()
	{
		// 리스트 갱신
		if (!IsActive)
			ShowPopup();

		switch (Type) 
		{
		case Cell_Friend.ENUM_FRIEND_CELL_TYPE.FRIEND:
			FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendList;
			break;
		case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUEST:
			FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendRequestList;
			break;
		case Cell_Friend.ENUM_FRIEND_CELL_TYPE.REQUESTED:
			FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendRequestedList;
			break;
		case Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND:
			FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendRecommandList;
			break;
		case Cell_Friend.ENUM_FRIEND_CELL_TYPE.SEARCH:
			FriendList = MonoSingleInstance<AccountManager>.Instance.Player.FriendSearchList;
			break;
		}

		setFriendList(true);
	}

	/// <summary>
	/// These two fields carry the clicked cell and button name across the confirm popup to
	/// onClickCallback. A later click before confirming replaces them.
	/// </summary>
	Cell_Friend CallbackCell;
	string CallbackName;

	/// <summary>
	/// Known error codes map to messages, and an unknown code shows nothing. Either way, the list
	/// is redrawn with setFriendList(false), so the scroll position is kept and the same FriendList
	/// reference is reread.
	/// </summary>
	void responseRequestFriend(SimpleJSON.JSONNode data)
	{
		SimpleJSON.JSONNode error = data ["error"];

		if(error != null)
		{
			// 실패 메시지 박스
			switch (error.Value) 
			{
			case "target_friend_max":
				PopupInstance<Popup_Message>.Show().setMessage (string.Format(SingleInstance<StringManager>.Instance.getString ("FriendRequestError1"), FriendMaxCount ), null);
				break;
			case "target_requested_friend_max":
				PopupInstance<Popup_Message>.Show().setMessage (SingleInstance<StringManager>.Instance.getString ("FriendRequestError2"), null);
				break;
			case "request_friend_max":
				PopupInstance<Popup_Message>.Show().setMessage (string.Format(SingleInstance<StringManager>.Instance.getString ("FriendRequestError3"), FriendMaxCount), null);
				break;
			case "accept_friend_max":
				PopupInstance<Popup_Message>.Show().setMessage (string.Format(SingleInstance<StringManager>.Instance.getString ("FriendAcceptMaxMessage"), FriendMaxCount), null);
				break;
			case "accept_already_remove":
				PopupInstance<Popup_Message>.Show().setMessage (SingleInstance<StringManager>.Instance.getString ("FriendAcceptAlreadyRemoveMessage"), null);
				break;
			case "request_already_add":
				PopupInstance<Popup_Message>.Show().setMessage (SingleInstance<StringManager>.Instance.getString ("FriendRequestAlreadyAddMessage"), null);
				break;
			case "already_request_accept":
			// Both "already accepted" codes share one message.
			case "already_requested_accept":
				PopupInstance<Popup_Message>.Show().setMessage (SingleInstance<StringManager>.Instance.getString ("FriendDeleteAlreadyMessage1"), null);
				break;
			}
		}

		setFriendList (false);
	}

	/// <summary>
	/// Visit and Medal run at once. Accept and Request first compare the player's friend count with
	/// FriendMaxCount (for example, 50 friends against a max of 50 blocks them), then ask for
	/// confirmation. Delete always asks for confirmation.
	/// </summary>
	void onClickButton(Cell_Friend cell, UIButton button)
	{
		CallbackCell = cell;
		CallbackName = button.name;

		switch (button.name) 
		{
		case "Visit":
		case "Medal":
			requestApi (cell, button.name);
			break;
		case "Accept": 
			if (MonoSingleInstance<AccountManager>.Instance.Player.FriendList.Count >= FriendMaxCount) 
			{
				PopupInstance<Popup_Message>.Show ().setMessage (string.Format(SingleInstance<StringManager>.Instance.getString ("FriendMaxMessage"), FriendMaxCount), null);
				return;
			}
			
			SingleInstance<PopupManager>.Instance.ConfirmPopup.setPopupConfirm (cell.UserFriend.NickName, Color.white, SingleInstance<StringManager>.Instance.getString ("FriendAcceptMessage"), SingleInstance<StringManager>.Instance.getString ("FriendAccept"), onClickCallback);
			break;
		case "Delete":
			SingleInstance<PopupManager>.Instance.ConfirmPopup.setPopupConfirm (cell.UserFriend.NickName, Color.white, SingleInstance<StringManager>.Instance.getString ("FriendDeleteMessage"), SingleInstance<StringManager>.Instance.getString ("FriendDelete"), onClickCallback);
			break;
		case "Request": 
			if (MonoSingleInstance<AccountManager>.Instance.Player.FriendList.Count >= FriendMaxCount) 
			{
				PopupInstance<Popup_Message>.Show ().setMessage (string.Format(SingleInstance<StringManager>.Instance.getString ("FriendMaxMessage"), FriendMaxCount), null);
				return;
			}
			
			SingleInstance<PopupManager>.Instance.ConfirmPopup.setPopupConfirm (cell.UserFriend.NickName, Color.white, SingleInstance<StringManager>.Instance.getString ("FriendRequestMessage"), SingleInstance<StringManager>.Instance.getString ("FriendRequest"), onClickCallback);
			break;
		}
	}

	void onClickCallback()
	{
		requestApi (CallbackCell, CallbackName);
	}

	/// <summary>
	/// Refreshes the focused scroll's visible cells on every popup update.
	/// </summary>
	protected override void updatePopup ()
	{
		base.updatePopup ();

		FocusScroll.CallNotiAllCell ();
	}

	/// <summary>
	/// Emptying the recommended list makes requestFriendList see Count 0 and fetch a new set from
	/// the server.
	/// </summary>
	public void onClickRefresh()
	{
		// 베스트친구 추천친구
		Type = Cell_Friend.ENUM_FRIEND_CELL_TYPE.RECOMMAND;

		MonoSingleInstance<AccountManager>.Instance.Player.FriendRecommandList.Clear ();

		requestFriendList ();
	}
	#endregion
}
