/*
 * Hover tooltip that shows whatever text was last passed to setMessage. Popup_Shop sets the
 * evolution stone hint in its onInit, and before any call the text is null.
 */
using UnityEngine;

public class Popup_ShopToolTip : Common_Init
{
    UIWidget _selfSprite;

    string _tipMsg;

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
            tooltip.setToolTip(_tipMsg);
        }
    }

    public void setMessage(string msg)
    {
        _tipMsg = msg;
    }
}
