/*
 * Groups resource shop items into lists by currency type, which is parsed from a currency name
 * string. A lookup of a type that has no items returns a new empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceShop
{
	public enum ENUM_CURRENCY_TYPE
	{
		NONE,
		CASH,
		GOLD,
		STAMINA,
		EVO_STONE,
		EXP_TICKET
	}
	
	private Dictionary<ENUM_CURRENCY_TYPE,List<Item_ShopResource>> ShopDataDic;
	
	public ResourceShop()
	{
		ShopDataDic = new Dictionary<ENUM_CURRENCY_TYPE,List<Item_ShopResource>>();
	}
	
	/// <summary>
	/// Items are dropped silently when the currency string is not exactly an enum name.
	/// Enum.IsDefined matches names case-sensitively, so "gold" adds nothing.
	/// </summary>
	public void setItem(Item_ShopResource item, string currencyTypeStr)
	{
		if(System.Enum.IsDefined(typeof(ENUM_CURRENCY_TYPE),currencyTypeStr))
		{
			ENUM_CURRENCY_TYPE type = (ENUM_CURRENCY_TYPE)System.Enum.Parse(typeof(ENUM_CURRENCY_TYPE),currencyTypeStr);
			if(!ShopDataDic.ContainsKey(type))
			{
				ShopDataDic.Add(type, new List<Item_ShopResource>());
			}
			ShopDataDic[type].Add(item);
		}
	}
	
	/// <summary>
	/// The empty list returned for an unknown type is not stored, so adding to it registers
	/// nothing.
	/// </summary>
	public List<Item_ShopResource> getShopData(ENUM_CURRENCY_TYPE Type)
	{
		
		if(ShopDataDic.ContainsKey(Type))
		{
			return ShopDataDic[Type];
		}
		return new List<Item_ShopResource>();
	}
}
