/*
 * Runs the guild lobby screen. On init it registers itself with GuildManager, sets the page
 * buttons and the blurred background for the current page, and wires both page buttons to
 * onClickPage. On start it schedules two repeating user-status requests, builds five creature
 * slots with their icons, and fills them from the player's guild top-user list through
 * SetUpdateInfo, which responseGuildInfo runs again after each guild_info reply. Paging slides
 * BgPanel by one screen width with iTween, and OnFinishMoveEvent then commits NextType into Type.
 * Coroutines loop the lobby door fade, fade the page buttons, and refresh the guild-close
 * countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

public class GuildLobbyObj : SceneObj
{
	/// <summary>
	/// Page currently shown; GetNextPageInfo, InitPageButton and InitBlurBg all branch on it.
	/// </summary>
	private ENUM_GUILDLOBBY_TYPE Type;
	private float deltaTime = 0f;

	public UIParent NaviParent;

	public UIButton LeftMenuBtn;
	public TweenPosition LeftMenuTween;
	public UIButton[] LeftBtns;
	public UIButton LobbyBtn;

	[SerializeField]
	private UIButton GuildExChangeButton;
	[SerializeField]
	private List<UISprite> GuildBgList;
	[SerializeField]
	private UIPanel BgPanel;
	[SerializeField]
	private UIButton LeftPageBtn, RightPageBtn;
	/// <summary>
	/// Ordered page cells; the order of their Type values decides which page is previous and which
	/// is next.
	/// </summary>
	[SerializeField]
	private List<GuildCellBasic> GuildOrderList;

	[SerializeField]
	private GameObject GuildCreatureObj;
	[SerializeField]
	private UIPanel GuildCreaturePanel;
	/// <summary>
	/// Parallel to infoIconList: index i in both lists is the same rank slot, 0 to 4.
	/// </summary>
	private List<CreatureSpineInfo> guildCreatureList;
	private List<GuildCreatureIcon> infoIconList;

	[SerializeField]
	private GuildInfoData LobbyGuildData;
	[SerializeField]
	private UILabel GuilcCloseLabel;

	/// <summary>
	/// Maps slot index to the CharNo last given to that slot, so SetUpdateInfo reassigns
	/// UserCreature only when the creature changes.
	/// </summary>
	private Dictionary<int, int> SaveGuildLobbyCreatureTag = new Dictionary<int, int>();

	/// <summary>
	/// Target page between onClickPage and OnFinishMoveEvent; NONE means no move is pending.
	/// </summary>
	private ENUM_GUILDLOBBY_TYPE NextType = ENUM_GUILDLOBBY_TYPE.NONE;

	protected override void onInit()
	{
		base.onInit();
		SingleInstance<GuildManager>.Instance.GuildLobbySceneObj = this;

		// Set before InitPageButton and InitBlurBg because both read it; GUILDLOBBY shows only the
		// right page button.
		Type = ENUM_GUILDLOBBY_TYPE.GUILDLOBBY;
		NextType = ENUM_GUILDLOBBY_TYPE.NONE;

		InitPageButton();
		InitBlurBg();

		// Indexes 0 to 7 are set, so a non-empty array needs at least eight buttons; slots 2 and 6
		// are hidden.
		if (LeftBtns != null && LeftBtns.Length > 0)
		{
			LeftBtns[0].cachedGameObject.SetActive(true);
			LeftBtns[1].cachedGameObject.SetActive(true);
			LeftBtns[2].cachedGameObject.SetActive(false);
			LeftBtns[3].cachedGameObject.SetActive(true);
			LeftBtns[4].cachedGameObject.SetActive(true);
			LeftBtns[5].cachedGameObject.SetActive(true);
			LeftBtns[6].cachedGameObject.SetActive(false);
			LeftBtns[7].cachedGameObject.SetActive(true);
		}

		// The delegate is bound by method name, and parameters[0] is the UIButton argument of
		// onClickPage, so one handler tells left from right by reference.
		EventDelegate ClickEvent = new EventDelegate();
		ClickEvent.Set(this, "onClickPage");
		ClickEvent.parameters[0].value = LeftPageBtn;
		LeftPageBtn.onClick.Add(ClickEvent);


		EventDelegate ClickEvent2 = new EventDelegate();
		ClickEvent2.Set(this, "onClickPage");
		ClickEvent2.parameters[0].value = RightPageBtn;
		RightPageBtn.onClick.Add(ClickEvent2);
	}

	protected override void onStart()
	{
		base.onStart();
		updatePopup();

		GlobalNavigation.AddParent(NaviParent, GlobalNavigation.ENUM_NAVI_TYPE.GUILD, true, true, true,
									Item.ENUM_ITEM_BUY_TYPE.GOLD,
									Item.ENUM_ITEM_BUY_TYPE.CASH,
									Item.ENUM_ITEM_BUY_TYPE.GARNET,
									Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN);

		if (LeftMenuBtn != null)
		{
			LeftMenuBtn.IsPlayButtonEffect = false;
		}

		// Repeats every 86400 seconds (60 * 60 * 24) and asks for detailed user status with
		// background loading.
		MonoSingleInstance<TimerManager>.Instance.PushTimerData("DAILY_TIMER", new TimerManager.TimerData(0, TimerManager.TimerData.ENUM_TIMER_TYPE.REPEAT, () =>
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("is_detail", "1");
			SingleInstance<NetworkManager>.Instance.requestGameApi("game_user/user_status.php", parameters, null, false, Popup_Loading.LoadingType.Background);
		}, 60 * 60 * 24));

		// Repeats every 120 seconds without the detail flag, and skips the request while the
		// battle scene has focus.
		MonoSingleInstance<TimerManager>.Instance.PushTimerData("REPEAT_TIMER", new TimerManager.TimerData(0, TimerManager.TimerData.ENUM_TIMER_TYPE.REPEAT, () =>
		{
			if (Scene.FocusSceneName.CompareTo(Scene.BattleSceneName) == 0)
			{
				return;
			}
			SingleInstance<NetworkManager>.Instance.requestGameApi("game_user/user_status.php", null, null, false, Popup_Loading.LoadingType.Background);
		}, 60 * 2));

		// InitUiDatas must run first, because SetUpdateInfo indexes guildCreatureList and
		// infoIconList.
		InitUiDatas();
		SetUpdateInfo();


		// The attendance reward is shown only when attended and not yet viewed; FinishAttend then
		// runs as its animation callback, otherwise it runs at once.
		if (MonoSingleInstance<AccountManager>.Instance.Player.IsGuildAttend == true && MonoSingleInstance<AccountManager>.Instance.Player.IsViewGuildAttend == false)
		{
			Popup_GuildAttendReward GuildAttend = PopupInstance<Popup_GuildAttendReward>.Show();
			GuildAttend.setAttend(true);

			GuildAttend.AnimationCallback = FinishAttend;
		}
		else
		{
			FinishAttend();
		}

	}
	/// <summary>
	/// Shows at most one pending notice per call: a close vote popup, which gets this method as its
	/// callback, or else a class change message.
	/// </summary>
	void FinishAttend()
	{
		if (SingleInstance<GuildManager>.Instance.IsGuildCloseVote == true)
		{
			Popup_GuildCloseAgree GuildDetail = PopupInstance<Popup_GuildCloseAgree>.Show();
			GuildDetail.SetGuildLobbyDatas(GuilcCloseLabel, FinishAttend);
		}
		else if (SingleInstance<GuildManager>.Instance.UserGuildClassChange != 0)
		{
			// The key is built from the change value; a value of 2 gives "GuildClassChange2".
			string str = SingleInstance<StringManager>.Instance.getString(string.Format("GuildClassChange{0}", SingleInstance<GuildManager>.Instance.UserGuildClassChange)); 
			PopupInstance<Popup_Message>.Show().setPopupConfirm(str, null, null, null, null, null);
			// Reset to 0 so the class change message is not shown again.
			SingleInstance<GuildManager>.Instance.UserGuildClassChange = 0;
		}
	}
	/// <summary>
	/// Shows the whole days left until GuildCloseDate. Example: a date 3 days and 5 hours ahead
	/// shows 3. An empty date clears the label and ends the chain.
	/// </summary>
	IEnumerator GuildCloseTimerLabelRator()
	{
		if(string.IsNullOrEmpty(SingleInstance<GuildManager>.Instance.GuildCloseDate) == false)
		{
			// DateTime.Parse uses the current culture and throws FormatException on text it cannot
			// parse.
			DateTime compare = DateTime.Parse(SingleInstance<GuildManager>.Instance.GuildCloseDate);
			DateTime now = DateTime.Now;
			TimeSpan differenceDate = compare - now;

			Debug.LogError("GuildManager.Instance.GuildCloseDate = " + SingleInstance<GuildManager>.Instance.GuildCloseDate + ", now = " + DateTime.Now);

			GuilcCloseLabel.text = string.Format(SingleInstance<StringManager>.Instance.getString("GuildCloseRemainDate"), differenceDate.Days);
            yield return new WaitForSeconds(10 * 60); // 10분
			
			// Restarts by string name rather than looping, so SetUpdateInfo can stop the chain
			// with StopCoroutine by the same name.
			StartCoroutine("GuildCloseTimerLabelRator");
		}
		else
		{
			GuilcCloseLabel.text = string.Empty;
		}
		
	}
	/// <summary>
	/// Creates five spine slots under GuildCreatureObj and five icons under GuildCreaturePanel,
	/// each slot with a fixed position and scale. Rank 1 is scaled by 1.1; ranks 4 and 5 are scaled
	/// by 0.8. All slots stay hidden until SetUpdateInfo fills them.
	/// </summary>
	void InitUiDatas()
	{
		infoIconList = new List<GuildCreatureIcon>();
		guildCreatureList = new List<CreatureSpineInfo>();

		GameObject _CreatureSpineInfo = Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as GameObject;
		GameObject _GuildCreatureIcon= Resources.Load("Prefabs/UI/Scene/GuildLobbyScene/GuildCreatureIcon") as GameObject;
		
		for (int i = 0; i < 5; ++i)
		{
			CreatureSpineInfo _CreatureInfo = null;
			switch ((i + 1))
			{
				case 1:
					_CreatureInfo = NGUITools.AddChild(GuildCreatureObj, _CreatureSpineInfo).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, _GuildCreatureIcon).GetComponent<GuildCreatureIcon>());

					guildCreatureList.Add(_CreatureInfo);
					// SetGuildOrder takes the 1-based rank.
					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(288f, -212f, 0f);
					// The scale is multiplied, so it is relative to the prefab's own scale.
					guildCreatureList[i].cachedTransform.localScale *= 1.1f;
					break;
				case 2:
					_CreatureInfo = NGUITools.AddChild(GuildCreatureObj, _CreatureSpineInfo).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, _GuildCreatureIcon).GetComponent<GuildCreatureIcon>());

					guildCreatureList.Add(_CreatureInfo);
					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(-51f, -160f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 1f;
					break;
				case 3:
					_CreatureInfo = NGUITools.AddChild(GuildCreatureObj, _CreatureSpineInfo).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, _GuildCreatureIcon).GetComponent<GuildCreatureIcon>());

					guildCreatureList.Add(_CreatureInfo);
					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(-401f, -136f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 0.9f;
					break;
				case 4:
					_CreatureInfo = NGUITools.AddChild(GuildCreatureObj, _CreatureSpineInfo).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, _GuildCreatureIcon).GetComponent<GuildCreatureIcon>());

					guildCreatureList.Add(_CreatureInfo);
					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(-208f, -72f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 0.8f;
					break;
				case 5:
					_CreatureInfo = NGUITools.AddChild(GuildCreatureObj, _CreatureSpineInfo).GetComponent<CreatureSpineInfo>();
					infoIconList.Add(NGUITools.AddChild(GuildCreaturePanel.cachedGameObject, _GuildCreatureIcon).GetComponent<GuildCreatureIcon>());

					guildCreatureList.Add(_CreatureInfo);
					infoIconList[i].SetGuildOrder(i + 1);
					guildCreatureList[i].cachedTransform.localPosition = new Vector3(111f, -80f, 0f);
					guildCreatureList[i].cachedTransform.localScale *= 0.8f;
					break;
			}
			guildCreatureList[i].cachedGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills up to five slots from GuildTopUserList and hides the rest. Example: with 3 top users,
	/// slots 0 to 2 are shown and slots 3 and 4 are hidden along with their icons.
	/// </summary>
	void SetUpdateInfo()
	{
		int markCount = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.GuildTopUserList.Count;

		// Users without a guild creature get a Creature built with this number; slots holding it
		// hide CreatureInfosObj and lower the name label less.
		int invalidServerCreatureNo = 100000;

		for (int i = 0; i < 5; i++)
		{
			if (i < markCount)
			{
				Creature cr = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.GuildTopUserList[i].UserGuildData.GuildCreature;
				if (cr == null)
				{
					cr = new Creature(invalidServerCreatureNo);
				}
				// UserCreature is set on the first fill or when CharNo differs, so a refresh does
				// not reload the same creature; the tag is updated either way.
				if (SaveGuildLobbyCreatureTag.ContainsKey(i))
				{
					if (SaveGuildLobbyCreatureTag[i] != cr.mInfo.CharNo)
					{
						guildCreatureList[i].UserCreature = cr;
					}
					SaveGuildLobbyCreatureTag[i] = cr.mInfo.CharNo;
				}
				else
				{
					guildCreatureList[i].UserCreature = cr;
					SaveGuildLobbyCreatureTag.Add(i, cr.mInfo.CharNo);
				}
				guildCreatureList[i].CreatureNameLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.GuildTopUserList[i].NickName;
				guildCreatureList[i].CreatureLevelLabel.effectStyle = UILabel.Effect.Outline8;
				guildCreatureList[i].CreatureNameLabel.effectStyle = UILabel.Effect.Outline8;
				guildCreatureList[i].CreatureLevelLabel.effectColor = new Color(70 / 255f, 30 / 255f, 30 / 255f, 210 / 255f);
				guildCreatureList[i].CreatureNameLabel.effectColor = new Color(70 / 255f, 30 / 255f, 30 / 255f, 210 / 255f);
				guildCreatureList[i].CreatureLevelLabel.effectDistance = new Vector2(2f, 2f);
				guildCreatureList[i].CreatureNameLabel.effectDistance = new Vector2(2f, 2f);
				guildCreatureList[i].CreatureLevelLabel.effectDistance = new Vector2(2f, 2f);
				guildCreatureList[i].CreatureNameLabel.effectDistance = new Vector2(2f, 2f);
				guildCreatureList[i].CreatureView = CreatureSpineInfo.ENUM_CREATURE_VIEW.RIGHT;
				guildCreatureList[i].cachedGameObject.SetActive(true);

				if (cr.mInfo.CharNo == invalidServerCreatureNo)
				{
					// With no creature the info block is hidden and the name sits at y -35 instead
					// of -59.
					guildCreatureList[i].CreatureInfosObj.SetActive(false);
					guildCreatureList[i].CreatureNameLabel.cachedTransform.localPosition = new Vector3(0f, -35f, 0f);
				}
				else
				{
					guildCreatureList[i].CreatureNameLabel.cachedTransform.localPosition = new Vector3(0f, -59f, 0f);
				}

				float yOffset = 350f;
				// The front ranks draw on top: rank 1 gets order 4, rank 2 gets 3, rank 3 gets 2,
				// and ranks 4 and 5 share 1.
				switch ((i + 1))
				{
					case 1:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = 4;
						break;
					case 2:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = 3;
						break;
					case 3:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = 2;
						break;
					case 4:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = 1;
						break;
					case 5:
						guildCreatureList[i].CreatureSpine.cachedRenderer.sortingOrder = 1;
						break;
					default:
						break;
				}
				// The icon height scales with both the slot and the spine scale. Example: rank 1
				// with a prefab scale of 1 (slot y 1.1) and a spine scale of 1 gives 350 * 1.1 * 1
				// = 385 above the slot.
				yOffset = (yOffset * guildCreatureList[i].cachedTransform.localScale.y) * guildCreatureList[i].CreatureSpine.cachedTransform.localScale.y;
				infoIconList[i].cachedTransform.localPosition = guildCreatureList[i].cachedTransform.localPosition + new Vector3(0f, yOffset, 0f);
				infoIconList[i].cachedGameObject.SetActive(true);
			}
			else
			{
				guildCreatureList[i].cachedGameObject.SetActive(false);
				infoIconList[i].cachedGameObject.SetActive(false);
			}
		}

		GuildData OtherGuildData = new GuildData(MonoSingleInstance<AccountManager>.Instance.Player.GuildData);
		//길드장 정보는 업데이트 제외
		OtherGuildData.GuildMasterUser = SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser != null ? SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser : MonoSingleInstance<AccountManager>.Instance.Player;
		LobbyGuildData.SetGuildData(OtherGuildData, GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.MASTER_NAME, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.LEFT_BOTTOM);

		if (string.IsNullOrEmpty(SingleInstance<GuildManager>.Instance.GuildCloseDate) == false)
		{
			// Stop, then start, so repeated refreshes leave only one countdown chain running.
			StopCoroutine("GuildCloseTimerLabelRator");
			StartCoroutine("GuildCloseTimerLabelRator");
		}
		else
		{
			GuilcCloseLabel.text = string.Empty;
		}
	}
	public void SetLobbyDataUpdate()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Sent with empty parameters; responseGuildInfo handles the reply.
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_info.php", parameters, responseGuildInfo);
	}
	/// <summary>
	/// Acts only when GuildManager.ResponseGuildJson accepts the reply. The "already_guild_drop"
	/// error offers an exit through ExitGuildScene, and other errors are ignored. Success updates
	/// the top users and the master, then redraws through SetUpdateInfo.
	/// </summary>
	public void responseGuildInfo(JSONNode data)
	{
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(data) == true)
		{
			if (data["error"] != null)
			{
				switch (((string)data["error"]))
				{
					case "already_guild_drop":
						System.Action dropHandler = SingleInstance<GuildManager>.Instance.ExitGuildScene;
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), dropHandler);
						break;
					default:
						break;
				}
			}
			else
			{
				MonoSingleInstance<AccountManager>.Instance.Player.GuildData.setGuildTopUser(data["guild_top"]);
				SingleInstance<GuildManager>.Instance.SetGuildLobbyMasterUser(data);
				SetUpdateInfo();
			}
		}
	}

	protected override void onEnter()
	{
		base.onEnter();
		SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_GuildLobby", "Guild_Lobby_BGM");
		// The door effect loops with no exit for as long as this object's coroutines keep running.
		StartCoroutine(LobbyDoorEffectRator());
	}
	/// <summary>
	/// One cycle fades out over 0.4s, fades in over 0.8s, then pauses 0.1s. The sine ease-out is
	/// fast at the start: halfway through the fade-out, t becomes sin(pi/4) ≈ 0.707, so alpha is
	/// about 0.293.
	/// </summary>
	IEnumerator LobbyDoorEffectRator()
	{
		while (true)
		{
			LobbyBtn.BtnSprite.alpha = 1f;
			{
				float timer = 0f;
				float duration = 0.4f;
				while (true)
				{
					timer += Time.deltaTime;
					bool isFinish = false;
					// Clamping to the duration makes the last frame land exactly on 0 or 1 even
					// when deltaTime overshoots.
					if (timer >= duration)
					{
						timer = duration;
						isFinish = true;
					}
					float t = timer / duration;
					t = Mathf.Sin(t * Mathf.PI * 0.5f);
					LobbyBtn.BtnSprite.alpha = Mathf.Lerp(1f, 0f, t);

					if (isFinish == true)
					{
						LobbyBtn.BtnSprite.alpha = 0f;
						break;
					}
					yield return null;
				}
			}

			{
				float timer = 0f;
				float duration = 0.8f;
				while (true)
				{
					timer += Time.deltaTime;
					bool isFinish = false;
					if (timer >= duration)
					{
						timer = duration;
						isFinish = true;
					}
					float t = timer / duration;
					t = Mathf.Sin(t * Mathf.PI * 0.5f);
					LobbyBtn.BtnSprite.alpha = Mathf.Lerp(0f, 1f, t);

					if (isFinish == true)
					{
						LobbyBtn.BtnSprite.alpha = 1f;
						break;
					}
					yield return null;
				}
			}

			yield return new WaitForSeconds(0.1f);
		}
	}

	void onClickGuild()
	{
		// Shows GuildLobbyScene again.
		Scene.ShowScene("GuildLobbyScene", true, false, -1);
	}

	protected override void updatePopup()
	{
		base.updatePopup();
	}
	void onClickSquad()
	{
		PopupInstance<Popup_Squad>.Show();
	}
	public void OnClickToLobby()
	{
		Scene.PopScene();
	}

	/// <summary>
	/// Finds the cell matching Type; prevType is the entry before it and nextType the entry after
	/// it. Example: with the order [GUILDLOBBY, BATTLEMODE] and Type GUILDLOBBY, "next" gives
	/// BATTLEMODE and "prev" gives NONE. A direct other than "next" or "prev" returns NONE.
	/// </summary>
	ENUM_GUILDLOBBY_TYPE GetNextPageInfo(string direct)
	{
		ENUM_GUILDLOBBY_TYPE target = ENUM_GUILDLOBBY_TYPE.NONE;

		ENUM_GUILDLOBBY_TYPE prevType = ENUM_GUILDLOBBY_TYPE.NONE;
		ENUM_GUILDLOBBY_TYPE nextType = ENUM_GUILDLOBBY_TYPE.NONE;

		bool isFindedCurrent = false;
		for (int i = 0; i < GuildOrderList.Count; ++i)
		{
			// prevType stops updating once the current page is found, so it keeps the entry just
			// before it.
			if (isFindedCurrent == false && (i - 1) >= 0)
				prevType = GuildOrderList[i - 1].Type;//이전을 찾기위함.

			if (GuildOrderList[i].Type == Type)
				isFindedCurrent = true;

			if(isFindedCurrent == true && nextType == ENUM_GUILDLOBBY_TYPE.NONE && (i + 1) < GuildOrderList.Count)
				nextType = GuildOrderList[i + 1].Type;//다음을 찾기위함.
		}

		if(direct.CompareTo("next") == 0)
		{
			target = nextType;
		}
		else if(direct.CompareTo("prev") == 0)
		{
			target = prevType;
		}

		return target;
	}


	/// <summary>
	/// X is the screen width. The right button negates it, so the panel slides left toward the next
	/// page. Popup_Prevent stays up during the 0.5s easeOutQuart move and is hidden in
	/// OnFinishMoveEvent.
	/// </summary>
	void onClickPage(UIButton targetButton)
	{
		NextType = ENUM_GUILDLOBBY_TYPE.NONE;

		int X = SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth;	//가로 크기 구하기위함.

		if (targetButton == LeftPageBtn)
		{
			NextType = GetNextPageInfo("prev");
		}
		else if(targetButton == RightPageBtn)
		{
			X *= -1;
			NextType = GetNextPageInfo("next");
		}

		if (NextType != ENUM_GUILDLOBBY_TYPE.NONE)
		{
			ReadyNextPage(NextType);

			Hashtable hash = new Hashtable();
			hash.Add("islocal", true);
			hash.Add("time", 0.5f);
			hash.Add("easetype", iTween.EaseType.easeOutQuart);
			hash.Add("position", new Vector3(BgPanel.cachedTransform.localPosition.x + X, BgPanel.cachedTransform.localPosition.y, 0f));
			hash.Add("oncompletetarget", this.cachedGameObject);
			hash.Add("oncomplete", "OnFinishMoveEvent");
			iTween.MoveTo(BgPanel.cachedGameObject, hash);
			PopupInstance<Popup_Prevent>.Show();
		}

		// The running fade is stopped by name first, so fade-in and fade-out never run together.
		StopCoroutine("PageButtonAlphaEffect");
		StartCoroutine("PageButtonAlphaEffect", false);
	}

	/// <summary>
	/// Fades both page buttons linearly over 0.2s to the same alpha; isShow false fades them from 1
	/// to 0.
	/// </summary>
	IEnumerator PageButtonAlphaEffect(bool isShow)
	{
		float startValue = 0f;
		float endValue = 1f;

		if(isShow == false)
		{
			startValue = 1f;
			endValue = 0f;
		}

		float timer = 0f;
		float duration = 0.2f;

		while (true)
		{
			timer += Time.deltaTime;

			bool isFinish = false;
			if (timer > duration)
			{
				timer = duration;
				isFinish = true;
			}
			float t = timer / duration;
			float ToValue = Mathf.Lerp(startValue, endValue, t);
			
			LeftPageBtn.BtnSprite.alpha = ToValue;
			RightPageBtn.BtnSprite.alpha = ToValue;

			if (isFinish == true)
			{
				LeftPageBtn.BtnSprite.alpha = endValue;
				RightPageBtn.BtnSprite.alpha = endValue;
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Pops any background this object pushed, then pushes the blur sprite for the current page:
	/// guild_bg_02_blur for the lobby and guild_bg_03_blur for battle mode. Other types push
	/// nothing.
	/// </summary>
	void InitBlurBg()
	{
		MonoSingleInstance<UIBgManager>.Instance.PopBg(this);

		if (Type == ENUM_GUILDLOBBY_TYPE.GUILDLOBBY)
		{
			string blurAtlasName = "UI_GuildLobbyScene_Blur_Atlas";
			MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(blurAtlasName, blurAtlasName), "guild_bg_02_blur"));
		}
		else if (Type == ENUM_GUILDLOBBY_TYPE.BATTLEMODE)
		{
			string blurAtlasName = "UI_GuildLobbyScene_Blur_Atlas";
			MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(blurAtlasName, blurAtlasName), "guild_bg_03_blur"));
		}
	}
	/// <summary>
	/// Each page shows only the button that points toward the other page.
	/// </summary>
	void InitPageButton()
	{
		if (Type == ENUM_GUILDLOBBY_TYPE.GUILDLOBBY)
		{
			LeftPageBtn.cachedGameObject.SetActive(false);
			RightPageBtn.cachedGameObject.SetActive(true);
		}
		else if (Type == ENUM_GUILDLOBBY_TYPE.BATTLEMODE)
		{
			LeftPageBtn.cachedGameObject.SetActive(true);
			RightPageBtn.cachedGameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Called by iTween's oncomplete through its method name. It commits NextType, refreshes the
	/// buttons and the background, and fades the buttons in; returning to the lobby also asks
	/// GuildManager to refresh the lobby data.
	/// </summary>
	void OnFinishMoveEvent()
	{
		PopupInstance<Popup_Prevent>.Hide();

		Type = NextType;
		NextType = ENUM_GUILDLOBBY_TYPE.NONE;

		InitPageButton();
		InitBlurBg();

		StopCoroutine("PageButtonAlphaEffect");
		StartCoroutine("PageButtonAlphaEffect", true);

		if (Type == ENUM_GUILDLOBBY_TYPE.GUILDLOBBY)
			SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
	}
	void ReadyNextPage(ENUM_GUILDLOBBY_TYPE readyPage)
	{
		
	}
	/// <summary>
	/// Toggles the left menu between x -831 (closed) and x -571 (open) over 0.3s. The tween starts
	/// from the current position, and any x at or below -831 counts as closed.
	/// </summary>
	public void onClickLeftMenu()
	{
		Vector3 currentPos = LeftMenuTween.cachedTransform.localPosition;
		if (currentPos.x <= -831f)
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false);
			LeftMenuTween.ResetToBeginning();
			LeftMenuTween.from = currentPos;
			LeftMenuTween.to = new Vector3(-571f, currentPos.y, currentPos.z);
			LeftMenuTween.duration = 0.3f;
			LeftMenuTween.Play();
		}
		else
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Close", false);
			LeftMenuTween.ResetToBeginning();
			LeftMenuTween.from = currentPos;
			LeftMenuTween.to = new Vector3(-831f, currentPos.y, currentPos.z);
			LeftMenuTween.duration = 0.3f;
			LeftMenuTween.Play();
		}
	}
}
