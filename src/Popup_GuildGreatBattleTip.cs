/*
 * Shows a static tip list and, on start, stacks the scroll view's children from the top with
 * 24-unit gaps.
 */
using UnityEngine;

public class Popup_GuildGreatBattleTip : PopupInstance<Popup_GuildGreatBattleTip>
{
	static Popup_GuildGreatBattleTip()
	{
		PopupInstance<Popup_GuildGreatBattleTip>._IsPreventTouch = true;
		PopupInstance<Popup_GuildGreatBattleTip>._IsBg = true;
		PopupInstance<Popup_GuildGreatBattleTip>._IsBgExit = false;
		PopupInstance<Popup_GuildGreatBattleTip>._PopupName= "Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Popup_GuildGreatBattleTip";
	}

	[SerializeField] UIButton closeButton;
	[SerializeField] UIScrollView scrollView;
	
	[SerializeField] UILabel[] playerTableTipLabels;
	[SerializeField] UILabel[] observeTableTipLabels;
	[SerializeField] UILabel[] rewardTableTipLabels;

	protected override void onInit()
	{
		base.onInit();

		var eventData = new EventDelegate();
		eventData.Set(this, "onClickClose");
		closeButton.onClick.Add(eventData);
	}

	/// <summary>
	/// Assumes every child carries a UIWidget. The first child sits 10 units below half the view
	/// height. Each later one moves down by the previous height plus 24, e.g. a 600-tall view puts
	/// the first at 290, and a 100-tall child puts the next at 166.
	/// </summary>
	protected override void onStart()
	{
		base.onStart();

		int count = scrollView.cachedTransform.childCount;
		float margin = 24;
		float pos = scrollView.panel.GetViewSize().y / 2 - 10;
		for (int i = 0; i < count; i++)
		{
			var widget = scrollView.cachedTransform.GetChild(i).GetComponent<UIWidget>();
			float height = widget.height;
			var childPos = widget.cachedTransform.localPosition;
			childPos.y = pos;
			widget.cachedTransform.localPosition = childPos;

			pos -= height + margin;
		}
	}

	void onClickClose()
	{
		onClickExit();
	}
}
