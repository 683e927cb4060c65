/*
 * Layout helpers for NGUI widgets: a horizontal row arrangement and a float rounding extension.
 */
using System.Collections.Generic;
using UnityEngine;

public static class NGUIManager
{
	/// <summary>
	/// Lays out active direct children that carry a UIWidget in one row, changing only x. Each
	/// width is width times scale x, with Gap between items. A Center SortType starts at minus half
	/// the total, Left at minus the total, and any other SortType at 0. For example, two 100-wide
	/// Center-pivot widgets with Gap 10 give a total of 210, a start of -105, and x values of -55
	/// and 55.
	/// </summary>
	public static void WidgetsSort(GameObject parent, float Gap, UIWidget.Pivot SortType = UIWidget.Pivot.Center, UIWidget[] _widgets = null)
	{
		List<UIWidget> list = new List<UIWidget>();
		float num = 0f;
		bool flag = true;
		if (_widgets == null)
		{
			_widgets = parent.GetComponentsInChildren<UIWidget>(true);
		}
		Transform transform = parent.transform;
		int childCount = transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			UIWidget component = transform.GetChild(i).GetComponent<UIWidget>();
			if (!(component == null) && component.cachedGameObject.activeSelf)
			{
				num += (float)component.width * component.cachedTransform.localScale.x;
				if (!flag)
				{
					num += Gap;
				}
				else
				{
					flag = false;
				}
				list.Add(component);
			}
		}
		float num2 = 0f;
		switch (SortType)
		{
		case UIWidget.Pivot.Center:
			num2 = (0f - num) / 2f;
			break;
		case UIWidget.Pivot.Left:
			num2 = 0f - num;
			break;
		}
		float num3;
		for (int j = 0; j < list.Count; num2 += num3 + Gap, j++)
		{
			UIWidget uIWidget = list[j];
			Vector3 localPosition = uIWidget.cachedTransform.localPosition;
			num3 = (float)uIWidget.width * uIWidget.cachedTransform.localScale.x;
			switch (uIWidget.pivot)
			{
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Bottom:
				uIWidget.cachedTransform.localPosition = new Vector3(num2 + num3 / 2f, localPosition.y, localPosition.z);
				break;
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.BottomLeft:
				uIWidget.cachedTransform.localPosition = new Vector3(num2, localPosition.y, localPosition.z);
				break;
			case UIWidget.Pivot.TopRight:
			case UIWidget.Pivot.Right:
			case UIWidget.Pivot.BottomRight:
				uIWidget.cachedTransform.localPosition = new Vector3(num2 + num3, localPosition.y, localPosition.z);
				break;
			}
		}
	}

	public static int RoundToInt(this float value)
	{
		// Adds 1 when the fractional part is at least 0.5, then truncates toward zero. So 2.5
		// gives 3 and 2.4 gives 2, while -2.7 gives -2 because its fraction is negative.
		float num = value - (float)(int)value;
		if ((double)num >= 0.5)
		{
			value += 1f;
		}
		return (int)value;
	}
}
