/*
 * Keeps the player's arena counters and reads the arena limits from client data on first use. The
 * stamina data and the daily count are static, so they are read once and shared by all Arena
 * instances; the reward object is kept per instance. RemainCount is the daily cap minus the
 * entries used, IsEnableArena needs at least one entry left, and IsNextRound holds while the round
 * is below five.
 */
using SimpleJSON;

public class Arena
{
	public class ArenaStmina
	{
		private int _PricePerLevel;

		public Item.ENUM_ITEM_BUY_TYPE StaminaType { get; private set; }

		public ArenaStmina(Item.ENUM_ITEM_BUY_TYPE StaminaType, int PricePerLevel)
		{
			this.StaminaType = StaminaType;
			this._PricePerLevel = PricePerLevel;
		}

		public int Price(int Level)
		{
			// Price grows linearly with level: at 100 per level, level 3 costs 300.
			return this._PricePerLevel * Level;
		}
	}

	private const int MaxRound = 5;

	private static ArenaStmina _StaminaData;
	private static int _MaxInCount;
	private CommonObj _ArenaReward;

	public int UserArenaCount { get; set; }
	public int UserArenaRound { get; set; }
	public bool IsArenaDraftReward { get; set; }
	public int UserArenaResultReward { get; set; }

	// Client data "ArenaStamina": [buy type, price per level].
	public ArenaStmina ArenaStaminaData
	{
		get
		{
			if (_StaminaData == null)
			{
				JSONNode data = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("ArenaStamina"));
				_StaminaData = new ArenaStmina(Item.getItemBuyType(data[0].Value), data[1].AsInt);
			}
			return _StaminaData;
		}
	}

	public int MaxInCount
	{
		get
		{
			// 0 means not read yet, so a stored daily count of 0 is parsed again on each read.
			if (_MaxInCount == 0)
			{
				_MaxInCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("ArenaDailyCount"));
			}
			return _MaxInCount;
		}
	}

	public int RemainCount
	{
		get { return MaxInCount - UserArenaCount; }
	}

	public bool IsEnableArena
	{
		get { return RemainCount > 0; }
	}

	public bool IsNextRound
	{
		// With MaxRound at 5, rounds 0 through 4 still have a next round.
		get { return UserArenaRound < MaxRound; }
	}

	public CommonObj ArenaReward
	{
		get
		{
			if (_ArenaReward == null)
			{
				_ArenaReward = SingleInstance<GameManager>.Instance.MakeObjForString(SingleInstance<ClientDataManager>.Instance.getClientData("ArenaReward"));
			}
			return _ArenaReward;
		}
	}
}
