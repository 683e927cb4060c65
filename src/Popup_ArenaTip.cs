/*
 * Lays out the tip widgets in a scroll view from top to bottom with fixed gaps. It also fills the
 * medal tip label with the daily draft garnet limit read from client data. The close button calls
 * the shared exit.
 */
using UnityEngine;

public class Popup_ArenaTip : PopupInstance<Popup_ArenaTip> 
{
    public UIScrollView TipScroll;
    public UILabel IgnoreLabel;

    public UILabel MedalTipLabel;
    public UIButton CloseBtn;

	static Popup_ArenaTip()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaTip";
	}

	public Popup_ArenaTip()
	{
	}
    
    protected override void onInit()
    {
        base.onInit();

        EventDelegate clickClose = new EventDelegate();
        clickClose.Set(this, "onClickExit");
        CloseBtn.onClick.Add(clickClose);

    }

    protected override void onStart()
    {
        base.onStart();

        // Every widget found under the scroll, nested ones included, is stacked in
        // GetComponentsInChildren order except IgnoreLabel. For example, a 400-high view gives a
        // top of 185; a 50-high widget is centred at 160, and the next top becomes 185 − 74 = 111.
        UIWidget[] wigets = TipScroll.GetComponentsInChildren<UIWidget>();

        float preHeigt = 24;
        float topHeight = TipScroll.panel.GetViewSize().y / 2 - 15;

        for (int i = 0; i < wigets.Length; i++)
        {
            if(wigets[i] != IgnoreLabel)
            {
                float widgetHeight = wigets[i].height;
                Vector3 pos = wigets[i].cachedTransform.localPosition;
                pos.y = topHeight - widgetHeight/2;
                wigets[i].cachedTransform.localPosition = pos;
                topHeight -= widgetHeight + preHeigt;
            }
        }

        // int.Parse throws if the client data value is not a whole number.
        int garnet = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("ArenaDraftDailyMaxGarnet"));
        MedalTipLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ArenaTipInfo3"), garnet).ToString();		
    }
}
