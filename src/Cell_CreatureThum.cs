/*
 * Draws a creature thumbnail cell. Assigning UserCreature shows and fills the thumbnail,
 * attribute, type and level widgets, or hides them all when the value is null. In both cases it
 * applies the rarity box to the cell's own background sprite and copies that sprite into the
 * button's normal state.
 */
using UnityEngine;

public class Cell_CreatureThum : Cell_CreatureRarity
{
    UISprite BgSprite;
	public UISprite ThumSprite;
	public UISprite AttributeSprite;
	public UISprite TypeSprite;
	public UILabel LevelLabel;
    public UILabel UpgradeLabel;
	Vector3 LevelLabelOriginPos;

    public override Creature UserCreature
    {
		get { return base.UserCreature; }
		set {
			base.UserCreature = value;
            if (UserCreature != null)
            { 
                ThumSprite.cachedGameObject.SetActive(true);
                AttributeSprite.cachedGameObject.SetActive(true);
                TypeSprite.cachedGameObject.SetActive(true);
                LevelLabel.cachedGameObject.SetActive(true);
                UpgradeLabel.cachedGameObject.SetActive(true);
				SingleInstance<GameManager>.Instance.setThumImage(ThumSprite, UserCreature, false);
                AttributeSprite.spriteName = Creature.getAttributeSpriteName(UserCreature);
                TypeSprite.spriteName = Creature.getTypeSpriteName(UserCreature);
                SingleInstance<GameManager>.Instance.setCreatureLevelLabel(LevelLabel, UserCreature);

				// Centers the level label horizontally around x = 0 using integer division, and
				// keeps the y and z captured in onInit, so onInit must run first; a width of 41
				// gives x = -20.
				LevelLabel.cachedTransform.localPosition = new Vector3( -LevelLabel.width/2, LevelLabelOriginPos.y, LevelLabelOriginPos.z );

                // The upgrade label ends up hidden in both branches.
                UpgradeLabel.cachedGameObject.SetActive(false);
            }
            else
            {
                ThumSprite.cachedGameObject.SetActive(false);
                AttributeSprite.cachedGameObject.SetActive(false);
                TypeSprite.cachedGameObject.SetActive(false);
                LevelLabel.cachedGameObject.SetActive(false);
                UpgradeLabel.cachedGameObject.SetActive(false);
            }

            SingleInstance<GameManager>.Instance.setRarityBox(BgSprite, UserCreature);
            button.normalSprite = BgSprite.spriteName;
        }
	}

    protected override void onInit()
    {
        base.onInit();

		BgSprite = GetComponent<UISprite> ();
		AddGradeDepth = 20;
		GradeScale = 0.7f;
		LevelLabelOriginPos = LevelLabel.cachedTransform.localPosition;
    }

}
