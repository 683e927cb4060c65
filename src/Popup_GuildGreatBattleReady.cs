/*
 * Runs the guild great battle ready screen and, after a fight, the same popup's result screen.
 * setData (ready) or setResult (result) stores the opponent, emblem, guild name and badge counts,
 * so one of them must run before the popup is shown. In the ready view, ShowProcess sends a start
 * request and shows the popup only on success; UIUpdate then fills both sides and starts a
 * countdown. While it runs, the player builds a five-creature attack squad from a sliding bag
 * panel, the last used squad or an automatic pick, and onClickBattleButton sends the fight
 * request. Remove sends a clear request, and the result view plays a chain of iTween animations
 * that ends by enabling the OK button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Fills in the popup hooks onInit (one-time wiring), onNotUse (reset for reuse), onEnter,
/// ShowProcess and UIUpdate; every button, tween and Invoke callback is bound by method name, so
/// those methods must keep their names.
/// </summary>
public class Popup_GuildGreatBattleReady : PopupInstance<Popup_GuildGreatBattleReady> {
    /// <summary>
    /// tabList.onClickEvent returns an int that is cast straight to this enum, so the order of
    /// these values must match the order in which tabButton1 and tabButton2 are added in onInit.
    /// </summary>
    private enum ENUM_TAB_TYPE {
        RARITY,
        LEVEL
    }

    /// <summary>
    /// Chosen in setResult from the server's "status" value (1 gives PLAYER, 2 gives OBSERVE);
    /// startResultAnimation plays the badge animation only for PLAYER.
    /// </summary>
    private enum ENUM_GUILDGREATBATTLE_PLAYER_STATUS {
        PLAYER,
        OBSERVE
    }

    private TabList tabList;
    private ENUM_TAB_TYPE tabType = ENUM_TAB_TYPE.RARITY;

    [SerializeField]
    private GuildEmblem guildEmblem1;
    [SerializeField]
    private GuildEmblem guildEmblem2;
    [SerializeField]
    private UILabel guildClassLabel1;
    [SerializeField]
    private UILabel guildClassLabel2;
    [SerializeField]
    private UILabel userNameLabel1;
    [SerializeField]
    private UILabel userNameLabel2;
    [SerializeField]
    private UILabel userLevelLabel1;
    [SerializeField]
    private UILabel userLevelLabel2;
    [SerializeField]
    private UISprite userChowallSprite1;
    [SerializeField]
    private UISprite userChowallSprite2;
    [SerializeField]
    private UILabel battlePowerTitleLabel1;
    [SerializeField]
    private UILabel battlePowerTitleLabel2;
    [SerializeField]
    private UILabel battlePowerLabel1;
    [SerializeField]
    private UILabel battlePowerLabel2;
    /// <summary>
    /// Two sprites: index 0 lights when the count is above zero and index 1 only when it equals 2.
    /// </summary>
    [SerializeField]
    private UISprite[] badges1;
    [SerializeField]
    private UISprite[] badges2;
    [SerializeField]
    private UIGrid squadGrid1;
    [SerializeField]
    private UIGrid squadGrid2;
    [SerializeField]
    private UIButton squadButton;
    [SerializeField]
    private UIButton startBattleButton;
    [SerializeField]
    private UIButton preSquadButton;
    [SerializeField]
    private UIButton autoSquadButton;
    [SerializeField]
    private UILabel remainReadyTimeLabel;
    [SerializeField]
    private UIWidget myBagWidget;
    [SerializeField]
    private UIButton tabButton1;
    [SerializeField]
    private UIButton tabButton2;
    [SerializeField]
    private UltimateScroll myBagCreatureScroll;
    [SerializeField]
    private UILabel creatureCountLabel;
    [SerializeField]
    private UIButton backButton;
    [SerializeField]
    private UIPanel resultContainer;
    [SerializeField]
    private UIWidget resultLabelsContainer1;
    [SerializeField]
    private UIWidget resultLabelsContainer2;
    [SerializeField]
    private UISprite resultSprite1;
    [SerializeField]
    private UISprite resultSprite2;
    [SerializeField]
    private UILabel resultGuildPointLabel1;
    [SerializeField]
    private UILabel resultGuildPointLabel2;
    [SerializeField]
    private UILabel resultGuildCoinLabel1;
    [SerializeField]
    private UILabel resultGuildCoinLabel2;
    [SerializeField]
    private UILabel resultRewardLabel1;
    [SerializeField]
    private UILabel resultRewardLabel2;
    /// <summary>
    /// Four sprites: 0 and 1 belong to the player's side, 2 and 3 to the opponent's, each pair lit
    /// by the same above-zero and equals-2 rule as badges1.
    /// </summary>
    [SerializeField]
    private UISprite[] resultBadgeArr;
    [SerializeField]
    private UIButton resultOkButton;

    /// <summary>
    /// Attack slots. After the Reverse in onInit, index i is the cell numbered i + 1, and a
    /// creature placed there gets team position i + 1.
    /// </summary>
    private List<Cell_GuildGreatBattleSquad> squadCellList1;
    /// <summary>
    /// Defender slots, numbered 1 to 5 in creation order and filled from the opponent's defender
    /// list in the same order.
    /// </summary>
    private List<Cell_GuildGreatBattleSquad> squadCellList2;
    /// <summary>
    /// Cells that setUltimateScroll returns; cellForMyBagScroll binds a creature to one of them by
    /// its cell index.
    /// </summary>
    private List<Cell_CreatureInfo> creatureInfoCellList;
    /// <summary>
    /// Bag creatures in display order; onClickTab and setBagScrollView sort this list in place.
    /// </summary>
    private List<Creature> myBagAbilityList;
    /// <summary>
    /// Creatures chosen for the attack squad, kept across UIUpdate so setUIData can put them back
    /// into slots; at most squadCellList1.Count entries.
    /// </summary>
    private List<Creature> squadAbilityList;
    private User vsUser;
    private string vsGuildName;
    /// <summary>
    /// Three ints, in the order SetEmblemMark takes them: background, symbol and colour.
    /// </summary>
    private int[] vsGuildEmablem;
    private int vsBadgeCount;
    private int myBadgeCount;
    /// <summary>
    /// Switches UIUpdate, ShowProcess and onEnter between the ready view and the result view;
    /// setResult sets it and onNotUse clears it.
    /// </summary>
    private bool _isResultView;
    private bool _isWin;
    /// <summary>
    /// End of the ready period as parsed from the server's start response; countRemainReadyTime
    /// counts down to it.
    /// </summary>
    private DateTime readyEndTime;
    private ENUM_GUILDGREATBATTLE_PLAYER_STATUS playerStatus;

    /// <summary>
    /// Popup settings: touches behind it are blocked, a background is drawn, tapping the background
    /// does not close it, and the prefab is loaded from this path.
    /// </summary>
    static Popup_GuildGreatBattleReady() {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Popup_GuildGreatBattleReady";
    }

    /// <summary>
    /// Rebuilds the screen each time it is shown: clears the attack slots, refreshes the bag, fills
    /// both sides from the stored fields, then starts either the result animation or the countdown.
    /// </summary>
    protected override void UIUpdate() {
        base.UIUpdate();
        // The result view uses navigation type NONE and the ready view TEXT; both show the gold,
        // cash and guild coin bar.
        popupScript.AddGlobalNavi(_isResultView ? SingleInstance<StringManager>.Instance.getString("GuildGreatBattleResult") : SingleInstance<StringManager>.Instance.getString("GuildGreatBattleTitle"), _isResultView ? GlobalNavigation.ENUM_NAVI_TYPE.NONE : GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]{Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN});

        // Every attack slot is emptied and left out of edit mode; any creature still shown gets
        // team position 0, and only index 0 is marked isFirst so the next pick goes into slot 1.
        // setUIData then refills the slots from squadAbilityList.
        for( int i = 0; i < squadCellList1.Count; i++ ) {
            if (squadCellList1[i].ability != null) {
                squadCellList1[i].ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, 0);
            }

            squadCellList1[i].switchMode(false, i == 0);
            squadCellList1[i].setSquad(null, true);
            squadCellList1[i].isFirst = i == 0;
        }

        setBagScrollView();
        setUIData();

        if (_isResultView) {
            // 결과 연출 ( 길드엠블렘, 길드명 등장 후 )
            Invoke("startResultAnimation", 1.0f);
        } else {
            // Started by name, so the coroutine method must keep the name countRemainReadyTime.
            StartCoroutine("countRemainReadyTime");
        }
    }

    /// <summary>
    /// The result view shows at once. Otherwise vsUser must already be set by setData, because its
    /// number is the start request's only parameter; the popup appears only after a response
    /// without an error. For an error code not listed below, no message is shown and the popup
    /// stays hidden.
    /// </summary>
    protected override void ShowProcess() {
        if (_isResultView) {
            base.ShowProcess();
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("battle_target_no", vsUser.No.ToString());

        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_start.php", param, (obj) => {
            if (obj["error"] != null) {
                switch (obj["error"].Value) {
                    case "already_battle_user":
                        PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_AlreadyBattleUser"), null);
                        break;
                    case "battle_attack_count_leak":
                        PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_BattleAttackCountLeak"), null);
                        break;
                    case "no_battle_status":
                        PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_NoBattleStatus"), null);
                        break;
                }
            } else {
                string readyTime = obj["nantoo_wait_time"];
                // DateTime cannot parse an all-zero date, so it becomes the earliest valid date.
                // The countdown then works out a negative span, clamps it to 0, skips its loop and
                // shows the time-out message at once.
                if (readyTime.CompareTo("0000-00-00 00:00:00") == 0) {
                    readyTime = "0001-01-01 00:00:00";
                }

                // ParseExact throws FormatException for any string that does not match this exact
                // pattern.
                readyEndTime = DateTime.ParseExact(readyTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                ShowPopup();
            }
        });
    }

    /// <summary>
    /// Runs the base removal first, then asks the server to clear the battle state. Both the
    /// success path and the error path end in onClickExit. For an unknown error code the message
    /// stays empty, but the cancel popup is still shown.
    /// </summary>
    public override void Remove() {
        base.Remove();

        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_clear.php", null, (json) => {
            if (json["error"] != null) {
                string message = string.Empty;

                switch (json["error"].Value) {
                    case "already_guild_drop":
                        message = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_GuildDrop");
                        break;
                    case "no_battle_status":
                        message = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_NoBattleStatus");
                        break;
                }

                PopupInstance<Popup_Message>.Show().setPopupCancel(message, () => {
                    onClickExit();
                }, null, null);
            } else {
                onClickExit();
            }
        });
    }

    /// <summary>
    /// Resets the popup for reuse: shows the defender grid again, parks the bag panel at x = 1100
    /// (where moveInUpdate starts), refreshes the bag, re-enables the right side, empties the squad
    /// and returns to ready mode with PLAYER status.
    /// </summary>
    protected override void onNotUse() {
        base.onNotUse();

        squadGrid2.cachedGameObject.SetActive(true);

        Vector3 pos = myBagWidget.cachedTransform.localPosition;
        pos.x = 1100f;
        myBagWidget.cachedTransform.localPosition = pos;

        setBagScrollView();
        setEnableRightView(true);

        squadAbilityList.Clear();

        _isResultView = false;
        playerStatus = ENUM_GUILDGREATBATTLE_PLAYER_STATUS.PLAYER;
    }

    /// <summary>
    /// One-time setup: binds every button to its handler by name, builds the two sort tabs and
    /// creates five attack cells and five defender cells from the same prefab.
    /// </summary>
    protected override void onInit() {
        base.onInit();

        squadAbilityList = new List<Creature>();

        EventDelegate evt = new EventDelegate();
        evt.Set(this, "onclickSquadButton");
        squadButton.onClick.Add(evt);

        evt = new EventDelegate();
        evt.Set(this, "onClickBackButton");
        backButton.onClick.Add(evt);

        evt = new EventDelegate();
        evt.Set(this, "onClickBattleButton");
        startBattleButton.onClick.Add(evt);

        evt = new EventDelegate();
        evt.Set(this, "onClickPreSquadButton");
        preSquadButton.onClick.Add(evt);

        evt = new EventDelegate();
        evt.Set(this, "onClickAutoSquadButton");
        autoSquadButton.onClick.Add(evt);

        tabList = new TabList();
        tabList.AddTab(tabButton1);
        tabList.AddTab(tabButton2);

        // Selects the first tab and syncs tabType with the value TabList returns for it.
        tabType = (ENUM_TAB_TYPE)tabList.onClickEvent(tabButton1);

        evt = new EventDelegate();
        evt.Set(this, "onClickTab");
        // The button itself is passed as the handler's argument, so one onClickTab method can
        // serve both tabs.
        evt.parameters[0].value = tabButton1;
        tabButton1.onClick.Add(evt);

        evt = new EventDelegate();
        evt.Set(this, "onClickTab");
        evt.parameters[0].value = tabButton2;
        tabButton2.onClick.Add(evt);

        evt = new EventDelegate();
        evt.Set(this, "onClickResultOKButton");
        resultOkButton.onClick.Add(evt);

        squadCellList1 = new List<Cell_GuildGreatBattleSquad>();
        // Cells are numbered as they are created: i = 0 gets number 5, and i = 4 gets number 1
        // with IsLastCell set. After the Reverse below, list index 0 holds number 1.
        for (int i = 0; i < 5; i++) {
            GameObject prefabCell = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleSquad") as GameObject;
            GameObject childObj = NGUITools.AddChild(squadGrid1.cachedGameObject, prefabCell);
            Cell_GuildGreatBattleSquad squadScript = childObj.GetComponent<Cell_GuildGreatBattleSquad>();

            squadScript.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;
            squadScript.IsLastCell = i == 4;
            squadScript.setSquad(null, true);
            squadScript.number = 5 - i;

            evt = new EventDelegate();
            evt.Set(this, "onClickDelSquad");
            // The delete handler receives its own cell, so onClickDelSquad knows which slot to
            // clear.
            evt.parameters[0].value = squadScript;
            squadScript.addButton.onClick.Add(evt);

            squadCellList1.Add(squadScript);

            squadScript.cachedTransform.localScale = new Vector3(0.86f, 0.86f, 1f);
        }
        // Reverse changes only the list order, not the grid's children, so slot indices line up
        // with cell numbers (index 0 is number 1) and the layout is left as it is.
        squadGrid1.repositionNow = true;
        squadCellList1.Reverse();

        // isFirst marks the next empty slot to fill; at the start it is slot 1.
        squadCellList1[0].isFirst = true;

        squadCellList2 = new List<Cell_GuildGreatBattleSquad>();
        for (int i = 0; i < 5; i++) {
            GameObject prefabCell = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleSquad") as GameObject;
            GameObject childObj = NGUITools.AddChild(squadGrid2.cachedGameObject, prefabCell);
            Cell_GuildGreatBattleSquad squadScript = childObj.GetComponent<Cell_GuildGreatBattleSquad>();

            // Defender cells get no delete handler, because the opponent's squad is shown for
            // viewing only.
            squadScript.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
            squadScript.IsLastCell = i == 4;
            squadScript.setSquad(null, true);
            squadScript.number = i + 1;

            squadCellList2.Add(squadScript);

            squadScript.cachedTransform.localScale = new Vector3(0.86f, 0.86f, 1f);
        }
        squadGrid2.repositionNow = true;

        // Stays hidden until setResult switches the popup to the result view.
        resultContainer.cachedGameObject.SetActive(false);
    }

    protected override void onEnter() {
        base.onEnter();

        // In the result view the normal exit is turned off, so the OK button is the only way out.
        IsEnableExit = _isResultView ? false : true;
    }

    /// <summary>
    /// Expects vsUser, vsGuildEmablem (three entries) and vsGuildName to be set, and the opponent's
    /// defender list to have at least as many creatures as there are defender cells, because each
    /// cell indexes into it.
    /// </summary>
    private void setUIData() {
        User user = MonoSingleInstance<AccountManager>.Instance.Player;

        guildEmblem1.SetEmblemMark(user.GuildData.EmblemBgNo, user.GuildData.EmblemSymbolNo, user.GuildData.EmblemColorNo);
        guildEmblem2.SetEmblemMark(vsGuildEmablem[0], vsGuildEmablem[1], vsGuildEmablem[2]);

        guildClassLabel1.text = user.GuildData.Name;
        guildClassLabel2.text = vsGuildName;

        // Puts the opponent's level label and sprite back at a fixed anchor each time, so the
        // leftward shift below does not build up over repeated shows.
        userLevelLabel2.cachedTransform.localPosition = new Vector3(65f, -110f, 0f);
        userChowallSprite2.cachedTransform.localPosition = new Vector3(65f, -110f, 0f);

        int totalLevelLabelWidth;
        // The player's name sits 10 units to the right of their level label, at the label's width.
        SingleInstance<GameManager>.Instance.setUserLevelLabel(userLevelLabel1, userChowallSprite1, user.Level.Value, -3);
        int levelLabelWidth2 = SingleInstance<GameManager>.Instance.setUserLevelLabel(userLevelLabel2, userChowallSprite2, vsUser.Level.Value, -3);

        Vector3 pos = userLevelLabel1.cachedTransform.localPosition;
        userNameLabel1.cachedTransform.localPosition = new Vector3(pos.x + userLevelLabel1.width + 10f, pos.y, 0f);
        userNameLabel1.text = user.NickName;

        userNameLabel2.text = vsUser.NickName;

        // Right-aligns the opponent's level and name: if setUserLevelLabel returns 40 and the name
        // is 120 wide, the total is 170, so x moves from 65 to -105.
        totalLevelLabelWidth = levelLabelWidth2 + userNameLabel2.width + 10;

        pos = userLevelLabel2.cachedTransform.localPosition;
        pos.x -= totalLevelLabelWidth;
        userLevelLabel2.cachedTransform.localPosition = pos;

        pos = userChowallSprite2.cachedTransform.localPosition;
        pos.x -= totalLevelLabelWidth;
        userChowallSprite2.cachedTransform.localPosition = pos;

        // The player's power comes from the chosen squad; the opponent's is the sum of their
        // defender creatures below.
        setBattlePower();

        // User Data
        int power = 0;
        List<Creature> vsSquadList = vsUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
        Creature vsCreature;
        for (int i = 0; i < vsSquadList.Count; i++) {
            vsCreature = vsSquadList[i];

            power += vsCreature.Power;
        }

        // "N0" adds thousands separators in the current culture, so in English 123456 shows as
        // "123,456".
        battlePowerLabel2.text = power.ToString("N0");

        {
            // The player's title sits left of the value and the opponent's value sits right of its
            // title, each with a 10-unit gap.
            Vector3 pos1 = battlePowerTitleLabel1.cachedTransform.localPosition;
            Vector3 pos2 = battlePowerLabel1.cachedTransform.localPosition;
            pos1.x = pos2.x - battlePowerLabel1.width - 10f;
            battlePowerTitleLabel1.cachedTransform.localPosition = pos1;

            pos1 = battlePowerLabel2.cachedTransform.localPosition;
            pos1.x = battlePowerTitleLabel2.cachedTransform.localPosition.x + battlePowerTitleLabel2.width + 10f;
            battlePowerLabel2.cachedTransform.localPosition = pos1;
        }

        // Example: myBadgeCount = 1 lights the first badge only, and 2 lights both.
        badges1[0].spriteName = myBadgeCount > 0 ? "badge_on" : "badge_off";
        badges1[1].spriteName = myBadgeCount == 2 ? "badge_on" : "badge_off";
        badges2[0].spriteName = vsBadgeCount > 0 ? "badge_on" : "badge_off";
        badges2[1].spriteName = vsBadgeCount == 2 ? "badge_on" : "badge_off";

        // Every defender cell is filled first, and the chain checks run in a second pass after
        // that.
        for (int i = 0; i < squadCellList2.Count; i++) {
            Cell_GuildGreatBattleSquad squadScript = squadCellList2[i];
            squadScript.setSquad(vsSquadList[i], false);
        }
        for (int i = 0; i < squadCellList2.Count; i++) {
            squadCellList2[i].checkChain();
        }

        // User Data
        for (int i = 0; i < squadAbilityList.Count; i++) {
            Cell_GuildGreatBattleSquad squadScript = squadCellList1[i];
            squadScript.setSquad(squadAbilityList[i], true);

            squadAbilityList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, i + 1);
        }

        checkChain();
    }

    /// <summary>
    /// Sets a guild class title and its gradient: white to grey by default, with a gold bottom for
    /// master and sub-master. A class not in the switch leaves the text empty.
    /// </summary>
    private void setGuildClassName(UILabel label, Guild.ENUM_GUILD_CLASS guildClass) {
        string text = string.Empty;
        Color gradientTop = Color.white;
        Color gradientBottom = new Color(169f/255f, 169f/255f, 169f/255f);

        switch (guildClass) {
            case Guild.ENUM_GUILD_CLASS.BOSS:
                text = SingleInstance<StringManager>.Instance.getString("GuildMaster");
                gradientBottom = new Color(212f/255f, 197f/255f, 0f);
                break;
            case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
                text = SingleInstance<StringManager>.Instance.getString("GuildSubMaster");
                gradientBottom = new Color(212f/255f, 197f/255f, 0f);
                break;
            case Guild.ENUM_GUILD_CLASS.PERSONAL:
                text = SingleInstance<StringManager>.Instance.getString("GuildMember");
                break;
        }

        label.text = text;
        label.gradientTop = gradientTop;
        label.gradientBottom = gradientBottom;
    }

    // Events
    private void onClickTab(UIButton btn) {
        tabType = (ENUM_TAB_TYPE)tabList.onClickEvent(btn);

        switch (tabType) {
            case ENUM_TAB_TYPE.RARITY: {
                UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, myBagAbilityList, false);
                break;
            }
            case ENUM_TAB_TYPE.LEVEL: {
                UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.LEVEL_HIGH, myBagAbilityList, false);
                break;
            }
        }

        setBagScrollView();
    }

    /// <summary>
    /// Clears the slot and the creature's team position, then moves isFirst so only the
    /// lowest-index empty slot has it. Example: with slots 1–3 filled and slot 4 marked, deleting
    /// slot 2 marks index 1 and unmarks index 3.
    /// </summary>
    private void onClickDelSquad(Cell_GuildGreatBattleSquad cell) {
        squadAbilityList.Remove(cell.ability);
        cell.ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, 0);
        cell.setSquad(null, true);

        bool isFirstSlot = false;

        for (int i = 0; i < squadCellList1.Count; i++) {
            if (!squadCellList1[i].Equip) {
                if (!isFirstSlot) {
                    isFirstSlot = true;
                    if (!squadCellList1[i].isFirst) {
                        squadCellList1[i].isFirst = true;
                    }
                } else if (squadCellList1[i].isFirst) {
                    squadCellList1[i].isFirst = false;
                }
            }
        }

        checkChain();
        setBattlePower();

        // Passing false keeps the scroll where it is while the cells refresh.
        setBagScrollView(false);
    }

    /// <summary>
    /// Builds the scroll only while IsInit is false: it takes the bag list, sorts it by rarity,
    /// writes the count label, creates the pooled cells and binds their click handlers. Every call
    /// then optionally scrolls back to the top and asks every cell to refresh.
    /// </summary>
    private void setBagScrollView(bool reposition = true) {
        if (!myBagCreatureScroll.IsInit) {
            myBagAbilityList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;
            UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, myBagAbilityList, false);

            // ability count
            creatureCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", myBagAbilityList.Count, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax).ToString();

            GameObject prefabCell = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
            // The scroll gets the item count from cellCountForMyBagScroll and binds data through
            // cellForMyBagScroll.
            creatureInfoCellList = myBagCreatureScroll.setUltimateScroll<Cell_CreatureInfo>(prefabCell, cellCountForMyBagScroll, cellForMyBagScroll);

            for (int i = 0; i < creatureInfoCellList.Count; i++) {
                Cell_CreatureInfo cell = creatureInfoCellList[i];

                cell.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;

                cell.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                EventDelegate evt = new EventDelegate();
                evt.Set(this, "onClickBagCell");
                evt.parameters[0].value = cell;
                cell.button.onClick.Add(evt);
            }
        }

        if (reposition) {
            myBagCreatureScroll.ResetPosition();
        }

        myBagCreatureScroll.CallNotiAllCell();
    }

    /// <summary>
    /// Returns 0 before the bag list has been assigned.
    /// </summary>
    private int cellCountForMyBagScroll() {
        if (myBagAbilityList != null) {
            return myBagAbilityList.Count;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// cellIndex picks the pooled cell, and index picks the creature in myBagAbilityList.
    /// </summary>
    private void cellForMyBagScroll(int cellIndex, int index) {
        if (myBagAbilityList != null) {
            Cell_CreatureInfo cellScript = creatureInfoCellList[cellIndex];
            cellScript.UserCreature = myBagAbilityList[index];
        }
    }

    /// <summary>
    /// Ignores the click if the creature is already in the squad, if the squad is full, or if a
    /// creature with the same CharNo is already in it. Otherwise it puts the creature into the
    /// isFirst slot and marks the next slot whose Equip is false. Example: with A and B in slots
    /// 0–1 and slot 2 marked, the creature goes into slot 2 and slot 3 becomes isFirst. If no empty
    /// slot follows, nothing is marked.
    /// </summary>
    private void onClickBagCell(Cell_CreatureInfo cell) {
        if (squadAbilityList.Contains(cell.UserCreature) || squadAbilityList.Count == squadCellList1.Count) {
            return;
        }

        for (int i = 0; i < squadAbilityList.Count; i++) {
            if (squadAbilityList[i].mInfo.CharNo == cell.UserCreature.mInfo.CharNo) {
                return;
            }
        }

        for (int i = 0; i < squadCellList1.Count; i++) {
            if (squadCellList1[i].isFirst) {
                cell.UserCreature.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, i + 1);
                cell.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;

                squadCellList1[i].setSquad(cell.UserCreature, i == 0);
				squadCellList1[i].isFirst = false;

                squadAbilityList.Add(cell.UserCreature);
            } else if (!squadCellList1[i].Equip) {
                squadCellList1[i].isFirst = true;
                break;
            }
        }

        checkChain();
        setBattlePower();
    }

    /// <summary>
    /// Adds up the squad's Power, so five creatures at 12,000 each show "60,000", then moves the
    /// title so it stays 10 units left of the value.
    /// </summary>
    private void setBattlePower() {
        int power = 0;
        for (int i = 0; i < squadAbilityList.Count; i++) {
            power += squadAbilityList[i].Power;
        }

        battlePowerLabel1.text = power.ToString("N0");

        Vector3 pos = battlePowerTitleLabel1.cachedTransform.localPosition;
        pos.x = battlePowerLabel1.cachedTransform.localPosition.x - battlePowerLabel1.width - 10f;
        battlePowerTitleLabel1.cachedTransform.localPosition = pos;
    }

    private void checkChain() {
        for (int i = 0; i < squadCellList1.Count; i++) {
            squadCellList1[i].checkChain();
        }
    }

    /// <summary>
    /// Converts the remaining time to whole seconds once, then counts against realtimeSinceStartup,
    /// so each tick is computed from the real clock rather than added up from waits. The label
    /// shows minutes and seconds with two digits each: 125 seconds shows "02:05". Minutes do not
    /// wrap, so 3700 seconds shows "61:40". At zero, a time-out popup opens and its cancel runs
    /// onClickExit.
    /// </summary>
    private IEnumerator countRemainReadyTime() {
        TimeSpan ts = readyEndTime - SingleInstance<GameManager>.Instance.NowDate;

        // Negative spans clamp to 0. Convert.ToInt32 rounds a double to the nearest integer, so
        // 89.6 becomes 90.
        int time = ts.TotalSeconds < 0 ? 0 : Convert.ToInt32(ts.TotalSeconds);
        float endTime = Time.realtimeSinceStartup + time;

        remainReadyTimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1:00}:{2:00}", SingleInstance<StringManager>.Instance.getString("GuildGreatBattleRemainReadyTime"), time / 60, time % 60).ToString();
        while (time > 0) {
            yield return new WaitForSeconds(1f);

            time = Convert.ToInt32(endTime - Time.realtimeSinceStartup);
            if (time < 0) {
                time = 0;
            }

            remainReadyTimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1:00}:{2:00}", SingleInstance<StringManager>.Instance.getString("GuildGreatBattleRemainReadyTime"), time / 60, time % 60).ToString();
        }

        PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleReadyTimeOut"), () => {
            onClickExit();
        }, null, null);
    }

    /// <summary>
    /// Turns off the right-hand controls, then slides the bag panel in with a 0.2-second value
    /// tween from 0 to 1.
    /// </summary>
    private void onclickSquadButton() {
        setEnableRightView(false);

        Hashtable hash = new Hashtable();
        hash.Add("time", 0.2f);
        hash.Add("onupdatetarget", cachedGameObject);
        hash.Add("onupdate", "moveInUpdate");
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", cachedGameObject);
        hash.Add("oncomplete", "moveInComplete");

        iTween.ValueTo(cachedGameObject, hash);
    }

    /// <summary>
    /// x = 1100 − 752·value: 0 gives 1100, 0.5 gives 724 and 1 gives 348.
    /// </summary>
    private void moveInUpdate(float value) {
        Vector3 pos = myBagWidget.cachedTransform.localPosition;
        pos.x = 1100 - (752 * value);
        myBagWidget.cachedTransform.localPosition = pos;
    }

    /// <summary>
    /// The back button turns on and the slots enter edit mode only once the panel has finished
    /// sliding in.
    /// </summary>
    private void moveInComplete() {
        backButton.isEnabled = true;

        for (int i = 0; i < squadCellList1.Count; i++) {
            squadCellList1[i].switchMode(true, i == 0);
        }
    }

    /// <summary>
    /// Takes the slots out of edit mode, turns off the back button and slides the panel back from
    /// 348 to 1100.
    /// </summary>
    private void onClickBackButton() {
        for (int i = 0; i < squadCellList1.Count; i++) {
            squadCellList1[i].switchMode(false, i == 0);
        }
        backButton.isEnabled = false;

        Hashtable hash = new Hashtable();
        hash.Add("time", 0.2f);
        hash.Add("onupdatetarget", cachedGameObject);
        hash.Add("onupdate", "moveOutUpdate");
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", cachedGameObject);
        hash.Add("oncomplete", "moveOutComplete");

        iTween.ValueTo(cachedGameObject, hash);
    }

    private void moveOutUpdate(float value) {
        Vector3 pos = myBagWidget.cachedTransform.localPosition;
        pos.x = 348 + (752 * value);
        myBagWidget.cachedTransform.localPosition = pos;
    }

    /// <summary>
    /// The right side is turned on again only after the slide-out finishes.
    /// </summary>
    private void moveOutComplete() {
        setEnableRightView(true);
    }

    /// <summary>
    /// Turns the start and squad buttons on or off, and shows or hides the opponent's column (grid,
    /// emblem, badges, power labels).
    /// </summary>
    private void setEnableRightView(bool enable) {
        startBattleButton.isEnabled = enable;
        squadButton.isEnabled = enable;

        squadGrid2.cachedGameObject.SetActive(enable);
        guildEmblem2.cachedGameObject.SetActive(enable);
        badges2[0].cachedGameObject.SetActive(enable);
        badges2[1].cachedGameObject.SetActive(enable);
        battlePowerLabel2.cachedGameObject.SetActive(enable);
        battlePowerTitleLabel2.cachedGameObject.SetActive(enable);
    }

    /// <summary>
    /// Needs five chosen creatures. The fight request carries no parameters. On success it writes
    /// team positions 1–5 from the slots, saves each slot's CharTag in slot order as the last
    /// attack squad, exits, and starts the battle against vsUser. For an unknown error code an
    /// empty message is shown.
    /// </summary>
    private void onClickBattleButton() {
        if (squadAbilityList.Count < 5) {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleUserSquadNotFull"), null);
            return;
        }

        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_fight.php", null, (json) => {
            if (json["error"] != null) {
                string message = string.Empty;

                switch (json["error"].Value) {
                    case "battle_time_out":
                        message = SingleInstance<StringManager>.Instance.getString("GuildBattleTimeOut");
                        break;
                    case "no_battle_status":
                        message = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_NoBattleStatus");
                        break;
                }

                PopupInstance<Popup_Message>.Show().setMessage(message, null);
            } else {
                // Reads ability from every attack cell, in slot order.
                for (int k = 0; k < squadCellList1.Count; k++) {
                    squadCellList1[k].ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, k + 1);
                }

                // onClickPreSquadButton later rebuilds the squad from this list of tags.
                SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad.Clear();
                for (int i = 0; i < squadCellList1.Count; i++) {
                    SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad.Add(squadCellList1[i].ability.CharTag);
                }

                onClickExit();
                SingleInstance<PlayGameManager>.Instance.ReadyBattleDataForUser(BattleStageMode.GUILD_GREAT_BATTLE, vsUser, null);
            }
        });
    }

    /// <summary>
    /// Rebuilds the squad from the saved tags through a tag-to-creature map of the bag.
    /// Dictionary.Add throws if two bag creatures share a CharTag, and the lookup throws
    /// KeyNotFoundException if a saved tag is no longer in the bag.
    /// </summary>
    private void onClickPreSquadButton() {
        if (SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad.Count == 0) {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleNoPreSquad"), null);
            return;
        }

        Dictionary<int, Creature> creatureDic = new Dictionary<int, Creature>();
        for (int i = 0; i < MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count; i++) {
            creatureDic.Add(MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList[i].CharTag, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList[i]);
        }

        squadAbilityList.Clear();
        for (int i = 0; i < SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad.Count; i++) {
            squadAbilityList.Add(creatureDic[SingleInstance<GuildManager>.Instance.GreatBattleLastAttackSquad[i]]);
        }

        // Fills slots in saved order; the first slot after the squad becomes isFirst. With 3 saved
        // tags, slots 0–2 are filled, slot 3 is marked and slot 4 is not.
        for (int i = 0; i < squadCellList1.Count; i++) {
            if (i < squadAbilityList.Count) {
                squadAbilityList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, i + 1);
                squadCellList1[i].setSquad(squadAbilityList[i], i == 0);
            } else {
                squadCellList1[i].setSquad(null, true);
                squadCellList1[i].isFirst = (i == squadAbilityList.Count);
            }
        }

        checkChain();

        // The battle button is turned on only for a full squad of five.
        startBattleButton.isEnabled = squadAbilityList.Count == 5;

        setBattlePower();

        setBagScrollView(false);
    }

    /// <summary>
    /// Sorts the whole bag by Power, high to low, in place, takes the first five creatures with
    /// distinct CharNo, then orders them tankers, then dealers, then supporters, each group by
    /// Power. Types not in the switch rank with tankers (0). Example: T900, D1200, S800, D1000,
    /// T700 becomes T900, T700, D1200, D1000, S800.
    /// </summary>
    private void onClickAutoSquadButton() {
        MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Sort((x, y) => {
            return y.Power.CompareTo(x.Power);
        });

        List<Creature> UserCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;
        int squadMax = 5;
        squadAbilityList.Clear();

        // Stops at five or at the end of the bag; with fewer distinct characters the squad stays
        // short and the battle button stays off.
        for (int index = 0; squadMax > squadAbilityList.Count && index < UserCreatureList.Count; index++) {
            if (squadAbilityList.Find(target => target.mInfo.CharNo == UserCreatureList[index].mInfo.CharNo) == null) {
                squadAbilityList.Add(UserCreatureList[index]);
            }
        }

        squadAbilityList.Sort((x, y) => {
            int xCharType = 0;
            int yCharType = 0;

            switch (x.mInfo.CharType) {
                case ENUM_CREATURE_TYPE.TANKER:
                    xCharType = 0;
                    break;
                case ENUM_CREATURE_TYPE.MILLE_DEALER:
                case ENUM_CREATURE_TYPE.RANGE_DEALER:
                    xCharType = 1;
                    break;
                case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
                case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                    xCharType = 2;
                    break;
            }

            switch (y.mInfo.CharType) {
                case ENUM_CREATURE_TYPE.TANKER:
                    yCharType = 0;
                    break;
                case ENUM_CREATURE_TYPE.MILLE_DEALER:
                case ENUM_CREATURE_TYPE.RANGE_DEALER:
                    yCharType = 1;
                    break;
                case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
                case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                    yCharType = 2;
                    break;
            }

            if (xCharType == yCharType) {
                return y.Power.CompareTo(x.Power);
            } else {
                return xCharType.CompareTo(yCharType);
            }
        });

        for (int i = 0; i < squadCellList1.Count; i++) {
            if (i < squadAbilityList.Count) {
                squadAbilityList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, i + 1);
                squadCellList1[i].setSquad(squadAbilityList[i], i == 0);
            } else {
                squadCellList1[i].setSquad(null, true);
                squadCellList1[i].isFirst = (i == squadAbilityList.Count);
            }
        }

        startBattleButton.isEnabled = squadAbilityList.Count == 5;
        checkChain();
        setBattlePower();

        setBagScrollView(false);
    }

    /// <summary>
    /// Switches the popup to the result view after a fight. It copies the squad, takes the
    /// opponent's emblem and guild name from vsUser, reads both badge counts from d_life, hides the
    /// ready controls and the countdown, fills the result labels and moves the result widgets
    /// off-screen for the slide-in.
    /// </summary>
    public void setResult(bool isWin, List<Creature> mySquadList, User vsUser, SimpleJSON.JSONNode rewardJsonData) {
        squadAbilityList.Clear();
        for (int i = 0; i < mySquadList.Count; i++) {
            squadAbilityList.Add(mySquadList[i]);
        }

        _isWin = isWin;

        vsGuildEmablem = new int[] {vsUser.GuildData.EmblemBgNo, vsUser.GuildData.EmblemSymbolNo, vsUser.GuildData.EmblemColorNo};
        vsBadgeCount = rewardJsonData["target_guild_nantoo"]["d_life"].AsInt;
        myBadgeCount = rewardJsonData["user_guild_nantoo"]["d_life"].AsInt;
        this.vsUser = vsUser;
        vsGuildName = vsUser.GuildData.Name;

        _isResultView = true;

        remainReadyTimeLabel.cachedGameObject.SetActive(false);
        squadButton.cachedGameObject.SetActive(false);
        preSquadButton.cachedGameObject.SetActive(false);
        autoSquadButton.cachedGameObject.SetActive(false);
        startBattleButton.cachedGameObject.SetActive(false);

        resultContainer.cachedGameObject.SetActive(true);
        resultSprite1.spriteName = _isWin ? "tx_winner" : "tx_loser";
        resultSprite2.spriteName = _isWin ? "tx_loser" : "tx_winner";

        resultSprite1.MakePixelPerfect();
        resultSprite2.MakePixelPerfect();

        // Index 0 of each reward array goes to the guild point label and index 1 to the reward
        // label; the coin labels show fixed amounts. A reward count of 0 shows "0" and 3 shows
        // "+3".
        resultGuildPointLabel1.text = CommonNew.StrBuilder.AppendFormat("+{0}", rewardJsonData["user_reward"][0].AsInt).ToString();
        resultGuildCoinLabel1.text = CommonNew.StrBuilder.AppendFormat("+{0}", 10).ToString();
        int rewardCount = rewardJsonData["user_reward"][1].AsInt;
        resultRewardLabel1.text = CommonNew.StrBuilder.AppendFormat(rewardCount != 0 ? "+{0}" : "{0}", rewardCount).ToString();

        resultGuildPointLabel2.text = CommonNew.StrBuilder.AppendFormat("+{0}", rewardJsonData["target_reward"][0].AsInt).ToString();
        resultGuildCoinLabel2.text = CommonNew.StrBuilder.AppendFormat("+{0}", 1).ToString();
        rewardCount = rewardJsonData["target_reward"][1].AsInt;
        resultRewardLabel2.text = CommonNew.StrBuilder.AppendFormat(rewardCount != 0 ? "+{0}" : "{0}", rewardCount).ToString();

        // The OK button stays invisible and disabled until resultOKAnimationComplete.
        resultOkButton.BtnSprite.alpha = 0f;
        resultOkButton.isEnabled = false;

        // Status 1 means PLAYER and 2 means OBSERVE, which hides all result badges. Any other
        // value leaves playerStatus and the badges as they were.
        int playerStatus = rewardJsonData["user_guild_nantoo"]["status"].AsInt;
        switch (playerStatus) {
            case 1: {
                this.playerStatus = ENUM_GUILDGREATBATTLE_PLAYER_STATUS.PLAYER;

                // These locals hide the fields, so the fields keep the counts read from d_life
                // that resultBadgeAnimationUpdate1 adds one to.
                int vsBadgeCount = this.vsBadgeCount;
                int myBadgeCount = this.myBadgeCount;

                // The losing side gains a badge in the display: with vsBadgeCount = 1 and a win,
                // it becomes 2 and both opponent badges light.
                if (isWin) {
                    vsBadgeCount++;
                } else {
                    myBadgeCount++;
                }

                this.resultBadgeArr[0].cachedGameObject.SetActive(myBadgeCount > 0);
                this.resultBadgeArr[1].cachedGameObject.SetActive(myBadgeCount == 2);
                this.resultBadgeArr[2].cachedGameObject.SetActive(vsBadgeCount > 0);
                this.resultBadgeArr[3].cachedGameObject.SetActive(vsBadgeCount == 2);

                break;
            }
            case 2: {
                this.playerStatus = ENUM_GUILDGREATBATTLE_PLAYER_STATUS.OBSERVE;
                for (int i = 0; i < resultBadgeArr.Length; i++) {
                    resultBadgeArr[i].cachedGameObject.SetActive(false);
                }
                break;
            }
        }

        // −1000 and 1000 are the start values that resultSpriteAnimationUpdate and
        // resultLabelsAnimationUpdate move from.
        Vector3 pos = resultSprite1.cachedTransform.localPosition;
        pos.x = -1000f;
        resultSprite1.cachedTransform.localPosition = pos;

        pos = resultSprite2.cachedTransform.localPosition;
        pos.x = 1000f;
        resultSprite2.cachedTransform.localPosition = pos;

        pos = resultLabelsContainer1.cachedTransform.localPosition;
        pos.x = -1000f;
        resultLabelsContainer1.cachedTransform.localPosition = pos;

        pos = resultLabelsContainer2.cachedTransform.localPosition;
        pos.x = 1000f;
        resultLabelsContainer2.cachedTransform.localPosition = pos;
    }

    /// <summary>
    /// Puts the team position of each shown attack creature back to 0, then tells PlayGameManager
    /// to leave.
    /// </summary>
    private void onClickResultOKButton() {
        for (int i = 0; i < squadCellList1.Count; i++) {
            if (squadCellList1[i].ability != null) {
                squadCellList1[i].ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, 0);
            }
        }

        SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
    }

    /// <summary>
    /// PLAYER runs a 0.2-second badge tween whose completion starts the sprite slide; OBSERVE goes
    /// straight to the sprite slide.
    /// </summary>
    private void startResultAnimation() {
        switch (this.playerStatus) {
            case ENUM_GUILDGREATBATTLE_PLAYER_STATUS.PLAYER: {
                Hashtable hash = new Hashtable();
                hash.Add("time", 0.2f);
                hash.Add("onupdatetarget", cachedGameObject);
                hash.Add("onupdate", "resultBadgeAnimationUpdate1");
                hash.Add("from", 0f);
                hash.Add("to", 1f);
                hash.Add("oncompletetarget", cachedGameObject);
                hash.Add("oncomplete", "resultBadgeAnimationComplete");

                iTween.ValueTo(cachedGameObject, hash);
                break;
            }
            case ENUM_GUILDGREATBATTLE_PLAYER_STATUS.OBSERVE: {
                startResultSpriteAnimation();
                break;
            }
        }
    }

    /// <summary>
    /// Picks the loser's newly gained badge: after a win it is the opponent's (index 3 if their
    /// count plus one is 2, otherwise index 2), after a loss it is the player's (index 1 or 0). It
    /// fades from alpha 1 to 0 while scaling from 1 to 6.
    /// </summary>
    private void resultBadgeAnimationUpdate1(float value) {
        int myBadgeCount = this.myBadgeCount + 1;
        int vsBadgeCount = this.vsBadgeCount + 1;

        UISprite sprite = _isWin ? (vsBadgeCount == 2 ? resultBadgeArr[3] : resultBadgeArr[2]) : (myBadgeCount == 2 ? resultBadgeArr[1] : resultBadgeArr[0]);
        sprite.alpha = 1 - value;
        sprite.cachedTransform.localScale = new Vector3(1 + (5f * value), 1 + (5f * value), 1);
    }

    /// <summary>
    /// Fades resultBadgeArr[1] in while shrinking it from scale 6 to 1.
    /// </summary>
    private void resultBadgeAnimationUpdate2(float value) {
        resultBadgeArr[1].alpha = value;
        resultBadgeArr[1].cachedTransform.localScale = new Vector3(6 - (5f * value), 6 - (5f * value), 1);
    }

    private void resultBadgeAnimationComplete() {
        startResultSpriteAnimation();
    }

    /// <summary>
    /// Starts two 0.3-second tweens together: the winner and loser sprites after 0.2 seconds and
    /// the reward labels after 0.4 seconds. The labels' completion brings in the OK button.
    /// </summary>
    private void startResultSpriteAnimation() {
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.3f);
        hash.Add("onupdatetarget", cachedGameObject);
        hash.Add("onupdate", "resultSpriteAnimationUpdate");
        hash.Add("delay", 0.2f);
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", cachedGameObject);
        hash.Add("oncomplete", "resultSpriteAnimationComplete");

        iTween.ValueTo(cachedGameObject, hash);

        hash = new Hashtable();
        hash.Add("time", 0.3f);
        hash.Add("onupdatetarget", cachedGameObject);
        hash.Add("onupdate", "resultLabelsAnimationUpdate");
        hash.Add("delay", 0.4f);
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", cachedGameObject);
        hash.Add("oncomplete", "resultLabelsAnimationComplete");

        iTween.ValueTo(cachedGameObject, hash);
    }

    /// <summary>
    /// Sprites slide from −1000 to −346 and from 1000 to 346.
    /// </summary>
    private void resultSpriteAnimationUpdate(float value) {
        Vector3 pos = resultSprite1.cachedTransform.localPosition;
        pos.x = -1000 + (654 * value);
        resultSprite1.cachedTransform.localPosition = pos;

        pos = resultSprite2.cachedTransform.localPosition;
        pos.x = 1000 - (654 * value);
        resultSprite2.cachedTransform.localPosition = pos;
    }

    /// <summary>
    /// The label blocks stop at different distances from centre: −1000 to −300 on the left and 1000
    /// to 400 on the right.
    /// </summary>
    private void resultLabelsAnimationUpdate(float value) {
        Vector3 pos = resultLabelsContainer1.cachedTransform.localPosition;
        pos.x = -1000 + (700 * value);
        resultLabelsContainer1.cachedTransform.localPosition = pos;

        pos = resultLabelsContainer2.cachedTransform.localPosition;
        pos.x = 1000 - (600 * value);
        resultLabelsContainer2.cachedTransform.localPosition = pos;
    }

    /// <summary>
    /// After the labels land, the OK button fades in over 0.5 seconds following a 0.2-second delay.
    /// </summary>
    private void resultLabelsAnimationComplete() {
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.5f);
        hash.Add("onupdatetarget", cachedGameObject);
        hash.Add("onupdate", "resultOKAnimationUpdate");
        hash.Add("delay", 0.2f);
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("oncompletetarget", cachedGameObject);
        hash.Add("oncomplete", "resultOKAnimationComplete");

        iTween.ValueTo(cachedGameObject, hash);
    }

    private void resultOKAnimationUpdate(float value) {
        resultOkButton.BtnSprite.alpha = value;
    }

    private void resultOKAnimationComplete() {
        resultOkButton.isEnabled = true;
    }

    /// <summary>
    /// Must run before showing the ready view, because ShowProcess and setUIData read these fields.
    /// emblem must hold background, symbol and colour in that order.
    /// </summary>
    public void setData(User user, int[] emblem, int vsBadge, int myBadge, string vsGuildName) {
        vsUser = user;
        vsGuildEmablem = emblem;
        vsBadgeCount = vsBadge;
        myBadgeCount = myBadge;
        this.vsGuildName = vsGuildName;
    }
}
