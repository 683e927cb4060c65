/*
 * Runs the special shop popup: it fetches the package list from the server, shows one tab per
 * package, and shows the selected package's banner, buy buttons and optional level-reward list.
 * Selecting a tab, buying and claiming a level reward all go through setBanner, which rebuilds the
 * button layout from the package's key count and swaps the banner texture loaded from disk. Buying
 * passes an age check popup, a local buy-limit check and then the billing flow; on success the
 * banner and tabs are redrawn. currentPackage is the shared state every handler reads, so
 * setBanner must have run before any button or list callback fires.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Static constructor sets the popup's base options and the prefab path it is loaded from.
/// </summary>
public class Popup_SpecialShop : PopupInstance<Popup_SpecialShop> {

	private List<SpecialPackage> packageList;
	private List<Cell_SpecialShopTab> tabCellList;
	[SerializeField]
	private UltimateScroll tabScroll;
	[SerializeField]
	private UITexture bannerTexture;
	[SerializeField]
	private UIButton[] buyBtnArr;                
	[SerializeField]
	private UILabel monthlyTimeTipLabel;
	[SerializeField]
	private UISprite levelPackageContainer;
	[SerializeField]
	private UltimateScroll levelPackageScroll;
	private List<Cell_LevelSpecialPackage> levelPackageCellList;

	private int ageType;
	private SpecialPackage _monthlyPackage;
	private SpecialPackage currentPackage;

	static Popup_SpecialShop() {
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_SpecialShop/Popup_SpecialShop";
	}

	protected override void onInit()
	{
		base.onInit();
		this.packageList = new List<SpecialPackage>();
		for(int i = 0; i < this.buyBtnArr.Length; i++) {
			EventDelegate clickEvent = new EventDelegate(this, "onClickBuyPackage");
			// Each buy button passes its own array index to onClickBuyPackage, which later selects
			// the matching KeyList entry and "BannerNo-index" count key.
			clickEvent.parameters[0].value = i;
			this.buyBtnArr[i].onClick.Add(clickEvent);
		}
		// Places the monthly countdown 60 units below the first buy button.
		this.monthlyTimeTipLabel.cachedTransform.localPosition = new Vector3(0, this.buyBtnArr[0].cachedTransform.localPosition.y - 60, 0);
	}

	protected override void onEnter()
	{
		base.onEnter();

		// Restarts the monthly countdown when the popup is entered again with an active monthly
		// pack selected; setBanner itself only stops it.
		if(this.currentPackage != null) {
			if(this.currentPackage.isMonthlyPack == true) {
				if(SingleInstance<GameManager>.Instance.NowDate < MonoSingleInstance<AccountManager>.Instance.Player.PremiumMonthlyPaymentEndDate) {
					this.StartCoroutine("monthlyTimeProcess");
				}
			}
		}
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		this.popupScript.AddGlobalNavi(
			SingleInstance<StringManager>.Instance.getString("SpecialShop"), 
			GlobalNavigation.ENUM_NAVI_TYPE.TEXT,
			true,
			new Item.ENUM_ITEM_BUY_TYPE[2] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH }
		);
	}

	/// <summary>
	/// The popup is only shown once the package list and its banner images are ready; an empty or
	/// missing list shows an error message instead and base.ShowProcess is never called.
	/// </summary>
	protected override void ShowProcess()
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/special_shop_enter.php", null, 
			(JSONNode json)=> {
				List<BannerParent> bannerParents = new List<BannerParent>();
				this.packageList.Clear();
				if(json["special_package"] != null) {
					json = json["special_package"];
					for(int i = 0; i < json.Count; i++) {
						SpecialPackage package = new SpecialPackage(json[i]);
						// Monthly packs go to the front of both lists and are preselected, so
						// packageList[0] is the first banner shown; with several monthly packs the
						// last one parsed ends up first.
						if(package.isMonthlyPack) {
							package.isSelected = true;
							this._monthlyPackage = package;
							this.packageList.Insert(0, package);
							bannerParents.Insert(0, package);
						}
						else {
							this.packageList.Add(package);
							bannerParents.Add(package);
						}
					}
				}

				// Tested after parsing, so a response without special_package also takes the error
				// branch.
				if(this.packageList.Count > 0) {
					SingleInstance<GameManager>.Instance.DownloadBannerImage(bannerParents, "BannerImage",
						()=> {
							if(this.packageList.Count > 0) {
								this.setBanner(this.packageList[0]);
							}
							base.ShowProcess();
							this.setScrollList(true);
						}
					);
				}
				else {
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SpecialShopError"), null);
				}
			},
			Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true
		);
	}

	private void setLevelPackageScrollList(bool IsReposition)
	{
		// The scroll and its cells are built once; later calls only reset the position when asked
		// and refresh the cells for the current package.
		if(!this.levelPackageScroll.IsInit) {
			GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_SpecialShop/Cell_LevelSpecialPackage") as GameObject;
			this.levelPackageCellList = this.levelPackageScroll.setUltimateScroll<Cell_LevelSpecialPackage>(obj,
				this.getLevelPackageScrollCount,
				this.setLevelPackageScrollCell
			);
			for(int i = 0; i < this.levelPackageCellList.Count; i++) {
				this.levelPackageCellList[i].buttonCallback = this.onClickReceiveLevelPackage;
			}
		}
		if(IsReposition) {
			this.levelPackageScroll.ResetPosition(0);
		}
		this.levelPackageScroll.CallNotiAllCell();
	}

	private int getLevelPackageScrollCount()
	{
		return this.currentPackage.levelPackageObjsDic.Count;
    }

	private void setLevelPackageScrollCell(int CellIndex, int Index)
	{
		// Keys are copied in the dictionary's enumeration order on every call, so Index maps to a
		// level by that order.
		List<string> levelPackageKeys = new List<string>(this.currentPackage.levelPackageObjsDic.Keys);
		string level = levelPackageKeys[Index];
		this.levelPackageCellList[CellIndex].setData(this.currentPackage, level);
    }

	private void onClickReceiveLevelPackage(string level)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("banner_no", this.currentPackage.BannerNo.ToString());
		parameters.Add("level", level);

		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/special_level_package_receive.php", parameters, 
			this.responseReceiveLevelPackageItem, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true
		);
	}

	private void responseReceiveLevelPackageItem(JSONNode data)
	{
		// Redraws without resetting the level list's scroll position, then shows received mail
		// items.
		this.setBanner(this.currentPackage, false);
		MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
	}

	private void setScrollList(bool IsReposition)
	{
		if(!this.tabScroll.IsInit) {
			GameObject obj = Resources.Load("Prefabs/UI/Popup/Popup_SpecialShop/Cell_SpecialShopTab") as GameObject;
			this.tabCellList = this.tabScroll.setUltimateScroll<Cell_SpecialShopTab>(obj, 
				this.getTabScrollCount,
				this.setTabScrollCell
			);
			for(int i = 0; i < this.tabCellList.Count; i++) {
				this.tabCellList[i].buttonCallback = this.onClickCell;
			}
		}
		if(IsReposition) {
			this.tabScroll.ResetPosition(0);
		}
		this.tabScroll.CallNotiAllCell();
	}
	
	private int getTabScrollCount()
	{
		return this.packageList.Count;
    }
	
	private void setTabScrollCell(int CellIndex, int Index)
	{
		this.tabCellList[CellIndex].packageEntity = this.packageList[Index];
    }

	private void onClickCell(Cell_SpecialShopTab highLightCell)
	{
		for(int i = 0; i < this.packageList.Count; i++) {
			// Selection is stored on the packages by reference, so cells refilled later by
			// setTabScrollCell show the right highlight.
			this.packageList[i].isSelected = this.packageList[i] == highLightCell.packageEntity;
		}
		// Bounded by both counts so a list with fewer packages than pooled cells, or the reverse,
		// stays in range; only the clicked cell is highlighted.
		for(int i = 0; i < Mathf.Min(this.packageList.Count, this.tabCellList.Count); i++) {
			this.tabCellList[i].highlightCell(this.tabCellList[i] == highLightCell);
		}
		this.setBanner(highLightCell.packageEntity);
    }

	/// <summary>
	/// Makes package the current one and rebuilds the view: one key gives a single centred button,
	/// moved right when a level list is shown; two keys give a left and right button; other counts
	/// leave the buttons as they were.
	/// </summary>
	private void setBanner(SpecialPackage package, bool repositionLevelPackageScroll = true)
	{
		this.currentPackage = package;

		// Stops any monthly countdown and hides its label on every banner change.
		this.StopCoroutine("monthlyTimeProcess");
		this.monthlyTimeTipLabel.cachedGameObject.SetActive(false);
		this.levelPackageContainer.cachedGameObject.SetActive(package.isLevelPackage);

		if(package.KeyList.Count == 1) {
			this.buyBtnArr[0].cachedGameObject.SetActive(true);
			this.buyBtnArr[1].cachedGameObject.SetActive(false);
			this.buyBtnArr[0].cachedTransform.localPosition = new Vector3(0, -200, 0);
			this.setButtonEnable(this.buyBtnArr[0], package.IsEnableBuy(0), package.IsEnableBuy(0));
			this.buyBtnArr[0].titlelabel.text = package.getStatusString(0);

			if(package.isLevelPackage == true) {
				this.buyBtnArr[0].cachedTransform.localPosition = new Vector3(396, -165, 0);
				this.setLevelPackageScrollList(repositionLevelPackageScroll);
			}
		}
		else if(package.KeyList.Count == 2) {
			this.buyBtnArr[0].cachedGameObject.SetActive(true);
			this.buyBtnArr[1].cachedGameObject.SetActive(true);
			this.buyBtnArr[0].cachedTransform.localPosition = new Vector3(-284, -200, 0);
			this.buyBtnArr[1].cachedTransform.localPosition = new Vector3(284, -200, 0);
			this.setButtonEnable(this.buyBtnArr[0], package.IsEnableBuy(0), package.IsEnableBuy(0));
			this.setButtonEnable(this.buyBtnArr[1], package.IsEnableBuy(1), package.IsEnableBuy(1));
			this.buyBtnArr[0].titlelabel.text = package.getStatusString(0);
			this.buyBtnArr[1].titlelabel.text = package.getStatusString(1);
		}

		string path = CommonNew.StrBuilder.AppendFormat("{0}/BannerImage/{1}", GameManager.ExternalAssetPath, package.ImageName).ToString();
		if(File.Exists(path)) {
			// The file is only read when the banner shows a different image, matched by texture
			// name; a missing file leaves the previous texture in place.
			if((this.bannerTexture.mainTexture == null) || (this.bannerTexture.mainTexture.name.CompareTo(package.ImageName) != 0)) {
				this.DestroyTexture();

				// The 2x2 size is only a starting size; LoadImage replaces it with the decoded
				// image's size.
				Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				texture.name = package.ImageName;
				FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
				long length = fs.Length;
				byte[] binary = new byte[length];
				fs.Read(binary, 0, binary.Length);
				texture.LoadImage(binary);
				fs.Close();
				fs.Dispose();
				fs = null;
				binary = null;
				this.bannerTexture.mainTexture = texture;
			}
		}
    }

	private void onClickBuyPackage(int Index)
	{
		// A monthly pack whose paid period is still running ignores the click.
		if(this.currentPackage.isMonthlyPack) {
			if(DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate, MonoSingleInstance<AccountManager>.Instance.Player.PremiumMonthlyPaymentEndDate) < 0) {
				return;
			}
		}
		
		EventDelegate okDeleate = new EventDelegate(()=> {
			this.confirmBuyPackage(Index);
		});
		
		// The age popup's flag callback stores ageType, which confirmBuyPackage later passes to
		// billing.
		PopupInstance<Popup_AgeCheckConfirm>.Show().setConfirmData(okDeleate, null, (int flag)=> {
			this.ageType = flag;
		});
	}

	private void confirmBuyPackage(int Index)
	{
		// Same "BannerNo-index" key that Cell_SpecialShopTab reads; banner 12, button 1 gives
		// "12-1".
		string searchKey = (CommonNew.StrBuilder.AppendFormat("{0}-{1}", this.currentPackage.BannerNo, Index)).ToString();
		int count = 0;
		if(MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic.ContainsKey(searchKey)) {
			count = MonoSingleInstance<AccountManager>.Instance.Player.PackageBannerBuyCountDic[searchKey];
		}
		// A stored count at or above EnableBuyCount stops the purchase with a limit message before
		// any billing call.
		if(this.currentPackage.EnableBuyCount <= count) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("BannerPackageLimitBuy"), null);
			return;
		}
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("banner_no", this.currentPackage.BannerNo.ToString());
		parameters.Add("banner_index", Index.ToString());
		
		// The index picks the store key for the product; the two endpoints are the server calls
		// billing uses to start and complete the purchase.
		MonoSingleInstance<AccountManager>.Instance.Billing.PurchaseItem("game_payment/payment_banner_package_start.php", 
		                                                                 "game_payment/payment_banner_package_complete.php", 
		                                                                 parameters,
		                                                                 this.currentPackage.KeyList[Index], 
		                                                                 this.ageType, 
		                                                                 this.ResponseBuyComplete
		                                                                 );
    }

	private void ResponseBuyComplete(JSONNode data)
	{
		this.setBanner(this.currentPackage);
		// Refreshes tab cells without scrolling, so their bought-out tips update.
		this.setScrollList(false);
		MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
	}

	/// <summary>
	/// Updates the monthly countdown every five seconds; once the paid period ends it switches to
	/// packageList[0] and exits.
	/// </summary>
	private System.Collections.IEnumerator monthlyTimeProcess()
	{
		while(true) {
			if(this._monthlyPackage != null) {
				TimeSpan endSpan = MonoSingleInstance<AccountManager>.Instance.Player.PremiumMonthlyPaymentEndDate - SingleInstance<GameManager>.Instance.NowDate;
				if(endSpan.TotalSeconds <= 0) {
					this.setBanner(this.packageList[0]);
					break;
				}
				else {
					this.setMonthlyTimeTip();
				}
			}
			
			yield return new WaitForSeconds(5f);
		}
	}

	private void setMonthlyTimeTip()
	{
		TimeSpan endSpan = MonoSingleInstance<AccountManager>.Instance.Player.PremiumMonthlyPaymentEndDate - SingleInstance<GameManager>.Instance.NowDate;
		string endTimeText = SingleInstance<GameManager>.Instance.getTimeTextWithTimeSpan(endSpan);
		
		if(this.monthlyTimeTipLabel.cachedGameObject.activeSelf == false) {
			this.monthlyTimeTipLabel.cachedGameObject.SetActive(true);
		}
		this.monthlyTimeTipLabel.text = CommonNew.StrBuilder.AppendFormat("({0})", endTimeText).ToString();
	}

	private void setButtonEnable(UIButton btn, bool isEnable, bool enableTouch = true) {
		btn.BtnSprite.color = isEnable ? Color.white : Color.black;
		// Enabled buttons get a white sprite and warm-coloured text; disabled ones a black sprite
		// and white text.
		btn.titlelabel.color = isEnable ? new Color(250f / 255f, 238f / 255f, 151f / 255f) : Color.white;
		btn.isEnabled = enableTouch;
	}

	protected override void onExit()
	{
		base.onExit();

		this.DestroyTexture();
	}

	private void DestroyTexture()
	{
		if(this.bannerTexture.mainTexture != null) {
			Texture2D destroyTexture = (this.bannerTexture.mainTexture as Texture2D);
			// Cleared from the widget before destruction so it never points at a destroyed
			// texture.
			this.bannerTexture.mainTexture = null;
			DestroyObject(destroyTexture);
		}
	}
        
}
