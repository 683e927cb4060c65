/*
 * Fills one encyclopedia row for an equip item. onInit adds a Cell_ItemDefault child to the left
 * of the row. SetCell later binds that child to the equip and writes the equip's name. It shows a
 * creature-type icon when Creature.IsEqualType accepts the equip's allowed types, and it shows one
 * label pair per option. SetCell needs onInit to have run first, because EquipInfo is only created
 * there.
 */
using UnityEngine;

public class Cell_EquipClopedia : Common_Init
{
	public UILabel EquipNameLabel;

	public UILabel[] EquipOptionLabel;

	public UILabel[] EquipOptionValueLabel;

	public UILabel SubOptionCommentLabel;

	public UISprite EquipTypeIcon;

	private UISprite EquipMakeCellBg;

	private Cell_ItemDefaultInfo EquipInfo;

	protected override void onInit()
	{
		base.onInit();
		GameObject original = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		EquipInfo = NGUITools.AddChild(base.cachedGameObject, original).GetComponent<Cell_ItemDefaultInfo>();
		EquipInfo.cachedTransform.localPosition = new Vector3(-400f, 0f, 0f);
	}

	internal void SetCell(Equip equip)
	{
		EquipInfo.UserObj = equip;
		Equip equip2 = equip;
		equip2.setInfoEquip();
		EquipNameLabel.text = equip2.ItemName;
		// The icon uses only the first entry of EquipEnableCreatureType. In the other branch the
		// icon object is hidden, so a sprite from the previously shown equip does not linger.
		if (Creature.IsEqualType(equip2.EquipEnableCreatureType))
		{
			EquipTypeIcon.cachedGameObject.SetActive(true);
			EquipTypeIcon.spriteName = Creature.getTypeSpriteNameWithType(equip2.EquipEnableCreatureType[0]);
		}
		else
		{
			EquipTypeIcon.cachedGameObject.SetActive(false);
		}
		for (int i = 0; i < EquipOptionLabel.Length; i++)
		{
			if (equip2.OptionList.Count > i)
			{
				EquipOptionLabel[i].cachedGameObject.SetActive(true);
				EquipOptionValueLabel[i].cachedGameObject.SetActive(true);
				EquipOptionLabel[i].text = equip2.OptionList[i].OptionName;
				EquipOptionValueLabel[i].text = equip2.OptionList[i].OptionValueComment;
			}
			else
			{
				EquipOptionLabel[i].cachedGameObject.SetActive(false);
				EquipOptionValueLabel[i].cachedGameObject.SetActive(false);
			}
		}
		// The format argument is the option count minus one; an equip with 3 options passes 2.
		SubOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipMakeRandOptionComment"), equip2.OptionList.Count - 1).ToString();
	}
}
