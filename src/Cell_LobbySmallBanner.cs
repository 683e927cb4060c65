using UnityEngine;

/// <summary>
/// One notice banner in the lobby's small banner scroll; tapping it opens the banner's link.
/// </summary>
public class Cell_LobbySmallBanner : Cell_Base
{
	public UITexture texture;

	public BannerNotice banner { get; private set; }

	/// <summary>
	/// The lobby downloads notice banners into the SmallBanner folder.
	/// </summary>
	public override void SetCell(object data)
	{
		banner = data as BannerNotice;
		texture.mainTexture = banner.GetTexture(CommonNew.StrBuilder.AppendFormat("SmallBanner/{0}", banner.ImageName).ToString());
	}

	void OnClick()
	{
		banner.OnClick();
	}
}
