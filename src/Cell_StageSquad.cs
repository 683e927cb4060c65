/*
 * A squad slot cell using a plus icon background and grade depth 20.
 */
using UnityEngine;

public class Cell_StageSquad : Cell_CreatureDefailtInfo
{
    protected override void onInit()
    {
        base.onInit();
        BgInSpriteName = "add_plus_icon";
        AddGradeDepth = 20;
    }
}
