/*
 * Holds the state and tuning values that the battle scene reads throughout a fight, and works out
 * damage, skill-AI and stage-geometry results from them. The constructor reads tuning from
 * ClientDataManager and keeps several of those values as EncData through EncryptManager.
 * StageStartInitDatas and SetBattleAreaSize fill the per-wave stage centres that spawn, camera and
 * start-side positions are derived from, so they must run before those getters. setSceneControl
 * must be called before isBattleStatus, later-wave area sizing, cut-ins or camera moves, because
 * each of them calls getSceneControl. ResultDefenderDamage chains attribute, class, critical,
 * block, defence, provoke and tanker-guard steps, and SetAllStop pauses and resumes every Spine
 * skeleton and iTween in the scene.
 */
#region

using SimpleJSON;
using Spine;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

#endregion


/// <summary>
/// 배틀씬에서 캐릭터들 배치, 기타 배틀씬에서 계속 참조할 수 있는 바틀 전투에 관련된 자료를 기록 처리
/// </summary>
public class BattleDataManager : SingleInstance<BattleDataManager>
{
    public bool isTestDataStatus;

    #region Add Option Tag [Number increase 1 for duplicate **] 

    /// <summary>
    /// 옵션 태크
    /// </summary>
    private int optionDuplicateTag;

    #endregion 

    #region STOP [Pause & Resume] Related Parameter, Function

    /// <summary>
    /// Stop game skeleton
    /// </summary>
    public SkeletonAnimation[] stageStopSkeleton;

    /// <summary>
    /// Stop game itween
    /// </summary>   
    public iTween[] stageStopItween;

    #endregion

    #region local and citical value

    /// <summary>
    /// 배틀 종료시 필요한 모든 처리를 하기전에 참조할 문자열을 저자 걸기 위한 용도
    /// </summary>
    public BattleStatus lastUsedBattleStatus;

    /// <summary>
    /// 승리 데미지.
    /// </summary>
    private float _AttributeWin;
    private float _AttributeLose;

    #endregion

    #region Important Reference

    /// <summary>
    /// 배틀씬의 SceneControl 스크립트 레퍼런스
    /// </summary>
    private SceneControl sceneControl;

    #endregion

    #region Reward Gold

    /// <summary>
    /// 리워드로 얻게될 골드량
    /// </summary>
    private int rewardGold;

    #endregion

    #region Timeline Count [Battle Mode Status]

    /// <summary>
    /// 타임라인 이 배틀에서 지속된 시간
    /// </summary>
    private int timeLineCountAliance;

    /// <summary>
    /// 타임 라인 몬스터가 이 배틀에서 지속된 시간
    /// </summary>
    private int timeLineCountEnemy;

    #endregion

    #region Map Skin

    /// <summary>
    /// 맵 스킨 번호
    /// </summary>
    public int mapSkinNo;

    #endregion

    #region Skill Use SoulStone [Skill Use Count]

    /// <summary>
    /// 마인 스킬을 사용한 횟수
    /// </summary>
    public int skillUseCountAliance;

    /// <summary>
    /// 몬스터 스킬을 사용한 횟수
    /// </summary>
    public int skillUseCountEnemy;

    #endregion

    #region Etc File :: AreaChainPowerRate.txt

    /// <summary>
    /// 체인 리미트 비율
    /// </summary>
    private List<float> _areaChainPowerRateList;

    #endregion

    #region Single Ton

    /// <summary>
    /// 배틀데이타 매니저 단일객체
    /// </summary>
    private static BattleDataManager pInstance;

    #endregion

    #region Get - Set

    /// <summary>
    /// 마인 체력이 0이 되어버렸는지를 체크
    /// </summary>
    public bool isAlianceAllDeadCheck;

    /// <summary>
    /// 이펙트에 의해 정지 상황이 발생햇는지를 체크
    /// </summary>
    public bool isGameStopEffect;

    /// <summary>
    /// 이어하기 기능 온 오프
    /// </summary>
    public bool isContinueOn;

    /// <summary>
    /// 획득 점수
    /// </summary>
    public int rewardScore;

    #endregion

    #region Get

    /// <summary>
    /// 배틀이 승리로 끝났는지를 체크
    /// </summary>
    private bool isBattleWin;

    #endregion

    #region 소울스톤 관련

    /// <summary>
    /// Backing flag for IsGiantSummonGagePrevent. The getter also returns true when GameManager
    /// forbids giant summons for the current mode and wave, so clearing this flag does not by
    /// itself let the gauge charge.
    /// </summary>
    private bool isGiantSummonGagePrevent;

    // 소울 스톤 게이지 증가량
    public float GiantGainValue;

    #endregion

    #region Order Layer Value

    /// <summary>
    /// 기본 디폴트 뎁스 - 데미지 등의 숫자가 올라 오는 정보 값등이 디폴트보다 작은 값일때가 있음. 그를 위한 처리
    /// </summary>
    private int orderDefault;

    /// <summary>
    /// 배경 화면에서 사용하는 값
    /// </summary>
    public int OrderSkillBg = 286;

    #endregion

    #region Battle Stop Status

    /// <summary>
    /// 몬스터 스킬 시전 체크
    /// </summary>
    private bool monsterSkillStoping;

    /// <summary>
    /// 자이언트 소환 체크
    /// </summary>
    private bool giantStopIng;

    /// <summary>
    /// 스킬 게이지 체크
    /// </summary>
    private bool skillReadyStopIng;

    /// <summary>
    /// 스킬 시간 체크
    /// </summary>
    private bool skillTimePauseStopIng;

    public bool IsExecuteGiantSummon;
    public bool isSkillRangeStatus;

    /// <summary>
    /// 컷인 처리되는 캐릭터
    /// </summary>
    public CreatureBasic cutinCreature;

    #endregion

    #region Battle Record

    /// <summary>
    /// Reset to 0 by InitBattleDataInfo together with deadCount.
    /// </summary>
    public int comboCount;
    /// <summary>
    /// Also reset by InitBattleDataInfo; any value above 0 withholds star 1 in GetStageStarInfo,
    /// even on a win.
    /// </summary>
    public int deadCount;
    /// <summary>
    /// When true, GetStageStarInfo withholds star 2.
    /// </summary>
    public bool isDeadTimerCount;
    public int dropBoxNormalCount;
    public int dropBoxGoodCount;

    #endregion

    #region Battle Area

    /// <summary>
    /// 현재 스테이지의 배틀 가능 영역
    /// </summary>
    private float rimitAreaSize;

    /// <summary>
    /// 현재 배틀 중인지 체크
    /// </summary>
    private bool battlIng;

    /// <summary>
    /// Follow Camera를 이동시킬 수 있는 범위
    /// </summary>
    private Vector2 _moveAbleStageSize;

    #endregion

    #region Damage Factor

    /// <summary>
    /// Loaded from BattleDamageCalFactor[0] in the constructor. ResultDefenderDamage multiplies the
    /// defence by it, then truncates the product to int, to build invertDef.
    /// </summary>
    private float damageCalFactor1;
    /// <summary>
    /// Loaded from BattleDamageCalFactor[1]; ResultDefenderDamage adds it to the truncated product
    /// above, so invertDef = (int)(factor1 * def) + factor2.
    /// </summary>
    private int damageCalFactor2;

    #endregion

    #region Team Data

    public string m_TeamData;

    #endregion

    #region Collider Dictionary

    /// <summary>
    /// Collider-to-creature lookups filled outside this class; Destroy clears all three and
    /// slideActionCreatureDic, so no creature reference is kept into the next battle.
    /// </summary>
    public Dictionary<Collider2D, CreatureBasic> colCreatureAttDic = new Dictionary<Collider2D, CreatureBasic>();
    public Dictionary<Collider2D, CreatureBasic> colCreatureBodyDic = new Dictionary<Collider2D, CreatureBasic>();
    public Dictionary<Collider2D, CreatureBasic> colCreatureSkeletonDic = new Dictionary<Collider2D, CreatureBasic>();

    /// <summary>
    /// 스킬뷰에 보여질 캐릭터
    /// </summary>
    public Dictionary<Creature, CreatureBasic> slideActionCreatureDic = new Dictionary<Creature, CreatureBasic>();

    #endregion

    #region Etc Value

    public Vector3 saveDeadAliancePos = Vector3.zero;
    public int damageLabelDepth = 7;
    public int skillReadyDepth = 1;
    public int maxSkillLevel = 6;

    #endregion

    #region Default Layer

    /// <summary>
    /// 땅 밑에 붙을 이펙트 오더값
    /// </summary>
    private int orderGroundEffect = 1;

    /// <summary>
    /// 거대 캐릭터 뒤에 나오는 오더값
    /// </summary>
    private int orderGiantBack = 1;

    /// <summary>
    /// 자이언트 오더 값
    /// </summary>
    private int orderGiant = 11;

    /// <summary>
    /// 작은 캐릭터 오더
    /// </summary>
    private int orderPlayerSmall = 10;

    /// <summary>
    /// 기본 이펙트 뎁스
    /// </summary>
    private int orderEffect = 12;

    /// <summary>
    /// 스로우 오브젝트가 나올 캔버스
    /// </summary>
    private int orderThrow = 13;

    /// <summary>
    /// 스로우 파티클이 나올 패널
    /// </summary>
    private int orderThrowParticle = 200;

    /// <summary>
    /// 드랍 아이템의 뎁스
    /// </summary>
    private int orderRewardItem = 300;

    /// <summary>
    /// 스킬 레디의 뎁스
    /// </summary>
    private int orderSkillReady = 301;

    /// <summary>
    /// 배틀 스테이터스 관련 오더값
    /// </summary>
    private int orderBattleStatus = 302;

    /// <summary>
    /// 스테이지 이동 관련 처리에서의 오더값
    /// </summary>
    private int orderStageFront = 100;

    #endregion

    #region Default Position Value

    /// <summary>
    /// 기본 땅 Y값
    /// </summary>
    private int groundBasicY = -233;

    /// <summary>
    /// 기본 투척 땅 Y값
    /// </summary>
    private int groundThrowBasicY = -250;

    /// <summary>
    /// 큰 사이즈의 캐릭터가 나오는 Y 포지션 값
    /// </summary>
    private int bigSizeCharacterY = 260;
    #endregion

    #region Physical given force value

    /// <summary>
    /// 기본 캐릭터 데미지 처리시 물리 연산에 전달 되는 데미지값
    /// </summary>
    private float physicThrowMaxMass = 1000f;
    #endregion

    #region Charactor scale rate

    /// <summary>
    /// 스킬 모션등시 보스 캐릭터 크기정도
    /// </summary>
    public float bossScale = 1.15f;

    /// <summary>
    /// 스킬 모션등시 레어 크기정도
    /// </summary>
    public float rareScale = 1.15f;

    /// <summary>
    /// 수치가 100 기준일 때 캐릭터 스케일과 동일한 처리가 될 수 있음
    /// 높을 수록 캐릭터들이 작아짐
    /// </summary>
    public int basicAiTum = 100;
    #endregion

    #region Action Health Stop Time
    /// <summary>
    /// 작은 정지값
    /// </summary>
    public float gameStopSmall = 0.1f;

    /// <summary>
    /// 큰 정지값
    /// 시간값
    /// </summary>
    public float gameStopBig = 0.22f;
    #endregion


    #region 자동으로 가변 배경 움직임을 전환하도록 전다
    /// <summary>
    /// 자동 모드에서 자동으로 가변 배경 움직임이 가능한 상태인지를 체크하는 변수값
    /// 실제 체크는 외부 처리에서 진행됨..
    /// </summary>
    public bool isAutoCameraActionAble = true;
    #endregion

    #region Battle Result Status ##Draw, Win, Lose
    /// <summary>
    /// DRAW has no explicit value and takes the next one, 2. UpdateBattleResultStatus is the only
    /// code here that assigns a result.
    /// </summary>
    public enum ENUM_BATTLE_RESULT
    {
        WIN = 0,
        LOSE = 1,
        DRAW,
    }

    /// <summary>
    /// 현재 바틀 결과 값
    /// 초기 생성시는 LOSE 기본 처리가 되어 있다
    /// </summary>
    private ENUM_BATTLE_RESULT battleResultStatus = ENUM_BATTLE_RESULT.LOSE;
    #endregion

    #region Member Variables

    /// <summary>
    /// 컨트롤 속도 값
    /// </summary>
    private float controlSpeed = 1f;

    /// <summary>
    /// 시작과 동시에 체크 될 스테이지의 각 위치값들...
    /// </summary>
    private float[] stageCenterPosition = new float[5];

    /// <summary>
    /// 오버 처리..
    /// </summary>
    public float overAreaRate = 1f;

    /// <summary>
    /// 실제 스크린 처리되는 사이즈 정보
    /// </summary>
    private Vector2 screenSize = new Vector2(0f, 0f);
    #endregion  

    #region ETC option Many Effect

    /// <summary>
    /// ETC 이펙트를 사용할 수 있는 캐릭터 리스트
    /// </summary>
    private List<CreatureBasic> AbleEtcCreatureList = new List<CreatureBasic>();

    /// <summary>
    /// ETC 관련 처리를 하기 위한 이팩트를 사용할 수있는 옵션들이 정리되어 있는 것임..
    /// </summary>
    private Dictionary<ENUM_ETC_OPTION, CreatureBasic> AbleEtcEffectDic = new Dictionary<ENUM_ETC_OPTION, CreatureBasic>();

    /// <summary>
    /// ETC 이팩트 생성할 리스트!!
    /// </summary>
    private Dictionary<ENUM_ETC_OPTION, ENUM_ETC_OPTION> CreatedEtcEffectDic = new Dictionary<ENUM_ETC_OPTION, ENUM_ETC_OPTION>();
    #endregion

    #region Example
    /// <summary>
    /// Reads every config-driven tuning value once, through ClientDataManager, and reads
    /// BattleStageManager's stage mode, so both singletons have to be usable before this object is
    /// built. float.Parse throws on a malformed value, and the constructor fails with it.
    /// </summary>
    public BattleDataManager()
    {
        #region ##값 재정리
        // The draw-timer flag starts off; nothing else in this class turns it on.
        this.IsBattleModeTimerDrawOn = false;
        // BattleModePreventDraw is expected to be a JSON array: index 0 is read as an int, index 1
        // as a float.
        var data = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BattleModePreventDraw"));
        var battleTimeMin = data[0].AsInt;
        var battleTimeSec = data[1].AsFloat;
        // The float is capped at 1.0 before it is encrypted: an input of 0.8 is kept, an input of
        // 1.5 is stored as 1.0.
        this.battleModePreventDrawValue = EncryptManager.ConvertEncFloat(battleTimeSec > 1.0f ? 1.0f : battleTimeSec);
        // The int is split by 60 into a quotient and a remainder: 125 gives TimeLeft 2 and
        // TimeRight 5, and 90 gives 1 and 30.
        this.battleModePreventDrawTimeLeft = EncryptManager.ConvertEncInt(battleTimeMin / 60);
        this.battleModePreventDrawTimeRight = EncryptManager.ConvertEncInt(battleTimeMin % 60);

        // These three giant-summon values are fixed here rather than read from config; the private
        // setters store them as EncData.
        this.GiantSummonTotalTime = 10.0f;
        this.GiantSummonDurationAmount = 1.0f;
        this.GiantSummonTotalSoul = 100.0f;

        // GateDefenseTimer and GiantSummonGageInfo are each parsed twice, once per index; index 0
        // and index 1 go to separate encrypted properties.
        this.GateDefanceSpawnMinimi = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenseTimer"))[0].AsInt;
        this.GateDefanceSpawnCreature = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenseTimer"))[1].AsInt;
        this.GiantSummonTimerDelay = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantSummonGageInfo"))[0].AsFloat;
        this.GiantSummonTimerValue = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantSummonGageInfo"))[1].AsFloat;
        // Exactly three entries, because CheckAbleRateSoulSkill indexes it with soulToSkill1 - 1
        // for costs 1 to 3.
        randSoulRate = new int[3];

        var data1 = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("SkillAiSoulRate"));
        this.randSoulRate[0] = data1[0].AsInt;
        this.randSoulRate[1] = data1[1].AsInt;
        this.randSoulRate[2] = data1[2].AsInt;

        // Same three-entry layout, read by CheckAbleRateSoulYieldSkill with the same cost-to-index
        // mapping.
        randSoulYieldRate = new int[3];
        var data2 = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("SkillAiSoulYieldRate"));
        this.randSoulYieldRate[0] = data2[0].AsInt;
        this.randSoulYieldRate[1] = data2[1].AsInt;
        this.randSoulYieldRate[2] = data2[2].AsInt;
        // The demo-creature mode uses a fixed soul-gauge gain of 0.2; every other mode reads
        // CreatureSoulWeight.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.DEMO_CREATURE:
                this.GiantGainValue = 0.2f;
                break;
            default:
                // InvariantCulture makes a value such as "0.25" parse the same whatever the device
                // locale is.
                this.GiantGainValue = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureSoulWeight"), CultureInfo.InvariantCulture);
                break;
        }
        // AttributeWin is the bonus rate that CreatureAttributeCheck applies for a favourable
        // attribute matchup.
        this._AttributeWin = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("AttributeWin"), CultureInfo.InvariantCulture);
        // Both damage factors come from one JSON array and feed the defence ratio in
        // ResultDefenderDamage.
        var data3 = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("BattleDamageCalFactor"));
        this.damageCalFactor1 = data3[0].AsFloat;
        this.damageCalFactor2 = data3[1].AsInt;
        #endregion
    }
    #endregion

    #region Etc File :: AreaChainPowerRate.txt
    /// <summary>
    /// 체인 리미트 비율
    /// </summary>
    public List<float> AreaChainPowerRate
    {
        // Loads the six chain rates on the first read only; later reads return the same list
        // instance, so a change a caller makes to it is seen by all callers.
        get
        {
            if (this._areaChainPowerRateList == null)
            {
                this._areaChainPowerRateList = new List<float>();
                JSONNode json = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("AreaChainPowerRate"));
                this._areaChainPowerRateList.Add(json[0].AsFloat);
                this._areaChainPowerRateList.Add(json[1].AsFloat);
                this._areaChainPowerRateList.Add(json[2].AsFloat);
                this._areaChainPowerRateList.Add(json[3].AsFloat);
                this._areaChainPowerRateList.Add(json[4].AsFloat);
                this._areaChainPowerRateList.Add(json[5].AsFloat);
            }
            return this._areaChainPowerRateList;
        }
    }
    #endregion
   
    #region Attirbute info from file
    /// <summary>
    /// 승리 데미지
    /// </summary>
    public float AttributeWin
    {
        get
        {
            return this._AttributeWin;
        }
    }
    #endregion

    #region Get - Set

    /// <summary>
    /// 타임라인 이 배틀에서 지속된 시간
    /// </summary>
    public int TimeLineCountAliance
    {
        get { return this.timeLineCountAliance; }
        set { this.timeLineCountAliance = value; }
    }

    /// <summary>
    /// 타임 라인 몬스터가 이 배틀에서 지속된 시간
    /// </summary>
    public int TimeLineCountEnemy
    {
        get { return this.timeLineCountEnemy; }
        set { this.timeLineCountEnemy = value; }
    }

    #endregion
    #region Properties

    /// <summary>
    /// 8개 까지..
    /// </summary>
    public int EtcOptionMaxCount
    {
        get
        {
            return 8;
        }
    }

    public int AIJumpRange
    {
        get
        {
            return 50;
        }
    }

    /// <summary>
    /// 기본 캐릭터 데미지 처리시 물리 연산에 전달 되는 데미지값
    /// </summary>
    public float PhysicThrowMaxMass
    {
        get { return this.physicThrowMaxMass; }
    }

    /// <summary>
    /// 몬스터 스켈레톤 애니메이션 Time Scale 이 적용되는 비율 처리
    /// </summary>
    public float getBasicSkeletonRate
    {
        get { return 1.0f; }
    }

    /// <summary>
    /// 바틀 종료시 최종 결과 리턴하는 처리..
    /// </summary>
    public ENUM_BATTLE_RESULT IsBattleResultStatus
    {
        get { return this.battleResultStatus; }
    }

    /// <summary>
    /// 배틀 승리 리턴하는 처리
    /// </summary>
    public bool IsBattleWin
    {
        get { return this.isBattleWin; }
    }

    /// <summary>
    /// 기본 처리.. 캐릭터가 한명이라도 살아 있는지 체크
    /// </summary>
    /// <param name="targetList"></param>
    /// <returns></returns>
    private bool IsExistLivingCreature(List<CreatureBasic> targetList)
    {
        // A null or empty list gives false; the loop stops at the first creature whose IsDead is
        // false.
        bool isExist = false;
        if (targetList != null)
        {
            for (int j = 0; j < targetList.Count; j++)
            {
                CreatureBasic creatureScript = targetList[j];
                if (creatureScript.IsDead == false)
                {
                    isExist = true;
                    break;
                }
            }
        }
        return isExist;
    }
    /// <summary>
    /// 배틀 종료시 결과 처리..
    /// </summary>
    private void UpdateBattleResultStatus()
    {
        // Starts from LOSE/false on every call, so the result is always recomputed from the
        // current rosters and never carries over from an earlier call.
        this.battleResultStatus = ENUM_BATTLE_RESULT.LOSE;
        this.isBattleWin = false;
        // Both sides are checked through CreateCharacterManager: true asks for the allies and
        // false for the enemies.
        bool isAliance = this.IsExistLivingCreature(SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(true));
        bool isEnemy = this.IsExistLivingCreature(SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(false));

        // Both sides alive gives DRAW and leaves bIsCleared untouched. Because isBattleStatus
        // calls this method on every set, setting it at battle start normally yields DRAW.
        if (isAliance == true && isEnemy == true)
        {
            // 둘다 살아 있으면 무승부 처리
            this.battleResultStatus = ENUM_BATTLE_RESULT.DRAW;
        }
        else
        {
            // Runs whenever at least one side has no living creature. That covers an ally wipe and
            // a double wipe as well as a win.
            SingleInstance<BattleSceneManager>.Instance.bIsCleared = true;
            // 둘중 한부대가 전멸했을 때의 처리
            if (isAliance == true)
            {
                this.battleResultStatus = ENUM_BATTLE_RESULT.WIN;
                // isAliance is true on this branch, so isBattleWin becomes true only here: allies
                // alive and no enemy alive.
                this.isBattleWin = isAliance;
            }
            else
            {
                this.battleResultStatus = ENUM_BATTLE_RESULT.LOSE;
            }
        }
    }

    #region Do not Charger the SoulCount
    public bool IsGiantSummonGagePrevent
    {
        // An OR of the stored flag and GameManager's check for the current stage mode and wave
        // number; the setter writes the flag only.
        get { return this.isGiantSummonGagePrevent || !SingleInstance<GameManager>.Instance.IsAbleGiantSummon(SingleInstance<BattleStageManager>.Instance.stageMode, SingleInstance<BattleStageManager>.Instance.BattleWaveNo); }
        set { this.isGiantSummonGagePrevent = value; }
    }
    #endregion

    #region 토탈 컨트롤러 값 전달 하도록..
    /// <summary>
    /// 이 값을 보고 전체 게임의 동작이 변경되도록..
    /// </summary>
    public float AllGameTimeScale
    {
        get
        {
            // Returns Time.timeScale, which already includes the battle-speed multiplier, so get
            // and set are not inverses: with a multiplier of 2, setting 1 reads back as 2.
            return Time.timeScale;
        }

        set
        {
            float _setTimeScale = value;
            // Every value written is scaled by GameManager's battle speed; 0 stays 0, so a pause
            // holds at any speed.
            _setTimeScale *= SingleInstance<GameManager>.Instance.BattleSpeedValue();

            Time.timeScale = _setTimeScale;
        }
    }

    /// <summary>
    /// 현재값에 따라 동작하는 시스템..
    /// </summary>
    public void UpdateAllTimeSale()
    {
        // Picks 1 or 0 and passes it through AllGameTimeScale, so the battle speed is applied
        // afterwards.
        float timeScale = 1.0f;

        // Entered when the game is flagged paused or is currently running. If time is stopped
        // without the pause flag, the else branch keeps it at 0.
        if (SingleInstance<BattleStageManager>.Instance.isPlayGamePause || Time.timeScale > 0.0f)
        {
            // A skill time-pause overrides the normal scale: with IsSkillTimePauseStopIng true the
            // result is 0 even while the game is flagged paused.
            if (SingleInstance<BattleDataManager>.Instance.IsSkillTimePauseStopIng == true)
            {
                timeScale = 0.0f;
            }
            else
            {
                timeScale = 1.0f;
            }
        }
        else
        {
            timeScale = 0.0f;
        }

        this.AllGameTimeScale = timeScale;
    }
    #endregion
    #region Example
    /// <summary>
    /// 공격 모션이 필요한 장소까지 이동하도록 만들어줘야함.
    /// </summary>
    public int MinMilleDistance
    {
        get { return 100; }
    }

    // How far ahead of the body a basic hit box is centred, as a share of its width (350 wide: 105).
    public float BasicAttSpanRate
    {
        get { return 0.3f; }
    }

    #endregion

    #region 패시브..
    /// <summary>
    /// 고정 수치 - 스킬 게이지 차지 비율..
    /// </summary>
    public int SpecialChargeRate
    {
        get { return 20; }
    }

    /// <summary>
    /// 차징 
    /// </summary>
    public int SpecialChargeRecoverValue
    {
        get { return 10; }
    }
    #endregion

    #region Suport ETC
    /// <summary>
    /// Encrypted copies of the BattleModePreventDraw values that the constructor sets; they are
    /// read back only through the three BattleModePreventDraw properties.
    /// </summary>
    private EncData battleModePreventDrawValue;
    private EncData battleModePreventDrawTimeLeft;
    private EncData battleModePreventDrawTimeRight;

    /// <summary>
    /// Initialised to false in the constructor and left for other code to switch.
    /// </summary>
    public bool IsBattleModeTimerDrawOn;
    #endregion   
    #region num 1000


    // float 기반
    /// <summary>
    /// 캐릭터들이 밀어 낼 때 밀려나는 값들의 기준점이 되는 값
    /// </summary>
    public float PhysicMaxValue
    {
        get { return 5000.0f; }
    }

    /// <summary>
    /// 만약 캐릭터들의 시각상 거리가 기준값 미만 가까워 지면 밀어주는 값을 계산한다 !!
    /// </summary>
    public float PhysicSizeValue
    {
        get { return 150.0f; }
    }

    /// <summary>
    /// 캐릭터 인원당 가능 거리 계산시택 되는 값..
    /// </summary>
    public float MassBalanceValue
    {
        get { return 15.0f; }
    }

    #endregion   
    #region Act node delay

    /// <summary>
    /// 몬스터의 행동 패턴 노드시의 지연시간!!
    /// </summary>
    public float delayActinNoteInit
    {
        get { return 0.5f; }
    }

    #endregion
    #region 거대 몬스터
    /// <summary>
    /// 자이언트생성값 ~~
    /// </summary>
    private EncData _GiantSummonTotalTime;

    /// <summary>
    /// 지속되는 값
    /// </summary>
    private EncData _GiantSummonDurationAmount;

    /// <summary>
    /// 이 값이 풀로 채워지면 자이언트가 생겨남....
    /// </summary>
    private EncData _GiantSummonTotalSoul;

    #endregion

    #region Gate Defense Timer
    #region Gate Defense Timer : 게이트 뺏기 방어때 적들 소환 주기
    /// <summary>
    /// The gate-defense timer values are stored only in encrypted form; the public properties
    /// revert them on each read and the private setters encrypt them.
    /// </summary>
    private EncData _gateDefanseSpawnMinimi;
    private EncData _gateDefanseSpawnCreature;

    #endregion
    #endregion Gate Defense Timer

    #region Giant Summon Timer
    #region giant summon timer : 소울스톤 충전 주기
    /// <summary>
    /// Encrypted storage for the two GiantSummonGageInfo entries, written once in the constructor
    /// through the private setters.
    /// </summary>
    private EncData _giantSummonTimerDelay;
    private EncData _giantSummonTimerValue;
    #endregion

    #endregion Giant Summon Timer

    #region Props

    /// <summary>
    /// 투척 땅 Y값
    /// </summary>
    public int GroundThrowBasicY
    {
        get
        {
            // While Is3DConverting is true, the getter overwrites the field with 0, and that value
            // stays after the flag clears; only SetGroundBasicNThrowBasic restores a non-zero
            // value.
            if (CreatureBasic.Is3DConverting == true)
            {
                this.groundThrowBasicY = 0;
            }
            return this.groundThrowBasicY;
        }
    }

    /// <summary>
    /// 땅 Y값
    /// </summary>
    public int GroundBasicY
    {
        get
        {
            // Same overwrite rule as GroundThrowBasicY: in 3D the stored ground Y becomes 0 for
            // good, until the setter or SetGroundBasicNThrowBasic writes it again.
            if (CreatureBasic.Is3DConverting == true)
            {
                this.groundBasicY = 0;
            }
            return this.groundBasicY;
        }
        // Takes effect only while not in 3D; the getter still forces 0 otherwise.
        set { this.groundBasicY = value; }

    }

    /// <summary>
    /// 큰 사이즈의 캐릭터가 나오는 Y 포지션 값
    /// </summary>
    public int BigSizeCharacterY
    {
        get { return this.bigSizeCharacterY; }
    }

    /// <summary>
    /// 기본 뎁스 값 처리
    /// </summary>
    public int GetDefaultDepth
    {
        get
        {
            // orderDefault is not assigned anywhere in this class, so the base added by every
            // Order getter stays at its initial 0.
            return this.orderDefault;
        }
    }

    /// <summary>
    /// 거대 캐릭터 뒤에 나오는 오더값
    /// </summary>
    public int OrderGiantBack
    {
        get
        {
            // Each Order getter adds the same base to its layer, so the relative stacking is
            // fixed: giant-back 1, small player 10, giant 11, effect 12, throw 13, stage front
            // 100, throw particle 200, reward 300, skill ready 301, battle status 302.
            return this.orderGiantBack + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 자이언트 오더 값
    /// </summary>
    public int OrderGiant
    {
        get
        {
            return this.orderGiant + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 작은 캐릭터 오더
    /// </summary>
    public int OrderPlayerSmall
    {
        get
        {
            return this.orderPlayerSmall + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 기본 이펙트 뎁스
    /// </summary>
    public int OrderEffect
    {
        get
        {
            return this.orderEffect + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 스로우 오브젝트가 나올 캔버스
    /// </summary>
    public int OrderThrow
    {
        get
        {
            return this.orderThrow + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 스로우 파티클이 나올 패널
    /// </summary>
    public int OrderThrowParticle
    {
        get
        {
            return this.orderThrowParticle + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 드랍 아이템의 뎁스
    /// </summary>
    public int OrderRewardItem
    {
        get
        {
            return this.orderRewardItem + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 스킬 레디의 뎁스
    /// </summary>
    public int OrderSkillReady
    {
        get
        {
            return this.orderSkillReady + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 배틀 스테이터스 관련 오더값
    /// </summary>
    public int OrderBattleStatus
    {
        get
        {
            return this.orderBattleStatus + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 스테이지 이동 관련 처리에서의 오더값
    /// </summary>
    public int OrderStageFront
    {
        get
        {
            return this.orderStageFront + this.GetDefaultDepth;
        }
    }

    /// <summary>
    /// 컨트롤 속도 값 리턴..
    /// </summary>
    public float ControllerSpeedPercent
    {
        get
        {
            // controlSpeed starts at 1 and is not changed in this class; TimedDeltaTime divides by
            // it.
            return controlSpeed;
        }
    }


    /// <summary>
    /// 몬스터 스킬 시전 체크하는 변수값
    /// </summary>
    public bool isMonsterSkillStoping
    {
        get { return this.monsterSkillStoping; }
        set { this.monsterSkillStoping = value; }
    }
    /// <summary>
    /// 자이언트 소환 체크하는 함수값
    /// </summary>
    public bool isGiantStopIng
    {
        get { return giantStopIng; }
        set { giantStopIng = value; }
    }
    /// <summary>
    /// 스킬 게이지 체크하는 변수값
    /// </summary>
    public bool isSkillReadyStopIng
    {
        get { return this.skillReadyStopIng; }
        set { this.skillReadyStopIng = value; }
    }
    /// <summary>
    /// 스킬 시간 체크하는 변수값
    /// </summary>
    public bool IsSkillTimePauseStopIng
    {
        // Read by UpdateAllTimeSale; while it is true, the recomputed time scale is 0.
        get { return this.skillTimePauseStopIng; }
        set { this.skillTimePauseStopIng = value; }
    }

    /// <summary>
    /// 일반 공격시 가해지는 X축 밀어 냄 값
    /// </summary>
    public int CommonAttForceX
    {
        get { return 50; }
    }

    /// <summary>
    /// 일반 공격시 가해지는 Y축 밀어냄 값
    /// </summary>
    public int CommonAttForceY
    {
        get { return 0; }
    }

    /// <summary>
    /// 현재의 스테이트지에서 배틀 가능 무한 영역
    /// </summary>
    public float RimitAreaSize
    {
        // Set by SetBattleAreaSize, normally through SetStageSizeInfo, as the screen width plus
        // 350.
        get
        {
            return rimitAreaSize;
        }
    }

    /// <summary>
    /// 스크린 타이스 값!
    /// </summary>
    public Vector2 ScreenSize
    {
        get
        {
            // Reads PopupManager on every access instead of using the local screenSize field.
            return SingleInstance<PopupManager>.Instance.ScreenSize;
        }
    }

    /// <summary>
    /// 기본 배틀 시작 사이드 포지션 값
    /// </summary>
    public float StartCreaturesMoveValue
    {
        get
        {
            // Returns the same area size as RimitAreaSize.
            return this.rimitAreaSize;
        }
    }


    /// <summary>
    /// 배틀 확장 가능 사펑ㅂ 값
    /// </summary>
    public float OverAreaRate
    {
        get { return this.overAreaRate; }
    }

    /// <summary>
    /// 현재 배틀 체크 여부
    /// TRUE -> FALSE, FALSE -> TRUE 전환시 체크해서 !!
    /// </summary>
    public bool isBattleStatus
    {
        // Every set, including one with the current value, restarts or clears the gauge routines
        // and then recomputes the battle result.
        get { return battlIng; }
        set
        {
            battlIng = value;

            // 배틀하고 있는 상태일때
            if (this.battlIng == true)
            {
                // Starting the battle restarts both giant gauge routines on the SceneControl;
                // sceneControl has to be set first, or this throws.
                this.getSceneControl().SetGiantGageRutine(0);
                this.getSceneControl().SetGiantSummonGageRutine(0);
            }
            else // 배틀하고 있지 않은 상태일때
            {
                // Leaving battle state stops both routines, so the gauges stop charging between
                // waves or after the end.
                this.getSceneControl().ClearGiantGageRutine(0);
                this.getSceneControl().ClearGiantSummonGageRutine(0);
            }

            // 배틀 결과에 대한 부분을 업데이트 한다
            this.UpdateBattleResultStatus();
        }
    }

    /// <summary>
    /// Follow Camera를 이동시킬 수 있는 범위
    /// </summary>
    public Vector2 MoveAbleStageSize
    {
        get { return this._moveAbleStageSize; }
    }

    /// <summary>
    /// 거대 몬스터 소환
    /// </summary>
    public float GiantSummonTotalTime
    {
        get
        {
            // Each encrypted getter passes the field by ref to RevertEncFloat, so reads go through
            // EncryptManager rather than a plain copy.
            return EncryptManager.RevertEncFloat(ref this._GiantSummonTotalTime);
        }
        // The setter is private; only the constructor sets the fixed value 10.
        private set
        {
            this._GiantSummonTotalTime = EncryptManager.ConvertEncFloat(value);
        }
    }

    /// <summary>
    /// 지속되는 값 .. 이 시간 흐름에 따라 배틀 유닛이 공격을 하도록..
    /// </summary>
    public float GiantSummonDurationAmount
    {
        get
        {
            return EncryptManager.RevertEncFloat(ref this._GiantSummonDurationAmount);
        }
        private set
        {
            this._GiantSummonDurationAmount = EncryptManager.ConvertEncFloat(value);
        }
    }

    /// <summary>
    /// 이 값이 풀로 채워지면 자이언트가 생겨남....
    /// </summary>
    public float GiantSummonTotalSoul
    {
        get
        {
            return EncryptManager.RevertEncFloat(ref this._GiantSummonTotalSoul);
        }
        private set
        {
            this._GiantSummonTotalSoul = EncryptManager.ConvertEncFloat(value);
        }
    }

    #region Gate Defense Timer
    /// <summary>
    /// 게이트 뺏기 방어때 적들 소환 주기
    /// </summary>
    public int GateDefanceSpawnMinimi
    {
        get
        {
            // Reverted from EncData on each read; the value comes from GateDefenseTimer[0].
            return EncryptManager.RevertEncInt(ref this._gateDefanseSpawnMinimi);
        }
        private set
        {
            this._gateDefanseSpawnMinimi = EncryptManager.ConvertEncInt(value);
        }
    }

    /// <summary>
    /// 게이트 뺏기 방어때 적들 한번에 몇마리 소환할지 결정하는 값..
    /// </summary>
    public int GateDefanceSpawnCreature
    {
        get
        {
            // Reverted from EncData on each read; the value comes from GateDefenseTimer[1].
            return EncryptManager.RevertEncInt(ref this._gateDefanseSpawnCreature);
        }
        private set
        {
            this._gateDefanseSpawnCreature = EncryptManager.ConvertEncInt(value);
        }
    }

    #endregion

    #region Giant Summon Timer
    /// <summary>
    /// 소울스톤 충전 주기
    /// </summary>
    public float GiantSummonTimerDelay
    {
        get
        {
            // From GiantSummonGageInfo[0], read as a float.
            return EncryptManager.RevertEncFloat(ref this._giantSummonTimerDelay);
        }
        private set
        {
            this._giantSummonTimerDelay = EncryptManager.ConvertEncFloat(value);
        }
    }

    /// <summary>
    /// 각가 시행될 때 체크됨 값
    /// </summary>
    public float GiantSummonTimerValue
    {
        get
        {
            // From GiantSummonGageInfo[1], read as a float.
            return EncryptManager.RevertEncFloat(ref this._giantSummonTimerValue);
        }
        private set
        {
            this._giantSummonTimerValue = EncryptManager.ConvertEncFloat(value);
        }
    }
    #endregion

    #endregion Giant Summon Timer
    #region 보스 스테이지에 등장하는 옵저버
    /// <summary>
    /// 사용 되던 체크 값
    /// </summary>
    /// <param name="effectKind"></param>
    /// <param name="targetCreatureList"></param>
    /// <param name="blackTotalTime"></param>
    public void setGameSkillEffectStart(ENUM_EFFECT_KIND effectKind, CreatureBasic[] targetCreatureList, float blackTotalTime)
    {
        // Only the SKILL kind does anything: it plays the cut-in for the first creature in the
        // array, so that array must not be empty. Other kinds return without effect, and
        // blackTotalTime is not read.
        switch (effectKind)
        {
            case ENUM_EFFECT_KIND.SKILL:
                getSceneControl().cutinPlay.SetCutinEffect(targetCreatureList[0]);
                break;
        }
    }
    #endregion

    #region 스킬 회복 관련
    /// <summary>
    /// 최소 체력에 따른 회복량 변동 - 현재 70% 이상
    /// </summary>
    public float SkillHealMinHpRate
    {
        get { return 0.7f; }
    }
    #endregion
    public float BattleModePreventDrawValue
    {
        get
        {
            // The clamped value, at most 1.0, that the constructor derived from
            // BattleModePreventDraw[1].
            return EncryptManager.RevertEncFloat(ref this.battleModePreventDrawValue);
        }
    }

    public int BattleModePreventDrawTimeLeft
    {
        get
        {
            // The quotient of BattleModePreventDraw[0] divided by 60.
            return EncryptManager.RevertEncInt(ref this.battleModePreventDrawTimeLeft);
        }
    }

    public int BattleModePreventDrawTimeRight
    {
        get
        {
            // The remainder of BattleModePreventDraw[0] modulo 60.
            return EncryptManager.RevertEncInt(ref this.battleModePreventDrawTimeRight);
        }
    }

    #endregion Properties
    #region "스테이지 체크"
    /// <summary>
    /// 현재 체크된 정보를 코드 내부에 무리까지 뿌려진 값을 체크
    /// </summary>
    public void StageStartInitDatas()
    {
        #region 초기화

        // Calls SetStageSizeInfo with the default wave 1. With a screen width of 1280, the area
        // becomes 1630 and the wave-1 centre becomes -3260.
        this.SetStageSizeInfo();
        #endregion
    }

    /// <summary>
    /// 전역 변수 초기화
    /// 재사용되는 데이타에 대해서 초기화를 진행함 !!
    /// </summary>
    public override void Destroy()
    {
        // Base cleanup runs first; then the scene reference and all creature lookups are dropped.
        // Reward gold, counters and the etc-effect collections are not reset here.
        base.Destroy();

        this.sceneControl = null;

        // slideActionCreatureDic is cleared as well, so AddSlideActionCreatue treats every
        // creature as new in the next battle.
        slideActionCreatureDic.Clear();
        this.colCreatureBodyDic.Clear();
        this.colCreatureSkeletonDic.Clear();
        this.colCreatureAttDic.Clear();
        // The pause snapshots keep their arrays but each entry is nulled, releasing the scene
        // objects they pointed to.
        if (this.stageStopSkeleton != null && this.stageStopSkeleton.Length > 0)
        {
            for (int j = 0; j < this.stageStopSkeleton.Length; j++)
            {
                this.stageStopSkeleton[j] = null;
            }
        }
        if (this.stageStopItween != null && this.stageStopItween.Length > 0)
        {
            for (int j = 0; j < this.stageStopItween.Length; j++)
            {
                this.stageStopItween[j] = null;
            }
        }
    }

    /// <summary>
    /// 배틀 스테이지 사이즈 체크..
    /// </summary>
    public void InitMoveAbleStageAreaSize()
    {
        // 배틀 싸움터의 가운데 X값을 읽어옴
        Vector3 centerPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
        // 해상도 가운데
        float centerValue = SingleInstance<PopupManager>.Instance.ScreenSize.x * 0.5f;
        // 움직일 수 있는 고정의 스테이지 양단!!!
        this._moveAbleStageSize = new Vector2(centerPos.x - centerValue, centerPos.x + centerValue);
    }


    /// <summary>
    /// Stores the area size and records the centre for the wave in stageCenterPosition, which has
    /// five slots, so waveNo must be from 1 to 5.
    /// </summary>
    public void SetBattleAreaSize(int areaSize, int waveNo)
    {
        // 영역의 처리
        this.rimitAreaSize = areaSize;

        Vector3 pos;
        if (waveNo == 1)
        {
            // Wave 1 is placed two area widths left of the origin: an area of 1630 puts the centre
            // at -3260.
            this.stageCenterPosition[0] = -this.rimitAreaSize * 2.0f;
        }
        else
        {
            // 전투 시작하기 전 위치가 정해진 후 실제 범위
            pos = this.getSceneControl().FindFrontBackAliance(true, true, true, false).cachedTransform.localPosition;
            // Later waves are centred one area width right of the front ally's current local X, so
            // the ally must already be placed and sceneControl set.
            this.stageCenterPosition[waveNo - 1] = pos.x + this.rimitAreaSize;
        }

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.AdventDungeon:
                // Advent dungeons reuse the wave-1 centre for every wave, so later waves do not
                // move the stage.
                stageCenterPosition[waveNo - 1] = stageCenterPosition[0];
                break;
        }
    }

    /// <summary>
    /// 싱글 톤에 배치하는 SceneControl 스크립트 설정
    /// </summary>
    /// <param name="control"></param>
    public void setSceneControl(SceneControl control)
    {
        // Must be called before isBattleStatus is set, before SetBattleAreaSize for waves after
        // the first, and before cut-ins or camera moves, since all of them read this reference.
        this.sceneControl = control;
    }

    /// <summary>
    /// 내부 SceneControl 정보를 리턴 시켜줌
    /// </summary>
    /// <returns></returns>
    public SceneControl getSceneControl()
    {
        return this.sceneControl;
    }


    /// <summary>
    /// 해당 스테이지에 맞는 스테이지의 합의한 위치!!
    /// 이 값은 변할 수 없는 값이다..!!
    /// </summary>
    /// <param name="subNo"></param>
    /// <returns></returns>
    public Vector3 getBasicStagePos(int subNo)
    {
        // Only wave numbers 1 to 5 map to a stored centre; any other number returns the origin.
        Vector3 basicPos = new Vector3(0, 0, 0);

        if (subNo > 0 && subNo < 6)
        {
            basicPos = new Vector3(SingleInstance<BattleDataManager>.Instance.stageCenterPosition[subNo - 1], 0, 0);

        }

        return basicPos;
    }

    /// <summary>
    /// Also writes the computed pivot into targetCreature.LocalPivotPos as a side effect, then
    /// shifts the creature's local position by it: X is subtracted and Y is added.
    /// </summary>
    public Vector3 getCreaturePivotPos(CreatureBasic targetCreature)
    {
        Vector3 returnPos = targetCreature.creatureTransform.localPosition;
        targetCreature.LocalPivotPos = this.getCreatureLocalPivotPos(targetCreature);
        returnPos.x -= targetCreature.LocalPivotPos.x;
        returnPos.y += targetCreature.LocalPivotPos.y;
        return returnPos;
    }

    /// <summary>
    /// Scales the collider offset by the creature's scale; the sign on X depends on side and is
    /// then flipped. Offset (20, 50) at scale (-1.5, 1.5) gives (30, 75) for an ally and (-30, 75)
    /// for an enemy.
    /// </summary>
    public Vector3 getCreatureLocalPivotPos(CreatureBasic targetCreature)
    {
        Vector3 returnValue = new Vector3(0, 0, 0);

        float posX = targetCreature.CreatureCol.offset.x;
        float posY = targetCreature.CreatureCol.offset.y;

        if (targetCreature.isOriginAliance())
        {
            // The X scale is taken as an absolute value, so facing direction does not flip the
            // result; only the ally/enemy branch decides the sign.
            returnValue.x -= posX * Mathf.Abs(targetCreature.creatureTransform.localScale.x);
        }
        else
        {
            returnValue.x += posX * Mathf.Abs(targetCreature.creatureTransform.localScale.x);
        }

        returnValue.y += targetCreature.CreatureCol.offset.y * targetCreature.creatureTransform.localScale.y;
        returnValue.x = returnValue.x * -1;

        // Giant creatures also add the local offset of their skeleton transform, because that
        // skeleton is positioned inside the creature.
        if (targetCreature.isGiantCreature == true)
        {
            Vector3 targetPos = targetCreature.skeletonAnimation.cachedTransform.localPosition;
            returnValue.x += targetPos.x;
            returnValue.y += targetPos.y;
        }

        return returnValue;
    }

    /// <summary>
    /// 몬스터 스폰 위치 리턴..
    /// </summary>
    /// <param name="subNo"></param>
    /// <param name="isAliance"></param>
    /// <returns></returns>
    public Vector3 getBasicSpawnPos(int subNo, bool isAliance)
    {
        // Places spawns a quarter of the area from the wave centre, allies to the left and enemies
        // to the right. With an area of 1630 and a centre of -3260, allies spawn at -3667.5 and
        // enemies at -2852.5.
        Vector3 spawnPos = this.getBasicStagePos(subNo);

        float posValue = SingleInstance<BattleDataManager>.Instance.RimitAreaSize * 0.25f;

        if (isAliance == true)
        {
            posValue *= -1;
        }

        spawnPos.x += posValue;

        // In 3D mode the stage Y moves to Z and Y becomes 0, so the spawn stands on the ground
        // plane.
        if (CreatureBasic.Is3DConverting == true)
        {
            spawnPos.z = spawnPos.y;
            spawnPos.y = 0;
        }

        return spawnPos;
    }

    /// <summary>
    /// 공격자의 액션별로 디펜더 직업에 따른 추가 데미지 비율을 리턴
    /// </summary>
    /// <param name="defender"></param>
    /// <param name="attInfos"></param>
    /// <returns></returns>
    private float CheckAttackerAddDamageToClass(CreatureBasic defender, AttackInfos attInfos)
    {
        // Looks up the attacker's bonus for the attack source (touch, actions 1 to 4, or skill)
        // against the defender's class. Melee and ranged dealers share the dealer bonus, and
        // buffer and debuffer share the support bonus; any other action or class gives 0.
        CreatureBasic attacker = attInfos.attackerCreature;
        float addPercent = 0.0f;

        switch (attInfos.noteAction.action)
        {
            case BattleInfos.EnumAction.toTouch:
                switch (defender.ability.mInfo.CharType)
                {
                    case ENUM_CREATURE_TYPE.TANKER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAttack.addDamageToTalker;
                        break;
                    case ENUM_CREATURE_TYPE.MILLE_DEALER:
                    case ENUM_CREATURE_TYPE.RANGE_DEALER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAttack.addDamageToDealer;
                        break;
                    case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
                    case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAttack.addDamageToSupport;
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action1:
                switch (defender.ability.mInfo.CharType)
                {
                    case ENUM_CREATURE_TYPE.TANKER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction1.addDamageToTalker;
                        break;
                    case ENUM_CREATURE_TYPE.MILLE_DEALER:
                    case ENUM_CREATURE_TYPE.RANGE_DEALER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction1.addDamageToDealer;
                        break;
                    case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
                    case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction1.addDamageToSupport;
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action2:
                switch (defender.ability.mInfo.CharType)
                {
                    case ENUM_CREATURE_TYPE.TANKER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction2.addDamageToTalker;
                        break;
                    case ENUM_CREATURE_TYPE.MILLE_DEALER:
                    case ENUM_CREATURE_TYPE.RANGE_DEALER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction2.addDamageToDealer;
                        break;
                    case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
                    case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction2.addDamageToSupport;
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action3:
                switch (defender.ability.mInfo.CharType)
                {
                    case ENUM_CREATURE_TYPE.TANKER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction3.addDamageToTalker;
                        break;
                    case ENUM_CREATURE_TYPE.MILLE_DEALER:
                    case ENUM_CREATURE_TYPE.RANGE_DEALER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction3.addDamageToDealer;
                        break;
                    case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
                    case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction3.addDamageToSupport;
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action4:
                switch (defender.ability.mInfo.CharType)
                {
                    case ENUM_CREATURE_TYPE.TANKER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction4.addDamageToTalker;
                        break;
                    case ENUM_CREATURE_TYPE.MILLE_DEALER:
                    case ENUM_CREATURE_TYPE.RANGE_DEALER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction4.addDamageToDealer;
                        break;
                    case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
                    case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                        addPercent = attacker.ability.mAbility.addDamageToClassAction4.addDamageToSupport;
                        break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (defender.ability.mInfo.CharType)
                {
                    case ENUM_CREATURE_TYPE.TANKER:
                        addPercent = attacker.ability.mAbility.addDamageToClassSkill.addDamageToTalker;
                        break;
                    case ENUM_CREATURE_TYPE.MILLE_DEALER:
                    case ENUM_CREATURE_TYPE.RANGE_DEALER:
                        addPercent = attacker.ability.mAbility.addDamageToClassSkill.addDamageToDealer;
                        break;
                    case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
                    case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
                        addPercent = attacker.ability.mAbility.addDamageToClassSkill.addDamageToSupport;
                        break;
                }
                break;
        }

        return addPercent;
    }


    /// <summary>
    /// 디펜더에게 비교 데미지들을 날림
    /// </summary>
    /// <param name="defender"></param>
    /// <param name="attInfos"></param>
    /// <param name="damageInfo"></param>
    /// <param name="recordBattleInfo"></param>
    public void ResultDefenderDamage(CreatureBasic defender, ref AttackInfos attInfos, ref DamageInfo damageInfo, ref RecordBattleInfo recordBattleInfo)
    {
        // 공격 데미지
        float att = attInfos.damage;
        // 크리 확률
        float cri = (int)attInfos.attackerCreature.originCri;
        // 상대 방벙
        float def = defender.originDef;
        // 상대 방어확률
        float block = (int)defender.originBlock;

        // DOT and WAVE keep the values carried in attInfos; every other type replaces attack,
        // critical, defence and block with the creatures' current basic settings.
        switch (attInfos.attType)
        {
            case AttackEffectType.DOT:
            case AttackEffectType.WAVE:
                // DOT, WAVE 처리에서는 전달된 값을 그대로 사용
                break;
            default:
                // 일반 공격시 Level 처리중인 값을 강제 변경시켜 버림..
                att = attInfos.attackerCreature.resultAttBasicSetting;
                cri = attInfos.attackerCreature.resultCriBasicSetting;
                def = defender.resultDefBasicSetting;
                block = defender.resultBlockBasicSetting;
                break;
        }

        // 기본 체크용 값
        float returnValue = 0.0f;
        float addPercent = 0.0f;
        // The attribute bonus is computed from attInfos.damage as passed in, before any override
        // above, and then added flat to att.
        int addValue = this.CreatureAttributeCheck(attInfos, defender);
        int resultValue = 0;
        bool isCri = false;
        bool isBlock = false;
        float attackPercent = 1.0f;
        float attackCount = 1.0f;

        float resistValue = 0.0f;

        int invertDef = 0;

        damageInfo.kind = DamageInfo.DAMAGE_KIND.NORMAL;

        // 속성 값 추가
        att += addValue;

        // In an advent dungeon, hits on the dungeon boss from creatures the dungeon marks as
        // strong are multiplied by the strong-creature power.
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.AdventDungeon:
                var dungeon = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon();
                if (defender == dungeon.BattleBoss.mCbBoss)
                {
                    if (dungeon.IsStrongCreature(attInfos.attackerCreature.ability))
                    {
                        att *= ClientInfoAdventStrong.CreatureStrongPower();
                    }
                }
                break;
        }

        switch (attInfos.attType)
        {
            // A reflected hit rolls no critical, block or class bonus, and the block below is
            // skipped, so attInfos.damage reaches the provoke and guard steps unchanged.
            case AttackEffectType.REFLECT_DAMAGE:
                // 데미지 되돌림을 시전하도록 처리하는 경우..
                // 추가적인 값을 넣을 필요가 없음.
                addValue = 0;
                break;

            default:
                {
                    // Etc Option 값을..
                    addPercent = this.CheckAttackerAddDamageToClass(defender, attInfos);

                    // 크리티컬
                    if (attInfos.attackerCreature != null && UnityEngine.Random.Range(1, 101) <= cri)
                    {
                        damageInfo.kind = DamageInfo.DAMAGE_KIND.CRITICAL;
                        recordBattleInfo.dataCriticalCount = 1;
                        att *= 2;

                        isCri = true;
                    }

                    // 방어
                    int temp = UnityEngine.Random.Range(1, 101);
                    if (temp <= block)
                    {
                        damageInfo.kind = DamageInfo.DAMAGE_KIND.BLOCK;
                        recordBattleInfo.dataBlockCount = 1;
                        def *= 2;

                        isBlock = true;
                    }
                }
                break;
        }

        // 데미지 되돌림은 전달된 데미지를 그대로 사용
        if (attInfos.attType != AttackEffectType.REFLECT_DAMAGE)
        {
            // 攻撃回数
            switch (attInfos.noteAction.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    attackPercent = attInfos.attackerCreature.attackRate.touch;
                    attackCount = attInfos.attackerCreature.attackDoneCount.touchTotal;
                    break;
                case BattleInfos.EnumAction.Action1:
                    attackPercent = attInfos.attackerCreature.attackRate.action1;
                    attackCount = attInfos.attackerCreature.attackDoneCount.action1;
                    break;
                case BattleInfos.EnumAction.Action2:
                    attackPercent = attInfos.attackerCreature.attackRate.action2;
                    attackCount = attInfos.attackerCreature.attackDoneCount.action2;
                    break;
                case BattleInfos.EnumAction.Action3:
                    attackPercent = attInfos.attackerCreature.attackRate.action3;
                    attackCount = attInfos.attackerCreature.attackDoneCount.action3;
                    break;
                case BattleInfos.EnumAction.Action4:
                    attackPercent = attInfos.attackerCreature.attackRate.action4;
                    attackCount = attInfos.attackerCreature.attackDoneCount.action4;
                    break;
                case BattleInfos.EnumAction.ToSkill_1:
                    attackPercent = attInfos.attackerCreature.attackRate.skill1;
                    attackCount = attInfos.attackerCreature.attackDoneCount.skill1;
                    break;
            }

            // DOT replaces both rate and count with the DOT values; WAVE replaces only the count
            // and keeps the action's rate.
            switch (attInfos.attType)
            {
                case AttackEffectType.DOT:
                    attackPercent = attInfos.dotAttackRate;
                    attackCount = attInfos.dotDuration;
                    break;
                case AttackEffectType.WAVE:
                    attackCount = attInfos.waveDuration;
                    break;
            }


            // 추가 퍼센테이지 데미지가 있다면 해당 값을 덧 붙여줌
            if (addPercent != 0)
            {
                attackPercent += addPercent;
            }

            // 에직 Lvup 과 Attribute 처리된 데미지를 초기 데미지로 체크
            resultValue = (int)(att * attackPercent);
            int checkValue = resultValue;

            // The defence share is def / (def + invertDef). With factors 1 and 100 and def 300,
            // invertDef is 400 and the share is about 0.43, so 1200 drops by 514 to 686.
            float temp1 = this.damageCalFactor1 * def;
            int temp2 = (int)temp1;
            invertDef = temp2 + this.damageCalFactor2;

            // 데미지 비율 방식으로 변경한 값 - 20150920
            returnValue = (float)def / (def + invertDef);
            checkValue -= (int)(checkValue * Mathf.Max(0f, returnValue));

            // The reduced total is spread over the hit count, so each hit carries its share: 686
            // over 2 hits gives 343.
            int duration = (int)(checkValue / attackCount);

            #region [탱커 방어력 증가에 따른 데미지 저항 체크 진행..]
            // Only tankers on the ally side, or any tanker in PvP, get this reduction. It shrinks
            // as defence rises: def 500 removes 15%, and def of 2000 or more removes nothing.
            if (defender.ability.mInfo.CharType == ENUM_CREATURE_TYPE.TANKER)
            {
                bool isCheckDef = false;

                if (defender.isOriginAliance())
                {
                    isCheckDef = true;
                }
                else if (SingleInstance<PlayGameManager>.Instance.IsPvpMode(SingleInstance<BattleStageManager>.Instance.stageMode))
                {
                    // PvP
                    isCheckDef = true;
                }

                if (isCheckDef)
                {
                    resistValue = 0.2f * ((2000 - (def > 2000 ? 2000 : def)) / 2000);
                    duration -= (int)(duration * resistValue);
                }
            }
            #endregion

            attInfos.damage = duration;
        }

        // 비율로 처리된 도발..
        float provokeRate = 0f;
        // 유저 계산값.
        int provokeResultDamage = 0;

        // Provoked hits lose ProvokeDamageReduceRate of their damage: at 0.3, 343 loses 102 and
        // becomes 241.
        if (attInfos.isProvoke)
        {
            provokeRate = SingleInstance<ClientDataManager>.Instance.ProvokeDamageReduceRate;
            provokeResultDamage = (int)(attInfos.damage * provokeRate);
            attInfos.damage -= provokeResultDamage;
        }

        // 메일 탱커 가드
        bool isExistTankerGuard = false;
        // A melee dealer whose side has an active tanker keeps 70% of the hit and sends the
        // truncated 30% to that tanker as a separate TANKER_GUARD_DAMAGE hit. For 241, the tanker
        // takes 72 and the dealer keeps 169.
        if (defender.ability.mInfo.CharType == ENUM_CREATURE_TYPE.MILLE_DEALER)
        {
            CreatureBasic tankerCreature = null;
            if (defender.isOriginAliance())
            {
                tankerCreature = defender.sceneColtrol.FindAlianceTanker;
            }
            else
            {
                tankerCreature = defender.sceneColtrol.FindEnemyTanker;
            }
            if (tankerCreature != null && tankerCreature.cachedGameObject.activeSelf)
            {
                isExistTankerGuard = true;
                int guardDamge = attInfos.damage;
                int calDamage = (int)(guardDamge * 0.3f);
                guardDamge -= calDamage;
                attInfos.damage = guardDamge;

                // The guard hit is a fresh AttackInfos with one damage count and the same attacker
                // and action, so the tanker's own damage handling applies to it.
                AttackInfos tankerGuardAttInfo = new AttackInfos();
                tankerGuardAttInfo.attackerCreature = attInfos.attackerCreature;
                tankerGuardAttInfo.damage = calDamage;
                tankerGuardAttInfo.damageAbleCount = 1;
                tankerGuardAttInfo.noteAction = attInfos.noteAction;

                DamageInfo tankerGuardDamageInfo = new DamageInfo();
                tankerGuardDamageInfo.kind = DamageInfo.DAMAGE_KIND.TANKER_GUARD_DAMAGE;

                tankerCreature.setDamaged(tankerGuardAttInfo, tankerGuardDamageInfo);
            }
        }
    }

    /// <summary>
    /// Marks the hit as block-resisted and removes its shock, knock-down and push forces.
    /// </summary>
    public void BlockResistOn(ref AttackInfos attInfos)
    {
        attInfos.isBlockResist = true;
        attInfos.isShockAttack = false;
        attInfos.isDownAttack = false;
        attInfos.addForceToX = 0f;
        attInfos.addForceToY = 0f;
    }

    /// <summary>
    /// Touch attacks are never block-resisted. For other hits, the chance is (block% × a + b) ×
    /// 100, truncated: block 40 with a 0.5 and b 0.1 gives 30, that is a 30% chance against a 1 to
    /// 100 roll.
    /// </summary>
    public void CheckBlockResist(CreatureBasic defender, ref AttackInfos attInfos)
    {
        if (attInfos.noteAction.action == BattleInfos.EnumAction.toTouch)
        {
            return;
        }

        // BlockResistCalData must hold at least two entries: index 0 is the slope and index 1 the
        // constant.
        float[] data = SingleInstance<ClientDataManager>.Instance.BlockResistCalData;
        float block_a = data[0];
        float block_b = data[1];
        float block = defender.resultBlockBasicSetting * 0.01f;
        float counter = block * block_a + block_b;
        counter *= 100f;
        int temp = UnityEngine.Random.Range(1, 101);
        if (temp <= (int)counter)
        {
            this.BlockResistOn(ref attInfos);
            // On success, the first freeze and the first stun option are removed from the hit; any
            // further copies of either type remain.
            if (attInfos.etcOptionList != null && attInfos.etcOptionList.Count > 0)
            {
                EtcOption etcOption = attInfos.etcOptionList.Find((EtcOption target) => target.OptionType == ENUM_ETC_OPTION.DEBUFF_FREEZ);
                if (etcOption != null)
                {
                    attInfos.etcOptionList.Remove(etcOption);
                }

                EtcOption etcOption2 = attInfos.etcOptionList.Find((EtcOption target) => target.OptionType == ENUM_ETC_OPTION.DEBUFF_STUN);
                if (etcOption2 != null)
                {
                    attInfos.etcOptionList.Remove(etcOption2);
                }
            }
        }
    }

    /// <summary>
    /// Returns extra flat damage of (int)(attInfos.damage × rate). A null attacker or defender
    /// gives 0.
    /// </summary>
    private int CreatureAttributeCheck(AttackInfos attInfos, CreatureBasic defender)
    {
        CreatureBasic attacker = attInfos.attackerCreature;
        if (attacker == null || defender == null)
        {
            return 0;
        }

        float checkRate = 0.0f;
        float winValue = this.AttributeWin;

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.AdventDungeon:
                var dungeon = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon();
                // In an advent dungeon, the boss's attribute advantage is multiplied by the
                // boss-strong power.
                if (attInfos.attackerCreature == dungeon.BattleBoss.mCbBoss)
                    winValue *= ClientInfoAdventStrong.BossStrongPower();
                break;
        }

        // 속성 관련 버프
        if (attInfos.attackerCreature != null)
        {
            // An attribute buff scales the advantage rate by 1 plus the buff total: AttributeWin
            // 0.3 with a 0.5 buff becomes 0.45, so a 1000 hit gains 450.
            if (attInfos.attackerCreature.isExistEtcOption(ENUM_ETC_OPTION.BUFF_INCREASE_ATTRIBUTE))
            {
                winValue *= 1f + attInfos.attackerCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_INCREASE_ATTRIBUTE);
            }            
        }

        float totalRate = 0f;

        // Fire beats earth, water beats fire and earth beats water, while light and dark each beat
        // the other. The losing side of a matchup uses checkRate 0, so there is no penalty, and
        // equal or unlisted pairs add nothing.
        switch (attacker.ability.Attribute)
        {
            case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
                switch (defender.ability.Attribute)
                {
                    case Creature.ENUM_CREATURE_ATTRIBUTE.WATER: totalRate = checkRate; break;
                    case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH: totalRate = winValue; break;
                }
                break;
            case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
                switch (defender.ability.Attribute)
                {
                    case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH: totalRate = checkRate; break;
                    case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE: totalRate = winValue; break;
                }
                break;
            case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
                switch (defender.ability.Attribute)
                {
                    case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE: totalRate = checkRate; break;
                    case Creature.ENUM_CREATURE_ATTRIBUTE.WATER: totalRate = winValue; break;
                }
                break;
            case Creature.ENUM_CREATURE_ATTRIBUTE.LIGHT:
                switch (defender.ability.Attribute)
                {
                    case Creature.ENUM_CREATURE_ATTRIBUTE.DARK: totalRate = winValue; break;
                }
                break;
            case Creature.ENUM_CREATURE_ATTRIBUTE.DARK:
                switch (defender.ability.Attribute)
                {
                    case Creature.ENUM_CREATURE_ATTRIBUTE.LIGHT: totalRate = winValue; break;
                }
                break;
        }
        return ((int)(attInfos.damage * totalRate));
    }
    #endregion

    #region 초기화

    /// <summary>
    /// Resets only the combo and death counters; the other battle records and the reward gold are
    /// left as they are.
    /// </summary>
    public void InitBattleDataInfo()
    {
        this.comboCount = 0;
        this.deadCount = 0;
    }
    #endregion

    #region New Do not use.
    /// <summary>
    /// Returns the default NoteActionInfo value; the overload below differs only by also setting
    /// the action.
    /// </summary>
    public NoteActionInfo NewNoteActionInfo()
    {
        NoteActionInfo noteActionInfo;
        return noteActionInfo = default(NoteActionInfo);
    }

    public NoteActionInfo NewNoteActionInfo(BattleInfos.EnumAction _action)
    {
        NoteActionInfo noteActionInfo = new NoteActionInfo();
        noteActionInfo.action = _action;
        return noteActionInfo;
    }
    #endregion   

    /// <summary>
    /// 현재 돌아가는 스파인들의 속도를 변환 시켜준다..
    /// </summary>
    private void BroadcastSpines()
    {
        foreach (SkeletonAnimation skeleton in (SkeletonAnimation[])GameObject.FindObjectsOfType(typeof(SkeletonAnimation)))
        {
            skeleton.customTimeScale = 0.5f;
        }
    }

    #region 조이스틱 관련 처리
    /// <summary>
    /// 조이 스틱 시간 체크...
    /// </summary>
    /// <returns></returns>
    public float TimedDeltaTime()
    {
        // Equal to deltaTime × speed / 100, so a speed of 1 gives a hundredth of the frame time. A
        // speed of 0 returns 0 instead of dividing by zero.
        if (ControllerSpeedPercent != 0)
        {
            return Time.deltaTime / (100f / ControllerSpeedPercent);
        }
        else
        {
            return 0.0f;
        }
    }
    #endregion

    #region 스킬뷰 처리
    /// <summary>
    /// 스킬뷰에 보여질 캐릭터 체크
    /// </summary>
    /// <param name="creature"></param>
    public void AddSlideActionCreatue(CreatureBasic creature, bool isUseCamera = true, bool isSkillEyeOn = false)
    {
        // Runs its setup only the first time a creature's ability is seen as a key in
        // slideActionCreatureDic. Plain non-giant calls without the skill eye are not stored, so
        // they repeat the setup on every call.
        float tempTimeScale = 1f;
        CreatureBasic findC = null;
        slideActionCreatureDic.TryGetValue(creature.ability, out findC);
        if (findC == null)
        {
            // getBasicSkeletonRate is 1 and tempTimeScale is 1, so the skeleton's time-scale rate
            // is reset to 1.
            creature.skeletonAnimation.timeScaleRate = SingleInstance<BattleDataManager>.Instance.getBasicSkeletonRate * tempTimeScale;
            // Giants and skill-eye creatures are stored and set to ignore the global time scale,
            // so they keep animating while the rest of the battle is slowed or stopped.
            if (creature.isGiantCreature || isSkillEyeOn == true)
            {
                slideActionCreatureDic.Add(creature.ability, creature);
                creature.skeletonAnimation.IgnoreTimeScale = true;
            }

            creature.isSkillReady = true;

            // For a non-giant skill-eye creature, it is raised to OrderSkillReady (301 with a base
            // of 0), and each target in skill range goes to 301 - 20 + its own sort order.
            if (isSkillEyeOn == true && creature.isGiantCreature == false)
            {
                cutinCreature = creature;
                int order = SingleInstance<BattleDataManager>.Instance.OrderSkillReady;

                //원래 캐릭터의 오더 조정 - 위에 뜨도록
                creature.skeletonAnimation.cachedRenderer.sortingOrder = order;
                int checkOrder = 0;

                for (int j = 0; j < creature.actionDector.skillRangeTargetList.Count; j++)
                {
                    DistanceCreature distanceCharacter = creature.actionDector.skillRangeTargetList[j];
                    CreatureBasic targerNode = distanceCharacter.targetCreature;

                    //원래 캐릭터의 오더보다 아래로..
                    int setOrder = order - 20 + targerNode.aniSortOrder;
                    targerNode.skeletonAnimation.cachedRenderer.sortingOrder = setOrder;

                    // colorSpultSprite order.
                    if (checkOrder == 0)
                    {
                        checkOrder = setOrder;
                    }
                    else if (setOrder < checkOrder)
                    {
                        checkOrder = setOrder;
                    }
                }

                UIPanel p = SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel;
                p.sortingOrder = checkOrder - 2;
                p.alpha = 0.75f;
            }

            if (isUseCamera == true)
            {
                // The camera is forced onto the creature only when isUseCamera is true, and this
                // needs sceneControl and its followCamera.
                this.getSceneControl().followCamera.SetCameraForcePosition(creature, true, false);
            }
        }
    }
    #endregion

    #region RewardGold
    /// <summary>
    /// Adds to a running total; nothing in this class resets it, including Destroy and
    /// InitBattleDataInfo.
    /// </summary>
    public void addRewardGold(int gold)
    {
        this.rewardGold += gold;
    }

    public int getRewardGold()
    {
        return this.rewardGold;
    }
    #endregion

    #region Battle Game Stop  [Battle STOP, all stop..]
    /// <summary>
    /// 바틀 진행 강제 중지!!
    /// </summary>
    /// <param name="isStop"></param>
    public void SetAllStop(bool isStop)
    {
        // Stopping marks the game paused, sets the time scale to 0 and snapshots every
        // SkeletonAnimation and iTween in the scene at that moment. Objects created after the
        // snapshot are not force-stopped.
        if (isStop == true)
        {
            SingleInstance<BattleStageManager>.Instance.isPlayGamePause = true;
            SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 0;
            // The snapshot is kept in stageStopSkeleton so that the resume branch releases exactly
            // the same objects it stopped.
            SingleInstance<BattleDataManager>.Instance.stageStopSkeleton = (SkeletonAnimation[])GameObject.FindObjectsOfType(typeof(SkeletonAnimation));
            if (SingleInstance<BattleDataManager>.Instance.stageStopSkeleton != null)
            {
                for (int j = 0; j < SingleInstance<BattleDataManager>.Instance.stageStopSkeleton.Length; j++)
                {
                    SingleInstance<BattleDataManager>.Instance.stageStopSkeleton[j].isSkeletonForceStop = true;
                }
            }
            SingleInstance<BattleDataManager>.Instance.stageStopItween = (iTween[])GameObject.FindObjectsOfType(typeof(iTween));
            if (SingleInstance<BattleDataManager>.Instance.stageStopItween != null)
            {
                for (int j = 0; j < SingleInstance<BattleDataManager>.Instance.stageStopItween.Length; j++)
                {
                    SingleInstance<BattleDataManager>.Instance.stageStopItween[j].isCustomForceStop = true;
                }
            }
        }
        else
        {
            // Resuming releases only the snapshotted objects and then drops both arrays.
            if (SingleInstance<BattleDataManager>.Instance.stageStopSkeleton != null)
            {
                for (int j = 0; j < SingleInstance<BattleDataManager>.Instance.stageStopSkeleton.Length; j++)
                {
                    SingleInstance<BattleDataManager>.Instance.stageStopSkeleton[j].isSkeletonForceStop = false;
                }
            }
            if (SingleInstance<BattleDataManager>.Instance.stageStopItween != null)
            {
                for (int j = 0; j < SingleInstance<BattleDataManager>.Instance.stageStopItween.Length; j++)
                {
                    SingleInstance<BattleDataManager>.Instance.stageStopItween[j].isCustomForceStop = false;
                }
            }
            SingleInstance<BattleDataManager>.Instance.stageStopSkeleton = null;
            SingleInstance<BattleDataManager>.Instance.stageStopItween = null;
            // The time scale is recomputed while isPlayGamePause is still true, so
            // UpdateAllTimeSale takes its first branch and returns 1 unless a skill time-pause is
            // active; clearing the flag first would keep it at 0.
            SingleInstance<BattleDataManager>.Instance.UpdateAllTimeSale();
            SingleInstance<BattleStageManager>.Instance.isPlayGamePause = false;
        }
    }
    #endregion

    #region Battle Star Info
    /// <summary>
    /// 스테이지 완료 보상 별 처리
    /// </summary>
    /// <param name="StarPos"></param>
    /// <returns></returns>
    public bool GetStageStarInfo(int StarPos)
    {
        // A loss gives no stars. On a win, star 1 needs zero deaths, star 2 needs isDeadTimerCount
        // false, star 3 is always given, and any other number also returns true.
        bool result = true;
        if (!this.isBattleWin)
        {
            result = false;
        }
        else
        {
            switch (StarPos)
            {
                case 1:
                    if (SingleInstance<BattleDataManager>.Instance.deadCount > 0)
                    {
                        result = false;
                    }
                    break;
                case 2:
                    if (SingleInstance<BattleDataManager>.Instance.isDeadTimerCount)
                    {
                        result = false;
                    }
                    break;
                case 3:
                    result = true;
                    break;
            }
        }
        return result;
    }
    #endregion Battle Star Info

    #region [Effect Text Show] TEXT & HEAD TEXT Function
    public void SetActionTextEvent(CreatureBasic targetCreatuer, BattleInfos.EnumAction actionInfo, EtcOption optionData = null)
    {
        string strInterfaceText = string.Empty;
        string strHeadText = string.Empty;

        // With an option given, only the listed debuff and buff types show their OptionName as
        // interface text; others show nothing, and no head text is produced for options.
        if (optionData != null)
        {
            switch (optionData.OptionType)
            {
                case ENUM_ETC_OPTION.DEBUFF_SILENT:
                case ENUM_ETC_OPTION.BUFF_REMOVE_DEBUFF:
                case ENUM_ETC_OPTION.DEBUFF_FREEZ:
                case ENUM_ETC_OPTION.DEBUFF_STUN:
                case ENUM_ETC_OPTION.BUFF_INCREASE_DEF:
                case ENUM_ETC_OPTION.DEBUFF_BLIND:
                case ENUM_ETC_OPTION.BUFF_INCREASE_ATT:
                    strInterfaceText = optionData.OptionName;
                    break;
            }

            this.ShowEffectText(targetCreatuer, strInterfaceText, strHeadText);
        }
        else
        {
            // Without an option, actions 1 to 4 read mActionList entries 0 to 3 and the skill
            // reads mSkill1. No action, touch and skill-target show nothing.
            switch (actionInfo)
            {
                case BattleInfos.EnumAction.NoneAction:
                case BattleInfos.EnumAction.toTouch:
                    break;
                case BattleInfos.EnumAction.Action1:
                    strInterfaceText = targetCreatuer.ability.mActionList[0].ActionInterfaceText;
                    strHeadText = targetCreatuer.ability.mActionList[0].ActionHeadText;
                    break;
                case BattleInfos.EnumAction.Action2:
                    strInterfaceText = targetCreatuer.ability.mActionList[1].ActionInterfaceText;
                    strHeadText = targetCreatuer.ability.mActionList[1].ActionHeadText;
                    break;
                case BattleInfos.EnumAction.Action3:
                    strInterfaceText = targetCreatuer.ability.mActionList[2].ActionInterfaceText;
                    strHeadText = targetCreatuer.ability.mActionList[2].ActionHeadText;
                    break;
                case BattleInfos.EnumAction.Action4:
                    strInterfaceText = targetCreatuer.ability.mActionList[3].ActionInterfaceText;
                    strHeadText = targetCreatuer.ability.mActionList[3].ActionHeadText;
                    break;
                case BattleInfos.EnumAction.ToSkill_1:
                    strInterfaceText = targetCreatuer.ability.mSkill1.SkillInterfaceText;
                    strHeadText = targetCreatuer.ability.mSkill1.SkillHeadText;
                    break;
                case BattleInfos.EnumAction.ToSkillTarget:
                    break;
            }
            this.ShowEffectText(targetCreatuer, strInterfaceText, strHeadText);
        }
    }

    /// <summary>
    /// Each text is shown only when it is not empty. The interface text goes on the creature in
    /// white; the head text is pooled through PrefabManager and shown in yellow.
    /// </summary>
    private void ShowEffectText(CreatureBasic targetCreatuer, string strInterfaceText, string strHeadText)
    {
        if (string.IsNullOrEmpty(strInterfaceText) == false)
        {
            targetCreatuer.SetInterfaceTextEffect(strInterfaceText, Color.white);
        }

        if (string.IsNullOrEmpty(strHeadText) == false)
        {
            if (SingleInstance<PrefabManager>.IsInstanceNotNull())
            {
                InfoText obj = SingleInstance<PrefabManager>.Instance.getAbleInfoTextObj();
                // The head text sits at the creature's pivot raised by half its collider height.
                // getCreaturePivotPos also refreshes the creature's cached LocalPivotPos.
                Vector3 temp = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreatuer);
                temp.y += (targetCreatuer.CreatureCol.size.y * 0.5f);
                obj.SetInfoTextEffect(temp, strHeadText, Color.yellow);
            }
        }
    }
    #endregion

    #region [Story, Night Dungeon] 스테이지의 이동 영역 사이즈 체크 [3D, 2D 체크 필요!!]
    /// <summary>
    /// 현재 나의 Pos값에 따라 영역에서 나와야할 영역 체크
    /// </summary>
    /// <param name="waveNo"></param>
    public void SetStageSizeInfo(int waveNo = 1)
    {
        // The area is the screen width truncated to int plus 350; a width of 1280.5 gives 1630.
        var rimitY = (int)SingleInstance<PopupManager>.Instance.ScreenSize.x + 350;
        this.SetBattleAreaSize(rimitY, waveNo);
    }

    /// <summary>
    /// 스킬의 이팩트 스킬 처리의 값을 체크하도록 하는 함수!!
    /// 캐릭터의 사이즈 처리를 해서 처리가 되도록..
    /// 스파인 관련 처리..
    /// </summary>
    /// <param name="targetCreature"></param>
    /// <returns></returns>
    public Vector3 GetEffectAutoScale(CreatureBasic targetCreature)
    {
        // Scales an effect to the creature's collider height relative to 260, on both axes, and
        // then by the skeleton's local scale. A height of 390 at scale (-1, 1) gives (-1.5, 1.5,
        // 1), so X keeps the facing sign.
        Vector3 returnValue = new Vector3(1, 1, 1);

        // 캐릭터 기본 사이즈..
        float width = targetCreature.CreatureCol.size.x / (140);
        float height = targetCreature.CreatureCol.size.y / (260);
        // The width ratio from 140 is replaced by the height ratio, so the effect keeps its aspect
        // and follows height only.
        width = height;

        // 캐릭터 스케일 추가 스킬의 의도된 사이즈에 맞게 추가로 커지도록 이팩트 처리를 해줌..
        width *= targetCreature.skeletonAnimation.cachedTransform.localScale.x;
        height *= targetCreature.skeletonAnimation.cachedTransform.localScale.y;

        returnValue.x = width;
        returnValue.y = height;

        return returnValue;
    }
    #endregion
    #region 버프/디버프 패시브 설정
    /// <summary>
    /// Applies an option to a target after caster and target boosts. It returns false for a null
    /// option or a null target; outside battle it returns true without applying anything, except
    /// for damage immunity.
    /// </summary>
    public bool SetAddBuffDebuff(EtcOption targetEtc, CreatureBasic targetCreature, CreatureBasic executeCreature = null)
    {
        if (targetEtc == null)
        {
            return false;
        }

        if (!SingleInstance<BattleDataManager>.Instance.isBattleStatus && targetEtc.OptionType != ENUM_ETC_OPTION.BUFF_IMMUNITY_DAMAGE)
            return true;

        AttackInfos attackInfos = new AttackInfos();
        attackInfos.attackerCreature = executeCreature;
        attackInfos.noteAction.action = targetEtc.OptionAction;

        targetEtc.OptionExecuteCreature = executeCreature;

        // 디버프를 받는 캐릭터가 있는 경우 처리..
        if (targetCreature != null)
        {
            // When the caster targets itself, its mana-explosion and contract-extension bonuses
            // are applied once, not twice.
            if (targetCreature == executeCreature)
            {
                float temp1 = executeCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_MANA_EXPLOSION);
                float temp2 = executeCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_CONTRACT_EXTENSION);
                if (temp1 > 0)
                {
                    // The option object is changed in place, so passing the same EtcOption again
                    // compounds the bonuses again.
                    targetEtc.OptionValue += (targetEtc.OptionValue * temp1);
                }
                if (temp2 > 0)
                {
                    targetEtc.OptionDuration += temp2;
                }
            }
            else
            {
                float temp_ex1;
                float temp_ex2;

                // Otherwise the caster's and then the target's bonuses compound: a value of 100
                // with 0.2 from the caster and 0.1 from the target becomes 120 and then 132.
                // Durations add up.
                if (executeCreature != null)
                {
                    temp_ex1 = executeCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_MANA_EXPLOSION);
                    temp_ex2 = executeCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_CONTRACT_EXTENSION);
                    if (temp_ex1 > 0)
                    {
                        targetEtc.OptionValue = targetEtc.OptionValue + (targetEtc.OptionValue * temp_ex1);
                    }
                    if (temp_ex2 > 0)
                    {
                        targetEtc.OptionDuration += temp_ex2;
                    }
                }


                float temp1 = targetCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_MANA_EXPLOSION);
                float temp2 = targetCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_CONTRACT_EXTENSION);
                if (temp1 > 0)
                {
                    targetEtc.OptionValue = targetEtc.OptionValue + (targetEtc.OptionValue * temp1);
                }
                if (temp2 > 0)
                {
                    targetEtc.OptionDuration += temp2;
                }
            }

        }

        // Without a target there is no unit to receive the option.
        if (targetCreature == null)
        {
            return false;
        }
        return targetCreature.setForceBuffDebuff(targetEtc, ref attackInfos);
    }

    /// <summary>
    /// Returns the wave duration for the action from the creature's status JSON. Missing keys or
    /// unparsable values fall back to 3 through the empty catch, and touch and unlisted actions
    /// also get 3.
    /// </summary>
    public int GetWaveDuearionAction(CreatureBasic executeCreature, BattleInfos.EnumAction executeAction)
    {
        int etcOption = 3;
        try
        {
            switch (executeAction)
            {
                case BattleInfos.EnumAction.Action1:
                    etcOption = int.Parse(executeCreature.ability.mAbility.statusInfoJson["action1"]["wave_duration"]);
                    break;
                case BattleInfos.EnumAction.Action2:
                    etcOption = int.Parse(executeCreature.ability.mAbility.statusInfoJson["action2"]["wave_duration"]);
                    break;
                case BattleInfos.EnumAction.Action3:
                    etcOption = int.Parse(executeCreature.ability.mAbility.statusInfoJson["action3"]["wave_duration"]);
                    break;
                case BattleInfos.EnumAction.Action4:
                    etcOption = int.Parse(executeCreature.ability.mAbility.statusInfoJson["action4"]["wave_duration"]);
                    break;
                case BattleInfos.EnumAction.ToSkill_1:
                    etcOption = int.Parse(executeCreature.ability.mAbility.statusInfoJson["skill"]["wave_duration"]);
                    break;
            }
        }
        catch (Exception)
        {
        }
        return etcOption;
    }

    /// <summary>
    /// Maps the action to its JSON key and level. The passive uses the selected giant's passive
    /// level for allies and 0 for others, and touch uses level 0. A missing entry logs an error and
    /// returns null.
    /// </summary>
    public EtcOption CheckEtcOptionLevelInfo(CreatureBasic executeCreature, BattleInfos.EnumAction executeAction, int etcInfoNo = 1)
    {
        EtcOption returnValue = null;
        string strAction = string.Empty;
        int targetLevel = 0;
        switch (executeAction)
        {
            case BattleInfos.EnumAction.MinimiPassive:
                strAction = "passive1";
                targetLevel = 0;

                if (executeCreature.isOriginAliance())
                {
                    targetLevel = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.GiantPassiveLevel;
                }

                break;
            case BattleInfos.EnumAction.Action1:
                strAction = "action1";
                targetLevel = executeCreature.ability.mActionList[0].Level;
                break;
            case BattleInfos.EnumAction.Action2:
                strAction = "action2";
                targetLevel = executeCreature.ability.mActionList[1].Level;
                break;
            case BattleInfos.EnumAction.Action3:
                strAction = "action3";
                targetLevel = executeCreature.ability.mActionList[2].Level;
                break;
            case BattleInfos.EnumAction.Action4:
                strAction = "action4";
                targetLevel = executeCreature.ability.mActionList[3].Level;
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                strAction = "skill";
                targetLevel = executeCreature.ability.mSkill1.Level;
                break;
            case BattleInfos.EnumAction.toTouch:
                strAction = "attack";
                targetLevel = 0;
                break;
        }

        returnValue = this.CheckEtcOptionLevelData(executeCreature, strAction, targetLevel, etcInfoNo);

        if (returnValue == null)
        {
            UnityEngine.Debug.LogError("ERROR! CREATURE ETCOPTION NONE INFO!! creature no = " + executeCreature.ability.mInfo.CharNo + ", executeAction = " + executeAction);
            return null;
        }

        // The action is stamped on the result so that SetAddBuffDebuff can later copy it into the
        // attack info it builds.
        returnValue.OptionAction = executeAction;
        return returnValue;
    }

    /// <summary>
    /// Builds the two key names from etc and etcInfoNo through CommonNew.StrBuilder1. For 0 the
    /// format string keeps only the etc text; otherwise the number follows it and the info key adds
    /// _info.
    /// </summary>
    public EtcOption CheckEtcOptionLevelData(CreatureBasic executeCreature, string strAction, int targetLevel, int etcInfoNo)
    {
        EtcOption returnValue = null;
        JSONNode jsonEtc = null;
        JSONNode jsonEtcInfo = null;
        if (etcInfoNo == 0)
        {
            jsonEtc = executeCreature.ability.mAbility.statusInfoJson[strAction][CommonNew.StrBuilder1.AppendFormat("{0}", "etc", etcInfoNo).ToString()];
            jsonEtcInfo = executeCreature.ability.mAbility.statusInfoJson[strAction][CommonNew.StrBuilder1.AppendFormat("{0}", "etc_info", etcInfoNo).ToString()];
        }
        else
        {
            jsonEtc = executeCreature.ability.mAbility.statusInfoJson[strAction][CommonNew.StrBuilder1.AppendFormat("{0}{1}", "etc", etcInfoNo).ToString()];
            jsonEtcInfo = executeCreature.ability.mAbility.statusInfoJson[strAction][CommonNew.StrBuilder1.AppendFormat("{0}{1}_info", "etc", etcInfoNo).ToString()];
        }

        // Each of the three values is base plus per-level step times level: base 10, 3, 0.5 with
        // steps 2, 0, 0.1 at level 4 gives 18, 3, 0.9. Element 0 is the option number and element
        // 4 the value type.
        if (jsonEtc != null && jsonEtcInfo != null)
        {
            float resultInfo1 = jsonEtc[1].AsFloat + (jsonEtcInfo[0].AsFloat * targetLevel);
            float resultInfo2 = jsonEtc[2].AsFloat + (jsonEtcInfo[1].AsFloat * targetLevel);
            float resultInfo3 = jsonEtc[3].AsFloat + (jsonEtcInfo[2].AsFloat * targetLevel);

            EtcOption.ENUM_ETC_VALUE_TYPE valueType = SingleInstance<ClientDataManager>.Instance.ConvertEtcOptionValueType((string)jsonEtc[4]);

            returnValue = new EtcOption(jsonEtc[0].AsInt, resultInfo1, resultInfo2, resultInfo3, valueType);
        }
        return returnValue;
    }
    #endregion
    #region ETC Effect From Buff Debuff!! [CreatureFlag checked!]

    /// <summary>
    /// ETC 이팩트를 사용할 캐릭터 중 유니크한 옵션.. 입력해줌!!
    /// </summary>
    /// <param name="targetCreature"></param>
    public void ReadyEtcEffectOption(CreatureBasic targetCreature)
    {
        // Queues a creature for CreateEtcEffectOption to scan. A repeated entry is scanned twice,
        // but options are keyed by type, so no duplicate is produced.
        this.AbleEtcCreatureList.Add(targetCreature);
    }

    /// <summary>
    /// 배틀 생성시에 배틀에 참여하는 캐릭터들 중 Etc CreatureFlag을 보유하고 있는 캐릭터들을 체크하여 해로당하는 버프 디버프를 ETC 타입으로 리턴하다..
    /// </summary>
    /// <returns></returns>
    public List<ENUM_ETC_OPTION> CreateEtcEffectOption()
    {
        // 배틀에 참여중인 캐릭터중 ETC 이펙트를 보유하고 있는 캐릭터들
        for (int j = 0; j < this.AbleEtcCreatureList.Count; j++)
        {
            // 체크할 캐릭터
            CreatureBasic targetCreature = this.AbleEtcCreatureList[j];

            #region 액션..
            // Checks etc1 to etc5 under each of the six action keys, 30 lookups per creature.
            for (int k = 1; k <= 5; k++)
            {

                CheckEtcEffectOptionData(targetCreature, "attack", k);
                CheckEtcEffectOptionData(targetCreature, "action1", k);
                CheckEtcEffectOptionData(targetCreature, "action2", k);
                CheckEtcEffectOptionData(targetCreature, "action3", k);
                CheckEtcEffectOptionData(targetCreature, "action4", k);
                CheckEtcEffectOptionData(targetCreature, "skill", k);

            }
            #endregion

            #region 패시브..
            CreaturePassive passive = targetCreature.ability.getCreaturePassive(true);
            if (passive != null)
            {
                this.CheckEtcEffectOptionData(targetCreature, passive.JsonKey);
            }
            #endregion

            #region 조합..
            // The inner check over combi1 and combi2 does not depend on k, so it runs once per
            // entry of combiList with the same outcome.
            List<Creature> combiList = targetCreature.combiCreatureList;

            for (int k = 0; k < combiList.Count; k++)
            {
                for (int t = 1; t <= 2; t++)
                {
                    // A combi key is scanned only when its partner's character number is present
                    // in the creature's combiCreatureList.
                    string combiKey = CommonNew.StrBuilder2.AppendFormat("{0}{1}", "combi", t).ToString();
                    int combiPartnerNo = targetCreature.ability.mAbility.statusInfoJson[combiKey]["creature_no"].AsInt;
                    Creature findC = combiList.Find((Creature target) => target.mInfo.CharNo == combiPartnerNo);
                    if (findC != null)
                    {
                        this.CheckEtcEffectOptionData(targetCreature, combiKey);
                    }
                }
            }
            #endregion
        }

        // Takes the option types first found in this call, plus damage immunity and heal, which
        // are added every time.
        List<ENUM_ETC_OPTION> list = new List<ENUM_ETC_OPTION>(this.AbleEtcEffectDic.Keys);

        list.Add(ENUM_ETC_OPTION.BUFF_IMMUNITY_DAMAGE);
        list.Add(ENUM_ETC_OPTION.BUFF_HEAL);
        //Add Always

        // ETC 버프 생성 리스트에 최종 처리 리스트 옵션을 체크하는 데..
        for (int j = 0; j < list.Count; j++)
        {
            ENUM_ETC_OPTION optionTag = list[j];
            // CreatedEtcEffectDic keeps every type from earlier calls, so the pooling loop below
            // re-checks old types as well as new ones.
            if (this.CreatedEtcEffectDic.ContainsKey(optionTag) == false)
            {
                CreatedEtcEffectDic.Add(optionTag, optionTag);
            }
        }
        
        // The per-call collection is cleared here, so the next call starts from an empty set of
        // newly found options.
        this.AbleEtcEffectDic.Clear();

        List<ENUM_ETC_OPTION> checkList = new List<ENUM_ETC_OPTION>(this.CreatedEtcEffectDic.Keys);
        string resourcePath1 = string.Empty;
        for (int j = 0; j < checkList.Count; j++)
        {
            // The bundle name is EtcEffect_ followed by the enum's numeric value; a pool of 6 is
            // prepared for each type whose skeleton data the bundle provides.
            resourcePath1 = CommonNew.StrBuilder2.AppendFormat("{0}{1}", "EtcEffect_", (int)checkList[j]).ToString();
            if (MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(resourcePath1, "EtcSkeletonData") != false)
            {
                SingleInstance<PrefabManager>.Instance.InitEtcEffectDic(checkList[j], 6);
            }
        }
        // The return value is always null; the useful result is the pools prepared in
        // PrefabManager.
        return null;
    }

    /// <summary>
    /// Minion-type creatures are skipped. The key is etc for 0 or etc followed by the number;
    /// element 0 of the entry must name an ENUM_ETC_OPTION member, or Enum.Parse throws.
    /// </summary>
    private void CheckEtcEffectOptionData(CreatureBasic targetCreature, string strKey, int etcInfoNo = 0)
    {
        Creature creature = targetCreature.ability;

        if (creature.mInfo.CharType == ENUM_CREATURE_TYPE.MINION)
        {
            return;
        }

        if (creature.mAbility.statusInfoJson != null)
        {
            JSONNode passiveJson = creature.mAbility.statusInfoJson[strKey];
            if (passiveJson != null)
            {
                string etcKey = "etc";
                if (etcInfoNo != 0)
                {
                    etcKey = CommonNew.StrBuilder2.AppendFormat("{0}{1}", "etc", etcInfoNo).ToString();
                }

                passiveJson = passiveJson[etcKey];
                if (passiveJson != null)
                {
                    ENUM_ETC_OPTION tag = (ENUM_ETC_OPTION)Enum.Parse(typeof(ENUM_ETC_OPTION), (string)passiveJson[0]);
                    // Types already pooled are skipped, and for a new type the first creature
                    // found is kept.
                    if (this.CreatedEtcEffectDic.ContainsKey(tag) == false)
                    {
                        // 오퍼레이터 키값 복사 방지
                        if (this.AbleEtcEffectDic.ContainsKey(tag) == false)
                        {
                            this.AbleEtcEffectDic.Add(tag, targetCreature);
                        }
                    }
                }
            }
        }
    }
    #endregion



    #region 보스 스테이지에 등장하는 옵저버
    /// <summary>
    /// 최종 처리 완료된 재생 횟수를 체크하는 함수.. #재생
    /// </summary>
    /// <param name="targetSkeleton"></param>
    /// <param name="actionName"></param>
    /// <returns></returns>
    public int getActionDoneCount(SkeletonAnimation targetSkeleton, string actionName, string strDoneName = "actDone")
    {
        // Counts the events named strDoneName, actDone by default, across every event timeline of
        // the named animation; an animation that is not found gives 0.
        int doneCount = 0;
        Spine.Animation action = targetSkeleton.state.isExistAnimation(actionName);
        if (action != null)
        {
            ExposedList<Timeline> timeline = action.Timelines;
            for (int j = 0; j < timeline.Count; j++)
            {
                EventTimeline eventT = timeline.Items[j] as EventTimeline;
                if (eventT != null)
                {
                    for (int k = 0; k < eventT.Events.Length; k++)
                    {
                        if (eventT.Events[k].Data.Name.CompareTo(strDoneName) == 0)
                        {
                            doneCount++;
                        }
                    }
                }
            }
        }

        return doneCount;
    }

    /// <summary>
    /// Only the listed character numbers overwrite doneCount; any other creature or action leaves
    /// the caller's value unchanged.
    /// </summary>
    public void getCustomDoneCountInfo(CreatureBasic targetCreature, BattleInfos.EnumAction targetAction, ref int doneCount)
    {
        int charNo = targetCreature.ability.mInfo.CharNo;
        CreatureBasic test1 = targetCreature;

        switch (charNo)
        {
            case 6201: //custom_chimucha
                if (targetAction == BattleInfos.EnumAction.Action1)
                {
                    // Takes a throw object from PrefabManager's pool for the creature, finishes it
                    // at once, and counts the done events in that object's own animation.
                    ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                    SkeletonAnimation skeleton = temp.skeletonAnimation;
                    temp.finishThrow(true, true);
                    doneCount = this.getActionDoneCount(skeleton, "action1_1");
                }
                break;
            case 4201: //Allen_bs
            case 4202: //Nuzen_bs
                if (targetAction == BattleInfos.EnumAction.Action1)
                {
                    ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                    SkeletonAnimation skeleton = temp.skeletonAnimation;
                    temp.finishThrow(true, true);
                    doneCount = this.getActionDoneCount(skeleton, "action1_1");
                }
                break;
            case 4203: //yun_bs
                {
                    switch (targetAction)
                    {
                        case BattleInfos.EnumAction.Action1:
                            {
                                ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                                SkeletonAnimation skeleton = temp.skeletonAnimation;
                                temp.finishThrow(true, true);
                                doneCount = this.getActionDoneCount(skeleton, "action1_1");
                            }
                            break;
                        case BattleInfos.EnumAction.ToSkill_1:
                            {
                                ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                                SkeletonAnimation skeleton = temp.skeletonAnimation;
                                temp.finishThrow(true, true);
                                doneCount = this.getActionDoneCount(skeleton, "skill");
                            }
                            break;
                    }
                }
                break;
            case 4204: //seba_bs
                {
                    switch (targetAction)
                    {
                        case BattleInfos.EnumAction.Action1:
                            {
                                ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                                SkeletonAnimation skeleton = temp.skeletonAnimation;
                                temp.finishThrow(true, true);
                                doneCount = this.getActionDoneCount(skeleton, "action1_1");
                            }
                            break;
                        case BattleInfos.EnumAction.ToSkill_1:
                            {
                                ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                                SkeletonAnimation skeleton = temp.skeletonAnimation;
                                temp.finishThrow(true, true);
                                doneCount = this.getActionDoneCount(skeleton, "skill");
                            }
                            break;
                    }
                }
                break;
            case 11: //selina_bs
                if (targetAction == BattleInfos.EnumAction.Action1)
                {
                    // This character reads a static count from CharacterAction_11 instead of
                    // inspecting an animation.
                    doneCount = CharacterAction_11.ActionDoneCount;
                }
                break;
            case 12: // cain_bs
                if (targetAction == BattleInfos.EnumAction.ToSkill_1)
                {
                    ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                    SkeletonAnimation skeleton = temp.skeletonAnimation;
                    temp.finishThrow(true, true);
                    doneCount = this.getActionDoneCount(skeleton, "skill");
                }
                break;
            case 8: //bell_bs
                if (targetAction == BattleInfos.EnumAction.ToSkill_1)
                {
                    ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                    SkeletonAnimation skeleton = temp.skeletonAnimation;
                    temp.finishThrow(true, true);
                    doneCount = this.getActionDoneCount(skeleton, "skill_1");
                }
                break;
            case 18:// azrael_bs
                if (targetAction == BattleInfos.EnumAction.ToSkill_1)
                {
                    ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                    SkeletonAnimation skeleton = temp.skeletonAnimation;
                    temp.finishThrow(true, true);
                    doneCount = this.getActionDoneCount(skeleton, "skill");
                }
                break;
            case 5001:
                if (targetAction == BattleInfos.EnumAction.Action1)
                {
                    ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                    SkeletonAnimation skeleton = temp.skeletonAnimation;
                    temp.finishThrow(true, true);
                    doneCount = this.getActionDoneCount(skeleton, "action1");
                }
                break;
            case 5: //mikael_bs
                if (targetAction == BattleInfos.EnumAction.Action1)
                {
                    ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(targetCreature);
                    SkeletonAnimation skeleton = temp.skeletonAnimation;
                    temp.finishThrow(true, true);
                    // This case counts a different event name in place of the default actDone.
                    doneCount = this.getActionDoneCount(skeleton, "action1_1", "action1_2_done");
                }
                break;
            case 6202:// rudyjr_bs
                if (targetAction == BattleInfos.EnumAction.ToSkill_1)
                {
                    ThrowObject temp = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(test1);
                    SkeletonAnimation skeleton = temp.skeletonAnimation;
                    temp.finishThrow(true, true);
                    doneCount = this.getActionDoneCount(skeleton, "skill_2");
                }
                break;
        }
    }
    /// <summary>
    /// Returns the creature that applied the first provoke option on the target, or null when it
    /// has none.
    /// </summary>
    public CreatureBasic getProvokeTargetCreature(CreatureBasic targetCreature)
    {
        CreatureBasic provokeExecutor = null;
        // 도발 옵션 체크
        List<EtcOption> checkProvoke = targetCreature.getEtcOptionTypeList(ENUM_ETC_OPTION.DEBUFF_PROVOKE);
        if (checkProvoke != null && checkProvoke.Count > 0)
        {
            provokeExecutor = checkProvoke[0].OptionExecuteCreature;
        }
        return provokeExecutor;
    }

    // 패시브 데이타값, 패시브를 발동시킨 크리쳐(타겟), 패시브 대상 크리쳐.
    public EtcOption CheckPassiveOptionValue(EtcOption targetOption, CreatureBasic passiveExecuteCreature, CreatureBasic debuffTarget = null)
    {
        // copy 처리
        EtcOption etcOption = new EtcOption(targetOption.OptionNo, targetOption.OptionRateOrigin, targetOption.OptionDuration, targetOption.OptionValue, targetOption.OptionValueType);

        return etcOption;
    }
    #endregion










    #region AI + Skill AI
    /// <summary>
    /// Each read increments first, so the first read returns 1 and the next 2. Reading it for
    /// inspection therefore uses up a tag.
    /// </summary>
    public Int32 CreateOptionDuplicateTag
    {
        get
        {
            this.optionDuplicateTag++;
            return this.optionDuplicateTag;
        }
    }

    #region Soul Stone 사용
    /// <summary>
    /// 냔투 체크
    /// </summary>
    /// <param name="targetCreature"></param>
    /// <returns></returns>
    public bool IsAbleTeamChain(CreatureBasic targetCreature)
    {
        // PvP modes pick the team type from the creature's side. Other modes use the first of
        // PVE_1 to PVE_3 that the creature belongs to; with none, the result is false and the
        // chain is not checked.
        bool result = false;
        bool isExec = true;
        ENUM_TEAM_TYPE teamType = ENUM_TEAM_TYPE.PVE_1;

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.ARENA_BATTLE:
                if (targetCreature.isOriginAliance())
                {
                    teamType = ENUM_TEAM_TYPE.ARENA_BATTLE;
                }
                else
                {
                    teamType = ENUM_TEAM_TYPE.ARENA_DRAFT;
                }
                break;
            case BattleStageMode.RUMBLE_BATTLE:
                if (targetCreature.isOriginAliance())
                {
                    teamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE;
                }
                else
                {
                    teamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
                }
                break;
            case BattleStageMode.GUILD_GREAT_BATTLE:
                if (targetCreature.isOriginAliance())
                {
                    teamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;
                }
                else
                {
                    teamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
                }
                break;
            default:
                // isTeam starts false, so the PVE_1 check always runs and each later check runs
                // only while no team has matched.
                bool isTeam = false;
                if (isTeam == false)
                {
                    if (targetCreature.ability.IsParty(ENUM_TEAM_TYPE.PVE_1))
                    {
                        teamType = ENUM_TEAM_TYPE.PVE_1;
                        isTeam = true;
                    }
                }
                if (isTeam == false)
                {
                    if (targetCreature.ability.IsParty(ENUM_TEAM_TYPE.PVE_2))
                    {
                        teamType = ENUM_TEAM_TYPE.PVE_2;
                        isTeam = true;
                    }
                }
                if (isTeam == false)
                {
                    if (targetCreature.ability.IsParty(ENUM_TEAM_TYPE.PVE_3))
                    {
                        teamType = ENUM_TEAM_TYPE.PVE_3;
                        isTeam = true;
                    }
                }
                isExec = isTeam;
                break;
        }
        if (isExec == true)
        {
            result = targetCreature.ability.IsAreaChain(teamType);
        }
        return result;
    }
    #endregion
    #endregion
    #region

    /// <summary>
    /// 현재 소울스톤을 충분히 가지고 있을 경우에는 가진 캐릭터가 사용 가능하도록 만들어야함/
    /// </summary>
    /// <param name="targetCreature"></param>
    /// <returns></returns>
    public bool IsAbleSkillUseBalance(CreatureBasic targetCreature)
    {
        // Stops early for giants, while skill-ready stop is set, or outside battle. After that the
        // creature needs at least soulToSkill1 souls and a skill cooldown of exactly 0.
        bool isAbleMode = false;

        // 자이언트 일때에는 이쪽에서 발생시킬 필요성이 없음.
        if (targetCreature.isGiantCreature)
        {
            return isAbleMode;
        }

        // 멈춤 처리 일대에는 시전 하지않음
        if (SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng == true)
        {
            return isAbleMode;
        }

        // 게임 모드가 배틀 중에만 시전하도록 체크하도록..
        if (!SingleInstance<BattleDataManager>.Instance.isBattleStatus)
        {
            return isAbleMode;
        }

        if (targetCreature.battleOrigin.soulCount >= targetCreature.ability.mAbility.soulToSkill1 && targetCreature.coolDownStruct.cooldownSkill1 == 0f)
        {
            if (targetCreature.isOriginAliance())
            {
                isAbleMode = true;
                if (targetCreature.isGiantCreature)
                {
                    isAbleMode = false;
                }
            }
            else
            {
                // Enemies are eligible only in PvP modes or as rare and boss monsters; other
                // monsters never pass.
                if (SingleInstance<PlayGameManager>.Instance.IsPvpMode(SingleInstance<BattleStageManager>.Instance.stageMode))
                {
                    isAbleMode = true;
                }
                else if (targetCreature.creatureMonsterScript != null)
                {
                    if (targetCreature.creatureMonsterScript.monType == ENUM_MONSTER_TYPE.RARE || targetCreature.creatureMonsterScript.monType == ENUM_MONSTER_TYPE.BOSS)
                    {
                        isAbleMode = true;
                    }
                }
            }

            // false 체크할 이유가 없음
            if (isAbleMode == true)
            {
                List<CreatureBasic> otherTeamList = null;
                // The list checked is chosen by side: getListCharacter for allies and
                // getListMonster otherwise. The creature itself, dead entries and entries not
                // under auto control are skipped and not counted.
                if (targetCreature.isOriginAliance())
                {
                    otherTeamList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
                }
                else
                {
                    otherTeamList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
                }

                bool isContainTeamCreature = false;
                int checkOtherTeamCount = 0;
                for (int j = 0; j < otherTeamList.Count; j++)
                {
                    CreatureBasic otherTeamC = otherTeamList[j];
                    if (otherTeamC == targetCreature || otherTeamC.IsDead || !otherTeamC.IsAutoControl)
                    {
                        continue;
                    }
                    checkOtherTeamCount++;
                    // If a counted entry can still use skill AI and has used fewer skills than
                    // this creature, the yield table decides. Otherwise the base table decides,
                    // and a count of zero there means always yes.
                    if (otherTeamC.IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_Skill_Disable_SkillAi) == false && targetCreature.skillUseCount > otherTeamC.skillUseCount)
                    {
                        isContainTeamCreature = true;
                        isAbleMode = this.CheckAbleRateSoulYieldSkill(targetCreature);
                        break;
                    }
                }
                if (isContainTeamCreature == false)
                {
                    isAbleMode = this.CheckAbleRateSoulSkill(targetCreature, checkOtherTeamCount);
                }
            }
        }

        return isAbleMode;
    }

    private Int32[] randSoulRate;
    /// <summary>
    /// 이 값이 0이면.. 접근 하지 못하도록 체크
    /// 상대팀을 참조하지 않도록..
    /// </summary>
    /// <param name="targetCreature"></param>
    /// <param name="checkOtherTeamCount"></param>
    /// <returns></returns>
    private bool CheckAbleRateSoulSkill(CreatureBasic targetCreature, int checkOtherTeamCount)
    {
        // Random.Range(0, 100) gives 0 to 99 and the test is <=, so a rate of 30 passes 31 times
        // in 100, and 99 or more always passes. Costs outside 1 to 3 give false.
        bool result = false;
        if (checkOtherTeamCount == 0)
        {
            result = true;
        }
        else
        {
            int random = UnityEngine.Random.Range(0, 100);
            switch (targetCreature.ability.mAbility.soulToSkill1)
            {
                case 1:
                    if (random <= this.randSoulRate[0])
                    {
                        result = true;
                    }
                    break;
                case 2:
                    if (random <= this.randSoulRate[1])
                    {
                        result = true;
                    }
                    break;
                case 3:
                    if (random <= this.randSoulRate[2])
                    {
                        result = true;
                    }
                    break;
                default:
                    // error => default return false;
                    break;
            }
        }
        return result;
    }
    private Int32[] randSoulYieldRate;
    /// <summary>
    /// 소울 팀 체크..
    /// </summary>
    /// <param name="targetCreature"></param>
    /// <returns></returns>
    private bool CheckAbleRateSoulYieldSkill(CreatureBasic targetCreature)
    {
        // Uses the same roll and cost mapping as CheckAbleRateSoulSkill, but there is no shortcut
        // when no other entry was counted.
        int random = UnityEngine.Random.Range(0, 100);
        bool result = false;
        switch (targetCreature.ability.mAbility.soulToSkill1)
        {
            case 1:
                if (random <= this.randSoulYieldRate[0])
                {
                    result = true;
                }
                break;
            case 2:
                if (random <= this.randSoulYieldRate[1])
                {
                    result = true;
                }
                break;
            case 3:
                if (random <= this.randSoulYieldRate[2])
                {
                    result = true;
                }
                break;
        }

        return result;
    }
    #endregion

    #region lastPos
    /// <summary>
    /// 마지막에 마인 캐릭터가 참조할 위치값..
    /// 캐릭터 물리 충돌체 폭의 절반만큼 안쪽으로 보정
    /// </summary>
    /// <param name="targetreature"></param>
    /// <returns></returns>
    public Vector3 GetStageStartSidePos(CreatureBasic targetreature)
    {
        // Moves the side position inward by half the physics collider width: an ally base of -4075
        // with a width of 100 becomes -4025.
        Vector3 returnPos = GetStageStartSideBasic(targetreature.isOriginAliance());
        if (targetreature.isOriginAliance() == true)
        {
            var width = targetreature.PhysicCol.size.x * 0.5f;
            returnPos.x += width;
        }
        else
        {
            var width = targetreature.PhysicCol.size.x * 0.5f;
            returnPos.x -= width;
        }
        return returnPos;
    }
    /// <summary>
    /// 마지막에 마인 캐릭터가 참조할 위치값..
    /// </summary>
    /// <param name="isAliance"></param>
    /// <returns></returns>
    public Vector3 GetStageStartSideBasic(bool isAliance)
    {
        // Sits half the area from the current wave centre, at ground height: an area of 1630
        // around -3260 gives -4075 for allies and -2445 for enemies, with Y at GroundBasicY, which
        // is 0 in 3D.
        float areaSize = SingleInstance<BattleDataManager>.Instance.RimitAreaSize * 0.5f;
        int addYValue = 0;

        // 스테이지 중앙 값을 저장한 ## 원래 값도 기본 중앙값을 불러 오기는 하나, 실제 계산에 의해 위치한 값이 존재하므로 참조해야함..
        Vector3 centerPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);

        if (isAliance == true)
        {
            centerPos.x -= areaSize;
        }
        else
        {
            centerPos.x += areaSize;
        }

        centerPos.y = (float)(SingleInstance<BattleDataManager>.Instance.GroundBasicY + addYValue);

        return centerPos;
    }
    #endregion

    #region Battle Pass Option Check
    /// <summary>
    /// Demo and test modes put every creature under AI; otherwise the creature's own IsAutoControl
    /// decides.
    /// </summary>
    public bool GetBattleAiStatus(CreatureBasic targetCreature)
    {
        bool result = false;
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.DEMO_CREATURE:
            case BattleStageMode.TEST_MODE:
                result = true;
                break;
        }

        if (result == false)
        {
            result = targetCreature.IsAutoControl;
        }

        return result;
    }
    #endregion

    #region Creatrue For Rolling And Build
    /// <summary>
    /// Ally passives and combos are added in every mode; enemy ones only in arena, rumble, guild
    /// and test modes. Each call appends again, so a second call duplicates the passive entries.
    /// </summary>
    public void CreaturePassiveSetting()
    {
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.DEMO_CREATURE:
                this.PassiveCheckFunc(true);
                this.CombiPassiveCheckFunc(true);
                break;
            default:
                this.PassiveCheckFunc(true);
                this.CombiPassiveCheckFunc(true);
                break;
        }

        // 건패시브 설정
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.ARENA_BATTLE:
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
            case BattleStageMode.TEST_MODE:
                this.PassiveCheckFunc(false);
                this.CombiPassiveCheckFunc(false);
                break;
        }
    }

    /// <summary>
    /// Only passives with a trigger or a play-game buff are added. Each one is cloned, so the
    /// battle copy's option data is separate from the ability's own passive.
    /// </summary>
    private void PassiveCheckFunc(bool isAliance)
    {
        List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(isAliance);
        for (int j = 0; j < creatures.Count; j++)
        {
            CreatureBasic cbNode = creatures[j];

            CreaturePassive passive = creatures[j].ability.getCreaturePassive(true);
            if (passive != null)
            {
                if (passive.PassiveTrigger != CreaturePassive.ENUM_PASSIVE_TRIGGER.NONE || passive.IsPlayGameBuff == true)
                {
                    // 몬스터 부활 처리하면서 초기화 처리하면 부활시에 OptionData가 복사되서 터지는 경우가 발생함..
                    passive = passive.Clone() as CreaturePassive;
                    cbNode.battleOrigin.mPassiveList.Add(passive);
                }
            }
        }
    }

    /// <summary>
    /// Walks party numbers 1 up to the dictionary's count through getListCharacter or
    /// getListMonster, so the party lists are expected under those consecutive numbers.
    /// </summary>
    private void CombiPassiveCheckFunc(bool isAliance)
    {
        Dictionary<int, List<CreatureBasic>> dicBattlePartys = null;

        if (isAliance)
        {
            dicBattlePartys = SingleInstance<CreateCharacterManager>.Instance.GetCharacterDic;
        }
        else
        {
            dicBattlePartys = SingleInstance<CreateCharacterManager>.Instance.GetMonsterDic;
        }
        for (int index = dicBattlePartys.Count, i = 0; i < index; i++)
        {
            List<CreatureBasic> listBattleParty = null;

            if (isAliance)
            {
                listBattleParty = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(i + 1);
            }
            else
            {
                listBattleParty = SingleInstance<CreateCharacterManager>.Instance.getListMonster(i + 1);
            }
            for (int j = 0; j < listBattleParty.Count; j++)
            {
                CreatureBasic creatureBasic = listBattleParty[j];

                List<CreatureCombi> CombiList = creatureBasic.ability.mCombiList;
                for (int k = 0; k < CombiList.Count; k++)
                {
                    if (CombiList[k] != null)
                    {
                        if (CombiList[k].PassiveTrigger != CreaturePassive.ENUM_PASSIVE_TRIGGER.NONE || CombiList[k].IsPlayGameBuff == true)
                        {
                            CreatureBasic targetCreature = listBattleParty.Find((CreatureBasic target) => target.ability.mInfo.CharNo == CombiList[k].CombiCreatureNo);
                            // A combo is added only when its chain is active and the partner
                            // Creature resolves. The clone goes into mPassiveList and the partner
                            // into combiCreatureList, which CreateEtcEffectOption scans later.
                            if (creatureBasic.ability.IsChain((CombiList[k].SkillType)) == true)
                            {
                                Creature value = creatureBasic.ability.getTransmissionCreatureWithCreatureNo(CombiList[k].CombiCreatureNo);
                                if (value != null)
                                {
                                    // 몬스터 부활 처리하면서 초기화 처리하면 부활시에 OptionData가 복사되서 터지는 경우가 발생함..
                                    creatureBasic.battleOrigin.mPassiveList.Add(CombiList[k].Clone() as CreatureCombi);
                                    creatureBasic.combiCreatureList.Add(value);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region System + Non_RP Check
    /// <summary>
    /// Pvp?
    /// </summary>
    /// <returns></returns>
    public bool IsPvpBattleMode()
    {
        // Arena, rumble and guild battles count as PvP here; every other mode returns false.
        bool isPvp = false;
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.ARENA_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
                isPvp = true;
                break;
        }
        return isPvp;
    }
    #endregion


    /// <summary>
    /// Writes both ground values directly; in 3D mode the getters still turn them into 0 on the
    /// next read.
    /// </summary>
    public void SetGroundBasicNThrowBasic(int fground, int fthrowGround) { groundBasicY = fground; groundThrowBasicY = fthrowGround; }
}
