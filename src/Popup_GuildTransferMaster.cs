/*
 * A popup for handing guild leadership to another member. setGuildList clears any earlier
 * selection and fills an UltimateScroll of member cells. Confirm sends the selected member's user
 * number to the server, and the reply either ends in an exit-guild message or closes the popup and
 * passes the data to the guild info area. The selection is the static
 * Cell_GuildMemberData.selectedCell, so it is shared by every member cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;

public class Popup_GuildTransferMaster : PopupInstance<Popup_GuildTransferMaster>
{
    static Popup_GuildTransferMaster()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildTransferMaster/Popup_GuildTransferMaster";
    }

    #region Variable(Inspector)
    [SerializeField]
    UltimateScroll _UltimateScroll;

    [SerializeField]
    UIButton _ConfirmButton;

    [SerializeField]
    UIButton _CencelButton;
    
    #endregion // Variable
    /// <summary>
    /// 길드 멤버 리스트
    /// </summary>
    List<Cell_GuildMemberData> Cell_GuildMemberDataList;
    List<GuildMemberData> GuildMemberDataList;

    #region Base Method

    protected override void onInit()
    {
        base.onInit();

        //버튼리스너 추가
        EventDelegate tEvent1 = new EventDelegate();
        tEvent1.Set(this, "OnClickButton");
        tEvent1.parameters[0].value = _ConfirmButton;
        _ConfirmButton.onClick.Add(tEvent1);

        EventDelegate tEvent2 = new EventDelegate();
        tEvent2.Set(this, "OnClickButton");
        tEvent2.parameters[0].value = _CencelButton;
        _CencelButton.onClick.Add(tEvent2);
    }

    protected override void onStart()
    {
        base.onStart();
    }
    #endregion // Base Method

    #region Method
    void OnClickButton(UIButton targetButton)
    {
        // Confirm with no selected cell does nothing. Cancel closes the popup through onClickExit.
        if (targetButton == _ConfirmButton)
        {
            if (Cell_GuildMemberData.selectedCell != null)
            {
                int TargetUserNo = Cell_GuildMemberData.selectedCell.TargetData.GuildUser.No;

                Dictionary<string, string> reqDic = new Dictionary<string, string>();
                reqDic.Add("target_user_no", TargetUserNo.ToString());

                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_boss_change.php", reqDic, ResponseGuildData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
            }
        }
        else if (targetButton == _CencelButton)
        {
            onClickExit();
        }
    }

    //길드장 위임 결과 받기
    public void ResponseGuildData(SimpleJSON.JSONNode json)
    {
        //길드 정보 처리
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            if ((json["error"]) != null)
            {
                string Error = json["error"];

                // Only these three error codes show the message whose dismissal leaves the guild
                // scene. Any other error string falls through the switch with no message, and the
                // popup stays open.
                switch (Error)
                {
                    case "already_guild_drop":
                    case "no_guild_boss":
                    case "guild_different":
                        System.Action tAddEvent = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                        PopupInstance<Popup_Message>.Show()
                             .setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), tAddEvent);
                        break;
                    
                }
            }
            else
            {
                // On success the popup closes first, and then the reply is handed to the guild
                // info area through GuildManager.
                PopupInstance<Popup_GuildTransferMaster>.Hide();
                SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.responseGuildInfo(json);
            }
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
    #endregion // Method

    #region Function

    /// <summary>
    /// The selection is reset before the list is shown, so a previous pick cannot be confirmed for
    /// a new list. The scroll's position and clip offset are also set back to zero.
    /// </summary>
    public void setGuildList(List<GuildMemberData> dataList)
    {
        Cell_GuildMemberData.selectedCell = null;
        GuildMemberData.DataNoOrderSelected = 0;
        GuildMemberDataList = dataList;

        //스크롤뷰 포지션 설정
        _UltimateScroll.cachedTransform.localPosition = Vector3.zero;
        _UltimateScroll.ScrollView.panel.clipOffset = Vector2.zero;
        
        if (_UltimateScroll.IsInit == false)
        {
            GameObject cell = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberSmallData") as GameObject;

            // The cell pool is built from the small member-cell prefab only on the first call.
            // Later calls reuse these cells.
            Cell_GuildMemberDataList = _UltimateScroll.setUltimateScroll<Cell_GuildMemberData>(cell, getGuildCount, setGuildCell);

            for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
            {
                Cell_GuildMemberData tThis = Cell_GuildMemberDataList[i];

                tThis.DragScrollView.scrollView = _UltimateScroll.ScrollView;

                tThis.IsMemberDetailInfoShow = false;// 목록에서는 디테일 내용 SEtting시 선택 설정이 풀림
            }
        }

        // Every pooled cell has its selected background cleared, not only the cells that hold
        // data.
        for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
        {
            Cell_GuildMemberData tThis = Cell_GuildMemberDataList[i];
            // 선택 초기화
            tThis.SelectedBgStatus(false);
        }

        _UltimateScroll.CallNotiAllCell();
        _UltimateScroll.ScrollView.ResetPosition();
    }

    #endregion // Function
}
