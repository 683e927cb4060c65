/*
 * Starts the OneSignal push service for the current build type and keeps two toggles, general push
 * and night push, in sync with OneSignal and the saved client data. Start restores each toggle
 * through its property setter, so each assignment applies the setting and saves it back as a
 * string.
 */
using UnityEngine;

public class PushManager : MonoSingleInstance<PushManager>
{
	#region Push Function
	private bool _IsPush;
	public bool IsPush
	{
		set
		{
			// The field is set first, so the save below reads the new value through the getter.
			_IsPush = value;
			IsEnablePush(value); 
			SingleInstance<ClientDataManager>.Instance.setGameClientData("PushNoti", IsPush.ToString()); 
		}

		get
		{ 
			return _IsPush; 
		}
	}

	private bool _IsPushNight = false;
	public bool IsPushNight
	{
		set
		{
			// This must come first: IsEnablePushNight reads the IsPushNight property, not its
			// argument, to pick the tag value.
			_IsPushNight = value;
			IsEnablePushNight(value);
			SingleInstance<ClientDataManager>.Instance.setGameClientData("PushNightNoti", IsPushNight.ToString());
		}

		get { return _IsPushNight; }
	}

	void Start()
	{
		// Only the three listed build types start OneSignal; any other type skips that but still
		// restores the toggles below.
		switch (SingleInstance<GameManager>.Instance.DevelopType)
		{
			case GameManager.ENUM_GAME_DEVELOP_TYPE.REALASE_TEST:
			case GameManager.ENUM_GAME_DEVELOP_TYPE.ALPHA_TEST:
				OneSignal.StartInit("ONESIGNAL_TEST_APP_ID", "GOOGLE_PROJECT_NUMBER").InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification).HandleNotificationOpened(HandleNotificationOpened).EndInit();
				
				// In Focus
				OneSignal.builder.InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification);
				break;

			case GameManager.ENUM_GAME_DEVELOP_TYPE.RELEASE:
				OneSignal.StartInit("ONESIGNAL_LIVE_APP_ID", "GOOGLE_PROJECT_NUMBER").InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification).HandleNotificationOpened(HandleNotificationOpened).EndInit();

				// In Focus
				OneSignal.builder.InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification);
				break;
		}

		string set = SingleInstance<ClientDataManager>.Instance.getGameClientData("PushNoti");
		// With no saved entry, push defaults to on and night push to off. A saved value other than
		// True or False makes bool.Parse throw.
		if (string.IsNullOrEmpty(set) == true)
			set = bool.TrueString;
		
		IsPush = bool.Parse(set);

		string setN = SingleInstance<ClientDataManager>.Instance.getGameClientData("PushNightNoti");
		if (string.IsNullOrEmpty(setN) == true)
			setN = bool.FalseString;

		IsPushNight = bool.Parse(setN);
	}

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        
    }

	public void IsEnablePushNight(bool data)
	{
		// When night push is on, the tag night is sent as "0"; when it is off, it is sent as an
		// empty string.
		SendTag("night", !IsPushNight ? string.Empty : "0");
	}

    private void SendTag(string key, string value)
    {
		OneSignal.SendTag(key, value);
    }

    public void IsEnablePush(bool data)
    {
        OneSignal.SetSubscription(data);
    }
	#endregion
}
