/*
 * Shows how many of one evolution stone type the player owns, and refreshes the count each time
 * the object is enabled.
 */
using UnityEngine;

public class Cell_MyBeyondStone : Cell_Base
{
    private UILabel lb;
    public UILabel Lb
    {
        get
        {
            // Looks up the child label on first access and caches it.
            if (lb == null)
                lb = GetComponentInChildren<UILabel>();

            return lb;
        }
        set
        {
            lb = value;
        }
    }
    public Item.ENUM_ITEM_BUY_TYPE ResourceType;
    private int ResourceValue;
    
    public override void SetCell(object data)
    {
        // The data argument is ignored; the count always comes from the player's stone of
        // ResourceType.
        ResourceValue = MonoSingleInstance<AccountManager>.Instance.Player.getEvolutionStone(ResourceType).Value;
        Lb.text = ResourceValue.ToString("#,#");
        // The "#,#" format gives an empty string for 0, so "0" is filled in.
        if (Lb.text.Length == 0) Lb.text = "0";
    }

    void OnEnable()
    {
        SetCell(null);
    }

}
