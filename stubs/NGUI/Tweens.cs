// Stands in for NGUI's tweens: UITweener and TweenAlpha, TweenPosition, TweenScale, run on the frame loop.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public enum Method { Linear, BounceIn }

	public Method method;
	public float delay, duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor, mDir = 1f, mWait;
	bool mStarted;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; dt = 0f; }
		if (mWait > 0f) { mWait -= dt; return; }
		mFactor += duration > 0f ? mDir * dt / duration : mDir;
		// A run always ends at either end here, like NGUI's Once style; there is no Loop or
		// PingPong.
		if (duration <= 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(mFactor, false);
	}

	protected void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.BounceIn && v > 0f && v < 1f) v = Bounce(v);
		OnUpdate(v, isFinished);
	}

	static float Bounce(float v)
	{
		if (v < 0.363636f) return 7.5685f * v * v;
		if (v < 0.727272f) { v -= 0.545454f; return 7.5625f * v * v + 0.75f; }
		if (v < 0.90909f) { v -= 0.818181f; return 7.5625f * v * v + 0.9375f; }
		v -= 0.9545454f; return 7.5625f * v * v + 0.984375f;
	}

	protected virtual void OnUpdate(float factor, bool isFinished) { }

	public void Play(bool forward = true)
	{
		mDir = forward ? 1f : -1f;
		if (!enabled) { enabled = true; mStarted = false; }
		Update();
	}

	public void PlayForward() { Play(true); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		// Any delay and onFinished handlers from an earlier run are kept here, while NGUI's Begin
		// sets delay to zero and clears onFinished.
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	UIRect mRect;
	float mAlpha = 1f;

	UIRect rect { get { if (mRect == null) mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(); return mRect; } }
	public float value { get { return rect != null ? rect.alpha : mAlpha; } set { mAlpha = value; if (rect != null) rect.alpha = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Transform cachedTransform { get { return transform; } }
	public Vector3 value { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
