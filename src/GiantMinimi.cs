/*
 * Runs a small companion character for a giant. It trails a chosen creature, bobs its Spine
 * skeleton up and down, and steps through three timed statuses that end in a touchable state. A
 * touch accepted in that state plays "soul_touch". Its Spine events spawn effect objects that fly
 * to the giant button and add gagePower to the giant's summon gauge. Separately,
 * MinimiPassiveRator queues throw infos, and the "action1" animation's events turn them into
 * thrown effects. Most timed work runs in coroutines started and stopped by string name, so each
 * restart is preceded by a StopCoroutine of the same name to keep one instance running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

/// <summary>
/// cachedTransform, used throughout for the minimi's own position, rotation and facing, comes from
/// Common_Cached.
/// </summary>
public class GiantMinimi : Common_Cached {
	/// <summary>
	/// Spine skeleton whose animation events drive touch and throw handling; Start searches its
	/// bones for "pivot_point".
	/// </summary>
	[HideInInspector][SerializeField] public SkeletonAnimation				targetSkeleton;
	/// <summary>
	/// Tinted blue, sorted one step below the skeleton; its start-colour alpha marks the current
	/// power status.
	/// </summary>
	[HideInInspector][SerializeField] public ParticleControl				powerParticleFront;
	/// <summary>
	/// Tinted yellow, sorted two steps below the skeleton, so it draws behind the front particle.
	/// </summary>
	[HideInInspector][SerializeField] public ParticleControl				powerParticleBack;
	/// <summary>
	/// Placed at (0,40,0) in Start.
	/// </summary>
	[HideInInspector][SerializeField] public Transform						particleArea;
	/// <summary>
	/// Its transform is kept 100 units above the skeleton while the height bobbing runs.
	/// </summary>
	[HideInInspector][SerializeField] public UIButton						minimiButton;
	[HideInInspector][SerializeField] public UIPanel						minimiPanel;
	/// <summary>
	/// Expanding ring pulsed by TouchEffectRator1 while touching is allowed.
	/// </summary>
	[HideInInspector][SerializeField] public UISprite						touchGuideSprite1;
	/// <summary>
	/// Pulsing sprite driven by TouchEffectRator2 while touching is allowed.
	/// </summary>
	[HideInInspector][SerializeField] public UISprite						touchGuideSprite2;
	[HideInInspector][SerializeField] public Transform						touchAreaTransform;
	/// <summary>
	/// Container for the touch power effects; repositioned every frame in FixedUpdateRator, then
	/// grown, spun and shrunk by MinimiTouchEventRator.
	/// </summary>
	[HideInInspector][SerializeField] public Common_Cached					powerAreaCached;
	/// <summary>
	/// Burst particle restarted by toggling its GameObject off and on.
	/// </summary>
	[HideInInspector][SerializeField] public ParticleControl				touchParticle;
	/// <summary>
	/// Runs the scale tweens for the giant-to-minimi and minimi-to-giant transitions.
	/// </summary>
	[HideInInspector][SerializeField] public Common_Action					minimiAction;

	/// <summary>
	/// Current status; as an enum field it starts at Status1. In Status1 queued throws wait for the
	/// "action1" animation, otherwise SetMininiOptionExecute throws them at once.
	/// </summary>
	private MinimiStatus													MinimiStatuInfo;
	/// <summary>
	/// Amount added to the giant's summon soul count each time the touch power reaches the button.
	/// </summary>
	private float															gagePower;
	
	/// <summary>
	/// True only from the start of Status3 until ClearMinimiStatus runs; ClickMinimiInfo refuses
	/// touches while it is false.
	/// </summary>
	private bool 															_isTouchAbleStatus;
	/// <summary>
	/// Effect objects spawned by one touch; finished and emptied by ClearThrowInfos.
	/// </summary>
	private List<EffectObject> 												_listPowerThrow;
	/// <summary>
	/// Gate for SetMininiOptionExecute: while false, passive hits queue nothing.
	/// </summary>
	private bool 															_isGiantPassiveOn;
	
	/// <summary>
	/// Setting true restarts the fade to opaque white. Setting false stops that fade and leaves the
	/// skeleton white with alpha 0.
	/// </summary>
	public bool IsGiantPassiveOn {
		get { return this._isGiantPassiveOn; }
		set	{ 
			this._isGiantPassiveOn	= value; 
			if(this._isGiantPassiveOn) {
				StopCoroutine("GiantMinimiColorOn");
				StartCoroutine("GiantMinimiColorOn");
			}
			else {
				StopCoroutine("GiantMinimiColorOn");
				targetSkeleton.SpineColor	= new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
		}
	}
	
	/// <summary>
	/// Set when a touch is accepted and cleared 0.5 s after the power reaches the button, or by
	/// InitStartMinimiInfo; while set, further touches are refused.
	/// </summary>
	private bool _isMinimiSoulEventIng;
	public bool IsMinimiSoulEventIng {
		get { return this._isMinimiSoulEventIng; }
	}
	/// <summary>
	/// Stays null if no bone named "pivot_point" exists, in which case _pivotPoint stays at zero.
	/// </summary>
	private Bone															_boneBody;
	/// <summary>
	/// Giant whose passive feeds MinimiPassiveRator and whose summon gauge IsGiantSummonGageMax
	/// reads.
	/// </summary>
	private CreatureBasic													_targetGiant;
	/// <summary>
	/// Creature being trailed; AutoHeightMoveRator swaps it for the front creature of the same side
	/// on each bob cycle.
	/// </summary>
	private CreatureBasic													_followTarget;
	private int																_giantNo;
	private bool															_isAliance;

	/// <summary>
	/// Lerp factor per second for x. At 60 fps smoothDeltaTime is about 0.0167, so each frame
	/// closes about 1.8% of the remaining x gap.
	/// </summary>
	private float															_xSmooth	= 1.1f;
	/// <summary>
	/// Same factor for y; 1.2 × 0.0167 closes about 2% of the remaining y gap per frame.
	/// </summary>
	private float															_ySmooth	= 1.2f;
	/// <summary>
	/// Collider offset of the followed creature, rebuilt from zero on every TrackPlayer call.
	/// </summary>
	private Vector3															_playerPivotPoint;
	/// <summary>
	/// Seconds of battle time spent in Status1, taken from GameManager timer info index 0; indices
	/// 1 and 2 feed the next two fields.
	/// </summary>
	private float															PowerDuration1;
	private float															PowerDuration2;
	private float															PowerDuration3;
	/// <summary>
	/// While true, FixedUpdateRator calls TrackPlayer each frame; Status2 clears it so the fly-out
	/// is not fought by the follow logic.
	/// </summary>
	private bool 															_isTraceMove;
	/// <summary>
	/// World position of the pivot bone, with x mirrored for the alliance side.
	/// </summary>
	private Vector3															_pivotPoint;
	/// <summary>
	/// Pending throws, added by SetMininiOptionExecute and drained front to back by ThrowDoneEvent.
	/// </summary>
	private List<GiantMinimiThrowInfos>    									_giantThrowInfoList;
	/// <summary>
	/// Seconds until the random follow offset is picked again.
	/// </summary>
	private float 															followRandTime;
	private float 															followTimerValue;
	/// <summary>
	/// Random sideways offset added to the follow target; y always stays 0.
	/// </summary>
	private Vector2 														followAddValue;
	/// <summary>
	/// Scene follow camera, used for the x clamp in TrackPlayer, the x correction of flying power
	/// and the summon zoom.
	/// </summary>
	private FollowCamera 													_followCamera;

	/// <summary>
	/// Assigned Camera.main in Start; MinimiPowerMoveRator converts the button's screen point back
	/// to world space with it.
	/// </summary>
	private Camera 															_uiCamera;
	private Transform														_uiCameraTransform;

	private void Awake() {
		initData();
	}
	/// <summary>
	/// Reads the gauge increment and the three status durations once. The timer array needs at
	/// least three entries.
	/// </summary>
	private void initData() {
		gagePower		= SingleInstance<GameManager>.Instance.GiantMinimiSoulPowerInfo();
		float[] tempArray	= SingleInstance<GameManager>.Instance.GiantMinimiTimerInfo();
		PowerDuration1 		= tempArray[0];
		PowerDuration2 		= tempArray[1];
		PowerDuration3 		= tempArray[2];
		
		_isTraceMove		= false;
		_playerPivotPoint	= new Vector3(0,0,0);
		_pivotPoint			= new Vector3(0,0,0);
		
		_giantThrowInfoList	= new List<GiantMinimiThrowInfos>();
		_listPowerThrow		= new List<EffectObject>();
	}
	////////////////////////////////////////////////////////////////////////
	// 초기화
	////////////////////////////////////////////////////////////////////////
	void Start() {
		// Camera.main must exist when Start runs, or the transform read below fails.
		_uiCamera				= Camera.main;
		_uiCameraTransform		= _uiCamera.transform;

		// Linear scan comparing each bone's ToString with "pivot_point"; the first match wins.
		ExposedList<Bone> tempBoneList	= this.targetSkeleton.skeleton.Bones;
		for(int i=0; i<tempBoneList.Count; i++) {
			if(tempBoneList.Items[i].ToString().CompareTo("pivot_point") == 0) {
				this._boneBody	= tempBoneList.Items[i];
				break;
			}
		}

		// Routes every Spine event of this skeleton to AniEvent, which drives sounds, the touch
		// power and the throws.
		this.targetSkeleton.state.Event	+= this.AniEvent;

		// 파워 파티클 / 터치 가이드 이펙트 정보 (내부적으로 초기화 마쳤음)
		// 파워 파티클 초기화
		particleArea.localPosition		= new Vector3(0,40,0);

		// 터치 가이드 이펙트 초기화
		touchGuideSprite1.MakePixelPerfect();
		touchGuideSprite2.MakePixelPerfect();
		// The touch area is scaled 1.8× in x and y and offset down-left by 60 units.
		touchAreaTransform.localScale		= new Vector3(1.8f, 1.8f, 1.0f);
		touchAreaTransform.localPosition	= new Vector3(-60, -60, 0);

		// 이펙트 초기화
		string effectKey	= (CommonNew.StrBuilder1.AppendFormat("MinimiThrowEffect_{0}", _giantNo)).ToString();
		string filePath		= (CommonNew.StrBuilder1.AppendFormat("throw_{0}_minimi.skel", _giantNo)).ToString();
		// Passes this as the owner; the later getAbleEffectObj(this) calls fetch effect objects
		// for the same owner.
		SingleInstance<PrefabManager>.Instance.InitEffectDic(this, effectKey, filePath, 6, "SkeletonData", "Atlas");

		// A 15° tilt about x is applied only when Is3DConverting; otherwise rotation is reset to
		// identity.
		if(CreatureBasic.Is3DConverting) {
			this.cachedTransform.rotation	= Quaternion.Euler(15,0,0);
		}
		else {
			this.cachedTransform.rotation	= Quaternion.Euler(0,0,0);
		}
	}

	public bool IsAliance {
		get { return this._isAliance; }
	}
	////////////////////////////////////////////////////////////////////////
	// 미니미 색깔 전환
	////////////////////////////////////////////////////////////////////////
	private IEnumerator GiantMinimiColorOn() {
		// Fades from the current colour, possibly transparent white, to opaque white over 1 s of
		// scaled time. At 60 fps this takes about 60 frames.
		Color startColor		= targetSkeleton.SpineColor;
		Color endColor			= Color.white;

		float timer				= 0.0f;
		float lerpTime			= 1.0f;
		while(true) {
			timer		+= Time.deltaTime;
			bool isFinish = false;
			// Clamping timer makes the last pass land exactly on t = 1 before exiting.
			if(timer > lerpTime) {
				timer		= lerpTime;
				isFinish	= true;
			}
			float t		= timer / lerpTime;
			targetSkeleton.SpineColor	= Color.Lerp(startColor, endColor, t);

			if(isFinish) {
				targetSkeleton.SpineColor	= endColor;
				break;
			}
			else {
				yield return null;
			}
		}
	}
	////////////////////////////////////////////////////////////////////////
	// 초기 미니미 정보 설정
	////////////////////////////////////////////////////////////////////////
	public void SetGiantInfo(int giantNo, bool isAliance) {
		// Must run before SetFollowTargetCreature and before any flight to the button, since both
		// use _followCamera.
		this._followCamera		= SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera;
		this._giantNo			= giantNo;
		this._isAliance			= isAliance;
		
		// 스파인 정보 셋팅
		string spineFile		= (CommonNew.StrBuilder.AppendFormat("GiantMinimiData_{0}", _giantNo)).ToString();
		// Swaps in the skeleton data named after the giant number, then starts the looping idle.
		SingleInstance<SpineManager>.Instance.ChangeSpine(targetSkeleton, spineFile, "SkeletonData");

		// 재생 시작
		targetSkeleton.state.SetAnimation(0, "idle", true);
		
		// 파워 파티클 오더 셋팅
		powerParticleFront.SetSortingOrder(targetSkeleton.cachedRenderer.sortingOrder-1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		powerParticleBack.SetSortingOrder(targetSkeleton.cachedRenderer.sortingOrder-2, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		// Both particles start with alpha 0, so they stay invisible until SetPowerParticleAlpha
		// raises it.
		Color inColor		= Color.blue;
		Color outColor		= Color.yellow;
		inColor.a = 0f;
		outColor.a = 0f;
		powerParticleFront.pSystem.startColor	= inColor;
		powerParticleBack.pSystem.startColor = outColor;
	}
	////////////////////////////////////////////////////////////////////////
	// 따라 다니는 타겟 크리쳐 설정
	////////////////////////////////////////////////////////////////////////
	public void SetFollowCreature(CreatureBasic targetCreature) {
		// Only replaces the target; unlike SetFollowTargetCreature it starts no coroutine.
		this._followTarget			= targetCreature;
	}
	////////////////////////////////////////////////////////////////////////
	// 타겟 크리쳐 설정 
	////////////////////////////////////////////////////////////////////////
	public void SetFollowTargetCreature(CreatureBasic followTarget, CreatureBasic targetGiant) {
		// Setting the property also starts the fade to opaque white.
		this.IsGiantPassiveOn		= true;
		this._targetGiant			= targetGiant;
		this._followTarget			= followTarget;
		this.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(followTarget);
		// _followTarget is assigned before this call because AutoHeightMoveRator reads it before
		// its first yield.
		this.SetAutoHeightMove();
		// Flips x to -1 when the followed creature faces right, and to 1 otherwise.
		if(followTarget.facingRight) {
			this.cachedTransform.localScale	= new Vector3(-1,1,1);
		}
		else {
			this.cachedTransform.localScale	= new Vector3(1,1,1);
		}

		this._isTraceMove			= true;
		// Restarting by name keeps only one per-frame loop running even if this method is called
		// repeatedly.
		StopCoroutine("FixedUpdateRator");
		StartCoroutine("FixedUpdateRator");
	}
	////////////////////////////////////////////////////////////////////////
	// 따라가는 것 중지
	////////////////////////////////////////////////////////////////////////
	public void SetFollowClear() {
		this._isTraceMove			= false;
	}
	////////////////////////////////////////////////////////////////////////
	// 따라가는 것 재생
	////////////////////////////////////////////////////////////////////////
	public void SetFollowRecover() {
		this._isTraceMove			= true;
	}

	/// <summary>
	/// Runs once per rendered frame (it yields null). It refreshes the bone pivot, keeps the power
	/// area over the skeleton, and follows the target when tracing is on.
	/// </summary>
	private IEnumerator FixedUpdateRator() {
		while(true) {
			// 지원 포인트 계산
			if(this._boneBody != null) {
				this._pivotPoint.y		= this._boneBody.worldY;
				if(this.IsAliance) {
					// x is mirrored for the alliance side; getMinionWorldPovit mirrors the
					// skeleton offset the same way.
					this._pivotPoint.x	= this._boneBody.worldX * -1;
				}
				else {
					this._pivotPoint.x	= this._boneBody.worldX;
				}
			}

			// 추가적인 파워 이펙트 위치 보정
			powerAreaCached.cachedTransform.localPosition = targetSkeleton.cachedTransform.localPosition + this._pivotPoint + new Vector3(0,80,0);

			if(_isTraceMove) {
				TrackPlayer();
			}
			yield return null;
		}
	}
	////////////////////////////////////////////////////////////////////////
	// 본체 따라다니기
	////////////////////////////////////////////////////////////////////////
	private void TrackPlayer() {
		float deltaTime	= Time.deltaTime;
		// Both timers start at 0, so the first call picks an offset at once. Random.Range(2,4) on
		// ints gives 2 or 3, so the offset is re-picked every 2–3 seconds.
		if(followTimerValue >= followRandTime) {
			followAddValue		= new Vector2(UnityEngine.Random.Range(300, 150), 0);
			followTimerValue	= 0;
			followRandTime		= UnityEngine.Random.Range(2,4);
			if(this.IsAliance) {
				// Alliance minimis take the offset on the opposite side.
				followAddValue.x	*= -1;
			}
		}
		else {
			followTimerValue	+= deltaTime;
		}

		_playerPivotPoint.x	= 0;
		_playerPivotPoint.y	= 0;
		_playerPivotPoint.z = 0;
		if(_followTarget != null) {
			// Collider offset x is mirrored for creatures that are originally on the alliance
			// side.
			if(this._followTarget.isOriginAliance()) {
				_playerPivotPoint.x	-= this._followTarget.CreatureCol.offset.x;
			}
			else {
				_playerPivotPoint.x	+= this._followTarget.CreatureCol.offset.x;
			}
			_playerPivotPoint.y		+= this._followTarget.CreatureCol.offset.y;
			_playerPivotPoint.z 	= 0;
		}
		else {
			// With no target the minimi stays where it is this frame.
			return ;
		}
		
		Vector3 targetPos		= this._followTarget.cachedTransform.localPosition;
		targetPos.x				+= _playerPivotPoint.x + followAddValue.x;
		targetPos.y				+= _playerPivotPoint.y + followAddValue.y;

		if(SingleInstance<BattleDataManager>.Instance.isBattleStatus) {
			// During battle the goal x is held inside MoveAbleStageSize, whose x is the lower
			// bound and y the upper bound.
			if(targetPos.x < SingleInstance<BattleDataManager>.Instance.MoveAbleStageSize.x) {
				targetPos.x			= SingleInstance<BattleDataManager>.Instance.MoveAbleStageSize.x;
			}
			else if(targetPos.x > SingleInstance<BattleDataManager>.Instance.MoveAbleStageSize.y) {
				targetPos.x			= SingleInstance<BattleDataManager>.Instance.MoveAbleStageSize.y;
			}
		}
		
		float delta		= Time.smoothDeltaTime;
		// Lerp by speed × smoothDeltaTime gives frame-rate-smoothed easing. With a 100-unit gap at
		// 60 fps, x moves about 1.8 units this frame.
		float newX		= Mathf.Lerp(this.cachedTransform.localPosition.x, targetPos.x, _xSmooth * delta);
		float newY		= Mathf.Lerp(this.cachedTransform.localPosition.y, targetPos.y, _ySmooth * delta);
		
		if(SingleInstance<BattleDataManager>.Instance.isBattleStatus) {
			// A second clamp keeps the smoothed x inside the camera's allowed range.
			newX		= Mathf.Clamp(newX, _followCamera.minXAndY.x, _followCamera.maxXAndY.x);
		}

		// z is forced to 0 on every update.
		this.cachedTransform.localPosition		= new Vector3(newX,newY,0);
	}

	private void SetAutoHeightMove() {
		StopCoroutine("AutoHeightMoveRator");
		StartCoroutine("AutoHeightMoveRator");
	}
	/// <summary>
	/// Stops every coroutine on this object, including following, bobbing, the status cycle and any
	/// touch animation.
	/// </summary>
	public void ClearAllRutine() {
		StopAllCoroutines();
	}

	/// <summary>
	/// Each cycle first re-picks the front creature of the followed side. It then eases the
	/// skeleton to a new random height over 3 or 4 seconds, forever. _followTarget must be
	/// non-null, since it is dereferenced every cycle.
	/// </summary>
	private IEnumerator AutoHeightMoveRator() {
		float currentLerpTime 	= 0;
		while(true) {
			currentLerpTime	= 0;
			CreatureBasic checkFrontTeam;
			if(this._followTarget.isOriginAliance()) {
				checkFrontTeam	= SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackAliance(true, false, true, true);
			}
			else {
				checkFrontTeam	= SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackEnemy(true, false, true);
			}
			// Switches target only when a front creature exists and differs from the current one.
			if(checkFrontTeam != null && _followTarget != checkFrontTeam) {
				_followTarget	= checkFrontTeam;
			}

			float lerpTime		= UnityEngine.Random.Range(3,5);
			Transform skeletonTransform	= this.targetSkeleton.cachedTransform;
			Transform minimiButtonTransform = this.minimiButton.cachedTransform;

			Vector3 startPos	= skeletonTransform.localPosition;
			// Random.Range(60,150) on ints gives 60–149. Half the collider height is added below,
			// so a 100-high collider yields 110–199.
			Vector3 endPos		= new Vector3(0,UnityEngine.Random.Range(60,150),1);
			endPos.y			+= _followTarget.CreatureCol.size.y * 0.5f;

			while(true) {
				currentLerpTime		+= Time.deltaTime;
				bool isFinish		= false;
				if(currentLerpTime > lerpTime) {
					currentLerpTime	= lerpTime;
					isFinish		= true;
				}
				float t				= currentLerpTime / lerpTime;
				// Smoothstep easing: t = 0.25 becomes 0.15625 and t = 0.5 stays 0.5, so motion
				// starts and ends slowly.
				t 					= t * t * (3.0f - 2.0f * t);
				
				Vector3 toPos		= Vector3.Lerp(startPos, endPos, t);
				skeletonTransform.localPosition		= toPos;
				// The button is kept 100 units above the skeleton so its hit area follows the
				// visible body.
				minimiButtonTransform.localPosition	= new Vector3(0, 100, 0) + toPos;
				
				if(isFinish) {
					break;
				}
				yield return null;
			}
		}
	}
	////////////////////////////////////////////////////////////////////////
	// 미니미 스파인 이벤트 처리
	////////////////////////////////////////////////////////////////////////
	public void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		// Name of the animation currently on the event's track; the switch below picks the handler
		// from it.
		string currentStateName			= state.GetCurrent(trackIndex).animation.name;
		
		string eventString				= e.ToString();

		// 사운드 처리
		if(eventString.Contains("sound/")) {
			string[] arrayData	= eventString.Split('/');

			int count			= arrayData.Length;
			string strData		= (CommonNew.StrBuilder.AppendFormat("Sound_GamePlay_GiantMinimi_{0}", _giantNo)).ToString();

			SingleInstance<SoundManager>.Instance.playEffect(strData, arrayData[count-1], true);
		}

		// In both animations "actDone" triggers the effect and "actFinish" picks the next
		// animation. "action1" repeats while throws remain queued; otherwise the skeleton returns
		// to looping idle.
		switch ( currentStateName ) {
		case "soul_touch":
			if(eventString == "actDone") {
				MinimiTouchEvent();
			}
			else if(eventString == "actFinish") {
				if(_giantThrowInfoList.Count > 0) {
					targetSkeleton.state.SetAnimation(0, "action1", false);
				}
				else {
					targetSkeleton.state.SetAnimation(0, "idle", true);
				}
			}
			break;
		case "action1":
			if(eventString == "actDone") {
				ThrowDoneEvent();
			}
			else if(eventString == "actFinish") {
				if(_giantThrowInfoList.Count > 0) {
					targetSkeleton.state.SetAnimation(0, "action1", false);
				}
				else {
					targetSkeleton.state.SetAnimation(0, "idle", true);
				}
			}
			break;
		}
	}
	/// <summary>
	/// Spawns up to four power effects around the container, then grows it and spins it while
	/// shrinking. It finally flies each effect to the giant button.
	/// </summary>
	private IEnumerator MinimiTouchEventRator() {
		// 마지막 위치 보정
		powerAreaCached.cachedTransform.localScale	= new Vector3(1,1,1);
		
		const int count			= 4;
		for(int i=0; i<count; i++) {
			// If PrefabManager has no instance, that effect is skipped, so fewer than four may
			// exist.
			if(SingleInstance<PrefabManager>.IsInstanceNotNull()) {
				EffectObject effectObject		= SingleInstance<PrefabManager>.Instance.getAbleEffectObj(this);
				SkeletonAnimation effectSkeletonAni		= effectObject.effectSkeleton;
				effectObject.setThrowForEffect(null, BattleInfos.EnumAction.toTouch, null, 0, false);
				effectObject.cachedTransform.parent		= this.powerAreaCached.cachedTransform;
				this._listPowerThrow.Add(effectObject);

				effectSkeletonAni.state.SetAnimation(0, "action1_1", true);
				effectSkeletonAni.state.TimeScale		= 1.0f;

				effectSkeletonAni.IgnoreTimeScale		= false;
				effectSkeletonAni.cachedRenderer.sortingOrder	= SingleInstance<BattleDataManager>.Instance.OrderThrow;

				effectObject.effectSkeleton.cachedTransform.localScale	= new Vector3(3,3,1);

				// The four effects sit 140 units up, left, right and down from the container
				// centre.
				switch (i) {
				case 0:
					effectObject.cachedTransform.localPosition			= new Vector3(0,140,0);
					break;
				case 1:
					effectObject.cachedTransform.localPosition			= new Vector3(-140,0,0);
					break;
				case 2:
					effectObject.cachedTransform.localPosition			= new Vector3(140,0,0);
					break;
				case 3:
					effectObject.cachedTransform.localPosition			= new Vector3(0,-140,0);
					break;
				}
				effectObject.cachedTransform.localRotation			= Quaternion.Euler(0,0,0);

				StaticCoroutine.Instance.PingPong(effectObject.cachedGameObject);
			}
		}

		float timer				= 0.0f;
		float lerpTime			= 1.0f;
		float endScale			= 1.30f;
		// Phase one grows the container from 1 to 1.3 over 1 s with smoothstep.
		while(true) {
			timer		+= Time.deltaTime;
			
			bool isFinish = false;
			if(timer > lerpTime) {
				timer		= lerpTime;
				isFinish	= true;
			}
			float t		= timer / lerpTime;
			t = t * t * (3.0f - 2.0f * t);
			float toScale		= Mathf.Lerp(1.0f, endScale, t);
			
			this.powerAreaCached.cachedTransform.localScale	= new Vector3(toScale, toScale, 1);
			if(isFinish) {
				break;
			}
			yield return null;
		}
		timer				= 0;
		lerpTime			= 1.0f;
		// Phase two starts from the scale phase one ended at, 1.3. It spins 720° and shrinks to
		// 0.3 over 1 s.
		float startScale		= this.powerAreaCached.cachedTransform.localScale.x;
		
		float endRotate			= 720;
		endScale				= 0.30f;
		while(true) {
			timer		+= Time.deltaTime;
			
			bool isFinish = false;
			if(timer > lerpTime) {
				timer		= lerpTime;
				isFinish	= true;
			}
			float t		= timer / lerpTime;
			t = t * t * (3.0f - 2.0f * t);
			float toRotateValue		= Mathf.Lerp(0, endRotate, t);
			float toScale		= Mathf.Lerp(startScale, endScale, t);
			
			this.powerAreaCached.cachedTransform.localRotation	= Quaternion.Euler(0, 0, toRotateValue);
			this.powerAreaCached.cachedTransform.localScale	= new Vector3(toScale, toScale, 1);

			// 컨테이너의 스케일에 남은 이팩트 스케일을 더해라
			for(int i=0; i<this._listPowerThrow.Count; i++) {
				// Children grow as the container shrinks. At container scale 1.3 they are 2 +
				// (−0.3)×3 = 1.1, and at 0.3 they are 2 + 0.7×3 = 4.1.
				this._listPowerThrow[i].cachedTransform.localScale	= new Vector3(2 + (1-toScale)*3, 2 + (1-toScale)*3, 1);
			}

			if(isFinish) {
				// Exact end values are set so rounding in the last frame leaves no residue.
				this.powerAreaCached.cachedTransform.localRotation	= Quaternion.Euler(0, 0, endRotate);
				this.powerAreaCached.cachedTransform.localScale	= new Vector3(endScale, endScale, 1);
				break;
			}
			yield return null;
		}
		
		// Each effect is moved under the scene effect area so it stops inheriting the container's
		// spin and scale. Only the last one carries the finish callback, so the gauge is credited
		// once per touch. If no effect was spawned, no callback runs and _isMinimiSoulEventIng is
		// not reset here.
		for(int i=0; i<this._listPowerThrow.Count; i++) {
			this._listPowerThrow[i].cachedTransform.parent	= SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectObjectArea;
			ParticleControl tempParticleControl		= this._listPowerThrow[i].throwParticleControl(SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(this.IsAliance), BattleInfos.EnumAction.toTouch);
			if(i == this._listPowerThrow.Count-1) {
				StartCoroutine(this.MinimiPowerMoveRator(this._listPowerThrow[i], 0.3f, this.MinimiPowerFinishDelegate));
			}
			else {
				StartCoroutine(this.MinimiPowerMoveRator(this._listPowerThrow[i], 0.3f, null));
			}
		}
	}
	/// <summary>
	/// Moves one effect linearly from its start world position to the giant button over duration
	/// seconds of unscaled time, so it moves even while game time is frozen.
	/// </summary>
	private IEnumerator MinimiPowerMoveRator(EffectObject targetThrow, float duration, System.Action finishDelegate) {
		float timer				= 0.0f;
		float lerpTime			= duration;
		
		float currentLerpTime	= 0.0f;
		// 이동 위치 계산
		Vector3 startPos		= targetThrow.cachedTransform.position;
		Vector3 finishPos		= new Vector3();

		Transform uiCameraTransform			= this._uiCameraTransform;

		while(true) {
			// 타겟의 이동 위치 재계산
			finishPos			= Camera.main.WorldToScreenPoint(SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceGiantArea.GiantButton.cachedTransform.position);
			finishPos			= _uiCamera.ScreenToWorldPoint(finishPos);
			Vector3 mainCameraPos		= uiCameraTransform.position;
			Vector3 viewCameraPos		= this._followCamera.cachedTransform.position;
			finishPos.x			= finishPos.x + viewCameraPos.x;

			bool isFinish = false;
			currentLerpTime	+= Time.unscaledDeltaTime;
			if(currentLerpTime > lerpTime) {
				currentLerpTime	= lerpTime;
				isFinish	= true;
			}
			
			// With duration 0.3, after 0.15 s perc is 0.5 and the effect is halfway to the current
			// target.
			float perc 	= currentLerpTime / lerpTime;
			Vector3 toValue = Vector3.Lerp(startPos, finishPos, perc);
			
			targetThrow.cachedTransform.position	= toValue;
			if(isFinish) {
				targetThrow.cachedTransform.position	= finishPos;
				if(finishDelegate != null) {
					finishDelegate();
				}
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Hides the flown effects by zero scale and credits the giant's summon gauge. It then
	/// schedules cleanup and triggers the gauge's UI effect.
	/// </summary>
	private void MinimiPowerFinishDelegate() {
		for(int i=0; i<this._listPowerThrow.Count; i++) {
			this._listPowerThrow[i].cachedTransform.localScale	= new Vector3(0, 0, 0);
		}

		CreatureBasic humanCreature	= SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(this.IsAliance);
		// No credit is given when there is no giant, it is dead, or giant mode is already on.
		if(humanCreature != null && !humanCreature.IsDead && !humanCreature.isGiantModeOn) {
			humanCreature.summonGiantTimerInfo.giantSummonSoulCount	+= this.gagePower;
			// The count is capped at the total. With count 80, total 100 and gagePower 30, the
			// count becomes 100 and the amount 1.0.
			if(humanCreature.summonGiantTimerInfo.giantSummonSoulCount >= humanCreature.summonGiantTimerInfo.giantSummonSoulTotal) {
				humanCreature.summonGiantTimerInfo.giantSummonSoulCount		= humanCreature.summonGiantTimerInfo.giantSummonSoulTotal;
			}
			humanCreature.summonGiantTimerInfo.giantSummonSoulAmount	= ((float)humanCreature.summonGiantTimerInfo.giantSummonSoulCount) / ((float)humanCreature.summonGiantTimerInfo.giantSummonSoulTotal);
		}
		
		StartCoroutine("ClearThrowInfosRator");

		SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceGiantArea.SetGiantMinimiPowerEffect();
	}
	private IEnumerator ClearThrowInfosRator() {
		// WaitForSeconds counts scaled time; only after this wait can a new touch be accepted.
		yield return new WaitForSeconds(0.5f);
		ClearThrowInfos();
		_isMinimiSoulEventIng	= false;
	}
	private void ClearThrowInfos() {
		// 파워 쏟기 이펙트 제거
		StopCoroutine("MinimiTouchEventRator");
		for(int i=0; i<this._listPowerThrow.Count; i++) {
			this._listPowerThrow[i].finishThrow();
		}
		this._listPowerThrow.Clear();
	}

	private void MinimiTouchEvent() {
		// Sorted one step above the skeleton; toggling the object off and on restarts the burst.
		touchParticle.SetSortingOrder(targetSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		touchParticle.ignoreTimeScale		= false;
		touchParticle.cachedGameObject.SetActive(false);
		touchParticle.cachedGameObject.SetActive(true);

		StartCoroutine("MinimiTouchEventRator");
	}

	/// <summary>
	/// Drains the whole queue in one call. Entries whose target is null or dead are dropped, and
	/// each other entry launches an effect from the minimi's world pivot to its target.
	/// </summary>
	private void ThrowDoneEvent() {
		for(int i=0; i<_giantThrowInfoList.Count; i++) {
			GiantMinimiThrowInfos throwInfo = _giantThrowInfoList[i];
			if(throwInfo.targetCreature == null || throwInfo.targetCreature.IsDead) {
				_giantThrowInfoList.Remove(throwInfo);
				// Remove plus i-- keeps the index at 0, so the list is consumed front to back.
				// With three entries, i runs 0 → −1 → 0 three times.
				i--;
				if(_giantThrowInfoList.Count == 0) {
					break;
				}
				else {
					continue;
				}
			}
			bool isTouch	= false;
			if(throwInfo.targtPassive.PassiveEtcOption.OptionKind == 1) {
				isTouch	= true;
			}

			// An entry is removed even when no effect could be spawned for it.
			if(SingleInstance<PrefabManager>.IsInstanceNotNull()) {
				EffectObject effectObject		= SingleInstance<PrefabManager>.Instance.getAbleEffectObj(this);
				effectObject.setThrowForEffect(throwInfo.executeCreature, BattleInfos.EnumAction.toTouch, null, 0, true);

				SkeletonAnimation effectSkeletonAni		= effectObject.effectSkeleton;

				effectSkeletonAni.state.SetAnimation(0, "action1_1", true);
				effectSkeletonAni.state.TimeScale		= 1.0f;
				effectSkeletonAni.IgnoreTimeScale		= false;
				effectSkeletonAni.cachedRenderer.sortingOrder	= SingleInstance<BattleDataManager>.Instance.OrderThrow;

				Vector3 startPos		= getMinionWorldPovit();
				Vector3 endPos			= SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(throwInfo.targetCreature);

				effectObject.cachedTransform.localPosition	= startPos;
				effectObject.cachedTransform.localScale			= new Vector3(1,1,1);

				effectObject.cachedTransform.localRotation		= Quaternion.Euler(0,0,0);

				GiantMinimiDelegate finishCallback	= this.GiantMinimiFinishFunc;
				effectObject.giantMinimiThrowInfo					= throwInfo;
				// On arrival, the effect calls GiantMinimiFinishFunc with the throw info stored
				// just above.
				effectObject.setPoinyToMove(effectObject, throwInfo.targetCreature, startPos, new Vector3(0,0,0), ThrowObject.PointToPointType.MinionThrow, 100, 0.0f, 0.5f, true, true, finishCallback);
			}

			this._giantThrowInfoList.Remove(throwInfo);
			i--;
			if(_giantThrowInfoList.Count == 0) {
				break;
			}
		}
	}
	private void InitEtcEffectThrow() {
		const string prefabPath	= "Prefabs/PlayGame/EtcEffectObject";
		
		Transform etcAreaTransform				= SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("EtcEffectArea").transform;

		string effectKey						= (CommonNew.StrBuilder.AppendFormat("MinimiThrowEffect_{0}", _giantNo)).ToString();
	}

	/// <summary>
	/// Plays a one-shot "action1_2" hit effect at the target's pivot once a thrown effect lands;
	/// does nothing if the target is gone.
	/// </summary>
	public void GiantMinimiFinishFunc(GiantMinimiThrowInfos info) {
		if(info.targetCreature == null) {
			return ;
		}
		EffectObject effectObject	= SingleInstance<PrefabManager>.Instance.getAbleEffectObj(this);
		effectObject.setThrowForEffect(null, BattleInfos.EnumAction.toTouch, null, 0, false);

		effectObject.cachedGameObject.SetActive(true);
		effectObject.IsActving		= true;
		effectObject.effectSkeleton.state.SetAnimation(0, "action1_2", false);
		effectObject.cachedTransform.localPosition		= SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(info.targetCreature);
	}

	/// <summary>
	/// Queues a throw only while the passive is on. In Status1 the throw waits for "action1". It
	/// kicks "action1" only from idle or no animation; otherwise the current animation's
	/// "actFinish" continues the chain. In Status2 and Status3 the queue is thrown immediately
	/// without the animation.
	/// </summary>
	public void SetMininiOptionExecute(CreatureBasic targetCreature, CreatureBasic executeCreature, CreaturePassive targtPassive) {
		if(!this.IsGiantPassiveOn) {
			return;
		}
		GiantMinimiThrowInfos throwInfo		= new GiantMinimiThrowInfos();
		throwInfo.targetCreature			= targetCreature;
		throwInfo.executeCreature			= executeCreature;
		throwInfo.targtPassive				= targtPassive;
		this._giantThrowInfoList.Add(throwInfo);
		
		if(this.MinimiStatuInfo == MinimiStatus.Status1) {
			string currentState		= targetSkeleton.AnimationName;
			if(string.IsNullOrEmpty(currentState) || currentState.Contains("idle")) {
				targetSkeleton.state.SetAnimation(0, "action1", false);
			}
		}
		else {
			this.ThrowDoneEvent();
		}
	}

	/// <summary>
	/// Minimi position plus the skeleton's bob offset (x mirrored for alliance) plus the bone
	/// pivot. With position (100,0), offset (0,90) and pivot (−10,40), the result is (90,130).
	/// </summary>
	private Vector3 getMinionWorldPovit() {
		Vector3 originPivotPoint	= targetSkeleton.cachedTransform.localPosition;
		if(this.IsAliance) {
			originPivotPoint.x	*= -1;
		}
		Vector3 pivotPoint			= this.cachedTransform.localPosition + originPivotPoint + this._pivotPoint;
		return pivotPoint;
	}
	/// <summary>
	/// Same sum without the minimi's own position, so it is relative to the minimi.
	/// </summary>
	private Vector3 getMinionPovit() {
		Vector3 originPivotPoint	= targetSkeleton.cachedTransform.localPosition;
		if(this.IsAliance) {
			originPivotPoint.x	*= -1;
		}
		Vector3 pivotPoint			= (originPivotPoint) + this._pivotPoint;
		return pivotPoint;
	}

	/// <summary>
	/// Status2 raises the particle alpha to 0.1 and Status3 to 0.4. Turning off sets 0. Turning on
	/// with Status1 changes nothing.
	/// </summary>
	private void StartMinimiPowerChange(bool isOn, MinimiStatus status = MinimiStatus.Status1) {
		if(isOn) {
			if(status == MinimiStatus.Status2) {
				SetPowerParticleAlpha(0.1f, 2.0f);
			}
			else if(status == MinimiStatus.Status3) {
				SetPowerParticleAlpha(0.4f, 0.1f);
			}
		}
		else {
			SetPowerParticleAlpha(0.0f, 0.3f);
		}
	}

	/// <summary>
	/// Activates both particles and sets their start colour alpha at once. Start colour only
	/// affects newly emitted particles, so older particles keep their alpha until they die.
	/// </summary>
	private void SetPowerParticleAlpha(float toValue, float duration) {
		powerParticleFront.cachedGameObject.SetActive(true);
		powerParticleBack.cachedGameObject.SetActive(true);
		ParticleSystem system	= powerParticleFront.pSystem;
		ParticleSystem system2	= powerParticleBack.pSystem;

		Color frontValue		= Color.blue;
		Color backValue		= Color.yellow;
		frontValue.a = toValue;
		backValue.a = toValue;

		system.startColor			= frontValue;
		system2.startColor			= backValue;
	}

	/// <summary>
	/// Lerps a particle system's start-colour alpha to toAlpha over duration seconds of unscaled
	/// time, keeping the RGB values.
	/// </summary>
	private IEnumerator PowerParticleAlpha(ParticleSystem targetSystem, float toAlpha, float duration) {
		float lerpTime				= duration;
		float currentLerpTime		= 0;
		Color startColor			= targetSystem.startColor;
		while(true) {
			bool isFinish			= false;
			currentLerpTime			+= Time.unscaledDeltaTime;
			if(currentLerpTime > lerpTime) {
				currentLerpTime		= lerpTime;
				isFinish			= true;
			}
			
			float perc 				= currentLerpTime / lerpTime;
			
			float toValue			= Mathf.Lerp(startColor.a, toAlpha, perc);
			Color toColor			= startColor;
			toColor.a				= toValue;
			targetSystem.startColor	= toColor;

			if(isFinish) {
				Color endColor			= startColor;
				endColor.a				= toValue;	
				targetSystem.startColor	= endColor;
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Returns whether the touch was accepted; ClickGiantMinimi makes the same attempt without a
	/// result.
	/// </summary>
	public bool ClickGiantMinimiValue() {
		return this.ClickMinimiInfo();
	}
	public void ClickGiantMinimi() {
		this.ClickMinimiInfo();
	}

	private bool ClickMinimiInfo() {
		bool result		= false;
		if(this._isTouchAbleStatus) {
			// A touch counts only in Status3, with no soul event running, during battle, and not
			// while a skill-ready stop is active.
			if(_isMinimiSoulEventIng || !IsAbleGiantMinimiStatus()) {
				return result;
			}
		}
		else {
			return result;
		}
		result			= true;

		_isMinimiSoulEventIng	= true;
		// 터치 시 다시 한싸이클 준비
		ClearMinimiStatus();

		// 터치 가이드 이펙트 비활성화
		SetTouchGuideEffect(this._isTouchAbleStatus);
		// 미니미 터치 이벤트
		SetClickMinimiClickOn();

		return result;
	}

	private void SetClickMinimiClickOn() {
		targetSkeleton.state.SetAnimation(0, "soul_touch", false);
	}

	/// <summary>
	/// Turns off the UI and local touch guides, marks the minimi untouchable, and fades the power
	/// particles to alpha 0.
	/// </summary>
	private void ClearMinimiStatus() {
		SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceGiantArea.SetTouchGuideEffect(false);
		_isTouchAbleStatus	= false;
		
		MinimiStatuInfo	= MinimiStatus.Status1;
		StartMinimiPowerChange(false, MinimiStatus.Status1);
		SetTouchGuideEffect(false);
	}

	public void StartMinimiStatusEvent() {
		// At scenario 0, step 1 only the visuals are reset and no status cycle starts. Otherwise
		// the cycle restarts from Status1 in test-data mode, or when giant summon is allowed and
		// the scenario is past 0. In any other case nothing happens.
		if(MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0 && MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep == 1) {
			InitStartMinimiInfo();
		}
		else if(SingleInstance<BattleDataManager>.Instance.isTestDataStatus || (SingleInstance<GameManager>.Instance.IsAbleGiantSummon(SingleInstance<BattleStageManager>.Instance.stageMode, SingleInstance<BattleStageManager>.Instance.BattleWaveNo) && MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo > 0)) {
			StopCoroutine("StartMinimiStatusRator");
			StartCoroutine("StartMinimiStatusRator", MinimiStatus.Status1);
		}
	}
	public void ClearMinimiStatusEvent() {
		// Stopping by name ends whichever phase of the chained status coroutine is active.
		StopCoroutine("StartMinimiStatusRator");
		ClearMinimiStatus();
	}

	/// <summary>
	/// Restores normal time scale and idle at scale 1. It fades the white flash from its current
	/// value to 0 over 2 s, and frees touches.
	/// </summary>
	private void InitStartMinimiInfo() {
		targetSkeleton.IgnoreTimeScale					= false;
		targetSkeleton.customTimeScale					= 1.0f;
		targetSkeleton.state.SetAnimation(0, "idle", true);
		targetSkeleton.cachedTransform.localScale		= new Vector3(1,1,1);
		StartCoroutine(this.MinimiWhileEffectRator(this.targetSkeleton.WhiteValue, 0.0f, 2.0f, null));
		this._isMinimiSoulEventIng		= false;
	}

	/// <summary>
	/// While true, Status1 holds before its timer starts, and SetTouchGuideEffect ignores calls.
	/// </summary>
	public bool isGiantStatusStop	= false;
	/// <summary>
	/// Each phase ends by starting this coroutine again, by name, with the next status. That is why
	/// a single StopCoroutine by name halts the whole cycle.
	/// </summary>
	private IEnumerator StartMinimiStatusRator(MinimiStatus Status) {
		if(Status == MinimiStatus.Status1) {
			InitStartMinimiInfo();
		}
		this.MinimiStatuInfo			= Status;
		if(Status == MinimiStatus.Status1) {
			this.SetFollowRecover();
			// Status1 waits here as long as isGiantStatusStop is set; SetGiantToMinimiEffect
			// clears it.
			while(true) {
				if(!this.isGiantStatusStop) {
					break;
				}
				yield return null;
			}

			float timer					= 0.0f;
			
			while(true) {
				// The timer only advances during battle, so pauses outside battle extend the
				// phase.
				if(SingleInstance<BattleDataManager>.Instance.isBattleStatus) {
					timer					+= Time.deltaTime;
				}
				if(timer >= PowerDuration1) {
					break;
				}
				yield return null;
			}

			StartCoroutine("StartMinimiStatusRator", MinimiStatus.Status2);
		}
		else if(Status == MinimiStatus.Status2) {
			StartMinimiPowerChange(true, Status);
			SetSkeletonMinimiStatus(Status);

			float addDelayTimer			= 0.0f;
			float currentLerpTime		= 0.0f;
			float lerpTime				= this.PowerDuration2;
			// Following stops so the fly-out to the stage position is not overridden by
			// TrackPlayer.
			this.SetFollowClear();

			Vector3 startPos			= cachedTransform.localPosition;
			Vector3 endPos				= SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
			
			// The target is the wave's base stage position with y fixed at −60.
			endPos.y					= -60;
			while(true) {
				if(SingleInstance<BattleDataManager>.Instance.isBattleStatus) {
					bool isFinish		= false;
					
					currentLerpTime		+= Time.deltaTime;

					if(currentLerpTime > lerpTime) {
						currentLerpTime	= lerpTime;
						isFinish		= true;
					}
					float perc 			= currentLerpTime / lerpTime;
					// Smootherstep 6t⁵−15t⁴+10t³: t = 0.25 becomes about 0.1035 and t = 0.5 stays
					// 0.5.
					perc 				= perc * perc * perc * (perc * (6.0f * perc - 15.0f) + 10.0f);
					cachedTransform.localPosition	= Vector3.Lerp(startPos, endPos, perc);
					
					if(isFinish) {
						cachedTransform.localPosition	= endPos;
						break;
					} 
				}
				else if(this._isTraceMove) {
					// If battle stops and tracing has resumed, the flight is abandoned. The
					// remaining time is still waited: with lerpTime 2 and 0.5 s done, Status3
					// starts 1.5 s later.
					addDelayTimer		= lerpTime - currentLerpTime;
					break;
				}
				yield return null;
			}
			yield return new WaitForSeconds(addDelayTimer);

			StartCoroutine("StartMinimiStatusRator", MinimiStatus.Status3);
		}
		else if(Status == MinimiStatus.Status3) {
			// Status3
			StartMinimiPowerChange(true, Status);
			SetTouchGuideEffect(true);
			SetSkeletonMinimiStatus(Status);

			this._isTouchAbleStatus			= true;
			// The UI guide is shown only while the giant's summon gauge is below its total.
			if(!IsGiantSummonGageMax()) {
				SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceGiantArea.SetTouchGuideEffect(true);
			}
			
			float timer					= 0.0f;
			
			while(true) {
				if(SingleInstance<BattleDataManager>.Instance.isBattleStatus) {
					timer					+= Time.deltaTime;
				}
				// If the minimi is not touched within PowerDuration3 battle seconds, the status is
				// cleared and the cycle starts over.
				if(timer >= PowerDuration3) {
					break;
				}
				yield return null;
			}

			ClearMinimiStatus();
			// status 3에서 정해진 시간동안 터치를 안하면 초기화 과정으로 다시 되돌림
			StartMinimiStatusEvent();
		}
	}

	/// <summary>
	/// Status1 changes nothing. Status2 loops "soul_ready". Status3 doubles the skeleton speed,
	/// which InitStartMinimiInfo resets to 1.
	/// </summary>
	private void SetSkeletonMinimiStatus(MinimiStatus toStatus) {
		switch(toStatus) {
		case MinimiStatus.Status1:
			{
				break;
			}
		case MinimiStatus.Status2:
			{
				targetSkeleton.state.SetAnimation(0, "soul_ready", true);
				break;
			}
		case MinimiStatus.Status3:
			{
				targetSkeleton.customTimeScale					= 2.0f;
				break;
			}
		}
	}

	private int etcEffectIndex			= 0;
	/// <summary>
	/// Both pulse coroutines are stopped first in either case, so turning off freezes them. Turning
	/// on restarts them and raises the panel to the throw-particle sorting order.
	/// </summary>
	public void SetTouchGuideEffect(bool isOn) {
		if(this.isGiantStatusStop) {
			return ;
		}

		StopCoroutine("TouchEffectRator1");
		StopCoroutine("TouchEffectRator2");
		if(isOn) {
			this.minimiPanel.sortingOrder	= SingleInstance<BattleDataManager>.Instance.OrderThrowParticle;

			this.touchGuideSprite1.alpha	= 1;
			this.touchGuideSprite2.alpha	= 1;
			StartCoroutine("TouchEffectRator1");
			StartCoroutine("TouchEffectRator2");
		}
		else {
			this.touchGuideSprite1.alpha	= 0;
			this.touchGuideSprite2.alpha	= 0;
		}
	}
	////////////////////////////////////////////////////////////////////////
	// 터치 가이드 이펙트 - 터치 가능 상태
	////////////////////////////////////////////////////////////////////////
	private IEnumerator TouchEffectRator1() {
		Vector3 startScale		= new Vector3(0,0,0);
		float startAlpha		= 1;
		Vector3 endScale		= new Vector3(1.5f,1.5f,1.5f);
		float endAlpha			= 0;
		float lerpTime			= 0.8f;
		float lerpTimeAlpha		= lerpTime * 0.5f;
		float timer				= 0;
		float timerAlpha		= 0;
		Transform targetTransform	= touchGuideSprite1.cachedTransform;

		bool isFinish		= false;
		bool isFinishAlpha	= false;
		while(true) {

			timer				= 0;
			timerAlpha			= 0;
			touchGuideSprite1.alpha	= 1;
			isFinishAlpha		= false;
			isFinish			= false;
			while(true) {
				timer			+= Time.deltaTime;
				if(timer > lerpTime) {
					timer		= lerpTime;
					isFinish	= true;
				}
				
				float t		= timer / lerpTime;
				
				targetTransform.localScale	= Vector3.Lerp(startScale, endScale, t);
				
				// The fade starts once the grow timer reaches half its time; timerAlpha then
				// counts its own 0.4 s.
				if(!isFinishAlpha && timer >= lerpTimeAlpha) {
					timerAlpha			+= Time.deltaTime;
					if(timerAlpha > lerpTimeAlpha) {
						timerAlpha		= lerpTimeAlpha;
						isFinishAlpha	= true;
					}
					
					float t2			= timerAlpha / lerpTimeAlpha;
					
					touchGuideSprite1.alpha	= Mathf.Lerp(startAlpha, endAlpha, t2);
					if(isFinishAlpha) {
						touchGuideSprite1.alpha	= endAlpha;
					}
				}
				
				if(isFinish) {
					targetTransform.localScale	= endScale;
					break;
				}
				yield return null;
			}

			yield return null;
		}
	}
	////////////////////////////////////////////////////////////////////////
	// 터치 가이드 이펙트 - 터치 가능 상태
	////////////////////////////////////////////////////////////////////////
	private IEnumerator TouchEffectRator2() {
		Vector3 startScale		= new Vector3(-0.8f,0.8f,0);
		Vector3 endScale		= new Vector3(-1.3f,1.3f,2f);
		float timer				= 0;
		float lerpTime			= 0.3f;
		Transform targetTransform	= touchGuideSprite2.cachedTransform;

		bool isFinish		= false;
		while(true) {

			timer				= 0;
			isFinish			= false;
			while(true) {
				timer			+= Time.deltaTime;
				if(timer > lerpTime) {
					timer		= lerpTime;
					isFinish	= true;
				}

				float t		= timer / lerpTime;

				targetTransform.localScale	= Vector3.Lerp(startScale, endScale, t);
				if(isFinish) {
					targetTransform.localScale	= endScale;
					break;
				}
				yield return null;
			}
			
			timer				= 0;
			isFinish			= false;
			while(true) {
				timer			+= Time.deltaTime;
				if(timer > lerpTime) {
					timer		= lerpTime;
					isFinish	= true;
				}

				float t			= timer / lerpTime;

				targetTransform.localScale	= Vector3.Lerp(endScale,startScale, t);
				if(isFinish) {
					targetTransform.localScale	= startScale;
					break;
				}
				yield return null;
			}

			yield return null;
		}
	}
	////////////////////////////////////////////////////////////////////////
	// 미니미 status 상태인지를 검증
	////////////////////////////////////////////////////////////////////////
	private bool IsAbleGiantMinimiStatus() {
		if(!SingleInstance<BattleDataManager>.Instance.isBattleStatus
		 	|| SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows the minimi after the giant ends. The burst plays and the skeleton is stretched to
	/// (0,10) and eased back to 1 in 0.3 s. The passive is turned on and the status cycle starts.
	/// </summary>
	public void SetGiantToMinimiEffect() {
		touchParticle.SetSortingOrder(targetSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		touchParticle.ignoreTimeScale		= false;
		touchParticle.cachedGameObject.SetActive(false);
		touchParticle.cachedGameObject.SetActive(true);
		
		targetSkeleton.cachedTransform.localScale	= new Vector3(0.0f,10.0f,1);
		minimiAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, targetSkeleton, new Vector3(1.0f,1.0f,1), 0.0f, 0.3f, null, true);
		
		IsGiantPassiveOn						= true;

		// This must be cleared before StartMinimiStatusEvent, or Status1 would wait indefinitely.
		isGiantStatusStop						= false;

		// 라이프 타임 계산 & 라이프 타임 종료 전 이팩트 On & Off
		// 라이프타임 만료시 초기화
		StartMinimiStatusEvent();
	}
	////////////////////////////////////////////////////////////////////////
	// 미니미 => 거인 전환 연출
	////////////////////////////////////////////////////////////////////////
	public void SetMinimiToGiantEffect(System.Action finishCallback) {
		ClearThrowInfos();
		ClearMinimiStatusEvent();

		SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng	= true;
		SingleInstance<BattleDataManager>.Instance.AllGameTimeScale	= 0.0f;

		touchParticle.SetSortingOrder(targetSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		touchParticle.ignoreTimeScale			= true;
		touchParticle.cachedGameObject.SetActive(false);
		touchParticle.cachedGameObject.SetActive(true);

		targetSkeleton.state.SetAnimation(0, "summon", false);
		targetSkeleton.customTimeScale			= 0.2f;
		targetSkeleton.IgnoreTimeScale			= true;
		SetMinimiWhiteEffect(0, 0.5f, finishCallback);

		// Fades the power particles out for the summon.
		SetPowerParticleAlpha(0, 0.2f);
		// The camera is forced 100 units above the minimi's world pivot.
		_followCamera.SetCameraForcePosition(this.getMinionWorldPovit() + new Vector3(0, 100, 0));
		_followCamera.setZoom(FollowCamera.ZoomStatus.FullMinimiZoom, true, true, 0, FollowCamera.ZoomStatus.Default);
	}

	/// <summary>
	/// Runs a 0.6 s white flash from startValue to endValue, then MinimiScaleEffect.
	/// </summary>
	private void SetMinimiWhiteEffect(float startValue, float endValue, System.Action finishCallback) {
		StartCoroutine(this.MinimiWhileEffectRator(startValue, endValue, 0.6f, this.MinimiScaleEffect));
	}

	/// <summary>
	/// Restarts the burst and squashes the skeleton to (0,10) over 0.2 s; MinimiScaleFinish
	/// follows.
	/// </summary>
	private void MinimiScaleEffect() {
		touchParticle.SetSortingOrder(targetSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		touchParticle.ignoreTimeScale			= true;
		touchParticle.cachedGameObject.SetActive(false);
		touchParticle.cachedGameObject.SetActive(true);

		minimiAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.linear, targetSkeleton, new Vector3(0.0f, 10.0f, 1.0f), 0, 0.2f, MinimiScaleFinish, true);
	}
	
	private void MinimiScaleFinish(GameObject targetObj) {
		StartCoroutine(DelayForSummonGiant());
	}

	/// <summary>
	/// Waits one frame, hides the burst, then starts the giant's entry effect.
	/// </summary>
	private IEnumerator DelayForSummonGiant() {
		yield return null;

		touchParticle.cachedGameObject.SetActive(false);
		SingleInstance<BattleDataManager>.Instance.getSceneControl().StartPlayerGiantEffect();
	}
	
	/// <summary>
	/// Uses unscaled time so it runs while game time is frozen. With duration 0.6, 0 to 0.5,
	/// WhiteValue is 0.25 after 0.3 s; the callback runs once at the end.
	/// </summary>
	private IEnumerator MinimiWhileEffectRator(float startValue, float endValue, float duration, System.Action finishCallback) {
		targetSkeleton.WhiteValue				= startValue;
		float timer								= 0.0f;
		float lerpTime							= duration;
		while(true) {
			timer				+= Time.unscaledDeltaTime;
			bool isFinish = false;
			if(timer > lerpTime) {
				timer		= lerpTime;
				isFinish	= true;
			}
			float t		= timer / lerpTime;
			
			targetSkeleton.WhiteValue	= Mathf.Lerp(startValue, endValue, t);
			
			if(isFinish) {
				targetSkeleton.WhiteValue	= endValue;
				if(finishCallback != null) {
					finishCallback();
				}
				break;
			}
			else {
				yield return null;
			}
		}
	}
	/// <summary>
	/// Needs a giant set through SetFollowTargetCreature; restarting by name keeps one passive
	/// loop.
	/// </summary>
	public void StartMinimiPassive() {
		if(_targetGiant != null) {
			StopCoroutine("MinimiPassiveRator");
			StartCoroutine("MinimiPassiveRator");
		}
	}
	////////////////////////////////////////////////////////////////////////
	// 미니미 타격. SetMininiOptionExecute
	////////////////////////////////////////////////////////////////////////
	private IEnumerator MinimiPassiveRator() {
		// Works on a clone of the giant's passive. An OptionKind of 3 ends the loop without any
		// hits.
		CreaturePassive giantPassive	= this._targetGiant.ability.getCreaturePassive(true);
		if(giantPassive != null) {
			giantPassive				= (giantPassive.Clone() as CreaturePassive);

			float passiveCooldown		= giantPassive.PassiveCoolDown;
			int passiveCount			= giantPassive.PassiveTargetCount;
			while(true) {
				if(giantPassive.PassiveEtcOption.OptionKind == 3) {
					break;
				}
				float timer				= 0.0f;
				while(true) {
					// Cooldown time counts only during battle.
					if(SingleInstance<BattleDataManager>.Instance.isBattleStatus) {
						timer				+= Time.deltaTime;
						if(timer >= passiveCooldown) {
							break;
						}
					}
					yield return null;
				}
				// random (team, team count, priority, if not empty)
				List<DistanceCreature> targetList	= null;

				bool isSearchAliance		= false;
				// 아군이면
				if(giantPassive.PassiveEtcOption.OptionKind == 1) {
					isSearchAliance			= true;	
				}

				// A count of 0 takes the team list, while a non-zero count takes a random list of
				// that many.
				if(passiveCount == 0) {
					targetList				= this._targetGiant.actionDector.getTeamList(isSearchAliance, passiveCount, false, true);
				}
				else {
					targetList				= this._targetGiant.actionDector.getRandTeamList(isSearchAliance, passiveCount, false, true);
				}
					
				if(targetList.Count > 0) {
					for(int i=0; i<targetList.Count; i++) {
						EtcOption tempEtcOption		= SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(this._targetGiant, BattleInfos.EnumAction.MinimiPassive, 0);
						// A target gets the buff and a queued throw only when the level lookup
						// returns an option.
						if(tempEtcOption != null) {
							tempEtcOption.OptionAction		= BattleInfos.EnumAction.MinimiPassive;
							bool result						= SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(tempEtcOption, targetList[i].targetCreature, this._targetGiant);
							this.SetMininiOptionExecute(targetList[i].targetCreature, this._targetGiant, giantPassive);
						}
					}
				}
				yield return null;
			}
		}
	}
	////////////////////////////////////////////////////////////////////////
	// 미니미 Gage 최대치에 도달하였는지
	////////////////////////////////////////////////////////////////////////
	private bool IsGiantSummonGageMax() {
		bool result			= false;
		if(this._targetGiant.summonGiantTimerInfo.giantSummonSoulCount >= this._targetGiant.summonGiantTimerInfo.giantSummonSoulTotal) {
			result					= true;
		}
		return result;
	}

	/// <summary>
	/// Runs only once until the flag is reset. Guides are hidden before the flag is set, because
	/// SetTouchGuideEffect ignores calls once it is set. The cycle restart then waits in Status1.
	/// </summary>
	public void SetClearGiantStatus() {
		if(isGiantStatusStop) {
			return;
		}
		SetTouchGuideEffect(false);
		isGiantStatusStop	= true;
		this.ClearMinimiStatusEvent();
		this.StartMinimiStatusEvent();
	}

	/// <summary>
	/// Stops every coroutine, drops the creature and camera references, and empties the throw
	/// queue.
	/// </summary>
	public void DestroyInit() {
		StopAllCoroutines();
		this._targetGiant	= null;
		this._followTarget	= null;
		this._giantThrowInfoList.Clear();
		this._followCamera	= null;
	}

	/// <summary>
	/// Status1 is the enum's default value, so MinimiStatuInfo holds it before any cycle runs.
	/// </summary>
	public enum MinimiStatus {
		Status1,			// 나갔다가 들어오는 중
		Status2,			// 도는 중
		Status3				// 터치 가능 상태
	};
}
