using SimpleJSON;

public class BannerImage : Banner
{
	/// <summary>
	/// Builds a Banner from the same JSON and adds nothing.
	/// </summary>
	public BannerImage(JSONNode data, int UserNo) : base(data, UserNo)
	{
	}
}
