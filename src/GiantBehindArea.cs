/*
 * Drives the full-screen giant cut-in during battle: a dark backdrop sprite, one illustration
 * skeleton per side, a tinted particle and a set of light streak sprites. ReadyGiantBehindArea
 * loads the skeletons first, then StartGiantBehind(isOn true) slides one skeleton in and fades the
 * backdrop up, and StartGiantBehind(isOn false) slides it back out. iTween callbacks named by
 * string (GiantTouchStartFinc, GiantTouchFinishFinc) carry control back into the battle scene. All
 * timers use unscaled time, so the sequence runs while battle time is slowed or stopped.
 */
using UnityEngine;
using System.Collections;

public class GiantBehindArea : Common_Cached
{
		public Transform thisTransform;
		public UIPanel giantPanel; 
		public UISprite[] lightList;
		
		public Camera viewCamera;
		//자이언트 일러스트	
		public SkeletonAnimation giantAlianceIlustSkeleton;
		public SkeletonAnimation giantEnemyIlustSkeleton;
		public ParticleControl giantBehindParticle;
		public UISprite blickSprite;
		
		bool isLightEffectStatus;
		int alianceGiantNo;
		int enemyGiantNo;
		int targetGiantNo;
		Color giantParticleColor;
		
		float cameraAddValueY = 0;
		
		void Start()
		{
				// In 3D conversion mode the area is pushed to z 900; ReadyGiantBehindArea repeats
				// this.
				if (CreatureBasic.Is3DConverting) {
						cachedTransform.localPosition = new Vector3(0,0,900);
				}
				
				// The illustration skeletons are later sorted at this order minus one, which draws
				// them at 2.
				giantPanel.sortingOrder = 3;
				for (int i = 0; i < lightList.Length ; i++) {
						lightList [i].cachedGameObject.SetActive (false);
				}
				
				giantBehindParticle.cachedGameObject.SetActive(false);
		}
		
		public void ReadyGiantBehindArea(int alianceNo, int enemyNo) {
				if (CreatureBasic.Is3DConverting) {
						cachedTransform.localPosition = new Vector3(0,0,900);
				}
				
				// A side number of 0 leaves that side's previous skeleton and number in place. The
				// number is offset by 900 to form the asset key, e.g. alianceNo 1 gives charNo 901
				// and key "CharacterData_901". The skeleton is loaded with alpha 0 so it stays
				// invisible until StartGiantBehind.
				if(alianceNo != 0){
						alianceGiantNo = alianceNo;
						int charNo = alianceNo+900;//charNo
						string assetKey = CommonNew.StrBuilder.AppendFormat("CharacterData_{0}", charNo).ToString();
						SingleInstance<SpineManager>.Instance.ChangeSpine(giantAlianceIlustSkeleton, assetKey, "ChaSkeletonData");
						giantAlianceIlustSkeleton.SpineColor = new Color(1,1,1,0);
				}
				if(enemyNo != 0){
						enemyGiantNo = enemyNo;
						int charNo = enemyNo+900;//charNo
						string assetKey = CommonNew.StrBuilder.AppendFormat("CharacterData_{0}", charNo).ToString();
						SingleInstance<SpineManager>.Instance.ChangeSpine(giantEnemyIlustSkeleton, assetKey, "ChaSkeletonData");
						giantEnemyIlustSkeleton.SpineColor = new Color(1,1,1,0);
				}
		}
		
		// This Method Sets Scale By Camera Size
		private void ResizeForCamera(){
				float scaleConvert = viewCamera.orthographicSize;
				this.thisTransform.localScale = new Vector3(scaleConvert,scaleConvert,1);
		}
		
		IEnumerator CheckCameraSizeRator(){
				while(true){
						ResizeForCamera();
						yield return null;
				}
		}
		
		void StopGiantBehind(){
				StopCoroutine("CheckCameraSizeRator");
		}
		
		/// <summary>
		/// targetGiantNo holds the raw side number (1, 2, 3), not the 900-offset charNo that
		/// SetGiantStartParticle switches on. If the chosen side was never loaded, its number stays
		/// at its default of 0 and the default branches below apply.
		/// </summary>
		public void StartGiantBehind(bool isAliance, bool isOn, bool isActiveAction = true, bool isCameraColtrol=true, float cameraAddY = 700){
				targetGiantNo = 0;
				SkeletonAnimation skeleton = null;
				if(isAliance){
						targetGiantNo = alianceGiantNo;
						skeleton = giantAlianceIlustSkeleton;
				}else{
						targetGiantNo = enemyGiantNo;
						skeleton = giantEnemyIlustSkeleton;
				}
				
				
				Hashtable hash = new Hashtable();
				hash.Add("looptype", iTween.LoopType.none);
				hash.Add("islocal", true);
				hash.Add("ignoretimescale", true);
				
				// Offscreen start and exit point: one screen width to the left and one screen
				// height plus 800 below. For the enemy side x is mirrored to the right.
				// isAlianceFaceValue mirrors the target positions the same way.
				Vector3 changeValue = new Vector3(-SingleInstance<BattleDataManager>.Instance.ScreenSize.x , -SingleInstance<BattleDataManager>.Instance.ScreenSize.y - 800, 0);
				float isAlianceFaceValue = 1;
				if(isAliance == false){//상대방 거인인경우
						changeValue.x = changeValue.x * -1;
						isAlianceFaceValue = -1;
				}
				
		
		if(isOn){
						
						SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic","titan_SFX2", true, 1f);
						
						Vector3 setRotate = new Vector3(0,0,0);
						float setScale = 1.5f;
						switch(targetGiantNo){
						case 1://별하
								setScale = 1.8f;
								setRotate.z = 0;
								break;
						}
						

						// The skeleton is snapped offscreen before the tween starts. The ally
						// skeleton gets a negative x scale so it faces the other way from the
						// enemy one.
						skeleton.cachedTransform.localPosition = changeValue;
						skeleton.cachedTransform.localRotation = Quaternion.Euler(setRotate);
						if(isAliance){
								skeleton.cachedTransform.localScale = new Vector3(-setScale,setScale,1);
						}else{
								skeleton.cachedTransform.localScale = new Vector3(setScale,setScale,1);
						}
						
						SetBlackBackToAlpha(1f);
						
						// If the Spine state is not ready, the animation and time-scale ramp are
						// skipped, but the move tween below still runs.
						if(skeleton.state != null){
								skeleton.SpineColor = new Color(1,1,1,1);
								skeleton.GetComponent<Renderer>().sortingOrder = giantPanel.sortingOrder-1;
								skeleton.isSkeletonForceStop = false;
								skeleton.IgnoreTimeScale = true;
								skeleton.state.SetAnimation(0, "skill_ready_motion", false);
								StartCoroutine(SkeletonTimeScaleControl(skeleton));
						}
						
						// The slide-in waits 0.3 s and then takes 0.7 s. The callback is attached
						// only when isActiveAction is set, so a passive show never triggers the
						// camera shake or the start effect.
						hash.Add("time", (0.7f));
						hash.Add("delay", 0.3f);
						if(isActiveAction){
								hash.Add("oncompletetarget",gameObject);
								hash.Add("oncomplete", "GiantTouchStartFinc");
						}
						
						// Each number has its own resting point and tint. For example, number 2 on
						// the ally side ends at (-400, -400), and on the enemy side at (400,
						// -400).
						switch(targetGiantNo){
						case 1://별하
								hash.Add("easetype", iTween.EaseType.easeInQuart);
								hash.Add("position",new Vector3(-500 * isAlianceFaceValue, -550, 0));
								giantParticleColor = new Color(107/255f,102/255f,255/255f);
								break;
						case 2://레키시
								hash.Add("easetype", iTween.EaseType.easeInQuart);
								hash.Add("position",new Vector3(-400 * isAlianceFaceValue, -400, 0));
								giantParticleColor = new Color(255/255f,167/255f,167/255f);
								break;
						case 3://디에스
								hash.Add("easetype", iTween.EaseType.easeInQuart);
								hash.Add("position",new Vector3(-350 * isAlianceFaceValue, -400, 0));
								giantParticleColor = new Color(107/255f,102/255f,255/255f);
								break;
						default:
								hash.Add("easetype", iTween.EaseType.easeInQuart);
				hash.Add("position",new Vector3(-300 * isAlianceFaceValue, -550, 0));
								giantParticleColor = new Color(107/255f,102/255f,255/255f);
								break;
						}
						
						giantBehindParticle.SetColor(true, giantParticleColor);
						
			}else{
						// The slide-out tween returns the skeleton to the offscreen point.
						// GiantTouchFinishFinc does the cleanup when it completes.
						hash.Add("time", (0.7f));
						hash.Add("easetype", iTween.EaseType.easeInBack);
						hash.Add("oncompletetarget",gameObject);
						hash.Add("oncomplete", "GiantTouchFinishFinc");
						hash.Add("position",changeValue);
				}
				
				// Any earlier tween on the skeleton is stopped so that two MoveTo calls don't
				// fight over its position.
				iTween.Stop(skeleton.cachedGameObject);
				iTween.MoveTo(skeleton.cachedGameObject, hash);
				
				// The light streaks fade in the opposite direction: to 0 while the giant shows and
				// back to 1 when it leaves.
				SetLightEffectAlpha(!isOn);
		}
		
		/// <summary>
		/// Unlike StartGiantBehind, this switches on the 900-offset charNo (901–903). Numbers 901,
		/// 903 and any other number all give the same blue tint; only 902 differs.
		/// </summary>
		public void SetGiantStartParticle(int targetGiantNo){
				switch(targetGiantNo){
				case 901://별하
						giantParticleColor = new Color(107/255f,102/255f,255/255f);
						break;
				case 902://레키시
						giantParticleColor = new Color(255/255f,167/255f,167/255f);
						break;
				case 903://디에스
						giantParticleColor = new Color(107/255f,102/255f,255/255f);
						break;
				default:
						giantParticleColor = new Color(107/255f,102/255f,255/255f);
						break;
				}
				
				if(giantBehindParticle != null){
				giantBehindParticle.SetColor(true, giantParticleColor);
				giantBehindParticle.ignoreTimeScaleNoneStopStatus=true;
				giantBehindParticle.ignoreTimeScale = true;
						giantBehindParticle.SetSortingOrder(2,0,NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				// Disabling and then re-enabling the particle object restarts it even if it was
				// already active.
				giantBehindParticle.cachedGameObject.SetActive(false);
				giantBehindParticle.cachedGameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Starting and stopping by name lets a new fade replace one that is still running;
		/// starting by name is also what makes the named StopCoroutine able to stop it.
		/// </summary>
		private void SetBlackBackToAlpha(float toValue){
				StopCoroutine ("BlackBackToAlphaRator");
				StartCoroutine ("BlackBackToAlphaRator",toValue);
		}
		
		/// <summary>
		/// Lerp clamps once timer passes 1, so the fade always takes one second of unscaled time.
		/// After that the coroutine keeps writing the end value until SetBlackBackToAlpha replaces
		/// it.
		/// </summary>
		IEnumerator BlackBackToAlphaRator(float toValue){
				float startValue = this.blickSprite.alpha;
				float endValue = toValue;
				float timer = 0;
				while(true){
						timer += Time.unscaledDeltaTime;
						this.blickSprite.alpha = Mathf.Lerp(startValue, endValue, timer);
						yield return null;
				}
		}
		
		/// <summary>
		/// Called by iTween through its oncomplete name after the slide-in. Numbers 1 and 2 also
		/// shake the follow camera. The giant start effect is stopped again 1.5 unscaled seconds
		/// later.
		/// </summary>
		void GiantTouchStartFinc(){
				switch(targetGiantNo){
						case 1:
						case 2:
						SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.setShake(0.7f,50,1,true);
						break;
				}
				SingleInstance<BattleDataManager>.Instance.getSceneControl().giantStartEffect.GiantTestEventOn();
				StartCoroutine ("waitToEffectStart",1.5f);
		}
		
		IEnumerator waitToEffectStart(float delay){
				float timer = 0;
				while(true){
						timer += Time.unscaledDeltaTime;
						if(timer > delay){
								break;
						}
						yield return null;
				}
				
				SingleInstance<BattleDataManager>.Instance.getSceneControl().giantStartEffect.setGiantTouchStop();
		}
		
		
		
		/// <summary>
		/// Called by iTween after the slide-out. Both skeletons are hidden by alpha rather than
		/// deactivated. Battle is then released from its stop, and the camera goes back to
		/// automatic targeting.
		/// </summary>
		void GiantTouchFinishFinc(){
				SetBlackBackToAlpha(0);
				giantAlianceIlustSkeleton.SpineColor = new Color(1,1,1,0);
				giantEnemyIlustSkeleton.SpineColor = new Color(1,1,1,0);
				giantBehindParticle.cachedGameObject.SetActive(false);
				SingleInstance<BattleDataManager>.Instance.SetAllStop(false);
				SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(true, null);
		}
		
		/// <summary>
		/// The animation is held frozen for one unscaled second, then eased from 0 to full speed
		/// over two seconds with a sine ease-out. For example, one second into the ramp t =
		/// sin(0.5·π/2) ≈ 0.71.
		/// </summary>
		IEnumerator SkeletonTimeScaleControl(SkeletonAnimation skeleton){
				skeleton.timeScaleRate = 0;
				float delayTimer = 0;
				while(true){
						delayTimer += Time.unscaledDeltaTime;
						if(delayTimer >= 1.0f) break;
						yield return null;
				}
				float lerpTime = 2f;
				float currentLerpTime = 0f;
				
				
				while(true){
						bool isFinish = false;
						currentLerpTime += Time.unscaledDeltaTime;
						// The time is clamped so the last step lands exactly on rate 1 before the
						// loop exits.
						if(currentLerpTime > lerpTime){
								currentLerpTime = lerpTime;
								isFinish = true;
						}
						
						float t = (float)currentLerpTime / lerpTime;
						t = Mathf.Sin(t * Mathf.PI * 0.5f);
						
						float toValue = Mathf.Lerp(0f, 1f, t);
						skeleton.timeScaleRate = toValue;
						
						if(isFinish) break;
						yield return null;
				}
		}
		
		
		
		private void SetLightEffectAlpha(bool isOn){
				float toAlpha = 0f;
				float duration = 0.5f;
				if(isOn){
						toAlpha = 1f;
				}
				
				// One coroutine runs per sprite. None are stopped, so calling this again while a
				// fade is still running leaves two coroutines writing the same sprite's alpha.
				for (int i = 0; i < lightList.Length; i++) {
						StartCoroutine(SetLightEffectAlphaRator(lightList[i],toAlpha,duration));
				}
		}
		
		/// <summary>
		/// Linear fade from the sprite's current alpha. For example, with a duration of 0.5 and
		/// 0.25 s elapsed, the alpha is halfway. The final frame writes finishValue exactly.
		/// </summary>
		IEnumerator SetLightEffectAlphaRator(UISprite targetSprite, float toAlpha, float duration){
				float lerpTime = duration;
				float currentLerpTime = 0f;
				float startValue = targetSprite.alpha;
				float finishValue = toAlpha;
				
				while(true){
						bool isFinish = false;
						currentLerpTime += Time.unscaledDeltaTime;
						if(currentLerpTime > lerpTime){
								currentLerpTime = lerpTime;
								isFinish = true;
						}
						
						float perc = (float)currentLerpTime / lerpTime;
						
						float toValue = Mathf.Lerp(startValue, finishValue, perc);
						targetSprite.alpha = toValue;
						
						if(isFinish){
								targetSprite.alpha = finishValue;
								break;
						}
						yield return null;
				}
		}
		
		
		
		public void StartLightEffect(bool isOn){
				if(isOn){
						// The shared base settings are cloned for each light, because
						// Hashtable.Add throws on a duplicate key and every light adds its own
						// time, position and easetype.
						Hashtable hash = new Hashtable();
						hash.Add("looptype", iTween.LoopType.loop);
						hash.Add("islocal", true);
						hash.Add("ignoretimescale", true);
						
						for (int i = 0; i < lightList.Length; i++) {
								lightList [i].cachedGameObject.SetActive (true);
								lightList [i].depth = blickSprite.depth + 1;
								// Integer Random.Range excludes its upper bound: widths are
								// 200–599 and heights 5–10. Each streak starts fully off the left
								// screen edge by its own width and sits above the backdrop in
								// depth.
								lightList[i].width = Random.Range(200, 600);
								lightList[i].height = Random.Range(5, 11);
								lightList [i].cachedTransform.localPosition = new Vector3 (SingleInstance<BattleDataManager>.Instance.ScreenSize.x * -0.5f - lightList [i].width,
                                                          Random.Range (-150, 300), 0);
								
								Hashtable subHash = (Hashtable)hash.Clone();
								// Each pass takes 1.0 to 2.4 seconds, since the integer range is
								// 10–24 scaled by 0.1. The streak travels to the same distance
								// past the right edge at the same height, and the loop type
								// restarts it from the left.
								subHash.Add ("time", Random.Range (10, 25) * 0.1f);
								subHash.Add ("position", new Vector3 (SingleInstance<BattleDataManager>.Instance.ScreenSize.x * 0.5f + lightList [i].width,
                                     lightList [i].cachedTransform.localPosition.y, 0));
								// The integer range (0, 2) yields only 0 or 1, so one of the two
								// easings is always added.
								switch(Random.Range(0,2)){
										case 0:
										subHash.Add("easetype", iTween.EaseType.easeInOutQuart);
										break;
										case 1:
										subHash.Add("easetype", iTween.EaseType.easeInQuart);
										break;
								}
								iTween.MoveTo (lightList [i].cachedGameObject, subHash);
						}
				}else{
						// Tweens are stopped before the sprites are hidden so that no looping move
						// survives to the next activation.
						for (int i = 0; i < lightList.Length; i++) {
								iTween.Stop(lightList[i].cachedGameObject);
			lightList [i].cachedGameObject.SetActive (false);
						}
				}
		}
}
