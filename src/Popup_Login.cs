/*
 * Login popup with id and password fields. Each refresh clears both and, for guest logins, fills
 * the id from the stored guest key. Confirming passes only the id to LoginCallback, then closes
 * the popup.
 */
using UnityEngine;

public class Popup_Login : Popup_UpDownAnimation<Popup_Login> {

	public UIInput IdInput;
	public UIInput PwInput;
	public UIButton LoginBtn;
	public UIButton CancelBtn;

	public System.Action<string> LoginCallback;

	/// <summary>
	/// Popup settings: it has a background, tapping the background does not close it, touches
	/// behind it are blocked, and this is its prefab path.
	/// </summary>
	static Popup_Login()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;


		_PopupName = "Prefabs/UI/Scene/IntroScene/Popup_Login";
	}



	protected override void onInit ()
	{
		base.onInit ();

		EventDelegate onClick = new EventDelegate ();
		onClick.Set (this, "onClickLogin");
		// Buttons are bound by method name, found at runtime.
		LoginBtn.onClick.Add(onClick);
		EventDelegate onClick1 = new EventDelegate ();
		onClick1.Set (this, "onClickExit");
		CancelBtn.onClick.Add(onClick1);
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate();
		IdInput.value  = null;
		PwInput.value= null;
		// 로그인 정보 가져오기
		if (string.IsNullOrEmpty(IdInput.value) && SingleInstance<GameManager>.Instance.LoginType == GameManager.ENUM_LOGIN_PLATFORM.GUEST)
		{
			string clientIdValue = SingleInstance<ClientDataManager>.Instance.getUserClientData(Cell_PlatformLogin.GuestKey);
			if (!string.IsNullOrEmpty(clientIdValue))
				IdInput.value = clientIdValue;
		}
	}

	/// <summary>
	/// LoginCallback must be assigned before the button is pressed, or Invoke throws
	/// NullReferenceException.
	/// </summary>
	public void onClickLogin()
	{
		LoginCallback.Invoke (IdInput.value);
		onClickExit ();
	}
}
