/*
 * Shows a creature's rarity stars together with a level label and a name label, and centers the
 * level label and the star row as one horizontal group. The base setter builds and shows the stars
 * first; this setter then fills in the labels and works out their positions.
 */
using System.Text;
using UnityEngine;

public class CreatureInfo : Cell_CreatureRarity
{
    public UILabel CreatureLevelLabel;
    public UILabel CreatureNameLabel;
    
    public override Creature UserCreature
    {
        get { return base.UserCreature; }
        set
        {
            base.UserCreature = value;

            if (UserCreature != null)
            {
                if (CreatureLevelLabel != null)
                {
                    SingleInstance<GameManager>.Instance.setCreatureLevelLabel(CreatureLevelLabel, UserCreature);
                }

                if (CreatureNameLabel != null)
                {
                    StringBuilder mSb = CommonNew.StrBuilder;

                    CreatureNameLabel.text = UserCreature.mInfo.CharName;
                }

                // Group width is the label width, plus one grid cell per star, plus a 10-unit gap,
                // plus half of how far a star is wider than its cell. Example with label 60, cell
                // 20, rarity 3 and star 24: 60+60+10+2 = 132, so the group starts at -66. The
                // label is then centered at -36, and the grid at 4+30 = 34.
                float mPosX = 0;
                mPosX += CreatureLevelLabel.width;
                mPosX += GradeGrid.cellWidth * UserCreature.CharRarity;
                mPosX += 10;
                mPosX += (GradeStars[0].width - GradeGrid.cellWidth) / 2;

                mPosX = 0 - (mPosX / 2);

                // The label is moved only along x; it keeps its current y.
                CreatureLevelLabel.cachedTransform.localPosition = new Vector3(mPosX + (CreatureLevelLabel.width / 2), CreatureLevelLabel.cachedTransform.localPosition.y, 0);

                mPosX += CreatureLevelLabel.width + 10;

                // The grid's center is half a row of stars past the start of the row.
                GradeGrid.cachedTransform.localPosition = new Vector3(mPosX + (GradeGrid.cellWidth * UserCreature.CharRarity / 2), GradeGrid.cachedTransform.localPosition.y, 0);
                
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // Sets the scale to 1 after the base onInit, whatever value was set before.
        GradeScale = 1f;
    }
}
