/*
 * Slides AnimationObj vertically from StartPosY to EndposY over 0.3 seconds when CallFromPopup is
 * invoked, and blocks input with Popup_Prevent until the slide ends. CallFromPopup resets the
 * position and starts MoveAni. MoveAni waits two frames, fires InCallback, then drives an iTween
 * value tween from 0 to 1 through onUpdateMoveEvent. FinishMoveOn runs on the tween's completion,
 * or at once when AnimationObj is unset; it marks the animation ended, releases the block and runs
 * the end callback. AnimObjTrans is cached in onInit, so onInit must run before CallFromPopup.
 */
using UnityEngine;
using System.Collections;

public class Ctrl_UpDownAnimation : Ctrl_Class {

	bool		_IsEndAnimation;
	protected bool IsEndAnimation { get {return _IsEndAnimation; } }

	float		AnimationDuration { get { return 0.3f; } }

	float			BgOriginAlphaValue { get; set; }

	public float	StartPosY;
	public float	EndposY;
	public GameObject	AnimationObj;

	private Transform AnimObjTrans;

	protected override void onInit()
	{
		base.onInit();
		_IsEndAnimation = false;
		
		if(AnimationObj != null)
		{
			AnimObjTrans = AnimationObj.transform;
		}
	}

	protected override void onStart()
	{
		base.onStart();
	}

	private bool UpdateEnable = true;
	public override void CallFromPopup()
	{
		OnStart();

		if(AnimationObj != null)
		{
			AnimObjTrans.localPosition = new Vector3(0.0f, StartPosY, 0.0f);
			_IsEndAnimation = false;
			StartCoroutine(MoveAni());
			PopupInstance<Popup_Prevent>.Show();
			UpdateEnable = false;
		}
		else
		{
			// With no object to move, it finishes at once so the end callback still runs.
			FinishMoveOn();
		}
	}

	IEnumerator MoveAni()
	{
		float	time = Time.realtimeSinceStartup;
		int WaitCount = 0;
		// One yield here plus one pass of the loop below gives two frames of delay before the
		// tween starts.
		yield return null;
		while (WaitCount < 1)
		{	
			WaitCount++;
			time = Time.realtimeSinceStartup;
			yield return null;
		}

		if(InCallback != null)InCallback();
		Hashtable ht = new Hashtable();

		ht.Add("looptype", iTween.LoopType.none);
		ht.Add("easetype", iTween.EaseType.easeOutCubic);
		ht.Add("time", AnimationDuration);	
		ht.Add("onupdatetarget", this.cachedGameObject);
		// iTween reaches onUpdateMoveEvent and FinishMoveOn by name on cachedGameObject, so
		// renaming either method stops the tween from moving the object or finishing.
		ht.Add("onupdate", "onUpdateMoveEvent");
		ht.Add("from", 0);
		ht.Add("to", 1);
	
		ht.Add("oncompletetarget", this.cachedGameObject);
		ht.Add("oncomplete", "FinishMoveOn");

		iTween.ValueTo(this.cachedGameObject, ht);
	}
	
	protected virtual void onUpdateMoveEvent(float value)
	{
		// Maps the 0→1 tween value onto StartPosY→EndposY: with StartPosY -200, EndposY 0 and
		// value 0.5, y = 0 + (-200)(0.5) = -100.
		AnimObjTrans.localPosition = new Vector3(0.0f, EndposY + (StartPosY - EndposY) * (1.0f-value), 0.0f);
	}

	protected virtual void FinishMoveOn()
	{
		_IsEndAnimation = true;
		PopupInstance<Popup_Prevent>.Hide();

		if(EndCallback != null)
			DoEndCallback();
	}

	protected virtual void onExitMoveEvent()
	{
	}
	
	protected virtual void ResponseExit()
	{
	}
	
	void OnStart()
	{
		if(AnimObjTrans != null)
			AnimObjTrans.localPosition = new Vector3(0.0f, StartPosY, 0.0f);
		UpdateEnable = true;
	}

	void OnDisable()
	{

	}
}
