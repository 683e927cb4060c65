using UnityEngine;
using SimpleJSON;

namespace Selberix
{
	public class PLGoogleService : MonoBehaviour, PLLoginPlatform {

		private System.Action _sucCallback;

		private System.Action _failCallback;

		public bool IsLoggedIn{
			get{
				return isLoggedIn;
			}
		}

		private string _gameObjectName;

		private AndroidJavaClass bridgeClass;

		private bool isLoggedIn{get;set;}

		private string _id = string.Empty;

		public string ID{
			get{
				return _id;
			}
		}

		private string _name = string.Empty;

		public string UserName{
			get{
				return _name;
			}
		}

		private string _photoUrl = string.Empty;

		public string PhotoUrl{
			get{
				return _photoUrl;
			}
		}

		private string _email = string.Empty;

		public string Email{
			get{
				return _email;
			}
		}

		private string _token = string.Empty;

		public string IdToken{
			get{
				return _token;
			}
		}

		public void init(bool debugEnable = true){

		}

		void Start(){
			DontDestroyOnLoad(this.gameObject);
			_gameObjectName = this.gameObject.name;
			createBridge();
		}

		private void createBridge(){
			#if UNITY_EDITOR
			#elif UNITY_ANDROID
			bridgeClass = new AndroidJavaClass ("com.selberix.googlesignin.Bridge");
			#endif
		}

		public void signIn(System.Action sucCallback, System.Action failCallback){
			if (isLoggedIn) {
				if(sucCallback != null)
					sucCallback();
				return;
			}
			_sucCallback = sucCallback;
			_failCallback = failCallback;
			#if UNITY_EDITOR
			#elif UNITY_ANDROID
			if(bridgeClass == null){
				createBridge();
			}
			bridgeClass.CallStatic("startActivity", new object[]{this._gameObjectName, "onSignInResult"});
			#endif
			
		}

		public void signOut(System.Action callback){
			if(!isLoggedIn)	return;
			_sucCallback = callback;
			#if UNITY_EDITOR
			#elif UNITY_ANDROID
			if(bridgeClass == null) {
				createBridge();
			}
			bridgeClass.CallStatic("signOut", new object[]{this._gameObjectName, "onSignOutResult"});
			#endif
		}

		//call from android
		public void onSignOutResult(string result){
			if(result.CompareTo("1") == 0){
				isLoggedIn = false;
				_id = string.Empty;
				_name = string.Empty;
				_token = string.Empty;
				_email = string.Empty;
				_photoUrl = string.Empty;
				if(_sucCallback != null)
					_sucCallback();
			}
			_sucCallback = null;
		}

		//call from android
		public void onSignInResult(string result){
			if(result.CompareTo(string.Empty) == 0){
				if(_failCallback != null)
					_failCallback();
			}else{
				isLoggedIn = true;
				JSONNode json = JSON.Parse(result);
				if(json["id"] != null){
					_id = json["id"].Value;
				}
				
				if(json["name"] != null){
					_name = json["name"].Value;
				}
				
				if(json["token"] != null){
					_token = json["token"].Value;
				}
				
				if(json["email"] != null){
					_email = json["email"].Value;
				}
				
				if(json["photoUrl"] != null){
					_photoUrl = json["photoUrl"].Value;
				}
				
				if(_sucCallback != null)
					_sucCallback();
			}

			_sucCallback = null;
			_failCallback = null;
		}
		public void LoginToken(System.Action<string> Callback)
		{
			if(Callback != null) Callback(ID);
		}
	}
}
