/*
 * Runs the game's chat over a Socket.IO websocket and keeps the received messages for a chat
 * popup. InitData, once chat is enabled, sets the connection settings, routes every server event
 * to ResponseSocketData and makes one message list per tab. Each event ends the connecting state,
 * and a disconnect during a connect or emit starts DisconnectCheck, which reconnects when the
 * network returns. Messages go through CheckMsgData, which splits long talk into 40-character
 * lines, caps each tab's list and sends a short text to the notification objects. Display toggles
 * are stored as on/off client data.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

namespace SocketIO
{
	public class ChatManager : SocketMonoInstance<ChatManager> {
		/// <summary>
		/// Cap on entries per tab list; CheckMsgData removes entries once a list reaches it.
		/// </summary>
		const int 										MAX_CELL_COUNT = 50;
		bool 											_isConnectIng;
		
		/// <summary>
		/// Running order number given to each stored chat entry, one per line; it is only ever
		/// incremented.
		/// </summary>
		int 											_cellOrder;
		
		/// <summary>
		/// Guards InitData so the handlers are registered and the tab lists made only once.
		/// </summary>
		bool 											_isInitData;
		/// <summary>
		/// Set by InitUserData; CheckMsgData compares talker names against it to skip notifications
		/// for the player's own messages.
		/// </summary>
		string 											_playerNick;
		string 											_playerNo;
		string 											_lastChannel;

		bool 											_isInvisibleMove;

		List<ChatNoti> 									_chatNotiList;
		public int 										ChatFastTextCount;
		public float 									ChatFastTextStartTime;
		public bool 									ChatFastPreventStatus;

		bool 											_chatNotiDBStatus;
		public bool 									ChatNotiDBStatus {
			get { return _chatNotiDBStatus; }
			// Writes client data only when the value changes, as "on" or "off", which
			// UpdateButtonStatusData reads back.
			set {
				
				if(value != _chatNotiDBStatus){
					_chatNotiDBStatus = value;
					if(_chatNotiDBStatus){
						SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatNotiStatus", "on");
					}else{
						SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatNotiStatus", "off");
					}
				}				
			}
		}

		bool 											_IsEnableChat;
		/// <summary>
		/// Read once: the first call parses the flexible "ChatStatus" value and caches the result,
		/// so later changes to that value are not seen. Only the integer 1 enables chat; "0", text
		/// that is not a number, or a missing value leave it off.
		/// </summary>
		public bool 									IsEnableChat {
			get
			{
				if (IsInitChat == false)
				{
					string chatSwitch = SingleInstance<ClientDataManager>.Instance.getFlexibleClientData("ChatStatus");
					if (string.IsNullOrEmpty(chatSwitch) == false)
					{
						int status = -1;
						if (int.TryParse(chatSwitch, out status))
							if (status == 1)
								_IsEnableChat = true;
					}
					IsInitChat = true;
				}

				return _IsEnableChat;
			}
		}
		private bool IsInitChat { get; set; }

		bool 											_chatSystemDBStatus;
		public bool 									ChatSystemDBStatus {
			get { return _chatSystemDBStatus; }
			set {
				
				if(value != _chatSystemDBStatus){
					_chatSystemDBStatus = value;
					if(_chatSystemDBStatus){
						SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatSystemStatus", "on");
					}else{
						SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatSystemStatus", "off");
					}
				}				
			}
		}

		//Chat Button Reference
		public Popup_Chat 								PopupChat;
		ChatTabType 									_chatTabType = ChatTabType.Channel;

		Dictionary<ChatTabType, List<Chat>> 			_allChatDic;
		public Dictionary<ChatTabType, List<Chat>> 		AllChatDic {
			get { return _allChatDic; }
		}

		public List<ChatNoti> ChatNotiList {
			get { return _chatNotiList; }
		}

		public bool IsInvisibleMove
		{
			get
			{
				return _isInvisibleMove;
			}

			set
			{
				_isInvisibleMove = value;
			}
		}

		public bool IsConnectIng
		{
			get
			{
				return _isConnectIng;
			}

			set
			{
				// The input collider is toggled only through this setter; the code in this class
				// that writes _isConnectIng directly leaves it as it is.
				_isConnectIng = value;

				// Prevent Chat Text Enter ignore really hard when connecting.
				if (PopupChat != null)
					PopupChat.InputTextCol.enabled = !_isConnectIng;
			}
		}

		public string LastChannel
		{
			get
			{
				return _lastChannel;
			}
		}
		
		public ChatTabType ChatTabType {
			get { return _chatTabType; }
			set { 
				_chatTabType = value;
			}
		}

		/// <summary>
		/// The tab lists are made in InitData, not here, so ClearChatDatas and message handling
		/// need InitData to have run with chat enabled.
		/// </summary>
		public ChatManager() {
			ChatFastPreventStatus = false;
			_chatNotiList = new List<ChatNoti>();
		}

		#region Override
		protected override void Awake() {
			base.Awake();
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();
		}

		public override void Destroy() {
			base.Destroy();
		}

		protected override void OnApplicationQuit()
		{
			base.OnApplicationQuit();
		}
		#endregion

		#region Public Method
		/// <summary>
		/// Does nothing when chat is disabled; with no network it shows a not-connected message
		/// instead of the popup.
		/// </summary>
		public static void Show() {
			if (SocketMonoInstance<SocketIO.ChatManager>.Instance.IsEnableChat == false)
				return;

			if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable) {
				PopupInstance<Popup_Chat>.Show();
			} else {
				PopupInstance<Popup_Message>.Show()
				.setPopupConfirm(SingleInstance<StringManager>.Instance.getString("MessageNotConnect"), null, null, SingleInstance<StringManager>.Instance.getString("Confirm"), null, null);
			}
		}

		public void Hide() {
			// Hides only when the popup exists and is active in the hierarchy.
			if (PopupChat != null) {
				if( PopupChat.cachedGameObject.activeInHierarchy ) {
					PopupInstance<Popup_Chat>.Hide();
				}
			}
		}

		#endregion

		public void UpdateButtonStatusData()
		{
			// A missing value or "on" means on. The backing fields are set directly, so loading
			// does not write the values back to client data.
			string data = SingleInstance<ClientDataManager>.Instance.getUserClientData("ChatNotiStatus");

			if (string.IsNullOrEmpty(data) || data.CompareTo("on") == 0) {
				_chatNotiDBStatus = true;
			} else {
				_chatNotiDBStatus = false;
			}

			string data2 = SingleInstance<ClientDataManager>.Instance.getUserClientData("ChatSystemStatus");

			if (string.IsNullOrEmpty(data2) || data2.CompareTo("on") == 0) {
				_chatSystemDBStatus = true;
			} else {
				_chatSystemDBStatus = false;
			}
		}

		protected override void InitData() {
			base.InitData();

			if (IsEnableChat == false)
				return;

			if (_isInitData == false) {
				_isInitData = true;

				// The server address comes from flexible client data; the query asks for Engine.IO
				// protocol 4 over websocket.
				url 					= SingleInstance<ClientDataManager>.Instance.getFlexibleClientData("ChatUrl") + "/socket.io/?EIO=4&transport=websocket";
				reconnectDelay			= 5;
                ackExpirationTime       = 1800f;
                pingInterval            = 25f;
                pingTimeout             = 60f;

                // Every event shares one handler, which switches on the event name.
                On("open", 					ResponseSocketData);
				On("join", 					ResponseSocketData);
				On("close", 				ResponseSocketData);
				On("msg", 					ResponseSocketData);
				On("channel",				ResponseSocketData);
				On("disconnect", 			ResponseSocketData);
				On("guild_msg",				ResponseSocketData);
				On("guild_no",				ResponseSocketData);
				On("guild_null",			ResponseSocketData);
				On("guild",					ResponseSocketData);
				On("block", 				ResponseSocketData);
				On("too_much_talk",			ResponseSocketData);
				
				_allChatDic = new Dictionary<ChatTabType, List<Chat>>();
				_allChatDic.Add(ChatTabType.Channel, new List<Chat>() );
				_allChatDic.Add(ChatTabType.Guild, new List<Chat>() );
			}
		}

		public void ClearChatDatas() {
			_allChatDic[ChatTabType.Channel].Clear();
			_allChatDic[ChatTabType.Guild].Clear();
		}
		
		// Call this method only when It is used, after Account Binding.
		public void InitUserData() {
			_playerNick				= MonoSingleInstance<AccountManager>.Instance.Player.NickName;
			_playerNo				= MonoSingleInstance<AccountManager>.Instance.Player.No.ToString();
		}

		public void SetEmit(string key, Dictionary<string, string> dataDic) {
			Emit(key, new JSONObject(dataDic) );
			// Marks the socket as waiting for an answer, so a disconnect before the next event
			// starts a reconnect.
			_isConnectIng = true;
		}

		public override void Connect() {

			// Toggles and player data are refreshed on every call, before connecting, so the join
			// sent on "open" carries the current nick and number.
			UpdateButtonStatusData();

			InitUserData();

			if (IsConnected == false) {
				base.Connect();
				_isConnectIng = true;
			}
			else
			{
				ChatTabType = ChatTabType;
			}
		}

		public override void Close() {
			base.Close();

			_isConnectIng = false;
		}

		//Socket IO AllEvent
		void ResponseSocketData(SocketIOEvent receveData = null) {

			// Any received event, including "disconnect", ends the connecting state first; the
			// "disconnect" case tests the state from before.
			bool isConnectIng = _isConnectIng;
			_isConnectIng = false;

			// The event name picks the case; "close", "guild_no" and "guild" only end the
			// connecting state.
			JSONObject datajs = receveData.data;

			string eventStr = receveData.name;
			switch (eventStr)
			{
				case "open":
					{
						// On open the player's number, nick and country are sent with a "join"
						// emit.
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						parameters["user_no"] = _playerNo;
						parameters["user_nick"] = _playerNick;
						parameters["user_country"] = MonoSingleInstance<AccountManager>.Instance.Player.Country;
						Emit("join", new JSONObject(parameters));
					}
					break;

				case "close":
					break;

				case "disconnect":
					Close();

					// A disconnect that comes while a connect or an emit waits for its answer,
					// with the chat object active, reconnects once the network is reachable. A
					// deliberate Close clears the state first, so it does not reconnect.
					if (isConnectIng == true && cachedGameObject.activeSelf == true) {
						// Stopping first keeps a single check loop running when disconnects
						// repeat.
						StopCoroutine("DisconnectCheck");
						StartCoroutine("DisconnectCheck");
					}
					break;

				case "join":
					// A join always shows the channel tab and takes the channel name from the
					// server data.
					ChatTabType = ChatTabType.Channel;
					SetChangeChannel(receveData.data["channel"].str);
					break;

				case "msg":
					{
						// The channel is read before the message is stored and saved as
						// _lastChannel afterwards, without clearing the channel list as
						// SetChangeChannel would.
						string channel = null;
						if(datajs["channel"] != null && !datajs["channel"].IsNull) {
							channel = datajs["channel"].str;
						}

						int msgType = (int)datajs["type"].n;
						// System messages are dropped, before parsing, while the system toggle is
						// off.
						if (msgType == 2/*SystemMessage*/ && !ChatSystemDBStatus) {
							break;
						}
						// The numeric type becomes a ChatType through its decimal text, e.g. 3
						// becomes "3" and then enum value 3. Only GameMasterTalk and UserTalk are
						// split into lines; other kinds are stored unsplit.
						ChatType chatType = (ChatType)(Enum.Parse(typeof(ChatType), CommonNew.StrBuilder2.AppendFormat("{0}",msgType).ToString()));

						switch (chatType) {
						case ChatType.SystemMessage:
							CheckMsgData(chatType, ChatTabType.Channel, datajs, false);
							break;
						case ChatType.GameMasterTalk:
							CheckMsgData(chatType, ChatTabType.Channel, datajs, true);
							break;
						case ChatType.UserTalk:
							CheckMsgData(chatType, ChatTabType.Channel, datajs, true);
							break;
						default:
							CheckMsgData(chatType, ChatTabType.Channel, datajs, false);
							break;
						}

						PopupChat.setChatList(true);

						if (string.IsNullOrEmpty(channel) == false) {
							_lastChannel = channel;
						}
					}
					break;

				case "channel":
					// Hides Popup_Prevent, then either switches to the named channel or, for a
					// null channel, shows the change-failed message.
					PopupInstance<Popup_Prevent>.Hide();

					if (datajs["channel"].IsNull == false ) {
						SetChangeChannel(datajs["channel"].str);
					} else {
						PopupInstance<Popup_Confirm>.Show().setPopupConfirm(null, UnityEngine.Color.white
							, SingleInstance<StringManager>.Instance.getString("ChannelChangeFailed")
							, SingleInstance<StringManager>.Instance.getString("Confirm"));
					}

					break;

				case "guild_no":
					break;

				case "guild_null":
					// Drops the player's guild locally and empties the guild tab; the popup is
					// refreshed only if it exists.
					MonoSingleInstance<AccountManager>.Instance.Player.GuildDrop();

					AllChatDic[ChatTabType.Guild].Clear();
					
					if(PopupChat != null) {
						PopupChat.UpdateGuildNullLabel();
						PopupChat.setChatList(true);
					}
					break;

				case "guild_msg":
				{
						string channel = null;
						if (datajs["channel"] != null && !datajs["channel"].IsNull) {
							channel = datajs["channel"].str;
						}
						// Same handling as "msg", but entries go to the guild tab.
						int msgType = (int)datajs["type"].n;
						if (msgType == 2/*SystemMessage*/ && !ChatSystemDBStatus) {
							break;
						}
						ChatType chatType = (ChatType)(Enum.Parse(typeof(ChatType), CommonNew.StrBuilder2.AppendFormat("{0}",msgType).ToString()));

						switch (chatType) {
						case ChatType.SystemMessage:
							CheckMsgData(chatType, ChatTabType.Guild, datajs, false);
							break;
						case ChatType.GameMasterTalk:
							CheckMsgData(chatType, ChatTabType.Guild, datajs, true);
							break;
						case ChatType.UserTalk:
							CheckMsgData(chatType, ChatTabType.Guild, datajs, true);
							break;
						default:
							CheckMsgData(chatType, ChatTabType.Guild, datajs, false);
							break;
						}

						PopupChat.setChatList(true);

						if (string.IsNullOrEmpty(channel) == false) {
							_lastChannel = channel;
						}
					}
					break;

				case "guild":
					break;

				case "block":
					{
						// Ban and too-much notices have no message text read for them and go,
						// unsplit, to whichever tab is currently selected.
						ChatType chatType = ChatType.Ban;
						CheckMsgData(chatType, ChatTabType, datajs, false);
						PopupChat.setChatList(true);
					}
					break;

				case "too_much_talk":
					{
						ChatType chatType = ChatType.TooMuch;
						CheckMsgData(chatType, ChatTabType, datajs, false);
						PopupChat.setChatList(true);
					}
					break;
			}
		}

		static public string ToLiteral(string input)
		{
			StringBuilder literal = new StringBuilder(input.Length + 2);
			literal.Append("\"");
			foreach (var c in input)
			{
				switch (c)
				{
					case '\'': literal.Append(@"\'"); break;
					case '\"': literal.Append("\\\""); break;
					case '\\': literal.Append(@"\\"); break;
					case '\0': literal.Append(@"\0"); break;
					case '\a': literal.Append(@"\a"); break;
					case '\b': literal.Append(@"\b"); break;
					case '\f': literal.Append(@"\f"); break;
					case '\n': literal.Append(@"\n"); break;
					case '\r': literal.Append(@"\r"); break;
					case '\t': literal.Append(@"\t"); break;
					case '\v': literal.Append(@"\v"); break;
					default:
						// Non-control character
						if (char.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.Control)
						{
							literal.Append(c);
						}
						// As UTF16 escaped character
						else
						{
							literal.Append(@"\u");
							literal.Append(((ushort)c).ToString("x4"));
						}
						break;
				}
			}
			literal.Append("\"");
			return literal.ToString();
		}

		/// <summary>
		/// Cuts a message into pieces of 40 characters, the last one shorter: 95 characters give
		/// 40, 40 and 15; exactly 80 give two pieces of 40; an empty message gives one empty piece.
		/// </summary>
		List<string> CheckLineCheck(string strMsg) {

			List<string>	retList		= new List<string>();
			int 			startIdx 	= 0;
			int				lineLimit	= 40;

			while (true) {
				bool isDone = false;

				int subLimit = startIdx + lineLimit;

				// subLimit is reused: first as the end index to test, then as the piece length
				// passed to Substring.
				if (subLimit >= strMsg.Length) {
					subLimit = strMsg.Length - startIdx;
					isDone = true;
				} else {
					subLimit = lineLimit;
				}

				string tmpStrMsg = strMsg.Substring(startIdx, subLimit);
				retList.Add(tmpStrMsg);

				startIdx += lineLimit;
				if ( isDone )
					break;
			}

			return retList;
		}

		/// <summary>
		/// Stores one incoming message in a tab list and pushes a short text to the notification
		/// objects. Talk is split into 40-character lines when isLineCheck is set; otherwise a
		/// single entry is built with empty text, and the status text comes from that entry's
		/// system-message data.
		/// </summary>
		void CheckMsgData(ChatType msgType, ChatTabType TabType, JSONObject msgData, bool isLineCheck = true) {
			
			string strTalkerName = string.Empty;
			string strMsg = string.Empty;

			switch (msgType) {
			case ChatType.SystemMessage:
				// System messages take the talker nick from inside the msg node; Ban and TooMuch
				// read nothing here.
				strTalkerName = msgData["msg"]["user_nick"].str;
				strMsg = msgData["msg"].str;
				break;
			case ChatType.Ban:
			case ChatType.TooMuch:
				break;
			default:
				if(msgData["user_nick"].IsNull == false ){
					strTalkerName = msgData["user_nick"].str;
				}
				strMsg = msgData["msg"].str;
				break;
			}

			string chatStatus = string.Empty;

			if(isLineCheck == true) {
				List<string> strLineCheckList = CheckLineCheck(strMsg);
				string tmpStrTalkerName = string.Empty;

				if (strLineCheckList.Count > 1 ) {

					// With a full list, one entry per new line is removed at indices counting down
					// from 49 before the lines are appended; e.g. 50 entries and 3 lines remove
					// indices 49, 48 and 47, leaving 47 and then 50.
					if(_allChatDic[TabType].Count >= MAX_CELL_COUNT ) {
						for(int i=1; i<=strLineCheckList.Count; i++) {
							_allChatDic[TabType].RemoveAt(MAX_CELL_COUNT - i);//Remove Last data
						}
					}

					for(int i=0; i<strLineCheckList.Count; i++) {
						string msg = strLineCheckList[i];
						// Only the last line gets the time stamp; split lines are numbered from 1,
						// while a single-line entry uses 0.
						if(i == strLineCheckList.Count - 1) {
							msg = AddTime(msg);
						}

						Chat tmpChat = new Chat(msgType, msgData, msg, _cellOrder++, i+1);
						Chat.ChatUserTalk tmpUserTalk = tmpChat.ChatUserTalkData;
						tmpStrTalkerName = tmpUserTalk.strTalkerNick;

						_allChatDic[TabType].Add(tmpChat);
					}
				} else {
					if ( _allChatDic[TabType].Count >= MAX_CELL_COUNT ) {
						_allChatDic[TabType].RemoveAt(MAX_CELL_COUNT - 1);//Remove Last data
					}

					Chat tmpChat = new Chat(msgType, msgData, AddTime(strLineCheckList[0]), _cellOrder++, 0);
					Chat.ChatUserTalk tmpUserTalk = tmpChat.ChatUserTalkData;
					tmpStrTalkerName = tmpUserTalk.strTalkerNick;

					_allChatDic[TabType].Add(tmpChat);
				}

				// The notification text is the talker nick taken from the stored entries plus the
				// first line only.
				chatStatus = CommonNew.StrBuilder2.AppendFormat("{0} : {1}", tmpStrTalkerName, strLineCheckList[0]).ToString();
			} else {
				if ( _allChatDic[TabType].Count >= MAX_CELL_COUNT ) {
					_allChatDic[TabType].RemoveAt(MAX_CELL_COUNT - 1);//Remove Last data
				}

				Chat tmpChat = new Chat(msgType, msgData, string.Empty, _cellOrder++, 0);

				_allChatDic[TabType].Add(tmpChat);

				Chat.ChatSystemMessage tmpSystMsg = tmpChat.ChatSystemMessageData;

				chatStatus = tmpSystMsg.strMsg;

			}

			// Notifications go out only with the toggle on, the popup not open and a talker other
			// than the player; an empty status text sets nothing.
			bool isChatNoti = _chatNotiDBStatus;
			if(_chatNotiDBStatus){
				if(PopupChat != null){
					if(PopupChat.cachedGameObject.activeInHierarchy){
						isChatNoti = false;
					}
				}
			}
			if (isChatNoti && strTalkerName.CompareTo(_playerNick) != 0) {
				List<ChatNoti> chatNotiList = SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatNotiList;
				for (int i = 0; i < chatNotiList.Count; i++) {
					if (string.IsNullOrEmpty(chatStatus) == false) {
						chatNotiList[i].SetChatNotiText(chatStatus);
					}
				}
			}
		}

		IEnumerator DisconnectCheck() {
			while(true) {
				// Checks once a second and calls Connect on the first check that finds the network
				// reachable, then ends.
				yield return new UnityEngine.WaitForSeconds(1);

				if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable) {
					Connect();
					break;
				}
			}
		}

		void SetChangeChannel(string toChannel) {
			bool isChangeChannel = false;

			// The channel list is cleared only on a real change: last "A" to "A" keeps it, while
			// "A" to "B" or no last channel clears it and stores the new name.
			if (string.IsNullOrEmpty(_lastChannel) || _lastChannel.CompareTo(toChannel) != 0 ) {
				isChangeChannel = true;
			}

			if ( isChangeChannel ) {
				//When joined to other channel, clearing chat cells
				_allChatDic[ChatTabType.Channel].Clear();
				_lastChannel = toChannel;
			}

			PopupChat.UpdatelChannelTitle(_lastChannel);
			PopupChat.setChatList(true);
		}

		string AddTime(string addText) {
			System.DateTime currentTime = DateTime.Now;
			// Appends the local hour and minute, zero-padded, in the markup shown: "hi" at 9:05
			// gives hi [sub][D5D5D5][09:05][-][/sub].
			return CommonNew.StrBuilder2.AppendFormat("{0} [sub][D5D5D5]{1}[-][/sub]", addText, string.Format("[{0:d2}:{1:d2}]", currentTime.Hour, currentTime.Minute)).ToString();
		}

		public void ReadyChatNoti(UnityEngine.GameObject parent, UnityEngine.Vector3 locatePos, int panelOrder=999) {
        }
	}
}
