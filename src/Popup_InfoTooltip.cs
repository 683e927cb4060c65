/*
 * Text tooltip whose static constructor sets the shared popup settings: no touch blocking, no
 * background, no close on background, prefab path and vertical placement. setToolTip puts the text
 * in both labels and sizes the background from them.
 */
using UnityEngine;

public class Popup_InfoTooltip : Tooltip<Popup_InfoTooltip> {

	public UILabel TextLabel;
	public UILabel TestTextLabel;

	static Popup_InfoTooltip()
	{
		_IsPreventTouch = false;
		_IsBg			= false;
		_IsBgExit		= false;
		_PopupName		= "Prefabs/UI/Popup/Popup_InfoTooltip";
		_PosType		= ENUM_POSITION_TYPE.VERTICAL;
	}
	
	public void setToolTip(string Comment)
	{
		TestTextLabel.text = Comment;
		TextLabel.text = Comment;
		// Uses the narrower label plus 40: widths 300 and 250 give 290.
		BgWidget.width = Mathf.Min(TextLabel.width, TestTextLabel.width) + 40;
		BgWidget.height = TextLabel.height + 40;
		Reposition();
	}
}
