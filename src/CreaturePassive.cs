/*
 * Passive skill that adds only the storing of a rarity value, which the base EnableRarity property
 * returns.
 */
using UnityEngine;

public class CreaturePassive : Passive
{
    public CreaturePassive(ENUM_SKILL_TYPE Type, ENUM_PASSIVE_MODE mode, ENUM_PASSIVE_TRIGGER trigger, EtcOption etcInfo, float triggerValue, int passiveCount, float passiveCooldown, int EnableRarity)
        : base(Type, mode, trigger, etcInfo, triggerValue, passiveCount, passiveCooldown)
    {
        _EnableRarity = EnableRarity;
    }
}
