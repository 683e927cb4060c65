/*
 * Fills a shop entry from an Item_ShopResource: name, image, price, event icon and bonus text. It
 * then sets a purchase limit from client data and the player's buy count. RemainCount holds how
 * many can still be bought, or -1 when the item has no limit; assigning null changes nothing.
 */
using UnityEngine;

public class Cell_ShopItem : Common_Init
{

    public UISprite ItemSprite;
	public UILabel ItemNameLabel;
	public UILabel ItemBonusCountLabel;
	public CommonPrice PriceLabel;

    public UISprite PaymentEventSprite;

    public int RemainCount { get; private set; }
    [SerializeField] private UISprite EventIcon;

    [SerializeField]
    private GameObject LimitCountContainer;
    [SerializeField]
    private UILabel remainCountLabel;
    [SerializeField]
    private GameObject notEnableBuyObj;

    public UIButton Button { get { return _Button; } }
	UIButton _Button;
    protected override void onInit()
	{
        base.onInit();
		_Button = GetComponent<UIButton> ();
    }

	Item_ShopResource _UserItem;
	public Item_ShopResource UserItem{
		get {
			return _UserItem;
		}
		set {
			_UserItem = value;
			if (_UserItem != null) {
				ItemNameLabel.text = UserItem.ItemOriginName;
				ItemSprite.spriteName = UserItem.ItemImage;
                SingleInstance<GameManager>.Instance.setSpriteOriginSize(ItemSprite, 1f);
                
					PriceLabel.setPrice (UserItem);
                EventIcon.cachedGameObject.SetActive(UserItem.IsEnableEvent);
                    
					if (UserItem.BonusCount > 0) {
						ItemBonusCountLabel.cachedGameObject.SetActive (true);
						// Cash items show both the base and bonus counts in the localized tip,
						// while other items show only the bonus.
						if (_UserItem.ItemType == Item.ENUM_ITEM_TYPE.SHOP_CASH) {
							ItemBonusCountLabel.text = CommonNew.StrBuilder.AppendFormat (
								SingleInstance<StringManager>.Instance.getString ("ShopItemCashBonusCountTip"),
								UserItem.BaseCount, UserItem.BonusCount
							).ToString();
						} else {
							ItemBonusCountLabel.text = CommonNew.StrBuilder.AppendFormat (
								SingleInstance<StringManager>.Instance.getString ("ShopItemBonusCountTip"),
								UserItem.BonusCount
							).ToString();
						}

					} else {
						ItemBonusCountLabel.cachedGameObject.SetActive (false);
					}

                // Both limit widgets are hidden first, so a cell reused for an unlimited item does
                // not keep the previous item's counter.
                LimitCountContainer.SetActive(false);
                notEnableBuyObj.SetActive(false);

                var hasMaxCount = SingleInstance<ClientDataManager>.Instance.getCurrencyShopItemLimitCount(_UserItem.ItemNo);
                // A negative limit means unlimited. Example: a limit of 5 with 2 bought shows 3/5
                // in the second color. With 7 bought the count clamps to 0, uses the first color
                // and shows the not-buyable object. A limit of 0 shows 0/0 and blocks buying.
                if (hasMaxCount >= 0)
                {
                    LimitCountContainer.SetActive(true);
                    var alreadyCount = MonoSingleInstance<AccountManager>.Instance.Player.getUserCurrencyShopBuyCount(_UserItem.ItemNo);
                    var remainCount = Mathf.Max(hasMaxCount - alreadyCount, 0);
                    var countColor = (remainCount <= 0) ? "[FD2942FF]" : "[FCEA01FF]";

                    remainCountLabel.text = CommonNew.StrBuilder
                        .AppendFormat("{0}{1}[-]/{2}", countColor, remainCount, hasMaxCount).ToString();

                    notEnableBuyObj.SetActive(remainCount == 0);

                    RemainCount = remainCount;
                }
                else
                {
                    RemainCount = -1;
                }
            }
        }
	}


}
