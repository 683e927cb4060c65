/*
 * Shows a creature's battle illustration on the sprite on this object. A null creature blanks the
 * sprite name. Otherwise the name saved in Awake is restored and the atlas is loaded from the
 * asset bundle named by the creature.
 */
using UnityEngine;
using PublicInterface;

public class Cell_UIIllust : Cell_Base {

	UISprite IllustSprite;

	string originName;

	void Awake()
	{
		IllustSprite = GetComponent<UISprite>();
		originName = IllustSprite.spriteName;
	}

	public void SetCreature(Creature UserChar)
    {
        if (UserChar == null)
        {
            IllustSprite.spriteName = string.Empty;
            return;
        }
		// Restores the name saved in Awake, because an earlier null call may have cleared it.
		IllustSprite.spriteName = originName;

		string battleAtlas = UserChar.IllustBattleAtlas;
		
		IllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>
			(battleAtlas, battleAtlas, true,false);
	}

	public override void SetCell (object data)
	{

	}


}
