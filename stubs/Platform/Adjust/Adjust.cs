// Stands in for the Adjust attribution SDK (com.adjust.sdk): it takes the config and the events it is handed and sends nothing.
using System;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment { Production }
	public enum AdjustLogLevel { Verbose }

	public class AdjustConfig
	{
		public AdjustConfig(string appToken, AdjustEnvironment environment) { }

		public void setLogLevel(AdjustLogLevel logLevel) { }
	}

	public class AdjustEvent
	{
		public AdjustEvent(string eventToken) { }

		public void setRevenue(double amount, string currency) { }
		public void addPartnerParameter(string key, string value) { }
		public void addCallbackParameter(string key, string value) { }
	}

	public static class Adjust
	{
		public static void start(AdjustConfig adjustConfig) { }
		public static void trackEvent(AdjustEvent adjustEvent) { }

		// No device, so no advertising id.
		public static void getGoogleAdId(Action<string> callback) { callback(string.Empty); }
	}
}
