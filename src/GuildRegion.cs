/*
 * Describes one selectable region, either a main region or a sub-region of a main one, and looks
 * up its display text by key. Each instance gets a number from a static counter starting at 1, and
 * cells compare it against the current selection.
 */
using UnityEngine;

public class GuildRegion
{
	static int DataNoOrder = 0;
	int _DataNo;

	Popup_GuildRegion.ENUM_REGION_TYPE _type;
	int _RegionMain;
	int _RegionSub;
	string _RegionText;

	protected GuildRegion() {}
	public GuildRegion(Popup_GuildRegion.ENUM_REGION_TYPE type, int Main, int Sub = 1):this ()
	{
		_DataNo = ++DataNoOrder;

		_type = type;
		_RegionMain = Main;
		_RegionSub = Sub;
	}
	public int DataNo 
	{
		get { return _DataNo; }
	}
	public Popup_GuildRegion.ENUM_REGION_TYPE RegionType
	{
		get { return _type; }
	}
	public int RegionMain
	{
		get { return _RegionMain; }
	}
	public int RegionSub
	{
		get { return _RegionSub; }
	}
	public string RegionText
	{
		get 
		{ 
			string _string = string.Empty;

			switch(_type)
			{
				case Popup_GuildRegion.ENUM_REGION_TYPE.MAIN:
					_string = SingleInstance<StringManager>.Instance.getGuildRegionString(RegionMain.ToString());
					break;
				case Popup_GuildRegion.ENUM_REGION_TYPE.SUB:
					// Sub-region keys take the form main-sub, so main 3 with sub 2 looks up "3-2".
					_string = SingleInstance<StringManager>.Instance.getGuildRegionString(CommonNew.StrBuilder2.AppendFormat("{0}-{1}", RegionMain, RegionSub).ToString());
					break;
			}


			return _string;
		}
	}
}
