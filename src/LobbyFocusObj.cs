/*
 * Pulses a focus sprite in the lobby after a delay, using a string-named coroutine that
 * IsEnableFocus starts or stops; onInit caches the sprite's tweens and onEnter hides it.
 */
using UnityEngine;
using System.Collections;
public class LobbyFocusObj : Common_Init
{
	public UISprite FocusSprite;
	TweenScale FocusScale;
	TweenAlpha FocusAlpha;
	
	bool _IsEnableFocus;
	public bool IsEnableFocus
	{
		get {
			return _IsEnableFocus;
		}
		set {
			// Same-value assignments return early, so a running coroutine isn't restarted.
			if( IsEnableFocus == value ) {
				return;
			}

			_IsEnableFocus	= value;
			// Starts only outside the scenario tutorial and while StageData lacks key 3.
			if( IsEnableFocus == true && SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == false && MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey( 3 ) == false ) {
				StartCoroutine( "FocusRoutine" );
			} else {
				FocusSprite.enabled	= false;
				StopCoroutine( "FocusRoutine" );				
			}
		}
	}
	
	protected override void onInit()
	{
		base.onInit();
		
		FocusScale 	= FocusSprite.GetComponent<TweenScale>();
		FocusAlpha 	= FocusSprite.GetComponent<TweenAlpha>();
		
		FocusSprite.enabled	= false;
	}
	
	protected override void onEnter()
	{
		base.onEnter();
		
		IsEnableFocus	= false;
	}
	
	IEnumerator FocusRoutine()
	{
		// 5 seconds if StageData has key 2, else 3.
		float	DelayTime	= MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey( 2 )? 5f : 3f;
		
		yield return new WaitForSeconds( DelayTime );

		FocusSprite.enabled	= true;
		
		FocusAlpha.ResetToBeginning();
		FocusScale.ResetToBeginning();

		FocusAlpha.Play();
		FocusScale.Play();
	}
}
