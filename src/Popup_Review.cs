/*
 * A popup that asks the player to open the app link read from client data. The static constructor
 * sets the popup's base settings and prefab path. onInit wires the two buttons, onStart sets the
 * message and lays out buttons, label and background, and UIUpdate starts the background effect
 * and plays the open sound. Confirming or cancelling both save the current game version, to client
 * data and to a static cache. IsReviewPopupOn is true only while the game flag and
 * IsReviewCondition are set and the saved version differs from the current one.
 */
using UnityEngine;

public class Popup_Review : PopupInstance<Popup_Review> 
{
	public UILabel MessageLabel;

	public UIButton ConfirmButton;
	public UIButton CancelButton;

	public UILabel ConfirmLabel;
	public UILabel CancelLabel;

	private UISprite BgSprite;

	/// <summary>
	/// Null until it is first read from client data or written by UpdateReviewGameVersion.
	/// </summary>
	static private string ReviewVersionCheckString = null;

	/// <summary>
	/// Runs once before the type is first used and sets the PopupInstance statics this popup is
	/// shown with.
	/// </summary>
	static Popup_Review()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Review/Popup_Review";

	}

	protected override void onInit()
	{
		base.onInit();
		BgSprite = GetComponent<UISprite>();

		EventDelegate ConfirmDelegate = new EventDelegate();
		// EventDelegate binds by method name, so renaming onClickConfirm or Remove silently
		// unhooks the buttons.
		ConfirmDelegate.Set(this, "onClickConfirm");
		ConfirmButton.onClick.Add(ConfirmDelegate);
		
		EventDelegate CancelEDConfirmDelegate = new EventDelegate();
		// Cancel goes through the Remove override, so dismissing also saves the version.
		CancelEDConfirmDelegate.Set(this, "Remove");
		CancelButton.onClick.Add(CancelEDConfirmDelegate);
	}

	protected override void onStart()
	{
		base.onStart();
		CancelButton.setEffectSound(new UIButton.EffectSoundStruct ("Sound_Effect_Confirm",  "Close"));
		setMessage(SingleInstance<StringManager>.Instance.getString("ReviewMessage"));
	}
	
	protected override void UIUpdate() {
		base.UIUpdate();

		StartCoroutine(BgEffectRator());
		
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Confirm", "Open");

	}

	private void setMessage(string Message)
	{
		// This overload never adds a header line, always shows both buttons, and then re-lays out
		// the popup.
		setMessage(null, Color.white, Message);
		
		ButtonPosition(true);
		RepositionMessage();
	}
	
	private void setMessage(string SpecialMsg, Color specialColor, string Msg) 
	{
		if(!string.IsNullOrEmpty(SpecialMsg))
		{
			// A nonempty SpecialMsg is shown as a colored header line above the message.
			MessageLabel.text = CommonNew.StrBuilder.AppendFormat("[c][b][{0}]{1}[-][/b[/c]]\n{2}", 
			                                                      NGUIText.EncodeColor24(specialColor),
			                                                      SpecialMsg,
			                                                      Msg).ToString();
		}
		else
		{
			MessageLabel.text = Msg;
		}
	}
	private void ButtonPosition(bool IsCancel)
	{
		if(IsCancel)
		{
			//confirm
			Vector3 position = ConfirmButton.cachedTransform.localPosition;
			// Placing the buttons at plus and minus 115 puts them side by side; the one-button
			// case centers confirm at 0.
			position.x = 115.0f;
			ConfirmButton.cachedTransform.localPosition = position;
			
			//cancel
			CancelButton.cachedGameObject.SetActive(true);
			position = CancelButton.cachedTransform.localPosition;
			position.x = -115.0f;
			CancelButton.cachedTransform.localPosition = position;
		}
		else
		{
			//confirm
			Vector3 position = ConfirmButton.cachedTransform.localPosition;
			position.x = 0;
			ConfirmButton.cachedTransform.localPosition = position;
			
			//cancel
			CancelButton.cachedGameObject.SetActive(false);
		}
	}
	
	private void RepositionMessage()
	{
		int ReduceHeight = 194 + MessageLabel.height;        

		// The height is at least 340. For example, a label height of 200 gives 394 + 20 = 414.
		ReduceHeight = Mathf.Max(ReduceHeight + 20, 340);
		// With height 414 and a button height of 60, this is -207 + 48 + 30 = -129.
		float y = -ReduceHeight / 2f + 48 + ConfirmButton.BtnSprite.height / 2;
		ConfirmButton.cachedTransform.localPosition = new Vector3(ConfirmButton.cachedTransform.localPosition.x, y, 0);
		CancelButton.cachedTransform.localPosition = new Vector3(CancelButton.cachedTransform.localPosition.x, y, 0);

		y += ConfirmButton.BtnSprite.height / 2;
		// Continuing the example with spacingY 0: y becomes -99, then (207 + 99 - 38) / 2 - 99 =
		// 35. This centers the message between the button top and a 38 margin under the top edge.
		y = (ReduceHeight / 2 - y - 38 - MessageLabel.spacingY) / 2 + y;
		MessageLabel.cachedTransform.localPosition = new Vector3(MessageLabel.cachedTransform.localPosition.x, y, 0);
		BgSprite.height = ReduceHeight;
	}
	
	private void onClickConfirm() 
	{
		// Opens the link, saves the version, and then closes the popup.
		Application.OpenURL(SingleInstance<ClientDataManager>.Instance.getFlexibleClientData("IOS_App_Link"));
		UpdateReviewGameVersion();
		onClickExit();
	}

	public override void Remove()
	{
		UpdateReviewGameVersion();
		base.Remove();
	}

	private void UpdateReviewGameVersion()
	{
		// The cache is updated along with client data, so IsReviewPopupOn turns false at once
		// without a re-read.
		ReviewVersionCheckString = SingleInstance<GameManager>.Instance.GameVersion;

		SingleInstance<ClientDataManager>.Instance.setGameClientData("IOS_APP_LINK_VERSION", SingleInstance<GameManager>.Instance.GameVersion);
	}

	static private bool _IsReviewCondition = false;
	static public bool IsReviewCondition { set { _IsReviewCondition = value; } get { return _IsReviewCondition; } }
	
	/// <summary>
	/// The saved version is loaded lazily when the cache is empty. Any difference from the current
	/// version counts, not only a newer one.
	/// </summary>
	static public bool IsReviewPopupOn { get { if(string.IsNullOrEmpty(ReviewVersionCheckString)) ReviewVersionCheckString = SingleInstance<ClientDataManager>.Instance.getGameClientData("IOS_APP_LINK_VERSION"); 
																return SingleInstance<GameManager>.Instance.IsReviewPopupOn && IsReviewCondition && SingleInstance<GameManager>.Instance.GameVersion.CompareTo(ReviewVersionCheckString) != 0; } }

}
