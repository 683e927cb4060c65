/*
 * Marks an equipment-type tab when some combine entry for that type can be made, either with
 * recipes (MAKE) or without (MAKE_NOT_RECIPE). Changing SelectType recomputes at once, and the
 * regular refresh reaches the same check through UpdateNewIcon.
 */
using UnityEngine;
using Strings;

public class EquipNewIcon : NewIcon
{
    public enum ENUM_EQUIP_NEW_TYPE
    {
        MAKE,
        MAKE_NOT_RECIPE
    }

    public ENUM_EQUIP_NEW_TYPE CheckType;

    public Equip.ENUM_EQUIP_TYPE m_SelectType;
    public Equip.ENUM_EQUIP_TYPE SelectType
    {
        set
        {
            m_SelectType = value;
            // Called straight from the setter, this path skips the delay check in updatePopup.
            UpdateNewIcon_Tap();
        }
        get { return m_SelectType; }
    }

    void UpdateNewIcon_Tap()
    {
        bool isNew = false;
        switch (CheckType)
        {
            case ENUM_EQUIP_NEW_TYPE.MAKE:
                // MAKE requires IsMake(true) to return true; Find returns the first match or null,
                // so any one makeable entry is enough.
                isNew = Combine.CombineList.Find(delegate(Combine target)
                {
                    bool IsRecipe = true;

                    // ok 타겟 슬롯이 선택한 장비 타입 중에 제작이 가능한 장비가 있는지
                    return target.CombineTarget.EquipType == SelectType && target.IsMake(IsRecipe) == IsRecipe;
                }) != null;

                break;
            case ENUM_EQUIP_NEW_TYPE.MAKE_NOT_RECIPE:
                // MAKE_NOT_RECIPE passes false to IsMake and uses its result as is.
                isNew = Combine.CombineList.Find(delegate(Combine target)
                {
                    bool IsRecipe = false;

                    // ok 타겟 슬롯이 선택한 장비 타입 중에 제작이 가능한 장비가 있는지
                    return target.CombineTarget.EquipType == SelectType && target.IsMake(IsRecipe);
                }) != null;
                break;
        }

        IsNew = isNew;
    }

    protected override void UpdateNewIcon()
    {
        UpdateNewIcon_Tap();
    }
}
