/*
 * Shows a creature thumbnail. Setting UserCreature draws the portrait, hides the grade sprites
 * above the creature's rarity, repositions the grid, and sets the rarity background frame.
 */
using UnityEngine;

public class Creature_Thum : Common_Init
{
    public UISprite     ThumSprite;
    public UIGrid       GradeGrid;

	UISprite			BgSprite;

	UISprite[]			GradeSprites;
	Creature _UserCreature;

	protected override void onInit()
	{
		base.onInit();

		BgSprite = GetComponent<UISprite>();
		
		// Requires GradeGrid to be assigned; inactive grade sprites are included.
		GradeSprites = GradeGrid.GetComponentsInChildren<UISprite>(true);
	}

	public Creature UserCreature
	{
		get { return _UserCreature; }
		set
		{
			_UserCreature = value;
			if( UserCreature != null )
			{
				if( ( ThumSprite != null ) )
					SingleInstance<GameManager>.Instance.setThumImage( ThumSprite, UserCreature, false );

				for( int i = 0; i < GradeSprites.Length; i++ )
				{
					// Sprites at an index of CharRarity or higher are hidden, so rarity 3 keeps
					// indices 0 to 2.
					if( UserCreature.CharRarity <= i )
					{
						GradeSprites[i].cachedGameObject.SetActive( false );
					}
				}

				GradeGrid.Reposition();
			}

			// This call also runs when the creature is null.
			SingleInstance<GameManager>.Instance.setRarityBox( BgSprite, UserCreature );
		}
	}
}
