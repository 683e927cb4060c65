/*
 * Shows the localized shop payment-event text in an info tooltip when NGUI sends OnTooltip to this
 * widget; the sprite found at init anchors the tooltip.
 */
using UnityEngine;

public class Cell_ShopItemEvent : Common_Init
{

    UIWidget _selfSprite;

    protected override void onInit()
    {
        base.onInit();

        _selfSprite = GetComponent<UISprite>();
    }

    void OnTooltip(bool data)
    {
        Popup_InfoTooltip tooltip = Tooltip<Popup_InfoTooltip>.Show(data, _selfSprite);
        if (tooltip != null)
        {
            tooltip.setToolTip(SingleInstance<StringManager>.Instance.getString("ShopPaymentEvent"));
        }
    }
}
