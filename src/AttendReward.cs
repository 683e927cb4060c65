/*
 * Shows one day's cell in an attendance reward list: the reward's icon, amount and name, the day
 * number, and one of three claim states. setAttendDay fills the cell and marks every fifth day
 * with another day colour, effects and background; setAttend then picks the state. AttendAnimation
 * plays the claim stamp as a chain of iTween steps, and the last step calls the caller's callback.
 * onInit must run first, because the state, animation and tooltip code all use the background
 * sprite it caches. Hovering the cell opens either an equipment popup or a text tooltip for the
 * reward.
 */
using System;
using System.Collections;
using UnityEngine;

public class AttendReward : Common_Init
{
	public UILabel DayLabel;
	public UILabel CountLabel;
	public UISprite GetIcon;
	public UISprite RewardIcon;
	public UIButton Button;
	public GameObject FucusObj;
	public UILabel NameLabel;
	public GameObject Effect1;
	public GameObject Effect2;

	/// <summary>
	/// Stored by AttendAnimation and called by AttendFinish; a newer AttendAnimation call replaces
	/// it, so only the latest callback runs.
	/// </summary>
	private Action _callback;

	private static string AlreadyBg = "Attend_list_bg1";
	private static string NotBg = "daily_list_cover";
	private static string NotBgSpecial = "Attend_list_bg3";

	private UISprite BgSprite;

	private Item _UserReward;

	private int _Day;
	public int Day
	{
		get { return _Day; }
	}

	/// <summary>
	/// The setter redraws the icon, the "X amount" text and the name only for a non-null item; null
	/// leaves the previous values on screen.
	/// </summary>
	private Item UserReward
	{
		get { return _UserReward; }
		set
		{
			_UserReward = value;

			if (UserReward != null)
			{
				SingleInstance<GameManager>.Instance.setItemImage(RewardIcon, UserReward);
				CountLabel.text = CommonNew.StrBuilder.AppendFormat("X {0}", UserReward.ItemAmount).ToString();
				NameLabel.text = UserReward.ItemName;
			}
		}
	}

	public void setAttendDay(Item AttendRewardItem, int Day)
	{
		this._Day = Day;

		this.DayLabel.text = Day.ToString();
		// Days divisible by five, such as 5 and 10, are the special days; setAttend uses the same
		// test to choose the special background.
		if (Day % 5 == 0)
		{
			this.DayLabel.color = new Color(1.0f, 0.4823529f, 0.9921569f);
		}
		else
		{
			this.DayLabel.color = new Color(1.0f, 0.7529412f, 0.0f);
		}

		this.UserReward = AttendRewardItem;

		if (Day % 5 == 0)
		{
			Effect1.SetActive(true);
			Effect2.SetActive(true);
		}
	}

	/// <summary>
	/// ALREADY shows the stamp. GET highlights the cell and is the only state that leaves the
	/// button clickable. NOT shows neither. GET and NOT choose the background the same way, using
	/// the special one on every fifth day.
	/// </summary>
	public void setAttend(ENUM_ATTEND_REWARD_TYPE RewardType)
	{
		bool IsEnableButton = false;

		switch (RewardType)
		{
			case ENUM_ATTEND_REWARD_TYPE.ALREADY:
				this.FucusObj.SetActive(false);
				this.GetIcon.cachedGameObject.SetActive(true);
				this.BgSprite.spriteName = AttendReward.AlreadyBg;
				break;
			case ENUM_ATTEND_REWARD_TYPE.GET:
				IsEnableButton = true;
				this.FucusObj.SetActive(true);
				this.GetIcon.cachedGameObject.SetActive(false);
				if (Day % 5 == 0)
				{
					this.BgSprite.spriteName = AttendReward.NotBgSpecial;
				}
				else
				{
					this.BgSprite.spriteName = AttendReward.NotBg;
				}
				
				break;
			case ENUM_ATTEND_REWARD_TYPE.NOT:
				this.FucusObj.SetActive(false);
				this.GetIcon.cachedGameObject.SetActive(false);
				if (Day % 5 == 0)
				{
					this.BgSprite.spriteName = AttendReward.NotBgSpecial;
				}
				else
				{
					this.BgSprite.spriteName = AttendReward.NotBg;
				}
				break;
		}
		
		// The chosen sprite is also set as the button's normal sprite, so the button's state
		// changes keep showing this background.
		this.Button.normalSprite = this.BgSprite.spriteName;
		this.Button.enabled = IsEnableButton;
	}

	/// <summary>
	/// The button is turned off first so the cell can't be claimed again during the animation. The
	/// stamp starts at 7x size and eases down to 1x over 0.3 s. iTween then calls AttendGetFinish
	/// by name on this object, so renaming these step methods breaks the chain.
	/// </summary>
	public void AttendAnimation(Action callback)
	{
		this._callback = callback;

		this.FucusObj.SetActive(false);
		this.Button.enabled = false;
		this.GetIcon.cachedGameObject.SetActive(true);
		this.GetIcon.alpha = 1.0f;
		this.GetIcon.cachedTransform.localScale = new Vector3(7.0f, 7.0f, 7.0f);

		Hashtable ScaleValues = new Hashtable();
		ScaleValues.Add("looptype", iTween.LoopType.none);
		ScaleValues.Add("islocal", true);
		ScaleValues.Add("easetype", iTween.EaseType.easeInQuart);
		ScaleValues.Add("time", 0.3f);
		ScaleValues.Add("scale", Vector3.one);
		ScaleValues.Add("oncompletetarget", this.gameObject);
		ScaleValues.Add("oncomplete", "AttendGetFinish");
		iTween.ScaleTo(this.GetIcon.cachedGameObject, ScaleValues);
	}

	/// <summary>
	/// Second step: switches to the claimed background, then shrinks the whole cell to 0.8 over 0.1
	/// s before AttendPongFinish runs.
	/// </summary>
	private void AttendGetFinish()
	{
		this.BgSprite.spriteName = AttendReward.AlreadyBg;
		this.Button.normalSprite = this.BgSprite.spriteName;

		Hashtable ScaleValues = new Hashtable();
		ScaleValues.Add("looptype", iTween.LoopType.none);
		ScaleValues.Add("islocal", true);
		ScaleValues.Add("easetype", iTween.EaseType.easeOutCubic);
		ScaleValues.Add("time", 0.1f);
		ScaleValues.Add("scale", new Vector3(0.8f, 0.8f, 0.8f));
		ScaleValues.Add("oncompletetarget", this.gameObject);
		ScaleValues.Add("oncomplete", "AttendPongFinish");
		iTween.ScaleTo(this.gameObject, ScaleValues);
	}

	/// <summary>
	/// Third step: brings the cell back to full size over 0.1 s, which gives a short bounce, and
	/// then AttendFinish runs the stored callback.
	/// </summary>
	private void AttendPongFinish()
	{
		Hashtable ScaleValues = new Hashtable();
		ScaleValues.Add("looptype", iTween.LoopType.none);
		ScaleValues.Add("islocal", true);
		ScaleValues.Add("easetype", iTween.EaseType.easeOutCubic);
		ScaleValues.Add("time", 0.1f);
		ScaleValues.Add("scale", Vector3.one);
		ScaleValues.Add("oncompletetarget", this.gameObject);
		ScaleValues.Add("oncomplete", "AttendFinish");
		iTween.ScaleTo(this.gameObject, ScaleValues);
	}

	private void onUpdateIconAlpha(float value)
	{
		this.GetIcon.alpha = value;
	}

	private void AttendFinish()
	{
		if (this._callback != null)
		{
			this._callback();
		}
	}

	/// <summary>
	/// Caches the sprite on this object as the background; setAttend, the animation steps and the
	/// tooltip offset all rely on it.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();

		this.BgSprite = this.GetComponent<UISprite>();
	}

	private void OnTooltip(bool show)
	{
		if (this.UserReward == null)
		{
			return;
		}

		var item = this.UserReward;
		if (item == null)
		{
			return;
		}

		// Equipment gets the equipment popup, placed to the right of the cell: the cell's position
		// in camera space, shifted by half the background width plus 10. For example, a 100-wide
		// sprite gives a 60-unit shift. Every other item type gets a text tooltip.
		switch (item.ItemType)
		{
		case Item.ENUM_ITEM_TYPE.EQUIP:
		{
			var equip = item as Equip;
			if (equip == null)
			{
				return;
			}

			UICamera.IsShowTooltip = show;
			if (item != null && show == true)
			{
				var pos = UICamera.mainCamera.transform.InverseTransformPoint(this.cachedTransform.position);
				pos.x += this.BgSprite.width / 2 + 10;
					
				var popup = PopupInstance<Popup_EquipToolTip>.Show();
				popup.TargetEquip = equip;
				popup.PopupPos = pos;
			}
			else
			{
				PopupInstance<Popup_EquipToolTip>.Hide();
			}
		}
		break;

		default:
		{
			var popup = Tooltip<Popup_InfoTooltip>.Show(show, this.BgSprite);
			if(null != popup)
			{
				var tooltipBuilder = CommonNew.StrBuilder;
				// The text is the item name, then the localised count only when the amount is
				// above one, then a material label for materials. A single non-material item shows
				// its name alone.
				tooltipBuilder.Append(item.ItemName);
				if (item.ItemAmount > 1)
				{
					tooltipBuilder.Append(' ');
					tooltipBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue"), item.ItemAmount);
				}

				if (item.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL)
				{
					tooltipBuilder.AppendFormat("({0})", SingleInstance<StringManager>.Instance.getString("MATERIAL"));
				}

				popup.setToolTip(tooltipBuilder.ToString());
			}
		}
		break;
		}
	}
}
