/*
 * Guild lobby cell for battle modes; it tags itself as BATTLEMODE during initialization and passes
 * cell data straight to the base class.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildCell_BattleMode : GuildCellBasic 
{
    
    public enum ENUM_GUILD_BATTLEMODE
    {
        HOLY_PLACE_OCCUPATION,
        GREAT_BATTLE,
        GIANT_BATTLE,
    }
    public List<GuildBattleModeGate> BattleGateList;
    
    protected override void onInit ()
    {
        base.onInit ();
        // Set after base.onInit, so the type is in place once initialization finishes.
        _type = ENUM_GUILDLOBBY_TYPE.BATTLEMODE;
    }
    protected override void onStart ()
    {
        base.onStart ();
    }
    public override void SetCellData (string jsonData = "")
    {
        base.SetCellData (jsonData);
    }

    
    
}
