/*
 * Shows progress toward a lucky summon reward: a fill bar and "count/needed" text built from the
 * player's SummonUnLuckyCount and the event's LuckyNeedCount, plus the reward item. UpdateCell
 * shows and refills the cell only when asked to be active and the lucky event is enabled;
 * otherwise it hides it.
 */
using UnityEngine;

public class Cell_SummonLucky : Common_Init
{
	public UISprite ProgressSprite;
	public UILabel CountLabel;
	public Cell_ItemDefaultInfo RewardCell;
	public UIButton LuckyTipButton;

	private UISprite _BgSprite;
	public UISprite BgSprite{
		get{
			return _BgSprite;
		}
	}

	private SummonLucky _UserLucky;
	public SummonLucky UserLucky{
		get{return _UserLucky;}
		set{
			_UserLucky = value;

			if(UserLucky != null)
			{
				// The fill is a float ratio, so 3 of 10 gives 0.3.
				ProgressSprite.fillAmount = (float)MonoSingleInstance<AccountManager>.Instance.Player.SummonUnLuckyCount / (float)UserLucky.LuckyNeedCount;
				CountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", MonoSingleInstance<AccountManager>.Instance.Player.SummonUnLuckyCount, UserLucky.LuckyNeedCount).ToString();
				RewardCell.UserObj = UserLucky.Reward;
			}
		}
	}

	protected override void onInit()
	{
		base.onInit();
		// BgSprite is the UISprite on this same object, and it stays null until onInit runs.
		_BgSprite = GetComponent<UISprite>();
		EventDelegate ED = new EventDelegate();
		ED.Set(this, "onClickTip");
		LuckyTipButton.onClick.Add(ED);
	}

	protected override void onStart()
	{
		base.onStart ();
		RewardCell.setItemInfo(true);
	}

	void onClickTip()
	{
		PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SummonGiftComment"), null);
	}

	/// <summary>
	/// Reassigning UserLucky on each call reruns the setter, which refreshes the progress from the
	/// current player count.
	/// </summary>
	public void UpdateCell(bool IsActive)
	{
		if(IsActive && MonoSingleInstance<AccountManager>.Instance.SummonData.LuckyEvent.IsEnableEvent)
		{
			cachedGameObject.SetActive(true);
			UserLucky = MonoSingleInstance<AccountManager>.Instance.SummonData.LuckyEvent;

		}
		else
		{
			cachedGameObject.SetActive(false);
		}
	}
}
