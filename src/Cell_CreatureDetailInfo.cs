using System.Collections;
using UnityEngine;

public class Cell_CreatureDetailInfo : Cell_CreatureInfo
{
    public UILabel AttLabel;
    public UILabel DefLabel;
    public UILabel HpLabel;

    public Cell_SkillIcon Skill1;
    public Cell_SkillIcon Skill2;
    public UIWidget CreatureInfo;

    public UISprite TeamChangeCoverSprite;
    
    private bool IsEnableAnimation = false;
    private float StartScale = 3f;
    protected override void onInit()
    {
        base.onInit();
		
        AddGradeDepth = 2;
        GradeScale = 1f;
        ActiveButton(true);
        IsThumActive = false;
        

        TeamChangeEvent(false);
        TeamChangeAnimation(false);
    }

    public override Creature UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
			if ( IsEnableAnimation )
			{
				if ( UserCreature != value )
				{
					if ( value != null )
					{
						CreatureThum.cachedTransform.localScale = new Vector3(StartScale, StartScale, StartScale);
						CreatureThum.alpha = 1f;

						Hashtable args = new Hashtable();
						args.Add("islocal", true);
                        #if ANIMATION_FAST_DEBUG
                        args.Add("time", 0f);
                        #else
                        args.Add("time", 0.2f);
                        #endif
						args.Add("easetype", iTween.EaseType.easeInQuart);
						args.Add("scale", Vector3.one);
						iTween.ScaleTo(CreatureThum.cachedGameObject, args);
					}
					else
					{
						CreatureThum.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
						CreatureThum.alpha = 1f;

						Hashtable args = new Hashtable();
						args.Add("islocal", true);
                        #if ANIMATION_FAST_DEBUG
                        args.Add("time", 0f);
                        #else
                        args.Add("time", 0.2f);
                        #endif
						args.Add("easetype", iTween.EaseType.easeInQuart);
						args.Add("from", 2f);
						args.Add("to", 0f);
						args.Add("onupdatetarget", cachedGameObject);
						args.Add("onupdate", "onUpdateValue");
						iTween.ValueTo(cachedGameObject, args);
					}	
				}
			}
			else
			{
				CreatureThum.cachedGameObject.SetActive(value != null);

				if ( CreatureThum.cachedGameObject.activeSelf )
				{
					CreatureThum.alpha = 1f;
					CreatureThum.cachedTransform.localScale = Vector3.one;
				}
			}

            base.UserCreature = value;

            CreatureInfo.cachedGameObject.SetActive(UserCreature != null);
            if (CreatureInfo.cachedGameObject.activeSelf)
            {
                AttLabel.text = (UserCreature.mAbility.nAtt + UserCreature.mAddAbility.nAtt + UserCreature.mBuffAbility.nAtt).ToString();
                DefLabel.text = (UserCreature.mAbility.nDef + UserCreature.mAddAbility.nDef + UserCreature.mBuffAbility.nDef).ToString();
                HpLabel.text = (UserCreature.mAbility.nHp + UserCreature.mAddAbility.nHp + UserCreature.mBuffAbility.nHp).ToString();
            }

            Skill1.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.ACTION, false, true);
            Skill2.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.SKILL, false, true);
        }
    }

	private void onUpdateValue(float value)
	{
		CreatureThum.cachedTransform.localScale = new Vector3(StartScale - value, StartScale - value, StartScale - value);
		
		CreatureThum.alpha = value / 2f;
	}

    public override void TeamChangeEvent(bool data)
    {
        base.TeamChangeEvent(data);

        CreatureInfo.alpha = !data ? 1f : 0.2f;
			
        TeamChangeCoverSprite.cachedGameObject.SetActive(data);
    }
    
    public override void TeamChangeAnimation(bool data)
    {
        base.TeamChangeAnimation(data);
        
        IsEnableAnimation = data;
    }
}
