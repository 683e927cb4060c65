/*
 * Controls the world map scroll view and its zoom onto an area. It registers itself as the static
 * MapObj, gathers the WorldMapMapObj children of the scroll view, and InitWorldMapOpen sorts them
 * by AreaNo and styles each from the player's StageData. FocusMap and the tween handlers grow the
 * scroll view to twice its scale while sliding the chosen area into place, hand a return callback
 * to the caller, and later play the motion backwards to the saved position. Zoom and return share
 * MoveEventPos, MoveGapTime and the stored callbacks, so only one zoom is tracked at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WorldMapObj : SceneObj
{
	/// <summary>
	/// Set in onInit; area objects and WorldMapScene reach the map through it, so the map must be
	/// initialised before they use it.
	/// </summary>
	private static WorldMapObj _MapObj;
	public static WorldMapObj MapObj { get { return _MapObj; } }
	
	public GameObject parent;

	public UIScrollView MapScroll;
	public UIParent NaviParent;
    public UISprite MapBg;

	public List<WorldMapMapObj> WorldMapMapList;

	private Vector3 MoveEventPos;
	private Vector3 MoveReturnPos;
	/// <summary>
	/// Tween value from the previous update; each step moves by the difference to the new value so
	/// the steps add up to the whole offset.
	/// </summary>
	private float MoveGapTime;
	
	private System.Action<System.Action> MoveEventFinishCallback;
	private System.Action<float> _StageCallback;

	protected override void onInit()
	{
		base.onInit();
		_MapObj = this;

		WorldMapMapList = new List<WorldMapMapObj>();

		WorldMapMapObj[] MapArray = MapScroll.GetComponentsInChildren<WorldMapMapObj>();
		for(int i = 0; i < MapArray.Length; i++)
		{
			WorldMapMapList.Add(MapArray[i]);
		}
	}
	
	protected override void onStart()
	{
		base.onStart();

        AccountManager.Instance.Player.SelectedLastStage = null;
        InitFocusMap();
	}

    protected override void onEnter()
    {
        base.onEnter();

        ScenarioManager.Instance.CheckScenario(string.Empty, false);
        TutorialManager.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
        QuestBeginerManager.Instance.CheckForQuestBeginer();
    }

	public void InitWorldMapOpen()
	{
		Dictionary<int, List<int>>.Enumerator Enumer = AccountManager.Instance.Player.StageData.GetEnumerator();
		// Highest dungeon key in StageData, or 0 when it is empty; passed to each area as the one
		// that may show the new-area badge.
		int LastDungeonNo = 0;
		while(Enumer.MoveNext())
		{
			LastDungeonNo = Mathf.Max(Enumer.Current.Key, LastDungeonNo);
		}

		// Sorting by AreaNo keeps index AreaNo - 1 pointing at the previous area, which
		// WorldMapMapObj.onClickArea depends on.
		WorldMapMapList.Sort((x, y) =>
	    {
	    	return x.AreaNo.CompareTo(y.AreaNo);
	    });

		for(int i = 0; i < WorldMapMapList.Count; ++i)
		{
			WorldMapMapList[i].setArea(LastDungeonNo);
		}
	}

	private void InitFocusMap()
	{
		// Fixed starting offset of the scroll view, reapplied after a zoom during the scenario
		// tutorial.
		MapScroll.MoveRelative(new Vector3(15f, 264f, 0f));
	}
	
	private Vector3 getMapPos(Vector3 Pos)
	{
		// Clamps a position to half the room the background has beyond the screen; e.g. a
		// 2000-wide background on a 1280 screen allows x from -360 to 360.
		int width = (MapBg.width - SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth) / 2;
		int height = (MapBg.height - SingleInstance<PopupManager>.Instance.DefineScreenHeight) / 2;
		Pos.x = Mathf.Max(-width, Mathf.Min(width, Pos.x));
		Pos.y = Mathf.Max(-height, Mathf.Min(height, Pos.y));
		return Pos;
	}

	public void onClickTest()
	{
		SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.TEST_MODE, null, null, true, true);
	}

	public void FocusMap(Vector3 FocusPos, System.Action<System.Action> FinishCallback, System.Action<float> StageCallback)
	{
		// The scroll view ends at scale 2, so the area's offset is doubled: FocusPos (100, 50)
		// with the scroll at (-20, 0) gives a move of (-160, -100).
		MoveEventPos = -(FocusPos + MapScroll.cachedTransform.localPosition) * 2f;
		_StageCallback = StageCallback;
		MoveGapTime = 0f;

		MoveEventFinishCallback = FinishCallback;
		
		MoveReturnPos = MapScroll.cachedTransform.localPosition;

		StartCoroutine(WaitForMoveEvent());
	}
	
	private IEnumerator WaitForMoveEvent()
	{
		// Delays by two frames, then tweens 0 to 1 over 0.4 s; iTween calls the named update and
		// complete methods on this object.
		yield return 0;
		yield return 0;
		
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
				
		Hashtable ValueTo = new Hashtable();
		ValueTo.Add("looptype", iTween.LoopType.none);
		ValueTo.Add("easetype", iTween.EaseType.easeOutCubic);
		ValueTo.Add("time", 0.4f);
		ValueTo.Add("onupdatetarget", cachedGameObject);
		ValueTo.Add("onupdate", "onUpdateMoveEvent");
		ValueTo.Add("oncompletetarget", cachedGameObject);
		ValueTo.Add("oncomplete", "onCompleteMoveEvent");
		ValueTo.Add("from", 0f);
		ValueTo.Add("to", 1f);
		iTween.ValueTo(cachedGameObject, ValueTo);
	}
	
	private void onUpdateMoveEvent(float value)
	{
		// Moves by this step's share of the total, e.g. value 0.3 to 0.5 moves 0.2 of
		// MoveEventPos, while scale grows from 1 to 2.
		Vector3 MovePosVec = MoveEventPos * (value - MoveGapTime);
		_StageCallback(value);
		MoveGapTime = value;
		MapScroll.MoveRelative(MovePosVec);
		MapScroll.cachedTransform.localScale = new Vector3(1f + value, 1f + value, 1f + value);
	}
	
	private void onCompleteMoveEvent()
	{
		// The caller receives MapReturnCallback to run when the popup exits.
		MoveEventFinishCallback(MapReturnCallback);

        if (GameManager.Instance.IsScenarioTutorialOn == true)
        {
            InitFocusMap();
        }
	}

	private void MapReturnCallback()
	{
		// Return offset runs from the current position back to the saved one, and MoveGapTime
		// starts at 1 because the return tween goes from 1 to 0.
		MoveEventPos = MoveReturnPos - MapScroll.cachedTransform.localPosition;
		MoveGapTime = 1f;
		StartCoroutine(WaitForReturnEvent());
	}
	
	private IEnumerator WaitForReturnEvent()
	{
		// Popup_Prevent stays up for the whole return and is hidden in onCompleteReturnEvent.
		PopupInstance<Popup_Prevent>.Show();
		yield return 0;
		Hashtable ValueTo = new Hashtable();
		ValueTo.Add("looptype", iTween.LoopType.none);
		ValueTo.Add("easetype", iTween.EaseType.easeInCubic);
		ValueTo.Add("time", 0.4f);
		ValueTo.Add("onupdatetarget", cachedGameObject);
		ValueTo.Add("onupdate", "onUpdateReturnEvent");
		ValueTo.Add("oncompletetarget", cachedGameObject);
		ValueTo.Add("oncomplete", "onCompleteReturnEvent");
		ValueTo.Add("from", 1f);
		ValueTo.Add("to", 0f);
		iTween.ValueTo(cachedGameObject, ValueTo);
	}
	
	private void onUpdateReturnEvent(float value)
	{
		Vector3 MovePosVec = MoveEventPos * (MoveGapTime - value);
		_StageCallback(value);
		MoveGapTime = value;
		MapScroll.MoveRelative(MovePosVec);
		MapScroll.cachedTransform.localScale = new Vector3(1f + value, 1f + value, 1f + value);
	}
	
	private void onCompleteReturnEvent()
	{
		// The exit callback is cleared before the stage info popup is hidden.
		PopupInstance<Popup_StageInfo>.ActivePopup().ExitAnimationCallback = null;
		PopupInstance<Popup_StageInfo>.Hide();
			
		PopupInstance<Popup_Prevent>.Hide();
	}
	
	public void Lobby()
	{
		AudioClip click = Resources.Load<AudioClip>(SoundManager.ButtonClickPath);
		SingleInstance<SoundManager>.Instance.playEffect(click, true);
		Scene.ShowScene("LobbyScene", false);
	}
}
