/*
 * Shows a modal message box with an optional sprite above the text, and sizes its background
 * around both. Callers show it and then call setMessage, setPopupConfirm or setPopupCancel. Each
 * sets the title and labels, shows or hides the sprite through setSprite, stores callbacks, picks
 * a button layout and ends with RepositionMessage, which reads the sprite's active state. Confirm
 * runs ConfirmCallback and then exits; cancel goes through Remove, which runs CancelCallback.
 * ShowProcess clears both callbacks.
 */
using UnityEngine;

public class Popup_MessageWithSprite : PopupInstance<Popup_MessageWithSprite>
{
    public UILabel MessageLabel;

    public UIButton ConfirmButton;
    public UIButton CancelButton;

    public UILabel ConfirmLabel;
    public UILabel CancelLabel;

    public UILabel TitleLabel;

    public UISprite Image;

    private System.Action ConfirmCallback;
    private System.Action CancelCallback;

    private UISprite BgSprite;

    //============================
    #region 게임 기본함수
    static Popup_MessageWithSprite()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        PopupInstance<Popup_MessageWithSprite>._PopupName = "Prefabs/UI/Popup/Popup_Message/Popup_MessageWithSprite";
    }

    protected override void onInit()
    {
        base.onInit();
        // Buttons bind by method name through EventDelegate, so onClickConfirm and Remove must
        // keep those names.
        BgSprite = GetComponent<UISprite>();
        EventDelegate del = new EventDelegate();
        del.Set(this, "onClickConfirm");
        ConfirmButton.onClick.Add(del);
        EventDelegate _del = new EventDelegate();
        _del.Set(this, "Remove");
        CancelButton.onClick.Add(_del);
    }
    protected override void onStart()
    {
        base.onStart();

        CancelButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_Confirm", "Close"));
    }
    protected override void UIUpdate()
    {
        base.UIUpdate();

        StartCoroutine(BgEffectRator());

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Confirm", "Open");
    }
    protected override void ShowProcess()
    {
        base.ShowProcess();

        ConfirmCallback = null;
        CancelCallback = null;
    }

    #endregion
    //============================
    #region UI 정보 입력

    public void setMessage(string Message, UIAtlas Atlas, string SpriteName, float scale, string Title = null)
    {
        // No confirm callback is passed here, so only the centered confirm button shows; the given
        // title then overwrites the one set inside.
        setPopupConfirm(Message, Atlas, SpriteName, scale, null, null, null, null, null);
        setTitle(Title);
    }

    public void setTitle(string title)
    {
        // Only null falls back to the IntroAlarm string; an empty title is shown as empty.
        if (title == null)
        {
            TitleLabel.text = SingleInstance<StringManager>.Instance.getBuildString("IntroAlarm");
        }
        else
        {
            TitleLabel.text = title;
        }
    }

    public void setPopupCancel(string Message, UIAtlas Atlas, string SpriteName, float scale, System.Action _ConfirmCallback, string ConfirmString = null, string TitleString = null)
    {
        setTitle(TitleString);

        ConfirmLabel.text = !string.IsNullOrEmpty(ConfirmString) ? ConfirmString : SingleInstance<StringManager>.Instance.getBuildString("Confirm");
        // setSprite must run before RepositionMessage, which measures the sprite only while it is
        // active.
        setSprite(Atlas, SpriteName, scale);
        setMessage(null, Color.white, Message);
        ConfirmCallback = _ConfirmCallback;
        // One callback serves both confirm and Remove, so it runs on confirm and again whenever
        // Remove runs.
        CancelCallback = _ConfirmCallback;

        ButtonPosition(false);
        RepositionMessage();
    }

    public void setPopupConfirm(string Message, UIAtlas Atlas, string SpriteName, float scale, System.Action _ConfirmCallback, System.Action _CancelCallback = null, string ConfirmString = null, string CancelString = null, string TitleString = null)
    {
        setTitle(TitleString);

        ConfirmLabel.text = !string.IsNullOrEmpty(ConfirmString) ? ConfirmString : SingleInstance<StringManager>.Instance.getBuildString("Confirm");
        CancelLabel.text = !string.IsNullOrEmpty(CancelString) ? CancelString : SingleInstance<StringManager>.Instance.getBuildString("Cancel");
        setSprite(Atlas, SpriteName, scale);
        setMessage(null, Color.white, Message);

        setConfirmCallback(_ConfirmCallback, _CancelCallback);
        RepositionMessage();
    }

    private void setSprite(UIAtlas atlas, string SpriteName, float scale)
    {
        // The sprite shows only when there is both an atlas and a non-empty name. Otherwise it is
        // hidden and takes no space in the layout.
        if ((atlas != null) && (!string.IsNullOrEmpty(SpriteName)))
        {
            Image.cachedGameObject.SetActive(true);
            Image.atlas = atlas;
            Image.spriteName = SpriteName;
            SingleInstance<GameManager>.Instance.setSpriteOriginSize(Image, scale);
        }
        else
        {
            Image.cachedGameObject.SetActive(false);
        }
    }

    private void setConfirmCallback(System.Action _Callback, System.Action _CancelCallback)
    {
        ConfirmCallback = _Callback;
        CancelCallback = _CancelCallback;

        // A confirm callback selects the two-button layout; without one, only the centered confirm
        // button shows.
        if (ConfirmCallback == null)
        {
            ButtonPosition(false);
        }
        else
        {
            ButtonPosition(true);
        }
    }

    private void setMessage(string SpecialMsg, Color specialColor, string Msg)
    {
        // The pivot is reset to Center on each call, so SetPivot must come after the set methods
        // to take effect.
        MessageLabel.pivot = UIWidget.Pivot.Center;
        if (!string.IsNullOrEmpty(SpecialMsg))
        {
            MessageLabel.text = CommonNew.StrBuilder.AppendFormat("[c][b][{0}]{1}[-][/b[/c]]\n{2}", NGUIText.EncodeColor24(specialColor), SpecialMsg, Msg).ToString();
        }
        else
        {
            MessageLabel.text = Msg;
        }
    }

    private void ButtonPosition(bool IsCancel)
    {
        if (IsCancel)
        {
            //버튼 사이즈 115
            Vector3 ConfirmPos = ConfirmButton.cachedTransform.localPosition;
            ConfirmPos.x = 115;
            ConfirmButton.cachedTransform.localPosition = ConfirmPos;

            CancelButton.cachedGameObject.SetActive(true);

            Vector3 CancelPos = CancelButton.cachedTransform.localPosition;
            CancelPos.x = -115;
            CancelButton.cachedTransform.localPosition = CancelPos;
        }
        else
        {
            Vector3 ConfirmPos = ConfirmButton.cachedTransform.localPosition;
            ConfirmPos.x = 0;
            ConfirmButton.cachedTransform.localPosition = ConfirmPos;

            CancelButton.cachedGameObject.SetActive(false);
        }
    }

    private void RepositionMessage()
    {
        int TopSpace = 70; // 윗 레이블 거리

        int ImageHeight = Image.cachedGameObject.activeSelf ? Image.height : 0;
        int BoomSpace = 48;
        int centerLineSpace = ImageHeight > 0 ? 60 : 0;
        // With a sprite, a 60-unit gap plus 30 extra is reserved; without one there is no gap and
        // 60 extra.
        int addSpace = ImageHeight > 0 ? 30 : 60;

        // Example with a 60-high label, an 80-high button and a 100-high sprite: 60 + 70 + 80 +
        // 100 + 48 + 60 + 30 = 448. Without the sprite it is 60 + 70 + 80 + 48 + 60 = 318, which
        // the 340 floor raises.
        int size = MessageLabel.height + TopSpace + ConfirmButton.BtnSprite.height + ImageHeight + BoomSpace + centerLineSpace + addSpace;

        int MinWidth = 500; // 최소 넓이
        int Space = 100;

        size = Mathf.Max(size, 340);
        //높이를 기준으로 버튼 위치 지정
        float centerY = -size / 2f + BoomSpace + ConfirmButton.BtnSprite.height / 2; // 밑에서 48만큼 여백 -

        // Button centers sit 48 above the bottom edge plus half a button. For size 448 that is
        // -224 + 48 + 40 = -136.
        ConfirmButton.cachedTransform.localPosition = new Vector3(ConfirmButton.cachedTransform.localPosition.x, centerY, 0);
        CancelButton.cachedTransform.localPosition = new Vector3(CancelButton.cachedTransform.localPosition.x, centerY, 0);

        // The sprite center sits 70 below the top edge, minus half the gap and half its own
        // height: 224 - 70 - 30 - 50 = 74.
        Image.cachedTransform.localPosition = new Vector3(Image.cachedTransform.localPosition.x, size / 2f - TopSpace - (centerLineSpace / 2) - (ImageHeight / 2), 0);
        // The label goes below the sprite: 74 - 30 - 50 - 30 = -36 with spacingY 0. Without a
        // sprite, half the extra space is subtracted instead: the hidden sprite sits at 170 - 70 =
        // 100, and the label at 100 - 30 - 30 = 40.
        MessageLabel.cachedTransform.localPosition = new Vector3(MessageLabel.cachedTransform.localPosition.x, Image.cachedTransform.localPosition.y - (MessageLabel.height / 2) - (ImageHeight / 2) - (centerLineSpace / 2) - (centerLineSpace <= 0 ? (addSpace / 2) : 0f) - (MessageLabel.spacingY / 2f), 0f);
        BgSprite.height = size;
        // Width is the label width plus 100, never under 500; the sprite width is not considered.
        BgSprite.width = Mathf.Max(MinWidth, MessageLabel.width + Space);

        TitleLabel.width = BgSprite.width - 40;
        TitleLabel.cachedTransform.localPosition = new Vector3(0, BgSprite.height * 0.5f - 40, 0);
    }

    #endregion
    //============================
    #region 버튼 클릭

    void onClickConfirm()
    {
        if (ConfirmCallback != null)
        {
            ConfirmCallback();
        }

        onClickExit();
    }

    public override void Remove()
    {
        //캔슬 콜백이 없으면 취소를 누르지 않았으니 선언하지 않음
        if (CancelCallback != null)
        {
            CancelCallback();
        }

        base.Remove();
    }

    public void SetPivot(UIWidget.Pivot p)
    {
        MessageLabel.pivot = p;
    }
    #endregion
}
