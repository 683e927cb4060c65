/*
 * A creature thumbnail cell for stage screens. Setting UserCreature passes through to the base,
 * then draws the thumbnail on this object's own sprite and, when one is present, the attribute
 * icon. IsBoss enlarges the cell. onInit caches the sprites, disables the button and sets the
 * grade scale.
 */
using UnityEngine;

public class Cell_StageMonster : Cell_CreatureRarity
{
    UISprite[] Sprites;
    UISprite ThumSprite;

    public UISprite CreatureAttributeSprite;

    private bool _IsBoss;

    public override Creature UserCreature
    {
        get
        {
            return base.UserCreature;
        }

        set
        {
            // The base setter runs first, so the UserCreature read below is already the new value.
            base.UserCreature = value;
            if (UserCreature != null)
            {
                SingleInstance<GameManager>.Instance.setStageThumImage(ThumSprite, this.UserCreature,false);
                if(CreatureAttributeSprite != null)
                    CreatureAttributeSprite.spriteName = Creature.getAttributeSpriteName(UserCreature);
            }
        }
    }

    public bool IsBoss
    {
        get { return _IsBoss; }
        set
        {
            _IsBoss = value;
            // Boss cells scale to 1.2 on all axes; other cells reset to 1.
            if (IsBoss)
                this.cachedTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            else
                this.cachedTransform.localScale = Vector3.one;
        }
    }

    public int Width
    {
        get { return ThumSprite.width; }
    }
    public int Height
    {
        get { return ThumSprite.height; }
    }

    protected override void onInit()
    {
        base.onInit();
        Sprites = this.cachedGameObject.GetComponentsInChildren<UISprite>(true);
        ThumSprite = this.cachedGameObject.GetComponent<UISprite>();
        ActiveButton(false);
        GradeScale = 1.3f;
    }
}
