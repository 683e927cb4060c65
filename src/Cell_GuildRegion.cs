/*
 * Renders one selectable region row and shows it highlighted when its data number is the shared
 * selection. Selection lives in two static fields used by every cell, so at most one row shows the
 * "on" background. A click records this row's data number, repaints the previously selected cell
 * so it turns off, then repaints itself.
 */
using UnityEngine;

public class Cell_GuildRegion : Common_Init
{
	/// <summary>
	/// Zero matches no region, because GuildRegion numbers start at 1.
	/// </summary>
	public static int SelectedCellDataNo = 0;
	public static Cell_GuildRegion SelectedCell = null;

	[SerializeField] UIButton CellButton;
	[SerializeField] UILabel RegionLabel;
	[SerializeField] UISprite BgSprite;
	public UIDragScrollView DragScrollView;

	GuildRegion regionData;
	Popup_GuildRegion.ENUM_REGION_TYPE RegionType;
	public Popup_GuildRegion PopupGuildRegion;

	public GuildRegion TargetData
	{
		get { return regionData; }
		// The highlight is re-evaluated after each assignment, since the shared selection may
		// already hold this data's number.
		set 
		{ 
			regionData = value;
			SetRegionData(regionData);

			UpdateSelectedInfo();
		}
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate CellButtonDelegate = new EventDelegate();
		CellButtonDelegate.Set(this, "OnClickButton");
		CellButtonDelegate.parameters[0].value = CellButton;
		CellButton.onClick.Add(CellButtonDelegate);
	}

	protected override void onStart()
	{
		base.onStart();
	}

	void SetRegionData(GuildRegion data)
	{
		regionData = data;
		RegionLabel.text = regionData.RegionText;
	}

	void OnClickButton(UIButton targetButton)
	{
		Cell_GuildRegion.SelectedCellDataNo = regionData.DataNo;
		// The old cell repaints after SelectedCellDataNo has changed, so it switches to the "off"
		// look.
		if(Cell_GuildRegion.SelectedCell != null)
		{
			Cell_GuildRegion.SelectedCell.UpdateSelectedInfo();
		}
		Cell_GuildRegion.SelectedCell = this;
		
		UpdateSelectedInfo();
	}

	public void UpdateSelectedInfo()
	{
		if(regionData != null)
		{
			if(Cell_GuildRegion.SelectedCellDataNo == regionData.DataNo)
			{
				BgSprite.spriteName = "btn_popup_loca_on";
				RegionLabel.color = new Color(74f/255f, 25f/255f, 0f);
			}
			else
			{   
				BgSprite.spriteName = "btn_popup_loca_off";
				RegionLabel.color = Color.white;
			}
		}
	}
}
