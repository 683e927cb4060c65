/*
 * Floating tooltip that lists one item's name and options. Assigning TargetEquip fills the labels
 * and resizes the background to fit them. PopupPos then places the box beside the given point and
 * keeps it inside the screen vertically. Both setters need BgSprite, which onInit fetches.
 * Cell_EquipSell sets TargetEquip before PopupPos, so the clamp uses the new height.
 */
using UnityEngine;

public class Popup_EquipToolTip : PopupInstance<Popup_EquipToolTip>
{
	enum ENUM_TOOLTIP_TYPE
	{
		ONE,
		TWO,
	}
	
	ENUM_TOOLTIP_TYPE _ToolTipType;
	
	public override Vector3 PopupPos
	{
		set
		{
			Vector3 Pos = value;

			// If the box fits right of the point within half the screen width, it moves right by
			// half its width plus 10; otherwise it moves left by its full width plus 10. With
			// width 200 and screen width 1280, x = 300 becomes 410, and x = 500 becomes 290.
			if(Pos.x + BgSprite.width + 10 < SingleInstance<PopupManager>.Instance.ScreenSize.x/2)
				Pos.x = Pos.x + BgSprite.width/2 + 10;
			else
				Pos.x = Pos.x - BgSprite.width - 10;

			// y is raised by the box height, then capped at 10 below the top edge and floored at
			// the bottom edge plus height plus 10.
			Pos.y = Mathf.Max(-SingleInstance<PopupManager>.Instance.ScreenSize.y/2+BgSprite.height+10, Mathf.Min(SingleInstance<PopupManager>.Instance.ScreenSize.y/2-10, Pos.y + BgSprite.height));

			base.PopupPos = Pos;
		}
	}

	public UIGrid TargetGrid;
	UISprite BgSprite;

	public UILabel TargetEquipNameLabel;
	public UILabel[] OptionNameLabels;
	public UILabel[] OptionValueLabels;

	Equip _TargetEquip;
	public Equip TargetEquip
	{
		get { return _TargetEquip; }
		set
		{
			_TargetEquip = value;

			// Height starts at 48, adds the name label's height, then adds 30 for each option row
			// shown; a null item leaves 48 and keeps the old label text.
			int tmpHeight = 48;

			if(TargetEquip != null)
			{
				TargetEquipNameLabel.text = TargetEquip.ItemName;
				tmpHeight += TargetEquipNameLabel.height;

                // Items without a main option leave row 0 hidden and shift every option down one
                // row.
                int startDiffIndex = TargetEquip.IsMainOption ? 0 : 1;

                for (int i=0; i<OptionNameLabels.Length; i++)
				{
                    int targetIndex = i - startDiffIndex;
                    // With no main option, two options and four rows: row 0 is hidden, rows 1–2
                    // show options 0–1, row 3 is hidden, and height grows by 60.
                    if (targetIndex >= 0 && TargetEquip.OptionList.Count > targetIndex && i >= startDiffIndex)
                    {
                        OptionNameLabels[i].text = TargetEquip.OptionList[targetIndex].OptionName;
                        OptionValueLabels[i].text = TargetEquip.OptionList[targetIndex].OptionValueComment;
                        OptionNameLabels[i].cachedGameObject.SetActive(true);
                        OptionValueLabels[i].cachedGameObject.SetActive(true);

                        tmpHeight += 30;
                    }
                    else
                    {
                        OptionNameLabels[i].cachedGameObject.SetActive(false);
                        OptionValueLabels[i].cachedGameObject.SetActive(false);
					}
				}
			}

			BgSprite.height = tmpHeight;

			TargetGrid.Reposition();
		}
	}

	static Popup_EquipToolTip()
	{
		_IsPreventTouch = false;
		_IsBg = false;
		_IsBgExit = false;
		
		_PopupName = "Prefabs/UI/Popup/Popup_EquipToolTip";
	}
	
	
	protected override void onInit()
	{
		base.onInit();

		BgSprite = GetComponent<UISprite>();
	}
}
