/*
 * Models the daily attribute dungeons. It builds every dungeon and its difficulty levels from a
 * three-table database join and filters today's dungeons by the ids in client data. It also keeps
 * the per-attribute entry chances, their refill times and the clear levels that setJsonData copies
 * from the server status. getChance adds the chances regained by elapsed time. The clear levels
 * decide which levels IsOpened allows and what chargeValue reports.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using System.Data;

public class SpecialDungeon
{
	/// <summary>
	/// Values 1 to 3 match the dungeon_attribute codes, the suffixes of the chance keys and the
	/// clear_level keys read below; END is 4 and EVENT is 100.
	/// </summary>
	public enum AttributeType
	{
		FIRE = 1,
		FOREST,
		WATER,
		END,

		EVENT = 100,

	}

    private enum E_TODAYSATT
    {
        FOREST,
		FIRE,
        WATER,
        ALL
    }
	protected int _chanceCoolTime;
	protected int _maxChance;
	int _chanceValue;
	protected Dictionary<AttributeType, int> _clearDatas;
	List<DungeonObject> _dungeonObjectList;

	protected Dictionary<AttributeType, int> _chanceDic;
	protected Dictionary<AttributeType, double> _chanceFullTimeDic;

	List<DungeonObject> _todayDungeonList;

	public SpecialDungeon()
	{
		// int.Parse throws unless the stored client data text is a whole number.
		_chanceCoolTime = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("DayDungeonChanceCoolTime"));
		_maxChance = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("DayDungeonChanceMax"));
		_clearDatas = new Dictionary<AttributeType, int>();
		// Clear levels start at 0 for the three attributes; the chance dictionaries stay empty
		// until setJsonData fills them.
		_clearDatas.Add(AttributeType.FIRE, 0);
		_clearDatas.Add(AttributeType.FOREST, 0);
		_clearDatas.Add(AttributeType.WATER, 0);

		_chanceDic = new Dictionary<AttributeType, int>();
		_chanceFullTimeDic = new Dictionary<AttributeType, double>();
	}

    public string GetTodaysAtt()
    {
        // Three dungeons today yield "ALL"; otherwise the first one's attribute name, such as
        // "FIRE", which the world-map marker plays as an animation name.
        if (todayDungeonList.Count == 3)
            return E_TODAYSATT.ALL.ToString();

        return todayDungeonList[0].attType.ToString();
    }

	#region Lists
	public List<DungeonObject> dungeonObjectList
	{
		get
		{
			// Built from the database on first access only; later calls reuse the list.
			if (_dungeonObjectList == null)
			{
				_dungeonObjectList = new List<DungeonObject>();
				Dictionary<int, DungeonObject> temp = new Dictionary<int, DungeonObject>();
				string query = CommonNew.StrBuilder.Append("select a.dungeon_id, a.dungeon_level, a.dungeon_boss_no, a.dungeon_reward_info, b.dungeon_attribute, c.dungeon_stamina, c.dungeon_chance_value, c.buff_level, c.dungeon_power ")
								.Append("from INFO_DAYDUNGEON_DATA as a ")
								.Append("left join INFO_DAYDUNGEON as b on a.dungeon_id = b.dungeon_id ")
								.Append("left join INFO_DAYDUNGEON_LEVEL as c on c.dungeon_level = a.dungeon_level ")
								.Append("order by a.dungeon_id")
								.ToString();
				
				DataTable data = SingleInstance<DBManager>.Instance.ExecuteQuery(query);
				
				// Rows sharing a dungeon_id become levels of one DungeonObject, kept in id order:
				// rows (5, level 2), (5, level 1), (7, level 1) give objects 5 and 7.
				for (int i = 0; i < data.Rows.Count; i++)
				{
					DataRow row = data.Rows[i];
					int dungeonId = (int)row["dungeon_id"];
					if (temp.ContainsKey(dungeonId))
					{
						temp[dungeonId].setLevelData(row);
					}
					else
					{
						DungeonObject dObject = new DungeonObject(row);
						dObject.setLevelData(row);
						temp.Add(dungeonId, dObject);
						_dungeonObjectList.Add(dObject);
					}
				}
				temp.Clear();
			}

			// Runs on every access, so the levels come back in ascending level order; object 5
			// above ends as [1, 2].
			for (int i = 0; i < _dungeonObjectList.Count; i++)
			{
				DungeonObject dObject = _dungeonObjectList[i];
				dObject.dungeonLevelList.Sort(delegate(DungeonLevel x, DungeonLevel y)
				                              {
					return x.level.CompareTo(y.level);
				});
			}


			return _dungeonObjectList;
		}
	}


    public List<DungeonObject> todayDungeonList
    {
        get
        {
            if (_todayDungeonList == null)
            {
                _todayDungeonList = new List<DungeonObject>();
            }

            List<int> ids = SingleInstance<ClientDataManager>.Instance.getTodayDayDungeonIds();

            // Today's ids are read on every access. The cache is rebuilt when it is empty or holds
            // a dungeon no longer in those ids; new ids alone, while every cached one is still
            // listed, keep the old list.
            bool refash = _todayDungeonList.Count == 0;
            for (int i = 0; i < _todayDungeonList.Count; i++)
            {

                if (ids.Contains(_todayDungeonList[i].id) == false)
                {
                    refash = true;
                    break;
                }

            }

            if (refash)
            {
                _todayDungeonList = dungeonObjectList.FindAll(
                    delegate(DungeonObject dungeonObject)
                    {
                        return ids.Contains(dungeonObject.id);
                    });
            }

            return _todayDungeonList;
        }
    }
	#endregion Lists
	


	public double getChanceFullTime(AttributeType type)
	{
		// Throws KeyNotFoundException until setJsonData has stored a time for this attribute;
		// getChance needs both entries the same way.
		return _chanceFullTimeDic[type];
	}

	public int getChance(AttributeType type)
	{
		int plus = 0;
		double chanceFullTime = _chanceFullTimeDic[type];
		int chance = _chanceDic[type];

		// A time of 0 or less adds nothing, and the stored count is returned.
		if ( chanceFullTime > 0)
		{
			// Chances regained so far, in whole cooldowns: the time all missing chances take minus
			// the time still left. Example: max 5, chance 2, cooldown 600 and 1000 left give
			// (3*600 - 1000) / 600 = 1, so 3. Once the time has passed nothing is left, and the
			// result is the max.
			plus = ((_maxChance - chance) * _chanceCoolTime - Mathf.Max(0, (int)(chanceFullTime - SingleInstance<GameManager>.Instance.NowTime)))/ _chanceCoolTime;
		}

		return chance + plus;
	}

	public int chanCoolTime
	{
		get
		{
			return _chanceCoolTime;
		}
	}

	public int maxChance
	{
		get
		{
			return _maxChance;
		}
	}


	public virtual void setJsonData(SimpleJSON.JSONNode data)
	{
		if (data["UserDayDungeonStatus"] != null)
		{
			SimpleJSON.JSONNode node = data["UserDayDungeonStatus"];

			// Covers FIRE, FOREST and WATER by code, reading keys such as dungeon_chance2 and
			// dungeon_chance_time2 for FOREST; absent keys leave stored values as they were.
			for (int i = 1; i <= (int)AttributeType.WATER; i++)
			{
				string chance = "dungeon_chance" + i;
				string fullTime = "dungeon_chance_time" + i;
				AttributeType type = (AttributeType)i;
				if (node[chance] != null)
				{
					if (_chanceDic.ContainsKey(type))
					{
						_chanceDic[type] = node[chance].AsInt;
					}
					else
					{
						_chanceDic.Add(type, node[chance].AsInt);
					}
				}
				if (node[fullTime] != null)
				{
					if (_chanceFullTimeDic.ContainsKey(type))
					{
						_chanceFullTimeDic[type] = node[fullTime].AsDouble;
					}
					else
					{
						_chanceFullTimeDic.Add(type, node[fullTime].AsDouble);
					}
				}
			}

			if (node["clear_level"] != null) // "{\"1\":2,\"2\":1,\"3\":1}"
			{
				SimpleJSON.JSONNode clearInfoNode = node["clear_level"];
				// clear_level holds a JSON object encoded as a string, so its text is parsed a
				// second time.
				clearInfoNode = SimpleJSON.JSON.Parse(clearInfoNode.Value);
				if (clearInfoNode["1"] != null)
				{
					_clearDatas[AttributeType.FIRE] = clearInfoNode["1"].AsInt;
				}
				if (clearInfoNode["2"] != null)
				{
					_clearDatas[AttributeType.FOREST] = clearInfoNode["2"].AsInt;
				}
				if (clearInfoNode["3"] != null)
				{
					_clearDatas[AttributeType.WATER] = clearInfoNode["3"].AsInt;
				}
				// 클리어 한 수준 까지 클리어
				for (int i = 0; i < dungeonObjectList.Count; i++)
				{
					DungeonObject dObject = dungeonObjectList[i];
					// Dungeons whose attribute has no clear entry, such as EVENT, keep their
					// level. Reading dungeonObjectList here builds the list from the database if
					// that has not happened yet.
					if (_clearDatas.ContainsKey(dObject.attType))
					{
						dObject.clearLevel = _clearDatas[dObject.attType];
					}
				}
			}
		}
	}



	/// <summary>
	/// One difficulty of a dungeon, built from a database row, from server JSON or through
	/// InitLevel.
	/// </summary>
	public class DungeonLevel
	{

		int _DungeonID;
		public bool bIsFirstCleared = false;
		public DungeonEventType m_EventType;

		DungeonObject _dungeonObject;
		string _levelStr;
		int _level;
		int _beforelevel;
		int _costStamina;

		int _chanceValue;

		int _buffLevel;
		int _power;

		protected int _clearPoint;

		Creature _boss;
		protected string _dungeonName;

		List<CommonObj> _rewardList;
		public string phpFinishBattle = "game_daydungeon/game_daydungeon_battle_end.php";
		
		/// <summary>
		/// setLevelData points this at the owner's own level list, so the levels of one dungeon
		/// share a single list.
		/// </summary>
		public List<SpecialDungeon.DungeonLevel> m_dungeonLevels = null;


		public DungeonLevel()
		{
		}

		public DungeonLevel(DataRow row,DungeonObject dungeonObject)
		{
			m_EventType = DungeonEventType.DAY_DUNGEON;
			_dungeonObject = dungeonObject;
			_boss = new Creature((int)row["dungeon_boss_no"]);
			_level = (int)row["dungeon_level"];

			_levelStr = _level.ToString();

			_costStamina = (int)row["dungeon_stamina"];
			_chanceValue = (int)row["dungeon_chance_value"];
			_power = (int)row["dungeon_power"];

			SimpleJSON.JSONNode buffWeightDatas = SimpleJSON.JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("DayDungeonBuffWeight"));
			// The buff level is power scaled by the two DayDungeonBuffWeight values and rounded
			// up: power 1500 with weights [1000, 3] gives 1.5 * 3 = 4.5, so 5. The buff_level
			// column from the query is not read here.
			_buffLevel = Mathf.CeilToInt(_power / buffWeightDatas[0].AsFloat * buffWeightDatas[1].AsFloat);

			SimpleJSON.JSONNode inforReward = SimpleJSON.JSON.Parse(row["dungeon_reward_info"].ToString());
			
			if (_rewardList == null)
			{
				_rewardList = new List<CommonObj>();
			}
			
			// Each reward group's key picks the type: ints under CREATURE become Creature rewards,
			// ints under ITEM become items from GameManager, and other keys add nothing.
			for (int i = 0; i < inforReward.Count; i++)
			{
				SimpleJSON.JSONNode rewardHashNode = inforReward[i];
				for (int j = 0; j < rewardHashNode.Count; j++)
				{
					if (rewardHashNode.Key.CompareTo("CREATURE") == 0)
					{
						
						_rewardList.Add(new Creature(rewardHashNode[j].AsInt) as CommonObj);
					}
					else if (rewardHashNode.Key.CompareTo("ITEM") == 0)
					{
						Item item = SingleInstance<GameManager>.Instance.makeItem(rewardHashNode[j].AsInt);
						_rewardList.Add(item as CommonObj);
					}
				}
			}

			if (row["dungeon_boss_skin"] != null)
			{
				_boss.setCostume((int)row["dungeon_boss_skin"]);
			}

			// The name lookup key is dungeon id and level, for example "3_2" for dungeon 3 at
			// level 2.
			_dungeonName = SingleInstance<StringManager>.Instance.getDayDungeonNameString(CommonNew.StrBuilder.AppendFormat("{0}_{1}", _dungeonObject.id, _level).ToString());
		}
		/// <summary>
		/// No owning DungeonObject is set here, and the buff level comes straight from buff_level
		/// rather than from the weight formula.
		/// </summary>
		public DungeonLevel(SimpleJSON.JSONNode json)
		{
			m_EventType = DungeonEventType.DAY_DUNGEON;
			_boss = new Creature(json["dungeon_boss_no"].AsInt);
			_level = json["dungeon_level"].AsInt;

			_levelStr = _level.ToString();

			_costStamina = json["dungeon_stamina"].AsInt;
			_chanceValue = json["dungeon_chance_value"].AsInt;
			_power = json["dungeon_power"].AsInt;
			_buffLevel = json["buff_level"].AsInt;

			SimpleJSON.JSONNode inforReward = json["dungeon_reward_info"];

			if (_rewardList == null)
			{
				_rewardList = new List<CommonObj>();
			}
			if(inforReward == null)
				return;

			for (int i = 0; i < inforReward.Count; i++)
			{
				SimpleJSON.JSONNode rewardHashNode = inforReward[i];
				for (int j = 0; j < rewardHashNode.Count; j++)
				{
					if (rewardHashNode.Key.CompareTo("CREATURE") == 0)
					{
						
						_rewardList.Add(new Creature(rewardHashNode[j].AsInt) as CommonObj);
					}
					else if (rewardHashNode.Key.CompareTo("ITEM") == 0)
					{
						Item item = SingleInstance<GameManager>.Instance.makeItem(rewardHashNode[j].AsInt);
						_rewardList.Add(item as CommonObj);
					}
				}
			}

            if (json["dungeon_boss_skin"] != null)
			{
                _boss.setCostume(json["dungeon_boss_skin"].AsInt);
			}
		}

		#region ReadOnly Property
		public List<CommonObj> rewardList
		{
			get
			{
				return _rewardList;
			}
		}


		public int level
		{
			get
			{
				return _level;
			}
		}

		public int costStamina
		{
			get
			{
				return _costStamina;
			}
		}

		public int chanceValue
		{
			get
			{
				return _chanceValue;
			}
		}

		public int buffLevel
		{
			get
			{
				return _buffLevel;
			}
		}

		public int ClearPoint
		{
			get
			{
				return _clearPoint;
			}
		}

		public Creature boss
		{
			get
			{
				return _boss;
			}
		}

		public string dungeonName
		{
			get
			{
				return _dungeonName;
			}
		}

		public DungeonObject dungeonObject
		{
			get
			{
				return _dungeonObject;
			}
		}

		public bool IsOpened
		{
			get
			{
				// A level is open up to one past the cleared one: clearLevel 2 opens levels 1 to
				// 3.
				return _dungeonObject.clearLevel + 1 >= level;
			}
		}
		#endregion ReadOnly Property

		public int power{
			get{
				return _power;
			}
			set{
				_power = value;
			}
		}
		
		public int DungeonID
		{
			get{ 
				// Day-dungeon and untyped levels take the id from their DungeonObject; other event
				// types use the id stored through InitLevel or the setter.
				if(m_EventType == DungeonEventType.DAY_DUNGEON || m_EventType == DungeonEventType.NONE) {
					return dungeonObject.id;
				}
				return _DungeonID;
			}
			set{
				_DungeonID = value;
			}
		}
		
		public int Beforelevel{
			get{
				// One below level but never under 1: level 1 gives 1, and level 4 gives 3.
				_beforelevel = level-1;
				if(_beforelevel < 1 )
					_beforelevel = 1;

				return _beforelevel;
			}
		}

		/// <summary>
		/// Fills a level outside the database path; the buff level is recomputed only when the
		/// given client data key parses, otherwise the old value stays.
		/// </summary>
		public void InitLevel(int iDungeonId , int iLevel, int iPower , string DungeonBuffInfoClientKey, Creature cboss ){
			this._DungeonID = iDungeonId;
			this._level = iLevel;
			this._power = iPower;
			
			SimpleJSON.JSONNode buffWeightDatas = SimpleJSON.JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(DungeonBuffInfoClientKey));
			if(buffWeightDatas != null)
				_buffLevel = Mathf.CeilToInt(_power / buffWeightDatas[0].AsFloat * buffWeightDatas[1].AsFloat);
			
			this._boss = cboss;
		}

		/// <summary>
		/// Recomputes only the buff level from the given power, using the same formula; the stored
		/// power is left unchanged.
		/// </summary>
		public void ForceUpdateBuffLevel( int power , string DungeonBuffInfoClientKey )
		{
			SimpleJSON.JSONNode buffWeightDatas = SimpleJSON.JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(DungeonBuffInfoClientKey));
			if (buffWeightDatas != null) {
				_buffLevel = Mathf.CeilToInt (power / buffWeightDatas [0].AsFloat * buffWeightDatas [1].AsFloat);
			}
		}


	}
	public class DungeonObject
	{
		int _id;
		AttributeType _attType;
		int _clearLevel;

		List<DungeonLevel> _dungeonLevelList;

		public DungeonObject(DataRow row)
		{
			_id = (int)row["dungeon_id"];
			// Codes other than 1 to 3 leave _attType at its default of 0, which is not a named
			// member.
			switch ((int)row["dungeon_attribute"])
			{
			case 1:	_attType = AttributeType.FIRE;	break;
			case 2:	_attType = AttributeType.FOREST;break;
			case 3:	_attType = AttributeType.WATER;	break;
			}
		}
		public DungeonObject(SimpleJSON.JSONNode json)
		{
			_id = json["dungeon_id"].AsInt;
			// Unlike the row constructor, this also maps 100 to EVENT and creates no level list,
			// so dungeonLevelList stays null until setLevelData runs.
			switch (json["dungeon_attribute"].AsInt)
			{
			case 1:	_attType = AttributeType.FIRE;	break;
			case 2:	_attType = AttributeType.FOREST;break;
			case 3:	_attType = AttributeType.WATER;	break;
			case 100:	_attType = AttributeType.EVENT;	break;
			}
		}


		public void setLevelData(DataRow row)
		{
			if (_dungeonLevelList == null)
			{
				_dungeonLevelList = new List<DungeonLevel>();
			}

			DungeonLevel dLevel = new DungeonLevel(row,this);
			dLevel.m_dungeonLevels = _dungeonLevelList;
			_dungeonLevelList.Add(dLevel);
		}



		#region read only
		public int id
		{
			get
			{
				return _id;
			}
		}


		public AttributeType attType
		{
			get
			{
				return _attType;
			}
		}

		public int clearLevel
		{
			get
			{
				return _clearLevel;
			}
			internal set
			{
				_clearLevel = value;
			}
		}

		public List<DungeonLevel> dungeonLevelList
		{
			get
			{
				return _dungeonLevelList;
			}
		}
		#endregion read only

		public int chargeValue
		{
			get{
				// Gives the chance value of the next level to clear, with the level capped at the
				// level count. clearLevel 2 of 5 gives level 3's value, and clearLevel 5 stays on
				// level 5. The result is 0 when no level has that number.
				int nextClearLevel = this.clearLevel + 1;
				nextClearLevel = Mathf.Min(nextClearLevel, this.dungeonLevelList.Count);
				
				DungeonLevel dungLevel = null;
				for(int iLoop = 0; iLoop < this.dungeonLevelList.Count; ++iLoop)
				{
					if(dungeonLevelList[iLoop].level == nextClearLevel)
					{
						dungLevel = dungeonLevelList[iLoop];
						break;
					}
				}
				
				if(dungLevel != null)
					return dungLevel.chanceValue;
				else
					return 0;		
			}
		}
	}
}
