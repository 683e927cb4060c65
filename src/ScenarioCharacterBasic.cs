/*
 * Base popup for scripted scenario scenes. It finds the event, background, character and effect
 * panels under its own transform, stores the event area under key -1 and the main camera under key
 * -2, and keeps every spawned character in one dictionary by unique number plus one of three row
 * lists. Subclasses build a scene with ReadyBg and ReadySpineAdd, then drive it with the SetMove
 * and SetView helpers. These run one move coroutine per GameObject and call UpdateOrder every 0.2
 * seconds while any character is walking. Overlay sprites and labels come from a pool that grows
 * on demand and is released with ClearEffectWigetObj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ScenarioCharacterBasic : PopupInstance<ScenarioCharacterBasic>
{
	/// <summary>
	/// Sets the shared popup flags for this type before any instance exists: prevent touch on,
	/// background and background exit off.
	/// </summary>
	static ScenarioCharacterBasic()
	{
		PopupInstance<ScenarioCharacterBasic>._IsPreventTouch = true;
		PopupInstance<ScenarioCharacterBasic>._IsBg = false;
		PopupInstance<ScenarioCharacterBasic>._IsBgExit = false;
	}

	/// <summary>
	/// Pool of overlay objects. It stays null until GetAbleScenarioEffectObj first runs, and it
	/// only ever grows.
	/// </summary>
	private List<ScenarioEffectObj> ScenarioEffectObjList = null;
	protected GameObject eventArea = null;
	protected UIPanel bgAreaPanel = null;
	protected UIPanel characterAreaPanel = null;
	protected UIPanel effectAreaPanel = null;
	protected Common_Cached uiWigetArea = null;
	protected UISprite lightTop = null;
	protected UISprite lightBottom = null;

	protected int scMainNo = 0;
	protected int scSubNo = 0;
	protected int scTalkCount = 0;
	protected string scEventInfo = null;
	protected bool scIsNoneShineEffect = false;

	/// <summary>
	/// Every scene object by unique number: -1 is the event area, -2 is the main camera, and the
	/// rest come from ReadySpineAdd. Add throws on a repeated key, so numbers must be unique per
	/// popup.
	/// </summary>
	private Dictionary<int, ScenarioBasicData> allBasicDataDic = new Dictionary<int, ScenarioBasicData>();
	/// <summary>
	/// Running move coroutine per GameObject, so a new move on the same object can stop the old
	/// one.
	/// </summary>
	private Dictionary<GameObject, IEnumerator> rutineRatorDic = new Dictionary<GameObject, IEnumerator>();

	/// <summary>
	/// Characters grouped by row 1 to 3. ReadySpineAdd and CheckLineChange keep a character in the
	/// list matching its characterData.spineLine.
	/// </summary>
	private List<ScenarioBasicData> charSpineList1 = new List<ScenarioBasicData>();
	private List<ScenarioBasicData> charSpineList2 = new List<ScenarioBasicData>();
	private List<ScenarioBasicData> charSpineList3 = new List<ScenarioBasicData>();
	protected float lineHeight1 = 0;
	protected float lineHeight2 = 0;
	protected float lineHeight3 = 0;
	/// <summary>
	/// Number of character moves in progress. The periodic UpdateOrderRator runs while it is above
	/// zero.
	/// </summary>
	private int spineMovingCount = 0;

	protected string mainLayer = "Interface";
	/// <summary>
	/// Current zoom coroutine. It clears itself on completion, or SetViewZoom clears it before
	/// starting another.
	/// </summary>
	private IEnumerator zoomRator = null;

	private ScenarioMakerInfo scMakerInfo = null;
	private ShakeScript shakeScript = null;

	protected override void onInit()
	{
		base.onInit();
		OnStart();

		// Rows are 75 units apart starting at -300, giving -300, -225 and -150, so row 1 is lowest
		// on screen.
		int distance = 75;
		lineHeight1 = -300f;
		lineHeight2 = lineHeight1 + (distance * 1);
		lineHeight3 = lineHeight1 + (distance * 2);
		this.IsPreventHide = true;
	}

	public virtual void OnStart()
	{
		// These lookups need the prefab to contain these exact child paths; Transform.Find returns
		// null otherwise and the following member access fails.
		shakeScript = NGUITools.AddMissingComponent<ShakeScript>(gameObject);
		eventArea = cachedTransform.Find("EventArea").gameObject;
		bgAreaPanel = cachedTransform.Find("EventArea/BgArea").gameObject.GetComponent<UIPanel>();
		characterAreaPanel = cachedTransform.Find("EventArea/CharacterArea").gameObject.GetComponent<UIPanel>();
		effectAreaPanel = cachedTransform.Find("EventArea/EffectArea").gameObject.GetComponent<UIPanel>();
		uiWigetArea = cachedTransform.Find("EventArea/UIWigetArea").gameObject.GetComponent<UIWidget>();

		lightTop = cachedTransform.Find("HighLightArea/TopLight").gameObject.GetComponent<UISprite>();
		lightBottom = cachedTransform.Find("HighLightArea/BottomLight").gameObject.GetComponent<UISprite>();

		// The -1 entry needs eventArea, found above, so this must stay last.
		BasicDataSetting();
	}

	public virtual void SetScenarioPlayEvent(int mainNo, int subNo, int talkCount, string eventInfo , bool isNoneShineEffect = false)
	{
		
	}

	public virtual void SetScenarioTalkEvent(int mainNo, int subNo, int talkCount, string eventInfo = null)
	{

	}

	/// <summary>
	/// Adds the two fixed entries the helpers look up by key: the event area as -1, used by the
	/// SetView helpers, and the main camera as -2. A second call would throw on the duplicate keys.
	/// </summary>
	void BasicDataSetting()
	{
		ScenarioBasicData bgData = new ScenarioBasicData();
		bgData.spineGameobj = eventArea;
		bgData.spineTransform = eventArea.transform;
		bgData.unickNo = -1;

		ScenarioBasicData camerData = new ScenarioBasicData();
		camerData.spineGameobj = Camera.main.gameObject;
		camerData.spineTransform = Camera.main.transform;
		camerData.camera = Camera.main;
		camerData.unickNo = -2;

		allBasicDataDic.Add(bgData.unickNo, bgData);
		allBasicDataDic.Add(camerData.unickNo, camerData);
	}

	//---------------------------------------------------------------------
	//----------------------------- Error Log -----------------------------
	//---------------------------------------------------------------------
	protected void ErrorLog()
	{
	}

	//---------------------------------------------------------------------
	//--------------------------- AddData Event ---------------------------
	//---------------------------------------------------------------------
	protected void ReadyBg(int MainNo, int SubNo)
	{
		SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.Hide();

		// Example: MainNo 0 and SubNo 11 load
		// Prefabs/PlayGame/Stage/StageMaker/Stage0/StageBg0_11_Maker from Resources.
		string path = CommonNew.StrBuilder1.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/Stage{0}/StageBg{1}_{2}_Maker", MainNo, MainNo, SubNo).ToString();
		GameObject bgSprite = Resources.Load<GameObject>(path);
		//스프라이트 받아서 추가해준다.
		bgSprite = NGUITools.AddChild(bgAreaPanel.cachedGameObject, bgSprite);

		bgSprite.transform.localScale = new Vector3(1f, 1f, 1f);
		ChangeLayers(bgSprite, mainLayer);
		// The background draws one sorting order behind the character panel, and its inner effect
		// panel is matched to it. The loaded prefab must carry a StageBgEffect component.
		bgAreaPanel.sortingOrder = (characterAreaPanel.sortingOrder - 1);

		StageBgEffect stageBgEffect = bgSprite.GetComponent<StageBgEffect>();
		stageBgEffect.BgPanel.sortingOrder = bgAreaPanel.sortingOrder;
		stageBgEffect.IsScenarioBg = true;
	}

	/// <summary>
	/// Spawns a character spine, places it on the given row at a random x, and stores it under
	/// unikNo. unikNo must not already be a key, including -1 and -2; otherwise Add throws after
	/// the spine has been created and added to its row list.
	/// </summary>
	protected void ReadySpineAdd(int unikNo, int charNo, int line, int addFlyHeight = 0, float eventSoundVolume = 1.0f)
	{
		ScenarioBasicData basicData = new ScenarioBasicData();
		ScenarioCharSpineData charData = new ScenarioCharSpineData();
		charData.spineNo = charNo;
		charData.spineLine = line;
		charData.spineAddFlyHeight = addFlyHeight;
		charData.ability = new Creature(charNo);

		GameObject spineGameobj = SpineManager.Instance.CreateCharacterSpine(charNo, 0);
		Transform spineTransform = spineGameobj.transform;
		spineTransform.parent = characterAreaPanel.cachedTransform;
		spineTransform.localScale = new Vector3(1, 1, 1);

		switch (charData.spineLine)
		{
			// Random.Range with ints excludes the maximum, so x is -100 to 99. y is the row height
			// plus the fly height, so row 2 with fly 40 gives -185. For a line outside 1 to 3 the
			// position is not set.
			case 1: spineTransform.localPosition = new Vector3(UnityEngine.Random.Range(-100, 100), lineHeight1 + charData.spineAddFlyHeight, 0); break;
			case 2: spineTransform.localPosition = new Vector3(UnityEngine.Random.Range(-100, 100), lineHeight2 + charData.spineAddFlyHeight, 0); break;
			case 3: spineTransform.localPosition = new Vector3(UnityEngine.Random.Range(-100, 100), lineHeight3 + charData.spineAddFlyHeight, 0); break;
		}

		basicData.unickNo = unikNo;
		basicData.spineGameobj = spineGameobj;
		basicData.spineTransform = spineTransform;
		basicData.spineSkeleton = spineGameobj.GetComponent<SkeletonAnimation>();
		basicData.spineSkeleton.state.SetAnimation(0, ("idle"), true);
		// Lower rows draw on top: row 1 gets panel order +3, row 2 gets +2 and row 3 gets +1.
		basicData.spineSortingOrder = characterAreaPanel.sortingOrder + (4 - line);
		basicData.spineSkeleton.GetComponent<Renderer>().sortingOrder = basicData.spineSortingOrder;
		basicData.characterData = charData;

		// A line outside 1 to 3 still gets a dictionary entry but joins no row list.
		switch (line)
		{
			case 1: charSpineList1.Add(basicData); break;
			case 2: charSpineList2.Add(basicData); break;
			case 3: charSpineList3.Add(basicData); break;
		}

		basicData.initData();
		allBasicDataDic.Add(basicData.unickNo, basicData);
		// Sound events are attached after initData, using the bundle named for the character
		// number, such as Sound_GamePlay_Character_12 for number 12.
		AddSoundEventData(basicData, CommonNew.StrBuilder1.AppendFormat("Sound_GamePlay_Character_{0}", charData.spineNo).ToString(), 2, eventSoundVolume);
	}

	/// <summary>
	/// Each call adds a new SpineSoundEvent component on basicData's cached object and links it to
	/// the skeleton; fileSplitPos is passed through unchanged.
	/// </summary>
	void AddSoundEventData(ScenarioBasicData basicData, string bundleName, int fileSplitPos, float eventSoundVolume = 1.0f)
	{
		SpineSoundEvent soundSpine = basicData.commonCached.cachedGameObject.AddComponent<SpineSoundEvent>();
		soundSpine.SetSpineSoundEvent(basicData.spineSkeleton, bundleName, fileSplitPos, true);
		basicData.soundEvent = soundSpine;
		soundSpine.eventSoundVolume = eventSoundVolume;
	}
	//---------------------------------------------------------------------
	//----------------------------- Order Sort ----------------------------
	//---------------------------------------------------------------------
	protected void UpdateOrder()
	{
		UpdateLineOrder(1);
		UpdateLineOrder(2);
		UpdateLineOrder(3);
	}

	/// <summary>
	/// Returns the live list for rows 1 to 3, or null for any other number.
	/// </summary>
	protected List<ScenarioBasicData> GetCharacterLineList(int line)
	{
		List<ScenarioBasicData> lineList = null;
		switch (line)
		{
			case 1: lineList = charSpineList1; break;
			case 2: lineList = charSpineList2; break;
			case 3: lineList = charSpineList3; break;
		}
		return lineList;
	}

	/// <summary>
	/// Never returns null. A missing key logs a message and yields a fresh ScenarioBasicData that
	/// is not stored, so changes to it affect nothing in the scene.
	/// </summary>
	protected ScenarioBasicData GetCharacterData(int unickNo)
	{
		ScenarioBasicData reData = null;
		if (allBasicDataDic.TryGetValue(unickNo, out reData))
		{
			return reData;
		}
		reData = new ScenarioBasicData();
		Debug.Log("GetLineData null ! unickNo = " + unickNo);
		return reData;
	}

	/// <summary>
	/// Moves characters whose ground height has crossed into another row's band. At or below row 1
	/// height means row 1, at or above row 3 height means row 3, and anything between means row 2.
	/// Example: y -200 with fly height 20 gives ground -220, which is row 2.
	/// </summary>
	void CheckLineChange(int line)
	{
		List<ScenarioBasicData> lineList = GetCharacterLineList(line);
		for (int i = 0; i < lineList.Count; i++)
		{
			ScenarioBasicData tepmData = lineList[i];
			// Subtracting the fly height judges a flying character by the row it stands on; the
			// casts truncate toward zero.
			int virtualYPos = (int)tepmData.spineTransform.localPosition.y - tepmData.characterData.spineAddFlyHeight;
			int virtualLine = tepmData.characterData.spineLine;
			if (virtualYPos <= (int)lineHeight1)
			{
				virtualLine = 1;
			}
			else if (virtualYPos >= (int)lineHeight3)
			{
				virtualLine = 3;
			}
			else
			{
				virtualLine = 2;
			}

			if (virtualLine != tepmData.characterData.spineLine)
			{
				// Stepping i back keeps the element that slid into this slot from being skipped.
				lineList.RemoveAt(i);
				i--;
				tepmData.characterData.spineLine = virtualLine;
				GetCharacterLineList(tepmData.characterData.spineLine).Add(tepmData);
			}
		}
	}

	void UpdateLineOrder(int line)
	{
	}
	//---------------------------------------------------------------------
	//-------------------------------- Event ------------------------------
	//---------------------------------------------------------------------
	//Camera Zoom
	IEnumerator cameraZoomRator(ScenarioBasicData basicData, ScenarioEaseType easeType, float toSize, float duration)
	{
		float lerpTime = duration;
		float currentLerpTime = 0f;

		Vector3 startSize = basicData.spineTransform.localScale;
		Vector3 finishSize = new Vector3(toSize, toSize, 1);

		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			// Clamping the elapsed time makes the last frame land exactly on t = 1 and marks the
			// end.
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			// Each easing curve maps 0..1 to 0..1. At t = 0.5, easeIn gives about 0.293, easeOut
			// about 0.707 and easeInOut 0.5; any other type stays linear.
			switch (easeType)
			{
				case ScenarioEaseType.easeIn: t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f); break;
				case ScenarioEaseType.easeOut: t = Mathf.Sin(t * Mathf.PI * 0.5f); break;
				case ScenarioEaseType.easeInOut: t = t * t * (3 - 2 * t); break;
			}

			Vector3 toValue = Vector3.Lerp(startSize, finishSize, t);
			basicData.spineTransform.localScale = toValue;

			if (isFinish)
			{
				// The exact end scale is written so the easing leaves no residue, and the field is
				// cleared to show that no zoom is running.
				basicData.spineTransform.localScale = finishSize;
				zoomRator = null;
				break;
			}
			yield return null;
		}

	}
	//Spine FaceTo
	protected void SetSpineFaceTo(Transform spineTransform, ScenarioFace toFace)
	{
		Vector3 targetScale = spineTransform.localScale;
		switch (toFace)
		{
			case ScenarioFace.right:
				if (targetScale.x > 0)
				{
					targetScale.x *= -1;
				}
				spineTransform.localScale = targetScale;
				break;
			case ScenarioFace.left:
				if (targetScale.x < 0)
				{
					targetScale.x *= -1;
				}
				spineTransform.localScale = targetScale;
				break;
		}
	}

	//Camera Zoom
	protected void SetViewZoom(ScenarioEaseType easeType, float toSize, float duration)
	{
		if (zoomRator != null)
		{
			StopCoroutine(zoomRator);
			zoomRator = null;
		}

		ScenarioBasicData basicData = GetCharacterData(-1);
		zoomRator = cameraZoomRator(basicData, easeType, toSize, duration);
		StartCoroutine(zoomRator);
	}

	/// <summary>
	/// Moves the event area entry (-1). MoveHash negates the target for it, so asking for x 100
	/// puts the area at x -100 and shifts the content the opposite way.
	/// </summary>
	protected void SetViewMoveTo(Vector3 toPos, float duration, ScenarioEaseType easeType = ScenarioEaseType.linear)
	{
		MoveHash(ScenarioMoveType.moveTo, GetCharacterData(-1), toPos, duration, easeType, false);
	}

	protected void SetViewMoveBy(Vector3 toPos, float duration, ScenarioEaseType easeType = ScenarioEaseType.linear)
	{
		// The target is made relative to the area's position before MoveHash negates it. With the
		// area at x 20, a toPos x of 50 becomes 30 and then -30.
		toPos = toPos - GetCharacterData(-1).spineTransform.localPosition;
		MoveHash(ScenarioMoveType.moveBy, GetCharacterData(-1), toPos, duration, easeType, false);
	}

	protected void SetMoveTo(ScenarioBasicData basicData, Vector3 toPos, float duration, ScenarioEaseType easeType = ScenarioEaseType.linear, bool isAutoFace = true)
	{
		MoveHash(ScenarioMoveType.moveTo, basicData, toPos, duration, easeType, isAutoFace);
	}

	protected void SetMoveBy(ScenarioBasicData basicData, Vector3 toPos, float duration, ScenarioEaseType easeType = ScenarioEaseType.linear, bool isAutoFace = true)
	{
		// The offset becomes an absolute target here, so MoveHash and MoveActionRator always
		// receive absolute positions. From x 50, an offset of -30 targets x 20.
		toPos = toPos + basicData.spineTransform.localPosition;
		MoveHash(ScenarioMoveType.moveBy, basicData, toPos, duration, easeType, isAutoFace);
	}

	/// <summary>
	/// Starts every tweened move. It replaces any move already running on the same GameObject. For
	/// character spines it also switches to the run animation, counts the move, and can turn the
	/// character toward the destination before the coroutine starts.
	/// </summary>
	private void MoveHash(ScenarioMoveType moveType, ScenarioBasicData targetBasicData, Vector3 toPos, float duration, ScenarioEaseType easeType = ScenarioEaseType.linear, bool isAutoFace = true)
	{
		// The event area is recognised by name and its target is negated, turning view coordinates
		// into content coordinates.
		if (targetBasicData.spineGameobj.name.CompareTo(eventArea.name) == 0)
		{
			toPos *= -1;
		}

		bool isCharacterSpine = false;
		// Character spines are recognised by the instantiated prefab's name, which Unity suffixes
		// with (Clone).
		if (targetBasicData.spineGameobj.name.CompareTo("ChaSkeletonAnimation(Clone)") == 0)
		{
			isCharacterSpine = true;
		}

		GameObject targetGobj = targetBasicData.spineGameobj;

		IEnumerator checkRator = null;
		// Removing the old entry first keeps one entry per object, so the Add below cannot hit a
		// duplicate key.
		if (rutineRatorDic.TryGetValue(targetGobj, out checkRator))
		{
			StopCoroutine(checkRator);
			rutineRatorDic.Remove(targetGobj);
		}

		IEnumerator rator = MoveActionRator(targetBasicData.spineTransform, toPos, duration, easeType);
		rutineRatorDic.Add(targetGobj, rator);

		if (isCharacterSpine)
		{
			SkeletonAnimation spineSceneSkeleton = targetGobj.GetComponent<SkeletonAnimation>();
			spineMovingCount++;
			// The first concurrent character move starts the periodic order update. It is started
			// by name so that SpineMoveToFinish can stop it by the same name.
			if (spineMovingCount == 1)
			{
				StartCoroutine("UpdateOrderRator");
			}
			spineSceneSkeleton.state.SetAnimation(0, ("run"), true);
			switch (moveType)
			{
				case ScenarioMoveType.moveTo:
					if (isAutoFace)
					{
						// Facing is decided against the current position before anything moves; an
						// equal x counts as left.
						if (toPos.x > targetBasicData.spineTransform.localPosition.x)
						{
							SetSpineFaceTo(targetBasicData.spineTransform, ScenarioFace.right);
						}
						else
						{
							SetSpineFaceTo(targetBasicData.spineTransform, ScenarioFace.left);
						}
					}
					break;
				case ScenarioMoveType.moveBy:
					if (isAutoFace)
					{
						// toPos is already absolute here because SetMoveBy added the position, so
						// this difference is the original offset.
						float moveVal = toPos.x - targetBasicData.spineTransform.localPosition.x;
						if (moveVal > 0)
						{
							SetSpineFaceTo(targetBasicData.spineTransform, ScenarioFace.right);
						}
						else
						{
							SetSpineFaceTo(targetBasicData.spineTransform, ScenarioFace.left);
						}
					}
					break;
			}
		}
		StartCoroutine(rator);
	}

	/// <summary>
	/// Tweens localPosition from its value when the coroutine starts to toPos, with the same
	/// clamped time and easing as the zoom. It then removes its dictionary entry and hands off to
	/// SpineMoveToFinish.
	/// </summary>
	IEnumerator MoveActionRator(Transform targetTransform, Vector3 toPos, float duration, ScenarioEaseType easeType = ScenarioEaseType.linear)
	{
		bool isCharacterSpine = false;
		if (targetTransform.name.CompareTo("ChaSkeletonAnimation(Clone)") == 0)
		{
			isCharacterSpine = true;
		}

		float lerpTime = duration;
		float currentLerpTime = 0f;

		Vector3 startPos = targetTransform.localPosition;
		Vector3 finishPos = toPos;

		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			switch (easeType)
			{
				case ScenarioEaseType.easeIn: t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f); break;
				case ScenarioEaseType.easeOut: t = Mathf.Sin(t * Mathf.PI * 0.5f); break;
				case ScenarioEaseType.easeInOut: t = t * t * (3 - 2 * t); break;
			}

			targetTransform.localPosition = Vector3.Lerp(startPos, finishPos, t);

			if (isFinish)
			{
				targetTransform.localPosition = finishPos;
				IEnumerator checkRator = null;
				GameObject targetGobj = targetTransform.gameObject;
				// The entry is removed here only when the move ends by itself; a replaced move was
				// already removed by MoveHash.
				if (rutineRatorDic.TryGetValue(targetGobj, out checkRator))
				{
					rutineRatorDic.Remove(targetGobj);
				}
				SpineMoveToFinish(targetGobj, isCharacterSpine);
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Only character moves were counted, so other targets skip this. A character still in a run
	/// animation returns to idle, while any other animation set during the move is kept.
	/// UpdateOrder runs once more, and the periodic update stops when no character is moving.
	/// </summary>
	private void SpineMoveToFinish(GameObject targetData, bool isCharacterSpine)
	{
		if (isCharacterSpine)
		{
			SkeletonAnimation spineSceneSkeleton = targetData.GetComponent<SkeletonAnimation>();
			spineMovingCount--;
			if (spineSceneSkeleton.AnimationName.Contains("run"))
			{
				spineSceneSkeleton.state.SetAnimation(0, ("idle"), true);
			}
			UpdateOrder();
			if (spineMovingCount == 0)
			{
				StopCoroutine("UpdateOrderRator");
			}
		}
	}

	/// <summary>
	/// Calls UpdateOrder every 0.2 seconds until it is stopped by name.
	/// </summary>
	IEnumerator UpdateOrderRator()
	{
		while (true)
		{
			UpdateOrder();
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Resolves the layer name once and applies it to the object and all its descendants
	/// recursively.
	/// </summary>
	protected void ChangeLayers(GameObject go, string name)
	{
		ChangeInnerLayers(go, LayerMask.NameToLayer(name));
	}

	void ChangeInnerLayers(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform childGO in go.transform)
		{
			ChangeInnerLayers(childGO.gameObject, layer);
		}
	}

	protected void StartHighLightEffect()
	{
		Hashtable itweenData = new Hashtable();
		itweenData.Add("looptype", iTween.LoopType.none);
		itweenData.Add("islocal", true);
		itweenData.Add("easetype", iTween.EaseType.easeInOutQuart);
		itweenData.Add("time", 3.0f);
		// Clone copies the shared options so each MoveTo gets its own position key: top to local y
		// 440, bottom to -440, over 3 seconds.
		Hashtable topData = (Hashtable)itweenData.Clone();
		Hashtable bottomData = (Hashtable)itweenData.Clone();
		topData.Add("position", new Vector3(0, 440, 0));
		bottomData.Add("position", new Vector3(0, -440, 0));

		iTween.MoveTo(lightTop.gameObject, topData);
		iTween.MoveTo(lightBottom.gameObject, bottomData);
	}

	//---------------------------------------------------------------------
	//--------------------------- ScenarioMaker ---------------------------
	//---------------------------------------------------------------------
	private void SetScenarioMaker()
	{
	}

	private void ScenarioMakerListener(ScenarioMakerInfo prevMakerInfo)
	{
	}

	/// <summary>
	/// Instant counterpart of the move helpers. moveTo sets the position, moveBy adds the offset to
	/// the current one, and facing is applied afterward; the move counter and any running move are
	/// left alone.
	/// </summary>
	protected void SetTargetPosition(ScenarioBasicData targetData, Vector3 toPos, ScenarioMoveType posType, ScenarioFace faceType)
	{
		switch (posType)
		{
			case ScenarioMoveType.moveTo:
				targetData.spineTransform.localPosition = toPos;
				break;
			case ScenarioMoveType.moveBy:
				targetData.spineTransform.localPosition = targetData.spineTransform.localPosition + toPos;
				break;
		}
		
		SetSpineFaceTo(targetData.spineTransform, faceType);
	}

	protected void SetShake(float duration, float amount, bool isForce = true)
	{
		shakeScript.setShake(duration, amount, isForce);
	}

	/// <summary>
	/// Returns the first pooled object with a matching Tag, whether in use or released, or null if
	/// none matches. The pool must exist from an earlier GetAble call.
	/// </summary>
	protected ScenarioEffectObj GetUsedObjectTag(int tag)
	{
		ScenarioEffectObj targetObj = ScenarioEffectObjList.Find(delegate (ScenarioEffectObj target)
		{
			return target.Tag == tag;
		});
		return targetObj;
	}

	/// <summary>
	/// Indexes the pool in creation order, counting released objects too; an out-of-range order
	/// throws.
	/// </summary>
	protected ScenarioEffectObj GetUsedObject(int order)
	{
		return ScenarioEffectObjList[order];
	}

	/// <summary>
	/// Takes a sprite object from the pool, loads the atlas from the bundle named strBundle (used
	/// as both bundle and asset name), and shows imageName at native size, fully opaque, at the
	/// centre. Its panel sits addOrder above the character panel, and isBgSize replaces the native
	/// size with a fixed 1396 by 775.
	/// </summary>
	protected ScenarioEffectObj GetAbleSprite(string strBundle,string imageName, bool isBgSize = false, int addOrder =0, int tagValue = 0)
	{
		ScenarioEffectObj reObj = GetAbleScenarioEffectObj(ScenarioEffectObj.ScenarioEffectObjType.SpriteObj);
		UIAtlas targetAtlasData = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(strBundle, strBundle);
		reObj.Tag = tagValue;
		reObj.ThisSprite.atlas = targetAtlasData;
		reObj.ThisSprite.spriteName = imageName;
		reObj.ThisSprite.MakePixelPerfect();
		reObj.ThisSprite.alpha = 1f;
		reObj.ThisSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;

		reObj.cachedTransform.localPosition = new Vector3(0, 0, 0);
		reObj.cachedTransform.localScale = new Vector3(1, 1, 1);
		reObj.thisPanel.sortingOrder = characterAreaPanel.sortingOrder + addOrder;
		if (isBgSize)
		{
			reObj.ThisSprite.width = 1396;
			reObj.ThisSprite.height = 775;
		}
		return reObj;
	}

	/// <summary>
	/// Takes a label from the pool with white outlined text, placed 100 units above centre. It
	/// starts at alpha 0, so it stays invisible until something raises the alpha.
	/// </summary>
	protected ScenarioEffectObj GetAbleLabel(string strText,NGUIText.Alignment alignment = NGUIText.Alignment.Center, int addOrder = 0)
	{
		ScenarioEffectObj reObj = GetAbleScenarioEffectObj(ScenarioEffectObj.ScenarioEffectObjType.LabelObj);
		reObj.ThisLabel.text = strText;
		reObj.ThisLabel.alignment = alignment;
		reObj.ThisLabel.color = Color.white;
		reObj.ThisWiget.alpha = 0f;
		reObj.thisPanel.sortingOrder = characterAreaPanel.sortingOrder + addOrder;

		reObj.ThisLabel.spacingY = 30;
		reObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
		reObj.ThisLabel.effectColor = Color.black;
		reObj.cachedTransform.localPosition = new Vector3(0, 100, 0);

		return reObj;
	}

	/// <summary>
	/// Reuses the first object of the requested type whose IsAble is false; otherwise it
	/// instantiates the matching prefab under the widget area and adds it to the pool. Either way
	/// the object is marked in use and its depth, pivot, position, scale and panel order are reset,
	/// so callers set only what differs.
	/// </summary>
	ScenarioEffectObj GetAbleScenarioEffectObj(ScenarioEffectObj.ScenarioEffectObjType type)
	{
		if (ScenarioEffectObjList == null)
		{
			ScenarioEffectObjList = new List<ScenarioEffectObj>();
		}

		ScenarioEffectObj insObj = null;

		for (int i = 0; i < ScenarioEffectObjList.Count; i++)
		{
			ScenarioEffectObj cachedObj = ScenarioEffectObjList[i];

			if (cachedObj.Type == type && !cachedObj.IsAble)
			{
				cachedObj.IsAble = false;
				insObj = cachedObj;
				break;
			}
		}

		if (insObj == null)
		{
			string path = string.Empty;
			// Only the label and sprite types have a prefab path.
			switch (type)
			{
				case ScenarioEffectObj.ScenarioEffectObjType.LabelObj:
					path = "Prefabs/Scenario/LabelObj";
					break;
				case ScenarioEffectObj.ScenarioEffectObjType.SpriteObj:
					path = "Prefabs/Scenario/SpriteObj";
					break;
			}
			var obj = Instantiate(Resources.Load(path), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			Transform trans = obj.transform;
			trans.parent = uiWigetArea.cachedTransform;
			insObj = obj.GetComponent<ScenarioEffectObj>();
			insObj.ThisWiget.depth = 0;
			ScenarioEffectObjList.Add(insObj);
		}

		insObj.IsAble = true;
		insObj.ThisWiget.depth = 0;
		insObj.ThisWiget.pivot = UIWidget.Pivot.Center;
		insObj.cachedTransform.localPosition = new Vector3(0, 0, 0);
		insObj.cachedTransform.localScale = new Vector3(1, 1, 1);

		insObj.thisPanel.sortingOrder = 0;
		insObj.thisPanel.depth = 0;
		return insObj;
	}

	/// <summary>
	/// Returns an object to the pool. It stops the object's coroutines through ClearAllRutine,
	/// clears label text, resets colour to white at alpha 0 and resets panel order. It then sets
	/// IsAble to false so the next GetAble call of that type can reuse it.
	/// </summary>
	protected void ClearEffectWigetObj(ScenarioEffectObj targetObj)
	{
		switch (targetObj.Type)
		{
			case ScenarioEffectObj.ScenarioEffectObjType.LabelObj:
				targetObj.ThisLabel.text = string.Empty;
				break;
		}

		targetObj.ClearAllRutine();
		targetObj.ThisWiget.color = Color.white;
		targetObj.ThisWiget.alpha = 0f;
		targetObj.IsAble = false;
		targetObj.thisPanel.sortingOrder = 0;
		targetObj.thisPanel.depth = 0;
	}
}
