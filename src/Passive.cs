/*
 * Passive skill data built from a skill type, battle mode, trigger, extra option, trigger value,
 * target count and cooldown, and exposed through read-only properties. IsPlayGameBuff classifies
 * the passive by its extra option's type.
 */
using System;

public class Passive : Skill
{
    #region Enum

    public enum ENUM_PASSIVE_KIND {ETC, ABILITY}
    public enum ENUM_PASSIVE_MODE {BASIC, PVP, RAID}
    public enum ENUM_PASSIVE_TRIGGER { NONE, ACTION_START, SKILL_START, WAVE, HP, BATTLE_START }

    #endregion
    protected ENUM_PASSIVE_KIND _PassiveKind;
    float _PassiveValue;
    int _PassiveTargetCount;
    EtcOption _PassiveEtcOption;
    ENUM_PASSIVE_MODE _PassiveBattleMode;
    ENUM_PASSIVE_TRIGGER _PassiveTrigger;
    float _PassiveCooldown;

    protected Passive() { }
    protected Passive(ENUM_SKILL_TYPE Type, ENUM_PASSIVE_MODE mode, ENUM_PASSIVE_TRIGGER trigger, EtcOption etcInfo, float triggerValue, int passiveCount, float passiveCooldown)
    {
        // This constructor always sets the ETC kind; subclasses can assign the protected
        // _PassiveKind themselves.
        _PassiveKind = ENUM_PASSIVE_KIND.ETC;
        _SkillType = Type;
        _PassiveBattleMode = mode;
        _PassiveTrigger = trigger;
        _PassiveEtcOption = etcInfo;
        _PassiveValue = triggerValue;
        _PassiveTargetCount = passiveCount;
        _PassiveCooldown = passiveCooldown;
    }

    public ENUM_PASSIVE_KIND PassiveKind { get { return _PassiveKind; } }
    public EtcOption PassiveEtcOption { get { return _PassiveEtcOption; } }
    public ENUM_PASSIVE_MODE PassiveBattleMode { get { return _PassiveBattleMode; } }
    public ENUM_PASSIVE_TRIGGER PassiveTrigger { get { return _PassiveTrigger; } }
    public float PassiveValue { get { return _PassiveValue; } }
    public int PassiveTargetCount { get { return _PassiveTargetCount; } }
    public float PassiveCoolDown { get { return _PassiveCooldown; } }

	/// <summary>
	/// Returns false for the four stat-increase buffs (defence, block, attack, critical) and true
	/// for any other option type. PassiveEtcOption must be non-null.
	/// </summary>
	public bool IsPlayGameBuff{get{switch(PassiveEtcOption.OptionType)
			{
				case ENUM_ETC_OPTION.BUFF_INCREASE_DEF:
				case ENUM_ETC_OPTION.BUFF_INCREASE_BLOCK:
				case ENUM_ETC_OPTION.BUFF_INCREASE_ATT:
				case ENUM_ETC_OPTION.BUFF_INCREASE_CRITICAL:
				return false;
				default:
				return true;
			};}}
}
