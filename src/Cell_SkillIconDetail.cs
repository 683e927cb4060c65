/*
 * Fills a name label and a description label for one skill slot of a creature, after the base
 * class has set up the icon itself. A switch on the slot type picks the data source: the first
 * skill, the first action, the passive, or the first or second combination passive. Active slots
 * show the bold name followed by a colored cooldown suffix built from the localized "CoolTime" and
 * "Sec" strings. Passive slots add a localized lock note with the required rarity when the
 * inherited IsLock flag is true. Each text is built on the shared builder taken from
 * CommonNew.StrBuilder.
 */
using UnityEngine;

public class Cell_SkillIconDetail : Cell_SkillIcon
{
	public UILabel	SkillNameLabel;
	public UILabel	SkillCommentLabel;
	/// <summary>
	/// Slot types not handled in the switch, such as NONE, leave both labels as they were.
	/// </summary>
	public override void setUserCreatureSkill( Creature creature, Skill.ENUM_SKILL_TYPE SkillType, bool IsChain = false, bool IsViewLock = true )
	{
		base.setUserCreatureSkill(creature, SkillType, IsChain, IsViewLock);

		switch (SkillType)
		{
		case Skill.ENUM_SKILL_TYPE.SKILL:
			System.Text.StringBuilder strBuilder = CommonNew.StrBuilder;
			strBuilder.AppendFormat("[b]{0}[/b]", creature.mSkill1.Name);
			// The color (0, 255, 252) is encoded as a 24-bit NGUI color tag, and the "[-]"
			// appended after the cooldown closes it again.
			strBuilder.AppendFormat("[{0}]({1}:", NGUIText.EncodeColor24(new Color(0, 1, 252.0f / 255.0f)), SingleInstance<StringManager>.Instance.getString("CoolTime"));
			// The localized "Sec" string serves as the format string, with the cooldown value
			// filling its {0} placeholder.
			strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), creature.mAbility.coolDownToSkill1);
			strBuilder.AppendFormat(")[-]");

			SkillNameLabel.text = strBuilder.ToString();
			SkillCommentLabel.text = creature.mSkill1.Comment;
			break;
		case Skill.ENUM_SKILL_TYPE.ACTION:
			System.Text.StringBuilder strBuilder2 = CommonNew.StrBuilder;
			// Reads the first entry of mActionList, so a creature with an empty action list throws
			// here.
			strBuilder2.AppendFormat("[b]{0}[/b]", creature.mActionList[0].Name);
			strBuilder2.AppendFormat("[{0}]({1}:", NGUIText.EncodeColor24(new Color(0, 1, 252.0f / 255.0f)), SingleInstance<StringManager>.Instance.getString("CoolTime"));
			strBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), creature.mAbility.coolDownToAction1);
			strBuilder2.AppendFormat(")[-]");

			SkillNameLabel.text = strBuilder2.ToString();
			SkillCommentLabel.text = creature.mActionList[0].Comment;
			break;
		case Skill.ENUM_SKILL_TYPE.PASSIVE:
			CreaturePassive jSKillData_Passive = creature.getCreaturePassive(false);
			if (IsLock)
			{
				System.Text.StringBuilder strBuilder3 = CommonNew.StrBuilder;
				strBuilder3.AppendFormat("[b]{0}[/b] (", jSKillData_Passive.Name);
				// The localized lock text receives EnableRarity as its argument and sits inside
				// the parentheses opened on the line above.
				strBuilder3.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), jSKillData_Passive.EnableRarity);
				strBuilder3.AppendFormat(")");
				SkillNameLabel.text = strBuilder3.ToString();
			}
			else
			{
				System.Text.StringBuilder strBuilder3 = CommonNew.StrBuilder;
				strBuilder3.AppendFormat("[b]{0}[/b]", jSKillData_Passive.Name);
				SkillNameLabel.text = strBuilder3.ToString();
			}
			SkillCommentLabel.text = jSKillData_Passive.Comment;
			break;
		case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1:
			if (IsLock)
			{
				System.Text.StringBuilder strBuilder3 = CommonNew.StrBuilder;
				// The two combination slots index mCombiList at 0 and 1, so the list needs one or
				// two entries respectively.
				strBuilder3.AppendFormat("[b]{0}[/b] (", creature.mCombiList[0].Name);
				strBuilder3.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), creature.mCombiList[0].EnableRarity);
				strBuilder3.AppendFormat(")");
				SkillNameLabel.text = strBuilder3.ToString();
			}
			else
			{
				System.Text.StringBuilder strBuilder3 = CommonNew.StrBuilder;
				strBuilder3.AppendFormat("[b]{0}[/b]", creature.mCombiList[0].Name);
				SkillNameLabel.text = strBuilder3.ToString();
			}
			SkillCommentLabel.text = creature.mCombiList[0].Comment;
			break;
		case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2:
			if (IsLock)
			{
				System.Text.StringBuilder strBuilder3 = CommonNew.StrBuilder;
				strBuilder3.AppendFormat("[b]{0}[/b] (", creature.mCombiList[1].Name);
				strBuilder3.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureInfoSkillLock"), creature.mCombiList[1].EnableRarity);
				strBuilder3.AppendFormat(")");
				SkillNameLabel.text = strBuilder3.ToString();
			}
			else
			{
				System.Text.StringBuilder strBuilder3 = CommonNew.StrBuilder;
				strBuilder3.AppendFormat("[b]{0}[/b]", creature.mCombiList[1].Name);
				SkillNameLabel.text = strBuilder3.ToString();
			}
			SkillCommentLabel.text = creature.mCombiList[1].Comment;
			break;
		}
	}
}
