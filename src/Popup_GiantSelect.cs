/*
 * Shows the player's giants in a horizontal scroll where each cell can open info, select, or buy
 * its giant. UltimateScroll asks getGiantListCount for the data size and calls setGiantListCell to
 * put a giant into a cell. The button delegates are wired once, each carrying its cell as the
 * argument. Buying goes through a confirm popup and FocusCell, and sends the buy request only when
 * enough giant pieces are held; its response redraws the cells in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Popup_GiantSelect : Popup_ScrollHorizonAnimation<Popup_GiantSelect>
{

    #region Static Variables
    static Popup_GiantSelect()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_GiantSelect/Popup_GiantSelect";
    }
    #endregion Static Variables

    #region Variables
    //-- Inspector
    [SerializeField]
    public UltimateScroll		GiantScroll;
    public UIPanel				GiantPanel;
    public UIPanel 				ParticlePanel;
    //-- Local

    private List<Cell_GiantSelect> GiantSelectCellList;
    /// <summary>
    /// Holds the same List object the player had at init, so cell refreshes read that list's
    /// current contents.
    /// </summary>
    private List<Giant> GiantList;

    /// <summary>
    /// Set when a buy button is pressed and read by ReuqestGiantBuy after the confirm popup,
    /// because that callback takes no argument.
    /// </summary>
    private Cell_GiantSelect FocusCell;

    #endregion Variables

    #region UI Implementation

    protected override void onInit()
    {
        base.onInit();
        GiantList = AccountManager.Instance.Player.GiantList;
        NewIcon.setNewListDelay("GiantSelectPopupNewIcon", 10800);
    }
    protected override void UIUpdate()
    {
        base.UIUpdate();
        popupScript.AddGlobalNavi(StringManager.Instance.getString("Giant"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE });
        GiantScroll.mScroll.Press(true);
        setGiantList();
        setBackGround();
        // Runs after setGiantList, because GiantSelectCellList is only filled there.
        StartAnimation(GiantSelectCellList, GiantScroll.CellWidth);
    }

    protected override void PlayPopupSound()
    {
        SoundManager.Instance.playEffect("Sound_Common", "effect_popup_in", false);
    }

    protected override void onFinishMoveEvent()
    {
        base.onFinishMoveEvent();
        TutorialManager.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing);
    }

    protected override void onClickExit()
    {
        base.onClickExit();
        GuildManager.Instance.GuildLobbyDataUpdate();
    }

    #endregion UI Implementation

    #region Object Specific Methods

    /// <summary>
    /// Creates and wires the cells only on the first call; later calls just refresh every cell,
    /// optionally scrolling back to the start.
    /// </summary>
    private void setGiantList(bool IsReposition = true)
    {
        if (GiantScroll.IsInit == false)
        {
            GameObject Prefab = Resources.Load("Prefabs/UI/Popup/Popup_GiantSelect/Cell_GiantSelect") as GameObject;

            GiantSelectCellList = GiantScroll.setUltimateScroll<Cell_GiantSelect>(Prefab, getGiantListCount, setGiantListCell);

            for (int i = 0; i < GiantSelectCellList.Count; ++i)
            {
                Cell_GiantSelect GiantCell = GiantSelectCellList[i];

                EventDelegate Delegate = new EventDelegate();
                Delegate.Set(this, "onClickGiantInfo");
                // Binds this cell as the handler's argument, so the same three methods serve every
                // cell.
                Delegate.parameters[0].value = GiantCell;
                GiantCell.GiantButton.onClick.Add(Delegate);

                EventDelegate Delegate2 = new EventDelegate();
                Delegate2.Set(this, "onClickGiantSelect");
                Delegate2.parameters[0].value = GiantCell;
                GiantCell.GiantSelectButton.onClick.Add(Delegate2);

                EventDelegate Delegate3 = new EventDelegate();
                Delegate3.Set(this, "onClickGiantBuy");
                Delegate3.parameters[0].value = GiantCell;
                GiantCell.GiantBuyButton.onClick.Add(Delegate3);
            }
        }

        if (IsReposition == true)
        {
            GiantScroll.ResetPosition();
        }
        GiantScroll.CallNotiAllCell();
    }

    private int getGiantListCount()
    {
        return GiantList.Count;
    }

    /// <summary>
    /// CellIndex picks the cell and index picks the giant shown in it; the two need not be equal.
    /// </summary>
    private void setGiantListCell(int CellIndex, int index)
    {
        GiantSelectCellList[CellIndex].UserGiant = GiantList[index];
    }

	private void onClickGiantBuy(Cell_GiantSelect cell)
	{
        FocusCell = cell;
		PopupInstance<Popup_Confirm>.Show().setPopupConfirm(cell.UserGiant.GiantName, Color.white, StringManager.Instance.getString("GiantSelectBuyMessage"), StringManager.Instance.getString("Confirm"), ReuqestGiantBuy);
	}

    private void ReuqestGiantBuy()
    {
        // Compares the giant-piece balance with this giant's price; when it falls short, no
        // request is sent.
        bool IsCheck = AccountManager.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE, FocusCell.UserGiant.GiantBuyPiece, true);

        if (IsCheck == true)
        {
            Dictionary<string, string> reqParam = new Dictionary<string, string>();
            reqParam.Add("giant_no", FocusCell.UserGiant.GiantNo.ToString());
            NetworkManager.Instance.requestApi("game_giant/giant_buy.php", reqParam, ResponseGiantBuy);
        }
    }

    private void ResponseGiantBuy(SimpleJSON.JSONNode data)
    {
        // Refreshes all cells without resetting the scroll position.
        setGiantList(false);
    }

    private void onClickGiantInfo(Cell_GiantSelect cell)
    {
        // Info opens only for giants whose IsUpdated flag is set; other clicks do nothing.
        if (cell.UserGiant.IsUpdated == true)
        {
            PopupInstance<Popup_GiantInfo>.Show().UserGiant = cell.UserGiant;
        }
    }
    private void onClickGiantSelect(Cell_GiantSelect cell)
    {
        // Skips the request for disabled giants and for the giant that is already selected.
        if (cell.UserGiant.IsEnableGiant == true && AccountManager.Instance.Player.SelectedGiant != cell.UserGiant)
        {
            Dictionary<string, string> reqParam = new Dictionary<string, string>();
            reqParam.Add("giant_no", cell.UserGiant.GiantNo.ToString());
            NetworkManager.Instance.requestApi("game_giant/giant_replace.php", reqParam, ResponseGiantSelect);
        }
    }

    private void ResponseGiantSelect(SimpleJSON.JSONNode data)
    {
        // The clip name is the selected giant's number as text, read from the player when the
        // response arrives.
        SoundManager.Instance.playEffect("Sound_Effect_GiantSelect", AccountManager.Instance.Player.SelectedGiant.GiantNo.ToString(), true);
    }

    #endregion Object Specific Methods
}
