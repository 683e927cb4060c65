/*
 * Shows equipment offered as upgrade material. Assigning UserEquip fills the thumbnail child,
 * name, creature-type icon, upgrade-level label and option rows in one pass, and null leaves the
 * display unchanged. onInit must run first, because it creates the thumbnail the setter writes to.
 */
using UnityEngine;


public class Cell_EquipUpgradeMaterialInfo : Common_Init
{
	public UILabel EquipNameLabel;
	public UILabel[] EquipOptionLabel;
	public UILabel[] EquipOptionValueLabel;
	public UISprite EquipTypeIcon;
	public UIButton Button;
    public UILabel EquipUpgradeLabel; 

	Cell_ItemDefaultInfo EquipInfo;

	Equip _UserEquip;
	public Equip UserEquip
	{
		get { return _UserEquip; }
		set
		{
			_UserEquip = value;
			if (UserEquip != null)
			{
				EquipInfo.UserObj = UserEquip;

				EquipNameLabel.text = UserEquip.ItemName;

				

				if (Creature.IsEqualType(UserEquip.EquipEnableCreatureType))
				{
					EquipTypeIcon.cachedGameObject.SetActive(true);
					EquipTypeIcon.spriteName = Creature.getTypeSpriteNameWithType(UserEquip.EquipEnableCreatureType[0]);
				}
				else
				{
					EquipTypeIcon.cachedGameObject.SetActive(false);
				}

                // The label shows only for a level above zero and reads the localized Upgrade
                // text, a space, then the level, so level 3 ends in " 3".
                if(UserEquip.Upgrade > 0)
                {
                    EquipUpgradeLabel.cachedGameObject.SetActive(true);
                    EquipUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), UserEquip.Upgrade).ToString();
                }
                else
                {
                    EquipUpgradeLabel.cachedGameObject.SetActive(false);
                }

				

                // The loop runs once per label slot, and slots beyond OptionList.Count are hidden.
                for(int i = 0; i < EquipOptionLabel.Length; i++)
				{
					// Options map one to one onto slots, with no offset for a missing main option.
					if (UserEquip.OptionList.Count > i)
					{
						EquipOptionLabel[i].cachedGameObject.SetActive(true);
						EquipOptionValueLabel[i].cachedGameObject.SetActive(true);
						EquipOptionLabel[i].text = UserEquip.OptionList[i].OptionName;
                        EquipOptionValueLabel[i].text = UserEquip.OptionList[i].OptionValueComment;
					}
					else
					{
						EquipOptionLabel[i].cachedGameObject.SetActive(false);
						EquipOptionValueLabel[i].cachedGameObject.SetActive(false);
					}
				}
			}
		}
	}

	protected override void onInit()
	{
		base.onInit();

		GameObject Cell_ItemDefaultInfo = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		EquipInfo = NGUITools.AddChild(cachedGameObject, Cell_ItemDefaultInfo).GetComponent<Cell_ItemDefaultInfo>();
		EquipInfo.cachedTransform.localPosition = new Vector3(-280, -4, 0);
	}
}
