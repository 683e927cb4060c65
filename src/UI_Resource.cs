/*
 * On Start, picks the icon for the UISprite on this object from resource_type. The choice is made
 * once, so changing resource_type later has no effect unless Init runs again.
 */
using UnityEngine;

public class UI_Resource : Common_Init
{
    private UISprite ItemIconSprite;
    public ResourceType resource_type;

    public enum ResourceType
    {
        CASH = 0,
        GOLD,
        FREE,
        TICKET
    }

    #region UnityMethod

    private void Start()
    {
        Init();
    }

    #endregion UnityMethod

    #region Public Method

    private void Init ()
    {
        ItemIconSprite = GetComponent<UISprite>();

        // CASH maps to "icon_jew", GOLD to "icon_gold", FREE to "icon_free" and TICKET to
        // "icon_ticket_5". Any other value leaves the sprite name unchanged.
        switch(resource_type)
        {
            case ResourceType.CASH:
                ItemIconSprite.spriteName = "icon_jew";
                break;
            case ResourceType.GOLD:
                ItemIconSprite.spriteName = "icon_gold";
                break;
            case ResourceType.FREE:
                ItemIconSprite.spriteName = "icon_free";
                break;
            case ResourceType.TICKET:
                ItemIconSprite.spriteName = "icon_ticket_5";
                break;
        }
    }

    #endregion Public Method
}
