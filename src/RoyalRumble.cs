/*
 * Holds a user's royal rumble state, updated from server JSON by setJsonData, which also records
 * point and rank changes and the league promotion flag. Static stamina costs are loaded from
 * client data by the first constructor call and shared by every instance. While the daily count is
 * under the maximum, RoyalRumbleStaminaData returns the configured stamina cost, and after that
 * the cash cost. League thresholds come from per-league rates looked up whenever the league number
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoyalRumble
{
	public enum ENUM_RUMBLE_LEAGUE_STATUS
	{
		NONE,
		UP,
		DOWN
	}

	/// <summary>
	/// Cost of one more battle; a CASH cost scales with the reward, and any other buy type returns
	/// the fixed price.
	/// </summary>
	public class RoyalRumbleStmina
	{
		private Item.ENUM_ITEM_BUY_TYPE _StaminaType;

		private int _Price;

		public Item.ENUM_ITEM_BUY_TYPE StaminaType
		{
			get
			{
				return this._StaminaType;
			}
		}

		protected RoyalRumbleStmina()
		{
		}

		public RoyalRumbleStmina(Item.ENUM_ITEM_BUY_TYPE StaminaType, int Price)
		{
			this._StaminaType = StaminaType;
			this._Price = Price;
		}

		public int Price(int Reward)
		{
			Item.ENUM_ITEM_BUY_TYPE staminaType = this.StaminaType;
			if (staminaType != Item.ENUM_ITEM_BUY_TYPE.CASH)
			{
				return this._Price;
			}
			// Floors reward times rate; a reward of 150 at rate 0.2 gives 30.
			return Mathf.FloorToInt((float)Reward * RoyalRumble.CashPriceRate);
		}
	}

	public struct RoyalRumbleLeague
	{
		public int LeagueNo;

		public int LeagueUpRate;

		public int LeagueDownRate;

		public RoyalRumbleLeague(DataRow row)
		{
			this.LeagueNo = (int)row["league_no"];
			this.LeagueUpRate = (int)row["league_up_rate"];
			this.LeagueDownRate = (int)row["league_down_rate"];
		}
	}

	private int _Rank;

	private int _UserCount;

	private int _Point;

	private int _DailyCount;

	private int _Power;

	private int _LeagueNo;

	private RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS _LeagueStatus;

	private int _ChangeRank;

	private int _ChangePoint;

	private int _SeasonWin;

	private int _SeasonLose;

	private int _SeasonDraw;

	private List<Creature> _BeforeBattleCreatureList;

	private static RoyalRumble.RoyalRumbleStmina Stamina;

	private static RoyalRumble.RoyalRumbleStmina CashStamina;

	private RoyalRumble.RoyalRumbleLeague LeagueData;

	/// <summary>
	/// Loaded lazily by MaxCount; 0 means not yet read.
	/// </summary>
	public static int _MaxCount;

	private static int StaminaCashPriceA;

	private static int StaminaCashPriceB;

	private static float CashPriceRate;

	public int Rank
	{
		get
		{
			return this._Rank;
		}
	}

	public int ChangeRank
	{
		get
		{
			return this._ChangeRank;
		}
	}

	public int Point
	{
		get
		{
			return this._Point;
		}
	}

	public int ChangePoint
	{
		get
		{
			return this._ChangePoint;
		}
	}

	public int DailyCount
	{
		get
		{
			return this._DailyCount;
		}
	}

	public int Power
	{
		get
		{
			return this._Power;
		}
	}

	public int UserCount
	{
		get
		{
			return this._UserCount;
		}
	}

	public int SeasonWin
	{
		get
		{
			return this._SeasonWin;
		}
	}

	public int SeasonLose
	{
		get
		{
			return this._SeasonLose;
		}
	}

	public int SeasonDraw
	{
		get
		{
			return this._SeasonDraw;
		}
	}

	public int LeagueNo
	{
		get
		{
			return this._LeagueNo;
		}
	}

	/// <summary>
	/// Reading this returns the pending UP or DOWN once and resets it to NONE, so a league change
	/// is reported a single time.
	/// </summary>
	public RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS LeagueStatus
	{
		get
		{
			RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS leagueStatus = this._LeagueStatus;
			this._LeagueStatus = RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS.NONE;
			return leagueStatus;
		}
	}

	public RoyalRumble.RoyalRumbleStmina RoyalRumbleStaminaData
	{
		get
		{
			// Uses the configured stamina cost until the daily count reaches the maximum, then the
			// cash cost.
			if (this.DailyCount < this.MaxCount)
			{
				return RoyalRumble.Stamina;
			}
			return RoyalRumble.CashStamina;
		}
	}

	public int MaxCount
	{
		get
		{
			if (RoyalRumble._MaxCount == 0)
			{
				RoyalRumble._MaxCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RoyalRumbleDailyCount"));
			}
			// AddCount raises the daily limit on top of the cached client value.
			return RoyalRumble._MaxCount + this.AddCount;
		}
	}

	public int RemainCount
	{
		get
		{
			return this.MaxCount - this.DailyCount;
		}
	}

	public bool IsEnableRumbleBattle
	{
		get
		{
			return this.RemainCount > 0;
		}
	}

	public int AddCount
	{
		get;
		set;
	}

	/// <summary>
	/// With UserCount 200 and a down rate of 10, this gives 200 - 20 = 180; a rate of 0 or less
	/// gives 0.
	/// </summary>
	public int LeagueDownCount
	{
		get
		{
			if (this.LeagueData.LeagueDownRate > 0)
			{
				return this.UserCount - Mathf.FloorToInt((float)this.UserCount * ((float)this.LeagueData.LeagueDownRate / 100f));
			}
			return 0;
		}
	}

	/// <summary>
	/// With UserCount 200 and an up rate of 10, this gives floor(200 * 0.10) = 20.
	/// </summary>
	public int LeagueUpCount
	{
		get
		{
			if (this.LeagueData.LeagueUpRate > 0)
			{
				return Mathf.FloorToInt((float)this.UserCount * ((float)this.LeagueData.LeagueUpRate / 100f));
			}
			return 0;
		}
	}

	public List<Creature> BeforeBattleCreatureList
	{
		get
		{
			return this._BeforeBattleCreatureList;
		}
	}

	public RoyalRumble()
	{
		// -1 marks "no previous value", so the first setJsonData records point and rank without
		// computing a change.
		this._Rank = -1;
		this._Point = -1;
		this._LeagueNo = -1;
		this._BeforeBattleCreatureList = new List<Creature>();
		// Client data is a JSON array of buy-type name and price, parsed only on the first
		// construction along with the cash rate.
		if (RoyalRumble.Stamina == null)
		{
			string clientData = SingleInstance<ClientDataManager>.Instance.getClientData("RoyalRumbleStamina");
			SimpleJSON.JSONNode jSONNode = SimpleJSON.JSON.Parse(clientData);
			Item.ENUM_ITEM_BUY_TYPE itemBuyType = Item.getItemBuyType((string)jSONNode[0]);
			int asInt = jSONNode[1].AsInt;
			RoyalRumble.Stamina = new RoyalRumble.RoyalRumbleStmina(itemBuyType, asInt);
			RoyalRumble.CashPriceRate = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RoyalRumbleStaminaCash"));
		}
		if (RoyalRumble.CashStamina == null)
		{
			RoyalRumble.CashStamina = new RoyalRumble.RoyalRumbleStmina(Item.ENUM_ITEM_BUY_TYPE.CASH, 0);
		}
	}

	/// <summary>
	/// Updates only the fields whose keys are present. ChangePoint is new minus old, while
	/// ChangeRank is old minus new, so moving from rank 50 to 40 gives +10.
	/// </summary>
	public void setJsonData(SimpleJSON.JSONNode data)
	{
		if (data["Point"] != null)
		{
			if (this._Point >= 0)
			{
				this._ChangePoint = data["Point"].AsInt - this.Point;
			}
			this._Point = data["Point"].AsInt;
		}
		if (data["Rank"] != null)
		{
			if (this._Rank >= 0)
			{
				this._ChangeRank = this.Rank - data["Rank"].AsInt;
			}
			this._Rank = data["Rank"].AsInt;
		}
		if (data["BattlePoint"] != null)
		{
			this._Power = data["BattlePoint"].AsInt;
		}
		if (data["DailyCount"] != null)
		{
			this._DailyCount = data["DailyCount"].AsInt;
		}
		if (data["UserCount"] != null)
		{
			this._UserCount = data["UserCount"].AsInt;
		}
		if (data["LeagueData"] != null)
		{
			// LeagueData is [league number, change], where 1 means UP, -1 means DOWN and anything
			// else means NONE.
			this._LeagueNo = data["LeagueData"][0].AsInt;
			int asInt = data["LeagueData"][1].AsInt;
			this._LeagueStatus = RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS.NONE;
			if (asInt != 0)
			{
				this._LeagueStatus = ((asInt != 1) ? ((asInt != -1) ? RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS.NONE : RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS.DOWN) : RoyalRumble.ENUM_RUMBLE_LEAGUE_STATUS.UP);
			}
			// League rates are fetched again only when the number differs from the cached struct,
			// whose default league number is 0.
			if (this.LeagueNo != this.LeagueData.LeagueNo)
			{
				this.LeagueData = SingleInstance<ClientDataManager>.Instance.getRoyalRumbleLeagueData(this.LeagueNo);
			}
		}
		if (data["SeasonData"] != null)
		{
			this._SeasonWin = data["SeasonData"][0].AsInt;
			this._SeasonLose = data["SeasonData"][1].AsInt;
			this._SeasonDraw = data["SeasonData"][2].AsInt;
		}
	}
}
