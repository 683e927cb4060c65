/*
 * Message popup with a variable number of callback buttons stacked above an exit button. onInit
 * caches each button's label and wires every button to onClickBtn. setMessage sets the texts,
 * sizes the background to fit, lays the buttons out from top to bottom and keeps one callback per
 * shown button. Pressing a button closes the popup and then runs that button's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Popup_Guide : PopupInstance<Popup_Guide>
{
    static Popup_Guide()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Guide/Popup_Guide";
    }

    #region Inspector
    public UIButton[] CallbackBtns;
    public UIButton ExitBtn;
    #endregion Inspector

    #region Variables
    /// <summary>
    /// Holds the same buttons as CallbackBtns, so index i matches CallbackLabelList[i] and, for
    /// shown buttons, CallbackList[i].
    /// </summary>
    private List<UIButton> CallbackBtnList;
    private List<UILabel> CallbackLabelList;
    private List<Action> CallbackList;

    public UILabel MessageLabel;
    public UILabel ConfirmBtnLabel;
    private UISprite BgSprite;

    public class GuideBtnData
    {
        protected GuideBtnData() { }
        public GuideBtnData(string _Message, Action _Callback)
        {
            Message = _Message;
            Callback = _Callback;
        }
        public string Message;
        public Action Callback;
    }

    #endregion Variables

    #region Methods
    protected override void onInit()
    {
        base.onInit();
        CallbackLabelList = new List<UILabel>();
        CallbackList = new List<Action>();
        CallbackBtnList = new List<UIButton>();

        for (int i = 0; i < CallbackBtns.Length; i++)
        {
            CallbackLabelList.Add(CallbackBtns[i].GetComponentInChildren<UILabel>());
            EventDelegate delegates = new EventDelegate();
            delegates.Set(this, "onClickBtn");
            delegates.parameters[0].value = CallbackBtns[i];
            CallbackBtns[i].onClick.Add(delegates);
            CallbackBtnList.Add(CallbackBtns[i]);
        }

        EventDelegate delegates2 = new EventDelegate();
        delegates2.Set(this, "onClickExit");
        ExitBtn.onClick.Add(delegates2);
        BgSprite = GetComponent<UISprite>();
    }

    public void setMessage(string Message, params GuideBtnData[] BtnData)
    {
        // Uses the Confirm string as the exit button's text.
        setMessage(Message, StringManager.Instance.getString("Confirm"), BtnData);
    }

    public void setMessage(string Message, string ConfirmBtnText, params GuideBtnData[] BtnData)
    {
        ConfirmBtnLabel.text = ConfirmBtnText;
        MessageLabel.text = Message;
        // Refilled below with only the shown entries, so its indexes line up with CallbackBtnList.
        CallbackList.Clear();
        int Height = 160;
        Height += MessageLabel.height;
        Height += ExitBtn.BtnSprite.height;
        // Only as many entries as there are buttons count toward the height: with 3 BtnData and 2
        // buttons, 2 rows are added and the third entry is ignored.
        Height += Mathf.Min(BtnData.Length, CallbackBtnList.Count) * (CallbackBtnList[0].BtnSprite.height + Define.I_VALUE_10);
        BgSprite.height = Height;
        if(CallbackBtnList != null && CallbackBtnList.Count > 0 )
        {
            // Half the background height minus an offset places the label near the top of the
            // background.
            MessageLabel.cachedTransform.localPosition = new Vector3(Define.F_VALUE_0, Height / Define.I_VALUE_2 - Define.F_VALUE_60, Define.F_VALUE_0);
        }
        else
        {
            MessageLabel.cachedTransform.localPosition = new Vector3(Define.F_VALUE_0, Height / Define.I_VALUE_2 - Define.F_VALUE_80, Define.F_VALUE_0);
        }

        // The first button goes below the label's bottom edge, leaving half the exit button's
        // height plus Define.F_VALUE_50 as a gap.
        float Pos = MessageLabel.cachedTransform.localPosition.y - MessageLabel.height - ExitBtn.BtnSprite.height / Define.I_VALUE_2 - Define.F_VALUE_50;

        for (int i = 0; i < CallbackBtnList.Count; ++i)
        {
            if (BtnData.Length > i)
            {
                CallbackBtnList[i].cachedGameObject.SetActive(true);
                CallbackLabelList[i].text = BtnData[i].Message;
                CallbackList.Add(BtnData[i].Callback);
                CallbackBtnList[i].cachedTransform.localPosition = new Vector3(Define.F_VALUE_0, Pos, Define.F_VALUE_0);
                int ButtonHeight = CallbackBtns[i].BtnSprite.height + Define.I_VALUE_10;
                // Each shown button moves the next slot down by its own height plus
                // Define.I_VALUE_10.
                Pos -= ButtonHeight;
            }
            else
            {
                CallbackBtnList[i].cachedGameObject.SetActive(false);
            }
        }

        // The exit button takes the slot after the last shown button.
        ExitBtn.cachedTransform.localPosition = new Vector3(Define.F_VALUE_0, Pos, Define.F_VALUE_0);
    }

    public void onClickBtn(UIButton button)
    {
        // Closing is requested before the callback runs, so the callback runs with this popup
        // already on its way out.
        onClickExit();
        int index = CallbackBtnList.IndexOf(button);
        // A button with no stored callback, or with a null one, only closes the popup.
        if (index >= 0  && CallbackList.Count > index && CallbackList[index] != null )
        {
            CallbackList[index]();
        }
    }
    #endregion Methods
}
