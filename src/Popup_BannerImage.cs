/*
 * Shows a banner popup whose picture is loaded from a file under the external asset folder. Its
 * buttons follow the banner, close it, or hide it until the next day boundary. Setting Image
 * builds the texture, and onExit destroys it. Closing goes through a short input-blocking wait
 * before the popup is removed.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Popup_BannerImage : Common_Popup
{
	public UITexture BgTexture;
	public UIButton ExitBtn;
	public UIButton DailyCheckBtn;
	public UIButton LinkBtn;

	private BannerImage _Image;
	public BannerImage Image
	{
		get
		{
			return this._Image;
		}

		set
		{
			this._Image = value;

			if (this.Image != null)
			{
				this.DailyCheckBtn.cachedGameObject.SetActive(this.Image.IsDaily);
				var FilePath = CommonNew.StrBuilder.AppendFormat("{0}/BannerImage/{1}",
										GameManager.ExternalAssetPath, this.Image.ImageName).ToString();

				// The mask material is copied, so giving the copy this banner's texture leaves the
				// shared asset unchanged. If the file is missing, the popup shows the mask with no
				// picture.
				var TempMat = new Material(Resources.Load<Material>("Texture/BannerMask"));
				
				if (File.Exists(FilePath))
				{
					// LoadImage replaces the 2x2 placeholder with the decoded image at its real
					// size.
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
		Event.Set(this, "onClickLink");
		this.LinkBtn.onClick.Add(Event);

		Event = new EventDelegate();
		Event.Set(this, "onClickExit");
		this.ExitBtn.onClick.Add(Event);
	}

	protected override void onStart()
	{
		base.onStart();

		this.PopupPos = new Vector3(0, -10.0f, 0);
	}

	private void onClickDailyCheck()
	{
		// Rounds NowTime up to the next multiple of 86400, so 100000 gives 172800; an exact
		// multiple moves a full 86400 ahead. The value stored under the banner key marks when the
		// banner may show again.
		var DeleteTime = (int)(SingleInstance<GameManager>.Instance.NowTime + (86400 - (SingleInstance<GameManager>.Instance.NowTime % 86400)));
		SingleInstance<ClientDataManager>.Instance.setUserClientData(this.Image.BannerKey, DeleteTime.ToString());
		this.onClickExit();
	}

	private void onClickLink()
	{
		this.Image.OnClick();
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

	/// <summary>
	/// The blocker popup stays for 0.1 s so no taps land while this popup closes; then the base
	/// close runs and the popup manager drops this popup.
	/// </summary>
	private IEnumerator WaitRoutine()
	{
		PopupInstance<Popup_Prevent>.Show();
		yield return new WaitForSeconds(0.1f);
		PopupInstance<Popup_Prevent>.Hide();

		base.onClickExit();

		SingleInstance<PopupManager>.Instance.removePopup(this.popupScript, false);
	}
}
