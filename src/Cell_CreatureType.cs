/*
 * Shows a tooltip naming the role of a creature's type when the type icon is hovered or pressed,
 * and lets callers switch that tooltip on and off.
 */
using UnityEngine;

public class Cell_CreatureType : Common_Init
{
    private UIWidget Container;
    private UIButton Button;

    /// <summary>
    /// Stored as the button's enabled state, so turning tooltips off also disables the button; it
    /// needs onInit to have fetched the button first.
    /// </summary>
    public bool IsShowTooltip
    {
        get
        {
            return Button.isEnabled;
        }

        set
        {
            Button.isEnabled = value;
        }
    }

    public Creature UserCreature { get; set; }

    protected override void onInit()
    {
        base.onInit();

        Container = GetComponent<UIWidget>();
        Button = GetComponent<UIButton>();

        IsShowTooltip = true;
    }

    /// <summary>
    /// Called by NGUI's tooltip message with show true on enter and false on leave; it does nothing
    /// until UserCreature is set.
    /// </summary>
    void OnTooltip(bool show)
    {
        if (UserCreature == null)
            return;

        // Melee and ranged dealers share one text, buffers and debuffers share another; any other
        // type leaves the text null.
        string tipStr = null;
        switch (UserCreature.mInfo.CharType)
        {
            case ENUM_CREATURE_TYPE.TANKER:
                tipStr = SingleInstance<StringManager>.Instance.getString("CreatureTypeTooltipTanker");
                break;

            case ENUM_CREATURE_TYPE.MILLE_DEALER:
            case ENUM_CREATURE_TYPE.RANGE_DEALER:
                tipStr = SingleInstance<StringManager>.Instance.getString("CreatureTypeTooltipDealer");
                break;

            case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
            case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                tipStr = SingleInstance<StringManager>.Instance.getString("CreatureTypeTooltipSupporter");
                break;
        }

        // Show can return null, so the text is set only when a tooltip instance exists.
        Popup_InfoTooltip Tooltip = Tooltip<Popup_InfoTooltip>.Show(show, Container);
        if (Tooltip != null)
            Tooltip.setToolTip(tipStr);
    }
}
