namespace Selberix
{
	/// <summary>
	/// A sign-in service (Google Play Games, Google sign-in) as PLServiceManager.GamePlatformInstance.
	/// </summary>
	public interface PLLoginPlatform
	{
		bool IsLoggedIn { get; }
		void init(bool debugEnable = true);
		void signIn(System.Action _OnSignInCompleted, System.Action _OnSignInFailed);
		void signOut(System.Action callback = null);
		void LoginToken(System.Action<string> Callback);
	}
}
