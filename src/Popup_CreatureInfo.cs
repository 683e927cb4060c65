/*
 * Displays one creature's details in a popup and sends its buttons on to the matching sub-popups,
 * plus one lock request to the server. setPopup records an optional page list and the requested
 * creature, then assigns UserChar. The UserChar setter refreshes every widget: illustration, spine
 * model, labels, transmission, equipment cells, stats panel and skill icons. It also holds a lock
 * on the shown creature for as long as it is shown. UpdateInfo then enables or greys out the
 * action buttons according to PopupType, and the left/right page buttons cycle through the page
 * list by reusing the same refresh path.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Implements IUseCreature through GetUsingCreature, which hands out UserCreature, so other popups
/// such as the review popup can ask which creature is being shown.
/// </summary>
public class Popup_CreatureInfo : PopupInstance<Popup_CreatureInfo>, IUseCreature
{
    /// <summary>
    /// UpdateInfo disables every action button in INFO mode and enables them in ACTION mode;
    /// setPopup forces INFO for creatures that belong to another user.
    /// </summary>
    public enum ENUM_CREATUREINFO_TYPE
    {
        INFO,
        ACTION
    }

    /// <summary>
    /// Called by onClickTeamChange with the shown creature, the team type it resolved and whether
    /// the creature already sits in PVE_1; a true return closes this popup.
    /// </summary>
    public delegate bool TeamChangeDelegate(Creature Creature, ENUM_TEAM_TYPE TeamTyp, bool IsOneCreature);

    /// <summary>
    /// Holds the limit key of the equipment cell clicked last; it is static, so every instance and
    /// GetEkeyConvertIndex read the same value.
    /// </summary>
    public static eKeyLimitEquip eNowLimitKey;

    [SerializeField]
    private UIButton breakLimitButton;

    /// <summary>
    /// Sets the static popup configuration inherited from PopupInstance: no background, no exit on
    /// background tap, touches blocked, and the prefab path.
    /// </summary>
    static Popup_CreatureInfo()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo";
    }

    private TeamChangeDelegate _TeamChangeCallback;
    private TeamChangeDelegate TeamChangeCallback
    {
        get { return _TeamChangeCallback; }
        set { _TeamChangeCallback = value; }
    }
    /// <summary>
    /// In INFO mode this flag alone decides whether the team change button is enabled; in ACTION
    /// mode the presence of a callback decides instead.
    /// </summary>
    public bool IsTeamChange { get; set; }

    /// <summary>
    /// Optional list the page buttons step through; when its arrays field is null, UpdateInfo hides
    /// the page buttons and the popup shows a single creature.
    /// </summary>
    private ListIndex<Creature> _PageCreatureList = new ListIndex<Creature>();
    private ListIndex<Creature> PageCreatureList
    {
        get { return _PageCreatureList; }
        set { _PageCreatureList = value; }
    }

    private ENUM_TEAM_TYPE _SelectTeamType;
    private ENUM_TEAM_TYPE SelectTeamType
    {
        get { return _SelectTeamType; }
        set { _SelectTeamType = value; }
    }

    private BgStatusScript bgStatus;

    public GameObject CreatureInfo = null;
    public GameObject CreatureStory = null;


    //UI들을 가리기 위한 오브젝트
    public GameObject HideObj = null;

    public Cell_CreatureType TypeCell = null;
    public UISprite ExpSprite = null;
    public UISprite TypeSprite = null;

    public UILabel NameLabel = null;
    public UILabel VoiceActorLabel = null;
    public UILabel LevelLabel = null;
    public UILabel UpgradeLabel = null;
    public UISprite SpineShadow = null;
    public UIGrid GradeGrid = null;

    public UILabel TransmissionValueLabel = null;
    public UILabel TransmissionNextValueLabel = null;
    public GameObject TransmissionObj = null;
    public GameObject TransmissionValueObj = null;

    public UISprite CreatureAttributeSprite = null;
    public UISprite BgSprite = null;

    /// <summary>
    /// Parent of UpgradeLabel, found in onInit and hidden on every refresh in the UserChar setter.
    /// </summary>
    private GameObject UpgradeLabelParent = null;

    //일러스트
    public UIButton IlustBtn;
    public UISprite IllustBg;
    public UISprite IllustSprite;
    public UILabel IlustLabel;
    public UIScrollView IlustScrollView;
    public UILabel IllustComment;
    public UILabel BgIllustTouchLabel;
    private TweenAlpha IllustTouchTween;

    public UIWidget BgCommentSprite;
    private TweenAlpha BgCommentTween;
    private TweenAlpha IllustTween;

    /// <summary>
    /// Every CreatureInfoNewIcon under this popup, collected in onInit and given the shown creature
    /// on each refresh.
    /// </summary>
    private CreatureInfoNewIcon[] NewIcons = null;

    //버튼들
    public UIButton LeftPageBtn = null;
    public UIButton RightPageBtn = null;
    public UIButton TestBtn = null;
    public UIButton SellBtn = null;
    public UIButton CreatureUpgradeBtn = null;
    public UIButton CreatureSkillUpgradeBtn = null;
    public UIButton CreatureRebirthBtn = null;
    public UIButton LevelUpBtn = null;
    public UIButton CreatureLockBtn = null;
    public UIButton CreatureSkillBtn = null;

    private UISprite LockSprite = null;

    private UILabel CreatureUpgradeBtnLabel = null;
    private UILabel CreatureSkillUpgradeBtnLabel = null;
    private UILabel CreatureRebirthBtnLabel = null;

    //스파인 관련
    private SkeletonAnimation Spine = null;

    //스킬 관련
    public GameObject SkillIconObj = null;
    private Cell_SkillIcon[] SkillIcons = null;
    public UIButton TeamChangeBtn;

    public UIButton ChildClearBtn;

    private GameObject SpineObj = null;

    private Cell_EquipEquipped[] EquipCells = null;

    /// <summary>
    /// _UserChar is the creature the widgets currently show, while _UserCreature is the one most
    /// recently requested; the UserCreature getter may map the latter to an entry of the page list.
    /// </summary>
    private Creature _UserChar = null;
    private Creature _UserCreature = null;

    /// <summary>
    /// Assigning this property is the single refresh path for the creature view; null clears it
    /// (see ExitPopup) and skips every widget update.
    /// </summary>
    private Creature UserChar
    {
        get { return _UserChar; }
        set
        {
            bool IsUpdateSkill = false;
            // The lock is released even when the same creature is assigned again, because the
            // non-null branch below adds it back, so the popup holds at most one lock through this
            // property.
            if (UserChar != null)
            {
                UserChar.ReleaseLock(this);
            }
            // Heavy assets (illustration atlases and spine) reload only for a different creature,
            // or for the same creature whose costume differs from BeforeCostume, e.g. after the
            // costume popup changes it.
            if ((UserChar != value && value != null) || (UserChar == value && value != null && BeforeCostume != value.Costume))
            {
                IsUpdateSkill = true;
                BeforeCostume = value.Costume;
            }

            _UserChar = value;
            // TypeCell receives the new value even when it is null.
            TypeCell.UserCreature = UserChar;

            if (UserChar != null)
            {
                // Keeps the page index on the shown creature so the next left/right click steps
                // from here.
                PageCreatureList.IIndex = PageCreatureList.IndexOf(UserChar);
                IlustScrollView.ResetPosition();
                for (int i = 0; i < NewIcons.Length; ++i)
                {
                    NewIcons[i].UserCreature = UserChar;
                }

                UserChar.AddLock(this);

                GradeCell.UserCreature = UserChar;

                // The background atlas name is built from rarity, e.g. rarity 3 gives
                // "UI_CreatureInfoPopup_Bg3_Atlas", loaded from an asset bundle under the same
                // name for bundle and asset.
                string s_Path = CommonNew.StrBuilder.AppendFormat("UI_CreatureInfoPopup_Bg{0}_Atlas", UserChar.CharRarity).ToString();

                BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(s_Path, s_Path);

                {
                    // Every equipment cell is deselected and given the creature's abilities before
                    // its item is assigned further down.
                    for (int i = 0; i < EquipCells.Length; ++i)
                    {
                        EquipCells[i].IsSelected = false;
                        EquipCells[i].SetAbility(UserChar);
                    }
                }


                if (IsUpdateSkill == true)
                {

                    {
                        // The illustration background atlas is keyed by the creature's book number
                        // rather than its CharNo.
                        string s_IllustPath = CommonNew.StrBuilder.AppendFormat("Creature_Illust_{0}_Bg_Atlas", UserChar.mInfo.CharBookNo).ToString();

                        IllustBg.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(s_IllustPath, s_IllustPath);

                        // The spine object is created once, under the shadow sprite, on first
                        // display; later creatures reuse it by swapping the skeleton through
                        // SpineManager. The negative x scale mirrors the model horizontally.
                        if (SpineObj == null)
                        {
                            SpineObj = SingleInstance<PopupManager>.Instance.addSpineWithTouchFuntion(UserChar, SpineShadow.cachedGameObject);
                            SpineObj.transform.localScale = new Vector3(-0.9f, 0.9f, 1f);
                            SpineObj.GetComponent<NGUIDepth>().type = NGUIDepth.ENUM_NGUI_DEPTH_TYPE.BACK;

                            Spine = SpineObj.GetComponent<SkeletonAnimation>();
                            f_SpineCreatureSound = SpineObj.GetComponent<SpineCreatureSound>();
                        }
                        else
                        {
                            SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(Spine, UserChar);
                        }

                        // Tells the sound component which creature's voice to play; the component
                        // was captured when the spine object was created.
                        f_SpineCreatureSound.iCreatureNo = UserChar.mInfo.CharNo;

                        UpdateLeftInfo();
                        IlustLabel.text = UserChar.mInfo.CharStory;

                        IllustComment.text = UserChar.mInfo.CharComment;

                        // Moves the story label down by however much the comment exceeds 34 units
                        // of height: a 34-high comment leaves it at y 240, a 94-high one puts it
                        // at y 180.
                        IlustLabel.cachedTransform.localPosition = new Vector3(0, 240 - (IllustComment.height - 34), 0);

                        string s_IllustAtlasPath = UserChar.IllustBattleAtlas;

                        IllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(s_IllustAtlasPath, s_IllustAtlasPath);

                    }

                }

                // The lock icon follows IsLock, and normalSprite is copied from it so the button
                // keeps that icon when it returns to its normal state.
                if (UserChar.IsLock == true)
                    LockSprite.spriteName = "icon_lock";
                else
                    LockSprite.spriteName = "icon_unlock";

                CreatureLockBtn.normalSprite = LockSprite.spriteName;

                NameLabel.text = UserChar.CharFullName;
                // The level label is set here through GameManager and then overwritten with a
                // plain "Lv n" text two lines below.
                SingleInstance<GameManager>.Instance.setCreatureLevelLabel(LevelLabel, UserChar);

                VoiceActorLabel.text = UserChar.mInfo.CharVoiceActor;

                LevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", UserChar.mLevel.NowLevel).ToString();

                // The bar shows progress within the current level: NowExp 50 against a maximum of
                // 200 for that level and rarity gives a fill of 0.25.
                ExpSprite.fillAmount = ((float)UserChar.mLevel.NowExp / (float)Creature.getMaxExp(UserChar.mLevel.NowLevel, UserChar.CharRarity));

                TypeSprite.spriteName = Creature.getTypeSpriteName(UserChar);
                SingleInstance<GameManager>.Instance.setSpriteOriginSize(TypeSprite);

                UpgradeLabelParent.SetActive(false);

                // The transmission block appears only for creatures with a transmission type; its
                // text format is looked up by a key built from the enum name, e.g.
                // "CreatureInfoTransmission_" plus the type name.
                if (UserChar.TransmissionType != Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE)
                {
                    TransmissionObj.SetActive(true);

                    TransmissionValueLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("CreatureInfoTransmission_{0}", UserChar.TransmissionType.ToString()).ToString()), UserChar.TransmissionValue).ToString();

                    Creature.Transmission _Next = UserChar.TransmissionNext;
                    // When the next step's level equals the current one there is no further step,
                    // so the next-value label is hidden; otherwise it shows the next level and the
                    // gain, e.g. values 10 and 15 show 5.
                    if (UserChar.TransmissionNow.Level == _Next.Level)
                    {
                        TransmissionNextValueLabel.cachedGameObject.SetActive(false);
                    }
                    else
                    {
                        TransmissionNextValueLabel.cachedGameObject.SetActive(true);
                        TransmissionNextValueLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoTransmissionNext"), _Next.Level, UserChar.TransmissionNextValue - UserChar.TransmissionValue).ToString();
                    }

                    // Lays the transmission widgets out again with spacing 4 after their text
                    // lengths changed.
                    NGUIManager.WidgetsSort(TransmissionValueObj, 4f);
                }
                else
                {
                    TransmissionObj.SetActive(false);
                }

                // Cells with the eNormal limit key show the first equipment set (mEquips[0]); all
                // other cells show the second set (mEquips[1]).
                for (int i = 0; i < EquipCells.Length; ++i)
                {
                    if (EquipCells[i].eLimitKey == eKeyLimitEquip.eNormal)
                    {
                        switch (EquipCells[i].EquipType)
                        {
                            case Equip.ENUM_EQUIP_TYPE.WEAPON:
                                EquipCells[i].UserObj = UserChar.mEquips[0].Weapon;
                                break;
                            case Equip.ENUM_EQUIP_TYPE.ARMOR:
                                EquipCells[i].UserObj = UserChar.mEquips[0].Armor;
                                break;
                            case Equip.ENUM_EQUIP_TYPE.ACC:
                                EquipCells[i].UserObj = UserChar.mEquips[0].Acc;
                                break;
                        }
                    }
                    else
                    {
                        switch (EquipCells[i].EquipType)
                        {
                            case Equip.ENUM_EQUIP_TYPE.WEAPON:
                                EquipCells[i].UserObj = UserChar.mEquips[1].Weapon;
                                break;
                            case Equip.ENUM_EQUIP_TYPE.ARMOR:
                                EquipCells[i].UserObj = UserChar.mEquips[1].Armor;
                                break;
                            case Equip.ENUM_EQUIP_TYPE.ACC:
                                EquipCells[i].UserObj = UserChar.mEquips[1].Acc;
                                break;
                        }
                    }
                }


                // The stats panel is created from a Resources prefab on the first display, placed
                // at (227, -92) under CreatureInfo, and reused afterwards.
                if (bgStatus)
                {
                    bgStatus._UserChar = UserChar;
                }
                else
                {
                    GameObject pfb_bgStatus = null;
                    string bgStatusPath = "Prefabs/UI/Popup/Bg_Status";
                    pfb_bgStatus = Resources.Load(bgStatusPath) as GameObject;
                    bgStatus = NGUITools.AddChild(CreatureInfo, pfb_bgStatus).GetComponent<BgStatusScript>();
                    bgStatus.cachedTransform.localPosition = new Vector3(227, -92, 0);
                    bgStatus._UserChar = UserChar;
                }

                // The icon index selects the skill type: 0 SKILL, 1 ACTION, 2 PASSIVE, 3
                // PASSIVE_COMBI1, 4 PASSIVE_COMBI2; any index past 4 falls back to SKILL.
                for (int i = 0; i < SkillIcons.Length; ++i)
                {
                    Skill.ENUM_SKILL_TYPE eSkillType = Skill.ENUM_SKILL_TYPE.SKILL;
                    switch (i)
                    {
                        case 1:
                            eSkillType = Skill.ENUM_SKILL_TYPE.ACTION;
                            break;
                        case 2:
                            eSkillType = Skill.ENUM_SKILL_TYPE.PASSIVE;
                            break;
                        case 3:
                            eSkillType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1;
                            break;
                        case 4:
                            eSkillType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2;
                            break;
                    }
                    SkillIcons[i].setUserCreatureSkill(UserChar, eSkillType, UserChar.IsChain(eSkillType));
                }
                CreatureAttributeSprite.spriteName = Creature.getAttributeSpriteName(UserChar);
            }

        }
    }

    /// <summary>
    /// Returns the stored creature when there is no page list, the list is empty, or the creature
    /// is not in it; otherwise it returns the list's Current entry for that creature.
    /// </summary>
    public Creature UserCreature
    {
        get
        {
            if (PageCreatureList.arrays == null || PageCreatureList.Count == 0 ||
                PageCreatureList.arrays.Contains(_UserCreature) == false)
                return _UserCreature;
            else
                return PageCreatureList.Current(_UserCreature);
        }
        // The setter also syncs the page index and relabels the level-up button, but changes no
        // other widget; UpdateCreatureInfo must follow to refresh the view.
        set
        {
            _UserCreature = value;
            PageCreatureList.IIndex = PageCreatureList.IndexOf(_UserCreature);
            checkLevelExceed();
        }
    }

    private Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE _PopupType;
    /// <summary>
    /// Assigning the same value again is a no-op.
    /// </summary>
    private Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE PopupType
    {
        get { return _PopupType; }
        set
        {
            if (_PopupType == value)
                return;
            _PopupType = value;
        }
    }

    private Cell_CreatureRarity GradeCell = null;

    private Equip SelectedEquip = null;

    /// <summary>
    /// Caches child components and wires every button by handler name through EventDelegate, so
    /// renaming one of these private handlers means updating its string here too.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        GradeCell = GetComponent<Cell_CreatureRarity>();
        NewIcons = GetComponentsInChildren<CreatureInfoNewIcon>();
        // ACTION is the default mode until setPopup chooses one.
        PopupType = Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION;

        EquipCells = this.GetComponentsInChildren<Cell_EquipEquipped>();

        SkillIcons = SkillIconObj.GetComponentsInChildren<Cell_SkillIcon>();

        UpgradeLabelParent = UpgradeLabel.cachedTransform.parent.gameObject;

        LockSprite = CreatureLockBtn.GetComponent<UISprite>();

        // The three tweens found here drive the illustration fade in onClickIllust and the
        // completion notice in onFinishIllust.
        IsEnableClickIllust = true;
        IllustTouchTween = BgIllustTouchLabel.GetComponent<TweenAlpha>();
        BgCommentTween = BgCommentSprite.GetComponent<TweenAlpha>();
        IllustTween = IllustSprite.GetComponent<TweenAlpha>();

        CreatureUpgradeBtnLabel = CreatureUpgradeBtn.GetComponentInChildren<UILabel>();
        CreatureRebirthBtnLabel = CreatureRebirthBtn.GetComponentInChildren<UILabel>();
        CreatureSkillUpgradeBtnLabel = CreatureSkillUpgradeBtn.GetComponentInChildren<UILabel>();

        {
            // The clicked button is passed as the handler's parameter so onClickPage can tell left
            // from right by the GameObject name.
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickPage");
            check.parameters[0].obj = LeftPageBtn;
            LeftPageBtn.onClick.Add(check);
        }
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickPage");
            check.parameters[0].obj = RightPageBtn;
            RightPageBtn.onClick.Add(check);
        }
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickTest");
            TestBtn.onClick.Add(check);
        }
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickSell");
            SellBtn.onClick.Add(check);
        }
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickCreatureEvolution");
            CreatureUpgradeBtn.onClick.Add(check);
        }
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickCreatureRebirth");
            CreatureRebirthBtn.onClick.Add(check);
        }
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickCreatureLock");
            CreatureLockBtn.onClick.Add(check);
        }
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickCreatureSkill");
            CreatureSkillBtn.onClick.Add(check);
        }
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickTeamChange");
            TeamChangeBtn.onClick.Add(check);
        }

        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickIllust");
            IlustBtn.onClick.Add(check);
        }

        EventDelegate lvUpCheck = new EventDelegate();
        lvUpCheck.Set(this, "onClickLevelUp");
        LevelUpBtn.onClick.Add(lvUpCheck);

        {
            // When the comment fade finishes, onFinishIllust sets the illustration click flag back
            // to true.
            EventDelegate check = new EventDelegate();
            check.Set(this, "onFinishIllust");
            BgCommentTween.onFinished.Add(check);
        }

        EventDelegate check2 = new EventDelegate();
        check2.Set(this, "onClickChildClear");
        ChildClearBtn.onClick.Add(check2);

        EventDelegate check3 = new EventDelegate();
        check3.Set(this, "onClickBreakLimit");
        breakLimitButton.onClick.Add(check3);

        EventDelegate check4 = new EventDelegate();
        check4.Set(this, "onClickResetTrans");
        TransResetBtn.onClick.Add(check4);
    }

    /// <summary>
    /// Equipment cell handlers are wired here, each passing its own cell, so onClickEquip knows
    /// which slot type and limit key were clicked.
    /// </summary>
    protected override void onStart()
    {
        base.onStart();

        for (int i = 0; i < EquipCells.Length; ++i)
        {
            EventDelegate check = new EventDelegate();
            check.Set(this, "onClickEquip");
            check.parameters[0].obj = EquipCells[i];

            EquipCells[i].Button.onClick.Add(check);
        }

        LeftPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_UpDown", "Open"));
        RightPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_UpDown", "Open"));

    }

    /// <summary>
    /// Runs when the popup refreshes: it plays the open sound, reveals the HideObj widgets,
    /// refreshes the level button and background, and then checks tutorials and beginner quests.
    /// </summary>
    protected override void UIUpdate()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");

        base.UIUpdate();

        HideObj.SetActive(true);

        // CompareTo returns 0 on an exact name match, so the test battle button is disabled while
        // the game scene is focused.
        if(0 == Scene.FocusSceneName.CompareTo("PlayGameScene"))
        {
            TestBtn.isEnabled = false;
        }
        
        checkLevelExceed();

        UpdateLeftInfo();
        HideUI();

        setBackGround();

        // A tutorial check runs only when no scenario is in progress.
        if (MonoSingleInstance<ScenarioManager>.Instance.CheckScenario() == false)
        {
            SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
        }

        MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer();

    }

    /// <summary>
    /// Reads _UserCreature directly, so a creature must already be assigned; the button becomes
    /// "LevelExceed" only when the content is open and this creature qualifies, otherwise it shows
    /// "LevelUp".
    /// </summary>
    private void checkLevelExceed()
    {
        if (SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() == true && _UserCreature.IsEnableLevelExceed)
        {
            LevelUpBtn.titlelabel.text = SingleInstance<StringManager>.Instance.getString("LevelExceed");
            LevelUpBtn.titleSprite.spriteName = "icon_cw";
        }
        else
        {
            LevelUpBtn.titlelabel.text = SingleInstance<StringManager>.Instance.getString("LevelUp");
            LevelUpBtn.titleSprite.spriteName = "icon_lv";
        }
    }

    /// <summary>
    /// Besides the base refresh, asks the active squad popup to rebuild its list, so changes made
    /// here show up there.
    /// </summary>
    public override void SceneUpdate()
    {
        base.SceneUpdate();
        PopupInstance<Popup_Squad>.ActivePopup().UpdateSquadList();
    }

    /// <summary>
    /// Clearing UserChar releases this popup's lock on the creature; BeforeCostume is cleared so no
    /// costume from this session is compared against the next one.
    /// </summary>
    protected override void ExitPopup()
    {
        base.ExitPopup();

        UserChar = null;
        BeforeCostume = null;
    }
    /// <summary>
    /// Turns the static limit key into a zero-based index by subtracting one and clamping at zero:
    /// enum value 0 or 1 gives 0, and 2 gives 1.
    /// </summary>
    public static int GetEkeyConvertIndex()
    {
        int InseredEkeyNumber = ((int)eNowLimitKey - 1);
        if (InseredEkeyNumber < 0)
            return 0;

        return InseredEkeyNumber;
    }
    public void setPopup(Creature Creature, ENUM_CREATUREINFO_TYPE PopupType, ENUM_TEAM_TYPE CreatureTeamType = ENUM_TEAM_TYPE.PVE_1, TeamChangeDelegate TeamCallback = null,
        List<Creature> PageList = null, bool IsTeamChange = false)
    {
        if (Creature.TargetUser != MonoSingleInstance<AccountManager>.Instance.Player)
        {
            PopupType = ENUM_CREATUREINFO_TYPE.INFO;
            IsTeamChange = false;
        }

        // The page list is assigned before UserCreature so the index lookup in that setter runs
        // against the new list.
        PageCreatureList.arrays = PageList;
        UserCreature = Creature;
        this.PopupType = PopupType;
        SelectTeamType = CreatureTeamType;
        this.IsTeamChange = IsTeamChange;
        TeamChangeCallback = TeamCallback;

        // UpdateCreatureInfo must run before UpdateInfo, which returns early while UserChar is
        // still null.
        UpdateCreatureInfo();

        UpdateInfo();
    }

    /// <summary>
    /// Called on a popup refresh: it reassigns UserChar from UserCreature and relabels the level
    /// button.
    /// </summary>
    protected override void updatePopup()
    {
        UpdateCreatureInfo();
        checkLevelExceed();
    }

    /// <summary>
    /// Takes the entry at the current page index as the requested creature and refreshes the view
    /// from it.
    /// </summary>
    private void UpdateCreaturePageInfo()
    {
        UserCreature = PageCreatureList.Current();
        UpdateCreatureInfo();
    }

    private void UpdateCreatureInfo()
    {
        UserChar = UserCreature;
    }

    private bool IsEnableClickIllust = true;

    private List<Item> EquipList = null;

    [SerializeField]
    private UIButton TransResetBtn;

    /// <summary>
    /// Fades the illustration in from 0 to 1 and restarts the comment fade with the same range.
    /// </summary>
    private void onClickIllust()
    {
        IllustTween.from = 0f;
        IllustTween.to = 1f;
        IllustTween.ResetToBeginning();
        IllustTween.Play();

        {
            float Time = 0f;

            BgCommentTween.from = Time;
            BgCommentTween.to = 1f - Time;
            BgCommentTween.ResetToBeginning();
            BgCommentTween.Play();
        }
    }

    private void onFinishIllust()
    {
        IsEnableClickIllust = true;
    }

    /// <summary>
    /// Both branches open the same confirmation and callback; only the message differs, depending
    /// on whether the creature is locked now.
    /// </summary>
    private void onClickCreatureLock()
    {
        if (UserChar.IsLock == true)
        {
            PopupInstance<Popup_Confirm>.Show().setPopupConfirm(UserChar.mInfo.CharName, Color.white,
                SingleInstance<StringManager>.Instance.getString("CreatureInfoUnLock")
                , SingleInstance<StringManager>.Instance.getString("Confirm"), CallbackCreatureLock);
        }
        else
        {
            PopupInstance<Popup_Confirm>.Show().setPopupConfirm(UserChar.mInfo.CharName, Color.white,
                SingleInstance<StringManager>.Instance.getString("CreatureInfoLock")
                , SingleInstance<StringManager>.Instance.getString("Confirm"), CallbackCreatureLock);
        }
    }

    private void CallbackCreatureLock()
    {
        // Requests the opposite of the current state: a locked creature sends "0", an unlocked one
        // "1". No response handler is passed, so this method does not update the lock icon.
        string IsLock = (!UserChar.IsLock ? "1" : "0");

        Dictionary<string, string> param_dic = new Dictionary<string, string>();
        param_dic.Add("creature_no", UserChar.CharTag.ToString());
        param_dic.Add("is_lock", IsLock);

        SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_lock.php", param_dic, null, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    private void onClickCreatureSkill()
    {
        // HideObj stays hidden while the skill upgrade popup is open; ResponseSkillExit, set as
        // that popup's exit callback, reveals it again.
        HideObj.SetActive(false);
        ClearChildPopup();
        PopupInstance<Popup_CreatureInfoSkillUpgrade>.Show().setSkillUpgrade(UserChar);
        PopupInstance<Popup_CreatureInfoSkillUpgrade>.ActivePopup().exitCallback = ResponseSkillExit;
    }

    private void ResponseSkillExit()
    {
        HideObj.SetActive(true);
    }

    private void onClickLevelUp()
    {
        PopupInstance<Popup_CreatureLevelup>.Show().setPopup(UserCreature, true);
    }

    private void onClickCreatureEvolution()
    {
        // Evolution is refused with a message once rarity reaches Creature.MaxRarity.
        if (UserCreature.CharRarity >= Creature.MaxRarity)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureEvolutionDeniedMax"));
        }
        else
        {
            PopupInstance<Popup_CreatureEvolution>.Show().UserCreature = UserCreature;
        }
    }

    /// <summary>
    /// For the PVE team types, the target becomes whichever PVE team already contains the creature,
    /// checked in the order PVE_1, PVE_2, PVE_3; with no match, the selected team is kept. Only
    /// membership in PVE_1 sets the flag passed to the callback.
    /// </summary>
    private void onClickTeamChange()
    {
        bool IsExistenceBeforeTeam = false;
        ENUM_TEAM_TYPE eTargetTeamType = SelectTeamType;
        switch (SelectTeamType)
        {
            case ENUM_TEAM_TYPE.PVE_1:
            case ENUM_TEAM_TYPE.PVE_2:
            case ENUM_TEAM_TYPE.PVE_3:
                if (UserChar.IsParty(ENUM_TEAM_TYPE.PVE_1) == true)
                {
                    eTargetTeamType = ENUM_TEAM_TYPE.PVE_1;
                    IsExistenceBeforeTeam = true;
                }
                else if (UserChar.IsParty(ENUM_TEAM_TYPE.PVE_2) == true)
                {
                    eTargetTeamType = ENUM_TEAM_TYPE.PVE_2;
                }
                else if (UserChar.IsParty(ENUM_TEAM_TYPE.PVE_3) == true)
                {
                    eTargetTeamType = ENUM_TEAM_TYPE.PVE_3;
                }
                break;
        }



        // With no callback nothing happens; the popup closes only when the callback reports
        // success.
        if (TeamChangeCallback != null && TeamChangeCallback.Invoke(UserChar, eTargetTeamType, IsExistenceBeforeTeam))
        {
            onClickExit();
        }
    }

    /// <summary>
    /// Starts a demo battle with this creature through PlayGameManager.
    /// </summary>
    public void onClickTest()
    {
        SingleInstance<PlayGameManager>.Instance.demoAbility = UserChar;
        SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.DEMO_CREATURE,null,null,true,true);
    }

    /// <summary>
    /// A locked creature cannot be sold; an unprevented one goes to the shared confirmation popup,
    /// which hides this popup once the sale is confirmed; a prevented one gets a scenario-specific
    /// or a generic message.
    /// </summary>
    public void onClickSell()
    {
        if (UserChar.IsLock == true)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoSellError2"), null);
        }
        else if (UserChar.IsPrevent == false)
        {
            Popup_Confirm ConfirmPopup = SingleInstance<PopupManager>.Instance.ConfirmPopup;
            ConfirmPopup.setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.SELL, UserChar);
            ConfirmPopup.setConfirmCallback(PopupInstance<Popup_CreatureInfo>.Hide);
        }
        else
        {
            if (UserChar.IsScenarioPrevent == true)
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoSellErrorScenario"), null);
            else
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoSellError"), null);
        }
    }

    private void onClickCreatureRebirth()
    {
        PopupInstance<Popup_CreatureTransmission>.Show().UserCreature = UserCreature;
    }

    private void onClickEquip(Cell_EquipEquipped icon)
    {
        // Equipment can be changed in ACTION mode, or in INFO mode when the creature belongs to
        // the logged-in player.
        if (PopupType == Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION ||
            (PopupType == Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.INFO && UserChar.TargetUser == MonoSingleInstance<AccountManager>.Instance.Player))
        {
            if (!icon.IsCanUse())
            {
                return;
            }
            
            // The clicked cell's limit key is stored statically for later readers such as
            // GetEkeyConvertIndex.
            eNowLimitKey = icon.eLimitKey;
            UpdateLeftInfo();

            // Clicking the slot type whose equipment popup is already open closes it; any other
            // click closes child popups and opens a fresh one tracked as a child.
            if (PopupInstance<Popup_CreatureInfoEquip>.IsActive && PopupInstance<Popup_CreatureInfoEquip>.ActivePopup().SelectedEquipType == icon.EquipType)
                PopupInstance<Popup_CreatureInfoEquip>.Hide();
            else
            {
                ClearChildPopup();
                Popup_CreatureInfoEquip _Popup = PopupInstance<Popup_CreatureInfoEquip>.Show();

                _Popup.setEquipCreatureTarget(UserChar, icon.EquipType);
                PushChildPopup(_Popup);
                if (icon.EquipType == Equip.ENUM_EQUIP_TYPE.ACC)
                {
                    setQuestBeginer();
                }
            }
        }
    }

    private void responseTeamExclude(JSONNode data)
    {
        onClickExit();
    }

    /// <summary>
    /// Paging wraps around: with 5 creatures, Left at index 0 moves to 4 and Right at index 4 moves
    /// to 0. The direction comes from the button's GameObject name containing "Left" or "Right".
    /// </summary>
    private void onClickPage(UIButton button)
    {
        if (PageCreatureList == null || PageCreatureList.Count <= 0)
            return;

        ClearChildPopup();

        if (button.cachedGameObject.name.Contains("Left"))
        {
            if (PageCreatureList.IIndex > 0)
            {
                --PageCreatureList.IIndex;
            }
            else
            {
                PageCreatureList.IIndex = PageCreatureList.Count - 1;
            }
        }
        else if (button.cachedGameObject.name.Contains("Right"))
        {
            if (PageCreatureList.IIndex < PageCreatureList.Count - 1)
            {
                ++PageCreatureList.IIndex;
            }
            else
            {
                PageCreatureList.IIndex = 0;
            }
        }

        UpdateCreaturePageInfo();
        UpdateInfo();
    }

    /// <summary>
    /// Shows or hides both page buttons together.
    /// </summary>
    public void ActivePageButton(bool data)
    {
        LeftPageBtn.cachedGameObject.SetActive(data);
        RightPageBtn.cachedGameObject.SetActive(data);
    }

    private void onClickChildClear()
    {
        ClearChildPopup();
    }

    /// <summary>
    /// Sets button states for the current mode and team membership; it does nothing until a
    /// creature is shown.
    /// </summary>
    private void UpdateInfo()
    {
        if (UserChar == null)
            return;

        ActivePageButton(PageCreatureList.arrays != null);

        switch (PopupType)
        {
            case Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.INFO:
                CreatureUpgradeBtnLabel.color = Color.gray;
                CreatureRebirthBtnLabel.color = CreatureUpgradeBtnLabel.color;
                CreatureSkillUpgradeBtnLabel.color = CreatureUpgradeBtnLabel.color;

                CreatureUpgradeBtn.isEnabled = false;
                CreatureSkillUpgradeBtn.isEnabled = false;
                CreatureRebirthBtn.isEnabled = false;
                LevelUpBtn.isEnabled = false;
                SellBtn.isEnabled = false;
                TeamChangeBtn.isEnabled = IsTeamChange;
                CreatureLockBtn.isEnabled = false;
                CreatureUpgradeBtn.BtnSprite.color = Color.black;
                CreatureSkillUpgradeBtn.BtnSprite.color = Color.black;
                CreatureRebirthBtn.BtnSprite.color = Color.black;
                LevelUpBtn.BtnSprite.color = Color.black;
                SellBtn.BtnSprite.color = Color.black;
                TeamChangeBtn.BtnSprite.color = Color.black;
                break;
            case Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION:
                // In ACTION mode the upgrade, rebirth and skill labels share this light yellow,
                // and the team button turns black when no callback is set.
                CreatureUpgradeBtnLabel.color = new Color(0.98039216f, 0.93333334f, 0.5921569f);
                CreatureRebirthBtnLabel.color = CreatureUpgradeBtnLabel.color;
                CreatureSkillUpgradeBtnLabel.color = CreatureUpgradeBtnLabel.color;

                CreatureUpgradeBtn.isEnabled = true;
                CreatureSkillUpgradeBtn.isEnabled = true;
                CreatureRebirthBtn.isEnabled = true;
                LevelUpBtn.isEnabled = true;
                SellBtn.isEnabled = true;
                TeamChangeBtn.isEnabled = TeamChangeCallback != null ? true : false;
                CreatureLockBtn.isEnabled = true;
                CreatureUpgradeBtn.BtnSprite.color = Color.white;
                CreatureSkillUpgradeBtn.BtnSprite.color = Color.white;
                CreatureRebirthBtn.BtnSprite.color = Color.white;
                LevelUpBtn.BtnSprite.color = Color.white;
                SellBtn.BtnSprite.color = Color.white;
                TeamChangeBtn.BtnSprite.color = TeamChangeBtn.isEnabled == false ? Color.black : Color.white;
                break;
        }

        // Whether the creature is already in any PVE team decides between the two team button
        // icons, e.g. a creature in PVE_2 while PVE_1 is selected still gets "menu_icon_04_1".
        bool IsTeamExclude = false;
        if (TeamChangeBtn.enabled == true)
        {
            switch (SelectTeamType)
            {
                case ENUM_TEAM_TYPE.PVE_1:
                case ENUM_TEAM_TYPE.PVE_2:
                case ENUM_TEAM_TYPE.PVE_3:
                    IsTeamExclude = UserChar.IsParty(ENUM_TEAM_TYPE.PVE_1) || UserChar.IsParty(ENUM_TEAM_TYPE.PVE_2) || UserChar.IsParty(ENUM_TEAM_TYPE.PVE_3);
                    break;
            }
        }

        if (IsTeamExclude == true)
        {
            TeamChangeBtn.BtnSprite.spriteName = "menu_icon_04_1";
        }
        else
        {
            TeamChangeBtn.BtnSprite.spriteName = "menu_icon_04";
        }

        // Copies the icon into normalSprite so the button keeps it in its normal state.
        TeamChangeBtn.normalSprite = TeamChangeBtn.BtnSprite.spriteName;
    }

    /// <summary>
    /// Only re-enables the illustration click flag; the UserChar setter and onClickEquip call it
    /// during a refresh.
    /// </summary>
    private void UpdateLeftInfo()
    {
        IsEnableClickIllust = true;
    }

    public void onClickBreakLimit()
    {        
        // Limit break is refused with a warning once LimitBreakLevel reaches 3 or more.
        if (UserCreature.LimitBreakLevel() >= 3)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureBreakLimitWarning3"));
            return;
        }
        PopupInstance<Popup_CreatureBreakLimit>.Show().userCreature = UserCreature;
    }

    /// <summary>
    /// 분신 초기화
    /// </summary>
    public void onClickResetTrans()
    {
        PopupInstance<Popup_CreatureTransReset>.Show().TargetCreature = UserCreature;
    }
    /// <summary>
    /// Hides one object, shows another, then plays the same illustration fade as the illustration
    /// button.
    /// </summary>
    public void OnClickSetFalse(GameObject falseObj, GameObject trueObj)
    {
        falseObj.SetActive(false);
        trueObj.SetActive(true);
        onClickIllust();
    }

    /// <summary>
    /// Runs when the costume popup closes: reassigning the current page creature makes the UserChar
    /// setter reload the illustration if the costume changed. Without a page list it does nothing.
    /// </summary>
    private void UpdateCreatureFromCurrent()
    {
        if (PageCreatureList.arrays != null)
            UserChar = PageCreatureList.Current();
    }

    public void OnClickCostumeBtn()
    {
        // The costume popup gets the page list so it can page through the same creatures.
        Popup_CreatureCostumeInfo _Popup = PopupInstance<Popup_CreatureCostumeInfo>.Show();
        _Popup.setPopup(_UserChar, Popup_CreatureCostumeInfo.ENUM_CREATUREINFO_TYPE.ACTION ,PageCreatureList);
        _Popup.exitCallback = UpdateCreatureFromCurrent;
    }

    private void Focused()
    {
        // Asks the squad popup to reset its material scroll only when this popup was opened with a
        // page list.
        if (_PageCreatureList.arrays != null)
        {
            PopupInstance<Popup_Squad>.ActivePopup().resetMatrialScroll(false);
        }
    }

    public void OnClickCreatureReviewBtn()
    {
        // The review popup gets onClickPage as its paging handler only when a page list exists.
        if (_PageCreatureList.arrays != null)
        {
            PopupInstance<Popup_CreatureReview>.Show().SetPopup(this, onClickPage);
        }
        else
        {
            PopupInstance<Popup_CreatureReview>.Show().SetPopup(this);
        }
    }
    /// <summary>
    /// IUseCreature member; it returns the requested creature as mapped by the page list, which can
    /// differ from the one currently drawn.
    /// </summary>
    public Creature GetUsingCreature()
    {
        return UserCreature;
    }






    /// <summary>
    /// The costume shown at the last heavy reload; the UserChar setter compares it with the new
    /// costume to decide whether the illustration and spine must reload.
    /// </summary>
    private CreatureCostume BeforeCostume = null;
    /// <summary>
    /// Sound component on the spine object, captured when that object is created and told the
    /// creature number on every heavy reload.
    /// </summary>
    private SpineCreatureSound f_SpineCreatureSound = null;
}
