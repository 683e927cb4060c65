/*
 * A server banner for the lobby or the shop: BannerParent reads the image and link, then this
 * constructor reads the number, view type, depth and daily flag. IsEnableView shows the banner
 * only on its own screen, and only when no hide time is saved or the server clock has reached it.
 */
using UnityEngine;
using SimpleJSON;

// A daily banner the player hides stays hidden until the time saved under BannerKey.
public class Banner : BannerParent
{
	public enum ENUM_VIEW_TYPE
	{
		LOBBY,
		SHOP,
	}

	int UserNo;
	ENUM_VIEW_TYPE ViewType;

	public Banner(JSONNode data, int UserNo) : base(data)
	{
		this.UserNo = UserNo;
		BannerNo = data["b_no"].AsInt;
		ViewType = (ENUM_VIEW_TYPE)data["view_type"].AsInt;
		ViewDepth = data["depth"].AsInt;
		IsDaily = data["is_daily"].AsBool;
	}

	public int BannerNo { get; private set; }
	public int ViewDepth { get; private set; }
	public bool IsDaily { get; private set; }

	public string BannerKey
	{
		// The key is per user and per banner, e.g. user 12 and banner 3 give Banner_12_3.
		get { return CommonNew.StrBuilder.AppendFormat("Banner_{0}_{1}", UserNo, BannerNo).ToString(); }
	}

	public bool IsEnableView(ENUM_VIEW_TYPE Type)
	{
		if (Type != ViewType)
			return false;

		string HideTime = SingleInstance<ClientDataManager>.Instance.getUserClientData(BannerKey);
		return string.IsNullOrEmpty(HideTime) || SingleInstance<GameManager>.Instance.NowTime >= int.Parse(HideTime);
	}
}
