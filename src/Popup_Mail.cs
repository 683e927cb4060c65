/*
 * Lists the player's mail in a recycled scroll and sends claim requests either for one mail or for
 * all currency mail. On show, if the player's mail-update flag is set, the list is first requested
 * from the server and the popup opens from the response; otherwise it opens at once. The scroll is
 * filled only after the open animation ends in FinishMoveOn, and every refill sorts the shared
 * player mail list before the scroll reads it by index. Claim responses show the rewards and then
 * refill the list.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonNew;
using SimpleJSON;

public class Popup_Mail : Popup_UpDownAnimation<Popup_Mail>
{
	// ─────────────────────────────────────────────────────────────

	// Static - Manual
	static Popup_Mail()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Mail";
	}

	#region For UI

	// Normal
	public UltimateScroll MailScroll;
	public UILabel MailNull;
	public UIButton AllCurrencyRecieveBtn;
    public UILabel MailCountLabel;
    public UILabel MailNoticeLabel;

	#endregion

	#region For Scroll

	List<Cell_Mail> MailCellList;

	#endregion

	#region For Sender

	Cell_Mail FocusMail;
	System.Action<bool,bool, bool> ShowCallback;
    private int MaxMailCount;

	#endregion

	protected override void onInit()
	{
		base.onInit();

		EventDelegate del = new EventDelegate();
		del.Set(this, "onClickAllReceive");
		AllCurrencyRecieveBtn.onClick.Add(del);
	}

    protected override void onStart()
    {
        base.onStart();

        // The mail cap is read once here and used in both the notice text and the count label; the
        // count label stays hidden until the first list fill.
        MaxMailCount = int.Parse(ClientDataManager.Instance.getClientData("MailMaxCount"));
        MailNoticeLabel.text = StrBuilder.AppendFormat(StringManager.Instance.getString("MailNoticeMessage"), MaxMailCount).ToString();
        MailCountLabel.cachedGameObject.SetActive(false);
    }

    protected override void ShowProcess()
    {
                if(AccountManager.Instance.Player.IsMailUpdate)
                {
                        requestMailList();
                }
                else
                {
                        ShowPopup();
                }
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

		this.popupScript.AddGlobalNavi(StringManager.Instance.getString("Mail"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
 		Item.ENUM_ITEM_BUY_TYPE.GOLD,Item.ENUM_ITEM_BUY_TYPE.CASH,Item.ENUM_ITEM_BUY_TYPE.STAMINA,Item.ENUM_ITEM_BUY_TYPE.GARNET);
		setBackGround();
    }

    protected override void FinishMoveOn()
    {
        base.FinishMoveOn();
        HideUI();
        setMailList();
    }

	#region For Scroll

	private int getMailCount()
	{
		return AccountManager.Instance.Player.MailList.Count;
	}

	private void setMailCell(int CellIndex, int index)
	{
		MailCellList[CellIndex].UserMail = AccountManager.Instance.Player.MailList[index];
	}

	void setMailList(bool IsReposition = true)
	{
		if(!MailScroll.IsInit)
		{
			GameObject mObj = Resources.Load("Prefabs/UI/Popup/Popup_Mail/Cell_Mail") as GameObject;

			// Cells are bound only once, each to a handler whose parameter is the cell itself, so
			// a click claims whichever mail that cell is showing at that moment.
			MailCellList = MailScroll.setUltimateScroll<Cell_Mail>(mObj, getMailCount, setMailCell);

			for(int i =0; i < MailCellList.Count; ++i)
			{
				Cell_Mail Mail = MailCellList[i];
				EventDelegate del = new EventDelegate();
				del.Set(this, "onClickReceive");
				del.parameters[0].value = Mail;
				Mail.setEvent(del);
			}
		}
		SortMail();
		
		// Claiming a single mail passes false to keep the scroll where it was, while other refills
		// return it to the top.
		if(IsReposition)
		{
			MailScroll.ResetPosition();
		}

		MailScroll.CallNotiAllCell();
		
		MailNull.cachedGameObject.SetActive(getMailCount() == 0);

        MailCountLabel.cachedGameObject.SetActive(true);
        // Shows held mail against the cap; for example, 12 mails with a cap of 100 reads 12/100.
        MailCountLabel.text = StrBuilder.AppendFormat("{0}/{1}", getMailCount(), MaxMailCount).ToString();
	}

	#endregion

	#region For Request

    private void requestMailList()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        // Both stored times default to 0 when no value is saved.
        int MailInfoUpdatedTime = 0;
        string data = ClientDataManager.Instance.getUserClientData("MailInfoUpdatedTime");
        if(!string.IsNullOrEmpty(data))
        {
            MailInfoUpdatedTime = int.Parse(data);
        }

        int FlexibleMailInfoUpdatedTime = 0;
        string data02 = ClientDataManager.Instance.getUserClientData("FlexibleMailInfoUpdatedTime");
        if(!string.IsNullOrEmpty(data02))
        {
            FlexibleMailInfoUpdatedTime = int.Parse(data02);
        }
		
		param.Add("mail_info_time", MailInfoUpdatedTime.ToString());
		param.Add("flexible_mail_info_time", FlexibleMailInfoUpdatedTime.ToString());

		JSONArray tags = new JSONArray();

		List<Mail>list = AccountManager.Instance.Player.MailList;

		// The tag of every mail already held is sent in ignore_mail_tags.
		for(int i = 0; i < list.Count; ++i)
		{
			tags.Add(new JSONData(list[i].MailNo));
		}
		param.Add("ignore_mail_tags", tags.ToString());
		NetworkManager.Instance.requestApi("game_mail/mail_list.php", param, responseMailList, Popup_Loading.LoadingType.Basic);
    }

    /// <summary>
    /// The reply is not read here; the popup simply opens once the request finishes.
    /// </summary>
    void responseMailList(JSONNode data)
    {
        ShowPopup();
    }

	void onClickReceive(Cell_Mail cell)
	{
        // A claim is sent only when the object is not product-locked and the bag has room for its
        // amount; otherwise no request is made.
        if(!cell.UserMail.MailItem.IsProductLock(true) && AccountManager.Instance.CheckForBagForCommonObj(cell.UserMail.MailItem, cell.UserMail.MailItem.ObjectAmount))
        {
            // Remembered so the response can tell whether the claimed object was a summon item.
            FocusMail = cell;
            Dictionary<string, string> param = new Dictionary<string, string>();
            JSONArray tags = new JSONArray();
            tags.Add(new JSONData(cell.UserMail.MailNo));
            param.Add("mail_tag", tags.ToString());
            NetworkManager.Instance.requestApi("game_mail/mail_receive.php", param, responseReceive, Popup_Loading.LoadingType.Basic);
        }
	}

	void onClickAllReceive()
	{
		List<Mail> MailList = AccountManager.Instance.Player.MailList;

		if(MailList.Count == 0)
			return;

		Dictionary<string, string> param = new Dictionary<string, string>();

		JSONArray tags = new JSONArray();
		
		for(int i = 0; i < MailList.Count; ++i)
		{
			// Only Item mail of a resource (currency) item is collected; other kinds are left for
			// one-by-one claiming.
			Item item = MailList[i].MailItem as Item;

			if(item != null && item.IsResource)
			{
				tags.Add(new JSONData(MailList[i].MailNo));
			}
		}

		// With no currency mail, an error message is shown instead of sending a request.
		if(tags.Count == 0)
		{
			PopupInstance<Popup_Message>.Show().setMessage(StringManager.Instance.getString("MailAllCurrencyRecieveError"));
			return;
		}

		param.Add("mail_tag", tags.ToString());
		
		NetworkManager.Instance.requestApi("game_mail/mail_receive.php", param, responseAllReceive, Popup_Loading.LoadingType.Basic);
	}

    void responseReceive(JSONNode data)
    {
		bool isProc = true;
		
		if(FocusMail != null)
		{
			// A summon item opens the summon result with the bag's received objects, and any other
			// object goes to the generic item-get display.
			Item_Pull item = FocusMail.UserMail.MailItem as Item_Pull;
			
			if(item != null)
			{
				PopupInstance<Popup_SummonResult>.Show().setRewardSummon(AccountManager.Instance.Player.Bag.GetObjs, item);
				isProc = false;
			}
		}
		
		if(isProc)
        {
			AccountManager.Instance.Player.ItemGetShow(null);
        }
		
		
		setMailList(false);
    }

	void responseAllReceive(JSONNode data)
	{
		AccountManager.Instance.Player.ItemGetShow(StringManager.Instance.getString("MailAllCurrencyRecieveMessage"));
		setMailList();
	}
	
	#endregion

    #region Soring

    void SortMail()
    {
        // Unlocked mail comes before locked mail, because false sorts before true. Two unlocked
        // mails order by MailNo descending (for example, 9 before 5), and two locked ones compare
        // as equal.
        AccountManager.Instance.Player.MailList.Sort
        (
            delegate(Mail x, Mail y)
            {
				bool xIsLock = x.MailItem.IsProductLock(false);
				bool yIsLock = y.MailItem.IsProductLock(false);
				
				if(xIsLock == false && yIsLock == false)
				{
						return y.MailNo.CompareTo(x.MailNo);
				}
				else
				{
					return xIsLock.CompareTo(yIsLock);	
				}
            }
        );
    }

    #endregion
}
