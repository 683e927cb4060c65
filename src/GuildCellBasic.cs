/*
 * Base cell for guild lobby entries: subclasses set their type during onInit, and SetCellData
 * stores the raw JSON string it is given.
 */
using UnityEngine;

public class GuildCellBasic : Common_Init
{
    protected ENUM_GUILDLOBBY_TYPE _type;
    public ENUM_GUILDLOBBY_TYPE Type{ get{ return _type;} }
    public virtual void SetCellData( string jsonData ="")
    {
        _jsonData = jsonData;
    }
    protected override void onInit ()
    {
        base.onInit ();
    }
    protected override void onStart ()
    {
        base.onStart ();
    }
    private string _jsonData;
}
