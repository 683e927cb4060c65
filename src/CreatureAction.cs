/*
 * Skill subtype tagged ACTION, defaulting its battle action to Action1, with text and kind fields.
 */
using UnityEngine;

public class CreatureAction : Skill
{
    public string ActionHeadText;
    public string ActionInterfaceText;
    public int ActionKind;

    public CreatureAction()
    {
        _SkillType = ENUM_SKILL_TYPE.ACTION;
        actType = BattleInfos.EnumAction.Action1;
    }
}
