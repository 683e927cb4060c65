/*
 * Shows the list of pending guild join requests in a scroll view and closes on its cancel button.
 * setGuildList keeps the caller's list by reference, resets the scroll, builds and links cells on
 * first use, and redraws. Cell_GuildRequestUserData edits that same list when a request is handled
 * and then calls setGuildList again.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_GuildRequestUsers : PopupInstance<Popup_GuildRequestUsers> 
{
	[SerializeField] UltimateScroll _UltimateScroll;
	[SerializeField] UIButton _CencelButton;

	public List<Cell_GuildRequestUserData> Cell_GuildRequestUserDataList;
	/// <summary>
	/// Shared with each cell through GuildRequestUsersInfo; since setGuildList keeps the reference,
	/// removing an entry here also removes it from the caller's list.
	/// </summary>
	public List<GuildRequestUserData> GuildRequestUserDataList;

	static Popup_GuildRequestUsers()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildRequestUsers/Popup_GuildRequestUsers";
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate CancelDelegate = new EventDelegate();
		CancelDelegate.Set(this, "OnClickButton");
		CancelDelegate.parameters[0].value = _CencelButton;
		_CencelButton.onClick.Add(CancelDelegate);
	}

	protected override void onStart()
	{	
		base.onStart();
	}
	
	void OnClickButton(UIButton targetButton)
	{
		if(_CencelButton == targetButton)
		{
			onClickExit();
		}
	}
	
	public void ResponseGuildData(JSONNode json)
	{
        
	}
	
	int getGuildCount()
	{
		return GuildRequestUserDataList.Count;
	}
	
	void setGuildCell(int CellIndex, int index)
	{
		Cell_GuildRequestUserDataList[CellIndex].TargetData = GuildRequestUserDataList[index];
	}
	
	public void setGuildList(List<GuildRequestUserData> dataList)
	{
		GuildRequestUserDataList = dataList;
        // Position and clip offset are zeroed on every call, so the list returns to the top after
        // each change.
        _UltimateScroll.cachedTransform.localPosition = Vector3.zero;
        _UltimateScroll.ScrollView.panel.clipOffset = Vector2.zero;

        if (!_UltimateScroll.IsInit)
		{
			GameObject loadedScrollView = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildRequestUsers/Cell_GuildRequestUserData") as GameObject;
			Cell_GuildRequestUserDataList = _UltimateScroll.setUltimateScroll<Cell_GuildRequestUserData>(loadedScrollView, getGuildCount, setGuildCell);

			for (int count = 0; count < Cell_GuildRequestUserDataList.Count; count++)
			{
				Cell_GuildRequestUserData TargetCell = Cell_GuildRequestUserDataList[count];
				TargetCell.DragScrollView.scrollView = _UltimateScroll.ScrollView;
				TargetCell.GuildRequestUsersInfo = this;
			}
		}
		_UltimateScroll.CallNotiAllCell();
		_UltimateScroll.ScrollView.ResetPosition();
	}
}
