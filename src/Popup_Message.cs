/*
 * Shows a modal message box with a title, text and one or two buttons, and sizes its background to
 * fit the text. Callers show it and then call setMessage, setPopupConfirm or setPopupCancel. Each
 * of these sets the labels, stores callbacks, chooses a button layout and finishes with
 * RepositionMessage. The confirm button runs ConfirmCallback and then exits; the cancel button
 * goes through Remove, which runs CancelCallback. ShowProcess clears both callbacks, so anything
 * set before it runs is lost.
 */
using UnityEngine;

public class Popup_Message : PopupInstance<Popup_Message>
{
    public UILabel MessageLabel;

    public UIButton ConfirmButton;
    public UIButton CancelButton;

    public UILabel ConfirmLabel;
    public UILabel CancelLabel;

    public UILabel TitleLabel;

    private System.Action ConfirmCallback;
    private System.Action CancelCallback;

    private UISprite BgSprite;

    //============================
    #region 게임 기본함수
    static Popup_Message()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        PopupInstance<Popup_Message>._PopupName = "Prefabs/UI/Popup/Popup_Message/Popup_Message";
    }

    /// <summary>
    /// Buttons are bound by method name through EventDelegate, so renaming onClickConfirm or Remove
    /// breaks the binding without a compile error.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();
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

        // Every UI update restarts the background effect and replays the open sound.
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

    public void setMessage(string Message, string Title = null)
    {
        // Passing no confirm callback gives the single centered button, and the title given here
        // then replaces the one setPopupConfirm set.
        setPopupConfirm(Message, null, null, null, null, null);
        setTitle(Title);
    }

    internal void Reset()
    {
        // This only re-shows the UI and raises _IsUIUpdate; texts and callbacks set earlier stay
        // as they are.
        ShowUI();
        _IsUIUpdate = true;
    }

    public void setTitle(string title)
    {
        // A null or empty title falls back to the IntroAlarm build string.
        if (title == null || title.Length == 0)
        {
            TitleLabel.text = SingleInstance<StringManager>.Instance.getBuildString("IntroAlarm");
        }
        else
        {
            TitleLabel.text = title;
        }
    }

    public void setPopupCancel(string Message, System.Action _ConfirmCallback, string ConfirmString = null, string TitleString = null)
    {
        setTitle(TitleString);

        ConfirmLabel.text = !string.IsNullOrEmpty(ConfirmString) ? ConfirmString : SingleInstance<StringManager>.Instance.getBuildString("Confirm");
        // No cancel label is set, because the single-button layout below hides the cancel button.
        setMessage(null, Color.white, Message);
        ConfirmCallback = _ConfirmCallback;
        // The same callback is stored for both paths, so it runs on confirm and also whenever
        // Remove runs.
        CancelCallback = _ConfirmCallback;

        ButtonPosition(false);
        RepositionMessage();
    }

    public void setPopupConfirm(string Message, System.Action _ConfirmCallback = null, System.Action _CancelCallback = null, string ConfirmString = null, string CancelString = null, string TitleString = null)
    {
        setTitle(TitleString);

        ConfirmLabel.text = !string.IsNullOrEmpty(ConfirmString) ? ConfirmString : SingleInstance<StringManager>.Instance.getBuildString("Confirm");
        CancelLabel.text = !string.IsNullOrEmpty(CancelString) ? CancelString : SingleInstance<StringManager>.Instance.getBuildString("Cancel");
        setMessage(null, Color.white, Message);

        // This must come before RepositionMessage, which keeps each button's x position and only
        // sets y.
        setConfirmCallback(_ConfirmCallback, _CancelCallback);
        RepositionMessage();
    }

    private void setConfirmCallback(System.Action _Callback, System.Action _CancelCallback)
    {
        ConfirmCallback = _Callback;
        CancelCallback = _CancelCallback;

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
        // The pivot is reset to Center on every call, so SetPivot only takes effect when called
        // after the set methods.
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

    /// <summary>
    /// Two buttons sit at x = 115 (confirm) and x = -115 (cancel); a single button sits at x = 0
    /// with cancel hidden.
    /// </summary>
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
        int TopSpace = 40; // 윗 레이블 거리
        int size = 194 + MessageLabel.height + TopSpace; // 버튼 거리 160 거기에서 50 올림
        int MinWidth = 500; // 최소 넓이
        int Space = 100;

        // Height is the label height plus 194 and the 40-unit top gap, then 20 more, with 340 as
        // the floor. A 60-high label gives 314, which is raised to 340; a 200-high label gives
        // 454.
        size = Mathf.Max(size + 20, 340);

        //높이를 기준으로 버튼 위치 지정
        float centerY = -size / 2f + 48 + ConfirmButton.BtnSprite.height / 2; // 밑에서 48만큼 여백 -

        // Button centers sit 48 above the bottom edge plus half a button. For size 340 and an
        // 80-high button that is -170 + 48 + 40 = -82.
        ConfirmButton.cachedTransform.localPosition = new Vector3(ConfirmButton.cachedTransform.localPosition.x, centerY, 0);
        CancelButton.cachedTransform.localPosition = new Vector3(CancelButton.cachedTransform.localPosition.x, centerY, 0);

        centerY += ConfirmButton.BtnSprite.height / 2; // 버튼의 윗사이드 위치를 구하려면 센터에서 반만큼을 추가해준다
        // The message is centered between the button top and a point 38 below the top edge, less
        // spacingY. Continuing the example, the button top is -42, so (170 + 42 - 38) / 2 - 42 =
        // 45 with spacingY 0, and the label is then set 5 lower at 40.
        centerY = (size / 2 - centerY - 38 - MessageLabel.spacingY) / 2f + centerY;

        MessageLabel.cachedTransform.localPosition = new Vector3(MessageLabel.cachedTransform.localPosition.x, centerY - 5, 0);
        BgSprite.height = size;
        // Width is the label width plus 100 of margin, but never under 500.
        BgSprite.width = Mathf.Max(MinWidth, MessageLabel.width + Space);

        TitleLabel.width = BgSprite.width - 40;
        // The title spans the width minus 40 and sits 40 below the top edge.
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
