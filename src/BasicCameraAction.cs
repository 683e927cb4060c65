/*
 * Plays queued camera effects for one creature's motion through four queues: camera moves,
 * orthographic zoom, view shake, and a skeleton animation rate. StartCameraAction starts a
 * coroutine for each non-empty queue. Each coroutine waits out its entry's delay, animates,
 * removes the head entry and calls its Next...TrigerFunc, which starts the next entry or, once
 * that queue is empty, checks whether all four queues are empty and then runs FinishAllCamera.
 * cameraTransform must be set before a move entry runs, and the lists exist only after Start has
 * run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BasicCameraAction : MonoBehaviour {
	protected float basicCameraSize;
	public FollowCamera followCamera;
	public Transform PlayGameObjTransform;
	public Transform StageObjTransform;
	
	protected Transform cameraTransform;
	
	protected bool isFinishFuncCall;

	protected CreatureBasic targetCreature;
	protected float faceValue;

	protected List<TimeScaleData> TimeScaleList;
	protected List<CameraMoveData> CameraMoveList;
	protected List<CameraZoomData> CameraZoomList;
	protected List<ViewShakeData> ViewShakeList;

	/// <summary>
	/// Handles to the running coroutines, kept so CheckAllActionFinishForce can stop them.
	/// </summary>
	IEnumerator moveRator;
	IEnumerator zoomRator;
	IEnumerator viewRator;
	IEnumerator timeRator;

	/// <summary>
	/// When true, delays and tweens keep advancing while the battle is paused.
	/// </summary>
	protected bool IsIgnoreGamePauseStatus;

	/// <summary>
	/// Skeletons whose timeScaleRate follows TimeScaleRate. The list is emptied, with each rate
	/// reset to 1, when an action starts and when the time-scale queue drains, so skeletons must be
	/// added again for each action.
	/// </summary>
	public List<SkeletonAnimation> TimeScaleRateSkeletons;
	float TimeScaleRate;

	int debugCameraMoveCount;
	int debugCameraZoomCount;
	int debugTimeScaleDataCount;
	int debugViewShakeDataCount;

	public SceneControl sceneControl
	{
		get { return BattleDataManager.Instance.getSceneControl(); }
	}


	void Start () {
        basicCameraSize = 1.3f;
		
		CameraMoveList = new List<CameraMoveData>();
		CameraZoomList = new List<CameraZoomData>();
		ViewShakeList = new List<ViewShakeData>();
		TimeScaleList = new List<TimeScaleData>();
		TimeScaleRateSkeletons = new List<SkeletonAnimation>();
		TimeScaleRate = 1.0f;

		IsIgnoreGamePauseStatus = false;
	}


	public virtual void SetBasicStartMotionCamera(CreatureBasic target, bool isFinishCall = true)
	{
		// DEBUG
		debugCameraMoveCount	= 0;
		debugCameraZoomCount	= 0;
		debugTimeScaleDataCount	= 0;
		debugViewShakeDataCount	= 0;

		// Resets any skeleton rate left over from a previous action before the new one begins.
		ClearSkeletonRate();

		isFinishFuncCall = isFinishCall;

		targetCreature = target;

		// +1 when the target is on the original alliance, otherwise -1.
		faceValue = 1;
		if(!targetCreature.isOriginAliance())	faceValue *= -1;
	}

	protected virtual void FinishAllCamera()
	{
	}

	protected virtual bool CheckAllActionFinish()
	{
		bool isFinish = false;
		// Each queue calls this when it drains, so only the last queue to empty sees all four
		// lists empty and triggers the finish hooks.
		if(CameraMoveList.Count == 0 &&
			CameraZoomList.Count == 0 &&
			ViewShakeList.Count == 0 &&
			TimeScaleList.Count == 0){
			isFinish = true;
		}

		if(isFinish){
			ClearSkeletonRate();
			FinishAllCamera();
		}
		return isFinish;
	}

	public void CheckAllActionFinishForce()
	{
		// Stops every coroutine still running and empties all queues, so the following
		// CheckAllActionFinish always succeeds and the finish hooks run at once.
		if(moveRator != null){
			StopCoroutine(moveRator);
		}

		if(viewRator != null){
			StopCoroutine(viewRator);
		}

		if(zoomRator != null){
			StopCoroutine(zoomRator);
		}
		
		if(timeRator != null){
			StopCoroutine(timeRator);
		}

		CameraMoveList.Clear();
		CameraZoomList.Clear();
		ViewShakeList.Clear();
		TimeScaleList.Clear();

		CheckAllActionFinish();
	}


	protected void StartCameraAction()
	{
		// If all four lists are empty, nothing starts and FinishAllCamera is not called from here.
		if(CameraMoveList.Count > 0)	NextMoveTrigerFunc();
		if(CameraZoomList.Count > 0)	NextZoomTrigerFunc();
		if(ViewShakeList.Count > 0)	NextViewShakeTrigerFunc();
		if(TimeScaleList.Count > 0)	NextTimeScaleTrigerFunc();
	}
	
	void DebugFunc(int kind)
	{
	}


	// 카메라 이동
	void NextMoveTrigerFunc()
	{
		if(CameraMoveList.Count > 0){
			DebugFunc(1);
			
			// The head entry stays in the list while it plays. The coroutine removes it when it
			// finishes, so Count > 0 also means an entry is in progress.
			moveRator = MoveActionRator(cameraTransform, CameraMoveList[0]);
			StartCoroutine(moveRator);
		}
		else{
			CheckAllActionFinish();
		}
	}
	// 카메라 확대
	void NextZoomTrigerFunc()
	{
		if(CameraZoomList.Count > 0){
			DebugFunc(2);
			
			zoomRator = ZoomActionRator(followCamera.thisCamera, CameraZoomList[0]);
			StartCoroutine(zoomRator);
		}
		else{
			CheckAllActionFinish();
		}
	}
	void NextTimeScaleTrigerFunc()
	{
		if(TimeScaleList.Count > 0){
			DebugFunc(3);
			
			timeRator = TimeScaleRator(TimeScaleList[0]);
			StartCoroutine(timeRator);
		}
		else{
			// Skeleton rates go back to 1 as soon as the time-scale queue runs out, even if other
			// queues are still playing.
			ClearSkeletonRate();
			
			CheckAllActionFinish();
		}
	}
	// 뷰 흔들림
	void NextViewShakeTrigerFunc()
	{
		if(ViewShakeList.Count > 0){
			DebugFunc(4);
			
			viewRator = ViewShakeRator(ViewShakeList[0]);
			StartCoroutine(viewRator);
		}
		else{
			CheckAllActionFinish();
		}
	}

	void DeltaTimeControlInfo(ref float delayTime)
	{
		// Adds game-speed-scaled real time. At 60 fps with a battle speed of 2, that adds about
		// 0.033 per frame. While paused it adds nothing, unless pause is ignored.
		if(IsIgnoreGamePauseStatus ||
		   !BattleStageManager.Instance.isPlayGamePause)
			delayTime += Time.unscaledDeltaTime * GameManager.Instance.BattleSpeedValue();
	}

	IEnumerator MoveActionRator(Transform targetTransform, CameraMoveData moveData)
	{
		float delayTime = 0;
		// 시작 딜레이시간
		while(true){
			DeltaTimeControlInfo(ref delayTime);

			if(moveData.delay <= delayTime ) break;
			yield return null;
		}

		float lerpTime		= moveData.duration;
		float currentLerpTime	= 0f;
		
		Vector3 startPos	= targetTransform.localPosition;
		Vector3 toPos		= moveData.movePos;
		// For moveBy, the target is relative to the camera position at the moment the delay ends,
		// not when the entry was queued.
		if(moveData.moveType == CameraMoveType.moveBy)	toPos += cameraTransform.localPosition;
		if (CreatureBasic.Is3DConverting == true) {
			// In 3D mode the target y becomes 0.27 times the computed y plus the current camera y.
			// With a moveTo y of 100 and a camera y of 10, the target y is 37.
			toPos.y = toPos.y * 0.27f + cameraTransform.localPosition.y;
		}
		Vector3 finishPos	= toPos;
		
		while(true){
			bool isFinish = false;
			
			DeltaTimeControlInfo(ref currentLerpTime);
			// Clamping makes the final t exactly 1, so the last frame lands on the target.
			if(currentLerpTime > lerpTime){
				currentLerpTime	= lerpTime;
				isFinish = true;
			}
			
			float t = currentLerpTime / lerpTime;
			switch(moveData.easeType){
				// easeIn and easeOut are quarter-wave curves, and easeInOut is smoothstep. Any
				// other type stays linear. At t = 0.5 they give about 0.293, 0.707 and 0.5.
				case CameraEaseType.easeIn:		t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);	break;
				case CameraEaseType.easeOut:	t = Mathf.Sin(t * Mathf.PI * 0.5f);			break;
				case CameraEaseType.easeInOut:	t = t * t * (3f - 2f * t);					break;
			}
			
			targetTransform.localPosition = Vector3.Lerp(startPos, finishPos, t);
			if (CreatureBasic.Is3DConverting == true) {
				// Keeps the follow camera's y in step with the tweened position in 3D mode.
				followCamera.fYCam = targetTransform.localPosition.y;
			}

			if(isFinish){
				if(CameraMoveList.Count > 0) CameraMoveList.RemoveAt(0);

				// Snaps to the exact target before the next move starts from here.
				targetTransform.localPosition = finishPos;
				
				NextMoveTrigerFunc();
				break;
			}
			yield return null;
		}
	}
	
	IEnumerator ZoomActionRator(Camera targetCamera, CameraZoomData zoomData)
	{
		float delayTime = 0;
		// 시작 딜레이시간
		while(true){
			DeltaTimeControlInfo(ref delayTime);
			
			if(zoomData.delay <= delayTime ) break;
			yield return null;
		}

		float lerpTime		= zoomData.duration;
		float currentLerpTime	= 0f;
		
		float startValue	= targetCamera.orthographicSize;
		Vector3 startPos	= followCamera.cachedTransform.localPosition;
		
		Vector3 toPos		= ConvertZoomDataToPos(zoomData.zoomValue);
		Vector3 finishPos	= toPos;	// 최종은 pos
		float finishVaue	= zoomData.zoomValue;
		// For zoomBy, the value is added to the size at the moment the delay ends. A start of 1.3
		// with zoomValue 0.2 ends at 1.5.
		if(zoomData.zoomType == CameraZoomType.zoomBy)	finishVaue += startValue;
		
		while(true){

			if (CreatureBasic.Is3DConverting == true) {
				bool isFinish = false;

				DeltaTimeControlInfo(ref currentLerpTime);

				
				if(currentLerpTime > lerpTime){
					currentLerpTime	= lerpTime;
					isFinish = true;
				}
				
				float t = currentLerpTime / lerpTime;
				switch(zoomData.easeType){
				case CameraEaseType.easeIn:		t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);	break;
				case CameraEaseType.easeOut:	t = Mathf.Sin(t * Mathf.PI * 0.5f);			break;
				case CameraEaseType.easeInOut:	t = t * t * (3f - 2f * t);					break;
				}
				float tempZoom = Mathf.Lerp(startValue, finishVaue, t);
			
				//zoom을 줄일때..(zoomer out)
				followCamera.curZoom = targetCamera.orthographicSize;
				followCamera.targetZoom = targetCamera.orthographicSize;
				// While the size shrinks, fZcam rises as long as it is at or below -980. While the
				// size grows, fZcam falls as long as it is at or above -1150. Each step is raw
				// unscaled delta × final size × 500, so it ignores battle speed and pause.
				if (tempZoom < targetCamera.orthographicSize) {
					if (followCamera.fZcam <= -980f) {
						followCamera.fZcam += Time.unscaledDeltaTime * finishVaue * 500f;
					}
				}
				else if( tempZoom > targetCamera.orthographicSize && followCamera.fZcam >= -1150f)
				{
					followCamera.fZcam -= Time.unscaledDeltaTime * finishVaue * 500f;
				}

				targetCamera.orthographicSize = tempZoom;

				if(isFinish){
					// Overrides the eased value so the zoom ends exactly at the target size.
					targetCamera.orthographicSize = finishVaue;

					if(CameraZoomList.Count > 0) CameraZoomList.RemoveAt(0);
					
					NextZoomTrigerFunc();
					break;
				}
			} else {
				bool isFinish = false;

				DeltaTimeControlInfo(ref currentLerpTime);


				if(currentLerpTime > lerpTime){
					currentLerpTime	= lerpTime;
					isFinish = true;
				}
				
				float t = currentLerpTime / lerpTime;
				switch(zoomData.easeType){
				case CameraEaseType.easeIn:		t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);	break;
				case CameraEaseType.easeOut:	t = Mathf.Sin(t * Mathf.PI * 0.5f);			break;
				case CameraEaseType.easeInOut:	t = t * t * (3f - 2f * t);					break;
				}
				float zoom = Mathf.Lerp(startValue, finishVaue, t);
				targetCamera.orthographicSize = zoom;

				followCamera.curZoom = targetCamera.orthographicSize;
				followCamera.targetZoom = targetCamera.orthographicSize;

				if(isFinish){
					if(CameraZoomList.Count > 0) CameraZoomList.RemoveAt(0);
					
					targetCamera.orthographicSize = finishVaue;
					followCamera.curZoom = targetCamera.orthographicSize;
					followCamera.targetZoom = targetCamera.orthographicSize;

					NextZoomTrigerFunc();
					break;
				}
			}
			
			yield return null;
		}
	}

	Vector3 ConvertZoomDataToPos(float zoomValue)
	{
		Vector3 pos = followCamera.cachedTransform.localPosition;

		// Maps a zoom value to a camera depth, clamped to between -1250 and -1100. A value of 1.9
		// gives -1200. A value of 1.3 gives about -821 - 330 = -1151.
		pos.z = -1200f*zoomValue/1.9f -550*(1.9f - zoomValue);
		
		if(pos.z > -1100.0f)
		{
			pos.z = -1100.0f;
		}
		else if(pos.z < -1250.0f)
		{
			pos.z = -1250.0f;
		}
		return pos;
	}
	
	IEnumerator ViewShakeRator(ViewShakeData shakeData)
	{
		float delayTime = 0;
		while(true){
			DeltaTimeControlInfo(ref delayTime);

			if(shakeData.delay <= delayTime ) break;
			yield return null;
		}
		
		float timer = 0;
		// Timer reaches 1 after duration seconds. Unlike the other effects, it uses raw unscaled
		// time, so the shake ignores battle speed and keeps running during pause.
		float speed = 1/shakeData.duration;
		
		float prevTime = 0f;
		while(true){
			timer += Time.unscaledDeltaTime * speed;
			
			// 0~1범위로 Duration을 읽어 0과 1사이의 Key값을 읽어오는데 -가 출력되는 버그 수정
			if (timer>0 && prevTime != timer) {
				prevTime = timer;

				Vector3 Tempvec = new Vector3(0, 0, 0);
				
				// A fresh random offset up to shakeValue in any direction is applied to both the
				// play and stage roots, which are put back at zero when the shake ends.
				Tempvec = Random.insideUnitSphere *shakeData.shakeValue;
				PlayGameObjTransform.localPosition = Tempvec;
				StageObjTransform.localPosition = Tempvec;
				
				if(timer >= 1){
					if(ViewShakeList.Count > 0) ViewShakeList.RemoveAt(0);
					
					PlayGameObjTransform.localPosition = new Vector3(0f, 0f, 0f);
					StageObjTransform.localPosition = new Vector3(0f, 0f, 0f);
					
					NextViewShakeTrigerFunc();
					break;
				}
			}
			
			yield return null;
		}
	}
	
	IEnumerator TimeScaleRator(TimeScaleData timeData)
	{
		float delayTime = 0;
		// 시작 딜레이시간
		while(true){
			DeltaTimeControlInfo(ref delayTime);
			
			if(timeData.delay <= delayTime ) break;
			yield return null;
		}
		
		float lerpTime		= timeData.duration;
		float currentLerpTime	= 0f;
		
		// Each entry ramps from 1 toward its own value, not from the current rate. With a value of
		// 0.3 and easeOut at the halfway point, the rate is 1 - 0.7 × 0.707 ≈ 0.505.
		float startValue	= 1f;
		float finishVaue	= timeData.timeScaleValue;
		while(true){
			bool isFinish = false;
			
			DeltaTimeControlInfo(ref currentLerpTime);
			if(currentLerpTime > lerpTime){
				currentLerpTime	= lerpTime;
				isFinish = true;
			}
			
			float t = currentLerpTime / lerpTime;
			switch(timeData.easeType){
				case CameraEaseType.easeIn:		t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);	break;
				case CameraEaseType.easeOut:	t = Mathf.Sin(t * Mathf.PI * 0.5f);			break;
				case CameraEaseType.easeInOut:	t = t * t * (3f - 2f * t);					break;
			}
			TimeScaleRate = Mathf.Lerp(startValue, finishVaue, t);
			UpdateSkeletonRate();
			
			if(isFinish){
				// Sets the exact final rate before the next entry, which starts again from 1.
				TimeScaleRate = finishVaue;
				UpdateSkeletonRate();
				
				if(TimeScaleList.Count > 0) TimeScaleList.RemoveAt(0);
				
				NextTimeScaleTrigerFunc();
				break;
			}
			yield return null;
		}
	}

	void UpdateSkeletonRate()
	{
		for( int i = 0; i < TimeScaleRateSkeletons.Count; i++ )
		{
			TimeScaleRateSkeletons[i].timeScaleRate = TimeScaleRate;
		}
	}

	void ClearSkeletonRate()
	{
		for( int i = 0; i < TimeScaleRateSkeletons.Count; i++ )
		{
			if( TimeScaleRateSkeletons[i] != null )
				TimeScaleRateSkeletons[i].timeScaleRate = 1.0f;
		}

		TimeScaleRateSkeletons.Clear();
	}
}
