/*
 * Serves the game's static settings and per-user settings from the local database through getters
 * that load and cache on first use. Each getter checks its cache field for null, or for a MinValue
 * marker, runs one query through the DBManager singleton, turns the rows into model objects and
 * answers from the cache after that. Several caches are built from others, so calls nest: item
 * lists come from getItemInfoData, book and creature lists from getCreatureData, recipes from the
 * item list, and rumble rewards from league and season data. Writes to the user and game key-value
 * tables and to the special-quest new-icon table also update the matching dictionary, so reads
 * stay in step without a reload. Payment prices are kept in a static dictionary that callers fill
 * through setPayData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SimpleJSON;

/// <summary>
/// Singleton data holder. Most caches here are filled once and never cleared, so a database change
/// after the first read shows up only where a method reloads on purpose, such as the mail update
/// methods and the special-quest icon methods.
/// </summary>
public class ClientDataManager : SingleInstance<ClientDataManager>
{
    /// <summary>
    /// Name-to-text cache of INFO_CLIENT, filled by getClientData; the lazy setting properties
    /// below parse their values from it.
    /// </summary>
    Dictionary<string, string> ClientData = null;
    /// <summary>
    /// Name-to-text cache of FLEXIBLE_CLIENT, filled by getFlexibleClientData and kept apart from
    /// ClientData even if names overlap.
    /// </summary>
    Dictionary<string, string> FlexibleClientData = null;
	/// <summary>
	/// Creature definitions keyed by creature number, built by getCreatureData from a join of the
	/// creature, status and flexible-content tables.
	/// </summary>
	Dictionary<int, Creature.CreatureInfoData> CreatureInfoData = null;
	/// <summary>
	/// The five costume caches from here down are built together in one pass of
	/// getCreatureCostumeData: by costume number, every costume, skins only, the first DEFAULT
	/// costume per creature, and every costume per creature.
	/// </summary>
	Dictionary<int, CreatureCostume> CreatureCostumeData = null;
	private List<CreatureCostume> CreatureCostumeList = null;
	private List<CreatureCostume> CreatureSkinCostumeList = null;
	private Dictionary<int, CreatureCostume> CreatureDefaultCostumeData = null;
	private Dictionary<int, List<CreatureCostume>> CreatureTargetCostumeList = null;
    Dictionary<int, Buff.BuffInfoData> BuffInfoData = null;
    Dictionary<int, Equip.EquipInfoData> EquipInfoData = null;
    Dictionary<int, Item.ItemInfoData> ItemInfoData = null;
    Dictionary<int, Recipe.RecipeInfoData> RecipeInfoData = null;
    /// <summary>
    /// Same item definitions as ItemInfoData but in query row order; getItemInfoData fills both at
    /// once, and the type filters below search this list.
    /// </summary>
    List<Item.ItemInfoData> ItemInfoListData = null;

    /// <summary>
    /// Book number to the book's Creature objects; only COMMING_SOON and ENABLE creatures are
    /// added, but a book can end up with an empty list.
    /// </summary>
    Dictionary<int, List<Creature>> CreatureBookData = null;
    List<Creature> CreatureBookListData = null;

    /// <summary>
    /// Gate defence entries keyed by gate_no; getGateDefenceTotalCount fills it and the other gate
    /// methods go through that method.
    /// </summary>
    Dictionary<int, GateDefence.InfoGateDefence> GateDefenceInfoData = null;
    List<GateDefenceReward.InfoGateDefenceReward> GateDefenceRewardInfoData = null;


    Dictionary<int, Giant.GiantInfoData> GiantInfoData = null;
    List<Creature> AllCreatureData = null;
    List<Quest> QuestData = null;


    /// <summary>
    /// Stage main number to stage level to the stages at that level, filled by getStageData.
    /// </summary>
    Dictionary<int, Dictionary<int, List<Stage>>> StageData = null;
    Dictionary<int, Dungeon.DungeonInfoData> DungeonData = null;

    Dictionary<string, TutorialManager.TutorialInfoData> TutorialInfoData = null;

	/// <summary>
	/// Parsed once from the StageClearAllStarReward setting, read as a JSON array of which only
	/// element 1 is kept; for example, text holding a two-element array returns its second value.
	/// int.MinValue in the backing field means "not read yet", so the parse runs again on the next
	/// read if the stored value is ever that number.
	/// </summary>
	public int StageAllClearStarReward
	{
		get
		{
			if(_StageAllClearStarReward == int.MinValue)
			{
                SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(this.getClientData("StageClearAllStarReward"));
                _StageAllClearStarReward = json[1].AsInt; 
			}
			return _StageAllClearStarReward;
		}
	}
	int _StageAllClearStarReward = int.MinValue;

	float _PvpBonusDef = float.MinValue;

    /// <summary>
    /// Parsed with float.Parse, which uses the current culture's number format; if it throws, the
    /// MinValue marker stays and the next read tries again.
    /// </summary>
    public float ProvokeDamageReduceRate
    {
        get
        {
            if(_ProvokeDamageReduceRate == float.MinValue)
            {
                _ProvokeDamageReduceRate = float.Parse(this.getClientData("ProvokeDamageReduceRate"));
            }
            return _ProvokeDamageReduceRate;
        }
    }
    float _ProvokeDamageReduceRate = float.MinValue;

    /// <summary>
    /// Returns the same two-element array on every read. The first element still holding
    /// float.MinValue is the "not loaded" test. When parsing yields a null node, both elements keep
    /// MinValue and the next read retries; otherwise elements 0 and 1 of the JSON array are copied
    /// in.
    /// </summary>
    public float[] BlockResistCalData
    {
        get
        {
            if(_BlockResistCalData[0] == float.MinValue)
            {
                SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(this.getClientData("BlockResistCalData"));
                if (json != null)
                {
                    _BlockResistCalData[0] = json[0].AsFloat;
                    _BlockResistCalData[1] = json[1].AsFloat;
                }
            }
            return _BlockResistCalData;
        }
    }
    float[] _BlockResistCalData = new float[] { float.MinValue, float.MinValue };

    /// <summary>
    /// Read once from the StageRepeatMaxCount setting with int.Parse; the int.MinValue marker makes
    /// later reads skip the parse.
    /// </summary>
    public int StageRepeatMaxCount
    {
        get
        {
            if(_StageRepeatMaxCount == int.MinValue)
            {
                _StageRepeatMaxCount = int.Parse(this.getClientData("StageRepeatMaxCount"));
            }
            return _StageRepeatMaxCount;
        }
    }
    int _StageRepeatMaxCount = int.MinValue;


    /// <summary>
    /// Beginner quests in quest_beginer_no order, each tied to its target quest, built by
    /// getQuestBeginerList.
    /// </summary>
    List<QuestBeginer> BeginerQuestList = null;

    /// <summary>
    /// Content key to open flag from FLEXIBLE_CONTENT_OPEN; a key missing here counts as closed in
    /// IsContentOpen.
    /// </summary>
    Dictionary<string, bool> FlexibleContentOpenDic = null;


    /// <summary>
    /// Item number to limit_count taken from every INFO_CURRENCY_SHOP row, with no filter on the
    /// flexible enable flag that ShopList applies.
    /// </summary>
    Dictionary<int, int> CurrencyShopItemLimitData = null;

    Dictionary<int, Item> AttendRewardData = null;



    /// <summary>
    /// Item number to a small map with the keys item_no, base_count and bonus_count, filled by
    /// getShopItemBonusData.
    /// </summary>
    Dictionary<int, Dictionary<string, int>> InfoShopItemBonusData = null;


    /// <summary>
    /// Every special quest received through setInfoSpecialQuest. Entries are updated in place and
    /// never removed here, and ValidInfoSpecialQuestList filters them by date on each read.
    /// </summary>
    List<SpecialQuest> _InfoSpecialQuestList = null;
    /// <summary>
    /// Builds a new list on every read. A quest is kept only when its startDate is strictly earlier
    /// than GameManager.NowDate, NowDate is strictly earlier than its endDate, and isEnable is set,
    /// so a quest whose start equals the current time stays out until the clock passes it.
    /// </summary>
    public List<SpecialQuest> ValidInfoSpecialQuestList
    {
        get
        {
            if(_InfoSpecialQuestList == null)
            {
                _InfoSpecialQuestList = new List<SpecialQuest>();
            }
            List<SpecialQuest> validQuestList = new List<SpecialQuest>();
            System.DateTime nowDate = SingleInstance<GameManager>.Instance.NowDate;
            for(int i = 0;i < _InfoSpecialQuestList.Count;i++)
            {
                // DateTime.CompareTo gives -1 when the left side is earlier; with start 10:00, now
                // 12:00 and end 18:00 both tests give -1 and the quest is added.
                if (_InfoSpecialQuestList[i].startDate.CompareTo(nowDate) == -1 &&
                    nowDate.CompareTo(_InfoSpecialQuestList[i].endDate) == -1 &&
                    _InfoSpecialQuestList[i].isEnable)
                {
                    validQuestList.Add(_InfoSpecialQuestList[i]);
                }
            }
            return validQuestList;
        }
    }
    /// <summary>
    /// Quest number to the last time its new icon was recorded in INFO_USER_SPECIAL_QUEST_NEWICON.
    /// It stays null until setInfoSpecialQuest first runs, so this getter can return null before
    /// then.
    /// </summary>
    Dictionary<int, System.DateTime> _UserSpecialQuestNewIconDateDic = null;
    public Dictionary<int, System.DateTime> UserSpecialQuestNewIconDateDic
    {
        get{return _UserSpecialQuestNewIconDateDic;}
    }
    /// <summary>
    /// Quest number to its new_todo column from the same table; also null until setInfoSpecialQuest
    /// runs, and updateSpecialQuestNewTodo needs it set.
    /// </summary>
    Dictionary<int, int> _UserSpecialQuestNewTodoDic = null;
    public Dictionary<int, int> UserSpecialQuestNewTodoDic
    {
        get { return _UserSpecialQuestNewTodoDic; }
    }
    /// <summary>
    /// Last-updated text from the server's special-quest payload. Before any payload the getter
    /// stores and returns a fixed earliest timestamp string, so callers never get null.
    /// </summary>
    string _InfoSpecialQuestListLastUpdated = null;
    public string InfoSpecialQuestListLastUpdated
    {
        get
        {
            if(_InfoSpecialQuestListLastUpdated == null)
            {
                _InfoSpecialQuestListLastUpdated = "1970-01-01 00:00:00";
            }
            return _InfoSpecialQuestListLastUpdated;
        }
    }


    /// <summary>
    /// One sort filter per System.Type key, created on demand by getCreatureSortFilter or replaced
    /// by setCreatureSortFilter.
    /// </summary>
    Dictionary<System.Type, CreatureSortFilter> _CreatureSortFilterDic = null;
    
    /// <summary>
    /// Parsed from the DungeonLimitTimer setting on first read. The setter can replace it, and
    /// setting null makes the next read parse the setting again.
    /// </summary>
    SimpleJSON.JSONNode m_DungeonLimitTime = null;
    public SimpleJSON.JSONNode DungeonLimitTimeData
    {
        get
        {
            if (m_DungeonLimitTime == null)
            {
                m_DungeonLimitTime = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("DungeonLimitTimer"));
            }
            return m_DungeonLimitTime;
        }
        set
        {
            m_DungeonLimitTime = value;
        }
    }
	

    /// <summary>
    /// getItemInfoData(0) is called only to make sure the item tables are loaded; its return value
    /// is discarded and the shared list is returned, not a copy.
    /// </summary>
    public List<Item.ItemInfoData> getItemInfoList()
    {
        getItemInfoData(0);
        return ItemInfoListData;
    }

    /// <summary>
    /// FindAll returns a new list of the matching item definitions in row order; an empty list
    /// means no item has that type.
    /// </summary>
    public List<Item.ItemInfoData> getItemListWithType(Item.ENUM_ITEM_TYPE Type)
    {
        return getItemInfoList().FindAll(target => target.ItemType.Equals(Type));
    }

    ResourceShop ResourceShopData = null;
    /// <summary>
    /// Built once from currency-shop rows. The left join with the WHERE clause keeps an item whose
    /// flexible row has enabled = 1 and also an item with no flexible row at all, whose enabled
    /// reads as null.
    /// </summary>
    public ResourceShop ShopList
    {
        get
        {
            if (ResourceShopData == null)
            {
                ResourceShopData = new ResourceShop();

                DataTable shopItemData = SingleInstance<DBManager>.Instance.ExecuteQuery("select a.* from INFO_CURRENCY_SHOP as a left join FLEXIBLE_CURRENCY_SHOP as b on a.item_no = b.item_no  where b.enabled = 1 or enabled is null");

                for (int i = 0; i < shopItemData.Rows.Count; i++)
                {
                    // makeItem builds an item from its number; anything that is not an
                    // Item_ShopResource is skipped and never reaches the shop.
                    Item_ShopResource shop = SingleInstance<GameManager>.Instance.makeItem((int)shopItemData.Rows[i]["item_no"]) as Item_ShopResource;
                    if(shop == null)
                        continue;
                    // Every item placed in this shop gets ShopNo 1 before it is filed under its
                    // currency_type text.
                    shop.ShopNo = 1;
                    ResourceShopData.setItem(shop, (string)shopItemData.Rows[i]["currency_type"]);
                }
            }
            return ResourceShopData;
        }
    }




    /// <summary>
    /// Active quests only (quest_active above zero), in ascending quest_no order;
    /// getQuestBeginerList searches this list.
    /// </summary>
    public List<Quest> QuestList
    {
        get
        {
            if (QuestData == null)
            {
                QuestData = new List<Quest>();

                StringBuilder sb = CommonNew.StrBuilder1;
                sb.AppendFormat("select * from INFO_QUEST where quest_active > 0 order by quest_no asc");

                DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Quest NewData = new Quest(dt.Rows[i]);
                    QuestData.Add(NewData);
                }
            }

            return QuestData;
        }
    }

    RecycleShop RecycleShopData = null;

    /// <summary>
    /// Built once from every INFO_RECYCLE_SHOP row; a row is kept only when
    /// RecycleShopItem.UpdateItem accepts it and returns true.
    /// </summary>
    public RecycleShop RecycleShopList
    {
        get
        {
            if (RecycleShopData == null)
            {
                RecycleShopData = new RecycleShop();

                StringBuilder sb = CommonNew.StrBuilder1;
                sb.AppendFormat("select * from INFO_RECYCLE_SHOP");

                DataTable shopItemData = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());

                for (int i = 0; i < shopItemData.Rows.Count; i++)
                {
                    RecycleShopItem recycleitem = new RecycleShopItem();
                    if(recycleitem.UpdateItem(shopItemData.Rows[i]))
                        RecycleShopData.RecycleShopList.Add(recycleitem);
                }
            }
            return RecycleShopData;
        }
    }

    Item _CreatureExtendItem = null;
    /// <summary>
    /// Takes the first CREATURE_EXTEND item definition in row order and caches the Item that
    /// GameManager builds from its number; later reads return that same object.
    /// </summary>
    public Item CreatureExtendItem
    {
        get
        {
            if (_CreatureExtendItem == null)
            {
                this.getItemInfoData(0);

                List<Item.ItemInfoData> itemDatas = getItemListWithType(Item.ENUM_ITEM_TYPE.CREATURE_EXTEND);
                Item.ItemInfoData itemData = null;

                if (itemDatas.Count >0 )
                    itemData = itemDatas[0];

                _CreatureExtendItem = SingleInstance<GameManager>.Instance.makeItem(itemData.ItemNo);
            }
            return _CreatureExtendItem;
        }
    }

    Item _EquipExtendItem = null;
    /// <summary>
    /// Same pattern as CreatureExtendItem for the first EQUIP_EXTEND item definition.
    /// </summary>
    public Item EquipExtendItem
    {
        get
        {
            if (_EquipExtendItem == null)
            {
                this.getItemInfoData(0);

                List<Item.ItemInfoData> itemDatas = getItemListWithType(Item.ENUM_ITEM_TYPE.EQUIP_EXTEND);
                Item.ItemInfoData itemData = null;

                if (itemDatas.Count > 0)
                    itemData = itemDatas[0];

                _EquipExtendItem = SingleInstance<GameManager>.Instance.makeItem(itemData.ItemNo);
            }
            return _EquipExtendItem;
        }
    }


    PremiumMonthlyPayment _PremiumMonthlyPayment = null;
    /// <summary>
    /// Same pattern for the first PREMIUM_MONTHLY_PAYMENT item definition.
    /// </summary>
    public PremiumMonthlyPayment PremiumMonthlyPayment
    {
        get
        {
            if (_PremiumMonthlyPayment == null)
            {
                this.getItemInfoData(0);

                List<Item.ItemInfoData> itemDatas = getItemListWithType(Item.ENUM_ITEM_TYPE.PREMIUM_MONTHLY_PAYMENT);
                Item.ItemInfoData itemData = null;

                if (itemDatas.Count > 0)
                    itemData = itemDatas[0];

                // If makeItem returns something that is not a PremiumMonthlyPayment, the cast
                // stores null and the next read builds it again.
                _PremiumMonthlyPayment = SingleInstance<GameManager>.Instance.makeItem(itemData.ItemNo) as PremiumMonthlyPayment;
            }
            return _PremiumMonthlyPayment;
        }
    }

    /// <summary>
    /// Doubles every single quote so the value stays inside the quoted SQL literal, e.g. it's
    /// becomes it''s. A null value passes through as null, which AppendFormat writes as empty text.
    /// </summary>
    private static string EscapeSql(string value)
    {
        if (value == null)
            return null;
        return value.Replace("'", "''");
    }

    /// <summary>
    /// getUserClientData(null) makes sure the cache is loaded before the write, so the dictionary
    /// update below cannot be overwritten later by a first load. "insert or replace" keeps at most
    /// one row per key, and the dictionary is updated the same way.
    /// </summary>
    public void setUserClientData(string key, string data)
    {
        getUserClientData(null);

        StringBuilder sb = CommonNew.StrBuilder;
        sb.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", EscapeSql(key), EscapeSql(data));

        SingleInstance<DBManager>.Instance.ExecuteNonQuery(sb.ToString());

        if (UserClientData.ContainsKey(key))
            UserClientData[key] = data;
        else
            UserClientData.Add(key, data);
    }

    Dictionary<string, string> UserClientData = null;
    /// <summary>
    /// The first call loads every INFO_USER_CLIENT row into the cache; a repeated info_name would
    /// make Dictionary.Add throw. A null or empty name, or one not present, returns null, which is
    /// why other methods call it with null just to load.
    /// </summary>
    public string getUserClientData(string name)
    {
        //info_name TEXT PRIMARY KEY, info_data TEXT
        if (UserClientData == null)
        {
            UserClientData = new Dictionary<string, string>();

            StringBuilder sb = CommonNew.StrBuilder1;
            DataTable UserClientDataTable = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_USER_CLIENT");

            for (int i = 0; i < UserClientDataTable.Rows.Count; i++)
            {
                DataRow dr = UserClientDataTable.Rows[i];
                string info_data = (string)dr["info_data"];
                string info_name = (string)dr["info_name"];
                UserClientData.Add(info_name, info_data);
            }
        }

        if ((!string.IsNullOrEmpty(name)) && (UserClientData.ContainsKey(name)))
            return UserClientData[name];

        return null;
    }
    

    /// <summary>
    /// The delete runs only when the key is in the loaded cache; otherwise nothing is sent to the
    /// database. Table and cache are changed together.
    /// </summary>
    public void RemoveUserClientData(string key)
    {
        getUserClientData(null);
        if (UserClientData.ContainsKey(key))
        {
            StringBuilder sb = CommonNew.StrBuilder;
            sb.AppendFormat("delete from INFO_USER_CLIENT where info_name = '{0}'", EscapeSql(key));
            SingleInstance<DBManager>.Instance.ExecuteNonQuery(sb.ToString());
            UserClientData.Remove(key);
        }
    }

    Dictionary<string, string> GameClientData = null;
    /// <summary>
    /// Same flow as setUserClientData, but the game-level table is written through DBManager's
    /// MainDatabase with ExecuteScript, not through DBManager's own ExecuteNonQuery.
    /// </summary>
    public void setGameClientData(string key, string data)
    {
        getGameClientData(null);

        StringBuilder sb = CommonNew.StrBuilder;

        sb.AppendFormat("insert or replace into INFO_GAME_CLIENT values('{0}', '{1}')", EscapeSql(key), EscapeSql(data));
        SingleInstance<DBManager>.Instance.MainDatabase.ExecuteScript(sb.ToString());

        if (GameClientData.ContainsKey(key))
            GameClientData[key] = data;
        else
            GameClientData.Add(key, data);
    }

    /// <summary>
    /// Loads INFO_GAME_CLIENT through MainDatabase on first use. As with the user table, a null,
    /// empty or unknown name returns null.
    /// </summary>
    public string getGameClientData(string name)
    {
        //info_name TEXT PRIMARY KEY, info_data TEXT

        if (GameClientData == null)
        {
            GameClientData = new Dictionary<string, string>();

            StringBuilder sb = CommonNew.StrBuilder1;

            DataTable GameClientDataTable = SingleInstance<DBManager>.Instance.MainDatabase.ExecuteQuery("select * from INFO_GAME_CLIENT");
            
            for (int i = 0; i < GameClientDataTable.Rows.Count; i++)
            {
                DataRow dr = GameClientDataTable.Rows[i];
                string info_data = (string)dr["info_data"];
                string info_name = (string)dr["info_name"];
                GameClientData.Add(info_name, info_data);
            }
        }

        if((!string.IsNullOrEmpty(name)) && (GameClientData.ContainsKey(name)))
            return GameClientData[name];

        return null;
    }

    /// <summary>
    /// Unlike the user and game getters, a missing name returns string.Empty, not null. A null name
    /// reaches Dictionary.ContainsKey and throws ArgumentNullException.
    /// </summary>
    public string getClientData(string name)
    {
        //INFO_CLIENT	info_name TEXT PRIMARY KEY NOT NULL, info_data TEXT

        if (ClientData == null)
        {
            ClientData = new Dictionary<string, string>();

            StringBuilder sb = CommonNew.StrBuilder1;
            sb.AppendFormat("select info_name, info_data from INFO_CLIENT");

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());

            // A null table or no rows leaves the cache empty but non-null, so the load is not
            // tried again and every later lookup returns the empty string.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ClientData.Add((string)dt[i]["info_name"], (string)dt[i]["info_data"]);
                }
            }
        }

        if (ClientData.ContainsKey(name))
            return ClientData[name];

        return string.Empty;
    }


    /// <summary>
    /// Same pattern as getClientData over FLEXIBLE_CLIENT, with string.Empty for names not present.
    /// </summary>
    public string getFlexibleClientData(string name)
    {
        if (FlexibleClientData == null)
        {
            FlexibleClientData = new Dictionary<string, string>();
            StringBuilder sb = CommonNew.StrBuilder1;
            sb.AppendFormat("select info_name, info_data from FLEXIBLE_CLIENT");

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FlexibleClientData.Add((string)dt[i]["info_name"], (string)dt[i]["info_data"]);
                }
            }
        }

        if (FlexibleClientData.ContainsKey(name))
            return FlexibleClientData[name];

        return string.Empty;
    }

    /// <summary>
    /// The first call builds all five costume caches from enabled INFO_CREATURE_COSTUME rows plus
    /// the active rows of the flexible skin table; later calls only look up. It returns null for an
    /// unknown costume number, and the accessors below pass 0 just to trigger the load.
    /// </summary>
    public CreatureCostume getCreatureCostumeData(int CostumeNo)
    {
        if (CreatureCostumeData == null)
        {
            CreatureCostumeData = new Dictionary<int, CreatureCostume>();
            CreatureCostumeList = new List<CreatureCostume>();
            CreatureDefaultCostumeData = new Dictionary<int, CreatureCostume>();
            CreatureTargetCostumeList = new Dictionary<int, List<CreatureCostume>>();
            CreatureSkinCostumeList = new List<CreatureCostume>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_CREATURE_COSTUME where enabled = 1");

            DataTable skinDt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from FLEXIBLE_CONTENT_CREATURE_COSTUME where active = 1");

            // Costume number to the end of its "new" period, taken from the flexible skin table.
            Dictionary<int, System.DateTime> skinDatas = new Dictionary<int, System.DateTime>();

            for (int i = 0; i < skinDt.Rows.Count; i++)
            {
                int costumeNo = (int)skinDt[i]["costume_no"];
                System.DateTime endNewDt = SingleInstance<GameManager>.Instance.ConvertToDateTime((string)skinDt[i]["end_new_date"]);
                // Only the first active flexible row for a costume counts; later rows with the
                // same costume_no are skipped.
                if(skinDatas.ContainsKey(costumeNo))
                    continue;

                skinDatas.Add(costumeNo, endNewDt);
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CreatureCostume NewData = new CreatureCostume(dt.Rows[i]);
                // A SKIN costume with no active flexible row is left out of every costume cache,
                // not only the skin list; a kept skin gets its EndNewDate from that row.
                if(NewData.CostumeType == CreatureCostume.ENUM_COSTUME_TYPE.SKIN)
                {
                    if(!skinDatas.ContainsKey(NewData.CostumeNo))
                        continue;

                    NewData.EndNewDate = skinDatas[NewData.CostumeNo];
                }

                // A repeated costume number among enabled rows would make Dictionary.Add throw.
                CreatureCostumeData.Add(NewData.CostumeNo, NewData);

                CreatureCostumeList.Add(NewData);
                // Only the first DEFAULT costume met per creature becomes its default; later
                // DEFAULT rows for that creature appear only in the lists.
                if ((int)NewData.CostumeType == (int)CreatureCostume.ENUM_COSTUME_TYPE.DEFAULT)
                {
                    if (!CreatureDefaultCostumeData.ContainsKey(NewData.CreatureNo))
                        CreatureDefaultCostumeData.Add(NewData.CreatureNo, NewData);
                }
                // Every creature with at least one kept costume gets a list, so
                // getCreatureTargetCostumeList returns null only for creatures with none.
                if (!CreatureTargetCostumeList.ContainsKey(NewData.CreatureNo))
                {
                    CreatureTargetCostumeList.Add(NewData.CreatureNo, new List<CreatureCostume>());
                }
                if (NewData.CostumeType == CreatureCostume.ENUM_COSTUME_TYPE.SKIN)
                {
                    CreatureSkinCostumeList.Add(NewData);
                }
                CreatureTargetCostumeList[NewData.CreatureNo].Add(NewData);

            }
        }

        if (CreatureCostumeData.ContainsKey(CostumeNo))
            return CreatureCostumeData[CostumeNo];

        return null;
    }

	/// <summary>
	/// Each accessor here triggers the shared load when its own cache is still null; since the load
	/// fills all five together, any one of them is enough.
	/// </summary>
	public List<CreatureCostume> getCreatureSkinCostumeList()
	{
		if(CreatureSkinCostumeList == null)
			getCreatureCostumeData(0);
		
		return CreatureSkinCostumeList;
	}

	public List<CreatureCostume> getCreatureAllCostumeList()
	{
		if(CreatureCostumeList == null)
			getCreatureCostumeData(0);

		return CreatureCostumeList;
	}

	public List<CreatureCostume> getCreatureTargetCostumeList(int CreatureNo)
	{
		if(CreatureTargetCostumeList == null)
			getCreatureCostumeData(0);

		if(CreatureTargetCostumeList.ContainsKey(CreatureNo))
			return CreatureTargetCostumeList[CreatureNo];

		return null;
	}

	/// <summary>
	/// Returns the first DEFAULT costume of the creature, or null when it has none.
	/// </summary>
	public CreatureCostume getCreatureDefaultCostumeData(int CreatureNo)
	{
		if(CreatureDefaultCostumeData == null)
			getCreatureCostumeData(0);

		if(CreatureDefaultCostumeData.ContainsKey(CreatureNo))
			return CreatureDefaultCostumeData[CreatureNo];
		return null;
	}

    /// <summary>
    /// The first call builds every creature definition in one query and later calls are lookups; an
    /// unknown number returns null. Passing 0 is the usual way to force the load. For each row the
    /// method fills info fields, rate stats and JSON-driven action stats, then builds skill,
    /// action, passive and combi objects from the status JSON.
    /// </summary>
    public Creature.CreatureInfoData getCreatureData(int creature_no)
    {
        if (CreatureInfoData == null)
		    { CreatureInfoData = new Dictionary<int, Creature.CreatureInfoData>(); 
            // The inner joins drop any creature missing a status row or a
            // FLEXIBLE_CONTENT_CREATURE row, so such creatures are absent and getCreatureData
            // returns null for them.
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(
                CommonNew.StrBuilder.AppendFormat("select A.*,B.*,C.creature_enable, C.enable_start, C.enable_end " +
                                                   "from INFO_CREATURE a inner join INFO_CREATURE_STATUS b " +
                                                   "on a.creature_no = b.creature_no inner join FLEXIBLE_CONTENT_CREATURE as c " +
                                                   "on a.creature_no = c.creature_no").ToString());
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Creature.CreatureInfoData GData = new Creature.CreatureInfoData(false);
                    #region info
                    GData.Info.CharNo = (int)dt[i]["creature_no"];
                    //크리쳐 타입이 다르면 밀리로 돌림
                    if (System.Enum.IsDefined(typeof(ENUM_CREATURE_TYPE), (int)dt[i]["creature_type"]))
                    { GData.Info.CharType = (ENUM_CREATURE_TYPE)(int)dt[i]["creature_type"]; }
                    else
                    { GData.Info.CharType = ENUM_CREATURE_TYPE.MILLE_DEALER; }
                    string CreatureNo;
                    CreatureNo = GData.Info.CharNo.ToString();
                    GData.Info.CharName = SingleInstance<StringManager>.Instance.getCreatureNameString(CreatureNo);
                    GData.Info.CharTitle = SingleInstance<StringManager>.Instance.getCreatureTitleString(CreatureNo);
                    // Full name is title, a space, then name; an empty title still leaves the
                    // leading space.
                    GData.Info.CharFullName = CommonNew.StrBuilder.AppendFormat("{0} {1}", GData.Info.CharTitle, GData.Info.CharName).ToString();

                    GData.Info.CharBookNo = (int)dt[i]["creature_book"];

                    string CharVoiceActor = SingleInstance<StringManager>.Instance.getCreatureVoiceActorString(CreatureNo);
                    // An empty or null voice-actor string gives CharVoiceActor null; otherwise it
                    // is prefixed, e.g. a value X becomes "CV:X".
                    GData.Info.CharVoiceActor = string.IsNullOrEmpty(CharVoiceActor) ? null : CommonNew.StrBuilder.AppendFormat("CV:{0}", CharVoiceActor).ToString();

                    // Atlas names follow the creature number, e.g. creature 1005 gives
                    // "Creature_Thum_1005_Atlas", "StageThum_1005_Atlas" and
                    // "IllustBattle_1005_Atlas".
                    GData.Info.CharThumAtlas = CommonNew.StrBuilder.AppendFormat("Creature_Thum_{0}_Atlas", GData.Info.CharNo).ToString();
                    GData.Info.CharStageThumAtlas = CommonNew.StrBuilder.AppendFormat("StageThum_{0}_Atlas", GData.Info.CharNo).ToString();
                    GData.Info.CharBattleIllustAtlas = CommonNew.StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", GData.Info.CharNo).ToString();

                    GData.Info.CharRarity = (int)dt[i]["creature_rarity"];

                    GData.Info.CharComment = SingleInstance<StringManager>.Instance.getCreatureCommentString(CreatureNo);
				    
                    GData.Info.CharStory = SingleInstance<StringManager>.Instance.getCreatureStoryString(CreatureNo);

                    // 초월 가능 횟수
                    GData.Info.CharTransRate = (int)dt[i]["creature_transmission_rate"];
                    GData.Info.ScriptNo = (int)dt[i]["script_no"];

                    // An attribute value not defined in ENUM_CREATURE_ATTRIBUTE falls back to
                    // FIRE, as an undefined creature type falls back to MILLE_DEALER above.
                    int attribute = (int)dt[i]["creature_attribute"];
                    Creature.ENUM_CREATURE_ATTRIBUTE nowAttribute = Creature.ENUM_CREATURE_ATTRIBUTE.FIRE;
                    if (System.Enum.IsDefined(typeof(Creature.ENUM_CREATURE_ATTRIBUTE), attribute))
                        nowAttribute = (Creature.ENUM_CREATURE_ATTRIBUTE)attribute;

                    GData.Info.CharAttribute = nowAttribute;
                    //크리쳐 stage 없음 관련
                    GData.Info.StageNoPrevent = (int)dt[i]["creature_stage_prevent"];

                    // creature_enable is cast straight to ENUM_ENABLE_TYPE with no IsDefined
                    // check, unlike type and attribute.
                    GData.Info.EnableType = (CharInfoStruct.ENUM_ENABLE_TYPE)(int)dt[i]["creature_enable"];
                    GData.Info.EnableStart = SingleInstance<GameManager>.Instance.ConvertToDateTime((string)dt[i]["enable_start"]);
                    GData.Info.EnableEnd = SingleInstance<GameManager>.Instance.ConvertToDateTime((string)dt[i]["enable_end"]);

                    // The transmission column is read as a JSON array of integers, and only values
                    // defined in ENUM_TRANSMISSION_TYPE enter EnableTransmissionList.
                    SimpleJSON.JSONNode transmissionData = SimpleJSON.JSON.Parse((string)dt[i]["creature_transmission_data"]);
                    for (int ii = 0; ii < transmissionData.Count; ii++)
                    {
                        if(System.Enum.IsDefined(typeof(Creature.Transmission.ENUM_TRANSMISSION_TYPE), transmissionData[ii].AsInt))
                            GData.Info.EnableTransmissionList.Add((Creature.Transmission.ENUM_TRANSMISSION_TYPE)transmissionData[ii].AsInt);
                    }

					#endregion info
                    #region chage_stat
                    GData.ChangeStatus.Power = (int)dt[i]["creature_power"];
                    GData.ChangeStatus.fAtt = (float)dt[i]["creature_att_rate"];
                    GData.ChangeStatus.fDef = (float)dt[i]["creature_def_rate"];
                    GData.ChangeStatus.fHp = (float)dt[i]["creature_hp_rate"];

                    #endregion chage_stat

                    // Critical and block rates come from integer columns and are stored in the
                    // float status fields.
                    GData.Status.fCriRate = (int)dt[i]["creature_critical_rate"];
                    GData.Status.fBlockRate = (int)dt[i]["creature_block_rate"];
                    SimpleJSON.JSONNode InfoNode = SimpleJSON.JSON.Parse((string)dt[i]["creature_info_json"]);
                    #region JSON Apply
                    // SetJsonData runs first on the parsed node; the skill loop below then reads
                    // Status.statusInfoJson, while CreatureInfoJsonParse works on the node parsed
                    // here.
                    GData.Status.SetJsonData(InfoNode);
                    #endregion
                    #region stat_info
                    if (InfoNode != null)
                    { CreatureInfoJsonParse(GData, InfoNode); }
                    #endregion stat_info
                    #region make_creature_skill
                    // Each top-level key of the status JSON is tested in order: "info" builds the
                    // sub-info, then a key containing "skill", "action", "passive" or "combi"
                    // builds the matching object. Because the tests use Contains and an else-if
                    // chain, a key holding more than one of these words goes to the first match.
                    SimpleJSON.JSONNode skillInfoNode = GData.Status.statusInfoJson;
                    int combiCount = 0;
                    for (int i2 = 0; i2 < skillInfoNode.Count; i2++)
                    {
                        string JsonKey = skillInfoNode[i2].Key;
                        if (skillInfoNode[i2].Key == "info")
                        {
                            // 전용 정보 정제
                            GData.creatureSubInfo = new CreatureSubInfo(skillInfoNode[i2]);
                        }
                        // 고유 스킬 정제
                        if (skillInfoNode[i2].Key.Contains("skill"))
                        {
                            // Only one CreatureSkill is kept per creature; if several keys contain
                            // "skill", the last one processed replaces the earlier ones. Its name,
                            // comment and headline strings are looked up by creature number alone.
                            CreatureSkill SkillInfo = new CreatureSkill();
                            SkillInfo.Image = skillInfoNode[i2]["skill_type"].AsInt.ToString();
                            SkillInfo.SkillAtlas = CommonNew.StrBuilder.AppendFormat("Skill_{0}_Atlas", SkillInfo.Image).ToString();
                            SkillInfo.Name = SingleInstance<StringManager>.Instance.getCreatureSkillNameString(CreatureNo);
                            SkillInfo.OriginComment = SingleInstance<StringManager>.Instance.getCreatureSkillCommentString(CreatureNo);
                            SkillInfo.SkillHeadText = SingleInstance<StringManager>.Instance.getCreatureSkillHeadLineString(GData.Info.CharNo.ToString());
                            SkillInfo.JsonKey = JsonKey;
                            SkillInfo.StatusJson = GData.Status.statusInfoJson;
                            SkillInfo.Level = 0;
                            SkillInfo.Init(skillInfoNode[i2]);
                            GData.Skill = SkillInfo;
                        }
                        else if (skillInfoNode[i2].Key.Contains("action"))
                        {
                            CreatureAction NewAction = new CreatureAction();
                            // The action number is the text after "action", e.g. "action3" gives 3
                            // and the string key "1005-3" for creature 1005. A key such as
                            // "action" with no number makes int.Parse throw.
                            int ActionKind = int.Parse(JsonKey.Remove(0, "action".Length));
                            NewAction.ActionKind = ActionKind;
                            NewAction.Image = skillInfoNode[i2]["action_type"].AsInt.ToString();
                            NewAction.SkillAtlas = CommonNew.StrBuilder.AppendFormat("Skill_{0}_Atlas", NewAction.Image).ToString();
                            string actionStr = CommonNew.StrBuilder.AppendFormat("{0}-{1}", GData.Info.CharNo, NewAction.ActionKind).ToString();
                            NewAction.Name = SingleInstance<StringManager>.Instance.getCreatureActionNameString(actionStr);
                            NewAction.OriginComment = SingleInstance<StringManager>.Instance.getCreatureActionCommentString(actionStr);
                            NewAction.ActionInterfaceText = string.Empty;
                            NewAction.ActionHeadText = SingleInstance<StringManager>.Instance.getCreatureActionHeadLineString(actionStr);
                            NewAction.StatusJson = GData.Status.statusInfoJson;
                            NewAction.JsonKey = JsonKey;
                            NewAction.Level = 0;
                            NewAction.Init(skillInfoNode[i2]);
                            GData.Action.Add(NewAction);
                        }
                        else if (skillInfoNode[i2].Key.Contains("passive"))
                        {
                            // Giant creatures get PASSIVE_GIANT_MINIMI instead of plain PASSIVE
                            // for every passive key.
                            Skill.ENUM_SKILL_TYPE passiveType = Skill.ENUM_SKILL_TYPE.PASSIVE;
                            if (GData.Info.CharType == ENUM_CREATURE_TYPE.GIANT)
                            { passiveType = Skill.ENUM_SKILL_TYPE.PASSIVE_GIANT_MINIMI; }
                            GData.Passive.Add(CreatePassiveInfo(GData.Info.CharNo, skillInfoNode, JsonKey, passiveType));
                        }
                        else if (skillInfoNode[i2].Key.Contains("combi"))
                        {
                            // Combis are numbered in the order met: the first becomes
                            // PASSIVE_COMBI1, the second PASSIVE_COMBI2, and any further ones
                            // PASSIVE_COMBI1 again, because only a count of exactly 1 selects
                            // COMBI2.
                            Skill.ENUM_SKILL_TYPE passiveType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1;
                            if (combiCount == 1)
                                passiveType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2;

                            GData.Combi.Add(CreateCombiInfo(GData.Info.CharNo, GData.Status.statusInfoJson, JsonKey, passiveType));
                            combiCount++;
                        }
                    }
                    #endregion
                    // Keyed by CharNo; two rows with the same creature number would make
                    // Dictionary.Add throw.
                    CreatureInfoData.Add(GData.Info.CharNo, GData);
                }
		    }
		}

		if (CreatureInfoData.ContainsKey(creature_no)) return CreatureInfoData[creature_no];
        return null;
    }

    public Skill MakeSkillFromJson(SimpleJSON.JSONNode _json)
    {
        Skill tempSkill = null;

        return tempSkill;
    }

    /// <summary>
    /// Builds a passive from the object at jsonInfo[jsonKey], reading each part through the helpers
    /// below with their defaults. The display name and comment come from the string key
    /// "{creature}-1", e.g. "1005-1" for creature 1005, whatever number the passive key carries.
    /// </summary>
    public CreaturePassive CreatePassiveInfo(int CreatureNo, SimpleJSON.JSONNode jsonInfo, string jsonKey, Skill.ENUM_SKILL_TYPE passiveType)
    {
        EtcOption option = GetPassiveOption(jsonInfo, jsonKey);
        Passive.ENUM_PASSIVE_MODE mode = GetPassiveMode(jsonInfo, jsonKey);
        Passive.ENUM_PASSIVE_TRIGGER trigger = GetPassiveTrigger(jsonInfo, jsonKey);
        float value = GetPassiveValue(jsonInfo, jsonKey);
        int count = GetPassiveCount(jsonInfo, jsonKey);
        float cooldown = GetPassiveCooldown(jsonInfo, jsonKey);
        int enableRarity = 0;
        // enable_rarity is optional and stays 0 when absent; a value above 0 also adds a line to
        // the comment.
        if (jsonInfo[jsonKey]["enable_rarity"] != null)
        {
            enableRarity = jsonInfo[jsonKey]["enable_rarity"].AsInt;
        }
        int passiveImageNo = jsonInfo[jsonKey]["passive_type"].AsInt;

        // The text after "passive" must be an integer, e.g. "passive2" gives 2; "passive" alone
        // makes int.Parse throw.
        string AbilityNoStr = jsonKey.Remove(0, "passive".Length);
        int AbilityNo = int.Parse(AbilityNoStr);

        string passiveStr = CommonNew.StrBuilder.AppendFormat("{0}-1", CreatureNo).ToString();
        CreaturePassive passive = new CreaturePassive(passiveType, mode, trigger, option,
                            value, count, cooldown, enableRarity);

        passive.Name = SingleInstance<StringManager>.Instance.getCreaturePassiveNameString(passiveStr);
        StringBuilder sb = CommonNew.StrBuilder1;
        sb.Append(SingleInstance<StringManager>.Instance.getCreaturePassiveCommentString(passiveStr));
        // When a rarity gate exists, a new line is added and the CreatureInfoSkillPassiveEnable
        // format string is filled with that rarity.
        if(enableRarity > 0)
        {
            sb.AppendLine();
            sb.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillPassiveEnable"), enableRarity);
        }
        
        passive.OriginComment = sb.ToString();
        passive.Image = passiveImageNo.ToString();
        passive.SkillAtlas = CommonNew.StrBuilder.AppendFormat("Skill_{0}_Atlas", passive.Image).ToString();
        passive.JsonKey = jsonKey;
        passive.StatusJson = jsonInfo;
        passive.Level = 0;

        return passive;
    }
    /// <summary>
    /// Builds a combi much like CreatePassiveInfo but also reads the partner creature_no. Its
    /// strings use "{creature}-{combi number}", e.g. creature 1005 with key "combi2" gives
    /// "1005-2".
    /// </summary>
    public CreatureCombi CreateCombiInfo(int CreatureNo, SimpleJSON.JSONNode jsonInfo, string jsonKey, Skill.ENUM_SKILL_TYPE passiveType)
    {
        EtcOption option = GetPassiveOption(jsonInfo, jsonKey);
        Passive.ENUM_PASSIVE_MODE mode = GetPassiveMode(jsonInfo, jsonKey);
        Passive.ENUM_PASSIVE_TRIGGER trigger = GetPassiveTrigger(jsonInfo, jsonKey);
        float value = GetPassiveValue(jsonInfo, jsonKey);
        int count = GetPassiveCount(jsonInfo, jsonKey);
        float cooldown = GetPassiveCooldown(jsonInfo, jsonKey);
        int combiNo = GetPassiveCombiCreatureNo(jsonInfo, jsonKey);


        // The combi number is the text after "combi"; a missing or non-numeric suffix makes
        // int.Parse throw.
        string abilityNoStr = jsonKey.Remove(0, "combi".Length);
        int abilityNo = int.Parse(abilityNoStr);
        int enableRarity = 0;
        if (jsonInfo[jsonKey]["enable_rarity"] != null)
        {
            enableRarity = jsonInfo[jsonKey]["enable_rarity"].AsInt;
        }


        string combiStr = CommonNew.StrBuilder.AppendFormat("{0}-{1}", CreatureNo, abilityNo).ToString();
        CreatureCombi combi = new CreatureCombi(passiveType, mode, trigger, option,
                            value, count, cooldown, combiNo, enableRarity);

        combi.Name = SingleInstance<StringManager>.Instance.getCreatureCombiNameString(combiStr);
        combi.OriginComment = SingleInstance<StringManager>.Instance.getCreatureCombiCommentString(combiStr);
        combi.Image = "thum";
        // The icon is the partner creature's stage thumbnail: Image is "thum" and the atlas name
        // comes from combiNo, e.g. partner 2001 gives "StageThum_2001_Atlas".
        combi.SkillAtlas = CommonNew.StrBuilder1.AppendFormat("StageThum_{0}_Atlas", combiNo).ToString();
        combi.JsonKey = jsonKey;
        combi.StatusJson = jsonInfo;
        combi.Level = 0;
        return combi;
    }

    /// <summary>
    /// The battle_mode text "pvp" maps to PVP and "raid" to RAID; any other text, or no field at
    /// all, gives BASIC.
    /// </summary>
    private Passive.ENUM_PASSIVE_MODE GetPassiveMode(SimpleJSON.JSONNode jsonInfo, string jsonKey)
    {
        Passive.ENUM_PASSIVE_MODE mode = Passive.ENUM_PASSIVE_MODE.BASIC;
        if (jsonInfo[jsonKey]["battle_mode"] != null)
        {
            switch ((string)jsonInfo[jsonKey]["battle_mode"])
            {
                case "pvp":
                    mode = Passive.ENUM_PASSIVE_MODE.PVP;
                    break;
                case "raid":
                    mode = Passive.ENUM_PASSIVE_MODE.RAID;
                    break;
                default:
                    mode = Passive.ENUM_PASSIVE_MODE.BASIC;
                    break;
            }
        }
        return mode;
    }
    /// <summary>
    /// Partner creature number for a combi, or 0 when the field is absent.
    /// </summary>
    private int GetPassiveCombiCreatureNo(SimpleJSON.JSONNode jsonInfo, string jsonKey)
    {
        int creatureNo = 0;
        if (jsonInfo[jsonKey]["creature_no"] != null)
        {
            creatureNo = jsonInfo[jsonKey]["creature_no"].AsInt;
        }
        return creatureNo;
    }
    /// <summary>
    /// Maps the trigger text to an enum value; text not in this list, or no trigger field, leaves
    /// NONE.
    /// </summary>
    private Passive.ENUM_PASSIVE_TRIGGER GetPassiveTrigger(SimpleJSON.JSONNode jsonInfo, string jsonKey)
    {
        Passive.ENUM_PASSIVE_TRIGGER trigger = Passive.ENUM_PASSIVE_TRIGGER.NONE;
        if (jsonInfo[jsonKey]["trigger"] != null)
        {
            switch ((string)jsonInfo[jsonKey]["trigger"])
            {
                case "action_start":
                    trigger = Passive.ENUM_PASSIVE_TRIGGER.ACTION_START;
                    break;
                case "skill_start":
                    trigger = Passive.ENUM_PASSIVE_TRIGGER.SKILL_START;
                    break;
                case "wave":
                    trigger = Passive.ENUM_PASSIVE_TRIGGER.WAVE;
                    break;
                case "hp":
                    trigger = Passive.ENUM_PASSIVE_TRIGGER.HP;
                    break;
                case "battle_start":
                    trigger = Passive.ENUM_PASSIVE_TRIGGER.BATTLE_START;
                    break;
            }
        }
        return trigger;
    }
    /// <summary>
    /// etc is read as a positional array: [0] option type as int, [1] to [3] floats, [4] value-type
    /// code. A type of 0 means no option and returns null, as does a missing etc field.
    /// </summary>
    private EtcOption GetPassiveOption(SimpleJSON.JSONNode jsonInfo, string jsonKey)
    {
        EtcOption option = null;
        if (jsonInfo[jsonKey]["etc"] != null)
        {
            SimpleJSON.JSONNode etcNode = jsonInfo[jsonKey]["etc"];
            if (etcNode[0].AsInt != 0)
            {
                option = (new EtcOption(etcNode[0].AsInt, etcNode[1].AsFloat, etcNode[2].AsFloat, etcNode[3].AsFloat, ConvertEtcOptionValueType((string)etcNode[4]), true));
            }
        }
        return option;
    }
    /// <summary>
    /// Passive value, 0 when absent.
    /// </summary>
    private float GetPassiveValue(SimpleJSON.JSONNode jsonInfo, string jsonKey)
    {
        SimpleJSON.JSONNode Node = jsonInfo[jsonKey];
        float value = 0.0f;
        if (Node["value"] != null)
        {
            value = Node["value"].AsFloat;
        }
        return value;
    }
    /// <summary>
    /// Use count defaults to 1 when absent, not 0.
    /// </summary>
    private int GetPassiveCount(SimpleJSON.JSONNode jsonInfo, string jsonKey)
    {
        SimpleJSON.JSONNode Node = jsonInfo[jsonKey];
        int count = 1;
        if (Node["count"] != null)
        {
            count = Node["count"].AsInt;
        }
        return count;
    }
    /// <summary>
    /// Cooldown defaults to 0 when absent.
    /// </summary>
    private float GetPassiveCooldown(SimpleJSON.JSONNode jsonInfo, string jsonKey)
    {
        SimpleJSON.JSONNode Node = jsonInfo[jsonKey];
        float cooldown = 0.0f;
        if (Node["cooldown"] != null)
        {
            cooldown = Node["cooldown"].AsFloat;
        }
        return cooldown;
    }
    /// <summary>
    /// Maps the short value-type code from the etc array to an enum; a1 to a3 are the executor's
    /// base stats, b1 to b3 the target's, and any other code gives DEFAULT.
    /// </summary>
    public EtcOption.ENUM_ETC_VALUE_TYPE ConvertEtcOptionValueType(string strType)
    {
        switch (strType)
        {
            case "a1": //기본값
                return EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_ATT;
            case "a2":
                return EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_DEF;
            case "a3":
                return EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_HP;
            case "b1": //타겟 기본값
                return EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_ATT;
            case "b2":
                return EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_DEF;
            case "b3":
                return EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_HP;
            default:
                return EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT;
        }
    }
	/// <summary>
	/// Copies per-action timing and damage values from the info JSON into the creature's status
	/// fields. Only the keys attack, action1 to action4 and skill are handled, and each is written
	/// to its own set of fields.
	/// </summary>
	private void CreatureInfoJsonParse(Creature.CreatureInfoData Info ,SimpleJSON.JSONNode infoJson)
	{
        // duration, Damage, cooldown, soul, multiAttCount and isWaveAction are declared once and
        // are not reset between actions, so an action object that leaves out a field takes the
        // value from the action handled before it in key order, or the start value (0, 1, 1, 0, 1,
        // false) if none came before.
        float duration = 0f;
        float Damage = 1f;
        float cooldown = 1f;
        int soul = 0;
        int multiAttCount = 1;
        // Wave액션 여부
        // boss나 선물상자
        bool isWaveAction = false;

        float addDamageToTalker = 0.0f;
        float addDamageToDealer = 0.0f;
        float addDamageToSupport = 0.0f;
        BattleInfos.EnumAction action = BattleInfos.EnumAction.toTouch;
        for (int i = 0; i < infoJson.Count; i++)
        {
            JSONNode Node = infoJson[i];
            string key = infoJson[i].Key;
            switch (key)
            {
                case "attack": action = BattleInfos.EnumAction.toTouch; break;
                case "action1": action = BattleInfos.EnumAction.Action1; break;
                case "action2": action = BattleInfos.EnumAction.Action2; break;
                case "action3": action = BattleInfos.EnumAction.Action3; break;
                case "action4": action = BattleInfos.EnumAction.Action4; break;
                case "skill": action = BattleInfos.EnumAction.ToSkill_1; break;
                // Keys such as "info" or "passive1" skip the whole body for that key.
                default: continue;
            }

            // Only the three class bonus values are reset for each action, so a missing bonus
            // means 0 rather than the previous action's value.
            addDamageToTalker = 0.0f;
            addDamageToDealer = 0.0f;
            addDamageToSupport = 0.0f;

            for (int j = 0; j < Node.Count; j++)
            {
                switch (Node[j].Key)
                {
                    case "animation_duration": duration = Node[j].AsFloat; break;
                    case "damage_rate": Damage = Node[j].AsFloat; break;
                    case "cooldown": cooldown = Node[j].AsFloat; break;
                    case "soul": soul = Node[j].AsInt; break;
                    case "multi_att_count": multiAttCount = Node[j].AsInt; break;
                    case "add_damage_tanker": addDamageToTalker = Node[j].AsFloat; break;
                    case "add_damage_dealer": addDamageToDealer = Node[j].AsFloat; break;
                    case "add_damage_support": addDamageToSupport = Node[j].AsFloat; break;
                    case "wave_action": isWaveAction = Node[j].AsBool; break;
                }
            }
            // Wave-action flags exist only for action1 to action4 and soul only for the skill; the
            // touch attack takes neither.
            switch (action)
            {
                case BattleInfos.EnumAction.toTouch:
                    Info.Status.actionDurationToTouch = duration;
                    Info.Status.damageToTouch = Damage;
                    Info.Status.coolDownToTouch = cooldown;
                    Info.Status.multiAttackToTouch = multiAttCount;
                    Info.Status.addDamageToClassAttack.addDamageToTalker = addDamageToTalker;
                    Info.Status.addDamageToClassAttack.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAttack.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.Action1:
                    Info.Status.actionDurationToAction1 = duration;
                    Info.Status.damageToAction1 = Damage;
                    Info.Status.coolDownToAction1 = cooldown;
                    Info.Status.multiAttackToAction1 = multiAttCount;
                    Info.Status.isWaveAction1 = isWaveAction;
                    Info.Status.addDamageToClassAction1.addDamageToTalker = addDamageToTalker;
                    Info.Status.addDamageToClassAction1.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAction1.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.Action2:
                    Info.Status.actionDurationToAction2 = duration;
                    Info.Status.damageToAction2 = Damage;
                    Info.Status.coolDownToAction2 = cooldown;
                    Info.Status.multiAttackToAction2 = multiAttCount;
                    Info.Status.isWaveAction2 = isWaveAction;
                    Info.Status.addDamageToClassAction2.addDamageToTalker = addDamageToTalker;
                    Info.Status.addDamageToClassAction2.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAction2.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.Action3:
                    Info.Status.actionDurationToAction3 = duration;
                    Info.Status.damageToAction3 = Damage;
                    Info.Status.coolDownToAction3 = cooldown;
                    Info.Status.multiAttackToAction3 = multiAttCount;
                    Info.Status.isWaveAction3 = isWaveAction;
                    Info.Status.addDamageToClassAction3.addDamageToTalker = addDamageToTalker;
                    Info.Status.addDamageToClassAction3.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAction3.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.Action4:
                    Info.Status.actionDurationToAction4 = duration;
                    Info.Status.damageToAction4 = Damage;
                    Info.Status.coolDownToAction4 = cooldown;
                    Info.Status.multiAttackToAction4 = multiAttCount;
                    Info.Status.isWaveAction4 = isWaveAction;
                    Info.Status.addDamageToClassAction4.addDamageToTalker = addDamageToTalker;
                    Info.Status.addDamageToClassAction4.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassAction4.addDamageToSupport = addDamageToSupport;
                    break;
                case BattleInfos.EnumAction.ToSkill_1:
                    Info.Status.actionDurationToSkill1 = duration;
                    Info.Status.damageToSkill1 = Damage;
                    Info.Status.coolDownToSkill1 = cooldown;
                    Info.Status.soulToSkill1 = soul;
                    Info.Status.multiAttackToSkill = multiAttCount;
                    Info.Status.addDamageToClassSkill.addDamageToTalker = addDamageToTalker;
                    Info.Status.addDamageToClassSkill.addDamageToDealer = addDamageToDealer;
                    Info.Status.addDamageToClassSkill.addDamageToSupport = addDamageToSupport;
                    break;
            } // 공격 방식
        } // 루프
	}

    /// <summary>
    /// Flattens the book dictionary into one list, built once, holding only ENABLE creatures;
    /// COMMING_SOON creatures in the books are left out here.
    /// </summary>
    public List<Creature> getCreatureBookListData()
    {
        if (CreatureBookListData == null)
        {
            CreatureBookListData = new List<Creature>();
            Dictionary<int, List<Creature>> CreatureBookList = getCreatureBookData();
            var enumtor = CreatureBookList.GetEnumerator();
            while (enumtor.MoveNext())
            {
                for (int i = 0; i < enumtor.Current.Value.Count; i++)
                {
                    var current = enumtor.Current;
                    if (current.Value[i].mInfo.EnableType == CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE)
                        CreatureBookListData.Add(enumtor.Current.Value[i]);
                }
            }
        }
        return CreatureBookListData;
    }

    /// <summary>
    /// Builds the book dictionary once from creatures with creature_type below 5. Each creature is
    /// checked against getCreatureData, and the first such check loads every creature definition.
    /// </summary>
    public Dictionary<int, List<Creature>> getCreatureBookData()
    {
        if (CreatureBookData == null)
        { this.CreatureBookData = new Dictionary<int, List<Creature>>();
            StringBuilder sb = CommonNew.StrBuilder1;

            sb.AppendFormat("select creature_no, creature_book from INFO_CREATURE where creature_type < 5");

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int NewData = (int)dt.Rows[i]["creature_no"];
                    int BookData = (int)dt.Rows[i]["creature_book"];
                    // The book's list is created before the checks below, so a book whose
                    // creatures are all skipped still appears with an empty list.
                    if (!CreatureBookData.ContainsKey(BookData))
                        CreatureBookData[BookData] = new List<Creature>();


                    // Creatures missing from the joined definition query, such as those without a
                    // flexible-content row, are skipped here.
                    if (getCreatureData(NewData) == null) continue;

                    Creature creature = new Creature(NewData);
                    if (creature.IsInit)
                    {
                        // Only COMMING_SOON and ENABLE creatures join a book; any other enable
                        // type is dropped.
                        switch (creature.mInfo.EnableType)
                        {
                            case CharInfoStruct.ENUM_ENABLE_TYPE.COMMING_SOON:
                            case CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE:
                                CreatureBookData[BookData].Add(creature);
                                break;
                        }
                    }
                }
            }
        }
        return CreatureBookData;
    }

    /// <summary>
    /// One Creature per cached definition, whatever its enable type, built once; the order is that
    /// of the definition dictionary.
    /// </summary>
    public List<Creature> getAllCreatureList()
    {
        if (AllCreatureData == null)
        {
            getCreatureData(0);
            AllCreatureData = new List<Creature>();
            
            var enumtor = CreatureInfoData.GetEnumerator();
            while(enumtor.MoveNext())
            {
                Creature creature = new Creature(enumtor.Current.Key);
                AllCreatureData.Add(creature);
            }
        }  
        return AllCreatureData;
    }

    /// <summary>
    /// Loads every INFO_BUFF row once. An unknown buff number returns a new empty BuffInfoData,
    /// never null.
    /// </summary>
    public Buff.BuffInfoData getBuffInfoData(int BuffNo)
    {
        if (BuffInfoData == null)
        {
            BuffInfoData = new Dictionary<int, Buff.BuffInfoData>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_BUFF");

            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int NewData = (int)dt[i]["buff_no"];
                    Buff.BuffInfoData ReturnData = new Buff.BuffInfoData();

                    string sBuffType = (string)dt[i]["buff_type"];
                    string sDetailType = (string)dt[i]["buff_detail_type"];

                    ReturnData.BuffType = Buff.ENUM_BUFF_TYPE.NONE;
                    // The type columns hold enum member names; Enum.IsDefined with a string
                    // matches names exactly, case included, and an unmatched name leaves BuffType
                    // NONE.
                    if(System.Enum.IsDefined(typeof(Buff.ENUM_BUFF_TYPE), sBuffType))
                        ReturnData.BuffType = (Buff.ENUM_BUFF_TYPE)System.Enum.Parse(typeof(Buff.ENUM_BUFF_TYPE), sBuffType);
                    // An unmatched detail name leaves BuffDetailType at whatever the BuffInfoData
                    // constructor set.
                    if(System.Enum.IsDefined(typeof(Buff.ENUM_BUFF_DETAIL_TYPE), sDetailType))
                        ReturnData.BuffDetailType = (Buff.ENUM_BUFF_DETAIL_TYPE)System.Enum.Parse(typeof(Buff.ENUM_BUFF_DETAIL_TYPE), sDetailType);
                    
                    ReturnData.BuffValue = (int)dt[i]["buff_value"];
                    ReturnData.BuffIncreasePrice = (int)dt[i]["buff_increase_price"];
                    ReturnData.BuffCount = (int)dt[i]["buff_count"];
                    string sContents = (string)dt[i]["buff_content"];
                    // buff_content is optional; when present it is read as a JSON array of
                    // integers, and only values defined in ENUM_BUFF_CONTENT_TYPE are kept.
                    if(!string.IsNullOrEmpty(sContents)) 
                    {
                        SimpleJSON.JSONNode contentsJson = SimpleJSON.JSON.Parse(sContents);
                        for (int j = 0; j < contentsJson.Count; j++)
                        {
                            if(System.Enum.IsDefined(typeof(Buff.ENUM_BUFF_CONTENT_TYPE), contentsJson[j].AsInt))
                                ReturnData.BuffContentTypeList.Add((Buff.ENUM_BUFF_CONTENT_TYPE)contentsJson[j].AsInt);
                        }
                    }
                    BuffInfoData.Add(NewData, ReturnData);
                }
            }
        }
        if (BuffInfoData.ContainsKey(BuffNo))
            return BuffInfoData[BuffNo];
        return new Buff.BuffInfoData();
    }

    /// <summary>
    /// Loads every INFO_EQUIP row once. An unknown equip number returns a new empty EquipInfoData,
    /// never null.
    /// </summary>
    public Equip.EquipInfoData getEquipInfoData(int EquipNo)
    {
        if (EquipInfoData == null)
        {
            EquipInfoData = new Dictionary<int, Equip.EquipInfoData>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_EQUIP");

            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int NewData = (int)dt[i]["equip_no"];
                    Equip.EquipInfoData ReturnData = new Equip.EquipInfoData();

                    #region parse data
                    string sType = (string)dt[i]["equip_type"];
                    string sDetailType = (string)dt[i]["equip_detail_type"];
                    int nGroup = (int)dt[i]["equip_group"];
                    int nRandNum = (int)dt[i]["equip_rand_option_count"];
                    JSONNode MainOptionJson = JSON.Parse((string)dt[i]["equip_main_option"]);
                    JSONNode RandOptionJson = JSON.Parse((string)dt[i]["equip_rand_option"]);

                    // A row whose type or detail type is not an enum member name is skipped, so
                    // that equip number is absent and reads give the empty default.
                    if(System.Enum.IsDefined(typeof(Equip.ENUM_EQUIP_TYPE), sType))
                        ReturnData.EquipType        = (Equip.ENUM_EQUIP_TYPE)System.Enum.Parse(typeof(Equip.ENUM_EQUIP_TYPE), sType);
					else 
						continue;

                    if(System.Enum.IsDefined(typeof(Equip.ENUM_EQUIP_DETAIL_TYPE), sDetailType))
                    {
                        bool isCreatureTypeOne = true;
				        ReturnData.EquipDetailType = (Equip.ENUM_EQUIP_DETAIL_TYPE)System.Enum.Parse(typeof(Equip.ENUM_EQUIP_DETAIL_TYPE), sDetailType);
				    
				        // The detail type decides which creature types may wear the piece; for
				        // example a BOW allows MILLE_DEALER and RANGE_DEALER with simple type
				        // DEALER. A detail type not listed leaves the list empty and the simple
				        // type unset.
				        switch (ReturnData.EquipDetailType)
				        {
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.SWORD:
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.TANKER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.TANKER;
                                break;
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.HAMMER:
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.MILLE_DEALER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.RANGE_DEALER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.DEALER;
                                break;
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.LANCE:
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.TANKER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.TANKER;
                                break;
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.BOW:
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.MILLE_DEALER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.RANGE_DEALER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.DEALER;
                                break;
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.STAFF:
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_BUFFER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.SUPPORTER;
                                break;
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.PLATE:
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.TANKER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.TANKER;
                                break;
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.LEATHER:
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.MILLE_DEALER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.RANGE_DEALER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.DEALER;
                                break;
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.LOB:
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_BUFFER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.SUPPORTER;
                                break;
						
					        // Accessories fit all five creature types, have simple type NONE, and
					        // are the only case where IsCreatureTypeOne becomes false.
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.ACC:
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.ACC_ATT:
					        case Equip.ENUM_EQUIP_DETAIL_TYPE.ACC_DEF:
						        isCreatureTypeOne = false;
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.TANKER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.MILLE_DEALER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.RANGE_DEALER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER);
						        ReturnData.EquipEnableCreatureType.Add(ENUM_CREATURE_TYPE.SUPPORTER_BUFFER);
					            ReturnData.EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.NONE;
                                break;
				        }

				        ReturnData.IsCreatureTypeOne = isCreatureTypeOne;
                    }
					else 
						continue;

                    ReturnData.EquipGroup = nGroup;
                    ReturnData.EquipRandOptionCount = nRandNum;


                    // One Equip.Option per element of the main-option JSON array.
                    for (int j = 0; j < MainOptionJson.Count; j++)
                    {
                        ReturnData.EquipMainOptionList.Add(new Equip.Option(MainOptionJson[j]));
                    }

                    for (int j = 0; j < RandOptionJson.Count; j++)
                    {
                        ReturnData.EquipRandOptionList.Add(new Equip.Option(RandOptionJson[j]));
                    }

                    // The random-option array is read twice so EquipRandOptionList and
                    // EquipTempRandOptionList get their own Option objects from separate
                    // constructor calls.
                    for (int j = 0; j < RandOptionJson.Count; j++)
                    {
                        ReturnData.EquipTempRandOptionList.Add(new Equip.Option(RandOptionJson[j]));
                    }
                    #endregion
                    EquipInfoData.Add(NewData, ReturnData);
                }
            }
        }

        if (EquipInfoData.ContainsKey(EquipNo))
            return EquipInfoData[EquipNo];
        return new Equip.EquipInfoData();
    }

    /// <summary>
    /// Loads every INFO_ITEM row once into both the dictionary and the ordered list; a repeated
    /// item_no would make Dictionary.Add throw. Returns null for an unknown number, and 0 is passed
    /// elsewhere only to force the load.
    /// </summary>
    public Item.ItemInfoData getItemInfoData(int No)
	{
        if (ItemInfoData == null)
        {
            ItemInfoData = new Dictionary<int, Item.ItemInfoData>();
            ItemInfoListData = new List<Item.ItemInfoData>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_ITEM");

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];

                        Item.ItemInfoData NewData = new Item.ItemInfoData(dr);
                        ItemInfoData.Add(NewData.ItemNo, NewData);
                        ItemInfoListData.Add(NewData);
                    }
                }
            }
        }

        if (ItemInfoData.ContainsKey(No))
            return ItemInfoData[No];
        return null;
	
	}

    /// <summary>
    /// Loads INFO_CASH_BONUS once. Returns the per-item map with keys item_no, base_count and
    /// bonus_count, or null when the item has no bonus row.
    /// </summary>
    public Dictionary<string, int> getShopItemBonusData(int itemNo)
    {
        // item_no	INTEGER PRIMARY KEY NOT NULL,
        // base_count	INTEGER,
        // bonus_count	INTEGER 

        if (InfoShopItemBonusData == null)
        {
            InfoShopItemBonusData = new Dictionary<int, Dictionary<string, int>>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select item_no, base_count, bonus_count from INFO_CASH_BONUS");

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        int nItemNo = (int)dr["item_no"];

                        Dictionary<string, int> BonusData = new Dictionary<string, int>();
                        BonusData.Add("item_no", (int)dr["item_no"]);
                        BonusData.Add("base_count", (int)dr["base_count"]);
                        BonusData.Add("bonus_count", (int)dr["bonus_count"]);
                        
                        InfoShopItemBonusData.Add(nItemNo, BonusData);
                    }
                }
            }
        }
        if (InfoShopItemBonusData.ContainsKey(itemNo))
            return InfoShopItemBonusData[itemNo];

        return null;
    }

    Dictionary<string, List<SeasonReward>> SeasonRewardData = null;

    /// <summary>
    /// Groups INFO_SEASON_REWARD rows by their reward_type text, each group in ascending reward_no
    /// order; an unknown type returns null.
    /// </summary>
    public List<SeasonReward> getSeasonRewardList(string Key)
    {
        if (SeasonRewardData == null)
        {
            SeasonRewardData = new Dictionary<string, List<SeasonReward>>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_SEASON_REWARD order by reward_no asc");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                string sKey = (string)dr["reward_type"];
                SeasonReward s = new SeasonReward(dr);
                if (!SeasonRewardData.ContainsKey(sKey))
                {
                    SeasonRewardData.Add(sKey, new List<SeasonReward>());
                }
                SeasonRewardData[sKey].Add(s);
            }
        }

        if (SeasonRewardData.ContainsKey(Key))
            return SeasonRewardData[Key];

        return null;
    }

    List<RumbleBattleSeasonReward> RumbleBattleSeasonRewardData = null;
    /// <summary>
    /// Collects rumble-battle season rewards once, one league at a time. Each league's rewards come
    /// from the season group named "RB" plus the league number, e.g. league 3 reads group "RB3",
    /// and leagues with no such group are skipped.
    /// </summary>
    public List<RumbleBattleSeasonReward> getRumbleBattleSeasonRewardList()
    {
        if(RumbleBattleSeasonRewardData == null)
        {
            RumbleBattleSeasonRewardData = new List<RumbleBattleSeasonReward>();
            
            var RoyalRumbleLeagueData = SingleInstance<ClientDataManager>.Instance.getRoyalRumbleLeagueDictionaryData();
            var enumtor = RoyalRumbleLeagueData.GetEnumerator();
            while(enumtor.MoveNext())
            {
                List<SeasonReward> tmpData = getSeasonRewardList(CommonNew.StrBuilder.AppendFormat("RB{0}", enumtor.Current.Key).ToString());
                Debug.Log(CommonNew.StrBuilder.AppendFormat("RB{0}", enumtor.Current.Key).ToString());
                if (tmpData == null)
                    continue;
                for (int i = 0; i < tmpData.Count; i++)
                {
                    RumbleBattleSeasonReward data = new RumbleBattleSeasonReward(tmpData[i], enumtor.Current.Key);
                    // Each reward is inserted at the front, so the final list holds the rewards in
                    // reverse of the order they were visited.
                    RumbleBattleSeasonRewardData.Insert(0, data);
                }
            }
        }
        return RumbleBattleSeasonRewardData;
    }
	/// <summary>
	/// Return Dungeon Infomation with AreaNo
	/// </summary>
	/// <param name="AreaNo">
	/// Dungeon AreaNo
	/// </param>
    public Dungeon.DungeonInfoData getDungeonData(int AreaNo)
    {
        // The stage cache is loaded before the area rows are read. Areas are keyed by area_no, and
        // an unknown area returns null.
        if(DungeonData == null)
        {
            getStageData(0);
            DungeonData = new Dictionary<int, Dungeon.DungeonInfoData>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_STAGE_AREA");            
            for(int i=0;i<dt.Rows.Count;i++)
            {
                DataRow dr = dt.Rows[i];
                int no = (int)dr["area_no"];
                Dungeon.DungeonInfoData d = new Dungeon.DungeonInfoData(dr);
                DungeonData.Add(no,d);
            }
        }

        if (DungeonData.ContainsKey(AreaNo))
            return DungeonData[AreaNo];

        return null;
    }

    /// <summary>
    /// Return Dungeon Informatation
    /// </summary>
    public Dictionary<int, Dictionary<int, List<Stage>>> getDungeonData()
    {
        // Loads the stage cache if needed and returns the whole main-number to level to stages
        // dictionary, not a copy.
        getStageData(0);
        return StageData;
    }


    /// <summary>
	/// Return Dungeon Infomation with MainNo
	/// </summary>
	/// <param name="MainNo">
	/// Stage MainNo
	/// </param>
    public Dictionary<int, List<Stage>> getStageData(int MainNo)
    {
        // Loads stages once and returns the level map for one main number, or null when that
        // number has no active stage.
        if (StageData == null)
		{
			StageData = new Dictionary<int, Dictionary<int, List<Stage>>>();
			// Requiring D.active = 1 in the WHERE clause keeps only stages that have an active
			// FLEXIBLE_CONTENT_STAGE row. Rows are grouped per main, sub and level, and sorted by
			// level then sub number, so each level's list is in ascending sub order.
			DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(
				CommonNew.StrBuilder.AppendFormat("select A.stage_area_info, A.stage_main_no, B.*, C.quest_no from INFO_STAGE as A " +
                                                   "LEFT JOIN INFO_STAGE_DATA as B on A.stage_main_no = B.stage_main_no and A.stage_sub_no = B.stage_sub_no " +
                                                   "left join INFO_STAGE_QUEST as C on A.stage_main_no = C.stage_main_no and B.stage_level = C.stage_level " +
                                                   "left join FLEXIBLE_CONTENT_STAGE as D on A.stage_main_no = D.stage_main_no and A.stage_sub_no = D.stage_sub_no " + 
                                                   "where D.active = 1 group by B.stage_main_no, B.stage_sub_no, B.stage_level " +
                                                   "order by B.stage_level,B.stage_sub_no asc").ToString());
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];
				// This local is also named StageData and hides the field, which is why the field
				// is reached through this.StageData inside the loop.
				Stage StageData = new Stage(dr);
				//초기 정보 등록

				if (!this.StageData.ContainsKey(StageData.MainNo))
				{
					this.StageData.Add(StageData.MainNo, new Dictionary<int, List<Stage>>());
				}

				if (!this.StageData[StageData.MainNo].ContainsKey(StageData.StageLevel))
				{
					this.StageData[StageData.MainNo].Add(StageData.StageLevel, new List<Stage>());
				}
				this.StageData[StageData.MainNo][StageData.StageLevel].Add(StageData);
			}
		}
		if (StageData.ContainsKey(MainNo))
			return StageData[MainNo];
		return null;
    }



    /// <summary>
    /// 거인 정보 테이블
    /// </summary>
    public Dictionary<int, Giant.GiantInfoData> getGiantDicData()
    {
        // Giant definitions keyed by GiantNo from every INFO_GIANT row, built once; the whole
        // dictionary is returned.
        if (GiantInfoData == null)
        {
            GiantInfoData = new Dictionary<int, Giant.GiantInfoData>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GIANT");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Giant.GiantInfoData DicData = new Giant.GiantInfoData(dt.Rows[i]);
                GiantInfoData.Add(DicData.GiantNo, DicData);
            }
        }
        return GiantInfoData;
    }

    /// <summary>
    /// Loads INFO_TUTORIAL once, sorts the entries with the RecerseDisc_Tutorial comparer and adds
    /// them to the dictionary in that order under each entry's Key.
    /// </summary>
    public Dictionary<string, TutorialManager.TutorialInfoData> getTutorialDicData()
    {
        if (TutorialInfoData == null)
        {
            TutorialInfoData = new Dictionary<string, TutorialManager.TutorialInfoData>();
            List<TutorialManager.TutorialInfoData> tempData = new List<TutorialManager.TutorialInfoData>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_TUTORIAL");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                TutorialManager.TutorialInfoData DicData = new TutorialManager.TutorialInfoData(dt.Rows[i]);
                string sKey = (string)dt.Rows[i]["tutorial_key"];
                // TutorialInfoData is still empty while rows are read, so this test passes for
                // every row and every row goes into tempData.
                if (!TutorialInfoData.ContainsKey(sKey))
                    tempData.Add(DicData);
            }

            tempData.Sort(new TutorialManager.TutorialInfoData.RecerseDisc_Tutorial());
            for (int i = 0; i < tempData.Count; i++)
                TutorialInfoData.Add(tempData[i].Key, tempData[i]);
        }


        return TutorialInfoData;
    }

    /// <summary>
	/// Giant Informatation With GiantNumber
	/// </summary>
	/// <param name="GiantNo">
	/// Giant Number
	/// </param>
    public Giant.GiantInfoData getGiantData(int GiantNo)
    {
        // getGiantDicData loads the cache if needed; an unknown giant returns a new empty
        // GiantInfoData, never null.
        Dictionary<int, Giant.GiantInfoData> gData = getGiantDicData();
        if (gData.ContainsKey(GiantNo))
            return GiantInfoData[GiantNo];

        return new Giant.GiantInfoData();
    }

    /// <summary>
    /// Loads INFO_GATE_DEFENCE once, keyed by gate_no, and returns the number of gates.
    /// </summary>
    public int getGateDefenceTotalCount()
    {
        if (GateDefenceInfoData == null)
        {
            GateDefenceInfoData = new Dictionary<int, GateDefence.InfoGateDefence>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GATE_DEFENCE");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int MapNo = (int)dt.Rows[i]["gate_no"];
                // The constructor's second argument is true only for the last row of the result,
                // e.g. row index 4 of 5 rows.
                GateDefence.InfoGateDefence NewData = new GateDefence.InfoGateDefence(dt.Rows[i], dt.Rows.Count == (i+1));
                GateDefenceInfoData.Add(MapNo, NewData);
            }

        }
        return GateDefenceInfoData.Count;
    }

    /// <summary>
    /// Loads through getGateDefenceTotalCount if needed; an unknown gate returns null.
    /// </summary>
    public GateDefence.InfoGateDefence getGateDefenceData(int GateNo)
    {
        if (GateDefenceInfoData == null)
        {
            this.getGateDefenceTotalCount();
        }
        if (GateDefenceInfoData.ContainsKey(GateNo)) return GateDefenceInfoData[GateNo];
        return null;
    }


    /// <summary>
    /// getGateDefenceData(0) only forces the load; the full dictionary is then returned.
    /// </summary>
    public Dictionary<int, GateDefence.InfoGateDefence> getGateDefenceDicData()
    {
        this.getGateDefenceData(0);
        return GateDefenceInfoData;
    }


    /// <summary>
    /// Reward tiers in ascending gate_reward_count order, built once.
    /// </summary>
    public List<GateDefenceReward.InfoGateDefenceReward> getGateDefenceRewardData()
    {
        if (GateDefenceRewardInfoData == null)
        {
            GateDefenceRewardInfoData = new List<GateDefenceReward.InfoGateDefenceReward>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GATE_DEFENCE_REWARD order by gate_reward_count asc");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                GateDefenceReward.InfoGateDefenceReward NewData = new GateDefenceReward.InfoGateDefenceReward(dt.Rows[i]);
                GateDefenceRewardInfoData.Add(NewData);
            }

        }
        return GateDefenceRewardInfoData;
    }

    Dictionary<int, Item_Pull.ItemPullData> PullData = null;

    /// <summary>
    /// Loads INFO_RARITY_PULL once, keyed by pull_no, and returns null for an unknown number.
    /// </summary>
    public Item_Pull.ItemPullData getPullData(int ItemParam)
    {
        if (PullData == null)
        {
            PullData = new Dictionary<int, Item_Pull.ItemPullData>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_RARITY_PULL");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Item_Pull.ItemPullData NewData = new Item_Pull.ItemPullData(dt.Rows[i]);
                int nKey = (int)dt.Rows[i]["pull_no"];
                PullData.Add(nKey, NewData);
            }
        }

        if (PullData.ContainsKey(ItemParam))
            return PullData[ItemParam];

        return null;
    }

    Dictionary<int, CreatureSummon.CreatureSummonInfoData> CreatureSummonData = null;

    /// <summary>
    /// Loads INFO_CREATURE_SUMMON once, keyed by each entry's SummonNo, and returns null for an
    /// unknown number.
    /// </summary>
    public CreatureSummon.CreatureSummonInfoData getCreatureSummonData(int ItemParam)
    {
        if (CreatureSummonData == null)
        {
            CreatureSummonData = new Dictionary<int, CreatureSummon.CreatureSummonInfoData>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_CREATURE_SUMMON");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CreatureSummon.CreatureSummonInfoData NewData = new CreatureSummon.CreatureSummonInfoData(dt.Rows[i]);
                CreatureSummonData.Add(NewData.SummonNo, NewData);
            }
        }

        if (CreatureSummonData.ContainsKey(ItemParam))
            return CreatureSummonData[ItemParam];

        return null;
    }


    List<Popup_Squad.BookTab> CreatureBookTabData = null;
    /// <summary>
    /// Builds the book tab list once from books with an active flexible row, then sorts it. The
    /// creature book dictionary is fetched first because the sort checks which special books hold a
    /// creature enabled at the current time.
    /// </summary>
    public List<Popup_Squad.BookTab> getCreatureBookTabData()
    {
        if (CreatureBookTabData == null)
        {
            Dictionary<int, List<Creature>> CreatureBookList = SingleInstance<ClientDataManager>.Instance.getCreatureBookData();
            CreatureBookTabData = new List<Popup_Squad.BookTab>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_BOOK_ETC as A left join FLEXIBLE_CONTENT_BOOK_ETC as B " +
                                                                           "on A.book_no = B.book_no where active = 1");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Popup_Squad.BookTab newData = new Popup_Squad.BookTab(dt.Rows[i]);
                CreatureBookTabData.Add(newData);
                
            }
            // Tabs with a higher BookOrder come first. At equal order, a SPECIAL tab with a
            // creature enabled now goes before a non-special one, and otherwise lower BookNo goes
            // first. For example, orders 2 and 1 place the order-2 tab first, and equal orders
            // with book numbers 7 and 4 place 4 first.
            CreatureBookTabData.Sort(delegate(Popup_Squad.BookTab x, Popup_Squad.BookTab y)
                {
                    if (y.BookOrder != x.BookOrder)
                    {
                        return y.BookOrder.CompareTo(x.BookOrder);
                    }

                    // When both tabs are SPECIAL this block is skipped and the two fall to the
                    // book-number comparison.
                    if ((x.BookType != Popup_Squad.BookTab.ENUM_BOOK_TYPE.SPECIAL) || (y.BookType != Popup_Squad.BookTab.ENUM_BOOK_TYPE.SPECIAL))
                    {
                        if (x.BookType == Popup_Squad.BookTab.ENUM_BOOK_TYPE.SPECIAL)
                        {
                            if (CreatureBookList.ContainsKey(x.BookNo))
                            {
                                Creature enableCreature = CreatureBookList[x.BookNo].Find(target => target.mInfo.IsEnableNowTime);

                                if (enableCreature != null)
                                    return -1;
                            }
                        }

                        if (y.BookType == Popup_Squad.BookTab.ENUM_BOOK_TYPE.SPECIAL)
                        {
                            if (CreatureBookList.ContainsKey(y.BookNo))
                            {
                                Creature enableCreature = CreatureBookList[y.BookNo].Find(target => target.mInfo.IsEnableNowTime);

                                if (enableCreature != null)
                                    return 1;
                            }
                        }
                    }

                    return x.BookNo.CompareTo(y.BookNo);
                } );
        }


        return CreatureBookTabData;
    }

	/// <summary>
	/// Payment key tables, all grouped by pay_platform and filled together by getPaymentKey: key
	/// number to key, list of keys, key to key number, and key to pay type.
	/// </summary>
	Dictionary<int, Dictionary<int, string>> PayKeyData = null;
    Dictionary<int, List<string>> PayKeyList = null;
    Dictionary<int, Dictionary<string, int>> PayKeyNoData = null;
    Dictionary<int, Dictionary<string, int>> PayTypeData = null;
    /// <summary>
    /// Loads FLEXIBLE_PAYMENT_KEY once into the four per-platform maps, then answers for the
    /// platform given by GameManager.GameStore cast to int. It returns null when that platform or
    /// key number is not present.
    /// </summary>
    public string getPaymentKey(int KeyNo)
	{
		if(PayKeyData == null)
		{
			PayKeyData = new Dictionary<int, Dictionary<int, string>>();
            PayKeyList = new Dictionary<int, List<string>>();
            PayKeyNoData = new Dictionary<int, Dictionary<string, int>>();
            PayTypeData = new Dictionary<int, Dictionary<string, int>>();

			StringBuilder sb = CommonNew.StrBuilder;
            sb.AppendFormat("select pay_key_no, pay_key, pay_type, pay_platform from FLEXIBLE_PAYMENT_KEY");

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());

            for(int i = 0;i < dt.Rows.Count;i++)
            {
                int no = (int)dt.Rows[i]["pay_key_no"];
                string key = (string)dt.Rows[i]["pay_key"];
                int nPayType = (int)dt.Rows[i]["pay_type"];
                int nPayPlatfrom = (int)dt.Rows[i]["pay_platform"];

                // The first row for a platform creates all four maps at once, so the four always
                // have the same platforms.
                if (!PayKeyData.ContainsKey(nPayPlatfrom))
                {
                    PayKeyData.Add(nPayPlatfrom, new Dictionary<int, string>());
                    PayKeyList.Add(nPayPlatfrom, new List<string>());
                    PayKeyNoData.Add(nPayPlatfrom, new Dictionary<string, int>());
                    PayTypeData.Add(nPayPlatfrom, new Dictionary<string, int>());

                }


                // A key number or key text repeated within one platform would make Dictionary.Add
                // throw.
                PayKeyData[nPayPlatfrom].Add(no, key);
                PayKeyList[nPayPlatfrom].Add(key);
                PayKeyNoData[nPayPlatfrom].Add(key, no);
                PayTypeData[nPayPlatfrom].Add(key, nPayType);

            }
		}

        if (PayKeyData.ContainsKey((int)SingleInstance<GameManager>.Instance.GameStore) && PayKeyData[(int)SingleInstance<GameManager>.Instance.GameStore].ContainsKey(KeyNo))
            return PayKeyData[(int)SingleInstance<GameManager>.Instance.GameStore][KeyNo];
		return null;
	}

    /// <summary>
    /// Returns the current store's key list, in row order, or null when the store has no keys.
    /// </summary>
    public List<string> getPaymentKeyList()
    {
        getPaymentKey(0);
        if (PayKeyList.ContainsKey((int)SingleInstance<GameManager>.Instance.GameStore))
            return PayKeyList[(int)SingleInstance<GameManager>.Instance.GameStore];
        return null;
    }

    /// <summary>
    /// Returns the key number for a key text on the current store, or -1 when not present.
    /// </summary>
    public int getPayKeyNo(string PayKey)
    {
        getPaymentKey(0);
        if (PayKeyNoData.ContainsKey((int)SingleInstance<GameManager>.Instance.GameStore) && PayKeyNoData[(int)SingleInstance<GameManager>.Instance.GameStore].ContainsKey(PayKey))
            return PayKeyNoData[(int)SingleInstance<GameManager>.Instance.GameStore][PayKey];
        return -1;
    }
    /// <summary>
    /// Returns the pay_type for a key text on the current store, or -1 when not present.
    /// </summary>
    public int getPayType(string PayKey)
    {
        getPaymentKey(0);
        if (PayTypeData.ContainsKey((int)SingleInstance<GameManager>.Instance.GameStore) && PayTypeData[(int)SingleInstance<GameManager>.Instance.GameStore].ContainsKey(PayKey))
            return PayTypeData[(int)SingleInstance<GameManager>.Instance.GameStore][PayKey];
        return -1;
    }
	/// <summary>
	/// Static price details by key, shared by every instance and filled only through setPayData;
	/// before any call the getters below return their fallbacks.
	/// </summary>
	static Dictionary<string, PaymentData> PayData = null;

	/// <summary>
	/// Price for a key, or 0 when there is no data.
	/// </summary>
	public float getPaymentPrice(string key)
	{
		if(PayData != null && PayData.ContainsKey(key))
			return PayData[key].Price;

		return 0f;
	}

	/// <summary>
	/// Display price text for a key, or the text "0" when there is no data.
	/// </summary>
	public string getPaymentPriceString(string key)
	{
		if(PayData != null && PayData.ContainsKey(key))
			return PayData[key].PriceString;
		return "0";
	}

	/// <summary>
	/// Currency for a key, or an empty string when there is no data.
	/// </summary>
	public string getPaymentCurrency(string key)
	{
		if(PayData != null && PayData.ContainsKey(key))
			return PayData[key].Currency;
		return string.Empty;
	}

	/// <summary>
	/// Adds or replaces the entry for the key, creating the static dictionary on first use.
	/// </summary>
	public void setPayData(string Key, PaymentData data)
	{
		if(PayData == null)
		{
			PayData = new Dictionary<string, PaymentData>();
		}

		if(!PayData.ContainsKey(Key))
			PayData.Add(Key, data);
		else
			PayData[Key] = data;
	}
	
	
	Dictionary<int, string> SystemMailMessageData = null;
	/// <summary>
	/// Loads the system mail messages for the current GameLanguage once. A later language change is
	/// not picked up by this cache, and an unknown type returns null.
	/// </summary>
	public string getSystemMailMessage(int MailTypeNo)
	{
		if(SystemMailMessageData == null)
		{
			SystemMailMessageData = new Dictionary<int, string>();
			StringBuilder sb = CommonNew.StrBuilder;
			sb.AppendFormat("select mail_type_no, mail_message from INFO_SYSTEM_MAIL where mail_lang = '{0}' ", SingleInstance<GameManager>.Instance.GameLanguage);

			DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());

			for(int i=0; i<dt.Rows.Count;++i)
			{
				int TypeNo = (int)dt.Rows[i]["mail_type_no"];
				string sMessage = (string)dt.Rows[i]["mail_message"];

				SystemMailMessageData.Add(TypeNo, sMessage);
			}
		}

		if(SystemMailMessageData.ContainsKey(MailTypeNo))
		{
			return SystemMailMessageData[MailTypeNo];
		}

		return null;
	}
	
    /// <summary>
    /// Merges only the rows whose mail_update_time equals the given value, adding new types and
    /// replacing existing ones. Nothing happens before the first getSystemMailMessage call, since
    /// that call will load every row anyway.
    /// </summary>
    public void UpdateSystemMailData(int MailUpdate)
    {
        if (SystemMailMessageData != null)
        {
            StringBuilder sb = CommonNew.StrBuilder;
            sb.AppendFormat("select mail_type_no, mail_message from INFO_SYSTEM_MAIL where mail_lang = '{0}' " +
                            "and mail_update_time = {1} ", SingleInstance<GameManager>.Instance.GameLanguage, MailUpdate);

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());

            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                int TypeNo = (int)dt.Rows[i]["mail_type_no"];
                string sMessage = (string)dt.Rows[i]["mail_message"];
                if (SystemMailMessageData.ContainsKey(TypeNo))
                {
                    SystemMailMessageData[TypeNo] = sMessage;
                }
                else
                {
                    SystemMailMessageData.Add(TypeNo, sMessage);
                }
            }
        }
	}
	
	Dictionary<int, string> MailMessageData = null;
	/// <summary>
	/// Same cache pattern as getSystemMailMessage, over FLEXIBLE_MAIL.
	/// </summary>
	public string getMailMessage(int MailTypeNo)
	{
		if(MailMessageData == null)
		{
			MailMessageData = new Dictionary<int, string>();
			StringBuilder sb = CommonNew.StrBuilder;
			sb.AppendFormat("select mail_type_no, mail_message from FLEXIBLE_MAIL where mail_lang = '{0}' ", SingleInstance<GameManager>.Instance.GameLanguage);

			DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());

			for(int i=0; i<dt.Rows.Count;++i)
			{
				int TypeNo = (int)dt.Rows[i]["mail_type_no"];
				string sMessage = (string)dt.Rows[i]["mail_message"];

				MailMessageData.Add(TypeNo, sMessage);
			}
		}

		if(MailMessageData.ContainsKey(MailTypeNo))
		{
			return MailMessageData[MailTypeNo];
		}

		return null;
	}

	/// <summary>
	/// Same merge rule as UpdateSystemMailData, over FLEXIBLE_MAIL, and a no-op before the cache
	/// exists.
	/// </summary>
	public void UpdateMailData(int MailUpdate)
	{
		if(MailMessageData != null)
		{
			StringBuilder sb = CommonNew.StrBuilder;
			sb.AppendFormat("select mail_type_no, mail_message from FLEXIBLE_MAIL where mail_lang = '{0}' and mail_update_time = {1} ", SingleInstance<GameManager>.Instance.GameLanguage, MailUpdate);

			DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery(sb.ToString());

			for(int i=0; i<dt.Rows.Count;++i)
			{
				int TypeNo = (int)dt.Rows[i]["mail_type_no"];
				string sMessage = (string)dt.Rows[i]["mail_message"];
				if(MailMessageData.ContainsKey(TypeNo))
				{
					MailMessageData[TypeNo] = sMessage;
				}
				else
				{
					MailMessageData.Add(TypeNo, sMessage);
				}
			}
		}
	}


	
	/// <summary>
	/// Index 0 holds the personal comment and index 1 the service comment; null until
	/// getAccessTerms runs.
	/// </summary>
	string[] AccessTermsData = null;
	/// <summary>
	/// Not cached: each call queries the main database for the current language and returns the
	/// first row's update_date, or an empty string when there is none.
	/// </summary>
	public string getAccessTermUpdateTime()
	{
		StringBuilder sb = CommonNew.StrBuilder;
		sb.AppendFormat("select update_date from INFO_CLIENT_ACCESS_TERMS where lang = '{0}'", SingleInstance<GameManager>.Instance.GameLanguage);
		DataTable gdt = SingleInstance<DBManager>.Instance.MainDatabase.ExecuteQuery(sb.ToString());
		string updateDate = string.Empty;
		if (gdt.Rows.Count > 0)
		{
			updateDate = (string)gdt.Rows[0]["update_date"];
		}

		return updateDate;
	}

    /// <summary>
    /// True only once getAccessTerms has built the array, whatever text it holds.
    /// </summary>
    public bool IsAcecessTerms()
    {
        if (AccessTermsData == null)
            return false;
        return true;
    }
	/// <summary>
	/// Built once for the current language. With several rows the last one wins, and with none both
	/// slots stay null inside a non-null array.
	/// </summary>
	public string[] getAccessTerms()
	{
		if(AccessTermsData == null)
		{
			AccessTermsData = new string[2];
			StringBuilder sb = CommonNew.StrBuilder;
			sb.AppendFormat("select personal_comment, service_comment from INFO_CLIENT_ACCESS_TERMS where lang = '{0}'", SingleInstance<GameManager>.Instance.GameLanguage);
			DataTable gdt = SingleInstance<DBManager>.Instance.MainDatabase.ExecuteQuery(sb.ToString());
			for (int i = 0; i < gdt.Rows.Count; i++)
			{
				AccessTermsData[0] = (string)gdt.Rows[i]["personal_comment"];
				AccessTermsData[1] = (string)gdt.Rows[i]["service_comment"];
			}

		}

		return AccessTermsData;
	}




	Dictionary<int, List<CommonObj>> UserLevelRewardList = null;
    /// <summary>
    /// Returns every level's rewards as a list of pairs, a new list on each call that shares the
    /// reward lists with the cache.
    /// </summary>
    public List<KeyValuePair<int, List<CommonObj>>> getUserLevelUpAllReward()
    {
        getUserLevelUpReward(0);
        return UserLevelRewardList.ToList();
    }
    /// <summary>
    /// Loads INFO_USER_LEVEL_REWARD once, keyed by user_level, and returns null for a level with no
    /// row.
    /// </summary>
    public List<CommonObj> getUserLevelUpReward(int TargetLevel)
    {
        if (UserLevelRewardList == null)
        {
            UserLevelRewardList = new Dictionary<int, List<CommonObj>>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_USER_LEVEL_REWARD");

            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int RewardLevel = (int)dt.Rows[i]["user_level"];
                    string sRewardData = (string)dt.Rows[i]["user_reward"];
                    SimpleJSON.JSONNode compositon = SimpleJSON.JSON.Parse(sRewardData);
                    List<CommonObj> Back = new List<CommonObj>();
                    for (int j = 0; j < compositon.Count; j++)
                    {
                        // Each element of the reward JSON array becomes a game object through
                        // MakeObj; elements it cannot turn into an object are left out.
                        CommonObj co = SingleInstance<GameManager>.Instance.MakeObj(compositon[j]);
                        if (co != null)
                            Back.Add(co);
                    }
                    UserLevelRewardList.Add(RewardLevel, Back);
                }
            }
        }

        if (UserLevelRewardList.ContainsKey(TargetLevel))
            return UserLevelRewardList[TargetLevel];
        return null;
    }

    /// <summary>
    /// Builds recipes once from every COMBINE-type item that makeItem turns into a Combine, keyed
    /// by that item's RecipeNo, so the lookup argument is compared with recipe numbers. A missing
    /// key returns a new empty RecipeInfoData.
    /// </summary>
    public Recipe.RecipeInfoData getRecipeData(int ItemNo)
    {
        if (RecipeInfoData == null)
        {
            RecipeInfoData = new Dictionary<int, Recipe.RecipeInfoData>();
            List<Item.ItemInfoData> CombineItemData = getItemListWithType(Item.ENUM_ITEM_TYPE.COMBINE);
            for (int i = 0; i < CombineItemData.Count; i++)
            {
                Combine NewData = SingleInstance<GameManager>.Instance.makeItem(CombineItemData[i].ItemNo) as Combine;
                if (NewData != null)
                {
                    RecipeInfoData.Add(NewData.RecipeNo, new Recipe.RecipeInfoData(NewData));
                }
            }
        }

        if (RecipeInfoData.ContainsKey(ItemNo))
            return RecipeInfoData[ItemNo];

        return new Recipe.RecipeInfoData();
    }

    Dictionary<int, Combine.CombineInfoData> CombineData = null;
    /// <summary>
    /// Loads INFO_COMBINE once, keyed by CombineNo, and returns null for an unknown number.
    /// </summary>
    public Combine.CombineInfoData getCombineData(int ItemParam)
    {
        if (CombineData == null)
        {
            CombineData = new Dictionary<int, Combine.CombineInfoData>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_COMBINE");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Combine.CombineInfoData NewData = new Combine.CombineInfoData(dt.Rows[i]);
                CombineData.Add(NewData.CombineNo, NewData);
            }

            // UpdateMaterial runs for each entry only after every row is in the dictionary.
            var enumtor = CombineData.GetEnumerator();
            while(enumtor.MoveNext())
            {
                enumtor.Current.Value.UpdateMaterial();
            }
        }

        if (CombineData.ContainsKey(ItemParam))
            return CombineData[ItemParam];

        return null;
    }




    Dictionary<int, RoyalRumble.RoyalRumbleLeague> RoyalRumbleLeagueData = null;
    /// <summary>
    /// Loads INFO_RUMBLE_BATTLE once in ascending league_no order, keyed by each LeagueNo. An
    /// unknown league returns a new empty league object, not null.
    /// </summary>
    public RoyalRumble.RoyalRumbleLeague getRoyalRumbleLeagueData(int LeagueNo)
    {
        if (RoyalRumbleLeagueData == null)
        {
            RoyalRumbleLeagueData = new Dictionary<int, RoyalRumble.RoyalRumbleLeague>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_RUMBLE_BATTLE order by league_no asc");
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];
				RoyalRumble.RoyalRumbleLeague Data = new RoyalRumble.RoyalRumbleLeague(dr);
				RoyalRumbleLeagueData.Add(Data.LeagueNo, Data);
			}
        }

        if (RoyalRumbleLeagueData.ContainsKey(LeagueNo))
            return RoyalRumbleLeagueData[LeagueNo];

        return new RoyalRumble.RoyalRumbleLeague();
    }

    /// <summary>
    /// getRoyalRumbleLeagueData(0) only forces the load; the whole dictionary is then returned.
    /// </summary>
    public Dictionary<int, RoyalRumble.RoyalRumbleLeague> getRoyalRumbleLeagueDictionaryData()
    {
        getRoyalRumbleLeagueData(0);
        return RoyalRumbleLeagueData;
    }




    Dictionary<int, List<Item>> GuildAttendData = null;
    /// <summary>
    /// Groups guild attendance rewards by guild grade in attend_no order. Each reward text is
    /// turned into an object, and only results that are Item objects are kept.
    /// </summary>
    public List<Item> getGuildAttendData(int GradeNo)
    {
        if (GuildAttendData == null)
        {
            GuildAttendData = new Dictionary<int, List<Item>>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_ATTEND order by attend_no asc");

			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];
				int GuildGradeNo = (int)dr["guild_grade_no"];
				string sReward = (string)dr["attend_reward"];

				if (!GuildAttendData.ContainsKey(GuildGradeNo))
					GuildAttendData.Add(GuildGradeNo, new List<Item>());

				CommonObj Reward = SingleInstance<GameManager>.Instance.MakeObjForString(sReward);
				Item NewObject = Reward as Item;
				if (NewObject != null)
					GuildAttendData[GuildGradeNo].Add(NewObject);
			}
        }

        if (GuildAttendData.ContainsKey(GradeNo))
            return GuildAttendData[GradeNo];

        return null;
    }

    Dictionary<int, GuildDonation> GuildDonationData = null;
    /// <summary>
    /// Loads INFO_GUILD_DONATION once; a repeated number keeps the last row. An unknown number
    /// returns a new empty GuildDonation.
    /// </summary>
    public GuildDonation getGuildDonationData(int DonationNo)
    {
        if (GuildDonationData == null)
        {
            GuildDonationData = new Dictionary<int, GuildDonation>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_DONATION");
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];
				GuildDonation NewData = new GuildDonation(dr);
				if (!GuildDonationData.ContainsKey(NewData.No))
					GuildDonationData.Add(NewData.No, NewData);
				else
					GuildDonationData[NewData.No] = NewData;
			}
        }

        if (GuildDonationData.ContainsKey(DonationNo))
            return GuildDonationData[DonationNo];

        return new GuildDonation();
    }


    Dictionary<int, int> GuildPointData = null;
    /// <summary>
    /// Upgrade points per guild grade; a repeated grade keeps the last row's point, and an unknown
    /// grade returns 0.
    /// </summary>
    public int getGuildPointData(int GradeNo)
    {
        if (GuildPointData == null)
        {
            GuildPointData = new Dictionary<int, int>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_POINT");
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];
				int GuildGradeNo = (int)dr["guild_grade_no"];
				int Point = (int)dr["guild_upgrade_point"];
				if (!GuildPointData.ContainsKey(GuildGradeNo))
					GuildPointData.Add(GuildGradeNo, 0);// default 0
				GuildPointData[GuildGradeNo] = Point;
			}
        }

        if (GuildPointData.ContainsKey(GradeNo))
            return GuildPointData[GradeNo];

        return 0;
    }

    List<string> GuildRegionMainData = null;
    /// <summary>
    /// Region numbers, as text, of every active main guild region, in row order, built once.
    /// </summary>
    public List<string> getGuildRegionMainData()
    {
        if (GuildRegionMainData == null)
        {
            GuildRegionMainData = new List<string>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from FLEXIBLE_GUILD_REGION_MAIN");
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];
				int RegionNo = (int)dr["region_no"];
				int Active = (int)dr["is_active"];
				if (Active == 1)
					GuildRegionMainData.Add(RegionNo.ToString());
			}
        }

        return GuildRegionMainData;
    }

    Dictionary<int, List<string>> GuildRegionSubData = null;
    /// <summary>
    /// Sub-regions per main region as "region-sub" text, e.g. region 3 sub 2 gives "3-2". A region
    /// with only inactive subs still has an empty list, so null means the region never appeared at
    /// all.
    /// </summary>
    public List<string> getGuildRegionSubData(int RegionNo)
    {
        if (GuildRegionSubData == null)
        {
            GuildRegionSubData = new Dictionary<int, List<string>>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from FLEXIBLE_GUILD_REGION_SUB");
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];
				int NewRegionNo = (int)dr["region_no"];
				int RegionSubNo = (int)dr["region_sub_no"];
				int Active = (int)dr["is_active"];
				if (!GuildRegionSubData.ContainsKey(NewRegionNo))
					GuildRegionSubData.Add(NewRegionNo, new List<string>());
				if (Active == 1)
					GuildRegionSubData[NewRegionNo].Add(CommonNew.StrBuilder.AppendFormat("{0}-{1}", NewRegionNo, RegionSubNo).ToString());
			}
        }

        if (GuildRegionSubData.ContainsKey(RegionNo))
            return GuildRegionSubData[RegionNo];

        return null;
    }


    Dictionary<GuildShop.ENUM_GUILD_SHOP_TAB, List<GuildShop>> GuildShopData = null;

    /// <summary>
    /// Guild shop entries grouped by tab, built once; a tab with no entries returns null.
    /// </summary>
    public List<GuildShop> getGuildShopData(GuildShop.ENUM_GUILD_SHOP_TAB tab)
    {
        if (GuildShopData == null)
        {
            GuildShopData = new Dictionary<GuildShop.ENUM_GUILD_SHOP_TAB, List<GuildShop>>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_GUILD_SHOP");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                GuildShop NewData = new GuildShop(dr);
                if (!GuildShopData.ContainsKey(NewData.GuildShopTab))
                    GuildShopData.Add(NewData.GuildShopTab, new List<GuildShop>());

                GuildShopData[NewData.GuildShopTab].Add(NewData);
            }
        }

        if (GuildShopData.ContainsKey(tab))
            return GuildShopData[tab];

        return null;
    }


    Dictionary<Piece.ENUM_PIECE_TYPE, List<Piece>> PieceData = null;

    /// <summary>
    /// Pieces grouped by type, built once from every INFO_PIECE row; a type with no pieces returns
    /// null.
    /// </summary>
    public List<Piece> getPieceData(Piece.ENUM_PIECE_TYPE tab)
    {
        if (PieceData == null)
        {
            PieceData = new Dictionary<Piece.ENUM_PIECE_TYPE, List<Piece>>();
            DataTable pieceData = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_PIECE");
            for (int i = 0; i < pieceData.Rows.Count; i++)
            {
                DataRow dr = pieceData.Rows[i];
                Piece NewData = new Piece(dr);
                if (!PieceData.ContainsKey(NewData.Type))
                    PieceData.Add(NewData.Type, new List<Piece>());

                PieceData[NewData.Type].Add(NewData);
            }
        }

        if (PieceData.ContainsKey(tab))
            return PieceData[tab];

        return null;
    }

    Dictionary<int, List<Piece>> CreaturePieceData = null;

    /// <summary>
    /// Groups creature pieces by the book number of the creature each completes, built once from
    /// getPieceData. Only pieces whose target is an ENABLE Creature count.
    /// </summary>
    public List<Piece> getPieceCreatureData(int BookNo)
    {
        if (CreaturePieceData == null)
        {
            List<Piece> creaturePieces = getPieceData(Piece.ENUM_PIECE_TYPE.CREATURE);
            CreaturePieceData = new Dictionary<int, List<Piece>>();

            for (int i = 0; i < creaturePieces.Count; i++)
            {
                Creature targetCreature = creaturePieces[i].CompleteTarget as Creature;

                // Pieces whose CompleteTarget is not a Creature, or whose creature is not ENABLE,
                // are skipped.
                if (targetCreature == null || targetCreature.mInfo.EnableType != CharInfoStruct.ENUM_ENABLE_TYPE.ENABLE)
                    continue;

                if (!CreaturePieceData.ContainsKey(targetCreature.mInfo.CharBookNo))
                    CreaturePieceData.Add(targetCreature.mInfo.CharBookNo, new List<Piece>());

                Piece tempPiece = creaturePieces[i];
                // The book's list is created before this check, so a book whose pieces are all
                // inactive maps to an empty list rather than null.
                if (tempPiece.Activated == 1)
                    CreaturePieceData[targetCreature.mInfo.CharBookNo].Add(tempPiece);
            }
        }

        if (CreaturePieceData.ContainsKey(BookNo))
            return CreaturePieceData[BookNo];

        return null;
    }




    Dictionary<int, RandomBox.RandomBoxData> RandomBoxData = null;

    /// <summary>
    /// Loads INFO_RANDOM_BOX once, keyed by box_no, and returns null for an unknown box.
    /// </summary>
    public RandomBox.RandomBoxData getRandomBoxData(int ItemParam)
    {
        if (RandomBoxData == null)
        {
            RandomBoxData = new Dictionary<int, RandomBox.RandomBoxData>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_RANDOM_BOX");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                RandomBox.RandomBoxData NewData = new RandomBox.RandomBoxData(dt.Rows[i]);
                int nKey = (int)dt.Rows[i]["box_no"];
                RandomBoxData.Add(nKey, NewData);
            }
        }

        if (RandomBoxData.ContainsKey(ItemParam))
            return RandomBoxData[ItemParam];

        return null;
    }

    Dictionary<Creature.Transmission.ENUM_TRANSMISSION_TYPE, List<Creature.Transmission>> CreatureTransmissionData = null;

    /// <summary>
    /// Transmission steps are grouped by type in ascending level order. The result is the highest
    /// step whose level is at or below Level; with IsNext set it is the first step above Level
    /// instead. With steps at levels 0, 5 and 10, Level 7 gives the step at 5, or the step at 10
    /// with IsNext.
    /// </summary>
    public Creature.Transmission getTransmissionData(Creature.Transmission.ENUM_TRANSMISSION_TYPE Type, int Level, bool IsNext = false)
    {
        if (CreatureTransmissionData == null)
        {
            CreatureTransmissionData = new Dictionary<Creature.Transmission.ENUM_TRANSMISSION_TYPE, List<Creature.Transmission>>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_CREATURE_TRANSMISSION order by level asc");
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				Creature.Transmission NewData = new Creature.Transmission(dt.Rows[i]);
				Creature.Transmission.ENUM_TRANSMISSION_TYPE key = (Creature.Transmission.ENUM_TRANSMISSION_TYPE)(int)dt.Rows[i]["transmission_no"];
				if (!CreatureTransmissionData.ContainsKey(key))
					CreatureTransmissionData.Add(key, new List<Creature.Transmission>());
				CreatureTransmissionData[key].Add(NewData);
			}
        }

        Creature.Transmission returnValue = new Creature.Transmission();
        if (CreatureTransmissionData.ContainsKey(Type))
        {
            for (int i = 0; i < CreatureTransmissionData[Type].Count; i++)
            {
                // If Level is at or past the last step, the loop never breaks and the last step is
                // returned, even with IsNext. If Level is below the first step and IsNext is
                // false, the new empty Transmission created above is returned.
                if (Level >= CreatureTransmissionData[Type][i].Level)
                {
                    returnValue = CreatureTransmissionData[Type][i];
                }
                else
                {
                    if (IsNext) // 다음 단계 데이터 갱신
                    {
                        returnValue = CreatureTransmissionData[Type][i];
                    }
                    break;
                }
            }
        }

        return returnValue;
    }

    Dictionary<int, Dictionary<Creature.Transmission.ENUM_TRANSMISSION_TYPE, int>> CreatureTransmissionLimitData = null;
    /// <summary>
    /// Limit values keyed by rarity then transmission type; an unknown transmission_no is stored
    /// under NONE. The first row for a rarity and type pair wins, and a missing pair returns 0.
    /// </summary>
    public int getTransmissionLimitData(int Rarity, Creature.Transmission.ENUM_TRANSMISSION_TYPE Type)
    {
        if (CreatureTransmissionLimitData == null)
        {
            CreatureTransmissionLimitData = new Dictionary<int, Dictionary<Creature.Transmission.ENUM_TRANSMISSION_TYPE, int>>();

            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_CREATURE_TRANSMISSION_LIMIT");

			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];

				int newRarity = (int)dr["rarity"];
				
				Creature.Transmission.ENUM_TRANSMISSION_TYPE NewTransmissionType = Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE;
																  
				int nTransmissionValue = (int)dr["transmission_no"];
				if (System.Enum.IsDefined(typeof(Creature.Transmission.ENUM_TRANSMISSION_TYPE), nTransmissionValue))
					NewTransmissionType = (Creature.Transmission.ENUM_TRANSMISSION_TYPE)nTransmissionValue;

				int TransmissionLimitValue = (int)dr["limit_value"];

				if (!CreatureTransmissionLimitData.ContainsKey(newRarity))
					CreatureTransmissionLimitData.Add(newRarity, new Dictionary<Creature.Transmission.ENUM_TRANSMISSION_TYPE, int>());

				if (!CreatureTransmissionLimitData[newRarity].ContainsKey(NewTransmissionType))
					CreatureTransmissionLimitData[newRarity].Add(NewTransmissionType, TransmissionLimitValue);
			}
        }

        if (CreatureTransmissionLimitData.ContainsKey(Rarity) && CreatureTransmissionLimitData[Rarity].ContainsKey(Type))
            return CreatureTransmissionLimitData[Rarity][Type];

        return 0;
    }

    /// <summary>
    /// Built once in quest_beginer_no order from QuestList, which holds active quests only. An
    /// entry is kept only when its target quest is found there.
    /// </summary>
    public List<QuestBeginer> getQuestBeginerList()
    {
        if (BeginerQuestList == null)
        {
            List<Quest> tmpQuest = QuestList;
            BeginerQuestList = new List<QuestBeginer>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_QUEST_BEGINER order by quest_beginer_no asc");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                QuestBeginer NewData = new QuestBeginer(dr);
                Quest targetQuest = tmpQuest.Find(target =>
                {
                    return target.QuestNo == NewData.TargetQuestNo;
                });
                if (targetQuest != null)
                {
                    NewData.setTargetQuest(targetQuest);
                    BeginerQuestList.Add(NewData);
                }

                // The link quest is attached whenever it is found, including to entries that were
                // not added to the list.
                Quest linkData = tmpQuest.Find(target => target.QuestNo == NewData.LinkQuestNo);
                if (linkData != null)
                {
                    NewData.setLinkQuest(linkData);
                }
            }
        }

        return BeginerQuestList;
    }
    Dictionary<string, List<int>> DayDungeonOrderDic = null;
    /// <summary>
    /// Loads INFO_DAYDUNGEON_ORDER once, keyed by the day column as text, each value a list of
    /// dungeon ids from a JSON array. Today's key is DayOfWeek as a number, Sunday 0 through
    /// Saturday 6, so a missing day throws KeyNotFoundException.
    /// </summary>
    public List<int> getTodayDayDungeonIds()
    {
        if (DayDungeonOrderDic == null)
        {
            DayDungeonOrderDic = new Dictionary<string, List<int>>();
            DataTable table = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_DAYDUNGEON_ORDER");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                string dateString = row["day"].ToString();
                SimpleJSON.JSONNode dungeonIdJson = SimpleJSON.JSON.Parse(row["dungeon_id"].ToString());
                List<int> idList = new List<int>();
                for (int j = 0; j < dungeonIdJson.Count; j++)
                {
                    idList.Add(dungeonIdJson[j].AsInt);
                }
                DayDungeonOrderDic.Add(dateString, idList);
            }
        }

        int nDatetype = (int)SingleInstance<GameManager>.Instance.NowDate.DayOfWeek;
        string Key = nDatetype.ToString();
        return DayDungeonOrderDic[Key];
    }
    Dictionary<string, OpenContent> OpenContentDic = null;
    List<OpenContent> OpenContentList = null;
    /// <summary>
    /// Builds the content list once from the keyed dictionary after getOpenContent(null) has loaded
    /// it, then finds by ContentNo with a linear search; returns null when nothing matches.
    /// </summary>
    public OpenContent getOpenContent(int ContentNo)
    {
        getOpenContent(null);
        if (OpenContentList == null)
        {
            OpenContentList = new List<OpenContent>();
            var enumtor = OpenContentDic.GetEnumerator();
            while (enumtor.MoveNext())
            {
                OpenContentList.Add(enumtor.Current.Value);
            }
        }
        OpenContent returnValue = OpenContentList.Find(target => target.ContentNo == ContentNo);
        return returnValue;
    }
    /// <summary>
    /// Loads INFO_OPEN_CONTENT once, keyed by each entry's Key; a repeated key would make
    /// Dictionary.Add throw. A null, empty or unknown key returns null.
    /// </summary>
    public OpenContent getOpenContent(string Key)
    {
        if (OpenContentDic == null)
        {
            OpenContentDic = new Dictionary<string, OpenContent>();
            DataTable gdt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_OPEN_CONTENT");

            for (int i = 0; i < gdt.Rows.Count; i++)
            {
                DataRow dr = gdt.Rows[i];
                OpenContent NewData = new OpenContent(dr);
                OpenContentDic.Add(NewData.Key, NewData);
            }
        }

        if (!string.IsNullOrEmpty(Key) && OpenContentDic.ContainsKey(Key))
            return OpenContentDic[Key];
        return null;
    }

    /// <summary>
    /// getOpenContent(0) makes sure both the dictionary and the list exist; the shared list is
    /// returned.
    /// </summary>
    public List<OpenContent> getOpenContentList()
    {
        getOpenContent(0);
        return OpenContentList;
    }
    /// <summary>
    /// Merges a server payload into the special-quest list: new quest numbers are added and known
    /// ones updated in place. The first call also loads the new-icon table and deletes rows for
    /// quests the server no longer sent; later calls skip that step. It must run before the
    /// new-icon update methods, which rely on the two dictionaries it creates.
    /// </summary>
    public void setInfoSpecialQuest(SimpleJSON.JSONNode json)
    {
        if(_InfoSpecialQuestList == null)
        {
            _InfoSpecialQuestList = new List<SpecialQuest>();
        }

        // The stored last-updated text changes only when the payload carries the field.
        if(json["flexible_special_quest_last_updated"] != null)
        {
            _InfoSpecialQuestListLastUpdated = json["flexible_special_quest_last_updated"].Value;
        }
        List<int> serverQuestList = new List<int>();

        SimpleJSON.JSONNode questData = json["flexible_special_quest"];
        if(questData != null)
        {
            for(int i = 0;i < questData.Count;i++)
            {
                // Quests are matched on quest_no; serverQuestList records every number in this
                // payload for the deletion step below.
                SpecialQuest existQuest = _InfoSpecialQuestList.Find(target => target.no == questData[i]["quest_no"].AsInt);
                if(existQuest == null)
                {
                    SpecialQuest addQuest = new SpecialQuest(questData[i]);
                    _InfoSpecialQuestList.Add(addQuest);
                    serverQuestList.Add(addQuest.no);
                }
                else
                {
                    existQuest.setData(questData[i]);
                    serverQuestList.Add(existQuest.no);
                }
            }
        }

        if(_UserSpecialQuestNewTodoDic == null)
        {
            _UserSpecialQuestNewTodoDic = new Dictionary<int, int>();
        }

        // Loaded only once; both dictionaries are filled from the same rows, so they start with
        // the same keys.
        if(_UserSpecialQuestNewIconDateDic == null)
        {
            _UserSpecialQuestNewIconDateDic = new Dictionary<int, System.DateTime>();
            DataTable newIconTable = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_USER_SPECIAL_QUEST_NEWICON");
            for(int i = 0;i < newIconTable.Rows.Count;i++)
            {
                int questNo = (int)newIconTable.Rows[i]["quest_no"];
                string date = (string)newIconTable.Rows[i]["last_date"];
                _UserSpecialQuestNewIconDateDic.Add(questNo, System.DateTime.Parse(date));
                _UserSpecialQuestNewTodoDic.Add(questNo, (int)newIconTable.Rows[i]["new_todo"]);
            }
            // Deletion runs only when the payload held at least one quest, so an empty payload
            // never clears the icon table. Rows whose quest_no is absent from this payload are
            // removed from both dictionaries and from the table.
            if(serverQuestList.Count > 0)
            {
                List<int> exitQuestNoList = new List<int>(_UserSpecialQuestNewIconDateDic.Keys);
                List<string> deleteQuestNoList = new List<string>();
                for(int i = 0;i < exitQuestNoList.Count;i++)
                {
                    int existQuestNo = exitQuestNoList[i];
                    if(!serverQuestList.Contains(existQuestNo))
                    {
                        _UserSpecialQuestNewIconDateDic.Remove(existQuestNo);
                        _UserSpecialQuestNewTodoDic.Remove(existQuestNo);
                        deleteQuestNoList.Add(existQuestNo.ToString());
                    }
                }
                // The removed numbers are joined for the IN list, e.g. quests 12 and 15 give
                // "12,15".
                string deleteString = string.Join(",", deleteQuestNoList.ToArray());
                SingleInstance<DBManager>.Instance.ExecuteNonQuery(
                    CommonNew.StrBuilder.AppendFormat("delete from INFO_USER_SPECIAL_QUEST_NEWICON where quest_no in ({0})", deleteString).ToString());
            }
        }
    }
    /// <summary>
    /// Records the current time for each quest that still counts as new: its start is no more than
    /// two days ago and it either has no icon record or was last recorded more than three hours
    /// ago. It needs setInfoSpecialQuest to have created the icon-date dictionary.
    /// </summary>
    public void updateSpecialQuestNewIconDate(List<SpecialQuest> questList)
    {
        System.DateTime nowDate = SingleInstance<GameManager>.Instance.NowDate;
        List<int> updateList = new List<int>();
        for(int i = 0;i < questList.Count;i++)
        {
            System.DateTime startDate = questList[i].startDate;
            // A quest that started three days ago is skipped, since now is later than start plus
            // two days.
            if(nowDate.CompareTo(startDate.AddDays(2)) == 1)
            {
                continue;
            }
            int questNo = questList[i].no;
            if(!_UserSpecialQuestNewIconDateDic.ContainsKey(questNo))
            {
                updateList.Add(questNo);
                continue;
            }
            System.DateTime enableDate = _UserSpecialQuestNewIconDateDic[questNo];
            // For example, a record at 09:00 is refreshed at 12:01 but not at 11:00.
            System.DateTime addHourDate = enableDate.AddHours(3);
            if(nowDate.CompareTo(addHourDate) == 1)
            {
                updateList.Add(questNo);
                continue;
            }
        }
        var strBuilder = CommonNew.StrBuilder;
        // One statement writes every row through a chain of SELECTs joined by UNION, e.g. "select
        // 12, '<time>' UNION select 15, '<time>'"; the time is formatted as yyyy-MM-dd HH:mm:ss.
        strBuilder.AppendFormat("insert or replace into INFO_USER_SPECIAL_QUEST_NEWICON (quest_no, last_date)");
        for(int i = 0;i < updateList.Count;i++)
        {
            if(i > 0)
                strBuilder.AppendFormat(" UNION ");
            strBuilder.AppendFormat("select {0}, '{1}'", updateList[i], nowDate.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        if(updateList.Count > 0)
        {
            SingleInstance<DBManager>.Instance.ExecuteNonQuery(strBuilder.ToString());
            _UserSpecialQuestNewIconDateDic.Clear();
            DataTable newIconTable = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_USER_SPECIAL_QUEST_NEWICON");
            for(int i = 0;i < newIconTable.Rows.Count;i++)
            {
                int questNo = (int)newIconTable.Rows[i]["quest_no"];
                string date = (string)newIconTable.Rows[i]["last_date"];
                _UserSpecialQuestNewIconDateDic.Add(questNo, System.DateTime.Parse(date));
            }
        }
    }
    public void updateSpecialQuestNewTodo(int updateValue)
    {
        SingleInstance<DBManager>.Instance.ExecuteNonQuery("update INFO_USER_SPECIAL_QUEST_NEWICON set new_todo = " + updateValue);
        _UserSpecialQuestNewTodoDic.Clear();
        DataTable newIconTable = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_USER_SPECIAL_QUEST_NEWICON");
        for(int i = 0;i < newIconTable.Rows.Count;i++)
        {
            int questNo = (int)newIconTable.Rows[i]["quest_no"];
            int todoValue = (int)newIconTable.Rows[i]["new_todo"];
            _UserSpecialQuestNewTodoDic.Add(questNo, todoValue);
        }
    }

    /// <summary>
    /// Purchase limit per currency-shop item, loaded once; an item with no row returns 0, and a
    /// repeated item_no would make Dictionary.Add throw.
    /// </summary>
    public int getCurrencyShopItemLimitCount(int itemNo)
    {
        if(CurrencyShopItemLimitData == null)
        {
            CurrencyShopItemLimitData = new Dictionary<int, int>();
            DataTable currencyShop = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_CURRENCY_SHOP");
            for(int i = 0;i < currencyShop.Rows.Count;i++)
            {
                CurrencyShopItemLimitData.Add((int)currencyShop.Rows[i]["item_no"], (int)currencyShop.Rows[i]["limit_count"]);
            }
        }
        if(CurrencyShopItemLimitData.ContainsKey(itemNo))
        {
            return CurrencyShopItemLimitData[itemNo];
        }
        return 0;
    }

    /// <summary>
    /// Loads FLEXIBLE_CONTENT_OPEN once; a repeated content_key keeps the last row. A key counts as
    /// open only when it is present and its enabled column equals 1.
    /// </summary>
    public bool IsContentOpen(string key)
    {
        if (FlexibleContentOpenDic == null)
        {
            FlexibleContentOpenDic = new Dictionary<string, bool>();
            DataTable dt = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from FLEXIBLE_CONTENT_OPEN");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                string sKey = (string)dr["content_key"];
                bool enabled = (int)dr["enabled"] == 1;

                if (!FlexibleContentOpenDic.ContainsKey(sKey))
                    FlexibleContentOpenDic.Add(sKey, enabled);
                else
                    FlexibleContentOpenDic[sKey] = enabled;
            }
        }
        return FlexibleContentOpenDic.ContainsKey(key) && FlexibleContentOpenDic[key];
    }
    /// <summary>
    /// Open check for the LEVEL_EXCEED content key.
    /// </summary>
    public bool IsContentOpenLevelExceed()
    {
        return IsContentOpen("LEVEL_EXCEED");
    }

    /// <summary>
    /// Attendance rewards by attend_no, built once. A reward text that does not become an Item is
    /// stored as null under its number, not skipped.
    /// </summary>
    public Dictionary<int, Item> getAllAttendRewards()
    {
        if(AttendRewardData == null)
        {
            AttendRewardData = new Dictionary<int, Item>();
            DataTable attendRewardTable = SingleInstance<DBManager>.Instance.ExecuteQuery("select * from INFO_ATTEND order by attend_no asc");
            if(attendRewardTable != null)
            {
                for(int i = 0;i < attendRewardTable.Rows.Count;i++)
                {
                    Item item = SingleInstance<GameManager>.Instance.MakeObjForString((string)attendRewardTable.Rows[i]["attend_reward"]) as Item;
                    int attendNo = (int)attendRewardTable.Rows[i]["attend_no"];
                    AttendRewardData.Add(attendNo, item);
                }
            }
        }

        return AttendRewardData;
    }

    /// <summary>
    /// Returns the filter kept for this type, creating and storing a default CreatureSortFilter on
    /// first request, so callers share and change the same object.
    /// </summary>
    public CreatureSortFilter getCreatureSortFilter(System.Type type)
    {
        if(_CreatureSortFilterDic == null)
        {
            _CreatureSortFilterDic = new Dictionary<System.Type, CreatureSortFilter>();
        }
        if(!_CreatureSortFilterDic.ContainsKey(type))
        {
            _CreatureSortFilterDic.Add(type, new CreatureSortFilter());
        }
        return _CreatureSortFilterDic[type];
    }
    /// <summary>
    /// Stores the filter under the type, adding or replacing.
    /// </summary>
    public void setCreatureSortFilter(System.Type type, CreatureSortFilter filter)
    {
        if(_CreatureSortFilterDic == null)
        {
            _CreatureSortFilterDic = new Dictionary<System.Type, CreatureSortFilter>();
        }
        if(_CreatureSortFilterDic.ContainsKey(type))
        {
            _CreatureSortFilterDic[type] = filter;
        }
        else
        {
            _CreatureSortFilterDic.Add(type, filter);
        }
    }

    List<int> _SummonEventNoList = null;

    /// <summary>
    /// Item numbers read once from the SummonEventItemNoList setting, parsed as a JSON array of
    /// integers.
    /// </summary>
    public List<int> SummonEventNoList
    {
        get
        {
            if (_SummonEventNoList == null)
            {
                _SummonEventNoList = new List<int>();
                SimpleJSON.JSONNode eventSummonNoList = SimpleJSON.JSON.Parse(getClientData("SummonEventItemNoList"));
                for (int i = 0; i < eventSummonNoList.Count; i++)
                {
                    _SummonEventNoList.Add(eventSummonNoList[i].AsInt);
                }
            }
            return _SummonEventNoList;
        }
    }

    /// <summary>
    /// Picks the summon effect rate list for 2 or 3 elements; any other count returns null.
    /// </summary>
    public List<int> GetSummonEffect_Rate(int elementNum)
    {
        switch(elementNum)
        {
            case 2:
                return NormalSummon_Effect_2Element_RateList;
            case 3:
                return NormalSummon_Effect_3Element_RateList;
        }
        return null;
    }

    /// <summary>
    /// Integer rates read once from the NormalSummon_Effect_3Element setting as a JSON array.
    /// </summary>
    List<int> _NormalSummon_Effect_3Element_RateList = null;
    List<int> NormalSummon_Effect_3Element_RateList
    {
        get
        {
            if(_NormalSummon_Effect_3Element_RateList == null)
            {
                _NormalSummon_Effect_3Element_RateList = new List<int>();
                SimpleJSON.JSONNode rateData = SimpleJSON.JSON.Parse(getClientData("NormalSummon_Effect_3Element"));
                for (int i = 0; i < rateData.Count; i++)
                {
                    _NormalSummon_Effect_3Element_RateList.Add(rateData[i].AsInt);
                }
            }
            return _NormalSummon_Effect_3Element_RateList;
        }
    }

    /// <summary>
    /// Integer rates read once from the NormalSummon_Effect_2Element setting as a JSON array.
    /// </summary>
    List<int> _NormalSummon_Effect_2Element_RateList = null;
    List<int> NormalSummon_Effect_2Element_RateList
    {
        get
        {
            if (_NormalSummon_Effect_2Element_RateList == null)
            {
                _NormalSummon_Effect_2Element_RateList = new List<int>();
                SimpleJSON.JSONNode rateData = SimpleJSON.JSON.Parse(getClientData("NormalSummon_Effect_2Element"));
                for (int i = 0; i < rateData.Count; i++)
                {
                    _NormalSummon_Effect_2Element_RateList.Add(rateData[i].AsInt);
                }
            }
            return _NormalSummon_Effect_2Element_RateList;
        }
    }



    Dictionary<int, List<int>> ShopItemNoList = null;
}
