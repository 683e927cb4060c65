/*
 * Provides the frame around a web page: a title label, an exit button and a back button that
 * starts hidden. `onInit` binds both buttons by method name. It also works out top and bottom
 * margins in screen pixels, scaling UI sizes by the ratio of screen width to the defined maximum
 * width. `StartWebView` shows the title label only when a title is given.
 */
using UnityEngine;

public class Popup_Webview : PopupInstance<Popup_Webview> {
    public UILabel TitleLabel;  // Webview 타이틀.
    public UIButton ExitBtn;    // 창을 나가는 버튼
    public UIButton BackBtn;        // Webview Back버튼
	public UISprite TopBgSprite;
    static Popup_Webview()
    {
        _IsBg = false;
        _IsBgExit = false;          // 이거 true로하면 아무대나 누르면 창이 닫힙니다.
        _IsPreventTouch = true;    // 이건 상단 뭉치랑 하단 뭉치 터치 방지 설정.
        _PopupName = "Prefabs/UI/Popup/Popup_Webview/Popup_Webview";
    }

    /// <summary>
    /// These margins are computed once in `onInit` and only read afterwards through the properties
    /// below.
    /// </summary>
    private int _TopMargin;
    private int _BottomMargin;
    private int TopMargin
    {
        get
        {
            return _TopMargin;
        }
    }

    private int BottomMargin
    {
        get
        {
            return _BottomMargin;
        }
    }

    protected override void onInit() {
        base.onInit();
        EventDelegate exit = new EventDelegate();
        exit.Set(this, "onClickExit");
        ExitBtn.onClick.Add(exit);

        EventDelegate back = new EventDelegate();
        back.Set(this, "onClickBack");
        BackBtn.onClick.Add(back);
		
		// Example: a 1080-pixel-wide screen with a maximum width of 720 gives a ratio of 1.5. If
		// `ScreenSize.y` exceeds `DefineScreenHeight` by 120, `height2` is 60, so a 100-high top
		// sprite yields floor((100 + 60) × 1.5) = 240.
		float ratio = (float)Screen.width / SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth;
        float height2 = (SingleInstance<PopupManager>.Instance.ScreenSize.y - SingleInstance<PopupManager>.Instance.DefineScreenHeight) / 2f;
		
		_TopMargin = Mathf.FloorToInt((TopBgSprite.height + height2) * ratio);
        _BottomMargin = Mathf.FloorToInt(PreventScreen.Target.BottomSprite.height * ratio);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        // The back button is hidden on every `UIUpdate`, and `IsActiveBackBtn` can show it again.
        BackBtn.cachedGameObject.SetActive(false);
    }

    // Webview back버튼 활성화/비활성화
    void IsActiveBackBtn (bool data)
    {
        BackBtn.cachedGameObject.SetActive(data);
    }

    // 웹뷰 타이틀 설정.
    public void StartWebView (string Url, string Title = null)
    {
        if (string.IsNullOrEmpty(Title))
        {
            TitleLabel.cachedGameObject.SetActive(false);
        }
        else
        {
            TitleLabel.cachedGameObject.SetActive(true);
            TitleLabel.text = Title;
        }

    }

    // 뒤로가기
    void onClickBack ()
    {
    }

    protected override void onClickExit()
    {
        base.onClickExit();
    }

}
