using System.Collections.Generic;
using UnityEngine;

public class Popup_UserLevelUpReward : PopupInstance<Popup_UserLevelUpReward>
{
	public UILabel LevelLabel;
	public UIGrid RewardGrid;

	static Popup_UserLevelUpReward()
	{
		_IsBg = true;
		_IsBgExit = true;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_UserLevelUp/Popup_UserLevelUpReward";
	}

	protected override void onInit()
	{
		base.onInit();

		int NextLevel = MonoSingleInstance<AccountManager>.Instance.Player.Level.Value + 1;
		LevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv.{0}", NextLevel).ToString();

		GameObject cell = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		List<CommonObj> Rewards = SingleInstance<ClientDataManager>.Instance.getUserLevelUpReward(NextLevel);
		for (int i = 0; Rewards != null && i < Rewards.Count; i++)
		{
			NGUITools.AddChild(RewardGrid.cachedGameObject, cell).GetComponent<Cell_ItemDefaultInfo>().UserObj = Rewards[i];
		}
		RewardGrid.Reposition();
	}
}
