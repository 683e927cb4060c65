/*
 * Drives the creature book popup: a chosen creature is shown with its rarity background,
 * illustration and story, Spine model, stats panel, skill icons and type and attribute sprites.
 * Assigning UserChar does all of the rendering, including the lock on the creature and a one-time
 * build of the Spine object and stats panel. setPopup is the entry point: it stores the
 * fixed-summon flag, assigns the creature, and builds a page list of enabled creatures that the
 * arrow buttons cycle through with wrap-around. Grade buttons swap in a clone at a neighbouring
 * rarity with the matching grade costume, and the illustration button toggles between art and
 * story through three alpha tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using Spine;


public class Popup_CreatureBook : PopupInstance<Popup_CreatureBook>
{
    public List<UIButton> btList;
    public GameObject HideObj;
    /// <summary>
    /// Position of the shown creature in PageCreatureList, or -1 when there is no list or the
    /// creature is not in it.
    /// </summary>
    private int SaveIndex;
    public Cell_CreatureType TypeCell;
    public UISprite TypeSprite;
    public UILabel NameLabel;
    public UILabel VoiceActorLabel;
    public UISprite SpineShadow;
    public UIGrid GradeGrid;
    private UISprite BgSprite;
    private SkeletonAnimation Spine;

    public UIButton FixedSummonBtn;

    public UIButton IlustBtn;
    public UISprite IllustBg;
    public UISprite IllustSprite;
    public UILabel IlustLabel;
    public UIScrollView IlustScrollView;
    public UILabel IllustComment;
    public UILabel BgIllustTouchLabel;
    public UISprite CreatureAttributeSprite;

    private TweenAlpha IllustTouchTween;
    public UIWidget BgCommentSprite;
    private TweenAlpha BgCommentTween;
    private TweenAlpha IllustTween;

    public UIButton LeftPageBtn;
    public UIButton RightPageBtn;
    public UIButton TestBtn;

    public GameObject SkillIconObj;
    private Cell_SkillIconDetail[] SkillIcons;
    private GameObject SpineObj;

    private bool IsFixedSummon { get; set; }

    /// <summary>
    /// Popup-wide settings read by the base popup: no background, no background exit, touch
    /// blocking, and the prefab path to load.
    /// </summary>
    static Popup_CreatureBook()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo/Popup_CreatureBook";
    }

    private Creature _UserChar;
    private Creature UserChar
    {
        get
        {
            return _UserChar;
        }
        // Setting a value always releases this popup's lock on the previous creature. Null clears
        // only the type cell; a non-null value is locked again and redrawn, with the heavier
        // assets reloaded only when the value is a different object.
        set
        {
            bool IsChange = false;
            if (UserChar != null)
            {
                UserChar.ReleaseLock(this);
            }

            if (UserChar != value)
            {
                if (value != null)
                    IsChange = true;
            }

            _UserChar = value;
            TypeCell.UserCreature = UserChar;

            if (UserChar != null)
            {
                // A creature with no owner is raised to its max level and its stats recomputed, so
                // the book shows its full-level values.
                if (UserChar.TargetUser == null)
                {
                    UserChar.mLevel.NowLevel = UserChar.CharMaxLevel;
                    UserChar.updateStatus();
                }

                UserChar.AddLock(this);

                // 희귀도
                GradeCell.UserCreature = UserChar;

                // 배경
                string BgAtlasName = CommonNew.StrBuilder.AppendFormat("UI_CreatureInfoPopup_Bg{0}_Atlas", UserChar.CharRarity).ToString();
                BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(BgAtlasName, BgAtlasName);

                // 스크롤 (처음 위치로 돌림)
                IlustScrollView.ResetPosition();

                // Illustration, Spine and story text load only for a newly assigned, different
                // creature; re-assigning the same one refreshes only the rarity-dependent parts
                // and the labels below.
                if (IsChange)
                {
                    //일러스트
                    string BgName = CommonNew.StrBuilder.AppendFormat("Creature_Illust_{0}_Bg_Atlas", UserChar.mInfo.CharBookNo).ToString();
                    IllustBg.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(BgName, BgName);


                    // 스파인
                    if (SpineObj == null)
                    {
                        // The Spine object is created once with touch handling and then reused;
                        // later creatures only swap its skeleton.
                        SpineObj = SingleInstance<PopupManager>.Instance.addSpineWithTouchFuntion(UserChar, SpineShadow.cachedGameObject);
                        // The negative X scale mirrors the model horizontally at 90% size.
                        SpineObj.transform.localScale = new Vector3(-0.9f, 0.9f, 1f);

                        SpineObj.GetComponent<NGUIDepth>().type = NGUIDepth.ENUM_NGUI_DEPTH_TYPE.BACK;
                        Spine = SpineObj.GetComponent<SkeletonAnimation>();
                        // The sound component is taken only when the Spine object is first created
                        // and is reused for every later creature.
                        f_SpineCreatureSound = SpineObj.GetComponent<SpineCreatureSound>();
                    }
                    else
                    {
                        SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(Spine, UserChar);
                    }

                    f_SpineCreatureSound.iCreatureNo = UserChar.mInfo.CharNo;

                    UpdateLeftInfo();

                    IlustLabel.text = UserChar.mInfo.CharStory;
                    IllustComment.text = UserChar.mInfo.CharComment;
                    // The story moves down as the comment grows past 34: a comment height of 34
                    // keeps y at 240, and 70 gives 204.
                    IlustLabel.cachedTransform.localPosition = new Vector3(0, 240 - (IllustComment.height - 34), 0);

                    string BgBattleName = UserChar.IllustBattleAtlas;
                    IllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(BgBattleName, BgBattleName);
                }

                NameLabel.text = UserChar.CharFullName;
                VoiceActorLabel.text = UserChar.mInfo.CharVoiceActor;
				TypeSprite.spriteName = Creature.getTypeSpriteName(UserChar);
                SingleInstance<GameManager>.Instance.setSpriteOriginSize(TypeSprite, 1f);

				// Unity's object truth test also treats a destroyed panel as missing, so the stats
				// panel is loaded from Resources and parented under m_UIPanelObj only when absent.
				if(bgStatus)
				{
					bgStatus._UserChar = UserChar;
				}
				else
				{
					GameObject BgCreatureAbility = null;
					string path = @"Prefabs/UI/Popup/Bg_Status";
					BgCreatureAbility = Resources.Load(path) as GameObject;
					bgStatus = NGUITools.AddChild(m_UIPanelObj, BgCreatureAbility).GetComponent<BgStatusScript>();
					bgStatus.cachedTransform.localPosition = new Vector3( 219f, -195f, 0f);
					bgStatus._UserChar = UserChar;
				}
                    

                // Icon order is fixed: 0 SKILL, 1 ACTION, 2 PASSIVE, 3 combi 1, 4 combi 2; any
                // extra icon falls back to SKILL.
                for (int i = 0; i < SkillIcons.Length; i++)
                {
                    Skill.ENUM_SKILL_TYPE SkillType = Skill.ENUM_SKILL_TYPE.SKILL;
                    switch (i)
                    {
                        case 1: SkillType = Skill.ENUM_SKILL_TYPE.ACTION; break;
                        case 2: SkillType = Skill.ENUM_SKILL_TYPE.PASSIVE; break;
                        case 3: SkillType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1; break;
                        case 4: SkillType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2; break;
                    }

                    SkillIcons[i].setUserCreatureSkill(UserChar, SkillType);
                }

                // Fixed-summon mode swaps the illustration toggle for the summon button, using the
                // IsFixedSummon value set before UserChar is assigned.
                BgIllustTouchLabel.cachedGameObject.SetActive(!IsFixedSummon);
                IlustBtn.cachedGameObject.SetActive(!IsFixedSummon);
                FixedSummonBtn.cachedGameObject.SetActive(IsFixedSummon);

                CreatureAttributeSprite.spriteName = Creature.getAttributeSpriteName(UserChar);
            }
        }
    }

	/// <summary>
	/// The total of the three values is written first, followed by a blue-tagged bonus when
	/// fAddValue is positive.
	/// </summary>
	private void StringToLabel(float fValue, float fAddValue, float fBuffValue, ref UILabel _label)
	{
		StringBuilder Builder = CommonNew.StrBuilder;
		Builder.Append(fValue + fAddValue + fBuffValue);
		
		if (fAddValue > 0)
			Builder.AppendFormat("[{0}](+{1})[-]", NGUIText.EncodeColor24(Color.blue), fBuffValue);
		
		_label.text = Builder.ToString();
	}
	
	private void StringPercentToLabel(float fValue, float fAddValue, float fBuffValue, ref UILabel _label)
	{
		StringBuilder Builder = CommonNew.StrBuilder;
		Builder.Append(fValue + fAddValue + fBuffValue);
		
		if (fAddValue > 0)
			Builder.AppendFormat("[{0}](+{1}%)[-]", NGUIText.EncodeColor24(Color.blue), fAddValue);
		
		_label.text = Builder.ToString();
	}

    private Cell_CreatureRarity GradeCell;

    private bool IsEnableClickIllust;

    private List<Creature> _PageCreatureList;
    private List<Creature> PageCreatureList
    {
        get
        {
            return _PageCreatureList;
        }

        set
        {
            _PageCreatureList = value;
        }
    }
	private BgStatusScript bgStatus;
	public GameObject m_UIPanelObj;
	private SpineCreatureSound f_SpineCreatureSound;

    protected override void onInit()
    {
        base.onInit();

        GradeCell = GetComponent<Cell_CreatureRarity>();
        BgSprite = GetComponent<UISprite>();

        // Null until setPopup supplies a list; UpdateInfo hides the page arrows while it is null.
        PageCreatureList = null;

        SkillIcons = SkillIconObj.GetComponentsInChildren<Cell_SkillIconDetail>();
        IsEnableClickIllust = true;

        IllustTouchTween = BgIllustTouchLabel.GetComponent<TweenAlpha>();
        BgCommentTween = BgCommentSprite.GetComponent<TweenAlpha>();
        IllustTween = IllustSprite.GetComponent<TweenAlpha>();

        // Each grade button passes its list index, which ClickBtnLeftRightSkin casts to Dir, so
        // index 0 acts as RIGHT and index 1 as LEFT.
        for (int i = 0; i < btList.Count; i++)
        {
            EventDelegate delGoto = new EventDelegate();
            delGoto.Set(this, "ClickBtnLeftRightSkin");
            delGoto.parameters[0].value = i;
            btList[i].onClick.Add(delGoto);
        }

        // 좌 우 화살표 버튼
        EventDelegate delLeftPageBtn = new EventDelegate();
        delLeftPageBtn.Set(this, "onClickPage");
        // Both arrows call the same handler, and the button passed in tells the handler which way
        // to page.
        delLeftPageBtn.parameters[0].obj = LeftPageBtn;
        LeftPageBtn.onClick.Add(delLeftPageBtn);

        EventDelegate delRightPageBtn = new EventDelegate();
        delRightPageBtn.Set(this, "onClickPage");
        delRightPageBtn.parameters[0].obj = RightPageBtn;
        RightPageBtn.onClick.Add(delRightPageBtn);

        EventDelegate delPlayGame = new EventDelegate();
        delPlayGame.Set(this, "onClickTest");
        TestBtn.onClick.Add(delPlayGame);

        EventDelegate delIlust = new EventDelegate();
        delIlust.Set(this, "onClickIllust");
        IlustBtn.onClick.Add(delIlust);

        EventDelegate delIlustFinish = new EventDelegate();
        delIlustFinish.Set(this, "onFinishIllust");
        // Illustration clicks are unlocked again only when the comment tween finishes.
        BgCommentTween.onFinished.Add(delIlustFinish);

        EventDelegate delFixedSummonFinish = new EventDelegate();
        delFixedSummonFinish.Set(this, "onClickFixedSummon");
        FixedSummonBtn.onClick.Add(delFixedSummonFinish);
    }

    protected override void onStart()
    {
        base.onStart();
        LeftPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_UpDown", "Open"));
        RightPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_UpDown", "Open"));
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
        // Inside a stage the demo battle button is disabled; nothing shown here re-enables it.
        if (Scene.FocusSceneName.CompareTo("PlayGameScene") == 0)   // 스테이지 내에서 생물 도감을 열었을 때, 버튼 처리
        {
            TestBtn.isEnabled = false;
        }

        // 도감 시나리오 체크
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario();
        
        UpdateLeftInfo();
        HideUI();
        setBackGround();
    }

    protected override void onClickExit()
    {
        if (IsFixedSummon)
        {
            // In fixed-summon mode the popup closes only after the confirm popup calls
            // ResponseExit.
            PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("CreatureBookFixedSummonExit"), ResponseExit);
        }
        else
        {
            ResponseExit();
        }
    }

    void ResponseExit()
    {
        // Clearing UserChar releases the lock on the creature before the popup closes.
        UserChar = null;
        base.onClickExit();
    }




    public void setPopup(Creature Creature, List<Creature> PageList = null, bool IsFixedSummon = false)
	{
        // Assigned first because the UserChar setter reads it to choose which buttons to show.
        this.IsFixedSummon = IsFixedSummon;

        UserChar = Creature;

        List<Creature> ReadyPageCreatureList = null;
        if (PageList != null)
        {
            ReadyPageCreatureList = new List<Creature>();
            // Only creatures whose EnableType is ENABLE are kept, so SaveIndex can be -1 when the
            // shown creature was filtered out.
            for (int i = 0; i < PageList.Count; i++)
            {
                // 미등록, 메인 캐쉬 광고로 획득 가능한 생명체는 페이지 목록에서 제외
                if (PageList[i].mInfo.EnableType == CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE)
                {
                    ReadyPageCreatureList.Add(PageList[i]);
                }
            }
        }

        PageCreatureList = ReadyPageCreatureList;
        if (PageCreatureList != null)
        {
            SaveIndex = PageCreatureList.IndexOf(UserChar);
        }
        else
        {
            SaveIndex = -1;
        }

        UpdateInfo();
    }

    void onClickFixedSummon()
    {
        Creature TempUserChar = UserChar;
        UserChar = null;
        base.onClickExit();
    }

    private void onClickIllust()
    {
        if (IsEnableClickIllust == true)
        {
            // Blocks further clicks until onFinishIllust, so a second tap cannot restart the
            // tweens midway.
            IsEnableClickIllust = false;
            IllustTween.from = IllustSprite.alpha;
            // The art alternates between 1 and 0.2, while the comment background and touch label
            // flip between 0 and 1.
            IllustTween.to = IllustSprite.alpha == 1f ? 0.2f : 1f;
            IllustTween.ResetToBeginning();

            // Uses the comment alpha from before the tween: a hidden comment (alpha 0) that is
            // about to appear turns the type tooltip off.
            TypeCell.IsShowTooltip = BgCommentSprite.alpha == 0f ? false : true;

            float alpha = BgCommentSprite.alpha;
            BgCommentTween.from = alpha;
            BgCommentTween.to = 1 - alpha;
            BgCommentTween.ResetToBeginning();

            alpha = BgIllustTouchLabel.alpha;
            IllustTouchTween.from = alpha;
            IllustTouchTween.to = 1 - alpha;
            IllustTouchTween.ResetToBeginning();

            IllustTween.Play();
            BgCommentTween.Play();
            IllustTouchTween.Play();
        }
    }

    private void onFinishIllust()
    {
        IsEnableClickIllust = true;
    }

    public void onClickTest()
    {
        SingleInstance<PlayGameManager>.Instance.demoAbility = UserChar;
        SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.DEMO_CREATURE, null, null, true, true);
    }

	void onClickPage(UIButton button)
	{
        // Without a page list, or with an empty one, the arrows do nothing and no child popups are
        // cleared.
        if (PageCreatureList == null || PageCreatureList.Count <= 0)
			return;
		
		// 인덱스 갱신
		ClearChildPopup();
        // Paging wraps at both ends: left from 0 goes to Count-1 and right from Count-1 goes to 0.
        // A SaveIndex of -1 goes to 0 on right and to Count-1 on left.
        if (button == LeftPageBtn)
        {
            if (SaveIndex > 0)
            {
                SaveIndex--;
            }
            else
            {
                SaveIndex = (PageCreatureList.Count - 1);
            }
        }
        else if (button == RightPageBtn)
        {
            if (SaveIndex < (PageCreatureList.Count - 1))
            {
                SaveIndex++;
            }
            else
            {
                SaveIndex = 0;
            }
        }

        UserChar = PageCreatureList[SaveIndex];
	}

	public void ActivePageButton(bool data)
	{
		LeftPageBtn.cachedGameObject.SetActive(data);
		RightPageBtn.cachedGameObject.SetActive(data);
	}
    
    private void UpdateInfo()
    {
        if (UserChar == null)
            return;
        
		// The page arrows are shown only when setPopup received a page list.
		ActivePageButton(PageCreatureList != null);
	}

	
	private void UpdateLeftInfo()
	{
        // Returns the illustration view to its starting state: art fully visible, comment hidden,
        // touch hint visible, tweens stopped, clicks allowed.
        IsEnableClickIllust = true;

		BgCommentTween.ResetToBeginning();
        IllustTouchTween.ResetToBeginning();
        IllustTween.ResetToBeginning();

        IllustSprite.alpha = 1f;
        BgCommentSprite.alpha = 0f;
        BgIllustTouchLabel.alpha = 1f;

		IllustTouchTween.enabled = false;
		BgCommentTween.enabled = false;
		IllustTween.enabled = false;
	}

	/// <summary>
	/// Works on a clone, so the original creature is unchanged; the clone is a new object, which
	/// makes the setter reload the illustration and Spine.
	/// </summary>
	public void ClickBtnLeftRightSkin(int i)
	{
		Dir DirectionTemp = (Dir)i;
		Creature NewCharacter = UserChar.Clone() as Creature;

		// Rarity cycles between the species base rarity and Creature.MaxRarity: with base 3 and
		// max 6, LEFT from 3 wraps to 6 and RIGHT from 6 wraps to 3.
		if (DirectionTemp == Dir.LEFT)
		{
			if (NewCharacter.CharRarity > NewCharacter.mInfo.CharRarity)
			{
				NewCharacter.CharUserRarity = NewCharacter.CharRarity - 1;
			}
			else
			{
				NewCharacter.CharUserRarity = Creature.MaxRarity;
			}
		}
		else
		{
			if (NewCharacter.CharRarity < Creature.MaxRarity)
			{
				NewCharacter.CharUserRarity = NewCharacter.CharRarity + 1;
			}
			else
			{
				NewCharacter.CharUserRarity = NewCharacter.mInfo.CharRarity;
			}
		}


        // Uses the grade costume whose required rarity matches the new rarity, or the creature's
        // default costume when there is none.
        CreatureCostume CashCostume = NewCharacter.AllCostumeList.Find(target => (target.CostumeType == CreatureCostume.ENUM_COSTUME_TYPE.GRADE && target.NeedRarity == NewCharacter.CharRarity));
        if (CashCostume != null)
		    NewCharacter.setCostume(CashCostume);
        else
            NewCharacter.setCostume(SingleInstance<ClientDataManager>.Instance.getCreatureDefaultCostumeData(NewCharacter.mInfo.CharNo));

		UserChar = NewCharacter;
	}

    public enum Dir
    {
        RIGHT,
        LEFT,
    }
}
