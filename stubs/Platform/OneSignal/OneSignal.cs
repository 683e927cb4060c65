// Stands in for the OneSignal push SDK: it keeps the app id, tags and subscription it is given and receives no notification.
using System;
using System.Collections.Generic;

public class OSNotificationOpenedResult
{
}

public static class OneSignal
{
	public enum OSInFocusDisplayOption { Notification }

	public class Builder
	{
		public string appId;
		public string googleProjectNumber;
		public OSInFocusDisplayOption inFocusDisplaying;
		public Action<OSNotificationOpenedResult> notificationOpened;

		public Builder InFocusDisplaying(OSInFocusDisplayOption display)
		{
			inFocusDisplaying = display;
			return this;
		}

		public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
		{
			notificationOpened = handler;
			return this;
		}

		public void EndInit() { }
	}

	public static Builder builder;
	public static bool subscription;
	public static readonly Dictionary<string, string> tags = new Dictionary<string, string>();

	public static Builder StartInit(string appId, string googleProjectNumber)
	{
		builder = new Builder { appId = appId, googleProjectNumber = googleProjectNumber };
		return builder;
	}

	public static void SendTag(string key, string value) { tags[key] = value; }
	public static void SetSubscription(bool enable) { subscription = enable; }
}
