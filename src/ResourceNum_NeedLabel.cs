/*
 * Keeps the sibling CommonPrice showing the player's current amount of one resource type: once at
 * Start, then again each time the resource callback fires.
 */
using UnityEngine;

public class ResourceNum_NeedLabel : ResourceCallbackClass
{
	public Item.ENUM_ITEM_BUY_TYPE type;
	[HideInInspector]
	public CommonPrice Price;
	
	void Start()
	{
		Price = gameObject.GetComponent<CommonPrice>();
		Price.setPrice((float)MonoSingleInstance<AccountManager>.Instance.Player.getResourceValue(type), type, false);
	}

	protected override void CallbackResource()
	{
		Price.setPrice((float)MonoSingleInstance<AccountManager>.Instance.Player.getResourceValue(type), type, false);
	}
}
