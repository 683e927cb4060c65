/// <summary>
/// Exposes a single integer, MinRarity.
/// </summary>
public interface SummonRarityInterface
{
	int MinRarity { get; }
}
