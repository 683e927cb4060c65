/*
 * Guild attendance reward popup. onInit builds one AttendReward cell for each reward of the
 * guild's grade, numbered from day 1. setAttend marks each cell as taken, today or still to come
 * against the player's attend day. When today's reward is being claimed, its animation plays, then
 * the mail items show and the popup closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_GuildAttendReward : PopupInstance<Popup_GuildAttendReward>
{
	public UIGrid RewardGrid;

	List<AttendReward> AttendList;

	public Action AnimationCallback { get; set; }

	static Popup_GuildAttendReward()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildAttendReward/Popup_GuildAttendReward";
	}

	protected override void onInit()
	{
		base.onInit();

		AttendList = new List<AttendReward>();
		List<Item> Rewards = SingleInstance<ClientDataManager>.Instance.getGuildAttendData((int)SingleInstance<GuildManager>.Instance.PlayerGuildData.GuildInfo.Grade);
		GameObject clone = Resources.Load("Prefabs/UI/Popup/Popup_AttendReward/AttendReward") as GameObject;

		// A null reward list leaves the grid empty instead of throwing.
		for (int i = 0; Rewards != null && i < Rewards.Count; i++)
		{
			AttendReward attend = NGUITools.AddChild(RewardGrid.cachedGameObject, clone).GetComponent<AttendReward>();
			attend.setAttendDay(Rewards[i], i + 1);
			AttendList.Add(attend);
		}

		RewardGrid.Reposition();
	}

	public void setAttend(bool IsGet)
	{
		int AttendDay = MonoSingleInstance<AccountManager>.Instance.Player.GuildAttendDay;
		AttendReward TodayAttend = null;

		for (int i = 0; i < AttendList.Count; i++)
		{
			// With AttendDay 3, days 1 and 2 are ALREADY, day 3 is GET when IsGet is true and
			// ALREADY otherwise, and day 4 onward is NOT.
			ENUM_ATTEND_REWARD_TYPE rewardType = ENUM_ATTEND_REWARD_TYPE.ALREADY;
			if (AttendList[i].Day > AttendDay)
			{
				rewardType = ENUM_ATTEND_REWARD_TYPE.NOT;
			}
			else if (AttendList[i].Day == AttendDay && IsGet)
			{
				rewardType = ENUM_ATTEND_REWARD_TYPE.GET;
				TodayAttend = AttendList[i];
			}
			AttendList[i].setAttend(rewardType);
		}

		// With IsGet false, or no cell matching the day, no animation plays and the popup stays
		// open.
		if (TodayAttend != null)
		{
			TodayAttend.AttendAnimation(FinishAnimation);
		}
	}

	void FinishAnimation()
	{
		MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow(AnimationCallback, true);
		onClickExit();
	}
}
