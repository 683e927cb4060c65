/*
 * A card in the upgrade result reveal. Assigning UserItem draws the thumbnail, rarity frame, stars
 * and creature type. onEnter resets the card to covered. StartCoverEvent fades the cover light
 * from 1 to 0, starting the spread particle along the way, then marks the card open and calls the
 * end callback. Equipment tooltips respond only after the card is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cell_EquipUpgradeResult : Common_Init
{
    public UILabel ItemOptionLabel;

	public UISprite ItemThumSprite;
    public UIGrid GradeGrid;
    public UISprite DecoSprite;
	public UISprite CoverLightSprite;
    public UISprite CreatureTypeSprite;
    
    ParticleControl EffectParticleSpread;
	bool IsOpen;
    System.Action _EndCallback;

    UIWidget CardWidget;
    List<UISprite> GradeStars;

    Item _UserItem;
    public Item UserItem
    {
        get{ return _UserItem;}
        set
        {
            _UserItem = value;

            if (UserItem != null)
            {
               
                SingleInstance<GameManager>.Instance.setItemImage(ItemThumSprite, UserItem, true);

                // The star sprites are built from GradeGrid on the first assignment and reused
                // afterward.
                if (GradeStars == null)
                {
                    GradeStars = new List<UISprite>();
                    GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid);
                }
                // The frame sprite name is item_card_ef plus ObjectRarity, so rarity 3 gives
                // item_card_ef3.
                DecoSprite.spriteName = CommonNew.StrBuilder.AppendFormat("item_card_ef{0}", UserItem.ObjectRarity).ToString();
                
                for (int i = 0; i < GradeStars.Count; i++)
                {
                    // Star i shows when ItemRarity exceeds i, so rarity 3 shows stars 0-2 and
                    // hides the rest.
                    GradeStars[i].cachedGameObject.SetActive(UserItem.ItemRarity > i);
                    SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserItem.ItemRarity);
                }

                // For items that are not equipment, CreatureTypeSprite keeps whatever the previous
                // item set.
                if(UserItem.ItemType == Item.ENUM_ITEM_TYPE.EQUIP)
                {
                    Equip equip = UserItem as Equip;

                    if (Creature.IsEqualType(equip.EquipEnableCreatureType))
                    {
                        CreatureTypeSprite.cachedGameObject.SetActive(true);
                        CreatureTypeSprite.spriteName = Creature.getTypeSpriteNameWithType(equip.EquipEnableCreatureType[0]);
                    }
                    else
                    {
                        CreatureTypeSprite.cachedGameObject.SetActive(false);
                    }
                }
                

                // Re-lays out the grid after the star visibility changes.
                GradeGrid.Reposition();
              
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

		CardWidget = GetComponent<UIWidget>();

        GameObject tempObj = Resources.Load("Prefabs/Particle/CardEffect") as GameObject;
        EffectParticleSpread = NGUITools.AddChild(cachedGameObject, tempObj).GetComponent<ParticleControl>();
        
    }

    protected override void onEnter()
    {
        base.onEnter();

        IsOpen = false;
		CoverLightSprite.alpha = 1;
		EffectParticleSpread.Stop();
		// Passes a sorting order one above the card's panel.
		EffectParticleSpread.SetSortingOrder(CardWidget.panel.sortingOrder + 1, 0);
    }

	public void StartCoverEvent(System.Action EndCallback = null)
	{
		_EndCallback = EndCallback;

		Hashtable CircleHash = new Hashtable();

		CircleHash.Add("looptype", iTween.LoopType.none);
		CircleHash.Add("easetype", iTween.EaseType.easeInOutQuart);
		CircleHash.Add("time", 0.8f);
        // The fade waits 0.4 s, then runs for 0.8 s.
        CircleHash.Add("delay", 0.4f);
        CircleHash.Add("onupdatetarget", cachedGameObject);
        CircleHash.Add("onupdate", "onUpdateCoverLight");
        CircleHash.Add("from", 1f);
        CircleHash.Add("to", 0f);

        CircleHash.Add("oncompletetarget", cachedGameObject);
        CircleHash.Add("oncomplete", "onFinishCover");

        iTween.ValueTo(cachedGameObject, CircleHash);
	}

	void onUpdateCoverLight(float value)
	{
		CoverLightSprite.alpha = value;
        
		// The particle starts early in the fade, while alpha is still at or above 0.7. The
		// activeSelf check means it is played only while its GameObject is inactive, so later
		// updates in that range do not replay it.
		if(value >= 0.7f)
		{
			if (!EffectParticleSpread.cachedGameObject.activeSelf)
			{
				EffectParticleSpread.Play();
			}
		}
	}

	void onFinishCover()
	{
		IsOpen = true;
        
        if(_EndCallback != null)
        {
            _EndCallback();
        }
	}

    /// <summary>
    /// Until onFinishCover sets IsOpen, hover events neither show nor hide a tooltip.
    /// </summary>
    void OnTooltip(bool show)
    {
		if(!IsOpen)
		{
			return;
		}

        switch (UserItem.ItemType)
        {
            case Item.ENUM_ITEM_TYPE.EQUIP:
                Equip info = UserItem as Equip;
                if (info == null)
                {
                    return;
                }
                UICamera.IsShowTooltip = show;

                if (show)
                {
                    // The tooltip goes to the card's position in camera-local space, shifted right
                    // by half the sprite width plus 10, so a sprite 200 wide shifts it 110.
                    Vector3 pos = UICamera.mainCamera.transform.InverseTransformPoint(cachedGameObject.transform.position);
                    UISprite Tsprite = cachedGameObject.GetComponent<UISprite>();
                    pos.x += ((Tsprite.width / 2) + 10);
                    Popup_EquipToolTip popup = PopupInstance<Popup_EquipToolTip>.Show();
                    popup.TargetEquip = info;
                    popup.PopupPos = pos;
                }
                else
                {
                    PopupInstance<Popup_EquipToolTip>.Hide();
                }

                break;
        }


    }
}
