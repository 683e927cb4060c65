/*
 * Sets up platform services once: a persistent object carries the login platform, Lobi and web
 * view components, while the Adjust tracker and store are plain objects. Later Init calls only run
 * the callback.
 */
using System;
using UnityEngine;
using Selberix;

public static class PLServiceManager
{
	public static PLLoginPlatform GamePlatformInstance { get; private set; }
	public static PLAdjust Adjust { get; private set; }
	public static PLStore StoreInstance { get; private set; }
	public static PLLobi Lobi { get; private set; }
	public static PLWebViewPlugin WebView { get; private set; }

	public static void Init(Action callback)
	{
		if (GamePlatformInstance == null)
		{
			GameObject obj = new GameObject("PLServiceManager");
			UnityEngine.Object.DontDestroyOnLoad(obj);
			GamePlatformInstance = obj.AddComponent<PLGamePlatform>();
			Lobi = obj.AddComponent<PLLobi>();
			WebView = obj.AddComponent<PLWebViewPlugin>();

			Adjust = new PLAdjust();
			Adjust.start();
			// Adjust is registered with Analytics both as an event tracker and as a revenue
			// tracker.
			MonoSingleInstance<Analytics>.Instance.AddTracking(Adjust);
			MonoSingleInstance<Analytics>.Instance.AddRevenue(Adjust);

			StoreInstance = new PLStore();
			StoreInstance.init((result, message) => { });
		}

		if (callback != null)
			callback();
	}

	public static void InitInAppProduct()
	{
		// Init must run first; before it, StoreInstance is null and this call throws.
		StoreInstance.AddMapSku(SingleInstance<ClientDataManager>.Instance.getPaymentKeyList());
	}
}
