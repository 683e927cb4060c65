/*
 * Summon shop popup. Four tab buttons filter the account's summon list by summon type, and the
 * filtered list feeds a recycled scroll of Cell_Summon rows. Opening it first requests the summon
 * list from the server, then the banner images, and only after both does it call ShowPopup;
 * UIUpdate then reselects the remembered tab, or the hero tab. A cell's buttons record the cell
 * and count in SelectedCell and SelectedCount, which RequestSummon reads after an optional
 * confirmation plus bag and currency checks; a successful reply opens Popup_SummonResult. A
 * running summon tutorial changes both filtering and sort order.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class Popup_Summon : PopupInstance<Popup_Summon>
{
	public UIButton HeroButton;
	public UIButton WeaponButton;
	public UIButton ArmorButton;
	public UIButton AccButton;
    /// <summary>
    /// Keeps the last tab across reopenings; onClickExit clears it so the next open starts on the
    /// hero tab.
    /// </summary>
    public UIButton SelectedButton { get; set; }

    /// <summary>
    /// Stored here so the parameterless confirm callback RequestSummon, and later ResponseSummon,
    /// know which cell and count were chosen.
    /// </summary>
    int SelectedCount;
    Cell_Summon SelectedCell;

	public UltimateScroll SummonScroll;
	public Cell_SummonLucky LuckyCell;

	/// <summary>
	/// Rebuilt by each tab click and sorted in place; the scroll reads it through
	/// getSummonListCount and setSummonCell.
	/// </summary>
	List<Summon> SelectSummonList;				//사용자 소환수 리스트
    List<Cell_Summon> SummonCellList;

    TabList Tabs;

	static Popup_Summon()
	{
		_PopupName = "Prefabs/UI/Popup/Popup_Summon/Popup_Summon";
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
	}

    /// <summary>
    /// The popup can open only when the tutorial manager allows the summon-button content.
    /// </summary>
    public override bool IsEnablePopup
    {
        get
        {
            return SingleInstance<TutorialManager>.Instance.IsAbleContent((int)TutorialManager.TutorialType.SUMMON_BTN, true);
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // Tab indices follow the order added, 0 hero, 1 weapon, 2 armor and 3 accessory, and the
        // switch in onClickTab depends on that order.
        Tabs = new TabList();
        Tabs.AddTab(HeroButton);
        Tabs.AddTab(WeaponButton);
        Tabs.AddTab(ArmorButton);
        Tabs.AddTab(AccButton);

		Tabs.SwitchType = TabList.ENUM_TABLIST_SWITCH.LABELCOLOR;
		// Active tab labels are white with a black effect; inactive ones use the same colours at
		// 150/255 alpha.
		Tabs.setLabelEffect(new TabList.LabelEffect(Color.white, Color.black, Vector2.one), new TabList.LabelEffect(new Color(1f, 1f, 1f, 150f / 255f), new Color(0f, 0f, 0f, 150f / 255f), Vector2.one));

        // The handler is bound by the method name string, so renaming onClickTab also requires
        // updating these four bindings.
        EventDelegate HeroTabEvent = new EventDelegate();
        HeroTabEvent.Set(this, "onClickTab");
        HeroTabEvent.parameters[0].obj = HeroButton;
        HeroButton.onClick.Add(HeroTabEvent);

        EventDelegate WeaponTabEvent = new EventDelegate();
        WeaponTabEvent.Set(this, "onClickTab");
        WeaponTabEvent.parameters[0].obj = WeaponButton;
        WeaponButton.onClick.Add(WeaponTabEvent);

        EventDelegate ArmorTabEvent = new EventDelegate();
        ArmorTabEvent.Set(this, "onClickTab");
        ArmorTabEvent.parameters[0].obj = ArmorButton;
        ArmorButton.onClick.Add(ArmorTabEvent);

        EventDelegate AccTabEvent = new EventDelegate();
        AccTabEvent.Set(this, "onClickTab");
        AccTabEvent.parameters[0].obj = AccButton;
        AccButton.onClick.Add(AccTabEvent);
    }

    protected override void ShowProcess()
    {
        RequestSummonBanner();
    }

	/// <summary>
	/// Reset on each UIUpdate and cleared after the first tutorial sort, so the tutorial ordering
	/// is applied once per showing.
	/// </summary>
	bool IsOnceTutorial;
    protected override void UIUpdate()
    {
        base.UIUpdate();

		this.IsOnceTutorial = true;

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("SummonTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
            new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GARNET });

        if (SelectedButton != null)
            onClickTab(SelectedButton);
        else
            onClickTab(HeroButton);

        HideUI();
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing);
    }

    void onClickTab(UIButton button)
    {
        int index = Tabs.onClickEvent(button);
		
		var isSpecialCreatureTab = false;

        switch (index)
        {
            case 0:
                isSpecialCreatureTab = true;
                // Tutorial summons appear only on the hero tab while the summon tutorial runs;
                // every other tab always excludes them.
                if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial((int)TutorialManager.TutorialType.SUMMON_BTN))
                    SelectSummonList = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.FindAll(target => target.SummonType == Summon.ENUM_SUMMON_TYPE.CREATURE);
                else
                    SelectSummonList = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.FindAll(target => target.SummonType == Summon.ENUM_SUMMON_TYPE.CREATURE && !target.IsTutorial);
                break;
            case 1: SelectSummonList = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.FindAll(target => target.SummonType == Summon.ENUM_SUMMON_TYPE.WEAPON && !target.IsTutorial); break;
            case 2: SelectSummonList = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.FindAll(target => target.SummonType == Summon.ENUM_SUMMON_TYPE.ARMOR && !target.IsTutorial); break;
            case 3: SelectSummonList = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.FindAll(target => target.SummonType == Summon.ENUM_SUMMON_TYPE.ACC && !target.IsTutorial); break;
        }

        LuckyCell.UpdateCell( isSpecialCreatureTab );

        // When the lucky cell is visible, the scroll shrinks by its height and moves down by half
        // of it. For example, a banner height of 200 gives a panel height of 502 and y = -133.
        const int DefaultHeight = 702;
        if (LuckyCell.cachedGameObject.activeSelf)
        {
            if (SummonScroll.IsInit)
                SummonScroll.ResetPosition(0);

            SummonScroll.ScrollView.panel.SetRect(0, 0, LuckyCell.BgSprite.width, DefaultHeight - LuckyCell.BgSprite.height);
            SummonScroll.cachedTransform.localPosition = new Vector3(SummonScroll.cachedTransform.localPosition.x, -33 - (LuckyCell.BgSprite.height / 2), 0);
        }
        else
        {
            if (SummonScroll.IsInit)
                SummonScroll.ResetPosition(0);

            SummonScroll.ScrollView.panel.SetRect(0, 0, LuckyCell.BgSprite.width, DefaultHeight);
            SummonScroll.cachedTransform.localPosition = new Vector3(SummonScroll.cachedTransform.localPosition.x, -33f, 0);
        }

        setSummonList(true);
    }

    void setSummonCell(int CellIndex, int Index)
    {
        SummonCellList[CellIndex].UserSummon = SelectSummonList[Index];
    }

    int getSummonListCount()
    {
        if (SelectSummonList != null)
            return SelectSummonList.Count;

        return 0;
    }

    void setSummonList(bool IsReposition)
    {
        // The cells are built once. The scroll recycles them and pulls its row count and data
        // through the two callbacks. Each cell gets a single-summon handler with count 1, a
        // multi-summon handler with count 11, and a banner link handler.
        if (!SummonScroll.IsInit)
        {
            GameObject cellObj = Resources.Load("Prefabs/UI/Popup/Popup_Summon/Cell_Summon") as GameObject;
            SummonCellList = SummonScroll.setUltimateScroll<Cell_Summon>(cellObj, getSummonListCount, setSummonCell);

            for (int i = 0; i < SummonCellList.Count; i++)
            {
                EventDelegate summonEvnet = new EventDelegate();
                summonEvnet.Set(this, "onClickSummon");
                summonEvnet.parameters[0].value = SummonCellList[i];
                summonEvnet.parameters[1].value = 1;
                SummonCellList[i].SummonBtn.onClick.Add(summonEvnet);

                EventDelegate summon10Event = new EventDelegate();
                summon10Event.Set(this, "onClickSummon");
                summon10Event.parameters[0].value = SummonCellList[i];
                summon10Event.parameters[1].value = 11;
                SummonCellList[i].Summon10Btn.onClick.Add(summon10Event);

                EventDelegate linkEvnet = new EventDelegate();
                linkEvnet.Set(this, "onClickBanner");
                linkEvnet.parameters[0].value = SummonCellList[i];
                SummonCellList[i].LinkBtn.onClick.Add(linkEvnet);
            }
        }

        //정렬
        if (SelectSummonList != null)
        {
            // Tutorial entries come first, and the rest are ordered by ascending Priority.
            if ( SingleInstance<TutorialManager>.Instance.IsRunningTutorial( (int)TutorialManager.TutorialType.SUMMON_BTN ) && this.IsOnceTutorial )
			{
				this.IsOnceTutorial = false;

                //튜토리얼용으로 정렬합니다.
                SelectSummonList.Sort((x, y) =>
				{
					//튜토리얼끼리는 변동없음.
					if(x.IsTutorial && y.IsTutorial)
					{
						return 0;
					}
					//튜토리얼 먼저.
					else if(x.IsTutorial)
					{
						return -1;
					}
					else if(y.IsTutorial)
					{
						return 1;
					}

					return x.Priority.CompareTo(y.Priority);
				});
            }
            else
            {
                //요청했던 방식으로 정렬 - 무료이벤트 > 오더넘버 > Auto
                SelectSummonList.Sort((x, y) => 
                {
                    if (x.IsFreeSummon != y.IsFreeSummon)
                    {
                        if (x.IsFreeSummon) return -1;
                        else if (y.IsFreeSummon) return 1;
                    }

                    if (x.Priority != y.Priority)
                        return x.Priority.CompareTo(y.Priority);
                    else
                        return y.SummonNo.CompareTo(x.SummonNo);
                });
            }
        }

        // updatePopup passes false, so a refresh keeps the current scroll position while a tab
        // change scrolls back to the top.
        if (IsReposition)
            SummonScroll.ResetPosition(0);

        SummonScroll.CallNotiAllCell();
    }

    void onClickSummon(Cell_Summon cell, int count)
    {
        // A positive UserSummonTime blocks the summon with an error message before anything is
        // recorded.
        if (cell.UserSummon.UserSummonTime > 0)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SummonFreeError"));
            return;
        }

        SelectedCount = count;
        SelectedCell = cell;

        // Free summons skip the confirmation; otherwise the confirm popup shows the unit price and
        // the count multiplier and calls RequestSummon on confirm.
        if (cell.UserSummon.IsFree)
        {
            RequestSummon();
        }
        else
        {
            PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(
            string.Empty,
            Color.white,
            SingleInstance<StringManager>.Instance.getString("SummonConfirmMessage"),
            SingleInstance<StringManager>.Instance.getString("Confirm"),
            RequestSummon,
            cell.UserSummon.BuyType,
            cell.UserSummon.Price,
            Summon.getSummonPriceCount(count)
           );

            SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing);
        }
    }

    void RequestSummon()
    {
        bool IsFreeSummon = SelectedCell.UserSummon.IsFreeSummon;
        bool IsTutorial = SingleInstance<TutorialManager>.Instance.IsRunningTutorial((int)TutorialManager.TutorialType.SUMMON_BTN);

        // The tutorial skips both the bag-space check and the currency check; a free summon skips
        // only the currency check. The charged amount is Price times
        // getSummonPriceCount(SelectedCount).
        bool IsIgnoreConvertItem = IsTutorial ? true : IsFreeSummon;

        //튜토리얼이거나 가방 검사에 문제가 없이 패스하면.
        if (IsTutorial || MonoSingleInstance<AccountManager>.Instance.CheckForBagForString(SelectedCell.UserSummon.SummonString, SelectedCount))
        {
            //튜토리얼이거나 비용 검사에 문제가 없어서 패스하면.
            if (IsIgnoreConvertItem || MonoSingleInstance<AccountManager>.Instance.checkForResource(SelectedCell.UserSummon.BuyType, SelectedCell.UserSummon.Price * Summon.getSummonPriceCount(SelectedCount), true))
            {
                // The request carries the summon number and count, plus is_free=1 only for free
                // summons.
                Dictionary<string, string> queryPairs = new Dictionary<string, string>();
                queryPairs.Add("summon_no", SelectedCell.UserSummon.SummonNo.ToString());
                queryPairs.Add("item_count", SelectedCount.ToString());

                if (IsFreeSummon)
                    queryPairs.Add("is_free", "1");

                SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_summon_shop_new.php", queryPairs, ResponseSummon);
            }
        }
    }

    void ResponseSummon(JSONNode data)
    {
        // A reply without an error key counts as success. The result popup receives the bag
        // contents and the same summon object twice, once typed as SummonRarityInterface.
        if (data["error"] == null)
        {
            PopupInstance<Popup_SummonResult>.Show().setRewardSummon(MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetObjs,
                    SelectedCell.UserSummon as SummonRarityInterface, SelectedCell.UserSummon, SelectedCount);
        }
        else
        {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SummonEventError"));
        }
    }

    void RequestSummonBanner()
    {
        SingleInstance<NetworkManager>.Instance.requestApi("game_shop/summon_list.php", null, ResponseSummonBanner);
    }

    /// <summary>
    /// The reply itself is not read. Banners load for the account's stored summon list, and the
    /// popup is shown only after they finish.
    /// </summary>
    void ResponseSummonBanner(JSONNode data)
    {
        Summon.RequestBanner(MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList, ResponseEndBannerImage);
    }

    void ResponseEndBannerImage()
    {
        ShowPopup();
    }

    /// <summary>
    /// Refreshes the lucky cell, if visible, and re-sorts and redraws the list without resetting
    /// the scroll position.
    /// </summary>
    protected override void updatePopup()
    {
        base.updatePopup();

        if (LuckyCell.cachedGameObject.activeSelf)
            LuckyCell.UpdateCell(true);

        setSummonList(false);
    }

    /// <summary>
    /// Banner clicks delegate entirely to the summon's own OnClick.
    /// </summary>
    void onClickBanner( Cell_Summon cell )
    {
        cell.UserSummon.OnClick();
    }

    protected override void onClickExit()
    {
        base.onClickExit();
        SelectedButton = null;
    }
}
