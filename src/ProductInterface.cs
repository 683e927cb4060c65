/// <summary>
/// Lists what a product shows and does: buy currency, price and its text, name, free and limit
/// flags, sell details, payment key, shop number, a tag per action and a lock check.
/// </summary>
public interface ProductInterface
{
	Item.ENUM_ITEM_BUY_TYPE ProductBuyType { get; }
	float ProductBuyPrice { get; }
	string ProductBuyPriceString { get; }
	string ProductName { get; }
	bool ProductIsBuyFree { get; }
	bool ProductIsLimit { get; }
	string ProductTypeString { get; }
	string ProductSellMessage { get; }
	int ProductSellPrice { get; }
	int ProductPayKey { get; }
	int ShopNo { get; }
	int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type);
	bool IsProductLock(bool IsMessage = true);
}
