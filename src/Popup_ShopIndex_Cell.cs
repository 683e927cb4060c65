/// <summary>
/// Adds no members or behavior of its own beyond Common_Init.
/// </summary>
public class Popup_ShopIndex_Cell : Common_Init
{
}
