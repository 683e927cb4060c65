/*
 * Logs in with the platform stored in GameManager.LoginType and calls failCallback on any failure.
 * A guest login sends the saved guest key. Android and iOS sign in to the platform service if
 * needed, then fetch a token and send it with the login type. PlatformSwitch picks the platform
 * from the device and starts a login the player asked for.
 */
using System;
using UnityEngine;

public class Cell_PlatformLogin : Common_Cached
{
	public const string GuestKey = "GuestKey";

	public void PlatformLogin(Action failCallback, bool IsAutoLogin)
	{
		GameManager.ENUM_LOGIN_PLATFORM loginType = SingleInstance<GameManager>.Instance.LoginType;
		switch (loginType)
		{
		case GameManager.ENUM_LOGIN_PLATFORM.GUEST:
			{
				string guestKey = SingleInstance<ClientDataManager>.Instance.getUserClientData(GuestKey);
				// Without a saved key there is nothing to send, so the login fails at once.
				if (string.IsNullOrEmpty(guestKey))
					failCallback();
				else
					MonoSingleInstance<AccountManager>.Instance.RequestLogin(guestKey, loginType, failCallback);
			}
			break;
		case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
		case GameManager.ENUM_LOGIN_PLATFORM.IOS:
			// A login the player asked for blocks the screen while the platform is open.
			if (!IsAutoLogin)
				MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(true, failCallback);

			if (PLServiceManager.GamePlatformInstance.IsLoggedIn)
				RequestPlatformLogin(loginType, failCallback);
			else
				PLServiceManager.GamePlatformInstance.signIn(() => { RequestPlatformLogin(loginType, failCallback); }, () =>
				{
					// A failed sign-in clears the blocking screen before reporting the failure.
					MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false);
					failCallback();
				});
			break;
		default:
			failCallback();
			break;
		}
	}

	public void PlatformSwitch(Action failCallback)
	{
		SingleInstance<GameManager>.Instance.LoginType = Application.platform == RuntimePlatform.IPhonePlayer ? GameManager.ENUM_LOGIN_PLATFORM.IOS : GameManager.ENUM_LOGIN_PLATFORM.ANDROID;
		PlatformLogin(failCallback, false);
	}

	void RequestPlatformLogin(GameManager.ENUM_LOGIN_PLATFORM loginType, Action failCallback)
	{
		// Clears the blocking screen set in PlatformLogin on both paths before the token request.
		MonoSingleInstance<PlatformManager>.Instance.PlatformEvent(false);
		PLServiceManager.GamePlatformInstance.LoginToken((string Token) =>
		{
			// An empty token counts as a failure.
			if (string.IsNullOrEmpty(Token))
				failCallback();
			else
				MonoSingleInstance<AccountManager>.Instance.RequestLogin(Token, loginType, failCallback);
		});
	}
}
