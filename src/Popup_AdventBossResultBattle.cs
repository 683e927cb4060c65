/*
 * Shows the result of an advent boss battle from a server response. SetPopup keeps the "reward"
 * node, picks win or lose visuals from the battle manager's result, and toggles the retry, help,
 * friend point and my point groups by which reward keys are present. A reward carrying
 * "friend_point" marks the fight as a friend's boss; that skips updating the shared advent dungeon
 * data and keeps the help button hidden. When the reward has "get_boss", a coroutine then opens
 * the item mail display. Help sends a boss-open request whose reply updates the current boss and
 * hides the button again, while retry reopens the enter popup for the current boss.
 */
using UnityEngine;
using System.Collections;
using System;
using CommonClass;
using SimpleJSON;

/// <summary>
/// 어드벤쳐 보스 전투 결과
/// </summary>
public class Popup_AdventBossResultBattle : PopupInstance<Popup_AdventBossResultBattle>, IUsePrcieValue, IUseCreature, IUseFill_Amount {
    
        bool bGetBoss;
        public ClearEffect mClearEffect;
        public UIGrid mUIGridBtns;
        public UILabel mLbCoin;
        JSONNode mjsReward;
        JSONNode mjsUser_battle_info;
        private CommonClass.StateControlGameObject stCtrlGo;
        static Popup_AdventBossResultBattle() {
            _IsPreventTouch = true;
            _IsBg = false;
            _IsBgExit = false;
            _PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventBossResultBattle";
        }
        private StateControlGameObject StCtrlGo {
            get {
                if (stCtrlGo == null) {
                    stCtrlGo = new StateControlGameObject(cachedGameObject);
                }
                return stCtrlGo;
            }
        }

        /// <summary>
        /// Reads mjsReward with no null check, so it must run only after SetPopup has stored the
        /// reward.
        /// </summary>
        private bool bIsFriendBoss 
        {
            get
            {
                return mjsReward["friend_point"] != null;
            }
        }
        private int iAddedCoin {
            get {
                if (mjsReward == null) 
                {
                    return 0;
                }

                return mjsReward["coin"].AsInt;
            }
        }
        private AdventDungeonData mAdventDungeonData;
        private AdventDungeonData MAdventDungeonData {
            get {
                if (mAdventDungeonData == null) {
                    mAdventDungeonData = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon();
                }
                return mAdventDungeonData;
            }
        }
	    public void OnClickOut()
	    {
		    // 리턴이다.
		    SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	    }
        /// <summary>
        /// "friend_point" wins over "my_point" when both are present. With neither key, or before
        /// SetPopup, the value is 0. GetAmount below follows the same order but returns a float.
        /// </summary>
        public int getPriceValue() 
        {
            if(mjsReward != null && mjsReward["friend_point"] != null)
            {
                return mjsReward["friend_point"].AsInt;                
            }
            else if(mjsReward != null && mjsReward["my_point"] != null)
            {
                return mjsReward["my_point"].AsInt;
            }
            return 0;
        }

        public float GetAmount() 
        {
            if(mjsReward != null && mjsReward["friend_point"] != null)
            {
                return mjsReward["friend_point"].AsFloat;                
            }
            else if(mjsReward != null && mjsReward["my_point"] != null)
            {
                return mjsReward["my_point"].AsFloat;
            }
            return 0f;
        }

        internal void SetPopup(SimpleJSON.JSONNode data) {
            JSONNode jsn_reward = data["reward"];
            JSONNode jsn_user_battle_info = data["user_battle_info"];

            mjsReward = jsn_reward;
            mjsUser_battle_info = jsn_user_battle_info;

            if (!bIsFriendBoss) {
                SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().UpdateUserBattleInfo( data );
            }

            // Only the presence of "get_boss" matters, not its value.
            bGetBoss = jsn_reward["get_boss"] != null ? true : false;

            // The win flag comes from BattleDataManager, not from the response, so it must already
            // hold the finished battle's result.
            string key = SingleInstance<BattleDataManager>.Instance.IsBattleWin == false ? "LoseEffect" : "WinEffect";
            StCtrlGo.EnableThisKeyOnly(key);

            if (!SingleInstance<BattleDataManager>.Instance.IsBattleWin) {
                mClearEffect.PlayEffect(false);
            }

            // On a loss the retry button is shown. The help button is added only for the player's
            // own boss that is not yet opened to friends (BossOpend false).
            if (!SingleInstance<BattleDataManager>.Instance.IsBattleWin) 
            {
                StCtrlGo.EnDisableThisKey("RetryButton", true);
                if (!bIsFriendBoss && !MAdventDungeonData.CurrentBossData.BossOpend) 
                {
                    StCtrlGo.EnDisableThisKey("HelpButton", true);
                }
            }

            // Both groups are set on every call, so a group shown for one result is hidden again
            // when a later reward lacks its key.
            StCtrlGo.EnDisableThisKey("FriendPoint", jsn_reward["friend_point"] != null);
            StCtrlGo.EnDisableThisKey("MyPoint", jsn_reward["my_point"] != null);
            
            mLbCoin.text = iAddedCoin.ToString();

            // Repositioning comes after all button toggles, so the grid is laid out with the
            // buttons as they now stand.
            mUIGridBtns.Reposition();

            if(bGetBoss)
            {
                StartCoroutine(StartGetBoss());
            }
        }

        IEnumerator StartGetBoss()
        {
            // Yielding a plain number in a Unity coroutine delays the mail display by one frame.
            yield return 2;
            MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow(null);
            yield break;
        }


        public Creature GetUsingCreature() {
            return SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BossCreature;
        }

        public void OnClickHelpBtn()
        {
            var dic = new System.Collections.Generic.Dictionary<string, string>();
            dic.Add("boss_id", MAdventDungeonData.CurrentBossData.BossID.ToString()) ;
            SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_boss_open.php", dic,
                new Action<SimpleJSON.JSONNode>(rspHelpbtn), Popup_Loading.LoadingType.Basic);
        }
        /// <summary>
        /// The reply's user_boss_info refreshes the current boss data. The help button is then
        /// hidden and the grid laid out again so the remaining buttons close the gap.
        /// </summary>
        void rspHelpbtn(JSONNode obj)
        {
            MAdventDungeonData.UpdateBossInfo(obj["advent_dungeon"]["user_boss_info"]);
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ADVENT_BOSS_HELP_CALL"));
            StCtrlGo.EnDisableThisKey("HelpButton", false);
            mUIGridBtns.Reposition();
        }

        /// <summary>
        /// Retry reopens the boss enter popup with the current boss's id and data.
        /// </summary>
        public void OnClickRetryBtn() 
        {
            PopupInstance<Popup_AdventDungeonEnter>.Show().SetPopup(MAdventDungeonData.CurrentBossData.BossID, MAdventDungeonData.CurrentBossData);
        }
}
