/*
 * Holds a recycle entry list that starts empty; callers fill and read it through the getter.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecycleShop
{
	public RecycleShop()
	{
		_RecycleShopList = new List<RecycleShopItem>();
	}

	private List<RecycleShopItem> _RecycleShopList;
	public List<RecycleShopItem> RecycleShopList
	{
		get
		{
			return _RecycleShopList;
		}
	}
}
