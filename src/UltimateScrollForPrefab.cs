using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UltimateScroll over a data list: the pooled cells are clones of CellPrefab carrying a Cell_Base,
/// and each cell is handed the list entry it shows.
/// </summary>
public class UltimateScrollForPrefab : UltimateScroll
{
	public delegate void LastIndexCallback(int index);

	public GameObject CellPrefab;

	[System.NonSerialized]
	public List<Cell_Base> m_GenericList;

	IList m_List;

	/// <summary>
	/// The owner whose list is shown, set by InvalidateObj.
	/// </summary>
	public IUseUltimateList IHaveListObj { get; private set; }

	public void InvalidateList(IList list, bool IsResetPosition = true)
	{
		m_List = list;
		m_GenericList = setUltimateScroll<Cell_Base>(CellPrefab, ListCount, ListNotification);
		for (int i = 0; i < m_GenericList.Count; i++)
			m_GenericList[i].Owner = this;

		if (IsResetPosition)
			ResetPosition();
		CallNotiAllCell();
	}

	/// <summary>
	/// Receiver of the "InvalidateObj" broadcast: an IUseUltimateList sender becomes the owner and
	/// its list is shown.
	/// </summary>
	public void InvalidateObj(object _obj)
	{
		IUseUltimateList useList = _obj as IUseUltimateList;
		if (useList != null)
		{
			IHaveListObj = useList;
			InvalidateList(useList.List, false);
		}
	}

	public int GetIndex(object _data)
	{
		return m_List == null ? -1 : m_List.IndexOf(_data);
	}

	/// <summary>
	/// Runs the delegate once per cell, with the cell as its first parameter.
	/// </summary>
	public void Excute_In_CellList(EventDelegate _delegate)
	{
		for (int i = 0; i < m_GenericList.Count; i++)
		{
			_delegate.parameters[0].value = m_GenericList[i];
			_delegate.Execute();
		}
	}

	int ListCount()
	{
		return m_List == null ? 0 : m_List.Count;
	}

	/// <summary>
	/// Fills a cell; showing the last entry asks the owner for more through its LastIndexCallback.
	/// </summary>
	void ListNotification(int CellIndex, int index)
	{
		m_GenericList[CellIndex].SetCell(m_List[index]);

		if (index == m_List.Count - 1 && IHaveListObj != null && IHaveListObj.LastIndexCallback != null)
			IHaveListObj.LastIndexCallback(index);
	}
}
