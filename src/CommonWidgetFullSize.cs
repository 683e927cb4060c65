/*
 * On Awake, sizes the UIWidget on the same object to the popup manager's screen width and its
 * defined screen height.
 */
using UnityEngine;

public class CommonWidgetFullSize : MonoBehaviour
{
	void Awake()
	{
		UIWidget uiwidget = GetComponent<UIWidget>();
		Vector2 BgSize = SingleInstance<PopupManager>.Instance.ScreenSize;

		uiwidget.width = NGUIManager.RoundToInt(BgSize.x);
		uiwidget.height = NGUIManager.RoundToInt(SingleInstance<PopupManager>.Instance.DefineScreenHeight);
	}
}
