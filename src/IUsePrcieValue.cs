/// <summary>
/// Supplies an integer price; Popup_AdventDungeonResult returns its coin reward.
/// </summary>
public interface IUsePrcieValue
{
	int getPriceValue();
}
