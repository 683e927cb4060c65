// Stands in for the AWS Mobile Analytics SDK with Cognito credentials: it takes the events recorded and sends nothing.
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
		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { }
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
		/// <summary>
		/// Each call makes a new manager here. The AWS SDK returns the same instance for the same
		/// app id.
		/// </summary>
		public static MobileAnalyticsManager GetOrCreateInstance(string appId, Amazon.CognitoIdentity.CognitoAWSCredentials credentials, RegionEndpoint region) { return new MobileAnalyticsManager(); }

		public void RecordEvent(MonetizationEvent ev) { }
		public void PauseSession() { }
		public void ResumeSession() { }
	}
}
