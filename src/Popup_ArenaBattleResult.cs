/*
 * Shows the outcome of an arena run in five pre-built round rows, filled from a history list, with
 * the rewards summed into one total. On exit inside PlayGameScene it clears the roster's saved
 * battle data and hands control to PlayGameManager instead of closing normally.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Popup_ArenaBattleResult : PopupInstance<Popup_ArenaBattleResult> 
{
    
    public UIGrid ResultGrid;
    public UILabel RewardCountLabel;
    List<Cell_ArenaBattleResult> ResultList;

    static Popup_ArenaBattleResult()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaBattleResult";
    }

    protected override void onInit ()
    {
        base.onInit();

        ResultList = new List<Cell_ArenaBattleResult>();
        GameObject Cell = Resources.Load("Prefabs/UI/Popup/Popup_Arena/Cell_ArenaBattleResult") as GameObject;
        // Builds five rows labelled 1Round to 5Round; setBattleHistory fills as many as the
        // history has and hides the rest.
        for(int i = 0; i < 5; ++i)
        {
            ResultList.Add( NGUITools.AddChild(ResultGrid.cachedGameObject, Cell ).GetComponent<Cell_ArenaBattleResult>());
            ResultList[i].ArenaRoundLabel.text = CommonNew.StrBuilder.AppendFormat("{0}Round", i+1).ToString();
        }
    }

    public void setBattleHistory( List<ArenaHistory> HistoryList )
    {
        // Only the first five entries are shown and counted. With seven history entries, entries
        // six and seven are left out of the total; with none, all rows hide and the total reads 0.
        int RewardCount = 0;
        for(int i = 0; i < ResultList.Count; ++i)
        {
            if( HistoryList.Count > i )
            {
                ResultList[i].cachedGameObject.SetActive(true);
                ResultList[i].UserHistory = HistoryList[i];
                RewardCount += HistoryList[i].RewardCount;
            }
            else
            {
                ResultList[i].cachedGameObject.SetActive(false);
            }
        }

        RewardCountLabel.text = RewardCount.ToString();
    }

    protected override void onClickExit ()
    {
        // In PlayGameScene the base exit is not used. Each roster creature's saved battle data is
        // cleared and SetPlayGameExit(false) is called.
        if( Scene.FocusSceneName.CompareTo("PlayGameScene") == 0 )
        {
            List<Creature> MyCreatureList = AccountManager.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);
            for(int i = 0; i < MyCreatureList.Count; ++i)
            {
                MyCreatureList[i].ClearSaveBattleDatas();
            }

            SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
        }
        else
        {
            base.onClickExit();
        }
    }
}
