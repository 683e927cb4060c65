/*
 * Shows one summon banner cell. Assigning UserSummon sets up the whole cell: the tip button, the
 * rarity text, a free or paid button layout, the daily limit labels and button states, and the
 * banner image loaded from the external asset folder. It then passes the same summon on to
 * FixedRarityCell. onInit has to run before any assignment, because it looks up the CommonPrice
 * components that the setter writes to. FreeRoutine drives the free-summon countdown, and
 * DestroyTexture frees the loaded banner when it is replaced and when the cell exits.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Text;

public class Cell_Summon : Common_Init
{

	public UITexture BannerTexture;

	public UIButton SummonBtn;
	public UIButton Summon10Btn;
	public UIButton LinkBtn;
	public UILabel TipLabel;
	public UILabel SummonTimeLabel;
	public UILabel Summon1CountLabel;
	public UILabel Summon10CountLabel;
	public UIButton TipButton;
	public SummonNewIcon NewIcon;

	[SerializeField]
	private UIWidget Summon1CountWidget;
	[SerializeField]
	private UIWidget Summon10CountWidget;

	[SerializeField]
	private Cell_SummonFixedRarity FixedRarityCell;

	[SerializeField]
	private UILabel dailyCountSingleLabel;
	[SerializeField]
	private UILabel dailyCountMultipleLabel;

	/// <summary>
	/// These are looked up in onInit among the children of SummonBtn and Summon10Btn, and stay null
	/// until then.
	/// </summary>
	private CommonPrice SummonPrice;
	private CommonPrice Summon10Price;

	private Summon _UserSummon;
	public Summon UserSummon{
		get{
			return _UserSummon;
		}
		set{
			_UserSummon = value;

			if(UserSummon != null)
			{
				// The tip button appears only when there are special creatures; onClickTip opens
				// the first one together with the whole list.
				TipButton.cachedGameObject.SetActive(UserSummon.SpecialCreatureList.Count > 0);
				SummonTimeLabel.cachedGameObject.SetActive(false);
				StringBuilder Builder = CommonNew.StrBuilder;
				Builder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonRarity")
				                     , UserSummon.MinRarity
				                     , UserSummon.MaxRarity);
				TipLabel.text = Builder.ToString();

				// In the free layout the single button takes the ten-summon button's position, and
				// the ten-summon button and both count labels are hidden.
				if(UserSummon.IsFree)
				{

					NewIcon.cachedGameObject.SetActive(true);
					NewIcon.TargetSummon = this.UserSummon;

					SummonPrice.setFreeLabel(SingleInstance<StringManager>.Instance.getString("SummonFreeName"));
					SummonPrice.cachedTransform.localPosition = Vector3.zero;
					Summon10Btn.cachedGameObject.SetActive(false);
					SummonBtn.cachedTransform.localPosition = Summon10Btn.cachedTransform.localPosition;
					Summon10CountLabel.cachedGameObject.SetActive(false);
					Summon1CountLabel.cachedGameObject.SetActive(false);

					// The countdown is started by name. Stopping it first keeps a reassignment
					// from running two countdowns at once.
					if(UserSummon.UserSummonTime > 0)
					{
						StopCoroutine("FreeRoutine");
						StartCoroutine("FreeRoutine");
					}
				}
				else
				{

					NewIcon.cachedGameObject.SetActive(false);
					Summon10CountLabel.cachedGameObject.SetActive(true);
					Summon1CountLabel.cachedGameObject.SetActive(true);

					SummonPrice.setPrice(UserSummon.Price
					                     , UserSummon.BuyType);
					// The ten-summon price is the single price times 10 with the same BuyType, so
					// a price of 300 shows as 3000.
					Summon10Price.setPrice(UserSummon.Price * 10
					                      , UserSummon.BuyType);

					SummonPrice.cachedTransform.localPosition = Summon10Price.cachedTransform.localPosition;

					Summon10Btn.cachedGameObject.SetActive(true);
					// Only x is set, to 29; y and z keep their current values.
					SummonBtn.cachedTransform.localPosition = new Vector3(29, SummonBtn.cachedTransform.localPosition.y, SummonBtn.cachedTransform.localPosition.z);
				}

				// Both buttons are enabled first so a disabled state left by an earlier summon
				// does not carry over; the daily limit checks below may disable them again.
				setButtonEnable(SummonBtn, true);
				setButtonEnable(Summon10Btn, true);

				// A limit of 0 or less means there is no daily limit, so the label is cleared and
				// the button stays enabled.
				if(_UserSummon.DailyLimitCountSingle > 0)
				{
					string tmpStr = string.Empty;						
					// The returned count is treated as uses so far. With a limit of 5 and a count
					// of 2, the SummonLimitCountToday text gets 3 and 5; at 5 or more, the
					// no-remain text is shown and the button is disabled.
					int iRemainCountSingle = MonoSingleInstance<AccountManager>.Instance.Player.getUserSummonDailyCount(_UserSummon.SummonNo, Summon.ENUM_SUMMON_COUNT.SINGLE);
					
					if(iRemainCountSingle >= UserSummon.DailyLimitCountSingle)
					{
						tmpStr = SingleInstance<StringManager>.Instance.getString("SummonLimitCountNoRemain");                        
						setButtonEnable(SummonBtn, false);
					}
					else
					{
						tmpStr = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonLimitCountToday"), UserSummon.DailyLimitCountSingle - iRemainCountSingle, UserSummon.DailyLimitCountSingle).ToString();
					}
					
					dailyCountSingleLabel.text = tmpStr;
				}
				else
				{
					dailyCountSingleLabel.text = string.Empty;
				}
				
				// The same rule applies to the ten-summon daily limit, and reaching it disables
				// Summon10Btn.
				if(_UserSummon.DailyLimitCountMultiple > 0)
				{
					string tmpStr = string.Empty;						
					int iRemainCountMultiple = MonoSingleInstance<AccountManager>.Instance.Player.getUserSummonDailyCount(_UserSummon.SummonNo, Summon.ENUM_SUMMON_COUNT.MULTIPLE);
					
					if(iRemainCountMultiple >= UserSummon.DailyLimitCountMultiple)
					{
						tmpStr = SingleInstance<StringManager>.Instance.getString("SummonLimitCountNoRemain");                        
						setButtonEnable(Summon10Btn, false);
					}
					else
					{
						tmpStr = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonLimitCountToday"), UserSummon.DailyLimitCountMultiple - iRemainCountMultiple, UserSummon.DailyLimitCountMultiple).ToString();
					}
					
					dailyCountMultipleLabel.text = tmpStr;
				}
				else
				{
					dailyCountMultipleLabel.text = string.Empty;
				}

				// If the banner file is missing, the texture already on BannerTexture is kept.
				string FilePath = CommonNew.StrBuilder.AppendFormat("{0}/BannerSummon/{1}"
				                                                    , GameManager.ExternalAssetPath
				                                                    , UserSummon.ImageName).ToString();

				if(File.Exists(FilePath))
				{
					// The texture's name is set to ImageName when it loads, so assigning the same
					// banner again skips the disk read.
					if(BannerTexture.mainTexture == null || BannerTexture.mainTexture.name.CompareTo(UserSummon.ImageName) != 0)
					{
						DestroyTexture();

						// This 2x2 texture is a placeholder; LoadImage replaces its size and
						// pixels with the decoded file data.
						Texture2D Tex = new Texture2D(2,2, TextureFormat.RGBA32, false);
						Tex.name = UserSummon.ImageName;

						FileStream aFile = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);	
						long aFileSize = aFile.Length;
						byte[] aLoadedFileData = new byte[aFileSize];
						aFile.Read(aLoadedFileData, 0, aLoadedFileData.Length);
						Tex.LoadImage(aLoadedFileData);
						aFile.Close();
						aFile.Dispose();
						aFile = null;
						aLoadedFileData = null;
						
						BannerTexture.mainTexture = Tex;
					}
				}

				// The summon is forwarded whether or not a banner image was loaded.
				FixedRarityCell.UserSummon = UserSummon;
			}
		}
	}

	/// <summary>
	/// A disabled button gets a black sprite. The count label and widget of SummonBtn or
	/// Summon10Btn also drop to half alpha; any other button only changes its sprite colour and
	/// isEnabled.
	/// </summary>
	void setButtonEnable(UIButton button, bool enable)
	{
		button.BtnSprite.color = (enable == true ? Color.white : Color.black);
		button.isEnabled = enable;

		if(button == SummonBtn)
		{
			Summon1CountLabel.alpha = (enable == true ? 1.0f : 0.5f);
			Summon1CountWidget.alpha = (enable == true ? 1.0f : 0.5f);
		}

		if(button == Summon10Btn)
		{
			Summon10CountLabel.alpha = (enable == true ? 1.0f : 0.5f);
			Summon10CountWidget.alpha = (enable == true ? 1.0f : 0.5f);
		}
	}

	protected override void onInit()
	{
		base.onInit();
		SummonPrice = SummonBtn.GetComponentInChildren<CommonPrice>();
		Summon10Price = Summon10Btn.GetComponentInChildren<CommonPrice>();
		// The single count text formats SummonCnt with 1, while the ten count uses a fixed string.
		Summon1CountLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonCnt"), 1).ToString();
		Summon10CountLabel.text = SingleInstance<StringManager>.Instance.getString("Summon10Cnt");

		EventDelegate ED = new EventDelegate();
		ED.Set(this, "onClickTip");
		TipButton.onClick.Add(ED);
	}

	/// <summary>
	/// Shows the label and refreshes it every half second while UserSummonTime is above 0. This
	/// routine never changes that value itself. Days are folded into hours, so 90000 seconds is 1
	/// day and 1 hour, which shows as 25, 0, 0.
	/// </summary>
	IEnumerator FreeRoutine()
	{
		SummonTimeLabel.cachedGameObject.SetActive(true);
		while(UserSummon.UserSummonTime > 0)
		{
			TimeSpan span = TimeSpan.FromSeconds(UserSummon.UserSummonTime);
			int Hours = span.Hours + (span.Days * 24);
			SummonTimeLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonFreeTime"), Hours, span.Minutes, span.Seconds).ToString();

			yield return new WaitForSeconds(0.5f);
		}
		SummonTimeLabel.cachedGameObject.SetActive(false);
	}
	/// <summary>
	/// The count check matches the condition that shows TipButton, so index 0 exists whenever a
	/// popup opens.
	/// </summary>
	void onClickTip()
	{
		if(UserSummon.SpecialCreatureList.Count > 0)
		{
			PopupInstance<Popup_CreatureBook>.Show().setPopup(UserSummon.SpecialCreatureList[0], UserSummon.SpecialCreatureList);
		}
	}

	/// <summary>
	/// The texture is detached from BannerTexture before it is destroyed, so the widget never holds
	/// a destroyed texture.
	/// </summary>
	void DestroyTexture()
	{
		if(BannerTexture.mainTexture != null)
		{
			var Tex = BannerTexture.mainTexture as Texture2D;
			BannerTexture.mainTexture = null;
			UnityEngine.Object.DestroyObject(Tex);
		}
	}

	/// <summary>
	/// The banner texture is created by this cell, so it is destroyed here when the cell exits.
	/// </summary>
	protected override void onExit()
	{
		base.onExit ();
		DestroyTexture();
	}
}
