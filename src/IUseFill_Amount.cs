/// <summary>
/// Supplies a single float value through GetAmount.
/// </summary>
public interface IUseFill_Amount
{
	float GetAmount();
}
