/*
 * Plays a scripted dialogue sequence inside a popup. SetScenario or SetTutorialTalk loads a JSON
 * text asset from an asset bundle, and JsonParseScenarioInfo turns it into an ordered list of
 * ScenarioMakerInfo talk entries. PlayTalk then runs each entry as a chain of coroutines: they
 * swap backgrounds and music, slide character illustrations in or out, and type the comment text
 * one character at a time, and PreventTouchFalseRator reopens input once the animation settles.
 * Taps in ClickButton and the auto-play timer in NextMarkerRator advance through SetClickNext,
 * which either plays the next entry or runs the finish sequence and FinishCallback. All of this
 * shares nowTalkCount, a 1-based index into scenarioMakerList, and makerInfo, the entry it points
 * at; the list-editing methods keep both in step and InfoParseToJson writes the list back to a
 * text file.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

using UnityEngine;
using SimpleJSON;

public class ScenarioMaker : PopupInstance<ScenarioMaker>
{
	/// <summary>
	/// Fills the base class's static popup settings once for this type, before any instance exists.
	/// </summary>
	static ScenarioMaker()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/Scenario/ScenarioMaker";
	}

	/// <summary>
	/// Talk entries in play order. Entry i carries scenarioTalkCount i + 1, and nowTalkCount
	/// selects it as a 1-based index.
	/// </summary>
	[HideInInspector] public List<ScenarioMakerInfo> scenarioMakerList = new List<ScenarioMakerInfo>();
	/// <summary>
	/// The entry being shown or edited, normally scenarioMakerList[nowTalkCount - 1].
	/// </summary>
	[HideInInspector] public ScenarioMakerInfo makerInfo = new ScenarioMakerInfo();
	public delegate void ScenarioMakerDelegate(ScenarioMakerInfo prevMakerInfo);
	/// <summary>
	/// When non-null, a screen tap hands makerInfo to this delegate instead of advancing to the
	/// next talk.
	/// </summary>
	private ScenarioMakerDelegate scenarioDelegate;
	/// <summary>
	/// talkerPosKind of the last entry that reached IllustTalkInnerRator; 0 is the left
	/// illustration, anything else the right.
	/// </summary>
	private int lastTalkerPos = 0;
	public System.Action FinishCallback;
	private bool isScenarioStartEvent = false;
	private bool isScenarioMakerMode = false;
	/// <summary>
	/// Set once FinishTalkEvent starts. While true, ClickButton and SetClickNext ignore input and
	/// releasing isPreventTouch does not restart the next marker.
	/// </summary>
	private bool isFinishTalkEvent = false;
	private bool isTalkStartEventExecute = false;
	private bool basicUiStatus = false;
	/// <summary>
	/// The setter starts a fade only when the value actually changes, so setting true twice fades
	/// in once; setBasicUiInvisible writes the field directly to reset without a fade.
	/// </summary>
	bool isBasicUiStatus
	{
		get { return basicUiStatus; }
		set
		{
			if (basicUiStatus == false && value == true)
            {
                StartCoroutine(BasicUiEffectRator(value));
			}
			else if (basicUiStatus == true && value == false)
            {
                StartCoroutine(BasicUiEffectRator(value));
			}
			
			basicUiStatus = value;
		}
	}
	
	bool preventTouch = false;
	/// <summary>
	/// Every talk raises this flag while it animates and PreventTouchFalseRator lowers it. Lowering
	/// it restarts the pulsing next marker from zero scale unless the finish has begun; raising it
	/// stops and hides the marker if this object is active.
	/// </summary>
	public bool isPreventTouch
	{
		get 
		{
			return preventTouch;
		}
		set
		{
			preventTouch = value;
			if (preventTouch == false && !isFinishTalkEvent)
			{
				// StopCoroutine with a string only stops coroutines started with the same string,
				// which is why NextMarkerRator is always started by name.
				StopCoroutine("NextMarkerRator");
				nextMarker.alpha = 1.0f;
				nextMarker.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                StartCoroutine("NextMarkerRator");
			}
			else if (this.gameObject.activeSelf)
			{
				StopCoroutine("NextMarkerRator");
				nextMarker.alpha = 0.0f;
			}
		}	
	}

    string makerSceneName = "ScenarioMakerScene";
    [HideInInspector] public Transform labelAreaTrans;
    [HideInInspector] public bool isAutoPlay = false;
    [HideInInspector] public string scenarioTitle;
    [HideInInspector] public string scenarioFinishTitle;
    [HideInInspector] public string scenarioFinishExtra;
    private bool isScenarioFinishExtraShouldPlay = false;
    [HideInInspector] public string scenarioStartSoundBgBundle;
    [HideInInspector] public string scenarioStartSoundBgFile;
    [HideInInspector] public string scenarioStartImageBgBundle;
    [HideInInspector] public string scenarioStartImageBgFile;
    [HideInInspector] public string scenarioStartImageBoxBundle;
    [HideInInspector] public string scenarioStartImageBoxFile;
    public AudioSource scenarioCountryTalkAudio;
    [HideInInspector] public int nowTalkCount = 0;
    [HideInInspector] public int scenarioNo = 0;
    [HideInInspector] public int scenarioStep = 0;
    [HideInInspector] public int tutorialTalkNo = 0;
    [HideInInspector] public bool isMakeStartTalk = false;

    [HideInInspector] public UIPanel scenarioMakerPanel;
    [HideInInspector] public UISprite leftNameLabelBg;
    [HideInInspector] public UILabel leftNameLabel;
    [HideInInspector] public UILabel commentLabel;
    [HideInInspector] public UIButton passButton;
    [HideInInspector] public UISprite autoButtonSprite;
    [HideInInspector] public UISprite passButtonSprite;
    [HideInInspector] public UILabel autoButtonLebel;
    [HideInInspector] public UILabel passButtonLebel;
    [HideInInspector] public UISprite textBgSprite;
    [HideInInspector] public UISprite etcBgSprite;
    [HideInInspector] public UISprite coverSprite;
    [HideInInspector] public UILabel chapterLabel;
    [HideInInspector] public UILabel titleLabel;
    [HideInInspector] public UISprite titleLineSprite;
    [HideInInspector] public UISprite illustLeft;
    [HideInInspector] public UISprite illustRight;
    [HideInInspector] public ShakeScript illustAreaLeftShake;
    [HideInInspector] public ShakeScript illustAreaRightShake;

    [HideInInspector] public UISprite nextMarker;
    [HideInInspector] public UISprite bgSprite1;
    [HideInInspector] public UISprite bgSprite2;

	[HideInInspector] public SkeletonAnimation emoticonSkeletonLeft;
	[HideInInspector] public SkeletonAnimation emoticonSkeletonRight;
	
	/// <summary>
	/// Holds the item box: boxCoverSprite is resized as a frame around boxItemSprite, and the whole
	/// area is pulsed when a box appears.
	/// </summary>
	[HideInInspector] public Common_Cached boxArea;
	[HideInInspector] public UISprite boxCoverSprite;
	[HideInInspector] public UISprite boxItemSprite;
	[HideInInspector] public UIPanel boxItemPanel;
    string strNick = string.Empty;
	
	/// <summary>
	/// Runs once per popup instance: hides the dialogue frame, clears every visual, loads the text
	/// sound clip from Resources and places the label area.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		this.IsPreventHide = true;
		this.IsEnableExit = false;

		OnceInitDatas();

        textEffect = Resources.Load("Sound/Effect/text_sound", typeof(AudioClip)) as AudioClip;
        this.labelAreaTrans.localPosition = new Vector3(0, 221);
	}
	
	protected override void UIUpdate()
	{
		base.UIUpdate();
	}
	
	/// <summary>
	/// Resting scale of an illustration. The x sign of the current scale is kept when easing to it,
	/// so a mirrored sprite stays mirrored.
	/// </summary>
	private float ilustBasicScale = 1.0f;
	/// <summary>
	/// Which of bgSprite1 (1) or bgSprite2 (2) is the visible background. SetBgSpriteInfo loads
	/// into the other one and cross-fades.
	/// </summary>
	private int nowBgSpriteNo = 1;


    /// <summary>
    /// Runs as a self-restarting loop while input is open. Each pass waits a frame, auto-advances
    /// after 3 s of unscaled time if auto-play is on, pulses the marker and waits 1 s before
    /// starting itself again by name.
    /// </summary>
    IEnumerator NextMarkerRator()
    {
        yield return null;
        // Auto-play is switched off once nowTalkCount has passed the end of the list, for example
        // 6 with 5 entries.
        if (nowTalkCount - 1 == scenarioMakerList.Count)
            isAutoPlay = false;

        if (isAutoPlay)
        {
            float timer = 0.0f;
            while (true)
            {
                timer += Time.unscaledDeltaTime;
                if (timer > 3.0f)
                    break;
                yield return null;
            }
            SetClickNext();
        }

        if (nextMarker != null)
        {
            StaticCoroutine.Instance.PingPong(nextMarker.gameObject);
        }

        {
            float timer = 0.0f;
            while (true)
            {
                timer += Time.unscaledDeltaTime;
                if (timer > 1.0f)
                    break;
                yield return null;
            }
        }

        // Restarting by name rather than looping keeps the running instance reachable by
        // StopCoroutine("NextMarkerRator").
        StartCoroutine("NextMarkerRator");
    }

	/// <summary>
	/// Builds the talk name from the three numbers, for example 3, 2, 1 gives "3_2_1", and loads it
	/// with the "Tutorial" prefix and no delay.
	/// </summary>
	public void SetTutorialTalk(int scenarioNo, int scenarioStep, int tutorialTalkNo, System.Action callback = null)
	{
		string strTalkName = CommonNew.StrBuilder1.AppendFormat("{0}_{1}_{2}", scenarioNo, scenarioStep, tutorialTalkNo).ToString();
		SetScenario(strTalkName, callback, false, 0.0f, true);
	}

	/// <summary>
	/// Loads and starts a talk. With the "Scenario" type and strTalkName "3_2", it reads asset
	/// "Scenario_3_2" from bundle "Scenario_3_2_Scenario" and unloads the bundle once the text is
	/// read. A missing or empty asset starts nothing, and the stored callback is not called from
	/// here.
	/// </summary>
	public void SetScenario(string strTalkName, System.Action callback = null, bool isMakerMode = false, float talkDelay = 0.0f, bool isTutorialTalk = false)
	{
		// Cached for the [nickname] substitution in setCommentTextLabel.
		strNick = CommonNew.StrBuilder.AppendFormat("{0}", MonoSingleInstance<AccountManager>.Instance.Player.NickName).ToString();

		// The emoticon Spine data is loaded only the first time, while a skeleton still has no
		// animation state.
		if (emoticonSkeletonLeft.state == null)
			SingleInstance<SpineManager>.Instance.ChangeSpine(emoticonSkeletonLeft, "Emoticon", "EmoticonSkeletonData");
		if (emoticonSkeletonRight.state == null)
			SingleInstance<SpineManager>.Instance.ChangeSpine(emoticonSkeletonRight, "Emoticon", "EmoticonSkeletonData");
		
		// Input stays closed until the first talk's animation ends.
		isPreventTouch = true;
        this.FinishCallback = callback;
        isScenarioMakerMode = isMakerMode;
		// Outside maker mode both backgrounds start hidden; in maker mode the current backdrop is
		// left on screen.
		if (isScenarioMakerMode == false)
		{
			bgSprite1.alpha = 0.0f;
			bgSprite2.alpha = 0.0f;
		}
			
		string strType = isTutorialTalk == false ? "Scenario" : "Tutorial";
		string bundleName = CommonNew.StrBuilder2.AppendFormat("{0}_{1}_{2}", strType, strTalkName, strType).ToString();
		string bundleFile = CommonNew.StrBuilder2.AppendFormat("{0}_{1}", strType, strTalkName).ToString();
		TextAsset textAsset = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<TextAsset>(bundleName, bundleFile, true);
		if (textAsset != null)
		{
			MonoSingleInstance<AssetBundleManager>.Instance.AssetUnload(bundleName);
		}
		
		string strData = textAsset != null ? textAsset.text : string.Empty;
		if (strData.Length > 0)
        {
            JSONNode jsonNode = JSONNode.Parse(strData);
            // JsonScenarioInfo adds one to nowTalkCount and appends to the list. A fresh or
            // RemoveAllMaker-reset state (count 0, empty list) therefore ends at 1, which makes
            // PlayTalkExecute open with the title event.
            JsonScenarioInfo(jsonNode, (string)strType, (string)strTalkName);
			StartCoroutine(ScenarioPlayTalkRator(talkDelay));
        }
	}

	/// <summary>
	/// Waits talkDelay seconds of unscaled time before PlayTalk. With 0, the first frame's delta
	/// already exceeds the delay, so PlayTalk runs at once without yielding.
	/// </summary>
	IEnumerator ScenarioPlayTalkRator(float talkDelay)
	{
		float timer = 0.0f;
		while (true)
		{
			timer += Time.unscaledDeltaTime;
			if (timer > talkDelay)
				break;
			yield return null;
		}
		
        PlayTalk();
	}


    private void OnceInitDatas()
    {
        setBasicUiInvisible();
        initDatas();
    }

    /// <summary>
    /// Puts the dialogue frame and box into their hidden starting state without animation. It
    /// writes basicUiStatus directly so the next isBasicUiStatus = true still fades the frame in.
    /// It also greys the auto button and clears the finish flag.
    /// </summary>
    private void setBasicUiInvisible()
    {
		this.isFinishTalkEvent = false;
		
        autoButtonLebel.color = new Color(155.0f / 255.0f, 155.0f / 255.0f, 155.0f / 255.0f);
        passButtonLebel.color = new Color(155.0f / 255.0f, 155.0f / 255.0f, 155.0f / 255.0f);
        autoButtonSprite.spriteName = "autoplay_icon_off";

        basicUiStatus = false;
        leftNameLabelBg.alpha = 0.0f;
        textBgSprite.alpha = 0.0f;
        etcBgSprite.alpha = 0.0f;
        autoButtonLebel.alpha = 0.0f;
        passButtonLebel.alpha = 0.0f;
        autoButtonSprite.alpha = 0.0f;
        passButtonSprite.alpha = 0.0f;
        boxArea.cachedTransform.localPosition = new Vector3(0, 160);
        boxCoverSprite.alpha = 0.0f;
        boxItemSprite.alpha = 0.0f;
    }

    /// <summary>
    /// Fades the dialogue frame over 0.5 s of unscaled time. Showing uses an ease-out sine and
    /// hiding an ease-in cosine; halfway through a show, t is sin(pi/4) ≈ 0.71, so alpha is about
    /// 0.71.
    /// </summary>
    IEnumerator BasicUiEffectRator(bool isOn)
    {
        float lerpTime = 0.5f;
        float currentLerpTime = 0.0f;
        float startValue = 0.0f;
        float endValue = 1.0f;

        if (isOn == false)
        {
            startValue = 1.0f;
            endValue = 0.0f;
        }

        while (true)
        {
            bool isFinish = false;
            
            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            if (isOn)
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
            else
                t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);

            float toValue = Mathf.Lerp(startValue, endValue, t);

            // The name plate is only faded when there is a name, so narration lines keep it
            // hidden.
            if (leftNameLabel.text.Length > 0)
                leftNameLabelBg.alpha = toValue;
            textBgSprite.alpha = toValue;
            etcBgSprite.alpha = toValue;
            autoButtonLebel.alpha = toValue;
            passButtonLebel.alpha = toValue;
            autoButtonSprite.alpha = toValue;
            passButtonSprite.alpha = toValue;
            // The comment label is faded only when hiding; when showing, CommentTextUpdateRator
            // sets its alpha itself.
            if (isOn == false)
                commentLabel.alpha = toValue;
            leftNameLabel.alpha = toValue;

            if (isFinish)
                break;
            yield return null;
        }
    }
	
	/// <summary>
	/// Clears every backdrop, title, illustration and text so the next scenario starts from a blank
	/// stage; it does not reset the talk list.
	/// </summary>
	public void initDatas()
	{
        isTextUpdating = false;
        bgSprite1.alpha = 0.0f;
        bgSprite2.alpha = 0.0f;
        coverSprite.alpha = 0.0f;
        chapterLabel.text = string.Empty;
        titleLabel.text = string.Empty;
        titleLineSprite.alpha = 0.0f;
        nextMarker.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        nextMarker.alpha = 0.0f;
        illustLeft.atlas = null;
        illustRight.atlas = null;
        illustLeft.spriteName = string.Empty;
        illustRight.spriteName = string.Empty;
        leftNameLabel.text = string.Empty;
        commentLabel.text = string.Empty;
        
        SetSaveStatus(null);
	}
	
	/// <summary>
	/// Shows the speaker name. A name stored on the entry wins over the looked-up one, and an empty
	/// result hides the plate at once. The plate is padded around the label by 45 and 30, so a 120
	/// by 40 label gives a 165 by 70 plate. The call also makes sure the dialogue frame is shown.
	/// </summary>
	void setCharacterName(string strName, ScenarioMakerInfo makerInfo)
	{
		if (!string.IsNullOrEmpty(makerInfo.scenarioTalkerName))
			strName = makerInfo.scenarioTalkerName;

        if (string.IsNullOrEmpty(strName))
        {
			leftNameLabelBg.alpha = 0.0f;
		}
        leftNameLabel.text = strName;
        leftNameLabelBg.width = leftNameLabel.width + 45;
        leftNameLabelBg.height = leftNameLabel.height + 30;

		isBasicUiStatus = true;
	}

	bool isTextUpdating = false;
	/// <summary>
	/// Stops typing and shows the whole line. It is used when typing reaches the end and when a tap
	/// arrives mid-typing; false blanks the label instead.
	/// </summary>
	public void setCommentTextComplete(bool isOnText = true)
	{
		StopCoroutine("CommentTextUpdateRator");
		isTextUpdating = false;
		
		if (isOnText)
            commentLabel.text = strLastText;
        else
			commentLabel.text = string.Empty;
	}
	
	string strLastText;
    /// <summary>
    /// Prepares one line: the two-character sequence backslash-n becomes a real newline, and
    /// [nickname] becomes the player's name wrapped in an NGUI colour tag, "[rrggbb]name[-]", in
    /// the yellow text colour. It plays the entry's voice, restarts the typing coroutine by name so
    /// it can be stopped by name, and keeps the full text in strLastText for a tap that completes
    /// it.
    /// </summary>
    void setCommentTextLabel(ScenarioMakerInfo makerInfo)
    {
		string strComment = makerInfo.textComment;
        strComment = strComment.Replace("\\n", System.Environment.NewLine);

		commentLabel.text = string.Empty;
		
		if (strComment.Contains("[nickname]"))
		{
			if (string.IsNullOrEmpty(strNick))
				strNick = "User Nick";
			string strColorNick = CommonNew.StrBuilder.AppendFormat("[{0}]{1}[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.YELLOW)), strNick).ToString();
            strComment = strComment.Replace("[nickname]", strColorNick);
		}

        CountryVoiceManager.CountryScenarioTalk(scenarioCountryTalkAudio, makerInfo);
		
		StopCoroutine("CommentTextUpdateRator");
		StartCoroutine("CommentTextUpdateRator", strComment);
		strLastText = strComment;
		isTextUpdating = true;
    }
	
	/// <summary>
	/// Types the line one step per at least 0.015 s of unscaled time, forcing the label opaque each
	/// frame. Each shown prefix ends just before the current index, so "Hi" shows "", then "H",
	/// then completes as "Hi". When a '[' begins a markup tag that NGUIText.ParseSymbol recognises,
	/// the whole tag is shown in one step, so raw tag text never appears.
	/// </summary>
	IEnumerator	CommentTextUpdateRator(string strComment)
	{
		int TextShowCount = 0;
		while (true)
		{
			float delayTime = 0.0f;
			while (true)
			{
				commentLabel.alpha = 1.0f;
				delayTime += Time.unscaledDeltaTime;
				if (delayTime > 0.015f)
				{
					break;
				}
				else
				{
					yield return null;
				}
			}
			
			if (TextShowCount >= strComment.Length)
			{
				setCommentTextComplete();
				break;
			}
			
			int finishInfo = TextShowCount;
			if (strComment[TextShowCount] == '[')
			{
				NGUIText.ParseSymbol(strComment, ref finishInfo);
			}
			
			string strShowText = strComment.Substring(0, finishInfo);
			
			
			// If no tag was parsed, move one character on; otherwise jump past the tag. For
			// "[ff0000]A[-]", index 0 jumps to 9, index 9 sees "[-]", and the count reaches 13,
			// past the length of 12, which ends typing.
			if (finishInfo == TextShowCount)
				TextShowCount++;
			else
				TextShowCount = finishInfo + 1;

			commentLabel.text = strShowText;

			yield return null;
		}
		
		yield break;
	}

    /// <summary>
    /// Records which talker number now stands on each side, so IllustTalkInnerRator can tell when
    /// the same speaker talks again. Null records nothing.
    /// </summary>
    void SetSaveStatus(ScenarioMakerInfo info)
    {
        if (info != null)
        {
            if (info.talkerPosKind == 0)
                prevLeftTalkerNo = info.scenarioTalkerNo;
            else
                prevRightTalkerNo = info.scenarioTalkerNo;
        }
    }
	
	int prevLeftTalkerNo = 0;
	int prevRightTalkerNo = 0;
	/// <summary>
	/// Cache from talker number to display name. Number 0 and numbers with no cached Creature name
	/// map to an empty string.
	/// </summary>
	Dictionary<int, string> talkerNicDic = new Dictionary<int, string>();

    /// <summary>
    /// Runs one talk. On the first talk it resets the stage, then fills the name cache for every
    /// entry, creating a Creature only for non-zero numbers not yet cached. The first talk plays
    /// the title event, which plays the first entry when it ends; later talks go straight to
    /// IllustTalkRator.
    /// </summary>
    IEnumerator PlayTalkExecute()
    {
        commentLabel.text = string.Empty;
        if (nowTalkCount == 1)
        {
            initDatas();
            setBasicUiInvisible();
        }
		
		isPreventTouch = true;
		isFinishTalkEvent = false;
		for (int i = 0; i < scenarioMakerList.Count; i++)
		{
			string targetName = null;
			Creature creature = null;
			int talkerNo = scenarioMakerList[i].scenarioTalkerNo;
			if (talkerNo != 0)
			{
				if (talkerNicDic.ContainsKey(talkerNo) == false)
				{
					creature = new Creature(talkerNo);
				}
			}

			// TryGetValue before Add keeps a talker number that appears in several entries from
			// being added twice.
			if (talkerNicDic.TryGetValue(talkerNo, out targetName) == false)
			{
				if (creature == null)
					talkerNicDic.Add(talkerNo, string.Empty);
				else
					talkerNicDic.Add(talkerNo, creature.mInfo.CharName);
			}
		}
		
		if (nowTalkCount == 1)
		{
			isScenarioStartEvent = true;
			StartCoroutine(StartEventRator(true, scenarioTitle));
			
		}
		else
		{
			StartCoroutine(IllustTalkRator(makerInfo));
		}
		
		yield return null;
    }

    /// <summary>
    /// Shows the item box. It returns false and changes nothing when the bundle or name is empty,
    /// so the caller must start finishRator itself. It returns true once it has handed finishRator
    /// to the item fade, which starts it after the 0.5 s fade-in.
    /// </summary>
    private bool SetBoxImageSpriteInfo(string bundle, string name, IEnumerator finishRator)
    {
        bool ret = false;
        if (bundle == null || bundle.Length == 0 || name == null || name.Length == 0) return ret;

        ret = true;
        boxItemSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundle, bundle, true);
        boxItemSprite.spriteName = name;
        boxItemSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        boxItemSprite.MakePixelPerfect();

        // A name with an underscore sets the display height from its second token, for example
        // "item_200" gives height 200 and a frame 60 larger on each axis. That token must be an
        // integer, or int.Parse throws. Without an underscore the sprite keeps its pixel size with
        // a 4-pixel frame margin.
        string[] tokens = name.Split(new char[] { '_' });
        if (tokens.Length > 1)
        {
            int height = int.Parse(tokens[1]);
            boxItemSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            boxItemSprite.height = height;
            boxCoverSprite.width = boxItemSprite.width + 60;
            boxCoverSprite.height = boxItemSprite.height + 60;
        }
        else
        {
            boxCoverSprite.width = boxItemSprite.width + 4;
            boxCoverSprite.height = boxItemSprite.height + 4;
        }

        StartCoroutine(TargetFadeInRator(boxItemSprite.GetComponent<UIWidget>(), 1.0f, 0, 0.0f, 0.5f, finishRator));
        StartCoroutine(TargetFadeInRator(boxCoverSprite.GetComponent<UIWidget>(), 1.0f, 0, 0.0f, 0.5f));
        StaticCoroutine.Instance.PingPong(boxArea.cachedGameObject);
        return ret;
    }
	
    /// <summary>
    /// Cross-fades to a new background using the two sprites as a double buffer. Empty input or the
    /// sprite already shown returns without change. Otherwise the hidden sprite is loaded, the
    /// roles swap, and after 0.3 s the old one fades out while the new one fades in over 1 s.
    /// </summary>
    void SetBgSpriteInfo(string bundle, string name)
    {
        if (bundle == null || bundle.Length == 0 || name == null || name.Length == 0)
            return;
        
		UISprite activeBg = bgSprite1;
		UISprite inactiveBg = bgSprite2;
		if (nowBgSpriteNo == 2)
		{
			activeBg = bgSprite2;
			inactiveBg = bgSprite1;
		}
			
		if (activeBg.atlas != null && activeBg.spriteName.CompareTo(name) == 0)
			return;

        inactiveBg.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundle, bundle, true);
        inactiveBg.spriteName = name;
		
		if (nowBgSpriteNo == 1)
			nowBgSpriteNo = 2;
		else
			nowBgSpriteNo = 1;

        StartCoroutine(TargetFadeInRator(activeBg.GetComponent<UIWidget>(), 0.0f, 0, 0.3f, 1.0f));
        StartCoroutine(TargetFadeInRator(inactiveBg.GetComponent<UIWidget>(), 1.0f, 0, 0.3f, 1.0f));
        int saveWidth = 1382;
        int saveHeight = 768;
        // The new backdrop is sized 10% over its base, with the fraction truncated: 1382 + 138 =
        // 1520 by 768 + 76 = 844.
        inactiveBg.width = saveWidth + (int)(saveWidth * 0.1f);
        inactiveBg.height = saveHeight + (int)(saveHeight * 0.1f);
    }

    /// <summary>
    /// Set whenever this popup changes the background music, so that FinishEffectRator restores the
    /// previous track once.
    /// </summary>
    bool isRecoverBgSound = false;
    void SetBgSoundInfo(string bundle, string name)
    {
        if (bundle != null && bundle.Length > 0)
        {
            isRecoverBgSound = true;
            StartCoroutine(SetBgSoundInfoRator(bundle, name));
        }
    }

    /// <summary>
    /// Plays the music one frame after the request.
    /// </summary>
    IEnumerator SetBgSoundInfoRator(string bundle, string name)
    {
        yield return null;
        SingleInstance<SoundManager>.Instance.playBackGround(bundle, name, true);
    }
	
	/// <summary>
	/// Shows a title card. With isStart true it clears both backgrounds and then plays the first
	/// entry; with isStart false it serves as a closing card and then calls FinishEffectRator
	/// outside maker mode. Either way it applies the scenario-level start background, music and
	/// box. With a title, the card fades in, holds until 4 × timeScale seconds of scaled time,
	/// fades out, and waits another 2.5 × timeScale seconds; timeScale 0.5 halves these to 2 s and
	/// 1.25 s.
	/// </summary>
	IEnumerator StartEventRator(bool isStart, string title, bool isChapterLabel = true, float timeScale = 1.0f)
	{
		chapterLabel.cachedGameObject.SetActive(isChapterLabel);
		chapterLabel.transform.localPosition = new Vector3(0, 0, 0);
		
		coverSprite.alpha = 0.0f;
		chapterLabel.alpha = 0.0f;
		titleLabel.alpha = 0.0f;

		if (isStart)
		{
			bgSprite1.atlas = null;
			bgSprite1.spriteName = string.Empty;
			bgSprite2.atlas = null;
			bgSprite2.spriteName = string.Empty;
		}

		SetBgSpriteInfo(scenarioStartImageBgBundle, scenarioStartImageBgFile);
		SetBgSoundInfo(scenarioStartSoundBgBundle, scenarioStartSoundBgFile);
		SetBoxImageSpriteInfo(scenarioStartImageBoxBundle, scenarioStartImageBoxFile, null);
		
		if (title != null && title.Length > 0)
		{
			// The chapter line is built from scenarioNo, for example "Episode 3".
			chapterLabel.text = CommonNew.StrBuilder.AppendFormat("Episode {0}", scenarioNo).ToString();
			chapterLabel.cachedTransform.localPosition = new Vector3(0, 10, 0);
			titleLabel.text = title;

			StartCoroutine(TargetFadeInRator(coverSprite.GetComponent<UIWidget>(), 0.7f, 0, 0.0f * timeScale, 1.5f * timeScale, null, false));
			StartCoroutine(TargetFadeInRator(chapterLabel.GetComponent<UIWidget>(), 1.0f, 1, 0.5f * timeScale, 2.0f * timeScale, null, false));
			StartCoroutine(TargetFadeInRator(titleLabel.GetComponent<UIWidget>(), 1.0f, 1, 1.0f * timeScale, 2.5f * timeScale, null, false));
			StartCoroutine(TargetFadeInRator(titleLineSprite.GetComponent<UIWidget>(), 1.0f, 1, 1.0f * timeScale, 2.5f * timeScale, null, false));
			
			setTweenMoveTo(chapterLabel.cachedGameObject, 0, new Vector3(0, 50, 0), 0.5f, 1.5f);

			{
				float timer = 0.0f;
				while (true)
				{
					// These waits use scaled Time.deltaTime, unlike most timers in this class, so
					// they follow the game time scale.
					timer += Time.deltaTime;
					if (timer > 4.0f * timeScale)
						break;
					yield return null;
				}
			}
			
			StartCoroutine(TargetFadeInRator(chapterLabel.GetComponent<UIWidget>(), 0.0f, 2, 0.3f * timeScale, 1.5f * timeScale, null, false));
			StartCoroutine(TargetFadeInRator(titleLabel.GetComponent<UIWidget>(), 0.0f, 2, 0.5f * timeScale, 1.5f * timeScale, null, false));
			StartCoroutine(TargetFadeInRator(titleLineSprite.GetComponent<UIWidget>(), 0.0f, 2, 0.5f * timeScale, 1.5f * timeScale, null, false));
			StartCoroutine(TargetFadeInRator(coverSprite.GetComponent<UIWidget>(), 0.0f, 2, 0.5f * timeScale, 1.5f * timeScale, null, false));
			{
				float timer = 0.0f;
				while (true)
				{
					timer += Time.deltaTime;
					if (timer > 2.5f * timeScale)
						break;
					yield return null;
				}
			}
		}
		
		if (isStart)
		{
            // The first entry is played without its own background step, because the start
            // background was just applied.
            StartCoroutine(IllustTalkRator(makerInfo, false));
        }
        else if (isScenarioMakerMode == false)
        {
            StartCoroutine(FinishEffectRator());       
            }

		yield return null;
	}
	
	/// <summary>
	/// Builds an iTween MoveTo in local space. easeType 1 is ease-in quartic, 2 is ease-out
	/// quartic, and any other value is ease-in-out; delay and duration are in seconds.
	/// </summary>
	void setTweenMoveTo(GameObject targetObj, int easeType, Vector3 toPos, float delay, float duration)
	{
		iTween.Stop(targetObj);
		Hashtable ht = new Hashtable();
		ht.Add("looptype", iTween.LoopType.none);
		ht.Add("islocal", true);

		switch (easeType)
		{
		case 1:
			ht.Add("easetype", iTween.EaseType.easeInQuart);
			break;
		case 2:
			ht.Add("easetype", iTween.EaseType.easeOutQuart);
			break;
		default:
			ht.Add("easetype", iTween.EaseType.easeInOutQuart);
			break;
		}
		
		ht.Add("time", duration);
		ht.Add("delay", delay);
		ht.Add("ignoretimescale", false);
		ht.Add("position", toPos);
		
		iTween.MoveTo(chapterLabel.gameObject, ht);
	}

	/// <summary>
	/// Fades a widget to toAlpha. It first waits delay seconds, then eases for duration seconds: 0
	/// linear, 1 ease-in cosine, 2 ease-out sine, 3 smoothstep. The start alpha is read only after
	/// the delay, so a fade that runs during the delay changes the starting point. On the last
	/// frame it starts finishRator, which is how steps are chained.
	/// </summary>
	IEnumerator TargetFadeInRator(UIWidget targetWiget, float toAlpha, int easeEffect, float delay, float duration, System.Collections.IEnumerator finishRator = null, bool isIgnoreTimeScale = true)
	{
		float timeDelay = 0.0f;
		while (true)
		{
			if (isIgnoreTimeScale)
				timeDelay += Time.unscaledDeltaTime;
			else
				timeDelay += Time.deltaTime;
			
			if (timeDelay >= delay)
				break;
			yield return null;
		}
		
		float lerpTime = duration;
		float currentLerpTime = 0.0f;
		
		float startValue = targetWiget.alpha;
		float endValue = toAlpha;

		
		while (true)
		{
			bool isFinish = false;
			if (isIgnoreTimeScale)
				currentLerpTime += Time.unscaledDeltaTime;
			else
				currentLerpTime += Time.deltaTime;
		
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
					
			float t = currentLerpTime / lerpTime;
			switch (easeEffect)
			{
			case 1:
				t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
				break;
			case 2:
				t = Mathf.Sin(t * Mathf.PI * 0.5f);
				break;
			case 3:
				t = t * t * (3.0f - 2.0f * t);
				break;
			default:
				break;
			}
			
			float toValue = Mathf.Lerp(startValue, endValue, t);

			targetWiget.alpha = toValue;
			
			if (isFinish)
			{
                if (finishRator != null)
				    StartCoroutine(finishRator);
				break;
			}
			
			yield return null;
		}
	}
	
    /// <summary>
    /// Slides one side's illustration outward by its width over 0.2 s, fading the name plate, then
    /// clears the sprite. A null atlas is how the other methods detect an empty side. Afterwards it
    /// either advances (isOutEffect) or replays makerInfo through IllustTalkRator, which now finds
    /// the side empty. Null makerInfo only clears.
    /// </summary>
    IEnumerator IllustTalkerComeOut(int pos, ScenarioMakerInfo makerInfo, bool isOutEffect = false)
    {
		UISprite targetSprite = null;
		if (pos == 0)
		{
			targetSprite = illustLeft;
		}
		else
		{
			targetSprite = illustRight;
		}
		
		float lerpTime = 0.2f;
		float currentLerpTime = 0.0f;

		while (true)
		{
			bool isFinish = false;
			
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
					
			float t = currentLerpTime / lerpTime;
			t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
			
			// Lerping from the current position each frame adds extra easing on top of the cosine
			// curve.
			if (pos == 0)
				targetSprite.cachedTransform.localPosition = Vector3.Lerp(targetSprite.cachedTransform.localPosition, new Vector3(-targetSprite.width, 0, 0), t);
			else 
				targetSprite.cachedTransform.localPosition = Vector3.Lerp(targetSprite.cachedTransform.localPosition, new Vector3(targetSprite.width, 0, 0), t);

			float toAlpha = Mathf.Lerp(1.0f, 0.0f, t);
			if (leftNameLabel.text.Length > 0)
			{
				leftNameLabel.alpha = toAlpha;
				leftNameLabelBg.alpha = toAlpha;
			}
			if (isFinish)
				break;
			yield return null;
		}
		
		targetSprite.atlas = null;
		targetSprite.spriteName = string.Empty;

		if (isOutEffect)
		{
			SetClickNext();
		}
		else
		{
			if (makerInfo != null)
				StartCoroutine(IllustTalkRator(makerInfo));
		}
    }

    /// <summary>
    /// Dispatches one entry. bg_out fades both backgrounds out; otherwise the entry's background
    /// and music are applied. If the opposite side still shows an illustration, that side leaves
    /// first and the entry is replayed. Otherwise IllustTalkInnerRator runs after the box fades
    /// out, after a new box fades in, or at once when there is no box.
    /// </summary>
    IEnumerator IllustTalkRator(ScenarioMakerInfo makerInfo, bool isBasicBgEffectOn = true)
    {
		UISprite targetSprite = null;
		UISprite otherSprite = null;
		if (makerInfo.talkerPosKind == 0)
		{
			targetSprite = illustLeft;
			otherSprite = illustRight;
		}
		else
		{
			targetSprite = illustRight;
			otherSprite = illustLeft;
		}
		
		if (isBasicBgEffectOn)
		{
			if (makerInfo.isBgOutEffect)
			{
				if (bgSprite1 != null) 
					StartCoroutine(TargetFadeInRator(bgSprite1.GetComponent<UIWidget>(), 0.0f, 0, 0.3f, 1.0f));
				if (bgSprite2 != null) 
					StartCoroutine(TargetFadeInRator(bgSprite2.GetComponent<UIWidget>(), 0.0f, 0, 0.3f, 1.0f));
			}
			else
			{
                SetBgSpriteInfo(makerInfo.imageBgBundleName, makerInfo.imageBgFileName);
                SetBgSoundInfo(makerInfo.soundBgBundleName, makerInfo.soundBgFileName);
			}
		}

		
		if (otherSprite.atlas != null)
        {
			IEnumerator inRator = IllustTalkInnerComeOutRator(makerInfo);
			if (makerInfo.isBoxOutEffect)
			{
				StartCoroutine(TargetFadeInRator(boxItemSprite.GetComponent<UIWidget>(), 0.0f, 0, 0.0f, 0.3f, inRator));
				StartCoroutine(TargetFadeInRator(boxCoverSprite.GetComponent<UIWidget>(), 0.0f, 0, 0.0f, 0.3f));
			}
			else
			{
				StartCoroutine(inRator);
			}
        }
        else
        {
			IEnumerator inRator = IllustTalkInnerRator(makerInfo, targetSprite);
			if (makerInfo.isBoxOutEffect)
			{
				StartCoroutine(TargetFadeInRator(boxItemSprite.GetComponent<UIWidget>(), 0.0f, 0, 0.0f, 0.3f, inRator));
                StartCoroutine(TargetFadeInRator(boxCoverSprite.GetComponent<UIWidget>(), 0.0f, 0, 0.0f, 0.3f));
			}
			else if (SetBoxImageSpriteInfo(makerInfo.imageBoxBundleName, makerInfo.imageBoxFileName, inRator) == false)
			{
				StartCoroutine(inRator);
			}
        }
        yield return null;
    }
    
    /// <summary>
    /// Sends the side opposite the speaker off screen; IllustTalkerComeOut then replays the entry.
    /// A talkerPosKind other than 0 or 1 starts nothing here.
    /// </summary>
    IEnumerator IllustTalkInnerComeOutRator(ScenarioMakerInfo makerInfo)
    {
        if (makerInfo.talkerPosKind == 0)
        {
            StartCoroutine(IllustTalkerComeOut(1, makerInfo));
        }
        else if (makerInfo.talkerPosKind == 1)
        {
            StartCoroutine(IllustTalkerComeOut(0, makerInfo));
        }
        yield return null;
    }
	
	/// <summary>
	/// Presents the speaker, in one of four cases. Talker 0 is narration: name from the entry only,
	/// text starts, input reopens after 0.3 s and this side's illustration leaves. An empty side
	/// loads and slides in the talker's illustration. The same talker on the same side gets a
	/// pulse. A different talker on an occupied side first slides the old one out.
	/// </summary>
	IEnumerator IllustTalkInnerRator(ScenarioMakerInfo makerInfo, UISprite targetSprite)
	{
		lastTalkerPos = makerInfo.talkerPosKind;

		if (makerInfo.scenarioTalkerNo == 0)
		{
			leftNameLabel.alpha = 1.0f;
			leftNameLabelBg.alpha = 1.0f;
			setCharacterName(string.Empty, makerInfo);
			commentLabel.alpha = 0.0f;
			setCommentTextLabel(makerInfo);
			
			StartCoroutine(PreventTouchFalseRator());
			SetSaveStatus(makerInfo);
			StartCoroutine(IllustTalkerComeOut(makerInfo.talkerPosKind, null));
			
		}
	 	else if (targetSprite.atlas == null)
		{
			Transform targetTransform = targetSprite.cachedTransform;
			
			string targetChaName = null;
			talkerNicDic.TryGetValue(makerInfo.scenarioTalkerNo, out targetChaName);

			leftNameLabel.alpha = 0.0f;
			setCharacterName(targetChaName, makerInfo);
			
			commentLabel.alpha = 0.0f;
			setCommentTextLabel(makerInfo);

			// Each talker has its own atlas bundle, for example talker 1005 uses
			// "IllustBattle_1005_Atlas". When it cannot be loaded, a fixed bundle is used and an
			// error is logged.
			string strCutinBundleName = CommonNew.StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", makerInfo.scenarioTalkerNo).ToString();
			UIAtlas targetAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(strCutinBundleName, strCutinBundleName, true);
			if (targetAtlas != null)
			{
			    targetSprite.atlas = targetAtlas;
		    }
		    else
		    {
				
				string strSaveBundlename = "IllustBattle_1001_Atlas";
                targetAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(strSaveBundlename, strSaveBundlename, true);
                targetSprite.atlas = targetAtlas;
		        Debug.Log(string.Format("{0}{1}{2}", "ERROR!! makerInfo.scenarioTalkerNo ", makerInfo.scenarioTalkerNo, ", None Bundle File!!!"));
		    }
		    
			targetSprite.spriteName = "illust_battle";
            if (targetSprite != null)
            {
                targetSprite.width = 639;
                targetSprite.height = 768;
            }
            float minSize = 1382.0f;
			float sizeTum = 0.0f;
			Vector2 screenSize = SingleInstance<PopupManager>.Instance.ScreenSize;
			// On screens at most 1.5 times wider than tall, the resting position moves 50 toward
			// the speaker's edge: 1024×768 gives 1.33 and an offset of 50, while 1920×1080 gives
			// 1.78 and no offset.
			float rateView = screenSize.x / SingleInstance<PopupManager>.Instance.ScreenSize.y;
			if (rateView <= 1.5f)
				sizeTum = 50.0f;
			
			Vector3 saveOriginLeftPos = new Vector3(-sizeTum, 0.0f, 0.0f);
			Vector3 saveOriginRightPos = new Vector3(sizeTum, 0.0f, 0.0f);
			// The illustration starts 500 units toward its own edge and eases in over 0.6 s with
			// an ease-out sine, fading the name plate in alongside.
			if (makerInfo.talkerPosKind == 0)
			{
				targetTransform.localPosition = new Vector3(-500.0f, 0.0f, 0.0f);
			}
			else
			{
				targetTransform.localPosition = new Vector3(500.0f, 0.0f, 0.0f);
			}

			float lerpTime = 0.6f;
			float currentLerpTime = 0.0f;
			EtcEffectArea(makerInfo);
			while (true)
			{
				bool isFinish = false;
				
				currentLerpTime += Time.unscaledDeltaTime;
				if (currentLerpTime > lerpTime)
				{
					currentLerpTime = lerpTime;
					isFinish = true;
				}
						
				float t = currentLerpTime / lerpTime;
				t = Mathf.Sin(t * Mathf.PI * 0.5f);

				float toAlpha = Mathf.Lerp(0.0f, 1.0f, t);
				if (leftNameLabel.text.Length > 0)
				{
					leftNameLabel.alpha = toAlpha;
					leftNameLabelBg.alpha = toAlpha;
				}
				if (makerInfo.talkerPosKind == 0)
				{
					targetTransform.localPosition = Vector3.Lerp(targetTransform.localPosition, saveOriginLeftPos, t);
				}
				else
				{
					targetTransform.localPosition = Vector3.Lerp(targetTransform.localPosition, saveOriginRightPos, t);
				}
				
				if (targetTransform.localScale.x > 0.0f)
					targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(ilustBasicScale, ilustBasicScale, 1.0f), t);
				else
					targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(-ilustBasicScale, ilustBasicScale, 1.0f), t);
				
				// A tinted sprite is eased from grey to white; a sprite already white is left
				// alone.
				if (targetSprite.color != Color.white)
					targetSprite.color = Color.Lerp(Color.gray, Color.white, t);

				if (isFinish)
				{
					break;
				}
				
				yield return null;
			}
			
			// Input reopens 0.3 s after the slide-in, and the side's talker is recorded for the
			// same-speaker check.
			StartCoroutine(PreventTouchFalseRator());
			SetSaveStatus(makerInfo);
		}
		else if (makerInfo.talkerPosKind == 0 && makerInfo.scenarioTalkerNo == prevLeftTalkerNo
			|| makerInfo.talkerPosKind == 1 && makerInfo.scenarioTalkerNo == prevRightTalkerNo)
		{
			StartCoroutine(SameTalkerEffect(makerInfo));
		}
		else
		{
			StartCoroutine(IllustTalkerComeOut(makerInfo.talkerPosKind, makerInfo));
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Emphasises a repeat speaker. The illustration grows by 0.07 over 0.15 s; at the peak the
	/// emote, shake and new text start, then it shrinks back to ilustBasicScale over 0.15 s and
	/// input reopens. The x sign is kept so a mirrored sprite stays mirrored.
	/// </summary>
	IEnumerator SameTalkerEffect(ScenarioMakerInfo makerInfo)
	{
		UISprite targetSprite = null;
		UISprite otherSprite = null;
		if (makerInfo.talkerPosKind == 0)
		{
			targetSprite = illustLeft;
			otherSprite = illustRight;
		}
		else
		{
			targetSprite = illustRight;
			otherSprite = illustLeft;
		}
		
		Transform targetTransform = targetSprite.transform;
		float lerpTime = 0.15f;
		float currentLerpTime = 0.0f;

		string strChaName = string.Empty;
		talkerNicDic.TryGetValue(makerInfo.scenarioTalkerNo, out strChaName);
		setCharacterName(strChaName, makerInfo);

		float sameTalkerScale = 0.07f;
		while (true)
		{
			bool isFinish = false;
			
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
					
			float t = currentLerpTime / lerpTime;
			t = Mathf.Sin(t * Mathf.PI * 0.5f);
			
			
			if (targetTransform.localScale.x > 0.0f)
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(ilustBasicScale + sameTalkerScale, ilustBasicScale + sameTalkerScale, 1.0f), t);
			else
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(-ilustBasicScale - sameTalkerScale, ilustBasicScale + sameTalkerScale, 1.0f), t);
			
			if (targetSprite.color != Color.white)
				targetSprite.color = Color.Lerp(Color.gray, Color.white, t);

			if (isFinish)
			{
				break;
			}
			
			yield return null;
		}
		EtcEffectArea(makerInfo);
		setCommentTextLabel(makerInfo);

		currentLerpTime = 0.0f;
		Vector3 startToSmallScale = targetTransform.localScale;
		while (true)
		{
			bool isFinish = false;
			
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
					
			float t = currentLerpTime / lerpTime;
			t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
			if (targetTransform.localScale.x > 0.0f)
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(ilustBasicScale, ilustBasicScale, 1.0f), t);
			else
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, new Vector3(-ilustBasicScale, ilustBasicScale, 1.0f), t);

			if (isFinish)
			{
				break;
			}
			yield return null;
		}
		StartCoroutine(PreventTouchFalseRator());
	}
	
	/// <summary>
	/// Lowers isPreventTouch after delay seconds of unscaled time, 0.3 by default, which also
	/// restarts the next marker.
	/// </summary>
	IEnumerator PreventTouchFalseRator(float delay = 0.3f)
	{
		float timer = 0f;
		while (true)
		{
			timer += Time.unscaledDeltaTime;
			if (timer > delay)
			{
				break;
			}
			
			yield return null;
		}

		isPreventTouch = false;
	}
	
	/// <summary>
	/// Adds a blank entry after the current one and makes it current, stamping the scenario numbers
	/// on it. From entry 1 of 3, nowTalkCount becomes 2, the entry goes in at index 1, and the
	/// later entries' talk counts rise by one to 3 and 4.
	/// </summary>
	public void MakeNextTalk()
	{
        nowTalkCount++;
		makerInfo = new ScenarioMakerInfo();
		makerInfo.scenarioTalkCount = nowTalkCount;
		makerInfo.scenarioNo = scenarioNo;
		makerInfo.scenarioStep = scenarioStep;
		
		if (nowTalkCount == scenarioMakerList.Count)
		{
			scenarioMakerList.Add(makerInfo);
		}
		else
		{
			scenarioMakerList.Insert(nowTalkCount - 1, makerInfo);
			for (int i = nowTalkCount; i < scenarioMakerList.Count; i++)
			{
				int nowCount = scenarioMakerList[i].scenarioTalkCount;
				nowCount++;
				scenarioMakerList[i].scenarioTalkCount = nowCount;
			}
		}
	}
	
	/// <summary>
	/// Writes the scenario back as JSON built by hand, with every value quoted as a string.
	/// Booleans appear as C# "True" or "False", which JsonParseScenarioInfo reads back by looking
	/// for "True". Newlines in comments are turned back into the two-character sequence
	/// backslash-n. Tutorials and scenarios go to different files under Application.dataPath, named
	/// by their numbers.
	/// </summary>
	public void InfoParseToJson()
	{
		StringBuilder strBulid = CommonNew.StrBuilder;
		strBulid.Append("{");
		strBulid.AppendFormat("\"scenario_no\":\"{0}\",", scenarioNo);
		strBulid.AppendFormat("\"scenario_step\":\"{0}\",", scenarioStep);
		if (tutorialTalkNo != 0)
			strBulid.AppendFormat("\"tutorial_talk_no\":\"{0}\",", tutorialTalkNo);
		strBulid.AppendFormat("\"scenario_title\":\"{0}\",", scenarioTitle);

        strBulid.AppendFormat("\"scenario_finish_title\":\"{0}\",", scenarioFinishTitle);
        strBulid.AppendFormat("\"scenario_finish_extra\":\"{0}\",", scenarioFinishExtra);
        strBulid.AppendFormat("\"scenario_start_sound_bg_bundle\":\"{0}\",", scenarioStartSoundBgBundle);
		strBulid.AppendFormat("\"scenario_start_sound_bg_file\":\"{0}\",", scenarioStartSoundBgFile);
		strBulid.AppendFormat("\"scenario_start_image_bg_bundle\":\"{0}\",", scenarioStartImageBgBundle);
		strBulid.AppendFormat("\"scenario_start_image_bg_file\":\"{0}\",", scenarioStartImageBgFile);
		strBulid.AppendFormat("\"scenario_start_image_box_bundle\":\"{0}\",", scenarioStartImageBoxBundle);
		strBulid.AppendFormat("\"scenario_start_image_box_file\":\"{0}\",", scenarioStartImageBoxFile);
		strBulid.Append("\"talk_data\":[");
		for (int i = 0; i < scenarioMakerList.Count; i++)
		{
			ScenarioMakerInfo info = scenarioMakerList[i];
			strBulid.Append("{");
			strBulid.AppendFormat("\"talker_no\":\"{0}\",", info.scenarioTalkerNo);
			strBulid.AppendFormat("\"talker_name\":\"{0}\",", info.scenarioTalkerName);
			info.textComment = info.textComment.Replace(System.Environment.NewLine, "\\n");
			strBulid.AppendFormat("\"comment\":\"{0}\",", info.textComment != null ? info.textComment : "\"None Comment\"");
			strBulid.AppendFormat("\"emotion\":\"{0}\",", info.talkerEmotion);
			strBulid.AppendFormat("\"pos\":\"{0}\",", info.talkerPosKind);
			strBulid.AppendFormat("\"shake\":\"{0}\",", info.isShakeEffect);
			strBulid.AppendFormat("\"out\":\"{0}\",", info.isOutEffect);
			strBulid.AppendFormat("\"bg_out\":\"{0}\",", info.isBgOutEffect);
			strBulid.AppendFormat("\"box_out\":\"{0}\",", info.isBoxOutEffect);
			strBulid.AppendFormat("\"image_bg_bundle\":\"{0}\",", info.imageBgBundleName);
			strBulid.AppendFormat("\"image_bg_file\":\"{0}\",", info.imageBgFileName);
			strBulid.AppendFormat("\"sound_bg_bundle\":\"{0}\",", info.soundBgBundleName);
			strBulid.AppendFormat("\"sound_bg_file\":\"{0}\",", info.soundBgFileName);
			strBulid.AppendFormat("\"image_box_bundle\":\"{0}\",", info.imageBoxBundleName);
			strBulid.AppendFormat("\"image_box_file\":\"{0}\"", info.imageBoxFileName);
			strBulid.Append("}");
            if (i != scenarioMakerList.Count - 1)
                strBulid.Append(",");
		}
		strBulid.Append("]");
		strBulid.Append("}");
		
		string strSavePath = string.Empty;
        if (tutorialTalkNo != 0)
			strSavePath = System.IO.Path.Combine(Application.dataPath, CommonNew.StrBuilder1.AppendFormat("Resource_Bundle/String/kr/Tutorial_kr/Tutorial_{0}_{1}_{2}.txt", scenarioNo, scenarioStep, tutorialTalkNo).ToString());
		else
			strSavePath = System.IO.Path.Combine(Application.dataPath, CommonNew.StrBuilder1.AppendFormat("Resource_Bundle/String/kr/Scenario_kr/Scenario_{0}_{1}.txt", scenarioNo, scenarioStep).ToString());
		
        // Deleting first matters because File.OpenWrite does not truncate, so a shorter text would
        // otherwise leave the old file's tail behind.
        if (File.Exists(strSavePath))
        {
            File.Delete(strSavePath);
        }
 
        FileStream fileStream = File.OpenWrite(strSavePath);
        fileStream.Flush();
        fileStream.Position = 0;
        System.IO.StreamWriter streamWriter = new StreamWriter(fileStream);
		streamWriter.Write(strBulid.ToString());
        streamWriter.Close();
        fileStream.Close();
	}
	
	/// <summary>
	/// Fills the scenario from parsed JSON. Numbers and asset names come from the JSON; since
	/// localizingOn is true, titles, names and comments come from LocaleManager keys built from
	/// prefix. With prefix "3_2", entry 0 uses "3_2_talker_name_0" and "3_2_0". talk_data must have
	/// at least one entry, because scenarioMakerList[0] is read at the end.
	/// </summary>
	void JsonParseScenarioInfo(JSONNode jsonNode, string type, string prefix)
	{
		scenarioNo = jsonNode["scenario_no"].AsInt;
		scenarioStep = jsonNode["scenario_step"].AsInt;
		if (jsonNode["tutorial_talk_no"] != null)
			tutorialTalkNo = jsonNode["tutorial_talk_no"].AsInt;

        bool localizingOn = true;
		scenarioTitle = localizingOn == false ? jsonNode["scenario_title"].Value : MonoSingleInstance<LocaleManager>.Instance.getText(type, prefix + "_scenario_title");
		
        scenarioFinishTitle = localizingOn == false ? jsonNode["scenario_finish_title"].Value : MonoSingleInstance<LocaleManager>.Instance.getText(type, prefix + "_scenario_finish_title");
        scenarioFinishExtra = localizingOn == false ? jsonNode["scenario_finish_extra"].Value : MonoSingleInstance<LocaleManager>.Instance.getText(type, prefix + "_scenario_finish_extra");


        // A non-empty extra title arms the second closing card that FinishEffectRator plays once.
        if (!string.IsNullOrEmpty(scenarioFinishExtra))
        {
            isScenarioFinishExtraShouldPlay = true;
        }
        else
        {
            isScenarioFinishExtraShouldPlay = false;
        }

        scenarioStartSoundBgBundle = (string)jsonNode["scenario_start_sound_bg_bundle"];
		scenarioStartSoundBgFile = (string)jsonNode["scenario_start_sound_bg_file"];
		scenarioStartImageBgBundle = (string)jsonNode["scenario_start_image_bg_bundle"];
		scenarioStartImageBgFile = (string)jsonNode["scenario_start_image_bg_file"];
		scenarioStartImageBoxBundle = (string)jsonNode["scenario_start_image_box_bundle"];
		scenarioStartImageBoxFile = (string)jsonNode["scenario_start_image_box_file"];
		
		JSONNode talkData = jsonNode["talk_data"];

		int talkDataCount = talkData.Count;
		for (int i = 0; i < talkDataCount; i++)
		{
			int talkCount = i + 1;
			int talkerNo = talkData[i]["talker_no"].AsInt;
			string talkerName = string.Empty;
			string comment = string.Empty;

			talkerName = localizingOn == false ? talkData[i]["talker_name"].Value : MonoSingleInstance<LocaleManager>.Instance.getText(type, prefix + "_talker_name_" + i);
			comment = localizingOn == false ? talkData[i]["comment"].Value : MonoSingleInstance<LocaleManager>.Instance.getText(type, prefix + "_" + i);
			
			int emotion = talkData[i]["emotion"].AsInt;
			int pos = talkData[i]["pos"].AsInt;
			// A flag counts as set when the node's text contains "True", matching what
			// InfoParseToJson writes.
			bool isShake = ((talkData[i]["shake"].ToString().Contains("True")) ? true : false);
			bool isOut = ((talkData[i]["out"].ToString().Contains("True")) ? true : false);
			bool isBgOut = ((talkData[i]["bg_out"].ToString().Contains("True")) ? true : false);		
			bool isBoxOut = ((talkData[i]["box_out"].ToString().Contains("True")) ? true : false);
			string imageBgBundle = (string)talkData[i]["image_bg_bundle"];
			string imageBgFile = (string)talkData[i]["image_bg_file"];
			string soundBgBundle = (string)talkData[i]["sound_bg_bundle"];
			string soundBgFile = (string)talkData[i]["sound_bg_file"];
            string imageBoxBundle = (string)talkData[i]["image_box_bundle"];
			string imageBoxFile = (string)talkData[i]["image_box_file"];
			
			
			ScenarioMakerInfo info = new ScenarioMakerInfo();
			
			info.scenarioNo = scenarioNo;
			info.scenarioStep = scenarioStep;
			info.tutorialtalkNo = tutorialTalkNo;
			info.scenarioTalkCount = talkCount;
			info.scenarioTalkerNo = talkerNo;
			info.scenarioTalkerName = talkerName;
			info.talkerEmotion = emotion;
			info.talkerPosKind = pos;			
			info.isShakeEffect = isShake;
			info.isOutEffect = isOut;
			info.isBgOutEffect = isBgOut;		
			info.isBoxOutEffect = isBoxOut;	
			info.textComment = comment;
			info.imageBgBundleName = imageBgBundle;
			info.imageBgFileName = imageBgFile;
			info.soundBgBundleName = soundBgBundle;
			info.soundBgFileName = soundBgFile;
            info.imageBoxBundleName = imageBoxBundle;
			info.imageBoxFileName = imageBoxFile;

			info.scenarioMaker = this;
			
			scenarioMakerList.Add(info);
		}
		
		makerInfo = scenarioMakerList[0];
	}
	
	/// <summary>
	/// Starts a scenario by moving nowTalkCount to the first talk. With JSON it parses the whole
	/// list; without it, it appends one blank entry for authoring.
	/// </summary>
	public void JsonScenarioInfo(JSONNode jsonNode = null, string type = null, string prefix = null)
	{
		nowTalkCount++;
		isMakeStartTalk = true;

		if (jsonNode != null)
		{
			JsonParseScenarioInfo(jsonNode, type, prefix);
		}
		else
		{
			makerInfo = new ScenarioMakerInfo();
			makerInfo.scenarioTalkCount = nowTalkCount;
			makerInfo.scenarioNo = scenarioNo;
			makerInfo.scenarioStep = scenarioStep;
			makerInfo.tutorialtalkNo = tutorialTalkNo;
			scenarioMakerList.Add(makerInfo);
		}
	}
	
	/// <summary>
	/// Moves to the next entry; at the last entry it does nothing.
	/// </summary>
	public void NextTalkInfoMaker()
	{
		if (nowTalkCount + 1 > scenarioMakerList.Count)
			return;
		nowTalkCount++;
		makerInfo = scenarioMakerList[nowTalkCount - 1];
	}
	
	/// <summary>
	/// Moves to the previous entry; at the first entry or with an empty list it does nothing.
	/// </summary>
	public void PrevTalkInfoMaker()
	{
		if (scenarioMakerList.Count == 0 || nowTalkCount <= 1)
			return;
		nowTalkCount--;
		makerInfo = scenarioMakerList[nowTalkCount - 1];
	}
	
	/// <summary>
	/// Deletes the current entry, renumbers the later ones and selects a neighbour. From entry 3 of
	/// 4, index 2 is removed and the old entry 2 becomes current with nowTalkCount 2. Removing
	/// entry 1 makes the next entry the new first. With one entry or none, everything is reset.
	/// </summary>
	public void RemoveNowMaker()
	{
		if (scenarioMakerList.Count >= 2)
		{
			if (nowTalkCount > 1)
			{
				nowTalkCount--;
				scenarioMakerList.RemoveAt(nowTalkCount);
				for (int i = nowTalkCount; i < scenarioMakerList.Count; i++)
				{
					int nowCount = scenarioMakerList[i].scenarioTalkCount;
					nowCount--;
					scenarioMakerList[i].scenarioTalkCount = nowCount;
				}
				nowTalkCount--;
				makerInfo = scenarioMakerList[nowTalkCount];
				nowTalkCount++;
			}
			else
			{
				scenarioMakerList.RemoveAt(nowTalkCount - 1);
				for (int i = 0; i < scenarioMakerList.Count; i++)
				{
					scenarioMakerList[i].scenarioTalkCount--;
				}
				makerInfo = scenarioMakerList[nowTalkCount - 1];
			}
		}
		else
		{
			RemoveAllMaker();
			return;
		}
	}
	
	/// <summary>
	/// Clears the whole scenario back to the empty state that JsonScenarioInfo expects, fading the
	/// dialogue frame out if it was shown.
	/// </summary>
	public void RemoveAllMaker()
	{
		isBasicUiStatus = false;
		isScenarioStartEvent = false;
		isMakeStartTalk = false;

		scenarioMakerList.Clear();
		makerInfo = new ScenarioMakerInfo();
		scenarioNo = 0;
		scenarioStep = 0;
		tutorialTalkNo = 0;
		nowTalkCount = 0;

		initDatas();
	}
	
    /// <summary>
    /// Plays per-entry extras. A shake starts after 0.2 s. A non-zero emotion plays the Spine
    /// animation "{emotion}_L" or "{emotion}_R" (emotion 3 on the left gives "3_L"), placed at
    /// (450, 500) for the left speaker or (-450, 500) for the right, drawn one sorting order above
    /// the panel, at 0.8 speed.
    /// </summary>
    void EtcEffectArea(ScenarioMakerInfo info)
    {
        if (info.isShakeEffect)
        {
			StartCoroutine(shakeEffect(0.2f));
            
        }

		
        if (info.talkerEmotion != 0)
        {
			SkeletonAnimation character = null;
			string save_state = string.Empty;
			Vector3 toPos = new Vector3(0, 0, 0);
			if (info.talkerPosKind == 0)
			{
				character = emoticonSkeletonLeft;
				save_state = CommonNew.StrBuilder.AppendFormat("{0}_{1}", info.talkerEmotion, "L").ToString();
				toPos = new Vector3(450, 500, 0);
			}
			else
			{
				character = emoticonSkeletonRight;
				save_state = CommonNew.StrBuilder.AppendFormat("{0}_{1}", info.talkerEmotion, "R").ToString();
				toPos = new Vector3(-450, 500, 0);
			}
            character.cachedGameObject.SetActive(true);
            character.cachedTransform.localPosition = toPos;
            
			character.cachedRenderer.sortingOrder = scenarioMakerPanel.sortingOrder + 1;
            character.state.SetAnimation(0, save_state, false);
            character.customTimeScale = 0.8f;
        }
    }
	
	void OutEffectArea(ScenarioMakerInfo info)
	{
		if (info.isOutEffect)
		{
		}
	}
	
	/// <summary>
	/// Waits delay seconds of unscaled time, then shakes both illustration areas.
	/// </summary>
	IEnumerator shakeEffect(float delay)
	{
		float timer = 0.0f;
		while (true)
		{
			timer += Time.unscaledDeltaTime;
			
			if (timer > delay)
			{
				break;
			}
			
			yield return null;
        }
		illustAreaLeftShake.setShake(0.5f, 10, false);
		illustAreaRightShake.setShake(0.5f, 10, false);
	}
	
	/// <summary>
	/// Advances the talk. At the last entry it builds the finish routine; otherwise it selects the
	/// next entry and plays it. Outside tutorials and the maker scene, the finish routine is handed
	/// to ScenarioManager.CheckScenarioCharacterEvent to run; otherwise it starts here.
	/// </summary>
	public void SetClickNext()
	{
		if (isFinishTalkEvent)
			return;

        if (nowTalkCount == scenarioMakerList.Count)
        {
			IEnumerator rator = FinishTalkEvent();
			if (tutorialTalkNo == 0 && Application.loadedLevelName.CompareTo(makerSceneName) != 0)
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioCharacterEvent(scenarioNo, scenarioStep, nowTalkCount, "finish", null, rator);
			else
				StartCoroutine(rator);
		}
        else
        {
            NextTalkInfoMaker();
            PlayTalk();
        }
	}
	
	void FinishContinue()
	{
		IEnumerator rator = FinishTalkEvent();
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioCharacterEvent(scenarioNo, scenarioStep, nowTalkCount, "finish", null, rator);
	}
	
	/// <summary>
	/// Closes input and plays the talk at nowTalkCount, using the same ScenarioManager hand-off
	/// rule as SetClickNext.
	/// </summary>
	public void PlayTalk()
	{
		isPreventTouch = true;
		IEnumerator rator = PlayTalkExecute();
		if (tutorialTalkNo == 0 && Application.loadedLevelName.CompareTo(makerSceneName) != 0)
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioCharacterEvent(scenarioNo, scenarioStep, nowTalkCount, "talk", null, rator);
		else
		    StartCoroutine(rator);
	}
	
	void NextContinue()
	{
		IEnumerator rator = PlayTalkExecute();
	}

	AudioClip textEffect;

    /// <summary>
    /// Handles the popup's buttons by object name. During the finish nothing responds, and a tap
    /// while text is typing only completes the line. The screen advances only with auto-play off
    /// and input open. Auto toggles auto-play and advances at once when turned on with input open.
    /// Pass, when input is open, ends the scenario at once, telling any running character event to
    /// finish.
    /// </summary>
    public void ClickButton(GameObject obj)
    {
		if (isFinishTalkEvent)
			return;
		
		if (isTextUpdating)
		{
            setCommentTextComplete();
            return;
		}
		
		switch (obj.name)
		{
		case "ScreenButton":
			if (isAutoPlay == false && isPreventTouch == false)
			{
				if (scenarioDelegate != null)
				{
					scenarioDelegate(makerInfo);
				}
				else
					SetClickNext();
			}
			break;
		case "AutoButton":	
            if (isAutoPlay)
            {
                nextMarker.alpha = 0.0f;
                isAutoPlay = false;
                autoButtonSprite.spriteName = "autoplay_icon_off";
                autoButtonLebel.color = new Color(155.0f / 255.0f, 155.0f / 255.0f, 155.0f / 255.0f);
            }
            else
            {
                isAutoPlay = true;
                autoButtonSprite.spriteName = "autoplay_icon_on";
                autoButtonLebel.color = new Color(226.0f / 255.0f, 191.0f / 255.0f, 123.0f / 255.0f);
                if (isPreventTouch == false)
                    SetClickNext();
			}
			break;
		case "PassButton":
			if (isPreventTouch == true)
				return;
			
			autoButtonLebel.color = new Color(226.0f / 255.0f, 191.0f / 255.0f, 123.0f / 255.0f);
			if (MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent != null)
				MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent.SetScenarioFinish();
			StartCoroutine(FinishTalkEvent());
			break;
		default:
			break;
		}
    }
	
	/// <summary>
	/// Begins the ending. It stops auto-play, marks the finish so input is ignored, and closes
	/// input outside maker mode. With a finish title it hides the talk view and shows the closing
	/// card, which leads to FinishEffectRator; otherwise it calls FinishEffectRator directly.
	/// Background volume is restored to full either way.
	/// </summary>
	IEnumerator FinishTalkEvent()
	{
		isAutoPlay = false;
		autoButtonSprite.spriteName = "autoplay_icon_off";
		autoButtonLebel.color = new Color(155.0f / 255.0f, 155.0f / 255.0f, 155.0f / 255.0f);
		isFinishTalkEvent = true;
		
		if (isScenarioMakerMode == false)
		    isPreventTouch = true;
		
		if (!string.IsNullOrEmpty(scenarioFinishTitle))
        {
			SetScenarioTalkViewControl(false);
			
			if (isScenarioFinishExtraShouldPlay)
            {
				StartCoroutine(StartEventRator(false, scenarioFinishTitle));
			}
            else
            {
				StartCoroutine(StartEventRator(false, scenarioFinishTitle));
            }
        }
        else
        {
            if (isScenarioMakerMode == false)
                StartCoroutine(FinishEffectRator());        
        }

		SingleInstance<SoundManager>.Instance.SetBgVolumeControl(1.0f);
		yield return null;
	}
	
	/// <summary>
	/// Ends the scenario. If an extra title is still armed, it shows that card with no chapter line
	/// at half duration, disarms it and returns; the card calls back here, and the second pass
	/// continues. Without a finish title it hides the frame and illustrations. It then invokes
	/// FinishCallback and restores earlier music if this popup changed it.
	/// </summary>
	IEnumerator FinishEffectRator()
	{
        if (!string.IsNullOrEmpty(scenarioFinishExtra) && isScenarioFinishExtraShouldPlay)
        {
            StartCoroutine(StartEventRator(false, scenarioFinishExtra, false, 0.5f));
            isScenarioFinishExtraShouldPlay = false;
            yield break;
        }

        if (string.IsNullOrEmpty(scenarioFinishTitle))
        {
	        isBasicUiStatus = false;
            StartCoroutine(TargetFadeInRator(illustLeft.GetComponent<UIWidget>(), 0.0f, 0, 0.0f, 0.3f));
            StartCoroutine(TargetFadeInRator(illustRight.GetComponent<UIWidget>(), 0.0f, 0, 0.0f, 0.3f));
		}
		
		if (FinishCallback != null)
			FinishCallback.Invoke();

        if (isRecoverBgSound)
        {
            isRecoverBgSound = false;
            SingleInstance<SoundManager>.Instance.RecoverBgSound();
        }
        yield return null;
	}
	
	/// <summary>
	/// Fades the whole panel in over 0.15 s or out over 0.3 s, after a 0.4 s wait. It always closes
	/// input, and with isOn and isAutoNextTalk it advances immediately, without waiting for the
	/// fade.
	/// </summary>
	public void SetScenarioViewControl(bool isOn, bool isAutoNextTalk = false)
	{
		isPreventTouch = true;
		
        if (isOn)
        {
            StartCoroutine(ViewAlphaControl(1.0f, 0.15f));
        }
        else
        {
            StartCoroutine(ViewAlphaControl(0.0f, 0.3f));
        }
		
        if (isOn)
        {
            if (isAutoNextTalk)
                SetClickNext();
        }
	}
	
	/// <summary>
	/// Fades the name plate, name, comment and the current speaker's illustration in or out over
	/// 0.2 s, each after a 0.4 s wait.
	/// </summary>
	public void SetScenarioTalkViewControl(bool isOn)
	{
		StartCoroutine(ViewAlphaControl(leftNameLabelBg, isOn, 0.2f));
		StartCoroutine(ViewAlphaControl(leftNameLabel, isOn, 0.2f));
		StartCoroutine(ViewAlphaControl(commentLabel, isOn, 0.2f));
		
		UISprite targetSprite = null;
		if (makerInfo.talkerPosKind == 0)
		{
			targetSprite = illustLeft;
		}
		else
		{
			targetSprite = illustRight;
		}
		
		if (isOn && lastTalkerPos != makerInfo.talkerPosKind)
		{
			StartCoroutine(ViewAlphaControl(targetSprite, isOn, 0.2f));
		}
		else
		{
			StartCoroutine(ViewAlphaControl(targetSprite, isOn, 0.2f));
		}
	}

	/// <summary>
	/// Waits 0.4 s of scaled time, then fades linearly from the widget's current alpha to 1 or 0
	/// over duration, setting the final value exactly.
	/// </summary>
	IEnumerator ViewAlphaControl(UIWidget targetWiget, bool isOn, float duration)
	{
		float lerpTime = duration;
		float currentLerpTime = 0.0f;
		
		float startValue = targetWiget.alpha;
		float endValue = 1.0f;
		if (isOn == false)
			endValue = 0.0f;

		yield return new WaitForSeconds(0.4f);
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
					
			float t = currentLerpTime / lerpTime;
				
			targetWiget.alpha = Mathf.Lerp(startValue, endValue, t);
			if (isFinish)
			{
				targetWiget.alpha = endValue;
				break;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Same linear fade as above, applied to the whole panel's alpha toward toValue.
	/// </summary>
	IEnumerator ViewAlphaControl(float toValue, float duration)
	{
		float lerpTime = duration;
		float currentLerpTime = 0.0f;
		
		float startValue = scenarioMakerPanel.alpha;
		float endValue = toValue;

		yield return new WaitForSeconds(0.4f);
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
					
			float t = currentLerpTime / lerpTime;
				
			scenarioMakerPanel.alpha = Mathf.Lerp(startValue, endValue, t);
			if (isFinish)
			{
				scenarioMakerPanel.alpha = endValue;
				break;
			}
			
			yield return null;
		}
	}
}
