/*
 * Builds one world-map dungeon from client data. The constructor loads its display name, its stage
 * lists grouped by difficulty and its info row, and links each stage back to this dungeon. Callers
 * pick a difficulty through SelectLevel, which StageList then reads. They can poll IsLevelChange
 * to learn whether that pick changed since their last poll.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using System.Data;

public class Dungeon
{
	#region Constructors
	protected Dungeon()
	{
		this.AllStage = new List<List<Stage>>();
	}


	public Dungeon(int No)
		: this()
	{
		this.DungeonNo = No;

		this.initDB();
	}
	#endregion//Constructors

	#region Properties ( Read Only )
	public Creature RareMonster
	{
		get
		{
			if (this.InfoData != null)
			{
				return this.InfoData.RareMonster;
			}
			return null;
		}
	}

	public Creature AllStarClearRewardCreature
	{
		get
		{
			if (this.InfoData != null)
			{
				return this.InfoData.AllStarClearRewardCreature;
			}
			return null;
		}
	}


	public static int StageMaxLevel {
		get {
			return 2;
		}
	}

	public int SelectLevel
	{
		get
		{
			return _SelectLevel;
		}
		set
		{
			if(_SelectLevel != value)
			{
				_IsLevelChange = true;
			}
			// Clamped by the list count and StageMaxLevel: with three lists, setting 5 gives
			// Min(5, 2, 2) = 2. The change flag compares the raw value, not the clamped one, with
			// the old value.
			_SelectLevel = Mathf.Min(value, AllStage.Count - 1,StageMaxLevel);
		}
	}//SelectLevel

	public bool IsAllStar
	{
		get
		{
			// Starts true and turns false once any stage in any list has no history or lacks an
			// all-star clear; a dungeon with no stages counts as all-star.
			bool IsAllStarClear = true;
			for (int nChapter = 0; nChapter < this.AllStageList.Count; ++nChapter)
			{
				List<Stage> stages = this.AllStageList[nChapter];
				for (int nStage = 0; nStage < stages.Count; ++nStage)
				{
					if (stages[nStage].History == null || !stages[nStage].History.IsAllStarClear)
					{
						IsAllStarClear = false;
						break;
					}
				}//for (nStage)
			}//for (nChapter)

			return IsAllStarClear;
		}
	}
	#endregion//Properties ( Read Only )

	#region Properties
	public int DungeonNo { get; set; }
	public string DungeonName { get; set; }
	public List<Stage> StageList { get { return this.AllStage[this.SelectLevel]; } }
	public List<List<Stage>> AllStageList { get { return this.AllStage; } }

	public bool IsOpen {
		get {
			// Open once any stage list was loaded; dungeon number 0 counts as open even without
			// stages.
			return (this.AllStage.Count > 0 || this.DungeonNo == 0);
		}
	}

	public int MaxLevel { get; set; }
	public int MinLevel { get; set; }
	#endregion//Properties

	#region Instance Property

	public bool IsLevelChange {
		get
		{
			// Reading clears the flag, so only the first read after a change returns true.
			bool a = _IsLevelChange;
			_IsLevelChange = false;
			return a;
		}
	}

	#endregion Instance Property

	#region Methods


	void initDB()
	{
		this.DungeonName = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("WorldMapArea{0}", this.DungeonNo).ToString());
		Dictionary<int, List<Stage>> tmpStage = SingleInstance<ClientDataManager>.Instance.getStageData(this.DungeonNo);
		this.InfoData = SingleInstance<ClientDataManager>.Instance.getDungeonData(this.DungeonNo);
				
		if (tmpStage != null)
		{
			
			// Each dictionary entry becomes one difficulty list, added in enumeration order; every
			// stage gets this dungeon as Parent, and the last stage of each list is flagged.
			foreach (KeyValuePair<int, List<Stage>> item in tmpStage)
			{
				for (int i = 0 ; i < item.Value.Count ; ++i)
				{
					item.Value[i].Parent = this;
					if(item.Value.Count-1 == i)
						item.Value[i].isLastStage = true;
				}
				this.AllStage.Add(item.Value);				
			}
		}

		this.SelectLevel = 0;
	}

	#endregion//Methods

	#region Variables
	private List<List<Stage>> AllStage;
	private DungeonInfoData InfoData;

	int _SelectLevel;
	bool _IsLevelChange;

	#endregion//Variables

	#region Inner Class
	public class DungeonInfoData
	{
		public Creature RareMonster;
		public Creature AllStarClearRewardCreature;

		protected DungeonInfoData() {}

		public DungeonInfoData( DataRow row )
		{
			this.RareMonster = new Creature((int)row["stage_rare_monster_no"]);
			this.AllStarClearRewardCreature = new Creature((int)row["stage_all_star_creature_reward"]);
		}
	}
	#endregion//Inner Class
}
