// Stands in for the Adjust attribution SDK (com.adjust.sdk): it keeps the config and the events it is handed and sends nothing.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment { Production }
	public enum AdjustLogLevel { Verbose }

	public class AdjustConfig
	{
		public readonly string appToken;
		public readonly AdjustEnvironment environment;
		public AdjustLogLevel logLevel;

		public AdjustConfig(string appToken, AdjustEnvironment environment)
		{
			this.appToken = appToken;
			this.environment = environment;
		}

		public void setLogLevel(AdjustLogLevel logLevel) { this.logLevel = logLevel; }
	}

	public class AdjustEvent
	{
		public readonly string eventToken;
		public double revenue;
		public string currency;
		public readonly Dictionary<string, string> partnerParameters = new Dictionary<string, string>();
		public readonly Dictionary<string, string> callbackParameters = new Dictionary<string, string>();

		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}

		public void addPartnerParameter(string key, string value) { partnerParameters[key] = value; }
		public void addCallbackParameter(string key, string value) { callbackParameters[key] = value; }
	}

	public static class Adjust
	{
		public static AdjustConfig config;
		public static readonly List<AdjustEvent> trackedEvents = new List<AdjustEvent>();

		public static void start(AdjustConfig adjustConfig) { config = adjustConfig; }
		public static void trackEvent(AdjustEvent adjustEvent) { trackedEvents.Add(adjustEvent); }

		// No device, so no advertising id.
		public static void getGoogleAdId(Action<string> callback) { callback(string.Empty); }
	}
}
