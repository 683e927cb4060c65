/*
 * Shows the details of one guild in the join screen and lets the player ask to join it or view its
 * members. It registers itself on GuildManager in onInit, so other screens reach it and its join
 * button through the manager. SetGuildDataInfo fills the labels and decides whether the join
 * button is enabled. The request and member buttons both send the shown guild's number, so
 * SetGuildDataInfo has to run before either is pressed. A successful join request patches
 * GuildManager's cached guild lists and redraws the guild list for the current sort tab.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Cell_GuildInfo : Common_Init
{
    #region SERIALIZE_DATA
    [SerializeField] private GuildInfoData _GuildInfoData;
    [SerializeField] private UILabel GuildNotiLabel;
    [SerializeField] private UILabel GuildMasterNickLabel;
    [SerializeField] private UIButton GuildMemberShowBtn;
    [SerializeField] private UISprite GuildGradeSprite;
    [SerializeField] private UILabel GuildPointLabel;
    [SerializeField] private UILabel GuildRankLabel;
    [SerializeField] private UIButton GuildMemberCloseButton;
    #endregion

    /// <summary>
    /// Member list panel, shown and hidden through IsGuildMemberListShowStatus.
    /// </summary>
    public Cell_GuildMemberList Cell_GuildMemberListArea;
    public UIButton GuildJoinRequestBtn;
    /// <summary>
    /// Portrait of the guild master's creature, created once from a prefab and reused for each
    /// guild shown.
    /// </summary>
    private Cell_ItemDefaultInfo MasterCreatureInfo = null;

    private bool isGuildMemberListShowStatus = false;
    /// <summary>
    /// Setting this also activates or hides the member list panel, so the flag and the panel stay
    /// in step when changed through here.
    /// </summary>
    public bool IsGuildMemberListShowStatus
    {
        get
        {
            return isGuildMemberListShowStatus;
        }
        set
        {
            isGuildMemberListShowStatus = value;
            Cell_GuildMemberListArea.cachedGameObject.SetActive(isGuildMemberListShowStatus);
        }
    }

    public GuildInfoData GuildInfoData
    {
        get
        {
            return _GuildInfoData;
        }
    }

    protected override void onInit() // virtual function
    {
        base.onInit();
        SingleInstance<GuildManager>.Instance.Cell_GuildInfoArea = this;
        UnityEngine.Object temp;

        // The null guard keeps a second onInit from adding another portrait.
        if (MasterCreatureInfo == null)
        {
            temp = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault");
            MasterCreatureInfo = NGUITools.AddChild(cachedGameObject, temp as GameObject).GetComponent<Cell_ItemDefaultInfo>();
            MasterCreatureInfo.cachedTransform.localPosition = new Vector3(-240f, -10f, 0f);
            MasterCreatureInfo.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
        }

        // Each button passes itself to the shared OnClickButton, which compares references to pick
        // the action.
        EventDelegate pointDelegate = new EventDelegate();
        pointDelegate.Set(this, "OnClickButton");
        pointDelegate.parameters[0].value = GuildJoinRequestBtn;
        GuildJoinRequestBtn.onClick.Add(pointDelegate);

        EventDelegate areaDelegate = new EventDelegate();
        areaDelegate.Set(this, "OnClickButton");
        areaDelegate.parameters[0].value = GuildMemberShowBtn;
        GuildMemberShowBtn.onClick.Add(areaDelegate);

        EventDelegate closeDelegate = new EventDelegate();
        closeDelegate.Set(this, "OnClickButton");
        closeDelegate.parameters[0].value = GuildMemberCloseButton;
        GuildMemberCloseButton.onClick.Add(closeDelegate);

    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onEnter()
    {
        base.onEnter();
        // The member list is hidden on each entry by deactivating its object directly.
        Cell_GuildMemberListArea.cachedGameObject.SetActive(false);
    }

    private void OnClickButton(UIButton targetButton)
    {
        if (targetButton == GuildJoinRequestBtn)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("guild_no", _GuildInfoData.GuildDataInfo.GuildInfo.No.ToString());
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_request.php", parameters, ResponseGuildRequestData);
        }
        else if (targetButton == GuildMemberShowBtn)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("guild_no", _GuildInfoData.GuildDataInfo.GuildInfo.No.ToString());
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_user_list.php", parameters, ResponseGuildMemberData);
        }
        else if (targetButton == GuildMemberCloseButton)
        {
            IsGuildMemberListShowStatus = false;
        }
    }

    /// <summary>
    /// If GuildManager accepts the request, a confirmation is shown and the join button is
    /// disabled. If it refuses, the button is enabled again.
    /// </summary>
    private void ResponseGuildRequestData(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            if (SingleInstance<GuildManager>.Instance.ResponseGuildRequestData(json))
            {
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestJoin"), null, null, null, SingleInstance<StringManager>.Instance.getString("ConFirm"));
                GuildJoinRequestBtn.isEnabled = false;

                // The cached lists are patched locally instead of fetched again: the guild is
                // marked as requested in the full list and added to the requested list.
                GuildData allData = SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList.Find(target => target.GuildInfo.No == _GuildInfoData.GuildDataInfo.GuildInfo.No);
                GuildData requestData = SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Find(target => target.GuildInfo.No == _GuildInfoData.GuildDataInfo.GuildInfo.No);
                // allData is null when the guild is not in the cached full list. requestData is
                // checked so the guild is added to the requested list only once.
                if (allData != null)
                {
                    allData.IsRequestJoinStatus = true;
                }
                if (requestData == null)
                {
                    _GuildInfoData.GuildDataInfo.IsRequestJoinStatus = true;
                    SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Add(_GuildInfoData.GuildDataInfo);
                }

                // Only the top-guild and requested tabs are redrawn. Other sort types leave the
                // list as it is.
                switch (SingleInstance<GuildManager>.Instance.Cell_GuildListArea.SelectSortType)
                {
                    case Cell_GuildList.ENUM_GUILD_SORT_TYPE.TOP_GUILD:
                        SingleInstance<GuildManager>.Instance.Cell_GuildListArea.setGuildList(true, SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList, GuildJoinRequestBtn);
                        break;
                    case Cell_GuildList.ENUM_GUILD_SORT_TYPE.REQUEST_JOIN_GUILD:
                        SingleInstance<GuildManager>.Instance.Cell_GuildListArea.setGuildList(true, SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList, GuildJoinRequestBtn);
                        break;
                }
            }
            else
            {
                GuildJoinRequestBtn.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// The panel's visibility flips on each reply, so pressing the member button while the list is
    /// open fetches it again but hides it.
    /// </summary>
    private void ResponseGuildMemberData(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            List<GuildMemberData> list = SingleInstance<GuildManager>.Instance.GetGuildMemberDataList(json);
            IsGuildMemberListShowStatus = !IsGuildMemberListShowStatus;
            Cell_GuildMemberListArea.setGuildMemberList(true, list);
        }
    }

    /// <summary>
    /// Fills the panel from one guild. A master with no creature gets a placeholder creature built
    /// from a fixed number. The join button is disabled when the guild is already in the player's
    /// requested list, so this panel can't request the same guild twice.
    /// </summary>
    public void SetGuildDataInfo(GuildData data)
    {
        GuildNotiLabel.text = data.GuildInfo.Notice;
        Creature masterCreature = data.GuildMasterUser.UserGuildData.GuildCreature;
        MasterCreatureInfo.UserObj = masterCreature!=null? masterCreature:new Creature(100000);
        GuildMasterNickLabel.text = data.GuildMasterUser.NickName;
        SingleInstance<GameManager>.Instance.SetGuildGradeMark(GuildGradeSprite, data.GuildInfo.Grade);
        GuildPointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}", data.GuildInfo.AccruePoint).ToString();
        GuildRankLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}", data.GuildInfo.Rank).ToString();
        _GuildInfoData.SetGuildData(data, GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.GUILD_ADDRESS, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.RIGHT);
        GuildData requestGuild = SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Find(target => target.GuildInfo.No == data.GuildInfo.No);
        if (requestGuild != null)
        {
            GuildJoinRequestBtn.isEnabled = false;
        }
        else
        {
            GuildJoinRequestBtn.isEnabled = true;
        }
    }

    private void ResponseGuildJoin(JSONNode json)
    {

    }

    private void ResponseGuildJoinCancel(JSONNode json)
    {

    }
}
