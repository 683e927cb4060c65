/*
 * Wraps a buff or potion item. initDB looks up its BuffInfoData from ClientDataManager by
 * ItemParam, and every public property reads from that record, so none of them work before initDB
 * has run. When the record has no name, initDB builds one from the base item name and the buff
 * value or count. The price per level and the content types the buff is allowed in come from the
 * same record.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buff : Item {
	
	public enum ENUM_BUFF_TYPE
	{
		NONE		= 0,
		ATT_UP		= 1,
		DEF_UP		= 2,
		HP_UP		= 3,
		SOUL_UP  	= 4,
		HP_POTION	= 5,		// 포션 타잎
		REVIVE_POTION = 6		// 포션 타잎
	}

	public enum ENUM_BUFF_DETAIL_TYPE
	{
		BUFF		= 0,
		POTION		= 1,
	}

	public enum ENUM_BUFF_CONTENT_TYPE
	{
		DEFAULT			= 0,
		STAGE_ADVENTURE	= 1,
	}

	public class BuffInfoData
	{
		public ENUM_BUFF_TYPE BuffType;
		public ENUM_BUFF_DETAIL_TYPE BuffDetailType;
		public int BuffValue;
		public string ItemName;
		public int BuffCount;
		public int BuffIncreasePrice;
		
		public List<ENUM_BUFF_CONTENT_TYPE> BuffContentTypeList;

		public BuffInfoData()
		{
			BuffContentTypeList = new List<ENUM_BUFF_CONTENT_TYPE>();
		}
	}
	
	private BuffInfoData BuffInfo;
	
	
	public Buff() { }
	
	
	#region Public Property
	
	/// <summary>
	/// 버프 타잎 
	/// </summary>
	/// <value>The type of the buff.</value>
	public ENUM_BUFF_TYPE BuffType 
	{
		get{ return BuffInfo.BuffType; }
	}
	
	
	/// <summary>
	/// 버프 / 포션
	/// </summary>
	/// <value>The type of the buff detail.</value>
	public ENUM_BUFF_DETAIL_TYPE BuffDetailType
	{
		get{ return BuffInfo.BuffDetailType; }
	}
	
	/// <summary>
	/// 버프 벨류 
	/// </summary>
	/// <value>The buff value.</value>
	public int BuffValue 
	{
		get{ return BuffInfo.BuffValue; }
	}

	public int BuffCount
	{
		get{ return BuffInfo.BuffCount; }
	}

	public int BuffIncreasePrice
	{
		get{ return BuffInfo.BuffIncreasePrice; }
	}

	/// <summary>
	/// Overrides the base name; base.ItemName still gives the item table's name, which initDB uses
	/// to build this one.
	/// </summary>
	public override string ItemName 
	{
		get{ return BuffInfo.ItemName; }
	}
	
	#endregion
	
	protected override void initDB()
	{
		base.initDB ();
		
		BuffInfo = SingleInstance<ClientDataManager>.Instance.getBuffInfoData (ItemParam);

		// 별도 이름이 없으면 
		if(string.IsNullOrEmpty(BuffInfo.ItemName) == true)
		{
			// Example: base name "Power" with BuffValue 10 becomes "Power+10%", and a potion with
			// BuffCount 3 becomes "Powerx3". Any other detail type leaves the name as it was.
			switch(BuffDetailType)
			{
			case ENUM_BUFF_DETAIL_TYPE.BUFF :	BuffInfo.ItemName = CommonNew.StrBuilder.AppendFormat("{0}+{1}%", base.ItemName, BuffValue).ToString(); break;
			case ENUM_BUFF_DETAIL_TYPE.POTION :	BuffInfo.ItemName = CommonNew.StrBuilder.AppendFormat("{0}x{1}", base.ItemName, BuffCount).ToString(); break;
			}
		}
	}

	/// <summary>
	/// Price rises linearly from ItemBuyPrice by BuffIncreasePrice per level above 1: buy price
	/// 100, increase 20 and Level 3 give 100 + 2 * 20 = 140, and Level 1 gives the plain buy price.
	/// </summary>
	public float BuffPriceStageData(int Level)
	{
		return (float)ItemBuyPrice + (float)((Level - 1) * BuffIncreasePrice);
	}

	/// <summary>
	/// An empty content list makes every type report false.
	/// </summary>
	public bool IsEnableBuff(ENUM_BUFF_CONTENT_TYPE Type)
	{
		return BuffInfo.BuffContentTypeList.Contains(Type);
	}
}
