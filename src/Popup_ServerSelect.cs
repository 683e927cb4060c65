/*
 * Server selection popup with two server buttons and a connect button. onInit localizes and
 * colours the labels, hides the effect sprites, sets each background's alpha from the stored
 * GameManager.ServerType, and wires the buttons through NGUI EventDelegates bound by method name.
 * onClickServer stores the choice, cross-fades the two backgrounds and replays the effect tweens.
 * Connect only closes the popup, because the choice is already held in GameManager.
 */
using UnityEngine;

public class Popup_ServerSelect : PopupInstance<Popup_ServerSelect>
{
    public GameObject ServerCreateObj1;
    public GameObject ServerCreateObj2;
    public UILabel NewCreateLabel1;
    public UILabel NewCreateLabel2;
    public UIButton ServerBtn1;
    public UIButton ServerBtn2;
    public UISprite ServerBg1;
    public UISprite ServerBg2;
    public TweenAlpha ServerBgTween1;
    public TweenAlpha ServerBgTween2;

    public TweenAlpha EffectAlphaTween;
    public TweenScale EffectScaleTween;
    public UISprite EffectSprite;

    public TweenAlpha Effect2AlphaTween;
    public TweenScale Effect2ScaleTween;
    public UISprite Effect2Sprite;

    public UIButton ConnectBtn;

    static Popup_ServerSelect()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_ServerSelect/Popup_ServerSelect";
    }

    protected override void onInit()
    {
        base.onInit();

        NewCreateLabel1.text = SingleInstance<StringManager>.Instance.getString("ServerSelectEnable");
        NewCreateLabel2.text = SingleInstance<StringManager>.Instance.getString("ServerSelectEnable");

        // The RGB colour is given as 0-1 floats, and alpha defaults to 1.
        NewCreateLabel1.color = new Color(0.40392157f, 0.90588236f, 0.99607843f);
        NewCreateLabel2.color = new Color(0.40392157f, 0.90588236f, 0.99607843f);

        EffectSprite.alpha = 0;
        Effect2Sprite.alpha = 0;

        // ERASHED lights ServerBg2, GRASHED lights ServerBg1 and NONE hides both; any other value
        // leaves the prefab's alphas unchanged.
        switch (SingleInstance<GameManager>.Instance.ServerType)
        {
            case GameManager.ENUM_SERVER_TYPE.ERASHED: ServerBg1.alpha = 0.0f; ServerBg2.alpha = 1.0f; break;
            case GameManager.ENUM_SERVER_TYPE.GRASHED: ServerBg1.alpha = 1.0f; ServerBg2.alpha = 0.0f; break;
            case GameManager.ENUM_SERVER_TYPE.NONE: ServerBg1.alpha = 0.0f; ServerBg2.alpha = 0.0f; break;
        }

        #region ++++EventDelegate Register++++
        EventDelegate ServerBtn1ED = new EventDelegate();
        // Set binds by method-name string, so renaming onClickServer breaks this binding without a
        // compile error. parameters[0] supplies the server type that the handler receives.
        ServerBtn1ED.Set(this, "onClickServer");
        ServerBtn1ED.parameters[0].value = GameManager.ENUM_SERVER_TYPE.ERASHED;
        ServerBtn1.onClick.Add(ServerBtn1ED);

        EventDelegate ServerBtn2ED = new EventDelegate();
        ServerBtn2ED.Set(this, "onClickServer");
        ServerBtn2ED.parameters[0].value = GameManager.ENUM_SERVER_TYPE.GRASHED;
        ServerBtn2.onClick.Add(ServerBtn2ED);

        EventDelegate ConnectBtnED = new EventDelegate();
        ConnectBtnED.Set(this, "onClickConnect");
        ConnectBtn.onClick.Add(ConnectBtnED);
        #endregion
    }

    protected override void onStart()
    {
        base.onStart();

        NGUIManager.WidgetsSort(ServerCreateObj1, 25, UIWidget.Pivot.Right);
        NGUIManager.WidgetsSort(ServerCreateObj2, 25, UIWidget.Pivot.Left);
    }

    void onClickServer(GameManager.ENUM_SERVER_TYPE ServerType)
    {
        SingleInstance<GameManager>.Instance.ServerType = ServerType;
        // Switches on the value just stored; a value other than ERASHED or GRASHED keeps the
        // tweens' previous from/to but still plays them below.
        switch (SingleInstance<GameManager>.Instance.ServerType)
        {
            case GameManager.ENUM_SERVER_TYPE.ERASHED:
                ServerBgTween1.ResetToBeginning();
                // Starting from the current alpha lets a click during a fade continue smoothly
                // instead of jumping.
                ServerBgTween1.from = ServerBg1.alpha;
                ServerBgTween1.to = 0.0f;
                ServerBgTween2.ResetToBeginning();
                ServerBgTween2.from = ServerBg2.alpha;
                ServerBgTween2.to = 1.0f;
                break;
            case GameManager.ENUM_SERVER_TYPE.GRASHED:
                ServerBgTween1.ResetToBeginning();
                ServerBgTween1.from = ServerBg1.alpha;
                ServerBgTween1.to = 1.0f;
                ServerBgTween2.ResetToBeginning();
                ServerBgTween2.from = ServerBg2.alpha;
                ServerBgTween2.to = 0.0f;
                break;
        }

        // Rewinding before Play makes the effects restart on every click, even while a previous
        // run is still playing.
        EffectAlphaTween.ResetToBeginning();
        EffectScaleTween.ResetToBeginning();
        Effect2AlphaTween.ResetToBeginning();
        Effect2ScaleTween.ResetToBeginning();

        ServerBgTween1.Play();
        ServerBgTween2.Play();
        EffectAlphaTween.Play();
        EffectScaleTween.Play();
        Effect2AlphaTween.Play();
        Effect2ScaleTween.Play();
    }

    /// <summary>
    /// Only closes the popup; the selected server is already stored in GameManager.ServerType.
    /// </summary>
    void onClickConnect()
    {
        onClickExit();
    }
}
