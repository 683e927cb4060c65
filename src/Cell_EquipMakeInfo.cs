/*
 * Fills an equipment-crafting list cell from a Combine whose CombineTarget is the equipment to
 * make. Assigning UserCombine writes the name, creature-type icon, option rows, random-option note
 * and status icons in one pass. onInit must run first, because the setter writes into the item
 * thumbnail child that onInit creates from a prefab.
 */
using UnityEngine;

public class Cell_EquipMakeInfo : Common_Init
{
	public UILabel EquipNameLabel;
	public UILabel EquipMainOptionLabel;
	public UILabel EquipMainOptionValueLabel;
	public UILabel[] EquipOptionLabel;
	public UILabel[] EquipOptionValueLabel;
	public UILabel SubOptionCommentLabel;

	public UISprite NewIconSprite;
	public UIButton EquipMakeBtn;
	public UISprite EquipTypeIcon;
	public UISprite MakeIcon;

	UISprite EquipMakeCellBg;
	Cell_ItemDefaultInfo EquipInfo;

	Combine _UserCombine;
	public Combine UserCombine
	{
		get { return _UserCombine; }
		set
		{
			_UserCombine = value;
			// Assigning null only stores it, so the labels keep what the previous Combine wrote.
			if (UserCombine != null)
			{
				EquipInfo.UserObj = UserCombine.CombineTarget;

				Equip equip = UserCombine.CombineTarget;
				EquipNameLabel.text = equip.ItemName;

				// The icon uses only the first entry of EquipEnableCreatureType, and it is shown
				// only when IsEqualType accepts the list.
				if (Creature.IsEqualType(equip.EquipEnableCreatureType))
				{
					EquipTypeIcon.cachedGameObject.SetActive(true);
					EquipTypeIcon.spriteName = Creature.getTypeSpriteNameWithType(equip.EquipEnableCreatureType[0]);
				}
				else
				{
					EquipTypeIcon.cachedGameObject.SetActive(false);
				}

				// OptionGab shifts options down one label slot when there is no main option,
				// leaving slot 0 hidden. Example: with IsMainOption false and three labels, slot 0
				// is hidden and slots 1 and 2 show OptionList[0] and [1].
				int OptionGab;
				if(equip.IsMainOption)
				{
					OptionGab = 0;
				}
				else
				{
					OptionGab = 1;
				}

				// Accessories keep the name at y 0, while other equipment raises it to y 20 to
				// leave room for the note, which drops to y -20.
				if(equip.EquipType == Equip.ENUM_EQUIP_TYPE.ACC)
				{
					EquipNameLabel.cachedTransform.localPosition = new Vector3(EquipNameLabel.cachedTransform.localPosition.x, 0, EquipNameLabel.cachedTransform.localPosition.z);
				}
				else
				{
					EquipNameLabel.cachedTransform.localPosition = new Vector3(EquipNameLabel.cachedTransform.localPosition.x, 20, EquipNameLabel.cachedTransform.localPosition.z);
				}

				for (int i = 0; i < EquipOptionLabel.Length; i++)
				{
					int OptionIndex = i - OptionGab;

					if (OptionIndex >= 0 && equip.OptionList.Count > OptionIndex && i >= OptionGab)
					{
						EquipOptionLabel[i].text = equip.OptionList[OptionIndex].OptionName;
						EquipOptionValueLabel[i].text = equip.OptionList[OptionIndex].OptionValueComment;

						EquipOptionLabel[i].cachedGameObject.SetActive(true);
						EquipOptionValueLabel[i].cachedGameObject.SetActive(true);
					}
					else
					{
						EquipOptionLabel[i].cachedGameObject.SetActive(false);
						EquipOptionValueLabel[i].cachedGameObject.SetActive(false);
					}
				}

				// The note's count is the full OptionList size for accessories but one less
				// otherwise, so four options give 4 versus 3.
				if (equip.EquipType == Equip.ENUM_EQUIP_TYPE.ACC)
				{
					SubOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipMakeRandOptionAccComment"), equip.OptionList.Count).ToString();
					SubOptionCommentLabel.cachedTransform.localPosition = new Vector3(SubOptionCommentLabel.cachedTransform.localPosition.x, 0, SubOptionCommentLabel.cachedTransform.localPosition.z);
				}
				else
				{
					SubOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipMakeRandOptionComment"), equip.OptionList.Count - 1).ToString();
					SubOptionCommentLabel.cachedTransform.localPosition = new Vector3(SubOptionCommentLabel.cachedTransform.localPosition.x, -20, SubOptionCommentLabel.cachedTransform.localPosition.z);
				}

				// The make icon prefers icon_make while this new badge is active, falls back to
				// icon_ok when IsMake(false) holds, and hides otherwise.
				NewIconSprite.cachedGameObject.SetActive(UserCombine.IsMake(true));

				bool IsMax = UserCombine.IsMake(false);
					
				if (NewIconSprite.cachedGameObject.activeSelf)
				{
					MakeIcon.cachedGameObject.SetActive(true);
					MakeIcon.spriteName = "icon_make";
				}
				else if (IsMax)
				{
					MakeIcon.cachedGameObject.SetActive(true);
					MakeIcon.spriteName = "icon_ok";
				}
				else
				{
					MakeIcon.cachedGameObject.SetActive(false);
				}
			}
		}
	}


	/// <summary>
	/// Places the thumbnail child at x -576. It must exist before UserCombine is assigned.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();

		GameObject EquipCell = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		EquipInfo = NGUITools.AddChild(cachedGameObject, EquipCell).GetComponent<Cell_ItemDefaultInfo>();
		EquipInfo.cachedTransform.localPosition = new Vector3(-576, 0, 0);
	}
}
