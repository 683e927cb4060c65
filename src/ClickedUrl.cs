using UnityEngine;

/// <summary>
/// How a banner link opens: in the game's web view, in the device browser, or as a game screen
/// named by the link.
/// </summary>
public static class ClickedUrl
{
	public enum ViewOnline
	{
		NONE,
		WEB_VIEW,
		BROWSER,
		POPUP,
	}

	public static void Open(string Link, ViewOnline Type)
	{
		if (string.IsNullOrEmpty(Link))
			return;

		switch (Type)
		{
		case ViewOnline.WEB_VIEW:
			PLServiceManager.WebView.startWebView(Link, null, PLWebViewPlugin.PLWebViewType.TITLE_BAR_01);
			break;
		case ViewOnline.BROWSER:
			Application.OpenURL(Link);
			break;
		case ViewOnline.POPUP:
			SceneObj.SceneTarget.onClickBtn(Link);
			break;
		}
	}
}
