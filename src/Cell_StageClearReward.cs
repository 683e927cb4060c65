/*
 * A reward cell that adds a clear marker, driven by ClearObj's active state, and turns equip-type
 * display on at init.
 */
using UnityEngine;

public class Cell_StageClearReward : Cell_ItemDefaultInfo
{
    public GameObject ClearObj = null;
    public bool IsClear { get { return ClearObj.activeSelf; } set { ClearObj.SetActive(value); } }

    protected override void onInit()
    {
        base.onInit();

        IsEnableEquipType = true;
    }
}
