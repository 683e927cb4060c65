/*
 * Stores a cell's Creature behind a virtual property that derived cells may override.
 */
using UnityEngine;

public class Cell_Creature :  Common_Init
{
    private Creature _UserCreature;
    public virtual Creature UserCreature 
    {   get { return _UserCreature;}
        set { _UserCreature = value; }
    }
}
