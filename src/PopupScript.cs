/*
 * Holds the NGUI setup of one popup that PopupManager and the popup class act on: a full-screen
 * background sprite, panel depths and sorting orders, the background tap-to-close button and the
 * global navigation link. The script registers with PopupManager while in use and unregisters when
 * not in use. Setting popupDepth renumbers every panel under the object, and MaxPopupDepth records
 * the highest depth handed out.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupScript : Common_Init 
{

	private int _popupDepth;
	private bool IsUpdateDepth;

	private Common_Popup _Popup;
	public Common_Popup Popup {
		get {
			return _Popup;
		}
		set {
			_Popup = value;
		}
	}


	/// <summary>
	/// Every assignment renumbers the panels at once.
	/// </summary>
	public int popupDepth
	{
		get{return _popupDepth;}
		set 
		{
			_popupDepth = value;
			UpdateDepth();
		}
	}

	public BoxCollider PreventTouchCollider {get;set;}
	public GameObject PreventObj;
	private UIButton button;

	/// <summary>
	/// Highest panel depth assigned by the last UpdateDepth.
	/// </summary>
	public int MaxPopupDepth{get;set;}

	public bool isBg {get;set;}

	private UIPanel[] Panels;

	private UISprite _Bg;
	public UISprite Bg
	{
		get{return _Bg;}
	}

	private UIPanel _ParentPanel;
	public UIPanel ParentPanel
	{
		get{return _ParentPanel;}
	}

	/// <summary>
	/// ParentPanel is the panel on this same object, if any; the background sprite sits one depth
	/// below PopupManager's background depth and spans its defined screen size.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		_ParentPanel = GetComponent<UIPanel>();
		_Bg = NGUITools.AddChild<UISprite>(cachedGameObject);
		Bg.depth = SingleInstance<PopupManager>.Instance.BgDepth-1;
		Bg.width  = SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth;
		Bg.height = SingleInstance<PopupManager>.Instance.DefineScreenHeight;
	}

	protected override void onUse()
	{
		base.onUse();
		SingleInstance<PopupManager>.Instance.AddPopupList(this);
	}

	protected override void onNotUse()
	{
		base.onNotUse();
		SingleInstance<PopupManager>.Instance.DeletePopupList(this);
	}

	/// <summary>
	/// The panel on this object gets popupDepth. Every other panel below it, inactive ones
	/// included, is sorted by its current depth and numbered on from there, keeping their order.
	/// For example, with popupDepth 10 and child panels at depths 5, 2 and 7, they become 12, 11
	/// and 13, and MaxPopupDepth is 13.
	/// </summary>
	public void UpdateDepth()
	{
		Panels = GetComponentsInChildren<UIPanel>(true);
		
		List<UIPanel> ChildPanels =  new List<UIPanel>();
		for(int i =0; i < Panels.Length ; i++)
		{
			if(ParentPanel != Panels[i])
			{
				int Index = 0;
				// Insertion sort: the scan stops before the first panel of equal or higher depth,
				// so among equal depths a later-found panel goes first.
				for(; Index < ChildPanels.Count && ChildPanels[Index].depth < Panels[i].depth ; Index++){}
				ChildPanels.Insert(Index, Panels[i]);
			}
			else
			{
				Panels[i].depth = popupDepth;
                // Sorting order is kept equal to depth for every panel.
                Panels[i].sortingOrder = Panels[i].depth;
			}
		}
		
		for(int i =0; i < ChildPanels.Count;i++)
		{
			ChildPanels[i].depth = popupDepth + i + 1;
            ChildPanels[i].sortingOrder = ChildPanels[i].depth;
		}

		MaxPopupDepth = popupDepth + ChildPanels.Count;
		
	}

	public void setBackGround()
	{
		MonoSingleInstance<UIBgManager>.Instance.setBg(Bg);
	}

	/// <summary>
	/// Drops the background from PopupManager and destroys the object immediately.
	/// </summary>
	public void removePopup()
	{
		SingleInstance<PopupManager>.Instance.removePopupBg(this);
	
		DestroyImmediate(cachedGameObject);
	}

	/// <summary>
	/// Makes sure the object has a collider sized to its widget. It then turns on the tap-to-close
	/// button on PreventObj only when both touch blocking and background exit are requested.
	/// </summary>
	public void EnableBgExit(bool preventTouch, bool isBgExit)
	{
        BoxCollider collider = NGUITools.AddMissingComponent<BoxCollider>(cachedGameObject);
        var widget = GetComponent<UIWidget>();

        if (widget != null)
            widget.ResizeCollider();

		if(PreventObj != null)
		{
			if(preventTouch && isBgExit != false)
			{
                // The button and its exit delegate are made once; later calls only re-enable it,
                // so the delegate target chosen here stays.
                if (button == null)
                {
                    button = PreventObj.AddComponent<UIButton>();
                    var ScriptPopup = Popup;
                    EventDelegate ExitEvent = null;
                    // Exit goes to the popup's onClickExit when Popup is set, else to this
                    // script's own, which asks PopupManager to remove it.
                    if (ScriptPopup != null)
                    {
                        ExitEvent = new EventDelegate();
                        ExitEvent.Set(ScriptPopup, "onClickExit");
                    }
                    else
                    {
                        ExitEvent = new EventDelegate();
                        ExitEvent.Set(this, "onClickExit");
                    }
                    button.onClick.Add(ExitEvent);
                }
                else
                {
                    button.enabled = true;
                }
			}
			else
			{
                if(button != null)
                    button.enabled = false;
			}
		}
	}

	public void UpdateGlobalNavi(params Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes)
    {
        if (Popup.IsEnablePopup)
        {
            GlobalNavigation.UpdateParent(Popup, ResourceTypes);
        }
    }

	/// <summary>
	/// Setting IsGlobalNavi makes the popup remove this navigation again when it exits.
	/// </summary>
	public void AddGlobalNavi(string Title, GlobalNavigation.ENUM_NAVI_TYPE Type, bool IsEnableBtn,bool ShowHomeBtn, bool ShowMenuBtn, params Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes)
    {
        if (Popup.IsEnablePopup)
        {
            var Navi = GlobalNavigation.AddParent(Popup, Type, IsEnableBtn,ShowHomeBtn,ShowMenuBtn, ResourceTypes);
            Navi.setTitleText(Title);
            Popup.IsGlobalNavi = true;
        }
	}
    /// <summary>
    /// Same as above, with the home and menu buttons both shown.
    /// </summary>
    public void AddGlobalNavi(string Title, GlobalNavigation.ENUM_NAVI_TYPE Type, bool IsEnableBtn, params Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes)
    {
        if (Popup.IsEnablePopup)
        {
            var Navi = GlobalNavigation.AddParent(Popup, Type, IsEnableBtn,true,true, ResourceTypes);
            Navi.setTitleText(Title);
            Popup.IsGlobalNavi = true;
        }
    }

    public void setNaviShopCallback(System.Action callback, string ShopNameTitle)
    {
        GlobalNavigation targetNavi = GlobalNavigation.NaviObj;
        // Only applies when the current navigation belongs to this popup.
        if (targetNavi.IsCompareParent(Popup))
        {
            targetNavi.setShopCallback(callback, ShopNameTitle);
        }
    }

    private void onClickExit()
    {
        SingleInstance<PopupManager>.Instance.removePopup(this, false);
    }
}
