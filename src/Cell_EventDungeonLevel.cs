/*
 * Cell for one level of an event dungeon in the level select popup. SetCell fills the name, the
 * difficulty sprite and the stamp or point marker, and for stamp dungeons it shows the reward for
 * the current clear count. A static field tracks the clicked cell so only one highlight is active.
 * A static flag auto-selects the first level-1 cell set up while the process runs. CheckOpen,
 * queued from OnEnable, locks levels according to the previous level's clears.
 */
using UnityEngine;

public class Cell_EventDungeonLevel : Cell_DayDungeon_Detail,IEventPoint,ILevelDungeon
{
    public GameObject m_StampObj;
    public GameObject m_PointObj;

    /// <summary>
    /// Shared by all cells: the last clicked cell, whose highlight is switched off when another
    /// cell is clicked.
    /// </summary>
    static Cell_EventDungeonLevel OnClickObj;
    public GameObject MyOnCickObj;
    public Cell_ItemWithNumber mCellItemWithNum;
    /// <summary>
    /// Guards the one-time merge of the reward cell's widgets into widgets.
    /// </summary>
    public bool bSetCellInit = false; 


    EventDungeonLevel_Stamp stampEvent { get { return DungeonLevel as EventDungeonLevel_Stamp; } }

    /// <summary>
    /// Null when no event is selected.
    /// </summary>
    public PoinDungeonData PointDungeon { get { return SpecialDungeonMgr.Instance.m_SelectEventData == null ? null : SpecialDungeonMgr.Instance.m_SelectEventData.m_PointDungeonData; } }
    /// <summary>
    /// Clear point of the level, or 0 before SetCell has run.
    /// </summary>
    public int Price { get { return DungeonLevel == null ? 0 : DungeonLevel.ClearPoint; } }


    public override void SetCell(object data)
    {
        DungeonLevel = data as SpecialDungeon.DungeonLevel;

        m_LabelName.text = DungeonLevel.dungeonName;
        c_DifificaltMark.spriteName = DungeonLevel.level.ToString();
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(c_DifificaltMark);

        InitEventObj(DungeonLevel.m_EventType);

        // Only the first level-1 cell set up queues an automatic click; the static flag then stays
        // false.
        if (DungeonLevel.level == 1&&bFirstEnter)
        {
            MonoSingleInstance<FunctionReserver>.Instance.AddUpdateFunc(this, "OnClickCell");
            bFirstEnter = false;
        }
       
       
        if (DungeonLevel.m_EventType == DungeonEventType.STAMP_DUNGEON)
        {          
            var selectData = SpecialDungeonMgr.Instance.m_SelectEventData;
            
            int iAccCount = selectData.GetClearCount(DungeonLevel.level);

            // Caps the index at 29, so 40 clears still show entry 29, the 30th reward.
            // m_listAccReward needs an entry at the capped index.
            if (iAccCount >= 29)
                iAccCount = 29;

            mCellItemWithNum.SetCell(stampEvent.m_listAccReward[iAccCount]);

            // Appends the reward cell's widgets to the inherited widgets array once, so code
            // iterating widgets also reaches them.
            if (!bSetCellInit)
            {
                bSetCellInit = true;
                UIWidget[] widget = mCellItemWithNum.GetComponentsInChildren<UIWidget>();
                UIWidget[] widgets1 = widgets;
                UIWidget[] widget2 = widget;
                UIWidget[] combinedArray = new UIWidget[widgets1.Length + widget2.Length];
                
                widgets1.CopyTo(combinedArray, 0);
                widget2.CopyTo(combinedArray, widgets1.Length);
                widgets = combinedArray;
            }
            
        }
    
    }
    void CheckOpen()
    {
        // bIsEnable ends true for a locked cell. Level 1 is never locked. Other levels are locked
        // when the previous level has zero clears, and every one of them is locked when bIsCleared
        // is false.
        bool bIsEnable = true;
        if (DungeonLevel.level == 1)//첫로딩은 이전레벨 체크값이 0 일수도 있어 체크하지않음
            bIsEnable = false;
        else if (SpecialDungeonMgr.Instance.m_SelectEventData.bIsCleared)
            bIsEnable = SpecialDungeonMgr.Instance.m_SelectEventData.ClearData.clearData.GetClearCount(DungeonLevel.Beforelevel) == 0;//현재는 1히트면 열리고 한번에 못깲으면 잠글수있는전제

        bCantEnter = bIsEnable;
        LockOnOff(bCantEnter);
        CheckOpenNextDungeon();
    }

    void InitEventObj(DungeonEventType m_EventType)
    {
        m_StampObj.SetActive(m_EventType == DungeonEventType.STAMP_DUNGEON);
        m_PointObj.SetActive(m_EventType == DungeonEventType.POINT_DUNGEON);
    }

    /// <summary>
    /// Moves the single highlight to this cell and passes the choice to the active level select
    /// popup.
    /// </summary>
    public override void OnClickCell()
    {
        if (OnClickObj != null)
        {
            OnClickObj.MyOnCickObj.SetActive(false);
        }
        OnClickObj = this;


        MyOnCickObj.SetActive(true);
        Popup_EventDungeonLevelSelect.ActivePopup().OnClickCell(this);
    }
    
    public void OnClickDetailStamp()
    {
        Popup_EventStampCurrent.Show().SetData(stampEvent);
    }

    public void OnEnable()
    {
        // Defers CheckOpen through FunctionReserver each time the cell is enabled.
        MonoSingleInstance<FunctionReserver>.Instance.AddUpdateFunc(this, "CheckOpen");
    }

    /// <summary>
    /// Static, so every cell shares it, and nothing in this class sets it back to true.
    /// </summary>
    static bool bFirstEnter = true;

    public SpecialDungeon.DungeonLevel GetDungeonLevel()
    {
        return DungeonLevel;
    }
}
