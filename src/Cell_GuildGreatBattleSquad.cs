/*
 * Shows one squad slot. A filled slot shows the creature's illustration, rarity stars, level and
 * two skill icons; an empty slot shows an add prompt and its number. onInit must run before
 * setSquad, switchMode or the number setter, because it creates the star list, finds the second
 * number label and starts the slot empty. switchMode turns edit view on or off. The isFirst flag
 * makes the add button blink, but only while edit view is on. checkChain updates the two chain
 * markers from the current creature.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_GuildGreatBattleSquad : Common_Init
{
	public UISprite numberBg;
	[SerializeField] UILabel numberLabel1;
	[SerializeField] UITexture illust;
	
	[SerializeField] Cell_SkillIcon skill1;
	[SerializeField] Cell_SkillIcon skill2;
	
	[SerializeField] UIGrid starsGrid;
	List<UISprite> starsList;
	
	[SerializeField] UILabel levelLabel;
	[SerializeField] UILabel upgradeLabel;
	
    [SerializeField] UIWidget addButtonContainer;
    UILabel numberLabel2;
    [SerializeField] UISprite dimBg;
    public UIButton addButton;
	[SerializeField] UISprite addSprite;
	
	[SerializeField] TweenAlpha fadeTween;
	
	[SerializeField] UIWidget equipUIWidget;
	
	
    [SerializeField] UISprite ChainSprite;
    [SerializeField] UISprite AreaChainSprite;

    [HideInInspector] public ENUM_TEAM_TYPE TeamType = ENUM_TEAM_TYPE.NONE;
    [HideInInspector] public bool IsLastCell = false;
    
	bool _equip = false;
	
	Creature _ability;
	public Creature ability
	{
		get { return _ability; }
	}
    public int number
    {
        // Writes the same number to both labels. The first label sits on numberBg, which is shown
        // for filled slots; the second sits in the add container, which is shown for empty ones.
        set { numberLabel1.text = value.ToString(); numberLabel2.text = value.ToString(); }
    }

    UISprite thisSprite;
	
	public bool Equip { get { return _equip; } }
	
	private bool _isFirst = false;
	public bool isFirst
	{
		get { return _isFirst; }
		set
		{
			_isFirst  = value;
			// Outside edit view the flag is stored without starting or stopping the blink;
			// switchMode applies it later.
			if (_edit) blink(value);
		}
	}
	
	protected override void onInit()
	{
		base.onInit();
		
		thisSprite = GetComponent<UISprite>();
        UIWidget parentWidget = NGUITools.FindInParents<UIWidget>(starsGrid.cachedGameObject);
		starsList = SingleInstance<GameManager>.Instance.InitRarityGrid(starsGrid);
		// Puts the stars one depth level above the nearest parent widget so they draw over it.
		for (int i = 0; i < starsList.Count; ++i) starsList[i].depth = (parentWidget.depth + 1);

        numberLabel2 = addButtonContainer.GetComponentInChildren<UILabel>();
        setSquad(null);
		fadeTween.enabled = false;
		dimBg.cachedGameObject.SetActive(false);
		
		// Each cell gets its own copy of the mask material, so assigning mainTexture in setSquad
		// changes only this cell's illustration.
		illust.material = new Material(Resources.Load<Material>("Texture/GreatBattle_Mask"));
	}
	
	bool _edit = false;
	public void switchMode(bool edit = true, bool showNumber = true)
	{
		_edit = edit;
		
		numberLabel2.cachedGameObject.SetActive(!_equip);
        if (showNumber)
        {
            numberBg.cachedGameObject.SetActive(_equip);
        }
        else 
        {
            numberBg.cachedGameObject.SetActive(false);
        }


        // Blinking runs only when edit view is on and this slot is marked first.
        if (edit && _isFirst)
        {
            blink(true);
        }
        else
        {
            blink(false);
        }
		
		// In edit view the dim overlay and the add container are always shown. Outside edit view
		// the container shows only for an empty slot.
		dimBg.cachedGameObject.SetActive(_edit);
        if (_edit)
        {
            addButtonContainer.cachedGameObject.SetActive(true);
        }
        else
        {
            addButtonContainer.cachedGameObject.SetActive(!_equip);
        }
	}
	
	
	/// <summary>
	/// Passing null empties the slot. In that case the add button is disabled and its icon becomes
	/// "icon_add".
	/// </summary>
	public void setSquad(Creature ability, bool showNumber = true)
	{
		
		_ability = ability;
		
		_equip = (ability != null);
		
		addSprite.spriteName = (!_equip) ? "icon_add" : "icon_del";
		addSprite.MakePixelPerfect();
		
		addButton.isEnabled = _equip;
		
        if (showNumber)
        {
            numberBg.cachedGameObject.SetActive(_equip);
        }
        else 
        {
            numberBg.cachedGameObject.SetActive(false);
        }

		equipUIWidget.cachedGameObject.SetActive(_equip);
		numberLabel2.cachedGameObject.SetActive(!_equip);
		if (_equip)
		{
            string atlasName = _ability.IllustBattleAtlas;
            illust.material.mainTexture = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName, atlasName).texture;

			for (int i = 0; i < starsList.Count; ++i)
			{
				// Shows the first CharRarity stars. With a rarity of 3 and five stars, indices 0–2
				// stay visible.
				starsList[i].cachedGameObject.SetActive(i < _ability.CharRarity);
				
				SingleInstance<GameManager>.Instance.ChangeStar(starsList[i], _ability.ObjectRarity);
			}
			starsGrid.repositionNow = true;
			
			SingleInstance<GameManager>.Instance.setCreatureLevelLabel(levelLabel, _ability);
			upgradeLabel.cachedGameObject.SetActive(false);
			Vector3 pos = levelLabel.cachedTransform.localPosition;
			pos.x = 0;
			levelLabel.cachedTransform.localPosition = pos;
			
			
			skill1.setUserCreatureSkill(ability, Skill.ENUM_SKILL_TYPE.ACTION, false, true);
			skill2.setUserCreatureSkill(ability, Skill.ENUM_SKILL_TYPE.SKILL, false, true);
			
			// Clears the flag directly rather than through the isFirst setter, so any blink
			// already running is not stopped here.
			_isFirst = false;
            addButtonContainer.cachedGameObject.SetActive(_edit);
		}
        else 
        {
            addButtonContainer.cachedGameObject.SetActive(true);
		}
	}
	
	void blink(bool isBlink = true)
	{
		if (isBlink)
		{
			fadeTween.ResetToBeginning();
			fadeTween.enabled = true;
            fadeTween.PlayForward();
		}
		else
		{
			// Besides stopping the tween, this restores the add icon to full opacity.
			fadeTween.ResetToBeginning();
			fadeTween.enabled = false;
			addSprite.alpha = 1;
		}
	}

    public void checkChain()
    {
        bool isChain = false;
        bool isAreaChain = false;

        isChain = ability != null && (ability.IsChain(Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1) || ability.IsChain(Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2));
        // The last cell never shows the area chain marker. With no creature in the slot, both
        // markers are hidden.
        isAreaChain = ability != null && !IsLastCell && ability.IsAreaChain(TeamType);

        ChainSprite.cachedGameObject.SetActive(isChain);
        AreaChainSprite.cachedGameObject.SetActive(isAreaChain);
    }
}
