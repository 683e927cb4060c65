/*
 * Opens a URL in a native Android activity through a Java plugin class. runActivityComplete then
 * builds a WebViewObject that loads the saved URL. The Java side reports the back-navigation state
 * through urlLoading, and CloseWebView destroys this object before calling closeCallback.
 */
using UnityEngine;
using System;

public class PLWebViewPlugin : MonoBehaviour
{

	public Action<bool> canGoBackCallback;
	public Action closeCallback;

	public enum PLWebViewType
	{
		NO_TITLE_BAR,
		TITLE_BAR_01 // [Webview Process Exit 오류] 회피용.
	}

	AndroidJavaObject currentActivity;
	string _url = string.Empty;

	int[] margins = new int[4];

	public void setMargin (int margin) {
		setMargin(margin, margin, margin, margin);
	}
	public void setMargin (int left, int top, int right, int bottom) {
		margins[0] = left;
		margins[1] = top;
		margins[2] = right;
		margins[3] = bottom;
	}

	public void startWebView(string url, Action<bool> canGoBack = null, PLWebViewType webType = PLWebViewType.NO_TITLE_BAR) {
		// A "?" is added when missing so the language parameter can always follow. For example,
		// "page" becomes "page?&lang=X", and "page?a=1" becomes "page?a=1&lang=X".
		if(!url.Contains("?")) {
			url += "?";
		}
		url += string.Format("&lang={0}", SingleInstance<GameManager>.Instance.GameLanguage);

		this.OpenWebView (url, canGoBack, webType);
	}

	//웹뷰 플러그인으로 이용할 경우는 전역 설정 코드
	public void OpenWebView (string url, Action<bool> canGoBack = null, PLWebViewType webType = PLWebViewType.NO_TITLE_BAR) {
		// Passing null keeps any callback that was set earlier.
		if (canGoBack != null) canGoBackCallback = canGoBack;
		
		_url = url;

		// Margins are reset to 0 on every open, which overrides any earlier setMargin call.
		this.setMargin (0);

		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.selberix.webview.WebPlugin");
		unityPlayer.CallStatic("loadActivity", url, margins[0].ToString(), margins[1].ToString(), margins[2].ToString(), margins[3].ToString(), webType.ToString());
	}

	public void runActivityComplete(PLWebViewType webType = PLWebViewType.NO_TITLE_BAR) {
		
		WebViewObject webViewObject = gameObject.AddComponent<WebViewObject>();
		webViewObject.Init(webType.ToString(), (msg) => {	}, false);
		
		// 웹뷰 준비 완료 되는 시점에 요걸 호출 해준다.
		webViewObject.SetVisibility(true);
		
		webViewObject.LoadURL(_url);
		// Off Android, injected script defines window.Unity.call, which passes a message by
		// briefly adding an iframe whose src is "unity:" plus the message.
		if(Application.platform != RuntimePlatform.Android) {
			webViewObject.EvaluateJS("window.addEventListener('load', function() {"
				+"\twindow.Unity = {"
  				+"\t\tcall:function(msg) {"
				+"\t\t\tvar iframe = document.createElement('IFRAME');"
				+"\t\t\tiframe.setAttribute('src', 'unity:' + msg);"
				+"\t\t\tdocument.documentElement.appendChild(iframe);"
				+"\t\t\tiframe.parentNode.removeChild(iframe);"
				+"\t\t\tiframe = null;"
				+"\t\t}"
				+"\t}}, false);");
		}
		
		_webViewObject = webViewObject;
	}

	WebViewObject _webViewObject;
	public void GoBack () {
		_webViewObject.GoBack ();
	}

	public void CloseWebView () {
		Destroy (gameObject);
		if (closeCallback != null) closeCallback ();
	}

//	URL callback for web plugin
//	called by [WebPresenter.java]
	public void urlLoading(string canGoBackFlag) {
		// Only the exact string "1" means the page can go back. Anything else gives false.
		bool bCGBF = canGoBackFlag.CompareTo("1") == 0 ? true : false;
       
        if (canGoBackCallback != null) canGoBackCallback(bCGBF);
	}

}
