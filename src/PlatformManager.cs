/*
 * Forwards login, purchase and user key calls to the Android or iOS manager chosen by
 * Application.platform. It also handles resume: a pause at least as long as GameManager's wait
 * limit logs the user out. A platform event still flagged a few frames after resume runs its
 * failure callback and removes the prevent popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class PlatformManager : MonoSingleInstance<PlatformManager>, CommonPlatform
{
    /// <summary>
    /// 플랫폼 호출시 이 값으로 비교해 Login 리소스 체크를 한다.
    /// </summary>
    CommonPlatform platform
    {
        // Any other runtime, the editor included, yields null, so the forwarding members must only
        // run on Android or iPhone.
        get
        {
            CommonPlatform scripts = null;
            switch ( Application.platform )
            {
                case RuntimePlatform.Android: scripts = AndroidManager.Instance; break;
                case RuntimePlatform.IPhonePlayer: scripts = iOSManager.Instance; break;
            }

            return scripts;
        }
    }

    /// <summary>
    /// 유저 구분용 키
    /// </summary>
    public string UserKey
    {
        get { return platform.UserKey; }
    }

    void Start()
    {
        CommonPlatform platform = this.platform;
    }

    /// <summary>
    /// 로그인 호출
    /// </summary>
    public void Login( Action callback )
    {
        platform.Login( callback );
    }

    /// <summary>
    /// 구매시 호출
    /// </summary>
    public void Purchase( string Id, Action<bool> callback )
    {
        platform.Purchase( Id, callback );
    }

    // 일시 정지 처리 = 곧 종료라는 의미이미 리줌 체크로 사용한다
    void OnApplicationPause( bool IsPause )
    {
        if ( IsPause )
        {
            PauseTime = Time.realtimeSinceStartup;
        }
        else
        {
            StartCoroutine( PlatformRoutine() );
            // For example, pausing at 100 s and resuming at 800 s gives 700 s, which logs out when
            // CheckWaitMaxTime is 600 or less.
            if ( Scene.FocusScene != null && SingleInstance<GameManager>.Instance.CheckWaitMaxTime <= Time.realtimeSinceStartup - PauseTime )
                Scene.LogOut( false );
        }
    }

    float PauseTime;

    bool IsPlatformEvent;
    Action PlatformFailCallback;
    /// <summary>
    /// Passing true shows the prevent popup and stores the failure callback; passing false hides
    /// the popup and resets the callback to null.
    /// </summary>
    public void PlatformEvent( bool data, Action callback = null )
    {
        IsPlatformEvent = data;
        PlatformFailCallback = callback;

        if ( IsPlatformEvent )
            PopupInstance<Popup_Prevent>.Show();
        else
        {
            if ( PopupInstance<Popup_Prevent>.IsActive )
                PopupInstance<Popup_Prevent>.Hide();
        }
    }

    IEnumerator PlatformRoutine()
    {
        // Three frames give a completion that arrives on resume time to clear the flag before it
        // is treated as failed.
        yield return null; yield return null; yield return null;

        if ( IsPlatformEvent == true )
        {
            if ( PlatformFailCallback != null )
                PlatformFailCallback();

            PlatformEvent( false );
        }
    }
}
