/*
 * Sends game API calls, file downloads and image downloads one at a time through a single queue of
 * WWWEx requests. requestApi builds a request, adds the session parameters and appends it; only
 * the head of the list is started. waitForWWW polls that request each frame, reports progress to
 * the intro screen, and either retries it on error or passes it to the handler for its type. The
 * handler's result decides whether the head leaves the queue before the next one starts. API
 * replies are JSON whose rs code selects success, a silent resend or a message popup.
 */
using System.Threading;
using System.IO;
using SimpleJSON;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class NetworkManager : SingleInstance<NetworkManager>
{
    public Intro_Animation IntroScript;


    /// <summary>
    /// Set in StartApi when a request is sent and cleared when it finishes or before a retry. While
    /// the reconnect popup is up it stays false, but the failed entry stays queued, so the Count ==
    /// 1 test in requestApi keeps new requests waiting behind it.
    /// </summary>
    bool _IsApiRunning;
    /// <summary>
    /// 네트워킹 진행 유/무
    /// </summary>
    bool IsApiRunning
    {
        set { _IsApiRunning = value; }
        get { return _IsApiRunning; }
    }


    /// <summary>
    /// 네트워킹 불가
    /// </summary>
    bool IsPreventNetworking;

    /// <summary>
    /// 기본 URL 주소 테스트 서버 / 운영 서버
    /// </summary>
    string[] basicUrlArray = new string[2];

    /// <summary>
    /// WWW 리스트
    /// </summary>
    List<WWWEx> WWWList = new List<WWWEx>();

    /// <summary>
    /// WWW 주소
    /// </summary>
    public string basicUrl
    {
        // ServerType NONE falls back to slot 0; any other value is cast straight to an index, so
        // it must be 0 or 1 for this two-slot array.
        get
        {
            if ( SingleInstance<GameManager>.Instance.ServerType == GameManager.ENUM_SERVER_TYPE.NONE )
                return basicUrlArray[0];
            return basicUrlArray[(int)SingleInstance<GameManager>.Instance.ServerType];
        }
    }

    /// <summary>
    /// Picks the base route from GameManager's develop type; a type not listed here leaves both URL
    /// slots null until ChangeRoute is called.
    /// </summary>
    public NetworkManager()
    {
        GameManager.ENUM_GAME_DEVELOP_TYPE serverType = SingleInstance<GameManager>.Instance.DevelopType;
        switch ( serverType )
        {
            case GameManager.ENUM_GAME_DEVELOP_TYPE.ALPHA_TEST: ChangeRoute( "http://dev.server.example:20180/Alpha" ); break;
            case GameManager.ENUM_GAME_DEVELOP_TYPE.REALASE_TEST: ChangeRoute( "https://api.beta.server.example" ); break;
            case GameManager.ENUM_GAME_DEVELOP_TYPE.RELEASE: ChangeRoute( "https://api.server.example" ); break;
        }
    }

    /// <summary>
    /// URL 변경 해당 루트로
    /// </summary>
    /// <param name="route"></param>
    public void ChangeRoute( string route )
    {
        // Writes route plus /api/ into every slot, so for a route R, basicUrl becomes R/api/
        // whatever the server type.
        for ( int i = 0; i < basicUrlArray.Length; i++ )
        {
            basicUrlArray[i] = route + "/api/";
        }
    }

    /// <summary>
    /// Resources 파일 다운 로드 *.zip, 스프레드시드 xml, 터치 이펙트, 이미지 등
    /// </summary>
    public void requestResources( string strApi, Dictionary<string, string> datas, System.Action<JSONNode> callback, Popup_Loading.LoadingType loadingType )
    {
        // strApi is the full file URL; waitForWWW retries it on error, and responseResource unzips
        // it.
        requestApi( strApi, datas, callback, loadingType, WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD, true );
    }


    /// <summary>
    /// 이미지를 다운로드 받을 경우
    /// </summary>
    public void requestImage( string strApi, System.Action<JSONNode> callback, string ImagePath )
    {
        // The result is null when networking is blocked. ImagePath names the folder under
        // ExternalAssetPath where responseImage saves the file.
        WWWEx scripts = requestApi( strApi, null, callback, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.IMAGE, true );
        if ( scripts != null )
            scripts.ImagePath = ImagePath;
    }

    /// <summary>
    /// 게임 프로세스 처리를 위한 URL 요청 (파라미터타입, URL, callback, 업데이트 유/ 무)
    /// </summary>
    public void requestGameApi( string strApi, Dictionary<string, string> datas, System.Action<JSONNode> callback, bool IsUpdateAlarm, Popup_Loading.LoadingType loadingType = Popup_Loading.LoadingType.Basic )
    {
        // IsUpdateAlarm chooses which update popup check runs after an rs 0 reply.
        requestApi( strApi, datas, callback, loadingType, WWWEx.ENUM_PROGRESS_TYPE.API, IsUpdateAlarm );
    }

    /// <summary>
    /// WWW를 처리할 경우 요청
    /// </summary>
    public WWWEx requestApi( string strApi, Dictionary<string, string> datas, System.Action<JSONNode> callback, Popup_Loading.LoadingType loadingType = Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE ProgressType = WWWEx.ENUM_PROGRESS_TYPE.API, bool IsUpdateAlarm = true )
    {
        // Returns null without queuing or calling back when the cheat flag is set, or after an rs
        // -3 reply set IsPreventNetworking; nothing in this class clears that flag.
        if ( EncryptManager.IsCheatStatus || IsPreventNetworking )
            return null;

        WWWEx wwwEx = new WWWEx();
        wwwEx.ProgressType = ProgressType;
        wwwEx.ResponseCallback = callback;
        // 이미지의 경우는 어두워지고, 이전 컨텐츠가 보여질 수 있으므로 막음
        wwwEx.WWWLoading = ( loadingType == Popup_Loading.LoadingType.Background ) ? false : true;

        // Every loading type except Background shows the loading popup, always switched to the
        // Basic look; NetworkResponseWork or responseImage hides it later.
        if ( wwwEx.WWWLoading )
            PopupInstance<Popup_Loading>.Show().loadingType = Popup_Loading.LoadingType.Basic;

        // The caller's dictionary is filled in place. Dictionary.Add throws if it already holds
        // un, token, lang, version, store or os, so callers must not pass those keys.
        if ( datas == null ) datas = new Dictionary<string, string>();

        datas.Add( "un", MonoSingleInstance<AccountManager>.Instance.UserNo.ToString() );
        datas.Add( "token", MonoSingleInstance<AccountManager>.Instance.UserToken );
        datas.Add( "lang", SingleInstance<GameManager>.Instance.GameLanguage );
        datas.Add( "version", SingleInstance<GameManager>.Instance.GameVersion );
        datas.Add( "store", ( (int)SingleInstance<GameManager>.Instance.GameStore ).ToString() );
        datas.Add( "os", "A" );

        // Passed by ref, so the scenario and tutorial managers may add to or replace the
        // dictionary before it is sent.
        MonoSingleInstance<ScenarioManager>.Instance.CheckNetworkScenarioData( strApi, ref datas );
        SingleInstance<TutorialManager>.Instance.CheckNetworkTutorialData( strApi, ref datas );

        string apiType = string.Empty;
        StringBuilder sb = CommonNew.StrBuilder;
        // resource zip파일 다운로드의 경우 개별 URL로 접속
        if ( ProgressType == WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD || ProgressType == WWWEx.ENUM_PROGRESS_TYPE.IMAGE )
        {
            // Downloads and images use strApi as the whole URL and send no form data, so the
            // session fields are dropped. API calls prefix basicUrl instead: R/api/ plus
            // shop/list.php gives R/api/shop/list.php, with apiType always empty.
            sb.AppendFormat( "{0}", strApi );
            wwwEx.setWWWInfo( sb.ToString(), null, IsUpdateAlarm );
        }
        else
        {
            sb.AppendFormat( "{0}{1}{2}", basicUrl, apiType, strApi );
            wwwEx.setWWWInfo( sb.ToString(), datas, IsUpdateAlarm );
        }

        if ( IntroScript != null )
            IntroScript.setProgress( ProgressType, 0.0f );

        // Starts at once only when idle and this is the sole entry; otherwise it waits until
        // waitForWWW finishes the head and starts the next one.
        WWWList.Add( wwwEx );
        if ( !IsApiRunning && WWWList.Count == 1 )
            StartApi( WWWList[0], false );

        return wwwEx;
    }

    /// <summary>
    /// 게임 종료
    /// </summary>
    void EndGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// 통신 시작
    /// </summary>
    void StartApi( WWWEx wwwEx, bool IsRetry )
    {
        // When offline or out of attempts, the request is not sent and a popup is shown. Reconnect
        // resets the attempt count and retries after half a second, and Quit closes the
        // application. Until one is chosen, this entry blocks the queue.
        if ( Application.internetReachability == NetworkReachability.NotReachable || wwwEx.IsMaxTryCount )
        {
            System.Action posAction = () =>
            {
                if ( wwwEx.IsMaxTryCount )
                    wwwEx.ResetTryCount();

                retryApi( wwwEx, true );
            };

            System.Action negAction = () =>
            {
                EndGame();
            };
            PopupInstance<Popup_Message>.Show().setPopupConfirm( SingleInstance<StringManager>.Instance.getBuildString( "MessageNotConnect" ), posAction, negAction, SingleInstance<StringManager>.Instance.getBuildString( "Reconnect" ), SingleInstance<StringManager>.Instance.getBuildString( "Quit" ) );
        }
        else
        {
            IsApiRunning = true;

            // The coroutine handler is picked by request type: API replies go to responseApi,
            // downloads to responseResource and images to responseImage.
            wwwEx.StartApi( IsRetry );
            switch ( wwwEx.ProgressType )
            {
                case WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD: StaticCoroutine.Instance.startStaticCoroutine( waitForWWW( wwwEx, responseResource, wwwEx.ProgressType ) ); break;
                case WWWEx.ENUM_PROGRESS_TYPE.IMAGE: StaticCoroutine.Instance.startStaticCoroutine( waitForWWW( wwwEx, responseImage, wwwEx.ProgressType ) ); break;
                case WWWEx.ENUM_PROGRESS_TYPE.API: StaticCoroutine.Instance.startStaticCoroutine( waitForWWW( wwwEx, responseApi, wwwEx.ProgressType ) ); break;
            }
        }
    }

    /// <summary>
    /// 서버 결과
    /// </summary>
    bool responseApi( WWWEx wwwEx )
    {
        // Empty text and text that JSON.Parse rejects both become a null node, which
        // NetworkResponseWork turns into the generic data error popup.
        bool aSuccess = true;
        string t_ResultString = wwwEx.WWWInfo.text;
        Debug.Log( "www.text = " + t_ResultString );
        JSONNode data = null;
        if ( !string.IsNullOrEmpty( t_ResultString ) )
        {
            try
            {
                data = JSON.Parse( t_ResultString );
            }
            catch ( System.Exception )
            {
                data = null;
            }
        }

        aSuccess = NetworkResponseWork( data, wwwEx );
        return aSuccess;
    }

    /// <summary>
    /// 응답 처리
    /// </summary>
    /// <param name="data"></param>
    /// <param name="wwwEx"></param>
    /// <returns></returns>
    bool NetworkResponseWork( JSONNode data, WWWEx wwwEx )
    {
        // Returns whether the request may leave the queue. Only rs 1000 or 1001 returns false; the
        // request then stays at the head, and waitForWWW sends it again straight away. The
        // caller's callback runs only for rs 0.
        bool isSuccess = false;
        bool isApiSuccess = true;
        if ( data != null )
        {
            isSuccess = true;
            // Any reply carrying ti updates the server clock, whatever its rs code.
            if ( data["ti"] != null ) SingleInstance<GameManager>.Instance.ServerTime = data["ti"].AsDouble;

            // A reply without rs counts as -2 and shows the data error message.
            int resultType = -2;
            if ( data["rs"] != null )
                resultType = data["rs"].AsInt;

            // The loading popup stays up for 1000 and 1001 because the request is resent; every
            // other code hides it here.
            if ( resultType != 1000 && resultType != 1001 && wwwEx.WWWLoading )
                PopupInstance<Popup_Loading>.Hide();

            // 서버에서 연결해 지라고 하는 코드
            if ( resultType == 0 )
            {
                // Rewards in the reply are applied before the caller's callback runs, followed by
                // the update popup check chosen by IsUpdateAlarm.
                MonoSingleInstance<AccountManager>.Instance.rewardJson( data );
                CheckDelegateList( wwwEx, data );

                if ( wwwEx.IsUpdateAlarm == true )
                    UpdatePopup.updatePopupAlarm();
                else
                    UpdatePopup.UpdateStatusPopupAlarm();
            }
            // 서버 파일 최신 갱신 코드(일단 넘긴다)
            else if ( resultType == 1000 || resultType == 1001 )
            {
                isApiSuccess = false;
            }
            else
            {
                Popup_Message message = PopupInstance<Popup_Message>.Show();
                string msg = null;
                string negMessage = null;
                string posMessage = null;
                System.Action exit = null;
                System.Action neg = null;

                switch ( resultType )
                {
                    // Each case fills msg and may set exit, the single or positive button action,
                    // and neg, the negative action; -100 shows the server's own comment and quits
                    // on close.
                    case -100: msg = data["server_check_comment"].Value; exit = EndGame; break;
                    case -1000: msg = SingleInstance<StringManager>.Instance.getBuildString( "MessageServerEnd" ); break;
                    case -98: msg = data["content_block_message"].Value; break;
                    case -5:
                        msg = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString( "MessageUserDropError2" ), data["drop_date"].Value ).ToString();
                        {
                            // Captured into the closure: the positive button sends
                            // user_drop_cancel for this user and shows a notice on reply, while
                            // the negative button logs out.
                            int BlockUserNo = data["drop_user_no"].AsInt;
                            exit = () =>
                            {
                                Dictionary<string, string> param = new Dictionary<string, string>();
                                param.Add( "drop_user_no", BlockUserNo.ToString() );
                                SingleInstance<NetworkManager>.Instance.requestApi( "game_user/user_drop_cancel.php", param, ( obj ) =>
                                {
                                    PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString( "MessageUserDropCancel" ), null );
                                });
                            };
                        }
                        neg = () => { responseLogOut(); };
                        break;
                    case -4:
                        msg = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString( "MessageUserBlockError" ), data["block_date"].Value ).ToString();
                        // On the root scene, the block message gets two buttons. The log out
                        // button opens a second confirm that logs out either way, and the confirm
                        // button logs out without the token flag. On any other scene, neg stays
                        // null and a plain message with no exit action is shown.
                        if ( Scene.FocusSceneName.CompareTo( Scene.RootName ) == 0 )
                        {
                            neg = () => { responseLogOutNotTokenDelete(); };
                            exit = () =>
                            {
                                PopupInstance<Popup_Message>.Show().setPopupConfirm(
                                    SingleInstance<StringManager>.Instance.getString( SingleInstance<StringManager>.Instance.getString( "SystemBanMessage" ) ),
                                     () => { responseLogOut(); },
                                     () => { responseLogOutNotTokenDelete(); } );
                            };
                            posMessage = SingleInstance<StringManager>.Instance.getString( "SettingInfoLogOut" );
                            negMessage = SingleInstance<StringManager>.Instance.getString( "Confirm" );

                        }
                        break;
                    case -3:
                        msg = SingleInstance<StringManager>.Instance.getString( "MessageUserTokenError" );
                        exit = responseLogOut;
                        // Makes every later requestApi call on this manager return null.
                        IsPreventNetworking = true;
                        break;
                    case -2: msg = SingleInstance<StringManager>.Instance.getBuildString( "MessageDataError" ); break;
                    case -1: msg = SingleInstance<StringManager>.Instance.getBuildString( "MessageDataError" ); break;
                    case 1: msg = SingleInstance<StringManager>.Instance.getString( "MessageGoldLeak" ); break;
                    case 2: msg = SingleInstance<StringManager>.Instance.getString( "MessageCashLeak" ); break;
                    case 3: msg = SingleInstance<StringManager>.Instance.getString( "MessageMedalLeak" ); break;
                    case 4: msg = SingleInstance<StringManager>.Instance.getString( "MessageStaminaLeak" ); break;
                    case 5: msg = SingleInstance<StringManager>.Instance.getString( "MessageItemLeak" ); break;
                    case 6: msg = SingleInstance<StringManager>.Instance.getString( "MessageBagFull" ); break;
                    case 7: msg = SingleInstance<StringManager>.Instance.getString( "MessageCreatureFull" ); break;
                    default: msg = SingleInstance<StringManager>.Instance.getBuildString( "MessageDataError" ); break;
                }

                // Without a negative action, the popup has one button and exit runs when it
                // closes; with one, exit and neg become the two confirm buttons.
                if ( neg == null )
                {
                    message.setMessage( msg, null );
                    message.exitCallback = exit;
                }
                else
                {
                    message.setPopupConfirm( msg, exit, neg, posMessage, negMessage );
                }
            }
        }

        // A null node here means the reply was empty or not JSON: loading is hidden and the
        // generic error is shown, and the request still leaves the queue.
        if ( !isSuccess && wwwEx.WWWLoading )
            PopupInstance<Popup_Loading>.Hide();

        if ( !isSuccess )
            PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getBuildString( "MessageDataError" ), null );

        return isApiSuccess;
    }

    /// <summary>
    /// 이미지 로드 후 처리
    /// </summary>
    bool responseImage( WWWEx wwwEx )
    {
        // The image is saved only when the download had no error. Image errors are never retried,
        // and the callback gets a null node in every case.
        if ( string.IsNullOrEmpty( wwwEx.WWWInfo.error ) )
        {
            Texture2D tex = wwwEx.WWWInfo.texture;
            // The extension is the text after the last dot: .../icons/star.png gives png and is
            // saved as star.png under ExternalAssetPath/ImagePath. Any extension other than jpg or
            // png leaves byteArray null, so nothing is written.
            string extension = wwwEx.WWWInfo.url.Substring( wwwEx.WWWInfo.url.LastIndexOf( '.' ) + 1 );
            byte[] byteArray = null;
            switch ( extension )
            {
                case "jpg": byteArray = tex.EncodeToJPG(); break;
                case "png": byteArray = tex.EncodeToPNG(); break;
            }

            if ( byteArray != null )
            {
                string fileName = wwwEx.WWWInfo.url.Substring( wwwEx.WWWInfo.url.LastIndexOf( '/' ) + 1 );
                string path = CommonNew.StrBuilder.AppendFormat( "{0}/{1}/{2}", GameManager.ExternalAssetPath, wwwEx.ImagePath, fileName ).ToString();
                File.WriteAllBytes( path, byteArray );
                SingleInstance<GameManager>.Instance.NoBackUpFlag( path );
            }
        }

        // Hides loading even for Background requests, which never showed it.
        PopupInstance<Popup_Loading>.Hide();

        CheckDelegateList( wwwEx, null );
        return true;
    }

    void CheckDelegateList( WWWEx wwwEx, JSONNode node )
    {
        if ( wwwEx.ResponseCallback != null )
            wwwEx.ResponseCallback( node );
    }

    /// <summary>
    /// Resource File 다운로드 Application.persistentDataPath를 푼다 ex)AssetBundle/kk
    /// </summary>
    bool responseResource( WWWEx wwwEx )
    {
        // Archives unzip into ExternalAssetPath/AssetBundle on a worker thread, so large files do
        // not stall frames.
        string aAssetBundleRootPath = System.IO.Path.Combine( GameManager.ExternalAssetPath, "AssetBundle" );
        // 용량 큰 UnZip은 스레드 처리
        byte[] buffer = wwwEx.WWWInfo.bytes;
        MemoryStream ms = new MemoryStream();
        ms.Write( buffer, 0, buffer.Length );

        ZipThread zip = new ZipThread( ms, aAssetBundleRootPath );
        Thread aThread = new Thread( zip.unZip );
        ms = null;

        // The polling coroutine is started before the thread; it only reads the finished flag and
        // progress each frame until the worker ends.
        StaticCoroutine.Instance.startStaticCoroutine( waitForUnZip( zip, aThread, wwwEx, responseUnzip ) );
        aThread.Start();

        // Returns true at once, so the queue moves on while unzipping continues; the caller's
        // callback runs later from responseUnzip.
        return true;
    }

    void responseUnzip( WWWEx wwwEx )
    {
        // A null download error passes a null node to the callback; otherwise a server error
        // message is shown.
        if ( wwwEx.WWWInfo.error == null )
        {
            CheckDelegateList( wwwEx, null );
        }
        else
        {
            PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString( "MessageServerError" ), null );
        }

        wwwEx = null;
    }

    #region coroutine
    delegate bool NetworkWWWDelegate( WWWEx wwwEx );
    System.Collections.IEnumerator waitForWWW( WWWEx www, NetworkWWWDelegate wwwCallback, WWWEx.ENUM_PROGRESS_TYPE DataType )
    {
        float StartTime = Time.realtimeSinceStartup;
        // Polls once per frame; API requests report 0 progress, while downloads and images report
        // the WWW progress.
        while ( !www.WWWInfo.isDone )
        {
            float Progress = 0.0f;
            yield return null;
            if ( DataType == WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD || DataType == WWWEx.ENUM_PROGRESS_TYPE.IMAGE )
                Progress = www.WWWInfo.progress;

            if ( IntroScript != null )
                IntroScript.setProgress( DataType, Progress );
        }

        bool IsReconnect = false;
        // On a transport error, API and download requests are retried after half a second and stay
        // at the head; image errors fall through to responseImage.
        if ( !string.IsNullOrEmpty( www.WWWInfo.error ) )
        {
            switch ( DataType )
            {
                case WWWEx.ENUM_PROGRESS_TYPE.API: IsReconnect = true; break;
                case WWWEx.ENUM_PROGRESS_TYPE.DOWNLOAD: IsReconnect = true; break;
                case WWWEx.ENUM_PROGRESS_TYPE.IMAGE: IsReconnect = false; break;
            }
        }

        if ( IsReconnect )
        {
            retryApi( www, true );
        }
        else
        {
            // With no handler, the request is simply dropped; after removal, the next queued
            // request starts immediately.
            bool IsRemoveScript = true;
            if ( wwwCallback != null )
                IsRemoveScript = wwwCallback( www );

            if ( IsRemoveScript )
                WWWList.Remove( www );

            IsApiRunning = false;
            if ( WWWList.Count > 0 ) StartApi( WWWList[0], false );
        }
    }

    delegate void UnZipWWWDelegate( WWWEx wwwEx );
    System.Collections.IEnumerator waitForUnZip( ZipThread zip, Thread thread, WWWEx wwwEx, UnZipWWWDelegate callback )
    {
        // Reports unzip progress each frame until the worker marks itself finished; Join then
        // ensures the thread has exited before the zip is disposed.
        while ( !zip.isEnd )
        {
            if ( IntroScript != null )
                IntroScript.setProgress( WWWEx.ENUM_PROGRESS_TYPE.UNZIP, zip.Progress );

            yield return null;
        }

        thread.Join();
        zip.Dispose(); thread = null; zip = null;
        yield return null;

        IntroScript.checkResourceVersion();
        if ( callback != null ) callback( wwwEx );
    }
    #endregion

    /// <summary>
    /// Passes true to Scene.LogOut, where responseLogOutNotTokenDelete passes false.
    /// </summary>
    void responseLogOut()
    {
        Scene.LogOut( true );
    }

    void responseLogOutNotTokenDelete()
    {
        Scene.LogOut( false );
    }

    #region Retry
    void retryApi( WWWEx www, bool IsRetry = false)
    {
        StaticCoroutine.Instance.StartCoroutine( RetryRoutine( www, IsRetry ) );
    }

    /// <summary>
    /// Waits half a second, then clears the running flag and calls StartApi on the same request
    /// directly, passing IsRetry through to WWWEx.StartApi.
    /// </summary>
    System.Collections.IEnumerator RetryRoutine( WWWEx www, bool IsRetry = false )
    {
        yield return new WaitForSeconds( 0.5f );
        IsApiRunning = false;
        StartApi( www, IsRetry );
    }
    #endregion
}
