/*
 * Keeps the client's copy of one player's server state and rebuilds it from JSON payloads.
 * setJsonData passes the same payload to one setter per section, and a setter changes its fields
 * only when its section is present, so a partial payload updates only the parts it carries. The
 * same class also describes other players: friend, arena and mail entries are each a new User
 * filled from their own JSON. IsNewDataCheck turns true at the end of the first setJsonData call,
 * so quest, book, stage-history and status notices come only from later payloads. Counters that
 * regenerate are worked out on read from server timestamps, and most currencies keep their
 * previous value so a change can be shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using System.Security.Cryptography;


/// <summary>
/// One instance holds the signed-in player's full state; the instances built for friends, arena
/// opponents and mail senders hold only what their JSON carries, and the rest keep constructor
/// defaults.
/// </summary>
public class User
{

	string _NickName;									// 유저 닉네임
	string _UniqueCode; 								// 유저고유번호
	int _No; 											// 유저넘버
	string _Token; 										// 유저토큰

	/// <summary>
	/// Starts true and is cleared by the first read of IsFirstLogin, so only one caller ever sees
	/// true.
	/// </summary>
	bool _IsFirstLogin;
	/// <summary>
	/// Level and Exp keep their previous value as well, so NeedExp and BeforeNeedExp can give the
	/// experience curve for both the current and the previous level.
	/// </summary>
	ChangeDataSturct _Level;
	ChangeDataSturct _Exp;

	// 재화들
	ChangeDataSturct _Gold;
	/// <summary>
	/// Free cash; the Cash property adds it to _ChargeCash, and GameCash and PaymentCash expose the
	/// two parts separately.
	/// </summary>
	ChangeDataSturct _Cash;
	ChangeDataSturct _ChargeCash;
	ChangeDataSturct _BeyondPiece;
	ChangeDataSturct _Garnet;
	ChangeDataSturct _GiantPoint;
	ChangeDataSturct _CreatureExpTicket;
	ChangeDataSturct _ChowallPoint;
    ChangeDataSturct _GuildCoin;
    ChangeDataSturct _Recycle;
    ChangeDataSturct _EvolutionStoneFire1;
    ChangeDataSturct _EvolutionStoneFire2;
    ChangeDataSturct _EvolutionStoneFire3;
    ChangeDataSturct _EvolutionStoneForest1;
    ChangeDataSturct _EvolutionStoneForest2;
    ChangeDataSturct _EvolutionStoneForest3;
    ChangeDataSturct _EvolutionStoneWater1;
    ChangeDataSturct _EvolutionStoneWater2;
    ChangeDataSturct _EvolutionStoneWater3;
    /// <summary>
    /// Keyed by the dungeon_id of each UserEventDungeon entry; setEventDungeonData updates entries
    /// in place and never removes them.
    /// </summary>
    Dictionary<int, EventClearData> _EventClearDataDic = new Dictionary<int, EventClearData>();
    /// <summary>
    /// A server timestamp compared with GameManager.NowTime by EventStamina; a value of zero or
    /// less turns regeneration off in that property.
    /// </summary>
    double _EnvetStaminaTime;
    /// <summary>
    /// Stamina stored at the last event update; the EventStamina property adds the regenerated
    /// amount.
    /// </summary>
    int _EventStamina;

	/// <summary>
	/// The raw value from the last resource payload; the Stamina property adds whatever has
	/// regenerated since then.
	/// </summary>
	int _Stamina;
	int _StaminaMax;
	double _StaminaTime;	// 스테미너가 풀로 채워지는 시간
	int _SkillPoint;
	/// <summary>
	/// Together with _SkillPoint and _SkillPointTime this comes from the three-element Skill array
	/// in the resource section.
	/// </summary>
	int _SkillPointMax;
	double _SkillPointTime;	 // 스킬포인트가 풀로 채워지는 시간

	/// <summary>
	/// Copied from Transmission.free_count by setTransmissionData.
	/// </summary>
	int _TransmissionFreeCount;

	/// <summary>
	/// The bag is built with a reference to this user and fills itself from the same payload in
	/// setBagData.
	/// </summary>
	UserBag _Bag;

	// 캐릭터 코스튬 true == 사용가능, false == 사용불가
	Dictionary<int, bool> _CostumeDic;

	double _LastConnect;

	// 친구
	List<User> _FriendList;
	/// <summary>
	/// Each friend-related list holds separate User objects built by setFriendList; each list is
	/// cleared and rebuilt only when its own key is present.
	/// </summary>
	List<User> _FriendRequestList;
	List<User> _FriendRequestedList;
	List<User> _FriendRecommandList;
	List<User> _FriendSearchList;

	/// <summary>
	/// Absolute server time; the MedalPresentTime property turns it into time remaining from
	/// GameManager.NowTime.
	/// </summary>
	double _MedalPresentTime;
	int _Friendly;

	/// <summary>
	/// The last change counters from StatusCount; setStatusCount compares new counters with these
	/// to raise the update flags below.
	/// </summary>
	int _FriendUpdateTime;
	int _FriendRequestUpdateTime;
	int _FriendRequestedUpdateTime;

	int _FriendDailyDeleteCount;
	int _FriendDailyRequestCount;

	/// <summary>
	/// Raised by setStatusCount when the matching counter changes in a payload that arrives after
	/// the first one.
	/// </summary>
	bool _IsFriendUpdate;
	bool _IsFriendRequestUpdate;
	bool _IsFriendRequestedUpdate;

	// 소환
	Dictionary<int, double> _SummonFreeTime;
	/// <summary>
	/// Copied from the first element of PullData.
	/// </summary>
	int _SummonUnLuckyCount;

	// 도감
	Dictionary<int, bool> _BookDic;
	/// <summary>
	/// Book numbers counted as new, loaded from the per-user saved JSON when the user number
	/// changes and extended by later book payloads.
	/// </summary>
	List<int> _NewBookList;
	/// <summary>
	/// Key under which the per-user book JSON is read and written in ClientDataManager; built in
	/// setNoData from the user number.
	/// </summary>
	string _BookUserKey;
	/// <summary>
	/// JSON array that mirrors _NewBookList and is written back to client storage whenever book
	/// data arrives after the first payload.
	/// </summary>
	JSONNode _BookJson;

	// 퀘스트
	RoyalRumble _RoyalRumbleData;

	// 출석
	bool _IsAttend;
	int _AttendDay;
	/// <summary>
	/// Read-once flag: IsViewAttend returns false the first time and true after that.
	/// </summary>
	bool _IsViewAttend;

	// 거인
	List<Giant> _GiantList;
	/// <summary>
	/// Set from the giant list by number in setGiantData; stays null when no giant has the selected
	/// number.
	/// </summary>
	Giant _SelectedGiant;

	// 게이트
	int _GateNo;
	int _GateWeekCount;
	int _GateDailyTryCount;

	// 시나리오
	int _ScenarioNo;
	/// <summary>
	/// The only scenario field with a public setter, so other code can move the step forward
	/// locally.
	/// </summary>
	int _ScenarioStep;

	// 거인전 
	BattleGiant _BattleGiantData;

	// 스테이지
	Dictionary<int, List<int>> _StageData;

	/// <summary>
	/// Copied from Stage.RepeatCount when present.
	/// </summary>
	int _StageRepeatCount;

	/// <summary>
	/// Assigned only through the SelectedLastStage setter; no payload sets it.
	/// </summary>
	Stage _SelectedLastStage;

	// 스테이지 클리어기록 딕셔너리 스트링값은 Stage.getStageKey
	Dictionary<string, StageHistory> _StageHistoryDic;

	// 버프
	List<int> _BuyBuffList;

	// 퀘스트 클리어
	List<QuestClearData> _CompleteQuestClearList;

	// 아레나
	Arena _ArenaData;

	// 아레나 기록
	List<ArenaHistory> _ArenaDraftHistory;
	List<ArenaHistory> _ArenaBattleHistory;

	// 우편
	List<Mail> _MailList;
	/// <summary>
	/// Stored mail counter used to detect a mail change; it starts at zero, so the first payload
	/// just records a baseline.
	/// </summary>
	int _MailUpdateTime;
	/// <summary>
	/// Cleared each time IsMailUpdate is read, so one reader consumes a raised flag.
	/// </summary>
	bool _IsMailUpdate;

	// 개인 변경이 일어나면 갱신되는 데이터
	public delegate void SerResouceCallback();
	/// <summary>
	/// Called at the end of every setResourceData call, even when the payload has no Resource
	/// section.
	/// </summary>
	public SerResouceCallback callback_SetResource;




	// 프리미엄패키지
	Dictionary<int, int> _PremiumPackageDic;
	/// <summary>
	/// Parsed from a server string by GameManager.ConvertToDateTime; it keeps DateTime's default
	/// until that key arrives.
	/// </summary>
	System.DateTime _PremiumMonthlyPaymentEndDate;

	//소환 배너
	List<BannerSummon> _SummonBannerList;

    //파티 생성 전 유니온 무료 초기화 횟수
    int _FreeEquipClearCount;

    //파티 생성 전 유니온 무료 리셋 횟수
    int _FreeEquipResetCount;

    //거인전 스킬
    GateDefenceAutoSkill _GateAutoSkill;

    //상점 리프레쉬
    int _ShopRefreshRemainCount;
    int _ShopRefreshMaxCount;

    //결제 이벤트
    Dictionary<int,bool> _PaymentEventDic;

    //튜토리얼 데이터
    Dictionary<string, string> _TutorialData;

    //패키지 배너 목록
    List<BannerPackage> _PackageBannerList;

    //이미지 배너 목록
    List<BannerImage> _ImageBannerList;

    //공지사항 팝업 목록
    public List<BannerNotice> NoticeBannerList { get; private set; }

    //패키지 배너의 구매 횟수
    Dictionary<string, int> _PackageBannerBuyCountDic;

    //길드 상점 구매 횟수
    Dictionary<int, int> _GuildShopBuyCountDic;

    //길드
    Guild _GuildData;

    //내 길드 정보
    UserGuild _UserGuildData;

    /// <summary>
    /// Written by setGuildData on each guild payload and by GuildDrop; outside code can also reset
    /// it through IsGuildChange.
    /// </summary>
    bool _IsGuildChange;

    //길드 출석체크
    bool _IsGuildAttend;
    /// <summary>
    /// Filled from GuildAttend together with _IsGuildAttend, with the same layout as the personal
    /// attendance data.
    /// </summary>
    int _GuildAttendDay;
    /// <summary>
    /// Read-once flag behind IsViewGuildAttend, false on the first read.
    /// </summary>
    bool _IsViewGuildAttend;

    // 보유중인 조각 데이터 guild_tier_piece_no와 갯수를 키,값으로한다.
    Dictionary<int, int> _PieceDataDic;

    //스테이지 올스타 클리어 주기 완료 지역 번호들. 아레나 등급 확인용
    List<int> _AreaAllStarList;

    //소환 croll 받은 정보
    SummonStartBenefit _SummonBenefit;

    //특별던전 정보 
    SpecialDungeon _DayDungeon;

    /// <summary>
    /// Progress of a repeatable quest. The server sends the total clear count and how many full
    /// repeats were already counted, and the remainder gives the progress inside the current cycle.
    /// </summary>
    private class SpecialQuestData
    {
        int _questNo;
        int _repeatCount;
        int _totalClearCount;
        /// <summary>
        /// Reads all three fields; setData later refreshes only the counts, because the quest
        /// number is the dictionary key.
        /// </summary>
        public SpecialQuestData( JSONNode json )
        {
            _questNo = json["quest_no"].AsInt;
            _totalClearCount = json["total_count"].AsInt;
            _repeatCount = json["repeat_count"].AsInt;
        }

        public void setData( JSONNode json )
        {
            _totalClearCount = json["total_count"].AsInt;
            _repeatCount = json["repeat_count"].AsInt;
        }

        public int repeatCount
        {
            get{ return _repeatCount;}
        }

        /// <summary>
        /// Subtracts the clears used by finished repeats. For example, 23 total clears, 10 needed
        /// per cycle and 2 repeats give 23 - 20 = 3 toward the current cycle.
        /// </summary>
        public int getCurrentProcessCount( int totalNeedCount )
        {
            return _totalClearCount - totalNeedCount * _repeatCount;
        }
    }

    /// <summary>
    /// Keyed by quest_no; entries are added or refreshed by setSpecialQuestData and read through
    /// the two getSpecialQuest methods.
    /// </summary>
    Dictionary<int,SpecialQuestData> _SpecialQuestDataDic;

    //유저 구매 리스트. key == itemNo, value == buys
    Dictionary<int,int> _UserCurrencyShopDataDic;

    //소환별 일일 소환 가능 횟수
    Dictionary<int,Dictionary<Summon.ENUM_SUMMON_COUNT,int>> _UserSummonDailyCountDic;

    //구매한 프리미엄 레벨팩. 1 == bannerNo., List<int> == reward level.
    Dictionary<int, List<int>> _UserPremiumLevelPackageDic;

    //파티 버튼 상태 pve에서만 나누어져 사용된다.
    ENUM_TEAM_TYPE _SelectPveTeamType;
    
    /// <summary>
    /// Maps each evolution-stone buy type to the same ChangeDataSturct object held in the matching
    /// stone field, so a value change is seen through both. A type is added only once its resource
    /// key has arrived.
    /// </summary>
    Dictionary<Item.ENUM_ITEM_BUY_TYPE, ChangeDataSturct> _EvolutionStoneDic;

    //소환 기획 데이터
    public JSONNode myLobbyContents = new JSONNode();
    /// <summary>
    /// Built empty here and filled by its own setJsonData at the end of each setJsonData call on
    /// the user.
    /// </summary>
    UserChat _Chat;

    //거인전 리셋 횟수.
    int _GateDefenceResetCount;

    //유저국가
    public string Country { get; private set; }

    /// <summary>
    /// Tracked values start at -1, and the ChangeDataSturct setter treats -1 as 'never set', so the
    /// first real assignment produces no change. Collections are created here so setters and
    /// getters can use them without null checks; only the few lazily created dictionaries are left
    /// null.
    /// </summary>
    public User()
	{

		_Token = string.Empty;



		// Makes the first read of IsFirstLogin return true.
		_IsFirstLogin = true;

		_Bag = new UserBag( this );
        _DayDungeon = new SpecialDungeon();

		_Level = new ChangeDataSturct( -1, -1 );
		_Exp = new ChangeDataSturct( -1, -1 );
		_CompleteQuestClearList = new List<QuestClearData>();

		_Gold = new ChangeDataSturct( -1, -1 );
		_Cash = new ChangeDataSturct( -1, -1 );
		_ChargeCash = new ChangeDataSturct( -1, -1 );
		_BeyondPiece = new ChangeDataSturct( -1, -1 );
		_Garnet = new ChangeDataSturct( -1, -1 );
		_GiantPoint = new ChangeDataSturct( -1, -1 );
		_CreatureExpTicket = new ChangeDataSturct( -1, -1 );
		_ChowallPoint = new ChangeDataSturct( -1, -1 );
        _GuildCoin = new ChangeDataSturct( -1, -1 );
        _IsGuildChange = false;
        _Recycle = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneFire1 = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneFire2 = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneFire3 = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneForest1 = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneForest2 = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneForest3 = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneWater1 = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneWater2 = new ChangeDataSturct( -1, -1 );
        _EvolutionStoneWater3 = new ChangeDataSturct( -1, -1 );


        _AreaAllStarList = new List<int>();
		// OpenContentDic is a private auto-property, created here so setOpenContentData and the
		// status methods can look it up before any payload arrives.
		OpenContentDic = new Dictionary<string, Dictionary<int, OpenContent>>();

		_RoyalRumbleData = new RoyalRumble();

		_CostumeDic = new Dictionary<int, bool>();

		_StageData = new Dictionary<int, List<int>>();
		_SummonFreeTime = new Dictionary<int, double>();
		_BookDic = new Dictionary<int, bool>();
		_NewBookList = new List<int>();
		_StageHistoryDic = new Dictionary<string, StageHistory>();

		_MailList = new List<Mail>();

		_FriendList = new List<User>();
		_FriendRequestedList = new List<User>();
		_FriendRequestList = new List<User>();
		_FriendRecommandList = new List<User>();
		_FriendSearchList = new List<User>();


		_BuyBuffList = new List<int>();

		_MailUpdateTime = 0;

		_TutorialData = new Dictionary<string, string>();

		_PremiumPackageDic = new Dictionary<int, int>();

		//결재이벤트
		_PaymentEventDic = new Dictionary<int, bool>();

		//패키지 배너
		_PackageBannerList = new List<BannerPackage>();

		// 이미지배너
		_ImageBannerList = new List<BannerImage>();

		//패키지 배너의 구매 갯수
		_PackageBannerBuyCountDic = new Dictionary<string, int>();

		_ArenaDraftHistory = new List<ArenaHistory>();
		_ArenaBattleHistory = new List<ArenaHistory>();

		_IsAttend = false;
		_AttendDay = 0;

		_ScenarioStep = 0;

        // PVE_1 is the team type selected until outside code changes it through SelectPveTeamType.
        _SelectPveTeamType = ENUM_TEAM_TYPE.PVE_1;

		_IsViewAttend = false;

		_GuildShopBuyCountDic = new Dictionary<int, int>();

        _GuildData = new Guild();                                       // 가입한 길드 정보
        // The guild member data gets a reference to this user, like the bag.
        _UserGuildData = new UserGuild( this );                         // 유저가 가입한 길드에대한 정보

        _IsGuildAttend = false;
        _GuildAttendDay = 0;

        _SummonBannerList = new List<BannerSummon>();

        _PieceDataDic = new Dictionary<int, int>();

        _EvolutionStoneDic = new Dictionary<Item.ENUM_ITEM_BUY_TYPE, ChangeDataSturct>();

        _SummonBenefit = new SummonStartBenefit();

        _SpecialQuestDataDic = new Dictionary<int, SpecialQuestData>();

        _GateAutoSkill = new GateDefenceAutoSkill();

        NoticeBannerList = new List<BannerNotice>();

        _Chat = new UserChat();

        Country = string.Empty;
    }

    public SummonStartBenefit SummonBenefit
    {
        get { return _SummonBenefit; }
    }



    public SpecialDungeon DayDungeon
    {
        get { return _DayDungeon; }
    }

    /// <summary>
    /// Remaining gate-defence resets: the configured maximum minus resets used, clamped at zero.
    /// For example, a maximum of 3 with 1 used gives 2, and 5 used gives 0 instead of -2.
    /// </summary>
    public int GateDefenceResetRemainCount
    {
        get
        {
            // The maximum is parsed from client data on every read; int.Parse throws if that value
            // is not an integer.
            int maxCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenceResetMaxCount"));
            int remainCount = Mathf.Max(0, maxCount - _GateDefenceResetCount);
            return remainCount;
        }
    }

    /// <summary>
    /// Adds the entry or replaces it; setResourceData calls this each time a stone arrives, so a
    /// repeated call must not throw.
    /// </summary>
    private void AddEvolutionStoneDic(Item.ENUM_ITEM_BUY_TYPE key, ChangeDataSturct data)
    {
        if (_EvolutionStoneDic.ContainsKey(key))
        {
            _EvolutionStoneDic[key] = data;
        }
        else
        {
            _EvolutionStoneDic.Add(key, data);
        }
    }

    /// <summary>
    /// Uses the dictionary indexer, so asking for a stone type that no resource payload has carried
    /// throws KeyNotFoundException.
    /// </summary>
    public ChangeDataSturct getEvolutionStone(Item.ENUM_ITEM_BUY_TYPE type)
    {
        return _EvolutionStoneDic[type];
    }

    ~User()
    {
    }

    #region set
    // json 데이터에서 사용될 해당
    public void setJsonData( JSONNode data )
	{
        // Must stay first; moving it after setBookData would leave the book key and JSON unset
        // when book data is handled.
        setNoData( data );
        setLevelData( data );
        setNickData( data );
        setConnectData( data );
        // Resource parsing also fires callback_SetResource, so listeners run before the stage, bag
        // and later sections of this payload are applied.
        setResourceData( data );
        setStageData( data );
        setBagData( data );

        setMedalPresentTimeData( data );

        // Quest handling needs AccountManager's quest list to be loaded already, because progress
        // is written into those shared Quest objects.
        setSummonData( data );
        setRoyalRumble( data );
        setQuestData( data );
        setBookData( data );
        setAttendData( data );
        setGiantData( data );
        setScenarioData( data );

        setBattleGiantData( data );

        setStageHistoryData( data );
        setArenaData( data );
        setMailList( data );
        setTutorial( data );
        setGateDefence( data );
        setStatusCount( data );
        setFriendList( data );
        setPremiumPackage( data );
        setPremiumMonthlyPayment( data );
        setBannerPackage( data );
        setGuildShop( data );
        setGuildData( data );
        setGuildAttendData( data );
        setPieceData( data );
        setStageAllStarData( data );
        setTransmissionData( data );

        setCostumeData( data );

        // From here on every setter, including those earlier in later calls, treats incoming data
        // as a change to report.
        IsNewDataCheck = true;

        setDayDungeonData( data );

        setSummonStartBenefitData( data );

        setOpenContentData( data );

        setEventDungeonData( data );
        setSpecialQuestData( data );
        setGateDefenceResetData( data );
        setUserCurrencyShop( data );//유저 구매 리스트
        setUserSummonDailyCount( data );//유저 소환별 일일 소환 가능 횟수
        setUserPremiumLevelPackage( data );//유저 구매 prLv pk
        // Chat parses the same payload object on its own.
        _Chat.setJsonData( data );
        setUserCountry( data );
	}

    /// <summary>
    /// The dictionary is null until setUserPremiumLevelPackage first runs, so the check returns
    /// false in that case instead of throwing.
    /// </summary>
    public bool IsAlreadyReceiveLevelPremiumPackageItem(int bannerNo, int level)
    {
        if( _UserPremiumLevelPackageDic == null )
        {
            return false;
        }

       // The result is true only when the banner has a record and its list contains the exact
       // level.
       if(_UserPremiumLevelPackageDic.ContainsKey(bannerNo))
        {
            if(_UserPremiumLevelPackageDic[bannerNo].Contains(level))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Leaves Country as it is when the payload has no user_country key; it starts as an empty
    /// string.
    /// </summary>
    void setUserCountry(JSONNode data)
    {
        JSONNode countryJson = data["user_country"];
        if( countryJson != null)
        {
            Country = countryJson.Value;
        }
    }

    /// <summary>
    /// Replaces the received-level list of each banner in the payload. Banners missing from the
    /// payload keep their old lists. For example, banner 4 sent with record_data [10, 20] ends up
    /// with exactly {10, 20}, whatever it held before.
    /// </summary>
    void setUserPremiumLevelPackage(JSONNode data)
    {
        if(_UserPremiumLevelPackageDic == null)
        {
            _UserPremiumLevelPackageDic = new Dictionary<int, List<int>>();
        }

        if (data["UserPremiumLevelPackage"] != null)
        {
            JSONNode jsonOuter = data["UserPremiumLevelPackage"];
            for (int i = 0; i < jsonOuter.Count; i++)
            {
                JSONNode jsonInner = jsonOuter[i];
                int bannerNo = jsonInner["banner_no"].AsInt;
                JSONNode receivedLevelData = jsonInner["record_data"];

                // An existing list is cleared and refilled rather than replaced, so any reference
                // to it obtained earlier sees the new levels.
                List<int> levelList = null;
                if (_UserPremiumLevelPackageDic.ContainsKey( bannerNo ))
                {
                    levelList = _UserPremiumLevelPackageDic[bannerNo];
                    levelList.Clear();
                }
                else
                {
                    levelList = new List<int>();
                    _UserPremiumLevelPackageDic.Add( bannerNo, levelList );
                }

                for( int j = 0; j < receivedLevelData.Count; j++)
                {
                    levelList.Add( receivedLevelData[j].AsInt );
                }

               
            }
        }
    }

    /// <summary>
    /// Returns 0 for a summon number with no entry. Each inner dictionary is created with both
    /// SINGLE and MULTIPLE keys, so those two lookups find a value.
    /// </summary>
    public int getUserSummonDailyCount( int summonNo, Summon.ENUM_SUMMON_COUNT countType )
    {
        if(_UserSummonDailyCountDic.ContainsKey(summonNo))
        {
            return _UserSummonDailyCountDic[summonNo][countType];
        }
        return 0;
    }

    //소환 데일리 일일 횟수 제한 카운트.
    void setUserSummonDailyCount(JSONNode data)
    {
        if (_UserSummonDailyCountDic == null)
        {
            _UserSummonDailyCountDic = new Dictionary<int, Dictionary<Summon.ENUM_SUMMON_COUNT, int>>();
        }

        if (data["UserSummonDailyCount"] != null)
        {
            int outerCount = data["UserSummonDailyCount"].Count;
            for ( int i = 0; i < outerCount; i++)
            {
                JSONNode inner = data["UserSummonDailyCount"][i];
                int summonNo = inner["summon_no"].AsInt;
                JSONNode dailyCountData = inner["daily_count"];
                // A missing single or multiple count is stored as 0 rather than keeping the
                // previous value.
                int singleCount = dailyCountData["single"] == null ? 0 : dailyCountData["single"].AsInt;
                int multipleCount = dailyCountData["multiple"] == null ? 0 : dailyCountData["multiple"].AsInt;
                if ( _UserSummonDailyCountDic.ContainsKey( summonNo ) )
                {
                    
                    _UserSummonDailyCountDic[summonNo][Summon.ENUM_SUMMON_COUNT.SINGLE] = singleCount;
                    _UserSummonDailyCountDic[summonNo][Summon.ENUM_SUMMON_COUNT.MULTIPLE] = multipleCount;
                }
                else
                {
                    Dictionary<Summon.ENUM_SUMMON_COUNT, int> typeCountDictionary = new Dictionary<Summon.ENUM_SUMMON_COUNT, int>();
                    typeCountDictionary.Add(Summon.ENUM_SUMMON_COUNT.SINGLE, singleCount);
                    typeCountDictionary.Add(Summon.ENUM_SUMMON_COUNT.MULTIPLE, multipleCount);
                    _UserSummonDailyCountDic.Add( summonNo, typeCountDictionary );
                }
            }
        }
    }
    

    /// <summary>
    /// Returns 0 for a package key that no BannerPackage payload has carried.
    /// </summary>
    public int getBannerPackageBuyCount( string key )
    {
        if (_PackageBannerBuyCountDic.ContainsKey( key ))
        {
            return _PackageBannerBuyCountDic[key];
        }
        return 0;
    }

    /// <summary>
    /// 소환 기획 데이터입니다. Add시 해당 라인 destroy
    /// </summary>
    public void setAdventLobbyData(JSONNode data)
    {
        if(data["lobby_contents"] != null)
        {
            myLobbyContents = data["lobby_contents"];
        }
    }

    /// <summary>
    /// Creates the dictionary on first use, then adds or overwrites the buy count of each item in
    /// the payload; items not in the payload keep their old counts.
    /// </summary>
    void setUserCurrencyShop(JSONNode data)
    {
        if(_UserCurrencyShopDataDic == null)
        {
            _UserCurrencyShopDataDic = new Dictionary<int, int>();
        }

        JSONNode userCurrencyShopJson = data["UserCurrencyShop"];
        if (userCurrencyShopJson != null)
        {
            for (int i = 0; i < userCurrencyShopJson.Count; i++)
            {
                int itemNo = userCurrencyShopJson[i]["item_no"].AsInt;
                int buyCount = userCurrencyShopJson[i]["buy_count"].AsInt;
                if (_UserCurrencyShopDataDic.ContainsKey( itemNo ) )
                {
                    _UserCurrencyShopDataDic[itemNo] = buyCount;
                }
                else
                {
                    _UserCurrencyShopDataDic.Add( itemNo, buyCount );
                }
            }
        }
    }

    /// <summary>
    /// Stores the number of resets used; GateDefenceResetRemainCount subtracts it from the
    /// configured maximum.
    /// </summary>
    void setGateDefenceResetData( JSONNode data )
    {
        JSONNode gRData = data["UserGateDefenceReset"];
        if(gRData != null)
        {
            this._GateDefenceResetCount = gRData["reset_count"].AsInt;
        }
    }

    /// <summary>
    /// Adds a quest the first time its number appears and only refreshes the counts after that;
    /// quests never leave the dictionary here.
    /// </summary>
    void setSpecialQuestData( JSONNode data )
    {
        if( data["UserSpecialQuestData"] != null)
        {
            JSONNode specialQuestJson = data["UserSpecialQuestData"];
            for ( int i = 0; i < specialQuestJson.Count; i++ )
            {
                JSONNode json = specialQuestJson[i];
                int questNo = json["quest_no"].AsInt;
                if (_SpecialQuestDataDic.ContainsKey( questNo ))
                {
                    _SpecialQuestDataDic[questNo].setData( json );
                }
                else
                {
                    SpecialQuestData data2 = new SpecialQuestData( json );
                    _SpecialQuestDataDic.Add( questNo, data2 );
                    
                }
            }
        }
    }

    /// <summary>
    /// Unlike most setters, the whole payload is passed on and SpecialDungeon picks out its own
    /// section.
    /// </summary>
    void setDayDungeonData(JSONNode data)
    {
        _DayDungeon.setJsonData(data);
    }

	/// <summary>
	/// Updates each event dungeon by dungeon_id in place, or adds a new EventClearData built from
	/// the entry.
	/// </summary>
	void setEventDungeonData(JSONNode data)
	{
		if (data["UserEventDungeon"] != null)
		{
			JSONNode eventDataJson = data["UserEventDungeon"];
			for (int i = 0; i < eventDataJson.Count; i++)
			{
				JSONNode json = eventDataJson[i];
 
				int eventId = json["dungeon_id"].AsInt;

				if (EventClearDataDic.ContainsKey(eventId))
				{
					EventClearDataDic[eventId].SetData(json);
				}
				else
				{
                    EventClearData evData = new EventClearData(json);
					EventClearDataDic.Add(eventId, evData);			
				}
			}
		}
	}

    /// <summary>
    /// The whole payload is passed, and SummonStartBenefit reads its own keys.
    /// </summary>
    void setSummonStartBenefitData(JSONNode data)
    {
        _SummonBenefit.setJsonData( data );
    }

    /// <summary>
    /// Uses the first element of each CreatureCostume entry as the costume number and marks it
    /// usable. Numbers already present are left unchanged, and nothing here removes a costume or
    /// sets one to false.
    /// </summary>
    void setCostumeData(JSONNode data)
    {
        
        JSONNode costumesJson = data["CreatureCostume"];
        if (costumesJson != null)
        {
            for (int i = 0;  i < costumesJson.Count;  i++)
            {
                if (!_CostumeDic.ContainsKey( costumesJson[i][0].AsInt ))
                {
                    _CostumeDic.Add( costumesJson[i][0].AsInt, true );
                }
            }
        }
    }

    /// <summary>
    /// Reloads the saved book data only when the user number changes. _No starts at 0, so the first
    /// payload with a non-zero number triggers the load, and a repeated payload for the same user
    /// does not read storage again.
    /// </summary>
    void setNoData( JSONNode data )
    {
        JSONNode UserNo = data["No"];
        JSONNode UserToken = data["Token"];
        JSONNode UniqueCode = data["UniqueCode"];

        if (UserNo != null)
        {
            bool isEnableChange = (_No != UserNo.AsInt);
            _No = UserNo.AsInt;
            if (isEnableChange)
            {
                // Builds the storage key from the literal prefix and the user number; for user 42
                // the key is CreatureBook42.
                _BookUserKey = CommonNew.StrBuilder1.AppendFormat( "CreatureBook{0}", No).ToString(); 
                string bookJsonData = SingleInstance<ClientDataManager>.Instance.getUserClientData( BookUserKey );
                if (!string.IsNullOrEmpty( bookJsonData ))
                {
                    // Each saved element is read as an int and appended to _NewBookList, which
                    // restores the new-book list saved from earlier sessions.
                    _BookJson = SimpleJSON.JSON.Parse( bookJsonData );
                    for (int i = 0; i < _BookJson.Count; i++)
                    {
                        _NewBookList.Add( _BookJson[i].AsInt );
                    }
                }
                else
                {
                    // An empty array gives setBookData something to append to when nothing has
                    // been saved yet.
                    _BookJson = new JSONArray();
                }
            }
        }
		if( UserToken != null )
		{
			_Token = UserToken.Value;
		}
        if( UniqueCode != null )
        {
            _UniqueCode = UniqueCode.Value;
        }
    }

    /// <summary>
    /// Keeps the previous nickname when Nick is missing.
    /// </summary>
    void setNickData( JSONNode data )
    {
        JSONNode json = data["Nick"];
        if( json != null )
        {
            _NickName = json.Value;
        }
    }

    /// <summary>
    /// Level, Exp and ChowallPoint all sit under the Level key; each one is updated only when its
    /// own key is present.
    /// </summary>
    void setLevelData(JSONNode data)
    {
        JSONNode json = data["Level"];
        if (json != null)
        {
            JSONNode level = json["Level"];
            if (level != null)
            {
                // Assigning Value moves the old level into BeforeValue, which BeforeNeedExp reads.
                _Level.Value = level.AsInt;
            }

            JSONNode exp = json["Exp"];
            if (exp != null)
            {
                _Exp.Value = exp.AsInt;
            }

            JSONNode point = json["ChowallPoint"];
            if (point != null)
            {
                _ChowallPoint.Value = point.AsInt;
            }
        }
    }

    /// <summary>
    /// Each currency is written only when its key is present, so a payload carrying only Gold
    /// leaves the other currencies and their previous values alone.
    /// </summary>
    void setResourceData(JSONNode data)
    {
        JSONNode UserResource = data["Resource"];

        if (UserResource != null)
        {
            //유저 리소스 정보


            JSONNode gold = UserResource["Gold"];
            if (gold != null)
            {
                _Gold.Value = gold.AsInt;
            }
            JSONNode cash = UserResource["Cash"];
            if (cash != null)
            {
                _Cash.Value = cash.AsInt;
            }

            JSONNode chargeCash = UserResource["ChargeCash"];
            if (chargeCash != null)
            {
                _ChargeCash.Value = chargeCash.AsInt;
            }

            JSONNode eventStamina = UserResource["EventStamina"];
            if (eventStamina != null)
            {
                // Event stamina and its time are plain fields, so only the latest values are kept.
                _EventStamina = eventStamina.AsInt;
            }

            JSONNode eventStaminaTime = UserResource["EventStaminaTime"];
            if (eventStaminaTime != null)
            {
                _EnvetStaminaTime = eventStaminaTime.AsDouble;
            }

            // EventStaminaMax is parsed from client data each time a Resource section arrives, and
            // EventStamina uses it for regeneration.
            EventStaminaMax = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EventStaminaMax"));
            
            JSONNode staminaTime = UserResource["StaminaTime"];
            if (staminaTime != null)
            {
                _StaminaTime = staminaTime.AsDouble;
            }

            JSONNode stamina = UserResource["Stamina"];
            if (stamina != null)
            {
                // Stamina, StaminaMax and StaminaTime are separate keys and may arrive
                // independently; the Stamina property combines whatever values are stored.
                _Stamina = stamina.AsInt;
            }

            JSONNode staminaMax = UserResource["StaminaMax"];
            if (staminaMax != null)
            {
                _StaminaMax = staminaMax.AsInt;
            }

            JSONNode giantPoint = UserResource["GiantPoint"];
            if (giantPoint != null)
            {
                _GiantPoint.Value = giantPoint.AsInt;
            }

            JSONNode creatureExpTicket = UserResource["CreatureExpTicket"];
            if (creatureExpTicket != null)
            {
                _CreatureExpTicket.Value = creatureExpTicket.AsInt;
            }

            JSONNode garnet = UserResource["Garnet"];
            if (garnet != null)
            {
                _Garnet.Value = garnet.AsInt;
            }

            JSONNode beyondPiece = UserResource["BeyondPiece"];
            if (beyondPiece != null)
            {
                _BeyondPiece.Value = beyondPiece.AsInt;
            }

            // Skill is an array ordered as current points, full-refill time and maximum points.
            JSONNode Skill = UserResource["Skill"];
            if (Skill != null)
            {
                _SkillPoint = Skill[0].AsInt;
                _SkillPointTime = Skill[1].AsDouble;
                _SkillPointMax = Skill[2].AsInt;
            }

            JSONNode GuildCoin = UserResource["GuildCoin"];
            if (GuildCoin != null)
            {
                _GuildCoin.Value = GuildCoin.AsInt;
            }

            JSONNode Recycle = UserResource["Recycle"];
            if (Recycle != null)
            {
                _Recycle.Value = Recycle.AsInt;
            }

            // Each stone sets the value on the shared field object and registers that same object
            // in the stone dictionary, which is how getEvolutionStone finds it.
            JSONNode EvolutionStoneFire_1 = UserResource["EvolutionStoneFire_1"];
            if (EvolutionStoneFire_1 != null)
            {
                EvolutionStoneFire1.Value = EvolutionStoneFire_1.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1, _EvolutionStoneFire1 );
            }

            JSONNode EvolutionStoneFire_2 = UserResource["EvolutionStoneFire_2"];
            if (EvolutionStoneFire_2 != null)
            {
                EvolutionStoneFire2.Value = EvolutionStoneFire_2.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE2, _EvolutionStoneFire2 );
            }

            JSONNode EvolutionStoneFire_3 = UserResource["EvolutionStoneFire_3"];
            if (EvolutionStoneFire_3 != null)
            {
                EvolutionStoneFire3.Value = EvolutionStoneFire_3.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE3, _EvolutionStoneFire3 );
            }

            JSONNode EvolutionStoneForest_1 = UserResource["EvolutionStoneForest_1"];
            if (EvolutionStoneForest_1 != null)
            {
                EvolutionStoneForest1.Value = EvolutionStoneForest_1.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST1, _EvolutionStoneForest1 );
            }

            JSONNode EvolutionStoneForest_2 = UserResource["EvolutionStoneForest_2"];
            if (EvolutionStoneForest_2 != null)
            {
                EvolutionStoneForest2.Value = EvolutionStoneForest_2.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST2, _EvolutionStoneForest2 );
            }

            JSONNode EvolutionStoneForest_3 = UserResource["EvolutionStoneForest_3"];
            if (EvolutionStoneForest_3 != null)
            {
                EvolutionStoneForest3.Value = EvolutionStoneForest_3.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST3, _EvolutionStoneForest3 );
            }

            JSONNode EvolutionStoneWater_1 = UserResource["EvolutionStoneWater_1"];
            if (EvolutionStoneWater_1 != null)
            {
                EvolutionStoneWater1.Value = EvolutionStoneWater_1.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER1, _EvolutionStoneWater1 );
            }

            JSONNode EvolutionStoneWater_2 = UserResource["EvolutionStoneWater_2"];
            if (EvolutionStoneWater_2 != null)
            {
                EvolutionStoneWater2.Value = EvolutionStoneWater_2.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER2, _EvolutionStoneWater2 );
            }

            JSONNode EvolutionStoneWater_3 = UserResource["EvolutionStoneWater_3"];
            if (EvolutionStoneWater_3 != null)
            {
                EvolutionStoneWater3.Value = EvolutionStoneWater_3.AsInt;
                AddEvolutionStoneDic( Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER3, _EvolutionStoneWater3 );
            }
        }

        // Listeners are told after every resource update attempt, whether or not a Resource
        // section was present.
        if (callback_SetResource != null)
        {
            callback_SetResource();
        }
    }

    /// <summary>
    /// Stage data maps a main stage number, sent as a JSON object key, to an int list;
    /// MaxClearStageNums and IsLastStage read element 0 as the sub stage and element 1 as the
    /// level. A new key gets a fresh list; a known key is overwritten in place by index, so such an
    /// update must not carry more elements than the stored list.
    /// </summary>
    void setStageData( JSONNode data )
    {
        JSONNode UserStage = data["Stage"];
        if (UserStage != null)
        {
            JSONNode stageJson = UserStage["Stage"];
            JSONNode repeatJson = UserStage["RepeatCount"];
            
            if (stageJson != null)
            {
                for ( int i = 0; i < stageJson.Count; i++ )
                {

                    // The JSON object key is text and must parse as an int; int.Parse throws
                    // otherwise.
                    int key = int.Parse(stageJson[i].Key);
                    if (!_StageData.ContainsKey( key ))
                    {
                        _StageData.Add( key, new List<int>() );
                        for (int j = 0; j < stageJson[i].Count;j++ )
                        {
                            _StageData[key].Add( stageJson[i][j].AsInt );
                        }
                        
                    }
                    else
                    {
                        for ( int j = 0 ; j < stageJson[i].Count; j++ )
                        {
                            _StageData[key][j] = stageJson[i][j].AsInt;
                        }
                    }
                }
            }

            if (repeatJson != null)
            {
                _StageRepeatCount = repeatJson.AsInt;
            }
        }
        
    }

    /// <summary>
    /// Goes through the Bag property, which returns the UserBag made in the constructor.
    /// </summary>
    void setBagData( JSONNode data )
    {
        Bag.setJsonData( data );
    }

    /// <summary>
    /// Rebuilds the friend lists whose keys are present, then removes every friend, incoming
    /// request and outgoing request from the recommendation and search lists, so a user shown in
    /// one of the first three lists is not also offered there.
    /// </summary>
    void setFriendList( JSONNode data )
    {
        JSONNode json = data["Friend"];
        if (json != null)
        {
            JSONNode friendData = json["Friend"];
            JSONNode friendRequestData = json["FriendRequest"];
            JSONNode friendRequestedData = json["FriendRequested"];
            JSONNode friendRecommandData = json["FriendRecommand"];
            JSONNode friendSearchData = json["FriendSearch"];

            JSONNode friendDaDeleteCount = json["DailyDeleteCount"];
            JSONNode friendDaRequestCount = json["DailyRequestCount"];

            // The two daily counts are read whenever the Friend section exists, with no separate
            // presence check.
            _FriendDailyDeleteCount = friendDaDeleteCount.AsInt;
            _FriendDailyRequestCount = friendDaRequestCount.AsInt;


            // 친구추천은 패킷을 보낸 다음에 올 수도 있기 때문에 항상 null 체크한다.
            if (friendRecommandData != null)
            {
                _FriendRecommandList.Clear();
                for (int i = 0; i < friendRecommandData.Count; i++)
                {
                    // Each recommended user is a full User filled by setJsonData on its own entry,
                    // so only the fields in that entry are set.
                    User recommandUser = new User();
                    recommandUser.setJsonData( friendRecommandData[i] );
                    _FriendRecommandList.Add( recommandUser );

                }
            }

            if (friendSearchData != null)
            {
                _FriendSearchList.Clear();
                for (int i = 0; i < friendSearchData.Count; i++)
                {
                    User searchUser = new User();
                    searchUser.setJsonData( friendSearchData[i] );
                    _FriendSearchList.Add( searchUser );
                }
            }

            // 친구가 있으면 친구목록 셋팅
            if (friendData != null)
            {
                _FriendList.Clear();
                for (int i = 0; i < friendData.Count; i++)
                {
                    User user = new User();
                    user.setJsonData( friendData[i] );
                    _FriendList.Add( user );

                    // 친구 요청 창에 있을 경우 삭제
                    User recommandUser = _FriendRecommandList.Find( delegate ( User target )
                    {
                        return target.No == user.No;
                    } );
                    // Removing the result of a failed Find removes nothing, because List.Remove on
                    // a value that is not in the list returns false.
                    _FriendRecommandList.Remove( recommandUser );

                    // 친구 요청 창에 있을 경우 삭제
                    User searchUser = _FriendSearchList.Find( delegate ( User target )
                    {
                        return target.No == user.No;
                    } );
                    _FriendSearchList.Remove( searchUser );
                }
            }

            // 친구가 요청한 리스트가 있으면 리스트 셋팅
            if (friendRequestData != null)
            {
                _FriendRequestList.Clear();
                for (int i = 0; i < friendRequestData.Count; i++)
                {
                    User user = new User();
                    user.setJsonData( friendRequestData[i] );
                    _FriendRequestList.Add( user );

                    // 친구 요청 창에 있을 경우 삭제
                    User recommandUser = _FriendRecommandList.Find( delegate ( User target )
                    {
                        return target.No == user.No;
                    } );
                    _FriendRecommandList.Remove( recommandUser );

                    // 친구 요청 창에 있을 경우 삭제
                    User searchUser = _FriendSearchList.Find( delegate ( User target )
                    {
                        return target.No == user.No;
                    } );
                    _FriendSearchList.Remove( searchUser );
                }
            }

            // 내가 친구에게 요청한 건이 있으면 리스트 셋팅
            if (friendRequestedData != null)
            {
                _FriendRequestedList.Clear();
                for (int i = 0; i < friendRequestedData.Count; i++)
                {
                    User user = new User();
                    user.setJsonData( friendRequestedData[i] );
                    _FriendRequestedList.Add( user );

                    // 친구 요청 창에 있을 경우 삭제
                    User recommandUser = _FriendRecommandList.Find( delegate ( User target )
                    {
                        return target.No == user.No;
                    } );
                    _FriendRecommandList.Remove( recommandUser );

                    // 친구 요청 창에 있을 경우 삭제
                    User searchUser = _FriendSearchList.Find( delegate ( User target )
                    {
                        return target.No == user.No;
                    } );
                    _FriendSearchList.Remove( searchUser );
                }
            }
        }
    }

    /// <summary>
    /// Stored as a double in the payload's own units; nothing in this class converts it.
    /// </summary>
    void setConnectData( JSONNode data )
    {
        JSONNode json = data["LastConnect"];
        if (json != null)
        {
            _LastConnect = json.AsDouble;
        }
    }

    /// <summary>
    /// Medal time and the friendly value are separate top-level keys, each applied only when
    /// present.
    /// </summary>
    void setMedalPresentTimeData( JSONNode data )
    {
        JSONNode json = data["PresentMedalTime"];
        JSONNode json2 = data["Friendly"];
        if( json != null )
        {
            _MedalPresentTime = json.AsDouble;
        }
        if (json2 != null)
        {
            _Friendly = json2.AsInt;
        }
    }

    /// <summary>
    /// PullData is an array: element 0 is the unlucky count and element 1 is a list of [summon
    /// number, free time] pairs. The indexer assignment adds new summons and overwrites known ones.
    /// </summary>
    void setSummonData(JSONNode data)
    {
        JSONNode json = data["PullData"];
        if (json != null)
        {
            _SummonUnLuckyCount = json[0].AsInt;
            JSONNode SummonTimeJson = json[1];
            for (int i = 0; i < SummonTimeJson.Count; i++)
            {
                _SummonFreeTime[SummonTimeJson[i][0].AsInt] = SummonTimeJson[i][1].AsDouble;
            }
        }
    }

    /// <summary>
    /// Each entry holds a quest number, user count and index. Matching Quest objects in
    /// AccountManager's list are updated in place, and entries whose number is not in that list are
    /// skipped. When a quest turns COMPLETE during a later payload, a clear notice is queued.
    /// </summary>
    void setQuestData(JSONNode data)
    {
        if(data["Quest"] != null)
        {
            JSONNode QuestData = data["Quest"];
            Quest CurQuest = null;
            for (int i = 0; i < QuestData.Count; i++)
            {
                CurQuest = AccountManager.Instance.QuestAllList.Find( delegate (Quest Quest)
                {
                    return Quest.QuestNo == QuestData[i][0].AsInt;
                } );

                if (CurQuest != null)
                {
                    CurQuest.QuestUserCount = QuestData[i][1].AsInt;
                    CurQuest.QuestIndex = QuestData[i][2].AsInt;
                    // The status is captured before UpdateQuest recomputes it, so a notice is
                    // queued only on the change from not complete to complete and not for quests
                    // that were already complete.
                    bool isPrev = CurQuest.QuestStatus != global::Quest.ENUM_QUEST_STATUS.COMPLETE;

                    CurQuest.UpdateQuest();

                    if (IsNewDataCheck)
                    {
                        if (isPrev && CurQuest.QuestStatus == global::Quest.ENUM_QUEST_STATUS.COMPLETE)
                        {
                            _CompleteQuestClearList.Add( new QuestClearData( Popup_QuestClear.ENUM_CLEAR_TYPE.QUEST_CLEAR
                                                                            , CurQuest.QuestTitle ) );
                        } 
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks each book number as owned. In payloads after the first, each number is also appended
    /// to the saved JSON and the new-book list, and the JSON is written to client storage once
    /// after the loop.
    /// </summary>
    void setBookData(JSONNode data)
    {
        if (data["Book"] != null)
        {
            JSONNode json = data["Book"];
            JSONNode newBookNo = json["book"];
            if (newBookNo != null)
            {
                for (int i = 0; i < newBookNo.Count; i++)
                {
					int newBookKeyValue = newBookNo[i].AsInt;
					if (!_BookDic.ContainsKey(newBookKeyValue))
					{
						_BookDic.Add(newBookKeyValue, true);
					}
					else
					{
						_BookDic[newBookKeyValue] = true;
					}

                    if (IsNewDataCheck)
                    {

                        _BookJson.Add( new JSONData( newBookKeyValue ) );
                       _NewBookList.Add( newBookKeyValue );
                    }
                }

                if (IsNewDataCheck)
                {
                    // Saving once after the loop means a payload with several new entries writes
                    // client storage a single time.
                    SingleInstance<ClientDataManager>.Instance.setUserClientData( BookUserKey, _BookJson.ToString() );
                }
            }
        }
    }

    /// <summary>
    /// Attend is an array whose element 0 is the attended flag and element 1 is the day count.
    /// </summary>
    void setAttendData(JSONNode data)
    {
        if (data["Attend"] != null)
        {
            JSONNode json = data["Attend"];
            _AttendDay = json[1].AsInt;
            _IsAttend = json[0].AsBool;
        }
    }

    /// <summary>
    /// Giant holds the selected giant number at index 0 and a list of [giant number, skill levels]
    /// at index 1. The full giant list is built once from client data; the payload only enables
    /// giants and sets their skill levels.
    /// </summary>
    void setGiantData(JSONNode data)
    {
        if (data["Giant"] != null)
        {
            JSONNode giantList = data["Giant"][1];
            int GiantSelectNo = data["Giant"][0].AsInt;

            if(_GiantList == null)
            {
                _GiantList = new List<Giant>();
                // Builds one Giant per entry in the client giant table, so GiantList stays null
                // until the first Giant section arrives.
                foreach (KeyValuePair<int, Giant.GiantInfoData> kvp in SingleInstance<ClientDataManager>.Instance.getGiantDicData())
                {
                    Giant newGiant = new Giant( kvp.Key );
                    GiantList.Add( newGiant );
                }
            }

            for (int i = 0; i < giantList.Count; i++)
            {
                int GiantNo = giantList[i][0].AsInt;
                Giant CurGiant = GiantList.Find( delegate( Giant target )                    
                {
                    return target.GiantNo == GiantNo;
                } );

                // Giant numbers missing from the client table are ignored.
                if (CurGiant != null)
                {
                    CurGiant.IsEnableGiant = true;
                    JSONNode skillLevelList = giantList[i][1];

                    for (int k = 0; k < skillLevelList.Count; k++)
                    {
                        // Skill levels are applied by position: the k-th value goes to skill slot
                        // k.
                        CurGiant.setGiantSkillLevel( k, skillLevelList[k].AsInt );
                    }
                }
            }
            // Becomes null when the selected number matches no giant, which replaces any earlier
            // selection.
            _SelectedGiant = GiantList.Find( delegate (Giant target)
            {
                return target.GiantNo == GiantSelectNo;
            } );
        }
    }

    /// <summary>
    /// ScenarioData is an array of scenario number and step.
    /// </summary>
    void setScenarioData(JSONNode data)
    {
        if (data["ScenarioData"] != null)
        {
            JSONNode ScenarioJson = data["ScenarioData"];
            _ScenarioNo = ScenarioJson[0].AsInt;
            _ScenarioStep = ScenarioJson[1].AsInt;
        }
    }

    /// <summary>
    /// BattleGiant is created lazily, so BattleGiantData stays null until the first BattleGiant
    /// section.
    /// </summary>
    void setBattleGiantData(JSONNode data)
    {
        if (data["BattleGiant"] != null)
        {
            if (_BattleGiantData == null)
            {
                _BattleGiantData = new BattleGiant();
            }
            _BattleGiantData.setBattleGiantData( data["BattleGiant"] );
        }
    }

    /// <summary>
    /// Each history entry starts with a stage key. getStageHistory makes an empty record for an
    /// unseen key, and the flags are read before setData so that a change from false to true can be
    /// noticed. On later payloads, the first repeat reward and the first all-star clear of a stage
    /// each queue a notice.
    /// </summary>
    void setStageHistoryData(JSONNode data)
    {
        if (data["StageHistory"] != null)
        {
            JSONNode stageHistoryJson = data["StageHistory"];
            for (int i = 0; i < stageHistoryJson.Count; i++)
            {
                string StageKey = stageHistoryJson[i][0].Value;

                StageHistory stageHistory = getStageHistory( StageKey );
                bool isFirstRepeatSet = false;
                bool isFirstAllStarSet = false;
                if (!stageHistory.IsRepeatReward)
                {
                    isFirstRepeatSet = true;
                }
                if (!stageHistory.IsAllStarClear)
                {
                    isFirstAllStarSet = true;
                }
                stageHistory.setData( stageHistoryJson[i] );

                if (IsNewDataCheck)
                {
                    if (isFirstRepeatSet && stageHistory.IsRepeatReward)
                    {
                        // The key is split on '-' into main number, area and sub number. For the
                        // key 3-1-5 the area is 1, the main stage is 3 and the stage taken is
                        // areaData[3][4].
                        string[] StageKeyArr = StageKey.Split( new char[] { '-' } );
                        if (StageKeyArr.Length == 3)
                        {
                            Dictionary<int, List<Stage>> areaData = SingleInstance<ClientDataManager>.Instance.getStageData( int.Parse( StageKeyArr[1] ) );
                            int mainNo = int.Parse( StageKeyArr[0] );
                            int subNo = int.Parse( StageKeyArr[2] );

                            // The count check keeps the subNo - 1 index inside the list; keys not
                            // shaped as three parts, or whose stage is missing, queue no repeat
                            // notice.
                            if (areaData != null
                                && areaData.ContainsKey( mainNo )
                                && areaData[mainNo].Count >= subNo )
                            {
                                Stage stage = areaData[mainNo][subNo - 1];
                                string bundleName = stage.StageClearReward.ObjectAtlas;
                                string spriteName = stage.StageClearReward.ObjectImage;
                                // The notice text comes from the localized template filled with
                                // the reward's object name and amount; the atlas and image of the
                                // reward are passed along for the popup icon.
                                string clearName = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString( "QuestClearStageRepeatMessage" )
                                                                                    , stage.StageClearReward.ObjectName
                                                                                    , stage.StageClearReward.ObjectAmount).ToString();
                                _CompleteQuestClearList.Add( new QuestClearData( Popup_QuestClear.ENUM_CLEAR_TYPE.STAGE_REPEAT_CLEAR, clearName, bundleName, spriteName ) );
                            }
                        }

                    }

                    if (isFirstAllStarSet && stageHistory.IsAllStarClear)
                    {
                        string clearName = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString( "QuestClearStageAllStarMessage" )
                                                                            , SingleInstance<ClientDataManager>.Instance.StageAllClearStarReward ).ToString();
                        string bundleName = "UI_Price_Atlas";
                        // The all-star notice uses a fixed atlas and jewel sprite and the reward
                        // amount from ClientDataManager.
                        _CompleteQuestClearList.Add( new QuestClearData( Popup_QuestClear.ENUM_CLEAR_TYPE.STAGE_ALL_START_CLEAR, clearName, bundleName, "jewel_icon" ) );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both arena history lists are cleared and rebuilt on each Arena section. UserList is parsed
    /// first so that every history entry can look up its opponents in the same list.
    /// </summary>
    void setArenaData(JSONNode data)
    {
        if (data["Arena"] != null)
        {
            JSONNode arenaJSON = data["Arena"];
            JSONNode arenaDraftHistoryJSON = arenaJSON["Arena_Draft_History"];
            JSONNode arenaBattleHistoryJSON = arenaJSON["Arena_Battle_History"];
            JSONNode userListJSON = arenaJSON["UserList"];

            _ArenaDraftHistory.Clear();
            _ArenaBattleHistory.Clear();

            if(_ArenaData == null)
            {
                _ArenaData = new Arena();
            }

            JSONNode arenaDataJson = arenaJSON["ArenaData"];
            if( arenaDataJson != null )
            {
                ArenaData.UserArenaCount = arenaDataJson[0].AsInt;
                ArenaData.UserArenaRound = arenaDataJson[1].AsInt;
            }

            JSONNode arenaDraftHistoryJson = arenaJSON["IsArenaDraftHistory"];
            if( arenaDraftHistoryJson != null )
            {
                // The server sends an int; only 1 counts as a pending draft reward.
                ArenaData.IsArenaDraftReward = arenaDraftHistoryJson.AsInt == 1;
            }

            JSONNode arenaBattleRewardJson = arenaJSON["ArenaBattleReward"];
            if( arenaBattleRewardJson != null )
            {
                ArenaData.UserArenaResultReward = arenaBattleRewardJson.AsInt;
            }
            else
            {
                // Unlike the other arena fields, a missing battle reward resets the value to 0
                // instead of keeping it.
                ArenaData.UserArenaResultReward = 0;
            }

            // Stays null when UserList is missing, and that null is what each ArenaHistory
            // receives.
            List<User> users = null;

            if(userListJSON != null)
            {
                users = new List<User>();

                for(int i = 0; i < userListJSON.Count; i++)
                {
                    User userData = new User();
                    userData.setJsonData( userListJSON[i] );
                    users.Add( userData );
                }
            }

            if(arenaDraftHistoryJSON != null)
            {
                for(int i = 0; i < arenaDraftHistoryJSON.Count; i++)
                {
                    ArenaHistory arenaHistory = new ArenaHistory( arenaDraftHistoryJSON[i], users );
                    _ArenaDraftHistory.Add( arenaHistory );
                }
            }

            if(arenaBattleHistoryJSON != null)
            {
                for(int i = 0; i < arenaBattleHistoryJSON.Count; i++)
                {
                    ArenaHistory arenaHistory = new ArenaHistory( arenaBattleHistoryJSON[i], users );
                    _ArenaBattleHistory.Add( arenaHistory );
                }
            }
        }
    }

    /// <summary>
    /// Mail parsing merges rather than replaces: UserList gives the senders, MailList adds or
    /// removes single mails by a sent flag, and RemoveMailList removes mails by number.
    /// </summary>
    void setMailList(JSONNode data)
    {
        if(data["Mail"] != null)
        {
            List<User> userDataList = new List<User>();

            JSONNode mailJson = data["Mail"];

            //우편을 보낸 사용자의 list
            JSONNode userListJson = mailJson["UserList"];

            //보낸 우편의 리스트
            #region user list parse
            for (int i = 0; i< userListJson.Count; i++)
            {
                User userData = new User();
                userData.setJsonData( userListJson[i] );
                // Senders are deduplicated by user number, and the first entry with a given number
                // is kept.
                if (userDataList.Find( delegate (User target) {
                                                    return target.No == userData.No;
                                                }  
                                       ) == null
                  )
                {
                    userDataList.Add( userData );
                }
                
            }

            #endregion

            #region mail list parse
            JSONNode MailDataJson = mailJson["MailList"];
            for ( int i = 0; i < MailDataJson.Count; i++ )
            {
                // Each mail entry starts with a sent flag and the mail number. A sent mail not
                // held yet is added; a known mail that is flagged as not sent is removed. A known
                // mail flagged as sent is left as it is.
                bool isSent = MailDataJson[i][0].AsBool;
                Mail mailData = null;
                mailData = MailList.Find( delegate (Mail target) {
                    return target.MailNo == MailDataJson[i][1].AsInt;
                });

                if (isSent)
                {
                    if(mailData == null)
                    {
                        mailData = new Mail( MailDataJson[i], userDataList );
                        _MailList.Add( mailData );
                    }
                    
                }
                else
                {
                    if(mailData != null)
                    {
                        _MailList.Remove( mailData );
                    }
                }
            }

            JSONNode RemoveMailDataJson = mailJson["RemoveMailList"];
            for (int i = 0; i < RemoveMailDataJson.Count; i++)
            {
                // Removing a number that is not held finds null, and removing null from the list
                // does nothing.
                Mail removeMailData = MailList.Find( target => target.MailNo== RemoveMailDataJson[i].AsInt );
                MailList.Remove( removeMailData );
            }

            #endregion

        }
    }

    void setRoyalRumble(JSONNode data)
    {
        if (data["RoyalRumble"] != null)
        {
            
            // The RoyalRumble object made in the constructor parses its own section.
            _RoyalRumbleData.setJsonData( data["RoyalRumble"] );
        }
    }

    /// <summary>
    /// The dictionary is used as a set of completed tutorial keys, with each key stored as its own
    /// value.
    /// </summary>
    void setTutorial(JSONNode data)
    {
        JSONNode jsonData = data["Tutorial"];

        if (jsonData != null)
        {
            for(int i = 0; i < jsonData.Count; i++)
            {
                string key = jsonData[i].Value;
                // The indexer adds a new tutorial key or keeps an already stored one.
                _TutorialData[key] = key;
            }
        }
    }

    /// <summary>
    /// StatusCount holds four counters in a fixed order: mail, friends, incoming requests, outgoing
    /// requests. The counters are stored on every payload, but flags are raised only after the
    /// first one. For example, a stored mail counter of 5 followed by 6 sets _IsMailUpdate; the
    /// first payload just records 5.
    /// </summary>
    void setStatusCount(JSONNode data)
    {
        JSONNode statusCount = data["StatusCount"];

        if (statusCount != null)
        {
            int newMailUpdateTime = statusCount[0].AsInt;
            int newFriendUpdateTime = statusCount[1].AsInt;
            int newFriendRequestUpdateTime = statusCount[2].AsInt;
            int newFriendRequestedUpdateTime = statusCount[3].AsInt;

            if (IsNewDataCheck)
            {
                if (_MailUpdateTime != newMailUpdateTime)
                {
                    _IsMailUpdate = true;
                }

                if (_FriendUpdateTime != newFriendUpdateTime)
                {
                    _IsFriendUpdate = true;
                }

                if (_FriendRequestUpdateTime != newFriendRequestUpdateTime)
                {
                    _IsFriendRequestUpdate = true;
                }

                if (_FriendRequestedUpdateTime != newFriendRequestedUpdateTime)
                {
                    _IsFriendRequestedUpdate = true;
                }
            }

            _MailUpdateTime = newMailUpdateTime;
            _FriendUpdateTime = newFriendUpdateTime;
            _FriendRequestUpdateTime = newFriendRequestUpdateTime;
            _FriendRequestedUpdateTime = newFriendRequestedUpdateTime;
        }
    }

    /// <summary>
    /// GateDefence is an array of gate number, weekly count, daily tries and the auto-skill end
    /// date, given as a string and parsed by GateDefenceAutoSkill.
    /// </summary>
    void setGateDefence(JSONNode data)
    {
        JSONNode gateDefenceData = data["GateDefence"];
        if (gateDefenceData != null)
        {
            _GateNo = gateDefenceData[0].AsInt;
            _GateWeekCount = gateDefenceData[1].AsInt;
            _GateDailyTryCount = gateDefenceData[2].AsInt;
            _GateAutoSkill.setEndDateTime( gateDefenceData[3].Value );
        }
    }

    /// <summary>
    /// Each entry is a [package number, value] pair that is added or overwritten; packages missing
    /// from the payload keep their old values.
    /// </summary>
    void setPremiumPackage(JSONNode data)
    {
        JSONNode premiumPackageJson = data["PremiumPackage"];
        if (premiumPackageJson != null)
        {
            for (int i = 0; i < premiumPackageJson.Count; i++)
            {
                if (PremiumPackageDic.ContainsKey( premiumPackageJson[i][0].AsInt ))
                {
                    PremiumPackageDic[premiumPackageJson[i][0].AsInt] = premiumPackageJson[i][1].AsInt;
                }
                else
                {
                    PremiumPackageDic.Add( premiumPackageJson[i][0].AsInt, premiumPackageJson[i][1].AsInt );
                }
            }
        }
    }
    /// <summary>
    /// Only the end date is kept; it is converted from the server string by GameManager.
    /// </summary>
    void setPremiumMonthlyPayment(JSONNode data)
    {
        JSONNode premiumPackageJson = data["PremiumMonthlyPayment"];
        if( premiumPackageJson != null )
        {
            _PremiumMonthlyPaymentEndDate = SingleInstance<GameManager>.Instance.ConvertToDateTime( premiumPackageJson.Value );
        }
    }

    /// <summary>
    /// Keys are the JSON object keys; adding a zero first and then assigning works the same as a
    /// plain add-or-overwrite.
    /// </summary>
    void setBannerPackage(JSONNode data)
    {
        JSONNode bannerPackageJson = data["BannerPackage"];
        if( bannerPackageJson != null )
        {
            for (int i = 0; i < bannerPackageJson.Count; i++)
            {
                string key = bannerPackageJson[i].Key;
                if(!PackageBannerBuyCountDic.ContainsKey( key ))
                {
                    PackageBannerBuyCountDic.Add( key, 0 );
                }
                PackageBannerBuyCountDic[key] = bannerPackageJson[i].AsInt;
            }
        }
    }

    /// <summary>
    /// Each entry is an [item number, buy count] pair that getGuildShopBuyCount reads later.
    /// </summary>
    void setGuildShop(JSONNode data)
    {
        JSONNode GuildShopJson = data["GuildShop"];
        if(GuildShopJson != null)
        {
            for(int i = 0; i < GuildShopJson.Count; i++)
            {
                if(!_GuildShopBuyCountDic.ContainsKey(GuildShopJson[i][0].AsInt))
                {
                    _GuildShopBuyCountDic.Add( GuildShopJson[i][0].AsInt, 0 );
                }

                _GuildShopBuyCountDic[GuildShopJson[i][0].AsInt] = GuildShopJson[i][1].AsInt;
            }
        }
    }

    /// <summary>
    /// The guild object is refreshed in place. The change flag compares guild numbers before and
    /// after, and it is overwritten on each guild payload, so it holds only the latest comparison.
    /// The member data is applied separately when user_guild is present.
    /// </summary>
    void setGuildData(JSONNode data)
    {
        JSONNode userGuildData = data["UserGuild"];

        if (userGuildData != null)
        {
            if (GuildData == null)
            {
                _GuildData = new Guild();
            }

            // 유저에 길드데이터 있으면, 없으면 말고 길드정보
            JSONNode guildDataJson = userGuildData["guild"];
            if (guildDataJson != null)
            {
                int beforeGuildNo = _GuildData.No;

                _GuildData.setJsonData( guildDataJson );

                // For example, moving from guild 12 to guild 0 sets the flag, and a payload that
                // repeats guild 12 clears it.
                _IsGuildChange = beforeGuildNo != _GuildData.No ? true : false;  // 이전과 비교해서 다르면 이벤트 호출한다.
            }

            // 유저에 길드 유저 데이터가 있으면
            JSONNode userGuildDataJson = userGuildData["user_guild"];
            if (userGuildDataJson != null)
            {
                _UserGuildData.setJsonData( userGuildDataJson );
            }
        }
    }

    /// <summary>
    /// Same layout as Attend: element 0 is the attended flag and element 1 is the day count.
    /// </summary>
    void setGuildAttendData(JSONNode data)
    {
        if (data["GuildAttend"] != null)
        {
            JSONNode json = data["GuildAttend"];
            _GuildAttendDay = json[1].AsInt;
            _IsGuildAttend = json[0].AsBool;
        }
    }

    /// <summary>
    /// Piece numbers arrive as JSON object keys and must parse as ints; counts overwrite stored
    /// ones.
    /// </summary>
    void setPieceData(JSONNode data)
    {
        if (data["Piece"] != null)
        {
            JSONNode pieceDatas = data["Piece"];

            for (int i = 0; i < pieceDatas.Count; i++)
            {
                int pieceNo = int.Parse( pieceDatas[i].Key );
                int pieceCount = pieceDatas[i].AsInt;

                if (!_PieceDataDic.ContainsKey( pieceNo ))
                {
                    _PieceDataDic.Add( pieceNo, 0 );
                }
                _PieceDataDic[pieceNo] = pieceCount;
            }
        }
    }

    /// <summary>
    /// Each entry's first element is an area number appended to the list, and
    /// IsGetAreaAllClearReward checks the list for that number.
    /// </summary>
    void setStageAllStarData(JSONNode data)
    {
        if(data["StageAllStar"] != null)
        {
            JSONNode stageAllStarListJson = data["StageAllStar"];

            for(int i = 0; i < stageAllStarListJson.Count; i++)
            {
                int AREA = stageAllStarListJson[i][0].AsInt;
                _AreaAllStarList.Add( AREA );
            }
        }
    }

    /// <summary>
    /// Only free_count is read from the Transmission section.
    /// </summary>
    void setTransmissionData(JSONNode data)
    {
        if(data["Transmission"] != null)
        {
            JSONNode transmissionJson = data["Transmission"];
            _TransmissionFreeCount = transmissionJson["free_count"].AsInt;
        }
    }

    /// <summary>
    /// Each entry is a content number and a content type. The content is looked up in client data
    /// and filed under its text key and then its type; unknown numbers are skipped, and an existing
    /// key and type pair keeps its first entry.
    /// </summary>
    void setOpenContentData(JSONNode data)
    {
        if( data["OpenContent"] != null)
        {
            JSONNode openContentJson = data["OpenContent"];

            for( int i = 0; i < openContentJson.Count; i++ )
            {
                int No = openContentJson[i][0].AsInt;
                int ContentType = openContentJson[i][1].AsInt;

                OpenContent openContent = SingleInstance<ClientDataManager>.Instance.getOpenContent(No);

                if (openContent != null)
                {
                    if(!OpenContentDic.ContainsKey( openContent.Key ))
                    {
                        OpenContentDic.Add( openContent.Key, new Dictionary<int, OpenContent>() );
                    }

                    if( !OpenContentDic[openContent.Key].ContainsKey( ContentType ) )
                    {
                        OpenContentDic[openContent.Key].Add( ContentType, openContent );
                    }
                }
            }
        }
    }

    #endregion

    #region get
    /// <summary>
    /// Reading this property changes state: the first read returns true and clears the flag, so
    /// later reads return false.
    /// </summary>
    public bool IsFirstLogin
    {
        get
        {
            bool isFir = _IsFirstLogin;
            if (_IsFirstLogin)
            {
                _IsFirstLogin = false;
            }
            return isFir;
        }
    }

    public string NickName
    {
        get { return _NickName; }
    }

    public string UniqueCode
    {
        get { return _UniqueCode; }
    }

    public int No
    {
        get { return _No; }
    }

    public string Token
    {
        get { return _Token; }
    }

    
    public ChangeDataSturct Level
    {
        get { return _Level; }
    }

    public ChangeDataSturct ChowallPoint
    {
        get { return _ChowallPoint; }
    }

    public ChangeDataSturct Exp
    {
        get { return _Exp; }
    }

    public ChangeDataSturct Gold
    {
        get { return _Gold; }
    }

    public ChangeDataSturct GameCash
    {
        get { return _Cash; }
    }

    public ChangeDataSturct PaymentCash
    {
        get { return _ChargeCash; }
    }

    /// <summary>
    /// Free plus paid cash, for example 100 + 50 = 150. Before any resource data both parts are -1,
    /// so the sum is -2.
    /// </summary>
    public int Cash
    {
        get { return _Cash.Value + _ChargeCash.Value; }
    }

    public ChangeDataSturct Garnet
    {
        get { return _Garnet; }
    }

    public ChangeDataSturct BeyondPiece
    {
        get { return _BeyondPiece; }
    }

    public ChangeDataSturct Recycle
    {
        get { return _Recycle; }
    }

    public ChangeDataSturct GiantPoint
    {
        get { return _GiantPoint; }
    }

    public ChangeDataSturct CreatureExpTicket
    {
        get { return _CreatureExpTicket; }
    }

    public ChangeDataSturct GuildCoin
    {
        get { return _GuildCoin; }
    }

    public ChangeDataSturct EvolutionStoneFire1
    {
        get { return _EvolutionStoneFire1; }
    }

    public ChangeDataSturct EvolutionStoneFire2
    {
        get { return _EvolutionStoneFire2; }
    }

    public ChangeDataSturct EvolutionStoneFire3
    {
        get { return _EvolutionStoneFire3; }
    }

    public ChangeDataSturct EvolutionStoneForest1
    {
        get { return _EvolutionStoneForest1; }
    }

    public ChangeDataSturct EvolutionStoneForest2
    {
        get { return _EvolutionStoneForest2; }
    }

    public ChangeDataSturct EvolutionStoneForest3
    {
        get { return _EvolutionStoneForest3; }
    }

    public ChangeDataSturct EvolutionStoneWater1
    {
        get { return _EvolutionStoneWater1; }
    }

    public ChangeDataSturct EvolutionStoneWater2
    {
        get { return _EvolutionStoneWater2; }
    }

    public ChangeDataSturct EvolutionStoneWater3
    {
        get { return _EvolutionStoneWater3; }
    }
    
    /// <summary>
    /// Adds regenerated stamina. The missing amount times the seconds per point is the total time
    /// to refill, and subtracting the time still left before StaminaTime gives the time already
    /// passed; integer division turns that into whole points. For example, max 100, stored 90, 300
    /// per point and 1000 left give (3000 - 1000) / 300 = 6, so 96. After StaminaTime has passed,
    /// the result equals the maximum.
    /// </summary>
    public int Stamina
    {
        get {
            int RegainStamina = 0;
            if (StaminaTime > 0)
            {
                RegainStamina = (
                                    ((StaminaMax - _Stamina) * SingleInstance<GameManager>.Instance.PerStaminaTime)
                                    - Mathf.Max( 0, (int)(StaminaTime - SingleInstance<GameManager>.Instance.NowTime) )
                                ) / SingleInstance<GameManager>.Instance.PerStaminaTime;
            }

            return _Stamina + RegainStamina;
        }
    }

    /// <summary>
    /// Same method as Stamina, using the event timestamp, the event maximum from client data and
    /// GameManager's event interval.
    /// </summary>
    public int EventStamina
    {
        get
        {
            int RegainStamina = 0;
            if (EventStaminaTime > 0)
            {
                RegainStamina = (
                                    ((EventStaminaMax - _EventStamina) * SingleInstance<GameManager>.Instance.PerEventStaminaTime)
                                    - Mathf.Max(0, (int)(EventStaminaTime - SingleInstance<GameManager>.Instance.NowTime))
                                ) / SingleInstance<GameManager>.Instance.PerEventStaminaTime;
            }

            return _EventStamina + RegainStamina;
        }
    }

    /// <summary>
    /// Same method as Stamina, using the skill-point timestamp, maximum and interval.
    /// </summary>
    public int SkillPoint
    {
        get
        {
            int RegainSkillPoint = 0;
            if (SkillPointTime > 0)
            {
                RegainSkillPoint = (
                                    ((SkillPointMax - _SkillPoint) * SingleInstance<GameManager>.Instance.PerSkillPointTime)
                                    - Mathf.Max( 0, (int)(SkillPointTime - SingleInstance<GameManager>.Instance.NowTime) )
                                   ) / SingleInstance<GameManager>.Instance.PerSkillPointTime;
            }

            return _SkillPoint + RegainSkillPoint;
        }
    }

    public int StaminaMax
    {
        get { return _StaminaMax; }
    }

    public double StaminaTime
    {
        get { return _StaminaTime; }
    }

    public int SkillPointMax
    {
        get { return _SkillPointMax; }
    }

    public double SkillPointTime
    {
        get { return _SkillPointTime; }
    }

    /// <summary>
    /// Returns [highest main stage, its sub stage]. Keys lower than the current maximum are
    /// skipped, so the sub stage comes from the highest key. When that key's level element is above
    /// 1, the sub stage is reported as 15. For example {1:[15,2], 2:[3,1]} gives [2,3], {2:[7,2]}
    /// gives [2,15], and no stage data gives [0,0].
    /// </summary>
    public List<int> MaxClearStageNums
    {
        get
        {
            int maxStageMainNo = 0;
            int maxStageSubNo = 0;
            List<int> keyList =(List<int>)StageData.Keys.ToList();
            int tempIntKey;
            List<int> tempList;
            for (int i = 0; i < keyList.Count; i++)
            {
                tempIntKey = keyList[i];
                if (tempIntKey < maxStageMainNo)
                {
                    continue;
                }
                maxStageMainNo = Mathf.Max( maxStageMainNo, tempIntKey );
                tempList = StageData[tempIntKey];
                // Every stored list must have at least two elements, since both index 0 and index
                // 1 are read.
                if (tempList[1] > 1)
                {
                    maxStageSubNo = 15;
                }
                else
                {
                    // maxStageSubNo is taken from the key with the highest main number, because
                    // lower keys are skipped.
                    maxStageSubNo = tempList[0];
                }
            }
            List<int> result = new List<int>();
            result.Add( maxStageMainNo );
            result.Add( maxStageSubNo );

            return result;
        }
    }

    /// <summary>
    /// A key with no OpenContent entry counts as open. Otherwise the content opens only after the
    /// player has cleared past its stage: a higher main stage, or the same main stage with a
    /// strictly higher sub stage. For content at 2-5, progress [2,5] gives false, [2,6] true and
    /// [3,1] true.
    /// </summary>
    public bool IsOpenContent(string Key, bool showWarning=false )
    {
        bool isContntEnable = false;
        OpenContent openContent = SingleInstance<ClientDataManager>.Instance.getOpenContent(Key);

        if (openContent == null)
        {
            return true;
        }
        List<int> MaxClearStage = MaxClearStageNums;

        // 더 높은 스테이지를 클리어 했을 경우
        if ( MaxClearStage[0] > openContent.StageMainNo)
        {
            isContntEnable = true;
        }

        // 높은 스테이지의 경우에는 하위 스테이지 체크
        if (MaxClearStage[0] == openContent.StageMainNo)
        {
            if(MaxClearStage[1] > openContent.StageSubNo)
            {
                isContntEnable = true;
            }
        }

        
        if (!isContntEnable)
        {
            if (showWarning)
            {
                string errorMesage = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString( "ContentLimitComment1" ), openContent.StageMainNo, openContent.StageMainNo, openContent.StageSubNo ).ToString();
                // The warning popup appears only when the caller asks for it; the return value is
                // the same either way.
                PopupInstance<Popup_Message>.Show().setMessage( errorMesage, null );
            }
        }

        return isContntEnable;
    }

    public Dictionary<int, List<int>> StageData
    {
        get { return _StageData; }
    }

    public int StageRepeatCount
    {
        get { return _StageRepeatCount; }
    }

    public UserBag Bag
    {
        get { return _Bag; }
    }

    public double LastConnect
    {
        get {return _LastConnect; }
    }

    /// <summary>
    /// Time left until the medal present, which turns negative once NowTime passes the stored time.
    /// </summary>
    public double MedalPresentTime
    {
        get { return _MedalPresentTime - SingleInstance<GameManager>.Instance.NowTime; }
    }

    public int FriendDailyDeleteCount
    {
        get { return _FriendDailyDeleteCount; }
    }

    public int FriendDailyRequestCount
    {
        get { return _FriendDailyRequestCount; }
    }

    public int Friendly
    {
        get {
            return _Friendly;
        }
    }

    public bool IsFriendUpdate
    {
        get { return _IsFriendUpdate; }
    }

    public bool IsFriendRequestUpdate
    {
        get { return _IsFriendRequestUpdate; }
    }

    public bool IsFriendRequestedUpdate
    {
        get { return _IsFriendRequestedUpdate; }
    }

    public Dictionary<int, double> SummonFreeTime
    {
        get {
            return _SummonFreeTime;
        }
    }

    // 아레나 드래프트 기록 List
    public List<ArenaHistory> ArenaDraftHistory
    {
        get { return _ArenaDraftHistory; }
    }

    // 아레나 전투 List
    public List<ArenaHistory> ArenaBattleHistory
    {
        get { return _ArenaBattleHistory; }
    }

    Dictionary<string, Dictionary<int, OpenContent>> OpenContentDic { get; set; }
    #endregion

    public List<int> NewBookList
    {
        get { return _NewBookList; }
    }

    public string BookUserKey
    {
        get { return _BookUserKey; }
    }

    public int AttendDay
    {
        get { return _AttendDay; }
    }
    
    /// <summary>
    /// Uses the dictionary indexer, so the attendance table must contain an entry for
    /// NextAttendDay.
    /// </summary>
    public Item NextAttendReward
    {
        get
        {
            Dictionary<int, Item> rewardAllAttendData = SingleInstance<ClientDataManager>.Instance.getAllAttendRewards();
            return rewardAllAttendData[NextAttendDay];
        }
    }

    /// <summary>
    /// Wraps after 30 days: day 12 gives 13, and day 30 gives 1.
    /// </summary>
    public int NextAttendDay
    {
        get
        {
            int totalDay = 30;      // 최대 출석 횟수
            int plusOne = 1;

            // 총 출석일 + 1이 최대 출석횟수보다 크면 1부터 보여준다
            int nextAttendDay = AttendDay + plusOne <= totalDay ? AttendDay + plusOne : 1;
            return nextAttendDay;
        }
    }

    /// <summary>
    /// 이 출석 정보를 가지고 있을 때
    /// 참이면 아직 출석 체크 전 거짓이면 이미 체크
    /// </summary>
    /// <returns></returns>
    public bool IsAttend
    {
        get { return _IsAttend; }
    }

    public List<int> BuyBuffList
    {
        get { return _BuyBuffList; }
    }

    /// <summary>
    /// Reading this property changes state: the first read returns false and sets the flag, so
    /// later reads return true.
    /// </summary>
    public bool IsViewAttend
    {
        get
        {
            bool isView = _IsViewAttend;
            if (!_IsViewAttend)
            {
                _IsViewAttend = true;
            }
            return isView;
        }
    }

    public List<Giant> GiantList
    {
        get { return _GiantList; }
    }

    public Giant SelectedGiant
    {
        get { return _SelectedGiant; }
    }

    public Dictionary<int, int> PremiumPackageDic
    {
        get { return _PremiumPackageDic; }
    }

    public System.DateTime PremiumMonthlyPaymentEndDate
    {
        get { return _PremiumMonthlyPaymentEndDate; }
    }

    /// <summary>
    /// Experience curve: start from UserNeedExp, then apply result * A + B once per level above 1.
    /// With a base of 100, A of 1.1 and B of 10, level 3 gives 100, then 120, then about 142 before
    /// rounding. Level 1 or below returns the base unchanged. All three constants are parsed from
    /// client data on each call.
    /// </summary>
    private static int getNeedExp( int Level )
    {
        int UserNeedExpConstant = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData( "UserNeedExp" ));
        float UserNeedExpPerLevelConstantA = float.Parse ( SingleInstance<ClientDataManager>.Instance.getClientData( "UserNeedExpPerLevelA" ));
        float UserNeedExpPerLevelConstantB = float.Parse( SingleInstance<ClientDataManager>.Instance.getClientData( "UserNeedExpPerLevelB" ));

        float result = (float)UserNeedExpConstant;

        for (int i = 1; i < Level; i++)
        {
            result *= UserNeedExpPerLevelConstantA;
            result += UserNeedExpPerLevelConstantB;
        }

        return NGUIManager.RoundToInt( result );
    }

    public int NeedExp
    {
        get { return getNeedExp( Level.Value ); }
    }

    /// <summary>
    /// Uses the previous level, which is -1 until Level is first set; the loop does not run for -1,
    /// so the base amount is returned.
    /// </summary>
    public int BeforeNeedExp
    {
        get { return getNeedExp( Level.BeforeValue ); }
    }

    public int GateNo
    {
        get { return _GateNo; }
    }

    public int GateWeekCount
    {
        get { return _GateWeekCount; }
    }

    public int GateDailyTryCount
    {
        get { return _GateDailyTryCount; }
    }

    public int ScenarioNo
    {
        get { return _ScenarioNo; }
    }

    public int ScenarioStep
    {
        get { return _ScenarioStep; }
        set { _ScenarioStep = value; }
    }

    public BattleGiant BattleGiantData
    {
        get { return _BattleGiantData; }
    }

    public Stage SelectedLastStage
    {
        get
        {
            return _SelectedLastStage;
        }
        set
        {
            _SelectedLastStage = value;
        }
    }

    public Arena ArenaData
    {
        get { return _ArenaData; }
    }

    public RoyalRumble RoyalRumbleData
    {
        get { return _RoyalRumbleData; }
    }

    public List<QuestClearData> CompleteQuestClearList
    {
        get { return _CompleteQuestClearList; }
    }

    public List<Mail> MailList
    {
        get { return _MailList; }
    }

    /// <summary>
    /// Read-and-clear: it returns the flag raised by setStatusCount and resets it.
    /// </summary>
    public bool IsMailUpdate
    {
        get {
            bool isUpdate = _IsMailUpdate;
            _IsMailUpdate = false;
            return isUpdate;
        }
    }

    public List<BannerSummon> SummonBannerList
    {
        get { return _SummonBannerList; }
    }
    public ENUM_TEAM_TYPE SelectPveTeamType
    {
        get { return _SelectPveTeamType; }
        set { _SelectPveTeamType = value; }
    }

    public List<User> FriendList
    {
        get { return _FriendList; }
    }

    public List<User> FriendRequestList
    {
        get { return _FriendRequestList; }
    }

    public List<User> FriendRequestedList
    {
        get { return _FriendRequestedList; }
    }

    public List<User> FriendRecommandList
    {
        get { return _FriendRecommandList; }
    }

    public List<User> FriendSearchList
    {
        get { return _FriendSearchList; }
    }

    public Dictionary<string, string> TutorialData
    {
        get { return _TutorialData; }
    }

    public int SummonUnLuckyCount
    {
        get { return _SummonUnLuckyCount; }
    }

    public int ShopRefreshRemainCount
    {
        get { return _ShopRefreshRemainCount; }
    }

    public int ShopRefreshMaxCount
    {
        get { return _ShopRefreshMaxCount; }
    }

    public List<BannerPackage> PackageBannerList
    {
        get { return _PackageBannerList; }
    }

    public List<BannerImage> ImageBannerList
    {
        get { return _ImageBannerList; }
    }

    public Dictionary<string, int> PackageBannerBuyCountDic
    {
        get { return _PackageBannerBuyCountDic; }
    }

    public int GuildAttendDay
    {
        get { return _GuildAttendDay; }
    }

    public bool IsGuildAttend
    {
        get { return _IsGuildAttend; }
    }

    /// <summary>
    /// Same read-once rule as IsViewAttend, for guild attendance.
    /// </summary>
    public bool IsViewGuildAttend
    {
        get
        {
            bool isView = _IsViewGuildAttend;
            if (!_IsViewGuildAttend)
            {
                _IsViewGuildAttend = true;
            }
            return isView;
        }
    }

    public Guild GuildData
    {
        get { return _GuildData; }
    }

    public UserGuild UserGuildData
    {
        get { return _UserGuildData; }
    }

    public bool IsGuildChange
    {
        get { return _IsGuildChange; }
        set { _IsGuildChange = value; }
    }

    public int TransmissionFreeCount
    {
        get { return _TransmissionFreeCount; }
    }

    /// <summary>
    /// setJsonData sets this to true once the first full load is done; the quest, book,
    /// stage-history and status setters check it before queuing notices or raising flags.
    /// </summary>
    public bool IsNewDataCheck
    {
        get;
        set;
    }

    /// <summary>
    /// Sorts the bag's freshly gained objects into two popups: equipment items and non-item objects
    /// go to the summon result popup, while other items and every EtcObjs entry go to the item
    /// popup. Both popups can open, and the return value tells whether either did.
    /// </summary>
    public bool ItemGetShow(string Message = null)
    {
        List<CommonObj> getList = new List<CommonObj>();
        List<CommonObj> summonResultList = new List<CommonObj>();
        bool isShow = false;

        for (int i = 0; i < Bag.GetObjs.Count; i++)
        {
            if (Bag.GetObjs[i].Type == CommonObj.ENUM_COMMON_TYPE.ITEM)
            {
                Item item = Bag.GetObjs[i] as Item;
                if (item.ItemType == Item.ENUM_ITEM_TYPE.EQUIP)
                {
                    summonResultList.Add( Bag.GetObjs[i] );
                }
                else
                {
                    getList.Add( Bag.GetObjs[i] );
                }
            }
            else
            {
                summonResultList.Add( Bag.GetObjs[i] );
            }
        }

        for (int i = 0; i < Bag.EtcObjs.Count; i++)
        {
            getList.Add( Bag.EtcObjs[i] );
        }

        if (getList.Count > 0)
        {
            Popup_ItemGet popup = PopupInstance<Popup_ItemGet>.Show();
            popup.setGetList( getList );
            popup.ShowReward( Message, false );
            isShow = true;
        }

        if (summonResultList.Count > 0)
        {
            PopupInstance<Popup_SummonResult>.Show().setReward( summonResultList, null, 0, null );
            isShow = true;
        }

        return isShow;
    }

    /// <summary>
    /// An int paired with its previous value so that changes can be shown. -1 means 'never set', so
    /// the first assignment makes BeforeValue equal Value and no change appears.
    /// </summary>
    public class ChangeDataSturct
    {
        public ChangeDataSturct( int InitValue = -1, int InitChangeValue = -1 )
        {
            _Value = InitValue;
            _BeforeValue = InitChangeValue;
        }

		int _Value;
		int _BeforeValue;

		public int Value
		{
			get { return _Value; }
			set
			{
				int beforeValue = _Value;
				_Value = value;

				// For example, a new object set to 100 has BeforeValue 100; setting it to 130 then
				// gives BeforeValue 100.
				if(beforeValue == -1)
				{
					beforeValue = _Value;
				}

				_BeforeValue = beforeValue;
			}
		}

		public int BeforeValue
		{
			get { return _BeforeValue; }
		}

        /// <summary>
        /// 이 변경 사항을 가져가기만 하면
        /// 그 변경사항이 사라짐 (아닐 경우 자원변경')
        /// </summary>
        public int ChangeValue
        {
            // Reading this property changes state: it returns Value minus BeforeValue and then
            // moves BeforeValue up to Value. Continuing the example, the first read gives 30 and a
            // second read gives 0.
            get
            {
                int rtn = _Value - _BeforeValue;
                _BeforeValue = _Value;
                return rtn;
            }
        }
    }

	/// <summary>
	/// Entry queued in CompleteQuestClearList for the clear popup; the two-argument form leaves the
	/// bundle and sprite names null.
	/// </summary>
	public class QuestClearData
	{
        public Popup_QuestClear.ENUM_CLEAR_TYPE Type;
        public string ClearName;

        public string BundleName;
        public string SpriteName;

        protected QuestClearData()
        {

        }

        public QuestClearData(Popup_QuestClear.ENUM_CLEAR_TYPE _Type, string _ClearName)
        {
            Type = _Type;
            ClearName = _ClearName;
        }
		public QuestClearData( Popup_QuestClear.ENUM_CLEAR_TYPE _Type, string _ClearName, string _BundleName, string _SpriteName ) : this(_Type, _ClearName)
		{
			BundleName = _BundleName;
			SpriteName = _SpriteName;
		}
	}

    /// <summary>
    /// Get-or-create: looking up an unseen key stores an empty StageHistory, so even a pure lookup
    /// adds an entry.
    /// </summary>
    public StageHistory getStageHistory(string StageKey)
    {
        if (!_StageHistoryDic.ContainsKey( StageKey ))
        {
            StageHistory stageHistory = new StageHistory();
            _StageHistoryDic.Add( StageKey, stageHistory );
        }
        return _StageHistoryDic[StageKey];
    }

    /// <summary>
    /// Combines mail rewards and extra mail objects into one item popup with the mail title. When
    /// both lists are empty no popup opens and ExitCallback is never handed to a popup.
    /// </summary>
    public void ItemMailGetShow(System.Action ExitCallback = null, bool isAttendReward = false)
    {
        List<CommonObj> getList = new List<CommonObj>();
        
        for ( int i = 0; i < Bag.MailGetObjs.Count; i++ )
        {
            getList.Add( Bag.MailGetObjs[i] );
        }

        for (int i = 0; i < Bag.MailEtcObjs.Count; i++ )
        {
            getList.Add( Bag.MailEtcObjs[i] );
        }

        if(getList.Count > 0)
        {
            Popup_ItemGet popup = PopupInstance<Popup_ItemGet>.Show();
            popup.setGetList(getList);
            popup.exitCallback = ExitCallback;
            popup.ShowReward( SingleInstance<StringManager>.Instance.getString( "ItemGetMail" ), isAttendReward );
        }
    }

    /// <summary>
    /// Stones and event stamina are resolved first. The second switch handles base currencies and
    /// leaves earlier results untouched, because its default does nothing. EVENT_POINT returns 0.
    /// </summary>
    public int getResourceValue(Item.ENUM_ITEM_BUY_TYPE Type)
    {
        int result = 0;

        switch (Type)
        {
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1:
                result = EvolutionStoneFire1.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE2:
                result = EvolutionStoneFire2.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE3:
                result = EvolutionStoneFire3.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST1:
                result = EvolutionStoneForest1.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST2:
                result = EvolutionStoneForest2.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST3:
                result = EvolutionStoneForest3.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER1:
                result = EvolutionStoneWater1.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER2:
                result = EvolutionStoneWater2.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER3:
                result = EvolutionStoneWater3.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVENT_POINT:
                break;
            case Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA:
                result = EventStamina;
                break;
            default:
                break;
        }

        switch (Type)
        {
            case Item.ENUM_ITEM_BUY_TYPE.GOLD:
                result = Gold.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.CASH:
                result = Cash;  //무료+유료 재화로 나옴
                break;
            case Item.ENUM_ITEM_BUY_TYPE.RECYCLE:
                result = Recycle.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.GARNET:
                result = Garnet.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE:
                result = GiantPoint.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.STAMINA:
                // Stamina here includes the regeneration the Stamina property works out, not only
                // the stored value.
                result = Stamina;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.BEYOND:
                result = BeyondPiece.Value;
                break;
            case Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN:
                result = GuildCoin.Value;
                break;
            default:
                break;
        }
        return result;
    }

    /// <summary>
    /// Only the presence of the key is checked; book entries are stored only as true.
    /// </summary>
    public bool IsGetBookCreature(int CreatureNo)
    {
        return _BookDic.ContainsKey( CreatureNo );
    }

    public int getGuildShopBuyCount( int ItemNo )
    {
        if(_GuildShopBuyCountDic.ContainsKey(ItemNo))
        {
            return _GuildShopBuyCountDic[ItemNo];
        }

        return 0;
    }

    public int getPieceCount(int PieceNo)
    {
        if (_PieceDataDic.ContainsKey( PieceNo ))
        {
            return _PieceDataDic[PieceNo];
        }

        return 0;
    }

    public GateDefenceAutoSkill GateAutoSkill
    {
        get { return _GateAutoSkill; }
    }

    /// <summary>
    /// Replaces the guild with a fresh Guild object and raises the change flag; IsGuildDrop then
    /// reads the number of that new object.
    /// </summary>
    public void GuildDrop()
    {
        _IsGuildChange = true;
        _GuildData = new Guild();
    }

    /// <summary>
    /// No guild object, or a guild number of zero or less, counts as not belonging to a guild.
    /// </summary>
    public bool IsGuildDrop()
    {
        if( this.GuildData == null || GuildData.No <= 0)
        {
            return true;
        }

        return false;
    }

    public bool IsGetAreaAllClearReward( int AreaNo )
    {
        return _AreaAllStarList.Contains( AreaNo );
    }

    /// <summary>
    /// True only when the stored sub stage and level for that main stage both match exactly.
    /// </summary>
    public bool IsLastStage( int StageMainNo , int StageSubNo, int StageLevel)
    {
        if(StageData.ContainsKey(StageMainNo) && StageData[StageMainNo][0] == StageSubNo && StageData[StageMainNo][1] == StageLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A costume counts as usable only when it is present and marked true.
    /// </summary>
    public bool IsEnableCostume(int CostumeNo)
    {
        if ( _CostumeDic.ContainsKey( CostumeNo ) && _CostumeDic[CostumeNo] )
        {
            return true;
        }
        return false;
    }

    public Creature MascotCreature
    {
        get { return Bag.MascotCreature; }
    }

	public Dictionary<int, EventClearData> EventClearDataDic
	{
		get { return _EventClearDataDic; }
		set { _EventClearDataDic = value; }
	}

	public double EventStaminaTime
	{
		get { return _EnvetStaminaTime; }
	}

	public int EventStaminaMax
	{
		get;
		private set;
	}
	/// <summary>
	/// Returns null for a dungeon with no clear record, so callers must check.
	/// </summary>
	public EventClearData GetClearData(int _ieventId)
	{ 
		if (EventClearDataDic.ContainsKey(_ieventId))
		{
			return EventClearDataDic[_ieventId];
		}
		return null;
	}

	/// <summary>
	/// Reads the event id from the open Popup_EventDungeonLevelSelect, so it needs that popup to be
	/// active.
	/// </summary>
	public EventClearData GetClearDataCurrent()
	{
		EventData currentEvent= PopupInstance<Popup_EventDungeonLevelSelect>.ActivePopup().m_dungeonBanner.m_EventData;
		return GetClearData(currentEvent.iId);
	}

    /// <summary>
    /// ENABLE when the content's key and type were recorded from the server. Otherwise, if stage
    /// progress opens it, the content exists and the scenario tutorial is off, it asks the server
    /// to open it and returns OPENED. No local record is added, so later calls send the request
    /// again until an OpenContent payload records it.
    /// </summary>
    public OpenContent.ENUM_CONTENT_STATUS OpenEventContentStatus(string Key, int Type = 0 )
    {
        if(OpenContentDic.ContainsKey(Key) && OpenContentDic[Key].ContainsKey( Type ))
        {
            return OpenContent.ENUM_CONTENT_STATUS.ENABLE;
        }
        else
        {
            OpenContent openContent = SingleInstance<ClientDataManager>.Instance.getOpenContent( Key );
            // 유저 한테 없는 경우지만 열려있는 경우. 서버에 open 했다는 패킷을 보내야 한다.
            if ( IsOpenContent( Key ) && openContent != null && !SingleInstance<GameManager>.Instance.IsScenarioTutorialOn)
            {
                Dictionary<string, string> postInfo = new Dictionary<string, string>();
                postInfo.Add( "content_no", openContent.ContentNo.ToString() );
                postInfo.Add( "content_type", Type.ToString() );

                SingleInstance<NetworkManager>.Instance.requestApi( "game_user/user_open_content.php", postInfo, null, Popup_Loading.LoadingType.Background, WWWEx.ENUM_PROGRESS_TYPE.API, true );
                return OpenContent.ENUM_CONTENT_STATUS.OPENED;
            }
        }

        return OpenContent.ENUM_CONTENT_STATUS.DISABLE;
    }

    public OpenContent.ENUM_CONTENT_STATUS OpenEventContentStatusWithoutOpened(string Key)
    {
        OpenContent openContent = SingleInstance<ClientDataManager>.Instance.getOpenContent(Key);

        //열린적이 있고 (unlock3)
        //사용자가 현재 스테이지에 도달했다(계정처음 생성후 스테이지 클리어 0-1일 경우) && 스테미오픈(unlock1과2)이 데이터에 존재하고 && 튜토이 켜져있지 않다 
        if (OpenContentDic.ContainsKey(Key) || IsOpenContent(Key) && openContent != null && !SingleInstance<GameManager>.Instance.IsScenarioTutorialOn)
        {
            return OpenContent.ENUM_CONTENT_STATUS.ENABLE;
        }
        return OpenContent.ENUM_CONTENT_STATUS.DISABLE;
    }

    /// <summary>
    /// Returns 0 for a quest with no data; otherwise gives the progress inside the current cycle
    /// from SpecialQuestData.
    /// </summary>
    public int getSpecialQuestProcessCount( int questNo, int clearNeedCount)
    {
        if (!_SpecialQuestDataDic.ContainsKey( questNo ))
            return 0;
        return _SpecialQuestDataDic[questNo].getCurrentProcessCount( clearNeedCount );
    }

    public int getSpecialQuestRepeatCount(int questNo)
    {
        if (!_SpecialQuestDataDic.ContainsKey( questNo ))
            return 0;
        return _SpecialQuestDataDic[questNo].repeatCount;
    }

    /// <summary>
    /// Returns 0 for an item with no recorded buys; the dictionary is created by
    /// setUserCurrencyShop during setJsonData.
    /// </summary>
    public int getUserCurrencyShopBuyCount(int itemNo)
    {
        if (_UserCurrencyShopDataDic.ContainsKey( itemNo ))
            return _UserCurrencyShopDataDic[itemNo];
        return 0;
    }

    public UserChat Chat
    {
        get { return _Chat; }
    }
}
