/*
 * Drives the intro scene's startup as a chain of server requests whose callbacks each start the
 * next step: route check, version check (offer an update or quit), locale and platform service
 * init, resource version check and bundle download, access terms, then the touch-to-start UI.
 * Pending downloads queue in _updateResourcesApiList. setProgress turns transfer progress into
 * megabyte and per-file readouts, and checkResourceVersion saves each finished entry's version
 * locally and dequeues it. Access terms are requested only once both _isCompleteDataSet and
 * IsPrologueEnd are true, so the download and the prologue may finish in either order. After a
 * server is chosen, game info loads in three paged requests before platform login.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Spine;
using static CommonNew;

public class Intro_Animation : MonoBehaviour 
{
    /// <summary>
    /// Sent unchanged as asset_version in the resource request.
    /// </summary>
    private const int		resourceAssetVer		= 0;

    public GameObject IntroImgObj;
	public SkeletonAnimation IntroSpine;
	public GameObject AutoLoginObj;
	public GameObject PlatformLoginObj;

	public UILabel PrologueShowLabel;
	public GameObject VersionUIObject;
	public UILabel OsBtnLabel;
	public UISprite _BlackSprite;
	public UILabel GameVersionLabel;
	public UILabel ProgressLabel;
    public UITweener ProgressLabelTween;

	public UIPanel _resourceProgressPanel;
	public UILabel _resourceLabel;
	public UISprite _resourceTotalSprite;
	public UISprite _resourceSprite;

	public UILabel CopyrightLabel;

	public UIButton ServerChangeBtn;
	public GameObject ServerSelectObj;
	public UILabel ServerSelectLabel;
	public UILabel ServerNameLabel;
	public GameObject ServerConnectObj;

    public UIPanel  topPanel;

	private bool IsSoundEffect = false;
	/// <summary>
	/// Set when the prologue exits, when nothing needs downloading, or at once for players who have
	/// already seen the prologue; one of the two flags CheckStartAccessTerms waits on.
	/// </summary>
	private bool IsPrologueEnd = false;

    private string UserPlatformId;
	private string SaveGuestKey;
	private WWWEx.ENUM_PROGRESS_TYPE ProgressType;
	private Dictionary<string, int> SoundList = new Dictionary<string, int>();
	/// <summary>
	/// Set when bundles have been downloaded and loaded; the other flag gating the access-terms
	/// request.
	/// </summary>
	private bool _isCompleteDataSet = false;

	/// <summary>
	/// Number of entries in the resources response, used to number the file now downloading.
	/// </summary>
	private int _resourcesApiTotalCount = 0;
	/// <summary>
	/// Summed entry sizes in bytes, then converted in place to megabytes with a floor of 1.0.
	/// </summary>
	private float _resourcesTotalSize = 0.0f;
	/// <summary>
	/// Bytes of entries already reported complete; progress on the current entry is added on top of
	/// this.
	/// </summary>
	private float _resourcesSizeCheck = 0.0f;
	/// <summary>
	/// Pending downloads in server order; the head is the entry in progress, and only
	/// checkResourceVersion removes it.
	/// </summary>
	public List<UpdateResourcesInfo> _updateResourcesApiList = new List<UpdateResourcesInfo>();
    /// <summary>
    /// One row of the resources response: the version triple saved after download, the byte size,
    /// and the api path requested.
    /// </summary>
    public struct UpdateResourcesInfo{
		public string api;
		public int game_version;
		public int resource_version;
		public int no;
		public int size;
	}

    //프롤로그
	private bool isPrologueShow = false;
    private bool isResourceDownFinish = false;
	private PrologueMaker prologueScript = null;

    //배너
    private List<string> requestBannerInfo;

    //InfoDB
    private int MaxLoadInfoDBCount = 3;
    private int LoadInfoDBCount = 0;
    /// <summary>
    /// Newest update times seen across pages; -1 means none received yet, and they are saved only
    /// when positive.
    /// </summary>
    private int InfoNowUpdateTime = -1;
    private int FlexibleNowUpdateTime = -1;
    private string InfoNowVersion = string.Empty;

    //업데이트
    private string UpdateUrl;

    /// <summary>
    /// Relative path of the one-line version file, joined with an asset root before use.
    /// </summary>
    private string resourceAssetVerPath {
        get
        {
            return "AssetBundle/ResourcesVer";
        }
    }

    //프롤프로그 resource Download.
    public UIButton mBtnExit;
    public UILabel m_lbResourceStatus;


    private bool IsSoundPrevent = false;

    #region GameStart

    public Cell_PlatformLogin Platform;

    //현재 doownload 중인지 체크
    public bool bIsDownLoading = false;
    private static Action<string> bls;

    #endregion

    void Awake()
    {
        CopyrightLabel.text = "ⓒ2017 Selberix.Co., Ltd ALL Rigths Reserved.Published by LANTELIO STREAM CORP.";

		GameManager gameM = SingleInstance<GameManager>.Instance;
        MemoryManager memM = MonoSingleInstance<MemoryManager>.Instance;

		// EventDelegate.Set finds the handler by name at runtime, so renaming onClickServerChange
		// breaks the button without a compile error.
		EventDelegate mEvent = new EventDelegate();
		mEvent.Set(this, "onClickServerChange");
		ServerChangeBtn.onClick.Add(mEvent);
		ServerSelectObj.SetActive(false);

    }

	void Start()
	{
        //배경음 초기화
        PushManager pushM = MonoSingleInstance<PushManager>.Instance;

        AudioClip clip = Resources.Load("Sound/Intro/Bgm_Intro", typeof(AudioClip)) as AudioClip;
		SingleInstance<SoundManager>.Instance.playBackGround(clip, true, true, "Sound/Intro/Bgm_Intro");

        GameVersionLabel.text = SingleInstance<GameManager>.Instance.GameViewVersion;

        // Subscribed before IntroStart so events from the intro animation already reach
        // SpineEvent.
        IntroSpine.state.Event += SpineEvent;

		IntroStart();
	}

	private void SpineEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
        // Set while the prologue runs, so the intro animation plays no effects over it.
        if (IsSoundPrevent)
            return;

        // The event's string form is read as kind/argument; for example sound/X loads and plays
        // Sound/Intro/X, and other kinds are ignored.
        string[] data = e.ToString().Split('/');

        switch (data[0])
        {
            case "sound":
                AudioClip clip = Resources.Load<AudioClip>(StrBuilder.AppendFormat("Sound/Intro/{0}", data[1]).ToString());
                SingleInstance<SoundManager>.Instance.playEffect(clip);
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Fades _BlackSprite from opaque to clear over one second on an ease-in curve: at half time t
	/// is 1 - cos(π/4) ≈ 0.29, so alpha ≈ 0.71.
	/// </summary>
	private IEnumerator blackEffectOutRator()
	{
		float lerpTime = 1.0f;

		float currentLerpTime = 0.0f;

		while(true)
		{
			bool isFinish = false;

			currentLerpTime += Time.deltaTime;
			// Clamping puts the last frame exactly at t = 1, and the loop ends after setting alpha
			// to 0.
			if(currentLerpTime>lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			t = 1.0f-Mathf.Cos(t*Mathf.PI*0.5f);

			_BlackSprite.alpha = Mathf.Lerp(1.0f,0.0f,t);


			if(isFinish)
			{
				_BlackSprite.alpha = 0.0f;
				break;
			}


			yield return null;
		}
	}

	private void IntroStart()
	{
		// initData runs first so the network layer has this component registered before any
		// request goes out.
		initData();

		PlatformManager platM = MonoSingleInstance<PlatformManager>.Instance;
		GameManager gameM = SingleInstance<GameManager>.Instance;
        ProgressLabelTween.enabled = false;

        CheckGameRoute();
    }

    private void CheckGameRoute()
    {
        SingleInstance<NetworkManager>.Instance.requestApi("gamedata/check_route.php", null, ResponseGameRoute);
    }

    /// <summary>
    /// A route key switches the network layer to that route and sets IsTest; without one IsTest is
    /// cleared. The version check follows either way.
    /// </summary>
    private void ResponseGameRoute(SimpleJSON.JSONNode data)
    {
        if (data["route"] != null)
        { 
            string route = data["route"].Value;
            SingleInstance<NetworkManager>.Instance.ChangeRoute(route);
            SingleInstance<GameManager>.Instance.IsTest = true;
        }
        else
        {
            SingleInstance<GameManager>.Instance.IsTest = false;
        }

        CheckGameVersion();
    }

    private void CheckGameVersion()
    {
        ProgressLabel.text = SingleInstance<StringManager>.Instance.getBuildString("IntroCheckGameVersion");
        SingleInstance<NetworkManager>.Instance.requestApi("gamedata/check_version.php", null, ResponseCheckGameVersion);
    }

    private void ResponseCheckGameVersion(SimpleJSON.JSONNode data)
    {
        // An update key carries a URL: confirming opens it and quits, and cancelling quits.
        // Otherwise locale strings are fetched, then platform services init and continue at
        // ResponseInit.
        SimpleJSON.JSONNode updateData = data["update"];

        if (updateData != null)
        {
            UpdateUrl = updateData.Value;
            Popup_Message mMessage = PopupInstance<Popup_Message>.Show();
            mMessage.setPopupConfirm(SingleInstance<StringManager>.Instance.getBuildString("IntroCheckGameVersionMessage"), UpdateGameVersion, EndGame);
        }
        else
        {
            ProgressLabel.alpha = 1.0f;
            // Popup_Prevent stays up until ResponseInit hides it.
            PopupInstance<Popup_Prevent>.Show();
            MonoSingleInstance<LocaleManager>.Instance.RequestLocale(delegate
            {
                PLServiceManager.Init(ResponseInit);
            }, ProgressLabel);
        }
    }

    private void UpdateGameVersion()
    {
        Application.OpenURL(UpdateUrl);
        EndGame();
    }

    private void EndGame()
    {
        Application.Quit();
    }

    private void ResponseInit()
    {
        PopupInstance<Popup_Prevent>.Hide();

		// Android and iOS init the platform instance the same way; other login types skip this.
		switch(SingleInstance<GameManager>.Instance.LoginType)
		{
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID :
			PLServiceManager.GamePlatformInstance.init(false);
			break;

		case GameManager.ENUM_LOGIN_PLATFORM.IOS :
			PLServiceManager.GamePlatformInstance.init(false);
			break;
		}

        // Resource checking starts right away, without waiting for the advertising id callback.
        PLServiceManager.Adjust.getADId((obj) => {
        });

        requestResourcesData();
    }

    /// <summary>
    /// Used as the prologue's exit callback and on the no-download path: marks the prologue
    /// finished, then tries to start access terms.
    /// </summary>
    private void SoundCallback()
    {
        IsSoundEffect = true;
        IsPrologueEnd = true;
        CheckStartAccessTerms();
    }

	void OnDisable()
	{
		SingleInstance<NetworkManager>.Instance.IntroScript = null;
	}

	/// <summary>
	/// Takes a progress type and a 0–1 rate for the current transfer; only DOWNLOAD and COMPLETE
	/// change state.
	/// </summary>
	public void setProgress(WWWEx.ENUM_PROGRESS_TYPE type, float rate)
	{
		ProgressType = type;
		bool isShow = false;
		switch(ProgressType)
		{
		case WWWEx.ENUM_PROGRESS_TYPE.API:
			break;
		case WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD:
			bIsDownLoading = true;
			// Example: head entry of 2,097,152 bytes at rate 0.5 with 0 bytes done gives 1,048,576
			// bytes, shown as 1.0 MB. At rate 1 the entry's bytes are added to _resourcesSizeCheck
			// for good.
			int mBytes = _updateResourcesApiList[0].size;
			float nowSize = 0.0f;
			if(rate >= 1)
			{
				nowSize = _resourcesSizeCheck += mBytes;
			}
			else
			{
				nowSize = _resourcesSizeCheck + (mBytes) * rate;
			}
			nowSize /= 1024.0f*1024.0f;
			// Which file is in flight: with 3 entries and 2 still queued this gives 2.
			int nowDownCount = _resourcesApiTotalCount - _updateResourcesApiList.Count + 1;

			setProgressResourceData(nowSize,_resourcesTotalSize,rate);

            if (prologueScript != null || PopupInstance<ToolTipViewer>.IsActive)
            {
                ShowResourceLabel(nowDownCount, _resourcesApiTotalCount, rate);
            }

            // The text status replaces the progress panel whenever the prologue or the tooltip
            // covers the scene.
            m_lbResourceStatus.cachedGameObject.SetActive(prologueScript != null || PopupInstance<ToolTipViewer>.IsActive);
			break;
		case WWWEx.ENUM_PROGRESS_TYPE.UNZIP:
			break;
		case WWWEx.ENUM_PROGRESS_TYPE.COMPLETE:
			// When the tooltip is open, completion closes it through OnClickExit.
			if (PopupInstance<ToolTipViewer>.IsActive)
                OnClickExit();

			bIsDownLoading = false;
			break;
		}
	}

	/// <summary>
	/// fileNow and fileTotal are megabytes; fileRate fills the overall bar and progressRate fills
	/// the current-file bar.
	/// </summary>
	private void setProgressResourceData(float fileNow, float fileTotal, float progressRate)
	{
		_resourceProgressPanel.alpha = 1.0f;
        _resourceProgressPanel.cachedGameObject.SetActive(prologueScript == null && !PopupInstance<ToolTipViewer>.IsActive);

        float fileRate = fileNow / fileTotal;
		string format = "{0}MB / {1}MB";

		_resourceLabel.text = StrBuilder1.AppendFormat(format, fileNow.ToString("N1"),fileTotal.ToString("N1")).ToString();
		_resourceTotalSprite.fillAmount = fileRate;
		_resourceSprite.fillAmount = progressRate;


		// Once everything is done, the panel hides and the exit button appears, but only over the
		// prologue or the tooltip.
		if(fileNow >= fileTotal && progressRate >= 1.0f)
		{
			_resourceProgressPanel.cachedGameObject.SetActive(false);
            mBtnExit.cachedGameObject.SetActive(prologueScript != null || PopupInstance<ToolTipViewer>.IsActive);
		}
	}

	private void initData()
	{
		// Registers this component on the network manager; OnDisable undoes this.
		SingleInstance<NetworkManager>.Instance.IntroScript = this;
		SingleInstance<DBManager>.Instance.UpdateDB();
	}

	/// <summary>
	/// Missing stored values fall back to 1.0.0 and -1. info_no carries the page index, 0 on the
	/// first call.
	/// </summary>
	private void requestDataSets()
	{
		ProgressLabel.text = SingleInstance<StringManager>.Instance.getBuildString("IntroCheckGameData");

        string InfoVersionTimeData = SingleInstance<ClientDataManager>.Instance.getUserClientData("InfoVersion");
        if (string.IsNullOrEmpty(InfoVersionTimeData))
            InfoVersionTimeData = "1.0.0";
        string InfoUpdatedTimeKeyValue = SingleInstance<ClientDataManager>.Instance.getUserClientData("InfoUpdatedTime");
        if (string.IsNullOrEmpty(InfoUpdatedTimeKeyValue))
            InfoUpdatedTimeKeyValue = "-1";
        string FlexibleUpdatedTimeKeyValue = SingleInstance<ClientDataManager>.Instance.getUserClientData("FlexibleUpdatedTime");
        if (string.IsNullOrEmpty(FlexibleUpdatedTimeKeyValue))
            FlexibleUpdatedTimeKeyValue = "-1";

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add ("InfoUpdatedTime",InfoUpdatedTimeKeyValue);
        param.Add ("FlexibleUpdatedTime",FlexibleUpdatedTimeKeyValue);
        param.Add ("info_version", InfoVersionTimeData);
        param.Add ("info_no", LoadInfoDBCount.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("gamedata/load_info_db.php", param, responseDataSets);
    }
	
	/// <summary>
	/// Applies each page at once but saves the update times and version only after
	/// MaxLoadInfoDBCount (3) pages. The times keep the largest value seen, so page order does not
	/// matter.
	/// </summary>
	private void responseDataSets(SimpleJSON.JSONNode data)
	{
        LoadInfoDBCount++;

        // info update
		SingleInstance<DBManager>.Instance.setInfoData(data);

        // info update time 값 세이브용 정리
        SimpleJSON.JSONNode nowInfoUpdateTime = data["InfoUpdatedTime"];
        if (nowInfoUpdateTime != null && nowInfoUpdateTime.AsInt > InfoNowUpdateTime)
            InfoNowUpdateTime = nowInfoUpdateTime.AsInt;

        // flexible update time 값 세이브용 정리
        SimpleJSON.JSONNode nowFlexibleUpdateTime = data["FlexibleUpdatedTime"];
        if (nowFlexibleUpdateTime != null && nowFlexibleUpdateTime.AsInt > FlexibleNowUpdateTime)
            FlexibleNowUpdateTime = nowFlexibleUpdateTime.AsInt;

        // info 버젼정리     
        SimpleJSON.JSONNode nowInfoVersion = data["InfoVersion"];
        if (nowInfoVersion != null && !string.IsNullOrEmpty(nowInfoVersion.Value))
            InfoNowVersion = nowInfoVersion.Value;

        if (LoadInfoDBCount < MaxLoadInfoDBCount)
        {
            requestDataSets();
        }
        else
        {           
            //업데이트타임 정리
            if (InfoNowUpdateTime > 0)
                SingleInstance<DBManager>.Instance.setUpdatedTimeInfo("InfoUpdatedTime", InfoNowUpdateTime);
            if (FlexibleNowUpdateTime > 0)
                SingleInstance<DBManager>.Instance.setUpdatedTimeInfo("FlexibleUpdatedTime", FlexibleNowUpdateTime);

            if (!string.IsNullOrEmpty(InfoNowVersion))
            {
                SingleInstance<ClientDataManager>.Instance.setUserClientData("InfoVersion", InfoNowVersion);
            }

            //인앱프로덕트
            PLServiceManager.InitInAppProduct();

            ResponseUserLogin();
        }
    }

	/// <summary>
	/// Reads the local version file as gameVersion_resourceVersion_resourceNo and sends those
	/// values. With no file or an empty first line, it writes and sends the defaults 1_-1_-1.
	/// </summary>
	private void requestResourcesData()
	{
        ProgressLabel.text = SingleInstance<StringManager>.Instance.getBuildString("IntroCheckResourceVersion");

		string path = Path.Combine(GameManager.ExternalAssetPath, resourceAssetVerPath);
        string resourceBundlePath = Path.Combine(GameManager.ExternalAssetPath, "AssetBundle");
        // The folder must exist before the version file is opened for writing.
        if (!Directory.Exists(resourceBundlePath))
            Directory.CreateDirectory(resourceBundlePath);
        
        int gameVersion = 1; //어플리케이션 버전(자리수(3))
		int resourceVersion = -1; //리소스 전체 버전(자리수(3))
		int resourceNo = -1; //리소스 업데이트 카운트(자리수(3))
		bool isResourceVersionSetting = false;

		if(File.Exists(path))
		{
			StreamReader reader = File.OpenText(path);
			string allLineText = reader.ReadLine ();
			if(!string.IsNullOrEmpty(allLineText))
			{
				string[] versionLine = allLineText.Split ('_');
				// int.Parse throws on a non-integer part, and a line with fewer than three parts
				// throws on indexing.
				gameVersion = int.Parse (versionLine [0]);
				resourceVersion = int.Parse (versionLine [1]);
				resourceNo = int.Parse (versionLine [2]);
				isResourceVersionSetting = true;
			}
			reader.Close ();
		}

		if (!isResourceVersionSetting)
		{
            System.IO.FileStream fs = System.IO.File.OpenWrite (path);
			// Writing starts at the beginning of the file.
			fs.Position = 0;
			System.IO.StreamWriter writer = new System.IO.StreamWriter(fs);

            writer.Write (StrBuilder.AppendFormat ("{0}_{1}_{2}", gameVersion, resourceVersion, resourceNo).ToString());

			writer.Close ();
			fs.Close ();
		}
		SingleInstance<GameManager>.Instance.NoBackUpFlag (path);

		string platformId = string.Empty;
		// The platform sent is Android whatever the device.
		platformId = "Android";
		
		Dictionary<string , string> param = new Dictionary<string, string>();
		param.Add ("game_version",gameVersion.ToString());
		param.Add ("resource_version",resourceVersion.ToString());
		param.Add ("resource_no",resourceNo.ToString());
		param.Add ("resource_platform",platformId);
		param.Add ("asset_version",resourceAssetVer.ToString());

        SingleInstance<NetworkManager>.Instance.requestApi("gamedata/load_game_resource.php", param, responseResourcesData , Popup_Loading.LoadingType.Background);
    }

	/// <summary>
	/// Each row is an array [game_version, resource_version, no, size, api]. After the loop the
	/// total becomes megabytes with a floor of 1.0, so 524,288 bytes shows as 1.0, not 0.5. The
	/// user confirms to download, or declines and the game quits.
	/// </summary>
	private void responseResourcesData(SimpleJSON.JSONNode data)
	{
		_resourcesApiTotalCount = data["resources"].Count;
		if(_resourcesApiTotalCount > 0)
		{
			for(int i=0;i<data["resources"].Count;++i)
			{
                UpdateResourcesInfo info = new UpdateResourcesInfo();
				info.game_version = data["resources"][i][0].AsInt;
				info.resource_version = data["resources"][i][1].AsInt;
				info.no = data["resources"][i][2].AsInt;
				info.size = data["resources"][i][3].AsInt;
                info.api = data["resources"][i][4].Value;

				_resourcesTotalSize += info.size;
				_updateResourcesApiList.Add(info);
			}
			_resourcesTotalSize = Mathf.Max(1.0f, _resourcesTotalSize / (1024.0f * 1024.0f));

			Popup_Message mMessage = PopupInstance<Popup_Message>.Show();
			mMessage.setPopupConfirm(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getBuildString("IntroResourceDownloadMessage"), _resourcesTotalSize.ToString("N1")).ToString(), StartResourceDownLoad, StopResourceDownLoad);
		}
		else
		{
			// With nothing to download, the prologue counts as done and the finish step runs at
			// once.
			SoundCallback();
			setUpdateResourcesCheckFinish();
		}
	}

	/// <summary>
	/// Starts the download chain, then shows the prologue only while isPrologueShow is unset.
	/// Players who have seen it get IsPrologueEnd at once, so access terms wait only on the
	/// download.
	/// </summary>
	private void StartResourceDownLoad()
	{
		VersionUIObject.SetActive(false);

		checkUpdateResources();

        if (string.IsNullOrEmpty(SingleInstance<ClientDataManager>.Instance.getGameClientData("isPrologueShow")))//최초 다운로드을 알려준다
		{
			EnableResourceLabel(true);
            SetPrologueStart();
		}
		else
		{
			EnableResourceLabel(false);
            IsPrologueEnd = true;
        }

		EnableResourceLabel(true);
    }

	private void StopResourceDownLoad()
    {
        EndGame();
    }

	/// <summary>
	/// Reparents the progress panel under tr.
	/// </summary>
	public void MoveLoadingBar(Transform tr, int iOrder)
	{
		_resourceProgressPanel.cachedTransform.parent = tr;
	}

	/// <summary>
	/// Restores intro sound effects, hides the status label and exit button, skips the rest of the
	/// prologue and closes the tooltip. prologueScript must already be set.
	/// </summary>
	public void OnClickExit()
	{
		IsSoundPrevent = false;

        EnableResourceLabel(false);
		mBtnExit.cachedGameObject.SetActive(false);
		prologueScript.SkipAll();

        PopupInstance<ToolTipViewer>.Hide();
	}

	/// <summary>
	/// Records isPrologueShow so later launches skip the prologue, then opens the prologue popup
	/// and wires the exit button and the SoundCallback exit path.
	/// </summary>
	public void  SetPrologueStart(GameObject obj = null)
	{
		IsSoundPrevent = true;

		SingleInstance<ClientDataManager>.Instance.setGameClientData("isPrologueShow", "true");

        GameObject prologueMaker = Resources.Load("Prefabs/Prologue/PrologueMaker") as GameObject;
        prologueScript = SingleInstance<PopupManager>.Instance.addPopup(prologueMaker,true,false,false).GetComponent<PrologueMaker>();

		EventDelegate onClick = new EventDelegate ();
		onClick.Set (this, "OnClickExit");
		mBtnExit.onClick.Add(onClick);
		_resourceProgressPanel.cachedGameObject.SetActive(false);

		prologueScript.gIntroAnimation = this;
		prologueScript.ExitCallback = SoundCallback;
		if(obj != null)
        {
            prologueScript.mGoBtnExit.SetActive(!bIsDownLoading);
        }
		// With no obj passed, the prologue runs in tooltip mode; with one, its own exit button
		// shows only when no download is running.
		prologueScript.bIsToolTipOn = obj == null;
        prologueScript.PassButton.SetActive(false);
    }

	private void setUpdateResourcesCheckFinish()
	{
		ResourcesCheckFinish();
	}

	/// <summary>
	/// Marks bundles ready, then loads the bundle-backed NGUI components and label strings under
	/// this object, inactive ones included, before string bundle init and the completion event.
	/// </summary>
	private void ResourcesCheckFinish()
	{
		VersionUIObject.SetActive(true);
		_resourceProgressPanel.cachedGameObject.SetActive(false);

		MonoSingleInstance<AssetBundleManager>.Instance.IsInit = true;

		NGUIAssetBundle[] nGUIAssets = GetComponentsInChildren<NGUIAssetBundle>(true);
		if(nGUIAssets!=null)
		{
			for(int i= 0;i<nGUIAssets.Length;++i)
			{
				nGUIAssets[i].loadAssetBundle();
			}
		}
		LabelString[] labelStrings = GetComponentsInChildren<LabelString>(true);
		foreach(LabelString item in labelStrings)
			item.LoadString();

		SingleInstance<StringManager>.Instance.InitResourceBundle();
		MonoSingleInstance<Analytics>.Instance.trackEvent (TrackingEventType.Resource_Download_Complete);
		_isCompleteDataSet= true;

		bIsDownLoading = false;
		CheckStartAccessTerms();
    }

	/// <summary>
	/// Reached from both the download finish and the prologue end; only the second call, once both
	/// flags are true, sends the request.
	/// </summary>
	private void CheckStartAccessTerms()
	{
		if(_isCompleteDataSet && IsPrologueEnd)
		{
			RequestAccessTerms ();
		}
	}

	private void RequestAccessTerms()
	{
		ProgressLabel.text = SingleInstance<StringManager>.Instance.getBuildString("IntroCheckAccessTerm");
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add("AccessTime",Popup_AccessTerms.AccessTermsTime.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("gamedata/access_terms.php", param, ResponseAccessTerms);
	}

	/// <summary>
	/// access[0] holds three term values and access[1] the new terms time. The agree popup shows
	/// only when terms are returned, and the intro UI is updated either way.
	/// </summary>
	private void ResponseAccessTerms (SimpleJSON.JSONNode data)
	{
		SimpleJSON.JSONNode access = data["access_terms"];
		if(access!=null)
		{
			SingleInstance<DBManager>.Instance.setAccessTerm(access[0][0].Value, access[0][1].Value, access[0][2].Value);

			Popup_AccessTerms ptMessage = PopupInstance<Popup_AccessTerms>.Show();
            ptMessage.Type = Popup_AccessTerms.ENUM_ACCESSTERMS_TYPE.AGREE;
            ptMessage.NewAccessTermsTime = access[1].AsInt;
        }

		UpdateIntroUI();
	}

	/// <summary>
	/// Shows the auto-login area and the touch-to-start prompt, plus either a server-select prompt
	/// or the chosen server's name and colour.
	/// </summary>
	private void UpdateIntroUI()
	{
		ServerSelectObj.SetActive(false);
		AutoLoginObj.SetActive(true);
		PlatformLoginObj.SetActive(false);

		ProgressLabel.cachedGameObject.SetActive(true);
        ProgressLabelTween.enabled = true;
		switch(SingleInstance<GameManager>.Instance.LoginType)
		{
		case GameManager.ENUM_LOGIN_PLATFORM.GUEST:
			ProgressLabel.text = SingleInstance<StringManager>.Instance.getString("IntroTouchToStart");
			break;
		default:
			ProgressLabel.text = SingleInstance<StringManager>.Instance.getString("IntroTouchToStart");
			break;
		}

		//Server
		if(SingleInstance<GameManager>.Instance.ServerType == GameManager.ENUM_SERVER_TYPE.NONE)
		{
			ServerSelectLabel.cachedGameObject.SetActive(true);
			ServerConnectObj.SetActive(false);
		}
		else
		{
			ServerSelectLabel.cachedGameObject.SetActive(false);
			ServerConnectObj.SetActive(true);

			// The name key is ServerName plus the enum's integer, e.g. ServerName2 for value 2.
			ServerNameLabel.text = SingleInstance<StringManager>.Instance.getBuildString(StrBuilder.AppendFormat("ServerName{0}", ((int)SingleInstance<GameManager>.Instance.ServerType)).ToString());
			switch(SingleInstance<GameManager>.Instance.ServerType)
			{
			case GameManager.ENUM_SERVER_TYPE.ERASHED:
				ServerNameLabel.color = new Color (103.0f/255.0f, 231.0f/255.0f, 254.0f/255.0f);
				break;
			case GameManager.ENUM_SERVER_TYPE.GRASHED:
				ServerNameLabel.color = new Color (1.0f, 85.0f/255.0f, 101.0f/255.0f);
				break;
			}
		}
	}
		
	/// <summary>
	/// With no server chosen, the select popup opens and its exit returns through
	/// ResponseServerSelect, which calls this again. Otherwise it stops the prompt tween and starts
	/// the paged info load.
	/// </summary>
	private void requestDataUser()
	{
		if(SingleInstance<GameManager>.Instance.ServerType == GameManager.ENUM_SERVER_TYPE.NONE)
		{
			Popup_ServerSelect mPopup = PopupInstance<Popup_ServerSelect>.Show();
			mPopup.exitCallback = ResponseServerSelect;
		}
		else
		{
			ProgressLabel.text = SingleInstance<StringManager>.Instance.getBuildString("IntroLoginMessage");
            ProgressLabelTween.enabled = false;
            ProgressLabel.alpha = 1.0f;
            PopupInstance<Popup_Prevent>.Show();
			requestDataSets ();
		}
	}

	private void ResponseGuestLogin()
	{
		ResponseLogin (SaveGuestKey);
	}
	private void ResponseServerSelect()
	{
		UpdateIntroUI ();
		requestDataUser ();
	}
	/// <summary>
	/// Stores the platform id and starts the paged info load behind Popup_Prevent.
	/// </summary>
	private void ResponseLogin(string Id)
	{
        MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false);
        PopupInstance<Popup_Prevent>.Show();
		UserPlatformId = Id;
		requestDataSets();
	}

	/// <summary>
	/// Game managers are initialised before platform login. A failed login resets the login type to
	/// NONE, redraws the intro UI and asks for a nickname.
	/// </summary>
	private void ResponseUserLogin()
	{
		PopupInstance<Popup_Prevent>.Hide();

		MonoSingleInstance<ScenarioManager>.Instance.initDatas();
        MonoSingleInstance<AccountManager>.Instance.initDB();
        SingleInstance<GameManager>.Instance.init();
		Platform.PlatformLogin(onFailLoginPlatform, true);
	}

    private void onFailLoginPlatform()
    {
        SingleInstance<GameManager>.Instance.LoginType = GameManager.ENUM_LOGIN_PLATFORM.NONE;
        UpdateIntroUI();
        PopupInstance<Popup_UserNickName>.Show();
    }

	/// <summary>
	/// Saves the head entry's version triple under persistentDataPath and dequeues it, which lets
	/// checkUpdateResources move on. SetLength(0) clears the old text so a shorter line leaves no
	/// trailing characters.
	/// </summary>
	public void checkResourceVersion()
	{
		if (_updateResourcesApiList.Count > 0)
		{
			string path = Path.Combine(Application.persistentDataPath, resourceAssetVerPath);
			FileStream fs = File.OpenWrite (path);
			fs.SetLength (0);
			fs.Flush ();
			fs.Position = 0;
			StreamWriter writer = new StreamWriter(fs);

            writer.Write (StrBuilder.AppendFormat ("{0}_{1}_{2}", _updateResourcesApiList [0].game_version, _updateResourcesApiList [0].resource_version, _updateResourcesApiList [0].no).ToString());

			writer.Close ();
			fs.Close ();

			_updateResourcesApiList.RemoveAt (0);
		}
    }

    #region ind_added
    public void EnableResourceLabel(bool _bActive)
    {
        m_lbResourceStatus.cachedGameObject.SetActive(_bActive);
    }
    
	/// <summary>
	/// The percent is truncated: rate 0.456 shows 45. When every file is done, the finished text
	/// shows, and the exit button shows too if the prologue or tooltip is up.
	/// </summary>
	private void ShowResourceLabel(int fileNow, int fileTotal, float progressRate)
	{
		if (fileNow >= fileTotal && progressRate >= 1.0f)
		{
			m_lbResourceStatus.text = SingleInstance<StringManager>.Instance.getBuildString("PrologueProgress2");
			mBtnExit.cachedGameObject.SetActive(prologueScript != null || PopupInstance<ToolTipViewer>.IsActive);
        }
		else
		{
			m_lbResourceStatus.text = StrBuilder1.AppendFormat(SingleInstance<StringManager>.Instance.getBuildString("PrologueProgress1"), fileNow, fileTotal, (int)(progressRate * 100)).ToString();
		}
	}

    /// <summary>
    /// Passes itself as the callback, so each response requests whatever is at the head of the
    /// queue then; an empty queue runs the finish step.
    /// </summary>
    private void checkUpdateResources(SimpleJSON.JSONNode data=null)
    {
        if (_updateResourcesApiList.Count > 0)
        {
            SingleInstance<NetworkManager>.Instance.requestResources(_updateResourcesApiList[0].api, null, checkUpdateResources, Popup_Loading.LoadingType.Background);
        }
        else
        {
            setUpdateResourcesCheckFinish();
        }
    }
    #endregion

    void onClickServerChange()
    {
        // Closing the popup only redraws the intro UI here; it does not start loading user data.
        Popup_ServerSelect mPopup = PopupInstance<Popup_ServerSelect>.Show();
        mPopup.exitCallback = UpdateIntroUI;
    }
}
