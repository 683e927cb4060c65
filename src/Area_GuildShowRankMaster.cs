/*
 * Fills and shows the panel for one guild's master and members after a rank cell asks for them.
 * SetGuildRankMasterDatas turns the panel on and creates the master thumbnail the first time. From
 * the server reply it fills the emblem, name, region, member count and master level and name, then
 * hands the member list to setGuildList, which fills the UltimateScroll through getGuildCount and
 * setGuildCell. Both buttons hide the panel, and it also starts hidden after init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 오른쪽 하단 GuildMaster 등록 영역
/// </summary>
public class Area_GuildShowRankMaster : Common_Init 
{
    #region Variable(Inspector)

    [SerializeField]
    UIButton _CoverButton;

    [SerializeField]
    Common_Cached _MasterInfoDatas;

    [SerializeField]
    GuildEmblem _MasterInfoEmblem;

    [SerializeField]
    UIButton _MasterCloseButton;

    [SerializeField]
    UILabel _GuildNameLabel;

    [SerializeField]
    UILabel _GuildRegionLabel;

    [SerializeField]
    UILabel _GuildMemberCountLabel;

    [SerializeField]
    UILabel _MasterNameLabel;

    [SerializeField]
    UILabel _MasterLevelLabel;

    [SerializeField]
    UISprite _MasterLevelMark;

    [SerializeField]
    UltimateScroll _UlScrollView;
    
    #endregion // Variable

    #region Variable

    /// <summary>
    /// Thumbnail cell for the master's creature. It is loaded and parented on the first show and
    /// then reused.
    /// </summary>
    Cell_ItemDefaultInfo _MasterThumInfo;

    /// <summary>
    /// 길드 멤버 리스트
    /// </summary>
    List<GuildMemberData> GuildMemberDataList;

    /// <summary>
    /// 길드 셀 리스트
    /// </summary>
    List<Cell_GuildMemberData> Cell_GuildMemberDataList;

    #endregion // Variable

    #region Property
    #endregion // Property

    #region Base Method

	protected override void onInit()
	{
		base.onInit();

		GuildMemberDataList = new List<GuildMemberData>();

		//버튼리스너 추가
        EventDelegate tEvent = new EventDelegate();
        // Both the cover and the close button go to the same handler, which only hides the panel,
        // so the stored button parameter is not used.
        tEvent.Set(this, "OnClickButton");
        tEvent.parameters[0].value = _CoverButton;
        _CoverButton.onClick.Add(tEvent);

        EventDelegate tEvent1 = new EventDelegate();
        tEvent1.Set(this, "OnClickButton");
        tEvent1.parameters[0].value = _MasterCloseButton;
        _MasterCloseButton.onClick.Add(tEvent1);

        // The panel starts hidden and appears only through SetGuildRankMasterDatas.
        cachedGameObject.SetActive(false);
	}

	protected override void onStart()
	{
		base.onStart();
	}
    #endregion // Base Method

    #region Method

    void OnClickButton(UIButton targetButton)
    {
        this.cachedGameObject.SetActive(false);
    }
    #endregion // Method

    #region Function

    public void SetGuildRankMasterDatas(GuildData guildData, JSONNode json) 
    {
        // The panel becomes visible even if json is null. In that case the labels and the list
        // keep their earlier contents.
        cachedGameObject.SetActive(true);

        if (_MasterThumInfo == null)
        {
            GameObject tThumItemObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
            // The thumbnail is added as a child at a fixed local position, to the upper right of
            // this panel's origin.
            _MasterThumInfo = NGUITools.AddChild(cachedGameObject, tThumItemObj).GetComponent<Cell_ItemDefaultInfo>();

            _MasterThumInfo.cachedTransform.localPosition = new Vector3(235f, 230f, 0f);
            _MasterThumInfo.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (json != null)
        {
            List<GuildMemberData> memberlist = SingleInstance<GuildManager>.Instance.GetGuildMemberDataList(json);
            // With guildData null the header is left unchanged, but the member list from json is
            // still shown.
            if (guildData != null)
            {
                _MasterInfoEmblem.SetEmblemMark(guildData.GuildInfo.EmblemBgNo,
                                                            guildData.GuildInfo.EmblemSymbolNo,
                                                            guildData.GuildInfo.EmblemColorNo);
                
                _GuildNameLabel.text = guildData.GuildInfo.Name;
                
                // The region is passed both as the main number and as a "main-sub" string.
                // Example: main 3 and sub 7 give "3" and "3-7".
                SingleInstance<GuildManager>.Instance.SetGuildRegion(_GuildRegionLabel,
                                        guildData.GuildInfo.RegionMainNo.ToString(), 
                                        CommonNew.StrBuilder2.AppendFormat("{0}-{1}", guildData.GuildInfo.RegionMainNo, guildData.GuildInfo.RegionSubNo).ToString());
                
                // The member count comes from the returned member list, shown against a fixed
                // limit of 30. Example: 12 members give "12/30".
                _GuildMemberCountLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}/{1}", memberlist.Count, 30).ToString();

                Creature tThumUserObj = guildData.GuildMasterUser.UserGuildData.GuildCreature;
                
                _MasterThumInfo.UserObj = tThumUserObj ;

                // setUserLevelLabel returns a width that is used to place the name label 10 units
                // right of the level mark. Example: a width of 40 puts the name 50 units right of
                // the mark.
                var tLevelWitdth = SingleInstance<GameManager>.Instance.setUserLevelLabel(_MasterLevelLabel, _MasterLevelMark, guildData.GuildMasterUser.Level.Value, -3);
                _MasterNameLabel.cachedTransform.localPosition = _MasterLevelMark.cachedTransform.localPosition
                                                                        + new Vector3(tLevelWitdth + 10, 0, 0);

                _MasterNameLabel.text = guildData.GuildMasterUser.NickName;
                

            }

            setGuildList(true, memberlist);
        }
    }

    int getGuildCount()
    {
        return GuildMemberDataList.Count;
    }
    void setGuildCell(int CellIndex, int index)
    {
        Cell_GuildMemberDataList[CellIndex].TargetData = GuildMemberDataList[index];
    }
    /// <summary>
    /// The previous list is emptied before the new one replaces it. As in the rank area, the cell
    /// pool is built only on the first call, and each cell's drag handler is tied to the scroll
    /// view.
    /// </summary>
    public void setGuildList(bool IsReposition, List<GuildMemberData> listData)
    {
         GuildMemberDataList.Clear();
         GuildMemberDataList = listData;

         if (_UlScrollView.IsInit == false)
         {
             GameObject cell = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberData") as GameObject;
             
             Cell_GuildMemberDataList = _UlScrollView.setUltimateScroll<Cell_GuildMemberData>(cell, getGuildCount, setGuildCell);
         
             for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
             {
                 Cell_GuildMemberData tThis = Cell_GuildMemberDataList[i];
                 
                 tThis.DragScrollView.scrollView = _UlScrollView.ScrollView;
             }
         }
        _UlScrollView.CallNotiAllCell();
        _UlScrollView.ScrollView.ResetPosition();

    }

    #endregion // Function
}
