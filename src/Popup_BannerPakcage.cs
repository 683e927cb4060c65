/*
 * Shows a package banner popup with a loaded picture and one buy button per purchase key. Setting
 * Package loads the picture, lays out and labels the buttons, and for special packages sets their
 * enabled look and status text. A buy click first passes a monthly-pass check and an age-check
 * popup. confirmBuyPackage then checks the buy limit for that banner and button and starts the
 * store purchase, whose response refreshes the buttons and shows the received items. Closing and
 * texture clean-up work as in the image banner popup.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;

public class Popup_BannerPakcage : Common_Popup
{
	public UITexture BgTexture;
	public UIButton ExitBtn;
	public UIButton DailyCheckBtn;
	public UIButton[] BuyBtn;
	public UILabel[] BuyLabel;

	private BannerPackage _Package;
	public BannerPackage Package
	{
		get
		{
			return this._Package;
		}

		set
		{
			this._Package = value;

			if (this.Package != null)
			{
				this.DailyCheckBtn.cachedGameObject.SetActive(this.Package.IsDaily);
				var FilePath = CommonNew.StrBuilder.AppendFormat("{0}/BannerImage/{1}",
										GameManager.ExternalAssetPath, this.Package.ImageName).ToString();

				var TempMat = new Material(Resources.Load<Material>("Texture/BannerMask"));

				if (File.Exists(FilePath))
				{
					Texture2D TempImage = new Texture2D(2, 2, TextureFormat.ARGB32, false);
					var streamReader = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
					var length = streamReader.Length;
					var data = new byte[length];
					streamReader.Read(data, 0, data.Length);
					TempImage.LoadImage(data);
					streamReader.Close();
					streamReader.Dispose();
					streamReader = null;
					data = null;
					TempMat.mainTexture = TempImage;
				}

				this.BgTexture.material = TempMat;

				// With one key, the button is centred at x 0; otherwise buttons start at -284 and
				// step by 568, so two buttons sit at -284 and 284. Buttons past the key count are
				// hidden, and their labels are left unchanged.
				var StartBtnPos = this.Package.KeyList.Count == 1 ? new Vector3(0, -200, 0) : new Vector3(-284, -200, 0);
				var MovePos = new Vector3(568, 0);

				for (int i = 0; i < this.BuyBtn.Length; i++)
				{
					this.BuyBtn[i].cachedGameObject.SetActive(this.Package.KeyList.Count > i);
					this.BuyBtn[i].cachedTransform.localPosition = StartBtnPos + (MovePos * i);
					if (this.BuyBtn[i].cachedGameObject.activeSelf)
					{
						this.BuyLabel[i].text = this.Package.PayPriceString(i);
					}
				}

				checkButtonStatus();
			}
		}
	}

	protected override void onInit()
	{
		base.onInit();
		EventDelegate Event = new EventDelegate();
		Event.Set(this, "onClickDailyCheck");
		this.DailyCheckBtn.onClick.Add(Event);

		Event = new EventDelegate();
		Event.Set(this, "onClickExit");
		this.ExitBtn.onClick.Add(Event);

		// Each button's delegate carries its own index as the argument to onClickBuyPackage, which
		// is found by name, so the method's name and its single int parameter must stay.
		for (int i = 0; i < this.BuyBtn.Length; i++)
		{
			Event = new EventDelegate();
			Event.Set(this, "onClickBuyPackage");
			Event.parameters[0].value = i;

			this.BuyBtn[i].onClick.Add(Event);
		}
	}

	protected override void onStart()
	{
		base.onStart();
		this.PopupPos = new Vector3(0, -10.0f, 0);
	}

	/// <summary>
	/// Only special packages get enable states and status texts; other packages keep what the
	/// setter drew. With one key, the first button is re-centred and the second hidden. Touch is
	/// enabled exactly when IsEnableBuy allows it. The two-key branch needs at least two buttons.
	/// </summary>
	private void checkButtonStatus()
	{
		var TempSpecialPackage = this._Package as SpecialPackage;
		if (TempSpecialPackage != null)
		{
			if (TempSpecialPackage.KeyList.Count == 1)
			{
				this.BuyBtn[0].cachedGameObject.SetActive(true);
				this.BuyBtn[1].cachedGameObject.SetActive(false);
				this.BuyBtn[0].cachedTransform.localPosition = new Vector3(0, -200, 0);

				setButtonEnable(this.BuyBtn[0], TempSpecialPackage.IsEnableBuy(0), TempSpecialPackage.IsEnableBuy(0));
				this.BuyBtn[0].titlelabel.text = TempSpecialPackage.getStatusString(0);
			}
			else
			{
				setButtonEnable(this.BuyBtn[0], TempSpecialPackage.IsEnableBuy(0), TempSpecialPackage.IsEnableBuy(0));
				setButtonEnable(this.BuyBtn[1], TempSpecialPackage.IsEnableBuy(1), TempSpecialPackage.IsEnableBuy(1));
				this.BuyBtn[0].titlelabel.text = TempSpecialPackage.getStatusString(0);
				this.BuyBtn[1].titlelabel.text = TempSpecialPackage.getStatusString(1);
			}
		}
	}

	private void onClickDailyCheck()
	{
		var DeleteTime = (int)(SingleInstance<GameManager>.Instance.NowTime + (86400 - (SingleInstance<GameManager>.Instance.NowTime % 86400)));
		SingleInstance<ClientDataManager>.Instance.setUserClientData(this.Package.BannerKey, DeleteTime.ToString());
		this.onClickExit();
	}

	/// <summary>
	/// The age-check flag last reported by the popup, passed on to the purchase call; it keeps its
	/// value between purchases.
	/// </summary>
	private int ageType;
	private int SaveIndex;
	private void onClickBuyPackage(int Index)
	{
		#region Logic
		var TempSpecialPacged = this._Package as SpecialPackage;
		// A monthly pack can't be bought again before the player's premium end date; the click
		// then does nothing and shows no message.
		if (TempSpecialPacged != null && TempSpecialPacged.isMonthlyPack)
		{
			if (SingleInstance<GameManager>.Instance.NowDate < MonoSingleInstance<AccountManager>.Instance.Player.PremiumMonthlyPaymentEndDate)
			{
				return;
			}
		}

		EventDelegate OkEvent = new EventDelegate(delegate ()
		{
			this.confirmBuyPackage(Index);
		});

		// Only the OK delegate starts the purchase, and it uses the index of the button that was
		// clicked.
		var popup = PopupInstance<Popup_AgeCheckConfirm>.Show();
		popup.setConfirmData(OkEvent, null, delegate (int flag)
		{
			ageType = flag;
		});
		#endregion
	}

	private void confirmBuyPackage(int Index)
	{
		#region sytlecop
		// Buy counts are kept per banner and button, keyed "banner-index", so banner 12's second
		// button is "12-1"; a missing entry counts as zero.
		var InappKeyAndIndex = CommonNew.StrBuilder.AppendFormat("{0}-{1}", this.Package.BannerNo, Index).ToString();
		var BuyCount = 0;
		this.SaveIndex = Index;
		if (MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic.ContainsKey(InappKeyAndIndex))
		{
			BuyCount = MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic[InappKeyAndIndex];
		}

		// EnableBuyCount limits each key separately. With a limit of 1 and one earlier purchase,
		// the limit message is shown and no purchase starts.
		if (this.Package.EnableBuyCount <= BuyCount)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("BannerPackageLimitBuy"), null);
			return;
		}

		var Params = new System.Collections.Generic.Dictionary<string, string>();
		Params.Add("banner_no", this.Package.BannerNo.ToString());
		Params.Add("banner_index", this.SaveIndex.ToString());
		// Billing runs the start and complete server steps with the banner number and index, buys
		// the store key for that index, and passes the result to ResponseBuyComplete.
		MonoSingleInstance<AccountManager>.Instance.Billing.PurchaseItem("game_payment/payment_banner_package_start.php", "game_payment/payment_banner_package_complete.php", Params, this.Package.KeyList[this.SaveIndex],ageType, ResponseBuyComplete);
		#endregion
	}

	private void RequestBuyComplete(SimpleJSON.JSONNode data)
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_banner/banner_package_buy_complete.php", null, ResponseBuyComplete, Popup_Loading.LoadingType.Basic);
	}

	/// <summary>
	/// Redraws the button states so a used-up limit shows, then shows the player's mail items.
	/// </summary>
	private void ResponseBuyComplete(SimpleJSON.JSONNode data)
	{
		this.checkButtonStatus();
		MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow(null, false);
	}

	protected override void onExit()
	{
		base.onExit();

		if (this.BgTexture.mainTexture != null)
		{
			Texture2D Tex = this.BgTexture.mainTexture as Texture2D;
			this.BgTexture.mainTexture = null;
			GameObject.DestroyObject(Tex);
		}
	}

	protected override void onClickExit()
	{
		StartCoroutine(WaitRoutine());
	}

	private IEnumerator WaitRoutine()
	{
		PopupInstance<Popup_Prevent>.Show();
		yield return new WaitForSeconds(0.1f);
		PopupInstance<Popup_Prevent>.Hide();

		base.onClickExit();

		SingleInstance<PopupManager>.Instance.removePopup(this.popupScript, false);
	}

	private void setButtonEnable(UIButton btn, bool isEnable, bool enableTouch = true)
	{
		// Enabled buttons get a white sprite and a light yellow label; disabled ones get a black
		// sprite and a white label. Look and touch are set by separate arguments.
		btn.BtnSprite.color = isEnable ? Color.white : Color.black;
		btn.titlelabel.color = isEnable ? new Color(250.0f / 255.0f, 238.0f / 255.0f, 151.0f / 255.0f) : Color.white;
		btn.isEnabled = enableTouch;
	}
}
