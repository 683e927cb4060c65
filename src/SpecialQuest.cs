/*
 * Holds one special quest parsed from server JSON and derives the text and badge flags the quest
 * UI shows. The constructor fixes the quest number. setData then fills title, dates, target count,
 * repeat limit, rewards, order and enable flag, and builds the description through
 * getQuestComment, which turns the quest type and the target_object array into a localized string
 * key plus format arguments. IsNew and IsToDoNew are recomputed on every read from the game clock,
 * the player's quest progress and client-side dictionaries keyed by quest number.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class SpecialQuest
{
	int _no;
	public int no {
		get {
			return _no;
		}
	}

	string _title;
	public string title {
		get {
			return _title;
		}
	}

	string _comment;
	public string comment {
		get {
			return _comment;
		}
	}

	DateTime _startDate;
	/// <summary>
	/// Both display strings use a fixed year.month.day (hour:minute) pattern; time comparisons use
	/// the DateTime properties instead.
	/// </summary>
	public string startDateStr {
		get {
			return _startDate.ToString("yyyy.MM.dd (HH:mm)");
		}
	}

	DateTime _endDate;
	public string endDateStr {
		get {
			return _endDate.ToString("yyyy.MM.dd (HH:mm)");
		}
	}

	public DateTime endDate {
		get {
			return _endDate;
		}
	}

	public DateTime startDate {
		get {
			return _startDate;
		}
	}

	/// <summary>
	/// Filled from the last element of target_object in setData.
	/// </summary>
	int _completeCount;	//완료 조건 달성 수치
	public int completeCount {
		get {
			return _completeCount;
		}
	}

	/// <summary>
	/// A value of -1 means no repeat limit; the clear checks in IsNew and IsToDoNew skip the repeat
	/// test in that case.
	/// </summary>
	int _repeatCount; //조건 달성을 위해 반복 횟수
	public int repeatCount {
		get {
			return _repeatCount;
		}
	}

	List<CommonObj> _rewardList;
	public List<CommonObj> rewardList {
		get {
			return _rewardList;
		}
	}

	int _order;
	public int order {
		get {
			return _order;
		}
	}

	/// <summary>
	/// Set only when the JSON carries an enable key, so otherwise it keeps its prior value, which
	/// is false on a fresh instance.
	/// </summary>
	public bool isEnable {
		get; private set;
	}

	/// <summary>
	/// Flag for callers; setData resets it to false each time it runs.
	/// </summary>
	public bool CachedIsNew
	{
		get;
		set;
	}

	//true 일때 new 아이콘 표시.
	public bool IsNew
	{
		get
		{
			DateTime nowDate = SingleInstance<GameManager>.Instance.NowDate;
			// The badge window is the first two days after start: once now is later than start
			// plus 2 days, CompareTo returns 1 and the quest is never new.
			if (nowDate.CompareTo(_startDate.AddDays(2f)) == 1)
			{
				return false;
			}

			User user = MonoSingleInstance<AccountManager>.Instance.Player;
			// && binds tighter than ||, so the quest counts as cleared when its repeat limit
			// (other than -1) is reached, or when progress meets completeCount. Example:
			// repeatCount -1 with progress 2 of 3 is not cleared; progress 3 of 3 is.
			bool isClear =
				user.getSpecialQuestRepeatCount(_no) >= _repeatCount && _repeatCount != -1 ||
				user.getSpecialQuestProcessCount(_no, _completeCount) >= _completeCount;
			if (isClear)
			{
				return false;
			}

			List<int> userSpecialQuestNewIconKeyList = new List<int>(SingleInstance<ClientDataManager>.Instance.UserSpecialQuestNewIconDateDic.Keys);
			// A quest with no recorded icon date shows as new; one with a date shows as new again
			// only once more than 3 hours have passed since that date.
			if (!userSpecialQuestNewIconKeyList.Contains(_no))
			{
				return true;
			}
			else
			{
				if (nowDate.CompareTo(SingleInstance<ClientDataManager>.Instance.UserSpecialQuestNewIconDateDic[_no].AddHours(3)) == 1)
				{
					return true;
				}
			}

			return false;
		}
	}

	//true 일때 To Do New 아이콘 표시.
	public bool IsToDoNew
	{
		get
		{
			// Uses the same two-day window and clear test as IsNew; only the final dictionary
			// lookup differs.
			DateTime nowDate = SingleInstance<GameManager>.Instance.NowDate;
			if (nowDate.CompareTo(_startDate.AddDays(2f)) == 1)
			{
				return false;
			}

			User user = MonoSingleInstance<AccountManager>.Instance.Player;
			bool isClear =
				user.getSpecialQuestRepeatCount(_no) >= _repeatCount && _repeatCount != -1 ||
				user.getSpecialQuestProcessCount(_no, _completeCount) >= _completeCount;
			if (isClear)
			{
				return false;
			}

			Dictionary<int, int> tempDic = SingleInstance<ClientDataManager>.Instance.UserSpecialQuestNewTodoDic;
			List<int> tempDicKeyList = new List<int>(tempDic.Keys);
			//tempDic에 키가 존재하지 않는 것들과 새로 추가된 값들의 경우
			if (!tempDicKeyList.Contains(_no))
			{
				return true;
			}
			else
			{
				// A stored value of 1 keeps the To Do badge; any other stored value hides it.
				if (tempDic[_no] == 1)
				{
					return true;
				}
			}

			return false;
		}
	}

	public SpecialQuest(JSONNode json)
	{
		// quest_no is read only here, so setData can refresh every other field without changing
		// the quest's identity.
		_no = json ["quest_no"].AsInt;
		setData (json);
	}

	public void setData(JSONNode json)
	{
		_title = json ["title"].Value;
		// DateTime.Parse follows the current culture and throws on text it cannot read.
		_startDate = DateTime.Parse (json ["start_date"].Value);
		_endDate = DateTime.Parse (json ["end_date"].Value);

		// target_object arrives as a JSON string, so it is parsed a second time into an array. Its
		// last element is the goal count, e.g. "[1,4,0,3]" gives 3.
		JSONNode temp = JSONNode.Parse (json ["target_object"].Value);
		_completeCount = temp [temp.Count - 1].AsInt;

		_repeatCount = json ["repeat_count"].AsInt;

		// Only an exact value of 1 selects the cumulative attendance wording in getQuestComment.
		bool sumAttend = json ["is_sum_attend"].AsInt == 1;

		_rewardList = new List<CommonObj> ();
		JSONNode rewardObject = json ["reward"];
		// Rewards are rebuilt from scratch on each call, in the order of the JSON array.
		for (int i = 0; i < rewardObject.Count; ++i) {
			_rewardList.Add (SingleInstance<GameManager>.Instance.MakeObj (rewardObject [i]));
		}

		// order_no and enable are assigned only when present, so a later setData without them
		// keeps the earlier values.
		if (json ["order_no"] != null) {
			_order = json ["order_no"].AsInt;
		}

		if(json["enable"] != null)
		{
			isEnable = json["enable"].AsInt == 1;
		}

		// Built last because it needs the parsed target array and the sum flag.
		_comment = getQuestComment (json ["quest_type"].Value, temp, sumAttend, json["extra_data"]);
		CachedIsNew = false;
	}

	/// <summary>
	/// Logs sample descriptions through Debug.LogError, each call pairing a quest type with a
	/// target array in the layout getQuestComment expects.
	/// </summary>
	static void Test()
	{
		Debug.LogError (SpecialQuest.getQuestComment ("USER_LEVELUP", JSON.Parse("[3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("DAY_ATTEND", JSON.Parse("[\"NORMAL\",1]"), false));	//일일		일반(1등급)속성 결정카드 추첨 1회
		Debug.LogError (SpecialQuest.getQuestComment ("DAY_ATTEND", JSON.Parse("[\"NORMAL\",1]"), true));	//7일 누적	일반(1등급)속성 결정카드 추첨 1회
		Debug.LogError (SpecialQuest.getQuestComment ("STAGE_CLEAR", JSON.Parse("[1,4,0,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("STAGE_CLEAR", JSON.Parse("[1,4,1,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("SPEND_CASH", JSON.Parse("[333]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("BUY_CASH", JSON.Parse("[333]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("FRIEND_GIFT", JSON.Parse("[333]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("CREATURE_EVOLUTION", JSON.Parse("[0,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("CREATURE_EVOLUTION", JSON.Parse("[3,3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("MAKE_EQUIP", JSON.Parse("[\"WEAPON\",2,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("MAKE_EQUIP", JSON.Parse("[\"ALL\",0,3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("UPGRADE_EQUIP", JSON.Parse("[\"WEAPON\",2,0,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("UPGRADE_EQUIP", JSON.Parse("[\"WEAPON\",2,3,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("UPGRADE_EQUIP", JSON.Parse("[\"ALL\",0,0,3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("CREATURE_LEVELUP", JSON.Parse("[\"DEALER\",1,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("CREATURE_LEVELUP", JSON.Parse("[\"ALL\",1,3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("BREAK_LIMIT", JSON.Parse("[\"TOTAL\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("BREAK_LIMIT", JSON.Parse("[\"NORMAL\",3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("RUMBLE_PLAY", JSON.Parse("[\"PLAY\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("RUMBLE_PLAY", JSON.Parse("[\"WIN\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("RUMBLE_PLAY", JSON.Parse("[\"COMBOWIN\",3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("ARENA_PLAY", JSON.Parse("[\"PLAY\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("ARENA_PLAY", JSON.Parse("[\"WIN\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("ARENA_PLAY", JSON.Parse("[\"COMBOWIN\",3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("SUMMON", JSON.Parse("[\"ALL\",\"ALL\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("SUMMON", JSON.Parse("[\"CREATURE\",\"ALL\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("SUMMON", JSON.Parse("[\"WEAPON\",\"ALLEXCEPTFREE\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("SUMMON", JSON.Parse("[\"WEAPON\",\"CASH\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("SUMMON", JSON.Parse("[\"WEAPON\",\"CASH\",3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("GIANT_BATTLE_PLAY", JSON.Parse("[\"PLAY\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("GIANT_BATTLE_PLAY", JSON.Parse("[\"WIN\",3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("GATE_PLAY", JSON.Parse("[\"PLAY\",0,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("GATE_PLAY", JSON.Parse("[\"WIN\",0,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("GATE_PLAY", JSON.Parse("[\"WIN\",3,3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("DAYDUNGEON_PLAY", JSON.Parse("[\"PLAY\",\"ALL\",0,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("DAYDUNGEON_PLAY", JSON.Parse("[\"WIN\",\"FIRE\",2,3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("EVENTDUNGEON_PLAY", JSON.Parse("[\"WIN\",121,2,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("EVENTDUNGEON_PLAY", JSON.Parse("[\"WIN\",121,0,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("EVENTDUNGEON_PLAY", JSON.Parse("[\"WIN\",122,0,3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("EVENTDUNGEON_PLAY", JSON.Parse("[\"WIN\",122,2,3]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("EVENTDUNGEON_PLAY", JSON.Parse("[\"POINT\",121,0,333]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("EVENTDUNGEON_PLAY", JSON.Parse("[\"POINT\",122,0,333]"), false));

		Debug.LogError (SpecialQuest.getQuestComment ("AD_LEVEL", JSON.Parse("[5]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("AD_POINT", JSON.Parse("[\"MY\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("AD_POINT", JSON.Parse("[\"FRIEND\",3]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("AD_COIN", JSON.Parse("[333]"), false));
		Debug.LogError (SpecialQuest.getQuestComment ("AD_FRIEND_POINT", JSON.Parse("[333]"), false));
	}

	/// <summary>
	/// Maps a quest type and its target array to a string table key and format arguments. Most
	/// branches append target_object[0], and sometimes later elements, to quest_type with
	/// underscores to form the key, then format in counts. Example: SUMMON with ["WEAPON","CASH",3]
	/// looks up SUMMON_WEAPON_CASH and inserts 3. An unmatched type falls to default, which formats
	/// the first element, e.g. USER_LEVELUP [3] gives 3.
	/// </summary>
	static string getQuestComment(string quest_type, JSONNode target_object, bool is_sum_attend, JSONNode extraData = null)
	{
		string comment = null;
		switch(quest_type)
		{
		case "DAY_ATTEND":	//	7일 누적 출석
			{
				// Cumulative attendance uses the key SUM_ATTEND_ plus the first element and takes
				// the second element as the count; daily attendance uses the plain type text with
				// no arguments.
				if(is_sum_attend)
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString("SUM_ATTEND_" + target_object[0].Value), target_object[1].AsInt);
				}
				else
				{
					comment = SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type);
				}
			}
			break;
		case "STAGE_CLEAR":	//	특정 커맨드 결투장 클리어
			{
				// Index 2 selects the variant. A value of 0 formats elements 0, 1 and 3; any other
				// value takes the difficulty name from StageInfoLevel plus index 2 minus 1, so
				// [1,4,1,3] reads StageInfoLevel0.
				if(target_object[2].AsInt == 0)
				{						
					comment = string.Format(SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type),target_object[0].AsInt,target_object[1].AsInt,target_object[3].AsInt);
				}
				else
				{						
					comment = string.Format(SingleInstance<StringManager>.Instance.getSpecialQuestString("STAGE_CLEAR_LEVEL"), target_object[0].AsInt, target_object[1].AsInt, SingleInstance<StringManager>.Instance.getString("StageInfoLevel" + (target_object [2].AsInt - 1)), target_object [3].AsInt);
				}
			}
			break;

		case "UPGRADE_EQUIP":	//	특정 결정/무기 강화 (결정100강 달성하기)
			{
				// Index 1 is a rarity filter where 0 means any; ["WEAPON",2,3,3] uses
				// UPGRADE_EQUIP_WEAPON_RARITY with arguments 2 and 3. Index 2 does not appear in
				// the text.
				if(target_object[1].AsInt == 0)
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value), target_object[3].AsInt );
				}
				else
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value + "_RARITY"), target_object[1].AsInt, target_object[3].AsInt );
				}
			}
			break;
		case "MAKE_EQUIP":	//	결정/무기 조합
			{
				// MAKE_EQUIP has no level slot, so its count sits at index 2 instead of 3.
				if(target_object[1].AsInt == 0)
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value), target_object[2].AsInt );
				}
				else
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value + "_RARITY"), target_object[1].AsInt, target_object[2].AsInt );
				}
			}
			break;
		case "CREATURE_EVOLUTION":	//결정 진화
			{
				// Rarity sits at index 0 here; the _RARITY text receives the count first and the
				// rarity second, so [4,2] would pass 2 and then 4.
				if(target_object[0].AsInt == 0)
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type), target_object[1].AsInt );
				}
				else
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + "RARITY"), target_object[1].AsInt, target_object[0].AsInt );
				}
			}
			break;
		case "CREATURE_LEVELUP":	//차원사도 또는 대축제 결정 레벨업
			{
				// Arguments are passed count (index 2) first, then index 1.
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value), target_object[2].AsInt, target_object[1].AsInt );
			}
			break;
		// These four types share the layout [kind, count], e.g. ARENA_PLAY ["WIN",3] reads
		// ARENA_PLAY_WIN with 3.
		case "BREAK_LIMIT"://결정한계돌파
		case "RUMBLE_PLAY":	//	대축제 도전 시작/승리/연승
		case "ARENA_PLAY":	//	차원사도 도전 시작/승리/연승
		case "GIANT_BATTLE_PLAY":	//거인 전투
			{
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value), target_object[1].AsInt );
			}
			break;
		case "SUMMON":		//	소환/가챠
			{
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value + "_" + target_object[1].Value), target_object[2].AsInt );
			}
			break;
		case "GATE_PLAY":	//	신차원 도전
			{
				// A nonzero index 1 switches to the _TARGET key, which also shows that value
				// before the count.
				if(target_object[1].AsInt == 0)
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value), target_object[2].AsInt );
				}
				else
				{
					comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value + "_TARGET"), target_object[1].AsInt, target_object[2].AsInt );
				}
			}
			break;
		case "DAYDUNGEON_PLAY":	//	일일던전
			{
				// The number at index 2 becomes part of the key, e.g. ["WIN","FIRE",2,3] reads
				// DAYDUNGEON_PLAY_WIN_FIRE_2 with 3.
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value + "_" + target_object[1].Value + "_" + target_object[2].AsInt), target_object[3].AsInt );
			}
			break;
		case "EVENTDUNGEON_PLAY":	//	이벤트던전
			{
				// Index 1 is left out of the key, so ["WIN",121,2,3] and ["WIN",122,2,3] produce
				// the same text.
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value + "_" + target_object[2].AsInt), target_object[3].AsInt );
			}
			break;
		case "EVENTDUNGEON_POINT":	//	이벤트던전 점수
			{
				// Reads the count from index 3, so the target array needs at least four elements.
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type), target_object[3].AsInt );
			}
			break;
		case "AD_POINT":	//	모험전설 점수
			{
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type + "_" + target_object[0].Value), target_object[1].AsInt );
			}
			break;
		case "SPECIAL_PACKAGE":	//	스페셜 패키지
			{
				// extra_data fills the first placeholder, or string.Empty when none is passed; the
				// count comes from index 1.
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type), (extraData != null ? extraData.Value : string.Empty), target_object[1].AsInt );
			}
			break;
		default:
			{
				comment = string.Format( SingleInstance<StringManager>.Instance.getSpecialQuestString(quest_type), target_object[0].AsInt );
			}break;
		}

		return comment;
	}
}
