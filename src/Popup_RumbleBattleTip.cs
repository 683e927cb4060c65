/*
 * Shows a help popup: onStart stacks the scroll view's children from the top with a 24-unit gap
 * and fills the reward cells from the season reward list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_RumbleBattleTip : PopupInstance<Popup_RumbleBattleTip>
{
	private class PageData
	{
		public string Page;

		public string Info;

		public PageData(string _Page, string _Info)
		{
			Page = _Page;
			Info = _Info;
		}
	}

	public UIScrollView TipScroll;

	public UISprite RewardBg;

	public UIButton CloseBtn;

	private Cell_RumbleBattleSeasonReward[] Rewards;

	static Popup_RumbleBattleTip()
	{
		PopupInstance<Popup_RumbleBattleTip>._IsPreventTouch = true;
		PopupInstance<Popup_RumbleBattleTip>._IsBg = true;
		PopupInstance<Popup_RumbleBattleTip>._IsBgExit = false;
		PopupInstance<Popup_RumbleBattleTip>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleTip";
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate item = new EventDelegate(this, "onClickExit");
		CloseBtn.onClick.Add(item);
		Rewards = RewardBg.GetComponentsInChildren<Cell_RumbleBattleSeasonReward>();
	}

	protected override void onStart()
	{
		base.onStart();
		int childCount = TipScroll.cachedTransform.childCount;
		float num = 24f;
		// Stacking starts 15 units below the top of the view, and each child is centred under the
		// running top. For example, with a 600-tall view and a first child 100 tall, the child is
		// placed at y 235, and the next top is 285 - 124 = 161.
		float num2 = TipScroll.panel.GetViewSize().y / 2f - 15f;
		for (int i = 0; i < childCount; i++)
		{
			UIWidget component = TipScroll.cachedTransform.GetChild(i).GetComponent<UIWidget>();
			float height = component.height;
			Vector3 localPosition = component.cachedTransform.localPosition;
			localPosition.y = num2 - height / 2f;
			component.cachedTransform.localPosition = localPosition;
			num2 -= height + num;
		}
		List<RumbleBattleSeasonReward> rewardList = SingleInstance<ClientDataManager>.Instance.getRumbleBattleSeasonRewardList();
		for (int num3 = 0; num3 < Rewards.Length; num3++)
		{
			// Reward cells beyond the list's length are hidden, and cells beyond the list's count
			// are never assigned.
			if (num3 < rewardList.Count)
			{
				Rewards[num3].cachedGameObject.SetActive(true);
				Rewards[num3].TargetReward = rewardList[num3];
			}
			else
			{
				Rewards[num3].cachedGameObject.SetActive(false);
			}
		}
	}
}
