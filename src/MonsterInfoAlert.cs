/*
 * Plays a banner sequence that announces boss, rare or giant monsters one after another.
 * StartMonsterInfo stores the queue and the callback and starts checkMonsterInfo. That method
 * finds the live creature matching the first entry by tag and, after an optional giant camera
 * pause, starts DelayShowMonsterInfo. DelayShowMonsterInfo fades the panel in, fills the banner
 * through setTargetInfo (which removes the entry), slides elements in with iTween, waits, and
 * calls checkMonsterInfo again. FinishMoveInEffect reacts to iTween completions; the name label
 * arriving starts PlayBackMoveAnim, which slides the elements back out. Once the queue is empty
 * the panel fades out before the callback, or the callback runs at once if nothing was shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 보스 및 레어 몬스터 출력 연출.
/// </summary>
public class MonsterInfoAlert : Common_Cached
{
	/// <summary>
	/// Type of the callback run once the queue is exhausted.
	/// </summary>
	public delegate void MonsterInfoDelegate ();
	
	[SerializeField]
	private SkeletonAnimation               giantSkeletonAnimation;

	public AudioSource audioSource;
	public UIPanel	thisPanel;
	
	public UISprite		IlustSprite;
	public UISprite		BgLineSprite;
	public UISprite		KindSprite;
	public UILabel		CallLabel;
	public UILabel		NameLabel;
	public UISprite		TextLineSprite;

	public UILabel 		bossModeLabel;
	public UILabel 		bossModeTextLabel;

	public UISprite		EdgeLeft;
	public UISprite		EdgeRight;

	/// <summary>
	/// Consumed from the front: setTargetInfo removes index 0, so each pass of checkMonsterInfo
	/// handles the next entry.
	/// </summary>
	private List<MonsterInfo>	MonListInfo;
	private List<CreatureBasic> listMonster;

	/// <summary>
	/// Set once any entry has been shown. It decides whether ending needs a fade-out before the
	/// callback.
	/// </summary>
	private bool 	isAlertBlackOn = false;
	private MonsterInfoDelegate finishDelegate;

	/// <summary>
	/// Resting positions recorded in Start; the slide-in tweens end here.
	/// </summary>
	private Vector3			StartIlustSpritePos;
	private Vector3			StartBgLineSpritePos;
	private Vector3			StartKindSpritePos;
	private Vector3			StartCallLabelPos;
	private Vector3			StartNameLabelPos;
	private Vector3			StartTextLineSpritePos;
	private Vector3			StartEdgeLeftPos;
	private Vector3			StartEdgeRightPos;

	/// <summary>
	/// Captured at the end of setInfoAnimation, right after the elements are placed offscreen and
	/// the tweens are only scheduled. PlayBackMoveAnim tweens back to them, so elements leave
	/// toward the side they came from.
	/// </summary>
	private Vector3			ilustSpritePos;
	private Vector3			BgLineSpritePos;
	private Vector3			KindSpritePos;
	private Vector3			CallLabelPos;
	private Vector3			NameLabelPos;
	private Vector3			TextLineSpritePos;
	private Vector3			EdgeLeftPos;
	private Vector3			EdgeRightPos;

	/// <summary>
	/// Base fade length. PanelAlphaControl scales it to 0.45 s when fading in and 0.15 s when
	/// fading out.
	/// </summary>
	private float timeAlphaDuration = 0.3f;
	private float addBossInfoDelay = 0f;

	private CreatureBasic targetMonster;

	void Start()
	{
		// The illustration's resting position is fixed at the origin rather than read from the
		// scene.
		StartIlustSpritePos 	= new Vector3(0f, 0f);
		StartBgLineSpritePos	= BgLineSprite.cachedTransform.localPosition;
		StartKindSpritePos		= KindSprite.cachedTransform.localPosition;
		StartCallLabelPos		= CallLabel.cachedTransform.localPosition;
		StartNameLabelPos		= NameLabel.cachedTransform.localPosition;
		StartTextLineSpritePos	= TextLineSprite.cachedTransform.localPosition;
		StartEdgeLeftPos		= EdgeLeft.cachedTransform.localPosition;
		StartEdgeRightPos		= EdgeRight.cachedTransform.localPosition;
	}

	public void StartMonsterInfo(List<MonsterInfo> listInfo, MonsterInfoDelegate finish)
	{
		isAlertBlackOn		= false;
		MonListInfo 		= listInfo;
		finishDelegate 		= finish;

		// The creature list is fetched once per StartMonsterInfo call and reused for every entry
		// in the queue.
		listMonster = SingleInstance<CreateCharacterManager>.Instance.getCreatureList(false, false, false);

		StartCoroutine(checkMonsterInfo());
		SingleInstance<BattleDataManager>.Instance.getSceneControl().stageBgEffect.StartStageBgEffectCustom (SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
	}

	private IEnumerator checkMonsterInfo()
	{
		// An empty queue ends the sequence, both on the first call and after the last entry has
		// been shown.
		if (MonListInfo.Count > 0)
		{
			isAlertBlackOn = true;

			MonsterInfo targetMon = MonListInfo[0];
			targetMonster = null;

			// The first creature whose CharTag equals the entry's monTag is used.
			for (int i = 0; i < listMonster.Count; i++)
			{
				if (targetMon.monTag == listMonster[i].ability.CharTag)
				{
					targetMonster = listMonster[i];
					break;
				}
			}

			// For giants the camera switches to the giant view and the banner waits 2 s of scaled
			// time.
			if (targetMonster.isGiantCreature) {
				
				SingleInstance<BattleDataManager>.Instance.getSceneControl().SetGiantViewControl (targetMonster.ability.mInfo.CharNo);
				yield return new WaitForSeconds (2f);
			}

			// Started as its own coroutine, so this one ends right after it.
			StartCoroutine(DelayShowMonsterInfo(0.5f, targetMonster));
		}
		else
		{
			if (isAlertBlackOn)
			{
				// Fades out after a 0.8 s delay and runs the callback when the fade ends.
				StartCoroutine(PanelAlphaControl(false, timeAlphaDuration, true, 0.8f));
			}
			else
			{
				CallFinishDelegate();
			}

			isAlertBlackOn = false;
			// The auto-target camera is cleared whether or not anything was shown.
			SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(false, null);
		}

		yield return null;
	}
	#region SHOW_MONSTER_INFO

	private void setTargetInfo(CreatureBasic targetCreature)
	{
		// Halts tweens left from the previous entry so they cannot overwrite the positions set
		// below.
		iTween.Stop(IlustSprite.cachedGameObject);
		iTween.Stop(BgLineSprite.cachedGameObject);
		iTween.Stop(KindSprite.cachedGameObject);
		iTween.Stop(CallLabel.cachedGameObject);
		iTween.Stop(NameLabel.cachedGameObject);
		iTween.Stop(TextLineSprite.cachedGameObject);
		iTween.Stop(giantSkeletonAnimation.cachedGameObject);

		bossModeLabel.text = string.Empty;
		bossModeTextLabel.text = string.Empty;

		addBossInfoDelay = 0f;

		string strKind = string.Empty;
		string strName = string.Empty;
		
		// The background and text lines span the full screen width reported by PopupManager.
		BgLineSprite.width 	= (int)SingleInstance<PopupManager>.Instance.ScreenSize.x;
		BgLineSprite.height = 200;
		TextLineSprite.width 	= (int)SingleInstance<PopupManager>.Instance.ScreenSize.x;
		TextLineSprite.height = 4;

		// The giant check takes precedence over monType. Monster types other than BOSS and RARE
		// keep whatever sprite names were set last.
		if (targetCreature.isGiantCreature) {
			BgLineSprite.spriteName 	= "v1_scale_textbg2";
			
			KindSprite.spriteName 		= "titan";
			EdgeLeft.spriteName			= "deco_02_left";
			EdgeRight.spriteName		= "deco_02_right";
		} else {
			
			switch (targetCreature.creatureMonsterScript.monType)
			{
			case ENUM_MONSTER_TYPE.BOSS:
					BgLineSprite.spriteName 	= "v1_scale_textbg1";
					
					KindSprite.spriteName 		= "boss";
					EdgeLeft.spriteName			= "deco_left";
					EdgeRight.spriteName		= "deco_right";
					break;
			case ENUM_MONSTER_TYPE.RARE:
					BgLineSprite.spriteName 	= "v1_scale_textbg3";
					KindSprite.spriteName 		= "rare";
					EdgeLeft.spriteName			= "deco_03_left";
					EdgeRight.spriteName		= "deco_03_right";
					break;
			}
		}

		// Resizes the kind sprite to the native size of the sprite just chosen.
		KindSprite.MakePixelPerfect();
		
		// Giants show a Spine animation in place of the illustration sprite. The illustration is
		// hidden so later activeSelf checks pick the right object.
		if (targetCreature.ability.mInfo.CharType == ENUM_CREATURE_TYPE.GIANT) {
			
			IlustSprite.cachedGameObject.SetActive (false);
			giantSkeletonAnimation.cachedGameObject.SetActive (true);
			
			SingleInstance<SpineManager>.Instance.ChangeCharacterSpine (giantSkeletonAnimation, targetCreature.ability);
			
			Vector3 vv = giantSkeletonAnimation.cachedTransform.localPosition;
			// Vertical offset chosen by CharNo. Unlisted numbers use the same value as 905.
			switch (targetCreature.ability.mInfo.CharNo) {
				
				case 901:
				case 902:
					vv.y = -190f;
					break;
				case 903:
					vv.y = -100f;
					break;
				case 904:
					vv.y = -400f;
					break;
				case 905:
					vv.y = -235f;
					break;
				default:
					vv.y = -235f;
					break;
			}
			
			giantSkeletonAnimation.cachedTransform.localPosition = vv;
		} else {
			IlustSprite.cachedGameObject.SetActive (true);
			giantSkeletonAnimation.cachedGameObject.SetActive (false);
			
			string assetBundlename = targetCreature.ability.IllustBattleAtlas;
			// The atlas is loaded from the asset bundle named by IllustBattleAtlas, using that
			// name for both the bundle and the asset.
			IlustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(assetBundlename, assetBundlename, true, false);
			
			IlustSprite.spriteName 		= "illust_battle";
		}

		CallLabel.text 				= targetCreature.ability.mInfo.CharComment;
		NameLabel.text 				= targetCreature.ability.mInfo.CharName;

		// setInfoAnimation moves both labels offscreen right afterward, so these positions hold
		// only until then.
		CallLabel.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.ScreenSize.x * -0.5f + 10f, 0f, 0f);
		NameLabel.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.ScreenSize.x * -0.5f + 10f, 0f, 0f);
		
		IlustSprite.width		= 639;
		IlustSprite.height		= 768;
		
		IlustSprite.cachedTransform.localPosition = new Vector3(639f, 0f, 0f);
		// A negative x scale mirrors the illustration horizontally.
		IlustSprite.cachedTransform.localScale    = new Vector3(-1f, 1f, 1f);

		// Removing the entry here is what advances the queue for the next checkMonsterInfo.
		MonListInfo.RemoveAt(0);

		setInfoAnimation(targetCreature);
	}
#endregion

	/// <summary>
	/// Timeline with inTime 0.5: the edges, background and line start at 0 s, the character at 0.2
	/// s and the kind sprite at 0.3 s. Both labels start at 0.5 s and last 0.4 s, so the name label
	/// arrives at 0.9 s and triggers the slide-out.
	/// </summary>
	private void setInfoAnimation(CreatureBasic targetCreature)
	{
		float inTime		  = 0.5f;
		float inDelayTime	  = 0f;

		float inOverTime	  = 0.1f;
		float inOverDelayTime = 0.2f;

		float characterY	  = 0f;

		Vector2 ScreenSize  = SingleInstance<PopupManager>.Instance.ScreenSize;

        SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_boss_rare_income", true, 1f);

        ENUM_MONSTER_TYPE monType = targetCreature.creatureMonsterScript.monType;

        if (monType == ENUM_MONSTER_TYPE.RARE)
		{
			SingleInstance<SoundManager>.Instance.Vibrate ();
		}
		
		// Each element starts one screen width away on the side it enters from. The kind sprite,
		// labels and left edge come from the left; the illustration, background and right edge
		// come from the right. The text line starts half a screen width to the right.
		IlustSprite.cachedTransform.localPosition 		= new Vector3(IlustSprite.width, 0);
		BgLineSprite.cachedTransform.localPosition 		= StartBgLineSpritePos	+ new Vector3(BgLineSprite.width, 0f);
		KindSprite.cachedTransform.localPosition 		= StartKindSpritePos 	+ new Vector3(-ScreenSize.x, 0f);
		CallLabel.cachedTransform.localPosition 		= StartCallLabelPos 	+ new Vector3(-ScreenSize.x, 0f);
		NameLabel.cachedTransform.localPosition 		= StartNameLabelPos 	+ new Vector3(-ScreenSize.x, 0f);
		TextLineSprite.cachedTransform.localPosition 	= StartTextLineSpritePos+ new Vector3(ScreenSize.x * 0.5f, 0f);
		EdgeLeft.cachedTransform.localPosition 			= StartEdgeLeftPos 		+ new Vector3(-ScreenSize.x, 0f);
		EdgeRight.cachedTransform.localPosition 		= StartEdgeRightPos 	+ new Vector3(ScreenSize.x, 0f);

		Hashtable Param = new Hashtable();

		Param.Add("looptype",			iTween.LoopType.none);									// 루프타입 : 없음
		Param.Add("islocal",			true);													// 로컬좌표 : ON
		Param.Add("easetype",			iTween.EaseType.easeOutQuart);							// 이즈타입 : 아웃쿼트
		Param.Add("time",				inTime);												// 연출시간
		Param.Add("oncompletetarget",	cachedGameObject);										// 연출 완료 타겟 (기본값 최상위 오브젝트)

		// Each tween gets its own clone of the shared settings so that its delay and position do
		// not leak into the others.
		Hashtable inAni = (Hashtable)Param.Clone();
		inAni.Add("position",			StartEdgeLeftPos);										// 연출 좌표
		inAni.Add("delay",				inDelayTime);											// 연출지연시간
		inAni.Add("oncompleteparams",	EdgeLeft.cachedGameObject);								// 연출 완료 후 타겟 오브젝트
		iTween.MoveTo(EdgeLeft.cachedGameObject, inAni);								

		Hashtable inAni0 = (Hashtable)Param.Clone();								
		inAni0.Add("position", 			StartEdgeRightPos);							
		inAni0.Add("delay",				inDelayTime);							
		inAni0.Add("oncompleteparams", 	EdgeRight.cachedGameObject);

		Hashtable inAniBg = (Hashtable)Param.Clone();
		inAniBg.Add("position", 		StartBgLineSpritePos);
		inAniBg.Add("delay",			inDelayTime);
		iTween.MoveTo(BgLineSprite.cachedGameObject, inAniBg);

		Hashtable inAniLine = (Hashtable)Param.Clone();
		inAniLine.Add("position", 		StartTextLineSpritePos);
		inAniLine.Add("delay",			inDelayTime);
		iTween.MoveTo(TextLineSprite.cachedGameObject, inAniLine);

		inDelayTime += inOverDelayTime;
		// inAni0 already holds delay 0, so raising inDelayTime just before this call does not
		// delay the right edge.
		iTween.MoveTo(EdgeRight.cachedGameObject, inAni0);								

		Hashtable inAni1 = (Hashtable)Param.Clone();							
		inAni1.Add("delay", 			inDelayTime);							
		// iTween sends the completion message to oncompletetarget (this object) with
		// oncompleteparams as the argument. FinishMoveInEffect then branches on that object's
		// name.
		inAni1.Add("oncomplete", 		"FinishMoveInEffect");					

		if (IlustSprite.cachedGameObject.activeSelf) {
			inAni1.Add("position",      ilustSpritePos);						// 라벨 중앙
			inAni1.Add("oncompleteparams", IlustSprite.cachedGameObject);		   // 연출 완료 후 타겟 오브젝트
			iTween.MoveTo(IlustSprite.cachedGameObject, inAni1);								
		} else if (giantSkeletonAnimation.cachedGameObject.activeSelf) {
			Vector3 vv = giantSkeletonAnimation.cachedTransform.localPosition;
			
			// Horizontal resting x for the giant, chosen by CharNo.
			switch (targetCreature.ability.mInfo.CharNo) {
				case 905:
					vv.x = -355f;
					break;
				default:
					vv.x = -100f;
					break;
			}
			inAni1.Add("position",      vv);						// 라벨 중앙
			inAni1.Add("oncompleteparams", giantSkeletonAnimation.cachedGameObject);		   // 연출 완료 후 타겟 오브젝트
			iTween.MoveTo(giantSkeletonAnimation.cachedGameObject, inAni1);
		}
		
		inDelayTime += inOverTime;

		Hashtable inAni2 = (Hashtable)Param.Clone();
		inAni2.Add("position", 			StartKindSpritePos);
		inAni2.Add("delay", 			inDelayTime);
		inAni2.Add("oncompleteparams", 	KindSprite.cachedGameObject);
		inDelayTime += inOverDelayTime;
		iTween.MoveTo(KindSprite.cachedGameObject, inAni2);

		Hashtable inAni3 = (Hashtable)Param.Clone();
		inAni3.Add("position", 			StartCallLabelPos);
		inAni3.Add("delay", 			inDelayTime);
		inAni3.Add("oncompleteparams", 	CallLabel.cachedGameObject);			
		// The labels move 0.1 s faster than the other elements, taking 0.4 s.
		inAni3["time"] = (float)inAni3["time"] - 0.1f;
		iTween.MoveTo(CallLabel.cachedGameObject, inAni3);								

		Hashtable inAni4 = (Hashtable)Param.Clone();
		inAni4.Add("position", 			StartNameLabelPos);
		inAni4.Add("delay", 			inDelayTime);
		inAni4.Add("oncompleteparams", 	NameLabel.cachedGameObject);
		inAni4.Add("oncomplete", 		"FinishMoveInEffect");
		
		inAni4["time"] = (float)inAni4["time"] - 0.1f;
		inDelayTime += inOverDelayTime;
		iTween.MoveTo(NameLabel.cachedGameObject, inAni4);
		
		ilustSpritePos			= new Vector3(0f, characterY);
		BgLineSpritePos			= BgLineSprite.cachedTransform.localPosition;
		KindSpritePos			= KindSprite.cachedTransform.localPosition;
		CallLabelPos			= CallLabel.cachedTransform.localPosition;
		NameLabelPos			= NameLabel.cachedTransform.localPosition;
		TextLineSpritePos		= TextLineSprite.cachedTransform.localPosition;
		EdgeLeftPos				= EdgeLeft.cachedTransform.localPosition;
		EdgeRightPos			= EdgeRight.cachedTransform.localPosition;

	}

	/// <summary>
	/// Plays the monster's voice through audioSource half a second after the illustration arrives.
	/// </summary>
	private IEnumerator BossSoundPlay() {
		yield return new WaitForSeconds (0.5f);

		SingleInstance<SoundManager>.Instance.playEffect (audioSource, CountryVoiceManager.CharacterSoundBundle (targetMonster.ability), "boss_sound", true, 1f);
	}

	private void FinishMoveInEffect(UnityEngine.Object param)
	{
		GameObject target = (GameObject)param;

		// Matching uses GameObject names, so renaming these objects in the scene breaks the chain.
		// The NameLabel arrival is the only thing that starts the slide-out.
		switch (target.name)
		{
		case "IlustSprite":
			StartCoroutine ("BossSoundPlay");
			break;
		case "GiantSkeleton":
			break;
		case "NameLabel":
			PlayBackMoveAnim();
			break;
		default:
			break;
		}
	}

	private void PlayBackMoveAnim()
	{
		// Out timeline, measured from the name label's arrival: the character leaves at 1.5 s and
		// the kind sprite at 1.7 s. The labels leave at 1.9 s and the edges at 2.15 s, all lasting
		// 0.5 s. If neither character object is active, each later delay is 0.2 s earlier.
		float outTime		  = 0.5f;
		float outDelayTime	  = 1.5f;
		float outOverDelayTime= 0.2f;
		float charA_Move	  = 639f;
		
		Hashtable Param = new Hashtable();
		
		Param.Add("looptype",			iTween.LoopType.none);
		Param.Add("islocal",			true);
		Param.Add("easetype",			iTween.EaseType.easeInQuad);
		Param.Add("time",				outTime);
		Param.Add("oncompletetarget",	cachedGameObject);
		
		Hashtable outAni = (Hashtable)Param.Clone();
		
		if (IlustSprite.cachedGameObject.activeSelf) {
			// The illustration returns to x 639, where it started offscreen.
			outAni.Add("position",			new Vector3(charA_Move, 0f));
			outAni.Add("delay",				outDelayTime);
			outAni.Add("oncompleteparams",	IlustSprite.cachedGameObject);
			outDelayTime += outOverDelayTime;
			iTween.MoveTo(IlustSprite.cachedGameObject, outAni);
		} else if (giantSkeletonAnimation.cachedGameObject.activeSelf) {
			
			StartCoroutine(IdelGiantSpineAnimation(outDelayTime));
			
			Vector3 vv = giantSkeletonAnimation.cachedTransform.localPosition;
			vv.x = 600f;
			
			outAni.Add("position",			vv);
			outAni.Add("delay",				outDelayTime);
			outAni.Add("oncompleteparams",	giantSkeletonAnimation.cachedGameObject);
			outDelayTime += outOverDelayTime;
			iTween.MoveTo(giantSkeletonAnimation.cachedGameObject, outAni);
		}
		
		Hashtable outAni2 = (Hashtable)Param.Clone();
		outAni2.Add("position",			KindSpritePos);
		outAni2.Add("delay",			outDelayTime);
		outAni2.Add("oncompleteparams",	KindSprite.cachedGameObject);
		outDelayTime += outOverDelayTime;
		iTween.MoveTo(KindSprite.cachedGameObject, outAni2);
		
		Hashtable outAni3 = (Hashtable)Param.Clone();
		outAni3.Add("position",			CallLabelPos);
		outAni3.Add("delay",			outDelayTime);
		outAni3.Add("oncompleteparams",	CallLabel.cachedGameObject);
		iTween.MoveTo(CallLabel.cachedGameObject, outAni3);
		
		Hashtable outAni4 = (Hashtable)Param.Clone();
		outAni4.Add("position",			NameLabelPos);
		outAni4.Add("delay",			outDelayTime);
		outAni4.Add("oncompleteparams",	NameLabel.cachedGameObject);
		// Adds a further 0.05 s (a tenth of outTime) before the edges leave.
		outDelayTime += outOverDelayTime + (outTime * 0.1f);
		iTween.MoveTo(NameLabel.cachedGameObject, outAni4);
		
		Hashtable outAni5 = (Hashtable)Param.Clone();
		outAni5.Add("position",			EdgeLeftPos);
		outAni5.Add("delay",			outDelayTime);
		outAni5.Add("oncompleteparams", EdgeLeft.cachedGameObject);
		iTween.MoveTo(EdgeLeft.cachedGameObject, outAni5);
		
		Hashtable outAni6 = (Hashtable)Param.Clone();
		outAni6.Add("position",			EdgeRightPos);
		outAni6.Add("delay",			outDelayTime);
		outAni6.Add("oncompleteparams", EdgeRight.cachedGameObject);
		outDelayTime += outOverDelayTime;
		iTween.MoveTo(EdgeRight.cachedGameObject, outAni6);
	}
	
	private IEnumerator IdelGiantSpineAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
	}
	
	#region PLAY_EFFECT_FUNCTION
	/// <summary>
	/// The fade-in runs alongside setTargetInfo. The next queue check comes 2.7 + addBossInfoDelay
	/// + 0.3 seconds later, measured in scaled time.
	/// </summary>
	private IEnumerator DelayShowMonsterInfo(float delay, CreatureBasic targetCreature)
	{
		yield return new WaitForSeconds(delay);
		StartCoroutine(PanelAlphaControl(true, timeAlphaDuration, false));
		
		setTargetInfo(targetCreature);

		yield return new WaitForSeconds(2.7f + addBossInfoDelay);
		yield return new WaitForSeconds(timeAlphaDuration);

		StartCoroutine(checkMonsterInfo());
	}

	private IEnumerator PanelAlphaControl(bool isOn, float durationTime, bool isFinishCallback, float delay = 0f)
	{
		// The delay uses scaled time, while the fade itself uses unscaled time.
		yield return new WaitForSeconds(delay);

		float startValue	= 0f;
		float endValue		= 1f;
		if (!isOn) {
			// Fading out takes half the base duration and fading in takes one and a half times it;
			// with 0.3 that gives 0.15 s and 0.45 s.
			durationTime	*= 0.5f;
			startValue		= 1f;
			endValue		= 0f;
		}
		else {
			durationTime	*= 1.5f;
		}

		float lerpTime		= durationTime;
		float currentLerpTime = 0f;
		bool isFinish		= false;

		for (;;)
		{
			currentLerpTime += Time.unscaledDeltaTime;
			// The elapsed time is clamped to the end, so the last frame sets alpha to exactly
			// endValue before the loop exits.
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			// lerpTime to percentage
			float t = currentLerpTime / lerpTime;
			if (isOn) {
				// Sine eases the fade-in out and cosine eases the fade-out in. For example,
				// halfway through a fade-in t is sin(π/4), about 0.71.
				t = Mathf.Sin(t * Mathf.PI * 0.5f);
			}
			else {
				t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			}

			// UI Value Lerp
			thisPanel.alpha = Mathf.Lerp(startValue, endValue, t);
			
			if (isFinish) {
				if (isFinishCallback)
					CallFinishDelegate();

				break;
			}
			
			yield return null;
		}
	}
	#endregion
	private void CallFinishDelegate()
	{
		// The callback is invoked without a check, so StartMonsterInfo must be given a non-null
		// delegate.
		finishDelegate();
	}
}
