/*
 * Drives a scene camera that follows a target's local position, keeps it inside movement bounds,
 * animates orthographic zoom between preset sizes, and shakes through a separate child transform.
 * OnEnable stores the static instance and starts UpdateRutine. Each frame, UpdateRutine updates
 * the background clip offsets, tracks the target through trackPlayerAll, recomputes the horizontal
 * margins and eases curZoom toward targetZoom. LateUpdate then overwrites the camera's y and z (3D
 * mode) or its z (2D mode). setZoom sets targetZoom and can queue a timed return through
 * zoomDefaultRator. Shake, slide and delay coroutines are started and stopped by string name, so
 * those names must match the method names.
 */
using UnityEngine;
using System.Collections;

public class FollowCamera : Common_Cached
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so the Camera property returns null while no
    /// instance is enabled.
    /// </summary>
    private static FollowCamera _camera;

    public Transform        camMoverTr;         //카메라 객체

    #region cam object
    public Camera           ObjectLayerCam;     //이펙트 및 캐릭터 출력용 카메라(3d컨버팅시)
    public Camera           SkillLayerCam;      //스킬레디 캐릭터 연출용 카메라
    public Camera           BattleUICam;        //UI용 카메라

    [SerializeField]
    GameObject              BattleUI3DCam;      //UI용 카메라(3d컨버팅시)

    [SerializeField]
    GameObject              EffectObjArea;      //이펙트 투사체 용 레이어(3d컨버팅시)

    [SerializeField]
    GameObject              ThrowObjArea;       //캐릭터 투사체 용 레이어(3d컨버팅시)

    /// <summary>
    /// Assigned from SkillLayerCam in OnEnable, so SetActiveSkillCam only works after OnEnable has
    /// run.
    /// </summary>
    GameObject              SkillCamObj;        //스킬 카메라 오브젝트
    #endregion
    public Common_Action    commonAction;       //아웃게임에서 스프라이트 출력 이벤트 처리 객체 걍 하나 마련한것임

    public Camera           thisCamera;
    public Transform        ObstacleRightTransform;     //장애물 위치 오브젝트
    /// <summary>
    /// shakeAct writes shake offsets to this transform, not to the camera's own transform, and
    /// setShakeStop resets it to zero.
    /// </summary>
    public Transform        ShakeTargetTransform;           //쉐이킹 로컬포지션 강제로 이동시키는 오브젝트 << 카메라 포지션 이동시 pos가 원상태로 적용되는 문제 해결
    public AudioSource      FollowCameraAudioSource;

    private Transform        PlayGameStartRoot;
    /// <summary>
    /// Set to 1 in Awake.
    /// </summary>
    private float           marginSideRate;
    /// <summary>
    /// With xMargin at 0, any x gap between camera and target lets TrackPlayer move x.
    /// </summary>
    private float           xMargin = 0f;
    /// <summary>
    /// The lerp factor is smooth * deltaTime * 1.5. At 60 fps x uses 2.5 * 0.025 = 0.0625, so x
    /// closes about 6% of the remaining gap per frame, and y closes 7.5% with ySmooth 3.
    /// </summary>
    private float           xSmooth = 2.5f;
    private float           yMargin = 0.05f;
    private float           ySmooth = 3f;

    public Vector2          maxXAndY;                   //카메라 이동 최대치 x,y
    public Vector2          minXAndY;                   //카메라 이동 최소치 x,y
    public CreatureBasic    playerCreature;             //상태를 체크하기 위한 객체
    
    public float            fZcam = -1400;              //원근 카메라 z축 값
    /// <summary>
    /// RecoverPos eases fZcam toward this value. Awake sets it to the starting fZcam.
    /// </summary>
    public float            fZcamRecover;               //카메라 회복 값(z축)
    public float            fYCam = 200f;               //원근 카메라 y축 기준점(값이 높으면 캐릭터가 아래로 깔림)
    public float            fRotationX = 40f;           //원근 카메라 x회전값
    /// <summary>
    /// OnEnable overwrites this with the current fYCam, and RecoverPos eases fYCam back toward it.
    /// </summary>
    public float            fYCamConst = 350f;          //스테이지별 비율에 따라 결정된 고정치 - iforcepowerconfig 에 결정되어 있음
    public float            fZcamConst = -1200f;        //스테이지별 비율에 따라 결정된 z축 고정치 - iforcepowerconfig 에 결정되어 있음
    
    private Transform       player;
    /// <summary>
    /// Rebuilt on every TrackPlayer call from the followed creature's collider offset. It is zero
    /// when only a Transform is followed.
    /// </summary>
    private Vector3         playerPivotPoint = new Vector3(0, 0, 0);
    private Vector3         prevPos;

    private float           trackPlayerTimer;
    /// <summary>
    /// When false, TrackPlayer still follows y but leaves x where it is.
    /// </summary>
    private bool            isTrackableX = true;
    /// <summary>
    /// True while setFixTraceTum slides the camera toward a margin. During that time trackPlayerAll
    /// skips TrackPlayer and CheckXMargin returns false.
    /// </summary>
    private bool            isTackFixing = false;
    public  bool            isFollowMarginFree = true;      //카메라 이동영역 제한 무시 여부

    /// <summary>
    /// Recomputed every frame by UpdateCameraMoveAbleArea and truncated to int. trackPlayerAll
    /// reads the values from the previous frame, because it runs before that update.
    /// </summary>
    private int             marginLeftX;
    private int             marginRightX;

    #region zoom info
    /// <summary>
    /// UpdateRutine moves curZoom toward targetZoom and writes curZoom into the camera's
    /// orthographic size.
    /// </summary>
    public float    targetZoom;
    public float    curZoom;
    public float    normalZoom;             //기본 줌값
    /// <summary>
    /// Set in Start to the initial orthographic size. ZeroZoom returns to it.
    /// </summary>
    public float    zeroZoom;               //이벤트 대기용 줌값
    /// <summary>
    /// Multiplies the accumulated zoom timer in UpdateRutine's lerp. setZoomRator picks it per
    /// status.
    /// </summary>
    public float    zoomTimeRate = 0.5f;    //줌 속도
    /// <summary>
    /// The preset sizes below are derived from normalZoom in setNormalZoomResize.
    /// </summary>
    private float   sizeZoom;
    private float   sizeMiddleZoom;
    private float   sizeFullZoom;
    private float   sizeFullMinimiZoom;
    private float   sizeOutZoom;
    private float   sizeFullOutZoom;
    private float   sizeShortZoom;
    private float   zoomGiant;
    #endregion

    #region zoom action info

    #region zoom type enum
    public enum ZoomStatus
    {
        Zoom,
        MiddleZoom,
        FullZoom,
        FullMinimiZoom,
        OutZoom,
        FullOutZoom,
        Default,
        ShortZoom,
        ZeroZoom
    }
    #endregion

    /// <summary>
    /// The status that setDefaultZoom applies once its wait ends. It is then set back to Default.
    /// </summary>
    private ZoomStatus      recoverStatus = ZoomStatus.Default;
    #endregion

    #region shake info
    private bool            isShaking;
    private bool            isShortZoomDelay;
    private float           shakeAmount = 0.7f;
    #endregion

    #region refers to cache
    private Transform       camTransform;
    private Vector3         transLocalPos;
    private Transform       audioListener;
    #endregion

    private Vector3         saveGiantStartPos;

    /// <summary>
    /// Only when this is true does setShakeStop zero ShakeTargetTransform.
    /// </summary>
    private bool            isSaveShakePos;
    private Vector3         saveShakeStartPos;
    /// <summary>
    /// Centre of the allowed horizontal area for the current wave. The margins are this x plus or
    /// minus the computed half width.
    /// </summary>
    private Vector3         basicWavePos;
    /// <summary>
    /// Handle of the pending setDefaultZoom coroutine. It is kept so that a later zoom can cancel
    /// the earlier queued return.
    /// </summary>
    private IEnumerator     zoomDefaultRator;

    /// <summary>
    /// Read from ObstacleRightTransform's local x in AreaHalfSizeCheck.
    /// </summary>
    public float            areaHalfSize;           //스테이지별 이동가능영역 판단용 변수

    /// <summary>
    /// Set by trackPlayerAll. While true, any zoom other than Default that is not forced is dropped
    /// in setZoomRator.
    /// </summary>
    private bool            isOutMovingArea;        //스테이지별 허용된 이동영역 이탈여부 판단

    private float           increaseShakeDuration;
    /// <summary>
    /// Scales the shake offset. It is 1 when there is no ramp; increaseShakeActRator raises it from
    /// 0 to 1.
    /// </summary>
    private float           increaseShakeValue;
    /// <summary>
    /// Layer names for the main camera's culling mask in 3D mode. With this mask it renders only
    /// these layers.
    /// </summary>
    private string[]        layer = { "Ground" };

    public GameObject     ObjLayer;

    /// <summary>
    /// Returns the static enabled instance, which need not be the object this is read from.
    /// </summary>
    public FollowCamera Camera
    {
        get
        {
            return _camera;
        }
    }

    ZoomStatus      zoomStatus;
    
    /// <summary>
    /// True for 0.3 seconds after setShakeStop(true). During that time setShake ignores calls that
    /// are not forced.
    /// </summary>
    bool            isShakeDelay;


    /// <summary>
    /// Added to the half width in UpdateCameraMoveAbleArea, which widens both margins by this
    /// amount.
    /// </summary>
    public float    cameraSideFixTumAddValue;
    


    SceneControl    sceneControl;

    void OnDisable()
    {
        _camera = null;
    }

    public StageBgEffect    stageBgEffect;

    /// <summary>
    /// Coroutines resumed by "yield return null" run before LateUpdate, so in 3D mode this
    /// overrides whatever y tracking set with fYCam. In 2D mode it forces z to -100, even after
    /// SetCameraForcePosition wrote z = 0.
    /// </summary>
    void LateUpdate()
    {
        RecoverPos();

        if (CreatureBasic.Is3DConverting)
        {
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, fYCam, fZcam);
        }
        else
        {
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, cachedTransform.localPosition.y, -100);
        }
    }

    /// <summary>
    /// Exponential easing: each frame the value moves by gap * deltaTime, and snaps once the gap is
    /// within 1. For example, a z gap of 200 with deltaTime 0.02 and timeScale 1 moves 4 units. The
    /// z step also scales by timeScale, so z freezes at timeScale 0, while y does not.
    /// </summary>
    private void RecoverPos()
    {
        float fTemp = fZcamRecover - fZcam;
        if (Mathf.Abs(fTemp) > 1f)
        {
            fZcam += fTemp * Time.timeScale * Time.deltaTime;
        }
        else
        {
            fZcam = fZcamRecover;
        }

        fTemp = fYCamConst - fYCam;
        if (Mathf.Abs(fTemp) > 1f)
        {
            fYCam += fTemp * Time.deltaTime;
        }
        else
        {
            fYCam = fYCamConst;
        }
    }

    #region refers to data

    public Transform playerTransform
    {
        get
        {
            return player;
        }
    }

    /// <summary>
    /// Start sets this to 2.
    /// </summary>
    public float sizeZoomGiant {
        get
        {
            return zoomGiant;
        }
        private set
        {
            zoomGiant = value;
        }
    }

    private float thisCmeraOrthographicSize
    {
        get
        {
            return thisCamera.orthographicSize;
        }
        set
        {
            thisCamera.orthographicSize = value;
        }
    }
    #endregion

    /// <summary>
    /// Requires a scene object named "RootBasic"; otherwise reading .transform throws. The initial
    /// bounds allow x from -50000 to 50000 and y from 0 to 300.
    /// </summary>
    void Awake()
    {
        fZcamRecover = fZcam;

        marginSideRate = 1f;
        PlayGameStartRoot = GameObject.Find("RootBasic").transform;

        setCameraMinMaxValue(new Vector2(-50000f, 0f), new Vector2(50000f, 300f));
    }

    /// <summary>
    /// A higher depth draws later, so ObjectLayerCam draws over the main camera and SkillLayerCam
    /// draws over both. UpdateRutine is started by name on each enable; StopAllRator is what stops
    /// it.
    /// </summary>
    void OnEnable()
    {
        _camera = this;

        SetObjLayer();

        //기본 깊이 설정
        ObjectLayerCam.depth = thisCamera.depth + 1;
        SkillLayerCam.depth = thisCamera.depth + 2;
        SkillCamObj = SkillLayerCam.gameObject;

        SetActiveSkillCam(true);

        fYCamConst = fYCam;

        StartCoroutine("UpdateRutine");
    }

    void SetObjLayer()
    {
        ObjLayer = GameObject.Find("ObjLayer");
    }

    /// <summary>
    /// Drops the target and cancels any margin slide. Tracking stays idle until a new target is
    /// set.
    /// </summary>
    public void clearFollowInfo()
    {
        isTrackableX = true;            //트레이스 정지
        isTackFixing = false;
        StopCoroutine("setFixTraceTum");
        player = null;
    }

    /// <summary>
    /// Clears first, so a running slide cannot hand the camera back to the old target.
    /// </summary>
    public void setFollowControlObject(Transform target)
    {
        clearFollowInfo();
        setFollowTarget(target, true);
    }

    /// <summary>
    /// playerCreature is cleared, so TrackPlayer applies no collider offset for a plain Transform.
    /// </summary>
    public void setFollowTarget(Transform target, bool isMarginSideFix = true)
    {
        if(target != null)
        {
            player = target;
            playerCreature = null;
            CheckFollowTarget(isMarginSideFix);
        }
        else
        {
            player = null;
        }
    }

    /// <summary>
    /// Stops any iTween running on this object so it does not move the camera against the follow.
    /// </summary>
    public void setFollowTarget(CreatureBasic target, bool isMarginSideFix = true)
    {
        if (target != null)
        {
            iTween.Stop(cachedGameObject);
            player = target.creatureTransform;
            playerCreature = target;
            CheckFollowTarget(isMarginSideFix);
        }
        else
        {
            player = null;
        }
    }


    /// <summary>
    /// With the side fix, x tracking is switched off here. The next trackPlayerAll switches it back
    /// on through setTrackAble(true) if the target is inside the margins or the margins are free.
    /// If the previous frame found the target outside the area, margin mode is forced and
    /// trackPlayerAll runs at once, which starts the slide to the margin.
    /// </summary>
    private void CheckFollowTarget(bool isMarginSideFix)
    {
        if(isMarginSideFix)
        {
            //카메라 이동 판단영역 고정시에는 생성될 때 기본 이동을 막는다
            isTrackableX = false;
            isTackFixing = false;
            StopCoroutine("setFixTraceTum");

            if (isOutMovingArea)
            {
                isTackFixing = false;           //포커스 이동 방식 제외시키고 바로이동
                isFollowMarginFree = false;     //허용 카메라 이동영역으로 고정
                trackPlayerAll();       //강제로 체크한 후 영역고정 시킴
            }
        }
        else
        {
            //카메라 이동 영역 확인해서 정상적인 이동 시킴
            TrackPlayer();
        }
    }


    /// <summary>
    /// In 3D mode the FOV reduces to 2 * atan((min/max) * tan(46°)). At 1920x1080 that is 2 *
    /// atan(0.5625 * 1.0355) = about 60.4°, shared by three cameras, with the camera tilted by
    /// fRotationX. In 2D mode the camera goes back to orthographic with no tilt and a y offset of
    /// 0.
    /// </summary>
    public void InitIn3D()
    {
        if (CreatureBasic.Is3DConverting)
        {
            if (thisCamera)
            {
                thisCamera.cullingMask = LayerMask.GetMask(layer);
                ObjectLayerCam.gameObject.SetActive(true);

                float max = Mathf.Max(Screen.width, Screen.height);
                float min = Mathf.Min(Screen.width, Screen.height);

                float fNormalWidth = min / max;
                float fNormalHeight = max / min;

                //실제 프로젝션에 사용된 세로 픽셀 수(해상도에 따라 변화) / 화면에 출력될 가로 픽셀수
                float fBasicsWidth = 92;

                float fRatio = Mathf.Sqrt(fNormalWidth) * Mathf.Tan(fBasicsWidth * Mathf.Deg2Rad * 0.5f);
                float fDownScreenAngle = Mathf.Atan(fRatio / Mathf.Sqrt(fNormalHeight)) * Mathf.Rad2Deg * 2;

                thisCamera.fov = fDownScreenAngle;
                ObjectLayerCam.fov = thisCamera.fov;
                BattleUICam.fov = thisCamera.fov;
                fYCam = fYCamConst;

                thisCamera.orthographic = false;
                if (BattleUI3DCam) BattleUI3DCam.SetActive(true);

                cachedTransform.localRotation = Quaternion.Euler(fRotationX, 0.0f, 0.0f);
            }
        }
        else
        {
            if ( BattleUI3DCam)
            {
                BattleUI3DCam.SetActive(false);
            }
            ObjectLayerCam.gameObject.SetActive(false);
            thisCamera.fov = 55f;
            thisCamera.orthographic = true;
            fYCam = 0f;
            cachedTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }


    /// <summary>
    /// The stage mode picks the starting orthographic size. That size becomes zeroZoom, curZoom,
    /// targetZoom and normalZoom, so nothing animates until setZoom changes targetZoom. Any
    /// AudioListener in the scene is picked up and moved with the camera by UpdateRutine.
    /// </summary>
    void Start()
    {
        sceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();

        thisCamera = GetComponent<Camera>();

        //리스너가 부모이면 대상 트랜스폼이 상하잡히므로 리스너를 부모에서 뺁다.
        AudioListener listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;

        if (listener != null)
        {
            audioListener = listener.transform;
        }       

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.AdventDungeon:
                thisCamera.orthographicSize = 1.8f;
                break;

            case BattleStageMode.GATE_DEFENSE:
                thisCamera.orthographicSize = 2f;
                break;

            default:
                thisCamera.orthographicSize = 1.8f;
                break;
        }


        trackPlayerTimer = Time.realtimeSinceStartup;
        AreaHalfSizeCheck();
        zeroZoom = curZoom = targetZoom = thisCamera.orthographicSize;

        sizeZoomGiant = 2f;
        setNormalZoomResize(zeroZoom);

    }
    public void AreaHalfSizeCheck()
    {
        areaHalfSize = ObstacleRightTransform.localPosition.x;
    }

    #region 카메라 이동영역 - 좌우 / 상하
    /// <summary>
    /// With isSmooth, the new bounds take effect only after setCameraMinChange finishes its
    /// one-second move.
    /// </summary>
    public void setCameraMinMaxValue(Vector2 minValue, Vector2 maxValue, bool isSmooth = false)
    {
        if(thisCamera != null)
        {

            curZoom = thisCmeraOrthographicSize;
        }
        if (isSmooth)
        {
            StartCoroutine(setCameraMinChange(minValue, maxValue));
        }
        else
        {
            minXAndY = minValue;
            maxXAndY = maxValue;
        }
    }

    /// <summary>
    /// Eases y from its current value to minValue.y over one unscaled second with sin(t·90°). At
    /// half a second, sin(45°) = 0.707 of the way is covered. z is written as 0 each step. At the
    /// end the bounds are applied and a Default zoom is requested.
    /// </summary>
    IEnumerator setCameraMinChange(Vector2 minValue, Vector2 maxValue)
    {
        Transform transformValue = transform;

        Vector3 basicPos = transformValue.localPosition;

        float fromHeight = basicPos.y;
        float toHeight = minValue.y;

        float lerpTime = 1f;
        float timer = 0f;

        while (true)
        {
            timer += Time.unscaledDeltaTime;

            float t = timer / lerpTime;

            t = Mathf.Sin(t * Mathf.Deg2Rad * 90f);

            float changeValue = Mathf.Lerp(fromHeight, toHeight, t);

            transform.localPosition = new Vector3(transformValue.localPosition.x, changeValue, 0f);

            if (timer >= 1f)
            {
                minXAndY = minValue;
                maxXAndY = maxValue;

                setZoom(ZoomStatus.Default, false, true);
                break;
            }

            yield return null;
        }
    }

    #endregion

    /// <summary>
    /// Re-derives the presets and forces a Default zoom, so the new size becomes the target without
    /// queuing a return.
    /// </summary>
    public void setCameraChangeSize(float sizeZoom)
    {
        setNormalZoomResize(sizeZoom);
        setZoom(ZoomStatus.Default, true, false);
    }

    /// <summary>
    /// For normal 1.8: Zoom 1.52, MiddleZoom 1.45, FullZoom 1.3, FullMinimiZoom 0.8, ShortZoom 1.4,
    /// OutZoom 1.9, FullOutZoom 2.15.
    /// </summary>
    public void setNormalZoomResize(float valueNormal)
    {
        normalZoom = valueNormal;
        sizeZoom = normalZoom - 0.28f;
        sizeMiddleZoom = normalZoom - 0.35f;
        sizeFullZoom = normalZoom - 0.5f;
        sizeFullMinimiZoom = normalZoom - 1f;
        sizeShortZoom = normalZoom - 0.4f;

        sizeOutZoom = normalZoom + 0.1f;
        sizeFullOutZoom = normalZoom + 0.35f;
    }

    /// <summary>
    /// Only y is clamped to the bounds; x is placed as given. In a cut-in, x shifts 130 units,
    /// subtracted for an origin-alliance creature and added otherwise. With isAutoFollow, the
    /// Transform overload is used, so playerCreature stays null and the collider offset is not
    /// applied.
    /// </summary>
    public void SetCameraForcePosition(CreatureBasic targetCreature, bool isCutin = false, bool isAutoFollow = false)
    {
        playerCreature = null;
        player = null;

        if (isAutoFollow)
        {
            setFollowTarget(targetCreature.cachedTransform);
        }
        
        Vector3 pivotPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreature);
        float toPosX = pivotPos.x;
        float toPosY = pivotPos.y;

        if(isCutin)
        {
            if(targetCreature.isOriginAliance())
            {
                toPosX -= 130f;
            }
            else
            {
                toPosX += 130f;
            }
        }

        toPosY = Mathf.Clamp(toPosY, minXAndY.y, maxXAndY.y);

        cachedTransform.localPosition = new Vector3(toPosX, toPosY, 0f);

        transLocalPos = cachedTransform.localPosition;
    }

    //외부에서 카메라 위치를 강제로 이동시켜줌 - castle spawn 용
    public void SetCameraForcePosition(Vector3 toPos)
    {
        playerCreature = null;
        player = null;

        float toPosX = toPos.x;
        float toPosY = toPos.y;

        toPosY = Mathf.Clamp(toPosY, minXAndY.y, maxXAndY.y);

        cachedTransform.localPosition = new Vector3(toPosX, toPosY, 0f);

        transLocalPos = cachedTransform.localPosition;
    }

    /// <summary>
    /// Aims at the target's local position plus its collider offset, with the x offset mirrored by
    /// side. For an origin-alliance creature with offset.x 20, the aim point sits 20 units left of
    /// it. The caller must ensure player is not null. The margin checks compare against the raw
    /// position without the offset.
    /// </summary>
    void TrackPlayer()
    {
        float fxValue;
        float yValue;
        
        Vector3 camPos = cachedTransform.localPosition;
                
        fxValue = camPos.x;
        yValue = camPos.y;

        playerPivotPoint.x = 0;
        playerPivotPoint.y = 0;
        playerPivotPoint.z = 0;

        if (playerCreature != null)
        {
            if (playerCreature.isOriginAliance())
            {
                playerPivotPoint.x = playerPivotPoint.x - playerCreature.CreatureCol.offset.x;
            }
            else
            {
                playerPivotPoint.x = playerPivotPoint.x + playerCreature.CreatureCol.offset.x;
            }

            playerPivotPoint.y = playerPivotPoint.y + playerCreature.CreatureCol.offset.y;

            playerPivotPoint.z = 0;
        }

        Vector3 playerPos = player.localPosition;

        playerPos.x = playerPos.x + playerPivotPoint.x;
        playerPos.y = playerPos.y + playerPivotPoint.y;

        if (CheckXMargin())
        {
            fxValue = Mathf.Lerp(camPos.x, playerPos.x, xSmooth * (Time.deltaTime * 1.5f));
        }

        if (CheckYMargin())
        {
            yValue = Mathf.Lerp(camPos.y, playerPos.y, ySmooth * (Time.deltaTime * 1.5f));
        }

        fxValue = Mathf.Clamp(fxValue, minXAndY.x, maxXAndY.x);
        yValue = Mathf.Clamp(yValue, minXAndY.y, maxXAndY.y);

        if (isTrackableX)
        {
            cachedTransform.localPosition = new Vector3(fxValue, yValue, cachedTransform.localPosition.z);
        }
        else
        {
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, yValue, cachedTransform.localPosition.z);
        }
    }
    
    /// <summary>
    /// Cancels a queued return to default zoom; the current targetZoom is left unchanged.
    /// </summary>
    public void setStopDefaultZoomRutine()
    {
        if (zoomDefaultRator != null)
        {
            StopCoroutine(zoomDefaultRator);
            zoomDefaultRator = null;
        }
    }

    #region camera zoom move action
    /// <summary>
    /// StartCoroutine runs this up to its first yield at once, so targetZoom changes in the same
    /// call and UpdateRutine does the animation. A queued return is scheduled only for a
    /// non-Default status with isDefaultRecover and a nonzero wait. For example, Zoom at normal 1.8
    /// targets 1.52, and one second later setDefaultZoom goes back to 1.8 at rate 0.1.
    /// </summary>
    IEnumerator setZoomRator(ZoomStatus status, bool isForce, bool isDefaultRecover, float recoverTime = 0f, ZoomStatus reStatus = ZoomStatus.Default, bool isRecoverFollowTarget = false)
    {
        //특정 캐릭터 이동시 줌 제한
        if (!isForce)
        {
            if(isOutMovingArea)
            {
                if(status != ZoomStatus.Default)
                {
                    yield return null;
                    yield break;
                }
            }
        }

        float recoverWaitTime = 0f;

        setStopDefaultZoomRutine();

        switch (status)
        {
            case ZoomStatus.ZeroZoom:
                zoomTimeRate = 0.5f;

                targetZoom = zeroZoom;

                break;

            case ZoomStatus.Zoom:
                zoomTimeRate = 0.5f;

                targetZoom = sizeZoom;
                recoverWaitTime = 1f;

                break;

            case ZoomStatus.FullZoom:
                zoomTimeRate = 1;

                targetZoom = sizeFullZoom;

                recoverWaitTime = 1.5f;

                break;

            case ZoomStatus.FullMinimiZoom:
                zoomTimeRate = 1;

                targetZoom = sizeFullMinimiZoom;

                recoverWaitTime = 1.5f;

                break;

            case ZoomStatus.ShortZoom:
                zoomTimeRate = 6;

                targetZoom = sizeShortZoom;

                recoverWaitTime = 0.2f;

                break;

            case ZoomStatus.OutZoom:
                zoomTimeRate = 0.5f;

                targetZoom = sizeOutZoom;

                recoverWaitTime = 2f;

                break;

            case ZoomStatus.FullOutZoom:
                zoomTimeRate = 1;

                targetZoom = sizeFullOutZoom;

                recoverWaitTime = 2f;

                break;

            case ZoomStatus.Default:
                targetZoom = normalZoom;
                zoomTimeRate = 0.1f;
                recoverWaitTime = 1.5f;

                break;
        }

        // A nonzero recoverTime replaces the preset wait, and it is the only way ZeroZoom gets a
        // timed return.
        if(recoverTime != 0f)
        {
            recoverWaitTime = recoverTime;
        }

        recoverStatus = reStatus;

        if (isDefaultRecover && status != ZoomStatus.Default)
        {
            if (recoverWaitTime != 0)
            {
                if (zoomDefaultRator != null)
                {
                    StopCoroutine(zoomDefaultRator);
                    zoomDefaultRator = null;
                }

                zoomDefaultRator = setDefaultZoom(recoverWaitTime, isRecoverFollowTarget);

                StartCoroutine(zoomDefaultRator);
            }
        }
        else
        {
            if (zoomDefaultRator != null)
            {
                StopCoroutine(zoomDefaultRator);
                zoomDefaultRator = null;
            }
        }

        // Restarts the lerp from the size the camera has right now, not from a stale curZoom.
        curZoom = thisCmeraOrthographicSize;

        yield return null;
    }

    public void setZoom(ZoomStatus status, bool isForce = false, bool isDefaultRecover = true, float recoverTime = 0f, ZoomStatus recoverStatus = ZoomStatus.Default, bool isRecoverFollowTarget = false)
    {
        StartCoroutine(setZoomRator(status, isForce, isDefaultRecover, recoverTime, recoverStatus, isRecoverFollowTarget));
    }
    #endregion

    #region camera Shake

    /// <summary>
    /// duration = 흔들리는 시간
    /// amount = 흔들리는 강도 0.7 기본
    /// decrease = 흔들리는 수치가 서서히 작아지는 정도
    /// </summary>
    /// <param name="duration"></param>
    /// <param name="amount"></param>
    /// <param name="decrease"></param>
    public void setShake(float duration, float amount = 0.7f, float decrease = 1.0f, bool isForce = false, float increaseShakeTime = 0f)
    {
        // Calls that are not forced are ignored while a shake runs, during the post-shake delay,
        // or when no creature is followed.
        if (!isForce)
        {
            if(isShaking || isShakeDelay || playerCreature == null)
            {
                return;
            }
        }

        // Resets the previous shake without starting the 0.3 second lockout, which would otherwise
        // block nothing here but linger.
        setShakeStop(false);
        
        saveShakeStartPos = cachedTransform.localPosition; 
        isSaveShakePos = true;

        isShaking = true;

        shakeAmount = amount;
        StopCoroutine("shakeAct");
        StartCoroutine("shakeAct", duration);

        // Without a ramp time the shake starts at full strength.
        increaseShakeValue = 1f;
        StopCoroutine("increaseShakeActRator");
        if (increaseShakeTime > 0)
        {
            increaseShakeValue = 0f;
            StartCoroutine("increaseShakeActRator", increaseShakeTime);
        }
    }

    /// <summary>
    /// Raises increaseShakeValue linearly from 0 to 1 over duration in scaled time and holds it at
    /// 1 once the timer reaches duration. setShake and setShakeStop end it by name.
    /// </summary>
    IEnumerator increaseShakeActRator(float duration)
    {
        float startValue = 0f;
        float endValue = 1f;

        float timer = 0f;

        while (true)
        {
            bool isFinish = false;

            timer += Time.deltaTime;
            if (timer > duration)
            {
                timer = duration;
            }

            float t = (timer / duration);

            increaseShakeValue = Mathf.Lerp(startValue, endValue, t);

            if (isFinish)
            {
                break;
            }

            yield return null;
        }
    }


    //강제로 호출해줄 때 보정 ㄱ
    public void setShakeStop(bool isDelayOn = true)
    {
        if (isSaveShakePos)
        {
            ShakeTargetTransform.localPosition = new Vector3(0, 0, 0);
            isSaveShakePos = false;
        }
        StopCoroutine("shakeAct");
        isShaking = false;

        StopCoroutine("shakeDelay");
        isShakeDelay = isDelayOn;

        if (isDelayOn)
        {
            StartCoroutine("shakeDelay", (0.3f));
        }


        //증가 수치 초기화
        increaseShakeValue = 1f;
        StopCoroutine("increaseShakeActRator");
    }

    /// <summary>
    /// Uses unscaled time, so the lockout also expires while the game is paused.
    /// </summary>
    IEnumerator shakeDelay(float delay)
    {
        float timer = 0f;

        while (true)
        {
            timer += Time.unscaledDeltaTime;

            if (timer > delay)
            {
                break;
            }

            yield return null;
        }

        isShakeDelay = false;
    }

    /// <summary>
    /// The timer runs from 0 to 1 over time seconds of unscaled time. With time 0.5, speed is 2 and
    /// the shake ends after about 30 frames at 60 fps. Each frame it picks a random offset inside a
    /// sphere of radius shakeAmount * increaseShakeValue and drops z. At 1 it calls setShakeStop,
    /// which stops this coroutine by name and starts the delay.
    /// </summary>
    IEnumerator shakeAct(float time)
    {
        isShaking = true;
        float timer = 0f;
        float speed = 1f / time;

        float prevTime = 0f;

        while (true)
        {
            timer += Time.unscaledDeltaTime * speed;

            if (timer > 0 && prevTime != timer)
            {
                prevTime = timer;
                Vector3 shakePos = new Vector3(0, 0, 0); ;

                shakePos = Random.insideUnitSphere * shakeAmount * (increaseShakeValue);

                //상대 좌표가 아니라 강제 셋이라 shake가 잘 작동 안해서 오브젝트를 따로 둠.
                ShakeTargetTransform.localPosition = new Vector3(shakePos.x, shakePos.y, 0);

                if (timer >= 1f)
                {
                    setShakeStop();
                }
            }

            yield return null;
        }
    }
    #endregion 

    public ZoomStatus getZoomStatus()
    {
        return zoomStatus;
    }

    /// <summary>
    /// Moves the listener back to its local origin so it is not left at the camera's last position.
    /// </summary>
    void OnDestroy()
    {
        //리스너와 트랜스폼 부모와 자식 혹은 두 트랜스폼 상속잡힐시 상하 흔들림 현상 막음
        if (audioListener != null)
        {
            audioListener.localPosition = new Vector3(0, 0, 0);
            audioListener = null;
        }
    }

    /// <summary>
    /// The front panel's clip offset sits 500 units below the camera's y. While the game is paused,
    /// tracking and margins still update, but the listener and the zoom lerp freeze. The zoom
    /// factor is accumulated time * zoomTimeRate, so the target is reached exactly once the product
    /// hits 1: 2 seconds at 0.5, 10 at 0.1, about 0.17 at 6.
    /// </summary>
    IEnumerator UpdateRutine()
    {
        thisCamera = GetComponent<Camera>();

        float timer = 0f;

        while (true)
        {
            if(stageBgEffect != null)
            {
                Vector3 camPos = cachedTransform.localPosition;
                stageBgEffect.BgPanel.clipOffset = new Vector2(camPos.x, camPos.y);
                stageBgEffect.FrontPanel.clipOffset = new Vector2(camPos.x, camPos.y - 500f);
            }

            yield return null;

            UpdateData();

            UpdateCameraMoveAbleArea();

            if(!SingleInstance<BattleStageManager>.Instance.isPlayGamePause)
            {
                if (audioListener != null)
                {
                    audioListener.position = cachedTransform.position;
                }

                //for zoom action
                if (curZoom != targetZoom)
                {
                    timer += Time.unscaledDeltaTime;
                    curZoom = Mathf.Lerp(curZoom, targetZoom, (timer * zoomTimeRate));
                    thisCmeraOrthographicSize = curZoom;
                }
                else
                {
                    timer = 0f;
                }
            }
        }
    }

    public void SetAutoSideVisible(float sideRate)
    {

    }

    IEnumerator SetAutoSideVisibleRator()
    {
        yield return new WaitForSeconds(1f);
        checkSideStatus = false;
    }


    void UpdateData()
    {
        trackPlayerAll();
    }

    /// <summary>
    /// 캐릭터 이동 체크
    /// </summary>
    void trackPlayerAll()
    {
        transLocalPos = cachedTransform.localPosition;

        if (player != null)
        {
            if (isFollowMarginFree)       // 제한영역 카메라 이동 공간에서 제거
            {
                setTrackAble(true);     //카메라 이동영역 체크 제한
                isOutMovingArea = false;        //타겟이 이동영역 밖이나?
            }

            else
            {
                //카메라 이동 제한 체크
                if (player.localPosition.x > marginRightX)
                {
                    setTrackAble(false, marginRightX);
                    isOutMovingArea = true;
                }
                else if (player.localPosition.x < marginLeftX)
                {
                    setTrackAble(false, marginLeftX);
                    isOutMovingArea = true;
                }
                else
                {
                    setTrackAble(true);
                    isOutMovingArea = false;
                }
            }

            if(!isTackFixing)
            {
                TrackPlayer();      
            }
        }
    }

    /// <summary>
    /// Wave 0 frees the margins. Any other wave clears the target, which needs a new
    /// setFollowTarget, and centres the margins on that wave's base position.
    /// </summary>
    public void setMarginWaveStage(int waveCount)
    {
        if(waveCount == 0)
        {
            isFollowMarginFree = true;
            marginLeftX = 0;
            marginRightX = 0;
        }
        else
        {
            clearFollowInfo();
            isFollowMarginFree = false;
            basicWavePos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(waveCount);
        }
    }

    /// <summary>
    /// Half the visible width is ScreenSize.x * orthographic size * 0.5. For example, with
    /// areaHalfSize 1000, screen x 400 and size 1.8, the visible half is 360 and the range is 640,
    /// floored at 0. With the wave base at 2000, that gives margins 1360 and 2640.
    /// </summary>
    private void UpdateCameraMoveAbleArea()
    {
        Vector2 screen = SingleInstance<BattleDataManager>.Instance.ScreenSize;
        float valueWidth;
        valueWidth = screen.x * thisCmeraOrthographicSize * 0.5f;
        float totWidth = areaHalfSize - valueWidth;
        if(totWidth < 0)
        {
            totWidth = 0f;
        }

        totWidth += cameraSideFixTumAddValue;
        marginLeftX = (int)(basicWavePos.x - totWidth);
        marginRightX = (int)(basicWavePos.x + totWidth);
    }
    
    /// <summary>
    /// Returns false while a margin slide runs, so TrackPlayer cannot move x against it.
    /// </summary>
    private bool CheckXMargin()
    {
        if (isTackFixing)
        {
            return false;
        }

        Vector3 camPos = cachedTransform.localPosition;

        return Mathf.Abs(camPos.x - player.localPosition.x) > xMargin;
    }

    private bool CheckYMargin()
    {
        Vector3 camPos = cachedTransform.localPosition;

        return Mathf.Abs(camPos.y - player.localPosition.y) > yMargin;
    }

    
    /// <summary>
    /// true cancels any slide and re-enables x tracking. false starts a slide toward marginValue
    /// and leaves isTrackableX as it was until the slide finishes.
    /// </summary>
    void setTrackAble(bool isAble, int marginValue = 0)
    {
        if (isAble)
        {
            if (isTackFixing)
            {
                isTackFixing = false;
                StopCoroutine("setFixTraceTum");
            }
            isTrackableX = isAble;
            return;
        }

        if (!isAble)
        {
            isTackFixing = true;
            StopCoroutine("setFixTraceTum");
            StartCoroutine("setFixTraceTum", marginValue);
        }
    }


    /// <summary>
    /// The target x lies 100 units beyond the limit, to the left for marginLeftX and to the right
    /// otherwise; a right margin of 2640 targets 2740. The interpolation factor is the raw timer,
    /// so toX is reached after one unscaled second. The slide pauses while the skill-ready stop
    /// flag is set. z is written as 0.
    /// </summary>
    IEnumerator setFixTraceTum(int limitX)
    {
        Transform cacheTramsformInfo = cachedTransform;
        float nowX = cachedTransform.localPosition.x;

        float timer = 0f;

        int addSideTum = 100;


        //카메라 강제 이동 연시시 연출에 맞게 이동시킴(이동 제약 위치에서 100정도 앞쪽)
        if (limitX == marginLeftX)
        {
            addSideTum = addSideTum * -1;
        }
        float toX = limitX + addSideTum;

        float lerpTime = 1f;

        while (true)
        {
            if (SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng)
            {
                yield return null;
                continue;
            }
            timer += Time.unscaledDeltaTime;

            float t = timer / lerpTime;

            t = Mathf.Sin(t * Mathf.Deg2Rad * 90f);

            float changeValue = Mathf.Lerp(nowX, toX, timer);
            Vector3 basicPos = new Vector3(toX, cacheTramsformInfo.localPosition.y, 0f);

            cacheTramsformInfo.localPosition = new Vector3(changeValue, cacheTramsformInfo.localPosition.y, 0f);

            // The loop ends when the camera is within 5 units of its target x, so x tracking is
            // turned off once it has settled there.
            if (Vector3.Distance(basicPos, cacheTramsformInfo.localPosition) < 5f)
            {
                isTrackableX = false; //트레이스 정지
                isTackFixing = false;
                StopCoroutine("setFixTraceTum");
                break;
            }

            yield return null;
        }
    }
    /// <summary>
    /// Clears isShaking after a wait in scaled time.
    /// </summary>
    IEnumerator shakeDuretion(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime);
        isShaking = false;
    }

    /// <summary>
    /// Only cancels the queued return, so the camera stays at its current target zoom.
    /// </summary>
    public void CancelAutoDefaultZoom()
    {
        if (zoomDefaultRator != null)
        {
            StopCoroutine(zoomDefaultRator);
            zoomDefaultRator = null;
        }
    }

    /// <summary>
    /// Waits in scaled time, unlike the unscaled zoom lerp, so a slowed timeScale delays the
    /// return. It then applies recoverStatus and, if requested, turns scene control's auto target
    /// camera off.
    /// </summary>
    IEnumerator setDefaultZoom(float fWaitTime, bool isAutoRecoverFollowTarget)
    {
        yield return new WaitForSeconds(fWaitTime);
        setZoom(recoverStatus);
        recoverStatus = ZoomStatus.Default;

        if(isAutoRecoverFollowTarget)
        {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(false);
        }
    }

    /// <summary>
    /// After the wait, isShortZoomDelay stays true for 2 more seconds through setShortZoomDelay.
    /// </summary>
    IEnumerator setShortDefaultZoom(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime);
        isShortZoomDelay = true;
        StartCoroutine("setShortZoomDelay", 2f);
    }

    IEnumerator setShortZoomDelay(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime);
        isShortZoomDelay = false;
    }


   /// <summary>
   /// Stops every coroutine on this component, including UpdateRutine, shakes and slides. In 3D
   /// mode it snaps y to fYCamConst, then disables the component, which clears the static instance.
   /// Enabling it again restarts UpdateRutine.
   /// </summary>
   public void StopAllRator()
    {
        if (zoomDefaultRator != null)
        {
            StopCoroutine(zoomDefaultRator);
            zoomDefaultRator = null;
        }
      

        StopAllCoroutines();

        if (CreatureBasic.Is3DConverting)
        {
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, fYCamConst, fZcam);
        }

        enabled = false;
    }

    public void SetActiveSkillCam(bool bCamActive)
    {
        SkillCamObj.SetActive(bCamActive);

    }

    /// <summary>
    /// Toggling the GameObject runs OnDisable or OnEnable, so the static instance and UpdateRutine
    /// follow this switch.
    /// </summary>
    public void TurnOnOffCam(bool bOnOff)
    {
        cachedGameObject.SetActive(bOnOff);
    }

    /*************************************************
     *                    3D 컨버팅
     ************************************************/
    private bool    checkSideStatus;
}
