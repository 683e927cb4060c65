using System;
using System.Collections.Generic;

// A creature's fixed data from INFO_CREATURE: names, atlases, type, attribute and when it is on offer.
public class CharInfoStruct
{
	// creature_enable in FLEXIBLE_CONTENT_CREATURE.
	public enum ENUM_ENABLE_TYPE { COMMON, ENABLE, COMMING_SOON }

	public int CharNo, CharBookNo, CharRarity, CharTransRate, ScriptNo, StageNoPrevent;
	public ENUM_CREATURE_TYPE CharType;
	public Creature.ENUM_CREATURE_ATTRIBUTE CharAttribute;
	public string CharName, CharTitle, CharFullName, CharVoiceActor, CharComment, CharStory;
	public string CharThumAtlas, CharStageThumAtlas, CharBattleIllustAtlas;
	public ENUM_ENABLE_TYPE EnableType;
	public DateTime EnableStart, EnableEnd;
	public List<Creature.Transmission.ENUM_TRANSMISSION_TYPE> EnableTransmissionList = new List<Creature.Transmission.ENUM_TRANSMISSION_TYPE>();

	public ENUM_CREATURE_SIMPLE_TYPE CharSimpleType
	{
		get
		{
			switch (CharType)
			{
				case ENUM_CREATURE_TYPE.TANKER: return ENUM_CREATURE_SIMPLE_TYPE.TANKER;
				case ENUM_CREATURE_TYPE.MILLE_DEALER:
				case ENUM_CREATURE_TYPE.RANGE_DEALER: return ENUM_CREATURE_SIMPLE_TYPE.DEALER;
				case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
				case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER: return ENUM_CREATURE_SIMPLE_TYPE.SUPPORTER;
				default: return ENUM_CREATURE_SIMPLE_TYPE.NONE;
			}
		}
	}

	// An ENABLE creature is on offer only between EnableStart and EnableEnd on the server clock.
	public bool IsEnableNowTime
	{
		get
		{
			DateTime now = SingleInstance<GameManager>.Instance.NowDate;
			return EnableType == ENUM_ENABLE_TYPE.ENABLE && EnableStart <= now && now <= EnableEnd;
		}
	}
}
