/*
 * Search and refresh bar of the guild join screen. Both buttons clear the current selection, then
 * request a guild list: a name search or the top list. ResponseGuildData shows the first guild in
 * the info panel, loads the whole list and resets the sort label.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Cell_GuildJoin : Common_Init
{
    [SerializeField] private UIInput InputData;
    [SerializeField] private UIButton SearchButton;
    [SerializeField] private UIButton RefreshButton;

    [SerializeField] private Cell_GuildList Cell_GuildListArea;
    [SerializeField] private Cell_GuildInfo Cell_GuildInfoArea;

    protected override void onInit() // virtual function
    {
        base.onInit();
        InputData.activeTextColor = Color.black;
        InputData.label.color = Color.black;
        // Typed text is filtered through GameManager.CheckInput.
        InputData.onValidate = new UIInput.OnValidate(SingleInstance<GameManager>.Instance.CheckInput);

        EventDelegate searchDelegate = new EventDelegate();
        // The handler is bound by its name string, so the method below must keep this exact
        // spelling.
        searchDelegate.Set(this, "OnClicnButton");
        searchDelegate.parameters[0].value = SearchButton;
        SearchButton.onClick.Add(searchDelegate);

        EventDelegate refreshDelegate = new EventDelegate();
        refreshDelegate.Set(this, "OnClicnButton");
        refreshDelegate.parameters[0].value = RefreshButton;
        RefreshButton.onClick.Add(refreshDelegate);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    private void OnClicnButton(UIButton targetButton)
    {
        // The selection is cleared before the button is checked, so even a search skipped because
        // of the placeholder text drops it.
        if (Cell_GuildJoinData.selectedCell != null) Cell_GuildJoinData.selectedCell.SelectedBgStatus(false);
        GuildData.DataNoOrderSelected = 0;
        if (targetButton == SearchButton)
        {
            if (InputData.label.text.CompareTo(SingleInstance<StringManager>.Instance.getString("GuildMakeBasic")) != 0)
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("guild_name", InputData.label.text);
                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_search.php", parameters, ResponseGuildData);
            }
        }
        else if (targetButton == RefreshButton)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("top_type", "0");
            parameters.Add("is_request", "1");
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_top_list.php", parameters, ResponseGuildData);
        }
    }

    /// <summary>
    /// A null list changes nothing. An empty list leaves the info panel as it was but still loads
    /// the empty list. Otherwise the first guild fills the info panel, and the join button given to
    /// the list comes from the panel registered on GuildManager.
    /// </summary>
    private void ResponseGuildDataBasic(JSONNode json)
    {
        List<GuildData> list = SingleInstance<GuildManager>.Instance.GetGuildDataList(json);
        if (list != null && list.Count > 0)
        {
            Cell_GuildInfoArea.SetGuildDataInfo(list[0]);
            Cell_GuildInfoArea.GuildInfoData.SetGuildData(list[0], GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.GUILD_ADDRESS, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.RIGHT);
        }
        if (list != null)
        {
            Cell_GuildListArea.setGuildList(true, list, SingleInstance<GuildManager>.Instance.Cell_GuildInfoArea.GuildJoinRequestBtn);
        }
    }

    /// <summary>
    /// Handles replies to both the search and the refresh request. After loading, the sort label is
    /// set to index 0.
    /// </summary>
    public void ResponseGuildData(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
            {
                ResponseGuildDataBasic(json);
                Cell_GuildListArea.SortTabObj.setNowSortLabel(0);
            }
        }
    }
}
