/*
 * Equipped-item row that adds option-change and clear buttons and opens the option reset popup for
 * the equip it shows.
 */
using UnityEngine;

/// <summary>
/// 장비창-장착중인 장비
/// </summary>
public class Cell_CreatureInfoEquipped : Cell_CreatureInfoEquip
{
    public UIButton OptionChangeBtn;
    public UIButton ClearBtn;

    private void onClickChange()
    {
        // Hands the equip last given to setEquipInfo to the newly shown reset popup; it is null if
        // no equip was set.
        PopupInstance<Popup_EquipOptionReset>.Show().UserEquip = UserEquip;
    }
}
