/*
 * Runs once when the popup opens. It shows the player's new level and fills a grid with the
 * rewards of every level gained since the previous value.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_UserLevelUp : PopupInstance<Popup_UserLevelUp>
{
	public UILabel LevelLabel;
	public UIGrid RewardGrid;

	static Popup_UserLevelUp()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_UserLevelUp/Popup_UserLevelUp";
	}

	protected override void onInit()
	{
		base.onInit();

		User.ChangeDataSturct Level = MonoSingleInstance<AccountManager>.Instance.Player.Level;
		LevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv.{0}", Level.Value).ToString();

		GameObject cell = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		// The loop is inclusive of the new level; for example, BeforeValue 4 and Value 6 lists the
		// rewards of levels 5 and 6. If Value is not above BeforeValue, the grid stays empty.
		for (int lv = Level.BeforeValue + 1; lv <= Level.Value; lv++)
		{
			List<CommonObj> Rewards = SingleInstance<ClientDataManager>.Instance.getUserLevelUpReward(lv);
			// A level with no reward list (null) adds nothing instead of throwing.
			for (int i = 0; Rewards != null && i < Rewards.Count; i++)
			{
				NGUITools.AddChild(RewardGrid.cachedGameObject, cell).GetComponent<Cell_ItemDefaultInfo>().UserObj = Rewards[i];
			}
		}
		// The grid is laid out once, after all cells are added.
		RewardGrid.Reposition();
	}
}
