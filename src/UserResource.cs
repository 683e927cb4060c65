/*
 * Shows the player's amount of one resource plus ResourceGapValue, formatted with digit grouping.
 * It also exposes the background sprite's size and a switch for the button collider.
 */
using UnityEngine;

public class UserResource : Common_Cached
{
	public Item.ENUM_ITEM_BUY_TYPE ResourceType;
	public UILabel ValueLabel;
	public UISprite BgSprite;
	public BoxCollider ButtonCollider;

	// Set by a popup to preview a pending spend.
	[HideInInspector]
	public int ResourceGapValue;

	public Vector2 ResourceSize
	{
		get { return new Vector2(BgSprite.width, BgSprite.height); }
	}

	public void EnableCollider(bool IsEnable)
	{
		ButtonCollider.enabled = IsEnable;
	}

	public void UpdateResource()
	{
		// For example, 1000 with a gap of -300 shows 700; "N0" writes 12345 as "12,345" under a
		// culture that uses comma grouping.
		int Value = MonoSingleInstance<AccountManager>.Instance.Player.getResourceValue(ResourceType) + ResourceGapValue;
		ValueLabel.text = Value.ToString("N0");
	}
}
