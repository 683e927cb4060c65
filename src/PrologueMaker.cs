/*
 * Runs a narrated prologue as a chain of numbered scenes, each a coroutine that plays a child
 * scene animation, reveals localized lines through a string resister bound to the main label, and
 * plays matching voice clips. Awake loads the 61 voice clips and their texts, Start launches scene
 * 1, and Update advances the resister's typing every frame. Each scene ends by fading a black
 * cover in, whose completion callback jumps to the scene number stored in m_iNextStoryIndex. The
 * last scene either loops back to scene 1 or exits, depending on the download state and whether
 * the tooltip is on. Download progress, skipping and teardown run alongside, sharing storyStatus,
 * voiceCount and a pool of reusable label and sprite objects.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Common;

public class PrologueMaker : Common_Cached
{
	/// <summary>
	/// Created in Awake around m_MainLabel. Update ticks it every frame and PassTexting forwards
	/// skips to it, so the main label's text is driven through it rather than set directly.
	/// </summary>
	private StringResister m_strResister = null;

	[HideInInspector]
	public UIPanel prologueCoverPanel;

	[HideInInspector]
	public PrologueObj prologueCoverSprite;

    [HideInInspector]
    public PrologueObj ResourceStatusLabel;

	public PrologueObj prologueInnerCoverSprite;

	[HideInInspector]
	public GameObject	PassButton;

	[HideInInspector]
	public GameObject LabelArea;

	[HideInInspector]
	public GameObject SpriteArea;

	
	/// <summary>
	/// Invoked once by PrologueFinish just before the enclosing popup is removed. May be left null.
	/// </summary>
	public Action ExitCallback;

	/// <summary>
	/// Polled every frame by CheckIsOnExit. Returning true ends that wait, and a null delegate ends
	/// it at once.
	/// </summary>
	public Check CheckOnExitButton;

    public Transform LabelCoverTr;

    /// <summary>
    /// Holds the running lightning coroutine so setShakeWithLightning and SkipAll can stop that
    /// exact instance.
    /// </summary>
    IEnumerator lightRator;

	ShakeScript lightShakeScript;

	[HideInInspector]
	public Intro_Animation gIntroAnimation;

	/// <summary>
	/// Pool of label and sprite objects. It is created in Start, so GetAblePrologueObj and
	/// ClearPrologueObjs must not run before Start.
	/// </summary>
	List<PrologueObj> prologueObjList;
	List<string> commentList;

	private int prologueReplayCount;

	private string userNo;

	public int storyStatus;

	ShakeScript shake;

	bool isTextingStatus;

	bool isTalkStatus;

	/// <summary>
	/// Each entry lists the clip numbers, comma-separated, that one VoiceTalkRator run plays in
	/// sequence. Entries are consumed in order through voiceCount.
	/// </summary>
	private List<string> voiceDataList;

	public AudioSource voiceAudioSource;

	int delayTimerCount;

	int voiceCount;

	/// <summary>
	/// Maps "commentN" to the clip loaded from Sound/Prologue/commentN, for N from 1 to 61.
	/// </summary>
	Dictionary<string,AudioClip> voiceDic;

    public GameObject mGoBtnExit;

	private bool m_bRestChecker = false;

	private int m_iCurIndexOfStr = 0;
	public float fTimeRestCheck = 0.6f;
    public float fTimeChecker = 0.07f;

    CommonStruct.TimeChecker textTimeChecker = new CommonStruct.TimeChecker( 0.07f );
    CommonStruct.TimeChecker textRestChekcer = new CommonStruct.TimeChecker( 0.6f );

    /// <summary>
    /// The scene to jump to when the current scene's closing fade finishes. Every scene case
    /// overwrites it, so NextCallBack follows this chain rather than storyStatus + 1.
    /// </summary>
    public int m_iNextStoryIndex = -1;
    private float m_fVolume = 1.0f;
    /// <summary>
    /// Pause in seconds inserted between groups of lines in most scenes.
    /// </summary>
    private float m_fTimeMustRest = 0.4f;

    /// <summary>
    /// The scene number that ends the chain. Reaching it sends NextCallBack into its loop-or-exit
    /// branch, and it is the upper bound checked by NextStory and OnClickPassButton.
    /// </summary>
    private int iLastStoryIndex = 11;

    /// <summary>
    /// Filled in Awake from child PrologueScene components, including inactive ones. Scene N plays
    /// element N-1.
    /// </summary>
    BetterList<PrologueScene> m_PrologueSceneList = null;

    public SkipMarker c_SkipMarker = null;

    /// <summary>
    /// While true, Update lowers the background music volume each frame until it reaches zero.
    /// </summary>
    bool m_bStartSoundOut = false;

	void Awake()
	{
		// The voice lookup tables are built here, before Start launches the first scene, because
		// VoiceTalkRator reads them as soon as scene 1 begins.
		voiceDataList = new List<string>();

		voiceDic = new Dictionary<string, AudioClip>();

        mGoBtnExit.SetActive(false);

        // Each scene learns its position in child order, and that position is what StoryNext
        // indexes with status-1.
        var _prologueSceneList = GetComponentsInChildren<PrologueScene>( true );
        m_PrologueSceneList = new BetterList<PrologueScene>(_prologueSceneList);
        for( int i=0; i<m_PrologueSceneList.size; i++ )
        {
            m_PrologueSceneList[i].SetIndex( i );
        }

		// Adds an entry for every N even if the asset is missing, since Resources.Load then yields
		// null and the null clip is stored under the key.
		for(int _i = 1; _i <= 61; _i++)
		{
			string pathStr = "Sound/Prologue/comment" + _i;
			AudioClip newClip = Resources.Load(pathStr,typeof(AudioClip)) as AudioClip;

			voiceDic.Add("comment" + _i , newClip);
		}

		if(voiceDic.Count > 0)
		{
		    // The 34 groups cover clips 1 to 61 in ascending order. For example, group 0 plays
		    // comment1 through comment4 one after another.
		    voiceDataList.Add( "1,2,3,4" );
            voiceDataList.Add( "5,6,7" );
            voiceDataList.Add( "8,9,10" );
            voiceDataList.Add( "11" );
            voiceDataList.Add( "12,13" );
            voiceDataList.Add( "14,15,16,17" );
            voiceDataList.Add( "18,19" );
            voiceDataList.Add( "20" );
            voiceDataList.Add( "21,22" );
            voiceDataList.Add( "23,24" );
            voiceDataList.Add( "25,26" );
            voiceDataList.Add( "27,28" );
            voiceDataList.Add( "29" );
            voiceDataList.Add( "30" );
            voiceDataList.Add( "31,32" );
            voiceDataList.Add( "33" );
            voiceDataList.Add( "34,35" );
            voiceDataList.Add( "36" );
            voiceDataList.Add( "37,38,39" );
            voiceDataList.Add( "40,41,42" );
            voiceDataList.Add( "43,44" );
            voiceDataList.Add( "45,46" );
            voiceDataList.Add( "47,48" );
            voiceDataList.Add( "49" );
            voiceDataList.Add( "50" );
            voiceDataList.Add( "51" );
            voiceDataList.Add( "52" );
            voiceDataList.Add( "53" );
            voiceDataList.Add( "54" );
            voiceDataList.Add( "55" );
            voiceDataList.Add( "56,57" );
            voiceDataList.Add( "58,59" );
            voiceDataList.Add( "60" );
            voiceDataList.Add( "61" );
        }

		// commentList[k] holds the localized text for key "comment" + (k+1), so line number 1
		// reads index 0. Every SetMoveOnLebel and SetLabel call relies on this offset.
		commentList = new List<string>();

        for(int _i = 1; _i <= 61; _i++)
        {
            string str = "comment" + _i;

            string _s = SingleInstance<StringManager>.Instance.getPrologueString( str );

            commentList.Add(_s);
        }

        // m_MainLabel must already be assigned in the inspector, because the resister is bound to
        // it here.
        m_strResister = new StringResister(m_MainLabel, this );
	}
	

	void Start()
	{
		ResourceStatusLabel.ThisLabel.pivot = UIWidget.Pivot.TopLeft;

		// Draws the prologue panel one step above the popup manager's current depth so it sits on
		// top of existing popups.
		prologueCoverPanel.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 1;
		
		prologueObjList = new List<PrologueObj>();

		// Scene numbering starts at 1. StoryNext subtracts one to index m_PrologueSceneList.
		storyStatus = 1;

		SetNextStory(storyStatus);
	}

    void Update()
    {
        // The resister is advanced by frame time here, so typing stops whenever this component is
        // disabled.
        m_strResister.Update( Time.deltaTime );

        if( m_bStartSoundOut )
        {
            // Lowers volume by 0.3 per second, so a full fade from 1.0 takes about 3.3 seconds.
            // The value is clamped at 0 and the fade flag is cleared once it gets there.
            m_fVolume -= 0.3f*Time.deltaTime;
            if( m_fVolume <= 0.0f )
            {
                m_bStartSoundOut = false;
                m_fVolume = 0.0f;
            }

            SingleInstance<SoundManager>.Instance.SetBgVolumeControl( m_fVolume );
        }
        else
        {
            // Resets only the local value for the next fade. The sound manager's volume is not
            // pushed back here.
            m_fVolume = 1.0f;
        }



    }

    /// <summary>
    /// Waits frame by frame until the exit-check delegate reports true, and finishes at once when
    /// no delegate is set.
    /// </summary>
    IEnumerator CheckIsOnExit()
    {
        while(true)
        {
            if(CheckOnExitButton != null)
            {
                if(CheckOnExitButton())
                {
                    break;
                }

                yield return null;
            }
            else
                break;
        }
    }

    /// <summary>
    /// Plays the next voice group and holds isTalkStatus true until its last clip ends, so scenes
    /// can wait on isTalkStatus for the narration to finish.
    /// </summary>
    IEnumerator VoiceTalkRator()
    {
        isTalkStatus = true;

        string strFile = string.Empty;

        if(voiceCount < voiceDataList.Count )
        {
            // voiceCount is reset in scenes 1 and 8; stepping scenes out of order can move it past
            // the 34 entries, and then no voice plays.
            string[] strVoice = voiceDataList[voiceCount].Split(',');

            for( int i = 0 ; i < strVoice.Length ; ++i )
            {
                // Polls every 0.2 seconds so each clip in the group starts only after the previous
                // one on the same source has stopped.
                while(voiceAudioSource.isPlaying == true)
                {
                    yield return new WaitForSeconds(0.2f);
                }

                strFile = "comment" + strVoice[i];
                SingleInstance<SoundManager>.Instance.playEffect(voiceDic[strFile],false,1.0f,voiceAudioSource);
            }

            // Waits for the last clip to end before counting the group as done.
            while(voiceAudioSource.isPlaying == true)
            {
                yield return null;
            }

            // Advances only after a complete group, so a run stopped midway replays the same group
            // next time.
            ++voiceCount;
        }
        isTalkStatus = false;
    }

	void SetNextStory(int status)
	{
		// The coroutine is started by name so it can also be stopped by name. This guarantees that
		// only one scene coroutine runs when scenes are switched.
		StopCoroutine("StoryNext");
		StartCoroutine("StoryNext",status);
		storyStatus = status;
	}

    public void SetProgressStatus(int fileNow, int fileTotal, float progressRate)
    {
        // Counts as finished only when all files are fetched and the rate has reached 1.0.
        // Finishing calls CheckPassButtonOn before switching to the completed text.
        if (fileNow >= fileTotal && progressRate >= 1.0f)
        {
            CheckPassButtonOn();
            ResourceStatusLabel.ThisLabel.text =  SingleInstance<StringManager>.Instance.getString( "PrologueProgress2" );
        }
        else
        {
            // The percentage is truncated. For example, file 3 of 10 at rate 0.456 formats with 3,
            // 10 and 45.
            ResourceStatusLabel.ThisLabel.text = string.Format(SingleInstance<StringManager>.Instance.getString( "PrologueProgress1" ), fileNow, fileTotal, (int)(progressRate * 100));
        }
    }

	void CheckPassButtonOn()
	{
		// A non-empty user number or a replay count above 1 passes the prologue straight away.
		// Otherwise the exit button is shown only when no download is running.
		if(!string.IsNullOrEmpty(userNo))
		{
			OnClickPassButton();

			return;
		}
		
		if(prologueReplayCount > 1)
		{
			OnClickPassButton();
			
			return;
		}

        mGoBtnExit.SetActive(!gIntroAnimation.bIsDownLoading);
	}
    
	/// <summary>
	/// Steps back one scene number, not one step along the m_iNextStoryIndex chain. From scene 9,
	/// which plays second, this goes to scene 8.
	/// </summary>
	public void OnClickLeftBtn()
	{
		NextStory(-1);
	}
    
	PrologueObj GetAbleSprite(int bundleNo, string imageName, bool isBgSize = false)
	{
		// Takes a pooled sprite object and loads the atlas for the given bundle number from
		// UI/Prologue/Atlas.
		PrologueObj tempPrologueObj = GetAblePrologueObj(PrologueObj.PrologueObjType.SpriteObj);
		
		tempPrologueObj.ThisSprite.atlas = Resources.Load( @"UI/Prologue/Atlas/Prologue_" + bundleNo + "_Atlas" ,typeof(UIAtlas)) as UIAtlas;
		tempPrologueObj.ThisSprite.spriteName = imageName;
		tempPrologueObj.ThisSprite.MakePixelPerfect();

		tempPrologueObj.ThisSprite.alpha = 1.0f;
		tempPrologueObj.ThisSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		
		tempPrologueObj.cachedTransform.localPosition = new Vector3(0,0,0);
		tempPrologueObj.cachedTransform.localScale = new Vector3(1,1,1);
		
		// Background size is fixed at 1396 by 775, replacing the pixel-perfect size set above.
		if(isBgSize)
		{
			tempPrologueObj.ThisSprite.width = 1396;
			tempPrologueObj.ThisSprite.height = 775;
		}

		return tempPrologueObj;
	}
	
	PrologueObj GetAbleLabel(string strText, NGUIText.Alignment alignment = NGUIText.Alignment.Center)
	{
		PrologueObj tempPrologueObj = GetAblePrologueObj(PrologueObj.PrologueObjType.LabelObj);
		
		tempPrologueObj.ThisLabel.text = strText;
		tempPrologueObj.ThisLabel.alignment = alignment;

		// Labels start fully transparent, so callers fade them in.
		tempPrologueObj.ThisWiget.alpha = 0;

        // Moves the label under LabelCoverTr, away from the LabelArea parent that
        // GetAblePrologueObj uses for new labels.
        tempPrologueObj.cachedTransform.parent = LabelCoverTr;

		return tempPrologueObj;
	}
	
	PrologueObj GetAblePrologueObj(PrologueObj.PrologueObjType type)
	{
		PrologueObj tempPrologueObj = null;
		
		// Reuses the first free object of the requested type and marks it taken. A new instance is
		// created only when none is free.
		for(int i=0; i<prologueObjList.Count; i++)
		{
			PrologueObj obj = prologueObjList[i];
			
			if(obj.Type == type && obj.IsAble)
			{
				obj.IsAble = false;

				tempPrologueObj = obj;
				break;
			}
		}
		
		if(tempPrologueObj == null)
		{
			string path = string.Empty;
			GameObject parent = null;
			
			switch(type)
			{
			case PrologueObj.PrologueObjType.LabelObj:
				// The label prefab path ends with the game language, so each language loads its
				// own label prefab.
				path = @"Prefabs/Prologue/LabelObj_" + SingleInstance<GameManager>.Instance.GameLanguage;
				parent = LabelArea;
				break;
			case PrologueObj.PrologueObjType.SpriteObj:
				path = @"Prefabs/Prologue/SpriteObj";
				parent = SpriteArea;
				break;
			}

			// New objects are parented to the area for their type and added to the pool already
			// marked taken.
			GameObject obj = Instantiate( Resources.Load(path), new Vector3(0, 0, 0), Quaternion.identity ) as GameObject;
			
			Transform tempTr = obj.transform;
			tempTr.parent = parent.transform;
			
	    	tempPrologueObj = obj.GetComponent<PrologueObj>();

		    tempPrologueObj.IsAble = false;
		    tempPrologueObj.ThisWiget.depth = 0;
			
			prologueObjList.Add(tempPrologueObj);
		}
		
		// Reused and new objects alike are returned at depth 0, centred, at the local origin and
		// unit scale. Callers then override what they need.
		tempPrologueObj.ThisWiget.depth = 0;
		tempPrologueObj.ThisWiget.pivot = UIWidget.Pivot.Center;
		
		tempPrologueObj.cachedTransform.localPosition = new Vector3(0,0,0);
		tempPrologueObj.cachedTransform.localScale = new Vector3(1,1,1);
		
		return tempPrologueObj;
	}
	
	/// <summary>
	/// Always returns the single shared cover sprite, recoloured and sized to 1782 by 1168. Every
	/// fade that goes through it acts on the same widget.
	/// </summary>
	PrologueObj SetCoverColor(Color toColor)
	{
		prologueCoverSprite.ThisWiget.color = toColor;
		prologueCoverSprite.ThisSprite.width = 1782;
		prologueCoverSprite.ThisSprite.height = 1168;
		return prologueCoverSprite;
	}

	/// <summary>
	/// Same as SetCoverColor but for the inner cover, which also takes a depth, 100 by default.
	/// </summary>
	PrologueObj SetInnerCoverColor(Color toColor, int depth = 100)
	{
		prologueInnerCoverSprite.ThisWiget.color = toColor;
		prologueInnerCoverSprite.ThisWiget.depth = depth;
		prologueInnerCoverSprite.ThisSprite.width = 1782;
		prologueInnerCoverSprite.ThisSprite.height = 1168;
		return prologueInnerCoverSprite;
	}

	IEnumerator StoryNext(int status)
	{
        // Every scene restarts the prologue background track before anything else.
        AudioClip bg = Resources.Load("Sound/Prologue/Bg_prologue",typeof(AudioClip)) as AudioClip;
        SingleInstance<SoundManager>.Instance.playBackGround(bg,true,true,"Sound/Prologue/Bg_prologue");

        // Starts from an opaque cover and fades it out to reveal the scene. The closing
        // CoverInOut(false) fades it back in.
        CoverInOut(true);
        m_MainLabel.text = string.Empty;

        // status must lie between 1 and the number of child scenes, or this indexing fails.
        m_PrologueSceneList[status-1].PlayAnimation();
        float delayTextTime = 0.9f;
        float tumLongTextTime = 1.3f;
        float textOutTime = 0.1f;
        float textMoveDuration = 2.0f;
        float alphaOutLabelDuration = 0.5f;

        ClearPrologueObjs();
        // Gives the opening fade and scene animation 1.4 seconds before the first line appears.
        yield return new WaitForSeconds(1.4f);

		switch(status)
		{
		case 1:
            // Scene 1 leads to 9, and the full chain is 1, 9, 2, 3, 4, 10, 5, 6, 7, 8, and then
            // 11, which is the last index.
            m_iNextStoryIndex = 9;
            ClearPrologueObjs();
            voiceCount = 0;
            yield return new WaitForSeconds(m_fTimeMustRest);

            StartCoroutine("VoiceTalkRator");
			PrologueObj textObj1 = SetMoveOnLebel(1, new Vector3(0,100,0), new Vector3(0,200,0), textMoveDuration, 10);
			PrologueObj textObj2 = SetMoveOnLebel(2, new Vector3(0,  0,0), new Vector3(0,100,0), textMoveDuration, 10);
			PrologueObj textObj3 = SetMoveOnLebel(3, new Vector3(0,-100,0), new Vector3(0,  0,0), textMoveDuration, 10);
			PrologueObj textObj4 = SetMoveOnLebel(4, new Vector3(0,-200,0), new Vector3(0,-100,0), textMoveDuration, 10);
            while (IsTextingStatus)
            {
                yield return null;
            }
            break;

        case 2:
            ClearPrologueObjs();

            m_iNextStoryIndex = 3;

            yield return new WaitForSeconds(1.0f);
            
            PrologueObj textObj11 = SetMoveOnLebel(11, new Vector3(0,100,0), new Vector3(0,100,0), textMoveDuration, 10,70);
            while (IsTextingStatus)
            {
                yield return null;
            }
            yield return new WaitForSeconds(textOutTime);
            yield return new WaitForSeconds(m_fTimeMustRest);

            StartCoroutine("VoiceTalkRator");

            PrologueObj textObj12 = SetMoveOnLebel(12, new Vector3(0,  0,0), new Vector3(0,100,0), textMoveDuration, 10);
            PrologueObj textObj13 = SetMoveOnLebel(13, new Vector3(0,-100,0), new Vector3(0,  0,0), textMoveDuration, 10);
            while (IsTextingStatus)
            {
                yield return null;
            }
            yield return new WaitForSeconds(m_fTimeMustRest);
            StartCoroutine("VoiceTalkRator");

            PrologueObj textObj14 = SetMoveOnLebel(14, new Vector3(0,100,0), new Vector3(0,200,0), textMoveDuration, 10);
            PrologueObj textObj15 = SetMoveOnLebel(15, new Vector3(0,  0,0), new Vector3(0,100,0), textMoveDuration, 10);
            PrologueObj textObj16 = SetMoveOnLebel(16, new Vector3(0,-100,0), new Vector3(0,  0,0), textMoveDuration, 10);
            PrologueObj textObj17 = SetMoveOnLebel(17, new Vector3(0,-200,0), new Vector3(0,-100,0), textMoveDuration, 10);
            while (IsTextingStatus)
            {
                yield return null;
            }
            yield return new WaitForSeconds(m_fTimeMustRest);
            StartCoroutine("VoiceTalkRator");

            PrologueObj textObj18 = SetMoveOnLebel(18, new Vector3(0,  0,0), new Vector3(0,100,0), textMoveDuration, 10);
			PrologueObj textObj19 = SetMoveOnLebel(19, new Vector3(0,-100,0), new Vector3(0,  0,0), textMoveDuration, 10);
            while (IsTextingStatus)
            {
                yield return null;
            }
            yield return new WaitForSeconds(m_fTimeMustRest);
            break;

		case 3:
            m_iNextStoryIndex = 4;
            ClearPrologueObjs();

			// Background int4_1 from atlas bundle 2 at full background size, enlarged by 10
			// percent.
			PrologueObj spriteObj = GetAbleSprite(2, "int4_1",true);
			spriteObj.cachedTransform.localScale = new Vector3(1.1f,1.1f, 1f);

			prologueCoverSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.linear, prologueCoverSprite.ThisWiget, 0f, 0.5f, 2f);
			yield return new WaitForSeconds(1.0f);
            StartCoroutine("VoiceTalkRator");

            PrologueObj textObj20 = SetMoveOnLebel(20, new Vector3(0,100,0), new Vector3(0,100,0), textMoveDuration, 10,70);
            while (IsTextingStatus)
            {
                yield return null;
            }
            yield return new WaitForSeconds(m_fTimeMustRest);

            StartCoroutine("VoiceTalkRator");
            PrologueObj textObj21 = SetMoveOnLebel(21, new Vector3(0,  0,0), new Vector3(0,100,0), textMoveDuration, 10);
			PrologueObj textObj22 = SetMoveOnLebel(22, new Vector3(0,-100,0), new Vector3(0,  0,0), textMoveDuration, 10);
			while(IsTextingStatus)
			{
				yield return null;
			}

			SetOutLabel(textObj21,alphaOutLabelDuration);
            yield return new WaitForSeconds( textOutTime );
            SetOutLabel( textObj22, alphaOutLabelDuration );
            yield return new WaitForSeconds( m_fTimeMustRest );

            PrologueObj textObj23 = SetMoveOnLebel( 23, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 10 );
            PrologueObj textObj24 = SetMoveOnLebel( 24, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            SetOutLabel( textObj23, alphaOutLabelDuration );
            yield return new WaitForSeconds( textOutTime );
            SetOutLabel( textObj24, alphaOutLabelDuration );
            yield return new WaitForSeconds( m_fTimeMustRest );

            PrologueObj textObj25 = SetMoveOnLebel( 25, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 10 );
            PrologueObj textObj26 = SetMoveOnLebel( 26, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            // Fades the inner cover to black at depth 100 before the closing lines of the scene.
            PrologueObj coverObj = SetInnerCoverColor( Color.black,100);
            coverObj.ThisWiget.alpha = 0;
            coverObj.ThisCommonAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1f, 0, 1.0f );
            yield return new WaitForSeconds( 1.5f );

            PrologueObj textObj27 = SetMoveOnLebel( 27, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 101 );
            PrologueObj textObj28 = SetMoveOnLebel( 28, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 101 );
            while( IsTextingStatus )
            {
                yield return null;
            }


            // Lets the current voice group end before the final line is shown.
            while( isTalkStatus )
            {
                yield return null;
            }
            yield return new WaitForSeconds( m_fTimeMustRest );

            PrologueObj textObj29 = SetMoveOnLebel( 29, new Vector3( 0, 100, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 101, 60 );
            // Waits for narration when it is still playing. Otherwise it holds for delayTextTime *
            // 3, which is 2.7 seconds.
            if( isTalkStatus )
            {
                while( isTalkStatus )
                {
                    yield return null;
                }
            }
            else
            {
                yield return new WaitForSeconds( delayTextTime*3 );
            }

            yield return new WaitForSeconds( textOutTime );
            yield return new WaitForSeconds( 1.0f );
            
            break;

		case 4:
            m_iNextStoryIndex = 10;
            ClearPrologueObjs();

            StartCoroutine( "VoiceTalkRator" );
            PrologueObj textObj30 = SetMoveOnLebel( 30, new Vector3( 0, 100, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 10, 70);
            while( IsTextingStatus )
            {
                yield return null;
            }
            yield return new WaitForSeconds( m_fTimeMustRest );


            PrologueObj labelObj31 = SetMoveOnLebel( 31, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 101 );
            PrologueObj labelObj32 = SetMoveOnLebel( 32, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 101 );
            while( IsTextingStatus )
            {
                yield return null;
            }
            yield return new WaitForSeconds( m_fTimeMustRest );
            PrologueObj labelObj33 = SetMoveOnLebel( 33, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }
            yield return new WaitForSeconds( m_fTimeMustRest );


            // Moves the inner cover to depth -1, beneath the pooled objects that
            // GetAblePrologueObj leaves at depth 0.
            SetInnerCoverColor( Color.black,-1);

            PrologueObj labelObj34 = SetMoveOnLebel( 34, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 101 );
            PrologueObj labelObj35 = SetMoveOnLebel( 35, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 101 );
            while( IsTextingStatus )
            {
                yield return null;
            }
            yield return new WaitForSeconds( m_fTimeMustRest );

            // This fade carries its own NextCallBack, in addition to the one that
            // CoverInOut(false) attaches after the switch, and both act on the shared cover
            // sprite.
            PrologueObj fadeCoverObj = SetCoverColor(Color.black);
			fadeCoverObj.ThisWiget.alpha = 0;
            fadeCoverObj.ThisCommonAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, fadeCoverObj.ThisWiget, 1f, 0, 1.0f, NextCallBack );
			break;

		case 5:
            m_iNextStoryIndex = 6;
            ClearPrologueObjs();

            // Background int2 from atlas bundle 1 at full background size, enlarged by 10 percent.
            PrologueObj spriteBg1Obj = GetAbleSprite(1, "int2", true);
			spriteBg1Obj.cachedTransform.localScale = new Vector3(1.1f,1.1f, 1f);

			prologueCoverSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.linear, prologueCoverSprite.ThisWiget, 0f, 0.5f, 2f);
			yield return new WaitForSeconds(1.0f);

            PrologueObj textObj40 = SetMoveOnLebel( 40, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 10 );
            PrologueObj textObj41 = SetMoveOnLebel( 41, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            PrologueObj textObj42 = SetMoveOnLebel( 42, new Vector3( 0, -200, 0 ), new Vector3( 0, -100, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            yield return new WaitForSeconds( m_fTimeMustRest );
            StartCoroutine( "VoiceTalkRator" );



            PrologueObj labelObj43 = SetMoveOnLebel( 43, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 101 );
            PrologueObj labelObj44 = SetMoveOnLebel( 44, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 101 );
            while( IsTextingStatus )
            {
                yield return null;
            }
            yield return new WaitForSeconds( m_fTimeMustRest );
            

			PrologueObj labelObj45 = SetMoveOnLebel(45, new Vector3(0,  0,0), new Vector3(0,100,0), textMoveDuration, 101);
			PrologueObj labelObj46 = SetMoveOnLebel(46, new Vector3(0,-100,0), new Vector3(0,  0,0), textMoveDuration, 101);
            while( IsTextingStatus )
            {
                yield return null;
            }
            yield return new WaitForSeconds( m_fTimeMustRest );

            break;

		case 6:

            m_iNextStoryIndex = 7;
			ClearPrologueObjs();

            PrologueObj labelObj47 = SetMoveOnLebel( 47, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 101 );
            PrologueObj labelObj48 = SetMoveOnLebel( 48, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 101 );
            while( IsTextingStatus )
            {
                yield return null;
            }
            break;

		case 7:

            m_iNextStoryIndex = 8;

            ClearPrologueObjs();
			
			PrologueObj spriteBg2Obj = GetAbleSprite(2, "int3",true);
            spriteBg2Obj.cachedTransform.localPosition = new Vector3(0,0,0);

            prologueCoverSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.linear,prologueCoverSprite.ThisWiget, 0f, 0.5f, 2f);


            PrologueObj textObj49 = SetMoveOnLebel( 49, new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            PrologueObj textObj50 = SetMoveOnLebel( 50, new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            PrologueObj textObj51 = SetMoveOnLebel( 51, new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            StartCoroutine( "VoiceTalkRator" );
            PrologueObj textObj52 = SetMoveOnLebel( 52, new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            PrologueObj textObj53 = SetMoveOnLebel( 53, new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            PrologueObj templabelObj54 = SetMoveOnLebel( 54, new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }
            
            PrologueObj textObj55 = SetMoveOnLebel(55, new Vector3(0,  0,0), new Vector3(0,  0,0), textMoveDuration, 10);
            while( IsTextingStatus )
            {
                yield return null;
            }

            PrologueObj textObj56 = SetMoveOnLebel( 56, new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 101 );
            yield return new WaitForSeconds( delayTextTime );
            PrologueObj textObj57 = SetMoveOnLebel( 57, new Vector3( 0, -100, 0 ), new Vector3( 0, -100, 0 ), textMoveDuration, 101 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            SetOutLabel( textObj56, alphaOutLabelDuration );
            yield return new WaitForSeconds( textOutTime );
            SetOutLabel( textObj57, alphaOutLabelDuration );

            yield return new WaitForSeconds( textOutTime );
            yield return new WaitForSeconds( 1.0f );
            
            StartCoroutine( "VoiceTalkRator" );
            PrologueObj textObj58 = SetMoveOnLebel( 58, new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 101 );
            yield return new WaitForSeconds( delayTextTime );
            PrologueObj textObj59 = SetMoveOnLebel( 59, new Vector3( 0, -100, 0 ), new Vector3( 0, -100, 0 ), textMoveDuration, 101 );
            
            while( IsTextingStatus )
            {
                yield return null;
            }
		
		    PrologueObj textObj60 = SetMoveOnLebel(60,new Vector3(0,  0,0), new Vector3(0,  0,0), textMoveDuration, 10);
		    while(IsTextingStatus)
		    {
                yield return null;
		    }


            // Waits m_fTimeMustRest + tumLongTextTime, which is 0.4 + 1.3 = 1.7 seconds, before
            // the ending fade.
            yield return new WaitForSeconds( m_fTimeMustRest+tumLongTextTime );

            // Starts the background music fade that Update carries out.
            m_bStartSoundOut = true;

            PrologueObj endCoverObj = SetInnerCoverColor( Color.black ,100);
            endCoverObj.ThisWiget.alpha = 0;
            endCoverObj.ThisCommonAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, endCoverObj.ThisWiget, 1f, 0, 0.3f );
            yield return new WaitForSeconds( 0.5f);
			
			break;
		case 8:
            // Points at the last index so the following NextCallBack reaches the loop-or-exit
            // decision.
            m_iNextStoryIndex = iLastStoryIndex;
            // The only scene that uses SetLabel: a pooled label placed 350 units up and faded in,
            // instead of text typed into the main label.
            PrologueObj _label = SetLabel(61, new Vector3(0,350,0), new Vector3(0,350,0), 0.5f, 101, 100);
            while( IsTextingStatus )
            {
                yield return null;
            }

            yield return new WaitForSeconds( m_fTimeMustRest + tumLongTextTime);

			// Resets the voice groups so that a loop back to scene 1 starts again at group 0.
			voiceCount = 0;

            _label.gameObject.SetActive( false );
			
			yield return new WaitForSeconds(1.0f);
			break;

		case 9:
            m_iNextStoryIndex = 2;
            StartCoroutine( "VoiceTalkRator" );
            PrologueObj s5Obj = SetMoveOnLebel( 5, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 10 );
            PrologueObj s6Obj = SetMoveOnLebel( 6, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            PrologueObj s7Obj = SetMoveOnLebel( 7, new Vector3( 0, -200, 0 ), new Vector3( 0, -100, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }

            StartCoroutine( "VoiceTalkRator" );
            PrologueObj s8Obj = SetMoveOnLebel( 8, new Vector3( 0, 0, 0 ), new Vector3( 0, 100, 0 ), textMoveDuration, 10 );
            PrologueObj s9Obj = SetMoveOnLebel( 9, new Vector3( 0, -100, 0 ), new Vector3( 0, 0, 0 ), textMoveDuration, 10 );
            PrologueObj s10Obj = SetMoveOnLebel( 10, new Vector3( 0, -200, 0 ), new Vector3( 0, -100, 0 ), textMoveDuration, 10 );
            while( IsTextingStatus )
            {
                yield return null;
            }
			break;

	    case 10:
            m_iNextStoryIndex = 5;
            PrologueObj labelObj36 = SetMoveOnLebel(36, new Vector3(0,100,0), new Vector3(0,100,0), textMoveDuration, 10,70);
            while( IsTextingStatus )
            {
                yield return null;
            }

            SetOutLabel( labelObj36, alphaOutLabelDuration );
            while( IsTextingStatus )
            {
                yield return null;
            }

            PrologueObj labelObj37 = SetMoveOnLebel(37, new Vector3(0,  0,0), new Vector3(0,100,0), textMoveDuration, 10);
			PrologueObj labelObj38 = SetMoveOnLebel(38, new Vector3(0,-100,0), new Vector3(0, 0,0), textMoveDuration, 10);
			PrologueObj labelObj39 = SetMoveOnLebel(39, new Vector3(0,-200,0), new Vector3(0,-100,0), textMoveDuration, 10);
            while( IsTextingStatus )
            {
                yield return null;
            }
			break;
		}
        
        // Every scene that reaches this point ends with the cover fading to black, and that fade's
        // completion calls NextCallBack to start the next scene.
        CoverInOut(false);

        yield return null;
	} 
	
	/// <summary>
	/// Adds a ShakeScript to this object on first use and reuses it after that.
	/// </summary>
	void SetShake(float duration, float amount)
	{
		if(shake == null)
		{
			shake = NGUITools.AddMissingComponent<ShakeScript>(cachedGameObject);
		}
		
		shake.setShake(duration, amount, true, false);
	}

	PrologueObj SetMoveOnLebel(int textCount,Vector3 startPos,Vector3 endPos, float duration, int depth = 10, int fontSize = 60 )
	{
        // Joins the accumulated main string with the chosen line and passes the result to the
        // resister. mainString itself is not updated here.
        StringBuilder strbuilder = CommonNew.StrBuilder;
        strbuilder.Append( mainString );
        strbuilder.Append( commentList[textCount-1] );

        // An empty localized line registers nothing, so the wait loop that follows depends only on
        // the current texting state.
        if( commentList[textCount-1].Length > 0 )
        {
            m_strResister.ResistStr( strbuilder.ToString() );
        }

        // Returns mFirstLabelObj for every line rather than a label for each line.
        return mFirstLabelObj;
	}

    /// <summary>
    /// Shows a line on its own pooled label. The label fades in from alpha 0 and is moved toward
    /// endPos with ease-in-out over duration.
    /// </summary>
    PrologueObj SetLabel(int TextCount, Vector3 startPos, Vector3 endPos, float duration, int depth = 10, int fontSize = 60)
    {
        PrologueObj tempPrologueObj = GetAbleLabel( commentList[TextCount - 1], NGUIText.Alignment.Center );
        tempPrologueObj.cachedTransform.localPosition = startPos;
        tempPrologueObj.ThisWiget.alpha = 0;
        tempPrologueObj.ThisWiget.depth = depth;

        tempPrologueObj.ThisLabel.fontSize = fontSize;
        tempPrologueObj.ThisLabel.fontSize = fontSize;

        tempPrologueObj.ThisCommonAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, tempPrologueObj.ThisWiget, 1f, 0, 1 );
        tempPrologueObj.ThisCommonAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, tempPrologueObj, endPos, 0.0f, duration, null, false, true, 1f );

        return tempPrologueObj;
    }

    string mainString = string.Empty;
    public UILabel m_MainLabel = null;
    /// <summary>
    /// Appended after each line by the one-argument SetMoveOnLebel.
    /// </summary>
    char m_CharRest = '※';

    PrologueObj mFirstLabelObj = null;
    PrologueObj SetMoveOnLebel( int textCount )
    {
        // When no text is being typed, the accumulated string and the label are cleared, so a new
        // run starts from empty text.
        if( !IsTextingStatus )
        {
            mainString = string.Empty;
            m_MainLabel.text = string.Empty;
        }

        StringBuilder strbuilder = CommonNew.StrBuilder;
        strbuilder.Append( mainString );
        strbuilder.Append( commentList[textCount - 1] );
        // Each line is followed by a space and the rest marker before being stored in mainString.
        strbuilder.Append( " " );
        strbuilder.Append( m_CharRest );

        mainString = strbuilder.ToString();

        return mFirstLabelObj;
    }

	void SetOutLabel(PrologueObj targetObj, float duration)
	{
	}

	void NextCallBack(GameObject targetOgj)
	{
        // The increment is overridden whenever m_iNextStoryIndex is positive, which every scene
        // case sets.
        storyStatus++;

        if( m_iNextStoryIndex > 0 )
        {
            storyStatus = m_iNextStoryIndex;
        }

        // At the last index: with the tooltip on and a download running, the chain loops to scene
        // 1. With the tooltip on and no download, the intro exits. With the tooltip off, the chain
        // always loops to scene 1.
        if( storyStatus >= iLastStoryIndex )
        {
            if( bIsToolTipOn )
            {
                if(gIntroAnimation.bIsDownLoading)
                {
                    storyStatus = 1;
                    m_iNextStoryIndex = 1;
                }
                else
                {
                    gIntroAnimation.OnClickExit();
                    return;
                }
            }
            else
            {
                storyStatus = 1;
                m_iNextStoryIndex = 1;
            }
        }

        SetNextStory(storyStatus);
	}
	
	void NextStory(int _iIncrease)
	{
        // Stops at scene 1 going back and at the last index going forward. Otherwise storyStatus
        // moves by the step and that scene restarts.
        if(_iIncrease < 0)
		{
			if(storyStatus <= 1)
				return;
		}
		else
		{
            if (storyStatus >= iLastStoryIndex)
				return;
		}
		
		storyStatus += _iIncrease;
		SetNextStory(storyStatus);
	}

	/// <summary>
	/// Returns every pooled object to the pool. Texts and sprites remain loaded but are hidden at
	/// alpha 0.
	/// </summary>
	public void ClearPrologueObjs()
	{
		for(int i=0; i<prologueObjList.Count; i++)
		{
			ClearPrologueObj(prologueObjList[i].cachedGameObject);
		}
	}
	
	void ClearPrologueObj(GameObject _targetObj)
	{
		// Labels lose their text, while sprites keep theirs. Running actions are cleared first, so
		// a fade in progress cannot raise alpha again after the reset.
		PrologueObj obj = _targetObj.GetComponent<PrologueObj>();
		
		switch(obj.Type)
		{
		case PrologueObj.PrologueObjType.LabelObj:
			obj.ThisLabel.text = string.Empty;
			break;
		case PrologueObj.PrologueObjType.SpriteObj:
			break;
		}

		obj.ClearAllRutine();

		obj.ThisWiget.color = Color.white;
		obj.ThisWiget.alpha = 0;
		
		// Marks the object free again for GetAblePrologueObj.
		obj.IsAble = true;
	}

    public void SkipAll()
    {
        // bSkiped makes repeated calls no-ops until OnEnable clears it.
        if (bSkiped)
            return;

        bSkiped = true;
        ResourceStatusLabel.ThisLabel.alpha = 0;

        // Switches the background music to the intro track before the fade to black.
        AudioClip bg = Resources.Load("Sound/Intro/Bgm_Intro", typeof(AudioClip)) as AudioClip;
        SingleInstance<SoundManager>.Instance.playBackGround(bg, true, true, "Sound/Intro/Bgm_Intro");

        // Stops any lightning coroutine and removes its shake so neither runs past the skip.
        if (lightRator != null)
        {
            StopCoroutine(lightRator);
            lightRator = null;
        }

        if (lightShakeScript != null)
        {
            Destroy(lightShakeScript);
            lightShakeScript = null;
        }

        PrologueObj coverObj = SetCoverColor(Color.black);
        coverObj.ThisWiget.alpha = 0;

        float AniSpeed = 1f;

        // With the tooltip on, the fade to black lasts 0.1 instead of 1.0, and PassButtonDelegate
        // then finishes the prologue.
        if (bIsToolTipOn)
            AniSpeed = 0.1f;

        coverObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1f, 0, AniSpeed, PassButtonDelegate);



        // Cuts any narration at once rather than letting the current clip finish.
        voiceAudioSource.Stop();
    }

    bool bSkiped = false;

    public bool BSkiped
    {
        get {
            return bSkiped; }
    }

    /// <summary>
    /// Scene coroutines spin on this flag every frame, so a scene cannot move on while it stays
    /// true. The setter also shows the skip marker exactly while text is being typed.
    /// </summary>
    public bool IsTextingStatus
    {
        get
        {
            return isTextingStatus;
        }
        set
        {
            isTextingStatus = value;
            
            c_SkipMarker.cachedGameObject.SetActive( isTextingStatus );
        }
    }

    public bool bIsToolTipOn = false;
    public void OnClickPassButton()
    {
        // At the last scene with a download running, the tooltip is shown, and the prologue is
        // skipped only when the tooltip flag is already set. At the last scene without a download,
        // it skips. Anywhere else it jumps straight to the next scene in the chain.
        if ((storyStatus == iLastStoryIndex) && gIntroAnimation.bIsDownLoading)
        {
            PopupInstance<ToolTipViewer>.Show();
            if (bIsToolTipOn)
            {
                 SkipAll();
                 gIntroAnimation.EnableResourceLabel(true);
            }
        }
        else if (storyStatus == iLastStoryIndex)
        {
            SkipAll();
        }
        else
            NextCallBack(null);
    }

    /// <summary>
    /// Runs when SkipAll's fade completes. It clears the pool, resets the cover alpha to 0, and
    /// closes the prologue.
    /// </summary>
    void PassButtonDelegate(GameObject targetObj)
    {
        ClearPrologueObjs();
        PrologueObj coverObj = SetCoverColor(Color.black);
        coverObj.ThisWiget.alpha = 0;
        PrologueFinish(null);
    }

	void PrologueFinish(GameObject targetObj)
	{
		if(ExitCallback != null)
		{
			ExitCallback();
		}

		// Removes the popup that contains this component, found by searching up the hierarchy.
		PopupScript popupScript =  NGUITools.FindInParents<PopupScript>(transform);
        SingleInstance<PopupManager>.Instance.removePopup(popupScript, false);
      
    }
	
	/// <summary>
	/// Shakes the given background for 2 or 3 seconds, since integer Random.Range excludes the
	/// maximum, with an amount from 5 to 9. A matching lightning flash runs alongside it.
	/// </summary>
	void setShakeWithLightning(PrologueObj shakeBg)
	{
		int tempDelay = UnityEngine.Random.Range(2, 4);
		
		if(lightShakeScript != null)
			Destroy(lightShakeScript);
		
		// Any previous shake is destroyed first, so only one shake component drives the
		// background.
		lightShakeScript = NGUITools.AddMissingComponent<ShakeScript>(shakeBg.cachedGameObject);
		lightShakeScript.setShake(tempDelay, UnityEngine.Random.Range(5, 10), true, true);
		
		// Stops the previous flash before starting a new one, and keeps the new one in lightRator
		// so it can be stopped later.
		if(lightRator != null)
		{
			StopCoroutine(lightRator);
		}
		
		lightRator = EffectGiantRator(tempDelay,shakeBg);
		StartCoroutine(lightRator);
	}


	IEnumerator EffectGiantRator(float delay,PrologueObj shakeBg)
	{
		// Picks lightning1, lightning2 or lightning3 from atlas bundle 3 and draws it at depth 1,
		// at scale 5 or 6.
		PrologueObj spriteLighting = GetAbleSprite(3, "lightning" + UnityEngine.Random.Range(1,4),false);
		
		spriteLighting.ThisSprite.depth = 1;
		spriteLighting.ThisSprite.alpha = 1.0f;
		
		int scale = UnityEngine.Random.Range(5, 7);
		spriteLighting.cachedTransform.localScale = new Vector3(scale,scale,1);
		
		spriteLighting.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut, spriteLighting.ThisWiget, 0f,0f, 0.8f);
		
		// The inner cover, tinted white at depth 1, supplies the flash itself.
		prologueInnerCoverSprite.ThisSprite.depth = 1;
		prologueInnerCoverSprite.cachedGameObject.SetActive(true);
		
		prologueInnerCoverSprite.ThisSprite.color = Color.white;
		
		float timer = 0.0f;
		float startValue = prologueInnerCoverSprite.ThisSprite.alpha;
		// The flash raises the current alpha by 0.10 to 0.19. Integers 10 to 19 are drawn and
		// multiplied by 0.01.
		float EndVal = prologueInnerCoverSprite.ThisSprite.alpha + (UnityEngine.Random.Range(10, 20) * 0.01f);
		
		// Speed 20 to 24 means the Lerp parameter reaches 1, and alpha its target, in about 1/20
		// to 1/24 of a second.
		int toSpeed = UnityEngine.Random.Range(20,25);
		
		
		while(true)
		{
			// Uses RealTime.deltaTime, so the flash timing does not follow Time.timeScale.
			timer += RealTime.deltaTime*toSpeed;
			float toAmount = Mathf.Lerp(startValue, EndVal, timer);
			prologueInnerCoverSprite.ThisSprite.alpha = toAmount;
			
			// Lerp clamps its parameter at 1 and returns exactly EndVal there, so this break is
			// always reached.
			if(toAmount >= EndVal)
				break;

            yield return null;
        }

        // The flash fades back to alpha 0 at 1.5 times the rising speed.
        startValue = prologueInnerCoverSprite.ThisSprite.alpha;
        EndVal = 0;

        timer = 0;
		while(true)
		{
			timer += RealTime.deltaTime*toSpeed*1.5f;
			float toAmount = Mathf.Lerp(startValue, EndVal, timer);
			prologueInnerCoverSprite.ThisSprite.alpha = toAmount;
			if(toAmount <= EndVal)
			{
                // Before finishing, holds for 2 or 3 seconds plus the shake delay, so the
                // coroutine outlasts the shake.
                yield return new WaitForSeconds(UnityEngine.Random.Range(2, 4) + delay);

                break;
			}


            yield return null;
        }
    }

    /// <summary>
    /// Re-enabling allows SkipAll to run again and starts with the tooltip off.
    /// </summary>
    void OnEnable()
    {
        bSkiped = false;
        bIsToolTipOn = false;
    }

    /// <summary>
    /// Lets the player finish the current typed text at once through the resister.
    /// </summary>
    public void PassTexting()
    {
        m_strResister.Skip();
    }

    /// <summary>
    /// true starts from an opaque black cover and fades it out to reveal a scene. false starts from
    /// a clear cover and fades it to black, and the completion calls NextCallBack to advance the
    /// story.
    /// </summary>
    public void CoverInOut( bool bIn )
    {
        if( bIn )
        { 
            PrologueObj coverObj = SetCoverColor( Color.black );
            coverObj.ThisWiget.alpha = 1f;
            coverObj.ThisCommonAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 0f, 0.5f, 2f );
        }
        else
        {
            PrologueObj coverObj = SetCoverColor( Color.black );
            coverObj.ThisWiget.alpha = 0f;
            coverObj.ThisCommonAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, coverObj.ThisWiget, 1f, 0f, 1.0f, NextCallBack );
        }
    }
}
