/*
 * Provides a base squad-editing popup. It builds one row of slot cells per team type, fills them
 * from the team positions stored on the player's creatures, and shows the player's filtered,
 * sorted creatures in a scroll list whose taps add, remove or swap creatures in the slots.
 * JoinCreatureInfoDic holds the slot cells per team, OriginTeamTagList holds a snapshot of each
 * team as first loaded or last saved, and SortCreatureList backs the scroll. Subclasses must
 * register teams with InitCreatureTeam before slot lookups run, since those index the dictionary
 * directly. On exit, changed teams are posted to the server before the popup actually closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;

/// <summary>
/// The constraint T : Popup_SquadSetting&lt;T&gt; lets the generic base
/// Popup_UpDownAnimation&lt;T&gt; refer to the concrete subclass type.
/// </summary>
public abstract class Popup_SquadSetting<T> : Popup_UpDownAnimation<T> where T : Popup_SquadSetting<T>
{
	
    /// <summary>
    /// Remembered by SetTeamList so UpdateSquad and the filter callbacks can rebuild the list
    /// without being passed the scroll and label again.
    /// </summary>
    private UltimateScroll CreatureUltimateScroll;
    private UILabel _CreatureCountLabel;

    /// <summary>
    /// Chooses what getTeam serializes: TEAM gives the current slot contents, and EXCLUDE gives
    /// snapshot creatures that have left the team.
    /// </summary>
    protected enum ENUM_TEAM_OPTION_TYPE
    {
        TEAM,
        EXCLUDE
    }

    protected List<Cell_CreatureInfo> CreatureInfoList;
    /// <summary>
    /// Slot cells per team, filled by InitCreatureTeam; index i is team position i + 1, the same
    /// mapping getCreatureTeamPos and setCreatureTeamPos use.
    /// </summary>
    private Dictionary<ENUM_TEAM_TYPE, List<Cell_CreatureRarity>> JoinCreatureInfoDic;

    protected ENUM_TEAM_TYPE SelectTeamType
    {
        get;
        set;
    }

    /// <summary>
    /// Last sort applied by CreatureSort, reused when UpdateSquad and the filter callbacks rebuild
    /// the list.
    /// </summary>
    protected UserBag.ENUM_CREATURE_SORT_TYPE SelectSortType;
    /// <summary>
    /// When true, each creature placed in a slot gets AddLock(this), and ReleaseLock(this) is
    /// called when it is displaced, removed or the popup closes; nothing in this class sets it.
    /// </summary>
    protected bool IsCreatureDataLock
    {
        get;
        set;
    }

    /// <summary>
    /// Slot cells of the currently selected tab's team.
    /// </summary>
    protected List<Cell_CreatureRarity> JoinCreatureInfoList
    {
        get
        {
            return getJoinCreatureInfoList(SelectTeamType);
        }
    }
	
    /// <summary>
    /// Resets all per-popup state and, if a tab container exists, wires each child button to
    /// onClickTeamTab.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        _isTransOn = false;

        // Default until UIUpdate selects the tab stored on the player.
        SelectTeamType = ENUM_TEAM_TYPE.PVE_1;
        CreatureInfoList = new List<Cell_CreatureInfo>();
        JoinCreatureInfoDic = new Dictionary<ENUM_TEAM_TYPE, List<Cell_CreatureRarity>>();
        CreatureCellDic = new Dictionary<UltimateScroll, List<Cell_CreatureDefailtInfo>>();
        
        // Starts empty so the first setTeamCreature pass per team records its original lineup.
        OriginTeamTagList = new Dictionary<ENUM_TEAM_TYPE, Creature[]>();

        if (TeamTypeTabObj != null)
        {
            TeamTypeTab = new TabList();
            TeamTypeTab.SwitchType = TabList.ENUM_TABLIST_SWITCH.LABELCOLOR;
            TeamTypeTab.setLabelEffect(new TabList.LabelEffect(new Color(0.21960784f, 0.13333334f, 0.047058824f, 1), new Color(0, 0, 0, 0.29411766f), new Vector2(1, 1)), new TabList.LabelEffect(new Color(1, 1, 1, 1), new Color(0, 0, 0, 0.6901961f), new Vector2(1, 1)));
			
            // Tabs are added in child order, and onClickTeamTab casts the value the tab list
            // returns to ENUM_TEAM_TYPE, so button order has to line up with the enum.
            UIButton[] button = TeamTypeTabObj.GetComponentsInChildren<UIButton>();
            for (int i = 0; i < button.Length; i++)
            {
                EventDelegate ed = new EventDelegate();
                // Bound by method name with the button itself as the single argument, so
                // onClickTeamTab must keep its name and one UIButton parameter.
                ed.Set(this, "onClickTeamTab");
                ed.parameters[0].value = button[i];
                button[i].onClick.Add(ed);

                TeamTypeTab.AddTab(button[i]);
                
            }
        }
    }

    /// <summary>
    /// Loads every registered team's slots, then opens the tab at the player's stored
    /// SelectPveTeamType index. With three tabs and a stored index of 3, the check fails and
    /// Tabs[0] is opened instead.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();

        setTeamCreature();

        if (TeamTypeTab != null && TeamTypeTab.Tabs.Count > 0)
        {
            int teamIndex = (int)MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;
            if (TeamTypeTab.Tabs.Count > teamIndex)
            {
                onClickTeamTab(TeamTypeTab.Tabs[teamIndex]);
            }
            else
            {
                onClickTeamTab(TeamTypeTab.Tabs[0]);
            }
        }
    }

    /// <summary>
    /// Releases creature locks without writing the selected team back to the player (IsUpdate is
    /// false).
    /// </summary>
    protected override void onExit()
    {
        base.onExit();
        ClearCreatureLockData(false);

    }

    /// <summary>
    /// Throws KeyNotFoundException for a team never registered through InitCreatureTeam.
    /// </summary>
    protected List<Cell_CreatureRarity> getJoinCreatureInfoList(ENUM_TEAM_TYPE TeamType)
    {
        return JoinCreatureInfoDic[TeamType];
    }

    /// <summary>
    /// Values the enum does not define are ignored. Otherwise every other team's slots are hidden
    /// with their animation reset, the chosen team is reloaded from the bag, and its slots play the
    /// change animation.
    /// </summary>
    protected void onClickTeamTab(UIButton button)
    {
        int teamType = TeamTypeTab.onClickEvent(button);

        if (Enum.IsDefined(typeof(ENUM_TEAM_TYPE), teamType))
        {
            SelectTeamType = (ENUM_TEAM_TYPE)teamType;

            foreach (var item in JoinCreatureInfoDic)
            {
                bool isTeamType = item.Key == SelectTeamType;

                for (int i = 0; i < item.Value.Count; i++)
                {
                    item.Value[i].cachedGameObject.SetActive(isTeamType);
                    item.Value[i].TeamChangeAnimation(false);
                }
            }

            setTeamCreature(SelectTeamType);

            List<Cell_CreatureRarity> Cellist = getJoinCreatureInfoList(SelectTeamType);
            for (int i = 0; i < Cellist.Count; i++)
            {
                Cellist[i].TeamChangeAnimation(true);
            }
        }
    }

    /// <summary>
    /// Places each creature at slot index teamPos - 1, e.g. team position 2 goes to index 1, and
    /// sums power for the battle point label. On the first pass for a team it also fills the
    /// snapshot, so each creature here needs a position from 1 to the slot count.
    /// </summary>
    private void setTeamCreature(List<Creature> CreatureList, ENUM_TEAM_TYPE TeamType)
    {
        bool IsOriginTag = false;

        if (!OriginTeamTagList.ContainsKey(TeamType))
        {
            // The snapshot array is sized by this team's slot count.
            OriginTeamTagList.Add(TeamType, new Creature[getJoinCreatureInfoList(TeamType).Count]);
            IsOriginTag = true;
        }

        Creature[] OriginTeamTagArray = OriginTeamTagList[TeamType];
        List<Cell_CreatureRarity> JoinCreatureList = JoinCreatureInfoDic[TeamType];
        int power = 0;
		
        for (int i = 0; i < CreatureList.Count; i++)
        {
            int index = CreatureList[i].getCreatureTeamPos(TeamType) - 1;
            if (IsOriginTag)
            {
                OriginTeamTagArray[index] = CreatureList[i];
            }

            // Releases the lock on a different creature that previously occupied this slot before
            // locking the new one, so a locked creature never loses its slot without being
            // unlocked.
            if (JoinCreatureList[index].UserCreature != null && JoinCreatureList[index].UserCreature != CreatureList[i] && IsCreatureDataLock)
            {
                JoinCreatureList[index].UserCreature.ReleaseLock(this);
            }

            if (IsCreatureDataLock)
            {
                CreatureList[i].AddLock(this);
            }

            JoinCreatureList[index].UserCreature = CreatureList[i];
            power += CreatureList[i].Power;
        }

        // Only the visible team updates the label unless IsAllTeamTypeBattlePoint asks for every
        // team.
        if (IsAllTeamTypeBattlePoint || TeamType == SelectTeamType)
        {
            setBattlePointLabel(power, TeamType);
        }
    }

    /// <summary>
    /// When true, UpdateTeamData sends nothing and reports false, so exiting closes without saving
    /// changes.
    /// </summary>
    protected bool IsPreventTeamChangeCheck
    {
        get;
        set;
    }

    protected bool IsAllTeamTypeBattlePoint
    {
        get;
        set;
    }
	
    /// <summary>
    /// Hook for subclasses to show a team's summed power; it does nothing here.
    /// </summary>
    protected virtual void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
    }

    /// <summary>
    /// Only checks a slot and does not fill it. It returns the 1-based position when AddIndex names
    /// an empty slot; e.g. an empty slot at index 2 returns 3. A negative index or an occupied slot
    /// returns 0, which TeamChangeCreature reports as a full team.
    /// </summary>
    protected int AddCreature(Creature creature, ENUM_TEAM_TYPE TeamType, int AddIndex)
    {
        List<Cell_CreatureRarity> JoinCreatureList = JoinCreatureInfoDic[TeamType];
        if (AddIndex >= 0)
        {
            if (JoinCreatureList[AddIndex].UserCreature == null)
            {
                return AddIndex + 1;
            }
        }
        
        return 0;
    }

    /// <summary>
    /// Finds the creature's slot and counts occupied slots. With IsOneCreature set, a team holding
    /// one creature or none refuses removal, so a team keeps at least one member. It returns true
    /// only when the creature was found, and it leaves clearing the slot to the caller.
    /// </summary>
    protected bool RemoveCreature(Creature creature, ENUM_TEAM_TYPE TeamType, bool IsOneCreature)
    {
        List<Cell_CreatureRarity> JoinCreatureList = JoinCreatureInfoDic[TeamType];
        int CreatureCount = 0;
        int creatureIndex = -1;

        for (int i = 0; i < JoinCreatureList.Count; i++)
        {
            if (JoinCreatureList[i].UserCreature == creature)
            {
                creatureIndex = i;
            }
            if (JoinCreatureList[i].UserCreature != null)
            {
                CreatureCount++;
            }
        }


        if (CreatureCount <= 1)
        {
            if (IsOneCreature)
            {
                return false;
            }
        }

        if (creatureIndex >= 0)
        {
            if (IsCreatureDataLock)
            {
                JoinCreatureList[creatureIndex].UserCreature.ReleaseLock(this);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Per team, index i holds the creature at position i + 1 when the team was first loaded or
    /// last saved; it is compared against the slots to detect edits and to build the exclude list.
    /// </summary>
    protected Dictionary<ENUM_TEAM_TYPE, Creature[]> OriginTeamTagList;
    /// <summary>
    /// When null, no tab list is built, TeamTypeTab stays null, and UIUpdate and
    /// ClearCreatureLockData skip their tab steps.
    /// </summary>
    public GameObject TeamTypeTabObj;
    private TabList TeamTypeTab;
    protected System.Collections.Generic.List<Creature> SortCreatureList;
    /// <summary>
    /// Cells created for each scroll on its first SetTeamList, so later calls reuse them instead of
    /// creating new ones.
    /// </summary>
    private Dictionary<UltimateScroll, List<Cell_CreatureDefailtInfo>> CreatureCellDic;
    /// <summary>
    /// Cells of the scroll most recently passed to SetTeamList; setCreatureCell indexes into it.
    /// </summary>
    protected List<Cell_CreatureDefailtInfo> CreatureCellList;

    /// <summary>
    /// The real close (base.onClickExit) is deferred to responseExit. If a save request went out,
    /// it runs after the server answers; otherwise the snapshot is resynced locally and the popup
    /// closes at once.
    /// </summary>
    protected override void onClickExit()
    {
        _isTransOn = false;
        if (_sortFilterArea != null)
        {
            _sortFilterArea.transOn = _isTransOn;
        }

        if (!UpdateTeamData(responseExit))
        {
            ResponseUpdateTeamData(null);
            responseExit();
        }
    }

    /// <summary>
    /// Walks every ENUM_TEAM_TYPE value in enum order and adds an entry for each team IsCompareTeam
    /// reports as edited. It returns true only when a request is sent, and it stores callback for
    /// ResponseUpdateTeamData to run.
    /// </summary>
    protected bool UpdateTeamData(System.Action callback)
    {
        //; 로비에서 팀 셋팅이 바뀌었다면 팀셋팅 서버에 보낸다.
        JSONArray teamjsonarray = null;


        if (!IsPreventTeamChangeCheck)
        {

            //; 순서대로 보낸다.
            Array value = Enum.GetValues(typeof(ENUM_TEAM_TYPE));

            for (int i = 0; i < value.Length; i++)
            {
                if (!IsCompareTeam((ENUM_TEAM_TYPE)value.GetValue(i)))
                {
                    if (teamjsonarray == null)
                    {
                        teamjsonarray = new JSONArray();
                    }

                    JSONClass creature_team_type = new JSONClass();
                    creature_team_type.Add("creature_team_type", new JSONData((int)value.GetValue(i)));
                    creature_team_type.Add("creature_team", getTeam(ENUM_TEAM_OPTION_TYPE.TEAM, (ENUM_TEAM_TYPE)value.GetValue(i)));
                    creature_team_type.Add("creature_team_exclude", getTeam(ENUM_TEAM_OPTION_TYPE.EXCLUDE, (ENUM_TEAM_TYPE)value.GetValue(i)));
                    // A SimpleJSON array ignores the key here and appends the entry.
                    teamjsonarray.Add(string.Empty, creature_team_type);
                }
            }

            if (teamjsonarray != null)
            {
                UpdateTeamCallback = callback;
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("creature_team_json", teamjsonarray.ToString());
                SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_team.php", param, ResponseUpdateTeamData);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True means unchanged. Teams without a snapshot or slot cells count as unchanged, and slots
    /// are compared by creature reference, so swapping two creatures' slots counts as a change.
    /// </summary>
    protected virtual bool IsCompareTeam(ENUM_TEAM_TYPE TeamType)
    {
        if (!OriginTeamTagList.ContainsKey(TeamType) || !JoinCreatureInfoDic.ContainsKey(TeamType))
        {
            return true;
        }

        Creature[] OriginTeamTagArray = OriginTeamTagList[TeamType];
        List<Cell_CreatureRarity> CellList = JoinCreatureInfoDic[TeamType];

        for (int i = 0; i < OriginTeamTagArray.Length; i++)
        {
            if (OriginTeamTagArray[i] != CellList[i].UserCreature)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Builds a comma-separated list of CharTag values. TEAM writes one entry per slot with 0 for
    /// an empty slot: tags 5, empty, 9 give "5,0,9". EXCLUDE lists snapshot creatures no longer in
    /// any slot of that team and owned by the current player.
    /// </summary>
    protected string getTeam(ENUM_TEAM_OPTION_TYPE type, ENUM_TEAM_TYPE TeamType)
    {
        bool first = true;
        StringBuilder stringbuilder = CommonNew.StrBuilder;
        List<int> CharTagList = new List<int>();
        Creature[] OriginTeamTagArray = OriginTeamTagList[TeamType];
        List<Cell_CreatureRarity> CellList = JoinCreatureInfoDic[TeamType];

        switch (type)
        {
            case ENUM_TEAM_OPTION_TYPE.TEAM:
                for (int i = 0; i < CellList.Count; i++)
                {
                    if (CellList[i].UserCreature != null)
                    {
                        CharTagList.Add(CellList[i].UserCreature.CharTag);
                    }
                    else
                    {
                        CharTagList.Add(0);
                    }
                }
                break;
            case ENUM_TEAM_OPTION_TYPE.EXCLUDE:
                for (int i = 0; i < OriginTeamTagArray.Length; i++)
                {
                    // A creature that is still in any slot of the team, even a different one, is
                    // not excluded.
                    if (CellList.Find(target => target.UserCreature == OriginTeamTagArray[i]) == null)
                    {
                        if (OriginTeamTagArray[i] != null && MonoSingleInstance<AccountManager>.Instance.Player == OriginTeamTagArray[i].TargetUser)
                        {
                            CharTagList.Add(OriginTeamTagArray[i].CharTag);
                        }
                    }
                }

                break;
        }
        
        

        for (int i = 0; i < CharTagList.Count; i++)
        {
            if (!first)
            {
                stringbuilder.Append(",");
            }

            stringbuilder.Append(CharTagList[i]);
            first = false;
        }

        return stringbuilder.ToString();
    }


    /// <summary>
    /// Instantiates Count slot cells under Parent, stepping the position by GapPos, so StartPos
    /// (0,0,0), GapPos (100,0,0) and Count 3 give x = 0, 100 and 200. Only the last cell is flagged
    /// IsLastCell. Registering the same team twice throws from Dictionary.Add.
    /// </summary>
    protected List<T0> InitCreatureTeam<T0>(ENUM_TEAM_TYPE TeamType, GameObject Prefab, GameObject Parent, Vector3 StartPos, Vector3 GapPos, int Count) where T0 : Cell_CreatureRarity
    {
        List<T0> list = new List<T0>();
        List<Cell_CreatureRarity> JoinCellList = new List<Cell_CreatureRarity>();

        for (int i = 0; i < Count; i++)
        {
            T0 cell = NGUITools.AddChild(Parent, Prefab).GetComponent<T0>();
            cell.TeamType = TeamType;
            cell.IsLastCell = (i == Count - 1);
            list.Add(cell);
            JoinCellList.Add(cell);

            cell.cachedTransform.localPosition = StartPos;
            StartPos += GapPos;
        }
        
        JoinCreatureInfoDic.Add(TeamType, JoinCellList);
        return list;
    }

    /// <summary>
    /// Item-count callback for the scroll; it is 0 before any list has been built.
    /// </summary>
    private int getCreatureListCount()
    {
        if (SortCreatureList != null)
        {
            return SortCreatureList.Count;
        }
        return 0;
    }

    /// <summary>
    /// Fill callback for the scroll: CellIndex picks the pooled cell and index picks the creature
    /// shown in it; cells also get the selected team and the trans display flag.
    /// </summary>
    private void setCreatureCell(int CellIndex, int index)
    {
        if (SortCreatureList != null)
        {
            Cell_CreatureDefailtInfo cell = CreatureCellList[CellIndex];
            Creature creature = SortCreatureList[index];

            cell.UserCreature = creature;
            cell.TeamType = SelectTeamType;

            Cell_CreatureInfo infoCell = cell as Cell_CreatureInfo;
            if (infoCell != null)
            {
                infoCell.setTransBuffUI(_isTransOn);
            }
        }
    }
    
    /// <summary>
    /// Loads the default cell prefab only for a scroll not yet initialized, since the prefab is
    /// used only when cells are created. The analytics event fires when the scenario manager
    /// reports scenario 0, step 14.
    /// </summary>
    protected void SetTeamList(UltimateScroll Ultimate, UILabel CreatureCountLabel, List<Creature> CreatureList, UserBag.ENUM_CREATURE_SORT_TYPE Type, ENUM_TEAM_TYPE TeamType, bool IsReset = true)
    {
        GameObject Prefab = null;

        if (Ultimate == null)
        {
            return;
        }

        if (!Ultimate.IsInit)
        {
            Prefab = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
        }

        SetTeamList(Ultimate, CreatureCountLabel, CreatureList, Type, TeamType, Prefab, IsReset);
        if (MonoSingleInstance<ScenarioManager>.Instance.checkCurrentScenarioNoAndStep(0, 14))
        {
            MonoSingleInstance<Analytics>.Instance.trackEvent(TrackingEventType.Token_First_Team_setting);
        }
    }

    /// <summary>
    /// Outside book mode, CreatureList and Type are ignored: the list is rebuilt from the bag
    /// through the saved filter and the saved sort type is used. In book mode the given list is
    /// shown as-is and sorted by Type.
    /// </summary>
    protected void SetTeamList(UltimateScroll Ultimate, UILabel CreatureCountLabel, List<Creature> CreatureList, UserBag.ENUM_CREATURE_SORT_TYPE Type, ENUM_TEAM_TYPE TeamType, GameObject Prefab, bool IsReset, bool isBook = false)
    {
        CreatureUltimateScroll = Ultimate;
        _CreatureCountLabel = CreatureCountLabel;

        if (isBook)
        {
            SortCreatureList = CreatureList;
        }
        else
        {
            refreshSortCreatureList();
            Type = SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(this.GetType()).sortType;
        }

        CreatureSort(Type, SortCreatureList);

        // During tutorials 2 and 3, the tutorial's target creature is moved to the front so it
        // appears in the first cell.
        if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(2) || SingleInstance<TutorialManager>.Instance.IsRunningTutorial(3))
        {
            if (SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["creature_no"] != null)
            {
                var creature = SortCreatureList.Find(target => target.mInfo.CharNo == SingleInstance<TutorialManager>.Instance.ExecuteTutoData.TutorialTargetData["creature_no"].AsInt);
                SortCreatureList.Remove(creature);
                SortCreatureList.Insert(0, creature);
            }
        }

        if (CreatureUltimateScroll != null)
        {
            
           
            // The first use of a scroll creates its cells with the count and fill callbacks and
            // binds each cell's click by name to onClickSquad with the cell as argument.
            if (!Ultimate.IsInit)
            {
                GameObject prefab = Prefab;

                List<Cell_CreatureDefailtInfo> cellList = CreatureCellList = Ultimate.setUltimateScroll<Cell_CreatureDefailtInfo>(prefab, getCreatureListCount, setCreatureCell);
                CreatureCellDic.Add(Ultimate, cellList);

                for (int i = 0; i < CreatureCellList.Count; i++)
                {
                    Cell_CreatureDefailtInfo cell = CreatureCellList[i];
                    EventDelegate ed = new EventDelegate();
                    ed.Set(this, "onClickSquad");
                    ed.parameters[0].obj = cell;
                    cell.button.onClick.Add(ed);
                }
            }
            

            // UpdateSquad passes false so the list keeps its scroll position after a team edit.
            if (IsReset)
            {
                Ultimate.ResetPosition(0);
            }

            // Re-points the shared cell list at this scroll's cells before the refresh, since
            // setCreatureCell reads CreatureCellList.
            CreatureCellList = CreatureCellDic[Ultimate];
            Ultimate.CallNotiAllCell();
        }

        if (_CreatureCountLabel != null && SortCreatureList != null)
        {
            // Shows shown-count/bag-maximum, e.g. "42/100".
            _CreatureCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", SortCreatureList.Count, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax).ToString();
        }
    }

    /// <summary>
    /// A null list returns early without changing SelectSortType; the order also depends on
    /// SelectTeamType, which UserBag.CreatureSort receives.
    /// </summary>
    protected void CreatureSort(UserBag.ENUM_CREATURE_SORT_TYPE Type, List<Creature> CreatureList)
    {
        if (CreatureList == null)
        {
            return;
        }

        SelectSortType = Type;
        UserBag.CreatureSort(SelectTeamType, SelectSortType, CreatureList);
    }


    public JSONArray getCurrentTeamJsonArray()
    {
        return getTeamJsonArray(SelectTeamType);
    }

    /// <summary>
    /// Same entry shape as UpdateTeamData builds, except the team type is written as a string. It
    /// needs a snapshot for the team, because getTeam indexes OriginTeamTagList.
    /// </summary>
    protected JSONArray getTeamJsonArray(ENUM_TEAM_TYPE TeamType)
    {
        JSONArray teamjsonarray = new JSONArray();
        JSONClass creature_team_type = new JSONClass();
        creature_team_type.Add("creature_team_type", ((int)TeamType).ToString());
        creature_team_type.Add("creature_team", getTeam(ENUM_TEAM_OPTION_TYPE.TEAM, TeamType));
        creature_team_type.Add("creature_team_exclude", getTeam(ENUM_TEAM_OPTION_TYPE.EXCLUDE, TeamType));
        teamjsonarray.Add(string.Empty, creature_team_type);

        return teamjsonarray;
    }

    /// <summary>
    /// Reloads every team's slots from the bag, then rebuilds the list without resetting the
    /// scroll.
    /// </summary>
    protected virtual void UpdateSquad()
    {
        setTeamCreature();
        SetTeamList(CreatureUltimateScroll, _CreatureCountLabel, SortCreatureList, SelectSortType, SelectTeamType, false);
    }

    /// <summary>
    /// Called by name from the scroll cells; a cell with no creature does nothing.
    /// </summary>
    protected virtual void onClickSquad(Cell_Creature obj)
    {
        if (obj.UserCreature == null)
        {
            return;
        }
        Creature creature = obj.UserCreature;

        setCreatureSquad(creature);
    }

    /// <summary>
    /// PVE teams open the creature info popup with TeamChangeCallback as its action; any other team
    /// toggles membership directly with IsOneCreature false, so its last member can be removed.
    /// </summary>
    protected void setCreatureSquad(Creature creature)
    {
        switch (SelectTeamType)
        {
            case ENUM_TEAM_TYPE.PVE_1:
            case ENUM_TEAM_TYPE.PVE_2:
            case ENUM_TEAM_TYPE.PVE_3:
                Popup_CreatureInfo popup_CreatureInfo = PopupInstance<Popup_CreatureInfo>.Show();
                popup_CreatureInfo.setPopup(creature, Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION, SelectTeamType, TeamChangeCallback, SortCreatureList);
                break;
            default:
                TeamChangeCallback(creature, SelectTeamType, false);
                break;
        }
    }

    /// <summary>
    /// Runs when the focus popup closes and clears the highlight that TeamChangeCallback turned on
    /// for each slot.
    /// </summary>
    private void TeamChangeExitCallback()
    {
        for (int i = 0; i < JoinCreatureInfoList.Count; i++)
        {
            JoinCreatureInfoList[i].TeamChangeEvent(false);
        }
    }

    /// <summary>
    /// Called directly or by name from the focus popup with the chosen slot. An occupant is removed
    /// first, without sound and with IsOneCreature false so even a last member can go, which also
    /// empties the cell. The new creature then goes into that same index. For example, X at index 1
    /// gets position 0, and the new creature gets position 2.
    /// </summary>
    private void TeamChangeEvent(Cell_CreatureRarity cell, Creature ChangeCreature, ENUM_TEAM_TYPE TeamType)
    {
        int AddIndex = JoinCreatureInfoList.FindIndex(target => target == cell);

        if (cell.UserCreature != null)
        {
            cell.TeamChangeAnimation(false);
            TeamChangeCreature(cell.UserCreature, TeamType, false, false, AddIndex);
            cell.TeamChangeAnimation(true);
        }
        
        TeamChangeCreature(ChangeCreature, TeamType, true, true, AddIndex);
        UpdateSquad();
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario();
    }

    /// <summary>
    /// Toggles membership: a member is removed, its slot is cleared and its position set to 0; a
    /// non-member is added at AddIndex. With the default AddIndex of -1, AddCreature returns 0 and
    /// an add always ends in the full-team message.
    /// </summary>
    protected bool TeamChangeCreature(Creature creature, ENUM_TEAM_TYPE TeamType, bool IsOneCreature, bool IsCellUpdate = true, int AddIndex = -1)
    {
        bool result = false;

        if (creature.IsParty(TeamType))
        {
            if (RemoveCreature(creature, TeamType, IsOneCreature))
            {
                if (IsCellUpdate)
                {
                    SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in", false, 1f);
                }
                // Looked up before the position is reset to 0 below, because the slot index comes
                // from that position.
                Cell_CreatureRarity cell = getJoinCreatureInfoList(TeamType)[creature.getCreatureTeamPos(TeamType) - 1];
                if (cell.UserCreature == creature)
                {
                    cell.UserCreature = null;
                }


                creature.setCreatureTeamPos(TeamType, 0);
                result = true;
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SquadSettingExcludeError"));
            }
            

        }
        else
        {
            int index = AddCreature(creature, TeamType, AddIndex);

            if (index > 0)
            {
                if (IsCellUpdate)
                {
                    SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out");
                    // The slot cell is filled only when IsCellUpdate is set, but the position is
                    // always written, so UpdateSquad places the creature either way.
                    JoinCreatureInfoList[index - 1].UserCreature = creature;
                }

                creature.setCreatureTeamPos(TeamType, index);

                result = true;
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SquadSettingAddFullError"));
            }
        }

        return result;
    }

    /// <summary>
    /// Members are removed. A non-member is refused if a creature with the same CharNo is already
    /// in the team. PVE teams accept a join only while the team has fewer creatures than slots.
    /// When a join is allowed, the first empty slot gets the creature; if none is empty, nothing
    /// happens and false is returned.
    /// </summary>
    protected virtual bool TeamChangeCallback(Creature creature, ENUM_TEAM_TYPE TeamType, bool IsOneCreature)
    {
        bool result = false;
        bool IsJoinCreatureCell = false;

        if (creature.IsParty(TeamType))
        {
            result = TeamChangeCreature(creature, TeamType, IsOneCreature);
        }
        else
        {
            List<Creature> CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(TeamType);
            

            Creature PartyCreature = CreatureList.Find(target => target.mInfo.CharNo == creature.mInfo.CharNo);

            if (PartyCreature == null)
            {
                bool allowJoin = true;
                switch(SelectTeamType)
                {
                    case ENUM_TEAM_TYPE.PVE_1:
                    case ENUM_TEAM_TYPE.PVE_2:
                    case ENUM_TEAM_TYPE.PVE_3:
                        allowJoin = (CreatureList.Count < JoinCreatureInfoList.Count);
                        break;
                }

                if (allowJoin)
                {
                    Cell_CreatureRarity cell = JoinCreatureInfoList.Find(target => target.UserCreature == null);
                    if (cell != null)
                    {
                        IsJoinCreatureCell = true;
                        result = true;
                        TeamChangeEvent(cell, creature, SelectTeamType);
                    }
                }
                else
                {
                    // A full PVE team opens a focus popup in which each slot, bound by name to
                    // TeamChangeEvent, can be picked to replace its occupant.
                    Popup_TeamChangeFocus popup_TeamChangeFocus = PopupInstance<Popup_TeamChangeFocus>.Show();

                    for (int i = 0; i < JoinCreatureInfoList.Count; i++)
                    {
                        EventDelegate ed = new EventDelegate();
                        ed.Set(this, "TeamChangeEvent");
                        ed.parameters[0].value = JoinCreatureInfoList[i];
                        ed.parameters[1].value = creature;
                        ed.parameters[2].value = TeamType;
                        popup_TeamChangeFocus.AddObject(JoinCreatureInfoList[i].cachedGameObject, ed);
                        JoinCreatureInfoList[i].TeamChangeEvent(true);
                    }

                    IsJoinCreatureCell = true;
                    result = true;
                    popup_TeamChangeFocus.exitCallback = TeamChangeExitCallback;
                }
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SquadSettingAlreadyCreatureError"));
            }
        }


        // TeamChangeEvent already refreshes, and the focus path refreshes once a slot is picked,
        // so only the plain removal path refreshes here.
        if (result && !IsJoinCreatureCell)
        {
            UpdateSquad();
        }


        return result;
    }

    /// <summary>
    /// Rebuilds the filtered list first, then reloads each registered team.
    /// </summary>
    protected void setTeamCreature()
    {
        refreshSortCreatureList();
        foreach (var item in JoinCreatureInfoDic)
        {
            setTeamCreature(item.Key);
        }
    }

    /// <summary>
    /// Skips teams with no slot cells. After the snapshot and lock pass, each slot is reassigned
    /// from the creature whose position is i + 1, so slots that no creature claims become empty.
    /// </summary>
    private void setTeamCreature(ENUM_TEAM_TYPE TeamType)
    {
        List<Cell_CreatureRarity> JoinCreatureList = getJoinCreatureInfoList(TeamType);

        if (JoinCreatureList.Count == 0)
        {
            return;
        }

        List<Creature> CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(TeamType);

        setTeamCreature(CreatureList, TeamType);

        for (int i = 0; i < JoinCreatureList.Count; i++)
        {
            Creature creature = CreatureList.Find(target => target.getCreatureTeamPos(TeamType) == i+1);
            JoinCreatureList[i].UserCreature = creature;
        }


        
    }

    protected override void updatePopup()
    {
        base.updatePopup();
        setTeamCreature();
    }

    /// <summary>
    /// The response body is ignored. Copying the current slots into the snapshots makes
    /// IsCompareTeam treat the saved lineup as unchanged, and the stored callback runs once and is
    /// then cleared.
    /// </summary>
    private void ResponseUpdateTeamData(JSONNode data)
    {
        foreach (var item in OriginTeamTagList)
        {
            Creature[] OriginTeamTagArray;
            OriginTeamTagArray = item.Value;
            List<Cell_CreatureRarity> JoinCreatureList = JoinCreatureInfoDic[item.Key];
            
            for (int a = 0; a < OriginTeamTagArray.Length; a++){
                OriginTeamTagArray[a] = JoinCreatureList[a].UserCreature;
            }
        }

        if (UpdateTeamCallback != null)
        {
            UpdateTeamCallback();
            UpdateTeamCallback = null;
        }
        
    }

    /// <summary>
    /// Continuation set by UpdateTeamData and consumed by ResponseUpdateTeamData.
    /// </summary>
    private System.Action UpdateTeamCallback;

    /// <summary>
    /// Closes through the base class, then releases locks and saves the selected team before the
    /// scenario check.
    /// </summary>
    private void responseExit()
    {
        base.onClickExit();
        ClearCreatureLockData(true);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario();
    }

    /// <summary>
    /// Releases the locks held on slotted creatures and clears the snapshots so the next load
    /// records fresh originals. With IsUpdate and a tab list, a changed selected team is stored on
    /// the player and the popup alarm is refreshed.
    /// </summary>
    private void ClearCreatureLockData(bool IsUpdate)
    {
        if (JoinCreatureInfoDic.Count > 0)
        {
            //;팀 데이터의 잠금을 해제한다.
            foreach (var item in JoinCreatureInfoDic)
            {
                List<Cell_CreatureRarity> cellList = item.Value;

                for (int i = 0; i < cellList.Count; i++)
                {
                    if (cellList[i].UserCreature != null && IsCreatureDataLock)
                    {
                        cellList[i].UserCreature.ReleaseLock(this);
                    }
                }
            }

            OriginTeamTagList.Clear();
        }
        
        if (IsUpdate && TeamTypeTab != null && MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType != SelectTeamType)
        {
            MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;


            UpdatePopup.updatePopupAlarm();
        }
    }

    /// <summary>
    /// Restores each creature's team position from the snapshots. All current members are zeroed
    /// first, so a creature in both the current and original lineup ends at its original position.
    /// Slot cells keep showing the edited lineup until setTeamCreature runs again.
    /// </summary>
    protected void Rollback()
    {
        foreach (var item in JoinCreatureInfoDic)
        {
            List<Cell_CreatureRarity> cellList = item.Value;
            for (int i = 0; i < cellList.Count; i++)
            {
                if (cellList[i].UserCreature != null)
                {
                    cellList[i].UserCreature.setCreatureTeamPos(item.Key, 0);
                }
            }
        }

        foreach (var item in OriginTeamTagList)
        {
            Creature[] OriginTeamTagArray = item.Value;
            for (int i = 0; i < OriginTeamTagArray.Length; i++)
            {
                if (OriginTeamTagArray[i] != null)
                {
                    OriginTeamTagArray[i].setCreatureTeamPos(item.Key, i + 1);
                }
            }
        }

        OriginTeamTagList.Clear();
    }

    private CreatureSortFilterArea _sortFilterArea;

    /// <summary>
    /// Creates the sort and filter bar under CreatureListBg; its filter data is keyed by this
    /// popup's concrete type, matching the keys refreshSortCreatureList and SetTeamList read.
    /// </summary>
    protected void setCreatureSortFilterArea(GameObject CreatureListBg, Vector3 pos)
    {
        GameObject CreatureSortFilterAreaPrefab = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSortFilter/CreatureSortFilterArea") as GameObject;
        _sortFilterArea = NGUITools.AddChild(CreatureListBg, CreatureSortFilterAreaPrefab).GetComponent<CreatureSortFilterArea>();
        _sortFilterArea.cachedTransform.localPosition = pos;
        _sortFilterArea.setSortFilterType(this.GetType());
        _sortFilterArea.ResetCallback = resetFilterCallback;
        _sortFilterArea.TransOnCallback = transOnCallback;
        _sortFilterArea.ConfirmFilterCallback = confirmFilterCallback;
        _sortFilterArea.transOn = _isTransOn;
    }

    /// <summary>
    /// The filter was saved by the filter area, so rebuilding through the non-book path picks it up
    /// and resets the scroll.
    /// </summary>
    private void confirmFilterCallback()
    {
        SetTeamList(CreatureUltimateScroll, _CreatureCountLabel, SortCreatureList, SelectSortType, SelectTeamType);
    }

    /// <summary>
    /// Clears the saved filter for this popup type, then rebuilds the list unfiltered.
    /// </summary>
    private void resetFilterCallback()
    {
        SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(this.GetType()).resetFilterData();
        SetTeamList(CreatureUltimateScroll, _CreatureCountLabel, SortCreatureList, SelectSortType, SelectTeamType);
    }

    /// <summary>
    /// Whether info cells show trans buff UI; applied to each cell in setCreatureCell.
    /// </summary>
    private bool _isTransOn = false;
    /// <summary>
    /// Redraws every visible cell so the new flag takes effect without rebuilding the list.
    /// </summary>
    private void transOnCallback(bool on)
    {
        _isTransOn = on;
        _sortFilterArea.transOn = _isTransOn;
        CreatureUltimateScroll.CallNotiAllCell();
    }

    /// <summary>
    /// Each filter category with entries must match, and any entry in it counts, while empty
    /// categories do not restrict. With RarityList {r} and the rest empty, only creatures of rarity
    /// r stay, in bag order before sorting.
    /// </summary>
    private void refreshSortCreatureList()
    {
        SortCreatureList = new List<Creature>();
        CreatureSortFilter filter = SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(this.GetType());
        List<Creature> CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;

        for (int i = 0; i < CreatureList.Count; i++)
        {
            Creature creature = CreatureList[i];

            if (filter.RarityList.Count > 0 && !filter.RarityList.Contains(creature.CharRarity))
            {
                continue;
            }

            if (filter.AttributeList.Count > 0 && !filter.AttributeList.Contains(creature.Attribute))
            {
                continue;
            }

            if (filter.TransList.Count > 0 && !filter.TransList.Contains(creature.TransmissionType))
            {
                continue;
            }

            if (filter.ActList.Count > 0 && !filter.ActList.Contains(creature.mInfo.CharBookNo))
            {
                continue;
            }

            if (filter.ClassList.Count > 0 && !filter.ClassList.Contains(creature.mInfo.CharSimpleType))
            {
                continue;
            }

            SortCreatureList.Add(CreatureList[i]);
        }
    }
}
