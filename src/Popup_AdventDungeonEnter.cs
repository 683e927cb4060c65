/*
 * Prepares entry into an advent dungeon fight against a tower stage or a boss. Each SetPopup
 * overload records the target, its stamina source and its power, shows the attribute tip, and sets
 * the shared selected attribute. The embedded level-dungeon-enter component runs the stamina and
 * enter checks and sends the request. OnClickEnter posts to the tower or boss battle endpoint. A
 * reply carrying "error" shows a message and closes popups, while the battle-start handler fills
 * the advent scene data and readies the battle. AdventDungeonLevel is a dungeon level initialised
 * from the advent boss creature.
 */
using UnityEngine;
using System;
using SimpleJSON;
using CommonClass;
using System.Collections.Generic;

/// <summary>
/// 어벤쳐 던전 입장 팝업
/// </summary>
public class Popup_AdventDungeonEnter : PopupInstance<Popup_AdventDungeonEnter> {

    static Popup_AdventDungeonEnter() {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventDungeonEnter";
    }
    private CommonClass.StateControlGameObject stateCtrl;


    SpecialDungeon.DungeonLevel _mDungeonLevel;

    AdventBossData adventBossData;
    /// <summary>
    /// Built once and kept, so both SetPopup overloads write into the same level object that
    /// onStart hands to the enter component.
    /// </summary>
    SpecialDungeon.DungeonLevel mDungeonLevel {
        get {
            if (_mDungeonLevel == null) {
                _mDungeonLevel = new SpecialDungeon.DungeonLevel();
            }
            return _mDungeonLevel;
        }
    }
    public Popup_LevelDungeonEnter mLevelDungeonEnter;
    public enum E_EnterType {
        Tower,
        Boss,
    }
    /// <summary>
    /// 현재 어드벤쳐 던전에서, 어디를 선택했는지 보여주기 위한 값
    /// </summary>
    AdventTower mAdventTower;
    int iBossId;
    E_EnterType mEnterType;
    IStaminaInfo staminaInfo;

    public CommonClass.StateControlGameObject StateCtrl {
        get {
            if(stateCtrl == null)
            {
                stateCtrl = new CommonClass.StateControlGameObject(cachedGameObject);
            }
            return stateCtrl;
        }
    }

    /// <summary>
    /// Resets the boss fields so values from an earlier boss setup do not carry into a tower entry.
    /// </summary>
    public void SetPopup(AdventTower _Tower, AdventDungeonData _DungeonData) {
        mEnterType = E_EnterType.Tower;
        mAdventTower = _Tower;
        adventBossData = null;
        iBossId = 0;

        staminaInfo = _DungeonData;
        SetAtribute(_Tower._myAtribute);
        // Power comes from the tower level through getBattlePoint. The buff level is then
        // recomputed from the dungeon's base power with the named weight.
        mDungeonLevel.power = _DungeonData.getBattlePoint(_Tower._myLevel);
        mDungeonLevel.ForceUpdateBuffLevel(_DungeonData.BasePower, "AdventDungeonBuffLevelWeight");

        mLevelDungeonEnter.SetStaminaInfo(staminaInfo);
    }

    public void SetPopup(int _BossId, AdventBossData _bossData) {
        adventBossData = _bossData;
        mEnterType = E_EnterType.Boss;
        iBossId = _BossId;

        staminaInfo = _bossData;
        SetAtribute(_bossData.BossAtribute);
        mDungeonLevel.power = _bossData.Power;
        mDungeonLevel.ForceUpdateBuffLevel(_bossData.BasePower, "AdventDungeonBuffLevelWeight");

        mLevelDungeonEnter.SetStaminaInfo(staminaInfo);
    }

    /// <summary>
    /// The tip key is "AdventDungeonTip_" joined with the attribute's enum name. The attribute is
    /// also stored in a static on AdventDungeonData, so it is visible beyond this popup.
    /// </summary>
    public void SetAtribute(AdventTower.E_Tower_Atribute _att) {
        StateCtrl.EnableThisKeyOnly("AdventDungeonTip_" + _att.ToString());
        AdventDungeonData.mSelectAttribute = _att;
    }

    /// <summary>
    /// The current boss is set before the enter check; on a tower entry adventBossData is null.
    /// </summary>
    public void OnClickEnter() {
        SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().SetCurrentBoss(adventBossData);
        if (!mLevelDungeonEnter.CanEnterStage()) {
            return;
        }

        // A tower entry sends the dungeon id, the attribute as its integer value and the stage
        // level; a boss entry sends only the boss id. Both dictionaries go through BeforePhpSend
        // before PhpSend, which gets the error handler and the battle-start handler.
        switch (mEnterType) {
            case E_EnterType.Tower:
                var dic = new System.Collections.Generic.Dictionary<string, string>();
                dic.Add("dungeon_id", mAdventTower.DungeonID.ToString());
                dic.Add("attribute", ((int)mAdventTower._myAtribute).ToString());
                dic.Add("stage_level", mAdventTower._myLevel.ToString());
                mLevelDungeonEnter.BeforePhpSend(dic);
                mLevelDungeonEnter.PhpSend("game_special_dungeon/advent_dungeon_battle.php", dic, new Action<SimpleJSON.JSONNode>(responeseBattleIn), new Action<SimpleJSON.JSONNode>(BattleStart));
                break;
            case E_EnterType.Boss:
                var dicn = new System.Collections.Generic.Dictionary<string, string>();
                dicn.Add("boss_id", iBossId.ToString());
                mLevelDungeonEnter.BeforePhpSend(dicn);
                mLevelDungeonEnter.PhpSend("game_special_dungeon/advent_dungeon_boss_battle.php", dicn, new Action<SimpleJSON.JSONNode>(responeseBattleIn), new Action<SimpleJSON.JSONNode>(BattleStart));
                break;
        }
    }

    private void responeseBattleIn(JSONNode data) {
        // Listed codes show their message. NOT_FRIEND_BOSS also closes this popup and the friend
        // advent list, then returns. Every other error, including codes not listed, refreshes the
        // boss data on a boss entry and closes the dungeon and enter popups. A reply without
        // "error" is ignored here.
        if (data["error"] != null) {
            switch( data["error"].Value )
            {
                    case "INVALID_DUNGEON":
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_DAYDUNGEONOUT"));
                break;
                case "BOSS_END":
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_BOSS_END"));
                break;
                case "NO_REST_JOIN_BOSS":
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_NO_REST_JOIN_BOSS"));
                break;
                case "NO_REMAIN_HP":
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_NO_REMAIN_HP"));
                break;
                case "NOT_FRIEND_BOSS":
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_FRIEND_DELETE"));
                ClickExit(true);
                PopupInstance<Popup_FriendAdventList>.ActivePopup().ClickExit(true);
                return;
            }
            // 모험던전 보스 입장시 업데이트 하기
            if (adventBossData != null) {
                adventBossData.UpdateJson(data["advent_dungeon"]["user_boss_info"]);
            }
            PopupInstance<Popup_AdventDungeon>.Hide();
            onClickExit();
            return;
        }
    }

    private void BattleStart(JSONNode data) {
        mLevelDungeonEnter.BattleStartInit();
        // The boss id is 0 on a tower entry. The scene data also takes the guardian JSON from the
        // reply's stage for the advent scene to read.
        SceneControlAdventDungeon.adventSceneData.BossId = iBossId;
        SceneControlAdventDungeon.adventSceneData.mSelectTower = mAdventTower;
        SceneControlAdventDungeon.adventSceneData._GardianJson = data["stage"]["guardian"];
        SceneControl.m_TeamData = SingleInstance<BattleDataManager>.Instance.m_TeamData;
        SceneControlAdventDungeon.adventSceneData._enterType = mEnterType;
        // TargetStage is set to the same stage data entry whichever tower or boss is entered.
        SingleInstance<PlayGameManager>.Instance.TargetStage = SingleInstance<ClientDataManager>.Instance.getStageData(1)[1][0];
        SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.AdventDungeon, data, mLevelDungeonEnter.BuffList, true, true);

        onClickExit();
    }

    /// <summary>
    /// staminaInfo is whatever the last SetPopup stored, and it is null if neither overload has run
    /// yet.
    /// </summary>
    protected override void onStart() {
        base.onStart();
        mLevelDungeonEnter.SetDungeonLevel(mDungeonLevel, staminaInfo);
        mLevelDungeonEnter.InitPopupForUsingOtherPopup(popupScript);
    }

    /// <summary>
    /// HideUI runs before the enter component's update and the base update. The global navigation
    /// then shows the advent title with gold, cash and event stamina.
    /// </summary>
    protected override void UIUpdate() {
        HideUI();
        mLevelDungeonEnter.UIUpdateCall();
        base.UIUpdate();
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("AdventDungeon"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
           Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA);
    }
}

/// <summary>
/// 어드벤쳐 던전 충전 프로퍼티 정의
/// </summary>
public class AdventDungeonLevel : SpecialDungeon.DungeonLevel {

    /// <summary>
    /// Starts the level with fixed values and the advent boss creature, so the advent dungeon data
    /// must already be available from SpecialDungeonMgr.
    /// </summary>
    public AdventDungeonLevel() {
        InitLevel(1, 1, 5000, "AdventDungeonBuffLevelWeight", SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BossCreature);
    }

}
