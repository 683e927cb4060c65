/// <summary>
/// Exposes a shop item's Item, its limit flag, the limit amount and the current amount.
/// </summary>
public interface ShopItemInterface
{
	Item UserItem { get; }
	bool ProductIsLimit { get; }
	int ProductLimitAmount { get; }
	int ProductNowAmount { get; }
}
