/*
 * Opens a link by its type: an in-app web view, the external browser or a scene popup. Empty links
 * and the NONE type do nothing.
 */
using UnityEngine;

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
