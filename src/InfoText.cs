/*
 * Shows a short floating text at a given local position. SetInfoTextEffect fills in and colours
 * the label, collapses the scale to zero before a pop effect, and starts an upward move.
 * HeadTextOutEffect keeps the text fully visible for about a second, then fades it and deactivates
 * the object. IsActving marks the instance busy from the call until the fade finishes. In rumble
 * and guild great battle modes the call returns before anything is shown.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// HP나 신규 획득 캐릭터 알림 텍스트.
/// </summary>
public class InfoText : PrefabBasic
{
	#region PUBLIC_VARIABLE
    public UILabel HeadText;
	#endregion

	#region PRIVATE_VARIABLE
	private Transform thisTransform;
	private GameObject thisGameobject;
	private Common_Action thisAction;

	#endregion

	#region START_END
	protected override void BasicAwake(){
		base.BasicAwake();
	}

	protected override void BasicStart(){
		base.BasicStart();
	}
	#endregion

	#region SET_INFO
	/// <summary>
	/// 텍스트 이펙트 설정.
	/// </summary>
	/// <param name="startPos">시작 위치.</param>
	/// <param name="strInfo">표시될 텍스트.</param>
	/// <param name="toColor">텍스트 색상</param>
	public void SetInfoTextEffect(Vector3 startPos, string strInfo, Color toColor, bool isInterface = false)
	{
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
                return;
        }

        // Transform and GameObject are cached on first use rather than in BasicAwake.
        if (thisTransform == null) thisTransform = transform;
        if (thisGameobject == null) thisGameobject = gameObject;
		
		IsActving = true;

		thisGameobject.SetActive(true);

		HeadText.text = strInfo;
		HeadText.alpha = 1.0f;
		HeadText.color = toColor;

		thisTransform.localScale = new Vector3(0f, 0f, 0f);
		thisTransform.localPosition = startPos;
		StaticCoroutine.Instance.PingPong(thisGameobject, 0f, false, false, null, 0.0f);
		
		// Stopping by name before restarting means a repeated call while the text is still visible
		// gets a fresh one-second hold and fade. It does not overlap the old fade.
		StopCoroutine("HeadTextOutEffect");
		StartCoroutine("HeadTextOutEffect");
		
		if (thisAction == null)
			thisAction = NGUITools.AddMissingComponent<Common_Action>(this.cachedGameObject);

		// The move target is 100 units above startPos. The Common_Action component is added only
		// once and then reused.
		thisAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, this, startPos + new Vector3(0, 100f), 0f, 2f, null, true, true, 1f);
	}
    #endregion
    
	private IEnumerator HeadTextOutEffect()
	{
		float timer = 0f;

		while (true) {
			// Unscaled time keeps the effect running while the game's time scale is slowed or
			// zero.
			timer += Time.unscaledDeltaTime;
			if (timer >= 1f)
				break;

			yield return null;
		}

		timer = 0f;
		while (true) {
			timer += Time.unscaledDeltaTime;
			// Mathf.Lerp clamps its t, so alpha goes from 2 down to 0 over one second and ends at
			// exactly 0. For example, at timer 0.5 alpha is 1. The value stays above 1 for the
			// first half second, which extends the fully visible period.
			float toAlpha = Mathf.Lerp(2f, 0f, timer);
			HeadText.alpha = toAlpha;
            if (toAlpha <= 0f) {
                cachedGameObject.SetActive(false);
                IsActving = false;
                break;
            }
						
			yield return null;
		}
	}
    
	public override void DestroyObj()
	{
		GameObject.Destroy(cachedGameObject);
	}
}
