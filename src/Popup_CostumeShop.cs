/*
 * Costume shop popup. ShowProcess asks for banner data and only shows the popup once the banners
 * are built from the response. UIUpdate adds the navigation bar with gold and cash and fills the
 * costume list with a reset, while updatePopup refills it without one. The list comes from client
 * data and is sorted before it is handed to the scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_CostumeShop : PopupInstance<Popup_CostumeShop> {
    public UIPanel NaviPanel;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UIWidget checkButtonContainer;

    public CtrlBanner m_ctrlBanner;

    public UltimateScrollForPrefab m_ultiScroll;
    List<CreatureCostume> m_listCostume;

#region IMPLEMENTS_PopupInstance
    static Popup_CostumeShop() {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_CostumeShop/Popup_CostumeShop";
    }

    /// <summary>
    /// Reading this property has a side effect: when the content is closed, it shows a "coming
    /// soon" message and returns false.
    /// </summary>
    public override bool IsEnablePopup {
        get {
            bool active = SingleInstance<ClientDataManager>.Instance.IsContentOpen("COSTUME_SHOP");
            if ( active == false )   {
                PopupInstance<Popup_Message>.Show().setMessage ( SingleInstance<StringManager>.Instance.getString("Notice_ComingSoon"), null );
            }
            return active;
        }
    }

    protected override void onClickExit() {
        base.onClickExit();
    }

    protected override void UIUpdate() {
        base.UIUpdate();

        m_ctrlBanner.Reposition();

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("CostumeShop"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, false, new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH });

        HideUI ();
        UpdateCostumeList(true);
    }
    /// <summary>
    /// Does not call the base; showing happens in ResponseEndBannerImage after the banner request
    /// answers.
    /// </summary>
    protected override void ShowProcess() {
        RequestSummonBanner();
    }

    void RequestSummonBanner()
    {
        MonoSingleInstance<AccountManager>.Instance.m_CostumeBannerData.RequestSummonBanner(ResponseEndBannerImage);   
    }

    /// <summary>
    /// The response data is ignored, and the banners are built from the list kept on the banner
    /// data object.
    /// </summary>
    void ResponseEndBannerImage(SimpleJSON.JSONNode data)
    {
        //ScrollList 업데이트의 리턴으로 image 업데이트.
        m_ctrlBanner.MakeBanner(MonoSingleInstance<AccountManager>.Instance.m_CostumeBannerData.m_listCostume);
        ShowPopup();
    }

    protected override void updatePopup() {
        base.updatePopup();
        UpdateCostumeList ( false );
    }

    /// <summary>
    /// Sort order: costumes that can be bought come first, then later EndNewDate first, then higher
    /// creature number, then higher costume number within the same creature. For example, two
    /// buyable costumes with the same date for creatures 5 and 3 put creature 5 first.
    /// </summary>
    void UpdateCostumeList( bool IsReset) 
	{
		m_listCostume = SingleInstance<ClientDataManager>.Instance.getCreatureSkinCostumeList();
        m_listCostume.Sort((CreatureCostume x, CreatureCostume y) => 
		{
			if (y.IsEnableBuy != x.IsEnableBuy)
            	return y.IsEnableBuy.CompareTo(x.IsEnableBuy); //true일 경우 높은놈이 위로
			else 
			{
                int temp = y.EndNewDate.CompareTo(x.EndNewDate);
                if (temp != 0)
                    return temp;
				else
				{	// 같은 크리쳐인 경우에는 높은 넘버의 코스튬을 보여주도록 한다
					// 크리쳐랑 코스튬의 순서가 서로 상충될 수 있으므로 그런 문제가 일어난다 
                    if (y.CreatureNo == x.CreatureNo)
						return y.CostumeNo.CompareTo(x.CostumeNo);
					else 
						return y.CreatureNo.CompareTo(x.CreatureNo);
				}
			}
		});
        // IsReset is passed through: true from UIUpdate and false from updatePopup.
        m_ultiScroll.InvalidateList(m_listCostume, IsReset);
    }
#endregion

}
