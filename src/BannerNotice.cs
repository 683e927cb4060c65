/*
 * Builds a banner from JSON image name, number and link type.
 */
using UnityEngine;
using SimpleJSON;

public class BannerNotice : BannerParent  {

	
	public BannerNotice(JSONNode data) : base(data["image_name"].Value, data["no"].Value, (ClickedUrl.ViewOnline)data["link_type"].AsInt)
	{
		
	}
}
