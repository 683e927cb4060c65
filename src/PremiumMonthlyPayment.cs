/*
 * Monthly pass item whose rewards come from two JSON arrays in client data. "MonthlyPaymentReward"
 * fills the daily list and "MonthlyPaymentOnceReward" fills the one-time list, with each entry
 * turned into an object by GameManager.MakeObj.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;


public class PremiumMonthlyPayment : Item
{
    List<CommonObj> _OnceRewardList;
    List<CommonObj> _DailyRewardList;
    public PremiumMonthlyPayment() {
        _OnceRewardList = new List<CommonObj>();
        _DailyRewardList = new List<CommonObj>();
    }

    public List<CommonObj> OnceRewardList { get { return _OnceRewardList; } }
    public List<CommonObj> DailyRewardList { get { return _DailyRewardList; } }

    /// <summary>
    /// Appends to the lists created in the constructor without clearing them.
    /// </summary>
    protected override void initDB() {
        base.initDB();

		JSONNode rewarddata = JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MonthlyPaymentReward"));

		for (int i = 0; i < rewarddata.Count; ++i) {
			CommonObj reward = SingleInstance<GameManager>.Instance.MakeObj(rewarddata[i]);
			DailyRewardList.Add(reward);
		}

		JSONNode OnceRewarddata = JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MonthlyPaymentOnceReward"));

		for (int i = 0; i < OnceRewarddata.Count; ++i) {
			CommonObj reward = SingleInstance<GameManager>.Instance.MakeObj(OnceRewarddata[i]);
			OnceRewardList.Add(reward);
		}
    }
}
