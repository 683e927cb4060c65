/*
 * Read-only recycle shop entry that UpdateItem fills from a data row, giving the target item,
 * recycle number, buy type and price.
 */
using UnityEngine;

public class RecycleShopItem
{
	public RecycleShopItem(){}
	
	private Item _TargetItem;
	public Item TargetItem
	{
		get
		{
			return _TargetItem;
		}
	}
	private int _RecycleNo;
	public int RecycleNo
	{
		get
		{
			return _RecycleNo;
		}
	}
	private Item.ENUM_ITEM_BUY_TYPE _ItemBuyType;
	public Item.ENUM_ITEM_BUY_TYPE ItemBuyType
	{
		get
		{
			return _ItemBuyType;
		}
	}
	private float _Price;
	public float Price
	{
		get
		{
			return _Price;
		}
	}
	/// <summary>
	/// Returns false when price_type is not the name of a buy type. The check runs before any
	/// assignment, so a rejected row leaves the previous values intact.
	/// </summary>
	public bool UpdateItem(DataRow row)
	{
		string typestr = (string)row["price_type"];
		if( false == System.Enum.IsDefined(typeof(Item.ENUM_ITEM_BUY_TYPE),typestr))
			return false;
		
		_TargetItem = GameManager.Instance.makeItem( (int)row["item_no"] );
		_RecycleNo = (int)row["recycle_no"];
		_ItemBuyType = (Item.ENUM_ITEM_BUY_TYPE)System.Enum.Parse(typeof(Item.ENUM_ITEM_BUY_TYPE),typestr);
		// The price column is cast to int and then widened to float.
		_Price = (int)row["price"];
		return true;
	}
}
