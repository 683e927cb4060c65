/*
 * Holds the references a battle scene uses: UI panels, labels and buttons, camera and effect
 * helpers, anchors and areas, and arrays of prepared creatures, thrown objects and damage labels.
 * It has no behaviour of its own; the fields are read by other code.
 */
using SimpleJSON;
using Spine.Unity;
using UnityEngine;

public class SceneControlData : MonoBehaviour
{
    public GameObject SkillUIObjPrefab;

    public BattleChainEffect battleChainEffect;

    public UIGrid UserBuffGrid;

    /// <summary>
    /// The lengths of these prepared arrays come from the serialized scene data, since no size is
    /// given here.
    /// </summary>
    public CreatureBasic[] readyCreatureArr;

    public ThrowObject[] readyThrowArr;

    public DamageLabelScript[] readyDamageLabelArr;

    public Transform RewardItemsArea;

    public GameObject UICameraArea;

    public UIPanel battleStatusAreaPanel;

    public BossHpArea bossHpArea;

    public MonsterInfoAlert monsterAlertInfo;

    public UILabel alertLabel;

    public UIButton burningButton;

    public UISprite burningSprite;

    public UILabel burningLabel;

    public StageTitle stageTitle;

    public ColorEffect colorEffect;

    public UIPanel colorSpritePanel;

    public UIPanel damageLabelPanel;

    public CutinPlay cutinPlay;

    public GiantStartEffect giantStartEffect;

    public FastButton fastButton;

    public UIPanel UiAreaPanel;

    public CharacterEnter characterEnter;

    public FollowCamera followCamera;

    public MonsterSpawn monsterSpawn;

    public InterFace InterfacePlayer;

    public Common_Cached LimitAreaLeft;

    public Common_Cached LimitAreaRight;

    public UISprite colorBlackSprite;

    public Common_Cached buffAreaCached;

    public UIButton HealButton;

    public UILabel HealButtonLabel;

    public UIAnchor UITopAnchor;

    public UIAnchor UIBottomCenterAnchor;

    public Remover remover;

    public Common_Cached CameraTargetCached;

    public Common_Cached LimitAreaCached;

    public GameObject demoCreatureInfo;

    public UILabel demoCreatureInfoLabel;

    public UIGrid demoCreatureInfoGrid;

    public GameObject CenterAnchorObject;

    public Transform CenterAnchorTransform;

    /// <summary>
    /// Not shown in the inspector, so this field and the other HideInInspector fields are filled
    /// from code rather than in the editor.
    /// </summary>
    [HideInInspector]
    public GateDefenseInterface GateDefenseInterfaceInfo;

    [HideInInspector]
    public Rumble_Interface RumbleInterface;

    public Common_Cached DropBoxArea;

    public SkillRangeEffect skillRangeEffect;

    public GiantCameraAction giantCameraAction;

    public SkillCameraAction skillCameraAction;

    public StageBgEffect stageBgEffect;

    public GiantBehindArea giantBehindArea;

    public Transform EffectObjectArea;

    public Transform EffectPanelTransform;

    public UIButton ChatButton;

    [HideInInspector]
    public WaveArea waveArea;

    public BattleTimer battleTimer;

    /// <summary>
    /// The initializers give default lengths of 4 buff sprites, 6 star objects and 2 drop box
    /// labels for a newly added component; serialized scene data replaces them.
    /// </summary>
    public UISprite[] UserBuffSprite = new UISprite[4];

    public StageAutoPause StageAuto;

    public BoxCollider StageAutoCol;

    public StageAutoPause StagePause;

    public BoxCollider StagePauseCol;

    public GameObject[] demoCreatureInfoStar = new GameObject[6];

    public ActionNameArea actionNameAreaAliance;

    public ActionNameArea actionNameAreaEnemy;

    public UILabel[] DropBoxLabels = new UILabel[2];

    public UISprite BossDeadEffect;

    public Transform shadowAreaTransrofm;

    public UIButton giantButton;

    private PvpTitleArea pvpTitleArea;
}
