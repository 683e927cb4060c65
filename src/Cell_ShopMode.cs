/*
 * A shop-mode list cell that keeps the assigned mode as a ShopMode and resets its new-item icon.
 * The exclamation object is hidden for every mode except the costume shop, which leaves it as it
 * is.
 */
using UnityEngine;

public class Cell_ShopMode : Cell_Mode
{
    ShopMode _UserShopMode;
    public ShopMode UserShopMode { get { return _UserShopMode; } }
    public ShopNewicon icon;		// new icon

    public GameObject LmitChaneObj;		//신규상점 느낌표 오브젝트(코스툼 상점)

    public override CommonMode Mode
    {
        get
        {
            return base.Mode;
        }
        set
        {
            base.Mode = value;
            // Expects a ShopMode; the switch below reads its ModeType directly.
            _UserShopMode = Mode as ShopMode;
            
			switch (UserShopMode.ModeType)
			{
			case ShopMode.ENUM_SHOP_MODE_TYPE.COSTUME_SHOP: // 코스툼상점
				{
					icon.CheckType = ShopNewicon.ENUM_SHOP_TYPE.NONE;
				}
				break;

			default:
				{
					LmitChaneObj.SetActive(false);		// 신규상점 느낌표 삭제혀!!.

					icon.CheckType = ShopNewicon.ENUM_SHOP_TYPE.NONE;
				}
				break;
			}
        }
    }

    BoxCollider collinder;
    public BoxCollider Collinder
    {
        get
        {
            // The first read caches the BoxCollider found on this object.
            if (collinder == null)
            {
                collinder = GetComponent<BoxCollider>();
            }
            return collinder;
        }
        set
        {
            if (collinder == null)
            {
                collinder = GetComponent<BoxCollider>();
            }
            collinder = value;
        }
    }
}
