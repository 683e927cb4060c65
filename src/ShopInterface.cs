/// <summary>
/// Exposes a single member: the shop number.
/// </summary>
public interface ShopInterface
{
	int ShopNo { get; }
}
