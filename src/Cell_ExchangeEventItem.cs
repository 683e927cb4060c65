/*
 * Cell for one entry in an event exchange list. SetCell shows the item, a limit text chosen by
 * exchange type and the price, and it greys the cell and shows a mark when no exchanges remain. A
 * click opens one of two confirm popups depending on the reward kind, passing this cell along.
 * Through IInvalidate, the cell redraws by rerunning SetCell with the stored entry.
 */
using UnityEngine;

public class Cell_ExchangeEventItem : Cell_Base, IInvalidate
{
    public Cell_ItemDefaultCtrl m_item;
    public UILabel m_itemName;
    public EventPrice m_eventPrice;
    public UILabel firstLabel;
    public UIGrid mGridLabels;

    IEventData eventData;
    public GameObject goClearMk;

    UISprite getMarkSprite;

    UIWidget[] widgets;

    /// <summary>
    /// Looked up on a parent component the first time it is read, then cached; assigning it
    /// directly skips the search.
    /// </summary>
    public IEventData EventData
    {
        get
        {
            if (eventData == null) EventData = CommonFunc.GetComponentInParent<IEventData>(this);
            return eventData;
        }

        set
        {
            eventData = value;
        }
    }
    /// <summary>
    /// Collected from children on first use only, so widgets added later are left out.
    /// </summary>
    public UIWidget[] Widgets
    {
        get
        {
            if (widgets == null)
            {
                widgets = GetComponentsInChildren<UIWidget>();
            }
            return widgets;
        }
    }

    ExchangeItem m_obj;
    public UISprite GetMarkSprite
    {
        get
        {
            if (getMarkSprite == null)
            {
                getMarkSprite = goClearMk.GetComponent<UISprite>();
            }
            return getMarkSprite;
        }
    }

    public override void SetCell(object data)
    {
        m_obj = data as ExchangeItem;

        m_item.SetCell(m_obj.item);

        m_itemName.text = m_obj.item.ObjectName;

        firstLabel.cachedGameObject.SetActive(true);
        // Each exchange type formats the first label from its own localized string. A type not
        // listed here leaves the previous text in place.
        switch (m_obj.mEChargeType)
        {


            case ExchangeItem.E_ExchangeType.NoCharge:


                firstLabel.text = CommonNew.StrBuilder1.AppendFormat(SingleInstance<StringManager>.Instance.getString("EventExchangeItem"), m_obj.CntAndMax).ToString();
                break;
            case ExchangeItem.E_ExchangeType.OneDayAfterCharge:
                firstLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EventExchangeItem_PerDay1"), m_obj.CntAndMax).ToString();

                break;
            case ExchangeItem.E_ExchangeType.SomeDayAfterCharge:

                //"{0} 전까지 {1}개 교환 가능"
                firstLabel.text = CommonNew.StrBuilder1.AppendFormat(SingleInstance<StringManager>.Instance.getString("EventExchangeItem_UntilSomeDay"), m_obj.NexChargeDate, m_obj.CntAndMax).ToString();
                break;
            case ExchangeItem.E_ExchangeType.UnlimitCount:
                firstLabel.text = SingleInstance<StringManager>.Instance.getString("EventExchangeItem_Unlimit");
                break;
        }
        // Re-lays out the label grid after the text has changed.
        mGridLabels.Reposition();


        m_eventPrice.SetPrice(m_obj);

        // Greys every child widget when iRemainCnt is 0 or less, and resets them to white
        // otherwise.
        ColorSet(m_obj.iRemainCnt <= 0 ? new Color(0.78f, 0.78f, 0.78f) : Color.white);

        goClearMk.SetActive(m_obj.iRemainCnt <= 0);

        // Resets the clear mark to white after ColorSet, so it is not greyed along with the other
        // widgets.
        GetMarkSprite.color = Color.white;
    }
    void ColorSet(Color _color)
    {
        foreach (var item in Widgets)
        {
            item.color = _color;
        }
    }

    /// <summary>
    /// Does nothing when bIsCanBuy is false. Plain items other than equipment, equipment pulls and
    /// creature pulls go to Popup_ExchangeItemConfirm. Creatures, those three item types, and
    /// rewards with neither a creature nor an item go to the ForItems popup.
    /// </summary>
    void OnClick()
    {
        if (!m_obj.bIsCanBuy())
            return;

        if (m_obj.item.AsCreature == null
            && m_obj.item.AsItem != null
            && m_obj.item.AsItem.ItemType != Item.ENUM_ITEM_TYPE.EQUIP
            && m_obj.item.AsItem.ItemType != Item.ENUM_ITEM_TYPE.EQUIP_PULL
            && m_obj.item.AsItem.ItemType != Item.ENUM_ITEM_TYPE.CREATURE_PULL
            )
        {
            Popup_ExchangeItemConfirm.Show().SetPopup(EventData.GetEvent(), m_obj, this);
        }
        else
        {
            Popup_ExchangeItemConfrim_ForItems.Show().SetPopup(EventData.GetEvent(), m_obj, this);
        }
    }

    /// <summary>
    /// Ignores the argument and redraws from the stored entry.
    /// </summary>
    public void InvalidateObj(object _obj)
    {
        SetCell(m_obj);
    }
}

/// <summary>
/// Adds no members, so it behaves exactly as Cell_ItemDefaultCtrl.
/// </summary>
public class Cell_ItemNoDec : Cell_ItemDefaultCtrl
{
}
