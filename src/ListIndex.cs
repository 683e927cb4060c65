/*
 * Wraps a List with a current index that is clamped to the list when read; Current(a) moves that
 * index to a given element.
 */
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// 재화 및 정보를 리스트를 가짐 + 현재 인덱스 
/// </summary>
public class ListIndex<T> where T : class
{
    private int iIndex;

    public int IIndex
    {
        get
        {
            // Reading clamps only downwards: with 3 items a stored 5 reads as 2, and an empty list
            // gives -1.
            if (iIndex >= arrays.Count)
            {
                iIndex = arrays.Count - 1;
            }
            return iIndex;
        }
        set
        {
            iIndex = value;
        }
    }

    public List<T> arrays = new List<T>();

    public int Count
    {
        get
        {
            return arrays.Count();
        }
    }

    public void Add(T a)
    {
        arrays.Add(a);
    }
    /// <summary>
    /// 삭제처리는 특별한 경우만 사용. 보통 리스트는 증가시키기만 한다.
    /// </summary>
    public void Remove(T a)
    {
        arrays.Remove(a);
    }

    public T this[int key]
    {
        get
        {
            return arrays[key];
        }
    }

    /// <summary>
    /// Returns -1 when the element is not in the list.
    /// </summary>
    internal int IndexOf(T userChar)
    {
        if (arrays == null)
            return 0;

        return arrays.IndexOf(userChar);
    }

    public T Current()
    {
        return arrays[IIndex];
    }

    public T Current(T a)
    {
        // Looks the index up again only when it is -1 or points at a different element.
        if (IIndex == -1 || arrays[IIndex] != a)
            IIndex = IndexOf(a);
        return arrays[IIndex];
    }

    internal void ResetIndex(T _UserCreature)
    {
        IIndex = IndexOf(_UserCreature);
    }

}
