/*
 * Shows one summon result entry by adding a name label and an amount label to the item info cell.
 * Creatures show their character name with no amount. Items show their name, plus "x amount"
 * unless they are equipment. Hovering over equipment opens a tooltip popup placed to the right of
 * the cell.
 */
using UnityEngine;

public class Cell_SummonResult : Cell_ItemDefaultInfo
{
	public UILabel NameLabel;
	public UILabel CountLabel;

	public override CommonObj UserObj {
		get {
			return base.UserObj;
		}
		set {
			base.UserObj = value;

			if(UserObj != null)
			{

				NameLabel.cachedGameObject.SetActive(true);
				// Only creature and item types change the label texts; any other type shows the
				// name label with whatever text it already had.
				switch(UserObj.Type)
				{
				case CommonObj.ENUM_COMMON_TYPE.CREATURE :
					Creature Target = UserObj as Creature;
					NameLabel.text = Target.mInfo.CharName;
					CountLabel.cachedGameObject.SetActive(false);
					break;
				case CommonObj.ENUM_COMMON_TYPE.ITEM :
					Item TargetItem = UserObj as Item;
					NameLabel.text = TargetItem.ItemName;
					switch(TargetItem.ItemType)
					{
					case Item.ENUM_ITEM_TYPE.EQUIP :
						CountLabel.cachedGameObject.SetActive(false);
						break;
					default :
						CountLabel.cachedGameObject.SetActive(true);
						CountLabel.text = CommonNew.StrBuilder.AppendFormat("x {0}", TargetItem.ItemAmount).ToString();
						break;
					}
					break;
				}
			}
			else
			{
				NameLabel.cachedGameObject.SetActive(false);
			}
		}
	}
	protected override void onInit ()
	{
		base.onInit();
		ButtonActive(true);
	}

	/// <summary>
	/// Only Equip objects whose ItemType is EQUIP react. With true, the popup opens at the cell's
	/// position in main camera local space, shifted right by half of CellWidth plus 10; with false,
	/// it is hidden.
	/// </summary>
	void OnTooltip(bool data)
	{
		Equip target = UserObj as Equip;
		if(target == null || target.ItemType != Item.ENUM_ITEM_TYPE.EQUIP)
			return ;

		UICamera.IsShowTooltip = data;

		if(data == true)
		{
			Vector3 popup_pos
				=	UICamera.mainCamera.transform.InverseTransformPoint(transform.position);
			popup_pos.x += CellWidth / 2 + 10;
			Popup_EquipToolTip popup = PopupInstance<Popup_EquipToolTip>.Show();
			popup.TargetEquip = target;
			popup.PopupPos = popup_pos;
		}
		else
		{
			PopupInstance<Popup_EquipToolTip>.Hide();
		}
	}
}
