/*
 * Lists either main regions or the sub-regions of one main region and lets the player pick one.
 * SetRegionType clears the shared selection and builds the GuildRegion list by probing region
 * string keys until one is missing. It then fills the scroll and preselects the row matching the
 * last main or sub number held by the Cell_GuildCreate it was given. Confirm hands the selected
 * main and sub numbers to Cell_GuildCreate.Cell_GuildCreateArea and closes, while Cancel only
 * closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_GuildRegion : PopupInstance<Popup_GuildRegion>
{
	[SerializeField] UltimateScroll UlScrollView;
	[SerializeField] UIButton CancelButton;
	[SerializeField] UIButton ConfirmButton;

    public enum ENUM_REGION_TYPE
	{
		MAIN,
		SUB,
	}

	List<GuildRegion> GuildRegionDataList;
	List<Cell_GuildRegion> Cell_GuildRegionDataList;
	ENUM_REGION_TYPE regionType;

	public Cell_GuildRegion saveRegionCell;

    Cell_GuildCreate CellGuildCreateArea;

	static Popup_GuildRegion()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildRegion/Popup_GuildRegion";
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate ConfirmDelegate = new EventDelegate();
		ConfirmDelegate.Set(this, "OnClickButton");
		ConfirmDelegate.parameters[0].value = ConfirmButton;
		ConfirmButton.onClick.Add(ConfirmDelegate);
		
		EventDelegate CancelDelegate = new EventDelegate();
		CancelDelegate.Set(this, "OnClickButton");
		CancelDelegate.parameters[0].value = CancelButton;
		CancelButton.onClick.Add(CancelDelegate);
	}

	protected override void onStart()
	{
		base.onStart();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		UlScrollView.ScrollView.ResetPosition();
	}
	
	int getGuildCount()
	{
		return GuildRegionDataList.Count;
	}
	
	/// <summary>
	/// Scroll callback that fills the cell at CellIndex with the data row at index.
	/// </summary>
	void setGuildCell(int CellIndex, int index)
	{
		Cell_GuildRegionDataList[CellIndex].TargetData = GuildRegionDataList[index];
	}
	
	public void setGuildList(bool IsReposition = true)
	{
		// Cells are created and linked to this popup only on the first call; later calls reuse
		// them and only redraw.
		if (!UlScrollView.IsInit)
		{
			GameObject loadedScrollView = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildRegion/Cell_RegionData") as GameObject;
			Cell_GuildRegionDataList = UlScrollView.setUltimateScroll<Cell_GuildRegion>(loadedScrollView, getGuildCount, setGuildCell);

			for (int count = 0; count < Cell_GuildRegionDataList.Count; count++)
			{
				Cell_GuildRegion TargetCell = Cell_GuildRegionDataList[count];
				TargetCell.DragScrollView.scrollView = UlScrollView.ScrollView;
				TargetCell.PopupGuildRegion = this;
			}
		}
		
		UlScrollView.CallNotiAllCell();
		UlScrollView.ScrollView.ResetPosition();

		// Preselects the first cell whose main number (MAIN lists) or sub number (SUB lists)
		// equals the one last stored in Cell_GuildCreate; if none match, nothing is selected.
		for (int count = 0; count < Cell_GuildRegionDataList.Count; count++)
		{
			Cell_GuildRegion TargetCell = Cell_GuildRegionDataList[count];

			if(regionType == ENUM_REGION_TYPE.MAIN)
			{
				if(TargetCell.TargetData.RegionMain == CellGuildCreateArea.LastRegionMain)
				{
					Cell_GuildRegion.SelectedCellDataNo = TargetCell.TargetData.DataNo;
					Cell_GuildRegion.SelectedCell = TargetCell;
					TargetCell.UpdateSelectedInfo();
					break;
				}
			}
			else if( regionType == ENUM_REGION_TYPE.SUB )
			{
                if (TargetCell.TargetData.RegionSub == CellGuildCreateArea.LastRegionSub)
                {
                    Cell_GuildRegion.SelectedCellDataNo = TargetCell.TargetData.DataNo;
					Cell_GuildRegion.SelectedCell = TargetCell;
                    TargetCell.UpdateSelectedInfo();
                    break;
                }
				
			}
		}
	}

	/// <summary>
	/// Keys are probed upward from the start value and stop at the first missing key, so numbering
	/// must have no gaps. MAIN counts dataNo as "1", "2" and so on. SUB keeps dataNo fixed and
	/// counts dataSubNo, so main 4 probes "4-1", "4-2" and onward.
	/// </summary>
	void InitRegionData(int dataNo = 1, int dataSubNo = 1)
	{
		GuildRegionDataList = new List<GuildRegion>();

		switch (regionType)
		{
			case ENUM_REGION_TYPE.MAIN:
				while(true)
				{
					string key = CommonNew.StrBuilder2.AppendFormat("{0}", dataNo).ToString();
					if (SingleInstance<StringManager>.Instance.IsExistKeyRegion(key))
					{
						GuildRegionDataList.Add(new GuildRegion(ENUM_REGION_TYPE.MAIN, dataNo, 1));
						
						SingleInstance<StringManager>.Instance.getGuildRegionString(dataNo.ToString());
						
						dataNo++;
					}
					else
					{
						break;
					}
				}
				break;
			case ENUM_REGION_TYPE.SUB:
				while(true)
				{
					string key = CommonNew.StrBuilder2.AppendFormat("{0}-{1}", dataNo, dataSubNo).ToString();
					if (SingleInstance<StringManager>.Instance.IsExistKeyRegion(key))
					{
						GuildRegionDataList.Add(new GuildRegion(ENUM_REGION_TYPE.SUB, dataNo, dataSubNo));
						
						SingleInstance<StringManager>.Instance.getGuildRegionString(dataNo.ToString());
						
						dataSubNo++;
					}
					else
					{
						break;
					}

				}
				break;
		}
	}

	public void SetRegionType(ENUM_REGION_TYPE type, Cell_GuildCreate cellGuildCreate, int subMainNo = 1)
	{
        CellGuildCreateArea = cellGuildCreate;

        // Clearing the shared selection first means only the preselection in setGuildList can mark
        // a row in the new list.
        Cell_GuildRegion.SelectedCellDataNo = 0;
		Cell_GuildRegion.SelectedCell = null;

        UlScrollView.ScrollView.cachedTransform.localPosition = Vector3.zero;
        UlScrollView.ScrollView.panel.clipOffset = Vector2.zero;

        regionType = type;
		// subMainNo becomes the starting main number; for SUB lists it is the main region whose
		// sub-regions are listed.
		InitRegionData(subMainNo);
		setGuildList();
	}

	void OnClickButton(UIButton targetButton)
	{
		if(targetButton == ConfirmButton)
		{
			if (Cell_GuildRegion.SelectedCell != null)
			{
				Cell_GuildRegion.SelectedCell.UpdateSelectedInfo();
				// Writes to the static Cell_GuildCreate.Cell_GuildCreateArea, not to the instance
				// passed to SetRegionType.
				Cell_GuildCreate.Cell_GuildCreateArea.SetRegionData(Cell_GuildRegion.SelectedCell.TargetData.RegionMain, Cell_GuildRegion.SelectedCell.TargetData.RegionSub);
			}

			onClickExit ();
		}
		else if(targetButton == CancelButton)
		{
			onClickExit ();
		}
		
		// Either button drops the selected cell, while SelectedCellDataNo keeps its value until
		// the next SetRegionType.
		Cell_GuildRegion.SelectedCell = null;
	}
}
