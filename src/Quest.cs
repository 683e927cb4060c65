/*
 * Defines one quest read from a data row, whose JSON columns give a list of per-step target
 * counts, title and comment string keys, special values and rewards. QuestIndex selects the
 * current step and QuestUserCount holds the user's progress; goals are cumulative, summed by
 * getAllQuestCount. REPEAT quests wrap around their step and reward lists, while other detail
 * types clamp to the last entry or report END once the index passes the last step. Callers set
 * QuestIndex and QuestUserCount and then call UpdateQuest to refresh QuestStatus; the constructor
 * calls it once with both still at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Quest
{
	public enum ENUM_QUEST_TYPE
	{
		NORMAL = 0,
		REPEAT = 1,
		WEEKLY = 2,
		BEGINER = 3
	}

	public enum ENUM_QUEST_DETAIL_TYPE
	{
		DAILY = 0,
		NORMAL = 1,
		REPEAT = 2,
		WEEKLY = 3
	}

	public enum ENUM_QUEST_STATUS
	{
		COMPLETE = 0,
		ING = 1,
		END = 2
	}

	private static List<Quest> _QuestList;

	private Quest.ENUM_QUEST_STATUS _QuestStatus;

	private Quest.ENUM_QUEST_DETAIL_TYPE _QuestDetailType;

	private Quest.ENUM_QUEST_TYPE _QuestType;

	private int _QuestIndex;

	private int _QuestUserCount;

	private int _QuestOrder;

	public int QuestNo
	{
		get;
		set;
	}

	public int QuestOrder
	{
		get
		{
			return this._QuestOrder;
		}
	}

	public int QuestIndex
	{
		get
		{
			return this._QuestIndex;
		}
		set
		{
			this._QuestIndex = value;
		}
	}

	public int QuestNeedCount
	{
		get
		{
			return this.getQuestNeedCount(this.QuestIndex);
		}
	}

	public int QuestUserCount
	{
		get
		{
			return this._QuestUserCount;
		}
		set
		{
			this._QuestUserCount = value;
		}
	}

	public Quest.ENUM_QUEST_TYPE QuestType
	{
		get
		{
			return this._QuestType;
		}
	}

	public Quest.ENUM_QUEST_DETAIL_TYPE QuestDetailType
	{
		get
		{
			return this._QuestDetailType;
		}
	}

	public Quest.ENUM_QUEST_STATUS QuestStatus
	{
		get
		{
			return this._QuestStatus;
		}
	}

	private List<int> CountList
	{
		get;
		set;
	}

	private List<string> TitleList
	{
		get;
		set;
	}

	private List<string> CommentList
	{
		get;
		set;
	}

	private List<CommonObj> RewardList
	{
		get;
		set;
	}

	public string QuestTitle
	{
		get
		{
			// Clamps the index to the last title, so an index past the end shows the final step's
			// title; an empty TitleList makes the index -1 and throws.
			return this.TitleList[Mathf.Min(this.TitleList.Count - 1, this.QuestIndex)];
		}
	}

	public string QuestComment
	{
		get
		{
			// Same clamping as QuestTitle, applied to the comment list.
			return this.CommentList[Mathf.Min(this.CommentList.Count - 1, this.QuestIndex)];
		}
	}

	public int QuestCount
	{
		get
		{
			return this.getAllQuestCount(this.QuestIndex);
		}
	}

	public CommonObj QuestReward
	{
		get
		{
			// REPEAT wraps the reward list by modulo and other types clamp to the last reward;
			// with 3 rewards and index 4, REPEAT gives reward 1 and the rest give reward 2.
			if (this.QuestDetailType == Quest.ENUM_QUEST_DETAIL_TYPE.REPEAT)
			{
				return this.RewardList[this.QuestIndex % this.RewardList.Count];
			}
			return this.RewardList[Mathf.Min(this.QuestIndex, this.RewardList.Count - 1)];
		}
	}

	public bool IsEnableView
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Number of consecutive steps, starting at the current one, whose cumulative goal the user
	/// count already meets. With CountList [5,10,20], index 0 and user count 15: goal 5 passes, 15
	/// passes, 35 fails, giving 2.
	/// </summary>
	public int QuestClearCount
	{
		get
		{
			if (this.QuestStatus != Quest.ENUM_QUEST_STATUS.COMPLETE)
			{
				return 0;
			}
			Quest.ENUM_QUEST_DETAIL_TYPE questDetailType = this.QuestDetailType;
			if (questDetailType == Quest.ENUM_QUEST_DETAIL_TYPE.REPEAT)
			{
				// A REPEAT quest is claimed one cycle at a time, so it reports a single clear.
				return 1;
			}
			int num = 0;
			for (int i = this.QuestIndex; i < this.CountList.Count; i++)
			{
				if (this.QuestUserCount >= this.getAllQuestCount(i))
				{
					num++;
				}
				else
				{
					break;
				}
			}
			return num;
		}
	}

	protected Quest()
	{
		this.CountList = new List<int>();
		this.TitleList = new List<string>();
		this.CommentList = new List<string>();
		this.RewardList = new List<CommonObj>();
	}

	public Quest(DataRow row) : this()
	{
		this.QuestNo = (int)row["quest_no"];
		SimpleJSON.JSONNode jSONNode = SimpleJSON.JSON.Parse((string)row["quest_title"]);
		SimpleJSON.JSONNode jSONNode2 = SimpleJSON.JSON.Parse((string)row["quest_comment"]);
		string value = (string)row["quest_type"];
		string value2 = (string)row["quest_detail_type"];
		string value3 = (string)row["quest_target_type"];
		SimpleJSON.JSONNode jSONNode3 = SimpleJSON.JSON.Parse((string)row["quest_count"]);
		SimpleJSON.JSONNode jSONNode4 = SimpleJSON.JSON.Parse((string)row["quest_special_target"]);
		SimpleJSON.JSONNode jSONNode5 = SimpleJSON.JSON.Parse((string)row["quest_reward"]);
		this._QuestOrder = (int)row["quest_order"];
		// These defaults remain when the column text is not exactly an enum member name.
		this._QuestType = Quest.ENUM_QUEST_TYPE.NORMAL;
		this._QuestDetailType = Quest.ENUM_QUEST_DETAIL_TYPE.NORMAL;
		if (Enum.IsDefined(typeof(Quest.ENUM_QUEST_TYPE), value))
		{
			this._QuestType = (Quest.ENUM_QUEST_TYPE)Enum.Parse(typeof(Quest.ENUM_QUEST_TYPE), value);
		}
		if (Enum.IsDefined(typeof(Quest.ENUM_QUEST_DETAIL_TYPE), value2))
		{
			this._QuestDetailType = (Quest.ENUM_QUEST_DETAIL_TYPE)Enum.Parse(typeof(Quest.ENUM_QUEST_DETAIL_TYPE), value2, false);
		}
		// CountList is filled before the titles and comments because their "count" placeholders
		// call getAllQuestCount, which reads this list.
		for (int i = 0; i < jSONNode3.Count; i++)
		{
			this.CountList.Add(jSONNode3[i].AsInt);
		}
		for (int j = 0; j < jSONNode.Count; j++)
		{
			string text = SingleInstance<StringManager>.Instance.getQuestString((string)jSONNode[j]);
			// Each parsed key fills one format argument in order: "count" gets the cumulative goal
			// for step j, "special" gets entry j of the special-target array, and any other key
			// stays null.
			List<StringManager.CommentParse> parseString = SingleInstance<StringManager>.Instance.getParseString(ref text);
			if (parseString.Count > 0)
			{
				object[] array = new object[parseString.Count];
				for (int k = 0; k < parseString.Count; k++)
				{
					string key = parseString[k].Key;
					if (key != null)
					{
						if (!(key == "count"))
						{
							if (key == "special")
							{
								array[k] = jSONNode4[j].Value;
							}
						}
						else
						{
							array[k] = this.getAllQuestCount(j);
						}
					}
				}
				text = CommonNew.StrBuilder.AppendFormat(text, array).ToString();
			}
			this.TitleList.Add(text);
		}
		// Comments are built the same way as titles, each indexed by its own position in the
		// comment array.
		for (int l = 0; l < jSONNode2.Count; l++)
		{
			string text2 = SingleInstance<StringManager>.Instance.getQuestString((string)jSONNode2[l]);
			List<StringManager.CommentParse> parseString2 = SingleInstance<StringManager>.Instance.getParseString(ref text2);
			if (parseString2.Count > 0)
			{
				object[] array2 = new object[parseString2.Count];
				for (int m = 0; m < parseString2.Count; m++)
				{
					string key2 = parseString2[m].Key;
					if (key2 != null)
					{
						if (!(key2 == "count"))
						{
							if (key2 == "special")
							{
								array2[m] = jSONNode4[l].Value;
							}
						}
						else
						{
							array2[m] = this.getAllQuestCount(l);
						}
					}
				}
				text2 = CommonNew.StrBuilder.AppendFormat(text2, array2).ToString();
			}
			this.CommentList.Add(text2);
		}
		for (int n = 0; n < jSONNode5.Count; n++)
		{
			CommonObj item = SingleInstance<GameManager>.Instance.MakeObj(jSONNode5[n]);
			this.RewardList.Add(item);
		}
		// Sets the starting status from QuestIndex 0 and QuestUserCount 0.
		this.UpdateQuest();
	}

	/// <summary>
	/// Goal of a single step rather than the running total; REPEAT wraps the index, and other types
	/// return 0 past the last step.
	/// </summary>
	public int getQuestNeedCount(int index)
	{
		if (this.QuestDetailType == Quest.ENUM_QUEST_DETAIL_TYPE.REPEAT)
		{
			int index2 = index % this.CountList.Count;
			return this.CountList[index2];
		}
		if (this.CountList.Count > index)
		{
			return this.CountList[index];
		}
		return 0;
	}

	/// <summary>
	/// DAILY, NORMAL and WEEKLY become END once the index passes the last step, otherwise COMPLETE
	/// when the user count reaches the cumulative goal, else ING. REPEAT has no END state and only
	/// switches between COMPLETE and ING.
	/// </summary>
	public void UpdateQuest()
	{
		Quest.ENUM_QUEST_DETAIL_TYPE questDetailType = this.QuestDetailType;
		if (questDetailType != Quest.ENUM_QUEST_DETAIL_TYPE.DAILY && questDetailType != Quest.ENUM_QUEST_DETAIL_TYPE.NORMAL && questDetailType != Quest.ENUM_QUEST_DETAIL_TYPE.WEEKLY)
		{
			if (questDetailType == Quest.ENUM_QUEST_DETAIL_TYPE.REPEAT)
			{
				if (this.QuestUserCount >= this.QuestCount)
				{
					this._QuestStatus = Quest.ENUM_QUEST_STATUS.COMPLETE;
				}
				else
				{
					this._QuestStatus = Quest.ENUM_QUEST_STATUS.ING;
				}
			}
		}
		else if (this.QuestIndex >= this.CountList.Count)
		{
			this._QuestStatus = Quest.ENUM_QUEST_STATUS.END;
		}
		else if (this.QuestUserCount >= this.QuestCount)
		{
			this._QuestStatus = Quest.ENUM_QUEST_STATUS.COMPLETE;
		}
		else
		{
			this._QuestStatus = Quest.ENUM_QUEST_STATUS.ING;
		}
	}

	/// <summary>
	/// Cumulative goal up to and including step index. Non-REPEAT: [5,10,20] at index 1 gives 5+10
	/// = 15. REPEAT with [5,10] at index 3: one full cycle (3 / 2 = 1) adds 15, then remainder 1
	/// adds steps 0 and 1 for another 15, giving 30, which equals 5+10+5+10.
	/// </summary>
	private int getAllQuestCount(int index)
	{
		if (this.QuestDetailType == Quest.ENUM_QUEST_DETAIL_TYPE.REPEAT)
		{
			int num = 0;
			int num2 = index / this.CountList.Count;
			int num3 = index % this.CountList.Count;
			for (int i = 0; i < this.CountList.Count; i++)
			{
				num += this.CountList[i] * num2;
				if (i <= num3)
				{
					num += this.CountList[i];
				}
			}
			return num;
		}
		int num4 = 0;
		for (int j = 0; j < this.CountList.Count; j++)
		{
			if (j > index)
			{
				break;
			}
			num4 += this.CountList[j];
		}
		return num4;
	}
}
