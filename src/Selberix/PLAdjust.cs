/*
 * Sends attribution events to the Adjust SDK. start must run first: it fills the map from
 * TrackingEventType to token strings and starts the SDK, and trackEvent by enum does nothing
 * before that. The string-token track methods return silently when the token or their values are
 * null or empty; otherwise they build one AdjustEvent, attach revenue or parameters, and pass it
 * to Adjust.trackEvent. The PayKey overload looks up token, price and currency from game
 * singletons and then delegates to the revenue overload.
 */
using UnityEngine;
using com.adjust.sdk;
using System.Collections.Generic;
using System;

namespace Selberix
{
	public class PLAdjust : IEventTracking, IRevenueTracking
	{
		Dictionary<TrackingEventType, string> eventTokenDic;

		public PLAdjust ()
		{
		}

		public void start ()
		{
			// A new dictionary is built on every call, so calling start again does not hit Add's
			// duplicate-key exception.
			eventTokenDic = new Dictionary<TrackingEventType, string>();
			eventTokenDic.Add(TrackingEventType.Token_First_Team_setting,"EVENT_TOKEN_FIRST_TEAM_SETTING");
			eventTokenDic.Add(TrackingEventType.First_Stage_Clear_1_1,"EVENT_TOKEN_FIRST_STAGE_CLEAR_1_1");
			eventTokenDic.Add(TrackingEventType.First_Weapon_Equip,"EVENT_TOKEN_FIRST_WEAPON_EQUIP");
			eventTokenDic.Add(TrackingEventType.First_Login_Bonus,"EVENT_TOKEN_FIRST_LOGIN_BONUS");
			eventTokenDic.Add(TrackingEventType.First_Stage_Clear_1_2,"EVENT_TOKEN_FIRST_STAGE_CLEAR_1_2");

			string appToken = "YOUR_ADJUST_APP_TOKEN";
			AdjustEnvironment environment = AdjustEnvironment.Production;
			AdjustConfig adjustConfig = new AdjustConfig(appToken, environment);
			adjustConfig.setLogLevel (AdjustLogLevel.Verbose);
			Adjust.start(adjustConfig);
		}

		public void getADId (Action <string> callback)
		{
			Adjust.getGoogleAdId (delegate(string googleAdId) {
                callback(googleAdId);
            });
		}

		public void trackRevenueEvent (string eventToken, double amount, string currency)
		{
			Debug.LogError ("track event = " + eventToken +" "+amount+" "+ currency);
			// An amount of exactly 0 counts as no revenue and is skipped, so a 0-priced item sends
			// nothing, while a negative amount still passes the check.
			if(eventToken == null || eventToken.Length == 0 || amount == 0 || currency == null || currency.Length == 0)
				return;

			AdjustEvent adjustEvent = new AdjustEvent (eventToken);
			adjustEvent.setRevenue (amount, currency);
			Adjust.trackEvent (adjustEvent);
		}

		public void trackPartnerEvent(string eventToken, string key, string value){
			if(eventToken == null || eventToken.Length == 0 || key == null || value == null || key.Length == 0 || value.Length == 0)
				return;

			AdjustEvent adjustEvent = new AdjustEvent (eventToken);
			adjustEvent.addPartnerParameter(key,value);
			Adjust.trackEvent (adjustEvent);
		}

		public void trackPartnerEvent(string eventToken,Dictionary<string,string> param){
			if(eventToken == null || eventToken.Length == 0 || param == null || param.Count == 0)
				return;

			AdjustEvent adjustEvent = new AdjustEvent (eventToken);
			// Every dictionary entry becomes one partner parameter, and all of them go out
			// together in a single event.
			foreach(string key in param.Keys){
				adjustEvent.addPartnerParameter(key,param[key]);
			}
			Adjust.trackEvent (adjustEvent);
		}

		public void trackCallbackEvent(string eventToken, string key, string value){
			if(eventToken == null || eventToken.Length == 0 || key == null || value == null || key.Length == 0 || value.Length == 0)
				return;

			AdjustEvent adjustEvent = new AdjustEvent (eventToken);
			adjustEvent.addCallbackParameter(key,value);
			Adjust.trackEvent (adjustEvent);
		}

		public void trackCallbackEvent(string eventToken,Dictionary<string,string> param){
			if(eventToken == null || eventToken.Length == 0 || param == null || param.Count == 0)
				return;

			AdjustEvent adjustEvent = new AdjustEvent (eventToken);
			foreach(string key in param.Keys){
				adjustEvent.addCallbackParameter(key,param[key]);
			}
			Adjust.trackEvent (adjustEvent);
		}

		public void trackEvent(string eventToken){
			if(eventToken == null || eventToken.Length == 0)
				return;

			AdjustEvent adjustEvent = new AdjustEvent (eventToken);
			Adjust.trackEvent (adjustEvent);
		}

		public void trackEvent (TrackingEventType eventToken)
		{
			// Enum values with no mapped token, and calls made before start, are ignored rather
			// than throwing.
			if(eventTokenDic != null && eventTokenDic.ContainsKey(eventToken)){
				trackEvent(eventTokenDic[eventToken]);
			}
		}

		public void trackStageClearEvent(int MainNo, int SubNo, int level)
		{
		}

		public void trackRevenueEvent (string PayKey)
		{
			// The billing token comes from JpManager, and price and currency come from
			// ClientDataManager. An empty token or a zero price is then dropped by the overload's
			// checks.
			trackRevenueEvent (SingleInstance<JpManager>.Instance.getBillingToken(PayKey), SingleInstance<ClientDataManager>.Instance.getPaymentPrice(PayKey), SingleInstance<ClientDataManager>.Instance.getPaymentCurrency(PayKey));
		}
	}
}
