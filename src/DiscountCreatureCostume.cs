/*
 * Holds one discounted costume offer read from server JSON: its costume number, price and end
 * date.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class DiscountCreatureCostume
{
	protected DiscountCreatureCostume() {}

	public DiscountCreatureCostume( JSONNode data )
	{
		this.CostumeNo = data["costume_no"].AsInt;
		this.Price = data["price"].AsInt;
		this.EndDate = SingleInstance<GameManager>.Instance.ConvertToDateTime(data["end_date"].Value);
	}

	public int CostumeNo { get; private set; }
	public DateTime EndDate { get; private set; }
	public Boolean IsEnable
	{
		get
		{
			// Still enabled on the end moment itself, because Compare gives zero when NowDate
			// equals EndDate.
			return DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate, this.EndDate) <= 0;
		}
	}
	public int Price { get; private set; }
}
