/*
 * Builds and lays out one guild member row for the great battle screen: five creature thumbnails,
 * summed battle power, guild rank title, level, name, two badges and a battle countdown. onInit
 * must run first, because it creates the thumbnails that setData fills by index. setData then
 * calls setType, which places the widgets for the left, right or panel layout and records the
 * side. setBattleEndTime is called separately to decide whether battle is open now or to start the
 * countdownBattleEndTime coroutine. That coroutine reopens battle once the timer for status 2 runs
 * out.
 */
using UnityEngine;
using System.Collections;


public class Cell_GuildGreatBattleBasic : Common_Init
{
    /// <summary>
    /// Picks the layout setType applies; NONE matches no branch there, so only the stored side
    /// changes.
    /// </summary>
    public enum ENUM_GUILDGREATBATTLE_BASICCELL_SIDE
    {
        NONE = 0,
        LEFT,
        RIGHT,
        PANEL,
    }


    [SerializeField]
    UILabel battlePowerTitleLabel;
    [SerializeField]
    UILabel battlePowerLabel;

    [SerializeField]
    UILabel guildMemberTitleLabel;
    [SerializeField]
    UILabel levelLabel;
    [SerializeField]
    UILabel nameLabel;

    [SerializeField]
    UISprite badgeOn1;
	[SerializeField]
    UISprite badgeOn2;

    [SerializeField]
    UIGrid grid;

    [SerializeField]
    UISprite bgSprite;
    [SerializeField]
    UISprite decoSprite;

	[SerializeField]
    UILabel remainBattleTimeLabel;

	/// <summary>
	/// Looked up lazily from the parent transform by setType; only the PANEL layout reads its
	/// CellWidth.
	/// </summary>
	[HideInInspector]
    public UltimateScroll ulScrollView;
    [HideInInspector]
    public UIButton cellButton;
    BoxCollider _boxCollider;
    /// <summary>
    /// Holds the five thumbnails made in onInit; setData writes creatures into them by index.
    /// </summary>
    System.Collections.Generic.List<Cell_CreatureThum> itemInfoList;
    ENUM_GUILDGREATBATTLE_BASICCELL_SIDE _sideType;
    User _user;
	bool _isEnableBattle = false;

    bool _isCountBattleEndTime = false;
    /// <summary>
    /// Whole seconds left on the countdown, never below zero once computed.
    /// </summary>
    int remainTimeEndBattle = 0;
    /// <summary>
    /// Absolute realtimeSinceStartup value at which the countdown reaches zero; the coroutine
    /// derives the remaining seconds from it each tick.
    /// </summary>
    float endCountTime;

    /// <summary>
    /// Status 0 means battle is open. Status 1 and status 2 both run a countdown with different
    /// captions. Only status 2 reopens battle when the countdown ends; status 1 ends on a loading
    /// caption.
    /// </summary>
    public int battleStatus = 0;

    public User getUser
    {
        get
        {
            return _user;
        }
    }

    public bool isEnableBattle
    {
        get
        {
            return _isEnableBattle;
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // cellButton and the collider come from this same GameObject, so they are null if the
        // prefab lacks those components.
        cellButton = GetComponent<UIButton>();
        _boxCollider = GetComponent<BoxCollider>();

        decoSprite.cachedGameObject.SetActive(false);

        itemInfoList = new System.Collections.Generic.List<Cell_CreatureThum>();

        // Makes five thumbnails at 0.66 scale with buttons disabled. Only the fifth (i == 4) is
        // flagged as the last cell. All of them use the defender team type.
        for (int i = 0; i < 5; ++i)
        {
            GameObject obj = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
            Cell_CreatureThum item = NGUITools.AddChild(grid.cachedGameObject, obj).GetComponent<Cell_CreatureThum>();
			item.ActiveButton(false);
            item.cachedTransform.localScale = new Vector3(.66f, .66f, 1);
            item.IsLastCell = (i == 4);
            item.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
            itemInfoList.Add(item);
        }

        // Lays out the newly added children; without this they would stay stacked at the grid
        // origin.
        grid.Reposition();
    }

    /// <summary>
    /// Fills the row from a user's defender team and then applies the side layout. The defender
    /// creature list must hold at least as many entries as there are thumbnails (five), since each
    /// index is read directly.
    /// </summary>
    public void setData( User user , ENUM_GUILDGREATBATTLE_BASICCELL_SIDE type = ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.LEFT )
    {
        _user = user;

        System.Collections.Generic.List<Creature> userCreatureList = user.Bag.SelectCreatureList( ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER );

        int battlePower = 0;
        Creature creature;

        for (int i = 0; i < itemInfoList.Count; ++i)
        {
            creature = userCreatureList[i];

            itemInfoList[i].UserCreature = creature;

            // Battle power is the plain sum of the five creatures' Power values, shown with group
            // separators by "N0" (12345 becomes "12,345" in a comma-grouping culture).
            battlePower += creature.Power;
        }

        battlePowerLabel.text = battlePower.ToString("N0");

        // Cleared first so that a guild class not matched below leaves the title empty. The
        // label's previous gradient colours are kept in that case.
        guildMemberTitleLabel.text = string.Empty;

        Guild.ENUM_GUILD_CLASS classValue = user.UserGuildData.GuildClass;

        switch (classValue)
        {
            case Guild.ENUM_GUILD_CLASS.BOSS:
                {
                    guildMemberTitleLabel.text = SingleInstance<StringManager>.Instance.getString("GuildMaster");
                    guildMemberTitleLabel.gradientTop = new Color(0.9921568f, 0.9921568f, 0.7764706f);
                    guildMemberTitleLabel.gradientBottom = new Color(0.8235294f, 0.6627451f, 0.3294118f);
                }
                break;
            case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
                {
                    guildMemberTitleLabel.text = SingleInstance<StringManager>.Instance.getString("GuildSubMaster");
                    guildMemberTitleLabel.gradientTop = new Color(0.9921568f, 0.9921568f, 0.7764706f);
                    guildMemberTitleLabel.gradientBottom = new Color(0.8235294f, 0.6627451f, 0.3294118f);
                }
                break;
            case Guild.ENUM_GUILD_CLASS.PERSONAL:
                {
                    guildMemberTitleLabel.text = SingleInstance<StringManager>.Instance.getString("GuildMember");
                    guildMemberTitleLabel.gradientTop = Color.white;
                    guildMemberTitleLabel.gradientBottom = new Color(.61960784f, .61960784f, .61960784f);
                }
                break;
        }

        // Runs before the level and name are positioned, so the placement below overrides where
        // the PANEL branch of setType puts the level and name labels.
        setType( type );

        // Chains the labels left to right, with each starting 10 units after the previous label's
        // width.
        Vector3 position = guildMemberTitleLabel.cachedTransform.localPosition + new Vector3( guildMemberTitleLabel.width + 10 , 0 , 0 );
        levelLabel.cachedTransform.localPosition = position;
        nameLabel.text = user.NickName;


        levelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", user.Level.Value).ToString();
        // Placed after the level text is assigned, so the offset uses the label holding the new
        // "Lv" text.
        nameLabel.cachedTransform.localPosition = levelLabel.cachedTransform.localPosition + new Vector3( levelLabel.width + 10 , 0 , 0 );
    }

    /// <summary>
    /// A value of 1 shows the badge as on, and any other value shows it as off. The array needs at
    /// least two entries.
    /// </summary>
    public void setBadge( int[] values )
    {
		badgeOn1.spriteName = values[0] == 1 ? "badge_on" : "badge_off";
		badgeOn2.spriteName = values[1] == 1 ? "badge_on" : "badge_off";
    }

    public void setBattleEndTime( System.DateTime endTime , int status )
    {
        // Stops a countdown already running for this cell so that two coroutines never update the
        // same label.
        StopCoroutine("countBattleEndTime");

        System.TimeSpan ts = endTime - SingleInstance<GameManager>.Instance.NowDate;

        // Past end times clamp to 0. Convert.ToInt32 rounds the seconds to the nearest integer, so
        // 90.6 becomes 91.
        remainTimeEndBattle = ts.TotalSeconds < 0 ? 0 : System.Convert.ToInt32(ts.TotalSeconds);
            
        // Uses realtimeSinceStartup, so the target does not depend on Time.timeScale or on later
        // changes to the game's clock.
        endCountTime = Time.realtimeSinceStartup + remainTimeEndBattle;

        battleStatus = status;

        if (battleStatus == 0)
        {
            remainBattleTimeLabel.text = SingleInstance<StringManager>.Instance.getString("BattleEnable");
            _isEnableBattle = true;
        }
        else
        {
            // A ready phase with no time left is treated as open battle straight away, and the
            // status is reset to 0.
            if (battleStatus == 1 && remainTimeEndBattle <= 0)
            {
                remainBattleTimeLabel.text = SingleInstance<StringManager>.Instance.getString("BattleEnable");
                battleStatus = 0;
                _isEnableBattle = true;
			}
			else
			{
				// Unity cannot start a coroutine on an inactive object. When the cell is hidden,
				// the label and the enable flag keep their previous values.
				if (this.cachedGameObject.activeInHierarchy)
            	StartCoroutine("countBattleEndTime");
			}

            
        }

    }


    /// <summary>
    /// Shows a caption followed by mm:ss and updates it about once a second until zero, keeping
    /// battle disabled meanwhile. For example, 125 seconds displays as "caption 02:05". A status
    /// other than 1 or 2 gives an empty caption.
    /// </summary>
    IEnumerator countBattleEndTime()
    {
        remainBattleTimeLabel.cachedGameObject.SetActive(true);
        _isCountBattleEndTime = true;

        string msg = string.Empty;

        if( battleStatus == 1){
            msg = SingleInstance<StringManager>.Instance.getString("GateDefenceBattleReady");
        }else if(battleStatus == 2){
            msg = SingleInstance<StringManager>.Instance.getString("BattleNow");
        }

        remainBattleTimeLabel.text = CommonNew.StrBuilder.AppendFormat( "{0} {1:00}:{2:00}" , msg , (remainTimeEndBattle/60) , (remainTimeEndBattle%60) ).ToString();
        _isEnableBattle = false;

        while(remainTimeEndBattle>0)
        {
            // WaitForSeconds follows scaled time, but the remaining value is recomputed from
            // endCountTime each pass, so a late tick does not accumulate drift.
            yield return new WaitForSeconds(1f);

            remainTimeEndBattle = System.Convert.ToInt32( (endCountTime - Time.realtimeSinceStartup) );

            if( remainTimeEndBattle < 0 ) remainTimeEndBattle = 0;

            remainBattleTimeLabel.text = CommonNew.StrBuilder.AppendFormat( "{0} {1:00}:{2:00}" , msg , (remainTimeEndBattle/60) , (remainTimeEndBattle%60) ).ToString();

        }

        _isCountBattleEndTime = false;

        // A finished ready countdown leaves battle disabled and shows a loading caption. A
        // finished battle countdown reopens battle and resets the status to 0.
        if( battleStatus == 1 )
            remainBattleTimeLabel.text = SingleInstance<StringManager>.Instance.getString("LoadingNow");
        else if( battleStatus == 2 ){
            remainBattleTimeLabel.text = SingleInstance<StringManager>.Instance.getString("BattleEnable");
            battleStatus = 0;
            _isEnableBattle = true;
        }

    }

    protected override void onNotUse()
    {
        base.onNotUse();

        _isCountBattleEndTime = false;
    }

    /// <summary>
    /// Positions the widgets for one side using fixed x offsets. Only x is changed, so each
    /// widget's y and z come from the prefab.
    /// </summary>
    void setType( ENUM_GUILDGREATBATTLE_BASICCELL_SIDE type )
    {
        if( ulScrollView == null )
        {
            ulScrollView = cachedTransform.parent.GetComponent<UltimateScroll>();
        }

        switch( type )
        {
            // Mirror of RIGHT. The badges go to x 256 and the grid to -125, which puts the title
            // at -160. The battle power labels are right-pivoted at -180 so their text ends just
            // left of the grid. The countdown label is hidden.
            case ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.LEFT:
                {
                    remainBattleTimeLabel.cachedGameObject.SetActive(false);

                    badgeOn1.cachedGameObject.SetActive( true );
                    badgeOn2.cachedGameObject.SetActive( true );
                    bgSprite.cachedGameObject.SetActive(true);
                    decoSprite.cachedGameObject.SetActive(false);



                    Vector3 vec = badgeOn1.cachedTransform.localPosition;
                    vec.x = 256f;
                    badgeOn1.cachedTransform.localPosition = vec;

                    vec = badgeOn2.cachedTransform.localPosition;
                    vec.x = 256f;
                    badgeOn2.cachedTransform.localPosition = vec;

                    vec = grid.cachedTransform.localPosition;
                    vec.x = -125f;
                    grid.cachedTransform.localPosition = vec;

                    vec = guildMemberTitleLabel.cachedTransform.localPosition;
                    vec.x = grid.cachedTransform.localPosition.x - 35f;
                    guildMemberTitleLabel.cachedTransform.localPosition = vec;

                    vec = remainBattleTimeLabel.cachedTransform.localPosition;
                    vec.x = -180f;
                    remainBattleTimeLabel.cachedTransform.localPosition = vec;

                    battlePowerTitleLabel.pivot = UIWidget.Pivot.Right;
                    battlePowerLabel.pivot = UIWidget.Pivot.Right;

                    vec = battlePowerTitleLabel.cachedTransform.localPosition;
                    vec.x = grid.cachedTransform.localPosition.x - 55f;
                    battlePowerTitleLabel.cachedTransform.localPosition = vec;

                    vec = battlePowerLabel.cachedTransform.localPosition;
                    vec.x = battlePowerTitleLabel.cachedTransform.localPosition.x;
                    battlePowerLabel.cachedTransform.localPosition = vec;
                }
                break;
            // This branch leaves the countdown label's visibility unchanged and moves it to x 280.
            case ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.RIGHT:
                {
                    badgeOn1.cachedGameObject.SetActive( true );
                    badgeOn2.cachedGameObject.SetActive( true );
                    bgSprite.cachedGameObject.SetActive(true);
                    decoSprite.cachedGameObject.SetActive(false);

                    Vector3 vec = badgeOn1.cachedTransform.localPosition;
                    vec.x = -256f;
                    badgeOn1.cachedTransform.localPosition = vec;

                    vec = badgeOn2.cachedTransform.localPosition;
                    vec.x = -256f;
                    badgeOn2.cachedTransform.localPosition = vec;

                    vec = grid.cachedTransform.localPosition;
                    vec.x = badgeOn1.cachedTransform.localPosition.x + 75f;
                    grid.cachedTransform.localPosition = vec;

                    vec = guildMemberTitleLabel.cachedTransform.localPosition;
                    vec.x = grid.cachedTransform.localPosition.x - 35f;
                    guildMemberTitleLabel.cachedTransform.localPosition = vec;

                    vec = remainBattleTimeLabel.cachedTransform.localPosition;
                    vec.x = 280;
                    remainBattleTimeLabel.cachedTransform.localPosition = vec;

                    battlePowerTitleLabel.pivot = UIWidget.Pivot.Left;
                    battlePowerLabel.pivot = UIWidget.Pivot.Left;

                    vec = battlePowerTitleLabel.cachedTransform.localPosition;
                    // Starts the power labels past the fourth cell step plus half a cell height
                    // and a 20-unit gap. With a 60×60 grid cell and grid x at -181, that gives
                    // -181 + 240 + 30 + 20 = 109.
                    vec.x = grid.cachedTransform.localPosition.x + grid.cellWidth * 4f + grid.cellHeight*.5f + 20f;
                    battlePowerTitleLabel.cachedTransform.localPosition = vec;

                    vec = battlePowerLabel.cachedTransform.localPosition;
                    vec.x = battlePowerTitleLabel.cachedTransform.localPosition.x;
                    battlePowerLabel.cachedTransform.localPosition = vec;
                }
                break;
            // The panel layout hides the badges and the normal background and shows the decorative
            // sprite sized to the scroll view's cell width less 5 units.
            case ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.PANEL:
                {
                    remainBattleTimeLabel.cachedGameObject.SetActive(false);

                    badgeOn1.cachedGameObject.SetActive( false );
                    badgeOn2.cachedGameObject.SetActive( false );
                    bgSprite.cachedGameObject.SetActive(false);
                    decoSprite.cachedGameObject.SetActive(true);

                    decoSprite.width = ulScrollView.CellWidth - 5;

                    Vector3 vec = grid.cachedTransform.localPosition;
                    // Puts the grid 45 units inside the left edge of a cell centred on zero. For
                    // example, a CellWidth of 600 gives x = -255.
                    vec.x = 45f - ulScrollView.CellWidth*.5f;
                    grid.cachedTransform.localPosition = vec;

                    vec = guildMemberTitleLabel.cachedTransform.localPosition;
                    vec.x = grid.cachedTransform.localPosition.x - 35f;
                    guildMemberTitleLabel.cachedTransform.localPosition = vec;

                    vec = levelLabel.cachedTransform.localPosition;
                    vec.x = guildMemberTitleLabel.cachedTransform.localPosition.x + guildMemberTitleLabel.width + 20f;
                    levelLabel.cachedTransform.localPosition = vec;

                    vec = nameLabel.cachedTransform.localPosition;
                    vec.x = levelLabel.cachedTransform.localPosition.x + levelLabel.width + 8f;
                    nameLabel.cachedTransform.localPosition = vec;

                    battlePowerTitleLabel.pivot = UIWidget.Pivot.Left;
                    battlePowerLabel.pivot = UIWidget.Pivot.Left;

                    vec = battlePowerTitleLabel.cachedTransform.localPosition;
                    vec.x = grid.cachedTransform.localPosition.x + grid.cellWidth * 4f + grid.cellHeight*.5f + 20f;
                    battlePowerTitleLabel.cachedTransform.localPosition = vec;

                    vec = battlePowerLabel.cachedTransform.localPosition;
                    vec.x = battlePowerTitleLabel.cachedTransform.localPosition.x;
                    battlePowerLabel.cachedTransform.localPosition = vec;
                }
                break;
        }

        _sideType = type;
    }


}
