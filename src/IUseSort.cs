/// <summary>
/// Supplies an array of SortTab.SortData through GetSortTaps.
/// </summary>
public interface IUseSort
{
	SortTab.SortData[] GetSortTaps();
}
