/*
 * Shows one piece of equipment as a list cell. setEquipInfo stores the equip and a comparison
 * equip, passes the equip to the embedded item cell and fills the name, first-option and
 * extra-option-count labels. onInit must run before setEquipInfo, because it finds the icon,
 * upgrade label and star grid among EquipBg's children by name and caches the collider and button.
 * Hovering the cell shows a shared equip tooltip popup beside the item cell, and the popup is
 * hidden again when the hover ends.
 */
using UnityEngine;

public class Cell_EnableEquip : Common_Init
{
    public Cell_ItemDefaultInfo EquipBg;
    private UILabel EquipUpgradeLabel;
    private UISprite EquipIconSprite;
    private UIGrid EquipGradeGrid;
    public UILabel EquipNameLabel;
    public UILabel EquipMainOptionLabel;
    public UISprite AlertSprite;
    /// <summary>
    /// Starts false and is switched on in onInit, so OnTooltip does nothing until the cell has been
    /// initialised.
    /// </summary>
    private bool IsShowTooltip = false;
    public UILabel EquipMainOptionValueLabel;
    public UILabel EquipAddOptionCountLabel;
    protected Equip _UserEquip;
    protected UIButton EquipCellButton;

    protected BoxCollider Collider { get; set; }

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

    private Equip SelectedEquip
    {
        get;
        set;
    }

    protected override void onInit()
    {
        base.onInit();
        IsShowTooltip = true;

        // The embedded item cell's grade display is offset by 20 depth and scaled to 0.7 before
        // its children are searched.
        EquipBg.AddGradeDepth = 20;
        EquipBg.GradeScale = 0.7f;

        Transform itemDefaultInfoTransform;
        // Only direct children of EquipBg are matched, and only by exact name, so a renamed or
        // nested child leaves its field null.
        for (int i = 0; i < EquipBg.cachedTransform.childCount; i++)
        {
            itemDefaultInfoTransform = EquipBg.cachedTransform.GetChild(i);

            switch (itemDefaultInfoTransform.name)
            {
                case "Item_Icon":
                    EquipIconSprite = itemDefaultInfoTransform.GetComponent<UISprite>();
                    break;

                case "Label_Upgrade":
                    EquipUpgradeLabel = itemDefaultInfoTransform.GetComponent<UILabel>();
                    break;

                case "ItemGradeStarGrid":
                    EquipGradeGrid = itemDefaultInfoTransform.GetComponent<UIGrid>();
                    break;
            }
        }

        Collider = GetComponent<BoxCollider>();
        EquipCellButton = GetComponent<UIButton>();
    }

    protected override void onEnter()
    {
        base.onEnter();

        // Disables the embedded item cell's own button each time this cell enters.
        EquipBg.ButtonActive(false);
    }

    /// <summary>
    /// NGUI hover message: show is true when the hover starts and false when it ends.
    /// </summary>
    void OnTooltip(bool show)
    {
        if (!IsShowTooltip)
        {
            return;
        }
        // The global tooltip flag follows show even when no equip is set, and in that case the
        // popup is hidden.
        UICamera.IsShowTooltip = show;
        if (UserEquip != null && show != false)
        {
            // The item cell's world position is converted into the UI camera's local space and
            // then shifted right by half the cell width plus 10. For example, a CellWidth of 100
            // places the popup 60 units right of the cell's centre.
            Vector3 pos = UICamera.mainCamera.transform.InverseTransformPoint(EquipBg.cachedTransform.position);
            pos.x += (EquipBg.CellWidth / 2) + 10;
            Popup_EquipToolTip popup = PopupInstance<Popup_EquipToolTip>.Show();
            popup.TargetEquip = UserEquip;
            popup.PopupPos = pos;
        }
        else
        {
            PopupInstance<Popup_EquipToolTip>.Hide();
        }
    }

    /// <summary>
    /// If equip is null, only the stored fields and the item cell are updated, and every label
    /// keeps its previous text. SelectEquip is the equip the alert sprite compares against.
    /// </summary>
    public virtual void setEquipInfo(Equip equip, Equip SelectEquip)
    {
        _UserEquip = equip;
        SelectedEquip = SelectEquip;

        EquipBg.UserObj = UserEquip;

        if (UserEquip != null)
        {
            EquipNameLabel.text = UserEquip.ItemName;

            // When the equip has no options, the option labels and the alert sprite keep their
            // previous state.
            if (UserEquip.OptionList.Count > 0)
            {
                EquipMainOptionLabel.text = UserEquip.OptionList[0].OptionName;
                EquipMainOptionValueLabel.text = UserEquip.OptionList[0].OptionValueComment;
            

                // With a comparison equip, the alert shows only when that equip has options and
                // both first option types match. Without a comparison equip, the alert is shown.
                if (UserEquip != null && SelectedEquip != null)
                {
                    AlertSprite.cachedGameObject.SetActive(SelectedEquip.OptionList.Count > 0 && UserEquip.OptionList[0].OptionType == SelectedEquip.OptionList[0].OptionType);
                }
                else if (UserEquip != null)
                {
                    AlertSprite.cachedGameObject.SetActive(true);
                }
                else
                {
                    AlertSprite.cachedGameObject.SetActive(false);
                }
            }
            // The first option counts as the main one, so the localized "ItemCountValue" pattern
            // gets the remaining count. For example, 4 options give 3.
            EquipAddOptionCountLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue"), UserEquip.OptionList.Count - 1).ToString();
        }
    }
}
