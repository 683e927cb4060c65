/*
 * Preview popup for a guild shop random box: it shows the box image, name and price, and lists
 * each possible reward with its count range. setItem fills the popup and stores a callback. The
 * buy button closes the popup and then runs that callback, which continues the purchase in the
 * shop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Popup_GuildShopBoxRandomList : PopupInstance<Popup_GuildShopBoxRandomList>
{
	[SerializeField] private CommonPrice itemPrice;
	[SerializeField] private UltimateScroll scrollView;
	[SerializeField] private UISprite itemSprite;
	[SerializeField] private UILabel itemNameLabel;
	private RandomBox _box;
	private Action _confirmCallback;
	
	static Popup_GuildShopBoxRandomList()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildShop/Popup_GuildShopBoxRandomList";
	}


	/// <summary>
	/// Holds one scroll cell's first two labels: the reward name and the count range.
	/// </summary>
	private class CellLabels
	{
		public UILabel label1;
		public UILabel label2;
		public CellLabels()
		{
		}
		public void setTexts(string str1, string str2)
		{
			label1.text = str1;
			label2.text = str2;
		}
	}

	private List<CellLabels> labelsList;
	
	protected override void onInit()
	{
		base.onInit();
		labelsList = new List<CellLabels>();
	}

	public void setItem(GuildShop shopItem, RandomBox box, Action confirmCallback)
	{
		this._box = box;
		this._confirmCallback = confirmCallback;

		SingleInstance<GameManager>.Instance.setItemImage(itemSprite, shopItem.GuildShopItem, true);
		itemSprite.cachedTransform.localScale = new Vector3(3f, 3f, 3f);
		itemNameLabel.text = shopItem.GuildShopItem.ProductName;
		itemPrice.setPrice(shopItem.GuildShopItem.ItemBuyPrice, shopItem.GuildShopItem.ItemBuyType, false);

		if (! scrollView.IsInit)
		{
			GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildShop/Cell_GuildShopBoxRandomList") as GameObject;
			// Each cell's labels are cached once, in the same order as the cells, so CellIndex in
			// setItemListCell finds the matching pair; every cell prefab needs at least two
			// UILabels.
			var cellList = scrollView.setUltimateScroll<Common_Init>(obj, getItemListCount, setItemListCell);

			for (int i = 0; i < cellList.Count; ++i)
			{
				var cell = cellList[i];
				var labels = cell.GetComponentsInChildren<UILabel>();
				var cellLabels = new CellLabels();
				cellLabels.label1 = labels[0];
				cellLabels.label2 = labels[1];
				labelsList.Add(cellLabels);
			}
		}
		scrollView.ResetPosition(0);
		scrollView.CallNotiAllCell();
	}
	private int getItemListCount()
	{
		return _box.Count;
	}

	private void setItemListCell(int CellIndex, int index)
	{
		// The second label shows the count range as min~max; counts 1 and 5 give "1~5".
		labelsList[CellIndex].setTexts(_box.getReward(index).ProductName, CommonNew.StrBuilder.AppendFormat("{0}~{1}", _box.getRewardCount(index)[0], _box.getRewardCount(index)[1]).ToString());
	}


	public void onClickBuy()
	{
		// Closes the popup first, then runs the callback if one was given; cancel only closes.
		onClickExit();
		if (_confirmCallback != null)
		{
			_confirmCallback();
		}
	}

	public void onClickCancel()
	{
		onClickExit();
	}
}
