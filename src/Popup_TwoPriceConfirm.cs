/*
 * A confirm popup with a message, one price row for each entry in PriceBgs, and Confirm and Cancel
 * buttons. onInit builds PriceList from the CommonPrice on each price background and binds both
 * buttons, so it must run before setPopupConfirmPrice. setPopupConfirmPrice stores the price data
 * and writes the message. It then sets the callback and button layout, fills or hides each price
 * row, and recomputes the vertical layout and background height. Confirm runs the callback and
 * then closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_TwoPriceConfirm : PopupInstance<Popup_TwoPriceConfirm>
{
    public UILabel MessageLabel;
    public UIButton ConfirmButton;
    public UIButton CancelButton;

    /// <summary>
    /// PriceBgs[i] and PriceList[i] describe the same row; RepositionMessage relies on that index
    /// pairing to read row heights.
    /// </summary>
    public UISprite[] PriceBgs = null;

    protected UILabel ConfirmLabel;

    private List<CommonPrice> PriceList;

    private PriceData[] PriceDataArray;

    /// <summary>
    /// Runs before first use of the type and sets the prefab path and popup flags the base class
    /// reads.
    /// </summary>
    static Popup_TwoPriceConfirm()
    {
        _PopupName = "Prefabs/UI/Popup/Popup_TwoPriceConfirm/Popup_TwoPriceConfirm";
        _IsBg = true;
        _IsPreventTouch = true;
        _IsBgExit = false;
    }

    /// <summary>
    /// One price row: the buy type, the amount and a free flag, all passed through to
    /// CommonPrice.setPrice.
    /// </summary>
    public struct PriceData
    {
        public PriceData(Item.ENUM_ITEM_BUY_TYPE _PriceType, float _PriceValue, bool _IsFree = false)
        {
            PriceType = _PriceType;
            PriceValue = _PriceValue;
            IsFree = _IsFree;
        }
        public Item.ENUM_ITEM_BUY_TYPE PriceType;
        public float PriceValue;
        public bool IsFree;
    }

    Action ConfirmTypeCallback;

    UISprite BgSprite;
    #region UnityMethod
    protected override void onInit()
    {
        base.onInit();

        PriceList = new List<CommonPrice>();
        BgSprite = GetComponent<UISprite>();

        // PriceList keeps the same order as PriceBgs, which keeps the index pairing used in
        // layout.
        for (int i = 0; i < PriceBgs.Length; i++)
        {
            CommonPrice scripts = PriceBgs[i].GetComponent<CommonPrice>();
            PriceList.Add(scripts);
        }

        EventDelegate ConfirmEvent = new EventDelegate();
        ConfirmEvent.Set(this, "onClickConfirm");
        ConfirmButton.onClick.Add(ConfirmEvent);

        EventDelegate CancelEvent = new EventDelegate();
        CancelEvent.Set(this, "onClickExit");
        CancelButton.onClick.Add(CancelEvent);
    }
    protected override void onStart()
    {
        base.onStart();
        CancelButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_Confirm", "Close"));
    }
    protected override void UIUpdate()
    {
        base.UIUpdate();
        // Every UI refresh starts the background effect coroutine and plays the open sound.
        StartCoroutine(BgEffectRator());
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Confirm", "Open");
    }
    #endregion UnityMethod

    #region Public Method

    /// <summary>
    /// PriceDatas may be empty or null, in which case every row is hidden. Entries beyond the
    /// number of rows are ignored.
    /// </summary>
    public void setPopupConfirmPrice(string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, Action _Callback, params PriceData[] PriceDatas)
    {
        PriceDataArray = PriceDatas;

        setPopupMessage(SpecialMsg, specialColor, Msg, ConfirmMsg, _Callback);
    }
    #endregion Public Method
    void setPopupMessage(string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, Action _Callback)
    {
        setMessage(SpecialMsg, specialColor, Msg);
        ConfirmLabel = ConfirmButton.GetComponentInChildren<UILabel>();
        ConfirmLabel.text = ConfirmMsg;
        setConfirmCallback(_Callback);

        // Rows with matching data are shown and filled, and the others are hidden.
        // RepositionMessage later lays out only the active rows.
        for (int i = 0; i < PriceList.Count; i++)
        {
            if(PriceDataArray != null && PriceDataArray.Length > i)
            {
                PriceList[i].cachedGameObject.SetActive(true);
                PriceList[i].setPrice(PriceDataArray[i].PriceValue, PriceDataArray[i].PriceType, PriceDataArray[i].IsFree);
            }
            else
            {
                PriceList[i].cachedGameObject.SetActive(false);
            }
        }

        // Must come after the visibility loop, because the layout counts only rows that are
        // active.
        RepositionMessage();    
    }

    private void setMessage(string SpecialMsg, Color specialColor, string Msg)
    {
        // A non-empty SpecialMsg is wrapped in NGUI markup in the given color (encoded as hex). It
        // is followed by a blank line and then Msg.
        if (!string.IsNullOrEmpty(SpecialMsg))
        {
            MessageLabel.text = CommonNew.StrBuilder.AppendFormat("[c][b][{0}]{1}[-][/b][/c]\n\n{2}", NGUIText.EncodeColor24(specialColor), SpecialMsg, Msg).ToString();
        }
        else
        {
            MessageLabel.text = Msg;
        }
    }
    /// <summary>
    /// A null callback gives a single centered Confirm button. A non-null one shows both buttons
    /// side by side.
    /// </summary>
    public void setConfirmCallback(Action _Callback)
    {
        ConfirmTypeCallback = _Callback;

        if (ConfirmTypeCallback == null)
        {
            ButtonPosition(false);
        }
        else
        {
            ButtonPosition(true);
        }
    }

    /// <summary>
    /// Stacks the buttons, then the active price rows, then the message, upward from the bottom
    /// edge, and sizes the background to fit. Example: message height 60, one 50-high row, button
    /// height 80, spacingY 0. The total is 170+60+50+2×20 = 320, raised to 340. The buttons sit at
    /// -170+48+40 = -82. The row center is -42+20+25 = -17. The message sits at (170-8-14)/2+8 =
    /// 82.
    /// </summary>
    void RepositionMessage()
    {
        int totalHeight = 170 + MessageLabel.height;
        int Count = 0;
        for (int i = 0; i < PriceList.Count; i++)
        {
            if(PriceList[i].cachedGameObject.activeSelf)
            {
                Count++;
                totalHeight += PriceBgs[i].height;
            }
        }
        // Adds 20 of padding for each gap, one more than the number of active rows, and keeps the
        // height at least 340.
        totalHeight = Mathf.Max(totalHeight + (Count + 1) * 20, 340);

        float feetPos = -totalHeight / 2f + 48 + ConfirmButton.BtnSprite.height / 2;
        ConfirmButton.cachedTransform.localPosition = new Vector3(ConfirmButton.cachedTransform.localPosition.x, feetPos);
        CancelButton.cachedTransform.localPosition = new Vector3(CancelButton.cachedTransform.localPosition.x, feetPos);

        // Moves feetPos from the button center to the button's top edge before stacking rows above
        // it.
        feetPos += ConfirmButton.BtnSprite.height / 2;

        for (int i = 0; i < PriceList.Count; i++)
        {
            if (PriceList[i].cachedGameObject.activeSelf)
            {
                feetPos += 20 + (PriceBgs[i].height / 2);
                PriceList[i].cachedTransform.localPosition = new Vector3(PriceList[i].cachedTransform.localPosition.x, feetPos);
                feetPos += PriceBgs[i].height / 2;
            }
        }

        // Centers the message between the top of the last row and the top edge, less 14 and the
        // label's line spacing.
        feetPos = (totalHeight / 2 - feetPos - 14 - MessageLabel.spacingY) / 2 + feetPos;
        MessageLabel.cachedTransform.localPosition = new Vector3(MessageLabel.cachedTransform.localPosition.x, feetPos);

        BgSprite.height = totalHeight;
    }

    /// <summary>
    /// Sets only x: Confirm at 115 and Cancel at -115 when both show, or Confirm at 0 alone.
    /// RepositionMessage sets y.
    /// </summary>
    void ButtonPosition(bool IsCancel)
    {
        if (IsCancel)
        {
            Vector3 confirmPos = ConfirmButton.cachedTransform.localPosition;
            confirmPos.x = 115;
            ConfirmButton.cachedTransform.localPosition = confirmPos;

            CancelButton.cachedGameObject.SetActive(true);
            Vector3 cancelPos = CancelButton.cachedTransform.localPosition;
            cancelPos.x = -115;
            CancelButton.cachedTransform.localPosition = cancelPos;
        }
        else
        {
            Vector3 confirmPos = ConfirmButton.cachedTransform.localPosition;
            confirmPos.x = 0;
            ConfirmButton.cachedTransform.localPosition = confirmPos;

            CancelButton.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The callback runs before the popup closes; if the callback throws, onClickExit is not
    /// reached.
    /// </summary>
    public void onClickConfirm()
    {
        if (ConfirmTypeCallback != null)
        {
            ConfirmTypeCallback();
        }

        onClickExit();
    }
}
