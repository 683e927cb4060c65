/*
 * Builds a season reward from a data row that holds JSON rank bounds and reward objects.
 * getSeasonRewardForRank then picks the first reward in a list whose bounds fit a player's rank or
 * percentile. One bound means an exact rank. Two bounds form an inclusive range, and each side is
 * compared against either the rank or the percent.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class SeasonReward
{
	/// <summary>
	/// Each value is the index of a bound in a pair: index 0 is the lower bound, checked with
	/// &gt;=, and index 1 is the upper bound, checked with &lt;=.
	/// </summary>
	private enum ENUM_COMPARE_TYPE
	{
		UP, DOWN,
	}
	/// <summary>
	/// One rank bound. IsPercent marks an entry written with a trailing 'p', whose Rank is compared
	/// against the percent instead of the rank.
	/// </summary>
	public struct RankInfo
	{
		public int Rank;
		public bool IsPercent;
		public RankInfo(int _Rank, bool _IsPercent)
		{
			Rank=_Rank;
			IsPercent = _IsPercent;
		}
	}
	protected SeasonReward()
	{
		_RewardList = new List<Item>();
		_RankInfoList = new List<RankInfo>();
	}
	/// <summary>
	/// A rank string such as "10p" becomes Rank 10 with IsPercent true, and "3" becomes Rank 3 with
	/// IsPercent false. An empty string fails at the last-character index, and non-numeric text
	/// fails at int.Parse. Reward entries that are not items are skipped.
	/// </summary>
	public SeasonReward(DataRow data) : this()
	{
		JSONNode RankJson = SimpleJSON.JSON.Parse((string)data["reward_rank"]);
		for(int i = 0; i<RankJson.Count; i++)
		{
			string rankStr = RankJson[i].Value;
			bool IsPercent = rankStr[rankStr.Length-1] == 'p';
			if(IsPercent)
			{
				rankStr = rankStr.Remove(rankStr.Length-1);
			}
			int Rank = int.Parse(rankStr);
			_RankInfoList.Add(new RankInfo(Rank, IsPercent));
		}

		JSONNode RewardJson = SimpleJSON.JSON.Parse((string)data["reward_item_data"]);
		for(int i =0;i<RewardJson.Count;i++)
		{
			CommonObj _item = GameManager.Instance.MakeObj(RewardJson[i]);
			if(_item.Type == CommonObj.ENUM_COMMON_TYPE.ITEM)
			{
				_RewardList.Add(_item as Item);
			}
		}
	}
	/// <summary>
	/// Both lists are shared, not copied, so a change made through either object shows in both.
	/// </summary>
	public SeasonReward(SeasonReward reward) : this()
	{
		_RankInfoList = reward._RankInfoList;
		_RewardList = reward._RewardList;
	}
	private List<Item> _RewardList;
	public List<Item> RewardList
	{
		get
		{
			return _RewardList;
		}
	}

	private List<RankInfo> _RankInfoList;
	public List<RankInfo> RankInfoList
	{
		get
		{
			return _RankInfoList;
		}
	}

	/// <summary>
	/// Example with rewards ["1"], ["2","10"], ["1p","5p"]: rank 4 misses the first and matches the
	/// second, since 4&gt;=2 and 4&lt;=10. A pair may mix a rank bound with a percent bound.
	/// Rewards with zero, or three or more, bounds never match, and null is returned when nothing
	/// matches.
	/// </summary>
	public static SeasonReward getSeasonRewardForRank(int Rank, float Percent, List<SeasonReward> SeasonRewardList)
	{
		SeasonReward _Result = null;
		for(int j =0; j<SeasonRewardList.Count; j++)
		{
			SeasonReward Reward = SeasonRewardList[j];
			switch(Reward.RankInfoList.Count)
			{
			case 1:
				{
					RankInfo info = Reward.RankInfoList[0];
					if(info.Rank == Rank)
					{
						_Result = Reward;
					}
				}
				break;
			case 2:
				{
					bool Start = true;
					for(int i =0; i<Reward.RankInfoList.Count; i++)
					{
						// Casting the loop index to the enum works because this case limits i to 0
						// and 1.
						ENUM_COMPARE_TYPE CompareType = (ENUM_COMPARE_TYPE)i;
						RankInfo info = Reward.RankInfoList[i];
						if(info.IsPercent)
						{
							if(!ComparePercent(Percent, Reward.RankInfoList[i].Rank, CompareType))
							{
								Start = false;
							}
						}
						else
						{
							if(!CompareRank(Rank, Reward.RankInfoList[i].Rank, CompareType))
							{
								Start = false;
							}
						}
					}

					if(Start)
					{
						_Result = Reward;
					}
				}
				break;
			}
			if(_Result != null) break;
		}
		return _Result;
	}
	private static bool CompareRank(int RankA, int RankB, ENUM_COMPARE_TYPE Type)
	{
		bool _Result = false;
		switch(Type)
		{
		case ENUM_COMPARE_TYPE.UP:
			if(RankA >= RankB)
			{
				_Result = true;
			}
			break;
		case ENUM_COMPARE_TYPE.DOWN:
			if(RankA <= RankB)
			{
				_Result = true;
			}
			break;
		}
		return _Result;
	}

	private static bool ComparePercent(float PercentA, float PercentB, ENUM_COMPARE_TYPE Type)
	{
		bool _Result = false;
		switch(Type)
		{
		case ENUM_COMPARE_TYPE.UP:
			if(PercentA >= PercentB)
			{
				_Result = true;
			}
			break;
		case ENUM_COMPARE_TYPE.DOWN:
			if(PercentA <= PercentB)
			{
				_Result = true;
			}
			break;
		}
		return _Result;
	}
}
