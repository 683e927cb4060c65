/*
 * Plays background music and sound effects through AudioSource components attached to one
 * persistent GameObject that also carries the AudioListener, and stores the background, effect,
 * vibration and voice switches through ClientDataManager. Every playback path asks setListener for
 * a source, which creates that object on first need and returns either the single background
 * source or a pooled effect source routed to a mixer group. Background requests can record what
 * was played so RecoverBgSound can replay it after a temporary track, and background volume can be
 * faded by a coroutine. Muting background music lowers the volume to zero instead of stopping the
 * clip.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine;
using Spine.Unity;

public class SoundManager : SingleInstance< SoundManager >
{

    #region GameObject
    /// <summary>
    /// Static so the reference outlives a single instance; the object itself survives scene loads
    /// through DontDestroyOnLoad in setListener.
    /// </summary>
    private static GameObject       SoundObj;
    private AudioListener           Listener;

    /// <summary>
    /// Created once by setListener and reused for every track; playSoundBg compares its clip with
    /// the requested one to avoid restarting the same track.
    /// </summary>
    private AudioSource             BgSource;                       //현재 재생되는 배경음
    /// <summary>
    /// Sources are only added to this pool, never removed, in this class; an idle one is reused
    /// before a new one is created.
    /// </summary>
    private List< AudioSource >     EffectSource;                   //* 동시에  2개 이상의 이팩트가 재생될수있으니 리스트로 처리

    #region Property
    private bool  _IsBgSound;
    /// <summary>
    /// Setting this saves the value as the bool's text form and immediately reapplies background
    /// volume through isPlayBgSound, so turning it off mutes the playing track at volume 0 rather
    /// than stopping it.
    /// </summary>
    public bool IsBgSound
    {
        get { return _IsBgSound; }
        set
        {
            _IsBgSound = value;
            SingleInstance< ClientDataManager >.Instance.setGameClientData( "SoundBg", IsBgSound.ToString() );
        
            isPlayBgSound();
        }
    }

    private bool  _IsEffectSound;
    /// <summary>
    /// Only gates new effect requests; effects that are already playing keep playing when this is
    /// switched off.
    /// </summary>
    public bool IsEffectSound
    {
        get { return _IsEffectSound; }
        set
        {
            _IsEffectSound = value;
            SingleInstance< ClientDataManager >.Instance.setGameClientData( "SoundEffect", IsEffectSound.ToString() );
        }
    }

    /// <summary>
    /// Checked by Vibrate before Handheld.Vibrate is called.
    /// </summary>
    private bool _IsVibrate;
    public bool IsVibrate
    {
        get { return _IsVibrate; }
        set
        {
            _IsVibrate = value;
            SingleInstance< ClientDataManager >.Instance.setGameClientData( "SoundVibrate", IsVibrate.ToString() );
        }
    }

    private bool _IsVoice;
    public bool IsVoice
    {
        get { return _IsVoice; }
        set
        {
            _IsVoice = value;
            SingleInstance< ClientDataManager >.Instance.setGameClientData( "SoundVoice", IsVoice.ToString() );
        }
    }

    //쌓이는 사운드를 방지하기위해 복귀될경우 다시 set할예정인 bool
    private bool _IsPlayEffect;

    private string  _saveResourceBg;    //원래 배경음이 있을시 전투에 갔다오면.. 다시 복구시켜줄곡
    private string  _saveBgBundlePath, _saveBgClipName;    //어셋번들에서 불러올경우
    #endregion
    #endregion

    #region System Method
    /// <summary>
    /// Each setting defaults to true when nothing is stored, and a stored value that is not a bool
    /// string such as "True" or "False" makes bool.Parse throw. Values go through the property
    /// setters, so they are written back to ClientDataManager, and the IsBgSound setter already
    /// calls setListener, which can build the audio GameObject during construction.
    /// </summary>
    public SoundManager()
    {
        EffectSource = new List< AudioSource >();

        //배경음 사운드 초기데이터 수입
        string IsBg = SingleInstance< ClientDataManager >.Instance.getGameClientData( "SoundBg" );
        if( string.IsNullOrEmpty( IsBg ) == true )
        {
            IsBgSound   = true;
        }
        else
        {
            IsBgSound   = bool.Parse( IsBg );
        }

        //이팩트 사운드 초기데이터 수입
        string IsEffect = SingleInstance< ClientDataManager >.Instance.getGameClientData( "SoundEffect" );
        if( string.IsNullOrEmpty( IsEffect ) == true )
        {
            IsEffectSound   = true;
        }
        else
        {
            IsEffectSound   = bool.Parse( IsEffect );
        }

        //진동 초기데이터 수입
        string IsVibrateData = SingleInstance< ClientDataManager >.Instance.getGameClientData( "SoundVibrate" );
        if( string.IsNullOrEmpty( IsVibrateData ) == true )
        {
            IsVibrate   = true;
        }
        else
        {
            IsVibrate   = bool.Parse( IsVibrateData );
        }

        //보이스 초기데이터 수입
        string IsVoiceData = SingleInstance< ClientDataManager >.Instance.getGameClientData( "SoundVoice" );
        if( string.IsNullOrEmpty( IsVoiceData ) == true )
        {
            IsVoice   = true;
        }
        else
        {
            IsVoice   = bool.Parse( IsVoiceData );
        }
    }

    /// <summary>
    /// The finalizer only drops the static reference; the GameObject itself stays in the scene.
    /// </summary>
    ~SoundManager()
    {
        SoundObj = null;
    }
    #endregion

    #region Interface Method

    //필요하면 게임매니져에 사운드용 오브젝트하나 생성해서 오브젝트하나만 리슨을 들시키자!
    private AudioSource setListener( ENUM_SOUND_TYPE type, bool IsOneShot = false )
    {
        //오디오리스너 초기화(드랍컴포넌트 방지)
        if( Listener == null || !NGUITools.GetActive( Listener ) )
        {
            // Runs on the first call, or whenever Listener is missing or inactive.
            AudioListener mListener = FindObjectOfType( typeof( AudioListener ) ) as AudioListener;

            if( SoundObj == null )
            {
                // Created once with its own AudioListener and marked DontDestroyOnLoad, so sources
                // added to it keep playing across scene changes.
                SoundObj = new GameObject();
                SoundObj.name = "AudioListenerObject";
                SoundObj.AddComponent< AudioListener >();
                DontDestroyOnLoad( SoundObj );

                Listener = SoundObj.GetComponent< AudioListener >();
            }
        }

        // Returns null whenever Listener is null or disabled or SoundObj is inactive, so callers
        // receive no source in those cases.
        if( Listener != null && Listener.enabled == true && NGUITools.GetActive( SoundObj ) == true )
        {
            AudioSource mSource = null;

            // 배경음 : 전투중에는 플레이된 배경음은 저장되고 정지된다. 전투가 끝나면 다시 저장된 배경음이 플레이된다.
            if( type == ENUM_SOUND_TYPE.BACKGROUND )
            {
                // Built lazily and routed to the first mixer group matching "Bgm"; if no group
                // matches, the source plays without a mixer group.
                if( BgSource == null )
                {
                    //배경음은 하나만 있을거니까! 생성하고 가지고만 있자!
                    BgSource = SoundObj.AddComponent< AudioSource >();

                    //오디오믹서 적용 시작
                    AudioMixer   mMixer        = Resources.Load< AudioMixer >( "Sound/AudioMixer/SoundMixer" );

                    AudioMixerGroup[]    mGroup = mMixer.FindMatchingGroups( "Bgm" );

                    if( mGroup.Length > 0 )
                    {
                        BgSource.outputAudioMixerGroup = mGroup[ 0 ];
                    }
                    BgSource.pitch  = 1;
                }
                mSource = BgSource;
            }

            //이펙트 및 UI 효과음 : 동시에 여러개가 플레이되며, 전투에서 사용중에 남아있는 Effect 효과음이 있다면 배경음 다음에 지속해서 플레이된다. 그리고 전투에서 사라질때 OnDestory() 초기화된다.
            if( type == ENUM_SOUND_TYPE.EFFECT )
            {
                // A normal play takes the first idle pooled source; with three sources where the
                // first two are playing, the third is reused.
                if( IsOneShot == false )
                {
                    mSource = EffectSource.Find( target => target.isPlaying == false );
                }
                else
                {
                    // All one-shot requests share pool entry 0, since PlayOneShot can layer
                    // several clips on the same source.
                    if( EffectSource.Count > 0 )
                    {
                        mSource     = EffectSource[ 0 ];
                    }
                }

                // Reached when every pooled source is busy or the pool is empty; the new source
                // goes to the "Effect" mixer group and joins the pool for later reuse.
                if( mSource == null )
                {
                    //지정한 Source가 없을시 새로 만들어줌
                    mSource = SoundObj.AddComponent< AudioSource >();

                    //오디오믹서 적용 시작
                    AudioMixer   mMixer        = Resources.Load< AudioMixer >( "Sound/AudioMixer/SoundMixer" );
                    AudioMixerGroup[]    mGroup = mMixer.FindMatchingGroups( "Effect" );
                    if( mGroup.Length > 0 )
                    {
                        mSource.outputAudioMixerGroup = mGroup[ 0 ];
                    }

                    EffectSource.Add( mSource );
                    mSource.pitch   = 1;
                }
            }

            return mSource;
        }

        return null;
    }

    /// <summary>
    /// 이펙트 사운드 플레이
    /// </summary>
    /// <param name="clip">사운드</param>
    /// <param name="isOneShot">중첩재생</param>
    /// <param name="targetSource">원하는 소스를 지정후 사용</param>
    /// <param name="volume">사운드의 볼륨값</param>
    public void playEffect( AudioClip   clip, bool isOneShot = false, float volume = 1.0f, AudioSource targetSource = null )
    {
        if( IsEffectSound == false )
        {
            return;
        }

        // A caller-supplied source bypasses the pool; otherwise a pooled source is chosen
        // according to isOneShot.
        AudioSource mSource = targetSource;

        //넘어온게없을시 setListener로 설정
        if( mSource == null )
        {
            mSource = setListener( ENUM_SOUND_TYPE.EFFECT, isOneShot );
        }
        
        playSoundEffect( mSource, clip, volume, isOneShot: isOneShot );
    }

    public void playEffect( string bundlePath, string clipName, bool isOneShot = false, float volume = 1.0f )
    {
        if( IsEffectSound == false )
        {
            return;
        }

        // A clip missing from the bundle ends the call silently before any source is touched.
        AudioClip   mClip = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< AudioClip >( bundlePath, clipName ); 
        if( mClip == null )
        {
            return;
        }

        AudioSource mSource = setListener( ENUM_SOUND_TYPE.EFFECT, isOneShot );

        playSoundEffect( mSource, mClip, volume, isOneShot: isOneShot );
    }

    public void playEffect( AudioSource audioSource, string bundlePath, string clipName, bool isOneShot = false, float volume = 1.0f )
    {
        // A null audioSource returns before the clip is loaded.
        if( audioSource == null || IsEffectSound == false )
        {
            return;
        }

        AudioClip   mClip = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< AudioClip >( bundlePath, clipName ); 
        if( mClip == null )
        {
            return;
        }

        AudioSource mSource = setListener( ENUM_SOUND_TYPE.EFFECT, isOneShot );

        playSoundEffect( audioSource, mClip, volume, isOneShot:isOneShot );
    }

    /// <summary>
    /// 현재 사운드와 겹치면 재생하지 않고 넘어간다(CS 이펙트 사운드에 적합)
    /// </summary>
    public void playEffectOne( string bundlePath, string clipName, float volume = 1.0f )
    {
        if( IsEffectSound == false )
        {
            return;
        }

        AudioClip   mClip = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< AudioClip >( bundlePath, clipName );
        if( mClip == null )
        {
            return;
        }

        // A one-shot request returns pool entry 0, the source every one-shot effect shares, which
        // gives the duplicate check below a single source to compare against.
        AudioSource mSource = setListener( ENUM_SOUND_TYPE.EFFECT, true );
        // PlayOneShot never sets source.clip, so the clip is set here: a clip that is still
        // playing on the shared source 0 is skipped.
        if( mSource.clip == mClip && mSource.isPlaying )
        {
            return;
        }
        mSource.clip = mClip;

        //한번만 플레이 하고 사라질 효과음은 중첩을 계속허용한다.
        playSoundEffect( mSource, mClip, volume, isOneShot: true );
    }

    /// <summary>
    /// Applies 3D settings (linear rolloff out to 1000 units, 360 degree spread), turns looping off
    /// and sets the volume on every call with a non-null source, overwriting values left by an
    /// earlier caller. A one-shot layers on top of whatever the source is playing; otherwise the
    /// source's clip is replaced and restarted.
    /// </summary>
    private void playSoundEffect( AudioSource source, AudioClip clip, float volume, bool isOneShot = false )
    {
        if( source != null )
        {
            source.rolloffMode  = AudioRolloffMode.Linear;
            // Raised for each played effect and cleared by isPlayEffect.
            _IsPlayEffect = true;

            source.loop = false;

            source.maxDistance  = 1000f;
            source.spread       = 360f;

            source.volume       = volume;

            if( isOneShot == true )
            {
                source.PlayOneShot( clip );
            }
            else
            {
                source.clip = clip;
                source.Play();
            }
        }
    }

    /// <summary>
    /// Read-and-clear check: returns true once if any effect was played since the previous call,
    /// then false until another effect plays. Three effects followed by two calls give true, then
    /// false.
    /// </summary>
    public bool isPlayEffect()
    {
        if( _IsPlayEffect == true )
        {
            _IsPlayEffect = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// bgm 의 관리(배경음의 플레이 및 정지)
    /// </summary>
    public void playBackGround( string bundlePath, string clipName, bool isLoop = true, bool isSaveBg = true, bool IsPermanent = false )
    {
        //배경음 저장이 필요한지 체크
        if( isSaveBg == true )
        {
            // Recorded before the clip is loaded, so the saved track changes even if the bundle
            // lookup returns null.
            saveBgInfo( bundlePath, clipName );
        }

        // IsPermanent is passed on to AssetBundleManager with the lookup; PlayLobbyBgm sets it to
        // true.
        AudioClip   mClip = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< AudioClip >( bundlePath, clipName, true, IsPermanent );
        playSoundBg( mClip, isLoop );
    }

    public void playBackGround( AudioClip   clip, bool isLoop = true, bool isSaveBg = true, string strPath = "" )
    {
        if( isSaveBg == true )
        {
            // strPath is stored as a Resources path for RecoverBgSound; with the default empty
            // string, the resource path and the bundle fields all end up empty, leaving nothing to
            // recover.
            saveBgInfo( strPath );
        }

        playSoundBg( clip, isLoop );
    }

    /// <summary>
    /// The two saveBgInfo overloads exclude each other: storing one kind of track clears the other,
    /// so RecoverBgSound sees at most one saved track.
    /// </summary>
    public void saveBgInfo( string resourceBg )
    {
        _saveResourceBg = resourceBg;
        _saveBgBundlePath = string.Empty;
        _saveBgClipName = string.Empty;
    }

    public void saveBgInfo( string bundlePath, string clipName )
    {
        _saveBgBundlePath = bundlePath;
        _saveBgClipName = clipName;
        _saveResourceBg = string.Empty;
    }

    public void stopSoundBg()
    {
        AudioSource mSource = setListener( ENUM_SOUND_TYPE.BACKGROUND );
        if( mSource.clip != null )
        {
            mSource.Stop();
        }
    }

    private void playSoundBg( AudioClip   clip, bool isLoop = true )
    {
        // Applies the volume for the current IsBgSound switch before playback, so with background
        // sound off a new track starts at volume 0.
        isPlayBgSound();

        AudioSource mSource = setListener( ENUM_SOUND_TYPE.BACKGROUND );

        //들어온 곡이 동일하면 재생중인 것으로 예상되어 넘김
        if( mSource && mSource.clip != clip )
        {
            // ClearBackGround empties the clip, so after it the next request, even for the same
            // track, starts playback from the beginning.
            mSource.loop  = isLoop;
            mSource.clip  = clip;
            mSource.Play();
        }

        mSource = null;
        clip = null;
    }

    /// <summary>
    /// Prefers a saved Resources path over a saved bundle track. It replays with isSaveBg false so
    /// the recovery does not record itself, then clears the saved fields, so a second call does
    /// nothing until another track is saved.
    /// </summary>
    public void RecoverBgSound()
    {
         if( string.IsNullOrEmpty( _saveResourceBg ) == false )
        {
            // Loaded from Resources rather than a bundle because saveBgInfo(string) stored a
            // Resources path.
            AudioClip mClip = Resources.Load( _saveResourceBg, typeof( AudioClip ) ) as AudioClip;
            SingleInstance< SoundManager >.Instance.playBackGround( mClip, true, false, _saveResourceBg );

            _saveResourceBg = string.Empty;
        }
        else if( string.IsNullOrEmpty( _saveBgBundlePath ) == false && string.IsNullOrEmpty( _saveBgClipName ) == false )
        {
            playBackGround( _saveBgBundlePath, _saveBgClipName, true, false );

            _saveBgBundlePath = string.Empty;
            _saveBgClipName = string.Empty;
        }
    }

    /// <summary>
    /// Stops and empties the background source so playSoundBg's same-clip check no longer matches
    /// and the next track plays from the start.
    /// </summary>
    public void ClearBackGround()
    {
        AudioSource mSource = setListener( ENUM_SOUND_TYPE.BACKGROUND );
        if( mSource != null )
        {
            mSource.Stop();
            mSource.clip    = null;
            mSource = null;
        }
    }

    //1.스파인 개체 2.Effect Bundle 3.스파인이펙트 사운드 클립명
    public void playSourceClipEffect( AudioSource source, string bundlePath, string clipName, bool isOneShot = false, float volume = 1.0f )
    {
        if( IsEffectSound == false )
        {
            return;
        }

        //생성되어 있는 이팩트 사운드에서 해당이름을 검색해옴..
        AudioClip mClip = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< AudioClip >( bundlePath, clipName );
        // Plays on the given source; a missing clip, or a null source handled in playSoundEffect,
        // results in no sound.
        if( mClip != null )
        {
            playSoundEffect( source, mClip, volume, isOneShot );
        }
    }

    public void playSoundEvent( int charNo, string eventName, AudioSource source = null, bool IsOneShot = false )
    {
        // The source argument is replaced by a pooled effect source chosen by IsOneShot.
        source = setListener( ENUM_SOUND_TYPE.EFFECT, IsOneShot );

        if( eventName.Contains( "sound/" ) == true )
        {
            // Only names containing "sound/" reach this point, and the last path segment becomes
            // the clip name. "sound/attack" with charNo 12 loads clip "attack" from bundle
            // "Sound_GamePlay_Character_12", while "sound/dead" uses the shared
            // "Sound_GamePlay_Character_Common" bundle.
            string[] mPaths     = eventName.Split( '/' );
            int mLength         = mPaths.Length;
            string mSoundName   = mPaths[ mLength - 1 ];
            string mChaSoundName = string.Empty;

            switch( mSoundName )
            {
                case "damage_1":
                case "damage_2":
                case "dead":
                case "down":
                case "groogy":
                    mChaSoundName = "Sound_GamePlay_Character_Common";
                break;

                default:
                    mChaSoundName = CommonNew.StrBuilder.AppendFormat( "Sound_GamePlay_Character_{0}", charNo ).ToString();
                break;
            }

            playSourceClipEffect( source, mChaSoundName.ToString(), mSoundName, IsOneShot, 1.0f );
        }
    }
    #endregion
    #region Volume Function
    /// <summary>
    /// Sets the background source's volume to 0.8 when IsBgSound is on and to 0 when it is off; the
    /// track keeps playing at volume 0, so switching back on makes it audible again.
    /// </summary>
    public void isPlayBgSound()
    {
        AudioSource mSource = setListener( ENUM_SOUND_TYPE.BACKGROUND );
        if( mSource )
        {
            mSource.volume = 0.8f;

            if( IsBgSound == true )
            {
                mSource.volume = 0.8f;
            }
            else
            {
                mSource.volume = 0;
            }
        }
    }

    public void Vibrate()
    {
        if( IsVibrate == false )
            return;

        Handheld.Vibrate();
    }

    /// <summary>
    /// Holds the running fade so the next SetBgVolumeControl call can stop it before starting
    /// another.
    /// </summary>
    private IEnumerator bgSoundSourceRator;
    
    // 음악 볼륨 수치 조절(변경볼륨)
    public void SetBgVolumeControl(float toVolume)
    {
        // 배경음 Flag 가 true 이고, SoundSource 가 null 이 아닐때만 볼륨을 조절해준다. 
        if(IsBgSound && BgSource != null)
        {
            // 음악 볼륨 조절 코루틴의 동시 실행 방지
            StaticCoroutine.Instance.stopStaticCoroutine(bgSoundSourceRator);

            // Each fade gets a fresh iterator that starts from the current volume, so an
            // interrupted fade continues from wherever it stopped.
            bgSoundSourceRator = BgSoundSourceRator(toVolume);
            StaticCoroutine.Instance.startStaticCoroutine(bgSoundSourceRator);
        }
    }

    // 음악 볼륨 조절 코루틴(변경볼륨)
    private IEnumerator BgSoundSourceRator(float toVolume)
    {
        // Linear fade over one second from the volume at the first step; fading from 0.8 to 0.2,
        // after 0.5 s t is 0.5 and the volume is 0.5.
        float startVolume = BgSource.volume;
        float endVolume = toVolume;

        float timer = 0;
        float duration = 1.0f;

        while(true)
        {
            // 볼륨 조절 도중에 전투가 끝나는 경우에는 코루틴 끊기.
            if (BgSource == null)
                break;


            bool isFinish = false;

            timer += Time.deltaTime;
            // Clamping the timer makes the last step land exactly on t = 1 instead of overshooting
            // when a frame's deltaTime crosses the one-second mark.
            if(timer > duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;
            float toValue = Mathf.Lerp(startVolume, endVolume, t);
            BgSource.volume = toValue;

            if(isFinish == true)
            {
                // 수치보정
                BgSource.volume = endVolume;
                break;
            }

            yield return null;
        }
    }


    public void PlayLobbyBgm()
    {
        // Hours 19 to 23 and 0 to 4 select the night track and 5 to 18 the day track;
        // DateTime.Hour ranges from 0 to 23, so one branch is taken for every hour.
        DateTime mNowTime   = DateTime.Now.ToLocalTime();

        string mBgSoundPath = string.Empty;

        if((mNowTime.Hour >= 19 && mNowTime.Hour <= 24) || ( mNowTime.Hour >= 0 && mNowTime.Hour < 5))
        {
            mBgSoundPath    = "LobbyNight";
        }
        else if( ( mNowTime.Hour >= 5 && mNowTime.Hour <= 18 ) ) 
        {
            mBgSoundPath    = "WorldMapBg";
        }
        
        // Saved as the track to recover, and IsPermanent is passed to AssetBundleManager with the
        // bundle lookup.
        SingleInstance< SoundManager >.Instance.playBackGround( "Sound_Lobby", mBgSoundPath, isLoop: true, isSaveBg: true, IsPermanent: true );
    }

    #endregion
    #region EnumFuction
    /// <summary>
    /// Selects which branch of setListener runs: the single background source or the effect pool.
    /// </summary>
    private enum ENUM_SOUND_TYPE
    {
        EFFECT ,
        BACKGROUND
    }

    public static string ButtonClickPath = "Sound/Effect/effect_btn_click";

    #endregion

}
