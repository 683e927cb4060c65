/*
 * Keeps one toggle selector per group number and moves a group's selector under a new parent on
 * request.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectorMgr : MonoSingleInstance<SelectorMgr> {
    private Dictionary<int, ToggleSelector> selectorDic = new Dictionary<int, ToggleSelector>();
    /// <summary>
    /// Selector 교체
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="tr"></param>
    public void ChangeSelector(int iKey, Transform tr) 
    {
        if (selectorDic.ContainsKey(iKey))
        {
            // Unknown groups are ignored; the selector is reparented and set to the new parent's
            // local origin.
            selectorDic[iKey].cachedTransform.parent = tr;
            selectorDic[iKey].cachedTransform.localPosition = new Vector3(0, 0, 0);
        }

    }

    // Toggle Select Mgr

    public void ResisterSelector(ToggleSelector ts)
    {

        // A second selector for the same group throws, since Dictionary.Add rejects duplicate
        // keys.
        selectorDic.Add(ts.iGroup, ts);
    }
    public void UnResisterSelector(ToggleSelector ts)
    {
        if (selectorDic.ContainsKey(ts.iGroup))
        {
            selectorDic.Remove(ts.iGroup);
        }

    }



}
