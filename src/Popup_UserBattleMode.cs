/*
 * Lists the user battle modes in a recycling scroll. On each UIUpdate it builds the scroll once,
 * resets and refreshes it, adds global navigation, and staggers the label slide-ins. It also shows
 * Popup_Prevent until the background fade ends, and then triggers the tutorial check. Each cell's
 * click passes that cell to onClickBattleMode, which opens the arena or rumble popup for its mode
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_UserBattleMode : PopupInstance<Popup_UserBattleMode> {

	#region UnityMethod
	static Popup_UserBattleMode()
	{
		_IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_UserBattleMode/Popup_UserBattleMode";
	}
	#endregion UnityMethod

	#region Public Method
	#endregion Public Method

	#region PrivateMethod

    private UltimateScroll BattleModeScroll;
    private List<Cell_UserBattleMode> UserBattleModeCellList;

    protected override void onInit()
    {
        base.onInit();
        BattleModeScroll = GetComponentInChildren<UltimateScroll>();
    }
    protected override void UIUpdate()
    {
        base.UIUpdate();
        setBattleModeList();
        popupScript.UpdateDepth();
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("UserBattleModeTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
		// Cell i starts its slide after i×0.3 s, so the third cell starts at 0.6 s. This loop must
		// follow setBattleModeList so the cells exist and their Mode setters have placed the
		// labels.
		for (int i = 0; i < BattleModeScroll.ChildList.Count; i++) 
		{
			BattleModeScroll.ChildList[i].GetComponent<Cell_UserBattleMode>().StartLabelAni(i * 0.3f);
		}
		StartBgAnimation();
        setBackGround();
        // Blocks input during the entrance; onFinishBgAlpha hides it again.
        PopupInstance<Popup_Prevent>.Show();
    }

    protected override void onFinishBgAlpha()
    {
        base.onFinishBgAlpha();
        PopupInstance<Popup_Prevent>.Hide();
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
    }

    #region Setter
    /// <summary>
    /// The scroll calls this to fill a cell. CellIndex selects a created cell, and index selects
    /// the entry in UserBattleMode.UserBattleModeList.
    /// </summary>
    void setBattleModeCell(int CellIndex, int index)
    {
        UserBattleModeCellList[CellIndex].Mode = UserBattleMode.UserBattleModeList[index];
    }
    #endregion Setter

    #region Getter
    int getBattleModeCount()
    {
        return BattleMode.BattleModeList.Count;
    }
    #endregion Getter

    void setBattleModeList()
    {
        // Cells are created and click handlers added only on the first build; rebinding on later
        // updates would add duplicate handlers.
        if (!BattleModeScroll.IsInit)
        {
            GameObject PopupModePrefab;
            PopupModePrefab = Resources.Load(@"Prefabs/UI/Popup/Popup_UserBattleMode/Cell_UserBattleMode") as GameObject;

            UserBattleModeCellList = BattleModeScroll.setUltimateScroll<Cell_UserBattleMode>(PopupModePrefab, getBattleModeCount, setBattleModeCell);

            for (int i = 0; i < UserBattleModeCellList.Count; i++)
            {
                Cell_UserBattleMode ModeCell = UserBattleModeCellList[i];
                EventDelegate ModeEvent = new EventDelegate();
                ModeEvent.Set(this, "onClickBattleMode");
                // The cell becomes the delegate's argument, so onClickBattleMode knows which mode
                // was tapped.
                ModeEvent.parameters[0].value = ModeCell;
                ModeCell.Button.onClick.Add(ModeEvent);
            }
        }
        BattleModeScroll.ResetPosition(0);
        BattleModeScroll.CallNotiAllCell();
    }

    void onClickBattleMode(Cell_UserBattleMode cell)
    {
        switch (cell.BattleMode.ModeType)
        {
            case UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ARENA:
                // The arena popup receives the mode's IsAbleContentDay flag to decide its
                // contents.
                PopupInstance<Popup_Arena>.Show().InvalidateContents(cell.BattleMode.IsAbleContentDay);
                break;
            case UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ROYAL_RUMBLE:
                PopupInstance<Popup_RumbleBattle>.Show();
                break;
        }
    }

    protected override void onClickExit()
    {

        // Stops tweens on this object and all its children, including the label slides, before the
        // base close runs.
        iTween.Stop(cachedGameObject, true);
        base.onClickExit();
    }
    #endregion PrivateMethod
}
