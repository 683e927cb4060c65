// Stands in for the AWS Mobile Analytics SDK with Cognito credentials: it keeps the events recorded and the session state, and sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Amazon
{
	public static class UnityInitializer
	{
		public static void AttachToGameObject(GameObject gameObject) { }
	}

	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint();
	}
}

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials
	{
		public readonly string IdentityPoolId;
		public readonly RegionEndpoint Region;

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			IdentityPoolId = identityPoolId;
			Region = region;
		}
	}
}

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
	public class MonetizationEvent
	{
		public double? Quantity;
		public double? ItemPrice;
		public string ProductId;
		public string ItemPriceFormatted;
		public string Store;
		public string TransactionId;
		public string Currency;
	}

	public class MobileAnalyticsManager
	{
		static readonly Dictionary<string, MobileAnalyticsManager> instances = new Dictionary<string, MobileAnalyticsManager>();

		public readonly List<MonetizationEvent> recordedEvents = new List<MonetizationEvent>();
		public bool sessionPaused;

		public static MobileAnalyticsManager GetOrCreateInstance(string appId, Amazon.CognitoIdentity.CognitoAWSCredentials credentials, RegionEndpoint region)
		{
			MobileAnalyticsManager manager;
			if (!instances.TryGetValue(appId, out manager))
				instances.Add(appId, manager = new MobileAnalyticsManager());
			return manager;
		}

		public void RecordEvent(MonetizationEvent ev) { recordedEvents.Add(ev); }
		public void PauseSession() { sessionPaused = true; }
		public void ResumeSession() { sessionPaused = false; }
	}
}
