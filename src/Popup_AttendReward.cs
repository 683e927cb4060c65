/*
 * Attendance reward popup with up to 30 day cells, each marked already claimed, claimable today,
 * or not yet. setAttendDay builds the cells from client data at init. setAttend sets each cell's
 * state from the player's AttendDay and IsAttend, and marks the next reward day when nothing is
 * claimable. Clicking a cell, or exiting with a claim pending, calls the attend API. The response
 * plays that cell's animation, after which FinishAnimation shows the received items with
 * AnimationCallback and closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_AttendReward : PopupInstance<Popup_AttendReward>
{
    public UIGrid RewardGrid;
    public UIButton ConfirmBtn;

    /// <summary>
    /// Caps the number of cells and is the point where the attendance day wraps back to 1.
    /// </summary>
    static int MaxDay = 30;

    List<AttendReward> AttendList;
    AttendReward FocusAttend;

    [SerializeField]
    UISprite NextDayReward;

    /// <summary>
    /// 출첵 보상을 받고나서 애니메이션이 끝나고 나서 요청할 무언가
    /// </summary>
    public Action AnimationCallback
    {
        get;
        set;
    }

    static Popup_AttendReward()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_AttendReward";
    }

    protected override void onInit()
    {
        base.onInit();

        setAttendDay();
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        IsEnableExit = true;
    }

    void setAttendDay()
    {
        AttendList = new List<AttendReward>();
        Dictionary<int, Item> ItemDic = SingleInstance<ClientDataManager>.Instance.getAllAttendRewards();

        GameObject clone = Resources.Load("Prefabs/UI/Popup/Popup_AttendReward/AttendReward") as GameObject;

        // Stops at the dictionary's size as well as at MaxDay, and skips missing days. For
        // example, keys 1, 2 and 4 give three passes for days 1–3, so only days 1 and 2 get cells.
        for (int i = 0; i < ItemDic.Count && i < MaxDay; i++)
        {
            int attendDay = i + 1;

            if (ItemDic.ContainsKey(attendDay))
            {
                Item item = ItemDic[attendDay];
                AttendReward attend = NGUITools.AddChild(RewardGrid.cachedGameObject, clone).GetComponent<AttendReward>();
                EventDelegate clickAttend = new EventDelegate();
                clickAttend.Set(this, "onClickAttend");
                // Each click passes its own cell to onClickAttend.
                clickAttend.parameters[0].value = attend;
                attend.Button.onClick.Add(clickAttend);

                attend.setAttendDay(item, attendDay);
                AttendList.Add(attend);
            }
        }

        RewardGrid.Reposition();
    }

    /// <summary>
    /// 출석 정보를 변경 시키고, Animation의 유무를 전달함
    /// </summary>
    public void setAttend(bool IsAnimation)
    {
        // When a claim is pending (IsAttend), today is AttendDay + 1. Past 30 it wraps to 1, so
        // AttendDay 30 with IsAttend gives day 1.
        int dayPlus = MonoSingleInstance<AccountManager>.Instance.Player.IsAttend ? 1 : 0;

        int setAttendDay = MonoSingleInstance<AccountManager>.Instance.Player.AttendDay + dayPlus <= MaxDay ? MonoSingleInstance<AccountManager>.Instance.Player.AttendDay + dayPlus : 1;
        
        int nextStepAttend = MonoSingleInstance<AccountManager>.Instance.Player.NextAttendDay;
        NextDayReward.cachedGameObject.SetActive(false);

        // 출석일 변경에 따른 아이템보상
        for (int i = 0; i < AttendList.Count; i++)
        {
            ENUM_ATTEND_REWARD_TYPE rewardType = ENUM_ATTEND_REWARD_TYPE.ALREADY;

            // Earlier days count as ALREADY and later days as NOT. Today is GET only when IsAttend
            // is set; otherwise it is ALREADY.
            if (setAttendDay == AttendList[i].Day)
            {
                if (MonoSingleInstance<AccountManager>.Instance.Player.IsAttend)
                {
                    rewardType = ENUM_ATTEND_REWARD_TYPE.GET;
                    FocusAttend = AttendList[i];
                }
            }
            else if (setAttendDay < AttendList[i].Day)
            {
                rewardType = ENUM_ATTEND_REWARD_TYPE.NOT;
            }

            AttendList[i].setAttend(rewardType);

            // The next-day marker is placed only while no cell has become the claim target. It
            // sits 20 units right of the NextAttendDay cell and 10 below its button's top edge.
            if (FocusAttend == null)
            {
                if (AttendList[i].Day == nextStepAttend)
                {
                    NextDayReward.cachedGameObject.SetActive(true);

                    Vector3 pos = AttendList[i].cachedTransform.localPosition;
                    NextDayReward.cachedTransform.localPosition = new Vector3(pos.x + 20, pos.y + AttendList[i].Button.BtnSprite.height * 0.5f - 10, 0);
                }
            }
        }
    }

    void onClickAttend(AttendReward attend)
    {
        FocusAttend = attend;

        // Confirm stays disabled through the request and the animation, and FinishAnimation
        // enables it again.
        ConfirmBtn.isEnabled = false;

        SingleInstance<NetworkManager>.Instance.requestApi("game_attend/attend_get.php", null, new Action<SimpleJSON.JSONNode>(ResponseAttend), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    void ResponseAttend(SimpleJSON.JSONNode data)
    {
        FocusAttend.AttendAnimation(FinishAnimation);
    }

    void FinishAnimation()
    {
        // Cleared first so the onClickExit below closes the popup instead of claiming again.
        FocusAttend = null;

        // 반드시 Init 해제 전에 호출 해야된다.
        MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow(AnimationCallback, true);

        ConfirmBtn.isEnabled = true;

        onClickExit();
    }

    /// <summary>
    /// While a claim is pending, exiting sends the claim instead of closing, and back-exit stays
    /// off until FinishAnimation.
    /// </summary>
    protected override void onClickExit()
    {
        if (FocusAttend == null)
        {
            AnimationCallback = null;

            base.onClickExit();
        }
        else
        {
            IsEnableExit = false;

            onClickAttend(FocusAttend);
        }
    }
}
