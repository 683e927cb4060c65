using UnityEngine;
using SimpleJSON;
using System;

public class LobiResult
{
	private bool _tryPost;
	
	private bool _twitterShare;

	private bool _facebookShare;

	private bool _youtubeShare;

	private bool _nicovideoShare;

	public LobiResult (bool post, bool twitter, bool facebook, bool youtube, bool nicovideo)
	{
		_tryPost = post;
		_twitterShare = twitter;
		_facebookShare = facebook;
		_youtubeShare = youtube;
		_nicovideoShare = nicovideo;
	}

	public bool TryPost {
		get {
			return _tryPost;
		}
	}

	public bool TwitterShare {
		get {
			return _twitterShare;
		}
	}

	public bool FacebookShare{
		get{
			return _facebookShare;
		}
	}

	public bool YoutubeShare{
		get{
			return _youtubeShare;
		}
	}

	public bool NicovideoShare{
		get{
			return _nicovideoShare;
		}
	}
}

public class PLLobi : MonoBehaviour {

	private bool _isRecEnable;

	public bool isRecEnable {
		get {
			return _isRecEnable;
		}
		set {
			_isRecEnable = false;
		}
	}

	public bool IsRecoding {get;set;}

	private string gameobjectName = string.Empty;

	void Awake(){
		gameobjectName = this.name;
	}

	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}

	private System.Action<LobiResult> dismissingPostVideoViewCallback;

	private void DismissingPostVideoViewCallback (string message)
	{
		JSONNode node = JSON.Parse(message);
		int p = int.Parse((string)node["try_post"]);
		int t = int.Parse((string)node["twitter_share"]);
		int f = int.Parse((string)node["facebook_share"]);
		int y = int.Parse((string)node["youtube_share"]);
		int n = int.Parse((string)node["nicovideo_share"]);

		LobiResult result = new LobiResult(p==1, t==1, f==1, y==1, n==1);
		if (dismissingPostVideoViewCallback != null) {
			dismissingPostVideoViewCallback(result);
			dismissingPostVideoViewCallback = null;
		}


	}

	public bool IsSignedIn {
		get {
			return false;
		}
	}

	public bool HasExId {
		get {
			return false;
		}
	}
	private System.Action<string> accountCallback;
	
	private void SignUpCallback (string message)
	{
		if (accountCallback != null) {
			accountCallback (message);
			accountCallback = null;
		}
	}

	public void UpdateUserName (string userName, System.Action<string> callback)
	{
		accountCallback = callback;
	}

	public void UpdateExId (string encryptedExternalId, string encryptIv, System.Action<string> callback)
	{
		accountCallback = callback;
	}

	public void SignUp (string userName, string encryptedExternalId, string encryptIv, System.Action<string> callback)
	{
		accountCallback = callback;
	}

	public void StartRecoding(){
		if(!isRecEnable)return;
		IsRecoding = true;
	}

	public void StopRecoding(){
		IsRecoding = false;
	}

	public void PresentLobiPost (string title, string postDescription, long postScore, string postCategory, System.Action<LobiResult> resultCallback)
	{
		dismissingPostVideoViewCallback = resultCallback;
	}

	public void PresentLobiPost (string title, string postDescription, long postScore, string postCategory, string postMetadata, System.Action<LobiResult> resultCallback)
	{
		dismissingPostVideoViewCallback = resultCallback;
	}

	public void PresentLobiPlay ()
	{

		
	}

	public void PresentLobiPlay (string videoId)
	{
		
	}
	public void PresentLobiPlay (string userExid, string category, bool letsplay, string metaJson)
	{
		
	}

	public void OpenOfficialCommunity ()
	{
		string communityLink = SingleInstance<ClientDataManager>.Instance.getFlexibleClientData ("Community_Link");
		PLServiceManager.WebView.OpenWebView (communityLink, null, PLWebViewPlugin.PLWebViewType.NO_TITLE_BAR);
	}

	private void OpenOfficialCommunity_android ()
	{
		#if UNITY_EDITOR
		string communityLink = SingleInstance<ClientDataManager>.Instance.getFlexibleClientData ("Community_Link");
		PLServiceManager.WebView.OpenWebView (communityLink, null);
		#elif UNITY_ANDROID
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
		using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
			// Lobiアプリがインストールされているかを確認する
			using (AndroidJavaObject packageManager = obj_Activity.Call<AndroidJavaObject> ("getPackageManager")) {
				AndroidJavaObject intent = null;
				try {
					intent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.kayac.nakamap");
				} catch (Exception) {
				}
				if (intent == null) {
					// アプリがインストールされていない場合はブラウザで代替ページを開く
					Application.OpenURL ("https://web.lobi.co/special/community-lp/fantasysquad?backScheme=fantasysquad");
				} else {
					// アプリがインストールされている場合はLobiアプリで開く
					intent.Dispose ();
					// コミュニティページを開く
					using (AndroidJavaObject lobiIntent = new AndroidJavaObject("android.content.Intent")) {
						using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri")) {
							lobiIntent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
							// 任意の文字列を入れておくと、ユーザーがログインした後に指定した文字列で戻ってくることができます
							lobiIntent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "lobi://game_community?gameId=fantasysquad&backScheme=fantasysquad://open"));
							// コミュニティページを開く
							obj_Activity.Call("startActivity", lobiIntent);
						}
					}
				}
			}
		}
		}
		#endif
	}
}
