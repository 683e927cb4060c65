/*
 * Drives a thrown effect object that follows its caster for a few characters. SetThrowEventAction
 * stores the caster, then picks a coroutine from the caster's CharNo and the animation event name,
 * taking a duration from the etc option level where one applies. Each coroutine copies the
 * caster's facing and position onto the throw object every frame and calls finishThrow once a stop
 * condition is met. DestroyInit stops the coroutines and drops both references.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 크리쳐 기반 쓰래드 타입의 효과 저장 및 에니메이션 이벤트 처리
/// </summary>
public class ThrowCreatureBasic : MonoBehaviour {
	
	public ThrowObject thisThrowObj = null;
	
	private CreatureBasic targetCreathre = null;
	private int CommonValueInt = 0;	//단순 계산용 변수 입니다.
	public void CommonValueInit()
	{
		this.CommonValueInt = 0;
	}
	
	public void SetThrowEventAction ( CreatureBasic creatureInfo, string eventInfo)
	{		
		// An inactive throw object ignores the event and keeps its previous target.
		if( !thisThrowObj.cachedGameObject.activeSelf )
			return ;
		
		targetCreathre = creatureInfo;
		if(this.targetCreathre == null)
			return;
		
		// Only character numbers 4, 10 and 5002 react, each to a single event name. Any other
		// character or event stores the target but starts nothing.
		switch (this.targetCreathre.ability.mInfo.CharNo)
		{
		case 4:
			switch(eventInfo)
			{
			case "action1":
				var EtcOption = ( SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo( this.targetCreathre, BattleInfos.EnumAction.Action1 , 1 ) );
				StartCoroutine( CharCoroutine_Character4_Action1( eventInfo, EtcOption.OptionDuration ) );
				break;
			}
			break;
		case 10:
			switch(eventInfo)
			{
			case "skill":
				var EtcOption = ( SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo( this.targetCreathre, BattleInfos.EnumAction.ToSkill_1 , 1 ) );
				StartCoroutine( CharCoroutine_Character10_Skill1( eventInfo, EtcOption.OptionDuration ) );
				break;
			}
			break;
		case 5002:
			switch(eventInfo)
			{
			case "skill":
				StartCoroutine( CharCoroutine_Character5002_Skill1( eventInfo ) );
				break;
			}
			break;
		}
	}
	
	#region Coroutines

	IEnumerator CharCoroutine_Character4_Action1( string strEvent, float duration )
	{
		// A non-matching event string ends the coroutine at once, without calling finishThrow.
		switch( strEvent )
		{
		case "action1":
			
			float timer = 0f;
			while( true )
			{
				// The loop stops when the caster dies, when its skill becomes ready, or when the
				// battle ends, and also when the duration runs out.
				if( this.targetCreathre.IsDead || this.targetCreathre.isSkillReady || !SingleInstance<BattleDataManager>.Instance.isBattleStatus )
					break;
				
				timer += Time.deltaTime;
				
				var cSckelScale = this.targetCreathre.skeletonAnimation.cachedTransform.localScale;
				// DirectInfo multiplies the skeleton's x scale so the effect faces the caster's
				// way. For example, DirectInfo -1 with x scale 1 gives -1, and the x offset -10*-1
				// becomes +10.
				var toScale = new Vector3( this.targetCreathre.actionDector.DirectInfo * cSckelScale.x, cSckelScale.y, 1f );
				this.thisThrowObj.thisTransform.localScale = toScale;
				this.thisThrowObj.thisTransform.localPosition = this.targetCreathre.PivotPos + new Vector3( -10f*this.targetCreathre.actionDector.DirectInfo, -100f, 0f );
				
				// The duration check comes after the transform update, so even a zero duration
				// places the object once before it finishes.
				if( timer >=  duration )
					break;
				
				yield return null;
			}
			this.thisThrowObj.finishThrow( true, true );
			
			break;
		}
	}
	
	IEnumerator CharCoroutine_Character10_Skill1( string strEvent, float duration )
	{
		switch( strEvent )
		{
		case "skill":
			
			// The collision trigger stays off for the whole follow period.
			this.thisThrowObj.setTriggerOn( false );
			float timer = 0f;
			while( true )
			{
				if( this.targetCreathre.IsDead || !SingleInstance<BattleDataManager>.Instance.isBattleStatus )
					break;
				
				timer += Time.deltaTime;
				
				var cSckelScale = this.targetCreathre.skeletonAnimation.cachedTransform.localScale;
				var toScale = new Vector3( this.targetCreathre.actionDector.DirectInfo * cSckelScale.x, cSckelScale.y, 1f );
				this.thisThrowObj.thisTransform.localScale = toScale;
				this.thisThrowObj.thisTransform.localPosition = this.targetCreathre.cachedTransform.localPosition + new Vector3( 10f*this.targetCreathre.actionDector.DirectInfo, 0f, 0f );
				
				if( timer >=  duration )
					break;
				
				yield return null;
			}
			this.thisThrowObj.finishThrow( true, true );
			
			break;
		}
	}
	
	IEnumerator CharCoroutine_Character5002_Skill1( string strEvent )
	{
		switch( strEvent )
		{
		case "skill":
			
			float timer = 0f;
			while( true )
			{
				// There is no duration limit here: the effect follows the caster until the
				// damage-immunity option is gone, the caster dies, or the battle ends.
				if( this.targetCreathre.IsDead || !this.targetCreathre.isExistEtcOption( ENUM_ETC_OPTION.BUFF_IMMUNITY_DAMAGE ) || !SingleInstance<BattleDataManager>.Instance.isBattleStatus )
					break;
				
				timer += Time.deltaTime;
				
				var cSckelScale = this.targetCreathre.skeletonAnimation.cachedTransform.localScale;
				var toScale = new Vector3( this.targetCreathre.actionDector.DirectInfo * cSckelScale.x, cSckelScale.y, 1f );
				this.thisThrowObj.thisTransform.localScale = toScale;
				this.thisThrowObj.thisTransform.localPosition = this.targetCreathre.cachedTransform.localPosition;
				
				yield return null;
			}
			this.thisThrowObj.finishThrow( true, true );
			
			break;
		}
	}
	#endregion
	
	public void DestroyInit()
	{
		// The coroutines are stopped before the references are cleared, because a running loop
		// reads targetCreathre and thisThrowObj every frame.
		this.StopAllCoroutines();
		this.thisThrowObj		= null;
		this.targetCreathre		= null;
	}
}
