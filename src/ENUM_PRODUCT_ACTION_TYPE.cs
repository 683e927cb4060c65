/// <summary>
/// What a ProductTag is asked for: buying, selling, strengthening or showing the product.
/// </summary>
public enum ENUM_PRODUCT_ACTION_TYPE
{
	BUY,
	SELL,
	STRENGTHEN,
	UIDISPLAY
}
