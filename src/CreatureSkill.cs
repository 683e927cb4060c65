/*
 * Skill subtype marked SKILL that defaults its battle action to ToSkill_1.
 */
using UnityEngine;

public class CreatureSkill : Skill
{
    public string SkillHeadText;
    public string SkillInterfaceText;

    public CreatureSkill()
    {
        _SkillType = ENUM_SKILL_TYPE.SKILL;
        actType = BattleInfos.EnumAction.ToSkill_1;
    }
}
