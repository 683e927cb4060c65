/*
 * Shows one crafting material as owned over required. The required amount is the assigned Item's
 * ItemAmount. The owned amount is looked up by ItemNo in the player's material bag, or treated as
 * equal to the requirement in tutorial mode. Set IsTutorial before UserItem, because the count is
 * computed only in the UserItem setter.
 */
using UnityEngine;

public class Cell_EquipMakeMaterial : Common_Init
{
	Cell_ItemDefaultInfo ItemBg;
	public UILabel ItemNameLabel;
	public UILabel ItemCountLabel;

	Item _UserItem;
	public Item UserItem
	{
		get { return _UserItem; }
		set
		{
			_UserItem = value;
			// The thumbnail is updated even for null, while the labels change only for a non-null
			// item.
			ItemBg.UserObj = UserItem;

			if (UserItem != null)
			{
				ItemNameLabel.text = UserItem.ItemName;

				Item SameItem = MonoSingleInstance <AccountManager>.Instance.Player.Bag.MaterialList.Find(delegate (Item target) 
					{
						return target.ItemNo == UserItem.ItemNo;
					}
				);

				int ItemCount = 0;
				if (!IsTutorial)
				{
					if (SameItem != null)
					{
						ItemCount = SameItem.ItemAmount;
					}
				}
				else
				{
					ItemCount = UserItem.ItemAmount;
				}

				// The owned number turns red when it is short, so 3 owned of 5 needed prints a red
				// 3 followed by /5.
				Color FontColor = Color.white;
				if(ItemCount < UserItem.ItemAmount)
				{
					FontColor = Color.red;
				}

				ItemCountLabel.text = CommonNew.StrBuilder.AppendFormat("[{0}]{1}[-]/{2}", NGUIText.EncodeColor24(FontColor), ItemCount, UserItem.ItemAmount).ToString();
			}
		}
	}


	bool _IsTutorial;
	public bool IsTutorial
	{
		get { return _IsTutorial; }
		set
		{
			_IsTutorial = value;
		}
	}


	protected override void onInit()
	{
		base.onInit();

		GameObject Cell_ItemDefaultInfo = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		ItemBg = NGUITools.AddChild(cachedGameObject, Cell_ItemDefaultInfo).GetComponent<Cell_ItemDefaultInfo>();
		ItemBg.cachedTransform.localPosition = new Vector3(-220, 0, 0);
	}
}
