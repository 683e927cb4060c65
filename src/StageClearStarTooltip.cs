/*
 * Shows a localized hint for a stage star condition: Type selects one of three string keys, and
 * the UIWidget found at init anchors the shared info tooltip.
 */
using UnityEngine;

public class StageClearStarTooltip : Common_Init
{
	public enum ENUM_TOOLTIP_TYPE
	{
		NONE = 0,
		STAR1,
		STAR2,
		STAR3
	}
	
	UIWidget	container;
	public ENUM_TOOLTIP_TYPE Type = ENUM_TOOLTIP_TYPE.NONE;
	
	protected override void onInit()
	{
		base.onInit();
		this.container = this.GetComponent<UIWidget>();
	}
	
	private void OnTooltip(bool show)
	{
		string msg = null;
		switch( Type )
		{
		case ENUM_TOOLTIP_TYPE.STAR1:
			msg = SingleInstance<StringManager>.Instance.getString("StageStarTooltip1");
			break;
		case ENUM_TOOLTIP_TYPE.STAR2:
			msg = SingleInstance<StringManager>.Instance.getString("StageStarTooltip2");
			break;
		case ENUM_TOOLTIP_TYPE.STAR3:
			msg = SingleInstance<StringManager>.Instance.getString("StageStarTooltip3");
			break;
		}
		
		// When Type is NONE, msg stays null and is still passed to the popup; the show flag is
		// forwarded, so the same call also hides the tooltip.
		var popup = Tooltip<Popup_InfoTooltip>.Show( show, container );
		if( popup != null )
			popup.setToolTip( msg );
	}
}
