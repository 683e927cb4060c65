/*
 * Shows one level of a day dungeon as a selectable cell, with a lock overlay, a name, a boss
 * portrait and a difficulty mark. SetCell fills the cell from a DungeonLevel and decides the lock.
 * It then checks whether the level below was just cleared for the first time, and if so plays a
 * one-time unlock animation. Clicking a cell records it in the popup's selected container and in
 * SpecialDungeonMgr. A static field makes sure only one cell is enlarged at a time. Spine End and
 * Complete handlers clear the animation flag and remove the lock once the unlock clip finishes.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class Cell_DayDungeon_Detail : Cell_Base
{
    private SpecialDungeon.DungeonLevel m_DayDungeonLevel;
    protected UIButton m_uiBtn;
    public GameObject LockObj;
    public UILabel m_LabelName;
    public Cell_StageMonster c_StageMonster;
    public UISprite c_DifificaltMark;
    /// <summary>
    /// Shared by every cell: the cell currently shown as selected, so the next click can shrink it
    /// back.
    /// </summary>
    protected static Cell_DayDungeon_Detail g_ActiveCellDayDungeon;
    public Transform f_ScailedTr;
    public bool bCantEnter;
    public SkeletonAnimation m_skAnim;
    public UIWidget[] widgets;

    private bool bIsOpened;
    /// <summary>
    /// True while the unlock clip is playing; while it is set, LockOnOff leaves LockObj alone so
    /// the overlay stays visible for the animation.
    /// </summary>
    private bool bIsAnimationStart;

    /// <summary>
    /// Scale given to f_ScailedTr while this cell is the selected one; Vector3.one restores it.
    /// </summary>
    public Vector3 const_vScailed = new Vector3(1.1f, 1.1f, 1.0f);

    public SpecialDungeon.DungeonLevel DungeonLevel
    {
        get { return m_DayDungeonLevel; }
        set { m_DayDungeonLevel = value; }
    }

    public UIButton UiBtn
    {
        get { return m_uiBtn; }
        set { m_uiBtn = value; }
    }

    private void Awake()
    {
        // Children are collected only when no widgets were assigned in the inspector;
        // WidgetColorOnOff tints exactly this array.
        if (widgets == null || widgets.Length == 0)
        {
            widgets = GetComponentsInChildren<UIWidget>();
        }
        
        UiBtn = GetComponentInChildren<UIButton>();

        // Awake runs before SetCell, so the click handler is bound once per cell instance, not on
        // each refill.
        EventDelegate.Add(UiBtn.onClick, OnClickCell);
    }

    public override void SetCell(object data)
    {
        DungeonLevel = data as SpecialDungeon.DungeonLevel;

        // A level is locked when it is more than one past the cleared level: with clearLevel 2,
        // levels 1 to 3 are open and level 4 is locked.
        LockOnOff(m_DayDungeonLevel.level > m_DayDungeonLevel.dungeonObject.clearLevel + 1);
        
        m_LabelName.text = DungeonLevel.dungeonName;
        c_StageMonster.UserCreature = DungeonLevel.boss;

        // The difficulty sprite is named after the level number, so level 3 uses sprite "3"; its
        // size is then reset to the sprite's original size.
        c_DifificaltMark.spriteName = DungeonLevel.level.ToString();
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(c_DifificaltMark);

        // Runs after LockOnOff, so the unlock animation can raise bIsAnimationStart and show the
        // lock over whatever LockOnOff just set.
        CheckOpenNextDungeon();
    }

    protected void LockOnOff(bool v)
    {
        if(v)
        {
            // Locked cells play "play2"; the end handlers remove LockObj only after "play", so
            // this clip never hides the lock.
            m_skAnim.state.SetAnimation(0, "play2", false);
        }
        
        if(!bIsAnimationStart)
            LockObj.SetActive(v);
            
        WidgetColorOnOff(v);
    }

    protected void WidgetColorOnOff(bool v)
    {
        for (int i = 0; i < widgets.Length; i++)
        {
            if (v)
            {
                widgets[i].color = Color.gray;
            }
            else
            {
                widgets[i].color = Color.white;
            }
        }
    }

    public virtual void OnClickCell()
    {
        // The cell is stored before the popup is told, then highlighted, and only then is the
        // level recorded in SpecialDungeonMgr.
        Popup_DayDungeon.m_SelectedContainer.m_selectedCell = this;

        PopupInstance<Popup_DayDungeon>.ActivePopup().OnClickCell(DungeonLevel);

        DayDungeonActiveCheck();

        SingleInstance<SpecialDungeonMgr>.Instance.m_SelectedDungeonLevel = DungeonLevel;
    }

    protected void DayDungeonActiveCheck()
    {
        // The previously selected cell gets its scale and button back; the new one disables its
        // button, so a second click on it does nothing.
        if (g_ActiveCellDayDungeon != null)
        {
            g_ActiveCellDayDungeon.ScailToOnOff(false);
        }

        g_ActiveCellDayDungeon = this;
        g_ActiveCellDayDungeon.ScailToOnOff(true);
    }

    private void ScailToOnOff(bool v)
    {
        if (v)
        {
            m_uiBtn.isEnabled = false;
            f_ScailedTr.localScale = const_vScailed;
        }
        else
        {
            m_uiBtn.isEnabled = true;
            f_ScailedTr.localScale = Vector3.one;
        }
    }

    public void Start()
    {
        // Complete is hooked only for day-dungeon events, while End is hooked for all. Both run
        // the same reset, so for a day dungeon the lock may be cleared by either one.
        if(DungeonLevel.m_EventType == DungeonEventType.DAY_DUNGEON)
        {
            m_skAnim.state.Complete += CompleteDelegate;
        }

        m_skAnim.state.End += EndsAnim;
    }

    private void EndsAnim(Spine.AnimationState state, int trackIndex)
    {
        string name = state.GetCurrent(trackIndex).animation.name;

        bIsAnimationStart = false;
        
        // Only the unlock clip "play" removes the lock; other clips just clear the flag.
        if(name == "play")
        {
            LockObj.SetActive(false);
        }
        
    }

    private void CompleteDelegate(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        string name = state.GetCurrent(trackIndex).animation.name;
        
        bIsAnimationStart = false;

        if(name == "play")
        {
            LockObj.SetActive(false);
        }
    }

    protected IEnumerator PlayOpenAnimation()
    {
        bIsAnimationStart = true;
        // The lock is shown first so the unlock clip plays over it; the end handlers hide it when
        // the clip finishes.
        LockObj.SetActive(true);
        m_skAnim.state.SetAnimation(0, "play", false);
        yield return null;
    }

    public void CheckOpenNextDungeon()
    {
        // Looks for the sibling level one below this one, so level 3 checks level 2; level 1 finds
        // nothing and never animates.
        SpecialDungeon.DungeonLevel dungeon = this.DungeonLevel.m_dungeonLevels.Find((target) => target.level == this.DungeonLevel.level - 1);

        if(dungeon != null && dungeon.bIsFirstCleared == true)
        {
            // The first-clear flag is consumed here, so the unlock animation plays only once per
            // first clear.
            dungeon.bIsFirstCleared = false;
            StartCoroutine(PlayOpenAnimation());
        }
    }
}
