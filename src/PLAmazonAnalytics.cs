using Amazon;
using Amazon.CognitoIdentity;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using UnityEngine;


/// <summary>
/// Records purchase events with the MobileAnalytics Unity SDK,
/// using Amazon Cognito to obtain temporary credentials.
/// </summary>
public class PLAmazonAnalytics : MonoBehaviour, IRevenueTracking
{

	const string SDKKey           = "YOUR_MOBILE_ANALYTICS_SDK_KEY";  // Replace with your app's SDK Key


	/// <summary>
	/// Cognito identity pool ID.
	/// </summary>
	const string IdentityPoolId   = "YOUR_COGNITO_IDENTITY_POOL_ID"; // Replace with your app's Cognito identity pool ID
	
	/// <summary>
	/// Mobile analytics manager.
	/// </summary>
	private MobileAnalyticsManager analyticsManager;
	
	/// <summary>
	/// Starts this instance. Use this method to initialize any values before the first Update call.
	/// </summary>
	void Start()
	{
		// Attaches the AWS SDK to this game object before the manager is built. The Cognito
		// credentials and the manager must use the same region.
		UnityInitializer.AttachToGameObject(this.gameObject);
		// Instantiate analytics manager.
		analyticsManager = MobileAnalyticsManager.GetOrCreateInstance(
			SDKKey,
            new CognitoAWSCredentials(IdentityPoolId, RegionEndpoint.USEast1),
                RegionEndpoint.USEast1);
	}

    /// <summary>
    /// Records a payment/purchase event.
    /// It creates a MonetizationEvent and records it.
    /// </summary>
   	public void RecordPayment(double? ItemPrice, string ProductId, string ItemPriceFormatted, string Store ,string Currency)
    {
       	// Instantiate a MonetizationEvent
       	MonetizationEvent ev = new MonetizationEvent();

       	// RecordPayment depends on Start having run, because analyticsManager is unset until then.
       	// Each call counts as exactly one unit.
       	ev.Quantity = 1.0;
       	ev.ItemPrice = ItemPrice;
       	ev.ProductId = ProductId;
		ev.ItemPriceFormatted = ItemPriceFormatted;
		ev.Store = Store;

		ev.TransactionId = string.Empty;	// ** Deprecated **  this field is no longer in use. Just set it to empty string
		ev.Currency = Currency;
		
		// Record the monetization event asynchronously.
		analyticsManager.RecordEvent(ev);
	}
	
	/// <summary>
	/// OnApplicationFocus is the Unity Event Function to let you know whether or not your application has gained focus.
	/// So to notify the analytics manager that it can resume the session upon gaining focus and pause the session upon
	/// losing focus.
	/// </summary>
	/// <param name="focus">If set to <c>true</c> focus.</param>
	void OnApplicationFocus(bool focus)
	{
		// Pause and resume data submission when appropriate
		if (analyticsManager != null) {
			// analyticsManager is only set in Start, so focus changes that arrive earlier are
			// ignored.
			if (focus) {
				analyticsManager.ResumeSession();
			} else {
				analyticsManager.PauseSession();
			}
		}
	}

	public void trackRevenueEvent (string PayKey)
	{
		// PayKey doubles as the product id, and the store is sent as the name of the GameStore
		// value.
		RecordPayment (SingleInstance<ClientDataManager>.Instance.getPaymentPrice(PayKey), 
		               PayKey, 
		               SingleInstance<ClientDataManager>.Instance.getPaymentPriceString(PayKey),
		               SingleInstance<GameManager>.Instance.GameStore.ToString(),
		               SingleInstance<ClientDataManager>.Instance.getPaymentCurrency(PayKey));
	}
}
