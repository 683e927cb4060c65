/*
 * Popup base that slides AnimationObj between StartPosY and EndposY while fading the popup
 * background, both when opening and when closing. Each UIUpdate resets the object to StartPosY
 * with a transparent background, blocks input and runs MoveAni. MoveAni waits six frames, plays
 * the open sound, then tweens 0→1 through onUpdateMoveEvent to FinishMoveOn. onClickExit plays the
 * same tween 1→0 and only calls the base exit from ResponseExit once it completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Popup_UpDownAnimation<T> : PopupInstance<T> where T : Popup_UpDownAnimation<T> {

	bool		_IsEndAnimation;
	protected bool IsEndAnimation { get {return _IsEndAnimation; } }

	float		AnimationDuration { get { return 0.3f; } }

	/// <summary>
	/// Captured in onStart, so onStart must run before the first UIUpdate or the background fades
	/// in to 0.
	/// </summary>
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
		BgOriginAlphaValue = popupScript.Bg.alpha;
	}
	
	protected override void UIUpdate()
	{
		base.UIUpdate();

		if(AnimationObj != null)
		{
			AnimObjTrans.localPosition = new Vector3(0.0f, StartPosY, 0.0f);
			popupScript.Bg.alpha = 0.0f;
			_IsEndAnimation = false;
			StartCoroutine(MoveAni());
			PopupInstance<Popup_Prevent>.Show();
		}
		else
		{
			// With no object to move, the popup is marked finished at once.
			FinishMoveOn();
		}
	}

	protected virtual void PlayPopupSound()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false);
	}

	IEnumerator MoveAni()
	{
		float	time = Time.realtimeSinceStartup;
		int WaitCount = 0;
		yield return null;
		// One yield before the loop plus five in it gives six frames of delay.
		while (WaitCount < 5)
		{	
			WaitCount++;
			time = Time.realtimeSinceStartup;
			yield return null;
		}

		PlayPopupSound();

		Hashtable ht = new Hashtable();

		ht.Add("looptype", iTween.LoopType.none);
		ht.Add("easetype", iTween.EaseType.easeOutCubic);
		ht.Add("time", AnimationDuration);	
		ht.Add("onupdatetarget", this.cachedGameObject);
		ht.Add("onupdate", "onUpdateMoveEvent");
		ht.Add("from", 0);
		ht.Add("to", 1);
	
		ht.Add("oncompletetarget", this.cachedGameObject);
		ht.Add("oncomplete", "FinishMoveOn");

		iTween.ValueTo(this.cachedGameObject, ht);
	}
	
	protected virtual void onUpdateMoveEvent(float value)
	{
		AnimObjTrans.localPosition = new Vector3(0.0f, EndposY + (StartPosY - EndposY) * (1.0f-value), 0.0f);
		// The background fades in with the slide: original alpha 0.8 at value 0.5 gives 0.4.
		popupScript.Bg.alpha = value * BgOriginAlphaValue;
	}

	protected virtual void FinishMoveOn()
	{
		_IsEndAnimation = true;
		PopupInstance<Popup_Prevent>.Hide();
	}

	protected override void onClickExit()
	{
		IsEnableUpdate = false;
		ShowUI();
		// Without AnimationObj the popup closes at once with no animation.
		if(AnimationObj != null)
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false);
			PopupInstance<Popup_Prevent>.Show();
			Hashtable ht = new Hashtable();

			ht.Add("looptype", iTween.LoopType.none);
			ht.Add("easetype", iTween.EaseType.easeOutCubic);
			ht.Add("time", AnimationDuration);	

			ht.Add("onstarttarget", this.cachedGameObject);
			// onExitMoveEvent is a hook that runs when the closing tween starts.
			ht.Add("onstart", "onExitMoveEvent");

			ht.Add("onupdatetarget", this.cachedGameObject);
			ht.Add("onupdate", "onUpdateMoveEvent");
			ht.Add("from", 1);
			// Running the tween from 1 back to 0 returns the object to StartPosY and the
			// background alpha to 0.
			ht.Add("to", 0);

			ht.Add("oncompletetarget", this.cachedGameObject);
			// Called by name when the closing tween ends; overrides must call this base to
			// actually close.
			ht.Add("oncomplete", "ResponseExit");

			iTween.ValueTo(this.cachedGameObject, ht);
		}
		else
		{
			base.onClickExit();
		}
	}

	protected virtual void onExitMoveEvent()
	{
	
	}

	protected virtual void ResponseExit()
	{
		// Calls PopupInstance's exit directly, skipping this class's onClickExit, so the close
		// animation does not start again.
		base.onClickExit();
		PopupInstance<Popup_Prevent>.Hide();
	}
}
