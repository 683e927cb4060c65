/*
 * Shows an equipment encyclopedia list in an UltimateScroll. equipList comes from
 * EquipClopediaTap.FindEquipItems, filtered by equip type and job type. The scroll asks for the
 * count through getEquipListCount and fills each cell through setEquipCell. onStart loads
 * WEAPON/DEALER and builds the cells. SetScroll_FromCurrentKey queries again with the current
 * keys, then resets the scroll position and refreshes every cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Equip_ClopediaMgr : Common_Init
{
	#region member variable
	public UltimateScroll ultiScroll;
	public GameObject prefabCell = null;
	private List<Cell_EquipClopedia> cellList = null;
	private List<Equip> equipList = null;
	public ClopeidaTap EquipClopediaTap;
	private Equip.ENUM_EQUIP_TYPE m_CurrentEquipTypeKey;
	private ENUM_CREATURE_SIMPLE_TYPE m_CurrentJobTypeKey;
	#endregion

	#region getters/setters
	public Equip.ENUM_EQUIP_TYPE CurrentEquipTypeKey
	{
		get{ return m_CurrentEquipTypeKey; }
		set{ m_CurrentEquipTypeKey = value; }
	}
	
	public ENUM_CREATURE_SIMPLE_TYPE CurrentJobTypeKey
	{
		get{ return m_CurrentJobTypeKey; }
		set{ m_CurrentJobTypeKey = value; }
	}
	#endregion


	#region Functions
	/// <summary>
	/// A null list counts as zero, so the scroll shows no cells.
	/// </summary>
	private int getEquipListCount() {
		if (equipList != null ) {
			return equipList.Count;
		}
		
		return 0;
	}

	/// <summary>
	/// CellIndex picks the pooled cell in cellList, and index picks the entry in equipList.
	/// </summary>
	private void setEquipCell(int CellIndex, int index) {
		if (equipList != null) {
			Cell_EquipClopedia cell = cellList[CellIndex];
			cell.SetCell (equipList [index]);
		}
	}

	#endregion
	#region lifecycle

	protected override void onInit() {
		base.onInit ();

		// The job key starts at DEALER to match onStart's first query. The equip type key keeps
		// the enum default.
		CurrentJobTypeKey = ENUM_CREATURE_SIMPLE_TYPE.DEALER;

	}

	protected override void onStart () {
		base.onStart ();
		equipList = EquipClopediaTap.FindEquipItems (Equip.ENUM_EQUIP_TYPE.WEAPON, ENUM_CREATURE_SIMPLE_TYPE.DEALER);
		cellList = ultiScroll.setUltimateScroll<Cell_EquipClopedia>(prefabCell, getEquipListCount, setEquipCell);
		ultiScroll.ResetPosition (0);
		ultiScroll.CallNotiAllCell ();
	}

	/// <summary>
	/// Needs onStart to have run first, since it only swaps the data and relies on the scroll
	/// callbacks set there.
	/// </summary>
	public void SetScroll_FromCurrentKey()
	{
		equipList = EquipClopediaTap.FindEquipItems (CurrentEquipTypeKey, CurrentJobTypeKey);
		ultiScroll.ResetPosition (0);
		ultiScroll.CallNotiAllCell ();
	}

	#endregion
}
