/*
 * Client-side model of the special event and advent dungeons. SpecialDungeonMgr holds one
 * EventDataManager per server key, the last full replies, and the selected dungeon level used to
 * report a battle result. Each EventDataManager parses its node into one EventData per dungeon id
 * and collects banners. It also echoes back the dungeon ids and last_updated stamps for the next
 * request. EventData, PoinDungeonData and ExchangeItem describe one event dungeon, its point shop
 * and each shop item, reading the player's clear record for points, clear counts and purchase
 * counts; EventClearData wraps that per-dungeon record.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class SpecialDungeonData
{
}


public class SpecialDungeonMgr : SingleInstance<SpecialDungeonMgr>
{
	public JSONNode fullDataEvent;
	public JSONNode fullDataAdvent;
	public List<EventDataManager> m_SpecialEventsDungeons = new List<EventDataManager>();
	public SpecialDungeon.DungeonLevel m_SelectedDungeonLevel;
	public List<SpecialDungeon.DungeonLevel> m_CurrentDungeonLevel;
	public EventData m_SelectEventData;
	public EventDataManager GetEventDungeon()
	{
		return getDungeon( "event_dungeon" );
	}
	public AdventDungeonData GetAdventDungeon()
	{
		return getDungeon( "advent_dungeon" ) as AdventDungeonData;
	}
	/// <summary>
	/// Linear search returning the first entry whose key compares equal to key, or null when none
	/// does.
	/// </summary>
	public EventDataManager getDungeon( string key )
	{
		for( int i = 0; i < m_SpecialEventsDungeons.Count; i++ )
			if( m_SpecialEventsDungeons[i].strKey.CompareTo( key ) == 0 )
				return m_SpecialEventsDungeons[i];
		return null;
	}
	/// <summary>
	/// m_SelectedDungeonLevel must be set before calling. is_win is sent as 1 or 0, and the request
	/// goes to the level's own finish endpoint.
	/// </summary>
	public void FinishBattle( string teamstr, Action<JSONNode> callback )
	{
		SingleInstance<PlayGameManager>.Instance.LogDatas("BATTLE_FINISH", SingleInstance<BattleStageManager>.Instance.stageMode, SingleInstance<PlayGameManager>.Instance.TargetStage, SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add( "dungeon_id", m_SelectedDungeonLevel.DungeonID.ToString());
		parameters.Add( "dungeon_level", m_SelectedDungeonLevel.level.ToString());
		parameters.Add( "creature_team_json", teamstr);
		parameters.Add( "is_win", Convert.ToInt32( SingleInstance<BattleDataManager>.Instance.IsBattleWin ).ToString());
		
		
		SingleInstance<NetworkManager>.Instance.requestApi( m_SelectedDungeonLevel.phpFinishBattle ,parameters , callback , Popup_Loading.LoadingType.Basic);
	}
}

public class EventDataManager
{
	public bool bEnable;
	public string strKey;
	public string PointIcon;
	/// <summary>
	/// strKey comes from the node's Key, so the node passed should be a named child of a reply,
	/// such as the reply's event_dungeon entry.
	/// </summary>
	public EventDataManager(JSONNode data)
	{
		strKey = data.Key;
		ReciveEvent(data);
	}
	
	public List<EventData> m_listEventData = new List<EventData>();
	public List<EventDungeonBanner> m_eventDungeonBannerList = new List<EventDungeonBanner>();
	/// <summary>
	/// Holds both banners of every event for download, including events that are disabled or
	/// expired.
	/// </summary>
	public List<EventDungeonBanner> m_DownLoadBannerList = new List<EventDungeonBanner>();
	public void DownLoadStart( Action callBack )
	{
		SingleInstance<GameManager>.Instance.DownloadBannerImage( m_DownLoadBannerList , "BannerEvent" , callBack);
	}
	
	/// <summary>
	/// Builds a JSON array of each event's send object; SendJsonSet posts it under strKey.
	/// </summary>
	public string GetJson()
	{
		JSONArray outSide = new JSONArray();
		for (int i = 0; i < m_listEventData.Count; ++i)
		{
			outSide.Add(string.Empty, m_listEventData[i].GetJson());
		}
		return outSide.ToString();
	}
	
	/// <summary>
	/// Merges by dungeon_id. A matching event is replaced by a freshly parsed one in the same slot,
	/// a new id is appended, and events absent from the reply are kept. Visible banners are then
	/// rebuilt from events that are enabled and not expired, and bEnable is true when at least one
	/// remains.
	/// </summary>
	public virtual void ReciveEvent(JSONNode data)
	{
		m_eventDungeonBannerList.Clear();
		for (int i = 0; i < data.Count; i++)
		{
			EventData find = m_listEventData.Find(target => target.Id.CompareTo(data[i]["dungeon_id"].Value) == 0);
			EventData newData = new EventData(data[i]);
			if (find == null)
			{
				m_listEventData.Add(newData);
			}
			else
			{
				int index = m_listEventData.IndexOf(find);
				m_listEventData[index] = newData;
			}
		}
		for (int i = 0; i < m_listEventData.Count; ++i)
		{
			// A remainTicks of exactly zero still counts as live.
			if( m_listEventData[i].enable && m_listEventData[i].m_remainTime.remainTicks >= 0 )
			{
				m_eventDungeonBannerList.Add(m_listEventData[i].m_EventBanner);
			}
			m_DownLoadBannerList.Add( m_listEventData[i].m_EventBanner );
			m_DownLoadBannerList.Add( m_listEventData[i].m_EventBanner2 );
		}
		bEnable = m_eventDungeonBannerList.Count != 0;
	}
	
	public virtual void SendJsonSet(Dictionary<string, string> parameters)
	{
		parameters.Add(strKey, GetJson());
	}
}

public class EventData
{
	public string LastUpdated;
	public string Id;
	public int iId;
	public CommonStruct.remainTime m_remainTime;
	public DateTime mStartTime;
	private EventClearData clearData;
	public JSONNode m_ReciveJSon;
	public EventDungeonBanner m_EventBanner;
	public EventDungeonBanner m_EventBanner2;
	public PoinDungeonData m_PointDungeonData;
	/// <summary>
	/// Only dungeon_id and, when present, last_updated are copied, so GetJson echoes back what the
	/// client already holds.
	/// </summary>
	private JSONClass m_SendJSon = new JSONClass();
	internal bool enable;
	internal DateTime mEndTime;
	
	public EventData(JSONNode data)
	{
		
		m_ReciveJSon = data;
		Id = (string)data["dungeon_id"];
		// int.Parse throws when dungeon_id is not a whole number.
		iId = int.Parse(Id);
		if (data["last_updated"] != null)
			LastUpdated = (string)data["last_updated"];
		// enable stays false when the field is missing.
		if (data["enable"] != null)
			enable = data["enable"].AsInt == 1;

		m_SendJSon["dungeon_id"] = m_ReciveJSon["dungeon_id"].Value;
		
		if (m_ReciveJSon["last_updated"] != null)
			m_SendJSon["last_updated"] = m_ReciveJSon["last_updated"].Value;
		
		m_remainTime = new CommonStruct.remainTime(m_ReciveJSon["end_time"]);
		// DateTime.Parse throws on start or end text it cannot read.
		mStartTime = DateTime.Parse((string)m_ReciveJSon["start_time"]);
		mEndTime = DateTime.Parse((string)m_ReciveJSon["end_time"]);
		
		// A point shop exists only when event_reward_data carries a point_shop node;
		// bHaveExchangeShop reports exactly this.
		if( m_ReciveJSon["event_reward_data"] != null && m_ReciveJSon["event_reward_data"]["point_shop"] != null )
		{
			m_PointDungeonData = new PoinDungeonData( m_ReciveJSon["event_reward_data"] , this );
		}
		MakeBanner(data);
	}

	public bool bHaveExchangeShop
	{
		get
		{
			if( m_PointDungeonData == null )
				return false;
			return true;
		}
	}

	public bool bIsCleared
	{
		get
		{
			return !(ClearData == null);
		}
	}
	
	public int GetClearCount( int ilv)
	{
		if (ClearData == null)
			return 0;		
		
		return ClearData.GetClearCount( ilv );
	}
	
	/// <summary>
	/// Fetched from the player on first read. A null result is not cached, so the lookup repeats on
	/// each read until the player has a record.
	/// </summary>
	public EventClearData ClearData
	{
		get
		{
			if (clearData == null)
			{
				clearData = MonoSingleInstance<AccountManager>.Instance.Player.GetClearData(iId);
			}
			return clearData;
		}
		set
		{
			clearData = value;
		}
	}
	
	public JSONClass GetJson()
	{
		return m_SendJSon;
	}
	
	/// <summary>
	/// Each banner gets a back reference to this event; a missing banner node leaves its field
	/// null.
	/// </summary>
	public void MakeBanner(JSONNode data)
	{
		JSONNode bannerData = data["banner"];
		JSONNode bannerData2 = data["banner2"];
		if (bannerData != null)
		{
			m_EventBanner = new EventDungeonBanner(bannerData,data );
			m_EventBanner.m_EventData = this;
		}
		if (bannerData2 != null)
		{
			m_EventBanner2 = new EventDungeonBanner(bannerData2,data);
			m_EventBanner2.m_EventData = this;
		}
	}
}

public class PoinDungeonData
{
	public Color pointColor = Color.white;
	public string pointIconName;
	public List<ExchangeItem> m_RewardItems = new List<ExchangeItem>();
	private JSONNode jSONNode;
	public EventData owner;
	/// <summary>
	/// owner is set first because each ExchangeItem constructor reads owner.iId.
	/// </summary>
	public PoinDungeonData( JSONNode _jSONNode , EventData ed )
	{
		owner = ed;
		m_RewardItems.Clear();
		jSONNode = _jSONNode["point_shop"];
		JSONNode node = jSONNode;
		for( int i = 0 ; i < node.Count; i ++ )
		{
			ExchangeItem data = new ExchangeItem( node[i] , this);
			m_RewardItems.Add( data );
		}

		pointIconName = owner.m_ReciveJSon["point_icon"];
	}

	/// <summary>
	/// Returns 0 when the player has no clear record for this dungeon, otherwise that record's
	/// point_count.
	/// </summary>
	public int iPoint
	{
		get
		{
			if( !MonoSingleInstance<AccountManager>.Instance.Player.EventClearDataDic.ContainsKey( owner.iId ))
				return 0;
			
			return MonoSingleInstance<AccountManager>.Instance.Player.EventClearDataDic[owner.iId].clearData.GetPoint( );
		}
	}

	private void MakeColor()
	{
		switch( pointIconName )
		{
		case "point_icon_01":
			pointColor.r = 189f;
			pointColor.g = 125f;
			pointColor.b = 255f;
			break;
		case "point_icon_02":
			pointColor = Color.green;
			break;
		case "point_icon_03":
			pointColor = Color.yellow;
			break;
		case "point_icon_04":
			pointColor = Color.red;
			break;
		case "point_icon_05":
			pointColor = Color.blue;
			break;
		}
	}
}

public class ExchangeItem
{
	public enum E_ExchangeType
	{
		NoCharge,
		OneDayAfterCharge,
		SomeDayAfterCharge,
		UnlimitCount
	}
	public E_ExchangeType mEChargeType;
	public CommonObj item;
	public int price;
	public int iCntChanceToBuy;
	public int iRecordNum;
	public int iDays;
	public int iNo;
	public PoinDungeonData owner;
	private EventData mEData;
	/// <summary>
	/// days 0 means no recharge, 1 means daily, and anything else means every iDays days. A
	/// limit_count of 0 overrides all of these as unlimited.
	/// </summary>
	public ExchangeItem ( JSONNode json , PoinDungeonData d)
	{
		owner = d;
		mEData = owner.owner;
		item = SingleInstance<GameManager>.Instance.MakeObj( json["item"] );
		price = json["price"].AsInt;
		iCntChanceToBuy = json["limit_count"].AsInt;
		iNo = json["no"].AsInt;
		// The purchase count comes from the player's record for this dungeon, or 0 when there is
		// none.
		if( MonoSingleInstance<AccountManager>.Instance.Player.GetClearData(owner.owner.iId) != null)
			iRecordNum = MonoSingleInstance<AccountManager>.Instance.Player.EventClearDataDic[owner.owner.iId].clearData.GetBuyRecordNum( iNo );
		else
			iRecordNum = 0;
		iDays = json["days"].AsInt;

		switch( iDays )
		{
		case 0:
			mEChargeType = E_ExchangeType.NoCharge;
			break;
		case 1:
			mEChargeType = E_ExchangeType.OneDayAfterCharge;
			break;
		default:
			mEChargeType = E_ExchangeType.SomeDayAfterCharge;
			break;
		}


		if(iCntChanceToBuy == 0)
			mEChargeType = E_ExchangeType.UnlimitCount;
	}

	/// <summary>
	/// Remaining over limit: for example, a limit of 5 with 2 bought gives 3/5.
	/// </summary>
	public string CntAndMax
	{
		get
		{
			string format = "{0}/{1}";
			return CommonNew.StrBuilder2.AppendFormat( format , iRemainCnt, iCntChanceToBuy ).ToString();
		}
	}

	/// <summary>
	/// Steps from the event start in iDays increments until past now, backs off one day, and caps
	/// the result at the event end. Example: start on the 1st, iDays 7, today the 10th; the steps
	/// reach the 8th then the 15th, giving the 14th. With iDays 0 the loop runs once and the result
	/// is the day before the start.
	/// </summary>
	public string NexChargeDate
	{
		get
		{
			DateTime tempDate = mEData.mStartTime;
			do
			{
				tempDate = tempDate.AddDays( iDays );
			}while( tempDate <= DateTime.Now  && iDays != 0 );
			tempDate = tempDate.AddDays( -1 );

			if( tempDate > mEData.mEndTime )
			{
				tempDate = mEData.mEndTime;
			}
			return tempDate.ToString( "MM/dd" );
		}
	}

	/// <summary>
	/// Checks run in order: remaining count (skipped when unlimited), points against price, then
	/// bag space. The first failure returns false, with a message for the first two when bMsg is
	/// set.
	/// </summary>
	public bool bIsCanBuy( bool bMsg = true )
	{
		bool t = true;
		if( iRemainCnt <= 0  && iCntChanceToBuy != 0 )
		{
			if( bMsg)
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ExchangerItemNotEnough_RemainCnt"), null);

			t = false;
			return t;
		}

		if( owner.iPoint < price )
		{
			if( bMsg)
				PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString("ExchangerItemNotEnough_Point"), null);

			t = false;
			return t;
		}
		
		if (!MonoSingleInstance<AccountManager>.Instance.CheckForBagForCommonObj(item, 1))
		{			
			t = false;
			return t;
		}
		return t;
	}

	/// <summary>
	/// Takes the smaller of what the points afford and what remains. For example, 250 points at
	/// price 100 with 1 left gives 1. A price of 0 throws DivideByZeroException.
	/// </summary>
	public int MaxCanBuy
	{
		get
		{
			int maxFormMoney = owner.iPoint / price;
			maxFormMoney = maxFormMoney < iRemainCnt ? maxFormMoney : iRemainCnt;
			return maxFormMoney;
		}
	}

	/// <summary>
	/// Re-reads iRecordNum from the player's record on every access, so purchases made after
	/// construction are counted. Unlimited items return 99999.
	/// </summary>
	public int iRemainCnt
	{
		get
		{
			if( iCntChanceToBuy == 0 )
				return 99999;
			
			if( MonoSingleInstance<AccountManager>.Instance.Player.GetClearData(owner.owner.iId) != null)
				iRecordNum = MonoSingleInstance<AccountManager>.Instance.Player.EventClearDataDic[owner.owner.iId].clearData.GetBuyRecordNum( iNo );

			return iCntChanceToBuy-iRecordNum;
		}
	}
}

public class EventClearData
{
	/// <summary>
	/// clearData is created before SetData because SetData writes into it.
	/// </summary>
	public EventClearData (JSONNode _node)
	{
		clearData = new ClearData( this );
		SetData(_node);
	}
	
	private int iDungeonID;
	private JSONNode data;
	
	public ClearData clearData;

	public int GetClearCount( int _iLevel )
	{
		return clearData.GetClearCount( _iLevel );
	}
	
	public void SetData(JSONNode _node)
	{
		data = _node;
		iDungeonID = _node["dungeon_id"].AsInt;
		clearData.Data = _node["clear_data"];
	}
	
	
	
	public class ClearData
	{
		private EventClearData eventClearData;
		private JSONNode data;
		
		public ClearData(EventClearData eventClearData)
		{
			this.eventClearData = eventClearData;
		}
		/// <summary>
		/// Purchase counts keyed by item number as text, rebuilt each time Data is set.
		/// </summary>
		private Dictionary<string , int> dicBuyCntDic = new Dictionary<string , int>();

		public JSONNode Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
				dicBuyCntDic.Clear();
				
				// Without buy_record, every item reads as never bought.
				if( data["buy_record"] != null )
				{
					for( int i = 0 ; i < data["buy_record"].Count; i++ )
					{
						dicBuyCntDic.Add(data["buy_record"][i].Key , data["buy_record"][i]["count"].AsInt );
					}
				}
			}
		}
		
		/// <summary>
		/// Reads clear_count using the level as a text key; missing data or a missing level gives
		/// 0.
		/// </summary>
		public int GetClearCount( string _iLevel )
		{
			if( Data["clear_count"] != null && Data["clear_count"][_iLevel] != null)
				return Data["clear_count"][_iLevel].AsInt;
			else
				return 0;
		}

		public int GetClearCount( int ilevel)
		{
			string s = ilevel.ToString();
			return GetClearCount( s );
		}

		/// <summary>
		/// Indexes play_record with the level number and treats a null entry as a first play.
		/// </summary>
		public bool bIsFirstPlay(int _iLevel)
		{
			return null == Data["play_record"][_iLevel];
		}

		public int GetPoint( )
		{
			return Data["point_count"].AsInt;
		}

		public int GetBuyRecordNum(int itemId)
		{
			string str = itemId.ToString();
			if (dicBuyCntDic.ContainsKey(str))
			{
				return dicBuyCntDic[str];
			}
			else
			{
				return 0;
			}
		}
	}
}
