/*
 * Shows an info tooltip anchored on this cell's sprite, filled with the text last passed to
 * setMessage, whenever NGUI sends OnTooltip.
 */
using UnityEngine;

public class Cell_LevelupBonusTip : Common_Init
{
	private UIWidget _selfSprite;

	private string _tipMsg;

	protected override void onInit()
	{
		base.onInit();
		_selfSprite = GetComponent<UISprite>();
	}

	private void OnTooltip(bool data)
	{
		Popup_InfoTooltip popup_InfoTooltip = Tooltip<Popup_InfoTooltip>.Show(data, _selfSprite);
		if (popup_InfoTooltip != null)
		{
			popup_InfoTooltip.setToolTip(_tipMsg);
		}
	}

	public void setMessage(string msg)
	{
		_tipMsg = msg;
	}
}
