/*
 * Tracks whether the special shop is enabled. setJsonData sets it true only for the value 1 and
 * leaves it unchanged when that key's node is null.
 */
using UnityEngine;
using SimpleJSON;

public class SpecialShop
{
    public SpecialShop()
    {
        IsEnable = false;
    }

    public bool IsEnable { get; private set; }

    public void setJsonData(JSONNode data)
    {
        JSONNode IsEnableData = data["special_shop_enable"];
        if (IsEnableData != null)
        {
            IsEnable = IsEnableData.AsInt == 1;
        }
    }
}
