/*
 * Popup showing a stamp dungeon level's first-clear rewards, accumulated rewards and a cleared
 * mark. It also serves as an ILevelDungeon that returns that level, and any click on it closes it.
 */
using UnityEngine;

public class Popup_EventStampCurrent : PopupInstance<Popup_EventStampCurrent>, ILevelDungeon {
	public Cell_ItemDefaultCtrl[] m_FirstClearItems;
	public UISprite clearSprite;
	public UltimateScrollForPrefab m_ultItem;

	EventDungeonLevel_Stamp m_stampInfo;


	static Popup_EventStampCurrent() {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_EventDungeon/Popup_EventStampCurrent";
	}

	public void SetData(EventDungeonLevel_Stamp stampInfo) {
		// m_stampInfo must be assigned before the clear lookup below, because GetDungeonLevel
		// returns it.
		m_stampInfo = stampInfo;
		if(stampInfo != null) {
			for(int i = 0 ; i < stampInfo.m_listFirstClearReward.Count ; i++) {
				// Rewards fill the cells by index, so m_FirstClearItems needs at least as many
				// cells as there are rewards.
				m_FirstClearItems[i].SetCell(stampInfo.m_listFirstClearReward[i]);
			}

			EventClearData clearData = MonoSingleInstance<AccountManager>.Instance.Player.GetClearDataCurrent();
			int clearCount = 0;
			if(clearData != null) {
				clearCount = clearData.clearData.GetClearCount(GetDungeonLevel().level);
			}

			// The cleared mark appears once this level has one or more recorded clears. Without
			// clear data, the count stays 0.
			clearSprite.cachedGameObject.SetActive(clearCount >= 1);
			m_ultItem.InvalidateList(stampInfo.m_listAccReward);
		}
	}

	void OnClick() {
		onClickExit();
	}

	public SpecialDungeon.DungeonLevel GetDungeonLevel() {
		return m_stampInfo;
	}
}
