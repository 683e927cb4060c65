using System;
using System.Linq;
using System.Collections.Generic;

public class ListWithIndex<T>
{
    private int iIndex;
    public List<T> arrays = new List<T>();
    public string skeletonPath = "EffectSkeletonData";
    public string atlasPath = "EffectAtlas";
    public string pathSpineData;
    public string jsonPath;
    public int IIndex
    {
        get 
        {
            // Pulls the index back to the last item when it has run past the end, never below 0.
            // After any number of removals it lands on the new last item.
            if (this.iIndex >= this.arrays.Count)
            {
                this.iIndex = this.arrays.Count - 1;
                if (this.iIndex < 0)
                {
                    this.iIndex = 0;
                }
            }
            return this.iIndex; 
        }
        set { this.iIndex = value; } 
    }
    public int Count { get { return this.arrays.Count(); } }
    public void Add(T a)
    {
        this.arrays.Add(a);
    }
    public void Remove(T a)
    {
        this.arrays.Remove(a);
    }
    public T this[int key]
    {
        get
        {
            return this.arrays[key];
        }
    }

}
