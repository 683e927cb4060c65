/*
 * Works like the rarity-keyed ticket icon but for a single item pull. It shows the player's amount
 * of that item's resource and hides itself at zero.
 */
using UnityEngine;

public class SummonShopTicketNewIcon_FromItemPull : NewIcon
{
    public LabelWithBgSprite labelTicketAcc;
    Item_Pull mItemPull;

    public enum TicketRarity
    {
        ThreeStar = 0,
        FourStar  = 1,
        FiveStar  = 2,
        End       = 3
    }

    public void InvalidateTicket(Item_Pull _itemPull = null)
    {
        // Passing null reuses the stored item, so the first call must supply one. UpdateNewIcon
        // guards this by returning until an item is stored.
        if ( _itemPull != null )
            mItemPull = _itemPull;

        this.IsNew = true;

        int iValue = MonoSingleInstance<AccountManager>.Instance.Player.getResourceValue( mItemPull.ItemBuyType );

        if ( iValue != 0 )
        {
            labelTicketAcc.SetText( iValue.ToString() );
        }

        this.cachedGameObject.SetActive( iValue != 0 );
    }

    protected override void UpdateNewIcon()
    {
        if ( mItemPull == null )
            return;

        InvalidateTicket();
    }

    protected override void onInit()
    {
        base.onInit();

        // The label is taken from this same GameObject, replacing any reference set in the
        // inspector.
        labelTicketAcc = this.GetComponent<LabelWithBgSprite>();
    }
}
