/*
 * Declares a login platform: one-time init, sign-in with success and failure callbacks, sign-out,
 * a logged-in flag and a callback-delivered login token.
 */
namespace Selberix
{
	public interface PLLoginPlatform
	{
		bool IsLoggedIn { get; }
		void init(bool debugEnable = true);
		void signIn(System.Action _OnSignInCompleted, System.Action _OnSignInFailed);
		void signOut(System.Action callback = null);
		void LoginToken(System.Action<string> Callback);
	}
}
