/*
 * Keeps the current costume discounts keyed by costume number, refilled from the discount_costume
 * section of a JSON payload and queried one costume at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Ctrl_DiscountCreatureCostume{
    private Dictionary<int, DiscountCreatureCostume> DiscountDic;
    public Ctrl_DiscountCreatureCostume()
    {
        DiscountDic = new Dictionary<int, DiscountCreatureCostume>();
    }

    /// <summary>
    /// When discount_costume is absent the old entries stay; when present they are all replaced,
    /// and for a repeated costume number only the first entry is kept.
    /// </summary>
    public void setJsonData(JSONNode data)
    {
        var dcd = data["discount_costume"];
        if(dcd != null)
        {
            DiscountDic.Clear();
            for(int i = 0; i < dcd.Count; ++i)
            {
                DiscountCreatureCostume dc = new DiscountCreatureCostume(dcd[i]);
                if(!DiscountDic.ContainsKey(dc.CostumeNo))
                {
                    DiscountDic.Add(dc.CostumeNo, dc);
                }
            }
        }
    }
    /// <summary>
    /// Returns null when the costume number has no entry.
    /// </summary>
    public DiscountCreatureCostume getDiscount(int CostumeNo)
    {
        if(DiscountDic.ContainsKey(CostumeNo))
        {
            return DiscountDic[CostumeNo];
        }
        return null;
    }
}
