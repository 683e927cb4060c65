/*
 * Shows a creature's rarity as a row of star sprites with two chain markers, and makes the cell a
 * pressable button. onInit makes sure a button and a box collider exist and gives the star scale a
 * default. The UserCreature setter builds the star list from GradeGrid on the first assignment,
 * shows one star per rarity point, lays the grid out again and toggles the chain and area-chain
 * sprites. Subclasses override the setter and call this one first, so the stars exist before they
 * place labels around them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell_CreatureRarity : Cell_Creature
{
    /// <summary>
    /// Built on the first UserCreature assignment by GameManager.InitRarityGrid and null before
    /// that, so code that reads it must run after base.UserCreature has been set.
    /// </summary>
    protected List<UISprite> GradeStars;
    public UIGrid GradeGrid;
    public UISprite ChainSprite;
    public UISprite AreaChainSprite;
    public UIButton button;

    protected BoxCollider _collider;

    #region declare properties
    /// <summary>
    /// Extra depth added to each star on top of its parent widget's depth.
    /// </summary>
    public int AddGradeDepth { get; set; }
    /// <summary>
    /// Passed to InitRarityGrid when the stars are built; onInit turns an unset value of 0 into 1.
    /// </summary>
    public float GradeScale { get; set; }
    public ENUM_TEAM_TYPE TeamType { get; set; }
    /// <summary>
    /// When true, the area-chain marker stays hidden whatever the creature is.
    /// </summary>
    public bool IsLastCell { get; set; }
    #endregion
    public override Creature UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
            base.UserCreature = value;

            UIWidget mWidget;

            int mIndex;
            if (GradeStars == null)
            {
                // Stars are layered relative to the nearest UIWidget above the grid. For a parent
                // at depth 10 and AddGradeDepth 2, each star gets depth 13.
                mWidget = NGUITools.FindInParents<UIWidget>(GradeGrid.cachedGameObject);
                GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid, GradeScale);
                for (mIndex = 0; mIndex < GradeStars.Count; mIndex++)
                {
                    GradeStars[mIndex].depth = mWidget.depth + 1 + AddGradeDepth;
                }
            }

            bool mIsChain = false;
            bool mIsAreaChain = false;
            if (UserCreature != null)
            {
                for (int i = 0; i < GradeStars.Count; i++)
                {
                    // Star i is shown when the rarity is greater than i, so rarity 3 lights stars
                    // 0 to 2 and hides the rest. Every visible star gets the same rarity-based
                    // look from ChangeStar.
                    if (this.UserCreature.CharRarity > i)
                    {
                        GradeStars[i].cachedGameObject.SetActive(true);
                        SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserCreature.CharRarity);
                    }
                    else {
                        GradeStars[i].cachedGameObject.SetActive(false);
                    }
                }
                // The grid is laid out after the toggling so its positions match the stars that
                // are now active.
                GradeGrid.Reposition();

                // Chain is true when either of the two passive combination skill types forms a
                // chain. The null checks repeat the enclosing guard.
                mIsChain = UserCreature != null ? this.UserCreature.IsChain(Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1) || this.UserCreature.IsChain(Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2) : false;
                mIsAreaChain = UserCreature != null ? !IsLastCell && this.UserCreature.IsAreaChain(TeamType) : false;
            }
            else
            { 
                // With no creature, every star is hidden and both flags stay false, so both
                // markers below are hidden too.
                for (int i = 0; i < GradeStars.Count; i++)
                {
                    GradeStars[i].cachedGameObject.SetActive(false);
                }
            }

            // Both marker sprites are optional and are skipped when unassigned.
            if (ChainSprite != null)
            {
                ChainSprite.cachedGameObject.SetActive(mIsChain);
            }

            if (AreaChainSprite != null)
            {
                AreaChainSprite.cachedGameObject.SetActive(mIsAreaChain);
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        if (GradeScale == 0)
            GradeScale = 1f;

        if (button == null)
        {
            button = NGUITools.AddMissingComponent<UIButton>(cachedGameObject);
        }

        // Tints the cell grey while pressed. The BoxCollider is what lets the NGUI button receive
        // touches.
        button.pressed = new Color32(100, 100, 100, 255);
        _collider = NGUITools.AddMissingComponent<BoxCollider>(cachedGameObject);
    }

    /// <summary>
    /// Switches the button and its collider together. It depends on onInit having created
    /// _collider.
    /// </summary>
    public void ActiveButton(bool data)
    {
        button.enabled = data;
        _collider.enabled = data;
    }

    public virtual void TeamChangeEvent(bool data)
    {

    }

    public virtual void TeamChangeAnimation(bool data)
    {

    }
}
