/*
 * Drives the guild creation form. It builds three grids of eight selectable option cells (emblem
 * background, symbol, color) and keeps the chosen number of each, plus a main and sub region. It
 * previews the result on the emblem widget and sends name-check and creation requests to the
 * server. Setup runs once in onInit, and onEnter resets every choice to 1 each time the form is
 * entered. Option cells report clicks through SetSelectedData, and SetRegionData is the public
 * entry that stores and displays a region pair. A successful creation hides the guild popup and
 * switches to the guild lobby scene.
 */
using System.Collections.Generic;
using System;
using SimpleJSON;
using UnityEngine;

public class Cell_GuildCreate : Common_Init
{
    #region SERIALIZE_DATA
    [SerializeField] private GuildEmblem _GuildEmblem;
    [SerializeField] private UIInput _Input;
    [SerializeField] private UIButton _CheckButton;

    [SerializeField] private UIButton _RegionMainButton;
    [SerializeField] private UIButton _RegionSubButton;
    [SerializeField] private UILabel _RegionMainLabel;
    [SerializeField] private UILabel _RegionSubLabel;

    [SerializeField] private UIGrid _EmblemGrid;
    [SerializeField] private UIGrid _SymbolGrid;
    [SerializeField] private UIGrid _ColorGrid;

    [SerializeField] private UILabel _CostLabel;

    [SerializeField] private UIButton _CreateButton;
    #endregion

    /// <summary>
    /// One cell per option, created in onInit with numbers 1 to 8. InitUI and SetSelectedData walk
    /// these lists to set highlights.
    /// </summary>
    private List<Cell_GuildCreateData> _EmblemDataList;
    private List<Cell_GuildCreateData> _SymbolDataList;
    private List<Cell_GuildCreateData> _ColorDataList;

    /// <summary>
    /// Static handle to the instance that last ran onInit. The sub-region button reads the main
    /// region through it. Every onInit overwrites it.
    /// </summary>
    public static Cell_GuildCreate Cell_GuildCreateArea = null;


    /// <summary>
    /// Current option numbers, 1-based like the cells' TypeNo. They are 0 only until InitUI first
    /// runs, and they are sent unchanged with the creation request.
    /// </summary>
    private int lastEmblem = 0;
    private int lastSymbol = 0;
    private int lastColor = 0;

    /// <summary>
    /// Current region pair, set by InitUI and SetRegionData and exposed read-only below for the
    /// creation request and the sub-region popup.
    /// </summary>
    private int lastRegionMain = 0;
    private int lastRegionsub = 0;

    public int LastRegionMain
    {
        get { return lastRegionMain; }
    }

    public int LastRegionSub
    {
        get { return lastRegionsub; }
    }

    protected override void onInit() // virtual function
    {
        base.onInit();
        // The configured cost is read as a string and parsed, so a non-numeric value throws here.
        // The custom format adds group separators, e.g. 1500000 becomes "1,500,000", and a cost of
        // 0 prints as an empty string.
        _CostLabel.text = string.Format("{0:#,###}", int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GuildCreateCost")));
        Cell_GuildCreateArea = this;

        _Input.activeTextColor = Color.black;
        _Input.defaultColor = Color.black;

        _EmblemDataList = new List<Cell_GuildCreateData>();
        _SymbolDataList = new List<Cell_GuildCreateData>();
        _ColorDataList = new List<Cell_GuildCreateData>();

        // Every button binds the same OnClickButton by name and passes itself as the argument, so
        // the handler tells the buttons apart by reference.
        EventDelegate checkDelegate = new EventDelegate();
        checkDelegate.Set(this, "OnClickButton");
        checkDelegate.parameters[0].value = _CheckButton;
        _CheckButton.onClick.Add(checkDelegate);

        EventDelegate regionMainDelegate = new EventDelegate();
        regionMainDelegate.Set(this, "OnClickButton");
        regionMainDelegate.parameters[0].value = _RegionMainButton;
        _RegionMainButton.onClick.Add(regionMainDelegate);
        // Both region buttons start active. SetRegionData later hides the sub-region button when
        // the chosen main region has no sub-region text.
        _RegionMainButton.cachedGameObject.SetActive(true);

        EventDelegate regionSubDelegate = new EventDelegate();
        regionSubDelegate.Set(this, "OnClickButton");
        regionSubDelegate.parameters[0].value = _RegionSubButton;
        _RegionSubButton.onClick.Add(regionSubDelegate);
        _RegionSubButton.cachedGameObject.SetActive(true);

        EventDelegate createDelegate = new EventDelegate();
        createDelegate.Set(this, "OnClickButton");
        createDelegate.parameters[0].value = _CreateButton;
        _CreateButton.onClick.Add(createDelegate);
        // All three grids use the same cell prefab. Each cell's type decides its atlas, sprite and
        // size.
        UnityEngine.Object go = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildCreateData");

        // Eight emblem backgrounds numbered 1 to 8, drawn at half scale, with SetSelectedData
        // passed in as the click callback.
        for (int i = 0; i < 8; i++)
        {
            Cell_GuildCreateData data = NGUITools.AddChild(_EmblemGrid.cachedGameObject, go as GameObject).GetComponent<Cell_GuildCreateData>();
            data.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
            data.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.EMBLEM, i + 1, SetSelectedData);
            data.cachedGameObject.name = CommonNew.StrBuilder2.AppendFormat("{0}", (i + 1)).ToString();
            _EmblemDataList.Add(data);
        }

        // Eight symbols built the same way, numbered 1 to 8.
        for (int i = 0; i < 8; i++)
        {
            Cell_GuildCreateData data = NGUITools.AddChild(_SymbolGrid.cachedGameObject, go as GameObject).GetComponent<Cell_GuildCreateData>();
            data.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
            data.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.SYMBOL, i + 1, SetSelectedData);
            data.cachedGameObject.name = CommonNew.StrBuilder2.AppendFormat("{0}", (i + 1)).ToString();
            _SymbolDataList.Add(data);
        }

        // Eight colors built the same way, numbered 1 to 8.
        for (int i = 0; i < 8; i++)
        {
            Cell_GuildCreateData data = NGUITools.AddChild(_ColorGrid.cachedGameObject, go as GameObject).GetComponent<Cell_GuildCreateData>();
            data.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
            data.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.COLOR, i + 1, SetSelectedData);
            data.cachedGameObject.name = CommonNew.StrBuilder2.AppendFormat("{0}", (i + 1)).ToString();
            _ColorDataList.Add(data);
        }

        // Reposition lays out the children only after all of them exist.
        _EmblemGrid.Reposition();
        _SymbolGrid.Reposition();
        _ColorGrid.Reposition();
    }

    protected override void onStart()
    {
        base.onStart();
    }

    /// <summary>
    /// The form is reset on every entry, so earlier picks are not kept when it is shown again.
    /// </summary>
    protected override void onEnter()
    {
        base.onEnter();
        InitUI();
    }

    /// <summary>
    /// Resets every choice to option 1 and region 1-1, redraws the preview and region labels, then
    /// highlights only the cell numbered 1 in each group.
    /// </summary>
    private void InitUI()
    {
        lastEmblem = 1;
        lastSymbol = 1;
        lastColor = 1;

        lastRegionMain = 1;
        lastRegionsub = 1;

        _GuildEmblem.SetEmblemMark(lastEmblem, lastSymbol, lastColor);
        SetRegionData(lastRegionMain, lastRegionsub);

        // In each group, only the cell whose number matches the current choice is highlighted.
        for (int i = 0; i < _EmblemDataList.Count; i++)
        {
            Cell_GuildCreateData playerData = _EmblemDataList[i];
            if (playerData.TypeNo == lastEmblem)
            {
                playerData.SetSelected(true);
            }
            else
            {
                playerData.SetSelected(false);
            }
        }

        for (int i = 0; i < _SymbolDataList.Count; i++)
        {
            Cell_GuildCreateData playerData = _SymbolDataList[i];
            if (playerData.TypeNo == lastSymbol)
            {
                playerData.SetSelected(true);
            }
            else
            {
                playerData.SetSelected(false);
            }
        }

        for (int i = 0; i < _ColorDataList.Count; i++)
        {
            Cell_GuildCreateData playerData = _ColorDataList[i];
            if (playerData.TypeNo == lastColor)
            {
                playerData.SetSelected(true);
            }
            else
            {
                playerData.SetSelected(false);
            }
        }
    }

    #region CALLBACK_FUNCTION
    /// <summary>
    /// Single click handler for the four form buttons bound in onInit.
    /// </summary>
    private void OnClickButton(UIButton targetButton)
    {
        if (targetButton == _CheckButton)
        {
            // The name check is skipped while the input still shows the placeholder string. An
            // empty name is still sent.
            if (_Input.label.text.CompareTo(SingleInstance<StringManager>.Instance.getString("GuildMakeBasic")) != 0)
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("guild_name", _Input.label.text);
                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_make_name_check.php", parameters, ResponseCheckName);
            }
        }
        else if (targetButton == _RegionMainButton)
        {
            // The main-region popup is opened with 1 as its argument. The sub-region popup below
            // gets the current main region, so its choices follow it.
            PopupInstance<Popup_GuildRegion>.Show().SetRegionType(Popup_GuildRegion.ENUM_REGION_TYPE.MAIN, this, 1);
        }
        else if (targetButton == _RegionSubButton)
        {
            PopupInstance<Popup_GuildRegion>.Show().SetRegionType(Popup_GuildRegion.ENUM_REGION_TYPE.SUB, this, Cell_GuildCreateArea.LastRegionMain);
        }
        else if (targetButton == _CreateButton)
        {
            // Creation needs both enough gold for the configured cost and a non-empty name;
            // otherwise the click does nothing. The placeholder text is excluded here, as in the
            // name check.
            if(MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GuildCreateCost"))) && _Input.label.text.Length > 0 && _Input.label.text.CompareTo(SingleInstance<StringManager>.Instance.getString("GuildMakeBasic")) != 0)
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("guild_name", _Input.label.text);
                parameters.Add("guild_emblem_no", lastEmblem.ToString());
                parameters.Add("guild_emblem_shape_no", lastSymbol.ToString());
                parameters.Add("guild_emblem_color_no", lastColor.ToString());
                parameters.Add("guild_main_region_no", LastRegionMain.ToString());
                parameters.Add("guild_sub_region_no", LastRegionSub.ToString());
                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_make.php", parameters, ResponseCreateGuild);
            }
        }
    }

    /// <summary>
    /// Handles the name-check reply only if GuildManager accepts the JSON. With no error field, the
    /// GuildNickErrorNone message is shown. With an error, a known code picks its own message, and
    /// an unknown code keeps the GuildNickErrorNone text that strErrorMsg starts with.
    /// </summary>
    private void ResponseCheckName(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            string strErrorMsg = SingleInstance<StringManager>.Instance.getString("GuildNickErrorNone");
            if (json["error"] != null)
            {
                string errorCode = (string)json["error"];
                // Already belonging to a guild is handled separately: the popup is given
                // ExitGuildScene as its callback instead of only showing a message.
                if (errorCode.CompareTo("already_guild_join") == 0)
                {
                    Action callback = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                    PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildAlreadyJoin"), callback);
                }
                else
                {
                    switch ((string)json["error"])
                    {
                        case "name_count":
                            strErrorMsg = SingleInstance<StringManager>.Instance.getString("GuildNickErrorCount");
                            break;
                        case "name_pattern":
                            strErrorMsg = SingleInstance<StringManager>.Instance.getString("GuildNickErrorPattern");
                            break;
                        case "ban_name":
                            strErrorMsg = SingleInstance<StringManager>.Instance.getString("GuildNickErrorBanName");
                            break;
                        case "duplicate_name":
                            strErrorMsg = SingleInstance<StringManager>.Instance.getString("GuildNickErrorDuplicate");
                            break;
                    }
                    PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, strErrorMsg, SingleInstance<StringManager>.Instance.getString("Confirm"));
                }
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildNickErrorNone"));
            }
        }
    }

    /// <summary>
    /// On success, the guild popup is hidden and the reply's guild_top node is stored on the
    /// player's guild data. The lobby master is then set from the whole reply, and GuildLobbyScene
    /// is shown. Error codes other than the five listed show no popup.
    /// </summary>
    private void ResponseCreateGuild(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            if (json["error"] != null)
            {
                string strErrorMsg = string.Empty;
                switch ((string)json["error"])
                {
                    case "already_guild_join":
                        strErrorMsg = "GuildAlreadyJoin";
                        Action callback = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                        PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildAlreadyJoin"), callback);
                        break;
                    case "name_count":
                        strErrorMsg = "GuildNickErrorCount";
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildNickErrorCount"));
                        break;
                    case "name_pattern":
                        strErrorMsg = "GuildNickErrorPattern";
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildNickErrorPattern"));
                        break;
                    case "ban_name":
                        strErrorMsg = "GuildNickErrorBanName";
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildNickErrorBanName"));
                        break;
                    case "duplicate_name":
                        strErrorMsg = "GuildNickErrorDuplicate";
                        PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildNickErrorDuplicate"));
                        break;
                }
            }
            else
            {
                PopupInstance<Popup_GuildNew>.Hide();
                MonoSingleInstance<AccountManager>.Instance.Player.GuildData.setGuildTopUser(json["guild_top"]);
                SingleInstance<GuildManager>.Instance.SetGuildLobbyMasterUser(json);
                Scene.ShowScene("GuildLobbyScene", true);
            }
        }
    }

    private void SetHidePopup()
    {
        PopupInstance<Popup_GuildNew>.Hide();
    }
    #endregion

    #region NON_CALLBACK_FUNCTION
    /// <summary>
    /// Callback that every option cell calls on click. It stores typeNo for the cell's group,
    /// clears the highlight from every cell in that group, and redraws the preview with all three
    /// current numbers. The clicked cell highlights itself after this returns, so clearing first
    /// leaves only that cell selected. E.g. clicking symbol 4 sets lastSymbol to 4 and unhighlights
    /// all eight symbol cells; the preview then shows the current emblem, symbol 4 and the current
    /// color.
    /// </summary>
    public void SetSelectedData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE type, int typeNo)
    {
        List<Cell_GuildCreateData> list = null;
        switch (type)
        {
            case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.EMBLEM:
                list = _EmblemDataList;
                lastEmblem = typeNo;
                break;
            case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.SYMBOL:
                list = _SymbolDataList;
                lastSymbol = typeNo;
                break;
            case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.COLOR:
                list = _ColorDataList;
                lastColor = typeNo;
                break;
        }

        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetSelected(false);
        }

        _GuildEmblem.SetEmblemMark(lastEmblem, lastSymbol, lastColor);
    }

    /// <summary>
    /// Stores a region pair and updates both labels. The main label looks up the main number as the
    /// key, and the sub label looks up "main-sub", e.g. main 3 and sub 2 look up "3-2". When that
    /// lookup gives null or empty, the sub-region button is hidden and its label is left as it was.
    /// </summary>
    public void SetRegionData(int main, int sub)
    {
        lastRegionMain = main;
        lastRegionsub = sub;

        _RegionMainLabel.text = SingleInstance<StringManager>.Instance.getGuildRegionString(lastRegionMain.ToString());
        string regionStr = SingleInstance<StringManager>.Instance.getGuildRegionString(CommonNew.StrBuilder2.AppendFormat("{0}-{1}", lastRegionMain, lastRegionsub).ToString());
        if (string.IsNullOrEmpty(regionStr))
        {
            _RegionSubButton.cachedGameObject.SetActive(false);
        }
        else
        {
            _RegionSubButton.cachedGameObject.SetActive(true);
            _RegionSubLabel.text = regionStr;
        }
    }
    #endregion
}
