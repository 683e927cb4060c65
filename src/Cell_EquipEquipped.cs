/*
 * Represents one equipment slot on a creature, with a fixed EquipType and a normal or limited slot
 * kind. Assigning UserObj switches the cell between an empty placeholder and a filled slot, tags
 * the equip with the slot kind and sets the upgrade button's state. For limited slots, onInit adds
 * an overlay object; SetAbility shows or hides it from the owning creature, and IsCanUse reports
 * the slot usable while the overlay is absent or hidden. Clicking upgrade opens either the upgrade
 * popup or a message, depending on the equip type and level.
 */
using UnityEngine;

public class Cell_EquipEquipped : Cell_ItemDefaultInfo
{
    /// <summary>
    /// Read in onInit to decide whether the overlay is created, and in UserObj to tag the equip
    /// with the slot kind.
    /// </summary>
    public eKeyLimitEquip eLimitKey;

    public Equip.ENUM_EQUIP_TYPE EquipType;
    public UISprite EquipBg;
    public UILabel UpgradeLabel;
    public UIButton UpgradeBtn;
    public UISprite UpgradeBtnSprite;
    private bool _IsSelected = false;

    /// <summary>
    /// Created only for eLimited slots and null for eNormal, which makes SetAbility do nothing and
    /// IsCanUse return true.
    /// </summary>
    private GameObject ChaneObj;

    public bool IsSelected
    {
        get
        {
            return this._IsSelected;
        }
        set
        {
            this._IsSelected = value;
        }
    }

    public override CommonObj UserObj
    {
        get
        {
            return base.UserObj;
        }
        set
        {
            base.UserObj = value;

            if (UserObj != null)
            {
                Equip Eq = UserObj as Equip;

                // The type placeholder icon hides when an equip is present and shows when the slot
                // is empty.
                EquipBg.cachedGameObject.SetActive(false);
                // Stores the slot kind on the equip as the integer value of eLimitKey.
                Eq.WhereEuquip = (int)eLimitKey;
                UpgradeBtn.isEnabled = true;

                if (Eq.Upgrade > 0)
                {
                    UpgradeLabel.cachedGameObject.SetActive(true);
                    UpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), Eq.Upgrade).ToString();
                }
                else
                {
                    UpgradeLabel.cachedGameObject.SetActive(false);
                }

                UpgradeBtnSprite.color = Color.white;
                UpgradeBtn.isEnabled = true;

                Eq.WhereEuquip = (int)eLimitKey;
                // The creature wearing the equip decides whether the limited-slot overlay is
                // shown.
                SetAbility(Eq.Equipped);
            }
            else
            {
                EquipBg.cachedGameObject.SetActive(true);
                UpgradeLabel.cachedGameObject.SetActive(false);

                // An empty slot gets a disabled, black-tinted upgrade button.
                UpgradeBtn.isEnabled = false;
                UpgradeBtnSprite.color = Color.black;
                UpgradeBtn.isEnabled = false;
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // Runs the empty-slot branch of the UserObj setter, so the cell starts as a placeholder.
        UserObj = null;
        IsSelected = false;

        this.AddGradeDepth = 20;
        this.GradeScale = 0.7f;

        EventDelegate eventDelegate = new EventDelegate();
        // NGUI binds this handler by method name, so renaming onClickUpgrade breaks the button
        // without a compile error.
        eventDelegate.Set(this, "onClickUpgrade");
        UpgradeBtn.onClick.Add(eventDelegate);

        switch (eLimitKey)
        {
            case eKeyLimitEquip.eNormal:
                break;

            case eKeyLimitEquip.eLimited:
                {
                    GameObject chaneObj = null;
                    // The overlay prefab is loaded from Resources by path and instantiated as a
                    // child of this cell.
                    string chaneStr = "Prefabs/UI/Popup/ChaneLimit";

                    chaneObj = Resources.Load(chaneStr) as GameObject;
                    ChaneObj = NGUITools.AddChild(cachedGameObject, chaneObj);
                    break;
                }
        }

        ButtonActive(true);
    }

    protected override void onEnter()
    {
        base.onEnter();

        // The placeholder sprite follows EquipType, and any other type keeps the prefab's sprite;
        // the sprite is then resized to its original size at scale 1.
        switch(EquipType)
        {
            case Equip.ENUM_EQUIP_TYPE.WEAPON:
                EquipBg.spriteName = "equip_weapon_icon";
                break;
            case Equip.ENUM_EQUIP_TYPE.ARMOR:
                EquipBg.spriteName = "equip_armor_icon";
                break;
            case Equip.ENUM_EQUIP_TYPE.ACC:
                EquipBg.spriteName = "equip_acc_icon";
                break;
        }
		SingleInstance<GameManager>.Instance.setSpriteOriginSize(EquipBg, 1f);
    }

    private void onClickUpgrade()
    {
        Equip Eq = UserObj as Equip;
        Popup_EquipUpgrade popup;
        if (Eq == null)
        {
            return;
        }

        // Accessories never open the upgrade popup. Other types open it only below
        // Equip.MaxUpgrade, and otherwise show a max-level message.
        if (EquipType != Equip.ENUM_EQUIP_TYPE.ACC)
        {
            if (Eq.Upgrade < Equip.MaxUpgrade)
            {
                popup = PopupInstance<Popup_EquipUpgrade>.Show();
                popup.UserUpgradeEquip = Eq;
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeMax"), null);
            }
        }
        else
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipUpgradeAccError"), null);
        }
    }

    /// <summary>
    /// The overlay hides when the creature has this EquipType unlocked and shows otherwise. ab is
    /// dereferenced, so it must be non-null.
    /// </summary>
    public void SetAbility(Creature ab)
    {
        if (ab.IsUnLmitedEquip(EquipType))
        {
            if (ChaneObj != null)
            {
                ChaneObj.SetActive(false);
            }
        }
        else
        {
            if (ChaneObj != null)
            {
                ChaneObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// True for normal slots, and for limited slots while the overlay is hidden.
    /// </summary>
    public bool IsCanUse()
    {
        if (ChaneObj == null)
            return true;
        return !ChaneObj.activeSelf;
    }
}
