/*
 * Shows the damage contribution ranking for one advent boss. SetPopup stores the boss and requests
 * its rank list. The reply is turned into AdventDamageRankInfo entries, kept in a list that the
 * ultimate scroll reads through the List property. A reply with a null "contribute_rank" leaves
 * the earlier list and view untouched. AdventDamageRankInfo wraps one rank JSON node and reads
 * each field from it on access, building a Creature only when a "mascot" entry is present.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CommonClass;
using SimpleJSON;

/// <summary>
/// 어벤쳐 보스 딜량 기여도 랭크 팝업
/// </summary>
public class Popup_AdventDamageRank : PopupInstance<Popup_AdventDamageRank>, IUseUltimateList {
    static Popup_AdventDamageRank() {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventDamageRank";
    }
    private List<AdventDamageRankInfo> listRamkInfo = new List<AdventDamageRankInfo>();

    private AdventBossData bossInfo;
    CommonClass.StateControlGameObject stateCtrlGo;
    public StateControlGameObject StateCtrlGo {
        get {
            if (stateCtrlGo == null) {
                stateCtrlGo = new StateControlGameObject(cachedGameObject);
            }
            return stateCtrlGo;
        }
    }
    /// <summary>
    /// Returning null gives the scroll no callback for reaching its last item.
    /// </summary>
    public UltimateScrollForPrefab.LastIndexCallback LastIndexCallback {
        get {
            return null;
        }
    }
    public System.Collections.IList List {
        get {
            return listRamkInfo;
        }
    }

    protected override void UIUpdate() {
        base.UIUpdate();
    }

    public void SetPopup(AdventBossData _bossInfo)
    {
        bossInfo = _bossInfo;
        var dic = new System.Collections.Generic.Dictionary<string, string>();
        dic.Add("boss_id", bossInfo.BossID.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_contribute_rank.php", dic, new Action<SimpleJSON.JSONNode>(ResponseRankPhp), Popup_Loading.LoadingType.Basic);
    }

    private void ResponseRankPhp(SimpleJSON.JSONNode obj)
    {
        JSONNode contribute_rank = obj["advent_dungeon"]["contribute_rank"];
        if (contribute_rank == null)
        {
            return;
        }
        // Clearing happens only after the null check, so a reply without rankings keeps the old
        // list. Each valid reply replaces the list rather than adding to it.
        listRamkInfo.Clear();

        for (int i = 0; i < contribute_rank.Count; i++)
        {
            listRamkInfo.Add(new AdventDamageRankInfo(contribute_rank[i]));
        }
        // The scroll is toggled off and on so it rebuilds from the refilled list, which it is handed here.
        StateCtrlGo.OffToOn("UltiScrol");
        CommonFunc.InvalidateCall(this);
    }
}
/// <summary>
/// 보스 딜량기여도의 정보 구조체
/// </summary>
public class AdventDamageRankInfo {
    JSONNode node;
    public Creature mascot;
    /// <summary>
    /// mascot stays null when the node has no "mascot" key, so users of an entry must check it
    /// before use.
    /// </summary>
    public AdventDamageRankInfo(JSONNode _node) {
        node = _node;
        if (_node["mascot"] != null) {
            mascot = new Creature();
            mascot.setJsonData(_node["mascot"]);
        } else {
            mascot = null;
        }
    }
    /// <summary>
    /// This and the getters below read the kept node on every access, and each returns that node's
    /// value for its key.
    /// </summary>
    public int bossId {
        get {
            return node["boss_id"].AsInt;
        }
    }
    public int userNo {
        get {
            return node["user_no"].AsInt;
        }
    }
    public int contribute {
        get {
            return node["contribute"].AsInt;
        }
    }
    public int tryCnt {
        get {
            return node["challenge_count"].AsInt;
        }
    }
    public string userNick {
        get {
            return node["user_nick"].Value;
        }
    }
    public int userLevel {
        get {
            return node["user_level"].AsInt;
        }
    }
}
