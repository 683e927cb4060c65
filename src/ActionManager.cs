/*
 * Tweens a Transform's local position at a fixed speed or its local scale over a fixed time,
 * running each tween as a coroutine on the passed Common_Cached component. A tween ends when its
 * target is destroyed, when that component is disabled, or when it arrives, and the optional
 * callback runs in each of those cases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Common;

public class ActionManager : MonoSingleInstance<ActionManager>
{
	public void MoveTo(Vector3 toPos, Transform trargue, Common_Cached cmObj, float fSpeed = 1f, Action _callback = null, bool _IsUnscaledTime = false)
	{		
		MonoBehaviour coIns = cmObj;

		coIns.StopCoroutine(MoveToPos(toPos, trargue, cmObj, fSpeed, _callback, _IsUnscaledTime));
		coIns.StartCoroutine(MoveToPos(toPos, trargue, cmObj, fSpeed, _callback, _IsUnscaledTime));		
	}

	private IEnumerator MoveToPos(Vector3 toPos, Transform trargue, Common_Cached cmObj, float fSpeed, Action _callback = null, bool _IsUnscaledTime = false)
	{
		while(true)
		{
			yield return null; 

			if(trargue == null || cmObj.enabled == false)
			{
				if( _callback != null )
					_callback();

				break;
			}
			
			Vector3 toDir = toPos - trargue.localPosition;

			// Arrival means being within 1 local unit rather than exactly on toPos, because a
			// constant step can overshoot; the last position is not snapped to toPos.
			if(toDir.magnitude < 1f)
			{
				if( _callback != null )
					_callback();

				break;
			}
			
			toDir = toDir.normalized;
			
			float fDeltaTime = Time.deltaTime;
			
			if(_IsUnscaledTime)
				fDeltaTime = Time.unscaledDeltaTime;

			// Speed is constant in units per second: fSpeed 2 with a 0.5 s frame moves 1 unit
			// along the direction.
			trargue.localPosition += toDir * fSpeed * fDeltaTime;
		}		
	}

	public void ScailTo(Vector3 toScail, Transform targetScail, Common_Cached cmObj, float fTimeLimit = 1f, Action _callback = null, bool _IsUnscaledTime = false)
	{		
		MonoBehaviour coIns = cmObj;

		coIns.StopCoroutine( ScailToScail(toScail, targetScail, cmObj, fTimeLimit, _callback, _IsUnscaledTime) );
		coIns.StartCoroutine( ScailToScail(toScail, targetScail, cmObj, fTimeLimit, _callback, _IsUnscaledTime) );		
	}
	
	private IEnumerator ScailToScail(Vector3 toScail, Transform targetScail, Common_Cached cmObj, float fTimeLimit, Action _callback = null, bool _IsUnscaledTime = false )
	{
		Vector3 fromScail = targetScail.localScale;
		
		float fTimeAcc = 0;
		
		while(true)
		{
			yield return null; 
			
			if(targetScail == null || cmObj.enabled == false)
			{
				if( _callback != null )
					_callback();
				
				break;
			}
			
			float fDeltaTime = Time.deltaTime;
			
			if(_IsUnscaledTime)
				fDeltaTime = Time.unscaledDeltaTime;
						
			// fTimeAcc is the fraction of fTimeLimit that has passed, so fTimeLimit 2 with 0.5 s
			// frames adds 0.25 per frame.
			fTimeAcc += ((fDeltaTime / fTimeLimit));
					   
			targetScail.localScale = Vector3.Lerp(fromScail, toScail, fTimeAcc);
			
			// Vector3.Lerp clamps its factor to 1, so the scale already equals toScail when this
			// check ends the loop; a value of exactly 1 needs one more frame.
			if(fTimeAcc > 1f)
			{
				if( _callback != null )
					_callback();
				
				break;				
			}
		}		 
	}	
}
