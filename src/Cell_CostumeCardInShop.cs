/*
 * Shop version of the costume card. It builds its own Creature from the costume's creature number
 * and shows ability text, a bought mark and a new badge. A click opens the costume info popup for
 * that creature with the costume passed as the shop choice.
 */
using UnityEngine;

public class Cell_CostumeCardInShop : Cell_CostumeCard
{
    public UISprite c_SpriteNew;
    public UILabel c_LabelAbility;
    public GameObject c_goAbility;
    public GameObject f_goBoughtMark;

    /// <summary>
    /// Base SetCell is not called, so no grade skin or selection logic runs here.
    /// </summary>
    public override void SetCell(object data)
    {
        m_Data = data as CreatureCostume;
        m_Creature = new Creature(m_Data.CreatureNo);
        SetAbilityToLabel();
        InvalidateFromCreature();

        var status = m_Data.getCostumeStatus(m_Creature);
        var enableActive = (status == CreatureCostume.ENUM_COSTUME_STATUS.ENABLE);

        f_goBoughtMark.SetActive(enableActive);
        // The new badge stays hidden while a discount applies.
        c_SpriteNew.cachedGameObject.SetActive(m_Data.IsNew && false == m_Data.IsDiscount);
    }
    protected virtual void ClickCostume()
    {
        PopupInstance<Popup_CreatureCostumeInfo>.Show().setPopup(m_Creature, Popup_CreatureCostumeInfo.ENUM_CREATUREINFO_TYPE.ACTION, _costumefrom_Shop:m_Data);
    }

    private void SetAbilityToLabel()
    {
        c_LabelAbility.text = m_Data.GetStringAbility();
        // Empty ability text hides the whole ability block.
        c_goAbility.SetActive(c_LabelAbility.text.Length != 0);
    }


}
