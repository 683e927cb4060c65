/*
 * Result popup after a dungeon battle. It stores the win flag in the shared day dungeon container,
 * plays the clear effect, and 1.5 s later opens three reward boxes for first clear, accumulated
 * and drop rewards before re-laying out the grid. Its buttons leave the dungeon, return home, or
 * retry, and a retry depends on the selected level's event type.
 */
using UnityEngine;
using System.Collections;

public class Popup_DayDungeonResult : PopupInstance<Popup_DayDungeonResult>
{
    public UIGrid uigrid;
    /// <summary>
    /// 상자 보상 
    /// </summary>
    public BoxEffect [] f_boxEffects;
    public ClearEffect f_clearEffect;

    /// <summary>
    /// These values index f_boxEffects, so the array must be ordered first clear, accumulated, then
    /// drop.
    /// </summary>
    enum E_BoxEffect
    {
        First, Acc, Drop
    }
   

    static Popup_DayDungeonResult()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_DayDungeon/Popup_DayDungeonResult";
    }

    protected override void onInit()
    {
        // Exit is disabled before the base init runs, so the popup can only be left through its
        // own buttons.
        IsEnableExit = false;
        base.onInit();
    }

    public void PlayEffect()
    {
        // The win flag is written to the shared container so that later entry checks can read it.
        Popup_DayDungeon.m_SelectedContainer.bIsCleared = BattleDataManager.Instance.IsBattleWin;
        f_clearEffect.PlayEffect();

        StartCoroutine("BoxOffen");
    }

    IEnumerator BoxOffen()
    {
        yield return new WaitForSeconds(1.5f);

        f_boxEffects[(int)E_BoxEffect.First].PlayEffect(BattleStageManager.Instance.FirstClearReward.stageRewardItems);
        f_boxEffects[(int)E_BoxEffect.Acc].PlayEffect(BattleStageManager.Instance.AccClearReward.stageRewardItems);
        f_boxEffects[(int)E_BoxEffect.Drop].PlayEffect(BattleStageManager.Instance.DropRewards.stageRewardItems);

        // Asks the NGUI grid to reposition its children after the boxes have been filled.
        uigrid.repositionNow = true;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
		PlayEffect();
    }

    public void onClickExitDungeon()
    {
        PlayGameManager.Instance.SetPlayGameExit(false);
    }

    public void onClickHome()
    {
        onClickExit();
        PlayGameManager.Instance.SetPlayGameExit(true);
    }

    /// <summary>
    /// A day dungeon retry reopens the enter scene if entry is allowed; stamp and point dungeons
    /// check event stamina and open the level enter popup; any other event type does nothing.
    /// </summary>
    public void onClickRetry()
    {
        // 재도전.
        switch(SpecialDungeonMgr.Instance.m_SelectedDungeonLevel.m_EventType)
        {
            case DungeonEventType.DAY_DUNGEON:

                if (!Popup_DayDungeon.m_SelectedContainer.IsAbleToEnter(false))
                {
                    Popup_Confirm confirm = Popup_Confirm.Show();
                    confirm.setMessage(StringManager.Instance.getString("MSG_NOT_ENOUGH_RESOURCE_CHELENGE"));
                    // When the confirm popup closes, the dungeon is left without returning home.
                    confirm.exitCallback = onClickExitDungeon;
                }
                else
                    Popup_DayDungeonEnterScene.Show();
                break;

            case DungeonEventType.STAMP_DUNGEON:
            case DungeonEventType.POINT_DUNGEON:
                if (!AccountManager.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA, SpecialDungeonMgr.Instance.m_SelectedDungeonLevel.costStamina, false))
                {
                    Popup_Confirm staminaConfirm = Popup_Confirm.Show();
                    staminaConfirm.setMessage(StringManager.Instance.getString("MessageEventStaminaLeak"));
                    staminaConfirm.exitCallback = onClickExitDungeon;
                }
                else
                    Popup_LevelDungeonEnter.Show().SetDungeonLevel(SpecialDungeonMgr.Instance.m_SelectedDungeonLevel);
                break;
        }
    }
}
