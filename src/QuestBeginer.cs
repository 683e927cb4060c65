/*
 * Holds a beginner-guide entry that points at a target quest and an optional linked quest, with
 * two lists of quick-action groups parsed from JSON. The quests are supplied afterwards through
 * setTargetQuest and setLinkQuest. QuickStart resets a shared cursor, and each QuestQuick call
 * returns the next group. The linked list is used once the linked quest is complete, and the
 * choice then latches so later calls keep reading it. IsLast reports when the active list is used
 * up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestBeginer
{
	/// <summary>
	/// Built from a JSON array whose first element is the key and whose optional second element is
	/// an index, defaulting to 0.
	/// </summary>
	public struct QuestQuickData
	{
		public string Key;

		public int Index;

		public QuestQuickData(SimpleJSON.JSONNode KeyData)
		{
			this.Key = KeyData[0].Value;
			this.Index = ((KeyData.Count > 1) ? KeyData[1].AsInt : 0);
		}
	}

	private Quest _TargetQuest;

	private Quest _LinkQuest;

	private List<List<QuestBeginer.QuestQuickData>> _QuestQuickList;

	private List<List<QuestBeginer.QuestQuickData>> _QuestLinkQuickList;

	/// <summary>
	/// Once set by QuestQuick, keeps the link list in use even if the linked quest's status later
	/// changes.
	/// </summary>
	private bool _IsQuestLinkStart;

	/// <summary>
	/// -1 before QuickStart, which makes QuestQuick return null; the same cursor is used for both
	/// lists.
	/// </summary>
	private int _QuickIndex;

	private int _TargetQuestNo;

	private int _LinkQuestNo;

	private int _QuestBeginerNo;

	private int _ExtraGuide;

	public bool IsExtraGuide
	{
		get
		{
			return this._ExtraGuide > 0;
		}
	}

	public int ExtraGuide
	{
		get
		{
			return this._ExtraGuide;
		}
	}

	public int QuestBeginerNo
	{
		get
		{
			return this._QuestBeginerNo;
		}
	}

	public Quest TargetQuest
	{
		get
		{
			return this._TargetQuest;
		}
	}

	public Quest LinkQuest
	{
		get
		{
			return this._LinkQuest;
		}
	}

	/// <summary>
	/// TargetQuest must be set before this is read, since the status is taken from it.
	/// </summary>
	public Quest.ENUM_QUEST_STATUS QuestStatus
	{
		get
		{
			return this.TargetQuest.QuestStatus;
		}
	}

	public int TargetQuestNo
	{
		get
		{
			return this._TargetQuestNo;
		}
	}

	public int LinkQuestNo
	{
		get
		{
			return this._LinkQuestNo;
		}
	}

	public bool IsLinkQuestComplete
	{
		get
		{
			return this.LinkQuest != null && this.LinkQuest.QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE;
		}
	}

	public bool IsLinkQuestMessage
	{
		get
		{
			// True when the linked quest is done but has no quick groups to play.
			return this.IsLinkQuestComplete && this._QuestLinkQuickList.Count == 0;
		}
	}

	public bool IsLast
	{
		get
		{
			// Same list choice as QuestQuick, without setting the latch.
			List<List<QuestBeginer.QuestQuickData>> list = (this.LinkQuest != null && this._QuestLinkQuickList.Count > 0 && (this.IsLinkQuestComplete || this._IsQuestLinkStart)) ? this._QuestLinkQuickList : this._QuestQuickList;
			return this._QuickIndex >= list.Count;
		}
	}

	protected QuestBeginer()
	{
		this._QuestQuickList = new List<List<QuestBeginer.QuestQuickData>>();
		this._QuestLinkQuickList = new List<List<QuestBeginer.QuestQuickData>>();
		this._QuickIndex = -1;
		this._IsQuestLinkStart = false;
	}

	public QuestBeginer(DataRow row) : this()
	{
		this._QuestBeginerNo = (int)row["quest_beginer_no"];
		SimpleJSON.JSONNode jSONNode = SimpleJSON.JSON.Parse((string)row["quick_data"]);
		SimpleJSON.JSONNode jSONNode2 = SimpleJSON.JSON.Parse((string)row["link_quick_data"]);
		this._TargetQuestNo = (int)row["target_quest_no"];
		this._LinkQuestNo = (int)row["link_quest_no"];
		this._ExtraGuide = (int)row["extra_guide"];
		this.setQuestQuickJson(jSONNode, this._QuestQuickList);
		this.setQuestQuickJson(jSONNode2, this._QuestLinkQuickList);
	}

	/// <summary>
	/// Each outer JSON element becomes one group, and each inner element becomes one
	/// QuestQuickData.
	/// </summary>
	private void setQuestQuickJson(SimpleJSON.JSONNode QuickJson, List<List<QuestBeginer.QuestQuickData>> QuickTarget)
	{
		for (int i = 0; i < QuickJson.Count; i++)
		{
			SimpleJSON.JSONNode jSONNode = QuickJson[i];
			List<QuestBeginer.QuestQuickData> list = new List<QuestBeginer.QuestQuickData>();
			for (int j = 0; j < jSONNode.Count; j++)
			{
				list.Add(new QuestBeginer.QuestQuickData(jSONNode[j]));
			}
			QuickTarget.Add(list);
		}
	}

	public void QuickStart()
	{
		this._QuickIndex = 0;
		this._IsQuestLinkStart = false;
	}

	/// <summary>
	/// Returns the next group and advances the cursor, or null when the cursor is unset or the list
	/// is exhausted. The cursor is not reset on switching lists, so after two normal groups the
	/// link list starts at its third group.
	/// </summary>
	public List<QuestBeginer.QuestQuickData> QuestQuick()
	{
		if (this._QuickIndex >= 0)
		{
			if (this.LinkQuest != null && this._QuestLinkQuickList.Count > 0 && (this.LinkQuest.QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE || this._IsQuestLinkStart))
			{
				this._IsQuestLinkStart = true;
				if (this._QuestLinkQuickList.Count > this._QuickIndex)
				{
					int quickIndex = this._QuickIndex;
					this._QuickIndex++;
					return this._QuestLinkQuickList[quickIndex];
				}
			}
			else if (this._QuestQuickList.Count > this._QuickIndex)
			{
				int quickIndex2 = this._QuickIndex;
				this._QuickIndex++;
				return this._QuestQuickList[quickIndex2];
			}
		}
		return null;
	}

	public void setTargetQuest(Quest quest)
	{
		this._TargetQuest = quest;
	}

	public void setLinkQuest(Quest quest)
	{
		this._LinkQuest = quest;
	}
}
