/*
 * Shows today's day dungeons grouped by attribute, with one tab button (tag_atribute_Btn) and one
 * scroll of level cells per attribute. On each UI update it fills tabs and scrolls from
 * DayDungeon.todayDungeonList, clicks every non-empty tab in list order, and then picks a default
 * level for whichever dungeon ended up selected. The chosen dungeon and level live in the static
 * m_SelectedContainer, which Popup_DayDungeonEnterScene and Popup_DayDungeonResult also read, so
 * the selection outlives this popup instance. A coroutine started in onUse keeps the
 * remaining-chance label current, and the tabs share a static panel reference so only one dungeon
 * panel is shown at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;
using System.Text;
using UnityEngine.UI;

public class Popup_DayDungeon : PopupInstance<Popup_DayDungeon>
{
    public UISprite m_DayDungeonMark;
    /// <summary>
    /// Static, so the selected dungeon, level, cleared flag and entry check are shared with the
    /// enter and result popups and survive reopening this popup.
    /// </summary>
    public static SelectedDayDungeon m_SelectedContainer = new SelectedDayDungeon();
    public UIButton c_btnEnter;
    public UltimateScrollForPrefab [] f_ultimateScs;
    public UltimateScrollForPrefab f_ultiscrollClearReward;
    public UILabel f_lbLeftCntToEnter;

    /// <summary>
    /// Maps each attribute to its level scroll; filled in onStart, and MakeDungeonCell and
    /// MakeAutoSelect index it by a dungeon's attType.
    /// </summary>
    Dictionary<SpecialDungeon.AttributeType, UltimateScrollForPrefab> m_dicUlti = new Dictionary<SpecialDungeon.AttributeType, UltimateScrollForPrefab>();
    tag_atribute_Btn[] c_btnTabs;
    Cell_UIIllust c_UIIllust;

    public GameObject f_goSelectedBg;

    int m_iChance;
    double leftTime;

    /// <summary>
    /// Runs once before any instance exists and sets the base popup options; _PopupName is the
    /// Resources path of the prefab that gets loaded.
    /// </summary>
    static Popup_DayDungeon()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_DayDungeon/Popup_DayDungeon";
    }
    /// <summary>
    /// 배경체인지
    /// </summary>
    public void ChangeBg(GameObject _bg)
    {
        // Switches only when a different background is passed: the previous one is hidden, the new
        // one is shown and remembered, so a repeated click on the same tab does nothing here.
        if (_bg != f_goSelectedBg)
        {
            if (f_goSelectedBg != null)
            {
                f_goSelectedBg.SetActive(false);
            }

            _bg.SetActive(true);
            f_goSelectedBg = _bg;
        }
    }

    protected override void onStart()
    {
        c_UIIllust = GetComponentInChildren<Cell_UIIllust>(true);

        // Attribute values from FIRE up to 3 map to scroll elements at value minus one; for
        // example, a value of 1 uses f_ultimateScs[0].
        for (SpecialDungeon.AttributeType i = SpecialDungeon.AttributeType.FIRE; (int)i < 4; i++)
        {
            m_dicUlti.Add(i, f_ultimateScs[(int)i - 1]);
        }
        base.onStart();

        // Includes inactive children; GetBtnFromAtribute indexes this array by attribute value
        // minus one, so the child order must match the attribute order.
        c_btnTabs = GetComponentsInChildren<tag_atribute_Btn>(true);
    }

    public override bool IsEnablePopup
    {
        get
        {
            List<int> tmpList = AccountManager.Instance.Player.MaxClearStageNums;
            // For example, a max clear of [1, 14] shows the limit message and returns false, while
            // [1, 15] or [2, 1] returns true.
            bool _IsEnable = tmpList[0] > 1 || (tmpList[0] == 1 && tmpList[1] == 15);
            if (_IsEnable == false)
            {
                string tmpStr = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("ContentLimitComment1"), 1, 1, 15).ToString();
                Popup_Message.Show().setMessage(tmpStr);
            }

            return _IsEnable;
        }
    }

    public override void SceneUpdate()
    {
        base.SceneUpdate();
        // Rebuilds the tabs and level cells from today's list; CheckDungeonLevelOpen has an empty
        // body.
        OnInitDungeon();
        CheckDungeonLevelOpen();
    }

    void CheckDungeonLevelOpen()
    {
       
    }

    protected override void UIUpdate()
    {
        SoundManager.Instance.playEffect("Sound_Effect_UpDown", "Open");
        base.UIUpdate();

        popupScript.AddGlobalNavi(StringManager.Instance.getString("DayDungeon"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, 
            new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GARNET});

        // Cells and tabs are built first, because AutoSelectDungeon clicks tabs that need their
        // dungeon object set, and SelectDungeonDefault reads cells from the scrolls.
        OnInitDungeon();
        ChangeToDaysMark();
        AutoSelectDungeon();
        HideUI();
    }

    /// <summary>
    /// scroll 누르면 선택하는 작업.
    /// </summary>
    public void ChangeSelectedDungeon(SpecialDungeon.DungeonObject _selecObj)
    {
        // Called by a tab click: it stores the dungeon in the shared container and then picks its
        // default level.
        DayDungeonSelected = _selecObj;
        SelectDungeonDefault();
    }


    /// <summary>
    /// 날이 바껴서 선택된 스테이지를 기본 스테이지로 선택.
    /// </summary>
    public void SelectDungeonDefault()
    {
        // Every cell whose level is at most clearLevel + 1 is selected and clicked in turn, so the
        // last qualifying cell in list order wins; with clearLevel 2 and levels 1 to 5 in order,
        // levels 1, 2 and 3 qualify and level 3 ends up selected.
        if (DayDungeonSelected == null)
            return;

        List<Cell_Base> Ucl = GetUltiCell_FromAtribute(DayDungeonSelected.attType).m_GenericList;

        for (int i = 0; i < Ucl.Count; ++i)
        {
            Cell_DayDungeon_Detail _cell = Ucl[i] as Cell_DayDungeon_Detail;

            if (_cell.DungeonLevel != null && _cell.DungeonLevel.dungeonObject.clearLevel + 1 >= _cell.DungeonLevel.level)
            {
                SelectedLevelDungeon = _cell.DungeonLevel;
                _cell.OnClickCell();
            }
        }
    }


    /// <summary>
    /// 던전 리스트
    /// </summary>
    private void OnInitDungeon()
    {
        List<SpecialDungeon.DungeonObject>  dungeonObjectList = DayDungeon.todayDungeonList;
        for (int i = 0; i < dungeonObjectList.Count; ++i)
        {
            MakeDungeonCell(dungeonObjectList[i]);
        }
    }


    /// <summary>
    /// scroll에 셀 만듦.
    /// </summary>
    /// <param name="dungeonObj"></param>
    private void MakeDungeonCell(SpecialDungeon.DungeonObject dungeonObj)
    {
        // 아이템이 있는경우만 보여야함 flase
        bool IsItem = dungeonObj.dungeonLevelList.Count == 0 ? false : true;
        // 속성도 만들어줌
        GetBtnFromAtribute(dungeonObj.attType).Toggle.Set(IsItem, true);
        // The tab toggle is on only when the dungeon has levels, and the tab keeps the dungeon
        // object so a later click can select it; a dungeon with no levels leaves its scroll
        // unchanged.
        GetBtnFromAtribute(dungeonObj.attType).SetDungeon(dungeonObj);
        // 아이템이 없는경우 지나감
        if (!IsItem)
            return;
        // 던전 셀을 셋팅한다
        m_dicUlti[dungeonObj.attType].InvalidateList(dungeonObj.dungeonLevelList, true);
    }

    #region AutoMatic Select 

    /// <summary>
    /// Each non-empty dungeon's scroll is refreshed and its tab is clicked, so the tab click
    /// handling the last non-empty dungeon decides the selection before the default level is
    /// chosen.
    /// </summary>
    private void AutoSelectDungeon()
    {
        List<SpecialDungeon.DungeonObject> dungeonObjectList = DayDungeon.todayDungeonList;
        for (int i = 0; i < dungeonObjectList.Count; ++i)
        {
            MakeAutoSelect(dungeonObjectList[i]);
        }
        SelectDungeonDefault();
    }

    private void MakeAutoSelect(SpecialDungeon.DungeonObject dungeonObj)
    {
        bool IsItem = dungeonObj.dungeonLevelList.Count == 0 ? false : true;
        if (!IsItem)
            return;
        m_dicUlti[dungeonObj.attType].InvalidateList(dungeonObj.dungeonLevelList, true);
        // Simulates a user tab click, which hides the previously shown panel and calls
        // ChangeSelectedDungeon when the panel changes.
        GetBtnFromAtribute(dungeonObj.attType).OnClick();
    }
    #endregion


    /// <summary>
    /// Returns null until onStart has filled c_btnTabs; the index is the attribute value minus one.
    /// </summary>
    tag_atribute_Btn GetBtnFromAtribute(SpecialDungeon.AttributeType _atttype)
    {
        if (c_btnTabs == null)
            return null;

        return c_btnTabs[(int)_atttype - 1];
    }


    UltimateScrollForPrefab GetUltiCell_FromAtribute(SpecialDungeon.AttributeType _atttype)
    {
        if (f_ultimateScs == null)
            return null;

        return f_ultimateScs[(int)_atttype - 1];
    }


    void SetCell_OnClickTapIvalidate(SpecialDungeon.AttributeType _atttype)
    {
        List<Cell_Base> Ucl = GetUltiCell_FromAtribute(_atttype).m_GenericList;

        for (int i = 0; i < Ucl.Count; ++i)
        {
            Cell_DayDungeon_Detail _cell = Ucl[i] as Cell_DayDungeon_Detail;
        }
    }

    /// <summary>
    /// 셀 클릭 
    /// </summary>
    /// <param name="_dlevel"></param>
    public void OnClickCell(SpecialDungeon.DungeonLevel _dlevel)
    {
        // The boss illustration always updates, but when a level has no rewards the method returns
        // before the reward list and the selection change, so the previous level stays selected.
        c_UIIllust.SetCreature(_dlevel.boss);
        if (_dlevel.rewardList.Count == 0)
            return;

        f_ultiscrollClearReward.InvalidateList(_dlevel.rewardList);
        SelectedLevelDungeon = _dlevel;

        // Only the button color reflects whether the level is open; whether entry is allowed is
        // checked later in OnClickEnter through the shared container.
        if (_dlevel.IsOpened)
        {
            c_btnEnter.defaultColor = Color.white;
        }
        else
        {
            c_btnEnter.defaultColor = Color.gray;
        }
    }
    public SpecialDungeon.DungeonLevel SelectedLevelDungeon
    {
        get { return m_SelectedContainer.m_selectedLevelDungeon; }
        set { m_SelectedContainer.m_selectedLevelDungeon = value; }
    }

    public SpecialDungeon.DungeonObject DayDungeonSelected
    {
        get { return m_SelectedContainer.m_dayDungeonSelected; }
        set { m_SelectedContainer.m_dayDungeonSelected = value; }
    }

    public SpecialDungeon DayDungeon
    {
        // Every read reloads the player's current DayDungeon into the container, so a value passed
        // to the setter lasts only until the next read.
        get { m_SelectedContainer.m_DayDungeon = AccountManager.Instance.Player.DayDungeon; return m_SelectedContainer.m_DayDungeon; }
        set { m_SelectedContainer.m_DayDungeon = value; }
    }

    protected override void updatePopup()
    {
        base.updatePopup();
    }

    protected override void onUse()
    {
        base.onUse();
        // Stopping by name first keeps repeated onUse calls from running two label loops at once.
        StopCoroutine("Set_LabelLeftCntToEnterStage");
        StartCoroutine("Set_LabelLeftCntToEnterStage");
    }

    /// <summary>
    /// Loops for as long as the popup object runs it, waiting a frame each pass and skipping until
    /// a dungeon is selected; the label reads like "[FAED7D]3[-]/5(11:40)", where the bracket tags
    /// are NGUI color markup.
    /// </summary>
    IEnumerator Set_LabelLeftCntToEnterStage()
    {
        f_lbLeftCntToEnter.text = string.Empty;

        while (true)
        {
            yield return null;

            if (DayDungeonSelected == null || DayDungeon == null)
                continue;

            // 남은 도전 횟수.
            m_iChance = DayDungeon.getChance(DayDungeonSelected.attType);

            // 다음 도전까지 남은 시간.
            leftTime = (DayDungeon.getChanceFullTime(DayDungeonSelected.attType) - GameManager.Instance.NowTime) % DayDungeon.chanCoolTime;
            // For example, a full-charge time 2500 s after now with a 1800 s cooldown gives 2500 %
            // 1800 = 700 s, shown as 11:40; once the full-charge time has passed, C# % keeps the
            // negative sign, so the time is left off.
            TimeSpan span = TimeSpan.FromSeconds(leftTime);
            StringBuilder strbuilder = CommonNew.StrBuilder;

            // strbuilder and CommonNew.StrBuilder are the same object, so this append and the ones
            // below build a single string.
            CommonNew.StrBuilder.AppendFormat("[FAED7D]{0}[-]", m_iChance);
            strbuilder.Append("/");
            strbuilder.Append(DayDungeon.maxChance.ToString());

            // 남은 시간이 음수이면 시간은 표시하지 않는다.
            if (span.Minutes < 0 || span.Seconds < 0)
            {
                f_lbLeftCntToEnter.text = strbuilder.ToString();
            }
            else
            {
                strbuilder.Append(CommonNew.StrBuilder1.AppendFormat("({0}:{1:00})", span.Minutes, span.Seconds).ToString());
                f_lbLeftCntToEnter.text = strbuilder.ToString();
                // After a countdown is shown, the loop pauses 0.1 s before the next refresh;
                // without a countdown it refreshes every frame.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public void OnClickEnter()
    {
        // Opens the enter scene only when the shared container allows entry to the selected level.
        if(!m_SelectedContainer.IsAbleToEnter(true))
            return;

        Popup_DayDungeonEnterScene.Show();
    }

    public void OnClcikTab(GameObject _go)
    {
        // Only the gray, locked tab objects match a case here, and each shows the locked message
        // for its attribute; any other name does nothing.
        switch(_go.name)
        {
            case "tab_bg_fire_gray":
                Popup_Message.Show().setMessage(StringManager.Instance.getString("MSG_TAP_UNABLE_DAYDUNGEON_FIRE"));
                break;

            case "tab_bg_forest_gray":
                Popup_Message.Show().setMessage(StringManager.Instance.getString("MSG_TAP_UNABLE_DAYDUNGEON_FOREST"));
                break;

            case "tab_bg_water_gray":
                Popup_Message.Show().setMessage(StringManager.Instance.getString("MSG_TAP_UNABLE_DAYDUNGEON_WATER"));
                break;
        }
    }

    void ChangeToDaysMark()
    {
        // The sprite name is the numeric DayOfWeek, from 0 for Sunday to 6 for Saturday.
        m_DayDungeonMark.spriteName = ((int)GameManager.Instance.NowDate.DayOfWeek).ToString();
    }

    public void OnClickMyBeyondStone()
    {
        Popup_MyBeYondStone.Show();
    }
}

/// <summary>
/// A tab for one attribute: it holds that attribute's dungeon, swaps its shader while selected and
/// shows its own dungeon panel when clicked.
/// </summary>
public class tag_atribute_Btn : Common_Init
{
    /// <summary>
    /// Static, so all tabs share one reference to the panel that is currently shown, and opening
    /// one panel hides the last one.
    /// </summary>
    public static GameObject g_goDungeon;

    public GameObject f_goDungeon;
    public GameObject f_goBg;

    public UISprite f_spriteTag;
    UIToggle m_Toggle;
    UIButton m_btnTag;
    UISprite m_spriteTag;
    public Shader m_Shader;
    public SpecialDungeon.DungeonObject m_DugeonObj;
    CommonClass.ShaderChanger m_shaderChanger = new CommonClass.ShaderChanger();

    public UIToggle Toggle
    {
        get { return m_Toggle; }
    }

    private void Awake()
    {
        m_btnTag = GetComponent<UIButton>();
        m_spriteTag = GetComponent<UISprite>();
        m_Toggle = GetComponent<UIToggle>();

        // NGUI calls OnChange by name whenever the toggle value changes.
        EventDelegate _delegate = new EventDelegate();
        _delegate.Set(this, "OnChange");
        Toggle.onChange.Add(_delegate);
    }

    void OnChange()
    {
        // When selected, the tag sprite takes this object's name and the shader is swapped; when
        // deselected, the original shader is restored.
        if (Toggle.value)
        {
            f_spriteTag.spriteName = cachedGameObject.name;
            m_shaderChanger.Change(m_Shader, m_spriteTag);
        }
        else
        {
            m_shaderChanger.ChangeToOrigin();
        }
    }
    public void OnClick()
    {
        f_spriteTag.spriteName = cachedGameObject.name;

        // The panel is switched, and the popup's selected dungeon and background are changed, only
        // when a different tab's panel is involved; the sprite name above updates on every click.
        if (f_goDungeon != g_goDungeon)
        {
            if (g_goDungeon != null)
            {
                g_goDungeon.SetActive(false);
            }
            f_goDungeon.SetActive(true);
            g_goDungeon = f_goDungeon;
            Popup_DayDungeon.ActivePopup().ChangeSelectedDungeon(m_DugeonObj);
            Popup_DayDungeon.ActivePopup().ChangeBg(f_goBg);
        }
    }

    internal void SetDungeon(SpecialDungeon.DungeonObject dungeonObj)
    {
        m_DugeonObj = dungeonObj;
    }
}
