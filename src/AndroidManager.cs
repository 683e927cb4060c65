/*
 * Connects the game to the Android activity through Unity's Java bridge. Each public request
 * stores its callback, then calls a method on the current Unity activity. The matching result
 * method here later receives a string status and fires that stored callback. Update also turns the
 * Android back key into closing a popup, scene back handling or a quit prompt.
 */
using System;
using UnityEngine;

public class AndroidManager : MonoSingleInstance<AndroidManager>, CommonPlatform
{
    /// <summary>
    /// Each callback field holds only the latest caller's delegate, so a second Login or Purchase
    /// before its result arrives replaces the first.
    /// </summary>
    Action _LoginCallback;
    Action _IabInitCallback;
    Action<bool> _PurchaseCallback;

    bool _IsLogin;

    /// <summary>
    /// 로그인 여부
    /// </summary>
    public bool IsLogin
    {
        get { return _IsLogin; }
    }

    AndroidJavaObject activity;
    int _StatusHeight;
    bool IsPressedBackKey;

    /// <summary>
    /// Caches UnityPlayer.currentActivity once; every later activity.Call depends on Awake having
    /// run first.
    /// </summary>
    void Awake()
    {
        _IsLogin = false;
        IsPressedBackKey = false;
        AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
        activity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
    }

    /// <summary>
    /// Acts on release, not press: the flag is set while Escape is held, and the handling runs on
    /// the first frame it is no longer held, so one press is handled once. An open popup closes
    /// first, then the scene gets the key, and only if both decline is the quit confirmation shown.
    /// </summary>
    void Update()
    {
        if ( Input.GetKey( KeyCode.Escape ) )
            IsPressedBackKey = true;
        else if ( IsPressedBackKey )
        {
            if ( SingleInstance<PopupManager>.Instance.ExitFocusPopup() == false )
            {
                if ( Scene.onClickBackKey() == false )
                {
                    PopupInstance<Popup_Message>.Show().setPopupConfirm( SingleInstance<StringManager>.Instance.getBuildString( "MessageGameEnd" ), GameEnd );
                }
            }
            IsPressedBackKey = false;
        }
    }


    void GameEnd()
    {
        Application.Quit();
    }

    /// <summary>
    /// 유저 고유 번호
    /// </summary>
    public string UserKey
    {
        get
        {
            // Returns an empty string, not null, when the social user is not authenticated.
            if ( Social.localUser.authenticated )
                return Social.localUser.id;    // 인증된 플레이어를 사용할 수 있습니다!

            return string.Empty;
        }
    }

    public void Login( Action callback )
    {
        _LoginCallback = callback;
        activity.Call( "GoogleLogin" );
    }

    /// <summary>
    /// Result side of Login: marks the session logged in and runs the callback stored by Login, if
    /// any.
    /// </summary>
    void LoginFinishCallBack( string userInfo )
    {
        _IsLogin = true;

        Debug.Log( "!!!!!!! LoginFinishCallBack userInfo = " + userInfo );
        if ( _LoginCallback != null )
            _LoginCallback();
    }

    public void LogOut()
    {
        // The flag is cleared locally before the activity is asked to sign out, so IsLogin reads
        // false at once.
        _IsLogin = false;
        activity.Call( "GoogleLogOut" );
    }

    public void Keyreceive( string keyCode )
    {
        Debug.Log( "Keyreceive = " + keyCode );
    }

    /// <summary>
    /// 유료 아이템 결재 시
    /// </summary>
    /// <param name="Id">상품 번호 요청해서 블록으로 처리</param>
    public void Purchase( string Id, Action<bool> callback )
    {
        _PurchaseCallback = callback;
        activity.Call( "Purchase", Id );
    }

    /// <summary>
    /// 구맘 상태
    /// </summary>
    public void ResposePurchase( string Status )
    {
        bool bSuccess = true;
        if ( Status.CompareTo( "Failed" ) == 0 ) bSuccess = true;

        SetAndroidPurchase( Status );
    }

    /// <summary>
    /// 구입전 초기화
    /// </summary>
    public void ReadyAndroidInventory( Action callback )
    {
        _IabInitCallback = callback;
        activity.Call( "initAndroidInventory" );
    }

    /// <summary>
    /// 구입전 초기화 종료 여부
    /// </summary>
    /// <param name="Status">Failed 이면 실패</param>
    public void FinishAndroidInventory( string Status )
    {
        bool bSuccess = true;
        if ( Status.CompareTo( "Failed" ) == 0 )
            bSuccess = false;

        SetAndroidPurchase( Status );
    }

    /// <summary>
    /// Only a status exactly equal to "Failed" reaches the purchase callback, with false; any other
    /// status is only logged.
    /// </summary>
    void SetAndroidPurchase( string purchase )
    {
        bool bSuccess = true;
        if ( purchase.CompareTo( "Failed" ) == 0 )
            bSuccess = false;

        if ( bSuccess == false && _PurchaseCallback != null )
            _PurchaseCallback( bSuccess );

        Debug.Log( "SetAndroidPurchase purchase = " + purchase );
    }
}
