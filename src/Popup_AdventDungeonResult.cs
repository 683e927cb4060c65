/*
 * Result popup for an advent dungeon battle. SetPopup stores the reward JSON, updates the user's
 * battle info and rebuilds the reward box list, which Find and getPriceValue then read.
 */
using System.Collections.Generic;
using SimpleJSON;

public class Popup_AdventDungeonResult : PopupInstance<Popup_AdventDungeonResult>, IUsePrcieValue, IFindFromDic<List<StageRewardBox>>
{
	JSONNode mjsReward;
	private ClearReward clearReward = new ClearReward();

	static Popup_AdventDungeonResult()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventDungeonResult";
	}

	public void OnClickOut()
	{
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}

	public int getPriceValue()
	{
		// Returns 0 until SetPopup has stored a reward.
		return mjsReward == null ? 0 : mjsReward["add_coin"].AsInt;
	}

	internal void SetPopup(JSONNode data)
	{
		mjsReward = data["reward"];
		SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().UpdateUserBattleInfo(data);
		// Clearing first keeps boxes from an earlier result from adding up.
		clearReward.stageRewardItems.Clear();
		clearReward.AddFromJson(mjsReward["reward"]);
	}

	public List<StageRewardBox> Find(string key)
	{
		// The key is ignored: this always returns the current reward boxes.
		return clearReward.stageRewardItems;
	}
}
