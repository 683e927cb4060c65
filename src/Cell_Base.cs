/*
 * Base for scroll-list cells: subclasses fill themselves in SetCell, and Owner, which must be set
 * first, resolves an item's index.
 */
using UnityEngine;

public abstract class Cell_Base : Common_Init
{
    [System.NonSerialized]
    public UltimateScrollForPrefab Owner;

    object myData = null;
    public abstract void SetCell(object data);

    public int GetIndexInList(object _data)
    {
        return Owner.GetIndex(_data);
    }
}
