/*
 * Represents an item that summons one creature. initDB loads a CreatureSummonInfoData holding the
 * target Creature, a lock type parsed from its name in the data row and a JSON lock payload; the
 * item's name and rarity come from that creature. IsProductLock reads the lock type and, for stage
 * locks, compares the payload with the player's StageData, optionally showing a popup.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class CreatureSummon : Item {

	public class CreatureSummonInfoData
	{
		private Creature _TargetCreature;
		private int _SummonNo;
		private ENUM_SUMMON_LOCK_TYPE _LockType;
		private JSONNode _LockDataJson;

		protected CreatureSummonInfoData() { }

		public CreatureSummonInfoData(DataRow row)
		{
			_SummonNo = (int)row ["summon_no"];
			_TargetCreature = new Creature ((int)row ["summon_creature_no"]);

			// 락 타입
			_LockType = ENUM_SUMMON_LOCK_TYPE.NONE;
			string LockType = (string)row ["summon_lock_type"];
			// Enum.IsDefined with a string matches member names only, case-sensitively, so an
			// unknown or numeric string leaves the type at NONE.
			if(System.Enum.IsDefined(typeof(ENUM_SUMMON_LOCK_TYPE), LockType) == true)
			{
				_LockType = (ENUM_SUMMON_LOCK_TYPE)System.Enum.Parse(typeof(ENUM_SUMMON_LOCK_TYPE), LockType);
			}
			
			// 락 대이터
			_LockDataJson = JSON.Parse((string)row["summon_lock"]);
		}

		public Creature TargetCreature
		{
			get{ return _TargetCreature; }
		}

		public ENUM_SUMMON_LOCK_TYPE LockType
		{
			get{ return _LockType; }
		}

		public int SummonNo
		{
			get{ return _SummonNo; }
		}

		public JSONNode LockDataJson
		{
			get{ return _LockDataJson; }
		}

		public string SummonItemName
		{
			get;
			set;
		}
	}
	
	public enum ENUM_SUMMON_LOCK_TYPE
	{
		NONE		= 0,
		FREE		= 1,
		GRAND_OPEN	= 2
	}
	
	
	protected CreatureSummonInfoData InfoData;
	
	
	public CreatureSummon() { }
	
	
	#region Public Property
	
	public Creature TargetCreature
	{
		get{ return InfoData.TargetCreature; }
	}
	
	public override string ItemName
	{
		get{ return InfoData.TargetCreature.mInfo.CharName; }
	}
	
	public override int ItemRarity
	{
		get{ return InfoData.TargetCreature.CharRarity; }
	}
	#endregion
	
	protected override void initDB ()
	{
		base.initDB ();
		
		InfoData = SingleInstance<ClientDataManager>.Instance.getCreatureSummonData (ItemParam);
		if (string.IsNullOrEmpty (InfoData.SummonItemName) == true)
		{
			// base.ItemName serves as the format template, because this class's ItemName returns
			// the creature name; {0} is filled with the creature name and {1} with its rarity. The
			// name is built only when the data has none.
			InfoData.SummonItemName = CommonNew.StrBuilder.AppendFormat (base.ItemName, TargetCreature.mInfo.CharName, TargetCreature.CharRarity).ToString();
		}
	}
	
	/// <summary>
	/// Returns true while the product is locked; NONE and FREE are always open.
	/// </summary>
	public override bool IsProductLock(bool IsMessage = true)
	{
		bool IsEnable = true;
		
		switch (InfoData.LockType)
		{
		case ENUM_SUMMON_LOCK_TYPE.NONE:
		case ENUM_SUMMON_LOCK_TYPE.FREE:			// 오픈
			IsEnable = false;
			break;
		case ENUM_SUMMON_LOCK_TYPE.GRAND_OPEN:		// 스테이지 해금
			
			JSONNode JsonStage = InfoData.LockDataJson["stage"];
			// If the stage lookup compares equal to null, nothing is checked and the result stays
			// true.
			if(JsonStage != null)
			{
				User TheUser = MonoSingleInstance<AccountManager>.Instance.Player;
				
				// With no StageData entry for the required key the product stays locked. Otherwise
				// it opens when the stored index 1 exceeds the requirement's index 0, or equals it
				// and stored index 0 exceeds requirement index 2: requirement [2, 5, 3] with
				// StageData[5] = [4, 2] opens, while [3, 2] does not.
				if(TheUser.StageData.ContainsKey(JsonStage[1].AsInt) == true)
				{
					List<int> StageInfo = TheUser.StageData[JsonStage[1].AsInt];
					
					if(StageInfo[1] > JsonStage[0].AsInt || (StageInfo[1] == JsonStage[0].AsInt && StageInfo[0] > JsonStage[2].AsInt))
					{
						IsEnable = false;
					}
				}
				
				
				if(IsEnable == true)
				{
					if(IsMessage == true)
					{
						string Difficult = SingleInstance<StringManager>.Instance.getString ( CommonNew.StrBuilder.AppendFormat("StageInfoLevel{0}", JsonStage[0].AsInt).ToString());
						string Msg = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString ("CreatureSummonGrandOpen"), JsonStage[1].AsInt, JsonStage[2].AsInt, Difficult, TargetCreature.mInfo.CharName).ToString ();
						
						PopupInstance<Popup_Message>.Show ().setMessage (Msg);
					}
				}
			}
			
			break;
		}
		
		return IsEnable;
	}
}
