// Stands in for Google Play Games as the device's social platform: its local user is never signed in.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public string id { get { return string.Empty; } }
		public void Authenticate(Action<bool> callback) { callback(false); }
	}

	class PlayGamesPlatform : ISocialPlatform
	{
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		public ILocalUser localUser { get { return user; } }

		// The Android build activates Play Games as the social platform at start (in PLGamePlatform.init, compiled for Android only).
		[ModuleInitializer]
		internal static void Activate() { Social.Active = new PlayGamesPlatform(); }
	}
}
