/*
 * Shows the result of an advent boss fight. SetPopup takes a server response and keeps its
 * "reward" and "user_battle_info" nodes. It switches the win or lose effect group through a state
 * controller built lazily over the popup's object, then rebuilds the reward list from the nested
 * "reward" array. The added coin is read from the kept reward node, so getPriceValue returns 0
 * until SetPopup has run. Find ignores its key and returns the same reward list, which every
 * SetPopup call refills.
 */
using UnityEngine;
using CommonClass;
using SimpleJSON;
using MaintenanceData;
using System.Collections.Generic;

/// <summary>
/// 어드벤쳐 던전, 보스 결과
/// </summary>
public class Popup_AdventBossResult : PopupInstance<Popup_AdventBossResult>, IUsePrcieValue, IFindFromDic<List<StageRewardBox>> {

    bool bIsWin;
    public ClearEffect mClearEffect;
    public UIGrid mUIGridBtns;
    CommonClass.StateControlGameObject stateCtrlGo;
    JSONNode mjsReward;
    JSONNode mjsUser_battle_info;
    CommonClass.StateControlGameObject stCtrlGo;
    private ClearReward clearReward = new ClearReward();
    static Popup_AdventBossResult() {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventBossResult";
    }

    private CommonClass.StateControlGameObject StCtrlGo {
        get {
            if (stCtrlGo == null) {
                stCtrlGo = new CommonClass.StateControlGameObject(cachedGameObject);
            }
            return stCtrlGo;
        }
    }
    private int iAddedCoin {
        get {
            if (mjsReward == null) {
                return 0;
            }

            return mjsReward["add_coin"].AsInt;
        }
    }
    public StateControlGameObject StateCtrlGo {
        get {
            if (stateCtrlGo == null) {
                stateCtrlGo = new StateControlGameObject(cachedGameObject);
            }
            return stateCtrlGo;
        }
    }
    public void OnClickOut()
    {
        // 리턴이다.
        SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
    }
    public int getPriceValue() {
        return iAddedCoin;
    }

    /// <summary>
    /// With bFriendBoss set, the response is not pushed into the shared advent dungeon data. The
    /// clear effect is played here only on a loss.
    /// </summary>
    internal void SetPopup(SimpleJSON.JSONNode data, bool bWin, bool bFriendBoss = false) {
        JSONNode jsn_reward = data["reward"];
        JSONNode jsn_user_battle_info = data["user_battle_info"];

        mjsReward = jsn_reward;
        mjsUser_battle_info = jsn_user_battle_info; 

        mUIGridBtns.Reposition();

        if (!bWin) {
            mClearEffect.PlayEffect(bWin);
        }
        if (!bFriendBoss) {
            SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().UpdateUserBattleInfo(data);
        }

        string key = bWin == false? "LoseEffect" : "WinEffect";
        StCtrlGo.EnableThisKeyOnly(key);
        // Clearing first keeps rewards from an earlier SetPopup call from piling up in the list
        // that Find returns.
        clearReward.stageRewardItems.Clear();
        clearReward.AddFromJson(jsn_reward["reward"]);
        StCtrlGo.EnDisableThisKey("DropBoxEffect", true);
    }

    public List<StageRewardBox> Find(string key)
    {
        return clearReward.stageRewardItems;
    }
}
