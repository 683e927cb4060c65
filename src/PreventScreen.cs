/*
 * Covers the screen height beyond PopupManager's defined layout height with two bars, one above
 * and one below. Target points at the instance currently in use and is cleared when it stops being
 * used.
 */
using UnityEngine;

public class PreventScreen : Common_Init 
{
	public UISprite BottomSprite;
	public UISprite TopSprite;

	private static PreventScreen _Target;
	public static PreventScreen Target
	{
		get{return _Target;}
	}

	/// <summary>
	/// Does nothing unless the screen is taller than the defined height; the bars are made as a
	/// root-level object scaled like the given UI root.
	/// </summary>
	public static void Show(UIRoot root)
	{
		Vector2 ScreenSize = SingleInstance<PopupManager>.Instance.ScreenSize;

		if(ScreenSize.y > SingleInstance<PopupManager>.Instance.DefineScreenHeight)
		{
            GameObject obj = Resources.Load("Prefabs/Common/PreventScreen") as GameObject;
			PreventScreen script = NGUITools.AddChild(null, obj).GetComponent<PreventScreen>();
			
			script.cachedTransform.localScale = root.cachedTransform.localScale;
			script.cachedTransform.localPosition = Vector3.zero;
			script.setScreenSize(ScreenSize.x, ScreenSize.y, SingleInstance<PopupManager>.Instance.DefineScreenHeight);
		}
	}

	protected override void onUse ()
	{
		base.onUse ();
		_Target = this;
	}
	
	protected override void onNotUse ()
	{
		base.onNotUse ();
		_Target = null;
	}

	private void setScreenSize(float ScreenSizeWidth, float ScreenSizeHeight, float DefineScreenSizeHeight)
	{
		// Each bar gets half the extra height, rounded up, plus one. With a 1280 by 800 screen and
		// a defined height of 720, each bar is 1280 by 41, placed at y 359 and -359.
		float ResizeHeight = ScreenSizeHeight - DefineScreenSizeHeight;

		BottomSprite.width = Mathf.CeilToInt(ScreenSizeWidth);
		BottomSprite.height = Mathf.CeilToInt(ResizeHeight / 2) + 1;

		TopSprite.width = BottomSprite.width;
		TopSprite.height = BottomSprite.height;

		TopSprite.cachedTransform.localPosition = new Vector3(0, DefineScreenSizeHeight /2 - 1, 0);
		BottomSprite.cachedTransform.localPosition = new Vector3(0, -DefineScreenSizeHeight/2 + 1,0);
	}
}
