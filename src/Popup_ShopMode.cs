/*
 * Shop-mode chooser popup that lists ShopMode.ShopModeList in a horizontal recycling scroll;
 * clicking a cell opens the general, recycle or costume shop. Normally the cells slide in with an
 * animation, and the scenario and tutorial checks run when it finishes. During tutorial step 10
 * the animation is skipped, the list is positioned at index 4 and the tutorial continues at once.
 */
using UnityEngine;
using System.Collections.Generic;


public class Popup_ShopMode : Popup_ScrollHorizonAnimation<Popup_ShopMode>
{
    /// <summary>
    /// Settings for the base class: touches below are blocked, there is no background, and this is
    /// the prefab path.
    /// </summary>
    static Popup_ShopMode()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_ShopMode/Popup_ShopMode";
    }

    UltimateScroll ShopModeScroll;
    List<Cell_ShopMode> ShopModeCellList;

    protected override void onInit()
    {
        base.onInit();

        ShopModeScroll = GetComponentInChildren<UltimateScroll>();
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        setShopModeList();
        setBackGround();

        // Outside tutorial step 10 the cells slide in, stepped by the scroll's cell width. Inside
        // it, the list is reset to start at index 4 and the tutorial advances without waiting for
        // an animation.
        if (!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(TutorialManager.ENUM_CURRENT_TUTORIAL_TYPE.TutorialStep10))
        {
            StartAnimation<Cell_ShopMode>(ShopModeCellList, ShopModeScroll.CellWidth);
        }
        else
        {
            setShopModeList(4);
            SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
        }
    }

	protected override void PlayPopupSound()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common" , "effect_popup_in", false, 1f);
	}

	protected override void onFinishMoveEvent()
	{
		base.onFinishMoveEvent();

		// Scenario and tutorial checks run only when the beginner quest check returns false.
		if (MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer() == false)
		{
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenario("next,1-10");

			SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
		}
	}

    protected override void onClickExit()
    {
		base.onClickExit();
    }

    void setShopModeCell(int CellIndex, int index)
    {
        // Binds list entry index to the recycled cell at CellIndex, reading from the static
        // ShopMode.ShopModeList.
        ShopModeCellList[CellIndex].Mode = ShopMode.ShopModeList[index];
    }

    int getShopModeCount()
    {
        return ShopMode.ShopModeList.Count;
    }

    void setShopModeList(int Index = 0)
    {
        // Cells and their click delegates are made only on the first call.
        if (!ShopModeScroll.IsInit)
        {
            GameObject SubResource = Resources.Load("Prefabs/UI/Popup/Popup_ShopMode/Cell_ShopMode") as GameObject;

            ShopModeCellList = ShopModeScroll.setUltimateScroll<Cell_ShopMode>(SubResource, getShopModeCount, setShopModeCell);

            for (int i = 0; i < ShopModeCellList.Count; i++)
            {
                Cell_ShopMode cell_shop = ShopModeCellList[i];

                EventDelegate Temp_ED = new EventDelegate();
                Temp_ED.Set(this, "onClickShopMode");
                Temp_ED.parameters[0].value = cell_shop;
                cell_shop.Button.onClick.Add(Temp_ED);
            }
        }

        ShopModeScroll.ResetPosition(Index);
        ShopModeScroll.CallNotiAllCell();
    }

    void onClickShopMode(Cell_ShopMode cell)
    {
        // Mode types not listed here do nothing.
        switch (cell.UserShopMode.ModeType)
        {
            case ShopMode.ENUM_SHOP_MODE_TYPE.SHOP:
                PopupInstance<Popup_Shop>.Show();
                break;

            case ShopMode.ENUM_SHOP_MODE_TYPE.RECYCLE_SHOP:
                PopupInstance<Popup_RecycleShop>.Show();
                break;

			case ShopMode.ENUM_SHOP_MODE_TYPE.COSTUME_SHOP:
				PopupInstance<Popup_CostumeShop>.Show();
				break;
        }
    }
}
