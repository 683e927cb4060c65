/*
 * A lobby list cell for a notice banner: SetCell loads its image from the SmallBanner folder, and
 * a click opens its link.
 */
using UnityEngine;

public class Cell_LobbySmallBanner : Cell_Base
{
	public UITexture texture;

	public BannerNotice banner { get; private set; }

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
