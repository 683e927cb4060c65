/*
 * Holds one gate-defence reward tier, a reward count and a single item, both read from a data row
 * and exposed read-only.
 */
using UnityEngine;

public class GateDefenceReward
{
    public class InfoGateDefenceReward
    {
        public int  GateRewardCount;
        public Item Reward;
              
        protected InfoGateDefenceReward() { }

        public InfoGateDefenceReward(DataRow row):this()
        {
            
            this.GateRewardCount = (int)row["gate_reward_count"];

            SimpleJSON.JSONNode RewardJsonNode = SimpleJSON.JSON.Parse((string)row["gate_rewards"]);
            // gate_rewards is parsed as one JSON value, not an array; when MakeObj builds
            // something other than an Item, the as cast leaves Reward null.
            this.Reward = SingleInstance<GameManager>.Instance.MakeObj(RewardJsonNode) as Item;
        }
    }

    private InfoGateDefenceReward InfoData;

    protected GateDefenceReward() { }

    public GateDefenceReward(InfoGateDefenceReward data) : this () {
        InfoData = data;
    }

    public int GateRewardCount {
        get {
            return InfoData.GateRewardCount;
        }
    }

    public Item Reward {
        get {
            return InfoData.Reward;
        }
    }
}
