/*
 * Represents a summon or ticket pull item whose settings come from a pull-table row. The row is
 * wrapped in ItemPullData and fetched by ItemParam in initDB. ItemPullData maps the row's
 * result-type strings to ENUM_SUMMON_TYPE and reads a one- or two-entry JSON rarity array into a
 * min/max range. The item's properties forward to that data, while UserSummonTime combines the
 * player's stored free-summon time for this ItemNo with the game clock. PullInfo is null until
 * initDB runs.
 */
using System.Data;
using SimpleJSON;

public class Item_Pull : Item, SummonRarityInterface {
    public enum ENUM_PULL_TYPE { SUMMON, TICKET }
    public enum ENUM_SUMMON_TYPE { CREATURE, EQUIP, WEAPON, ARMOR, ACC }
    /// <summary>
    /// Last known free-summon time from the player's SummonFreeTime; it starts at 0 and is kept
    /// as-is when the player has no entry for this item.
    /// </summary>
    private double _UserSummonTime;
    private ItemPullData PullInfo;
    private bool _IsEnablePay;

    public class ItemPullData {
        public int FreeSummonTime;
        public ENUM_SUMMON_TYPE SummonType;
        public bool IsEnablePay;
        public int MinRarity;
        public int MaxRarity;
        public ENUM_PULL_TYPE PullType;
        public int FixedRarity;
        public int StartBenefitFixedRarity;

        public ItemPullData(DataRow row) {
            FreeSummonTime = (int)row["pull_free_time"];
            // Any result type other than "EQUIP" is treated as a creature summon.
            switch ((string)row["pull_result_type"]) {
                case "EQUIP":
                    // An unrecognized detail type leaves SummonType at its default value,
                    // CREATURE.
                    switch((string)row["pull_result_detail_type"]) {
                        case "ACC":
                            SummonType = ENUM_SUMMON_TYPE.ACC;
                            break;
                        case "WEAPON":
                            SummonType = ENUM_SUMMON_TYPE.WEAPON;
                            break;
                        case "ARMOR":
                            SummonType = ENUM_SUMMON_TYPE.ARMOR;
                            break;
                        case "ALL":
                            SummonType = ENUM_SUMMON_TYPE.EQUIP;
                            break;
                    }
                    break;
                default:
                    SummonType = ENUM_SUMMON_TYPE.CREATURE;
                    break;
            }
            // Example: "[3]" gives Min 3 and Max 3, "[3,5]" gives Min 3 and Max 5, entries past
            // the second are ignored, and an empty array leaves both at 0.
            JSONNode data = JSONNode.Parse((string)row["pull_rarity_data"]);
            for(int i = 0; i < data.Count; ++i) {
                switch(i) {
                    case 0:
                        MinRarity = data[i].AsInt;
                        MaxRarity = data[i].AsInt;
                        break;
                    case 1:
                        MaxRarity = data[i].AsInt;
                        break;
                }
            }
            IsEnablePay = (int)row["pull_enable_pay"] == 1;
            // The column's integer is taken as the enum value: 0 is SUMMON and 1 is TICKET.
            PullType = (ENUM_PULL_TYPE)row["pull_type"];
            FixedRarity = (int)row["pull_fixed_rarity"];
            StartBenefitFixedRarity = (int)row["start_benefit_fixed_rarity"];
        }
    }

    private int FreeSummonTime { get { return PullInfo.FreeSummonTime; } }
    public ENUM_PULL_TYPE PullType { get { return PullInfo.PullType; } }
    public int FixedRarity { get { return PullInfo.FixedRarity; } }
    public ENUM_SUMMON_TYPE SummonType { get { return PullInfo.SummonType; } }
    public int StartBenefitFixedRarity { get { return PullInfo.StartBenefitFixedRarity; } }

    public double UserSummonTime {
        get {
            if (MonoSingleInstance<AccountManager>.Instance.Player.SummonFreeTime.ContainsKey(ItemNo)) {
                _UserSummonTime = MonoSingleInstance<AccountManager>.Instance.Player.SummonFreeTime[ItemNo];
            }

            // Zero or negative means the free summon is due. Example: a stored time of 1000 and
            // NowTime 1200 give -200.
            return (_UserSummonTime) - SingleInstance<GameManager>.Instance.NowTime;
        }
    }

    /// <summary>
    /// True only when the wait has elapsed and the pull has a free interval at all, that is,
    /// FreeSummonTime &gt; 0 via ProductIsBuyFree.
    /// </summary>
    public bool IsFreeSummon {
        get {
            return (
            UserSummonTime <= 0 && ProductIsBuyFree
            );
        }
    }
    public bool IsEnablePay { get { return PullInfo.IsEnablePay; } }

    public int MinRarity {get{return PullInfo.MinRarity;}}
    public int MaxRarity {get{return PullInfo.MaxRarity;}}

    protected override void initDB() {
        base.initDB();
        PullInfo = SingleInstance<ClientDataManager>.Instance.getPullData(ItemParam);
    }

    /// <summary>
    /// A pull whose pull_free_time is 0 never reports a free summon.
    /// </summary>
    public override bool ProductIsBuyFree { get { return FreeSummonTime > 0; } }
}
