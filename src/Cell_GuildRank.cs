/*
 * Shows one guild's row in the rank list and, when its member button is pressed, requests that
 * guild's members and opens the master panel with the result. The TargetData setter draws the row,
 * taking the rank number from the field that RankType selects. RankType is therefore set by the
 * list owner before cells are filled. The master panel is reached through the static
 * Popup_GuildShow.GuildShowInfo.
 */
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;

public class Cell_GuildRank : Common_Init 
{
    #region Variable(Inspector)

    [SerializeField]
    UILabel _RankLabel;
    [SerializeField]
    GuildEmblem _Emblem;
    [SerializeField]
    UILabel _GuildLabel;
    [SerializeField]
    UISprite _GuildGradeSprite;
    [SerializeField]
    UILabel _GuildPointLabel;
    [SerializeField]
    UILabel _GuileMemberLabel;
    
    [SerializeField]
    UIButton _MemberShowButton;

    #endregion // Variable(Inspector)

    #region Variable

    /// <summary>
    /// Assigned by the list owner to the shared scroll view, so dragging on this cell scrolls the
    /// list.
    /// </summary>
    public UIDragScrollView DragButtonScrollView;
    
	GuildData _GuildInfoData;

    /// <summary>
    /// Decides which rank number the TargetData setter shows. It must be set before TargetData is
    /// assigned.
    /// </summary>
    public Area_GuildShowRank.ENUM_GUILD_RANK RankType;
	#endregion // Variable

	#region Property

    public GuildData TargetData
    {
        get
        {
            return _GuildInfoData;
        }
        set
        {
            _GuildInfoData = value;

            // Grade rank shows GuildInfo.Rank and battle rank shows GuildInfo.NantooRank. NONE, or
            // any other value, leaves RankInfo at 0. Example: NONE shows "0".
            int RankInfo = 0;
            switch (RankType)
            {
                case Area_GuildShowRank.ENUM_GUILD_RANK.GUILD_GRADE_RANK:
                    RankInfo = _GuildInfoData.GuildInfo.Rank;
                    break;
                case Area_GuildShowRank.ENUM_GUILD_RANK.GUILD_GREAT_BATTLE_RANK:
                    RankInfo = _GuildInfoData.GuildInfo.NantooRank;
                    break;
            }

            _RankLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}", RankInfo).ToString();

            _Emblem.SetEmblemMark(_GuildInfoData.GuildInfo.EmblemBgNo,
                                            _GuildInfoData.GuildInfo.EmblemSymbolNo,
                                            _GuildInfoData.GuildInfo.EmblemColorNo);

            _GuildLabel.text = _GuildInfoData.GuildInfo.Name;
            SingleInstance<GameManager>.Instance.SetGuildGradeMark(_GuildGradeSprite, _GuildInfoData.GuildInfo.Grade);
            _GuildPointLabel.text = _GuildInfoData.GuildInfo.AccruePoint.ToString();
            SingleInstance<GuildManager>.Instance.SetGuildMemberCount(_GuileMemberLabel, _GuildInfoData.GuildInfo.MemberCount);
            
        }
    }
    
    #endregion // Property

    #region Base Method

	protected override void onInit()
	{
		base.onInit();
        
        EventDelegate tEvent = new EventDelegate();
        tEvent.Set(this, "OnClickButton");
        tEvent.parameters[0].value = _MemberShowButton;
        _MemberShowButton.onClick.Add(tEvent);
	}

	protected override void onStart()
	{
		base.onStart();
	}

	#endregion // Base Method

	#region Method

    void OnClickButton(UIButton targetButton)
    {
        Dictionary<string, string> reqDic = new Dictionary<string, string>();
        // The request carries the guild number of the data this cell currently shows, which
        // changes as the scroll reuses the cell.
        reqDic.Add("guild_no", _GuildInfoData.GuildInfo.No.ToString());

        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_user_list.php", reqDic, ResponseGuildMasterData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    private void ResponseGuildMasterData(JSONNode json)
    {
        //길드 정보 처리
        if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            // Uses TargetData as it is when the reply arrives. The response goes only to the rank
            // area's master panel, through the static popup instance.
            Popup_GuildShow.GuildShowInfo._AreaGuildShowRank.AreaGuildShowRankMaster.SetGuildRankMasterDatas(TargetData, json);
        }
    }

	#endregion // Method

}
