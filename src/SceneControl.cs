/*
 * Runs one battle scene from setup to result and passes events between characters, monsters,
 * camera and UI. onInit registers the controller with BattleDataManager. onEnter wires the buttons
 * and runs SceneStartRator, which prepares data, characters, giants and chain effects. The start
 * then runs StartSceneTrigger, SceneStartFunc, a camera move, the monster info alert,
 * StageStartBattle and finally BattleStart. During battle, string-named coroutines refill the
 * giant gauges and summon soul counts, and CheckBattleAllCreaturesRator refreshes the cached
 * front, back and tanker creatures. Death callbacks lead either to the next wave (nextBattle) or
 * to win or fail handling, which end in requestModeFinishNetwork; subclasses override hooks such
 * as subStageMonsterActiveOn, autoControlReActive and UpdateBattleDBStatus.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 게임플레이의 흐름을 제어하며 객체를 중계한다.
/// </summary>
public abstract class SceneControl : SceneObj
{
    #region static data
    /// <summary>
    /// Becomes true in SetSceneEnemyCreatureDead when a monster whose monType is BOSS dies; nothing
    /// in this class sets it back to false.
    /// </summary>
    public bool limitAreaOn = false;
    public static string m_TeamData;
    #endregion

    #region public common script ref data
    /// <summary>
    /// Inspector data that almost every property below forwards to. It must be assigned before
    /// onEnter, because InitSceneControlDatas and SceneStartRator read the camera, buttons and
    /// panels through it.
    /// </summary>
    public SceneControlData sceneControlData;   // 씬 인스펙터 데이타
    #endregion

    #region protected private script ref data
    /// <summary>
    /// Set only by ReadyPvpTitle. readyPvpFightSpine and playPvpFightSpine dereference it without a
    /// check, so ReadyPvpTitle has to run before either of them.
    /// </summary>
    protected PvpTitleArea pvpTitleArea;
    #endregion

    #region script ref data
    [HideInInspector]
    public GateDefenseInterface GateDefenseInterfaceInfo = null;

    [HideInInspector]
    public Rumble_Interface RumbleInterface = null;

    [HideInInspector]
    public WaveArea waveArea = null;
    #endregion

    #region private data
    /// <summary>
    /// One spine object is created by readyBattleTextEvent and reused for every battle-start,
    /// next-wave and boss banner shown by StartBattleTextEventInfo.
    /// </summary>
    private SkeletonAnimation battleTextEventSpine = null; // 시작 글 처리

    /// <summary>
    /// Created lazily the first time an allied giant is summoned with the summon effect enabled,
    /// then kept for later summons.
    /// </summary>
    private GiantSummonMaker giantSummonMaker = null;
    /// <summary>
    /// Added to the alert label by initData. ShowAlertLabel and toScaleFinishAlert dereference it,
    /// so alerts only work after initData has run.
    /// </summary>
    private Common_Action alertLabelAction = null;
    /// <summary>
    /// Owned by this controller and handed out through GetSpawnMon; it is the only exposed object
    /// here that is not read from sceneControlData.
    /// </summary>
    private SpawnMonster spMon = new SpawnMonster();

    private List<CreatureBasic> removeViewCreature = null;
    /// <summary>
    /// Points at GiantSummonStart. It is passed to giantSummonMaker so the summon effect can call
    /// back when it reaches the point where the giant should appear.
    /// </summary>
    private GiantStartDelegate giantStartDelegate = null;
    /// <summary>
    /// Snapshot of allied creatures that were alive and under auto control when an allied giant
    /// effect started. getGiantCreatures refills it only on start; PingpongFinishCallback later
    /// reads the same snapshot.
    /// </summary>
    private List<CreatureBasic> alianceGiantCreaturesList = new List<CreatureBasic>();
    /// <summary>
    /// Enemy counterpart of alianceGiantCreaturesList, filled from monster list 0.
    /// </summary>
    private List<CreatureBasic> enemyGiantCreatureList = new List<CreatureBasic>();

    /// <summary>
    /// Rebuilt from scratch by every CheckAbleAllCreature call and cleared by
    /// CancelCheckAbleAllCreature. Between scans it holds the last candidate list, including dead
    /// or inactive entries that the scan skipped.
    /// </summary>
    public List<CreatureBasic> CheckBattleAllCreatures = new List<CreatureBasic>();

    public float TestGiantGageSoul = 0f;
    /// <summary>
    /// Cached results of the last CheckAbleAllCreature scan. Front ally has the largest x and back
    /// ally the smallest; for enemies front has the smallest x and back the largest. A cached
    /// creature can be stale until the next scan.
    /// </summary>
    private CreatureBasic frontAliance = null;
    private CreatureBasic frontEnemy = null;
    private CreatureBasic backAliance = null;
    private CreatureBasic backEnemy = null;
    /// <summary>
    /// Cached first tanker found by CheckTankerCreature for each side; null when none qualifies.
    /// </summary>
    private CreatureBasic alianceTanker = null;
    private CreatureBasic enemyTanker = null;
    private bool isAbleCheckBattleAbleStatus = false;

    /// <summary>
    /// Grows by scaled Time.deltaTime each frame while ChackBattleDurationTimer runs. This class
    /// never resets it.
    /// </summary>
    public float battleDurationTimer = 0f;
    /// <summary>
    /// Time.realtimeSinceStartup captured when BattleStart runs, so it is real time and ignores
    /// time scale.
    /// </summary>
    private float battleStartTime = 0f;

    private GameObject GiantSkillAliance = null;
    private GameObject GiantSkillEnemy = null;

    /// <summary>
    /// The user-buff sprites actually shown by initData, in display order. setUiShow, setUiOut and
    /// BuffInfoShowRator fade them together with the UI panel.
    /// </summary>
    private List<UISprite> ableBuffImageList = new List<UISprite>();
    /// <summary>
    /// Giant gauge gain multipliers. They start at 1 and each Add call adds a percentage, so
    /// AddBuffSoulRate(20) on a fresh value gives 1.2. ResetBuffSoulRate resets only the player
    /// value.
    /// </summary>
    private float fBuffedSoulRatePlayer = 1f;
    private float fBuffedSoulRateEnemy = 1f;

    /// <summary>
    /// Gauge values kept in the range 0 to 0.9 by SetGiantGageAliance and SetGiantGageEnemy.
    /// </summary>
    private float giantGageAliance = 0f;
    private float giantGageEnemy = 0f;
    /// <summary>
    /// True during the 0.5 second window after a lowered enemy gauge value is accepted;
    /// giantGagePreventRator clears it.
    /// </summary>
    private bool isPreventGiantGageAliance = false;
    private bool isPreventGiantGageEnemy = false;
    private bool isBurningStatus = false;
    private bool isChainPreventStatus = false;
    private bool isChainPreventTouchStatus = false;
    /// <summary>
    /// Records the mode passed to the last requestModeFinishNetwork call.
    /// </summary>
    private BattleStageMode battleMode = BattleStageMode.ADVENTURE;
    public BattleEvent battleEvent = null;

    /// <summary>
    /// Win or next-wave walk bookkeeping: setBattleFinishWin sets the number of creatures sent
    /// walking, and setBasicMovingFinish counts arrivals until the two match.
    /// </summary>
    public int moveMaxCount = 0;
    public int moveFinishCount = 0;

    /// <summary>
    /// Potion charges left for this scene. initData sets them from the user's buff list, and in
    /// GATE_DEFENSE it subtracts what was already used earlier.
    /// </summary>
    private int healCount = 0;
    private int revivePotionCount = 0;
    /// <summary>
    /// Backing value for giantViewMonsterNo. A nonzero value widens the camera's side margin.
    /// </summary>
    private int viewGiantNo = 0;
    /// <summary>
    /// Both hold Time.realtimeSinceStartup samples taken in onInit and between the setup steps of
    /// SceneStartRator.
    /// </summary>
    private float checkTimer = 0.0f; // check time
    private float prevTimer = 0.0f; // check time
    #endregion

    #region property data
    /// <summary>
    /// This and the following properties read straight from sceneControlData with no caching or
    /// null check.
    /// </summary>
    public BattleChainEffect battleChainEffect
    {
        get { return this.sceneControlData.battleChainEffect; }
    }
    public UIGrid UserBuffGrid
    {
        get { return this.sceneControlData.UserBuffGrid; }
    }
    public UISprite[] UserBuffSprite
    {
        get { return this.sceneControlData.UserBuffSprite; }
    }
    public CreatureBasic[] readyCreatureArr
    {
        get { return this.sceneControlData.readyCreatureArr; }
    }
    public ThrowObject[] readyThrowArr
    {
        get { return this.sceneControlData.readyThrowArr; }
    }
    public DamageLabelScript[] readyDamageLabelArr
    {
        get { return this.sceneControlData.readyDamageLabelArr; }
    }
    public Transform RewardItemsArea
    { 
        get { return this.sceneControlData.RewardItemsArea; } 
    }
    public GameObject UICameraArea
    {
        get { return this.sceneControlData.UICameraArea; }
    }
    public UIPanel battleStatusAreaPanel
    {
        get { return this.sceneControlData.battleStatusAreaPanel; }
    }
    public BossHpArea bossHpArea
    {
        get { return this.sceneControlData.bossHpArea; }
    }
    public MonsterInfoAlert monsterAlertInfo
    {
        get { return this.sceneControlData.monsterAlertInfo; }
    }
    public UILabel alertLabel
    {
        get { return this.sceneControlData.alertLabel; }
    }
    public UIButton burningButton
    {
        get { return this.sceneControlData.burningButton; }
    }
    public UISprite burningSprite
    {
        get { return this.sceneControlData.burningSprite; }
    }
    public UILabel burningLabel
    {
        get { return this.sceneControlData.burningLabel; }
    }
    public StageTitle stageTitle
    {
        get { return this.sceneControlData.stageTitle; }
    }
    public ColorEffect colorEffect
    {
        get { return this.sceneControlData.colorEffect; }
    }
    public UIPanel colorSpritePanel
    {
        get { return this.sceneControlData.colorSpritePanel; }
    }
    public UIPanel damageLabelPanel
    {
        get { return this.sceneControlData.damageLabelPanel; }
    }
    public CutinPlay cutinPlay
    {
        get { return this.sceneControlData.cutinPlay; }
    }
    public GiantStartEffect giantStartEffect
    {
        get { return this.sceneControlData.giantStartEffect; }
    }
    public FastButton fastButton
    {
        get { return this.sceneControlData.fastButton; }
    }
    public UIPanel UiAreaPanel
    {
        get { return this.sceneControlData.UiAreaPanel; }
    }
    public CharacterEnter characterEnter
    {
        get { return sceneControlData.characterEnter; }
    }
    public FollowCamera followCamera
    {
        get { return sceneControlData.followCamera; }
    }
    public MonsterSpawn monsterSpawn
    {
        get { return sceneControlData.monsterSpawn; }
    }
    public InterFace InterfacePlayer
    {
        get { return sceneControlData.InterfacePlayer; }
    }
    /// <summary>
    /// Returns the controller's own SpawnMonster instance, not a field of sceneControlData.
    /// </summary>
    public SpawnMonster GetSpawnMon
    {
        get { return this.spMon; }
    }
    public Common_Cached LimitAreaLeft
    {
        get { return sceneControlData.LimitAreaLeft; }
    }
    public Common_Cached LimitAreaRight
    {
        get { return sceneControlData.LimitAreaRight; }
    }
    public UISprite colorBlackSprite
    {
        get { return sceneControlData.colorBlackSprite; }
    }
    public Common_Cached buffAreaCached
    {
        get { return sceneControlData.buffAreaCached; }
    }
    public UIButton HealButton
    {
        get { return sceneControlData.HealButton; }
    }
    public UILabel HealButtonLabel
    {
        get { return sceneControlData.HealButtonLabel; }
    }
    public UIAnchor UITopAnchor
    {
        get { return sceneControlData.UITopAnchor; }
    }
    public UIAnchor UIBottomCenterAnchor
    {
        get { return sceneControlData.UIBottomCenterAnchor; }
    }
    public Remover remover
    {
        get { return sceneControlData.remover; }
    }
    public Common_Cached CameraTargetCached
    {
        get { return sceneControlData.CameraTargetCached; }
    }
    public Common_Cached LimitAreaCached
    {
        get { return sceneControlData.LimitAreaCached; }
    }
    public GameObject demoCreatureInfo
    {
        get { return sceneControlData.demoCreatureInfo; }
    }
    public UILabel demoCreatureInfoLabel
    {
        get { return sceneControlData.demoCreatureInfoLabel; }
    }
    public UIGrid demoCreatureInfoGrid
    {
        get { return sceneControlData.demoCreatureInfoGrid; }
    }
    public GameObject[] demoCreatureInfoStar
    {
        get { return sceneControlData.demoCreatureInfoStar; }
    }
    public GameObject CenterAnchorObject
    {
        get { return sceneControlData.CenterAnchorObject; }
    }
    public Transform CenterAnchorTransform
    {
        get { return sceneControlData.CenterAnchorTransform; }
    }
    public Common_Cached DropBoxArea
    {
        get { return sceneControlData.DropBoxArea; }
    }
    public UILabel[] DropBoxLabels
    {
        get { return sceneControlData.DropBoxLabels; }
    }
    public SkillRangeEffect skillRangeEffect
    {
        get { return sceneControlData.skillRangeEffect; }
    }
    public GiantCameraAction giantCameraAction
    {
        get { return sceneControlData.giantCameraAction; }
    }
    public SkillCameraAction skillCameraAction
    {
        get { return sceneControlData.skillCameraAction; }
    }

    public GiantBehindArea giantBehindArea
    {
        get { return sceneControlData.giantBehindArea; }
    }

    public Transform EffectObjectArea
    {
        get { return sceneControlData.EffectObjectArea; }
    }

    public Transform EffectPanelTransform
    {
        get { return sceneControlData.EffectPanelTransform; }
    }

    public UIButton ChatButton
    {
        get { return sceneControlData.ChatButton; }
    }

    public BattleTimer battleTimer
    {
        get { return this.sceneControlData.battleTimer; }
    }

    public StageAutoPause StageAuto
    {
        get { return this.sceneControlData.StageAuto; }
    }

    public BoxCollider StageAutoCol
    {
        get { return this.sceneControlData.StageAutoCol; }
    }

    public StageAutoPause StagePause
    {
        get { return this.sceneControlData.StagePause; }
    }

    public BoxCollider StagePauseCol
    {
        get { return this.sceneControlData.StagePauseCol; }
    }

    public ActionNameArea actionNameAreaAliance
    {
        get { return this.sceneControlData.actionNameAreaAliance; }
    }

    public ActionNameArea actionNameAreaEnemy
    {
        get { return this.sceneControlData.actionNameAreaEnemy; }
    }

    public UISprite BossDeadEffect
    {
        get { return this.sceneControlData.BossDeadEffect; }
    }

    public StageBgEffect stageBgEffect
    {
        get { return this.sceneControlData.stageBgEffect; }
        // The setter writes into the shared sceneControlData, so every reader of stageBgEffect
        // sees the replacement.
        set { this.sceneControlData.stageBgEffect = value; }
    }

    public Transform shadowAreaTransrofm
    {
        get { return sceneControlData.shadowAreaTransrofm; }
    }
    public UIButton giantButton
    {
        get { return this.sceneControlData.giantButton; }
    }
    #endregion

    #region external property
    public float BattleStartTime
    {
        get { return this.battleStartTime; }
    }
    /// <summary>
    /// Returns the cached front or back ally and rescans only when isInit is true or the requested
    /// cache is null. A rescan rewrites all four front/back caches using this call's isWithGiant
    /// and isWithAi flags, so it also changes what FindFrontBackEnemy returns afterwards.
    /// </summary>
    public CreatureBasic FindFrontBackAliance(bool isFront, bool isWithGiant = true, bool isInit = false, bool isWithAi = true)
    {
        if (isFront)
        {
            if (isInit || frontAliance == null)
            {
                CheckAbleAllCreature(isWithGiant, isWithAi);
            }
            return frontAliance;
        }
        else
        {
            if (isInit || backAliance == null)
            {
                CheckAbleAllCreature(isWithGiant, isWithAi);
            }
            return backAliance;
        }
    }
    /// <summary>
    /// Same caching rule as FindFrontBackAliance, but a rescan always filters by battle AI status
    /// (isWithAi true).
    /// </summary>
    public CreatureBasic FindFrontBackEnemy(bool isFront, bool isWithGiant = true, bool isInit = false)
    {
        if (isFront)
        {
            if (isInit || frontEnemy == null)
            {
                CheckAbleAllCreature(isWithGiant, true);
            }
            return frontEnemy;
        }
        else
        {
            if (isInit || backEnemy == null)
            {
                CheckAbleAllCreature(isWithGiant, true);
            }
            return backEnemy;
        }

    }
    /// <summary>
    /// Rescans when the cached tanker is null, dead, or its GameObject is active. A live, active
    /// tanker is therefore looked up again on every read, and only an inactive, non-dead cached
    /// tanker is returned without a scan.
    /// </summary>
    public CreatureBasic FindAlianceTanker
    {
        get
        {
            if (this.alianceTanker == null || this.alianceTanker.cachedGameObject.activeSelf == true || this.alianceTanker.IsDead == true)
            {
                CheckTankerCreature(true);
            }

            return this.alianceTanker;
        }
    }

    /// <summary>
    /// Enemy version of FindAlianceTanker; it scans monster list 0 under the same rescan condition.
    /// </summary>
    public CreatureBasic FindEnemyTanker
    {
        get
        {
            if (this.enemyTanker == null || this.enemyTanker.cachedGameObject.activeSelf == true || this.enemyTanker.IsDead == true)
            {
                CheckTankerCreature(false);
            }

            return this.enemyTanker;
        }
    }

    public float GiantGageAliance
    {
        get
        {
            return this.giantGageAliance;
        }
    }

    /// <summary>
    /// 거함 게이지를 설정한다.
    /// </summary>
    /// <param name="value"></param>
    public void SetGiantGageAliance(float value)
    {
        // Clamps to the range 0 to 0.9 before storing: 1.3 becomes 0.9 and -0.2 becomes 0. Unlike
        // the enemy setter, this one accepts decreases without any cooldown.
        float setValue = value;
        if (setValue >= 0.9f)
        {
            setValue = 0.9f;
        }
        else if (setValue < 0)
        {
            setValue = 0f;
        }

        this.giantGageAliance = setValue;
    }

    public float GiantGageEnemy
    {
        get { return this.giantGageEnemy; }
    }

    /// <summary>
    /// Clamps like the ally setter, then accepts increases at once. A decrease goes through when
    /// isChained is true. Otherwise it goes through only if no prevent window is open, and it opens
    /// a 0.5 second window. Example: gauge 0.5, set to 0.3 is accepted and opens the window; a set
    /// to 0.1 inside that window is dropped.
    /// </summary>
    public void SetGiantGageEnemy(float value, bool isChained = false)
    {
        float setValue = value;
        if (setValue >= 0.9f)
        {
            setValue = 0.9f;
        }
        else if (setValue < 0)
        {
            setValue = 0f;
        }

        if (this.giantGageEnemy < setValue)
        {
            this.giantGageEnemy = setValue;
        }
        else if (isChained == true)
        {
            this.giantGageEnemy = setValue;
        }
        else
        {
            if (this.isPreventGiantGageEnemy == false)
            {
                this.isPreventGiantGageEnemy = true;
                this.giantGageEnemy = setValue;
                StartCoroutine(this.giantGagePreventRator(false));
            }
        }
    }

    public void ResetBuffSoulRate()
    {
        fBuffedSoulRatePlayer = 1f;
    }

    public void AddBuffSoulRate(float fAdded)
    {
        // fAdded is a percentage: 15 adds 0.15 to the multiplier.
        fBuffedSoulRatePlayer += fAdded * 0.01f;
    }

    public void AddBuffSoulRateEnemy(float fAdded)
    {
        fBuffedSoulRateEnemy += fAdded * 0.01f;
    }

    public int giantViewMonsterNo
    {
        get { return this.viewGiantNo; }
        // Side effect: a nonzero giant number sets the follow camera's side value to 350, and zero
        // sets it to 50. followCamera must therefore exist whenever this is assigned.
        set
        {
            this.viewGiantNo = value;

            if (this.viewGiantNo != 0)
            {
                followCamera.cameraSideFixTumAddValue = 350f;
            }
            else
            {
                followCamera.cameraSideFixTumAddValue = 50f;
            }
        }
    }

    #endregion

    #region create character methods
    /// <summary>
    /// Each stage type builds its own Creature data from a MonsterInfo.
    /// </summary>
    public abstract Creature CreateStageMonsterData(MonsterInfo monInfo);
    #endregion

    #region event
    protected override void onInit()
    {
        // Time is sampled before base.onInit so the sample includes the base initialisation.
        checkTimer = Time.realtimeSinceStartup;        // 시간 체크용

        base.onInit();

        // 배틀을 준비하기 위해 플레이 데이터를 담아둔다.
        SingleInstance<BattleDataManager>.Instance.StageStartInitDatas();

        WeakReference s = new WeakReference(this);
        // The WeakReference's Target is this live instance, so BattleDataManager simply receives
        // this controller. Later calls to getSceneControl() in this class come back to it.
        SingleInstance<BattleDataManager>.Instance.setSceneControl(s.Target as SceneControl);   // fix - 전투는 무조건 하나만 존재하는 것으로 수정 할 것.

        // 버프 디버프 처리 정보 초기화
        MonoSingleInstance<BuffDebuffManager>.Instance.DestroyBuffDebuffObjs();
    }

    /// <summary>
    /// InitSceneControlDatas runs before SceneStartRator because the start sequence needs the
    /// camera already placed and the buttons already wired.
    /// </summary>
    protected override void onEnter()
    {
        base.onEnter();

        InitSceneControlDatas();    // 기본 데이타 처리

        SceneStartRator();
    }

    /// <summary>
    /// GameObject mono Start function 변경
    /// 씬이 셋팅된 직후에 실행한다.
    /// </summary>
    private void InitSceneControlDatas()
    {
        fBuffedSoulRateEnemy = 1;
        fBuffedSoulRatePlayer = 1;

        Vector3 cameraStartPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
        // The camera starts half of StartCreaturesMoveValue to the left of the wave 1 base
        // position. With a move value of 400 it starts 200 units left, then startCameraWator later
        // glides it to the base position.
        followCamera.cachedTransform.localPosition = new Vector3(-SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue * 0.5f, 0f, 0f) + cameraStartPos;
        followCamera.isFollowMarginFree = true;

        // 버튼 이벤트 연결 인스펙터 작업보다 이 방식이 더욱 효율적일 수 있으므로 테스트 필요.
        EventDelegate eventDelegateFast = new EventDelegate();
        // EventDelegate.Set binds by method name, so renaming ClickChat, ClickBurningButton,
        // ClickHealPotion or ClickGiantButton silently breaks these buttons even though the
        // methods are private.
        eventDelegateFast.Set(this, "ClickChat");
        this.ChatButton.onClick.Add(eventDelegateFast);

        EventDelegate burningDelegate = new EventDelegate();
        burningDelegate.Set(this, "ClickBurningButton");
        this.burningButton.onClick.Add(burningDelegate);
        EventDelegate healDelegate = new EventDelegate();
        healDelegate.Set(this, "ClickHealPotion");
        this.HealButton.onClick.Add(healDelegate);

        EventDelegate e5 = new EventDelegate();
        e5.Set(this, "ClickGiantButton");
        this.giantButton.onClick.Add(e5);
    }

    #endregion

    //프레임이 느려지는 곳 찾기용 캐쉬 변수들
    #region start rator
    private void SceneStartRator()
    {
        // The prevent popup blocks input during setup; StartSceneTrigger hides it again.
        PopupInstance<Popup_Prevent>.Show();
        prevTimer = Time.realtimeSinceStartup;
        // initData must run before InitInterface and the character steps, because it resets
        // counters, buff icons and the alert action they depend on.
        initData();
        InitInterface();
        prevTimer = Time.realtimeSinceStartup;
        SingleInstance<BattleStageManager>.Instance.PreloadPlayGameDatas();  // 스테이지의 몬스터 정보와 스테이지 정보를 보존한다.
        prevTimer = Time.realtimeSinceStartup;
        readyCameraTarget();    // follow 카메라 타겟도 미리 세팅
        // Characters, first-wave monsters and prefabs are prepared here, before the scenario
        // check, so any intro effect already has creatures to show.
        this.characterEnter.GamePlayReady();
        prevTimer = Time.realtimeSinceStartup;
        this.characterEnter.MonsterReady(1);
        prevTimer = Time.realtimeSinceStartup;
        readyBattleTextEvent();
        this.characterEnter.ReadyPrefabs();
        playStageBgSound(); // 스테이지 배경 사운드 플레이

        // 스테이지 시작시에 부각되는 시나리오 연출 존재시
        SceneStartScenarioEffectEvent();

        // 연출 작업이 끝나야 후속
        SceneCharacterReady();

        // 캐릭터의 관련 인터페이스 끝나야 후속
        SceneCreatureCombiSetting();
        // Giant setup runs after the passive combination setting and before CheckSaveData, which
        // reads the allied giant that GiantReady produced.
        SceneGiantReady();
        SceneChainEffectReady();

        CheckSaveData();    // 만들어진 캐릭터의 데이타를 세이브 하여 이어 하기 처리

        // 버프 팝업에서 적용되는 스테이지 일때
        if (SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.DEMO_CREATURE
            && SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.ARENA_BATTLE
                && SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.GUILD_GREAT_BATTLE
                    && SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.TEST_MODE)
        {
            CheckStageBuff();
        }

        SingleInstance<BattleDataManager>.Instance.CreateEtcEffectOption();
        followCamera.InitIn3D();
        CallLoadSceneTime();
    }

    /// <summary>
    /// 거함의 패시브 중 보상 증가 옵션을 버프 UI 에 표시한다.
    /// </summary>
    private void CheckStageBuff()
    {
        // Builds reward-boost icons from the allied giant's passives. createList holds at most
        // that one giant. For every passive of type INCREASE_GOLD, INCREASE_EXP or INCREASE_DROP,
        // one icon is added under the BuffSkillUi child.
        List<CreatureBasic> createList = new List<CreatureBasic>();
        // 거함이 있을경우에 추가
        if (SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true) != null)
        {
            createList.Add(SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true));
        }
        // 중복 방지를 위한 
        List<ENUM_ETC_OPTION> passiveEtcOptionTypeList = new List<ENUM_ETC_OPTION>();
        // The "BuffSkillUi" child must exist under UserBuffGrid; otherwise GetComponent on the
        // next line throws.
        Transform UserBuffGridChildCached = this.UserBuffGrid.cachedGameObject.transform.Find("BuffSkillUi");
        UIGrid BuffSkillUiGrid = UserBuffGridChildCached.GetComponent<UIGrid>();
        bool IsChanged = false;

        for (int i=0; i < createList.Count; i++)
        {
            if (createList[i] == null)
                continue;
            List<CreaturePassive> t_passivelist = createList[i].ability.mPassiveList;
            CreatureBasic t_Creature = createList[i];

            for (int j = 0; j < t_passivelist.Count; j++)
            {
                if (passiveEtcOptionTypeList.Find(target => { return target == t_passivelist[j].PassiveEtcOption.OptionType; }) == t_passivelist[j].PassiveEtcOption.OptionType)
                {
                    continue;
                }

                switch (t_passivelist[j].PassiveEtcOption.OptionType)
                {
                    case ENUM_ETC_OPTION.INCREASE_GOLD:      // 게임 보석 획득 증가
                    case ENUM_ETC_OPTION.INCREASE_EXP:       // 사용자경험치 획득 증가
                    case ENUM_ETC_OPTION.INCREASE_DROP:      // 드랍 확률 증가
                        {
                            IsChanged = true;
                            GameObject uiObj = NGUITools.AddChild(UserBuffGridChildCached.gameObject, this.sceneControlData.SkillUIObjPrefab);
                            Cell_SkillIcon cellScript = uiObj.GetComponent<Cell_SkillIcon>();
                            // Each icon is filled from the giant's whole ability with the PASSIVE
                            // skill type, enlarged 1.8 times and made untouchable.
                            cellScript.setUserCreatureSkill(t_Creature.ability, Skill.ENUM_SKILL_TYPE.PASSIVE, false, false);
                            uiObj.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
                            cellScript.bCantTouch = true;
                        }
                        break;
                }
            }
        }

        // The grid is shown and both grids are repositioned even when no icon was added.
        UserBuffGrid.cachedGameObject.SetActive(true);
        UserBuffGrid.Reposition();
        BuffSkillUiGrid.Reposition();

    }
    #endregion

    #region custom character create methods

    /// <summary>
    /// Empty hook for stages that need to adjust a newly created CreatureBasic.
    /// </summary>
    public virtual void CreateCustomeCreatureBasic(CreatureBasic _cb)
    {
    }

    #endregion

    #region customize methods per stage.
    /// <summary>
    /// 캐릭터 생성이 준비되고 나서 후속 처리를 하는 내용.
    /// 전투 대전시 상대 캐릭터를 만들어야 할 경우 자유~
    /// </summary>
    protected virtual void SceneCharacterReady()
    {
        // Default hook: lets characterEnter create characters for the current stage mode. Versus
        // stages can override it to create the opponent.
        this.characterEnter.CharacterReady(SingleInstance<BattleStageManager>.Instance.stageMode);
    }

    /// <summary>
    /// 캐릭터의 컴비네이션 점용 관련 정리
    /// </summary>
    protected virtual void SceneCreatureCombiSetting()
    {
        SingleInstance<BattleDataManager>.Instance.CreaturePassiveSetting();
    }

    /// <summary>
    /// In DEMO_CREATURE mode, when the first character is itself a GIANT, the periodic giant and
    /// its minimi are not prepared at all. Every other case prepares both. creatures[0] assumes the
    /// demo list is not empty.
    /// </summary>
    protected virtual void SceneGiantReady()
    {
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.DEMO_CREATURE:
                List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
                CreatureBasic creature = creatures[0];
                if (creature.ability.mInfo.CharType == ENUM_CREATURE_TYPE.GIANT)
                {
                    //거함 특화 스테이지 일 경우. 일부러 null return 엔터로 처리.
                }
                else
                {
                    this.characterEnter.GiantReady(); // 기간제 소환수 
                    this.characterEnter.GiantMinimiReady();
                }
                break;
            default:
                this.characterEnter.GiantReady(); // 기간제 소환수 
                this.characterEnter.GiantMinimiReady();
                break;
        }
    }

    /// <summary>
    /// GIANT_BATTLE skips chain preparation here. Other modes pass the abilities of every character
    /// with IsAreaChainStatus to the chain effect, and the flag becomes true if at least one such
    /// character exists.
    /// </summary>
    protected virtual void SceneChainEffectReady()
    {
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GIANT_BATTLE:
                {
                    // 게임플레이시에 후속 처리가 필요한 케이스 거함 모드에서 준비
                    return;
                }
            default:
                {
                    // 게임플레이에 후속 처리가 필요할 경우 이 방식을 사용한다.
                    List<Creature> chainChaList = new List<Creature>();
                    List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);

                    bool IsAreaChainOn = false;
                    for (int i = 0; i < creatures.Count; i++)
                    {
                        if (!IsAreaChainOn)
                        {
                            IsAreaChainOn = creatures[i].IsAreaChainStatus;
                        }

                        if (creatures[i].IsAreaChainStatus)
                        {
                            chainChaList.Add(creatures[i].ability);
                        }
                    }

                    this.battleChainEffect.ReadyChainInfo(chainChaList, IsAreaChainOn);
                }
                break;
        }
    }
   
    /// <summary>
    /// Hides the demo info panel. The time limit is looked up under the stage mode's enum name, for
    /// example "GATE_DEFENSE"; when an entry exists, the battle timer is set to that many seconds.
    /// </summary>
    protected virtual void SceneReadyBattleMode()
    {
        // 데모 화면일 경우에 데모 캐릭터 정보창을 비활성화 한다.
        this.demoCreatureInfo.SetActive(false);
        {
            string modeString = SingleInstance<BattleStageManager>.Instance.stageMode.ToString();
            if (SingleInstance<ClientDataManager>.Instance.DungeonLimitTimeData[modeString] != null)
            {
                int limitSecond = SingleInstance<ClientDataManager>.Instance.DungeonLimitTimeData[modeString].AsInt;
                this.battleTimer.setTime(limitSecond, 0);
            }
        }
    }

    /// <summary>
    /// GATE_DEFENSE hands off to the gate interface. Every other mode shows the incoming monster
    /// info and then reaches StageStartBattle.
    /// </summary>
    protected virtual void StartCameraMoveFinishFinc()
    {
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GATE_DEFENSE:
                {
                    this.GateDefenseInterfaceInfo.GateMonsterStartEvent();
                }
                break;
            default:
                {
                    StartCameraMoveFinishBasic();
                }
                break;
        }
    }

    /// <summary>
    /// 배틀 시작 준비.
    /// 몬스터 선공공격 순서 정보창 or 보스 등장
    /// </summary>
    protected void StartCameraMoveFinishBasic()
    {
        // Only boss, rare and giant monsters of the current wave appear in the alert.
        // StageStartBattle runs when the alert finishes.
        List<MonsterInfo> readyMonsterList = this.CheckNextMonsterInfo();
        MonsterInfoAlert.MonsterInfoDelegate finishCallback = new MonsterInfoAlert.MonsterInfoDelegate(StageStartBattle);
        this.monsterAlertInfo.StartMonsterInfo(readyMonsterList, finishCallback);
    }
    #endregion

    #region 캐릭터 스테이지 시작 연출
    /// <summary>
    /// 씬이 시작되자마자 연출이 있다면 여기서 정리
    /// </summary>
    private void SceneStartScenarioEffectEvent()
    {
        // Only scenario 0 step 1 plays the opening eye effect, after forcing auto skill off and
        // speed 1; StartSceneFunc then runs from the effect's callback. Every other case calls
        // StartSceneFunc directly, so it runs exactly once either way.
        bool isFirstScenario = true;
        {   // 시나리오 등장연출에 대한 정보
            {

                int scenarioNo = MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo;
                if (scenarioNo == 0)
                {
                    int scenarioStepNo = MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo;
                    if (scenarioStepNo == 1)
                    {
                        SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleAutoSkill", "off");
                        SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleSpeed", "1");
                        EyeEffect.ShowEffect(EyeEffect.EyeEffectKind.EndEffect,
                                             new System.Action(StartSceneFunc), false, 2);
                    }
                    else
                        isFirstScenario = false;
                }
                else
                    isFirstScenario = false;
            }
        }
        
        if (!isFirstScenario)
            StartSceneFunc();
    }

    /// <summary>
    /// 씬 시작시
    /// </summary>
    private void StartSceneFunc()
    {
        // Started by name; StopCoroutine("StartSceneTrigger") would be needed to cancel it.
        StartCoroutine("StartSceneTrigger");
    }

    private IEnumerator StartSceneTrigger()
    {
        // Waits one physics step before hiding the prevent popup and checking tutorials.
        yield return new WaitForFixedUpdate();

        PopupInstance<Popup_Prevent>.Hide();
        SingleInstance<TutorialManager>.Instance.CheckAutoInitTutorial();

        // 시작 트리거 이벤트가 존재하면 뒤로 미룬다.
        if (this.CheckBattleScenarioInfo("scene_start") == false)
        {
            SceneStartFunc();
        }
    }

    /// <summary>
    /// 이어 하기 시에 세이브 하였던 객체가 존재하는지 체크 후 저장한 데이타로 
    /// 스테이지를 시작할 수 있게끔 보정해준다.
    /// </summary>        
    private void CheckSaveData()
    {
        // In GATE_DEFENSE, the allied giant takes over the summon timer saved at the end of the
        // previous wave. isSaveData is then cleared so the same saved info is not applied again.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GATE_DEFENSE:
                {
                    CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);

                    if (creature != null)
                    {
                        if (SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.isSaveData == true)
                        {
                            creature.summonGiantTimerInfo = SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo;
                            creature.summonGiantTimerInfo.isSaveData = false;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sends every active character toward its position and spawns wave 1 on the next frame. Chain
    /// info shows after 0.5 seconds and the camera glide starts after 1.5 seconds.
    /// </summary>
    public void SceneStartFunc()
    {
        UpdateBattleDBStatus();
        List<CreatureBasic> Characters = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);

        if (Characters != null)
        {
            for (int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].cachedGameObject.activeSelf == true)
                {
                    Characters[i].StartGoToRemotePosition();
                }
            }
        }

        // 게임 시작신호 주기
        StartCoroutine(startMonsterSpawnDelay(0.0f));

        StartCoroutine("BattleChainEffectShow");

        SceneReadyBattleMode();
        StartCoroutine("startCameraWator");
    }

    /// <summary>
    /// 캐릭터 라인 빌드업 표시
    /// </summary>
    /// <returns></returns>
    private IEnumerator BattleChainEffectShow()
    {
        // In GIANT_BATTLE nothing is shown, matching SceneChainEffectReady, which never prepared
        // chain info for that mode.
        yield return new WaitForSeconds(0.5f);
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GIANT_BATTLE: break;
            default:
                {
                    this.battleChainEffect.StartChainInfo();
                }
                break;
        }
    }

    /// <summary>
    /// After 1.5 seconds the camera eases for 1.5 seconds to the wave 1 base position, keeping its
    /// z at fZcam, and then calls fixedCameraMoveFinish.
    /// </summary>
    private IEnumerator startCameraWator()
    {
        yield return new WaitForSeconds(1.5f);

        Vector3 cameraStartPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
        ActionFinishDelegate moveFinishEvent = new ActionFinishDelegate(fixedCameraMoveFinish);
        cameraStartPos.z = followCamera.fZcam;
        followCamera.commonAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, followCamera, cameraStartPos, 0f, 1.5f, moveFinishEvent);
    }

    /// <summary>
    /// Drops the camera's follow target and continues the start sequence 0.3 seconds later.
    /// </summary>
    private void fixedCameraMoveFinish(GameObject targetObj)
    {
        followCamera.clearFollowInfo();
        StartCoroutine(this.startCameraMoveFinish(0.3f));
    }

    private IEnumerator startCameraMoveFinish(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.StartCameraMoveFinishFinc();
    }

    #endregion

    #region create du
    /// <summary>
    /// Resets per-scene state. Example in GATE_DEFENSE: an HP potion buff with BuffCount 5 and
    /// useHealPotionCount 2 leaves healCount at 3. The wave number is set to 1 here, before
    /// anything reads it.
    /// </summary>
    private void initData()
    {
        // The limit walls and remover stay off until subStageMonsterActiveOn turns them on at
        // battle start.
        SetLimitAreaOnOff(false);
        this.giantStartDelegate = new GiantStartDelegate(this.GiantSummonStart);
        this.removeViewCreature = new List<CreatureBasic>();
        healCount = 0;
        revivePotionCount = 0;
        if (SingleInstance<BattleStageManager>.Instance.userBuffList != null)
        {
            Buff healBuff = SingleInstance<BattleStageManager>.Instance.userBuffList.Find(target => { return target.BuffType == Buff.ENUM_BUFF_TYPE.HP_POTION; });
            Buff reviveBuff = SingleInstance<BattleStageManager>.Instance.userBuffList.Find(target => { return target.BuffType == Buff.ENUM_BUFF_TYPE.REVIVE_POTION; });

            if (healBuff != null)
            {
                healCount = healBuff.BuffCount;

                if (SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.GATE_DEFENSE)
                {
                    healCount -= SingleInstance<PlayGameManager>.Instance.useHealPotionCount;
                }
            }

            if (reviveBuff != null)
            {
                revivePotionCount = reviveBuff.BuffCount;

                if (SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.GATE_DEFENSE)
                {
                    revivePotionCount -= SingleInstance<PlayGameManager>.Instance.useRevivePotionCount;
                }
            }
        }
        updateHealPotionText();
        InterfacePlayer.updateRevivePotionText(revivePotionCount);
        
        // 시작 웨이브 번호
        SingleInstance<BattleStageManager>.Instance.BattleWaveNo = 1;

        this.UserBuffGrid.cachedTransform.localPosition = new Vector3(0f, 300f, 0f);
        ableBuffImageList.Clear();
        List<Buff> buffdatas = SingleInstance<BattleStageManager>.Instance.userBuffList;
        if (buffdatas != null)
        {
            int userBuffCount = 0;
            // All buff sprites are hidden first, then only BUFF-detail items are shown, filling
            // slots in order until the sprite array runs out.
            for (int i = 0; i < this.UserBuffSprite.Length; i++)
            {
                this.UserBuffSprite[i].cachedGameObject.SetActive(false);
            }

            for (int i = 0; i < buffdatas.Count; i++)
            {
                if (buffdatas[i].BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.BUFF && this.UserBuffSprite.Length > userBuffCount)
                {
                    SingleInstance<GameManager>.Instance.setItemImage(this.UserBuffSprite[userBuffCount], buffdatas[i]);
                    this.UserBuffSprite[userBuffCount].cachedGameObject.SetActive(true);
                    this.UserBuffSprite[userBuffCount].cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                    ableBuffImageList.Add(this.UserBuffSprite[userBuffCount]);
                    userBuffCount++;
                }
            }

            // maxPerLine uses the count of all buff entries, not just the ones shown, so every
            // shown icon fits on a single row.
            this.UserBuffGrid.maxPerLine = buffdatas.Count;
            this.UserBuffGrid.Reposition();
            // Parks the buff area small at the top left; BuffInfoShowRator animates it separately
            // from full size.
            buffAreaCached.cachedTransform.localPosition = new Vector3(-642f, 255, 0f);
            buffAreaCached.cachedTransform.localScale = new Vector3(0.35f, 0.35f, 1f);
        }
        else
        {
            this.UserBuffGrid.maxPerLine = 0;
            for (int i = 0; i < this.UserBuffSprite.Length; i++)
            {
                this.UserBuffSprite[i].cachedGameObject.SetActive(false);
            }
        }

        
        alertLabel.text = string.Empty;
        this.stageTitle.SetStateTitle();

        // The black overlay is twice the screen size in each axis, for example 2560 by 1440 for a
        // 1280 by 720 screen.
        this.colorBlackSprite.width = (int)(SingleInstance<PopupManager>.Instance.ScreenSize.x * 2f);
        this.colorBlackSprite.height = (int)(SingleInstance<PopupManager>.Instance.ScreenSize.y * 2f);

        // UI
        this.UiAreaPanel.alpha = 0f;

        // 공격 범위 가이드 효과
        skillRangeEffect.SetSkillRangeBasic();

        // AddMissingComponent reuses an existing Common_Action on the label or adds one.
        this.alertLabelAction = this.alertLabel.cachedGameObject.AddMissingComponent<Common_Action>();
    }

    /// <summary>
    /// Turning on places the limit area at the current wave's base position and resizes the walls.
    /// The remover object is always switched together with the limit area.
    /// </summary>
    private void SetLimitAreaOnOff(bool isOn)
    {
        if (isOn == true)
        {
            LimitAreaCached.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
            SetLimitAreaResize();
        }
        LimitAreaCached.cachedGameObject.SetActive(isOn);
        remover.cachedGameObject.SetActive(isOn);
    }

    /// <summary>
    /// Moves both walls 100 units toward each other over 2 seconds of scaled time; after 1 second
    /// each has moved 50.
    /// </summary>
    private IEnumerator LimitAreaToSmallRator()
    {
        float timer = 0f;
        float duration = 2f;
        float size = 100;
        Vector3 leftPos = this.LimitAreaLeft.cachedTransform.localPosition;
        Vector3 rightPos = this.LimitAreaRight.cachedTransform.localPosition;
        while (true)
        {
            timer += Time.deltaTime;
            bool isFinish = false;
            if (timer > duration)
            {
                timer = duration;
                isFinish = true;
            }

            float perc = timer / duration;
            float toValue = Mathf.Lerp(0f, size, perc);
            this.LimitAreaLeft.cachedTransform.localPosition = leftPos + new Vector3(toValue, 0f, 0f);
            this.LimitAreaRight.cachedTransform.localPosition = rightPos + new Vector3(-toValue, 0f, 0f);
            if (isFinish == true)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Walls sit at plus and minus half of RimitAreaSize; with 2000 they sit at ±1000. The ground
    /// remover is 1.3 times as wide (2600), and the side removers sit at its edges (±1300) at y
    /// 1000. The camera then rechecks its half-area size.
    /// </summary>
    private void SetLimitAreaResize()
    {
        this.LimitAreaLeft.cachedTransform.localPosition = new Vector3(-1f * SingleInstance<BattleDataManager>.Instance.RimitAreaSize * 0.5f, 0f, 0f);
        this.LimitAreaRight.cachedTransform.localPosition = new Vector3(SingleInstance<BattleDataManager>.Instance.RimitAreaSize * 0.5f, 0f, 0f);

        Vector3 tempPos = LimitAreaCached.cachedTransform.localPosition;
        tempPos.y = -600;
        remover.groundRemover.size = new Vector2(SingleInstance<BattleDataManager>.Instance.RimitAreaSize * 1.3f, 100);
        remover.leftRemover.offset = new Vector2(-remover.groundRemover.size.x * .5f, 1000f);
        remover.rightRemover.offset = new Vector2(+remover.groundRemover.size.x * .5f, 1000f);
        followCamera.AreaHalfSizeCheck();
    }
    #endregion

    #region burning system
    /// <summary>
    /// Uses scaled time, so the 0.5 second prevent window lasts longer while the game runs slowly.
    /// </summary>
    private IEnumerator giantGagePreventRator(bool isAliance)
    {
        yield return new WaitForSeconds(0.5f);

        if (isAliance == true)
        {
            this.isPreventGiantGageAliance = false;
        }
        else
        {
            this.isPreventGiantGageEnemy = false;
        }
    }
    #endregion

    protected void ReadyPvpTitle()
    {
        // Loaded from Resources and placed under UICameraArea. It stays hidden until the PvP fight
        // spine is played.
        GameObject titleArea = Resources.Load("Prefabs/PlayGame/PvpTitleArea") as GameObject;
        titleArea = NGUITools.AddChild(this.UICameraArea, titleArea);
        this.pvpTitleArea = titleArea.GetComponent<PvpTitleArea>();
        titleArea.SetActive(false);
    }

    /// <summary>
    /// 스테이지 인터페이스 세팅
    /// </summary>
    protected virtual void InitInterface()
    {
        // The base hides the burning button; stage subclasses extend this method for their own
        // interfaces.
        this.burningButton.cachedGameObject.SetActive(false);
    }

    #region battle text event
    private void readyBattleTextEvent()
    {
        string bundle = "BattleTextEvent_Spine";
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(bundle, bundle);
        // The result of this second call is what gets instantiated under CenterAnchorObject and
        // stored.
        GameObject ani = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(bundle, bundle);
        ani = NGUITools.AddChild(this.CenterAnchorObject, ani);
        battleTextEventSpine = ani.GetComponent<SkeletonAnimation>();
        battleTextEventSpine.cachedRenderer.sortingOrder = 2;
        battleTextEventSpine.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        battleTextEventSpine.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
        battleTextEventSpine.cachedGameObject.SetActive(false);
    }

    public void StartBattleTextEventInfo(BattleTextEvent info)
    {
        Transform kindTransform = null;
        Vector3 kindPoition = new Vector3(0f, 0f, 0f);
        int layer = 0;
        int depth = 2;
        string ani = string.Empty;
        bool isAniChanged = true;
        // Each banner type picks its anchor, animation name and layer and plays a start sound.
        // BATTLE_BOSS also switches the background music to the boss track. BATTLE_NEXT_OUT
        // returns before anything is shown.
        switch (info)
        {
            case BattleTextEvent.BATTLE_START: // 첫 시작
                kindTransform = this.CenterAnchorTransform;
                ani = "battle_start";
                layer = 11;
                SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battle_start");
                break;
            case BattleTextEvent.BATTLE_NEXT_IN: // 다음 시작
                kindTransform = this.CenterAnchorTransform;
                ani = "next_wave";
                layer = 11;
                SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battle_start");
                break;
            case BattleTextEvent.BATTLE_NEXT_OUT:   // 다음 시작 이벤트 없음.
                isAniChanged = false;
                return;
            case BattleTextEvent.BATTLE_BOSS:    // 보스 등장 브레틀
                SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_PlayGame_Basic", "battleBoss", true, true, false);
                kindTransform = this.CenterAnchorTransform;
                ani = "boss_appears";
                layer = 11;
                SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battle_start");
                break;
        }

        // The banner plays on time-independent animation at 1.2 scale with sorting order 2.
        this.battleTextEventSpine.cachedGameObject.SetActive(true);
        if (isAniChanged == true)
        {
            battleTextEventSpine.cachedTransform.parent = kindTransform;
            battleTextEventSpine.cachedGameObject.layer = layer;
            battleTextEventSpine.cachedTransform.localPosition = kindPoition;
        }
        battleTextEventSpine.cachedTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
        battleTextEventSpine.cachedGameObject.GetComponent<Renderer>().sortingOrder = depth;
        battleTextEventSpine.state.SetAnimation(0, ani, false);
        battleTextEventSpine.IgnoreTimeScale = true;
        // Every call adds another End handler to the same spine state; all of them only deactivate
        // the banner object.
        battleTextEventSpine.state.End += delegate(Spine.AnimationState state, int trackIndex)
        {
            battleTextEventSpine.cachedGameObject.SetActive(false);
            return;
        };
    }
    #endregion

    /// <summary>
    /// 거함을 쓰기 전까지 모아지는 메뉴 처리
    /// </summary>
    public void ClickGiantButton()
    {
        // The click bounce plays even when the summon is refused. The checks then require an
        // active battle, no skill-ready freeze and a nonzero time scale.
        StaticCoroutine.Instance.PingPong(this.InterfacePlayer.interfaceGiantArea.GiantClickEffectArea, delay: 0f);
        if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == false)
            return;
        if (SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng == true || SingleInstance<BattleDataManager>.Instance.AllGameTimeScale == 0f)
        {
            return;
        }
        CreatureBasic playerGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);

        // No summon while the allied giant is missing, dead or already in giant mode.
        if (playerGiant == null || playerGiant.IsDead == true || playerGiant.isGiantModeOn == true)
        {
            // 소환할 거함이 없음.

            return;
        }

        // The stage-mode restriction is bypassed when test data status is set (ClickBurningButton
        // sets it) or during scenario 0 step 8.
        bool isForceOn = false;
        if (SingleInstance<BattleDataManager>.Instance.isTestDataStatus == true)
        {
            isForceOn = true;
        }
        else if (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 0
                    && MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo == 8)
        {
            isForceOn = true;
        }

        if (isForceOn == false && SingleInstance<GameManager>.Instance.IsAbleGiantSummon(SingleInstance<BattleStageManager>.Instance.stageMode, SingleInstance<BattleStageManager>.Instance.BattleWaveNo) == false)
        {
            switch (SingleInstance<BattleStageManager>.Instance.stageMode)
            {
                case BattleStageMode.ARENA_BATTLE:
                    SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(SingleInstance<StringManager>.Instance.getString("GiantLimitBattleModeComment"), Color.yellow, 50);
                    break;
                default:
                    SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(SingleInstance<StringManager>.Instance.getString("GiantLimitComment"), Color.yellow, 50);
                    break;
            }

            return;
        }

        // If the soul count is not yet full, the click goes to the minimi instead. The touch guide
        // is turned off when the minimi accepts it.
        if (playerGiant.summonGiantTimerInfo.giantSummonSoulCount != playerGiant.summonGiantTimerInfo.giantSummonSoulTotal)
        {
            // 자동으로 전환해 달라고 스타트 이펙트 처리.
            GiantMinimi giantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true);
            if (giantMinimi != null && giantMinimi.ClickGiantMinimiValue())
            {
                InterfacePlayer.interfaceGiantArea.SetTouchGuideEffect(false);
            }
            return;
        }

        // A full gauge starts the summon: input is frozen through isSkillReadyStopIng, and the
        // minimi's transform effect calls StartPlayerGiantEffect when it ends.
        SingleInstance<BattleDataManager>.Instance.IsExecuteGiantSummon = true;
        SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
        SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true).SetMinimiToGiantEffect(StartPlayerGiantEffect);
    }

    public void StartPlayerGiantEffect()
    {
        // Starts the shared allied giant effect and switches the giant interface to its active
        // state.
        GiantEffectCreatures(true, true);
        InterfacePlayer.interfaceGiantArea.StartGiantInterface(true);
    }

    /// <summary>
    /// 거함 모드로 들어 갈 캐릭터에 대한 세팅
    /// </summary>
    /// <param name="targetGiant"></param>
    public void SetStartGiantMode(CreatureBasic targetGiant)
    {
        // Clearing the front cache makes the next FindFrontBackAliance call rescan, so the giant
        // can be picked up as front.
        this.frontAliance = null;
        // 소환 게이지 0
        targetGiant.summonGiantTimerInfo.giantSummonSoulCount = 0;
        // Starts the giant fully charged for its duration, with the soul gauge emptied so it must
        // refill before the next summon.
        targetGiant.summonGiantTimerInfo.giantDurationAmount = 1.0f;

        // 거함 모드 상태 처리
        targetGiant.isGiantModeOn = true;
        targetGiant.PhysicCol.enabled = true;
        targetGiant.CreatureCol.enabled = true;
        targetGiant.IsImmuneDamageStatus = false;

        // 대상 크리처를 활성화 (스테이지 페이드 아웃 이후 흰색 연기 알파 효과)
        targetGiant.setCreatureOn(true);

        // 따라가라
        followCamera.isFollowMarginFree = false;
        // Moves the camera target back to the wave base position unless a skill-ready freeze is
        // active.
        this.setAutoTargetCamera(false, null);

        // 스파인 애니메이션 강제 정지 강제로 풀어줘~
        targetGiant.skeletonAnimation.IgnoreTimeScale = false;
        targetGiant.skeletonAnimation.isSkeletonForceStop = false;
        // Lifts the freeze set by ClickGiantButton and GiantEffectCreatures, so the battle resumes
        // once the giant is live.
        SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = false;
        SingleInstance<BattleDataManager>.Instance.SetAllStop(false);
        SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.setGiantButtonOn(true);
    }

    /// <summary>
    /// 거함 모드를 종료
    /// </summary>
    /// <param name="targetGiant"></param>
    public void SetFinishGiantMode(CreatureBasic targetGiant, bool isWaveFinish)
    {
        // GiantBattleOff may defer the shutdown. The freeze and end effects below run either way,
        // and WaitFrameForFinishbool later unfreezes the battle.
        this.GiantBattleOff(targetGiant);

        // 이펙트 후처리
        SingleInstance<BattleDataManager>.Instance.SetAllStop(true);
        this.GiantEffectCreatures(targetGiant.isOriginAliance(), false, isWaveFinish);
    }

    /// <summary>
    /// 거함 모드가 종료된 이후 스타트 이펙트 처리
    /// </summary>
    public void GiantBattleOff(CreatureBasic targetGiant, bool isForce = false)
    {
        // While the battle is running and isForce is false, a giant in action1 to action4 or with
        // a skill ready is not shut down here. Instead isGiantActionFinishListener is set and
        // giant mode stays on. Otherwise the giant is shut down at once: auto control off, an
        // immunity dummy buff, colliders off and the white fade-out.
        bool isDirectOff = true;
        if (!isForce && SingleInstance<BattleDataManager>.Instance.isBattleStatus == true)
        {
            // 거함 종료 모드
            bool isDirectClear = false;
            switch (targetGiant.skeletonAnimation.AnimationName)
            {
                case "action1":
                case "action2":
                case "action3":
                case "action4":
                    isDirectClear = true;
                    break;
            }

            if (isDirectClear == true || targetGiant.isSkillReady == true)
            {
                isDirectOff = false;
                targetGiant.summonGiantTimerInfo.isGiantActionFinishListener = true;
            }
        }

        if (isDirectOff == true)
        {
            targetGiant.summonGiantTimerInfo.isGiantActionFinishListener = false;
            targetGiant.AutoControl(false);
            targetGiant.isGiantModeOn = false;

            // 무적 처리
            SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(new EtcOption((int)ENUM_ETC_OPTION.IMMUNE_BUFF_DUMMY, 1, 0, 0, EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT), targetGiant);

            // 거함 피니시 이펙트
            targetGiant.PhysicCol.enabled = false;
            targetGiant.CreatureCol.enabled = false;
            targetGiant.IsImmuneDamageStatus = true;

            this.SetTargetGiantOutEffect(targetGiant);
        }
    }

    /// <summary>
    /// 거함 종료시 이펙트를 처리시 하얀색으로 처리되는 효과 시간 소요 하얀색 처리 보정
    /// </summary>
    /// <param name="targetGiant"></param>
    private void SetTargetGiantOutEffect(CreatureBasic targetGiant)
    {
        // Fades the giant to full white over 1 second of unscaled time, then shrinks it.
        CreatureWhiteEffectDelegate callback = new CreatureWhiteEffectDelegate(this.SetTargetGiantOutEffectFinish);
        StartCoroutine(this.CreatureWhileEffectRator(targetGiant, 1f, 1f, callback));
    }

    /// <summary>
    /// 거함 색상 변화가 끝나면 축소하여 이펙트 표시
    /// </summary>
    /// <param name="targetCreature"></param>
    private void SetTargetGiantOutEffectFinish(CreatureBasic targetCreature)
    {
        // Squashes the giant to scale (0, 20, 1) over 0.2 seconds; the callback is chosen by the
        // giant's side.
        if (targetCreature.isOriginAliance() == true)
        {
            targetCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetCreature.skeletonAnimation, new Vector3(0, 20, 1f), 0f, 0.2f, this.SetAlianceGiantSceleEffectFinish);
        }
        else
        {
            targetCreature.skeletonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetCreature.skeletonAnimation, new Vector3(0, 20, 1f), 0f, 0.2f, this.SetEnemyGiantSceleEffectFinish);
        }
    }
    /// <summary>
    /// After the squash, the minimi (when present) plays its return effect and the giant's looks
    /// are restored while it stays invisible.
    /// </summary>
    private void SetAlianceGiantSceleEffectFinish(GameObject targetObj)
    {
        bool isAliance = true;
        GiantMinimi giantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(isAliance);

        // fix - 예외사항 제어 필요.
        if (giantMinimi != null)
        {
            giantMinimi.SetGiantToMinimiEffect();
        }

        this.RecoverGiantBasicInfo(SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance));
    }
    private void SetEnemyGiantSceleEffectFinish(GameObject targetObj)
    {
        bool isAliance = false;
        GiantMinimi giantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(isAliance);

        // fix - 예외사항 제어 필요.
        if (giantMinimi != null)
        {
            giantMinimi.SetGiantToMinimiEffect();
        }

        this.RecoverGiantBasicInfo(SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance));
    }


    /// <summary>
    /// 거함 크기 축소 해제 처리
    /// </summary>
    /// <param name="targetGiant"></param>
    private void RecoverGiantBasicInfo(CreatureBasic targetGiant)
    {
        // Resets the giant to alpha 0, its configured scale and no whiteness, ready for the next
        // summon's fade-in. A null giant is ignored.
        if (targetGiant != null)
        {
            targetGiant.StopDamageWhiteEffect();
            targetGiant.skeletonAnimation.SpineColor = new Color(1f, 1f, 1f, 0f);
            targetGiant.skeletonAnimation.cachedTransform.localScale = SingleInstance<CreateCharacterManager>.Instance.GiantScaleInfo(targetGiant.ability.mInfo.CharNo);
            targetGiant.skeletonAnimation.WhiteValue = 0;
        }
    }

    public delegate void CreatureWhiteEffectDelegate(CreatureBasic targetObj);

    public delegate void FlyFinishDelegate(GameObject targetObj);

    /// <summary>
    /// 캐릭터 색상을 하얗게 만들어 주는 공통 함수
    /// 원본 크리에쳐도 이 효과를 사용하나 원본 크리에쳐는 색상을 원본으로 되돌리는 처리는 없다.
    /// 색 값을 재조정하는 구조가 아니기 때문.
    /// </summary>
    /// <returns></returns>
    public IEnumerator CreatureWhileEffectRator(CreatureBasic targetCreature, float toValue, float duration, CreatureWhiteEffectDelegate finishCallback)
    {
        targetCreature.StopDamageWhiteEffect();
        float startValue = targetCreature.skeletonAnimation.WhiteValue;

        float timer = 0f;
        float lerpTime = duration;
        while (true)
        {
            timer += Time.unscaledDeltaTime;
            bool isFinish = false;
            if (timer > lerpTime)
            {
                timer = lerpTime;
                isFinish = true;
            }
            float t = timer / lerpTime;

            targetCreature.skeletonAnimation.WhiteValue = Mathf.Lerp(startValue, toValue, t);

            if (isFinish == true)
            {
                targetCreature.skeletonAnimation.WhiteValue = toValue;
                if (finishCallback != null)
                {
                    finishCallback(targetCreature);
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// 공통 거함 상태 이펙트 처리 미니미도 처리됨
    /// </summary>
    /// <param name="isStart"></param>
    public void GiantEffectCreatures(bool isAliance, bool isStart, bool isAllWaveFinish = false)
    {
        if (isStart)
        {
            // 이펙트 시작시 모든 캐릭터가 배틀에서 제어 못하도록 준비
            SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
            followCamera.clearFollowInfo();
            SingleInstance<BattleDataManager>.Instance.SetAllStop(true);

            // 스타트 시짐의 거함에 대한 처리 연출시 타임 스케일을 제어하는 이유로 이펙트 상 처리를 멈추는 처리를 한다.
            CreatureBasic targetGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance);
            targetGiant.skeletonAnimation.SpineColor = new Color(1f, 1f, 1f, 0f);
            targetGiant.skeletonAnimation.IgnoreTimeScale = true;
        }

        // getSceneControl() returns this controller, which onInit registered.
        SingleInstance<BattleDataManager>.Instance.getSceneControl().giantBehindArea.StartLightEffect(isStart);
        SingleInstance<BattleDataManager>.Instance.getSceneControl().stageBgEffect.StartStageBgLayerEffect(isStart);  //스테이지 바닥 레이어 이펙트 처리
        // 처리를 공통으로 한다.
        List<CreatureBasic> targetCreatureList = getGiantCreatures(isAliance, isStart);
        GiantCreatureRator(targetCreatureList, isAliance, isStart, isAllWaveFinish);

        // 거함이 있을경우
        if (isStart)
        {
            GiantMinimi giantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(isAliance);
            if (giantMinimi != null)
            {
                giantMinimi.IsGiantPassiveOn = false;
                giantMinimi.ClearMinimiStatusEvent();
            }
        }
    }

    /// <summary>
    /// 초기화 시점 등으로 관리
    /// </summary>
    /// <param name="isInit">초기화시 관리 됨. false면 이로직은 스킵한다.</param>
    /// <param name="isAliance"></param>
    /// <returns></returns>
    private List<CreatureBasic> getGiantCreatures(bool isAliance, bool isInit = false)
    {
        List<CreatureBasic> targetForceList = null;
        if (isAliance)
        {
            targetForceList = this.alianceGiantCreaturesList;
        }
        else
        {
            targetForceList = this.enemyGiantCreatureList;
        }

        // Refills the side's snapshot with creatures that are alive and under auto control;
        // without isInit the previous snapshot is returned unchanged.
        if (isInit)
        {
            targetForceList.Clear();

            List<CreatureBasic> targetCreatureList = null;
            if (isAliance)
            {
                targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
            }
            else
            {
                targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
            }

            for (int i = 0; i < targetCreatureList.Count; i++)
            {
                if (targetCreatureList[i].IsDead == false && targetCreatureList[i].IsAutoControl == true)
                {
                    targetForceList.Add(targetCreatureList[i]);
                }
            }
        }

        return targetForceList;
    }

    /// <summary>
    /// 거함 스타트에 대한 신호 체킹 나머지는 이펙트 끝나면 shask 없앤다.
    /// </summary>
    /// <param name="isAliance"></param>
    /// <param name="frontMyTeamPos"></param>
    private void GiantSummonStart(bool isAliance, Vector3 frontMyTeamPos)
    {
        // Reached either directly or through giantSummonMaker's callback. It places and fades in
        // the giant, then starts the giant camera motion.
        StageGiantEvent(isAliance, frontMyTeamPos); // 거함 지호랑 처럼 1.8 배 스케일 키우는 처리가 추가됨
        giantCameraAction.SetBasicStartMotionCamera(SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance), true);
    }

    /// <summary>
    /// 이펙트 처리 후 처리
    /// </summary>
    /// <param name="listCreatures"></param>
    /// <param name="isAliance"></param>
    /// <param name="isStart"></param>
    private void GiantCreatureRator(List<CreatureBasic> listCreatures, bool isAliance, bool isStart, bool isAllWaveFinish)
    {
        // The start path finds where the giant should appear. For allies this is the front ally,
        // found without giants. For enemies, after scenario 0 step 8 it is the monster with CharNo
        // 3 (position stays at zero if none is found); otherwise it is the front enemy.
        if (isStart == true)
        {
            Vector3 frontMyTeamPos = new Vector3();
            if (isAliance == true)
            {
                frontMyTeamPos = this.FindFrontBackAliance(true, false).creatureTransform.localPosition;
            }
            else
            {
                bool isBossStage = false;
                {
                    int lastScenarioNo = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioNo;
                    int lastScenarioStepNo = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioStepNo;
                    if (lastScenarioNo == 0)
                    {
                        if (lastScenarioStepNo == 8)
                        {
                            isBossStage = true;
                            List<CreatureBasic> moncreatures = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
                            for (int i = 0; i < moncreatures.Count; i++)
                            {
                                if (moncreatures[i].ability.mInfo.CharNo == 3)
                                {
                                    frontMyTeamPos = moncreatures[i].creatureTransform.localPosition;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (isBossStage == false)
                {
                    frontMyTeamPos = this.FindFrontBackEnemy(true, false).creatureTransform.localPosition;
                }
            }

            // 거함 이펙트 사용 유무
            bool isUseGiantEffect = SingleInstance<GameManager>.Instance.IsGiantEffect;
            // Players still in scenario 0 always see the summon effect, whatever the setting says.
            if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0) isUseGiantEffect = true;

            if (isAliance == true)
            {
                if (isUseGiantEffect)
                {
                    if (this.giantSummonMaker == null)
                    {
                        GameObject effect = Resources.Load("Prefabs/PlayGame/GiantSummonMaker") as GameObject;
                        effect = NGUITools.AddChild(cachedGameObject, effect);
                        this.giantSummonMaker = effect.GetComponent<GiantSummonMaker>();
                    }

                    CreatureBasic giantData = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance);
                    // The effect index is CharNo minus 900, so CharNo 903 gives index 3.
                    int index = giantData.ability.mInfo.CharNo - 900;
                    this.giantSummonMaker.SetGiantSummonInfo(index, this.giantStartDelegate, isAliance, frontMyTeamPos);
                    this.giantSummonMaker.SetGiantStartEffect();
                }
                else
                {
                    this.GiantSummonStart(isAliance, frontMyTeamPos);
                }
            }
            else
            {
                // fix -- 거함 이펙트 만들기 하지 않고 즉시 처리
                this.GiantSummonStart(isAliance, frontMyTeamPos);
            }
            return;
        }
        else
        {
            // The end path waits a frame before unfreezing and restoring music and interface.
            StartCoroutine(this.WaitFrameForFinishbool(listCreatures, isAliance));
            return;
        }
    }

    /// <summary>
    /// 거함 물리 처리 시점
    /// </summary>
    /// <param name="targetCreature"></param>
    private void CreatureGiantFlyFinish(CreatureBasic targetCreature)
    {
        // Switches off gravity and the creature collider for the given creature.
        targetCreature.GetComponent<Rigidbody2D>().gravityScale = 0f;
        targetCreature.CreatureCol.enabled = false;
    }

    /// <summary>
    /// The giant appears at the found x position but on the ground line GroundBasicY. It fades in
    /// on unscaled time while playing start_motion once, with the matching start particle behind
    /// it.
    /// </summary>
    private void StageGiantEvent(bool isAliance, Vector3 frontMyTeamPos)
    {
        CreatureBasic giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance);
        giant.setCreatureOn(false);
        // 이펙트 시작
        giant.skeletonAnimation.IgnoreTimeScale = true;
        giant.skeletonAnimation.isSkeletonForceStop = false;

        frontMyTeamPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
        giant.cachedTransform.localPosition = frontMyTeamPos;

        StartCoroutine(this.GiantSpineAlphaOn(giant));
        giant.SetAnimation(0, "start_motion", false);

        giantBehindArea.SetGiantStartParticle(giant.ability.mInfo.CharNo);
    }

    /// <summary>
    /// Alpha equals elapsed unscaled seconds, so it reaches 0.5 after half a second and the loop
    /// ends at 1 second.
    /// </summary>
    private IEnumerator GiantSpineAlphaOn(CreatureBasic targetGiant)
    {
        float timer = 0f;
        SkeletonAnimation targetSkeleton = targetGiant.skeletonAnimation;
        while (true)
        {
            timer += Time.unscaledDeltaTime;
            float toAlpha = Mathf.Lerp(0f, 1f, timer);
            targetSkeleton.SpineColor = new Color(1f, 1f, 1f, toAlpha);

            if (toAlpha >= 1f)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// 스테이지별, 특정 상황에 맞는 BGM 플레이
    /// </summary>
    private void playStageBgSound()
    {
        string groupName = string.Empty;
        string bgmName = string.Empty;

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GUILD_GREAT_BATTLE:
                groupName = "Sound_BackGround_PlayGame_GuildBattle";
                bgmName = "Guild_Battle_BGM";
                break;
            case BattleStageMode.ARENA_BATTLE:
            case BattleStageMode.RUMBLE_BATTLE:
                groupName = "Sound_BackGround_PlayGame_RumbleMode";
                bgmName = "battle_mode_BGM";
                break;
            case BattleStageMode.GATE_DEFENSE:
                int bgNo = GateDefenseInterface.GetGateBgNo();
                groupName = new StringBuilder("Sound_BackGround_PlayGame_ChallengeMode").AppendFormat("_{0}", bgNo).ToString();
                bgmName = new StringBuilder("challenge_mode").AppendFormat("{0}_BGM", bgNo).ToString();
                break;
            case BattleStageMode.GIANT_BATTLE:
                groupName = "Sound_BackGround_PlayGame_ChallengeMode_1";
                bgmName = "challenge_mode1_BGM";
                break;
            case BattleStageMode.AdventDungeon:
                groupName = "Sound_BackGround_PlayGame_ChallengeMode_3";
                bgmName = "challenge_mode3_BGM";
                break;
            default:
                {
                    int bigStageNo = SingleInstance<BattleStageManager>.Instance.BigStageNo;
                    groupName = new StringBuilder("Sound_BackGround_PlayGame").AppendFormat("_{0}", bigStageNo).ToString();
                    bgmName = new StringBuilder("StageBg").AppendFormat("{0}", bigStageNo).ToString();
                    break;
                }
        }

        if (string.IsNullOrEmpty(groupName) == false && string.IsNullOrEmpty(bgmName) == false)
        {
            SingleInstance<SoundManager>.Instance.playBackGround(groupName, bgmName, true, true, false);
        }
    }

    private IEnumerator WaitFrameForFinishbool(List<CreatureBasic> targetCreatureList, bool isAliance)
    {
        // The one-frame wait lets the end effects settle before the zoom is reset and the battle
        // unfrozen.
        yield return null;
        followCamera.setCameraChangeSize(followCamera.zeroZoom);
        SingleInstance<BattleDataManager>.Instance.SetAllStop(false);

        bool isBossExist = false;
        List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
        // Any boss in monster list 0 switches to boss music, whether alive or not; otherwise the
        // stage music restarts.
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i].creatureMonsterScript.isBoss)
            {
                isBossExist = true;
                break;
            }
        }

        if (isBossExist == true)
        {
            SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_PlayGame_Basic", "battleBoss", true, true, false);
        }
        else
        {
            playStageBgSound();
        }

        yield return null;

        // Only an allied giant's end switches the giant interface and button off.
        if (isAliance == true)
        {
            this.InterfacePlayer.interfaceGiantArea.StartGiantInterface(false);
            SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.setGiantButtonOn(false);
        }
    }

    /// <summary>
    /// Restores gravity 1, zero velocity and colliders for every creature in the side's existing
    /// snapshot; getGiantCreatures is called without isInit here.
    /// </summary>
    private void PingpongFinishCallback(GameObject targetObj)
    {
        CreatureBasic targetCreature = targetObj.GetComponent<CreatureBasic>();
        targetCreature.giantCreatureParticle.cachedGameObject.SetActive(false);
        if (targetCreature != null)
        {
            // 이펙트 종료시에 거함의 경우를 제대로 중력가 처리 한다.
            List<CreatureBasic> targetForceList = getGiantCreatures(targetCreature.isOriginAliance());
            for (int i = 0; i < targetForceList.Count; i++)
            {
                targetForceList[i].GetComponent<Rigidbody2D>().gravityScale = 1f;
                targetForceList[i].GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
                targetForceList[i].GetComponent<Rigidbody2D>().angularVelocity = 0f;
                targetForceList[i].CreatureCol.enabled = true;

            }
        }
    }

    /// <summary>
    /// 거함 배경 이펙트 선 준비
    /// </summary>
    /// <param name="playerGiant"></param>
    /// <param name="enemyGiant"></param>
    public void readyGiantSkill(int playerGiant, int enemyGiant)
    {
        // In GIANT_BATTLE the enemy index passed in is replaced by the first giant monster's
        // CharNo minus 900, when such a monster exists.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GIANT_BATTLE:
                {
                    CreatureBasic enemyGiantInfo = null;
                    List<CreatureBasic> monsters = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
                    for (int i = 0; i < monsters.Count; i++)
                    {
                        if (monsters[i].isGiantCreature == true)
                        {
                            enemyGiantInfo = monsters[i];
                            break;
                        }
                    }

                    if (enemyGiantInfo != null)
                    {
                        enemyGiant = enemyGiantInfo.ability.mInfo.CharNo - 900;
                    }
                }
                break;
        }

        giantBehindArea.ReadyGiantBehindArea(playerGiant, enemyGiant);
        giantStartEffect.SetGiantInfo(playerGiant, enemyGiant);
    }

    /// <summary>
    /// Both PvP spine helpers need ReadyPvpTitle to have created pvpTitleArea.
    /// </summary>
    protected void readyPvpFightSpine()
    {
        this.pvpTitleArea.readyPvpFightSpine();
    }

    protected void playPvpFightSpine()
    {
        this.pvpTitleArea.playPvpFightSpine();
    }

    /// <summary>
    /// 카메라 타겟 초기화
    /// </summary>
    private void readyCameraTarget()
    {
        this.CameraTargetCached.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
        this.CameraTargetCached.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
    }

    #region start scene effect rator
    /// <summary>
    /// 몬스터 준비 및 출현 순서
    /// </summary>
    /// <returns></returns>
    private IEnumerator startMonsterSpawnDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        SingleInstance<BattleDataManager>.Instance.SetStageSizeInfo(1);
        NextBattleMonsterReady(1);
    }

    /// <summary>
    /// 몬스터 활성화 처리 서브 스테이지가 바뀔 때, 사용된다.
    /// 파티 캐릭터를 활성화 할 때 어떤 루틴을 돌릴것인가
    /// </summary>
    /// <param name="targetCreature">없을 수 있음</param>
    /// <param name="order"></param>
    public void StageCreaturesStartSetting(CreatureBasic targetCreature, int order = 0)
    {
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GUILD_GREAT_BATTLE:
                {
                    List<Creature> myCreatures = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE);
                    List<Creature> rivalCreatures = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
                    if (targetCreature.isOriginAliance())
                    {
                        if (myCreatures[0].CharTag == targetCreature.ability.CharTag)
                        {
                            targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default, false, true, 0f, FollowCamera.ZoomStatus.Default);
                            targetCreature.setCreatureOn(false);
                        }
                        else
                        {
                            targetCreature.cachedGameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (rivalCreatures[0].CharTag == targetCreature.ability.CharTag)
                        {
                            this.monsterSpawn.Spawn(order, true, false, false, false);
                        }
                        else
                        {
                            this.monsterSpawn.Spawn(order, false, false, false, false);
                        }
                    }
                }
                break;
            case BattleStageMode.RUMBLE_BATTLE:
                {
                    List<Creature> myCreatures = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE);
                    List<Creature> rivalCreatures = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
                    if (targetCreature.isOriginAliance())
                    {
                        if (myCreatures[0].CharTag == targetCreature.ability.CharTag)
                        {
                            targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default, false, true, 0f, FollowCamera.ZoomStatus.Default);
                            targetCreature.setCreatureOn(false);
                        }
                        else
                        {
                            targetCreature.cachedGameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (rivalCreatures[0].CharTag == targetCreature.ability.CharTag)
                        {
                            this.monsterSpawn.Spawn(order, true, false, false, false);
                        }
                        else
                        {
                            this.monsterSpawn.Spawn(order, false, false, false, false);
                        }
                    }
                }
                break;
            case BattleStageMode.GATE_DEFENSE:
                {
                    // GATE_DEFENSE brings back only living allies; dead ones stay deactivated.
                    // Enemies spawn with the first flag false.
                    if (targetCreature.isOriginAliance())
                    {
                        if (targetCreature.IsDead == false)
                        {
                            targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default, false, true, 0f, FollowCamera.ZoomStatus.Default);
                            targetCreature.setCreatureOn(false);
                        }
                        else
                        {
                            targetCreature.cachedGameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        this.monsterSpawn.Spawn(order, false, false, false, false);
                    }
                }
                break;
            case BattleStageMode.GIANT_BATTLE:
                {
                    if (targetCreature.isOriginAliance())
                    {
                        // In GIANT_BATTLE, allies with InterfaceNo 1 to 3 are left as they are and
                        // every other ally is deactivated.
                        switch (targetCreature.InterfaceNo)
                        {
                            case 1:
                            case 2:
                            case 3:
                                break;
                            default:
                                targetCreature.cachedGameObject.SetActive(false);
                                break;
                        }
                    }
                    else
                    {
                        this.monsterSpawn.Spawn(order, true, false, false, false);
                    }
                }
                break;

            case BattleStageMode.AdventDungeon:
                {
                    // 보스 던전
                    if (SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().bIsBossDungeon)
                    {
                        if (targetCreature.isOriginAliance())
                        {
                            targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default, false, true, 0f, FollowCamera.ZoomStatus.Default);
                            targetCreature.setCreatureOn(false);
                        }
                        else
                        {
                            // 개별 소환
                            this.monsterSpawn.AdventDungeonBossBattle_Spawn(order, targetCreature, false, false, false);
                        }
                    }
                    else
                    {
                        if (targetCreature.isOriginAliance())
                        {
                            targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default, false, true, 0f, FollowCamera.ZoomStatus.Default);
                            targetCreature.setCreatureOn(false);
                        }
                        else
                        {
                            this.monsterSpawn.Spawn(order, true, false, false, false);
                        }
                    }

                }

                break;
            default:
                {
                    // 우리팀이다.
                    if (targetCreature.isOriginAliance())
                    {
                        targetCreature.setCameraZoom(FollowCamera.ZoomStatus.Default, false, true, 0f, FollowCamera.ZoomStatus.Default);
                        // default 재정비
                        targetCreature.setCreatureOn(false);
                    }
                    else
                    {
                        // 몬스터 활성화
                        this.monsterSpawn.Spawn(order, true, false, false, false);
                    }
                }
                break;
        }
    }

    #endregion

    public void StageStartTitleEffect()
    {
        // Started by name with a 1 second delay; subclasses can override StageStartTitleRator.
        StartCoroutine("StageStartTitleRator", 1f);
    }

    #region 스테이지 스타트 트리거 처리 스킬 시점
    /// <summary>
    /// Dispatches scenario completion by scenario number and step. The key, for example
    /// "ScenarioFinishGuide_0_1" for scenario 0 step 1, is used only in step 1 to start the
    /// coroutine of that name.
    /// </summary>
    public void ScenarioFinishExecuteInfo(ExecuteScenarioInfo lastScenatioInfo)
    {
        int scenarionNo = lastScenatioInfo.scenarioNo;
        int kind = lastScenatioInfo.scenarioStepNo;
        string focusDataKey = new StringBuilder("ScenarioFinishGuide").AppendFormat("_{0}_{1}", scenarionNo, kind).ToString();
        switch (scenarionNo)
        {
            case 0:
                switch (kind)
                {
                    case 1: // 튜토리얼 1번째 튜토리얼
                        {
                            // Step 1 keeps the summon gauge frozen and blocks scenario popups,
                            // then polls through ScenarioFinishGuide_0_1.
                            SingleInstance<BattleDataManager>.Instance.IsGiantSummonGagePrevent = true;
                            // 배틀 스타트
                            StageStartTitleEffect();
                            // 시나리오 정보 방지
                            MonoSingleInstance<ScenarioManager>.Instance.SetPreventPopupSetting(true);
                            StartCoroutine(focusDataKey);
                        }
                        break;
                    case 2: // 아유리나 스킬
                        MonoSingleInstance<ScenarioManager>.Instance.SetPreventPopupSetting(false);
                        {
                            int targetCreatureIndex = 2;
                            // Step 2 inserts a one-shot handler at index 0 of the third creature's
                            // skill button, focuses that button, and moves the scenario to step 6.
                            UIButton focusButton = this.InterfacePlayer.interfaceCreatureList[targetCreatureIndex].skillButton;
                            EventDelegate focusButtonDelegate = new EventDelegate();
                            focusButtonDelegate.Set(this, "ScenarioEventDelegateFunc_0_2");
                            focusButton.onClick.Insert(0, focusButtonDelegate);
                            Popup_ScenarioFocus focusInfo = PopupInstance<Popup_ScenarioFocus>.Show();
                            focusInfo.AddObjectForScenario(focusButton.cachedGameObject);
                            MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo = 6;
                        }
                        break;
                    case 3: // 아유리 스킬 대사 끝 이후 전투 시작 (강제다)
                        // Step 3 moves the scenario to step 5 and starts the battle.
                        MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo = 5;
                        BattleStart();
                        break;
                    case 4:
                        // Step 4 moves the burning button 1000 units left, then adds a one-shot
                        // focus handler on it.
                        this.burningButton.cachedTransform.localPosition -= new Vector3(1000, 0, 0f);
                        {
                            UIButton focusButton = this.burningButton;
                            EventDelegate focusButtonDelegate = new EventDelegate();
                            focusButtonDelegate.Set(this, "ScenarioEventDelegateFunc_0_4");
                            focusButton.onClick.Insert(0, focusButtonDelegate);
                            Popup_ScenarioFocus focusInfo = PopupInstance<Popup_ScenarioFocus>.Show();
                            focusInfo.AddObjectForScenario(focusButton.cachedGameObject);
                        }
                        break;
                    case 6:
                        // Step 6 starts the battle, then 7 seconds later freezes time at the first
                        // point where that is allowed and fires the "always" trigger.
                        BattleStart();
                        StartCoroutine(this.CheckBattleScenarioInfoRator(7f, "always", true));
                        break;
                    case 7:
                        // Step 7 releases the summon gauge, fills the allied giant's souls, clears
                        // the timer fill, enables the giant button's collider and focuses it.
                        SingleInstance<BattleDataManager>.Instance.IsGiantSummonGagePrevent = false;
                        {
                            CreatureBasic giantData = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
                            if (giantData != null)
                            {
                                giantData.summonGiantTimerInfo.giantSummonSoulCount = giantData.summonGiantTimerInfo.giantSummonSoulTotal;
                                giantData.summonGiantTimerInfo.giantSummonSoulAmount = 1f;
                            }
                        }
                        {
                            UIButton focusButton = this.InterfacePlayer.interfaceGiantArea.GiantButton;
                            this.InterfacePlayer.interfaceGiantArea.giantSummonTimerSprite.fillAmount = 0f;
                            focusButton.GetComponent<BoxCollider>().enabled = true;
                            EventDelegate focusButtonDelegate = new EventDelegate();
                            focusButtonDelegate.Set(this, "ScenarioEventDelegateFunc_0_7");
                            focusButton.onClick.Insert(0, focusButtonDelegate);
                            Popup_ScenarioFocus focusInfo = PopupInstance<Popup_ScenarioFocus>.Show();
                            focusInfo.AddObjectForScenario(focusButton.cachedGameObject);
                        }
                        break;
                    case 8:
                        GiantEffectCreatures(false, true, false);
                        break;
                    case 9:
                        {
                            // Step 9 fades out the monster with CharNo 3 and lifts the enemy
                            // giant's skill pause.
                            List<CreatureBasic> monsterDatas = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
                            CreatureBasic foreMonster = null;
                            for (int i = 0; i < monsterDatas.Count; i++)
                            {
                                if (monsterDatas[i].ability.mInfo.CharNo == 3)
                                {
                                    foreMonster = monsterDatas[i];
                                    break;
                                }
                            }
                            StartCoroutine(this.ScenarioFinishGuide_0_9(foreMonster, 3f));
                            SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false).actionDector.SkillTimePauseOff();
                        }
                        break;
                    case 10:
                        StartCoroutine(ScenarioFinishGuide_0_10());
                        break;
                    case 24:
                        BattleStart();
                        break;
                    case 26:
                        {
                            // HomeButton is looked up by name in the scene and must exist when
                            // these steps finish.
                            GameObject targetButton = GameObject.Find("HomeButton").gameObject;
                            Popup_ScenarioFocus focusInfoClone = PopupInstance<Popup_ScenarioFocus>.Show();
                            focusInfoClone.AddObjectForScenario(targetButton);
                        }
                        break;
                    case 25:    break;
                }
                break;
            case 1: // 캐릭터 스킬 튜토리얼
                switch (kind)
                {
                    case 33:
                        {
                            GameObject targetButton = GameObject.Find("HomeButton").gameObject;
                            Popup_ScenarioFocus focusInfoClone = PopupInstance<Popup_ScenarioFocus>.Show();
                            focusInfoClone.AddObjectForScenario(targetButton);
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Time may be frozen only while no skill-ready freeze is active and the game time scale is not
    /// already 0.
    /// </summary>
    private bool isAbleStopStatus()
    {
        bool isAbleTimeStop = true;
        if (SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng == true || SingleInstance<BattleDataManager>.Instance.AllGameTimeScale == 0f)
        {
            isAbleTimeStop = false;
        }

        return isAbleTimeStop;
    }

    /// <summary>
    /// The delay uses scaled time. With isPauseTimeScale, it polls every frame until a freeze is
    /// allowed, then sets the time scale to 0 before the trigger check so the scenario popup opens
    /// on a stopped battle.
    /// </summary>
    private IEnumerator CheckBattleScenarioInfoRator(float delay, string strTriger, bool isPauseTimeScale = false)
    {
        yield return new WaitForSeconds(delay);

        if (isPauseTimeScale == true)
        {
            while (true)
            {
                if (isAbleStopStatus() == true)
                {
                    SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0f;
                    break;
                }
                yield return null;
            }
        }

        MonoSingleInstance<ScenarioManager>.Instance.SetPreventPopupSetting(false);
        CheckBattleScenarioInfo(strTriger);
    }

    #region 시나리오 팝업 타이머 지연되는 방식
    /// <summary>
    /// Hides the focus popup and restores time scale 1. The handler is removed only on the next
    /// frame, after the current click has finished running the onClick list.
    /// </summary>
    private void ScenarioEventDelegateFunc_0_2()
    {
        PopupInstance<Popup_ScenarioFocus>.Hide();
        SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;       // 포커싱시 멈춰 있던 시간을 복구 한다.

        StartCoroutine(ScenarioEventDelegateFunc_0_2_Rator());
    }

    private IEnumerator ScenarioEventDelegateFunc_0_2_Rator()
    {
        yield return null;
        UIButton targetButton = this.InterfacePlayer.interfaceCreatureList[2].skillButton;
        // Removes whatever sits at index 0; this is the handler inserted in step 2 as long as
        // nothing else was inserted in front of it.
        targetButton.onClick.RemoveAt(0);
    }

    private void ScenarioEventDelegateFunc_0_4()
    {
        PopupInstance<Popup_ScenarioFocus>.Hide();
        SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;       // 포커싱시 멈춰 있던 시간을 복구 한다.

        StartCoroutine(ScenarioEventDelegateFunc_0_4_Rator());
    }

    private IEnumerator ScenarioEventDelegateFunc_0_4_Rator()
    {
        yield return null;
        UIButton targetButton = this.burningButton;
        targetButton.onClick.RemoveAt(0);
    }

    private void ScenarioEventDelegateFunc_0_7()
    {
        PopupInstance<Popup_ScenarioFocus>.Hide();
        SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;       // 포커싱시 멈춰 있던 시간을 복구 한다.

        StartCoroutine(ScenarioEventDelegateFunc_0_7_Rator());
    }

    private IEnumerator ScenarioEventDelegateFunc_0_7_Rator()
    {
        yield return null;
        UIButton targetButton = this.InterfacePlayer.interfaceGiantArea.GiantButton;
        targetButton.onClick.RemoveAt(0);
    }

    /// <summary>
    /// Waits 4 seconds, then starts the enemy giant effect.
    /// </summary>
    private IEnumerator ScenarioEventDelegateFunc_0_8_Rator()
    {
        yield return new WaitForSeconds(4f);
        GiantEffectCreatures(false, true, false);
    }
    #endregion
    #region 시나리오 1번째 튜토리얼 종료 이벤트 처리 일시정지 됨
    /// <summary>
    /// Started by name from step 1. After 8 seconds it checks once per second and, as soon as the
    /// battle runs and character 2 of team 0 can use its skill, freezes time and fires "always".
    /// </summary>
    private IEnumerator ScenarioFinishGuide_0_1()
    {
        yield return new WaitForSeconds(8f);

        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == true)
            {
                CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(2, 0);
                if (creature.isAbleStatusSkill == true)
                {
                    SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0f;
                    MonoSingleInstance<ScenarioManager>.Instance.SetPreventPopupSetting(false);
                    CheckBattleScenarioInfo("always");
                    break;
                }
            }
        }
    }
    #endregion
    #region 0번째 튜토리얼 8레벨 보스 몹 상태
    /// <summary>
    /// Stops giant touch, waits 2 seconds, then fades the creature out over duration on an ease-out
    /// sine curve: halfway t becomes sin(π/4) ≈ 0.707, so alpha ≈ 0.293. The boss particle's color
    /// components follow the same curve from 255 to 0.
    /// </summary>
    private IEnumerator ScenarioFinishGuide_0_9(CreatureBasic targetCreature, float duration)
    {
        SingleInstance<BattleDataManager>.Instance.getSceneControl().giantStartEffect.setGiantTouchStop();
        yield return new WaitForSeconds(2f);

        // 사라져간
        float lerpTime = duration;
        float currentLerpTime = 0f;
        float startValue = 1f;
        float endValue = 0f;

        float timer = 0f;
        targetCreature.setSkillReadyParticle();
        ParticleControl bossParticle = targetCreature.bossParticleControl;
        while (true)
        {
            currentLerpTime += Time.deltaTime;

            bool isFinish = false;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            t = Mathf.Sin((t * Mathf.PI) * 0.5f);
            float toValue = Mathf.Lerp(startValue, endValue, t);
            float toValueParticle = Mathf.Lerp(255f, 0f, t);
            targetCreature.skeletonAnimation.SpineColor = new Color(1f, 1f, 1f, toValue);

            if (bossParticle != null)
            {
                bossParticle.SetColor(true, new Color(toValueParticle, toValueParticle, toValueParticle, toValueParticle));
            }

            if (isFinish)
            {
                break;
            }

            yield return null;
        }

        // Fires the "always" trigger 1.5 seconds after the fade ends.
        yield return new WaitForSeconds(1.5f);
        CheckBattleScenarioInfo("always");
    }
    #endregion

    #region 0번째 튜토리얼 마지막 스테이지 옐로 인터페이스 종료 이벤트 처리
    private IEnumerator ScenarioFinishGuide_0_10()
    {
        // Shakes the camera, then after 1 second plays the eye effect whose callback logs the
        // tutorial finish and leaves to the lobby.
        followCamera.setShake(5f, 15f, 1f);
        yield return new WaitForSeconds(1f);

        EyeEffect.ShowEffect(EyeEffect.EyeEffectKind.StartEffect, FirstBattleScenarioFinish, false, 1);
    }

    private void FirstBattleScenarioFinish()
    {
        SingleInstance<PlayGameManager>.Instance.LogDatas(
                            "TUTORIAL_BATTLE_FINISH",
                            SingleInstance<BattleStageManager>.Instance.stageMode,
                            SingleInstance<PlayGameManager>.Instance.TargetStage,
                            0);
        SingleInstance<PlayGameManager>.Instance.SetPlayGameExitLobby();
    }
    #endregion

    #endregion

    /// <summary>
    /// Base behavior: after the delay, moves the camera target to the wave 1 base position.
    /// Overrides may do more.
    /// </summary>
    protected virtual IEnumerator StageStartTitleRator(float delay)
    {
        yield return new WaitForSeconds(delay);

        this.CameraTargetCached.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(1);
    }

    #region 기타 기능 Pass
    /// <summary>
    /// 기타 한번 체크가 필요한 사항 거함 정보 클리어 등.
    /// </summary>
    /// <param name="delay"></param>
    /// <returns></returns>
    protected virtual IEnumerator StartOnceInfoRator(float delay)
    {
        yield return new WaitForSeconds(delay);
        SingleInstance<BattleDataManager>.Instance.IsExecuteGiantSummon = false;
        SingleInstance<BattleDataManager>.Instance.skillUseCountAliance = 0;
        SingleInstance<BattleDataManager>.Instance.skillUseCountEnemy = 0;

        BattleStart();

        GiantMinimi alianceMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true);
        GiantMinimi enemyMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(false);
        if (alianceMinimi != null)
        {
            SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true).StartMinimiStatusEvent();
            alianceMinimi.StartMinimiPassive();
        }

        if (enemyMinimi != null)
        {
            enemyMinimi.StartMinimiPassive();
        }
    }
    #endregion

    #region buff info show
    private void BuffInfoShow()
    {
        StartCoroutine(this.BuffInfoShowRator());
    }

    /// <summary>
    /// Every 0.2 seconds it pings each shown buff icon and replays its "StarsBurstParticle" child
    /// by toggling it off and on; that child must exist. After 2 seconds iTween moves the area to
    /// (-585, 255) over 1 second while this loop shrinks it from 1 to 0.35 and fades the icons out
    /// on the same sine curve.
    /// </summary>
    private IEnumerator BuffInfoShowRator()
    {
        if (ableBuffImageList.Count > 0)
        {
            for (int i = 0; i < ableBuffImageList.Count; i++)
            {
                yield return new WaitForSeconds(0.2f);
                StaticCoroutine.Instance.PingPong(ableBuffImageList[i].cachedGameObject);
                ParticleControl particleBust
                    = ableBuffImageList[i].cachedTransform.Find("StarsBurstParticle").GetComponent<ParticleControl>();
                particleBust.cachedGameObject.SetActive(false);
                particleBust.cachedGameObject.SetActive(true);
                particleBust.SetSortingOrder(1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
            }
            yield return new WaitForSeconds(2f);

            float targetXValue = -585f;
            Hashtable value = new Hashtable();
            value.Add("looptype", iTween.LoopType.none);
            value.Add("islocal", true);
            value.Add("easetype", iTween.EaseType.easeInOutSine);
            value.Add("time", 1f);
            value.Add("ignoretimescale", true);
            value.Add("position", new Vector3(targetXValue, 255f, 0f));
            iTween.MoveTo(this.buffAreaCached.cachedGameObject, value);

            float lerpTime = 1f;
            float currentLerpTime = 0f;
            while (true)
            {
                bool isFinish = false;

                currentLerpTime += Time.unscaledDeltaTime;

                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                    isFinish = true;
                }

                float t = currentLerpTime / lerpTime;
                t = Mathf.Sin((t * Mathf.PI) * 0.5f);

                float iconSize = 1f;
                float toValue = Mathf.Lerp(iconSize, 0.35f, t);
                float toAlphaValue = Mathf.Lerp(iconSize, 0f, t);
                for (int i = 0; i < ableBuffImageList.Count; i++)
                {
                    ableBuffImageList[i].alpha = toAlphaValue;
                }
                this.buffAreaCached.cachedTransform.localScale = new Vector3(toValue, toValue, 1f);

                if (isFinish == true)
                {
                    break;
                }

                yield return null;
            }
        }
        yield return null;
    }
    #endregion

    /// <summary>
    /// 씬 시작 후 몬스터가 등장하여 활성화된 이후
    /// 게임 실행 조건 상태.
    /// 전투 모드에 따라서 전투 시작 조건에 대한 별도 처리가 필요.
    /// </summary>
    /// <returns></returns>
    public void StageStartBattle()
    {
        if (this.CheckBattleScenarioInfo("battle_start") == false)
        {
            StageStartTitleEffect();
        }
    }

    /// <summary>
    /// Entry point after a later wave's alert. A "battle_next" scenario takes over; otherwise the
    /// battle starts directly.
    /// </summary>
    protected void NextBattleStart()
    {
        if (this.CheckBattleScenarioInfo("battle_next") == false)
        {
            BattleStart();
        }
    }

    #region 스테이지 스타트 후속 처리
    /// <summary>
    /// Builds the lookup key as mode/trigger/wave: ADVENTURE, "battle_start" and wave 2 give
    /// "adventure/battle_start/2". GATE_DEFENSE and unlisted modes leave the mode part empty,
    /// giving "/battle_start/2". With isOnlyCheck the method only reports whether the scenario
    /// exists.
    /// </summary>
    private bool CheckBattleScenarioInfo(string trigerTimerStatus, System.Action eventTypeCallback = null, bool isOnlyCheck = false)
    {
        bool isCheckScenatioOn = false;
        {
            string frontStr = "{0}/{1}/{2}";
            string scenarioStageModeStr = string.Empty;
            switch (SingleInstance<BattleStageManager>.Instance.stageMode)
            {
                case BattleStageMode.ADVENTURE: scenarioStageModeStr = "adventure"; break;
                case BattleStageMode.DEMO_CREATURE: scenarioStageModeStr = "demo_creature"; break;
                case BattleStageMode.GIANT_BATTLE: scenarioStageModeStr = "giant"; break;
                case BattleStageMode.ARENA_BATTLE: scenarioStageModeStr = "ARENA_BATTLE"; break;
                case BattleStageMode.GATE_DEFENSE: break;
            }

            string searchScenarioStatus = new StringBuilder().AppendFormat(frontStr, scenarioStageModeStr, trigerTimerStatus, SingleInstance<BattleStageManager>.Instance.BattleWaveNo).ToString();
            isCheckScenatioOn = MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioInfo(searchScenarioStatus, eventTypeCallback, isOnlyCheck, true);

            // When a scenario really starts, speed is forced to X1 (except in scenario 0) and
            // speed changes are locked. Every active, living character is put into idle so no one
            // keeps acting under the scenario.
            if (isCheckScenatioOn == true && isOnlyCheck == false)
            {
                if (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo != 0)
                {
                    fastButton.FastControl(BattleSpeedKind.X1);
                }
                fastButton.IsPreventClick(true);

                // 시나리오 스타트애서 캐릭터 루틴 멈춤! 강제 처리
                List<CreatureBasic> targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
                if (targetCreatureList != null)
                {
                    for (int i = 0; i < targetCreatureList.Count; i++)
                    {
                        if (targetCreatureList[i] != null && targetCreatureList[i].cachedGameObject.activeSelf == true && targetCreatureList[i].IsDead == false)
                        {
                            targetCreatureList[i].setIdleAnimation();
                        }
                    }
                }
            }
        }
        return isCheckScenatioOn;
    }
    #endregion

    /// <summary>
    /// Force-kills every creature from getCreatureList(false) except withOutCreature; passing null
    /// kills all of them.
    /// </summary>
    public void SetAllMonsterForceDead(CreatureBasic withOutCreature)
    {
        List<CreatureBasic> creatureList = SingleInstance<CreateCharacterManager>.Instance.getCreatureList(false);

        for (int i = 0; i < creatureList.Count; i++)
        {
            CreatureBasic creature = creatureList[i];
            if (withOutCreature != creature)
            {
                creature.SetCreatureForceDead();
            }
        }
    }

    /// <summary>
    /// Pvp 대결후 강제행동 멈춤.
    /// </summary>
    public void setCreatureBattleFinishStatus()
    {
        // 페어리 스킬 발사 후 보스전 진입시 페어리 계속 발사 처리 수정
        // for iOS collection 타입 변경 대응.
        List<CreatureBasic> allCreatures = new List<CreatureBasic>(SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values);
        for (int i = 0; i < allCreatures.Count; i++)
        {
            CreatureBasic t_creature = allCreatures[i];
            if (t_creature.cachedGameObject != null && t_creature.cachedGameObject.activeSelf)
            {
                t_creature.PreventAllControl = true;
                t_creature.StopCretureUpdateRutine(true);
            }
        }
        
        for (int i = 0; i < SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimiList().Count; i++)
        {
            GiantMinimi giantMini = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimiList()[i];
            if (giantMini != null)
            {
                giantMini.SetTouchGuideEffect(false);
                giantMini.ClearMinimiStatusEvent();
                giantMini.ClearAllRutine();
            }
        }

        // Stops this controller's own routines last, after creatures and minimis are frozen.
        ClearAllRutines();
    }

    protected virtual void ClearAllRutines()
    {
        // StopAllCoroutines ends every coroutine on this component, including gauge loops, the
        // duration timer and any pending scenario or camera routines.
        this.CancelInvoke();    // invoke 루트 동작을 멈추는 처리
        this.StopAllCoroutines();
        this.InterfacePlayer.StopInterfaceAllRator();
        this.stageBgEffect.StopAllRator();
        this.followCamera.StopAllRator();
        this.bossHpArea.StopAllRator();
        this.ClearGiantGageRutine();
        this.ClearGiantSummonGageRutine();
        this.skillRangeEffect.StopAllCoroutines();
        if (this.GateDefenseInterfaceInfo != null) { this.GateDefenseInterfaceInfo.StopAllRator(); }
        if (this.RumbleInterface != null) { this.RumbleInterface.StopAllRutines(); }
    }

    /// <summary>
    /// whoStatus 0 stops both sides, 1 the ally and 2 the enemy; any other value stops nothing.
    /// </summary>
    public void ClearGiantGageRutine(int whoStatus = 0)
    {
        switch (whoStatus)
        {
            case 0:
                StopCoroutine("checkGiantGageAliance");
                StopCoroutine("checkGiantGageEnemy");
                break;
            case 1: StopCoroutine("checkGiantGageAliance"); break;
            case 2: StopCoroutine("checkGiantGageEnemy"); break;
        }
    }

    /// <summary>
    /// 거짓게이지 : 시간에 따라 증가
    /// </summary>
    /// <param name="whoStatus"></param>
    public void SetGiantGageRutine(int whoStatus)
    {
        // Each gauge coroutine re-arms itself through this method, so a single call keeps a loop
        // running once per second until ClearGiantGageRutine or ClearAllRutines stops it.
        this.ClearGiantGageRutine(whoStatus);
        float toValue = 1f;
        float delay = 1f;
        switch (whoStatus)
        {
            case 0:
                StartCoroutine("checkGiantGageAliance", delay);
                StartCoroutine("checkGiantGageEnemy", delay);

                break;
            case 1: StartCoroutine("checkGiantGageAliance", delay); break;
            case 2: StartCoroutine("checkGiantGageEnemy", delay); break;
        }
    }

    /// <summary>
    /// 거함 소환 게이지
    /// </summary>
    /// <param name="whoStatus"></param>
    public void SetGiantSummonGageRutine(int whoStatus)
    {
        // Same self-re-arming pattern as the gauge loop, but with BattleDataManager's
        // GiantSummonTimerDelay as the interval.
        this.ClearGiantSummonGageRutine(whoStatus);
        float delay = SingleInstance<BattleDataManager>.Instance.GiantSummonTimerDelay;
        switch (whoStatus)
        {
            case 0:
                StartCoroutine("checkGiantSummonGageAliance", delay);
                StartCoroutine("checkGiantSummonGageEnemy", delay);

                break;
            case 1: StartCoroutine("checkGiantSummonGageAliance", delay); break;
            case 2: StartCoroutine("checkGiantSummonGageEnemy", delay); break;
        }
    }

    public void ClearGiantSummonGageRutine(int whoStatus = 0)
    {
        switch (whoStatus)
        {
            case 0:
                StopCoroutine("checkGiantSummonGageAliance");
                StopCoroutine("checkGiantSummonGageEnemy");
                break;
            case 1: StopCoroutine("checkGiantSummonGageAliance"); break;
            case 2: StopCoroutine("checkGiantSummonGageEnemy"); break;
        }
    }


    #region battle auto gage controll
    /// <summary>
    /// Gain per tick is GiantGainValue times (player multiplier + SOUL_UP buff/100). Example: 0.02
    /// × (1.2 + 0.3) = 0.03. It then re-arms only the ally loop.
    /// </summary>
    private IEnumerator checkGiantGageAliance(float delay)
    {
        yield return new WaitForSeconds(delay);
        float toGage = SingleInstance<BattleDataManager>.Instance.GiantGainValue;

        float fAllBuffedSoulUpRate = fBuffedSoulRatePlayer;
        if (SingleInstance<BattleStageManager>.Instance.userBuffList != null)
        {
            Buff getBuff = SingleInstance<BattleStageManager>.Instance.userBuffList.Find(target => { return target.BuffType == Buff.ENUM_BUFF_TYPE.SOUL_UP; });
            if (getBuff != null)
            {
                fAllBuffedSoulUpRate += (getBuff.BuffValue / 100f);
            }
        }
        toGage *= fAllBuffedSoulUpRate;
        this.SetAddGiantGage(true, toGage);
        this.SetGiantGageRutine(1);
    }
    /// <summary>
    /// The enemy gain uses only the enemy multiplier; the user buff list is not applied.
    /// </summary>
    private IEnumerator checkGiantGageEnemy(float delay)
    {
        yield return new WaitForSeconds(delay);
        float toGage = SingleInstance<BattleDataManager>.Instance.GiantGainValue;

        float fAllBuffedSoulUpRate = fBuffedSoulRateEnemy;
        toGage *= fAllBuffedSoulUpRate;
        this.SetAddGiantGage(false, toGage);
        this.SetGiantGageRutine(2);
    }

    /// <summary>
    /// Adds one tick of summon souls to the allied giant, then re-arms only the ally summon loop.
    /// </summary>
    private IEnumerator checkGiantSummonGageAliance(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.CheckGiantSummonGageTimer(true);
        this.SetGiantSummonGageRutine(1);
    }

    private IEnumerator checkGiantSummonGageEnemy(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.CheckGiantSummonGageTimer(false);
        this.SetGiantSummonGageRutine(2);
    }

    /// <summary>
    /// 게이지를 쌓는다.
    /// </summary>
    /// <param name="isAliance"></param>
    /// <param name="addValue"></param>
    public void SetAddGiantGage(bool isAliance, float addValue)
    {
        if (isAliance == true)
        {
            this.AddGianeAliance(addValue);
        }
        else
        {
            this.AddGiantEnemy(addValue);
        }
    }

    /// <summary>
    /// 거짓 게이지를 쌓는다.
    /// </summary>
    /// <param name="addValue"></param>
    private void AddGianeAliance(float addValue)
    {
        float totalValue = this.GiantGageAliance;
        float checkValue = totalValue;
        totalValue += addValue;
        if (totalValue >= 0.9f)
        {
            totalValue = 0.9f;
        }
        if (checkValue != totalValue)
        {
            this.SetGiantGageAliance(totalValue);
        }
    }

    /// <summary>
    /// Goes through SetGiantGageEnemy without isChained, so a negative add is subject to the 0.5
    /// second prevent window.
    /// </summary>
    private void AddGiantEnemy(float addValue)
    {
        float totalValue = this.GiantGageEnemy;
        float checkValue = totalValue;
        totalValue += addValue;
        if (totalValue >= 0.9f)
        {
            totalValue = 0.9f;
        }
        if (checkValue != totalValue)
        {
            this.SetGiantGageEnemy(totalValue);
        }
    }
    #endregion

    /// <summary>
    /// Switches player touch together with the colliders of the auto and pause buttons.
    /// </summary>
    public void setAbleAllTouch(bool isOn)
    {
        if (isOn == true)
        {
            this.InterfacePlayer.isPreventTouch = false;
            this.StageAutoCol.enabled = true;
            this.StagePauseCol.enabled = true;
        }
        else
        {
            this.InterfacePlayer.isPreventTouch = true;
            this.StageAutoCol.enabled = false;
            this.StagePauseCol.enabled = false;
        }
    }

    #region stage mode close
    /// <summary>
    /// Base end-of-battle handling: locks input, records the mode, finishes in-flight throws and
    /// freezes every creature and routine. The base does not read status; overrides can, for
    /// example to send the result.
    /// </summary>
    protected virtual void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
    {
        this.setAbleAllTouch(false);
        this.battleMode = mode;
        // 투창 과 백런등은 마지막 타격이 끝나지 않은 상태가 강제 소멸됨
        this.ClearAllThrowObjs();

        // pvp 승리 후에 강종류 나오는 연출작업을 하지 않게끔 처리를 위해 사용하지 못하게 처리
        setCreatureBattleFinishStatus();
    }
    #endregion

    /// <summary>
    /// Fades the UI and buff icons from their current alpha to 0 at three times unscaled speed,
    /// about a third of a second from full, and stops itself by name at 0.
    /// </summary>
    protected IEnumerator setUiOut()
    {
        float originAlpha = this.UiAreaPanel.alpha;
        float timer = 0f;
        while (true)
        {
            timer += Time.unscaledDeltaTime * 3f;
            float toAlpha = Mathf.Lerp(originAlpha, 0f, timer);
            this.UiAreaPanel.alpha = toAlpha;
            for (int i = 0; i < ableBuffImageList.Count; i++)
            {
                ableBuffImageList[i].alpha = toAlpha;
            }

            if (toAlpha <= 0f)
            {
                StopCoroutine("setUiOut");
            }
            yield return null;
        }
    }

    public void setAlianceBattleStatus(bool isBattleOn, int targetTeamNo = 0)
    {
        // The count comes from targetTeamNo while each lookup uses index i + 1 of team 0. Dead
        // characters keep their flag, and the allied giant is included only while active.
        int creatureCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(targetTeamNo);
        for (int i = 0; i < creatureCount; i++)
        {
            CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
            if (creature != null)
            {
                if (creature.IsDead == false)
                {
                    creature.IsBattleCheckStatus = isBattleOn;
                }
            }
        }

        CreatureBasic giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
        if (giant != null)
        {
            if (giant.cachedGameObject.activeSelf == true)
            {
                giant.IsBattleCheckStatus = isBattleOn;
            }
        }
    }

    /// <summary>
    /// Collects boss and rare monsters of the current wave, plus any other monster flagged isGiant,
    /// in readyMonsterList order.
    /// </summary>
    public List<MonsterInfo> CheckNextMonsterInfo()
    {
        List<MonsterInfo> result = new List<MonsterInfo>();
        for (int i = 0; i < SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count; i++)
        {
            MonsterInfo monsterInfo = SingleInstance<BattleStageManager>.Instance.readyMonsterList[i];
            if (monsterInfo.monIncomeStage == SingleInstance<BattleStageManager>.Instance.BattleWaveNo)
            {
                switch (monsterInfo.monType)
                {
                    case ENUM_MONSTER_TYPE.BOSS:
                    case ENUM_MONSTER_TYPE.RARE:
                        result.Add(monsterInfo);
                        break;
                    default:
                        {
                            if (monsterInfo.isGiant == true)
                            {
                                result.Add(monsterInfo);
                            }
                        }
                        break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Each creature reports here when its scripted walk ends. Any type other than MOVING
    /// increments moveFinishCount, including NONE, which then does nothing more. When the count
    /// reaches moveMaxCount, the type chooses next wave or victory. Example: three walkers on
    /// NEXT_BATTLE trigger on the third arrival.
    /// </summary>
    public void setBasicMovingFinish(CreatureBasicInfo moveCreature)
    {
        BasicMovingType moveType = moveCreature.basicMovingType;
        // 스테이지 종료와 몬스터를 빼내는 것으로 판삼
        if (moveCreature.basicMovingType != BasicMovingType.MOVING)
        {
            // 전체 숫자를 체크 한후 
            // 게임 클리어 판정
            moveFinishCount++;

            List<MonsterInfo> readyMonsterList = null;
            if (moveType != BasicMovingType.NONE)
            {
                if (moveMaxCount == moveFinishCount)
                {
                    if (moveType == BasicMovingType.NEXT_BATTLE)
                    {
                        bool isBossExist = false;
                        readyMonsterList = this.CheckNextMonsterInfo();
                        for (int i = 0; i < readyMonsterList.Count; i++)
                        {
                            if (readyMonsterList[i].monType == ENUM_MONSTER_TYPE.BOSS)
                            {
                                isBossExist = true;
                                break;
                            }
                        }

                        // A next wave without a boss gets the BATTLE_NEXT_OUT banner, which shows
                        // nothing.
                        if (isBossExist == false)
                        {
                            SingleInstance<BattleDataManager>.Instance.getSceneControl().StartBattleTextEventInfo(BattleTextEvent.BATTLE_NEXT_OUT);
                        }
                    }

                    // The counter and giant camera number reset before branching, ready for the
                    // next walk.
                    moveFinishCount = 0;
                    giantViewMonsterNo = 0;
                    switch (moveType)
                    {
                        case BasicMovingType.NEXT_BATTLE:
                            if (readyMonsterList != null)
                            {
                                MonsterInfoAlert.MonsterInfoDelegate finishCallback = new MonsterInfoAlert.MonsterInfoDelegate(NextBattleStart);
                                this.monsterAlertInfo.StartMonsterInfo(readyMonsterList, finishCallback);
                            }
                            else
                            {
                                NextBattleStart();
                            }
                            break;
                        case BasicMovingType.WIN_BATTLE:
                            // 승리 후 이동 창
                            int aliancecount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
                            // On victory every ally stops and plays its win action; the Success
                            // result is requested 1.5 seconds later.
                            for (int i = 0; i < aliancecount; i++)
                            {
                                CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
                                if (creature != null)
                                {
                                    creature.SetMove(DIRECTION.NONE);
                                    creature.SetWinAction(2);
                                }
                            }
                            this.setAbleAllTouch(false);
                            StartCoroutine(delayRequestNetwork(1.5f, SingleInstance<BattleStageManager>.Instance.stageMode, BattleStageStatus.Success));
                            break;
                    }
                }
            }
        }

        // Marks the creature's walk as done so its type is not acted on again.
        moveCreature.basicMovingType = BasicMovingType.NONE;
    }

    private IEnumerator delayRequestNetwork(float delay, BattleStageMode mode, BattleStageStatus status)
    {
        yield return new WaitForSeconds(delay);
        requestModeFinishNetwork(mode, status);
    }

    #region check creatures game ok
    /// <summary>
    /// Stops any running scan loop and clears the list before starting a new one, so only one named
    /// loop runs.
    /// </summary>
    public void StartCheckAbleAllCreature()
    {
        this.CancelCheckAbleAllCreature();
        StartCoroutine("CheckBattleAllCreaturesRator");
    }

    public void CancelCheckAbleAllCreature()
    {
        StopCoroutine("CheckBattleAllCreaturesRator");
        this.CheckBattleAllCreatures.Clear();
    }

    private IEnumerator CheckBattleAllCreaturesRator()
    {
        // Refreshes the front, back and candidate lists every 0.7 seconds of scaled time.
        while (true)
        {
            this.CheckAbleAllCreature();
            yield return new WaitForSeconds(0.7f);
        }
    }
    #endregion

    /// <summary>
    ///  웨이브가 끝나고 다른 몬스터를 출연 시키는 기능
    /// </summary>
    /// <param name="waveNo"></param>
    private void NextBattleMonsterReady(int waveNo = 0)
    {
        // waveNo 0 means the current BattleWaveNo. Monsters are readied without AI (isAiStart
        // false).
        if (waveNo == 0)
        {
            waveNo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
        }

        subStageMonsterActiveOn(waveNo, false);
    }

    #region 스테이지 스타트 후속 미니 스킬 처리
    /// <summary>
    /// 전투수령의 공식적인 스타트! 모든 캐릭처 스테이지 스타트 후속 처리 후 실행
    /// </summary>
    public virtual void BattleStart()
    {
        // Starts a wave: records real start time, logs, refreshes DB status, resets the movable
        // area and scenario hooks, and adjusts camera margins for the wave.
        this.battleStartTime = Time.realtimeSinceStartup;
        SingleInstance<PlayGameManager>.Instance.LogDatas("BATTLE_START", SingleInstance<BattleStageManager>.Instance.stageMode, SingleInstance<PlayGameManager>.Instance.TargetStage, SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
        this.UpdateBattleDBStatus();

        // Start 시 속도를 정상으로 체킹 오토 확인
        SingleInstance<BattleDataManager>.Instance.InitMoveAbleStageAreaSize();
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioBattleStartEvent(MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo, MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep, SingleInstance<BattleStageManager>.Instance.BattleWaveNo);

        followCamera.setMarginWaveStage(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);

        if (null != this.fastButton)
            this.fastButton.IsPreventClick(false);

        if (SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer != null)
        {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.SetButtonPushStatus(true);
        }

        // Both giant gauge loops start on every wave; summon soul loops start only where the mode
        // and wave allow summoning.
        this.SetGiantGageRutine(0);
        if (SingleInstance<GameManager>.Instance.IsAbleGiantSummon(SingleInstance<BattleStageManager>.Instance.stageMode, SingleInstance<BattleStageManager>.Instance.BattleWaveNo) == true)
        {
            this.SetGiantSummonGageRutine(0);
        }
        SingleInstance<BattleDataManager>.Instance.getSceneControl().SetUiShowControl(true);

        // isBattleStatus must be true before the monster hook and scans, because click handlers
        // and checks depend on it.
        SingleInstance<BattleDataManager>.Instance.isBattleStatus = true;
        subStageMonsterActiveOn(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
        this.StartCheckAbleAllCreature();
        // Scans once immediately so the front and back caches are filled before the first 0.7
        // second tick.
        this.CheckAbleAllCreature();    // 빠른 동작
        this.setAbleAllTouch(true);
        this.SetBattleTeamOnControl();

        if (this.battleTimer != null)
        {
            // Guild great battle keeps its own timer handling; other modes register and start this
            // battle timer.
            switch (SingleInstance<BattleStageManager>.Instance.stageMode)
            {
                case BattleStageMode.GUILD_GREAT_BATTLE:
                    break;
                default:
                    SingleInstance<BattleStageManager>.Instance.battleTimer = this.battleTimer;
                    this.battleTimer.startTimer();
                    break;
            }
        }

        SetChackBattleDurationTimer(true);

        // 임시 처리
        // 아유리나 옆에 소환수가 등장하기 이전 대사 처리
        if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo < 1 && SingleInstance<GameManager>.Instance.IsScenarioTutorialOn)
        {
            // During the scenario tutorial, before scenario 1, the chat button is hidden.
            this.ChatButton.cachedGameObject.SetActive(false);
        }
    }

    public void SetChackBattleDurationTimer(bool isOn)
    {
        if (isOn == true)
        {
            StartCoroutine("ChackBattleDurationTimer");
        }
        else
        {
            StopCoroutine("ChackBattleDurationTimer");
        }
    }

    /// <summary>
    /// Adds scaled frame time each frame until stopped by name.
    /// </summary>
    private IEnumerator ChackBattleDurationTimer()
    {
        while (true)
        {
            this.battleDurationTimer += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// 각각의 팀의 구분이 필요하다면 숫자입력값을 이용. 그렇지 않다면 0
    /// </summary>
    /// <param name="targetTeamNo"></param>
    public void SetBattleTeamOnControl(int targetTeamNo = 0)
    {
        // Subclass hook first, so auto control is restored before allies are flagged as in battle.
        this.autoControlReActive(targetTeamNo);
        this.setAlianceBattleStatus(true, targetTeamNo);
    }

    private IEnumerator BattleStartRator(float delay)
    {
        yield return new WaitForSeconds(delay);
    }
    #endregion

    #region ETC related Giant Gage Timer
    /// <summary>
    /// Skipped while the summon gauge is frozen or the giant is missing, dead or in giant mode.
    /// Example: value 5, count 97 of 100 gives 102, clamped to 100, so the fill amount becomes 1.0.
    /// </summary>
    private void CheckGiantSummonGageTimer(bool isAliance)
    {
        if (SingleInstance<BattleDataManager>.Instance.IsGiantSummonGagePrevent == true)
        {
            return;
        }

        CreatureBasic targetGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(isAliance);
        float value = SingleInstance<BattleDataManager>.Instance.GiantSummonTimerValue;
        if (targetGiant != null && targetGiant.IsDead == false && targetGiant.isGiantModeOn == false)
        {
            targetGiant.summonGiantTimerInfo.giantSummonSoulCount += value;

            if (targetGiant.summonGiantTimerInfo.giantSummonSoulCount >= targetGiant.summonGiantTimerInfo.giantSummonSoulTotal)
            {
                targetGiant.summonGiantTimerInfo.giantSummonSoulCount = targetGiant.summonGiantTimerInfo.giantSummonSoulTotal;
            }
            targetGiant.summonGiantTimerInfo.giantSummonSoulAmount = targetGiant.summonGiantTimerInfo.giantSummonSoulCount / targetGiant.summonGiantTimerInfo.giantSummonSoulTotal;
        }
    }
    #endregion

    #region monster active
    /// <summary>
    /// 스테이지 별 몬스터의 몬스터가 등장하는 전용 포지션
    /// 몬스터가 다음 웨이브 이동시에 사용된다.
    /// </summary>
    /// <param name="targetMonster"></param>
    protected void monsterSpawnBasicPosition(CreatureBasic targetMonster)
    {
        // In these versus and special modes, first-wave monsters walk in from their spawn point by
        // StartCreaturesMoveValue toward the left. Example: x 1500 with value 400 walks to 1100.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.ARENA_BATTLE:
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.GIANT_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
            case BattleStageMode.AdventDungeon:
                if (targetMonster.IncomeStageInfo == 1)
                {
                    Vector3 org_pos = targetMonster.cachedTransform.localPosition;
                    targetMonster.basicPosition(BasicMovingType.MOVING, org_pos - new Vector3(SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue, 0f, 0f), true);
                }
                break;
        }
    }

    /// <summary>
    /// 직속 함수. 웨이브 포지션 재조정 시 사용
    /// </summary>
    /// <param name="waveNo">스테이지가 increase 된 후의 waveNo</param>
    protected virtual void subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
    {
        // fix ai 지정을 해서 처리 해야 할경우 true or false 로 처리 현재는 웨이브 몬스터 출현 전 엔 false
        if (isAiStart)
        {
            giantViewMonsterNo = 0;
            SetLimitAreaOnOff(true);
        }
    }

    /// <summary>
    /// 기본 웨이브 몬스터 활성화 구조
    /// </summary>
    /// <param name="waveNo"></param>
    /// <param name="isAiStart"></param>
    /// <param name="bDontAi"></param>
    protected void BasicStageMonsterActive(int waveNo, bool isAiStart = true, bool bDontAi = false)
    {
        // Handles only monsters whose IncomeStageInfo equals waveNo. Unless bDontAi, each is
        // activated with AI set to isAiStart. A giant monster with AI start sets
        // giantViewMonsterNo; without AI start the monsters walk in instead.
        List<CreatureBasic> targetMosterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
        for (int i = 0; i < targetMosterList.Count; i++)
        {
            CreatureBasic monster = targetMosterList[i];
            MonsterScript t_ms = monster.creatureMonsterScript;
            if (monster.IncomeStageInfo == waveNo)
            {
                if (!bDontAi)
                {
                    monster.cachedGameObject.SetActive(true);
                    monster.setCreatureOn(isAiStart);
                }

                if (isAiStart == true)
                {
                    if (monster.isGiantCreature == true)
                    {
                        giantViewMonsterNo = monster.ability.mInfo.CharNo;
                    }
                }
                else
                {
                    monsterSpawnBasicPosition(monster);
                }
            }
        }
    }

    #endregion


    #region bottom ui
    /// <summary>
    /// Sets the camera to its giant zoom size; the argument is not consulted.
    /// </summary>
    public void SetGiantViewControl(int forceGiantNo = 0)
    {
        followCamera.setCameraChangeSize(followCamera.sizeZoomGiant);
    }

    /// <summary>
    /// ui 에 대한 컨트롤 처리 현재는 alpha 값으로 사용 스킬 캔슬 버튼 처리 시 사용
    /// </summary>
    public void SetUiShowControl(bool isShow, bool isForce = true)
    {
        if (isForce == false)
        {
            if (this.UiAreaPanel.alpha > 0f)
            {
                return;
            }
        }

        StopCoroutine("setUiShow");
        StartCoroutine("setUiShow", isShow);
    }
    /// <summary>
    /// Fades at twice unscaled speed, so a full fade takes 0.5 seconds; showing from 0 reaches 0.5
    /// after 0.25 seconds. Buff icons follow the same alpha.
    /// </summary>
    private IEnumerator setUiShow(bool isShow)
    {
        float startValue = 0f;
        float overValue = 0f;
        if (isShow == true)
        {
            startValue = 0f;
            overValue = 1f;
        }
        else
        {
            startValue = 1f;
            overValue = 0f;
        }

        float timer = 0f;
        while (true)
        {
            timer += Time.unscaledDeltaTime * 2f;
            float toAlpha = Mathf.Lerp(startValue, overValue, timer);
            this.UiAreaPanel.alpha = toAlpha;
            for (int i = 0; i < ableBuffImageList.Count; i++)
            {
                ableBuffImageList[i].alpha = toAlpha;
            }

            if ((isShow == true && toAlpha >= 1f) || (isShow == false && toAlpha <= 0f))
            {
                StopCoroutine("setUiShow");
                break;
            }
            yield return null;
        }
    }
    #endregion

    /// <summary>
    /// Helper for autoControlReActive overrides. It re-enables auto control for an allied giant in
    /// giant mode and for every living ally of team 0, skipping cooperator creatures.
    /// </summary>
    protected void autoControlReactiveBasic(int targetTeamNo = 0)
    {
        CreatureBasic giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
        if (giant != null && giant.isGiantModeOn == true)
        {
            giant.AutoControl(true);
        }

        int t_cnt = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(targetTeamNo);

        for (int i = 0; i < t_cnt; i++)
        {
            CreatureBasic t_tempCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
            if (t_tempCreature.ability.IsCoOperatorCreature)
            {
                continue;
            }

            if (t_tempCreature != null && t_tempCreature.IsDead == false)
            {
                t_tempCreature.AutoControl(true);
            }
        }
    }

    /// <summary>
    /// Base does nothing; stage subclasses decide which creatures regain auto control.
    /// </summary>
    protected virtual void autoControlReActive(int targetTeamNo = 0)
    {
    }

    private void setStartBattleFinishDelay(float delay)
    {
        StartCoroutine(battleFisnishWin(delay));
    }

    private IEnumerator battleFisnishWin(float delay)
    {
        yield return new WaitForSeconds(delay);
        setBattleFinishWin();
    }

    /// <summary>
    /// 전투 승리 후 아군 캐릭터들을 승리 위치로 정렬한다.
    /// </summary>
    private void setBattleFinishWin()
    {
        SingleInstance<BattleStageManager>.Instance.ClearCreaturesActions(DIRECTION.NONE);
        this.LimitAreaCached.cachedGameObject.SetActive(false);

        // 승리 BGM
        SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_PlayGame_Basic", "battleWin", false);
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "common_3");
        List<CreatureBasic> moveBasicCreatureList = new List<CreatureBasic>();

        bool isStandAndDeadCheck = true;
        // Arena and gate defense line up only survivors. Other modes revive the dead and add
        // everyone; rumble and guild also revive inactive characters. In GIANT_BATTLE the giant
        // data creature is switched back on.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.ARENA_BATTLE:
            case BattleStageMode.GATE_DEFENSE:
                {
                    isStandAndDeadCheck = false;
                }
                break;
            case BattleStageMode.GIANT_BATTLE:
                {
                    CreatureBasic giant = SingleInstance<GiantBattleData>.Instance.m_CreatureBasic;
                    if (giant != null)
                    {
                        giant.setCreatureOn(true);
                    }
                }
                break;
        }

        List<CreatureBasic> creatureList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
        for (int i = 0; i < creatureList.Count; i++)
        {
            CreatureBasic creature = creatureList[i];
            if (creature != null)
            {
                if (isStandAndDeadCheck == true)
                {
                    bool addListIn = false;

                    switch (SingleInstance<BattleStageManager>.Instance.stageMode)
                    {
                        case BattleStageMode.RUMBLE_BATTLE:
                        case BattleStageMode.GUILD_GREAT_BATTLE:
                            if (creature.cachedGameObject.activeSelf == false)
                            {
                                addListIn = true;
                            }
                            break;
                    }

                    if (creature.IsDead == true || addListIn == true)
                    {
                        creature.setCreatureRevive(true, 1f, true, true);
                    }

                    moveBasicCreatureList.Add(creature);
                }
                else
                {
                    if (creature.IsDead == false)
                    {
                        moveBasicCreatureList.Add(creature);
                    }

                }

            }
        }

        // 오리지날 승리후 배틀 체크를 종료 시켜야 하므로.
        this.setAlianceBattleStatus(false, 0);

        // 주인공 팀 기준으로 대기한 포지션을 설정한다.
        Vector3 basicPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
        // The formation centers on the current wave base position at ground level, and the camera
        // is set to follow that point.
        basicPos.y = 0f;
        basicPos.z = 0f;
        float rangeValue = 130;

        this.CameraTargetCached.cachedTransform.localPosition = basicPos;
        followCamera.setFollowControlObject(this.CameraTargetCached.cachedTransform);

        // 몬스터 및 오리지날 정리
        this.moveMaxCount = moveBasicCreatureList.Count;

        // Only team sizes 1 to 5 have a layout. With rangeValue 130, three creatures go to x
        // offsets 0, -260 and +260; five go to 0, ±169 and ±455.
        switch (moveBasicCreatureList.Count)
        {
            case 1: // 임시 처리
                moveBasicCreatureList[0].basicPosition(BasicMovingType.WIN_BATTLE, basicPos, true);
                break;
            case 2:
                moveBasicCreatureList[0].basicPosition(BasicMovingType.WIN_BATTLE, basicPos - new Vector3(rangeValue * 1.5f, 0f, 0f), true);
                moveBasicCreatureList[1].basicPosition(BasicMovingType.WIN_BATTLE, basicPos + new Vector3(rangeValue * 1.5f, 0f, 0f), true);
                break;
            case 3:
                moveBasicCreatureList[0].basicPosition(BasicMovingType.WIN_BATTLE, basicPos, true);
                moveBasicCreatureList[1].basicPosition(BasicMovingType.WIN_BATTLE, basicPos - new Vector3(rangeValue * 2, 0f, 0f), true);
                moveBasicCreatureList[2].basicPosition(BasicMovingType.WIN_BATTLE, basicPos + new Vector3(rangeValue * 2, 0f, 0f), true);
                break;
            case 4: // 임시 처리
                moveBasicCreatureList[0].basicPosition(BasicMovingType.WIN_BATTLE, basicPos + new Vector3(rangeValue * 1, 0f, 0f), true);
                moveBasicCreatureList[1].basicPosition(BasicMovingType.WIN_BATTLE, basicPos - new Vector3(rangeValue * 1, 0f, 0f), true);
                moveBasicCreatureList[2].basicPosition(BasicMovingType.WIN_BATTLE, basicPos + new Vector3(rangeValue * 3.4f, 0f, 0f), true);
                moveBasicCreatureList[3].basicPosition(BasicMovingType.WIN_BATTLE, basicPos - new Vector3(rangeValue * 3.4f, 0f, 0f), true);
                break;
            case 5:
                moveBasicCreatureList[0].basicPosition(BasicMovingType.WIN_BATTLE, basicPos, true);
                moveBasicCreatureList[1].basicPosition(BasicMovingType.WIN_BATTLE, basicPos - new Vector3(rangeValue * 1.3f, 0f, 0f), true);
                moveBasicCreatureList[2].basicPosition(BasicMovingType.WIN_BATTLE, basicPos + new Vector3(rangeValue * 1.3f, 0f, 0f), true);
                moveBasicCreatureList[3].basicPosition(BasicMovingType.WIN_BATTLE, basicPos - new Vector3(rangeValue * 3.5f, 0f, 0f), true);
                moveBasicCreatureList[4].basicPosition(BasicMovingType.WIN_BATTLE, basicPos + new Vector3(rangeValue * 3.5f, 0f, 0f), true);
                break;
        }
    }

    public void ClearAllAutoCameraInfo()
    {
        followCamera.setStopDefaultZoomRutine();
    }

    /// <summary>
    /// Skipped during a skill-ready freeze unless forced. A null target means the shared camera
    /// target, moved to the current wave's base position.
    /// </summary>
    public void setAutoTargetCamera(bool isForce = false, Transform targetTransform = null)
    {
        if (isForce || SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng == false)
        {
            this.ClearAllAutoCameraInfo();
            if (targetTransform == null)
            {
                this.CameraTargetCached.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
                targetTransform = this.CameraTargetCached.cachedTransform;
            }
            followCamera.setFollowTarget(targetTransform, false);
        }
    }

    /// <summary>
    /// 캐릭터들의 상황을 체크하여 카메라가 따라가는 타겟을 재조정 한다.
    /// </summary>
    /// <returns></returns>
    public CreatureBasic checkFrontCreature()
    {
        CreatureBasic front = null;
        int characterCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
        CreatureBasic giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);

        if (giant != null && giant.isGiantModeOn == true)
        {
            front = giant;
        }
        else if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == true)
        {
            for (int i = 0; i < characterCount; i++)
            {
                CreatureBasic temp = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
                if (front == null && temp.cachedGameObject.activeSelf == true)
                {
                    if (temp != null && temp.IsDead == false && temp.IsAutoControl == true)
                    {
                        front = temp;
                    }
                }
                else if (temp != null && temp.cachedGameObject.activeSelf == true && temp.IsAutoControl == true && temp.IsDead == false)
                {
                    Vector3 checkValue = temp.creatureTransform.localPosition;
                    if (checkValue.x >= front.creatureTransform.localPosition.x)
                    {
                        front = temp;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < characterCount; i++)
            {
                CreatureBasic temp = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
                if (front == null && temp.cachedGameObject.activeSelf == true)
                {
                    if (temp != null && temp.IsDead == false)
                    {
                        front = temp;
                    }
                }
                else if (temp != null && temp.cachedGameObject.activeSelf == true && temp.IsDead == false)
                {
                    Vector3 checkValue = temp.creatureTransform.localPosition;
                    if (checkValue.x >= front.creatureTransform.localPosition.x)
                    {
                        front = temp;
                    }
                }
            }
        }

        return front;
    }

    #region monster all dead and win end mode on. -- From 체크 부터 끝~

    /// <summary>
    /// 몬스터들과 교한 우리 캐릭터중 생존자가 없는지 체크하여 요청자 정보를 네트웤 요청에 넘겨준다.
    /// </summary>
    public void requestAlianceAllDead()
    {
        // Runs once per battle; isAlianceAllDeadCheck blocks repeat calls.
        if (SingleInstance<BattleDataManager>.Instance.isAlianceAllDeadCheck == true)
        {
            return;
        }

        #region ETC Gage Active off
        GiantMinimi giantMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true);
        if (giantMinimi != null)
        {
            giantMinimi.ClearMinimiStatusEvent();
        }
        #endregion
        // Speed is forced to X1 and locked, the timer stops, battle status ends and input is
        // locked before the loss music.
        this.fastButton.FastControl(BattleSpeedKind.X1);
        fastButton.IsPreventClick(true);

        if (null != this.battleTimer)
        {
            this.battleTimer.setStop();
        }

        SingleInstance<BattleDataManager>.Instance.isBattleStatus = false;
        SingleInstance<BattleDataManager>.Instance.isAlianceAllDeadCheck = true;
        // 전체 도전 종료
        this.setAbleAllTouch(false);
        SingleInstance<SoundManager>.Instance.playBackGround("Sound_BackGround_PlayGame_Basic", "battleLose", true);

        // 성공한 몬스터 제거 및 카메라 타겟 재정비
        List<CreatureBasic> rewardMonsters = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
        // Monsters stop acting so nothing moves during the 1.5 second wait before the Fail result.
        for (int i = 0; i < rewardMonsters.Count; i++)
        {
            CreatureBasic monster = rewardMonsters[i];
            monster.AutoControl(false);
        }

        // 일정 시간 지연 시킨 후 실행
        StopCoroutine("setDelayBattleFail");
        StartCoroutine("setDelayBattleFail", 1.5f);
    }

    private IEnumerator setDelayBattleFail(float delay)
    {
        yield return new WaitForSeconds(delay);
        requestModeFinishNetwork(SingleInstance<BattleStageManager>.Instance.stageMode, BattleStageStatus.Fail);
    }

    #endregion

    #region ui action
    private void updateHealPotionText()
    {
        // Shown as "x " plus the count, for example "x 3".
        string viewString = new StringBuilder("x ").Append(this.healCount).ToString();
        this.HealButtonLabel.text = viewString;
    }

    /// <summary>
    /// Needs a charge, an active battle, a nonzero Time.timeScale and a dead target. A charge is
    /// spent only when the revive succeeds, and the used count is stored for gate defense
    /// carry-over in initData.
    /// </summary>
    public void ClickRevivePotion(CreatureBasic targetCreature)
    {
        if (0 >= revivePotionCount || false == SingleInstance<BattleDataManager>.Instance.isBattleStatus)
        {
            return;
        }

        if (Time.timeScale <= 0f)
        {
            return;
        }

        bool isClick = false;
        if (targetCreature != null && targetCreature.IsDead == true)
        {
            isClick = targetCreature.setCreatureRevive(true, 0.8f, true, true);
        }

        if (isClick == true)
        {
            revivePotionCount--;
            this.InterfacePlayer.updateRevivePotionText(revivePotionCount);
            SingleInstance<PlayGameManager>.Instance.useRevivePotionCount++;
        }
    }

    /// <summary>
    /// Heals every active, living ally at or below 95% HP by 10% of its total, truncated: 1234
    /// total HP heals 123. One click spends one potion however many allies were healed, and none
    /// when no one qualified.
    /// </summary>
    private void ClickHealPotion()
    {
        if (healCount <= 0)
        {
            return;
        }

        // 10% HP Recovery.
        bool isClick = false;
        int fCreatureCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
        for (int i = 0; i < fCreatureCount; i++)
        {
            CreatureBasic fCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
            if (fCreature != null && fCreature.IsDead == false && fCreature.cachedGameObject.activeSelf == true)
            {
                if (fCreature.battleOrigin.hpAmount <= 0.95f)
                {
                    isClick = true;
                    int recoverHp = (int)(fCreature.battleOrigin.hpTotal * 0.1f);
                    fCreature.setRecoverHp(recoverHp, true, true, true, true, false);
                }
            }
        }

        if (isClick == true)
        {
            SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battle_start");
            healCount--;
            this.updateHealPotionText();
            SingleInstance<PlayGameManager>.Instance.useHealPotionCount++;
        }
    }
    #endregion

    #region vs drop box
    /// <summary>
    /// Label 0 shows the normal box count and label 1 the good box count, each as "x " plus the
    /// number.
    /// </summary>
    public void setAddDropBox(CommonObj.ENUM_BOX_TYPE kind)
    {
        switch (kind)
        {
            case CommonObj.ENUM_BOX_TYPE.NORMAL:
                SingleInstance<BattleDataManager>.Instance.dropBoxNormalCount++;
                this.DropBoxLabels[0].text = new StringBuilder("x ").Append(SingleInstance<BattleDataManager>.Instance.dropBoxNormalCount).ToString();
                break;
            case CommonObj.ENUM_BOX_TYPE.GOOD:
                SingleInstance<BattleDataManager>.Instance.dropBoxGoodCount++;
                this.DropBoxLabels[1].text = new StringBuilder("x ").Append(SingleInstance<BattleDataManager>.Instance.dropBoxGoodCount).ToString();
                break;
        }
    }
    #endregion

    #region tanker
    /// <summary>
    /// 활성화 된 살아있는 첫 탱커 캐릭터를 찾아 저장한다.
    /// </summary>
    /// <param name="isAliance"></param>
    private void CheckTankerCreature(bool isAliance)
    {
        List<CreatureBasic> targetCreatureList = null;
        CreatureBasic target = null;

        if (isAliance)
        {
            targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
        }
        else
        {
            targetCreatureList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
        }

        if (targetCreatureList != null)
        {
            for (int i = 0; i < targetCreatureList.Count; i++)
            {
                CreatureBasic tempCreature = targetCreatureList[i];
                if (tempCreature.cachedGameObject.activeSelf == true && tempCreature.IsDead == false && tempCreature.ability.mInfo.CharType == ENUM_CREATURE_TYPE.TANKER)
                {
                    target = tempCreature;
                    break;
                }
            }
        }

        if (isAliance)
        {
            this.alianceTanker = target;
        }
        else
        {
            this.enemyTanker = target;
        }
    }
    #endregion

    #region 체킹 처리는 질문 답변 시 마다 처리하면 된다.
    /// <summary>
    /// 싸움에 참여하는 이팩트 포함 모든 캐릭터를 체크 한다.
    /// </summary>
    private void CheckAbleAllCreature(bool isWithGiant = true, bool isWithAi = true)
    {
        this.CheckBattleAllCreatures.Clear();

        int aliCnt = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
        for (int i = 0; i < aliCnt; i++)
        {
            CreatureBasic temp = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
            if (temp != null)
            {
                this.CheckBattleAllCreatures.Add(temp);
            }
        }

        #region giant check
        if (isWithGiant)
        {
            CreatureBasic alianceGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
            CreatureBasic enemyGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false);
            if (alianceGiant != null && alianceGiant.IsAutoControl && alianceGiant.isGiantModeOn)
            {
                this.CheckBattleAllCreatures.Add(alianceGiant);
            }
            if (enemyGiant != null && enemyGiant.IsAutoControl && enemyGiant.isGiantModeOn)
            {
                this.CheckBattleAllCreatures.Add(enemyGiant);
            }
        }
        #endregion

        List<CreatureBasic> creatureList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
        List<CreatureBasic> summonList = SingleInstance<CreateCharacterManager>.Instance.getListSummon();

        int cnt = 0;
        for (cnt = 0; cnt < creatureList.Count; cnt++)
        {
            this.CheckBattleAllCreatures.Add(creatureList[cnt]);
        }

        for (cnt = 0; cnt < summonList.Count; cnt++)
        {
            this.CheckBattleAllCreatures.Add(summonList[cnt]);
        }

        #region 체킹
        CreatureBasic alianceFrontCreature = null;
        CreatureBasic enemyFrontCreature = null;
        CreatureBasic alianceBackCreature = null;
        CreatureBasic enemyBackCreature = null;

        for (int i = 0; i < CheckBattleAllCreatures.Count; i++)
        {
            CreatureBasic temp = CheckBattleAllCreatures[i];
            if (temp.cachedGameObject.activeSelf == false || temp.IsDead == true)
            {
                continue;
            }

            if (isWithAi && SingleInstance<BattleDataManager>.Instance.GetBattleAiStatus(temp) == false)
            {
                continue;
            }

            if (temp.isOriginAliance() == true)
            {
                if (alianceFrontCreature == null || temp.creatureTransform.localPosition.x > alianceFrontCreature.creatureTransform.localPosition.x)
                {
                    alianceFrontCreature = temp;
                }

                if (alianceBackCreature == null || temp.creatureTransform.localPosition.x < alianceBackCreature.creatureTransform.localPosition.x)
                {
                    alianceBackCreature = temp;
                }
            }
            else
            {
                if (enemyFrontCreature == null || temp.creatureTransform.localPosition.x < enemyFrontCreature.creatureTransform.localPosition.x)
                {
                    enemyFrontCreature = temp;
                }

                if (enemyBackCreature == null || temp.creatureTransform.localPosition.x > enemyBackCreature.creatureTransform.localPosition.x)
                {
                    enemyBackCreature = temp;
                }
            }
        }

        this.frontAliance = alianceFrontCreature;
        this.frontEnemy = enemyFrontCreature;
        this.backAliance = alianceBackCreature;
        this.backEnemy = enemyBackCreature;

        #endregion
    }
    #endregion

    #region pvp boss battle.

    /// <summary>
    /// Both routines start by name: the flashing light and the slow-motion sequence.
    /// </summary>
    public void setBossDeadEffect()
    {
        StartCoroutine("BossDeadEffectLight");
        StartCoroutine("BossDeadEffect1");
    }

    /// <summary>
    /// Slows the game time scale from 1 to 0.3 over 0.7 seconds, stepping on fixed updates, then
    /// hands over to BossDeadEffect2.
    /// </summary>
    private IEnumerator BossDeadEffect1()
    {
        float timer = 0f;
        float lerpTime = 0.7f;
        while (true)
        {
            timer += Time.deltaTime;
            bool isFinish = false;
            if (timer > lerpTime)
            {
                timer = lerpTime;
                isFinish = true;
            }

            float perc = timer / lerpTime;
            float toTimeScale = Mathf.Lerp(1f, 0.3f, perc);
            SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = toTimeScale;

            if (isFinish == true)
            {
                StopCoroutine("BossDeadEffect1");
                StartCoroutine("BossDeadEffect2");
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Eases the time scale from its current value back to 1 over 2 seconds, then resets the zoom,
    /// sets exactly 1 and re-targets the camera.
    /// </summary>
    private IEnumerator BossDeadEffect2()
    {
        float timer = 0f;
        float lerpTime = 2f;
        float startValue = SingleInstance<BattleDataManager>.Instance.AllGameTimeScale;
        while (true)
        {
            timer += Time.deltaTime;
            bool isFinish = false;
            if (timer > lerpTime)
            {
                timer = lerpTime;
                isFinish = true;
            }

            float perc = timer / lerpTime;
            float toTimeScale = Mathf.Lerp(startValue, 1f, perc);
            SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = toTimeScale;

            if (isFinish == true)
            {
                this.followCamera.setZoom(FollowCamera.ZoomStatus.Default, true, true, 0f, FollowCamera.ZoomStatus.Default);

                StopCoroutine("setBossDeadEffect2");
                SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;
                this.setAutoTargetCamera();
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Scales the sprite to cover the screen: screen width 1280 over sprite width 640 gives x scale
    /// 2. It swaps between two frames six times, 0.15 seconds each, about 1.8 seconds in all, then
    /// fades alpha from 1 to 0 over about a second.
    /// </summary>
    private IEnumerator BossDeadEffectLight()
    {
        this.BossDeadEffect.cachedGameObject.SetActive(true);
        float toScaleX = 4f;
        float toScaleY = 4f;

        toScaleX = SingleInstance<BattleDataManager>.Instance.ScreenSize.x / this.BossDeadEffect.width;
        toScaleY = SingleInstance<BattleDataManager>.Instance.ScreenSize.y / this.BossDeadEffect.height;

        this.BossDeadEffect.cachedTransform.localScale = new Vector3(toScaleX, toScaleY, 1f);
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.15f);
            this.BossDeadEffect.spriteName = "v1_ending_effect2";
            yield return new WaitForSeconds(0.15f);
            this.BossDeadEffect.spriteName = "v1_ending_effect1";
        }

        float timer = 0;
        float StartVal = 1.0f;
        float EndVal = 0.0f;
        while (true)
        {
            timer += Time.deltaTime;

            float toAmount = Mathf.Lerp(StartVal, EndVal, timer);

            BossDeadEffect.alpha = toAmount;
            if (toAmount <= 0.0f)
            {
                break;
            }

            yield return null;
        }

    }
    #endregion

    public void ReceivedMemoryWarning(string message)
    {
    }
    #region 버닝 버튼
    /// <summary>
    /// Refused when the battle is not running, time is stopped, or the giant is already in giant
    /// mode. Otherwise it adds 100 souls to the allied giant, clamped to the total: 50 of 120
    /// becomes 120 with amount 1.
    /// </summary>
    private void ClickBurningButton()
    {
        if (false == SingleInstance<BattleDataManager>.Instance.isBattleStatus || Time.timeScale <= 0f)
        {
            return;
        }

        CreatureBasic playerGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
        if (playerGiant != null && playerGiant.isGiantModeOn == true)
        {
            return;
        }

        float value = 100f;

        if (playerGiant != null && playerGiant.IsDead == false && playerGiant.isGiantModeOn == false)
        {
            playerGiant.summonGiantTimerInfo.giantSummonSoulCount += value;

            if (playerGiant.summonGiantTimerInfo.giantSummonSoulCount >= playerGiant.summonGiantTimerInfo.giantSummonSoulTotal)
            {
                playerGiant.summonGiantTimerInfo.giantSummonSoulCount = playerGiant.summonGiantTimerInfo.giantSummonSoulTotal;
            }
            playerGiant.summonGiantTimerInfo.giantSummonSoulAmount = playerGiant.summonGiantTimerInfo.giantSummonSoulCount / playerGiant.summonGiantTimerInfo.giantSummonSoulTotal;
        }

        // This flag lets ClickGiantButton skip the stage-mode summon restriction from now on.
        SingleInstance<BattleDataManager>.Instance.isTestDataStatus = true;
    }

    /// <summary>
    /// Cycles the burning sprite through frames 1 to 4 every 0.1 seconds, wrapping from 4 back to
    /// 1.
    /// </summary>
    private IEnumerator BurningFrameImages()
    {
        int frameCount = 1;
        while (true)
        {
            this.burningSprite.spriteName = new StringBuilder("v1_burning_time_").Append(frameCount).ToString();
            frameCount++;
            if (frameCount > 4)
            {
                frameCount = 1;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    #region 화살표 메시지 알림
    /// <summary>
    /// Resets the label to full alpha at half scale, 20% of the screen height above center, then
    /// pops it to full size in 0.3 seconds. The finish callback starts an alpha action toward 0. It
    /// needs alertLabelAction from initData.
    /// </summary>
    public void ShowAlertLabel(string strInfo, Color toColor, int textSize = 50)
    {
        alertLabel.text = strInfo;
        alertLabel.fontSize = textSize;
        alertLabel.alpha = 1f;
        this.alertLabel.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
        this.alertLabel.cachedTransform.localPosition = new Vector3(0f, SingleInstance<BattleDataManager>.Instance.ScreenSize.y * 0.2f, 0f);
        alertLabel.color = toColor;
        alertLabelAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, this.alertLabel, new Vector3(1f, 1f, 1f), 0f, 0.3f, this.toScaleFinishAlert);
    }

    private void toScaleFinishAlert(GameObject targetObj)
    {
        alertLabelAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, this.alertLabel, 0f, 1f, 0.5f);
    }
    #endregion

    /// <summary>
    /// Finishes every active thrown object except those thrown by ToSkill_1.
    /// </summary>
    public void ClearAllThrowObjs()
    {
        List<ThrowObject> throwList = SingleInstance<PrefabManager>.Instance.ThrowObjectList;
        if (throwList != null)
        {
            for (int i = 0; i < throwList.Count; i++)
            {
                ThrowObject throws = throwList[i];
                if (throws != null && throws.IsActving == true)
                {
                    if (throws.throwAction.action != BattleInfos.EnumAction.ToSkill_1)
                    {
                        throws.finishThrow(true, true);
                    }
                }
            }
        }
    }

    #region next battle
    public void SetWaveMonsterDead()
    {
        float giantHoldValue = 0f;

        // When no ready monsters remain, this is the last wave: an allied giant in giant mode is
        // ended with a 1.5 second hold, speed is locked at X1, and the minimi status event is
        // cleared.
        if (SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count == 0)
        {
            CreatureBasic checkGiantCreature = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
            if (checkGiantCreature != null && checkGiantCreature.isGiantModeOn == true)
            {
                this.SetFinishGiantMode(checkGiantCreature, false);
                giantHoldValue = 1.5f;
            }

            // 보스전이다. 게이지 꺼둠 정지 시켜둠
            this.fastButton.FastControl(BattleSpeedKind.X1);
            fastButton.IsPreventClick(true);
            GiantMinimi checkMiniGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true);
            if (checkMiniGiant != null)
            {
                checkMiniGiant.ClearMinimiStatusEvent();
            }
        }

        StartCoroutine(this.SetFinishMonsterDeadRator(giantHoldValue));
    }

    /// <summary>
    /// Only checks whether a "battle_finish" scenario exists. If so, it fires the scenario 1.5
    /// seconds later and leaves the continuation to it; otherwise it finishes the wave directly.
    /// </summary>
    private IEnumerator SetFinishMonsterDeadRator(float delay)
    {
        yield return new WaitForSeconds(delay);
        // 시나리오 유무를 도전 모드처럼
        bool isExistBattleFinishScenario = this.CheckBattleScenarioInfo("battle_finish", null, true);
        if (isExistBattleFinishScenario == true)
        {
            yield return new WaitForSeconds(1.5f);
            this.CheckBattleScenarioInfo("battle_finish");
        }
        else
        {
            this.SetWaveMonsterDeadFinish();
        }
    }

    /// <summary>
    /// Clears etc-option effects on every active, living ally before the final result.
    /// </summary>
    private void AllAlianceEtcoptionClear()
    {
        List<CreatureBasic> aliances = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
        if (aliances != null)
        {
            for (int i = 0; i < aliances.Count; i++)
            {
                CreatureBasic ali = aliances[i];
                if (ali.cachedGameObject.activeSelf == true && ali.IsDead == false)
                {
                    ali.setEtcOptionAllClear(false);
                }
            }
        }
    }

    /// <summary>
    /// 몬스터를 사냥하고 나서 다음 몬스터 등장 처리.
    /// 혹은 전투의 종료
    /// </summary>
    public void SetWaveMonsterDeadFinish()
    {
        this.CancelCheckAbleAllCreature();

        if (0 >= SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count)
        {
            this.AllAlianceEtcoptionClear();

            this.setAbleAllTouch(false);

            SaveBattleDaTa();
            this.setStartBattleFinishDelay(2f); // delay true

            // battle stop.
        }
        else
        {
            // 카메라 강제 정리
            followCamera.clearFollowInfo();
            followCamera.isFollowMarginFree = true;
            // 다음 스테이지의 초기 사이즈를 미리 잡아 둔다.
            SingleInstance<BattleDataManager>.Instance.SetStageSizeInfo(SingleInstance<BattleStageManager>.Instance.BattleWaveNo + 1);

            StagePauseCol.enabled = true;
            StartCoroutine("nextBattle", 1.2f); // default 0.8f
        }
    }

    /// <summary>
    /// 성공시에만 거함 타이머의 체킹 정리 후 다음 스테이지에서 사용할 정보를 세이브 한다.
    /// </summary>
    private void SaveBattleDaTa()
    {
        SingleInstance<PlayGameManager>.Instance.saveCharacterSoulGageCount = this.GiantGageAliance;

        CreatureBasic playerGiant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
        if (playerGiant != null)
        {
            SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo = playerGiant.summonGiantTimerInfo;
            SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.isSaveData = true;
            SingleInstance<PlayGameManager>.Instance.saveGiantTimerInfo.giantStartSkillCool = playerGiant.coolDownStruct.cooldownSkill1;
        }
    }

    /// <summary>
    /// After the delay, lets BattleStageManager arrange the next-wave walk and readies that wave's
    /// monsters without AI. The camera then eases to the wave base position over 1.5 seconds.
    /// Advent dungeons instead re-target the camera at once and end here.
    /// </summary>
    private IEnumerator nextBattle(float delay)
    {
        yield return new WaitForSeconds(delay);

        // 모두가 도달 했다면 몰려 있던 캐릭터들이 라인을 짠다.
        SingleInstance<BattleStageManager>.Instance.setNextBattleMoving();

        NextBattleMonsterReady();

        followCamera.clearFollowInfo();
        Vector3 cameraMovePos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
        cameraMovePos.z = followCamera.fZcam;
        ActionFinishDelegate moveFinishEvent = new ActionFinishDelegate(this.fixedCameraMoveFinish);
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.AdventDungeon:
                SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(true);
                yield break;
        }
        followCamera.commonAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, followCamera, cameraMovePos, 0f, 1.5f, null);
    }
    #endregion

    /// <summary>
    /// Squash-and-stretch bounce: the scale passes (1.4, 0.6), (0.7, 1.3), (1.25, 1.15) and back to
    /// (1, 1), each step taking 0.1 seconds on an ease-out sine curve. z is forced to 1.
    /// </summary>
    private IEnumerator PingPongEffectRator(Transform targetTransform)
    {
        float lerpTime = 0.1f;
        float currentLerpTime = 0f;
        List<Vector2> effectVectorList = new List<Vector2>();
        Vector2 lookUpValue;
        lookUpValue.x = 1.4f;
        lookUpValue.y = 0.6f;
        effectVectorList.Add(lookUpValue);
        Vector2 lookFrontValue;
        lookFrontValue.x = 0.7f;
        lookFrontValue.y = 1.3f;
        effectVectorList.Add(lookFrontValue);
        Vector2 lookDownValue;
        lookDownValue.x = 1.25f;
        lookDownValue.y = 1.15f;
        effectVectorList.Add(lookDownValue);
        Vector2 originScaleValue;
        originScaleValue.x = 1.0f;
        originScaleValue.y = 1.0f;
        effectVectorList.Add(originScaleValue);

        for (int i = 0; i < effectVectorList.Count; i++)
        {
            Vector2 tempVector = effectVectorList[i];
            float startX = targetTransform.localScale.x;
            float startY = targetTransform.localScale.y;

            while (true)
            {
                yield return null;
                currentLerpTime += Time.deltaTime;
                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                    break;
                }

                float t = currentLerpTime / lerpTime;
                t = Mathf.Sin((t * Mathf.PI) * 0.5f);
                float scaletoX = Mathf.Lerp(startX, tempVector.x, t);
                float scaletoY = Mathf.Lerp(startY, tempVector.y, t);
                targetTransform.localScale = new Vector3(scaletoX, scaletoY, 1f);
            }
            currentLerpTime = 0f;
        }
    }

    #region skill ready
    public void SetSkillReadyStart(CreatureBasic attackerCreature)
    {
        // Starts the skill camera motion aimed at the attacking creature.
        this.skillCameraAction.SetBasicStartMotionCamera(attackerCreature, true);
    }
    #endregion

    /// <summary>
    /// Helper for UpdateBattleDBStatus overrides: refreshes the speed button and the auto-skill
    /// toggle from stored settings.
    /// </summary>
    protected void UpdateBattleDBStatusBasic()
    {
        this.fastButton.UpdateFastStatus();
        this.StageAuto.UpdateAutoSkillStatus();
    }

    protected virtual void UpdateBattleDBStatus() { }

    /// <summary>
    /// 플레이어의 몬스터는 제외 처리
    /// </summary>
    /// <param name="targetCreature"></param>
    public void CheckMonsterDeadStatus(CreatureBasic targetCreature)
    {
        // Only gate defense reacts, by passing the dead monster to its interface.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.GATE_DEFENSE:
                // 체력 체킹
                this.GateDefenseInterfaceInfo.CheckMonsterDeadStatus(targetCreature);
                break;
        }
    }

    private void ClickChat()
    {
        // Chat opens only while a battle is running.
        if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == true)
        {
            SocketIO.ChatManager.Show();
        }
    }

    /// <summary>
    /// Helper for subclasses: when none of team 0's characters is alive, it starts the all-dead
    /// loss flow.
    /// </summary>
    protected void NoneCustomAlianceDeadStatus(CreatureBasic deadCreature)
    {
        bool noneAlianceCreaeture = true;

        int combiCnt = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
        for (int i = 0; i < combiCnt; i++)
        {
            CreatureBasic curTemp = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
            if (curTemp != null && curTemp.IsDead == false)
            {
                noneAlianceCreaeture = false;
                break;
            }
        }

        if (noneAlianceCreaeture == true)
        {
            this.requestAlianceAllDead();
        }
    }

    /// <summary>
    /// Helper for subclasses: removes the dead monster from the ready list by CharTag. When the
    /// wave is wiped out, it marks the wave finished and starts the wave-end flow.
    /// </summary>
    protected void NoneCustomEnemyDeadStatus(CreatureBasic deadCreature)
    {
        SingleInstance<BattleStageManager>.Instance.removeReadyMonster(deadCreature.ability.CharTag);
        if (SingleInstance<BattleStageManager>.Instance.isWaveMonsterAllDead() == true)
        {
            SingleInstance<BattleStageManager>.Instance.SetWaveFinishStatus();
            this.SetWaveMonsterDead();
        }
    }

    public virtual void SetSceneAlianceCreatureDead(CreatureBasic deadCreature)
    {
        // Only creatures of kind kindCharacter get the death setup here.
        if (deadCreature.ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter)
        {
            deadCreature.setDeadCreatureSetting();
        }
    }

    public virtual void SetSceneEnemyCreatureDead(CreatureBasic deadCreature)
    {
        // Reads creatureMonsterScript unconditionally, so every enemy routed here needs one.
        // Monster-kind enemies drop items before their death setup.
        if (deadCreature.creatureMonsterScript.monType == ENUM_MONSTER_TYPE.BOSS)
        {
            limitAreaOn = true;
        }

        if (deadCreature.ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindMonster)
        {
            deadCreature.setMonsterItem();
            deadCreature.setDeadCreatureSetting();
        }
    }

    public void SetSceneCreatureDead(CreatureBasic deadCreature)
    {
        // Routes by the creature's original side so subclasses can override each side separately.
        if (deadCreature.isOriginAliance())
        {
            this.SetSceneAlianceCreatureDead(deadCreature);
        }
        else
        {
            this.SetSceneEnemyCreatureDead(deadCreature);
        }
    }

    /// <summary>
    /// Signature of the callback giantSummonMaker invokes to start the giant; GiantSummonStart
    /// matches it.
    /// </summary>
    public delegate void GiantStartDelegate(bool isAliance, Vector3 frontMyTeamPos);
}
