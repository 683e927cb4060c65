/*
 * Navigation UI popup that owns a child UIPanel, created on first access. onInit sets the panel's
 * depth and sorting order from NaviOrder.
 */
using UnityEngine;

public class GlobalNaviUI : UpdatePopup {

	public int NaviOrder = 0;

	UIPanel _NaviPanel;
	public UIPanel NaviPanel
	{
		get
		{
			if(_NaviPanel == null)
			{
				_NaviPanel = NGUITools.AddChild<UIPanel>(this.cachedGameObject);
				_NaviPanel.cachedGameObject.layer = 11;
			}

			return _NaviPanel;
		}
	}

	protected override void onInit()
	{
		base.onInit();

		// Zero means unset: with DefaultDepth 100 the panel gets 99, just under popups.
		if (NaviOrder == 0)
			NaviOrder = SingleInstance<PopupManager>.Instance.DefaultDepth - 1;

		NaviPanel.sortingOrder = NaviOrder;
		NaviPanel.depth = NaviOrder;
	}

	public virtual void Remove()
	{
	}
}
