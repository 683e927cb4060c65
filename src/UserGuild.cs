/*
 * Holds one user's guild membership and activity statistics. setJsonData copies a server JSON
 * object into the private fields and three donation dictionaries, and the plain properties expose
 * them. The Text properties turn ratios into display strings, sending finite percentages through
 * ConvertRateValue. TargetUser links back to the owning User and is read by GuildCreature and by
 * the battle-count and donation-share texts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using SimpleJSON;


public class UserGuild
{
    int _GuildNo = 0;														// 유저가 가입한 고신
    Guild.ENUM_GUILD_CLASS _GuildClass = Guild.ENUM_GUILD_CLASS.PERSONAL;     // 유저의 등급
	/// <summary>
	/// The three donation dictionaries map a donation number to its amount, filled from JSON
	/// objects in setJsonData.
	/// </summary>
	Dictionary<int, int> _GuildDailyDonationDic;							//일일 기여도
	Dictionary<int, int> _GuildWeeklyDonationDic;                              // 주간 기여도
    Dictionary<int, int> _GuildAccrueDonationDic;                              // 누적 기여도
    int _GuildWeeklyPoint = 0;												// 주간 포인트
    int _GuildWeeklyBattleWin = 0;											// 주간 승리수
    int _GuildWeeklyBattleLose = 0;											// 주간 패배수
    int _GuildWeeklyJoinBattle = 0;											// 주간 참여 수
	int _GuildWeeklyCoin = 0;												// 주간 FSC_Coin;
	int _GuildWeeklyAttend = 0;												// 주간 참여 수
    int _GuildAccruePoint = 0;                                              // 누적 포인트
    int _GuildAccrueBattleWin = 0;                                          // 누적 승리수
    int _GuildAccrueBattleLose = 0;                                         // 누적 패배수
    int _GuildAccrueJoinBattle = 0;                                         // 누적 참여 수
    int _GuildAccrueAttend = 0;												// 누적 참여 수
    int _GuildAccrueCoin = 0;                                               // 누적 FSC_Coin;
    string _GuildAttendDate = null;                                             // 최근참여일 

    int _GuildWeeklyAttendCount = 0;										// 주간 조건달성 수
    int _GuildAccrueAttendCount = 0;										// 누적 조건달성 수

    int _GuildWeeklyDonationPoint = 0;                                      // 주간 기여도 수
    int _GuildAccrueDonationPoint = 0;                                      // 누적 기여도 수
    
    public User TargetUser { get; set; }                                    // 유저 정보
    /// <summary>
    /// Counts as not joined while GuildNo is 0 or negative.
    /// </summary>
    public bool IsJoinGuild { get { return GuildNo > 0; } }                 // 고신 가입 여부

    public UserGuild(User user)
        : this()
    {
        TargetUser = user;
    }
    /// <summary>
    /// The dictionaries are created here and never replaced, so the public constructor chains to
    /// this one and setJsonData can update them in place.
    /// </summary>
    protected UserGuild()
    {
		_GuildWeeklyDonationDic = new Dictionary<int, int>();
		_GuildAccrueDonationDic = new Dictionary<int, int>();
        _GuildDailyDonationDic = new Dictionary<int, int>();
    }

    #region Public Property
    public int GuildNo { get { return _GuildNo; } set { _GuildNo = value; } }                                   // 고신 번호
    public Guild.ENUM_GUILD_CLASS GuildClass { get { return _GuildClass; } set { _GuildClass = value; } }       // 고신 직위

	public Dictionary<int, int> GuildDailyDonationDic { get { return _GuildDailyDonationDic; } }					// 일일 기여도
	public Dictionary<int, int> GuildWeeklyDonationDic { get { return _GuildWeeklyDonationDic; } }              // 주간 기여도
    public Dictionary<int, int> GuildAccrueDonationDic { get { return _GuildAccrueDonationDic; } }              // 누적 기여도
    public int GuildWeeklyPoint { get { return _GuildWeeklyPoint; } }                                           // 주간 활동 포인트
    public int GuildWeeklyBattleWin { get { return _GuildWeeklyBattleWin; } }                                   // 주간 승리수
    public int GuildWeeklyBattleLose { get { return _GuildWeeklyBattleLose; } }                                 // 주간 패배수    
    /// <summary>
    /// With no battles joined this is NaN (0 / 0) or Infinity (wins over zero); the win-rate Text
    /// properties show either as "0%".
    /// </summary>
    public float GuildWeeklyBattleWinRate { get { return ((float)_GuildWeeklyBattleWin / (float)_GuildWeeklyJoinBattle); } }   // 주간 승률
    public float GuildAccrueBattleWinRate { get { return ((float)_GuildAccrueBattleWin / (float)_GuildAccrueJoinBattle); } }   // 누적 승률
    public int GuildWeeklyJoinBattle { get { return _GuildWeeklyJoinBattle; } }                                 // 주간 참여 수
    public int GuildWeeklyAttend { get { return _GuildWeeklyAttend; } }                                         // 주간 조건달성 수
    public int GuildWeeklyCoin { get { return _GuildWeeklyCoin; } }                                             // 주간 파쯔코인
    public int GuildAccruePoint { get { return _GuildAccruePoint; } }                                           // 누적 활동 포인트
    public int GuildAccrueBattleWin { get { return _GuildAccrueBattleWin; } }                                   // 누적 승리수
    public int GuildAccrueBattleLose { get { return _GuildAccrueBattleLose; } }                                 // 누적 패배수
    public int GuildAccrueJoinBattle { get { return _GuildAccrueJoinBattle; } }                                 // 누적 참여 수
    public int GuildAccrueAttend { get { return _GuildAccrueAttend; } }                                         // 누적 참여 수
    public int GuildAccrueCoin { get { return _GuildAccrueCoin; } }                                             // 누적 파쯔코인
    public string GuildAttendDate { get { return _GuildAttendDate; } }														// 최근 참여시간
 
    /// <summary>
    /// First creature of the user's MASCOT team; null when there is no TargetUser or that team is
    /// empty.
    /// </summary>
    public Creature GuildCreature
    {
        get
        {
            if (TargetUser != null)
            {
                List<Creature> creatureList = TargetUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.MASCOT);  
                if (creatureList.Count > 0)
                {
                    return creatureList[0];
                }
            }

            return null;
        }
    }

    public int GuildWeeklyDonationPoint { get { return _GuildWeeklyDonationPoint; } }                           // 주간 기여도 수
    public int GuildAccrueDonationPoint { get { return _GuildAccrueDonationPoint; } }                           // 누적 기여도 수
    public int GuildWeeklyAttendCount { get { return _GuildWeeklyAttendCount; } }                               // 주간 조건달성 수
    public int GuildAccrueAttendCount { get { return _GuildAccrueAttendCount; } }                               // 누적 조건달성 수
    #endregion

    #region 누적, 주간, 기여도 반환 함수
    /// <summary>
    /// The three lookups return 0 for a donation number with no entry instead of throwing.
    /// </summary>
    public int getAccrueDonationData(int DonationNo)
    {
        if (GuildAccrueDonationDic.ContainsKey(DonationNo))
        {
            return GuildAccrueDonationDic[DonationNo];
        }

        return 0;
    }

    public int getWeeklyDonationData(int DonationNo)
    {
        if (GuildWeeklyDonationDic.ContainsKey(DonationNo))
        {
            return GuildWeeklyDonationDic[DonationNo];
        }

        return 0;
    }

	public int getDailyDonationData(int DonationNo)
	{
		if (GuildDailyDonationDic.ContainsKey(DonationNo))
		{
			return GuildDailyDonationDic[DonationNo];
		}
		
		return 0;
	}
	#endregion

    #region JsonNode 데이터 넣기
    /// <summary>
    /// Dictionaries are merged, not cleared: each key in the payload is added or overwritten, and
    /// keys missing from a later payload keep their old values. Keys must parse as integers or
    /// int.Parse throws, which stops the method before the later fields are set.
    /// </summary>
    public void setJsonData(JSONNode data)
    {
        _GuildNo = data["g_no"].AsInt;
        _GuildClass = (Guild.ENUM_GUILD_CLASS)data["g_class"].AsInt;
        
        JSONNode state = data["g_w_donation"];
        for (int i = 0; i < state.Count; i++)
        {
            // Each entry's Key is the donation number as text; its value is the amount.
            int key = int.Parse(state[i].Key);
            if (!GuildWeeklyDonationDic.ContainsKey(key))
                GuildWeeklyDonationDic.Add(key, 0);
            GuildWeeklyDonationDic[key] = state[i].AsInt;
        }

        state = data["g_a_donation"];
        for (int i = 0; i < state.Count; i++)
        {
            int key = int.Parse(state[i].Key);
            if (!GuildAccrueDonationDic.ContainsKey(key))
                GuildAccrueDonationDic.Add(key, 0);
            GuildAccrueDonationDic[key] = state[i].AsInt;
        }

		state = data["g_d_donation"];
		for (int i = 0; i < state.Count; i++)
		{
			int key = int.Parse(state[i].Key);
			if (!GuildDailyDonationDic.ContainsKey(key))
				GuildDailyDonationDic.Add(key, 0);
			GuildDailyDonationDic[key] = state[i].AsInt;
		}

        // The scalar counters are simply overwritten on each call.
        _GuildWeeklyPoint = data["g_w_point"].AsInt;
        _GuildWeeklyBattleWin = data["g_w_battle_win"].AsInt;
        _GuildWeeklyBattleLose = data["g_w_battle_lose"].AsInt;
        _GuildWeeklyJoinBattle = data["g_w_join_battle"].AsInt;
        _GuildWeeklyAttend = data["g_w_attend"].AsInt;
        _GuildWeeklyCoin = data["g_w_coin"].AsInt;

        _GuildAccruePoint = data["g_a_point"].AsInt;
        _GuildAccrueBattleWin = data["g_a_battle_win"].AsInt;
        _GuildAccrueBattleLose = data["g_a_battle_lose"].AsInt;
        _GuildAccrueJoinBattle = data["g_a_join_battle"].AsInt;
        _GuildAccrueAttend = data["g_a_attend"].AsInt;
        _GuildAccrueCoin = data["g_a_coin"].AsInt;
		
		// Kept as the raw string; GuildRecentAttendText parses it each time it is read.
		_GuildAttendDate = (string)data["g_attend_date"];
        _GuildWeeklyAttendCount = data["g_w_attend_count"].AsInt;
        _GuildAccrueAttendCount = data["g_a_attend_count"].AsInt;

        _GuildWeeklyDonationPoint = data["g_w_donation_point"].AsInt;
        _GuildAccrueDonationPoint = data["g_a_donation_point"].AsInt;
    }
    #endregion

    /// <summary>
    /// Formats a percentage with one decimal when that decimal is non-zero, otherwise as a whole
    /// number: 42.857 gives "42.9%", while 50 gives "50.0", whose fraction 0 selects "50%".
    /// Positive or negative infinity returns "0%"; NaN is filtered by every caller first.
    /// </summary>
    private string ConvertRateValue(float rateValue)
    {
        if (Single.IsInfinity(rateValue) == false)
        {
            // "N1" inserts group separators and uses the invariant culture's '.' decimal mark,
            // which Split('.')[1] relies on.
            string temp = rateValue.ToString("N1", CultureInfo.InvariantCulture);
            // The digits after the decimal point; with one decimal this is 0 to 9.
            int value = int.Parse(temp.Split('.')[1]);

            if (value != 0)
                return CommonNew.StrBuilder2.AppendFormat("{0}%", temp).ToString();
            else
                return CommonNew.StrBuilder2.AppendFormat("{0}%", rateValue.ToString("N0")).ToString();
        }
        
        return "0%";
    }

    /// <summary>
    /// 주간 출석률
    /// </summary>
    public string GuildWeekAttendRateText
    {
        get
        {
            // Attended count over condition-met count: 3 and 7 give 42.857 and "42.9%". A zero
            // count gives NaN when attendance is also 0, caught here, or Infinity, which
            // ConvertRateValue shows as "0%".
            float temp = (float)GuildWeeklyAttend / (float)GuildWeeklyAttendCount;
            temp *= 100.0f;
            if(Single.IsNaN(temp))
                return "0%";

            return ConvertRateValue(temp);
        }
    }

    /// <summary>
    /// 누적 출석률
    /// </summary>
    public string GuildAccrueAttendRateText
    {
        get
        {
            // Same calculation over the accrued counters.
            float temp = (float)GuildAccrueAttend / (float)GuildAccrueAttendCount;
            temp *= 100.0f;
            if (Single.IsNaN(temp))
                return "0%";

            return ConvertRateValue(temp);
        }
    }

    /// <summary>
    /// 최근 활동
    /// </summary>
    public string GuildRecentAttendText
    {
        get
        {
            // An empty value or the date "0000-00-00" is treated as no recorded attendance and
            // shows "-".
            if (String.IsNullOrEmpty(_GuildAttendDate) == false &&
                _GuildAttendDate.CompareTo("0000-00-00") != 0)
            {
                // Parsed with DateTime.Parse under the current culture and compared with local
                // time. Only whole days count: 3 days 5 hours ago shows DayBefore with 3, and
                // anything under a day, including a future date, shows DayZero.
                TimeSpan temp = DateTime.Now - DateTime.Parse(_GuildAttendDate);
                if(temp.Days > 0)
                {
                    return CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("DayBefore"), temp.Days).ToString();
                }
                else
                {
                    return SingleInstance<StringManager>.Instance.getString("DayZero");
                }
            }
            else
            {
                return "-";
            }
        }
    }

    /// <summary>
    /// 주간 전투 참여 수
    /// </summary>
    public string GuildWeekJoinBattleCountText
    {
        get
        {
            // Reads the count through TargetUser.UserGuildData rather than this instance's field,
            // so TargetUser must be set.
            return CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildBattleCount"), TargetUser.UserGuildData._GuildWeeklyJoinBattle).ToString();
        }
    }

    /// <summary>
    /// 누적 전투 참여 수
    /// </summary>
    public string GuildAccrueJoinBattleCountText
    {
        get
        {
            return CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildBattleCount"), TargetUser.UserGuildData._GuildAccrueJoinBattle).ToString();
        }
    }

    /// <summary>
    /// 주간 승률
    /// </summary>
    public string GuildWeekBattleWinRateText
    {
        get
        {
            // 7 wins in 10 battles gives 0.7, then 70, then "70.0" with fraction 0, shown as
            // "70%".
            float temp = GuildWeeklyBattleWinRate;
            temp *= 100.0f;
            if (Single.IsNaN(temp))
                return "0%";

            return ConvertRateValue(temp);
        }
    }

    /// <summary>
    /// 누적 승률
    /// </summary>
    public string GuildAccrueBattleWinRateText
    {
        get
        {
            float temp = GuildAccrueBattleWinRate;
            temp *= 100.0f;
            if (Single.IsNaN(temp))
                return "0%";

            return ConvertRateValue(temp);
        }
    }

    /// <summary>
    /// 주간 공헌도
    /// </summary>
    public string GuildWeekDominateRateText
    {
        get
        {
            // The user's donation points as a share of the guild total from TargetUser.GuildData:
            // 30 of 120 gives 25 and "25%". A guild total of 0 gives NaN or Infinity, both shown
            // as "0%".
            float temp = (float)TargetUser.UserGuildData.GuildWeeklyDonationPoint / (float)TargetUser.GuildData.WeeklyDonationPoint;
			temp *= 100.0f;
			if (Single.IsNaN(temp))
                return "0%";

            return ConvertRateValue(temp);
        }
    }

    /// <summary>
    /// 누적 공헌도
    /// </summary>
    public string GuildAccrueDominateRateText
    {
        get
        {
            // Same share using the accrued totals.
            float temp = (float)TargetUser.UserGuildData.GuildAccrueDonationPoint / (float)TargetUser.GuildData.AccrueDonationPoint;
			temp *= 100.0f;
			if (Single.IsNaN(temp))
				return "0%";
            
            return ConvertRateValue(temp);
        }
    }
}
