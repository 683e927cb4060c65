/*
 * Before showing, requests the friends' advent boss list. Only when the response arrives does the
 * popup run the base show and refill its scroll with the list FriendBossUpdate returns.
 */
using SimpleJSON;

public class Popup_FriendAdventList : PopupInstance<Popup_FriendAdventList>
{
	public UltimateScrollForPrefab m_ultiScroll;

	static Popup_FriendAdventList()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_FriendAdventList";
	}

	protected override void ShowProcess()
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_friend_boss_list.php", null,
			(JSONNode json) => {
				base.ShowProcess();
				m_ultiScroll.InvalidateList(SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().FriendBossUpdate(json["advent_dungeon"]["friend_boss_list"]));
			},
			Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
}
