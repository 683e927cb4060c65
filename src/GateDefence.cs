/*
 * Wraps one gate-defence stage. InfoGateDefence parses a data row into a gate number, a list of
 * boss creatures, a list of reward items and a last-gate flag. GateDefence exposes those values
 * read-only and works out the gate's status by comparing it with the player's current gate number.
 * The lists it hands out are the same instances the info object holds, so a change made by a
 * caller is seen by every holder of that info.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GateDefence {
    public enum ENUM_GATE_STATUS { CLEAR, NOW, BLOCK }

    public class InfoGateDefence {
        public int	            GateNo;
        public List<Creature>   BossList;
        public List<Item>       RewardList;
        public Boolean          IsLast;
        
        /// <summary>
        /// Creates both lists so they are never null, even when a JSON array is empty; the row
        /// constructor chains to this before adding anything.
        /// </summary>
        protected InfoGateDefence ()  
        {
            BossList = new List<Creature>();
            RewardList = new List<Item>();
        }

        public InfoGateDefence(DataRow row, Boolean _IsLast) : this() {
            
            this.GateNo = (int)row["gate_no"];

            // gate_bosses is read as a JSON array of creature numbers, and each one becomes a new
            // Creature in array order.
            SimpleJSON.JSONNode BossJsonNode = SimpleJSON.JSON.Parse((string)row["gate_bosses"]);
            for (int i = 0; i < BossJsonNode.Count; i++)
            {
                Creature CreatureData = new Creature(BossJsonNode[i].AsInt);
                BossList.Add(CreatureData);
            }

            SimpleJSON.JSONNode RewardJsonNode = SimpleJSON.JSON.Parse((string)row["gate_rewards"]);
            for (int i = 0; i < RewardJsonNode.Count; i++)
            {
                // Reward entries that MakeObj does not turn into ITEM are dropped, so
                // RewardList may hold fewer entries than the JSON array.
                CommonObj obj = SingleInstance<GameManager>.Instance.MakeObj(RewardJsonNode[i]);
                if (obj.Type == CommonObj.ENUM_COMMON_TYPE.ITEM)
                {
                    RewardList.Add((Item)obj);
                }
            }

            this.IsLast = _IsLast;
        }
    }

    private InfoGateDefence InfoData;

    protected GateDefence() { }

    public GateDefence(InfoGateDefence data) : this () {
        InfoData = data;
    }

    public int GateNo {
        get {
            return InfoData.GateNo;
        }
    }
    /// <summary>
    /// 보스 데이터 반환
    /// </summary>
    public List<Creature> BossList {
        get {
            return InfoData.BossList;
        }
    }
    /// <summary>
    /// 아이템 리스트 반환
    /// </summary>
    public List<Item> RewardList {
        get {
            return InfoData.RewardList;
        }
    }
    /// <summary>
    /// 뚫기 상태 반환
    /// </summary>
    public GateDefence.ENUM_GATE_STATUS Status {
        get {
            // Example with the player on gate 5: gate 7 is BLOCK, gate 5 is NOW and gate 3 is
            // CLEAR.
            if (this.GateNo > MonoSingleInstance<AccountManager>.Instance.Player.GateNo)
                return GateDefence.ENUM_GATE_STATUS.BLOCK;
            else if (this.GateNo == MonoSingleInstance<AccountManager>.Instance.Player.GateNo)
                return GateDefence.ENUM_GATE_STATUS.NOW;
            else
                return GateDefence.ENUM_GATE_STATUS.CLEAR;
        }
    }

    public Boolean IsLast {
        get {
            return InfoData.IsLast;
        }
    }
}
