/// <summary>
/// Supplies a list and a last-index callback for an UltimateScrollForPrefab.
/// </summary>
public interface IUseUltimateList
{
	System.Collections.IList List { get; }
	UltimateScrollForPrefab.LastIndexCallback LastIndexCallback { get; }
}
