/*
 * Shows the objects just received in a scrolling list, with an animated title, an optional notice
 * line, an optional preview of the next attendance reward and an optional extra callback button.
 * Callers set the list with setGetList before ShowReward, which hides the popup on an empty list
 * and otherwise lays out and refills the scroll. Each display resets the title in UIUpdate and
 * starts a two-stage animation chained through iTween callbacks on this object. While the beginner
 * quest runs, touches are blocked from UIUpdate until onFinishScale, which then re-checks the
 * quest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_ItemGet : PopupInstance<Popup_ItemGet>
{
	// ─────────────────────────────────────────────────────────────

	// Static - Manual
	static Popup_ItemGet()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_ItemGet/Popup_ItemGet";
	}

    // Normal
    private List<CommonObj> _GetItemList;

    public UILabel MailLabel;
    public UISprite TitleSprite;
    public UISprite EffectSprite;
    public UIGrid RewardGrid;

    [SerializeField] private UISprite NextItemBg;
    [SerializeField] private UISprite NextItemAnimArrow;
    [SerializeField] private UILabel NowItemLabel;
    private Cell_ItemGet NextItemGet;

    [SerializeField] private UltimateScroll itemScroll;

    public UIButton ConfirmButton;
	#region For Scroll

	private List<Cell_ItemGet> ItemGetCellList;

	#endregion

	// ─────────────────────────────────────────────────────────────
	// UI Event Methods
	#region For UI

    protected override void onInit()
    {
        base.onInit();

		EventDelegate del = new EventDelegate(this, "onClickExit");

		ConfirmButton.onClick.Add(del);
    }

    protected override void UIUpdate()
    {
		base.UIUpdate();

        // Stops tweens left from an earlier display so the reset values below become the starting
        // point of the new animation.
        iTween.Stop(TitleSprite.cachedGameObject);
        iTween.Stop(cachedGameObject);

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item", true);

        EffectSprite.cachedGameObject.SetActive(false);
        EffectSprite.cachedTransform.localScale = Vector3.zero;
        TitleSprite.alpha = 0.0f;
        TitleSprite.cachedTransform.localScale = new Vector3(5.0f, 5.0f, 5.0f);

        StartCoroutine(StartEvent());

		if(MonoSingleInstance<QuestBeginerManager>.Instance.IsRunning)
		{
			PopupInstance<Popup_Prevent>.Show();
		}
		BtnReposit();
    }

    /// <summary>
    /// Waits one frame, then scales the title from 5 down to 0.9 while fading its alpha from 0 to
    /// 1, both over 0.3 seconds; the end of the scale tween calls onFinishScale.
    /// </summary>
    IEnumerator StartEvent()
    {
        yield return null;

        Hashtable hash = new Hashtable();
        hash.Add("islocal", true);
        hash.Add("time", 0.3f);
        hash.Add("easetype", iTween.EaseType.easeInQuad);
        hash.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));
        hash.Add("oncompletetarget", cachedGameObject);
        hash.Add("oncomplete", "onFinishScale");

        iTween.ScaleTo(TitleSprite.cachedGameObject, hash);

		hash = new Hashtable();
		hash.Add("time", 0.3f);
		hash.Add("from", 0f);
		hash.Add("to", 1f);
		hash.Add("easetype", iTween.EaseType.easeInQuad);
		hash.Add("onupdatetarget", cachedGameObject);
		hash.Add("onupdate", "onUpdateAlpha");

        iTween.ValueTo(cachedGameObject, hash);
    }

    void onUpdateAlpha(float value)
    {
        TitleSprite.alpha = value;
    }

    /// <summary>
    /// Second stage: the effect sprite grows from zero to 1.5 while the title settles from 0.9 back
    /// to 1, both over 0.15 seconds.
    /// </summary>
    void onFinishScale()
    {
        EffectSprite.cachedGameObject.SetActive(true);

        Hashtable hash = new Hashtable();
        hash.Add("islocal", true);
        hash.Add("time", 0.15f);
        hash.Add("easetype", iTween.EaseType.easeOutQuart);
        hash.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        iTween.ScaleTo(EffectSprite.cachedGameObject, hash);

        hash = new Hashtable();
        hash.Add("islocal", true);
        hash.Add("time", 0.15f);
        hash.Add("easetype", iTween.EaseType.easeOutQuart);
        hash.Add("scale", Vector3.one);
        iTween.ScaleTo(TitleSprite.cachedGameObject, hash);

		if(MonoSingleInstance<QuestBeginerManager>.Instance.IsRunning)
		{
			PopupInstance<Popup_Prevent>.Hide();
			MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer();
		}
    }

    public void setGetList(List<CommonObj> List)
    {
        _GetItemList = List;
    }

    public void ShowReward(string NoticeMessage = null, bool isAttendRward = false)
	{
        if(_GetItemList == null || _GetItemList.Count == 0)
		{
			PopupInstance<Popup_ItemGet>.Hide();
			return;
		}

		if(!string.IsNullOrEmpty(NoticeMessage))
		{
            MailLabel.cachedGameObject.SetActive(true);
            MailLabel.text = NoticeMessage;
		}
		else
		{
            MailLabel.cachedGameObject.SetActive(false);
		}

        // The next-reward panel, its arrow and the current-reward label appear only for attendance
        // rewards.
        NextItemBg.cachedGameObject.SetActive(isAttendRward);
        NextItemAnimArrow.cachedGameObject.SetActive(isAttendRward);
        NowItemLabel.cachedGameObject.SetActive(isAttendRward);

        Vector3 p = itemScroll.cachedTransform.localPosition;
        if(isAttendRward)
        {
            // The preview cell is created once under the next-reward background and reused on
            // later displays.
            if(NextItemGet == null)
            {
                GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_ItemGet/Cell_ItemGet") as GameObject;
                NextItemGet = NGUITools.AddChild(NextItemBg.cachedGameObject, obj).GetComponent<Cell_ItemGet>();
            }
            // In the attendance layout the list moves left to x=-130 and the preview sits at
            // x=150, both keeping the scroll's y; the current-reward label is then aligned to the
            // list's new x.
            itemScroll.cachedTransform.localPosition = new Vector3(-130, p.y, 0.0f);
            NextItemBg.cachedTransform.localPosition = new Vector3(150, p.y, 0.0f);
            NextItemGet.UserObj = AccountManager.Instance.Player.NextAttendReward;

            Vector3 next = NowItemLabel.cachedTransform.localPosition;
            next.x = itemScroll.cachedTransform.localPosition.x;
            NowItemLabel.cachedTransform.localPosition = next;
        }
        else
        {
            itemScroll.cachedTransform.localPosition = new Vector3(0, p.y, 0.0f);
        }

		setItemList();
    }

    private void setItemList()
	{
		// The scroll is built only once, and its count and cell callbacks read _GetItemList each
		// time they are called, so a list passed to a later setGetList is picked up by the reset
		// and refresh below.
		if(!itemScroll.IsInit)
		{
			GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_ItemGet/Cell_ItemGet") as GameObject;

			ItemGetCellList = itemScroll.setUltimateScroll<Cell_ItemGet>(obj, getItemScrollCount, setItemScrollCell);
		}

		itemScroll.ResetPosition();
		itemScroll.CallNotiAllCell();
	}

    private void setItemScrollCell(int cellIndex, int itemIndex)
    {
        // Maps a recycled cell slot to the item at itemIndex in the current list.
        ItemGetCellList[cellIndex].UserObj = _GetItemList[itemIndex];
    }

    private int getItemScrollCount()
    {
        return _GetItemList.Count;
    }

    private System.Action m_CallbackExit = null;
    private System.Action m_Callback = null;

    /// <summary>
    /// Runs the exit callback at most once per SetCallbackBtn, then clears both callbacks, so a
    /// later display without SetCallbackBtn hides the extra button.
    /// </summary>
    protected override void onClickExit()
    {
      base.onClickExit();

      MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer();

      if (m_CallbackExit != null)
      {
        m_CallbackExit();
        m_CallbackExit = null;
      }

      if (m_Callback != null)
      {
        m_Callback = null;
      }
    }

    public UIGrid m_Btns;
    public UIButton m_btnCallback;
    public UILabel m_LbCallback;

    public void SetCallbackBtn(string btnName, System.Action _callback, System.Action _callbackExit = null)
    {
      m_CallbackExit = _callbackExit;
      m_Callback = _callback;
      m_LbCallback.text = btnName;

      BtnReposit();
    }

    /// <summary>
    /// The extra button is visible only while a callback is set, and the grid is re-laid out so the
    /// remaining buttons close the gap.
    /// </summary>
    public void BtnReposit()
    {
      m_btnCallback.cachedGameObject.SetActive(m_Callback != null);
      m_Btns.repositionNow = true;
    }

    /// <summary>
    /// Runs the caller's action and then closes, which also fires the exit callback if one was
    /// given.
    /// </summary>
    public void OnClickCallbackBtn()
    {
      m_Callback();
      this.onClickExit();
    }

	#endregion
}
