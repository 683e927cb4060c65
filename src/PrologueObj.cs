/*
 * Animates a prologue widget with one of three endless idle motions built on Common_Action tweens.
 * PrologueAction picks the motion: 1 sways between x = 50 and x = -50 while scaling, 2 bobs
 * vertically from the current position, and 3 is a slow horizontal sway. Each coroutine issues a
 * tween, waits out its duration plus a short random pause, then starts a fresh copy of itself with
 * the opposite control value. The motion therefore alternates until ClearAllRutine stops both the
 * coroutines and the running actions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;

public class PrologueObj : Common_Cached {
	public enum PrologueObjType
	{
		LabelObj,
		SpriteObj
	}

	public PrologueObjType Type;
	public bool IsAble;

	public UISprite ThisSprite;
	public UILabel ThisLabel;

	public Common_Action ThisCommonAction;
	public UIWidget ThisWiget;

	public void ClearAllRutine()
	{
		// Both must stop: halting only coroutines leaves the current tween running, and halting
		// only actions lets the pending coroutine start a new tween.
		this.StopAllCoroutines ();
		ThisCommonAction.StopAllActions ();
	}


	/// <summary>
	/// addValue1 is read only by action 2, where it scales the dip depth. Action values other than
	/// 1, 2 or 3 do nothing.
	/// </summary>
	public void PrologueAction(int action, float addValue1 = 0)
	{
		switch( action ) 
		{
		case 1:
			StartCoroutine( ActionRator1(1) );
			break;
		case 2:
			// The first phase is random: 1 starts with the downward move, and 0 starts with the
			// return to the start position.
			StartCoroutine( ActionRator2(Random.Range(0, 2), this.cachedTransform.localPosition, addValue1) );
			break;
		case 3:
			StartCoroutine( ActionRator3(1) );
			break;
		}
	}


	IEnumerator ActionRator1(int controlValue)
	{
		// The int Range excludes its max, so the duration is 3, 4 or 5 seconds.
		float duration = Random.Range(3, 6);

		if( controlValue == 1 )
		{
			ThisCommonAction.ActionMove (ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this, new Vector3(50, this.cachedTransform.localPosition.y, 0), 0, duration, null, false, true, 1);	
			ThisCommonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, this, new Vector3(1.1f, 1.1f, 1), 0, duration, null, false, 1);
		}
		else
		{
			ThisCommonAction.ActionMove (ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this, new Vector3(-50,  this.cachedTransform.localPosition.y, 0), 0, duration, null, false, true, 1);
			ThisCommonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, this, new Vector3(1, 1, 0), 0, duration, null, false, 1);
		}

		// Adds a pause of 0.2 to 0.4 seconds, since Range(2, 5) gives 2 to 4, times 0.1.
		yield return new WaitForSeconds( duration + (Random.Range(2, 5) * 0.1f) );

		if( controlValue == 1 )
		{
			// Passes 0, so the next round takes the else branch. The chain starts one new
			// coroutine per half-cycle instead of looping in place.
			StartCoroutine( ActionRator1(false ? 1 : 0) );
		}
		else
		{
			StartCoroutine( ActionRator1(true ? 1 : 0) );
		}
		yield return null;
	}


	IEnumerator ActionRator2(int controlValue, Vector3 startPos, float addValue)
	{
		// The duration is 1 or 2 seconds.
		float duration = Random.Range(1, 3);
		
		if( controlValue == 1 )
		{
			// The dip is 40 units times addValue; for example, addValue 0.5 lowers the widget 20
			// units below startPos.
			float moveHeight = 40.0f;
			moveHeight *= addValue;
			ThisCommonAction.ActionMove (ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this, new Vector3(startPos.x, startPos.y-moveHeight, 0), 0, duration, null, false, true, 1);
		}
		else
		{
			// startPos is captured once when the action begins, so every bob returns to the same
			// point.
			ThisCommonAction.ActionMove (ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this, new Vector3(startPos.x, startPos.y, 0), 0, duration, null, false, true, 1);
		}
		
		// Range(1, 2) always yields 1, so this pause is a fixed 0.1 seconds.
		yield return new WaitForSeconds( duration + (Random.Range(1, 2) * 0.1f) );
		
		if( controlValue == 1 )
		{
			StartCoroutine( ActionRator2(false ? 1 : 0, startPos, addValue) );
		}
		else
		{
			StartCoroutine( ActionRator2(true ? 1 : 0, startPos, addValue) );
		}
		yield return null;
	}

	IEnumerator ActionRator3(int controlValue)
	{
		// The duration is 10 to 19 seconds, a much slower sway than action 1 and with no scaling.
		float duration = Random.Range(10, 20);

		if( controlValue == 1 )
		{
			ThisCommonAction.ActionMove (ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this, new Vector3(50, this.cachedTransform.localPosition.y, 0), 0, duration, null, false, true, 1);
		}
		else
		{
			ThisCommonAction.ActionMove (ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this, new Vector3(-50,  this.cachedTransform.localPosition.y, 0), 0, duration, null, false, true, 1);
		}
		
		yield return new WaitForSeconds( duration + (Random.Range(2, 5) * 0.1f) );

		if( controlValue == 1 )
		{
			StartCoroutine( ActionRator3(false ? 1 : 0) );
		}
		else
		{
			StartCoroutine( ActionRator3(true ? 1 : 0) );
		}
		yield return null;
	}
}
