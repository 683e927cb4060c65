/*
 * Shows a two-button message whose texts depend on the slot type, EQUIP or CREATURE. setFullType
 * picks the message and button texts, stores an optional callback and sizes the box. The slot
 * button opens the matching Squad or Equip popup and closes this one. The stage-enter button
 * closes this one and then runs the callback.
 */
using UnityEngine;

public class Popup_SlotFull : PopupInstance<Popup_SlotFull>
{
    public UILabel MessageLabel;

    public UIButton StageEnterButton;

    public UIButton SlotConfirmButton;
    public UILabel SlotConfirmLabel;

    private System.Action ConfirmCallback;

    public enum ENUM_SLOT_FULL_TYPE
    {
        EQUIP = 0,
        CREATURE
    }

    /// <summary>
    /// Defaults to EQUIP until setFullType sets it; onClickSlotFull reads it to pick the popup.
    /// </summary>
    private ENUM_SLOT_FULL_TYPE Type;
    private UISprite BgSprite;

    //============================
    #region 게임 기본함수
    static Popup_SlotFull()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        PopupInstance<Popup_SlotFull>._PopupName = "Prefabs/UI/Popup/Popup_Message/Popup_SlotFull";
    }

    protected override void onInit()
    {
        base.onInit();
        BgSprite = GetComponent<UISprite>();
        // Handlers are bound by method name through EventDelegate, so renaming them breaks the
        // buttons silently.
        EventDelegate del = new EventDelegate();
        del.Set(this, "onClickStageEnter");
        StageEnterButton.onClick.Add(del);
        EventDelegate _del = new EventDelegate();
        _del.Set(this, "onClickSlotFull");
        SlotConfirmButton.onClick.Add(_del);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        StartCoroutine(BgEffectRator());

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Confirm", "Open");
    }
    #endregion
    //============================
    #region UI 정보 입력

    public void setFullType(ENUM_SLOT_FULL_TYPE _Type, System.Action _ConfirmCallback = null)
    {
        string strMessage = null;
        string strConfirm = null;

        Type = _Type;
        switch (Type)
        {
            case ENUM_SLOT_FULL_TYPE.CREATURE:
                strMessage = SingleInstance<StringManager>.Instance.getString("SlotFullCreature");
                strConfirm = SingleInstance<StringManager>.Instance.getString("SlotFullCreatureBtn");
                break;
            case ENUM_SLOT_FULL_TYPE.EQUIP:
                strMessage = SingleInstance<StringManager>.Instance.getString("SlotFullEquip");
                strConfirm = SingleInstance<StringManager>.Instance.getString("SlotFullEquipBtn");
                break;
        }

        // The callback is kept for the stage-enter button only.
        ConfirmCallback = _ConfirmCallback;
        setMessage(null, Color.white, strMessage);
        SlotConfirmLabel.text = strConfirm;

        RepositionMessage();
    }

    private void setMessage(string SpecialMsg, Color specialColor, string Msg)
    {
        if (!string.IsNullOrEmpty(SpecialMsg))
        {
            MessageLabel.text = CommonNew.StrBuilder.AppendFormat("[c][b][{0}]{1}[-][/b[/c]]\n{2}", NGUIText.EncodeColor24(specialColor), SpecialMsg, Msg).ToString();
        }
        else
        {
            MessageLabel.text = Msg;
        }
    }

    private void RepositionMessage()
    {
        int size = 194 + MessageLabel.height; // 버튼 거리 160 거기에서 50 올림

        // Height is the label height plus 214, with 340 as the floor. A 100-high label gives 340;
        // a 150-high label gives 364.
        size = Mathf.Max(size + 20, 340);
        float centerY = -size / 2f + 48 + SlotConfirmButton.BtnSprite.height / 2; // 밑에서 48만큼 여백 -

        // Both buttons share one row 48 above the bottom edge; their x positions come from the
        // prefab.
        SlotConfirmButton.cachedTransform.localPosition = new Vector3(SlotConfirmButton.cachedTransform.localPosition.x, centerY, 0);
        StageEnterButton.cachedTransform.localPosition = new Vector3(StageEnterButton.cachedTransform.localPosition.x, centerY, 0);

        centerY += SlotConfirmButton.BtnSprite.height / 2; // 버튼의 윗사이드 위치를 구하려면 센터에서 반만큼을 추가해준다
        // The message is centered between the button top and a point 38 below the top edge, less
        // spacingY. Unlike Popup_Message, there is no extra 5-unit drop.
        centerY = (size / 2 - centerY - 38 - MessageLabel.spacingY) / 2f + centerY;

        MessageLabel.cachedTransform.localPosition = new Vector3(MessageLabel.cachedTransform.localPosition.x, centerY, 0);
        // Only the background height is set; its width stays as the prefab has it.
        BgSprite.height = size;
    }

    #endregion
    //============================
    #region 버튼 클릭

    void onClickSlotFull()
    {
        switch (Type)
        {
            case ENUM_SLOT_FULL_TYPE.CREATURE:
                // The matching popup opens with setViewTab(false) before this one closes.
                PopupInstance<Popup_Squad>.Show().setViewTab(false);
                break;
            case ENUM_SLOT_FULL_TYPE.EQUIP:
                PopupInstance<Popup_Equip>.Show().setViewTab(false);
                break;
        }

        onClickExit();
    }

    void onClickStageEnter()
    {
        // This popup closes first and the callback runs afterward.
        onClickExit();

        if (ConfirmCallback != null)
        {
            ConfirmCallback();
        }
    }

    #endregion
}
