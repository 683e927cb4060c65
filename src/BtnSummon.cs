/*
 * Fills a summon button from the Item_Pull assigned to UserPull, setting its title, icon, price or
 * free label, and a background chosen by pull type.
 */
using UnityEngine;

public class BtnSummon : Common_Init
{
	public UISprite ItemIconSprite;
	public UILabel TitleLabel;
	public UISprite BgSprite;
	public CommonPrice price;
	private UIButton button;

	private Item_Pull _UserPull;
	public Item_Pull UserPull{
		get{
			return _UserPull;
		}
		set{
			_UserPull = value;

			if(UserPull != null)
			{
				TitleLabel.text = UserPull.ItemName;

				ItemIconSprite.spriteName = UserPull.ItemImage;

				// The free label is used only when both ProductIsBuyFree and IsFreeSummon are
				// true; otherwise the price is shown for a quantity of 1.
				if(UserPull.ProductIsBuyFree && UserPull.IsFreeSummon)
				{
					price.setFreeLabel(SingleInstance<StringManager>.Instance.getString("Free"));
				}
				else
				{
					price.setPrice(UserPull, 1);
				}

				// Item types other than these two pull types leave the background sprite as it
				// was.
				switch(UserPull.ItemType)
				{
				case Item.ENUM_ITEM_TYPE.CREATURE_PULL :
					BgSprite.spriteName = "list_bg1";
					break;
				case Item.ENUM_ITEM_TYPE.EQUIP_PULL :
					BgSprite.spriteName = "list_bg2";
					break;
				}
			}
		}
	}
}
