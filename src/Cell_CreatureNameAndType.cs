/*
 * Extends the creature info cell so that assigning UserCreature also writes its name and type
 * sprite, plus the attribute sprite when that widget is wired. Assigning null leaves the previous
 * name and sprites on screen.
 */
using UnityEngine;

public class Cell_CreatureNameAndType : Cell_CreatureDefailtInfo
{
    public UILabel CreatureNameLabel;
    public UISprite CreatureType;
    public UISprite CreatureAttribute;

    public override Creature UserCreature
    {
        get { return base.UserCreature; }
        set
        {
            base.UserCreature = value;
            if (UserCreature != null)
            {
                CreatureNameLabel.text = UserCreature.mInfo.CharName;
                CreatureType.spriteName = Creature.getTypeSpriteName(UserCreature);

                if (CreatureAttribute != null)
                    CreatureAttribute.spriteName = Creature.getAttributeSpriteName(UserCreature);
            }

        }
    }

}
