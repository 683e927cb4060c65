/// <summary>
/// Exposes a stamina cost as a CommonPrice.
/// </summary>
public interface IStaminaInfo
{
	CommonPrice Stamina { get; }
}
