using System.Collections.Generic;
using UnityEngine;

public class Popup_UserLevelUpReward : PopupInstance<Popup_UserLevelUpReward>
{
	public Cell_UserLevelUpNext NextLevelReward;

	static Popup_UserLevelUpReward()
	{
		_IsBg = true;
		_IsBgExit = true;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_UserLevelUp/Popup_UserLevelUpReward";
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// The rewards that the next level brings, as it is each time the popup shows.
		int NextLevel = MonoSingleInstance<AccountManager>.Instance.Player.Level.Value + 1;
		List<CommonObj> Rewards = SingleInstance<ClientDataManager>.Instance.getUserLevelUpReward(NextLevel);
		NextLevelReward.setReward(NextLevel, Rewards ?? new List<CommonObj>());
	}
}
