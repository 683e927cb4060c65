/*
 * Models one collectible creature: its static data, server state, equipment, links to other
 * creatures and derived combat stats. initDB copies the shared CreatureInfoData for a character
 * number, and setJsonData applies one server array on top of it. updateStatus turns a level-scaled
 * power figure into base attack, defense and HP in mAbility. updateAbility then rebuilds the
 * equipment, passive, combi, transmission and costume bonuses, and UpdateResultPower solves a
 * cubic for the battle point stored in _Power. initDB must succeed before updateStatus or
 * updateAbility, since both read mInfo and the skill lists it fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Several integers (tag, rarities, gain number, unlimited-equip flags, power) are kept as EncData
/// and pass through EncryptManager on every read and write.
/// </summary>
public class Creature : CommonObj, ProductInterface, LoginProcessInterface
{
	/// <summary>
	/// CompareAttribute only ranks FIRE, WATER and EARTH; LIGHT and DARK always compare as 0.
	/// </summary>
	public enum ENUM_CREATURE_ATTRIBUTE
	{
		FIRE, WATER, EARTH, LIGHT, DARK
	}
	
	
	/// <summary>
	/// One row of the transmission table: a base value and the level it belongs to; a default
	/// instance has both at 0.
	/// </summary>
	public struct Transmission
	{
		public enum ENUM_TRANSMISSION_TYPE
		{
			NONE,
			PVP_ATT,
			CRITICAL,
			PVP_DEF,
			BLOCK,
			COOLDOWN,
			DROP_UP,
			SOUL_CHARGE
		}
		
		int _Value;
		int _Level;
		
		/// <summary>
		/// Reads the "transmission_value" and "level" columns of the row as int.
		/// </summary>
		public Transmission ( DataRow row )
		{
			_Value = (int)row["transmission_value"];
			_Level = (int)row["level"];
		}
		
		public int Level
		{
			get
			{
				return _Level;
			}
		}
		
		/// <summary>
		/// Adds the caller's bonus to the row value; callers pass mInfo.CharTransRate, so a row
		/// value of 5 with rate 2 gives 7.
		/// </summary>
		public int Value ( int Bonus )
		{
			return _Value + Bonus;
		}
	}
	
	/// <summary>
	/// Finds a real root of a·x³ + b·x² + c·x + d = 0 with Cardano's method. The coefficients sit
	/// in static fields shared by every call, so BattlePoint must store them before any getP, getQ
	/// or getD call reads them.
	/// </summary>
	private class BattlePointCalculate
	{
		static float a;
		static float b;
		static float c;
		static float d;
		
		/// <summary>
		/// p of the depressed cubic t³ + p·t + q = 0, reached with x = t − b/(3a); logs and returns
		/// 0 when a is 0.
		/// </summary>
		private static float getP ()
		{
			if ( a != 0 )
			{
				return ( ( 3 * c / a ) - ( b * b / ( a * a ) ) ) / 3;
			}
			Debug.LogError("Error: a = 0. This is no longer a cubic equation");
			return 0;
		}
		
		/// <summary>
		/// q of the same depressed cubic, from all four coefficients.
		/// </summary>
		private static float getQ ()
		{
			if ( a != 0 )
			{
				return ( (2 * Mathf.Pow(b, 3) / Mathf.Pow(a, 3)) - (9 * b * c / Mathf.Pow(a, 2)) + (27 * d / a) ) / 27;
			}
			Debug.LogError("Error: a = 0. This is no longer a cubic equation");
			return 0;
		}
		
		/// <summary>
		/// Discriminant (q/2)² + (p/3)³: zero or below means three real roots (some may repeat),
		/// above zero means one real root.
		/// </summary>
		private static float getD ()
		{
			return Mathf.Pow (( getQ() / 2 ), 2) + Mathf.Pow (( getP() / 3 ), 3);
		}
		
		public static float BattlePoint ( float _a, float _b, float _c, float _d )
		{
			a = _a;
			b = _b;
			c = _c;
			d = _d;

			float x;

			// Only an exact zero sum takes this path. With p = q = 0 the triple root is −b/(3a),
			// and then d/a = (b/(3a))³, so the root equals −∛(d/a). The sign split exists because
			// a fractional power of a negative number is NaN.
			if (Mathf.Abs (getP ()) + Mathf.Abs (getQ ()) + Mathf.Abs (getD ()) == 0) {
				x = d / a;

				if (x >= 0) {
					return -Mathf.Pow (x, (float)(1.0 / 3));
				} else {
					return -Mathf.Pow (-x, (float)(1.0 / 3));
				}
			}

			// Trigonometric case: r = √(−(p/3)³), φ = acos(−q/(2r)), and 2·∛r·cos(φ/3) − b/(3a) is
			// the largest of the real roots.
			if (getD () <= 0) {
				float r = Mathf.Sqrt (Mathf.Pow (getQ (), 2) / 4 - getD ());
				float q = Mathf.Pow (r, (float)(1.0 / 3));
				float phi = Mathf.Acos (-getQ () / (2 * r));

				float s2 = Mathf.Cos (phi / 3);

				return 2 * q * s2 - (b / (3 * a));
			}

			// One-real-root case: ∛(−q/2 + √D) + ∛(−q/2 − √D) − b/(3a). Each cube root is taken on
			// the absolute value and given back its sign, so negative terms still give a real
			// result. Example with a = 0.35, b = c = 0, d = −350: p = 0, q = −1000, D = 250000, A
			// = 1000 → 10, the second term is 0, result 10.
			float A = -getQ () / 2 + Mathf.Sqrt (getD ());
			float vA = 0;
			float vB = 0;

			if (A > 0) {
				vA = Mathf.Pow (A, (float)(1.0 / 3));
			} else {
				vA = -Mathf.Pow (-A, (float)(1.0 / 3));
			}

			vB = -getQ () / 2 - Mathf.Sqrt (getD ());

			if (vB > 0) {
				vB = Mathf.Pow (vB, (float)(1.0 / 3));
			} else {
				vB = -Mathf.Pow (-vB, (float)(1.0 / 3));
			}

			return vA + vB - b / (3 * a);
		}
	}
	
	/// <summary>
	/// Static data bundle for one character number; creatures own a Clone of it made in initDB.
	/// </summary>
	public class CreatureInfoData
	{
		public AbilityStruct Status;
		public CharInfoStruct Info;
		public CreatureSkill Skill;
		public List<CreatureAction> Action;
		public CreatureStatusStruct ChangeStatus;
		public List<CreaturePassive> Passive;
		public List<CreatureCombi> Combi;
		public CreatureSubInfo creatureSubInfo;
		
		/// <summary>
		/// IsClone true skips Init so Clone can fill every field itself without allocating lists it
		/// would replace.
		/// </summary>
		public CreatureInfoData ( bool IsClone = false )
		{
			if ( !IsClone )
			{
				Init();
			}
		}
		
		void Init ()
		{
			Action = new List<CreatureAction>();
			Passive = new List<CreaturePassive>();
			Status = new AbilityStruct();
			Info = new CharInfoStruct();
			Skill = new CreatureSkill();
			Combi = new List<CreatureCombi>();
			ChangeStatus = new CreatureStatusStruct();
		}
		
		/// <summary>
		/// Status, Skill and each Action, Passive and Combi element get their own Clone, so list
		/// edits on a creature stay on its copy. Info, creatureSubInfo and ChangeStatus are
		/// assigned as they are, with no Clone call. The three lists must be non-null or the loops
		/// throw.
		/// </summary>
		public CreatureInfoData Clone ()
		{
			CreatureInfoData cloned = new CreatureInfoData(true);
			cloned.Status = Status.Clone() as AbilityStruct;
			cloned.Info = Info;
			cloned.Skill = Skill.Clone() as CreatureSkill;
			cloned.creatureSubInfo = creatureSubInfo;
			cloned.ChangeStatus = ChangeStatus;
			
			cloned.Action = new List<CreatureAction>();
			foreach ( CreatureAction action in Action )
			{
				cloned.Action.Add(action.Clone() as CreatureAction);
			}
			
			cloned.Passive = new List<CreaturePassive>();
			foreach ( CreaturePassive passive in Passive )
			{
				cloned.Passive.Add(passive.Clone() as CreaturePassive);
			}
			
			cloned.Combi = new List<CreatureCombi>();
			foreach ( CreatureCombi combi in Combi )
			{
				cloned.Combi.Add(combi.Clone() as CreatureCombi);
			}
			
			return cloned;
		}
	}
	
	/// <summary>
	/// int.MinValue / float.MinValue mark a setting not yet loaded; the property getters read
	/// client data on first use and cache it in these statics.
	/// </summary>
	private static int _MaxLevelPerRarity = int.MinValue;
	private static int _MaxRarity = int.MinValue;
	private static float _LevelPower = float.MinValue;
	private static float _DamageDecreaseA = float.MinValue;
	private static int _DamageDecreaseB = int.MinValue;
	
	/// <summary>
	/// Weak link to the owning User; TargetUser yields null when it is unset, collected or not a
	/// User.
	/// </summary>
	public WeakReference TargetWeak;
	EncData _GainNo;
	
	/// <summary>
	/// One encrypted flag per equipment type, indexed by (int)Equip.ENUM_EQUIP_TYPE; any nonzero
	/// value counts as unlimited in IsUnLmitedEquip.
	/// </summary>
	private EncData[] _UnLmitedEquipNo = new EncData[3];
	
	public AbilityStruct mAbility;
	public LevelStruct mLevel;
	public CharInfoStruct mInfo;
	
	/// <summary>
	/// Two equipment sets. getEquipedEquip and BreakLimitEquip index them with (int)eKeyLimitEquip
	/// − 1, and updateAbility and the finalizer visit both.
	/// </summary>
	public EquipStruct[] mEquips = new EquipStruct[2];
	
	private int DataLockCount = 0;
	List<Common_Popup> PopupLockList;
	
	/// <summary>
	/// True while any popup added through AddLock is still registered. setJsonData then leaves team
	/// positions and skill levels alone, so server data does not overwrite values an open popup is
	/// editing.
	/// </summary>
	bool IsDataLock
	{
		get
		{
			return (PopupLockList.Count > 0);
		}
	}
	
	// 장비로 인해서 계산된 가산 능력치
	public AbilityStruct mAddAbility;
	
	// 버프로 인해서 계산된 버프 능력치
	public AbilityStruct mBuffAbility;
	/// <summary>
	/// Capped transmission totals, rebuilt on each updateAbility and then added into mBuffAbility.
	/// </summary>
	AbilityStruct mTransmissionAbility;
	
	public CreatureSkill mSkill1;
	public BattleDataInfo mBattleDataInfo;
	public TeamStruct CharPos;
	
	public List<CreaturePassive> mPassiveList;
	public List<CreatureCombi> mCombiList;
	public List<CreatureAction> mActionList;
	
	int _CreatureCount;
	
	bool _IsLock;
	
	const float _DefaultNowHp = 1.0f;

	public List<ENUM_ETC_OPTION> OnceBattleOptionList = new List<ENUM_ETC_OPTION>();
	
	/// <summary>
	/// Assigning NowHpPercent clears the once-per-battle options and reruns updateAbility, which
	/// recomputes all bonuses and Power.
	/// </summary>
	float _NowHpPercent = _DefaultNowHp;
	public float NowHpPercent
	{
		get
		{
			return _NowHpPercent;
		}
		set
		{
			_NowHpPercent = value;
			OnceBattleOptionList.Clear();
			
			updateAbility();
		}
	}
	
	/// <summary>
	/// NowHpPercent is assigned before OnceBattleOptionList because its setter clears the list; in
	/// the other order the saved options would be wiped.
	/// </summary>
	public void SaveBattleDatas ( CreatureBasic targetCreature )
	{
		mAbility.nStartHp = targetCreature.battleOrigin.hp;
		NowHpPercent = targetCreature.battleOrigin.hpAmount;
		OnceBattleOptionList = new List<ENUM_ETC_OPTION>(targetCreature.SaveOnlyOnceEtcOption.Keys);
	}
	
	/// <summary>
	/// −1 marks no saved start HP, matching setData's default; the setter call also empties the
	/// once-per-battle options.
	/// </summary>
	public void ClearSaveBattleDatas ()
	{
		mAbility.nStartHp = -1;
		NowHpPercent = _DefaultNowHp;
	}

	public bool IsLoginProcess {
		get; set;
	}

	/// <summary>
	/// BattleDamageCalFactor is a JSON array: element 0 is the float A, element 1 the int B.
	/// Loading A fills both caches at once.
	/// </summary>
	private static float DamageDecreaseA
	{
		get
		{
			if ( _DamageDecreaseA == float.MinValue )
			{
				SimpleJSON.JSONNode json = null;
				json = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BattleDamageCalFactor"));
				_DamageDecreaseA = json[0].AsFloat;
				_DamageDecreaseB = json[1].AsInt;
			}
			return _DamageDecreaseA;
		}
	}

	/// <summary>
	/// Loads only element 1 when B is read before A.
	/// </summary>
	private static int DamageDecreaseB
	{
		get
		{
			if ( _DamageDecreaseB == int.MinValue )
			{
				SimpleJSON.JSONNode json = null;
				json = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BattleDamageCalFactor"));
				_DamageDecreaseB = json[1].AsInt;
				_DamageDecreaseB = json[1].AsInt;
			}
			return _DamageDecreaseB;
		}
	}
	
	private static float LevelPower
	{
		get
		{
			if ( _LevelPower == float.MinValue )
			{
				_LevelPower = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureLevelPower"));
			}
			return _LevelPower;
		}
	}

	/// <summary>
	/// Six slots, all null at first. getTransmissionCreature takes a 0-based index, while
	/// setTransmissionCreature takes 1 to 6 and writes slot Index − 1.
	/// </summary>
	List<Creature> _TransmissionCreatures = new List<Creature> (new Creature[6]);
	Creature _TransmissionParent = null;
	Transmission.ENUM_TRANSMISSION_TYPE _TransmissionType;
	
	/// <summary>
	/// Parent tag and position arrive from the server as t_tag and t_pos; IsEqualTransmissionParent
	/// checks the tag against the linked parent.
	/// </summary>
	int _TransmissionParentTag;
	int _TransmissionParentPos;
	
	public int TransmissionParentTag
	{
		get
		{
			return _TransmissionParentTag;
		}
	}
	
	public Creature TransmissionParent
	{
		get
		{
			return _TransmissionParent;
		}
	}
	
	public int TransmissionParentPos
	{
		get
		{
			return _TransmissionParentPos;
		}
	}
	
	
	/// <summary>
	/// Sets level 1, zeroes the encrypted fields and creates the lock list and four ability
	/// records. mPassiveList, mCombiList and mActionList stay null until initDB succeeds, so
	/// updateAbility and NowHpPercent must not run before that.
	/// </summary>
	public Creature () : base ()
	{
		_Type = ENUM_COMMON_TYPE.CREATURE;
		
		CharUserRarity = 0;
		CharTag = 0;
		CharLimitBreakLevel = 0;
		
		mLevel.NowLevel = 1;
		mLevel.BeforeLevel = 1;
		mLevel.NowExp = 0;
		mLevel.BeforeExp = 0;
		mLevel.MaxExp = 0;
		
		CharPos.ARENA_BATTLE_Pos = 0;
		CharPos.ARENA_DRAFT_Pos = 0;
		CharPos.ARENA_KNIGHT_Pos = 0;
		CharPos.PVE_1_Pos = 0;
		CharPos.PVE_2_Pos = 0;
		CharPos.PVE_3_Pos = 0;
		CharPos.RUMBLE_BATTLE_DEFENDER_Pos = 0;
		CharPos.RUMBLE_BATTLE_Pos = 0;
		CharPos.MASCOT_Pos = 0;
		CharPos.GUILD_NANTOO_DEFENDER_Pos = 0;
		CharPos.GUILD_NANTOO_BATTLE_Pos = 0;
		
		PopupLockList = new List<Common_Popup>();
		mAbility = new AbilityStruct();
		mAddAbility = new AbilityStruct();
		mBuffAbility = new AbilityStruct();
		mTransmissionAbility = new AbilityStruct();
		
		initAbility ( ref mAbility );
		initAbility ( ref mAddAbility );
		initAbility ( ref mBuffAbility );
		initAbility ( ref mTransmissionAbility );
		CreatureCount = 1;
		IsLoginProcess = false;
	}
	
	/// <summary>
	/// Static data is loaded, the default costume is set and stats are computed, in that order. The
	/// final NowHpPercent = 0 reruns updateAbility and leaves the creature at 0 rather than the 1.0
	/// default.
	/// </summary>
	public Creature ( int No ) : this ()
	{
		initDB ( No );
		initData();
			
		updateStatus();
		
		NowHpPercent = 0;
	}

	public User TargetUser
	{
		get
		{
			if (TargetWeak != null)
			{
				return TargetWeak.Target as User;
			}
			
			return null;
		}
	}

	public int GainNo
	{
		get
		{
			return EncryptManager.RevertEncInt(ref _GainNo);
		}
		set
		{
			_GainNo = EncryptManager.ConvertEncInt(value);
		}
	}


	/// <summary>
	/// Any nonzero stored value counts as unlimited; LimitBreakLevel counts these flags.
	/// </summary>
	public bool IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE equipType)
	{
		if (EncryptManager.RevertEncInt(ref _UnLmitedEquipNo[(int)equipType]) != 0)
		{
			return true;
		}
		return false;
	}

	public void UnLmitedEquip(int _value, Equip.ENUM_EQUIP_TYPE equipType)
	{
		_UnLmitedEquipNo[(int)equipType] = EncryptManager.ConvertEncInt(_value);
	}
	
	/// <summary>
	/// When a costume is set, its name and atlases replace those of mInfo here and in the two
	/// properties below.
	/// </summary>
	public string CharFullName
	{
		get
		{
			if(Costume != null)
			{
				return Costume.Name;
			}
			
			return mInfo.CharFullName;
		}
	}
	
	public string CharThumAtlas
	{
		get
		{
			if(Costume != null)
			{
				return Costume.ThumAtlas;
			}
			
			return mInfo.CharThumAtlas;
		}
	}
	
	public string CharStageThumAtlas
	{
		get
		{
			if(Costume != null)
			{
				return Costume.StageThumAtlas;
			}
			
			return mInfo.CharStageThumAtlas;
		}
	}
	
	
	
	public float ProductBuyPrice
	{
		get
		{
			return 0;
		}
	}

	public string ProductBuyPriceString
	{
		get
		{
			return "0";
		}
	}
	
	public Item.ENUM_ITEM_BUY_TYPE ProductBuyType
	{
		get
		{
			return Item.ENUM_ITEM_BUY_TYPE.GOLD;
		}
	}
	
	public int ProductNowAmount
	{
		get
		{
			return 0;
		}
	}
	
	public bool ProductIsLimit
	{
		get
		{
			return false;
		}
	}
	
	public int ProductLimitAmount
	{
		get
		{
			return 0;
		}
	}
	
	public string ProductName
	{
		get
		{
			return mInfo.CharName;
		}
	}
	
	public bool ProductIsBuyFree
	{
		get
		{
			return false;
		}
	}
	
	public string ProductTypeString
	{
		get
		{
			return "CREATURE";
		}
	}
	
	/// <summary>
	/// STRENGTHEN and any type not listed return CharTag; UIDISPLAY returns the character number.
	/// </summary>
	public int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type)
	{
		switch(Type)
		{
			case ENUM_PRODUCT_ACTION_TYPE.STRENGTHEN:
				return CharTag;
			case ENUM_PRODUCT_ACTION_TYPE.UIDISPLAY:
				return mInfo.CharNo;
		}
		
		return CharTag;
	}
	
	public string ProductSellMessage
	{
		get
		{
			return SingleInstance<StringManager>.Instance.getString("ConfirmSellCreature");
		}
	}
	
	/// <summary>
	/// Setting is parsed on every read; a per-rarity price of 100 at rarity 3 gives 300.
	/// </summary>
	public int ProductSellPrice
	{
		get
		{
			int price = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));
			return price * CharRarity;
		}
	}
	public bool IsProductLock(bool IsMessage=true)
	{
		return false;
	}
	
	public int ShopNo
	{
		get
		{
			return 0;
		}
	}
	
	public int ProductPayKey
	{
		get
		{
			return 0;
		}
	}
	
	public static int MaxRarity
	{
		get
		{
			if ( _MaxRarity == int.MinValue )
			{
				_MaxRarity = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureRarityMax"));
			}
			return _MaxRarity;
		}
	}
	

	/// <summary>
	/// Unlike MaxRarity, this setting is parsed again on every read.
	/// </summary>
	public static int MaxLevelExceed
	{
		get
		{
			return int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureMaxLevelExceed"));
		}
	}
	
	/// <summary>
	/// Example: 10 levels per rarity with max rarity 6 gives 60, the level at which
	/// IsEnableLevelExceed turns true.
	/// </summary>
	public static int MaxLevelWithMaxRarity
	{
		get
		{
			return MaxLevelPerRarity * MaxRarity;
		}
	}
	
	private static int MaxLevelPerRarity
	{
		get
		{
			if ( _MaxLevelPerRarity == int.MinValue )
			{
				_MaxLevelPerRarity = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureMaxLevelPerRarity"));
			}
			return _MaxLevelPerRarity;
		}
	}

	public override bool IsLock
	{
		get
		{
			return _IsLock;
		}
	}
	
	public override int ObjectRarity
	{
		get
		{
			return CharRarity;
		}
	}
	
	public override string ObjectName
	{
		get
		{
			return mInfo.CharName;
		}
	}
	
	public override string ObjectShortName
	{
		get
		{
			return ObjectName;
		}
	}
	
	public override int ObjectAmount
	{
		get
		{
			return CreatureCount;
		}
	}
	
	public override string ObjectAtlas
	{
		get
		{
			return CharThumAtlas;
		}
	}
	public override string ObjectImage
	{
		get
		{
			return "thum";
		}
	}

	public override CommonObj.ENUM_BOX_TYPE BoxType
	{
		get
		{
			return CommonObj.ENUM_BOX_TYPE.GOOD;
		}
	}
	
	static string _IllustBattleImage = "illust_battle";
	public string IllustBattleAtlas
	{
		get
		{
			if(Costume != null)
			{
				return Costume.AtlasName;
			}
			return mInfo.CharBattleIllustAtlas;
		}
	}
	public string IllustBattleImage
	{
		get
		{
			if(Costume != null)
			{
				return Costume.ImageName;
			}
			
			return _IllustBattleImage;
		}
	}
	
	public int CreatureCount
	{
		get
		{
			return _CreatureCount;
		}
		set
		{
			_CreatureCount = value;
		}
	}
	
	/// <summary>
	/// A user rarity above 0 overrides the base rarity from static data.
	/// </summary>
	public int CharRarity
	{
		get
		{
			return (CharUserRarity <= 0) ? mInfo.CharRarity : CharUserRarity;
		}
	}
	
	public bool IsInit { get; set; }
	
	/// <summary>
	/// Written only by UpdateResultPower; Power returns 0 until the first stat update.
	/// </summary>
	EncData _Power;
	
	public int Power
	{
		get
		{
			return EncryptManager.RevertEncInt(ref _Power);
		}
	}
	
	public Creature.ENUM_CREATURE_ATTRIBUTE Attribute
	{
		get
		{
			return mInfo.CharAttribute;
		}
	}
	
	/// <summary>
	/// A key whose value minus 1 is negative logs a warning and returns null, as does any equipment
	/// type not listed.
	/// </summary>
	public Equip getEquipedEquip ( Equip.ENUM_EQUIP_TYPE Type, eKeyLimitEquip eKey = eKeyLimitEquip.eNormal )
	{
		int i = (int)eKey - 1;
		if (i < 0)
		{
			Debug.LogWarning("Equiped Arrays underflower or overflower");
			return null;
		}

		switch ( Type )
		{
			case Equip.ENUM_EQUIP_TYPE.WEAPON:
				return mEquips[i].Weapon;
			case Equip.ENUM_EQUIP_TYPE.ARMOR:
				return mEquips[i].Armor;
			case Equip.ENUM_EQUIP_TYPE.ACC:
				return mEquips[i].Acc;
		}
		
		return null;
	}

	/// <summary>
	/// Returns the last passive in list order whose EnableRarity is at most CharRarity. For
	/// EnableRarity 1, 3, 5 at rarity 4 that is the second. With IsEnable false and none unlocked,
	/// the first passive comes back; an empty list gives null.
	/// </summary>
	public CreaturePassive getCreaturePassive ( bool IsEnable=true )
	{
		CreaturePassive ret = null;
		for ( int i = 0; i < mPassiveList.Count; i++ )
		{
			if ( mPassiveList[i].EnableRarity <= CharRarity )
			{
				ret = mPassiveList[i];
			}
		}
		if ( !IsEnable && ret == null && mPassiveList.Count > 0 )
		{
			return mPassiveList[0];
		}
		return ret;
	}

	public List<CreaturePassive> getCreaturePassiveList {
		get {
			return mPassiveList;
		}
	}
	
	/// <summary>
	/// Shows the icon when no time is stored or the stored time is before NowTime.
	/// UpdateCreatureNewIconDelay pushes that time forward and RemoveCreatureNewIcon deletes it.
	/// </summary>
	public bool IsEnableInfoNewIcon
	{
		get
		{
			string Value = SingleInstance<ClientDataManager>.Instance.getUserClientData(CreatureInfoNewIconKey);
			
			if (string.IsNullOrEmpty(Value) || double.Parse(Value) < SingleInstance<GameManager>.Instance.NowTime)
			{
				return true;
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// Built in setJsonData from the owner's number and CharTag, only when the tag changes and an
	/// owner is set; null before that.
	/// </summary>
	string _CreatureInfoNewIconKey;
	
	public string CreatureInfoNewIconKey
	{
		get
		{
			return _CreatureInfoNewIconKey;
		}
	}

	/// <summary>
	/// Blocks use when the creature is scenario-held, locked or placed in one of the listed teams.
	/// ARENA_BATTLE and RUMBLE_BATTLE positions are not in this test.
	/// </summary>
	public bool IsPrevent
	{
		get
		{
			if ( IsScenarioPrevent || IsLock ||	CharPos.PVE_1_Pos > 0 || CharPos.PVE_2_Pos > 0 || CharPos.PVE_3_Pos > 0 ||
			     CharPos.ARENA_KNIGHT_Pos > 0 || CharPos.ARENA_DRAFT_Pos > 0 || CharPos.RUMBLE_BATTLE_DEFENDER_Pos > 0 ||
			     CharPos.MASCOT_Pos > 0 || CharPos.GUILD_NANTOO_DEFENDER_Pos > 0 || CharPos.GUILD_NANTOO_BATTLE_Pos > 0
			   )
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Lists the reasons behind IsPrevent. Example with a scenario hold, a lock and two teams:
	/// scenario line, then "lock / TEAM_A", then TEAM_B alone. The lock text has no line break
	/// after it, and the count reaching 3 starts a new line.
	/// </summary>
	public string PreventReason()
	{
		System.Text.StringBuilder Builder = CommonNew.StrBuilder;
		int ReasonCount = 0;
		Builder.Append(SingleInstance<StringManager>.Instance.getString("PREVENT_CREATURE_MESSAGE"));
		Builder.AppendLine();
		Builder.AppendLine();
		
		if (IsScenarioPrevent)
		{
			if (mInfo.StageNoPrevent > 0)
			{
				Builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("PREVENT_CREATURE_AREA_SCENARIO"), mInfo.StageNoPrevent);
			}
			else
			{
				Builder.Append(SingleInstance<StringManager>.Instance.getString("PREVENT_CREATURE_SCENARIO"));
			}
			Builder.AppendLine();
			++ReasonCount;
		}
		
		if (IsLock)
		{
			Builder.Append(SingleInstance<StringManager>.Instance.getString("PREVENT_CREATURE_LOCK"));
			++ReasonCount;
		}
		
		System.Array TeamTypes = System.Enum.GetValues(typeof(ENUM_TEAM_TYPE));
		// Team texts use the key "PREVENT_CREATURE_TEAM_" plus the enum name, for every team type
		// whose position is above 0.
		for (int i = 0, i_max = TeamTypes.Length; i < i_max; ++i)
		{
			ENUM_TEAM_TYPE TeamType = (ENUM_TEAM_TYPE)TeamTypes.GetValue(i);
			if (getCreatureTeamPos(TeamType) > 0)
			{
				if (ReasonCount == 3)
				{
					Builder.AppendLine();
					ReasonCount = 0;
				}
				
				if (ReasonCount > 0)
				{
					Builder.Append(" / ");
				}
				Builder.Append(SingleInstance<StringManager>.Instance.getString((new System.Text.StringBuilder().AppendFormat("PREVENT_CREATURE_TEAM_{0}", TeamType.ToString())).ToString()));
				++ReasonCount;
			}
		}
		
		return Builder.ToString();
	}
	
	/// <summary>
	/// 0 never holds the creature and a negative value always does. A positive value N holds it
	/// while the owner's StageData lacks key N + 1: with 12 it is held until 13 exists. With no
	/// owner, a positive value does not hold it.
	/// </summary>
	public bool IsScenarioPrevent
	{
		get
		{
			return (mInfo.StageNoPrevent != 0) &&
					( (mInfo.StageNoPrevent < 0) 
						|| (TargetUser != null && !TargetUser.StageData.ContainsKey(mInfo.StageNoPrevent + 1)) 
					);
		}
	}

	EncData _CharUserRarity;
	EncData _CharLimitBreakLevel;
	EncData _CharTag;

	public int CharUserRarity
	{
		get
		{
			return EncryptManager.RevertEncInt(ref _CharUserRarity);
		}
		set
		{
			_CharUserRarity = EncryptManager.ConvertEncInt(value);
		}
	}

	public int CharTag
	{
		get
		{
			return EncryptManager.RevertEncInt(ref _CharTag);
		}
		set
		{
			_CharTag = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// Needs at least one free copy to use up. It is false at 3 unlimited flags, and otherwise true
	/// if the player's bag holds another creature with the same character number, rarity at least
	/// the loaded minimum, and not IsPrevent.
	/// </summary>
	public bool IsAbleToLimitBreak()
	{
		if (minRarity == int.MinValue)
		{
			minRarity = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureBreakLimitMinRarity"));
		}
		
		int LimitStep = LimitBreakLevel();
		if (LimitStep >= iMaxBreakLevel)
		{
			return false;
		}
		
		List<Creature> TargetList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll(target => target != this && target.CharRarity >= minRarity && target.mInfo.CharNo == mInfo.CharNo);
		for (int i = 0, i_max = TargetList.Count; i < i_max; ++i)
		{
			if (TargetList[i].IsPrevent) continue;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// int.MinValue marks the setting as not loaded yet, so IsAbleToLimitBreak loads it on first
	/// use.
	/// </summary>
	static int minRarity = int.MinValue;
	static int iMaxBreakLevel = 3;
	
	/// <summary>
	/// Counts the three unlimited-equipment flags (0–3). It is separate from CharLimitBreakLevel,
	/// which IsLimitBreak reads.
	/// </summary>
	public int LimitBreakLevel()
	{
		int Step = 0;
		Step += (IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.WEAPON)) ? 1 : 0;
		Step += (IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ARMOR)) ? 1 : 0;
		Step += (IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ACC)) ? 1 : 0;
		return Step;
	}

	public int CharLimitBreakLevel
	{
		get
		{
			return EncryptManager.RevertEncInt(ref _CharLimitBreakLevel);
		}
		set
		{
			_CharLimitBreakLevel = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// Example: 10 levels per rarity at rarity 4 caps the level at 40.
	/// </summary>
	public int CharMaxLevelOriginal
	{
		get
		{
			return MaxLevelPerRarity * CharRarity;
		}
	}
	
	/// <summary>
	/// The exceed cap applies only when that content is open and the creature is already at
	/// MaxLevelWithMaxRarity.
	/// </summary>
	public int CharMaxLevel
	{
		get
		{
			if (SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() && IsEnableLevelExceed)
			{
				return MaxLevelExceed;
			}
			return CharMaxLevelOriginal;
		}
	}
	
	public bool IsEnableLevelExceed
	{
		get
		{
			return mLevel.NowLevel >= Creature.MaxLevelWithMaxRarity;
		}
	}
	
	public bool IsAlreadyLevelExceed
	{
		get
		{
			return mLevel.NowLevel > Creature.MaxLevelWithMaxRarity;
		}
	}
	
	public bool IsLimitBreak
	{
		get
		{
			return (CharLimitBreakLevel > 0);
		}
	}
	
	public EquipStruct mEquip
	{
		get
		{
			return mEquips[0];
		}
		set
		{
			mEquips[0] = value;
		}
	}
	
	/// <summary>
	/// MemberwiseClone shares every reference field, including mEquips, the lock list and the
	/// transmission slots. initDB then gives the clone its own info data, skill, lists and
	/// mAbility. IsClone stops the clone's finalizer from clearing equipment the original still
	/// uses.
	/// </summary>
	public override object Clone()
	{
		Creature cloned = MemberwiseClone() as Creature;
		
		cloned.IsClone = true;
		cloned.initDB(mInfo.CharNo);
		
		return cloned;
	}
	
	/// <summary>
	/// Looks up the table row for type and level and adds Rate to its value.
	/// </summary>
	public static int TransmissionValueForType(Creature.Transmission.ENUM_TRANSMISSION_TYPE Type, int Level, int Rate)
	{
		return SingleInstance<ClientDataManager>.Instance.getTransmissionData(Type, Level, false).Value( Rate );
	}
	
	/// <summary>
	/// The text key is "CreatureInfoTransmission_" plus the type name, and Value fills its {0}.
	/// </summary>
	public static string TransmissionTextForType(Transmission.ENUM_TRANSMISSION_TYPE type, int Level, int Rate)
	{
		int Value = Creature.TransmissionValueForType(type, Level, Rate);
		
		System.Text.StringBuilder Builder = new System.Text.StringBuilder();
		System.Text.StringBuilder SubBuilder = new System.Text.StringBuilder();
		
		string Result = Builder.AppendFormat(SingleInstance<StringManager>.Instance.getString(
						SubBuilder.AppendFormat("CreatureInfoTransmission_{0}", type.ToString()).ToString()
					).ToString(), Value).ToString();
		
		return Result;
	}
	
	/// <summary>
	/// This creature's own transmission, as read by a parent in updateAbility.
	/// </summary>
	public int TransmissionValue
	{
		get
		{
			return Creature.TransmissionValueForType(_TransmissionType, mLevel.NowLevel, mInfo.CharTransRate);
		}
	}
	
	public Transmission TransmissionNow
	{
		get
		{
			Transmission Data = SingleInstance<ClientDataManager>.Instance.getTransmissionData(_TransmissionType, mLevel.NowLevel, false);
			
			return Data;
		}
	}
	
	/// <summary>
	/// Same lookup as TransmissionNow with the flag passed as true.
	/// </summary>
	public Transmission TransmissionNext
	{
		get
		{
			Transmission Data = SingleInstance<ClientDataManager>.Instance.getTransmissionData(_TransmissionType, mLevel.NowLevel, true);
			
			return Data;
		}
	}
	
	public int TransmissionNextValue
	{
		get
		{
			Transmission Data = SingleInstance<ClientDataManager>.Instance.getTransmissionData(_TransmissionType, mLevel.NowLevel, true);
			return Data.Value( mInfo.CharTransRate );
		}
	}
	
	public string TransmissionText
	{
		get
		{
			return Creature.TransmissionTextForType(TransmissionType, mLevel.NowLevel, mInfo.CharTransRate);
		}
	}
	
	public Creature getTransmissionCreature(int Index)
	{
		if (_TransmissionCreatures.Count > Index)
		{
			return _TransmissionCreatures[Index];
		}
		return null;
	}
	
	/// <summary>
	/// Index 1 writes slot 0 and Index 6 slot 5; 0 or 7 are ignored. Bonuses change only at the
	/// next updateAbility.
	/// </summary>
	public void setTransmissionCreature(int Index, Creature child)
	{
		if (Index > 0 && _TransmissionCreatures.Count >= Index)
		{
			_TransmissionCreatures[Index - 1] = child;
		}
	}
	
	public void setTransmissionParentCreature(Creature parent)
	{
		_TransmissionParent = parent;
	}
	
	/// <summary>
	/// Clears every slot holding the child, not just the first one.
	/// </summary>
	public void RemoveTransmissionCreature(Creature child)
	{
		for (int i = 0, _Count = _TransmissionCreatures.Count; i < _Count; ++i)
		{
			if (_TransmissionCreatures[i] == child)
			{
				_TransmissionCreatures[i] = null;
			}
		}
	}
	
	/// <summary>
	/// True when no parent is set on either side, or the linked parent's CharTag matches the stored
	/// parent tag.
	/// </summary>
	public bool IsEqualTransmissionParent()
	{
		if (TransmissionParentTag == 0 && TransmissionParent == null)
		{
			return true;
		}
		
		if (TransmissionParent != null && TransmissionParent.CharTag == TransmissionParentTag)
		{
			return true;
		}
		
		return false;
	}
	
	public Transmission.ENUM_TRANSMISSION_TYPE TransmissionType
	{
		get
		{
			return _TransmissionType;
		}
	}
	
	/// <summary>
	/// eNormal logs a warning and returns the first set; other keys index (int)key − 1.
	/// </summary>
	public EquipStruct BreakLimitEquip(eKeyLimitEquip equipEnum)
	{
		if (equipEnum == eKeyLimitEquip.eNormal)
		{
			Debug.LogWarning("BreakLimit Equip key failed shold check this key");
			return mEquips[0];
		}

		return mEquips[(int)equipEnum - 1];
	}

	
	public List<CreatureCostume> AllCostumeList
	{
		get
		{
			return SingleInstance<ClientDataManager>.Instance.getCreatureTargetCostumeList(mInfo.CharNo);
		}
	}
	
	/// <summary>
	/// Costume must be set; a null Costume throws here.
	/// </summary>
	public bool IsEquipedThisCostume(CreatureCostume _costume)
	{
		return (_costume.CostumeNo == Costume.CostumeNo);
	}
	
	public CreatureCostume Costume
	{
		get
		{
			return _Costume;
		}
	}
	
	CreatureCostume _Costume;

	/// <summary>
	/// List.Find returns null when no costume has this number, which clears the costume so the
	/// getters fall back to mInfo.
	/// </summary>
	public void setCostume(int _no)
	{
		CreatureCostume TargetData = AllCostumeList.Find((CreatureCostume target) => { return target.CostumeNo == _no; });

		setCostume(TargetData);
	}
	
	public void setCostume(CreatureCostume costume)
	{
		_Costume = costume;
	}
	
	/// <summary>
	/// Adds each option onto mBuffAbility without resetting it. updateAbility calls it after
	/// resetting the buffs; a second call elsewhere would add the options twice.
	/// </summary>
	public void SetCostumeAbility(CreatureCostume costume)
	{
		List<CreatureCostume.CostumeOption> option = costume.Option;
		
		for(int i = 0; i < option.Count; i++)
		{
			CreatureCostume.CostumeOption target = option[i];
			
			switch(target.OptionType)
			{
				case CreatureCostume.CostumeOption.ENUM_COSTUME_OPTION.BLOCK:
				{
					mBuffAbility.fBlockRate += option[i].Value;
					break;
				}
				case CreatureCostume.CostumeOption.ENUM_COSTUME_OPTION.COOLDOWN:
				{
					mBuffAbility.nCoolDown += option[i].Value;
					break;
				}
				case CreatureCostume.CostumeOption.ENUM_COSTUME_OPTION.CRITICAL:
				{
					mBuffAbility.fCriRate += option[i].Value;
					break;
				}
				case CreatureCostume.CostumeOption.ENUM_COSTUME_OPTION.DROP_UP:
				{
					mBuffAbility.nDropRate += option[i].Value;
					break;
				}
				case CreatureCostume.CostumeOption.ENUM_COSTUME_OPTION.PVP_ATT:
				{
					mBuffAbility.fPvpAtt += option[i].Value;
					break;
				}
				case CreatureCostume.CostumeOption.ENUM_COSTUME_OPTION.PVP_DEF:
				{
					mBuffAbility.fPvpDef += option[i].Value;
					break;
				}
				case CreatureCostume.CostumeOption.ENUM_COSTUME_OPTION.SOUL_CHARGE:
				{
					mBuffAbility.nSouldCharge += option[i].Value;
					break;
				}
			}
		}
	}
	
	public bool IsCoOperatorCreature
	{
		get
		{
			return SingleInstance<GiantBattleData>.Instance.MascotFrom_SelectUser == this;
		}
	}

	/// <summary>
	/// Needs mInfo from initDB; it sets the default costume for the character number.
	/// </summary>
	public void initData()
	{
		_Costume = SingleInstance<ClientDataManager>.Instance.getCreatureDefaultCostumeData(mInfo.CharNo);
	}
	
	/// <summary>
	/// Adding the same popup twice keeps one entry, so one ReleaseLock fully releases it.
	/// </summary>
	public void AddLock ( Common_Popup popup )
	{
		bool Exsit = PopupLockList.Contains(popup);
		
		if ( !Exsit )
		{
			PopupLockList.Add(popup);
			
		}
	}
	
	public void ReleaseLock ( Common_Popup popup )
	{
		bool Removed = PopupLockList.Remove( popup );
	}
	
	/// <summary>
	/// The array holds: [1] tag, [2] character number, [3] user rarity, [4] level, [5] exp, [6]
	/// team positions, [7] lock, [8] skill levels, [9] unlimited flags, [10] transmission, [11]
	/// costume tag. Stats are recomputed once at the end, and only if flagged.
	/// </summary>
	public void setJsonData(SimpleJSON.JSONNode data)
	{
		bool _IsStatusUpdate = false;
		
		if ( CharTag != data[1].AsInt && TargetUser != null )
		{
			CharTag = data[1].AsInt;
			_CreatureInfoNewIconKey = CommonNew.StrBuilder.AppendFormat("CNICON{0}_{1}", TargetUser.No, CharTag).ToString();
		}
		
		if( !IsInit || mLevel.NowLevel != data[4].AsInt || CharUserRarity != data[4].AsInt )
		{
			_IsStatusUpdate = true;
		}
		
		// Static data is reloaded only when the character number changes, before rarity and level
		// are written over it.
		if ( mInfo == null || mInfo.CharNo != data[2].AsInt )
		{
			initDB ( data[2].AsInt );
			initData();
		}
		CharUserRarity = data[3].AsInt;
		UpdateCreatureLevel( data[4].AsInt, data[5].AsInt );
		
		if ( !IsDataLock )
		{
			for ( int i = 0; i < data[6].Count; i++ )
			{

				// Array index i is the team type's value; indexes that aren't ENUM_TEAM_TYPE
				// values are skipped.
				if (Enum.IsDefined(typeof(ENUM_TEAM_TYPE), i) )
				{
					setCreatureTeamPos ((ENUM_TEAM_TYPE)i, data[6][i].AsInt);
				}
			}
			
			
			for ( int i = 0; i < data[8].Count; i++ )
			{
				int val = data[8][i].AsInt;
				
				switch ( i )
				{
					// Entry 0 is the first action's level; entry 1 is mSkill1's level; other
					// entries are ignored.
					case 0:
						if ( mActionList.Count > 0 )
						{
							mActionList[0].Level = val;
						}
						else
						{
							Debug.LogWarning ( "Creature have not slide 1 = " + mInfo.CharNo );
						}
						break;
					case 1:
						mSkill1.Level = val;
						break;
				}
			}
		}
		
		// Only a value of exactly 1 locks.
		_IsLock = (data[7].AsInt == 1) ? true : false;
		UnLmitedEquip(data[9]["weapon1"].AsInt, Equip.ENUM_EQUIP_TYPE.WEAPON);
		UnLmitedEquip(data[9]["armor1"].AsInt, Equip.ENUM_EQUIP_TYPE.ARMOR);
		UnLmitedEquip(data[9]["acc1"].AsInt, Equip.ENUM_EQUIP_TYPE.ACC);
		
		// Reset first so a t_no outside the enum leaves the type at NONE.
		_TransmissionType = Transmission.ENUM_TRANSMISSION_TYPE.NONE;
		int transType = data[10]["t_no"].AsInt;
		if (Enum.IsDefined( typeof(Transmission.ENUM_TRANSMISSION_TYPE), transType ))
		{	
			_TransmissionType = (Transmission.ENUM_TRANSMISSION_TYPE)transType;
		}
		
		_TransmissionParentTag = data[10]["t_tag"].AsInt;
		_TransmissionParentPos = data[10]["t_pos"].AsInt;
		
		// Tag 0 keeps the current costume; an unknown tag falls back to the default costume.
		int CostumeTag = data[11].AsInt;
		if(CostumeTag != 0)
		{
			_Costume = SingleInstance<ClientDataManager>.Instance.getCreatureCostumeData(CostumeTag);
			if(_Costume == null)
				_Costume = SingleInstance<ClientDataManager>.Instance.getCreatureDefaultCostumeData(mInfo.CharNo);
		}
					
		if(_IsStatusUpdate)
			updateStatus();
	}

	/// <summary>
	/// Keeps the previous level and exp for comparison. If no level is set yet (0 or less),
	/// previous and current both take the new values.
	/// </summary>
	void UpdateCreatureLevel( int Level, int Exp )
	{
		if (mLevel.NowLevel > 0)
		{
			mLevel.BeforeLevel = mLevel.NowLevel;
			mLevel.BeforeExp = mLevel.NowExp;
		}
		else
		{
			mLevel.BeforeLevel = Level;
			mLevel.BeforeExp = Exp;
		}
		mLevel.NowLevel = Level;
		mLevel.NowExp = Exp;
	}

	/// <summary>
	/// Builds stats from a given power instead of the level formula, then scales each: an nAtt of
	/// 200 with attPowerful 1.5 becomes 300. Only mAbility changes here; bonuses and Power are not
	/// recomputed.
	/// </summary>
	public void setData ( int charTag, int no, int power, float attPowerful, float defPowerful, float hpPowerful, int startHp = -1 )
	{
		CharTag = charTag;
		
		initDB ( no );
		initData();
		
		UpdateStatusWithPower (power);
		
		mAbility.nAtt = (int)((float)mAbility.nAtt * attPowerful);
		mAbility.nDef = (int)((float)mAbility.nDef * defPowerful);
		mAbility.nHp = (int)((float)mAbility.nHp * hpPowerful);
		mAbility.nStartHp = startHp;
	}
	
	bool IsClone = false;
	
	/// <summary>
	/// Two passes match the two equipment sets in mEquips.
	/// </summary>
	~Creature()
	{
		if (!IsClone)
		{
			for (int i = 0; i < 2; i++)
			{
				mEquips[i].Clear();
			}
		}
	}
	
	public CreatureInfoData clonedInfoData;
	
	/// <summary>
	/// On success every static field is replaced from a fresh clone. When no data exists, IsInit
	/// turns false and the old fields stay.
	/// </summary>
	public void initDB(int CharNo)
	{
		
		CreatureInfoData clonedData = SingleInstance<ClientDataManager>.Instance.getCreatureData(CharNo);
		
		if ( clonedData != null )
		{
			CreatureInfoData creatureInfoData = clonedData.Clone ();
			this.clonedInfoData = creatureInfoData;
			mInfo = creatureInfoData.Info;
			IsInit = true;
			mSkill1 = creatureInfoData.Skill;
			mActionList = creatureInfoData.Action;
			mPassiveList = creatureInfoData.Passive;
			mCombiList = creatureInfoData.Combi;
			
			mAbility = creatureInfoData.Status;
		}
		else
		{
			IsInit = false;
		}
		
	}
	
	/// <summary>
	/// Power grows linearly with level: base 1000, LevelPower 0.1 and level 5 give 1000 × 1.4 =
	/// 1400. MaxExp follows, then updateAbility.
	/// </summary>
	public void updateStatus()
	{
		CreatureInfoData cloneData1 = SingleInstance<ClientDataManager>.Instance.getCreatureData(mInfo.CharNo);
		if ( cloneData1 != null )
		{
			float _Power = cloneData1.ChangeStatus.Power * (1f + (LevelPower * (mLevel.NowLevel - 1)));
			UpdateStatusWithPower(_Power);
		}

		mLevel.MaxExp = Creature.getMaxExp(mLevel.NowLevel, CharRarity);
		
		updateAbility();
	}
	
	/// <summary>
	/// Attack and defense are divided by (1 + rate/100), which UpdateResultPower multiplies back:
	/// power 1000, fAtt 1.2 and 20% critical give nAtt 1000, returning 1200. HP uses DamageDecrease
	/// from the nDef just set, so defense must come first.
	/// </summary>
	void UpdateStatusWithPower(float ResultPower)
	{
		CreatureInfoData cloneData1 = SingleInstance<ClientDataManager>.Instance.getCreatureData(mInfo.CharNo);
		if (cloneData1 != null)
		{
			ResultPower = ResultPower.RoundToInt();
			float AttPower = ResultPower * cloneData1.ChangeStatus.fAtt;
			float DefPower = ResultPower * cloneData1.ChangeStatus.fDef;
			mAbility.nAtt = (AttPower / (1f + mAbility.fCriRate / 100f) ).RoundToInt();
			mAbility.nDef = (DefPower / (1f + mAbility.fBlockRate / 100f) ).RoundToInt();
			const float _DamageRatio = 0.35f;
			float AttRatio = ResultPower * _DamageRatio;
			float Ratio = ResultPower * cloneData1.ChangeStatus.fDef;
			float DamageDecrease = ((float)mAbility.nDef * DamageDecreaseA + DamageDecreaseB).RoundToInt();
			mAbility.nHp = (ResultPower * (1 - Ratio / ( Ratio + DamageDecrease )) / ( cloneData1.ChangeStatus.fAtt * (1 - AttRatio / ( AttRatio + DamageDecrease )))).RoundToInt();
		}
	}

	

	/// <summary>
	/// Battle point: base plus equipment plus buff stats, with the critical and block rates
	/// applied, go into the cubic. Bonus points follow from summed percentages divided by
	/// BuffBattlePointRate: 1000 × 10% cooldown / 2 = 50.
	/// </summary>
	void UpdateResultPower()
	{
		int Att = mAbility.nAtt + mAddAbility.nAtt;
		int Def = mAbility.nDef + mAddAbility.nDef;
		int Hp = mAbility.nHp + mAddAbility.nHp;

		
		float AttWithBonus = (Att + mBuffAbility.nAtt) * (1.0f + (mAbility.fCriRate + mAddAbility.fCriRate + mBuffAbility.fCriRate) * 0.01f);
		float DefWithBonus = (Def + mBuffAbility.nDef) * (1.0f + (mAbility.fBlockRate + mAddAbility.fBlockRate + mBuffAbility.fBlockRate) * 0.01f);
		int HpWithBonus = Hp + mBuffAbility.nHp;

		float MessyPointFloat = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BuffBattlePointRate"));
		
	
		
		// 체력
		const float a = 0.35f;
		// Same damage-decrease formula as UpdateStatusWithPower, here applied to the boosted
		// defense. The cubic becomes 0.35x³ + b·x² − Att·Hp·(Def + b) = 0.
		int b = NGUIManager.RoundToInt(DefWithBonus * DamageDecreaseA + DamageDecreaseB);
		int c = 0;
		float d = -( AttWithBonus * HpWithBonus * ( DefWithBonus + b ) );
		
		int BattlePointWithoutBonus = NGUIManager.RoundToInt (Creature.BattlePointCalculate.BattlePoint ( a, b, c, d ));
		int CoolDownBattlePoint = Mathf.RoundToInt (BattlePointWithoutBonus * (mAbility.nCoolDown + mAddAbility.nCoolDown + mBuffAbility.nCoolDown) * 0.01f / MessyPointFloat);
		int PvpAttBatlePoint = Mathf.RoundToInt(BattlePointWithoutBonus * ( mAbility.fPvpAtt + mAddAbility.fPvpAtt + mBuffAbility.fPvpAtt) * 0.01f / MessyPointFloat);
		int PvpDefBatlePoint = Mathf.RoundToInt(BattlePointWithoutBonus * ( mAbility.fPvpDef + mAddAbility.fPvpDef + mBuffAbility.fPvpDef) * 0.01f / MessyPointFloat);
		int SoulBatlePoint = Mathf.RoundToInt(BattlePointWithoutBonus * ( mAbility.nSouldCharge + mAddAbility.nSouldCharge + mBuffAbility.nSouldCharge) * 0.01f / MessyPointFloat);
		
		int NowPower = this.Power;

		_Power = EncryptManager.ConvertEncInt (  BattlePointWithoutBonus + CoolDownBattlePoint + PvpAttBatlePoint + PvpDefBatlePoint + SoulBatlePoint );

		int ResultPower = this.Power;
		// The server is told only of a change from a positive earlier value, outside login, for a
		// creature owned by the local player.
		if ( IsLoginProcess == false && NowPower > 0 && NowPower != ResultPower && TargetUser != null && TargetUser == MonoSingleInstance<AccountManager>.Instance.Player)
		{
			System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
			parameters.Add("creature_tag", this.CharTag.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_update_power.php", parameters, null, Popup_Loading.LoadingType.Background, WWWEx.ENUM_PROGRESS_TYPE.API, true);
		}
	}
	
	public static int getMaxExp ( int level, int rarity )
	{
		return getMaxOriginExp ( level, rarity ).RoundToInt();
	}

	/// <summary>
	/// Level 1 returns the base; each later level does exp × A + B. Base 100, A 1.1, B 5 give 115
	/// at level 2 and 131.5 at level 3. The three settings are parsed on every call.
	/// </summary>
	public static float getMaxOriginExp ( int level, int rarity )
	{
		int Default = int.Parse( SingleInstance<ClientDataManager>.Instance.getClientData("CreatureNeedExp") );
		float OriginPerLevel = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureNeedExpPerLevelA"));
		float AddPerLevel = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureNeedExpPerLevelB"));
		float FinalExp = Default;
		for ( int i = 1; i < level; i++ )
		{
			FinalExp = FinalExp * OriginPerLevel + AddPerLevel;
		}
		return FinalExp;
	}
	
	public static string getTypeSpriteName ( Creature target )
	{
		return getTypeSpriteNameWithType ( target.mInfo.CharType );
	}

	public static string getAttributeSpriteName ( Creature target )
	{
		return getAttributeSpriteNameWithType ( target.Attribute );
	}
	
	public static string getTypeSpriteNameWithType ( ENUM_CREATURE_TYPE Type )
	{
		return Type.ToString();
	}

	public static string getAttributeSpriteNameWithType ( Creature.ENUM_CREATURE_ATTRIBUTE Type )
	{
		return Type.ToString();
	}
	
	/// <summary>
	/// The first type sets the group. Melee and ranged dealers mix freely, as do buffer and
	/// debuffer supporters; any other type must match exactly. An empty list is true, [MILLE,
	/// RANGE] is true, [SUPPORTER_BUFFER, MILLE] is false.
	/// </summary>
	public static bool IsEqualType ( List<ENUM_CREATURE_TYPE> TypeList )
	{
		bool ret = true;
		ENUM_CREATURE_TYPE _Type = ENUM_CREATURE_TYPE.NONE;
		for ( int i = 0; i < TypeList.Count; i++ )
		{
			if ( i == 0 )
			{
				_Type = TypeList[i];
			}
			else if ( _Type != TypeList[i] )
			{
				switch ( _Type )
				{
					case ENUM_CREATURE_TYPE.MILLE_DEALER:
					case ENUM_CREATURE_TYPE.RANGE_DEALER:
						if ( TypeList[i] != ENUM_CREATURE_TYPE.MILLE_DEALER && TypeList[i] != ENUM_CREATURE_TYPE.RANGE_DEALER)
						{
							ret = false;
						}
						break;
					case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
					case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
						if ( TypeList[i] != ENUM_CREATURE_TYPE.SUPPORTER_BUFFER && TypeList[i] != ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER)
						{
							ret = false;
						}
						break;
					default:
						ret = false;
						break;
				}
			}
			
			if (ret == false)
				break;
		}
		
		return ret;
	}
	
	
	
	
	/// <summary>
	/// Swapping the arguments flips the sign; equal attributes, LIGHT and DARK give 0.
	/// </summary>
	public static int CompareAttribute( Creature.ENUM_CREATURE_ATTRIBUTE TargetAttribute, Creature.ENUM_CREATURE_ATTRIBUTE CompareAttribute )
	{
		int ret = 0;

		//				ret = -1
		// FIRE -(-1)-> EARTH -(-1)-> WATER -(-1)-> FIRE
		// ret = 1
		switch ( TargetAttribute )
		{
			case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
				if (CompareAttribute == Creature.ENUM_CREATURE_ATTRIBUTE.EARTH)
				{
					ret = -1;
				}
				else if (CompareAttribute == Creature.ENUM_CREATURE_ATTRIBUTE.WATER)
				{
					ret = 1;
				}
				break;
			case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
				if (CompareAttribute == Creature.ENUM_CREATURE_ATTRIBUTE.WATER)
				{
					ret = -1;
				}
				else if (CompareAttribute == Creature.ENUM_CREATURE_ATTRIBUTE.FIRE)
				{
					ret = 1;
				}
				break;
			case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
				if (CompareAttribute == Creature.ENUM_CREATURE_ATTRIBUTE.FIRE)
				{
					ret = -1;
				}
				else if (CompareAttribute == Creature.ENUM_CREATURE_ATTRIBUTE.EARTH)
				{
					ret = 1;
				}
				break;
		}
		return ret;
	}

	/// <summary>
	/// nStartHp is not reset here, so a record reused through this method keeps it.
	/// </summary>
	public void initAbility ( ref AbilityStruct ability )
	{
		ability.nKind = BattleInfos.EnumCharacterKind.kindNone;
		ability.nAtt = 0;
		ability.nDef = 0;
		ability.nHp = 0;
		
		ability.fMaxSpeed = 0;
		ability.nMoveForce = 0;
		ability.nBasicRange = 0;
		
		ability.fCriRate = 0;
		ability.fPvpAtt = 0;
		ability.fPvpDef = 0;
		ability.fBlockRate = 0;
		ability.fResistRate = 0;
		ability.nCoolDown = 0;

		ability.nDropRate = 0;
		ability.nSouldCharge = 0;
		
		ability.nAttMaxCount = 0;

		ability.coolDownToTouch = 0;
		ability.coolDownToSkill1 = 0;
		ability.coolDownToAction1 = 0;
		ability.coolDownToAction2 = 0;
		ability.coolDownToAction3 = 0;
		ability.coolDownToAction4 = 0;
		
		ability.damageToSkill1 = 0;
		ability.damageToAction1 = 0;
		ability.damageToAction2 = 0;
		ability.damageToAction3 = 0;
		ability.damageToAction4 = 0;
	}
	
	/// <summary>
	/// Order matters. Equipment is applied first because the passive and combi percentages use
	/// mAbility + mAddAbility. Transmission totals are capped and added before the costume.
	/// Cooldown is settled last, then UpdateResultPower turns the result into Power.
	/// </summary>
	public void updateAbility()
	{
		initAbility(ref mAddAbility);

		setEquipOption(mEquips[0].Acc);
		setEquipOption(mEquips[0].Armor);
		setEquipOption(mEquips[0].Weapon);
		
		setEquipOption(mEquips[1].Acc);
		setEquipOption(mEquips[1].Armor);
		setEquipOption(mEquips[1].Weapon);
		
		initAbility(ref mBuffAbility);
		initAbility(ref mTransmissionAbility);
		
		CreaturePassive target = getCreaturePassive();
		if ( target != null && target.PassiveEtcOption != null)
		{
			switch( target.PassiveEtcOption.OptionType )
			{
				case ENUM_ETC_OPTION.BUFF_INCREASE_ATT:
					// Rate options are scaled to whole percent: an OptionValue of 0.05 adds 5.
					mBuffAbility.nAtt += (((float)mAbility.nAtt + (float)mAddAbility.nAtt) * target.PassiveEtcOption.OptionValue).RoundToInt();
					break;
				
				case ENUM_ETC_OPTION.BUFF_INCREASE_DEF:
					mBuffAbility.nDef += (((float)mAbility.nDef + (float)mAddAbility.nDef) * target.PassiveEtcOption.OptionValue).RoundToInt();
					break;
				
				case ENUM_ETC_OPTION.BUFF_INCREASE_BLOCK:
					mBuffAbility.fBlockRate += (target.PassiveEtcOption.OptionValue * 100).RoundToInt();
					break;
				
				case ENUM_ETC_OPTION.BUFF_INCREASE_CRITICAL:
					mBuffAbility.fCriRate += (target.PassiveEtcOption.OptionValue * 100).RoundToInt();
					break;
			}
		}
		
		for ( int i = 0; i < mCombiList.Count; i++ )
		{
			CreatureCombi combTarget = mCombiList[i];
			if (combTarget != null && combTarget.PassiveEtcOption != null)
			{
				// A combi bonus counts only while IsChain finds its partner among the transmission
				// children.
				if ( IsChain ( combTarget.SkillType ) )
				{
					switch ( combTarget.PassiveEtcOption.OptionType )
					{
						case ENUM_ETC_OPTION.BUFF_INCREASE_ATT:
							mBuffAbility.nAtt += Mathf.RoundToInt(((float)mAbility.nAtt + (float)mAddAbility.nAtt) * combTarget.PassiveEtcOption.OptionValue);
							break;
				
						case ENUM_ETC_OPTION.BUFF_INCREASE_DEF:
							mBuffAbility.nDef += Mathf.RoundToInt(((float)mAbility.nDef + (float)mAddAbility.nDef) * combTarget.PassiveEtcOption.OptionValue);
							break;
				
						case ENUM_ETC_OPTION.BUFF_INCREASE_BLOCK:
							mBuffAbility.fBlockRate += (int)Mathf.Round( combTarget.PassiveEtcOption.OptionValue * 100 );
							break;
				
						case ENUM_ETC_OPTION.BUFF_INCREASE_CRITICAL:
							mBuffAbility.fCriRate += (int)Mathf.Round( combTarget.PassiveEtcOption.OptionValue * 100 );
							break;
					}
				}
			}
		}
		
		for ( int i = 0; i < _TransmissionCreatures.Count; i++ )
		{
			if ( _TransmissionCreatures[i] != null )
			{
				float Value = _TransmissionCreatures[i].TransmissionValue;
				
				// Cap per type, looked up by this creature's rarity. Two CRITICAL children worth 6
				// and 7 under a cap of 10 give 6, then min(10, 13) = 10.
				int MaxLimit = SingleInstance<ClientDataManager>.Instance.getTransmissionLimitData( CharRarity, _TransmissionCreatures[i]._TransmissionType );
				
				switch ( _TransmissionCreatures[i]._TransmissionType )
				{
					case Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_ATT:
						mTransmissionAbility.fPvpAtt = Mathf.Min( (float)MaxLimit, mTransmissionAbility.fPvpAtt + Value );
						break;
					case Creature.Transmission.ENUM_TRANSMISSION_TYPE.CRITICAL:
						mTransmissionAbility.fCriRate = Mathf.Min( MaxLimit, mTransmissionAbility.fCriRate + Mathf.FloorToInt(Value) );
						break;
					case Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_DEF:
						mTransmissionAbility.fPvpDef = Mathf.Min( (float)MaxLimit, mTransmissionAbility.fPvpDef + Value );
						break;
					case Creature.Transmission.ENUM_TRANSMISSION_TYPE.BLOCK:
						mTransmissionAbility.fBlockRate = Mathf.Min( MaxLimit, mTransmissionAbility.fBlockRate + Mathf.FloorToInt(Value) );
						break;
					case Creature.Transmission.ENUM_TRANSMISSION_TYPE.COOLDOWN:
						mTransmissionAbility.nCoolDown = Mathf.Min( MaxLimit, mTransmissionAbility.nCoolDown + Mathf.FloorToInt(Value) );
						break;
					case Creature.Transmission.ENUM_TRANSMISSION_TYPE.DROP_UP:
						mTransmissionAbility.nDropRate = Mathf.Min( MaxLimit, mTransmissionAbility.nDropRate + Mathf.FloorToInt(Value) );
						break;
					case Creature.Transmission.ENUM_TRANSMISSION_TYPE.SOUL_CHARGE:
						mTransmissionAbility.nSouldCharge = Mathf.Min( MaxLimit, mTransmissionAbility.nSouldCharge + Mathf.FloorToInt(Value) );
						break;
				}
			}
		}
		
		mBuffAbility.fPvpAtt += mTransmissionAbility.fPvpAtt;
		mBuffAbility.fCriRate += mTransmissionAbility.fCriRate;
		mBuffAbility.fPvpDef += mTransmissionAbility.fPvpDef;
		mBuffAbility.fBlockRate += mTransmissionAbility.fBlockRate;
		mBuffAbility.nCoolDown += mTransmissionAbility.nCoolDown;
		mBuffAbility.nDropRate += mTransmissionAbility.nDropRate;
		mBuffAbility.nSouldCharge += mTransmissionAbility.nSouldCharge;
		
		if(Costume != null)
		{
			SetCostumeAbility(Costume);
		}
		
		// 쿨타임은 따로 계산
		if ( mBuffAbility.nCoolDown > 0 )
		{
			// The total is taken out of mBuffAbility and passed to CharacterManager.setOption with
			// both records by ref, so that method decides where it ends up.
			int ct = mBuffAbility.nCoolDown;
			mBuffAbility.nCoolDown = 0;
			SingleInstance<CharacterManager>.Instance.setOption ( ENUM_EQUIP_OPTION.COOLDOWN, ct, true, ref mAbility, ref mBuffAbility );
		}
		
		UpdateResultPower();
	}
	
	/// <summary>
	/// Only EQUIP items add options; other types leave the list null and nothing happens.
	/// </summary>
	void setEquipOption ( Item item )
	{
		if ( item == null )
		{
			return;
		}

		List<Equip.Option> target = null;

		switch (item.ItemType)
		{
			case Item.ENUM_ITEM_TYPE.EQUIP:
				Equip itemEquip = item as Equip;
				target = itemEquip.OptionList;
				break;
		}

		AddEquipOption( target );
	}

	void AddEquipOption ( List<Equip.Option> Options )
	{
		if( Options != null )
		{
			for ( int i = 0; i < Options.Count; i++ )
			{
				// Both mAbility and mAddAbility are passed by ref, so an option may change either
				// record.
				SingleInstance<CharacterManager>.Instance.setEquipOption ( Options[i], ref mAbility, ref mAddAbility );
			}
		}
	}

	public bool IsParty ( ENUM_TEAM_TYPE TeamType )
	{
		if ( getCreatureTeamPos(TeamType) > 0 )
			return true;
		return false;
	}
	
	
	/// <summary>
	/// Uses the first combi of that skill type. It chains when rarity reaches its EnableRarity and
	/// a transmission child has the combi's partner character number.
	/// </summary>
	public bool IsChain ( Skill.ENUM_SKILL_TYPE SkillType )
	{
		bool Chain = false;

		CreatureCombi combi = mCombiList.Find((CreatureCombi target)=>{return target.SkillType == SkillType;});

		if ( combi != null && CharRarity >= combi.EnableRarity )
		{
			Creature target = getTransmissionCreatureWithCreatureNo ( combi.CombiCreatureNo );
			if ( target != null )
			{
				Chain = true;
			}
		}
		
		return Chain;
	}
	
	public Creature getTransmissionCreatureWithCreatureNo ( int CreatureNo )
	{
		for ( int i = 0; i < _TransmissionCreatures.Count; i++ )
		{
			if( _TransmissionCreatures[i] != null && _TransmissionCreatures[i].mInfo.CharNo == CreatureNo )
			{
				return _TransmissionCreatures[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// True only when this creature is in the team, every member shares one book number whose tab
	/// is AREA, and the team is full. Full means 3 by default or the rumble and guild popup maxima;
	/// the seven-knight arena never counts.
	/// </summary>
	public bool IsAreaChain ( ENUM_TEAM_TYPE TeamType )
	{
		if ( IsParty ( TeamType ) == true && TargetUser != null )
		{
			int BookNo = -1;
			List<Creature> targetTeam = TargetUser.Bag.SelectCreatureList( TeamType );
			Popup_Squad.BookTab target = null;
			for ( int i = 0; i < targetTeam.Count; i++ )
			{
				if ( BookNo == -1 )
				{
					BookNo = targetTeam[i].mInfo.CharBookNo;
					target = SingleInstance<ClientDataManager>.Instance.getCreatureBookTabData().Find ( (Popup_Squad.BookTab item)=>{ return item.BookNo == BookNo; } );
					
				}
				else if ( BookNo != targetTeam[i].mInfo.CharBookNo )
				{
					return false;
				}
				
				if ( target == null || target.BookType != Popup_Squad.BookTab.ENUM_BOOK_TYPE.AREA )
				{
					return false;
				}
			}
			
			int Max = 3;
			
			switch ( TeamType )
			{
				case ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER:
				case ENUM_TEAM_TYPE.RUMBLE_BATTLE:
					Max = Popup_RumbleBattle.MaxTeamCount;
					break;
				case ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER:
				case ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE:
					Max = Popup_GuildGreatBattle.MaxTeamCount;
					break;
				case ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT:
					return false;
			}
			
			if ( targetTeam.Count != Max )
			{
				return false;
			}
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Team types not listed return 0, which IsParty and IsPrevent treat as not placed.
	/// </summary>
	public int getCreatureTeamPos ( ENUM_TEAM_TYPE TeamType )
	{
		switch( TeamType )
		{
			case ENUM_TEAM_TYPE.PVE_1:
				return CharPos.PVE_1_Pos;
			case ENUM_TEAM_TYPE.PVE_2:
				return CharPos.PVE_2_Pos;
			case ENUM_TEAM_TYPE.PVE_3:
				return CharPos.PVE_3_Pos;
			case ENUM_TEAM_TYPE.ARENA_DRAFT:
				return CharPos.ARENA_DRAFT_Pos;
			case ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT:
				return CharPos.ARENA_KNIGHT_Pos;
			case ENUM_TEAM_TYPE.ARENA_BATTLE:
				return CharPos.ARENA_BATTLE_Pos;
			case ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER:
				return CharPos.RUMBLE_BATTLE_DEFENDER_Pos;
			case ENUM_TEAM_TYPE.RUMBLE_BATTLE:
				return CharPos.RUMBLE_BATTLE_Pos;
			case ENUM_TEAM_TYPE.MASCOT:
				return CharPos.MASCOT_Pos;
			case ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER:
				return CharPos.GUILD_NANTOO_DEFENDER_Pos;
			case ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE:
				return CharPos.GUILD_NANTOO_BATTLE_Pos;
		}
		return 0;
	}
	
	/// <summary>
	/// Team types not listed are ignored.
	/// </summary>
	public void setCreatureTeamPos ( ENUM_TEAM_TYPE TeamType, int Pos )
	{
		switch( TeamType )
		{
			case ENUM_TEAM_TYPE.PVE_1:
				CharPos.PVE_1_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.PVE_2:
				CharPos.PVE_2_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.PVE_3:
				CharPos.PVE_3_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.ARENA_DRAFT:
				CharPos.ARENA_DRAFT_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT:
				CharPos.ARENA_KNIGHT_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.ARENA_BATTLE:
				CharPos.ARENA_BATTLE_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER:
				CharPos.RUMBLE_BATTLE_DEFENDER_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.RUMBLE_BATTLE:
				CharPos.RUMBLE_BATTLE_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.MASCOT:
				CharPos.MASCOT_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER:
				CharPos.GUILD_NANTOO_DEFENDER_Pos = Pos;
				break;
			case ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE:
				CharPos.GUILD_NANTOO_BATTLE_Pos = Pos;
				break;
		}
	}

	/// <summary>
	/// Stores NowTime + 21600 as text; IsEnableInfoNewIcon stays false until NowTime passes it.
	/// </summary>
	public void UpdateCreatureNewIconDelay()
	{
		SingleInstance<ClientDataManager>.Instance.setUserClientData(CreatureInfoNewIconKey, (SingleInstance<GameManager>.Instance.NowTime + 21600d).ToString());
	}
	
	/// <summary>
	/// Deleting the stored time makes IsEnableInfoNewIcon true again.
	/// </summary>
	public void RemoveCreatureNewIcon()
	{
		SingleInstance<ClientDataManager>.Instance.RemoveUserClientData(CreatureInfoNewIconKey);
	}
}
