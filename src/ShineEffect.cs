/*
 * Plays a light flash as a popup whose light sprite's alpha rises from 0 to 1 and falls back to 0.
 * The done callback runs at the peak, the finish callback runs at the end, and then the popup
 * exits and removes itself from PopupManager. One overload drives both fades with chained iTween
 * value tweens. The other overloads run a coroutine that splits one duration into an eased
 * fade-in, a short hold and an eased fade-out. In both paths, an optional one-shot callback fires
 * the first time the fading-out alpha reaches a registered threshold.
 */
using System;
using UnityEngine;
using System.Collections;

public class ShineEffect : PopupInstance<ShineEffect>
{
	private UISprite lightSprite;

	private System.Action doneDelegate = null;
	private System.Action finishDelegate = null;

	/// <summary>
	/// Class-wide popup settings, set once before any instance exists; _PopupName is the resource
	/// path of the prefab.
	/// </summary>
	static ShineEffect()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Common/ShineEffect";		
	}

	float delay;
	float duration;

	IEnumerator ShineRoutine;

	System.Action FadeOutOneShotDelegate = null;
	float FadeOutOneShotDelegateValue = 0f;

	protected override void onInit()
	{
		base.onInit();
		lightSprite = transform.Find("LightSprite").GetComponent<UISprite>();
		IsEnableExit = false;
		IsPreventHide = true;
		ShineRoutine = ShineEffectRator();
	}

	/// <summary>
	/// Only fade-out registrations are kept; a call with fadeIn true does nothing. The delegate
	/// runs at most once, on the first fade-out frame with alpha at or below value, and is then
	/// cleared.
	/// </summary>
	public void SetFadeOneShotDelegate(bool fadeIn, float value, System.Action del)
	{
		if(!fadeIn)
		{
			FadeOutOneShotDelegateValue = value;
			FadeOutOneShotDelegate = del;
		}
	}

	/// <summary>
	/// The tween runs linearly from 0 to 1 over fadeInDuration after fadeInDelay and sends each
	/// value to onUpdateFadeIn. The fade-out timings ride along as completion parameters so
	/// onUpdateFadeIn's completion handler can start the second tween.
	/// </summary>
	public void SetShineEffect(float fadeInDelay, float fadeInDuration, float fadeOutDelay, float fadeOutDuration, System.Action done, System.Action finish)
	{
		lightSprite.color = Color.white;
		lightSprite.alpha = 0;

		doneDelegate = done;
		finishDelegate = finish;

		// onupdate
		Hashtable param = new Hashtable();
		param.Add("easetype", iTween.EaseType.linear);
		param.Add("time", fadeInDuration);
		param.Add("delay", fadeInDelay);
		param.Add("onupdatetarget", cachedGameObject);
		param.Add("onupdate", "onUpdateFadeIn");
		param.Add("oncompletetarget", cachedGameObject);
		param.Add("oncomplete", "onUpdateFadeInComplete");

		// Order matters: index 0 is the delay and index 1 the duration, which
		// onUpdateFadeInComplete unboxes back to float by position.
		ArrayList completeParam = new ArrayList();
		completeParam.Add(fadeOutDelay);
		completeParam.Add(fadeOutDuration);
		param.Add("oncompleteparams", completeParam);

		param.Add("from", 0f);
		param.Add("to", 1f);
		iTween.ValueTo(cachedGameObject, param);
	}

	void onUpdateFadeIn(float value)
	{
		lightSprite.alpha = value;
	}

	void onUpdateFadeOut(float value)
	{
		lightSprite.alpha = value;

		if(lightSprite.alpha <= FadeOutOneShotDelegateValue && FadeOutOneShotDelegate != null)
		{
			FadeOutOneShotDelegate();
			FadeOutOneShotDelegate = null;
			FadeOutOneShotDelegateValue = 0f;
		}
	}

	/// <summary>
	/// Runs done at full brightness, then starts a linear 1 to 0 tween whose frames go to
	/// onUpdateFadeOut and whose end goes to onUpdateFadeOutComplete.
	/// </summary>
	void onUpdateFadeInComplete( ArrayList param )
	{
		if( doneDelegate != null )
		{
			doneDelegate();
		}

		float fadeOutDelay = (float)param[0];
		float fadeOutDuration = (float)param[1];
		Debug.Log("onUpdateFadeInComplete:" + fadeOutDelay + "," + fadeOutDuration);

		// Onupdate
		Hashtable hash = new Hashtable();

		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("time", fadeOutDuration);
		hash.Add("delay", fadeOutDelay);
		hash.Add("onupdatetarget", cachedGameObject);
		hash.Add("onupdate", "onUpdateFadeOut");
		hash.Add("oncompletetarget", cachedGameObject);
		hash.Add("oncomplete", "onUpdateFadeOutComplete");

		hash.Add("from", 1f);
		hash.Add("to", 0f);
		iTween.ValueTo(cachedGameObject, hash);
	}

	/// <summary>
	/// The finish callback runs before the popup exits and, when popupScript is set, is removed
	/// from PopupManager.
	/// </summary>
	void onUpdateFadeOutComplete()
	{
		// Finish
		if( finishDelegate != null )
		{
			finishDelegate();
		}

		onClickExit();

		if( popupScript != null )
		{
			SingleInstance<PopupManager>.Instance.removePopup( popupScript, false );
		}
	}


	/// <summary>
	/// / 3번째는 LightSprite가 페이드 인되기 시작하는 시점의 비율(0~1)로서, 지값이 크면 인 될 때 시간비가 더많음
	/// </summary>
	float rateStartShineFadeIn = 0.7f;
	/// <summary>
	/// The ratio is stored in the field, so it also applies to later calls of the Color overload,
	/// which does not reset it.
	/// </summary>
	public void SetShineEffect(float eventDelay, float eventDuration, System.Action done, System.Action finish = null, float fRateFadeOn = 0.7f)
	{
		rateStartShineFadeIn = fRateFadeOn;
		SetShineEffect(eventDelay, eventDuration, done, finish, Color.white);
	}

	/// <summary>
	/// Starting the coroutine by name after stopping it by name means a second call cancels any
	/// shine in progress and restarts it with the new delay, duration and callbacks.
	/// </summary>
	public void SetShineEffect(float eventDelay, float eventDuration, System.Action done, System.Action finish, Color color)
	{
		lightSprite.color = color;
		lightSprite.alpha = 0;

		delay = eventDelay;
		duration = eventDuration;
		doneDelegate = done;
		finishDelegate = finish;

		StopCoroutine("ShineEffectRator");
		StartCoroutine("ShineEffectRator");
	}

	/// <summary>
	/// Waits delay seconds, then reserves a 0.5 s hold at full brightness when duration exceeds
	/// 0.5; otherwise there is no hold. Example: duration 2 and ratio 0.7 give 1.5 left, a 1.05 s
	/// fade-in, a 0.5 s hold and a 0.45 s fade-out.
	/// </summary>
	IEnumerator ShineEffectRator()
	{
		yield return new WaitForSeconds(delay);
		float doneDelay = 0.5f;
		if(duration > doneDelay)
			duration -= doneDelay;
		else
			doneDelay = 0f;

		float shineOnDiration = duration * rateStartShineFadeIn;
		float shineFinishDuration = duration - shineOnDiration;

		// 1. light 나타날때
		float timer = 0;
		float lerpTime = shineOnDiration;
		float currentLerpTime = 0;
		
		while (true) {
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			// Clamping the overshoot makes the last frame land exactly on lerpTime, so alpha
			// finishes at its end value.
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			
			float t = currentLerpTime / lerpTime;
			// This is an ease-in: 1 − cos(t·π/2) starts slowly and reaches 1 at t = 1. For
			// example, t = 0.5 gives about 0.29.
			t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			
			var toValue  = Mathf.Lerp(0f, 1f, t);
			lightSprite.alpha = toValue;

			if(isFinish)
			{
				lightSprite.alpha = 1f;
				if( doneDelegate != null )
				{
					doneDelegate();
				}
				break;
			}
			else
			{
				yield return null;
			}
		}

		yield return new WaitForSeconds(doneDelay);

		// 2. light 사라질때
		timer = 0;
		lerpTime = shineFinishDuration;
		currentLerpTime = 0;
		
		while (true) {
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			
			float t = currentLerpTime / lerpTime;
			// This is an ease-out: sin(t·π/2) rises fast, so alpha drops quickly at first. For
			// example, t = 0.5 gives about 0.71, which leaves alpha near 0.29.
			t  = Mathf.Sin(t * Mathf.PI * 0.5f);
			
			var toValue  = Mathf.Lerp(1f, 0f, t);
			lightSprite.alpha = toValue;

			// This is the same one-shot threshold check as in onUpdateFadeOut, so the registered
			// callback also fires on the coroutine path.
			if(lightSprite.alpha <= FadeOutOneShotDelegateValue && FadeOutOneShotDelegate != null)
			{
				FadeOutOneShotDelegate();
				FadeOutOneShotDelegate = null;
				FadeOutOneShotDelegateValue = 0f;
			}

			if(isFinish)
			{
				if( finishDelegate != null )
				{
					finishDelegate();
				}
				break;
			}
			else
			{
				yield return null;
			}
		}

		// This is the same closing sequence as onUpdateFadeOutComplete.
		onClickExit();

		if( popupScript != null )
		{
			SingleInstance<PopupManager>.Instance.removePopup( popupScript, false );
		}
	}
}
