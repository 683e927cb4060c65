// Stands in for the OneSignal push SDK: it takes the app id, tags and subscription it is given and receives no notification.
using System;

public class OSNotificationOpenedResult
{
}

public static class OneSignal
{
	public enum OSInFocusDisplayOption { Notification }

	public class Builder
	{
		public Builder InFocusDisplaying(OSInFocusDisplayOption display) { return this; }
		public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler) { return this; }
		public void EndInit() { }
	}

	public static Builder builder;

	public static Builder StartInit(string appId, string googleProjectNumber)
	{
		builder = new Builder();
		return builder;
	}

	public static void SendTag(string key, string value) { }
	public static void SetSubscription(bool enable) { }
}
