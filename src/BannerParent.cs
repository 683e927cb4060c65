/*
 * Base of all banners: it holds the image URL, a file name taken from that URL, the folder
 * BannerImage, and a link that a click opens through ClickedUrl. GetTexture loads a saved image
 * from under the external asset path and returns null when the file is absent.
 */
using System.IO;
using UnityEngine;
using SimpleJSON;

public class BannerParent
{
	string Link;
	ClickedUrl.ViewOnline LinkType;

	/// <summary>
	/// Lets subclasses skip the image and link fields that the other constructors set.
	/// </summary>
	protected BannerParent() {}

	public BannerParent(string ImageUrl, string Link, ClickedUrl.ViewOnline LinkType)
	{
		this.ImageUrl = ImageUrl;
		// The file is saved under the last part of the URL; a bare file name stays as it is.
		ImageName = Path.GetFileName(ImageUrl);
		FolderName = "BannerImage";
		this.Link = Link;
		this.LinkType = LinkType;
	}

	public BannerParent(JSONNode data) : this(data["b_url"].Value, data["l_url"].Value, (ClickedUrl.ViewOnline)data["l_type"].AsInt)
	{
	}

	public string ImageUrl { get; private set; }
	public string ImageName { get; private set; }
	public string FolderName { get; protected set; }

	public void OnClick()
	{
		ClickedUrl.Open(Link, LinkType);
	}

	public Texture GetTexture(string sPath)
	{
		string FilePath = CommonNew.StrBuilder.AppendFormat("{0}/{1}", GameManager.ExternalAssetPath, sPath).ToString();
		if (!File.Exists(FilePath))
			return null;

		// LoadImage replaces the 2x2 size with the size of the decoded image.
		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
		texture.LoadImage(File.ReadAllBytes(FilePath));
		return texture;
	}
}
