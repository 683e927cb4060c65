/*
 * Holds client-wide game settings and shared helpers in one singleton instance. The constructor
 * loads saved preferences (language, giant effect, server type) from ClientDataManager and sets
 * fixed runtime defaults. Several property setters write their value straight back to that store,
 * so assigning them also saves them. init must run after client data is loaded to fill the stamina
 * and skill point timings, and a server time offset feeds NowDate and NowTime. The remaining
 * methods are helpers that build items and objects from data, pick atlases and sprite names for
 * NGUI widgets, format times, validate text and download banner images one after another.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using SimpleJSON;

public class GameManager : SingleInstance<GameManager>
{
	public enum ENUM_GAME_DEVELOP_TYPE
	{
		RELEASE = 0,
		REALASE_TEST = 1,
		ALPHA_TEST = 2
	};
	
	public enum ENUM_LOGIN_PLATFORM : int
	{
		NONE = -1,
		ANDROID = 0,
		IOS = 1,
		FACEBOOK = 2,
		GOOGLE_PLUS = 3,
		GUEST = 4
	};

	public enum ENUM_SERVER_TYPE
	{
		NONE = -1,
		ERASHED = 0,
		GRASHED = 1,
	};
	
	public enum ENUM_STORE_PLATFORM : int
	{
		GOOGLE_STORE = 0,
		APP_STORE = 1,
		CULTURELAND_STORE = 2,
		ONE_STORE = 3
	};

	private int _PerSkillPointTime;
	private int _PerStaminaTime;
	private ENUM_LOGIN_PLATFORM _LoginType;
	private ENUM_SERVER_TYPE _ServerType;
	private bool _IsGiantEffect;
	/// <summary>
	/// Seconds to add to the local clock to reach server time; set through the ServerTime setter
	/// and zero until then.
	/// </summary>
	private double _ServerTimeGap;
	/// <summary>
	/// Unix epoch used to turn DateTime values into Unix seconds.
	/// </summary>
	private DateTime _UnixDate;

	/// <summary>
	/// Format for star sprite names where {0} is the rarity, so rarity 3 gives star_grade3.
	/// </summary>
	private static string DefaultStarName = "star_grade{0}";
	private static string BeyondStarName = "beyond_star_icon";
	private static string RarityAtlas = "UI_Rarity_Atlas";
	private static float ScaleRarirty = 0.5714286f;

	/// <summary>
	/// Matches only strings made wholly of ASCII letters, digits and the listed Han, kana and
	/// Hangul ranges; because of the * quantifier an empty string matches too.
	/// </summary>
	private static Regex InputRegex = new Regex(@"^[a-zA-Z0-9一-龯ぁ-んァ-ンー-ーㄱ-힣]*$");
	/// <summary>
	/// Like InputRegex, but also allows the printable ASCII punctuation ranges, and its Hangul
	/// range starts at the first syllable rather than at the jamo.
	/// </summary>
	private static Regex IDRegex = new Regex(@"^[!-/:-@[-`{-~a-zA-Z0-9一-龯ぁ-んァ-ンー-ー가-힣]*$");

	public GameManager()
	{
		GameLanguage = null;
		IsReviewPopupOn = false;

		// 인증서버 암호키. init이 호출되어 데이터를 갱신되어도 같은키를 사용할 수 있도록 생성자에서 초기화.
		EncryptManager.secretXor = UnityEngine.Random.Range(100000000, 1234567890);

		_UnixDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		// Language
		string langaugeValue = SingleInstance<ClientDataManager>.Instance.getGameClientData("GameLanguage");
		// A saved language wins; with none saved, the system language picks the code through
		// DefaultLangauge.
		GameLanguage = !string.IsNullOrEmpty(langaugeValue) ? langaugeValue : DefaultLangauge;

		GameVersion = UnityEngine.Application.version;

		// Frame Rate(화면갱신빈도)
		if (Application.isPlaying)
		{
			// Keeps the screen awake only in play mode.
			Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		}
		Application.targetFrameRate = 60;

		// 게임 타입
		DevelopType = GameManager.ENUM_GAME_DEVELOP_TYPE.RELEASE;

		// Default Battle Speed
		BattleSpeed = BattleSpeedKind.X1;

		string saveeffectvalue = SingleInstance<ClientDataManager>.Instance.getGameClientData("GiantEffect");
		if (string.IsNullOrEmpty(saveeffectvalue))
		{
			// On first run the giant effect defaults to on and is stored; bool.Parse below throws
			// if a stored value is not True or False text.
			saveeffectvalue = "True";
			// 정보저장.
			SingleInstance<ClientDataManager>.Instance.setGameClientData("GiantEffect", saveeffectvalue);
		}

		IsGiantEffect = bool.Parse(saveeffectvalue);
		
		string savevalue = SingleInstance<ClientDataManager>.Instance.getGameClientData("ServerType");
		// A missing value falls back to ERASHED. Because the property setter saves what it is
		// given, this default is also written to the store on first run.
		if (string.IsNullOrEmpty(savevalue)) 
		{
			ServerType = GameManager.ENUM_SERVER_TYPE.ERASHED;
		}
		else 
		{
			// The saved integer text is cast straight to the enum; int.Parse throws on non-numeric
			// text.
			ServerType = (GameManager.ENUM_SERVER_TYPE)int.Parse(savevalue);
		}
		
		// The store platform is fixed here and is not read from saved data.
		GameStore = GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE;
	}

	public int GameNickNameLimit
	{
		get { return 10;}		/** 닉네임 최대 수. **/
	}

	public string GameVersion { get; set; }
	/// <summary>
	/// Adds a suffix chosen by DevelopType, read through the singleton instance. The constructor
	/// sets RELEASE, which returns GameVersion unchanged until DevelopType is changed.
	/// </summary>
	public string GameViewVersion
	{
		get
		{
			switch (SingleInstance<GameManager>.Instance.DevelopType)
			{
			case GameManager.ENUM_GAME_DEVELOP_TYPE.REALASE_TEST:
				return GameVersion + "-Develop";
			case GameManager.ENUM_GAME_DEVELOP_TYPE.ALPHA_TEST:
				return GameVersion + "-Pre-release-jp";
			default:
				return GameVersion;
			}
		}
	}
	public GameManager.ENUM_STORE_PLATFORM GameStore { get; set;}
	
	public GameManager.ENUM_SERVER_TYPE ServerType
	{
		get
		{
			return _ServerType;
		} 
		set
		{
			_ServerType = value;
			// Saves the enum as its integer text, so GRASHED is stored as 1.
			SingleInstance<ClientDataManager>.Instance.setGameClientData("ServerType", ((int)ServerType).ToString());
		}
	}
	
	public ENUM_LOGIN_PLATFORM LoginType
	{
		get
		{
			// Reads the store on every get, so a value written elsewhere under the same key is
			// picked up.
			string savevalue = SingleInstance<ClientDataManager>.Instance.getGameClientData(LoginTypeKey);
			
			// With nothing stored, the else branch runs the setter, which saves -1 for NONE; later
			// gets then parse that saved value.
			if(!string.IsNullOrEmpty(savevalue))
				_LoginType = (ENUM_LOGIN_PLATFORM)int.Parse(savevalue);
			else
				LoginType = ENUM_LOGIN_PLATFORM.NONE;
			
			return _LoginType;
		}
		set
		{
			_LoginType = value;	
			SingleInstance<ClientDataManager>.Instance.setGameClientData(LoginTypeKey, ((int)_LoginType).ToString());
		}
	}
	
	public bool IsTest { get; set;}
	
	/// <summary>
	/// IsTest switches which stored slot LoginType reads and writes, so test and normal login types
	/// are kept apart.
	/// </summary>
	private string LoginTypeKey
	{
		get
		{
			if(IsTest == false)
				return "LoginType";
			else
				return "DevLoginType";
		}
	}
	
	public string GameLanguage
	{ 
		get; 
		set;
	}

	/// <summary>
	/// Maps the device language to a code; any language other than the four listed gives en.
	/// </summary>
	public string DefaultLangauge
	{
		get
		{
			if(Application.systemLanguage == SystemLanguage.Japanese)
				return "jp";
			else if(Application.systemLanguage == SystemLanguage.Korean)
				return "kr";
			
			else if(Application.systemLanguage == SystemLanguage.ChineseTraditional)
				return "tw";
			else if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
				return "cn";
			
			return "en";
		}
	}

	// Giant Effect
	public bool IsGiantEffect
	{ 
		get
		{
			return _IsGiantEffect;
		} 
		set
		{
			_IsGiantEffect = value;
			// Saved as True/False text, which matches what bool.Parse reads back in the
			// constructor.
			SingleInstance<ClientDataManager>.Instance.setGameClientData("GiantEffect", IsGiantEffect.ToString());
		}
	}
	
	// Stamina
	public int PerStaminaTime
	{ 
		// Zero until init reads the timing from client data.
		get
		{
			return _PerStaminaTime;
		} 
	}

	// EventStamina
	public int PerEventStaminaTime
	{ 
		get
		{
			return _PerEventStaminaTime;
		} 
	}
	private int _PerEventStaminaTime;

	// SkillPoint
	public int PerSkillPointTime
	{ 
		get
		{
			return _PerSkillPointTime;
		} 
	}
	
	public int CheckWaitMaxTime
	{
		get { return 600; } // 초 10분 
	}
	
	public BattleSpeedKind BattleSpeed	{ get; set; }
	public bool IsAutoStatus { get; set; }
	
	public double ServerTime		
	{ 
		get
		{
			return _ServerTimeGap;
		}
		// Stores the offset between the given server Unix seconds and the local clock. For
		// example, a server value of 1000060 while the local clock reads 1000000 stores 60. The
		// getter returns that offset, not an absolute time.
		set
		{
			// DateTime.Now is local wall time measured against a UTC epoch, so the offset also
			// absorbs the time zone difference. NowDate and NowTime add the offset back to the
			// same local clock, so the difference cancels there.
			_ServerTimeGap = value - (double)(DateTime.Now - _UnixDate).TotalSeconds;
		}
	}
	
	public double NowTime
	{
		// Server time in Unix seconds: with an offset of 60 set ten seconds ago at local 1000000,
		// this gives 1000070.
		get { return (double)(NowDate - _UnixDate).TotalSeconds; }
	}
	
	public DateTime NowDate
	{ 
		get
		{
			// The local clock shifted by the stored offset; before ServerTime is set, this equals
			// DateTime.Now.
			return System.DateTime.Now.AddSeconds(_ServerTimeGap);
		} 
	}
	

	public ENUM_GAME_DEVELOP_TYPE DevelopType	{ get; set;}

	public bool IsScenarioTutorialOn
	{
		get
		{
			// True when a scenario is running, tutorial 0 is running, or CheckScenario reports one
			// for an empty name; the checks stop at the first true.
			if (MonoSingleInstance<ScenarioManager>.Instance.isRunningStatus ||
			    SingleInstance<TutorialManager>.Instance.IsRunningTutorial(0) ||
			    MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, true))
				return true;
			
			return false;
		}
	}
	
	private static string _ExternalAssetPath;
	public static string ExternalAssetPath
	{
		get
		{
			// Cached on first access; the null-or-empty test also retries if persistentDataPath
			// came back empty.
			if (string.IsNullOrEmpty(_ExternalAssetPath))
			{
				_ExternalAssetPath = Application.persistentDataPath;
			}

			return _ExternalAssetPath;
		}
	}

	public bool IsReviewPopupOn;

	/** 초기화 op **/
	public void init()
	{
		// int.Parse throws if a key is missing or not numeric, so this must run after client data
		// is loaded and before the stamina and skill point timings are read.
		_PerEventStaminaTime = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EventStaminaTime"));
		_PerStaminaTime = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("StaminaTime"));	/** ClinetData클래스에서 StaminaTime 정보를 읽어옴!! **/
		_PerSkillPointTime = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("SkillPointTime"));
	}
	
	// 시간 배속 표시. 
	public float BattleSpeedValue()
	{
		float speed = 1;
		
		// Speeds other than X1 and X2 keep the starting value of 1.
		switch(BattleSpeed)
		{
		case BattleSpeedKind.X1:
			speed = 1.2f; // 배틀 속도 구간 1.0 -> 1.2로 하향조정
			break;
		case BattleSpeedKind.X2:
			speed = 2f;
			break;
		}
		
		return speed;
	}
	
	public void NoBackUpFlag(string path)
	{
	}
	
	public float[] GiantMinimiTimerInfo()
	{
		// Expects a JSON array in client data and takes its first three entries as floats.
		JSONNode data = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantMinimiTimer"));
		float[] result = new float[3];
		result[0] = data[0].AsFloat;
		result[1] = data[1].AsFloat;
		result[2] = data[2].AsFloat;
		return result;
	}
	
	public float GiantMinimiSoulPowerInfo()
	{
		// float.Parse uses the current culture to read the stored text.
		return float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantMinimiSoulPower"));
	}
	
	
	/** 가진 아이템을 만듬!! **/
	public Item makeItem(int itemNo)
	{
		Item newItem = null;
		
		// An item number with no info data produces no item, and callers get null.
		Item.ItemInfoData data = SingleInstance<ClientDataManager>.Instance.getItemInfoData(itemNo);
		
		if(data == null)
			return null;
		
		Item.ENUM_ITEM_TYPE eType = data.ItemType;
		
		// The item type from the info data picks the subclass; any type not listed here gets a
		// plain Item.
		switch(eType)
		{
			// 기본 자재
		case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
			newItem = new Recipe();
			break;
			
			// 장비
		case Item.ENUM_ITEM_TYPE.EQUIP:
			// Only Equip receives the number in its constructor; every item still gets ItemNo set
			// after the switch.
			newItem = new Equip(itemNo);
			break;
			
		case Item.ENUM_ITEM_TYPE.COMBINE:
			newItem = new Combine();
			break;
			
			// 장비 뽑기 아이템
		case Item.ENUM_ITEM_TYPE.EQUIP_PULL:
		case Item.ENUM_ITEM_TYPE.CREATURE_PULL:
			newItem = new Item_Pull();
			break;

			// 크리쳐 소환 아이템
		case Item.ENUM_ITEM_TYPE.CREATURE_SUMMON:
			newItem = new CreatureSummon();
			break;		

			// 크리쳐 소환권
		case Item.ENUM_ITEM_TYPE.CREATURE_SUMMON_TICKET :
			newItem = new CreatureSummonTicket();
			break;
			
		case Item.ENUM_ITEM_TYPE.BUFF:
			newItem = new Buff();
			break;

		case Item.ENUM_ITEM_TYPE.PREMIUM_MONTHLY_PAYMENT:
			newItem = new PremiumMonthlyPayment();
			break;

		// 재화 아이템
		case Item.ENUM_ITEM_TYPE.SHOP_CASH:
		case Item.ENUM_ITEM_TYPE.SHOP_GOLD:
		case Item.ENUM_ITEM_TYPE.SHOP_STAMINA:
		case Item.ENUM_ITEM_TYPE.SHOP_MEDAL:
		case Item.ENUM_ITEM_TYPE.SHOP_GARNET:
		case Item.ENUM_ITEM_TYPE.SHOP_EVENT_STAMINA:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE1:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE2:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FIRE3:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER1:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER2:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_WATER3:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST1:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST2:
		case Item.ENUM_ITEM_TYPE.SHOP_EVO_STONE_FOREST3:
		case Item.ENUM_ITEM_TYPE.SHOP_CREATURE_EXP:
			newItem = new Item_ShopResource();
			break;

		//상자
		case Item.ENUM_ITEM_TYPE.RANDOM_BOX:
			newItem = new RandomBox();
			break;
			
		default:
			newItem = new Item();
			break;
		}
		
		
		// 아이템 번호 설정.
		newItem.ItemNo = itemNo;
		
		return newItem;
	}
	
	public CommonObj MakeObj(JSONNode data)
	{
		// Expects an array of kind, id and amount; for example, ["CREATURE", 101, 3] makes
		// creature 101 with CreatureCount 3. Null input, fewer than three entries or an unknown
		// kind returns null.
		if(data != null && data.Count >= 3)
		{
			switch(data[0].Value)
			{
			case "CREATURE":
				{
					Creature creature = new Creature(data[1].AsInt);
					creature.CreatureCount = data[2].AsInt;
					
					return creature;
				}
			case "EQUIP":
			// EQUIP and ITEM share the item path; the actual item subclass comes from the item
			// info data, not from this tag.
			case "ITEM":
				{
					Item item = makeItem(data[1].AsInt);
					
					// An unknown item number gives null, which is returned as is.
					if(item != null)
						item.ItemAmount = data[2].AsInt;
					
					return item;
				}
			}
		}
		
		return null;
	}
	
	public CommonObj MakeObjForString(string data)
	{
		return MakeObj(JSON.Parse(data));
	}
	
	
	/** 리스트 합침!! **/
	public void MergeItemList(List<Item> MergeList, List<Item> TargetList)
	{
		// Adds each target item's amount to the MergeList entry with the same ItemNo, or adds a
		// fresh item from makeItem when there is none, so TargetList objects are never put in
		// MergeList themselves. For example, merge holding item 5 x2 and target holding 5 x3 and 7
		// x1 ends as 5 x5 plus a new 7 x1.
		for(int i = 0; i < TargetList.Count; i++)
		{
			Item FindItem = MergeList.Find(delegate(Item target) {
				return target.ItemNo == TargetList[i].ItemNo;
			});
			
			if(FindItem == null)
			{
				FindItem = makeItem(TargetList[i].ItemNo);
				FindItem.ItemAmount = TargetList[i].ItemAmount;
				
				MergeList.Add(FindItem);
			}
			else
			{
				FindItem.ItemAmount += TargetList[i].ItemAmount;
			}
		}
	}
	
	public void setItemImage(UISprite sprite, Item item, bool IsOrigin = true )
	{
		// A null item or a missing atlas hides the sprite's object instead of leaving an old image
		// shown; only a found atlas makes it active again.
		if(item == null)
		{
			sprite.cachedGameObject.SetActive(false);
			return;
		}
		
		// The atlas name is passed as both the bundle name and the object name.
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(item.ItemAtlas, item.ItemAtlas);
		
		if(sprite.atlas == null)
		{
			sprite.cachedGameObject.SetActive(false);
			return;
		}
		
		sprite.cachedGameObject.SetActive(true);
		
		sprite.spriteName = item.ItemImage;
		
		if(IsOrigin == true)
		{
			setSpriteOriginSize(sprite);
		}
	}
	
	public void setIllustImage(UISprite sprite, Creature character)
	{
		// The atlas comes from the creature's costume, and the sprite name is always illust.
		string AtlasBaseName = character.Costume.IllustAtlas;
		
		string ImageName = "illust";
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(AtlasBaseName, AtlasBaseName, true);
		
		sprite.spriteName = ImageName;
	}

	public void setIllustBattleImage(UISprite sprite, Creature character)
	{
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(character.IllustBattleAtlas, character.IllustBattleAtlas, true);
		sprite.spriteName = character.IllustBattleImage;
	}
	
	public void setThumImage(UISprite sprite, Creature character, bool IsOrigin = true )
	{
		if(sprite == null)
			return;

		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(character.CharThumAtlas, character.CharThumAtlas, false);
		
		// Every creature thumbnail atlas is expected to hold a sprite named thum.
		sprite.spriteName = "thum";
		
		if(IsOrigin == true)
		{
			setSpriteOriginSize(sprite);
		}
	}
	public void setStageThumImage(UISprite sprite, Creature character, bool IsOrigin = true )
	{
		if(sprite == null)
			return;

		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(character.CharStageThumAtlas, character.CharStageThumAtlas, false);

		sprite.spriteName = "thum";

		if(IsOrigin == true)
		{
			setSpriteOriginSize(sprite);
		}
	}
	
	/** 원본크기로...!! **/
	public void setSpriteOriginSize(UISprite sprite, float scale= 1f)
	{
		// Acts only when the sprite's atlas contains its sprite name. It sets the native pixel
		// size, then scales and rounds up, so 71 px at scale 0.5 becomes 36.
		if(sprite != null && sprite.GetAtlasSprite() != null)
		{
			sprite.MakePixelPerfect();
			sprite.width = Mathf.CeilToInt(sprite.width * scale);
			sprite.height = Mathf.CeilToInt(sprite.height * scale);
		}
	}
	
	// 아이템 라벨 텍스트 색상 받아오기.
	public Color getRarityLabelColor(int rarity)
	{
		// Rarities 1 to 6 each have their own colour; any other value returns white.
		Color color = Color.white;
		
		switch(rarity)
		{
		case 1:
			color = new Color (0.9019608f,0.9019608f,0.9019608f);
			break;
			
		case 2:
			color = new Color (0.7568628f,0.9490196f,0.2431373f);
			break;
			
		case 3:
			color = new Color (0.2588235f,0.8509805f,1f);
			break;
			
		case 4:
			color = new Color (1f,0.4823529f,0.9921569f);
			break;
			
		case 5:
			color = new Color (1f,0.827451f,0.4509804f);
			break;
			
		case 6:
			color = new Color (1f,0.4352942f,0.4784314f);
			break;
		}
		
		return color;
	}
	
	// 레어도 에 상단 그라디언트 적용.
	public Color getRarityLabelTopGradation(int rarity)
	{
		// Same 1 to 6 mapping, with white outside that range, used for the top of the label
		// gradient.
		Color color = Color.white;
		
		switch(rarity)
		{
		case 1:
			color = new Color (0.9019608f,0.9019608f,0.9019608f);
			break;
			
		case 2:
			color = new Color (0.9019608f,1f,0.4941176f);
			break;
			
		case 3:
			color = new Color (0.7490196f,0.9294118f,1f);
			break;
			
		case 4:
			color = new Color (0.945098f,0.7686275f,1f);
			break;
			
		case 5:
			color = new Color (1f,0.8588235f,0.5490196f);
			break;
			
		case 6:
			color = new Color (1f,0.6470588f,0.6862745f);
			break;
		}
		
		return color;
	}
	
	// .. 하단 그라디언트 적용.
	public Color getRarityLabelBottomGradation(int rarity)
	{
		// Same 1 to 6 mapping, with white outside that range, used for the bottom of the label
		// gradient.
		Color color = Color.white;
		
		switch(rarity)
		{
		case 1:
			color = new Color (0.4705882f,0.4705882f,0.4705882f);
			break;
			
		case 2:
			color = new Color (0.4627451f,0.6627451f,0);
			break;
			
		case 3:
			color = new Color (0,0.5490196f,0.8431373f);
			break;
			
		case 4:
			color = new Color (0.6901961f,0.2117647f,1f);
			break;
			
		case 5:
			color = new Color (0.8431373f,0.4941176f,0);
			break;
			
		case 6:
			color = new Color (1f,0.09803922f,0.2352941f);
			break;
		}
		
		return color;
	}
	
	/** 시간형식 **/
	public string getTimeString(TimeSpan RemainTime)	
	{
		string TimeText = null;
		
		// Only the largest nonzero unit is shown. For example, 2 days 5 hours passes 2 and 5 to
		// the day format, 3 hours 40 minutes shows only the hours, and anything under a minute
		// gets the fixed seconds string.
		if(RemainTime.Days > 0)
		{
			TimeText = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonStartBenefitRarityFixedDays"), RemainTime.Days, RemainTime.Hours).ToString();									/** Days **/
		}
		else if(RemainTime.Hours > 0)
		{
			TimeText = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonStartBenefitRarityFixedHours"), RemainTime.Hours).ToString();										/** Hour **/
		}
		else if(RemainTime.Minutes > 0)
		{
			TimeText = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonStartBenefitRarityFixedMinutes"), RemainTime.Minutes).ToString();								/** Minutes **/
		}
		else
		{
			TimeText = SingleInstance<StringManager>.Instance.getString("SummonStartBenefitRarityFixedSeconds");											/** Seconds **/
		}
		
		return TimeText;
	}
	
	/** 레어도 초기화..??*/
	public List<UISprite> InitRarityGrid(UIGrid grid, float scale = 1f)
	{
		// Every star starts as the grade 1 sprite; ChangeStar later swaps the name for a given
		// rarity.
		string starName = CommonNew.StrBuilder.AppendFormat(DefaultStarName, 1).ToString();
		UIAtlas icons = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(RarityAtlas, RarityAtlas, true);
		
		List<UISprite> stars = new List<UISprite>();
		
		for(int i = 0; i < Creature.MaxRarity; ++i)		/** 최대 레어도만큼!! **/
		{
			// Adds Creature.MaxRarity sprites to the grid, each set to its native size times scale
			// and the fixed rarity factor.
			UISprite newObject = NGUITools.AddSprite(grid.cachedGameObject, icons, starName, int.MaxValue);
			SingleInstance<GameManager>.Instance.setSpriteOriginSize(newObject, scale * ScaleRarirty);
			stars.Add(newObject);
		}
		
		return stars;
	}
	
	public void ChangeStar(UISprite sprite, int Rarity)
	{
		// Rarity 4 gives star_grade4.
		sprite.spriteName = CommonNew.StrBuilder.AppendFormat(DefaultStarName, Rarity).ToString();
	}
	
	public void setRarityBox(UISprite sprite, CommonObj UserObj)
	{
		string RarityAtlasName = "UI_RarityBox_Atlas";
		
		string BoxSpriteName = null;
		
		if(UserObj != null)
		{
			bool IsClear = false;
			
			// Only creatures can get the summons variant, and only when their book entry exists
			// and is not of AREA type.
			if(UserObj.Type == CommonObj.ENUM_COMMON_TYPE.CREATURE)
			{
				Creature creautre = UserObj as Creature;
				Popup_Squad.BookTab tabdata = SingleInstance<ClientDataManager>.Instance.getCreatureBookTabData().Find(delegate(Popup_Squad.BookTab target) {
					return target.BookNo == creautre.mInfo.CharBookNo;
				});
				
				IsClear = (tabdata != null && tabdata.BookType != Popup_Squad.BookTab.ENUM_BOOK_TYPE.AREA);
			}
			
			if(IsClear == true)
			{
				// For example, rarity 5 gives box5_summons here and box5 in the other branch; a
				// null object gives box_default.
				BoxSpriteName = CommonNew.StrBuilder.AppendFormat("box{0}_summons", UserObj.ObjectRarity).ToString();
			}
			else
			{
				BoxSpriteName = CommonNew.StrBuilder.AppendFormat("box{0}", UserObj.ObjectRarity).ToString();
			}
		}
		else
		{
			BoxSpriteName = "box_default";
		}
		
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(RarityAtlasName, RarityAtlasName, true);
		
		sprite.spriteName = BoxSpriteName;
	}

	public int setUserLevelLabel(UILabel label, UISprite sprite, int Level, int addY = -3)
	{
		// Moves the label to the sprite's x while keeping its own y with z at 0, sets the bottom
		// gradient colour, and returns label.width.
		int width = 0;
		label.gradientBottom = new Color (0.9019608f,0.9019608f,0.9019608f);
		label.cachedTransform.localPosition = new Vector3(sprite.cachedTransform.localPosition.x, label.cachedTransform.localPosition.y, 0f);

		width = label.width;
		return width;
	}
	/** 크리쳐 레벨표시..?? **/
	public void setCreatureLevelLabel(UILabel label, Creature creature)
	{
		// Binding the creature first makes the overload below skip its level-based colour reset.
		label.LevelTextColor.currentCreature = creature;
		setCreatureLevelLabel(label, creature.mLevel.NowLevel, creature.IsLimitBreak);
	}

	public void setCreatureLevelLabel(UILabel label, int Level, bool IsLimitBreak)
	{
		if(IsLimitBreak == true)
		{
			// Limit break turns on a fixed two-colour gradient; otherwise the gradient is switched
			// off.
			label.applyGradient = IsLimitBreak;
			label.gradientTop = new Color (0.2627451f, 1f, 0.972549f);
			label.gradientBottom = new Color (0.2627451f, 0.6352941f, 1f);	
		}
		else
		{
			label.applyGradient = IsLimitBreak;			
		}

		label.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", Level).ToString();
		
		// The level-based colour is applied only when no creature is bound to LevelTextColor.
		if (label.LevelTextColor.currentCreature == null)
			label.LevelTextColor.resetColorWithLevel(Level);
	}
	
	public void setDisableButton(UIButton button)
	{
		// Disabling the collider stops the button from receiving input; the half alpha only makes
		// it look disabled.
		button.GetComponent<Collider>().enabled = false;
		button.BtnSprite.alpha = 0.5f;
	}
	
	public void ShuffleList<T>(List<T> list)
	{
		// In-place Fisher-Yates shuffle. Random.Range with int arguments excludes the upper bound,
		// so each position swaps with itself or a later one. Lists of zero or one element stay
		// unchanged.
		for(int i = 0 ; i < list.Count ; ++i)
		{
			T tmp = list[i];
			int rand = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[rand];
			list[rand] = tmp;
		}	
	}

	/** Int를 Byte문자로..?? **/
	public string ChangeIntToByteString(int Tag, int Length)
	{
		// Writes Tag in little-endian order, one byte per position, and decodes the bytes as
		// UTF-8; Tag 65 with Length 2 gives bytes 65 and 0. Beyond four bytes the shift count
		// wraps, because C# uses only the low five bits of an int shift, so byte 4 repeats byte 0.
		Byte[] buffer = new Byte[Length];
		
		for(int i = 0 ; i < buffer.Length ; ++i)
		{
			buffer[i] = (Byte)(Tag >> 8*i);
		}
		
		return Encoding.UTF8.GetString(buffer);
	}
	
	public char CheckInput(string text, int charIndex, char addedChar)
	{
		// Tests only the added character; returning '\0' rejects it, and returning the character
		// itself accepts it.
		string InputString = new string(addedChar, 1);
		
		if(InputRegex.IsMatch(InputString) == true)
			return addedChar;
		
		return '\0';
	}
	
	/** Id체크?? **/
	public bool IsCheckId(string Id)
	{
		// Matches the whole string, so an empty Id passes.
		return IDRegex.IsMatch(Id);
	}
	
	public bool IsCheckInput(string Id)
	{
		return InputRegex.IsMatch(Id);
	}
	
	/** 게임 버전 체크...?? **/
	public bool IsHighVersion(string NowGameVersion, string TargetVersion)
	{
		// Returns true when NowGameVersion is equal to or above TargetVersion, comparing
		// dot-separated numbers from left to right. For example, 1.3 against 1.2.5 is true at the
		// second part, and 1.2.3 against 1.2.3 is true at the last part. 1.2 against 1.2.1 is
		// false because the current version has no third part to compare. int.Parse throws on
		// non-numeric parts.
		string[] TargetVersionData = TargetVersion.Split('.');
		string[] NowGameVersionData = NowGameVersion.Split('.');
		
		bool IsCheck = false;
		
		for(int i = 0 ; i < TargetVersionData.Length ; ++i)
		{
			if(NowGameVersionData.Length > i)
			{
				int Now = int.Parse(NowGameVersionData[i]);
				int Target = int.Parse(TargetVersionData[i]);
				
				// Equality counts only at the target's last part; equal earlier parts move on to
				// the next part.
				if(Now > Target || (i == TargetVersionData.Length - 1 && Now == Target))
				{
					IsCheck = true;
					break;
				}
				else if(Target > Now)
				{
					break;
				}
			}
		}
		
		return IsCheck;
	}
	
	/** 쥬신 소환 할 수 있는지 체크..?? **/
	public bool IsAbleGiantSummon(BattleStageMode stageMode = BattleStageMode.ADVENTURE, int battleWaveNo = 0)
	{
		// The five modes listed first always return false, ADVENTURE depends on scenario progress,
		// and every other mode returns true.
		bool IsCheck = false;
		
		switch(stageMode)
		{
		case BattleStageMode.ARENA_BATTLE:
		case BattleStageMode.RUMBLE_BATTLE:
		case BattleStageMode.GIANT_BATTLE:
		case BattleStageMode.GUILD_GREAT_BATTLE:
		case BattleStageMode.DEMO_CREATURE:
			break;
		case BattleStageMode.ADVENTURE:
		{
			int ScenarioNo = MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo;
			int ScenarioStep = MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep;
			// Scenario 0 allows summoning only at step 0. Scenario 1 allows it from step 33, or
			// from step 31 when the target stage is main 1, stage 15 and the wave number is at
			// least 3. Later scenarios always allow it. For example, scenario 1, step 32, stage
			// 1-15, wave 2 gives false.
			switch(ScenarioNo)
			{
			case 0:
				if(ScenarioStep == 0)
					IsCheck = true;
				else
					IsCheck = false;
				break;	
			case 1:
				if(ScenarioStep >= 33)
				{
					IsCheck = true;		
				}
				else
				{
					bool isTutoStage = false;
					if(SingleInstance<PlayGameManager>.Instance.TargetStage != null && SingleInstance<PlayGameManager>.Instance.TargetStage.MainNo == 1 && SingleInstance<PlayGameManager>.Instance.TargetStage.StageNo == 15)
					{
						isTutoStage = true;
					}
					
					if(isTutoStage == true && ScenarioStep >= 31 && battleWaveNo >= 3)
					{
						IsCheck = true;
					}
					else
					{
						IsCheck = false;		
					}
				}
				break;
			default:
				IsCheck = true;
				break;
			}
			break;
		}
		default:
			IsCheck = true;
			break;
		}
		
		return IsCheck;
	}
	
	public void SetGuildGradeMark(UISprite sprite, Guild.ENUM_GUILD_GRADE grade)
	{
		string strAtlasName = "UI_Guild_Grade{0}_Atlas";
		string strSpriteName = string.Empty;
		string strOverGrade = "guild_level_0{0}";
		string strUnderGrade = "guild_level_{0}";
		// The grade value picks both the atlas and the sprite: grade 3 gives UI_Guild_Grade3_Atlas
		// with guild_level_03, and grade 12 gives guild_level_12.
		int nCheckValue = (int)grade;
		strAtlasName = CommonNew.StrBuilder2.AppendFormat(strAtlasName, nCheckValue).ToString();
		strSpriteName = nCheckValue >= 10 ? strUnderGrade : strOverGrade;
		strSpriteName = CommonNew.StrBuilder2.AppendFormat(strSpriteName, nCheckValue).ToString();
		sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(strAtlasName, strAtlasName, true);
		sprite.spriteName = strSpriteName;
	}
	
	public void SetGuildGradeName(UILabel label, Guild.ENUM_GUILD_GRADE grade)
	{
		// The string key is GuildGradeName followed by the grade number.
		label.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder2.AppendFormat("GuildGradeName{0}", (int)grade).ToString());
	}
	
	/// <summary>
	/// Brings a banner folder under ExternalAssetPath in line with the given list, then downloads
	/// the missing images one at a time and calls BannerCallback once none remain.
	/// </summary>
	public void DownloadBannerImage(IList _Banner, string BannerFolderName, Action BannerCallback)
	{
		List<BannerParent> _BannerData = new List<BannerParent>();
		
		for(int i = 0 ; i < _Banner.Count ; ++i)
		{
			// The as cast turns any entry that is not a BannerParent into null.
			_BannerData.Add(_Banner[i] as BannerParent);
		}
		
		
		string FolderPath = Path.Combine(ExternalAssetPath, BannerFolderName);
		
		if(!Directory.Exists(FolderPath))
		{
			Directory.CreateDirectory(FolderPath);
		}
		
		
		DirectoryInfo folder = new DirectoryInfo(FolderPath);
		FileInfo[] infos = folder.GetFiles();
		
		for(int i = 0 ; i < infos.Length ; ++i)
		{
			string checkFileName = infos[i].Name;
			
			string[] checkFileNameData = checkFileName.Split('.');
			
			// Skips .meta files and names that start with a dot, whose first split part is empty.
			if(checkFileNameData[checkFileNameData.Length - 1].CompareTo("meta") == 0 || checkFileNameData[0].Length == 0)
				continue;
			
			BannerParent FindData = _BannerData.Find(delegate(BannerParent targetData) {
				return targetData.ImageName.CompareTo(checkFileName) == 0;
			});
			
			// A file with no matching ImageName in the list is deleted together with its .meta
			// file.
			if(FindData == null)
			{
				string FilePath = CommonNew.StrBuilder1.AppendFormat("{0}/{1}", FolderPath, checkFileName).ToString();
				string MetaFilePath = CommonNew.StrBuilder1.AppendFormat("{0}/{1}.meta", FolderPath, checkFileName).ToString();
				File.Delete(FilePath);
				File.Delete(MetaFilePath);
			}
		}
		
		List<string> RequestImageUrl = new List<string>();
		
		for(int i = 0 ; i < _BannerData.Count ; ++i)
		{
			BannerParent info = _BannerData[i];
			
			string CheckFilePath = CommonNew.StrBuilder1.AppendFormat("{0}/{1}", FolderPath, info.ImageName).ToString();
			
			// Only banners whose file is absent are queued; files that already exist are kept and
			// not downloaded again.
			if(File.Exists(CheckFilePath) == false)
			{
				RequestImageUrl.Add(info.ImageUrl);
			}
		}
		
		// Declared before RequestLambda so the request closure can refer to it; it is assigned
		// below, before the first call.
		Action<JSONNode> ResponseLambda = null;
		
		Action RequestLambda = () => 
		{
			if(RequestImageUrl.Count > 0)
			{
				// Requests the first queued URL. The next one is sent only after this response
				// arrives, so downloads run in order and the callback waits for the last response.
				SingleInstance<NetworkManager>.Instance.requestImage(RequestImageUrl[0], ResponseLambda, BannerFolderName) ;
			}
			else
			{
				if(BannerCallback != null)
					BannerCallback();
			}
		};
		
		ResponseLambda = (JSONNode obj) => 
		{ 
			// Drops the finished URL before starting the next one; with an empty queue,
			// RequestLambda goes straight to the callback.
			RequestImageUrl.RemoveAt(0);
			RequestLambda();
		};
		
		RequestLambda();
	}
	
	public string getTimeTextWithTimeSpan(TimeSpan intervalTime)
	{
		// Years are counted as 365 days. For example, 400 days 5 hours gives one year and 35 days,
		// and 2 days 3 hours uses the day-hour text. 30 seconds falls to the last branch, where
		// the minute is raised to 1 so any time left shows as at least one minute.
		int intervalDays = intervalTime.Days / 365;
		int remainDays = (intervalTime.Days % 365);
		int nHour = intervalTime.Hours;
		int nMinute = intervalTime.Minutes;
		int nSecound = intervalTime.Seconds;
		StringBuilder stb_TimeValue = new StringBuilder();
		if(intervalDays > 0 && remainDays > 0)
			stb_TimeValue.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeYearDay"), intervalDays, remainDays);
		else if(intervalDays > 0)
			stb_TimeValue.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeYear"), intervalDays);
		else if(remainDays > 3)
			stb_TimeValue.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeDay"), remainDays);
		else if(remainDays >= 1)
			stb_TimeValue.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeDayHour"), remainDays, nHour);
		else if(nHour >= 1)
			stb_TimeValue.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeHour"), nHour, nMinute);
		else
		{
			// Uses TotalSeconds so that a zero or negative span gives the end text.
			nSecound = (int)intervalTime.TotalSeconds;
			if(nSecound > 0)
			{
				nMinute = Mathf.Max(nMinute, 1);
				stb_TimeValue.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeMin"), nMinute);
			}
			else
				stb_TimeValue.Append(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeEnd"));
		}
		
		return stb_TimeValue.ToString();
	}
	
	public DateTime ConvertToDateTime(string datetime)
	{
		DateTime d;
		// TryParse follows the current culture; null or unparseable text gives DateTime.MinValue
		// instead of throwing.
		if(!DateTime.TryParse(datetime, out d))
		{
			d = DateTime.MinValue;
		}
		return d;
	}
}
