/*
 * Holds the battle state shared by characters and monsters: two bit-flag enums that back most
 * boolean properties, stat structs whose sums give effective attack, defense, critical, block and
 * cooldown values, and links to animation, particle, sound and camera components. The flag-backed
 * properties read and write single bits through the Exist/Contain/Add helpers, so changing one
 * never clears another. initDataAwake must run before the other members are used, because it
 * allocates the lists, stat structs and animation names they read. basicPosition stores a target x
 * and starts a coroutine that steers the creature each frame with SetMove and Flip until it is
 * close enough, then reports to sceneColtrol. Subclasses supply three virtual hooks that the
 * moveDirect and freeze setters call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static BattleInfos;


public class CreatureBasicInfo : Common_Cached {
	/// <summary>
	/// Play-state bit set; every flag-backed bool property below is a view onto bits of this field,
	/// changed only through AddCreatureFlag.
	/// </summary>
	private CreaturePlayFlag _flagAllStatus = CreaturePlayFlag.Flag_None;
	/// <summary>
	/// Separate bit set for touch, action and skill availability, managed only by the ActiveStatus
	/// helpers.
	/// </summary>
	private CreatureActiveStatusFlag _flagActiveStatus = CreatureActiveStatusFlag.Flag_None;

	protected const string strReduceAddForce = "reduceAddForce";
	protected const string strSoundPer = "sound/";
	protected const string strGround = "Ground";
	public Transform creatureTransform;
	public FollowPlayer followPlayer;
	public BattleStatus battleStatus;
	public SkeletonAnimation skeletonAnimation;
	public rewardItemInfo rewardItem;
	public GameObject particleArea;
	public ParticleControl activeActionParticle;
	public ParticleControl skillParticleFront;
	public ParticleControl skillParticleBack;
	public ParticleSystem skillParticleSystemFront;
	public ParticleSystem skillParticleSystemBack;
	public ParticleControl healParticle;
	public ParticleControl giantCreatureParticle;
	public ParticleControl electronicAirParticle;
	public SummonGiantTimerInfo summonGiantTimerInfo;
	public AudioSource[] soundVoice;
	public SceneControl sceneColtrol;
	public FollowCamera followCamera;
	public Transform shadowPanelTransform;
	public Transform battleStatusAreaTransform;
	public SkeletonAnimation effectHitAnimator;
	public Transform CharacterGroundCheck;
	public BossHpArea bossHpArea;
	public CharacterEnter characterEnter;
	public SkeletonAnimation etcSkeleton1;
	public SkeletonAnimation etcSkeleton2;

	/// <summary>
	/// 오브젝트를   Attack전용으로, BoxCollide2D자체 컴포넌트로 사용.
	/// </summary>
	public GameObject AttackObj;

	/// <summary>
	/// 캐릭터 돔 - Col 콤포넌트
	/// </summary>
	public BoxCollider2D CreatureCol;

	/// <summary>
	/// 업데이트에서 바로 컨트롤하기 위해, BoxCollide2D 컴포넌트 미리받아둔 것.
	/// 근접
	/// </summary>
	public BoxCollider2D AttackCol;

	/// <summary>
	/// 원거리(근접없음)
	/// </summary>
	public BoxCollider2D PhysicCol;

	public Stand	CreatureStand;

	public Common_Action skeletonAction;
	public float prevHpAmount = 0f;	//체력게이지 Tween 을 위한 변수.
	
	public int skillUseCount = 0;	//bss사용한 발동스킬횟수
	public CoolDownStruct	coolDownStruct;

	protected DurationStruct durationStruct;	//지속효과적용되는 시간 프레임이 넘어가는 변수등을 관리
	public ActionStruct		actionStruct;
	/// <summary>
	/// Base stats; the result* attack, defense, critical and block getters add battleAddRate,
	/// battleBuffRate, ability.mBuffAbility and, in PvP mode, battlePvpRate on top, while the
	/// origin*, move and resist getters read this struct alone.
	/// </summary>
	public BattleDataStruct battleOrigin;		//기본데미지 스텟.
	public BattleDataStruct	battleAddRate;		//스테이지의 몬스터특수능력 증감및 아이템증감, 보스몬스터스텟의 적용등의 증감
	public AbilityStruct	battleBuffRate;		//버프에 의한 증감
	public AbilityStruct	battlePvpRate;		//PvP에 의한 증감

	[HideInInspector]
	public int IncomeStageInfo;
	
	protected int soundOrder;
	protected Vector3 fixToStartPos = Vector3.zero;	

	[HideInInspector]
	public bool		isSkillTargetStatus = false;	

	[HideInInspector]
	public CharacterScript creatureCharacterScript;

	[HideInInspector]
	public MonsterScript creatureMonsterScript;

	protected DamageInfo damageInfo = null;	
	
	[HideInInspector]
	public EnumAction actionStatus;
	


	[HideInInspector]
	public bool	facingRight = false;
	[HideInInspector]
	public bool isStandGrounded = false;	

	protected int moveDirectValue = 0;	

	private DASH_KIND dashKind = DASH_KIND.STOP;	

	private int _attackCount = 0;
	private bool immuneExtrardinary = false;

	[HideInInspector]
	public bool IsBattleCheckStatus = false;	

	protected List<CreatureBasic> SummonList;	

	public Creature ability;

	protected InterFace interfaceAliance;
	
	protected bool isBasicMoveFinish = false;
	protected Vector3 moveBasicPos;
	[HideInInspector]
	public bool isPosSideStatus = false;
	protected AddForceVelocity addForceVelocity;
	[HideInInspector]
	public Vector2 nearEnemyPos = Vector2.zero;
	[HideInInspector]
	public int aniSortOrder = 0;
	[HideInInspector]
	public int physicLayer = 0;

	protected bool isDown2Status = false;
	[HideInInspector]
	public AttackRateStruct attackRate;
	[HideInInspector]
	public AttackDoneCountStruct attackDoneCount;
	protected int winActionCount = 0;
	
	protected bool isDeadAniOn = false;
	
	[HideInInspector]
	public ENUM_ATTACK_TYPE attType;

	[HideInInspector]
	public int milleTypeValue;	

	[HideInInspector]
	public int milleWaitRange = 0;
	[HideInInspector]
	public NoteActionInfo actionNoteInfo;
	[HideInInspector]
	public int originMass = 0;

	protected RecordBattleInfo recordBattleInfo;
	[HideInInspector]
	public AutoDetecter autoDecter = null;
	[HideInInspector]
	public AutoActionDetecter actionDector = null;
	protected bool isCheckAiSkillPrevent;
	/// <summary>
	/// Only the presence of a key is read here, through isExistEtcOption; the IsImmuneDamage and
	/// isSilentStatus setters treat a present key as true, and the IsImmuneDamageFreez setter
	/// ignores false while DEBUFF_FREEZ is present.
	/// </summary>
	protected Dictionary<ENUM_ETC_OPTION, Dictionary<EtcOption, IEnumerator>> EtcOptionDic = new Dictionary<ENUM_ETC_OPTION, Dictionary<EtcOption, IEnumerator>>();
	public bool isExistEtcOption(ENUM_ETC_OPTION optionType) {
		return EtcOptionDic.ContainsKey(optionType);
	}
	[HideInInspector]
	public BuffControl buffControl;
	protected bool isRunSlowStatus = false;
	
	[HideInInspector]
	public BasicMovingType basicMovingType = BasicMovingType.NONE;

	protected Spine.Bone boneBody;
	

	[HideInInspector]
	public bool isGiantModeOn = false;

	protected bool isOnceCooldownExecute = false;
	protected bool giantCreature = false;

	/* 피벗 포지션 변수 */
	private Vector3 toLocalPivotPos = Vector3.zero;
	protected Vector3 toPivotPos = Vector3.zero;
	protected Vector3 toEffectAutoScale = Vector3.zero;
	[HideInInspector]
	public ParticleControl bossParticleControl;

	/* 간격 보간 위치 */
	protected Vector3 spineOriginPos = Vector3.zero;

	protected int ActiveActionBalanceNo = 0;	//현재 어떤종류의 액션타입으로 실행중인지 확인.

	protected bool isSkeletonDeadRemain = false;

	protected bool isExistAttack;

	/// <summary>
	/// initDataAwake fills this with four zero entries, so indices 0 to 3 are valid after it runs.
	/// </summary>
	protected List<int> actionBalanceList;	//device로부터 체인지 가능하게 변경.

	public bool IsAreaChainStatus = false;

	public Rigidbody2D creatureBody;

	public List<Creature>	combiCreatureList = new List<Creature>();

	/// <summary>
	/// Set by CameraInit; until then setShake and setCameraZoom return without doing anything.
	/// </summary>
	private FollowCamera ZoomCamera;
	private CreatureBasic creatureBasic;
	protected bool isPassiveBattleStart = false;

	
	/// <summary>
	/// The private setter means only this class changes the flags, through AddCreatureFlag.
	/// </summary>
	public CreaturePlayFlag FlagAllStatus {
		get { return _flagAllStatus; }
		private set { _flagAllStatus = value; }
	}
	
	public CreatureActiveStatusFlag FlagActiveStatus {
		get { return _flagActiveStatus; }
		private set { _flagActiveStatus = value; }
	}
	/// <summary>
	/// 결과적 공격력 산출
	/// </summary>
	public int resultAttBasicSetting {
		// Sums base, stage and item rate, buff rate and ability buff as a float, adds the PvP rate
		// only in PvP mode, clamps negatives to 0 and truncates. Example: 100 + 20 - 30 + 5 = 95;
		// in PvP with a rate of -120 the sum is -25 and the result is 0.
		get {			
			float	temp_t = (float)battleOrigin.att;
			
			temp_t += battleAddRate.att;
			temp_t += battleBuffRate.nAtt;
			temp_t += ability.mBuffAbility.nAtt;
			
			if( SingleInstance<BattleDataManager>.Instance.IsPvpBattleMode() )
			{
				temp_t += battlePvpRate.nAtt;
			}

			if (temp_t <= 0f) {
				temp_t = 0;
			}
			
			return (int)temp_t;
		}
	}
	
	/// <summary>
	/// 결과적 방어력 산출
	/// </summary>
	public int resultDefBasicSetting {
		get {
			float t = (float)battleOrigin.def;
			t += battleAddRate.def;
			t += battleBuffRate.nDef;
			t += ability.mBuffAbility.nDef;

			if( SingleInstance<BattleDataManager>.Instance.IsPvpBattleMode() )
			{
				t += battlePvpRate.nDef;
			}

			// The draw-timer reduction scales the summed defense after the PvP addition and before
			// the clamp. Example: 200 with BattleModePreventDrawValue 0.25 gives 200 * 0.75 = 150.
			if (SingleInstance<BattleDataManager>.Instance.IsBattleModeTimerDrawOn) {
				float r = 1f - SingleInstance<BattleDataManager>.Instance.BattleModePreventDrawValue;
				t *= r;
			}

			if (t <= 0f) {
				t = 0;
			}
			
			return (int)t;
		}
	}
	
	public int resultCriBasicSetting {
		// Same summing as attack but without a PvP term, clamped to the range 0 to 100 and then
		// truncated. Example: 80 + 15 + 10 = 105 becomes 100, and 12.7 becomes 12.
		get {
			
			float	temp_t = (float)battleOrigin.cri;
			temp_t += battleAddRate.cri;
			temp_t += battleBuffRate.fCriRate;
			temp_t += ability.mBuffAbility.fCriRate;
			
			if (temp_t <= 0f) {
				temp_t = 0f;
			} else if (temp_t > 100f) {
				temp_t = 100f;
			}
			
			return (int)temp_t;
		}
	}
	
	public int resultBlockBasicSetting {
		// Same rule as the critical getter: four sources summed, clamped to 0 to 100, truncated to
		// int.
		get { 
			
			float	temp_t = (float)battleOrigin.block;
			temp_t += battleAddRate.block;
			temp_t += battleBuffRate.fBlockRate;
			temp_t += ability.mBuffAbility.fBlockRate;
			
			if (temp_t <= 0f) {
				temp_t = 0f;
			} else if (temp_t > 100f) {
				temp_t = 100f;
			}
			
			return (int)temp_t;
		}
	}
	
	/// <summary>
	/// The origin* getters ignore every rate and buff; they only raise negative base values to 0
	/// and set no upper bound.
	/// </summary>
	public int originAtt {
		get {
			int	temp_t = battleOrigin.att;
			
			if (temp_t < 0) {
				temp_t = 0;
			}
			return temp_t;
		}
	}
	
	public int originDef {
		get {
			int	temp_t = battleOrigin.def;
			
			if (temp_t < 0) {
				temp_t = 0;
			}
			
			return temp_t;
		}
	}
	
	public float originCri {
		get {
			float	temp_t = battleOrigin.cri;
			
			if (temp_t < 0f) {
				temp_t = 0f;
			}
			
			return temp_t;
		}
	}
	
	public float originBlock {
		get {
			float	temp_t = battleOrigin.block;
			
			if (temp_t < 0) {
				temp_t = 0;
			}
			return temp_t;
		}
	}
	
	/// <summary>
	/// 날라져 가는 속도
	/// </summary>
	public float resultMoveForce {
		// Reads only battleOrigin, so buffs and stage rates do not change this value; negatives
		// become 0.
		get {
			float	temp_t = battleOrigin.moveForce;
			
			if (temp_t < 0f) {
				temp_t = 0;
			}
			
			return temp_t;
		}
	}
	/// <summary>
	/// 이동 속도
	/// </summary>
	public float resultMoveSpeed {
		get {
			float	temp_t = battleOrigin.moveSpeed;
			
			if (temp_t < 0f) {
				temp_t = 0;
			}
			
			return temp_t;
		}
	}
	
	/// <summary>
	/// 적용된 쿨다운
	/// </summary>
	public float resultAddCoolDownSkill {
		// In the DEMO_CREATURE stage mode this always returns 1; otherwise base plus ability buff,
		// with 1 as the floor. Example: 0.8 + (-0.3) = 0.5, which is raised to 1.
		get {

			float	temp_f = 1f;
			switch (SingleInstance<BattleStageManager>.Instance.stageMode) {
				case BattleStageMode.DEMO_CREATURE:
					break;
				default:
					temp_f = battleOrigin.coolDownSkill + ability.mBuffAbility.coolDownToSkill1;
					if (temp_f < 1f) {
						temp_f = 1f;
					}
					break;
			}
			
			return temp_f;
		}
	}
	
	/// <summary>
	/// The four action cooldown getters follow the skill rule but have no stage-mode exception:
	/// base plus ability buff, floored at 1.
	/// </summary>
	public float resultAddCoolDownAction1 {
		get {
			float	temp_f = battleOrigin.coolDownAction1 + ability.mBuffAbility.coolDownToAction1;
			if (temp_f < 1f) {
				temp_f = 1f;
			}
			
			return temp_f;
		}
	}
	
	public float resultAddCoolDownAction2 {
		get {
			float	temp_f = battleOrigin.coolDownAction2 + ability.mBuffAbility.coolDownToAction2;
			if (temp_f < 1f) {
				temp_f = 1f;
			}
			
			return temp_f;
		}
	}
	
	public float resultAddCoolDownAction3 {
		get {
			float	temp_f = battleOrigin.coolDownAction3 + ability.mBuffAbility.coolDownToAction3;
			if (temp_f < 1f) {
				temp_f = 1f;
			}
			
			return temp_f;
		}
	}
	
	public float resultAddCoolDownAction4 {
		get {
			float	temp_f = battleOrigin.coolDownAction4 + ability.mBuffAbility.coolDownToAction4;
			if (temp_f < 1f) {
				temp_f = 1f;
			}
			
			return temp_f;
		}
	}
	
	/// <summary>
	/// 버티는 중
	/// </summary>
	public float resultResist {
		get {
			float	temp_t = battleOrigin.resist;
			
			if (temp_t < 0f) {
				temp_t = 0;
			}
			
			return temp_t;
		}
	}	

	/// <summary>
	/// Every assignment, even of the same value, calls setRunAnimation; writing moveDirectValue
	/// directly bypasses that hook.
	/// </summary>
	protected int moveDirect {
		get {
			return moveDirectValue;
		}
		set {
			moveDirectValue = value;
			setRunAnimation ();
		}
	}

	protected bool IsDashDelay {
		get { return IsCreatureFlagExist(CreaturePlayFlag.Flag_IsDashDelay); }
		set { AddCreatureFlag(value, CreaturePlayFlag.Flag_IsDashDelay); }
	}

	[HideInInspector]
	public DASH_KIND DashKind {
		get { return dashKind; }
		
		// Keeps Flag_Dash in step with the kind: any value other than STOP sets the bit, and STOP
		// clears it.
		set {
			dashKind = value;
			if (dashKind != DASH_KIND.STOP) {
				AddCreatureFlag(true, CreaturePlayFlag.Flag_Dash);
			} else {
				AddCreatureFlag(false, CreaturePlayFlag.Flag_Dash);
			}
		}
	}

	public bool isActioning {
		get { return IsCreatureFlagExist(CreaturePlayFlag.Flag_IsActioning); }
		set { AddCreatureFlag(value, CreaturePlayFlag.Flag_IsActioning); }
	}

	public bool IsDead {
		get { return IsCreatureFlagExist(CreaturePlayFlag.Flag_IsDead); }
		set { AddCreatureFlag(value, CreaturePlayFlag.Flag_IsDead); }
	}

	public int AttackCount {
		get { return _attackCount; }
		protected set { _attackCount = value; }
	}

	public bool isAbleStatusTouch {
		get { return IsActiveStatusFlagExist(CreatureActiveStatusFlag.Flag_IsAbleStatusTouch); }
		set { AddActiveStatusFlag(value, CreatureActiveStatusFlag.Flag_IsAbleStatusTouch ); }
	}

	public bool isAbleStatusAction {
		get { return IsActiveStatusFlagExist(CreatureActiveStatusFlag.Flag_IsAbleStatusAction); }
		set { AddActiveStatusFlag (value, CreatureActiveStatusFlag.Flag_IsAbleStatusAction); }
	}
	
	public bool isAbleStatusSkill {
		get { return IsActiveStatusFlagExist (CreatureActiveStatusFlag.Flag_IsAbleStatusSkill); }
		set { AddActiveStatusFlag (value, CreatureActiveStatusFlag.Flag_IsAbleStatusSkill); }
	}

	public bool PreventSlide {
		get { return IsCreatureFlagExist(CreaturePlayFlag.Flag_PreventSlide);}
		set { AddCreatureFlag(value, CreaturePlayFlag.Flag_PreventSlide);}
	}

	public bool PreventAllControl {
		get { return IsCreatureFlagExist ( CreaturePlayFlag.Flag_PreventAllControl);}
		set { AddCreatureFlag (value, CreaturePlayFlag.Flag_PreventAllControl);}
	}


	public bool IsAutoControl {
		get { return IsCreatureFlagExist ( CreaturePlayFlag.Flag_IsAutoControl);}
		set { AddCreatureFlag (value, CreaturePlayFlag.Flag_IsAutoControl);}
	}

	[HideInInspector]
	public int InterfaceNo { get; set;}
	
	[HideInInspector]
	public bool IsAliancePlayer { get; set; }

	/// <summary>
	/// The getter uses the any-bit test while most properties use the all-bits test; for a
	/// single-bit flag the two agree. The setter keeps the flag on, even when false is assigned,
	/// while a BUFF_IMMUNITY_DAMAGE option exists.
	/// </summary>
	public bool IsImmuneDamage {
		get { return IsCreatureFlagContain ( CreaturePlayFlag.Flag_IsImmuneDamage); }
		set { AddCreatureFlag ( value || isExistEtcOption(ENUM_ETC_OPTION.BUFF_IMMUNITY_DAMAGE), CreaturePlayFlag.Flag_IsImmuneDamage); }
	}

	public bool IsImmuneDamageStatus {
		get { return IsCreatureFlagExist( CreaturePlayFlag.Flag_IsImmuneDamageStatus); }
		set { AddCreatureFlag ( value, CreaturePlayFlag.Flag_IsImmuneDamageStatus);	}
	}

	public bool IsImmuneDamageFreez {
		get { return IsCreatureFlagContain(CreaturePlayFlag.Flag_IsImmuneDamageFreez); }
		// Setting true freezes the skeleton, sets the flag and calls initReduceAddForceDuration.
		// Setting false does nothing at all while a DEBUFF_FREEZ option exists; otherwise it
		// unfreezes, clears the flag and calls setHitDownData.
		set { 
			if (value) {
				skeletonAnimation.isFreezStatus = true;
				AddCreatureFlag (true, CreaturePlayFlag.Flag_IsImmuneDamageFreez);
				initReduceAddForceDuration ();
			}
			else if(!value && !isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_FREEZ)) {
				skeletonAnimation.isFreezStatus = false;
				AddCreatureFlag(false, CreaturePlayFlag.Flag_IsImmuneDamageFreez);
				//다운도중수거되면, 살아나올 때 에니메이션이 돌아가지 않는다. 그걸 최종수거에서 수정.
				setHitDownData ();
			}
		}
	}


	protected bool IsImmuneExtrardinary {
		// Reads true for a giant creature whatever value was stored, so assigning false has no
		// visible effect while isGiantCreature holds.
		get { return (immuneExtrardinary || isGiantCreature) ? true : false; }
		set { immuneExtrardinary = value; }
	}

	protected bool isImmuneForce {
		get;set;
	}

	protected bool isPreventMove {
		get { return IsCreatureFlagExist(CreaturePlayFlag.Flag_IsPreventMove);	}
		set { AddCreatureFlag(value, CreaturePlayFlag.Flag_IsPreventMove); }
	}

	protected bool IsCheckDownStatus {
		get { return IsCreatureFlagExist(CreaturePlayFlag.Flag_IsCheckDownStatus); }
		set { AddCreatureFlag (value, CreaturePlayFlag.Flag_IsCheckDownStatus); }
	}

	protected bool IsExtrardinaryStatus {
		get { return IsCreatureFlagExist ( CreaturePlayFlag.Flag_IsExtrardinaryStatus); }
		set { AddCreatureFlag (value, CreaturePlayFlag.Flag_IsExtrardinaryStatus);
		}
	}

	protected bool isSilentStatus {
		get { return IsCreatureFlagExist ( CreaturePlayFlag.Flag_IsSilentStatus); }
		// Like IsImmuneDamage, the silent bit stays set while a DEBUFF_SILENT option exists, even
		// if false is assigned.
		set { AddCreatureFlag (value || isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_SILENT), CreaturePlayFlag.Flag_IsSilentStatus); 
		}
	}

	public bool isSkillReady {
		get { return IsCreatureFlagExist ( CreaturePlayFlag.Flag_IsSkillReady); }
		set { AddCreatureFlag (value, CreaturePlayFlag.Flag_IsSkillReady); }
	}

	/// <summary>
	/// pos변수를 줄여주기 위한 스테이지 사이드 체크
	/// -1은 스테이지 pos기준으로 -반경, 0 이 일치, +1은 스테이지 pos 기준으로 + 반경.
	/// </summary>
	public float creaturePosSideRate {
		// Offset of the local x from the current wave's base stage x, divided by the camera's
		// areaHalfSize. Example: x 15, base 10, half size 10 gives 0.5. A half size of 0 gives an
		// infinite or NaN result, not an exception, because the division is in floats.
		get {
			float res = 0f;

			float positionEdit = (creatureTransform.localPosition.x - SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo).x) / 
				followCamera.areaHalfSize;
			res = positionEdit;
			
			return res;
		}
	}

	public Vector3 LocalPivotPos {
		get {
			return this.toLocalPivotPos;
		}

		set {
			this.toLocalPivotPos = value;
		}
	}

	public Vector3 PivotPos {
		get {
			return this.toPivotPos;
		}
	}

	public Vector3 EffectAutoScale {
		get {
			return this.toEffectAutoScale;
		}
	}

	public bool isGiantCreature {
		get {
			return giantCreature;
		}

		// Setting true resets the timer info and fills it from the battle data defaults,
		// overridden by the account player's selected giant for a kindCharacter creature, or
		// otherwise by the PvP opponent's selected giant when one exists. Setting false only
		// clears the bool and leaves the timer info as it is.
		set {
			this.giantCreature = value;
			if (giantCreature) {
				summonGiantTimerInfo = default(SummonGiantTimerInfo);
				float summonTotalTime = SingleInstance<BattleDataManager>.Instance.GiantSummonTotalTime;
				float summonTotalAmount = SingleInstance<BattleDataManager>.Instance.GiantSummonTotalSoul;
				if (ability.mAbility.nKind == EnumCharacterKind.kindCharacter) {
					summonTotalTime = (float)MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.GiantSummonTime;
					summonTotalAmount =  MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.GiantSummonGauge;
				} else if (SingleInstance<BattleStageManager>.Instance.userPvpPlayer != null) {
					Giant SelectedGiant = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant;
					if (SelectedGiant != null) {
						summonTotalTime = SelectedGiant.GiantSummonTime;
						summonTotalAmount = SelectedGiant.GiantSummonGauge;
					}
				}
				summonGiantTimerInfo.giantTotalTime = summonTotalTime;
				summonGiantTimerInfo.giantDurationTime = 0f;
				summonGiantTimerInfo.giantSummonSoulAmount = 0f;
				summonGiantTimerInfo.giantSummonSoulCount = 0f;
				summonGiantTimerInfo.giantDurationAmount = SingleInstance<BattleDataManager>.Instance.GiantSummonDurationAmount;
				summonGiantTimerInfo.giantSummonSoulTotal = summonTotalAmount;
			}
		}
	}

	/// <summary>
	/// Stores the target and marks the move unfinished; with isRatorOn false no coroutine starts,
	/// and a coroutine that is already running picks up the new target on its next frame.
	/// </summary>
	public void basicPosition(BasicMovingType type, Vector3 toMove, bool isRatorOn = true) {
		moveBasicPos = toMove;
		isBasicMoveFinish = false;
		basicMovingType = type;
		if (isRatorOn) {
			StartGoToRemotePosition();
		}
	}
	
	public Vector3 basicPositionValue {
		get {return moveBasicPos;}
	}

	#region public function
	/// <summary>
	/// All-bits test: true only when every bit of targetFlag is set, so Flag_None always passes.
	/// </summary>
	public bool IsCreatureFlagExist ( CreaturePlayFlag targetFlag) {

		if ((FlagAllStatus & targetFlag) == targetFlag) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Any-bit test: the xor and mask keep the target bits that are missing, so the result is true
	/// when at least one target bit is present, and always false for Flag_None.
	/// </summary>
	public bool IsCreatureFlagContain ( CreaturePlayFlag targetFlag) {
		CreaturePlayFlag dif = ( targetFlag ^ FlagAllStatus) & targetFlag;

		if (dif != targetFlag) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sets or clears every bit of targetFlag at once, so clearing a combined flag removes all of
	/// its member bits.
	/// </summary>
	public void AddCreatureFlag ( bool isAdd, CreaturePlayFlag targetFlag) {
		if (isAdd) {
			FlagAllStatus |= targetFlag;
		} else {
			FlagAllStatus &= ~targetFlag;
		}
	}

	/// <summary>
	/// The same all-bits, any-bit and set/clear rules as the play-flag helpers, applied to the
	/// active-status bit set.
	/// </summary>
	public bool IsActiveStatusFlagExist ( CreatureActiveStatusFlag targetFlag) {

		if ((FlagActiveStatus & targetFlag) == targetFlag) {
			return true;
		}
		return false;
	}

	public bool IsActiveStatusFlagContain ( CreatureActiveStatusFlag targetFlag) {
		CreatureActiveStatusFlag dif = ( targetFlag ^ FlagActiveStatus) & targetFlag;

		if (dif != targetFlag) {
			return true;
		}

		return false;
	}

	public void AddActiveStatusFlag ( bool isAdd, CreatureActiveStatusFlag targetFlag) {
		if (isAdd) {
			FlagActiveStatus |= targetFlag;
		} else {
			FlagActiveStatus &= ~targetFlag;
		}
	}
	#endregion



	/// <summary>
	/// 캐릭터라던지, 몬스터라던지 정보를 받아서
	/// 해당 파일에 대한 경우에 대한 초기화 명령.
	///  캐릭터 어웨이크에 실행
	/// </summary>
	public void initDataAwake () {
		actionBalanceList = new List<int> ();
		
		int		i;
		for (i = 0; i < 4; i++) {
			actionBalanceList.Add (0);
		}
		
		prevHpAmount = 1f;
		
		battleOrigin = new BattleDataStruct();
		battleAddRate = new BattleDataStruct();
		SummonList = new List<CreatureBasic>();
		addForceVelocity = new AddForceVelocity ();
		nearEnemyPos = new Vector2();
		actionNoteInfo = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
		recordBattleInfo = new RecordBattleInfo();
		damageInfo = new DamageInfo();
		facingRight = true;
		isBasicMoveFinish = true;

		milleTypeValue = 1;
		actionStruct = default(ActionStruct);
		actionStruct.origin_attack = "attack";
		actionStruct.origin_skill = "skill";
		actionStruct.origin_action = "action";
		actionStruct.origin_damage = "damage";
		actionStruct.origin_dash = "dash";
		
		actionStruct.act_dead1 = "dead";
		actionStruct.act_groggy1 = "groggy1";
		actionStruct.act_groggy2 = "groggy2";
		actionStruct.act_damage = "damage";
		// The down animation names are shifted by one against the field names, so act_down2 plays
		// "down1" and act_down3 plays "down2".
		actionStruct.act_down2 = "down1";
		actionStruct.act_down3 = "down2";
		actionStruct.act_idle = "idle";
		actionStruct.act_idle_battle = "idle_battle";
		actionStruct.act_win = "win";
		actionStruct.act_run_battle = "run_battle";
		actionStruct.act_run = "run";
		actionStruct.act_run_back = "run_back";
		actionStruct.act_skill_target = "skill_target";
		actionStruct.act_skill1 = "skill";
		actionStruct.act_attack1 = "attack1";
		actionStruct.act_action1 = "action1";
		actionStruct.act_action2 = "action2";
		actionStruct.act_action3 = "action3";
		actionStruct.act_action4 = "action4";
		actionStruct.act_dash_front = "dash_front";
		actionStruct.act_dash_back = "dash_back";
		actionStruct.act_skill_ready1 = "skill_ready";
		actionStruct.act_skill_warning1 = "skill_warning";
		
		coolDownStruct = default(CoolDownStruct);
		coolDownStruct.cooldownAction1 = 0f;
		coolDownStruct.cooldownAction2 = 0f;
		coolDownStruct.cooldownAction3 = 0f;
		coolDownStruct.cooldownAction4 = 0f;
		coolDownStruct.cooldownSkill1 = 0f;
		coolDownStruct.coolAmountSkill1 = 0f;

		// Looks up the Rigidbody2D on this GameObject; the field is null if there is none.
		creatureBody = GetComponent<Rigidbody2D>();
	}

	protected void CameraInit(CreatureBasic crBasic) {
		WeakReference objWeak = new WeakReference(crBasic);
		// Reading Target right away stores an ordinary reference in creatureBasic, and the camera
		// comes from that creature's followCamera.
		creatureBasic = objWeak.Target as CreatureBasic;
		ZoomCamera = creatureBasic.followCamera;
	}

	public void setShake (float duration, float amount = 0.5f, float decreaseFactor = 1f, bool isForce = false) {
		if (ZoomCamera != null)
			ZoomCamera.setShake(duration, amount, decreaseFactor, isForce); 
	}

	/// <summary>
	/// Each listed zoom status is forwarded unchanged with all of its options; a status not listed
	/// in the switch is ignored.
	/// </summary>
	public void setCameraZoom (FollowCamera.ZoomStatus zoomStatus, 
	                          bool isForce = false, bool isDefaultRecover = true, float recoverTime = 0f, FollowCamera.ZoomStatus recoverStatus = FollowCamera.ZoomStatus.Default) {
		if (ZoomCamera == null)
			return;

		switch (zoomStatus) {
			case FollowCamera.ZoomStatus.Default:
			ZoomCamera.setZoom(FollowCamera.ZoomStatus.Default, isForce, isDefaultRecover, recoverTime, recoverStatus);
			break;
			case FollowCamera.ZoomStatus.FullZoom:
			ZoomCamera.setZoom(FollowCamera.ZoomStatus.FullZoom, isForce, isDefaultRecover, recoverTime, recoverStatus);
			break;
			case FollowCamera.ZoomStatus.OutZoom:
			ZoomCamera.setZoom(FollowCamera.ZoomStatus.OutZoom, isForce, isDefaultRecover, recoverTime, recoverStatus);
			break;
			case FollowCamera.ZoomStatus.ShortZoom:
			ZoomCamera.setZoom(FollowCamera.ZoomStatus.ShortZoom, isForce, isDefaultRecover, recoverTime, recoverStatus);
			break;
			case FollowCamera.ZoomStatus.ZeroZoom:
			ZoomCamera.setZoom(FollowCamera.ZoomStatus.ZeroZoom, isForce, isDefaultRecover, recoverTime, recoverStatus);
			break;
			
			case FollowCamera.ZoomStatus.Zoom:
			ZoomCamera.setZoom(FollowCamera.ZoomStatus.Zoom, isForce, isDefaultRecover, recoverTime, recoverStatus);
			break;
		}
	}

	public bool isOriginAliance() {
		return IsAliancePlayer;
	}
	
	/// <summary>
	/// Runs every frame. While sceneColtrol is set, the moving type is not NONE, the creature is
	/// alive and the move is unfinished, it compares truncated x values. Example: target 300 and
	/// position 180 give 120, so it faces right and moves right; at 210 the gap is 90, so it stops.
	/// </summary>
	private IEnumerator StartGoToRemotePositionRator() {
		while (true) {
			if (sceneColtrol != null && basicMovingType != BasicMovingType.NONE) {
				if (IsDead) {
					yield return null;
				} else {
					
					if(!isBasicMoveFinish) {
						int pivotValue = 100;
						int comparePos = 0;	//basicPosition값 과, 현재좌표의 차이값.
						
						if((int)creatureTransform.localPosition.x > (int)basicPositionValue.x) { 
							comparePos = (int)creatureTransform.localPosition.x - (int)basicPositionValue.x;
						}
						else {
							comparePos = (int)basicPositionValue.x - (int)creatureTransform.localPosition.x;
						}
						
						comparePos = System.Math.Abs(comparePos);
					
						// The creature arrives only when the integer gap is between 1 and 99. A
						// gap of 0, where both x values truncate to the same integer, still takes
						// the stepping branch, which compares the untruncated values.
						if(comparePos > 0 && comparePos < pivotValue) {
							SetMove(DIRECTION.NONE);
							// On arrival, alliance creatures are turned to face right and others
							// to face left, whichever way they were walking.
							if(isOriginAliance()) {
								if(facingRight == false) {
									Flip();
								}
							}
							else {
								if(facingRight == true) {
									Flip();
								}
							}
						
							isBasicMoveFinish = true;
							sceneColtrol.setBasicMovingFinish(this);
							// Breaking out of the loop ends the coroutine, so another move needs
							// basicPosition or StartGoToRemotePosition again.
							break;
						}
						else {
							if(basicPositionValue.x > creatureTransform.localPosition.x) {
								if(facingRight == false) {
									Flip();
								}
								
								SetMove(DIRECTION.RIGHT);
							}
							else {
								if(facingRight == true) {
									Flip();
								}
								
								SetMove(DIRECTION.LEFT);
							}
						}
					}

				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// 좌우반전 함수
	/// </summary>
	public bool Flip(bool isForce = false) {

		// During the battle check, a creature already facing its side's direction (right for
		// alliance, left otherwise) returns true with no change; one facing the other way falls
		// through to a normal flip.
		if (IsBattleCheckStatus) {
			if((isOriginAliance() && facingRight) || (!isOriginAliance() && !facingRight)) {
				return true;
			}
		}

		// Any bit of the combined flip-prevent flag blocks the flip unless isForce is set; a
		// blocked flip returns false and leaves the facing and scale alone.
		if (!isForce && IsCreatureFlagContain ( CreaturePlayFlag.Flag_Sum_Flip_PreventStatus)){
			return false;
		}

		facingRight = !facingRight;

		Vector3	temp_v = creatureTransform.localScale;
		// Negating the x scale mirrors the whole transform, including its children.
		temp_v.x *= -1;
		creatureTransform.localScale = temp_v;

		return true;
	}
	
	public void StartGoToRemotePosition () {
		// Unity cannot start a coroutine on an inactive GameObject, so the call is skipped while
		// inactive.
		if(!cachedGameObject.activeSelf) {
			return;
		}
		// Stopping by name before starting means at most one movement coroutine runs at a time.
		base.StopCoroutine ("StartGoToRemotePositionRator");
		base.StartCoroutine ("StartGoToRemotePositionRator");
	}

	public void SetMove (DIRECTION data) {
		
		// NONE, or any bit of the combined prevent-move flag, stops movement through the
		// moveDirect setter, which also calls setRunAnimation.
		if(data == DIRECTION.NONE || IsCreatureFlagContain (CreaturePlayFlag.Flag_Sum_PreventMove)) {
			moveDirect = (int)DIRECTION.NONE;
			return;
		}
		
		// A grounded creature, with fly height 0, ignores direction changes while PreventSlide is
		// set and keeps its current direction.
		if(PreventSlide && ability.mAbility.fFlyHeight == 0f) {
			if(data == DIRECTION.NONE)
				moveDirectValue = (int)DIRECTION.NONE;
			return;
		}
		
		moveDirect = (int)data;
	}

	/// <summary>
	/// Empty hooks for subclasses: setRunAnimation runs on every moveDirect write,
	/// initReduceAddForceDuration when freeze starts, and setHitDownData when freeze ends.
	/// </summary>
	protected virtual void setRunAnimation () {}
	protected virtual void setHitDownData () {}
	protected virtual void initReduceAddForceDuration () {}
}
