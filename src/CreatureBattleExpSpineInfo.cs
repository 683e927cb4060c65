/*
 * Shows a creature's rarity stars, level label and Spine character model; ExpCharacter uses it in
 * the post-battle experience view. The UserCreature setter creates the Spine object on first use
 * and afterwards only swaps its skin, and it skips that work when the same creature is assigned
 * again. setLevel lets the caller show a level other than the creature's current one.
 */
using UnityEngine;

public class CreatureBattleExpSpineInfo : Cell_CreatureRarity
{
    public UILabel CreatureLevelLabel;

    private GameObject CreatureSpineObj;
    public SkeletonAnimation Spine;
    public override Creature UserCreature
    {
        get { return base.UserCreature; }
        set
        {
            bool mIsSkinUpdea = true;
            // Compared before the base setter runs, because after it UserCreature already equals
            // value.
            if (this.UserCreature == value) {
                mIsSkinUpdea = false;
            }

            base.UserCreature = value;

            if (base.UserCreature != null)
            {
                SingleInstance<GameManager>.Instance.setCreatureLevelLabel(CreatureLevelLabel, UserCreature);

                if (mIsSkinUpdea)
                {
                    if (CreatureSpineObj == null)
                    {
                        CreatureSpineObj = SingleInstance<PopupManager>.Instance.addSpine(UserCreature, cachedGameObject);

                        Transform objTrans = CreatureSpineObj.transform;
                        Spine = CreatureSpineObj.GetComponent<SkeletonAnimation>();

                        // Shrinks the model to 90%; ExpCharacter later replaces this scale with a
                        // mirrored one.
                        objTrans.localScale = new Vector3(0.9f, 0.9f, 1);
                    }
                    else
                    {
                        SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(Spine, UserCreature);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overrides the level text set from the creature, so a caller can show intermediate levels
    /// while an animation runs.
    /// </summary>
    public void setLevel(int level, bool isLimitBreak = false)
    {
        if (CreatureLevelLabel != null)
        {
            SingleInstance<GameManager>.Instance.setCreatureLevelLabel(CreatureLevelLabel, level, isLimitBreak);
        }
    }
}
