/*
 * Shows the player's arena draft history in a recycled scroll list, with the summed reward count
 * and a claim button. setDraftResult stores the history, then fills or refreshes the scroll
 * through the getDraftResultCount and setDraftResultCell callbacks. It shows the claim button only
 * when some entry has a positive RewardCount. Claiming calls the draft reward API, and the
 * response runs setDraftResult again with the player's updated ArenaDraftHistory before showing
 * the received items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ArenaDraftResult : PopupInstance<Popup_ArenaDraftResult>
{
    public UltimateScroll ResultScroll;
    
    public UIButton RewardBtn;
    public UIButton ExitBtn;

    public UILabel RewardCountLabel;

    UISprite RewardBtnSprite;
    UILabel RewardBtnLabel;
    Color RewardBtnNormalColor;
    Color RewardBtnNormalEffect;

    /// <summary>
    /// Entries now on display. The scroll callbacks and the reward total both read this list, so it
    /// must be assigned before setDraftResultList runs.
    /// </summary>
    List<ArenaHistory> DraftHistoryList;
    /// <summary>
    /// Cells handed back by the scroll on first setup, indexed by cell slot rather than by history
    /// position.
    /// </summary>
    List<Cell_ArenaDraftResult> DraftHistoryCellList;

	static Popup_ArenaDraftResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaDraftResult";
	}

	public Popup_ArenaDraftResult()
	{
	}

	protected override void onInit()
	{
		base.onInit();

        RewardBtnSprite = RewardBtn.GetComponent<UISprite>();
        RewardBtnLabel = RewardBtn.GetComponentInChildren<UILabel>();
        RewardBtnNormalColor = RewardBtnLabel.color;
        RewardBtnNormalEffect = RewardBtnLabel.effectColor;

        EventDelegate clickReward = new EventDelegate();
        clickReward.Set(this, "onClickDraftReward");
        RewardBtn.onClick.Add(clickReward);

        EventDelegate clickExit = new EventDelegate();
        clickExit.Set(this, "onClickExit");
    }

    /// <summary>
    /// The list is stored before anything else because setDraftResultList reads it. With
    /// RewardCount values 0, 0, 3 the button is shown; with all zeros or an empty list it is
    /// hidden.
    /// </summary>
    public void setDraftResult(List<ArenaHistory> HistoryList)
    {
        DraftHistoryList = HistoryList;
        setDraftResultList();

        bool IsEnable = false;
        for (int i = 0; i < HistoryList.Count; i++)
		{
		    if (HistoryList[i].RewardCount > 0) 
            {
                IsEnable = true;
                break;
            }
		}

        setRewardBtnStatus(IsEnable);
    }

    void onClickDraftReward()
    {
        // Sends no request body. The handler ignores the reply and reloads the history from the
        // account's player.
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_draft_reward.php", null, new Action<SimpleJSON.JSONNode>(ResponseDraftReward), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    void ResponseDraftReward(SimpleJSON.JSONNode data)
    {
        // Re-reading ArenaDraftHistory refreshes the list, the total and the button state in one
        // call.
        setDraftResult(MonoSingleInstance<AccountManager>.Instance.Player.ArenaDraftHistory);

        MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow();
    }

    void setRewardBtnStatus(bool IsEnable)
    {
        RewardBtn.cachedGameObject.SetActive(IsEnable);
        // With the reward button hidden, Exit moves to x 0; with it shown, Exit sits at x 107. Its
        // y stays the same in both cases.
        ExitBtn.cachedTransform.localPosition = (!IsEnable) ? new Vector3(0f, ExitBtn.cachedTransform.localPosition.y, 0f) : new Vector3(107f, ExitBtn.cachedTransform.localPosition.y, 0f);
    }

    void setDraftResultList(bool IsReposition = true)
    {
        // The scroll and its cells are created only once. Later calls reuse those cells and only
        // refresh them.
        if (!ResultScroll.IsInit)
        {
            GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_Arena/Cell_ArenaDraftResult") as GameObject;
            DraftHistoryCellList = ResultScroll.setUltimateScroll<Cell_ArenaDraftResult>(obj, getDraftResultCount, setDraftResultCell);
        }

        if (IsReposition)
            ResultScroll.ResetPosition(0);

        ResultScroll.CallNotiAllCell();

        // Sums every entry, not just the visible ones. For example, rewards 2, 0 and 5 show "7".
        int RewardCount = 0;

        for (int i = 0; i < DraftHistoryList.Count; i++)
        {
            RewardCount += DraftHistoryList[i].RewardCount;
        }

        RewardCountLabel.text = RewardCount.ToString();
    }

    int getDraftResultCount()
    {
        return DraftHistoryList.Count;
    }

    /// <summary>
    /// CellIndex selects the recycled cell, and index selects the history entry it should show.
    /// </summary>
    void setDraftResultCell(int CellIndex, int index)
    {
        DraftHistoryCellList[CellIndex].UserHistory = DraftHistoryList[index];
    }
}
