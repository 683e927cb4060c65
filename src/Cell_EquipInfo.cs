/*
 * Shows a detailed row for one equip: two embedded item cells, one for the equip and one for the
 * creature wearing it, plus name, type icon, upgrade, option and sell-check widgets. onInit builds
 * both item cells from one prefab and must run before UserEquip is assigned, because the setter
 * writes into those cells. Assigning UserEquip refreshes every widget from the equip, while IsSell
 * only swaps the check sprite on the sell button.
 */
using UnityEngine;

public class Cell_EquipInfo : Common_Init
{
    public UILabel EquipNameLabel;
    public UILabel[] EquipOptionLabel;
    public UILabel[] EquipOptionValueLabel;
    public UISprite EquipUsedBg;
    public UILabel EquipEquippedLabel;
    public UILabel EquipSellLabel;
    public UIButton EquipSellBtn;
    public UIButton EquipUpgradeBtn;
    public UIButton EquipOptionChangeBtn;
    public UISprite EquipMaxBg;
    public UISprite EquipTypeIcon;
    public UILabel EquipUpgradeLabel;
    

    private Cell_ItemDefaultInfo EquipInfo;
    /// <summary>
    /// Parented under EquipEquippedLabel, so it is shown or hidden together with that label.
    /// </summary>
    private Cell_ItemDefaultInfo CreatureInfo;

    private Equip _UserEquip;
    private bool _IsSell;

    public Equip UserEquip
    {
        get
        {
            return _UserEquip;
        }
        set
        {
            // Assigning null only clears the field, and the widgets keep showing the previous
            // equip.
            _UserEquip = value;

            if (UserEquip != null)
            {
                // Equipped may be null, in which case the creature cell receives null.
                CreatureInfo.UserObj = UserEquip.Equipped;
                EquipInfo.UserObj = UserEquip;
                EquipNameLabel.text = UserEquip.ItemName;

                // The type icon uses the first allowed creature type and is shown only when
                // IsEqualType accepts the list.
                if (Creature.IsEqualType(UserEquip.EquipEnableCreatureType) == true)
                {
                    EquipTypeIcon.cachedGameObject.SetActive(true);
                    EquipTypeIcon.spriteName = Creature.getTypeSpriteNameWithType(UserEquip.EquipEnableCreatureType[0]);
                }
                else
                {
                    EquipTypeIcon.cachedGameObject.SetActive(false);
                }

                bool equipped = UserEquip.Equipped != null;

                EquipUsedBg.cachedGameObject.SetActive(equipped);
                EquipSellLabel.cachedGameObject.SetActive(!equipped);
                EquipEquippedLabel.cachedGameObject.SetActive(equipped);
                EquipMaxBg.cachedGameObject.SetActive(UserEquip.Upgrade == Equip.MaxUpgrade);


                // Reads the active state set on the previous line, so these two lines must stay in
                // this order. The upgrade button is hidden at max upgrade and also for
                // accessories.
                EquipUpgradeBtn.cachedGameObject.SetActive(!EquipMaxBg.cachedGameObject.activeSelf && UserEquip.EquipType != Equip.ENUM_EQUIP_TYPE.ACC);

                if (UserEquip.Upgrade > 0)
                {
                    EquipUpgradeLabel.cachedGameObject.SetActive(true);
                    EquipUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), UserEquip.Upgrade).ToString();
                }
                else
                {
                    EquipUpgradeLabel.cachedGameObject.SetActive(false);
                }

                // The two label arrays are filled in pairs by index, so EquipOptionValueLabel must
                // be at least as long as EquipOptionLabel. For example, 3 options and 4 label
                // slots show slots 0 to 2 and hide slot 3.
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
            }
        }
    }

    public bool IsSell //판매체크여부 
    {
        get
        {
            return _IsSell;
        }
        set
        {
            _IsSell = value;
            if (IsSell)
            {
                EquipSellBtn.normalSprite = "btn_check_on";
            }
            else
            {
                EquipSellBtn.normalSprite = "btn_check_off";
            }

            // Copies the chosen name onto the button's sprite as well, so the displayed image
            // matches the new normal sprite.
            EquipSellBtn.BtnSprite.spriteName = EquipSellBtn.normalSprite;
        }
    }

    public Cell_ItemDefaultInfo CreatureEquippedInfo
    {
        get
        {
            return this.CreatureInfo;
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // One prefab is used for both item cells.
        GameObject IDIPrefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
        EquipInfo = NGUITools.AddChild(cachedGameObject, IDIPrefab).GetComponent<Cell_ItemDefaultInfo>();
        EquipInfo.cachedTransform.localPosition = new Vector3(-576f, 0f, 0f);

        // The creature cell sits 57 units above the equipped label at 70% scale.
        CreatureInfo = NGUITools.AddChild(EquipEquippedLabel.cachedGameObject, IDIPrefab).GetComponent<Cell_ItemDefaultInfo>();
        CreatureInfo.cachedTransform.localPosition = new Vector3(0f, 57f, 0f);
        CreatureInfo.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
    }

    protected override void onStart()
    {
        base.onStart();
        // The creature cell's button is enabled in onStart, after onInit has created the cell.
        CreatureInfo.ButtonActive(true);
    }
}
