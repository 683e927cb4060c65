// OptionKind values: BUFF goes to allies, DEBUFF to enemies, anything else is neither.
public enum ENUM_ETC_KIND { BUFF = 1, DEBUFF = 2, ETC = 3 }

// One buff or debuff instance: its code, chance, duration and value, and who cast it.
public class EtcOption
{
	public enum ENUM_ETC_VALUE_TYPE
	{
		DEFAULT, BASE_EXECUTE_ATT, BASE_EXECUTE_DEF, BASE_EXECUTE_HP, BASE_TARGET_ATT, BASE_TARGET_DEF, BASE_TARGET_HP,
	}

	public int OptionNo;
	public float OptionRateOrigin;
	public int OptionRate;
	public float OptionDuration;
	public float OptionRemainDuration;
	public float OptionValue;
	public ENUM_ETC_VALUE_TYPE OptionValueType;
	public BattleInfos.EnumAction OptionAction;
	public CreatureBasic OptionExecuteCreature;
	public int OptionDuplicateTag;
	public bool OptionBasePassive;
	public bool bIsBodyEffect;
	public ExcuteEtc eExcuteEtc;

	// rate is a fraction (0.35 = 35%); OptionRate holds it as the percent that the 1..100 roll must reach.
	public EtcOption(int no, float rate, float duration, float value, ENUM_ETC_VALUE_TYPE valueType, bool isBodyEffect = true)
	{
		OptionNo = no;
		OptionRateOrigin = rate;
		OptionRate = (int)(rate * 100);
		OptionDuration = duration;
		OptionValue = value;
		OptionValueType = valueType;
		bIsBodyEffect = isBodyEffect;
	}

	public ENUM_ETC_OPTION OptionType { get { return (ENUM_ETC_OPTION)OptionNo; } }

	public int OptionKind
	{
		get
		{
			string name = OptionType.ToString();
			if (name.StartsWith("BUFF_")) return (int)ENUM_ETC_KIND.BUFF;
			if (name.StartsWith("DEBUFF_")) return (int)ENUM_ETC_KIND.DEBUFF;
			return (int)ENUM_ETC_KIND.ETC;
		}
	}

	public string OptionName { get { return SingleInstance<StringManager>.Instance.getEtcOptionString(OptionType.ToString()); } }
}
