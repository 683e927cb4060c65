using UnityEngine;

/// <summary>
/// Passes a click on this UI object to its banner's link.
/// </summary>
public class BannerScript : Common_Cached
{
	public BannerParent banner;
	public UITexture Texture;

	void OnClick()
	{
		banner.OnClick();
	}
}
