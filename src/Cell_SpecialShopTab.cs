/*
 * Drives one tab cell in the special shop list: it shows a package's title, a highlight state and
 * a small time tip that reads "bought out", a live countdown to the package's end, or nothing for
 * monthly packs. Assigning packageEntity is the single entry point; it decides the tip mode
 * through isBuyComplete and, for timed packages, starts a coroutine that redraws the countdown
 * every five seconds. Clicks are forwarded to whoever set buttonCallback, which lets the owning
 * list handle selection. onInit must run before packageEntity is set, because it caches the tip's
 * background sprite.
 */
using System;
using System.Text;
using UnityEngine;

public class Cell_SpecialShopTab : Common_Init {

	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel timeTipLabel;
	[SerializeField]
	private UISprite highlightBg;
	[SerializeField]
	private UISprite timeTipBg;
	[SerializeField]
	private UIButton button;
	/// <summary>
	/// Parent sprite of timeTipLabel, cached in onInit; setTimeTipLabel hides it for packages whose
	/// end date is at or past the far-future cutoff.
	/// </summary>
	private UISprite timeTipLabelBg;

	public Action<Cell_SpecialShopTab> buttonCallback;
	private SpecialPackage _packageEntity;

	/// <summary>
	/// Upper bound, in UI units, for the tip background width; wider text is scaled down to fit it.
	/// </summary>
	private const int timeTipLimitWidth = 260;
	/// <summary>
	/// Padding added to the label width to get the background width.
	/// </summary>
	private const int timeTipSizeGap = 34;

	private Color highlightColor = Color.black;
	private Color normalColor = new Color(1f, 0.9490196f, 0.5882353f);
	private Color normalColor1 = new Color(157f / 255f, 121f / 255f, 98f / 255f);

	protected override void onInit()
	{
		base.onInit();
		EventDelegate clickEvent = new EventDelegate(this, "onClickButton");
		this.button.onClick.Add(clickEvent);
		// Must run before setTimeTipLabel, which toggles this sprite.
		this.timeTipLabelBg = this.timeTipLabel.cachedTransform.parent.GetComponent<UISprite>();
	}

	/// <summary>
	/// True when the player can no longer buy: for a monthly pack, while its paid period is still
	/// running; otherwise, when every purchase slot has a stored buy count at or above
	/// EnableBuyCount. A KeyList with neither one nor two keys counts as complete. Reads
	/// _packageEntity without a null check, so a package must be assigned first.
	/// </summary>
	private bool isBuyComplete
	{
		get {
			if(this._packageEntity.isMonthlyPack) {
				return SingleInstance<GameManager>.Instance.NowDate < MonoSingleInstance<AccountManager>.Instance.Player.PremiumMonthlyPaymentEndDate;
			}

			if(this._packageEntity.KeyList.Count == 2) {
				// Buy counts are keyed "BannerNo-index"; banner 12 gives "12-0" and "12-1" here,
				// and a missing key counts as zero purchases.
				string firstKey = CommonNew.StrBuilder.AppendFormat("{0}-{1}", this._packageEntity.BannerNo, 0).ToString();
				int firstCount = 0;
				if(MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic.ContainsKey(firstKey)) {
					firstCount = MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic[firstKey];
				}
				string secondKey = CommonNew.StrBuilder.AppendFormat("{0}-{1}", this._packageEntity.BannerNo, 1).ToString();
				int secondCount = 0;
				if(MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic.ContainsKey(secondKey)) {
					secondCount = MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic[secondKey];
				}
				// Both slots must be exhausted; with EnableBuyCount 3 and counts 3 and 2 the pack
				// is still buyable.
				return firstCount >= this._packageEntity.EnableBuyCount && secondCount >= this._packageEntity.EnableBuyCount;
			}

			if(this._packageEntity.KeyList.Count == 1) {
				string searchKey = CommonNew.StrBuilder.AppendFormat("{0}-{1}", this._packageEntity.BannerNo, 0).ToString();
				int count = 0;
				if(MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic.ContainsKey(searchKey)) {
					count = MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic[searchKey];
				}
				return count >= this._packageEntity.EnableBuyCount;
			}

			return true;
		}
	}

	public SpecialPackage packageEntity
	{
		get {
			return this._packageEntity;
		}
		set {
			this._packageEntity = value;
			// A null assignment only stores the field and leaves the cell's visuals as they were.
			if(this._packageEntity != null) {
				this.titleLabel.text = this._packageEntity.title;
				this.highlightCell(this._packageEntity.isSelected);
				this.timeTipBg.cachedGameObject.SetActive(true);
				// Stopping by name before any restart keeps reused cells from stacking several
				// timers; bought-out and monthly packages leave it stopped.
				this.StopCoroutine("timerProcess");

				if(!this.isBuyComplete) {
					if(this._packageEntity.isMonthlyPack) {
						// Monthly packs that can still be bought show no tip at all.
						this.timeTipBg.cachedGameObject.SetActive(false);
					}
					else {
						this.setTimeTipLabel();
						this.StartCoroutine("timerProcess");
					}
				}
				else {
					if(this.timeTipBg.spriteName.CompareTo("time_bg_03") != 0) {
						this.timeTipBg.spriteName = "time_bg_03";
					}
					this.timeTipLabel.text = SingleInstance<StringManager>.Instance.getString("SpecialShopTip_BuyComplete");
					this.timeTipLabel.color = Color.white;
					this.resetTimeTipSize();
				}
			}
		}
	}

	private void onClickButton()
	{
		if(this.buttonCallback != null) {
			this.buttonCallback(this);
		}
	}

	/// <summary>
	/// Title colour depends on isBuyComplete, so a package must already be assigned.
	/// </summary>
	public void highlightCell(bool isHighlight = true)
	{
		this.highlightBg.cachedGameObject.SetActive(isHighlight);
		this.titleLabel.color = isHighlight ? this.highlightColor : (this.isBuyComplete ? this.normalColor1 : this.normalColor);
	}

	private void setTimeTipLabel()
	{
		// End dates at or past this far-future cutoff get no countdown: the tip's label background
		// is hidden and the text is left untouched.
		if(this._packageEntity.endDate >= new DateTime(2080, 1, 1)) {
			if(this.timeTipLabelBg.cachedGameObject.activeSelf) {
				this.timeTipLabelBg.cachedGameObject.SetActive(false);
			}
			return;
		}
		if(!this.timeTipLabelBg.cachedGameObject.activeSelf) {
			this.timeTipLabelBg.cachedGameObject.SetActive(true);
		}

		DateTime nowDate = SingleInstance<GameManager>.Instance.NowDate;
		TimeSpan remainSpan = this._packageEntity.endDate - nowDate;
		// Years are whole 365-day blocks. A span of 400 days 5 hours gives years 1, days 35, so
		// the year-and-day text is used; 3 days 4 hours picks the day-and-hour text.
		int years = remainSpan.Days / 365;
		int days = remainSpan.Days % 365;
		int hours = remainSpan.Hours;
		int minutes = remainSpan.Minutes;
		int seconds = remainSpan.Seconds;

		StringBuilder builder = CommonNew.StrBuilder;
		if(years > 0) {
			if(days > 0) {
				builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeYearDay"), years, days);
			}
			else {
				builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeYear"), years);
			}
		}
		else if(days > 7) {
			builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeDay"), days);
		}
		else if(days > 0) {
			builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeDayHour"), days, hours);
		}
		else if(hours > 0) {
			builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeHour"), hours, minutes);
		}
		else if(minutes > 0 || seconds > 0) {
			minutes = Mathf.Max(minutes, 1);
			builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeMin"), minutes);
		}
		else {
			builder.Append(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeEnd"));
		}

		// Three days or more remaining uses the first background; anything shorter, including an
		// expired one, uses the second.
		if(remainSpan.TotalHours >= 72) {
			if(this.timeTipBg.spriteName.CompareTo("time_bg_01") != 0) {
				this.timeTipBg.spriteName = "time_bg_01";
			}
		}
		else if(this.timeTipBg.spriteName.CompareTo("time_bg_02") != 0) {
			this.timeTipBg.spriteName = "time_bg_02";
		}

		this.timeTipLabel.color = Color.white;
		this.timeTipLabel.text = builder.ToString();
		this.resetTimeTipSize();
	}

	/// <summary>
	/// Resizes the background to the text. A 200-wide label gives width 234 at scale 1, label x
	/// -117; a 300-wide label gives 334, so the label is scaled by 260/334 ≈ 0.78, the background
	/// is 260 and the label x is -130.
	/// </summary>
	private void resetTimeTipSize()
	{
		// Scale is reset first so label.width reflects the unscaled text before measuring.
		this.timeTipLabel.cachedTransform.localScale = Vector3.one;
		float width = this.timeTipLabel.width + timeTipSizeGap;
		if(width > timeTipLimitWidth) {
			float scale = timeTipLimitWidth / width;
			this.timeTipLabel.cachedTransform.localScale = new Vector3(scale, scale, 1f);
			width = timeTipLimitWidth;
		}
		this.timeTipBg.width = (int)width;
		Vector3 labelPosition = this.timeTipLabel.cachedTransform.localPosition;
		labelPosition.x = -this.timeTipBg.width * 0.5f;
		this.timeTipLabel.cachedTransform.localPosition = labelPosition;
	}

	/// <summary>
	/// Started and stopped by name from the packageEntity setter; refreshes every five seconds,
	/// skipping ticks while no package is assigned.
	/// </summary>
	private System.Collections.IEnumerator timerProcess()
	{
		while(true) {
			yield return new WaitForSeconds(5f);
			if(this._packageEntity != null) {
				this.setTimeTipLabel();
			}
		}
	}
}
