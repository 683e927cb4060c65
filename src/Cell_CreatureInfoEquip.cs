/*
 * Fills one equipment row of the creature info screen from an Equip: name tinted by rarity, an
 * upgrade label, up to as many option rows as there are label slots, and an optional alert icon.
 * onInit caches the collider and button and configures the embedded item cell before setEquipInfo
 * is called. setEquipInfo is the single entry point, and the second equip it receives is used only
 * to compare first options for the alert. Subclasses reach the stored equip through UserEquip.
 */
using UnityEngine;

public class Cell_CreatureInfoEquip : Common_Init
{
    public Cell_ItemDefaultInfo EquipBg;
    public UILabel EquipNameLabel;

    public UILabel[] EquipOptionLabel;
    public UILabel[] EquipOptionValueLabel;

    public UILabel EquipUpgradeLabel;
    public UISprite AlertSprite;
    private bool IsShowTooltip;

    protected Equip _UserEquip;
    protected BoxCollider Collider { get; set; }

    protected UIButton EquipCellButton;
    public UIButton Button
    {
        get
        {
            return EquipCellButton;
        }
    }

    public Equip UserEquip
    {
        get
        {
            return _UserEquip;
        }
    }

    private Equip SelectedEquip { get; set; }

    protected override void onInit()
    {
        base.onInit();

        IsShowTooltip = true;

        // The item cell's grade display is tuned here, in onInit, so the values are in place
        // before the first setEquipInfo assigns UserObj.
        EquipBg.AddGradeDepth = 20;
        EquipBg.GradeScale = 0.7f;

        Collider = GetComponent<BoxCollider>();
        EquipCellButton = GetComponent<UIButton>();
    }

    protected override void onStart()
    {
        base.onStart();
        EquipBg.ButtonActive(false);
    }

    /// <summary>
    /// equip is the row's item and SelectEquip is the item it is compared with; either may be null.
    /// When equip is null, only the stored references and EquipBg.UserObj change, and every label
    /// keeps its previous text and visibility.
    /// </summary>
    public virtual void setEquipInfo(Equip equip, Equip SelectEquip)
    {
        _UserEquip = equip;
        SelectedEquip = SelectEquip;
        EquipBg.UserObj = UserEquip;

        if (UserEquip != null)
        {
            EquipNameLabel.text = UserEquip.ItemName;
            EquipNameLabel.color = SingleInstance<GameManager>.Instance.getRarityLabelColor(UserEquip.ItemRarity);

            // Upgrade 0 or less hides the label entirely instead of showing a zero, e.g. Upgrade 3
            // reads as the localized "Upgrade" word followed by 3.
            if (UserEquip.Upgrade > 0)
            {
                EquipUpgradeLabel.cachedGameObject.SetActive(true);
                EquipUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), UserEquip.Upgrade).ToString();
            }
            else
            {
                EquipUpgradeLabel.cachedGameObject.SetActive(false);
            }

            // The label arrays drive the loop, so options beyond the number of slots are not
            // shown, and slots past OptionList.Count are hidden; with 2 options and 4 slots, rows
            // 0-1 are filled and rows 2-3 hidden. EquipOptionValueLabel must be at least as long
            // as EquipOptionLabel.
            for (int i = 0; i < EquipOptionLabel.Length; i++)
            {
                if (UserEquip.OptionList.Count > i)
                {
                    EquipOptionLabel[i].cachedGameObject.SetActive(true);
                    EquipOptionValueLabel[i].cachedGameObject.SetActive(true);

                    EquipOptionLabel[i].text = UserEquip.OptionList[i].OptionName;
                    EquipOptionValueLabel[i].text = UserEquip.OptionList[i].OptionValueComment;
                }
                else
                {
                    EquipOptionLabel[i].cachedGameObject.SetActive(false);
                    EquipOptionValueLabel[i].cachedGameObject.SetActive(false);
                }
            }

            // The alert is touched only when the sprite is assigned and the equip has at least one
            // option; otherwise it keeps its last state.
            if (AlertSprite != null && UserEquip.OptionList.Count > 0)
            {
                if (UserEquip != null && SelectedEquip != null)
                {
                    // Only the first option is compared: it shows when both first options share a
                    // type and this equip's value is higher, e.g. 50 against 40 shows the alert
                    // and 40 against 50 hides it. If the selected equip has no options, the alert
                    // is hidden.
                    AlertSprite.cachedGameObject.SetActive(SelectedEquip.OptionList.Count > 0 && UserEquip.OptionList[0].OptionType == SelectedEquip.OptionList[0].OptionType && UserEquip.OptionList[0].Value > SelectedEquip.OptionList[0].Value);
                }
                else if (UserEquip != null)
                {
                    // With nothing selected to compare against, any equip that has options shows
                    // the alert.
                    AlertSprite.cachedGameObject.SetActive(true);
                }
                else
                {
                    AlertSprite.cachedGameObject.SetActive(false);
                }
            }
        }
    }
}
