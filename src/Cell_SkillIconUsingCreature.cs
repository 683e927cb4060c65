/*
 * Redraws a skill icon when an InvalidateObj message arrives, using the creature currently
 * supplied by the nearest IUseCreature above it and the slot stored in _skillType.
 */
using UnityEngine;

public class Cell_SkillIconUsingCreature : Cell_SkillIcon, IInvalidate
{
	IUseCreature _IUseCreature;
	public Skill.ENUM_SKILL_TYPE	_skillType = Skill.ENUM_SKILL_TYPE.NONE;

	/// <summary>
	/// The parent lookup runs only until it finds something; after that the result stays cached.
	/// </summary>
	public IUseCreature IUseCreature
	{
		get{
			if (_IUseCreature == null) {
				_IUseCreature = GetComponentInParent<IUseCreature>();
			}
			return _IUseCreature;
		}
	}

	#region IInvalidate implementation

	/// <summary>
	/// Ignores the message argument and always redraws with the IsViewLock flag set to true.
	/// </summary>
	public void InvalidateObj(object _obj = null)
	{
		Creature creature = IUseCreature.GetUsingCreature();
		setUserCreatureSkill(creature, _skillType, false, true);
	}

	#endregion

}
