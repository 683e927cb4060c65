/*
 * Animates an arrow sprite that rises by a given distance from its initial local position while
 * fading in and out. startAni resets the arrow and tweens a value from 0 to 1, and each update
 * sets alpha and height from that value. Completion hides the arrow and puts it back.
 */
using System.Collections;
using UnityEngine;

public class CreatureUpgradeLimitArrow : Common_Init
{
	private UISprite sprite;

	private Vector3 originalPos;

	private float moveDistance;

	protected override void onInit()
	{
		base.onInit();
		originalPos = base.transform.localPosition;
		sprite = GetComponent<UISprite>();
		sprite.alpha = 0f;
	}

	public void startAni(float time, float delay, float moveBy)
	{
		moveDistance = moveBy;
		sprite.alpha = 0f;
		cachedTransform.localPosition = originalPos;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("looptype", iTween.LoopType.none);
		hashtable.Add("easetype", iTween.EaseType.easeInQuad);
		hashtable.Add("time", time);
		hashtable.Add("delay", delay);
		hashtable.Add("onupdatetarget", cachedGameObject);
		hashtable.Add("onupdate", "onUpdateTween");
		hashtable.Add("oncompletetarget", cachedGameObject);
		hashtable.Add("oncomplete", "onCompleteTween");
		hashtable.Add("from", 0f);
		hashtable.Add("to", 1f);
		iTween.ValueTo(cachedGameObject, hashtable);
	}

	/// <summary>
	/// Alpha ramps up over the first fifth of the tween (value 0.1 gives 0.5) and down over the
	/// last fifth (value 0.9 gives 0.5). Between 0.2 and 0.8 it keeps whatever was last set.
	/// </summary>
	private void onUpdateTween(float value)
	{
		if (value <= 0.2f && sprite.alpha < 1f)
		{
			sprite.alpha = 5f * value;
		}
		if (value > 0.8f && sprite.alpha > 0f)
		{
			sprite.alpha = 5f * (1f - value);
		}
		cachedTransform.localPosition = new Vector3(originalPos.x, originalPos.y + moveDistance * value, originalPos.z);
	}

	private void onCompleteTween()
	{
		sprite.alpha = 0f;
		cachedTransform.localPosition = originalPos;
	}
}
