/*
 * Reward box parsed from a two-element JSON array: a box type number and a reward object. A static
 * switch maps each box type to an image name.
 */
using UnityEngine;
using SimpleJSON;

public class StageRewardBox
{
	static private string NoneBoxImage = "chest0";
	static private string BoxImage1 = "chest1";
	static private string BoxImage2 = "chest2";
	static private string BoxImage3 = "chest2";
	static private string BoxImage4 = "chest3";
	static private string BoxImage5 = "chest5";
	static private string BoxImage6 = "chest6";
	public enum ENUM_BOX_TYPE
	{
		NONE = 0,
		BOX_1 = 1,
		BOX_2 = 2,
		BOX_3 = 3,
		BOX_4 = 4,
		BOX_5 = 5,
		BOX_6 = 6,
	}
	private CommonObj _Reward;
	public CommonObj Reward
	{
		get
		{
			return _Reward;
		}
	}
	private ENUM_BOX_TYPE _BoxType;

	public ENUM_BOX_TYPE BoxType
	{
		get
		{
			return _BoxType;
		}
	}

	/// <summary>
	/// Null data, fewer than two entries, or a number that is not a defined box type all give NONE
	/// and leave Reward null. Example: [3, {...}] gives BOX_3, with the reward made from the second
	/// element.
	/// </summary>
	public StageRewardBox(JSONNode data)
	{
		if (data != null && data.Count >= 2 && System.Enum.IsDefined(typeof(ENUM_BOX_TYPE), data[0].AsInt))
		{
			_BoxType = (ENUM_BOX_TYPE)data[0].AsInt;
			_Reward = GameManager.Instance.MakeObj(data[1]);
		}
		else
		{
			_BoxType = ENUM_BOX_TYPE.NONE;
		}
	}

	/// <summary>
	/// NONE and any undefined value fall through to the none image.
	/// </summary>
	static public string getBoxImage(ENUM_BOX_TYPE Type)
	{
		switch (Type)
		{
			case ENUM_BOX_TYPE.BOX_1:
				return BoxImage1;
			case ENUM_BOX_TYPE.BOX_2:
				return BoxImage2;
			case ENUM_BOX_TYPE.BOX_3:
				return BoxImage3;
			case ENUM_BOX_TYPE.BOX_4:
				return BoxImage4;
			case ENUM_BOX_TYPE.BOX_5:
				return BoxImage5;
			case ENUM_BOX_TYPE.BOX_6:
				return BoxImage6;
			default:
				return NoneBoxImage;
		}
	}
}
