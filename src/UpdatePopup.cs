/*
 * Lets any code tell every live popup of this kind to refresh. Instances join a static list on
 * init, and join a second status list through setStatusUpdate; they leave both on exit. A
 * broadcast calls updatePopup on popups that are in use right away and flags the others to refresh
 * on their next onEnter.
 */
using System.Collections.Generic;

public class UpdatePopup : Common_Init
{
	private static List<UpdatePopup> UpdatePopupList = new List<UpdatePopup>();
	private static List<UpdatePopup> StatusUpdatePopupList = new List<UpdatePopup>();

	protected bool IsEnableUpdate { get; set; }
	private bool IsNeedUpdate { get; set; }

	protected override void onInit ()
	{
		base.onInit ();
		IsNeedUpdate = false;
		UpdatePopupList.Add(this);
	}
	/// <summary>
	/// 이 함수 호출하면 Status도 업데이트 해줌.
	/// </summary>
	protected void setStatusUpdate()
	{
		// The Contains check keeps repeated calls from adding duplicate entries.
		if(!StatusUpdatePopupList.Contains(this))
			StatusUpdatePopupList.Add(this);
	}

	protected override void onEnter ()
	{
		base.onEnter ();
		IsEnableUpdate = true;
		if(IsNeedUpdate)
		{
			IsNeedUpdate = false;
			updatePopup();
		}
	}

	protected override void onNotUse ()
	{
		base.onNotUse ();
		IsEnableUpdate = false;
	}

	protected override void onExit ()
	{
		base.onExit ();
		UpdatePopupList.Remove(this);
		StatusUpdatePopupList.Remove(this);
	}
	
	protected virtual void updatePopup()
	{
	}


	public static void updatePopupAlarm()
	{
		ListUpdate(UpdatePopupList);
	}
	public static void UpdateStatusPopupAlarm()
	{
		ListUpdate(StatusUpdatePopupList);
	}

	/// <summary>
	/// A popup that is not in use is only flagged, so it refreshes once on entering no matter how
	/// many broadcasts it missed.
	/// </summary>
	static void ListUpdate(List<UpdatePopup> PopupList)
	{
		for(int i=0;i<PopupList.Count;++i)
		{
			if(PopupList[i].IsEnableUpdate)
			{
				PopupList[i].updatePopup();
			}
			else
			{
				PopupList[i].IsNeedUpdate = true;
			}
		}
	}	
}
