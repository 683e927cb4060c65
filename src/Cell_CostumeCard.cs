/*
 * Renders one costume card in the costume info popup and makes it selectable. SetCell reads the
 * popup's creature and fills the art, price and discount through InvalidateFromCreature. It then
 * selects itself when the card matches the creature's current costume or a costume handed over
 * from the shop. A click, wired in Awake, goes back to the popup, which records the selected cell
 * and puts the costume on its creature. While a discounted costume is still for sale,
 * DiscountRoutine refreshes a countdown once a second and rebuilds the card when the countdown
 * ends.
 */
using UnityEngine;
using System.Collections;

public class Cell_CostumeCard : Cell_Base
{
    public UISprite m_spGrade;       //그레이드 이미지
    public UISprite m_spIllust;      //코스튬 일러스트
    public GameObject c_BasicCover;     // 미착용 커버
    public GameObject c_Equiped;         // Equiped to Creature Character
    public UILabel c_CostumeName;
    public GameObject c_DecoGradeSkin;

    protected Creature m_Creature;

    public Creature UserChar
    {
        get { return m_UserChar; }
        // The equipped marker changes only when the creature and the card data are both set and
        // the creature wears a costume. It then shows whether this card's costume number equals
        // the popup's m_CostumeTempOrigin. In every other case the marker keeps its previous
        // state.
        set 
        {
            m_UserChar = value;
            if ((UserChar != null) && (m_Data != null))
            {
                if (UserChar.Costume != null)
                    c_Equiped.SetActive((PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().m_CostumeTempOrigin.CostumeNo == m_Data.CostumeNo));
            }
        }
    }

    public CommonPrice c_CommonPirce;
    public UILabel DiscountLabel;
    public GameObject DisCountBg;
    public GameObject DisCountParent;
    public CreatureCostume m_Data;
    protected Creature m_UserChar;
    protected UIButton m_btn;
    public Vector3 m_vSizeOnSelected = new Vector3(1.15f, 1.15f, 1.0f);

    public void Awake()
    {
        // The button is added at runtime and its click is bound to ClickCostume by name string, so
        // renaming that method silently breaks the click.
        m_btn = this.cachedGameObject.AddComponent<UIButton>();
        var eDel = new EventDelegate();
        eDel.Set(this, "ClickCostume");
        m_btn.onClick.Add(eDel);
    }

    public virtual void ClickCostume()
    {
        PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().Set_SelectedCellCostume(this);
        PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().UserChar.setCostume(m_Data);
        // Assigning the popup's UserChar to itself runs that property's setter again after the
        // costume change.
        PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().UserChar = PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().UserChar;
    }

    public override void SetCell(object data)
    {
        // Scale returns to 1 on every fill, before any selection is applied again.
        cachedTransform.localScale = Vector3.one;
        
        // data must be a CreatureCostume, because the as-cast yields null otherwise and the member
        // reads below would throw.
        m_Data = data as CreatureCostume;
        m_Creature = PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().UserChar;
        InvalidateFromCreature();

        // Grade costumes show the illustration as a black silhouette with a grade sprite and the
        // grade decoration; other types keep full colour and hide the decoration.
        bool descLabelState = (m_Data.CostumeType == CreatureCostume.ENUM_COSTUME_TYPE.GRADE);
        if (m_Data.CostumeType == CreatureCostume.ENUM_COSTUME_TYPE.GRADE)
        {
            MakeCellGradeSkin();                    
        }
        else
        {
            m_spIllust.color = Color.white;
        }
        c_DecoGradeSkin.SetActive(descLabelState);

        // When the creature has a costume, the card matching it becomes the selected
        // one.
        if ((m_Creature.Costume != null) && (m_Data.CostumeNo == m_Creature.Costume.CostumeNo))
        {
            PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().Set_SelectedCellCostume(this);
            PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().UserChar.setCostume(m_Data);
        }

        var shopCostume = PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().m_CostumeFromShop;
        if ((shopCostume != null) && (shopCostume.CostumeNo == m_Data.CostumeNo))
        {
            // The shop hand-off is cleared before ClickCostume, so only the first matching SetCell
            // selects a card from it.
            PopupInstance<Popup_CreatureCostumeInfo>.ActivePopup().m_CostumeFromShop = null;
            ClickCostume();
        }
    }

    public void MakeCellGradeSkin()
    {
        m_spIllust.color = Color.black;
        // The grade sprite is named by the rarity value's ToString text.
        m_spGrade.spriteName = m_Data.NeedRarity.ToString();
    }

    protected void InvalidateFromCreature()
    {
        // The atlas name is used as both the bundle name and the asset name.
        m_spIllust.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(m_Data.AtlasName, m_Data.AtlasName);
        m_spIllust.spriteName = m_Data.ImageName;

        var status = m_Data.getCostumeStatus(m_Creature);
        var buyActive = (status == CreatureCostume.ENUM_COSTUME_STATUS.BUY);

        // The price shows only for BUY status. The discount background starts hidden and reappears
        // only when DiscountRoutine runs.
        c_CommonPirce.gameObject.SetActive(buyActive);
        if(c_CommonPirce.gameObject.activeSelf)
            c_CommonPirce.setPrice(m_Data.BuyPrice, m_Data.BuyPriceType);

        DisCountBg.SetActive(false);

        if(m_Data.IsDiscount)
        {
            if(buyActive)
            {
                // Stopping by name first keeps a refill from leaving two countdowns running on one
                // card; a string-named StopCoroutine matches only routines started by name, as
                // this one is.
                StopCoroutine("DiscountRoutine");
                StartCoroutine("DiscountRoutine");
            }
        }

        c_CostumeName.text = m_Data.Name;
    }


    public CreatureCostume GetCostume()
    {
        return m_Data;
    }

    internal void InitForShop()
    {
        c_Equiped.SetActive(false);
    }

    IEnumerator DiscountRoutine()
    {
        var discount = AccountManager.Instance.DiscountCreatureCostumeData.getDiscount(m_Data.CostumeNo);
        DisCountBg.SetActive(true);

        while(true)
        {
            // The loop ends when the label is gone or the discount is missing or disabled.
            if(null == DiscountLabel || discount == null || false == discount.IsEnable)
            {
                break;
            }

            var RemainTime = discount.EndDate - GameManager.Instance.NowDate;
            // Whole days left pick the day message, e.g. 1 day 3 h gives Days = 1. Under a day,
            // e.g. 5 h 2 m 9 s, the hours, minutes and seconds go to the time message.
            if(RemainTime.Days > 0)
            {
                DiscountLabel.text = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("MSG_COSTUME_LIMIT_DISCOUNT_DAY"), RemainTime.Days).ToString();
            }
            else
            {
                DiscountLabel.text = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("MSG_COSTUME_LIMIT_DISCOUNT_TIME"), RemainTime.Hours, RemainTime.Minutes, RemainTime.Seconds).ToString();
            }

            // The widgets under DisCountParent are re-sorted every tick, since the label text
            // changes.
            NGUIManager.WidgetsSort(DisCountParent, 5f, UIWidget.Pivot.Left);

            yield return new WaitForSeconds(1f);
        }

        // After the countdown ends the card is rebuilt, so the price and discount display follow
        // the current data.
        InvalidateFromCreature();
    }
}
