/*
 * Shows one equipment item as a selectable cell in the sell list. Assigning UserEquip fills the
 * icon, rarity frame, name, creature-type icon, upgrade label and rarity stars. IsSell only swaps
 * the checkbox sprite; the owning popup keeps the actual selection and reassigns both properties
 * whenever the scroll reuses the cell. Hover shows or hides the equipment tooltip at the cell's
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_EquipSell : Common_Init
{
	public UIButton button;
	public UISprite EquipBg;
	public UISprite EquipIconSprite;
	public UISprite CheckBoxSprite;
	public UILabel EquipNameLabel;
	public UISprite EquipTypeIcon;
	public UILabel EquipUpgradeLabel;
	public UIGrid GradeGrid;
	List<UISprite> GradeStars;

    
	static string CheckOnString = "btn_check_on";
	static string CheckOffString = "btn_check_off";
	bool _IsSell = false;
	/// <summary>
	/// Setting this changes only the checkbox sprite, so the caller must keep its own selection
	/// list in step.
	/// </summary>
	public bool IsSell
	{
		get
		{
			return _IsSell;
		}
		set
		{
			_IsSell = value;
			CheckBoxSprite.spriteName = _IsSell ? CheckOnString : CheckOffString;
		}
	}

	Equip _UserEquip = null;
	public Equip UserEquip
	{
		get
		{
			return _UserEquip;
		}
		set
		{
			_UserEquip = value;
			// Assigning null stores null but leaves the previous item's visuals on screen.
			if(UserEquip != null)
			{
				SingleInstance<GameManager>.Instance.setItemImage(EquipIconSprite, UserEquip);
				SingleInstance<GameManager>.Instance.setRarityBox(EquipBg, UserEquip);
				EquipNameLabel.text = UserEquip.ItemName;
				// The type icon uses only the first entry of EquipEnableCreatureType, and only
				// when Creature.IsEqualType accepts the array.
				if(Creature.IsEqualType(UserEquip.EquipEnableCreatureType))
				{
					EquipTypeIcon.cachedGameObject.SetActive(true);
					EquipTypeIcon.spriteName = Creature.getTypeSpriteNameWithType(UserEquip.EquipEnableCreatureType[0]);
				}
				else
				{
					EquipTypeIcon.cachedGameObject.SetActive(false);
				}

				if(UserEquip.Upgrade > 0)
				{
					EquipUpgradeLabel.cachedGameObject.SetActive(true);

					EquipUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), UserEquip.Upgrade).ToString();
				}
				else
				{
					EquipUpgradeLabel.cachedGameObject.SetActive(false);
				}

				// Star sprites are built once per cell, on the first non-null item, and reused
				// afterwards; raising them 20 above the nearest parent widget's depth keeps them
				// drawn over it.
				if(GradeStars == null)
				{
					UIWidget baseWidget = NGUITools.FindInParents<UIWidget>(GradeGrid.cachedGameObject);
					GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid, 1f);
					for(int i=0;i<GradeStars.Count;i++)
					{
						GradeStars[i].depth = baseWidget.depth + 20;
					}
				}

				for(int i=0; i<GradeStars.Count; i++)
				{
					// Star i shows only while rarity exceeds i: with rarity 3 and five stars,
					// stars 0–2 are shown and 3–4 hidden, and Reposition then packs the visible
					// ones.
					if(UserEquip.ItemRarity > i)
					{
						GradeStars[i].cachedGameObject.SetActive(true);
						SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserEquip.ItemRarity);
					}
					else
					{
						GradeStars[i].cachedGameObject.SetActive(false);
					}
				}
				GradeGrid.Reposition();
			}
		}
	}	

	/// <summary>
	/// Does nothing without an item; the cell's world position is converted into the UI camera's
	/// local space, and the tooltip's PopupPos setter then shifts it beside the cell.
	/// </summary>
	void OnTooltip(bool show)
	{
		if(UserEquip == null)
			return;
		
		UICamera.IsShowTooltip = show;
		if(show)
		{
			Vector3 PopupPos = UICamera.mainCamera.transform.InverseTransformPoint(cachedTransform.position);

			Popup_EquipToolTip showScript = Popup_EquipToolTip.Show();
			showScript.TargetEquip = UserEquip;
			showScript.PopupPos = PopupPos;
		}
		else
		{
			Popup_EquipToolTip.Hide();
		}
	}
}
