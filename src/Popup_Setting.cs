// UTF-8
using UnityEngine;
using System;
using System.Collections.Generic;

using SimpleJSON;

/// <summary>
/// Settings popup that links several controls to shared managers. The controls are tab buttons,
/// sound and push toggles, language buttons and account buttons. Most handlers are wired by method
/// name through NGUI EventDelegate in onInit, so renaming a handler breaks its button without a
/// compile error. Account linking is a chain of callbacks that share SavedPlatform.
/// </summary>
public class Popup_Setting : Popup_UpDownAnimation<Popup_Setting>
{
	/// <summary>
	/// Sets the shared popup configuration before any instance exists: no background, a background
	/// tap does not exit, touches are blocked, and the prefab path is given.
	/// </summary>
	static Popup_Setting()
	{
		_IsBg			= false;
		_IsBgExit		= false;
		_IsPreventTouch	= true;
		
		_PopupName		= "Prefabs/UI/Popup/Popup_Setting";
	}
	
	//---------------------------------
	
	//탭 오브젝트
	public GameObject[] SettingObjs;
	
	//탭 버튼
	public UIButton[] SettingTabs;
	/// <summary>
	/// Each tab's index comes from the order in which onInit adds it. onClickTab uses that index to
	/// pick the active entry of SettingObjs, so SettingTabs and SettingObjs must be kept in the
	/// same order.
	/// </summary>
	private TabList Tabs;


	//wheel
	public BtnCheck BgSoundCheckBtn;
	public BtnCheck EffectSoundCheckBtn;
	public BtnCheck VibrateCheckBtn;
	public BtnCheck GiantEffectBtn;
	public BtnCheck VoiceCheckBtn;
	public UIGrid CheckBtnGrid;
	public UILabel VoiceBtnLabel;

	//언어 변경
	public UIButton[] LangBtns;
	public UISprite LangFocusSprite;
	/// <summary>
	/// The index that onClickEvent returns selects both a LangBtns entry and a LangList code. The
	/// buttons must therefore follow the same order as the codes added in onInit.
	/// </summary>
	private TabList LangTabList;
	                       
	//Push
	public BtnCheck PushNightCheckBtn;
	public BtnCheck PushCheckBtn;

	//버튼
	public UIButton communityBtn;
	public UIButton faqBtn;
	public UIButton AccessTermBtn;
	public UIButton ServiceCenterBtn;
	public UIButton CashValueBtn;
	public UIButton LogOutBtn;
	public UIButton DropBtn;
	public UILabel VersionInfoLabel;
	public UILabel UniqueCodeLabel;
	public UIButton UniqueCodeCopyBtn;
	public UIButton OsBtn;
	public UILabel OsLinkLabel;

	/// <summary>
	/// The language codes in button order. setLang treats an index past the end of this list as
	/// having no language, and then saves nothing.
	/// </summary>
	private List<string> LangList;

	/// <summary>
	/// Holds the platform chosen in onClickPlatform. The later callbacks (token requests, server
	/// responses, AlreadyLinkUser and ResponseUserLink) read it after asynchronous steps instead of
	/// receiving it as an argument.
	/// </summary>
	private GameManager.ENUM_LOGIN_PLATFORM SavedPlatform;

	/// <summary>
	/// Creates the tab lists and wires every button. onClickTab and setLang dereference Tabs and
	/// LangTabList, so they depend on this method having run.
	/// </summary>
	protected override void onInit ()
	{
		base.onInit();
		
		Tabs = new TabList();
		LangTabList = new TabList();
		LangFocusSprite.cachedGameObject.SetActive(true);

		//버전 정보
		VersionInfoLabel.text = CommonNew.StrBuilder.AppendFormat("Ver.[{0}]{1}[-]", NGUIText.EncodeColor24(new Color(1.0f, 0.7529412f, 0.0f)),GameManager.Instance.GameViewVersion).ToString();

		// 언어 
		LangList = new List<string>();
		LangList.Add ("kr");
		LangList.Add ("en");
		LangList.Add ("jp");
		LangList.Add ("cn");
		LangList.Add ("tw");
		LangList.Add ("ph");

		//탭
		for (int i=0; i<SettingTabs.Length; ++i)
		{
			// Set binds the handler by name. parameters[0] is the handler's UIButton argument, so
			// each tab passes itself and one handler serves every tab.
			EventDelegate _ED = new EventDelegate();
			_ED.Set(this, "onClickTab");
			_ED.parameters[0].value = SettingTabs[i];
			SettingTabs[i].onClick.Add(_ED);
			
			// The order of insertion here becomes the index that onClickEvent returns.
			Tabs.AddTab(SettingTabs[i]);
		}

		//lang change
		for (int i=0; i<LangBtns.Length; ++i)
		{
			// Each language button starts hidden. The layout pass below positions only the active
			// ones.
			LangBtns[i].cachedGameObject.SetActive(false);

			EventDelegate _LangBtnED = new EventDelegate();
			_LangBtnED.Set(this, "onClickLang");
			_LangBtnED.parameters[0].value = LangBtns[i];
			LangBtns[i].onClick.Add(_LangBtnED);
			
			LangTabList.AddTab(LangBtns[i]);
		}

		//common button
		{
			EventDelegate _ED = new EventDelegate(this, "onClickCommunity");
			communityBtn.onClick.Add(_ED);
		}
		{
			EventDelegate _ED = new EventDelegate(this, "onClickFAQ");
			faqBtn.onClick.Add(_ED);
		}
		{
			EventDelegate _ED = new EventDelegate();
			_ED.Set(this, "onClickAccessTerms");
			AccessTermBtn.onClick.Add(_ED);
		}
		{
			EventDelegate _ED = new EventDelegate();
			_ED.Set(this, "onClickUserDrop");
			DropBtn.onClick.Add(_ED);
		}
		{
			EventDelegate _L_ED = new EventDelegate();
			_L_ED.Set(this, "onClickLogOut");
			LogOutBtn.onClick.Add(_L_ED);
		}
		{
			EventDelegate _ED = new EventDelegate();
			_ED.Set(this, "onClickServiceCenter");
			ServiceCenterBtn.onClick.Add(_ED);
		}
		{
			EventDelegate _ED = new EventDelegate();
			_ED.Set(this, "onClickUniqueCodeCopy");
			UniqueCodeCopyBtn.onClick.Add(_ED);
		}
		{
			EventDelegate _ED = new EventDelegate();
			_ED.Set(this, "onClickCashValue");
			CashValueBtn.onClick.Add(_ED);
		}
		
		//os link
		EventDelegate ED = new EventDelegate();
		ED.Set(this, "onClickPlatform");
		// The button always passes ANDROID as the platform argument to onClickPlatform.
		ED.parameters[0].value = GameManager.ENUM_LOGIN_PLATFORM.ANDROID;
		OsBtn.onClick.Add(ED);
		 

		
		//check btn callback
		LangFocusSprite.cachedGameObject.SetActive(false);

		
		// Each callback copies the button's IsEnable state into the matching setting. onStart does
		// the reverse, so the toggles and the stored settings mirror each other.
		BgSoundCheckBtn		.ClickCallback = new System.Action(ChangeBgSound);
		EffectSoundCheckBtn	.ClickCallback = new System.Action(ChangeEffectSound);
		VoiceCheckBtn		.ClickCallback = new System.Action(ChangeVoice);
		VibrateCheckBtn		.ClickCallback = new System.Action(ChangeVibrate);
		PushCheckBtn		.ClickCallback = new System.Action(ChangePush);
		GiantEffectBtn		.ClickCallback = new System.Action(ChangeGiantEffect);
		PushNightCheckBtn	.ClickCallback = new System.Action(ChangePushNight);
		
		UniqueCodeLabel.text = AccountManager.Instance.Player.UniqueCode;


		// These fixed indices require at least six entries in LangBtns; with fewer, an
		// IndexOutOfRangeException is thrown here.
		LangBtns[0].cachedGameObject.SetActive(false); //korean
		LangBtns[1].cachedGameObject.SetActive(false);
		LangBtns[2].cachedGameObject.SetActive(false);
		LangBtns[3].cachedGameObject.SetActive(false);
		LangBtns[4].cachedGameObject.SetActive(false);
		LangBtns[5].cachedGameObject.SetActive(false);

		int LangIndex=0;
		// Active buttons are laid out three per row, 290 apart horizontally and 90 apart
		// vertically. LangIndex 0 gives (-290,-133), 2 gives (290,-133) and 4 gives (0,-223).
		for (int i=0; i<LangBtns.Length; ++i)
		{
			if (LangBtns[i].cachedGameObject.activeSelf) 
			{
				LangBtns[i].cachedTransform.localPosition = new Vector3 (-290+290*(LangIndex%3), -133-90*(LangIndex/3), 0);
				LangIndex++;
			}
		}
		
		VoiceBtnLabel.cachedGameObject.SetActive(false);
		// With the voice label hidden the grid holds two toggles per line, and three when it is
		// shown.
		CheckBtnGrid.maxPerLine = VoiceBtnLabel.cachedGameObject.activeSelf == false ? 2 : 3;
	}

	/// <summary>
	/// Loads the current values from SoundManager, PushManager and GameManager into the toggles, so
	/// the popup reflects stored settings each time it starts.
	/// </summary>
	protected override void onStart ()
	{
		base.onStart();

		BgSoundCheckBtn		.IsEnable=SoundManager.Instance.IsBgSound;
		EffectSoundCheckBtn	.IsEnable=SoundManager.Instance.IsEffectSound;
		VoiceCheckBtn		.IsEnable=SoundManager.Instance.IsVoice;
		VibrateCheckBtn		.IsEnable=SoundManager.Instance.IsVibrate;
		PushCheckBtn		.IsEnable=MonoSingleInstance<PushManager>.Instance.IsPush;
		GiantEffectBtn		.IsEnable=GameManager.Instance.IsGiantEffect;
		PushNightCheckBtn	.IsEnable=MonoSingleInstance<PushManager>.Instance.IsPushNight;
	}

	/// <summary>
	/// Adds the global navigation bar with the localized title and four currency types. It then
	/// selects the default tab and refreshes the account-link controls.
	/// </summary>
	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		
		popupScript.AddGlobalNavi(StringManager.Instance.getString("Setting"), 
		                          GlobalNavigation.ENUM_NAVI_TYPE.TEXT, 
		                          true,
		                          new Item.ENUM_ITEM_BUY_TYPE[4]{
					Item.ENUM_ITEM_BUY_TYPE.GOLD,
					Item.ENUM_ITEM_BUY_TYPE.CASH,
					Item.ENUM_ITEM_BUY_TYPE.GARNET,
					Item.ENUM_ITEM_BUY_TYPE.STAMINA});
		
		// Opens the third tab by default, which needs at least three entries in SettingTabs.
		onClickTab(SettingTabs[2]);
		setBackGround();
		PlatformUpdate();
	}

	/// <summary>
	/// Updates the link button and the drop button from the current login type. ANDROID and IOS
	/// disable the link button and show the linked text in the dark color. GUEST enables it with
	/// white text. Any other login type leaves the button's enabled state and label as they were.
	/// </summary>
	void PlatformUpdate()
	{
		OsBtn.BtnSprite.spriteName = "link_andgs_off";
		OsBtn.disabledSprite	   = "link_andgs_on";
		// The normal sprite is the "off" art and the disabled sprite is the "on" art. An already
		// linked account, whose button is disabled, therefore shows the "on" art.
		OsBtn.normalSprite		   = OsBtn.BtnSprite.spriteName;
		Color LinkOffColor = new Color(0.21960784f, 0.13333334f, 0.047058824f);
		Color LinkOnColor = Color.white;
		GameManager.ENUM_LOGIN_PLATFORM loginType = GameManager.Instance.LoginType;
		switch(loginType) {
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID :
		case GameManager.ENUM_LOGIN_PLATFORM.IOS : 
			OsBtn.isEnabled = false;

			OsLinkLabel.text =  StringManager.Instance.getString("SettingInfoAccountLink");
			OsLinkLabel.color = LinkOffColor;
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.GUEST :
			OsBtn.isEnabled = true;
			OsLinkLabel.text =  StringManager.Instance.getString("SettingInfoAccountUnLink");
			OsLinkLabel.color = LinkOnColor;
			break;
		}

		// Guests cannot use the drop button: it is dimmed to black with a grey label and disabled.
		// Other login types get a white button with the dark link color.
		if(GameManager.Instance.LoginType==GameManager.ENUM_LOGIN_PLATFORM.GUEST)
		{
			DropBtn.BtnSprite.color = Color.black;
			DropBtn.GetComponentInChildren<UILabel>().color = new Color(0.32941177f, 0.32941177f, 0.32941177f);
			DropBtn.isEnabled = false;
		}
		else
		{
			DropBtn.BtnSprite.color = Color.white;
			DropBtn.GetComponentInChildren<UILabel>().color = LinkOffColor;
			DropBtn.isEnabled = true;
		}
	}

	
	protected override void FinishMoveOn ()
	{
		base.FinishMoveOn ();
		
		HideUI();
	}


	/// <summary>
	/// Activates only the SettingObjs entry whose index matches the clicked tab. If the index falls
	/// outside the array, every panel is hidden.
	/// </summary>
	void onClickTab(UIButton button)
	{
		int _Index = Tabs.onClickEvent(button);
		{
			for(int i=0; i<SettingObjs.Length; ++i)
				SettingObjs[i].SetActive(i == _Index);
		}
	}

	#region Common Setting
	/// <summary>
	/// The language is applied only after confirmation. StringManager's instance is then destroyed
	/// and Scene.LogOut(false) is called; nothing here refreshes this popup's labels in place.
	/// </summary>
	void onClickLang(UIButton button)
	{
		PopupInstance<Popup_Message>.Show().setPopupConfirm(StringManager.Instance.getString("SettingLangWarningMessage"),
		                                                    new System.Action(()=>{
															setLang(button);
															StringManager.Instance.Destroy();
															Scene.LogOut(false);
																			})
															,null,null, null, null
																			);
	}

	void setLang(UIButton button)
	{
		int _Index = LangTabList.onClickEvent(button);
		// Moves the focus sprite onto the chosen button, whose position was set by the layout loop
		// in onInit.
		LangFocusSprite.cachedTransform.localPosition = LangBtns[_Index].cachedTransform.localPosition;
		
		// Example: index 1 gives "en". That code is saved under the client data key "GameLanguage"
		// and also set on GameManager. An index of 6 or more yields null and skips both writes.
		string _ChangeLang = LangList.Count <= _Index ? null : LangList[_Index];
		if(!string.IsNullOrEmpty(_ChangeLang))
		{
			ClientDataManager.Instance.setGameClientData("GameLanguage", _ChangeLang);		
			GameManager.Instance.GameLanguage = _ChangeLang;
		}
	}

	void ChangeBgSound()
	{
		SoundManager.Instance.IsBgSound = BgSoundCheckBtn.IsEnable;
	}

	void ChangeEffectSound()
	{
		SoundManager.Instance.IsEffectSound = EffectSoundCheckBtn.IsEnable;
	}

	void ChangeVibrate()
	{
		SoundManager.Instance.IsVibrate = VibrateCheckBtn.IsEnable;
	}

	void ChangePushNight()
	{
		MonoSingleInstance<PushManager>.Instance.IsPushNight = PushNightCheckBtn.IsEnable;
	}

	void ChangePush()
	{
		MonoSingleInstance<PushManager>.Instance.IsPush = PushCheckBtn.IsEnable;
	}

	void ChangeVoice()
	{
		SoundManager.Instance.IsVoice = VoiceCheckBtn.IsEnable;
	}

	void ChangeGiantEffect()
	{
		GameManager.Instance.IsGiantEffect = GiantEffectBtn.IsEnable;
	}
	#endregion
	
	void onClickCashValue()
	{
		PopupInstance<Popup_CashValue>.Show();
	}
	
	void onClickNoService()
	{
		PopupInstance<Popup_Message>.Show().setMessage(StringManager.Instance.getString("Notice_ComingSoon"),null);
	}
	
	/// <summary>
	/// Guests and linked users see different localized confirmation texts. Both confirmations lead
	/// to responseLogOut.
	/// </summary>
	void onClickLogOut()
	{
		Popup_Confirm	ConfirmPopup = PopupManager.Instance.ConfirmPopup;

		GameManager.ENUM_LOGIN_PLATFORM _E_YPE = GameManager.Instance.LoginType;
		switch(_E_YPE) {
		case GameManager.ENUM_LOGIN_PLATFORM.GUEST :
			ConfirmPopup.setPopupConfirm(string.Empty, Color.white, StringManager.Instance.getString("ConfirmLogOutGuest"), StringManager.Instance.getString("Confirm"),new System.Action(responseLogOut));
			break;
		default :
			ConfirmPopup.setPopupConfirm(string.Empty, Color.white, StringManager.Instance.getString("ConfirmLogOut"), StringManager.Instance.getString("Confirm"),new System.Action(responseLogOut));
			break;
		}
	}
	
	void responseLogOut()
	{
		Scene.LogOut(true);
	}

	void onClickCoupon()
	{
		PopupInstance<Popup_Coupon>.Show();
	}
	
	/// <summary>
	/// If the terms are already held locally, the view opens at once with null data. Otherwise the
	/// server is asked for terms newer than the stored update time.
	/// </summary>
	void onClickAccessTerms()
	{
		if(ClientDataManager.Instance.IsAcecessTerms())
			ResponseAccessTerms(null);
		else
			RequestAccessTerms();
	}
	
	void RequestAccessTerms()
	{
		Dictionary<string, string> _Param = new Dictionary<string, string>();
		_Param.Add("UpdateDate", ClientDataManager.Instance.getAccessTermUpdateTime());
		NetworkManager.Instance.requestApi("gamedata/setting_access_terms.php", _Param, new System.Action<JSONNode>(ResponseAccessTerms));
	}

	/// <summary>
	/// Null data, or a response without "access_terms", skips storage. The first entry's three
	/// fields are stored in DBManager. The terms popup opens in VIEW mode in every case.
	/// </summary>
	void ResponseAccessTerms(JSONNode data)
	{
		if(data != null)
		{
			JSONNode AccessTermsNode = data["access_terms"];
			if(AccessTermsNode != null) 
			{
				DBManager.Instance.setAccessTerm(AccessTermsNode[0][0].Value, AccessTermsNode[0][1].Value, AccessTermsNode[0][2].Value);
			}
		}
		
		PopupInstance<Popup_AccessTerms>.Show().Type = Popup_AccessTerms.ENUM_ACCESSTERMS_TYPE.VIEW;
	}
	
	/// <summary>
	/// Account removal needs two confirmations: this one, then onClickFinalUserDrop. Only after the
	/// second does RequestUserDrop call the server.
	/// </summary>
	void onClickUserDrop()
	{
		PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, StringManager.Instance.getString("SettingDropMessage"), StringManager.Instance.getString("Confirm"),new System.Action(onClickFinalUserDrop));
	}
	
	void onClickFinalUserDrop()
	{
		PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, StringManager.Instance.getString("SettingDropFinalMessage"), StringManager.Instance.getString("Confirm"),new System.Action(RequestUserDrop));
	}
	
	void RequestUserDrop()
	{
		NetworkManager.Instance.requestApi("game_user/user_drop_immediate.php", null, new System.Action<JSONNode>(ResponseUserDrop));
	}
	
	/// <summary>
	/// Logs out once any response arrives; the content of the response is not checked.
	/// </summary>
	void ResponseUserDrop(JSONNode data)
	{
		Scene.LogOut(true);
	}
	
	void onClickServiceCenter()
	{
		// 1:1 고객센터 url
		string _Url = ClientDataManager.Instance.getFlexibleClientData("ServiceCenterUrl");
		string title = StringManager.Instance.getString("SettingInfoServiceCenter");
		string osName = SystemInfo.operatingSystem;
		string devModel = SystemInfo.deviceModel;
		string uniqCode = AccountManager.Instance.Player.UniqueCode;
		
		string ver = GameManager.Instance.GameVersion;

		// Appends escaped query values to the configured base URL, giving
		// base?os=...&dv=...&uc=...&gv=.... Escaping keeps spaces or symbols in the device model
		// from breaking the query string.
		string _UrlParams = CommonNew.StrBuilder.AppendFormat("{0}?os={1}&dv={2}&uc={3}&gv={4}", _Url
		                                                    , WWW.EscapeURL(osName)
		                                                      , WWW.EscapeURL(devModel)
		                                                      , WWW.EscapeURL(uniqCode)
		                                                      ,WWW.EscapeURL(ver)).ToString();

		PLServiceManager.WebView.startWebView(_UrlParams, null,  PLWebViewPlugin.PLWebViewType.NO_TITLE_BAR);
	}
	
	void onClickUniqueCodeCopy()
	{
		PopupInstance<Popup_Message>.Show().setMessage(StringManager.Instance.getString("SettingCopyUniqueCode"),null);
		
		// The message is shown first, and the code is then copied to the clipboard.
		Selberix.PLUtil.copyText(AccountManager.Instance.Player.UniqueCode);
	}
	
	/// <summary>
	/// First step of platform linking. PlatformEvent is started with a failure callback. The
	/// platform is saved for later callbacks. The flow then goes straight to RequestUserCheck if
	/// the platform session is already logged in; otherwise it signs in first. A failed sign-in
	/// ends the platform event.
	/// </summary>
	void onClickPlatform(GameManager.ENUM_LOGIN_PLATFORM Platform)
	{
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(true, ()=>{
			onFailLoginPlatform();
		});

		SavedPlatform = Platform;

		switch(Platform) {
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID :
		case GameManager.ENUM_LOGIN_PLATFORM.IOS : {
				if(PLServiceManager.GamePlatformInstance.IsLoggedIn)
					RequestUserCheck();
				else
				{
					PLServiceManager.GamePlatformInstance.signIn(()=>{RequestUserCheck();},
					                                              ()=>{onFailLoginPlatform();});
				}
			}
			break;
		}
	}

	/// <summary>
	/// Shows Popup_Prevent while the token is fetched and hides it in the callback. A non-empty
	/// token is sent to user_check_id; an empty token signs the platform out.
	/// </summary>
	void RequestUserCheck()
	{
		//GP_로그인 처리통합을 위해 처리 형태 변경
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false, null);

		PopupInstance<Popup_Prevent>.Show();

		PLServiceManager.GamePlatformInstance.LoginToken((string Token) =>
		     {
			PopupInstance<Popup_Prevent>.Hide();

			if(!string.IsNullOrEmpty(Token))
			{
				Dictionary<string, string> _Param = new Dictionary<string, string>();

				GameManager.ENUM_LOGIN_PLATFORM loginType = SavedPlatform;
				switch(loginType) {
				case GameManager.ENUM_LOGIN_PLATFORM.ANDROID :
				case GameManager.ENUM_LOGIN_PLATFORM.IOS :{
						_Param.Add("user_key", Token);
						
					}
					break;
				}
				// user_type is the integer value of SavedPlatform. It is added for every platform,
				// while user_key is added only for ANDROID or IOS.
				_Param.Add("user_type", ((int)SavedPlatform).ToString());
				
				NetworkManager.Instance.requestApi("game_user/user_check_id.php", _Param, new System.Action<JSONNode>(ResponseLoginId));
			}
			else
			{
				CancelAlreadyLinkUser();
			}
		}
		                          );
	}
	
	/// <summary>
	/// If the server returns "user_info", the platform account already has game data.
	/// Popup_UserLink offers to switch to it through ResponseConfirmUserLink. Otherwise a
	/// confirmation leads to RequestUserLink. In both paths, cancel signs the platform out.
	/// </summary>
	void ResponseLoginId(JSONNode data)
	{
		if(data["user_info"] != null)
		{
			JSONNode InfoJson = data["user_info"];
			
			PopupInstance<Popup_UserLink>.Show().setUserLink(InfoJson
			                                                 , new System.Action(()=>{
																		ResponseConfirmUserLink(InfoJson);
			                                                 })
			                                                 , new System.Action(CancelAlreadyLinkUser));
		}
		else
		{
			string Message = string.Empty;
			// For platforms other than ANDROID and IOS, Message stays empty.
			switch(SavedPlatform)
			{
			case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:		Message = StringManager.Instance.getString("SettingOsLinkUserMessage");	break;
			case GameManager.ENUM_LOGIN_PLATFORM.IOS:			Message = StringManager.Instance.getString("SettingOsLinkUserMessage");	break;
			}
			PopupInstance<Popup_Message>.Show().setPopupConfirm(Message,
			                                                    new System.Action(RequestUserLink),
			                                                    new System.Action(CancelAlreadyLinkUser), null, null, null);
		}
	}
	
	/// <summary>
	/// Fetches a fresh token the same way as RequestUserCheck, but posts it to user_platform_link.
	/// The result is then handled in ResponseUserLink.
	/// </summary>
	void RequestUserLink()
	{
		PopupInstance<Popup_Prevent>.Show();

		PLServiceManager.GamePlatformInstance.LoginToken((string Token) =>
		      {
			PopupInstance<Popup_Prevent>.Hide();

			if(!string.IsNullOrEmpty(Token))
			{
				Dictionary<string, string> _Param = new Dictionary<string, string>();

				GameManager.ENUM_LOGIN_PLATFORM loginType = SavedPlatform;
				switch(loginType) {
				case GameManager.ENUM_LOGIN_PLATFORM.ANDROID :
				case GameManager.ENUM_LOGIN_PLATFORM.IOS : {
						_Param.Add("user_key", Token);
					}
					break;
				}

				_Param.Add("user_type", ((int)SavedPlatform).ToString());
				
				NetworkManager.Instance.requestApi("game_user/user_platform_link.php", _Param, new System.Action<JSONNode>(ResponseUserLink));
			}
			else
			{
				CancelAlreadyLinkUser();
			}
		}
		                           );
	}

	void ResponseConfirmUserLink(JSONNode data)
	{
		// Fills the localized template with the first two fields of user_info (the second read as
		// an int), followed by the current player's nickname and level.
		string _Message = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("SettingLoginUserMessage2"),
		                                                  data[0].Value, data[1].AsInt, AccountManager.Instance.Player.NickName, AccountManager.Instance.Player.Level.Value).ToString();
		PopupInstance<Popup_Message>.Show().setPopupConfirm(_Message,
		                                                    new System.Action(AlreadyLinkUser),
		                                                    new System.Action(CancelAlreadyLinkUser), null, null, null);
	}
	/// <summary>
	/// Switches to the existing linked account by setting the login type to the saved platform and
	/// logging out.
	/// </summary>
	void AlreadyLinkUser()
	{
		SingleInstance<GameManager>.Instance.LoginType = SavedPlatform;
		Scene.LogOut(false);
		
	}
	
	void CancelAlreadyLinkUser()
	{
		PLServiceManager.GamePlatformInstance.signOut(null);
	}

	/// <summary>
	/// Success means there is no "error" key, which includes null data. The login type is updated
	/// and PlatformUpdate runs, so the link button becomes disabled and the drop button enabled.
	/// </summary>
	void ResponseUserLink(JSONNode data)
	{
		JSONNode _Error = data != null ? data["error"] : null;
		if(_Error == null)
		{ 
			SingleInstance<GameManager>.Instance.LoginType = SavedPlatform;
			PopupInstance<Popup_Message>.Show().setMessage(StringManager.Instance.getString("SettingPlatformLinkSuccess"),null);
			PlatformUpdate();
		}
		else
		{
			// Only "already_link_account" shows a message; any other error value produces no
			// feedback.
			switch(_Error.Value)
			{
			case "already_link_account":
			{
				PopupInstance<Popup_Message>.Show().setMessage(StringManager.Instance.getString("SettingPlatformLinkError"),null);
			}
				break;
			}
		}
	}

	/// <summary>
	/// Ends the platform event started in onClickPlatform without a callback.
	/// </summary>
	void onFailLoginPlatform()
	{
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false, null);
	}

	/// <summary>
	/// Opens the community page at the URL held in flexible client data under
	/// "ServiceCommunityUrl", in a web view without a title bar.
	/// </summary>
	void onClickCommunity()
	{
		string _Url = ClientDataManager.Instance.getFlexibleClientData("ServiceCommunityUrl");
		PLServiceManager.WebView.startWebView(_Url, null,  PLWebViewPlugin.PLWebViewType.NO_TITLE_BAR);
	}
	
	/// <summary>
	/// Same as onClickCommunity, but with the URL under "ServiceHelpUrl".
	/// </summary>
	void onClickFAQ()
	{
		string _Url = ClientDataManager.Instance.getFlexibleClientData("ServiceHelpUrl");
		PLServiceManager.WebView.startWebView(_Url, null,  PLWebViewPlugin.PLWebViewType.NO_TITLE_BAR);
	}
}
