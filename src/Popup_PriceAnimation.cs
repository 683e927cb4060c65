/*
 * Plays a short rise-and-fade of price labels at a world position, then hands the stored JSON to a
 * callback and closes. StartAnimation spaces the labels 200 apart around the center and starts
 * each one's position and alpha tweens. FinishAlpha is hooked only to the last label's alpha
 * tween; it runs the callback and exits.
 */
using UnityEngine;

public class Popup_PriceAnimation : PopupInstance<Popup_PriceAnimation>
{
    /// <summary>
    /// Immutable pairing of an amount and its buy type for one label.
    /// </summary>
    public class PriceData
    {
        private float _Price;
        private Item.ENUM_ITEM_BUY_TYPE _Type;

        protected PriceData()
        {
        }

        public PriceData(float Price, Item.ENUM_ITEM_BUY_TYPE Type)
        {
            _Price = Price;
            _Type = Type;
        }

        public float Price
        {
            get
            {
                return _Price;
            }
        }

        public Item.ENUM_ITEM_BUY_TYPE Type
        {
            get
            {
                return _Type;
            }
        }
    }

    public Transform PriceParentObj;
    public CommonPrice[] Prices;
    public TweenPosition[] Positions;
    public TweenAlpha[] Alphas;

    private System.Action<SimpleJSON.JSONNode> _callback;
    private SimpleJSON.JSONNode _JsonData;

    //============================
    #region 게임 기본함수
    static Popup_PriceAnimation()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        PopupInstance<Popup_PriceAnimation>._PopupName = "Prefabs/UI/Popup/Popup_PriceAnimation/Popup_PriceAnimation";
    }

    protected override void onInit()
    {
        base.onInit();

        IsEnableExit = false;
    }
    #endregion
    //============================
    #region UI 정보 입력
    public void StartAnimation(Vector3 Pos, SimpleJSON.JSONNode JsonData, System.Action<SimpleJSON.JSONNode> callback, params PriceData[] datas)
    {
        _callback = callback;

        _JsonData = JsonData;

        bool bOdd = (datas.Length % 2) == 1;

        float startX = 0.0f;

        if (bOdd)
        {
            // Odd counts center the middle label: 3 items give startX = -200, so the labels sit at
            // -200, 0 and 200.
            startX = -(datas.Length / 2 * 200);
        }
        else
        {
            // Even counts straddle zero: 4 items give -(1*200 + 100) = -300, so the labels sit at
            // -300, -100, 100 and 300; 2 items give -100 and 100.
            startX = -(((datas.Length - 1) / 2 * 200) + 100);
        }

        PriceParentObj.position = Pos;

        for (int i = 0; i < Prices.Length; ++i)
        {
            // Data beyond Prices.Length is ignored. Positions and Alphas are indexed alongside
            // Prices, so they need at least as many entries.
            if (datas.Length > i)
            {
                Prices[i].cachedGameObject.SetActive(true);
                Prices[i].setPrice((-datas[i].Price), datas[i].Type, false);
                Prices[i].Widget.alpha = 0f;
                Positions[i].ResetToBeginning();
                Prices[i].cachedTransform.localPosition = new Vector3(startX + (200 * i), 0f, 0f);
                Positions[i].from = Prices[i].cachedTransform.localPosition;
                // Each label rises 50 units from its laid-out spot.
                Positions[i].to = Positions[i].from + new Vector3(0f, 50f, 0f);

                Positions[i].Play();
                Alphas[i].ResetToBeginning();
                Alphas[i].Play();

                // Only the last label's fade ends the popup. Earlier tweens are cleared, so a
                // handler left from a longer previous call cannot fire early. With no data, or
                // more data than Prices, no handler is set and the callback is never reached.
                if (i == (datas.Length - 1))
                {
                    EventDelegate del = new EventDelegate();
                    del.Set(this, "FinishAlpha");
                    Alphas[i].SetOnFinished(del);
                }
                else
                {
                    Alphas[i].onFinished.Clear();
                }
            }
            else
                Prices[i].cachedGameObject.SetActive(false);
        }
    }
    #endregion
    //============================
    #region 버튼 클릭
    void FinishAlpha()
    {
        if (_callback != null)
            _callback(_JsonData);

        // Both are cleared after the call, so a later finish cannot deliver the same data again.
        _callback = null;
        _JsonData = null;

        onClickExit();
    }
    #endregion
}
