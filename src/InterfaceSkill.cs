/*
 * Drives a Skill1/Skill2 button for one creature. Start runs InitDatas and then starts a loop that
 * each frame updates dead status, soul, availability and cooldown through InterfaceBasic helpers.
 * For a giant creature, setCharacterInfo swaps the icon and button sprite to the creature's Skill1
 * art after the base setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Interface skill.
/// Skill1 / Skill2용.
/// </summary>
public class InterfaceSkill : InterfaceBasic
{
	void Start ()
	{
		InitDatas ();

		this.StartCoroutine ("UpdateRator");
	}

	IEnumerator UpdateRator()
	{
		while(true)
		{
			// deadStatus is passed by ref, so the field is updated only when IsDead changes.
			setInerfaceDeadStatus (targetCreature, ref deadStatus);
			checkSoulStatus ();
			setAbleStatus ();
			setCooldownStatus ();
            yield return null;
        }
    }

	public override void setCharacterInfo(CreatureBasic checkCreature)
	{
		base.setCharacterInfo (checkCreature);

		if (checkCreature.isGiantCreature == true)
		{
			// 기가변경
			UIAtlas skillAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(checkCreature.ability.mSkill1.SkillAtlas, checkCreature.ability.mSkill1.SkillAtlas, false, false);
			skillImgSprite.atlas = skillAtlas;
			skillImgSprite.spriteName = checkCreature.ability.mSkill1.Image;

			skillButton.BtnSprite.atlas = skillAtlas;
			skillButton.normalSprite = checkCreature.ability.mSkill1.Image;
		}
	}

	// Interface number 0 is the main creature, which InterfaceNo keeps by default.
	enum keyName { MAIN }

    private void setInerfaceDeadStatus(CreatureBasic creature, ref bool deadStatus)
	{
		if (creature != null)
		{
			if (creature.IsDead != deadStatus)
			{
				deadStatus = creature.IsDead;

				// Only non-main creatures hide their cooldown label while dead.
				if (creature.InterfaceNo != (int)keyName.MAIN)
				{
					// MAIN 캐릭터는 잔여시간 체크를 안함.
					if (deadStatus == true)
					{
						skillCoolDownLabel.alpha = 0f;
					}
					else
					{
						skillCoolDownLabel.alpha = 1f;
					}
				}
			}
		}
	}

	public override void StopInterfaceAllRator()
	{
		base.StopInterfaceAllRator ();
		// Also stops UpdateRator and every other coroutine on this component.
		StopAllCoroutines ();
	}
}
