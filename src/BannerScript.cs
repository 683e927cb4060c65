using UnityEngine;

/// <summary>
/// One page of the banner strip; tapping it opens the banner's link.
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
