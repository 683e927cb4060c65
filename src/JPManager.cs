/*
 * Keeps two fixed lookup tables filled in the constructor and returns null for any key not in
 * them. Stage tokens are found by area and then stage number, and only for stage level 0; billing
 * tokens are found by product key string.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// StageTokenDic is keyed by area, then by stage: area 1 holds stages 2 to 15, area 2 holds stages
/// 1 to 15, and area 3 holds only stage 1.
/// </summary>
public class JpManager : SingleInstance<JpManager>
{
	// Area | Stage
	private Dictionary<int, Dictionary<int, string>> StageTokenDic = new Dictionary<int, Dictionary<int, string>>();
	/// <summary>
	/// Maps product key strings such as pack_jewelry_1 to billing token names; each key must be
	/// unique, because Dictionary.Add throws on a repeat.
	/// </summary>
	private Dictionary<string, string> InAppBillingDic = new Dictionary<string, string>();

	public JpManager()
	{
		StageTokenDic.Add(1, new Dictionary<int, string>());
		StageTokenDic.Add(2, new Dictionary<int, string>());
		StageTokenDic.Add(3, new Dictionary<int, string>());

		StageTokenDic[1].Add(2, "STAGE_TOKEN_1_2");
		StageTokenDic[1].Add(3, "STAGE_TOKEN_1_3");
		StageTokenDic[1].Add(4, "STAGE_TOKEN_1_4");
		StageTokenDic[1].Add(5, "STAGE_TOKEN_1_5");
		StageTokenDic[1].Add(6, "STAGE_TOKEN_1_6");
		StageTokenDic[1].Add(7, "STAGE_TOKEN_1_7");
		StageTokenDic[1].Add(8, "STAGE_TOKEN_1_8");
		StageTokenDic[1].Add(9, "STAGE_TOKEN_1_9");
		StageTokenDic[1].Add(10, "STAGE_TOKEN_1_10");
		StageTokenDic[1].Add(11, "STAGE_TOKEN_1_11");
		StageTokenDic[1].Add(12, "STAGE_TOKEN_1_12");
		StageTokenDic[1].Add(13, "STAGE_TOKEN_1_13");
		StageTokenDic[1].Add(14, "STAGE_TOKEN_1_14");
		StageTokenDic[1].Add(15, "STAGE_TOKEN_1_15");

		StageTokenDic[2].Add(1, "STAGE_TOKEN_2_1");
		StageTokenDic[2].Add(2, "STAGE_TOKEN_2_2");
		StageTokenDic[2].Add(3, "STAGE_TOKEN_2_3");
		StageTokenDic[2].Add(4, "STAGE_TOKEN_2_4");
		StageTokenDic[2].Add(5, "STAGE_TOKEN_2_5");
		StageTokenDic[2].Add(6, "STAGE_TOKEN_2_6");
		StageTokenDic[2].Add(7, "STAGE_TOKEN_2_7");
		StageTokenDic[2].Add(8, "STAGE_TOKEN_2_8");
		StageTokenDic[2].Add(9, "STAGE_TOKEN_2_9");
		StageTokenDic[2].Add(10, "STAGE_TOKEN_2_10");
		StageTokenDic[2].Add(11, "STAGE_TOKEN_2_11");
		StageTokenDic[2].Add(12, "STAGE_TOKEN_2_12");
		StageTokenDic[2].Add(13, "STAGE_TOKEN_2_13");
		StageTokenDic[2].Add(14, "STAGE_TOKEN_2_14");
		StageTokenDic[2].Add(15, "STAGE_TOKEN_2_15");

		StageTokenDic[3].Add(1, "STAGE_TOKEN_3_1");

		InAppBillingDic.Add("pack_jewelry_1", "BILLING_TOKEN_JEWELRY_1");
		InAppBillingDic.Add("pack_jewelry_2", "BILLING_TOKEN_JEWELRY_2");
		InAppBillingDic.Add("pack_jewelry_3", "BILLING_TOKEN_JEWELRY_3");
		InAppBillingDic.Add("pack_jewelry_4", "BILLING_TOKEN_JEWELRY_4");
		InAppBillingDic.Add("pack_jewelry_5", "BILLING_TOKEN_JEWELRY_5");
		InAppBillingDic.Add("pack_jewelry_6", "BILLING_TOKEN_JEWELRY_6");
		InAppBillingDic.Add("pack_jewelry_7", "BILLING_TOKEN_JEWELRY_7");
		InAppBillingDic.Add("pack_special_1", "BILLING_TOKEN_SPECIAL_1");
		InAppBillingDic.Add("pack_special_2", "BILLING_TOKEN_SPECIAL_2");
		InAppBillingDic.Add("pack_special_3", "BILLING_TOKEN_SPECIAL_3");
		InAppBillingDic.Add("pack_special_4", "BILLING_TOKEN_SPECIAL_4");
		InAppBillingDic.Add("pack_special_5", "BILLING_TOKEN_SPECIAL_5");
		InAppBillingDic.Add("pack_special_6", "BILLING_TOKEN_SPECIAL_6");
		InAppBillingDic.Add("pack_beginner", "BILLING_TOKEN_BEGINNER");
	}

	/// <summary>
	/// Any StageLevel other than 0 returns null. getStageToken(1, 2, 0) gives "STAGE_TOKEN_1_2",
	/// while (1, 1, 0) gives null because area 1 has no stage 1, and (2, 5, 1) gives null because
	/// of the level.
	/// </summary>
	public string getStageToken(int AreaNo, int StageNo, int StageLevel)
	{
		if (StageLevel == 0)
		{
			if (StageTokenDic.ContainsKey(AreaNo))
			{
				if (StageTokenDic[AreaNo].ContainsKey(StageNo))
				{
					return StageTokenDic[AreaNo][StageNo];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null for any key not added in the constructor.
	/// </summary>
	public string getBillingToken(string key)
	{
		if (InAppBillingDic.ContainsKey(key))
		{
			return InAppBillingDic[key];
		}

		return null;
	}
}
