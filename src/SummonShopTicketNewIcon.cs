/*
 * Shows the total amount the player holds of up to three ticket kinds, one per rarity. SetTicket
 * registers or replaces the item for a rarity and recomputes the total. The icon hides itself
 * while the total is zero, and count exposes the last total.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonShopTicketNewIcon : NewIcon
{
    public enum TicketRarity
    {
        ThreeStar = 0,
        FourStar  = 1,
        FiveStar  = 2,
        End       = 3
    }

    public LabelWithBgSprite labelTicketAcc;
    private int _iAcc = 0;
    public int count { get { return _iAcc; } }

    Dictionary<TicketRarity, Item_Pull> dicItemPull = new Dictionary<TicketRarity, Item_Pull>();
    public void SetTicket(TicketRarity iRarity, Item_Pull _itemPull)
    {
        if (!dicItemPull.ContainsKey(iRarity))
        {
            dicItemPull.Add(iRarity, _itemPull);
        }
        else
        {
            dicItemPull[iRarity] = _itemPull;
        }

        InvalidateTicket();
    }

    private void InvalidateTicket()
    {
        this.IsNew = true;

        int iValue = 0;

        // End is only the loop bound, and rarities never registered are skipped. Example:
        // three-star holding 2 and five-star holding 1, with no four-star, gives 3.
        for ( var item = TicketRarity.ThreeStar; item < TicketRarity.End; item++ )
        {
            if ( dicItemPull.ContainsKey( item ) )
                iValue += MonoSingleInstance<AccountManager>.Instance.Player.getResourceValue( dicItemPull[item].ItemBuyType );
        }

        // On zero the label keeps its previous text, but the object is hidden just below.
        if ( iValue != 0 )
        {
            labelTicketAcc.SetText( iValue.ToString() );
        }

        this.cachedGameObject.SetActive( iValue != 0 );
        _iAcc = iValue;
    }

    protected override void UpdateNewIcon()
    {
        InvalidateTicket();
    }
}
