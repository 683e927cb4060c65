using UnityEngine;
using GooglePlayGames;

namespace Selberix
{
	public class PLGamePlatform : MonoBehaviour, PLLoginPlatform {

		private System.Action OnSignInCompleted;
		private System.Action OnSignInFailed;

		public bool iOSFailLogin;

		public bool openGameCenter;
		
		public void init(bool debugEnable = true){
			#if UNITY_ANDROID
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.AddOauthScope("profile")
				.Build();
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.DebugLogEnabled = debugEnable;
			PlayGamesPlatform.Activate();
			#endif
		}

		public void signIn(System.Action _OnSignInCompleted, System.Action _OnSignInFailed){
			OnSignInCompleted = _OnSignInCompleted;
			OnSignInFailed = _OnSignInFailed;

			Social.localUser.Authenticate((bool suc) =>{
				if(suc){
					if(_OnSignInCompleted != null)
						_OnSignInCompleted();
				}else{
					if(_OnSignInFailed != null)
						_OnSignInFailed();
				}
			});
		}

		public PlayGamesLocalUser user {
			get{
				return (PlayGamesLocalUser)Social.localUser;
			}
		}

		public bool IsLoggedIn {
			get{
				return ((PlayGamesLocalUser)Social.localUser).authenticated;
			}
		}

		public void signOut (System.Action callback = null){
			#if UNITY_ANDROID
			PlayGamesPlatform.Instance.SignOut();
			#endif
			if(callback != null) callback();
		}

		public void LoginToken(System.Action<string> Callback)
		{
			bool IsResult = false;
			string Token  = null;
			#if UNITY_ANDROID
			PlayGamesPlatform.Instance.GetServerAuthCode((arg1, arg2) => {
				if (arg1 != GooglePlayGames.BasicApi.CommonStatusCodes.Success && arg1 != GooglePlayGames.BasicApi.CommonStatusCodes.SuccessCached)
				{
				}
				else
				{
					IsResult = true;
					Token = arg2;
				}
				
				if(IsResult == true)
				{
					if(Callback != null) Callback(Token);
				}
				else
				{
					signOut(null);
					if(Callback != null) Callback(null);
				}
				
			});
			#endif
		}
	}
}
