/*
 * Binds an IList to scroll cells built from CellPrefab. InvalidateList stores the list and builds
 * the cells through setUltimateScroll, using ListCount for the size and ListNotification to fill a
 * cell. It then sets each cell's owner, optionally resets the position and notifies every cell.
 * InvalidateObj takes the list from an IUseUltimateList and refreshes without moving the scroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UltimateScrollForPrefab : UltimateScroll
{
	public delegate void LastIndexCallback(int index);

	public GameObject CellPrefab;

	[System.NonSerialized]
	public List<Cell_Base> m_GenericList;

	IList m_List;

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

	// Receiver of the "InvalidateObj" broadcast.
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
		// Uses the list's own IndexOf equality; gives -1 when no list is set or the item is
		// absent.
		return m_List == null ? -1 : m_List.IndexOf(_data);
	}

	/// <summary>
	/// The delegate's first parameter is set to each cell in turn and then run, so it must take one
	/// parameter.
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
		// A null list yields zero items.
		return m_List == null ? 0 : m_List.Count;
	}

	void ListNotification(int CellIndex, int index)
	{
		// CellIndex picks the pooled cell and index picks the list item it now shows.
		m_GenericList[CellIndex].SetCell(m_List[index]);

		// Fires when the final item is bound; with 10 items, that is index 9.
		if (index == m_List.Count - 1 && IHaveListObj != null && IHaveListObj.LastIndexCallback != null)
			IHaveListObj.LastIndexCallback(index);
	}
}
