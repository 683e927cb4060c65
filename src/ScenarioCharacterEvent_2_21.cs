/*
 * Drives scenario event 2-21 as a timed sequence on a shared character popup. The static EventFunc
 * maps each talk step onto the popup: step 0 opens it and starts the "play" event, and steps 8 and
 * 13 forward talk events to the popup that is already active. StartEvent lays out the background
 * and seven characters for "play". ScenarioEventExecute then animates each step as a coroutine and
 * calls CheckScenarioRator once the motion has had time to play, which lets the script move on. A
 * separate coroutine, Effect_2_21_DelegateRator, clears the right-hand group and walks six more
 * characters in.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCharacterEvent_2_21 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_2_21()
	{
		// The popup name lives in a static field shared by every event class that uses
		// PopupInstance<ScenarioCharacterBasic>. Other events overwrite it, so EventFunc sets it
		// again before Show.
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_21";
	}

	protected override void onInit ()
	{
		base.onInit ();
	}

	public override void OnStart()
	{
		base.OnStart();
	}
	
	/// <summary>
	/// Returns true only for the steps this event handles: 0, 8, and 13 with "talk" or "finish".
	/// Any other talkCount, or another string at step 13, returns false without touching the popup.
	/// Steps after 0 call ActivePopup, so step 0 must already have shown the popup.
	/// </summary>
	public static bool EventFunc( int talkCount, string strEventInfo )
	{
		int scMainNo = 2;
		int scSubNo  = 21;
		bool success = true;
		
		switch( talkCount )
		{
		case 0:
			PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_21";
			PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent( scMainNo, scSubNo, talkCount, strEventInfo, false ); break;
		case 8:	PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent( scMainNo, scSubNo, talkCount, string.Empty ); break;
		case 13:	
			{
				switch( strEventInfo )
				{
				case "talk":	PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent( scMainNo, scSubNo, talkCount, "talk" ); break;
				case "finish":	PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent( scMainNo, scSubNo, talkCount, "finish" ); break;
				default:	success = false; break;
				}
				break;
			}
		default:	success = false; break;
		}
		
		return success;
	}
	
	/// <summary>
	/// Scene setup runs only when scEventInfo is "play", and it is done before base.StartEvent.
	/// Characters 1–4 are shifted left by 1300–1400 and face right, while 5–7 are shifted right by
	/// 1350–1400 and face left. Each group starts off to its side and walks in at a later step.
	/// </summary>
	protected override void StartEvent()
	{
		switch( scEventInfo )
		{
		case "play":
			{
				//Bg
				ReadyBg( 2, 2 );
				
				//left
				ReadySpineAdd( 1, 4, 1, 0, 1f );
				ReadySpineAdd( 2, 5, 3, 0, 1f );
				ReadySpineAdd( 3, 1303, 2, 0, 1f );
				ReadySpineAdd( 4, 2104, 2, 0, 1f );
				
				//right
				ReadySpineAdd( 5, 2004, 3, 0, 1f );
				ReadySpineAdd( 6, 2101, 2, 0, 1f );
				ReadySpineAdd( 7, 2903, 1, 0, 1f );
				
				SetTargetPosition( GetCharacterData(1), new Vector3(-1300f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right );
				SetTargetPosition( GetCharacterData(2), new Vector3(-1350f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right );
				SetTargetPosition( GetCharacterData(3), new Vector3(-1400f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right );
				SetTargetPosition( GetCharacterData(4), new Vector3(-1300f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right );
				SetTargetPosition( GetCharacterData(5), new Vector3( 1390f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
				SetTargetPosition( GetCharacterData(6), new Vector3( 1350f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
				SetTargetPosition( GetCharacterData(7), new Vector3( 1400f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
				break;
			}
		default: break;
		}
		
		base.StartEvent ();
	}
	
	/// <summary>
	/// Each branch plays its step and calls CheckScenarioRator so the script can proceed.
	/// SetOrderInfos runs after every branch, including steps that match no case.
	/// </summary>
	protected override IEnumerator ScenarioEventExecute( int mainNo, int subNo, int talkCount, string strEventInfo )
	{
		base.ScenarioEventExecute( mainNo, subNo, talkCount, strEventInfo );
		
		switch( talkCount )
		{
		case 0:
			switch( strEventInfo )
			{
			case "play":
				{
					// Only x is animated, because y is read from each character's current
					// position. Character 1, placed with a -1300 offset, walks to x -300 over 2.0
					// s. The wait below is 1.0 s, so the script advances while the group is still
					// walking.
					SetMoveTo( GetCharacterData(1), new Vector3(-300f, GetCharacterData(1).spineTransform.localPosition.y, 0f), 2.0f, ScenarioEaseType.linear, true );
					SetMoveTo( GetCharacterData(2), new Vector3(-350f, GetCharacterData(2).spineTransform.localPosition.y, 0f), 1.8f, ScenarioEaseType.linear, true );
					SetMoveTo( GetCharacterData(3), new Vector3(-400f, GetCharacterData(3).spineTransform.localPosition.y, 0f), 1.9f, ScenarioEaseType.linear, true );
					SetMoveTo( GetCharacterData(4), new Vector3(-300f, GetCharacterData(4).spineTransform.localPosition.y, 0f), 1.9f, ScenarioEaseType.linear, true );
					SetViewMoveTo( new Vector3(-500f, 0f, 0f), 1.5f, ScenarioEaseType.easeOut );
					yield return new WaitForSeconds( 1.0f );
					ScenarioManager.Instance.CheckScenarioRator();
				}
				break;
			default: break;
			}
			break;
		case 8:
			// The camera pans to x 100 as the right group walks in to x 350–390, taking up to 2.0
			// s. The 2.0 s wait lets the longest walk end before the script advances.
			SetViewMoveTo( new Vector3(100f, 0f, 0f), 1f, ScenarioEaseType.easeOut );
			
			SetMoveTo( GetCharacterData(5), new Vector3(390f, GetCharacterData(5).spineTransform.localPosition.y, 0f), 2.0f, ScenarioEaseType.linear, true );
			SetMoveTo( GetCharacterData(6), new Vector3(350f, GetCharacterData(6).spineTransform.localPosition.y, 0f), 1.8f, ScenarioEaseType.linear, true );
			SetMoveTo( GetCharacterData(7), new Vector3(380f, GetCharacterData(7).spineTransform.localPosition.y, 0f), 1.9f, ScenarioEaseType.linear, true );
			
			yield return new WaitForSeconds( 2.0f );
			ScenarioManager.Instance.CheckScenarioRator();
			// Half a second after advancing, two particle effects are attached to the right-hand
			// illustration of the last executed maker. The two blocks differ only in x (290 and
			// 360, both at y 595). Each effect sorts 10 above the popup's current depth so it
			// draws in front.
			yield return new WaitForSeconds( 0.5f );
				
			{
				GameObject effect = null;
				string eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
				effect = Resources.Load( eyeEffect ) as GameObject;
				effect = NGUITools.AddChild( ScenarioManager.Instance.lastExecuteMaker.illustRight.cachedGameObject, effect );
				ParticleControl eyeParticle = effect.GetComponent<ParticleControl>();
				eyeParticle.cachedTransform.localScale = new Vector3( 1f, 1f, 1f );
				eyeParticle.cachedTransform.localPosition = new Vector3( 290f, 595f, 0f );
				eyeParticle.SetSortingOrder( SingleInstance<PopupManager>.Instance.PopupNowDepth + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT );
			}
			
			{
				GameObject effect = null;
				string eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
				effect = Resources.Load( eyeEffect ) as GameObject;
				effect = NGUITools.AddChild( ScenarioManager.Instance.lastExecuteMaker.illustRight.cachedGameObject, effect );
				ParticleControl eyeParticle = effect.GetComponent<ParticleControl>();
				eyeParticle.cachedTransform.localScale = new Vector3( 1f, 1f, 1f );
				eyeParticle.cachedTransform.localPosition = new Vector3( 360f, 595f, 0f );
				eyeParticle.SetSortingOrder( SingleInstance<PopupManager>.Instance.PopupNowDepth + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT );
			}
			
			break;
		case 13:
			{
				switch( strEventInfo )
				{
				// On "talk" the step advances at once; on "finish" it waits 1 s and then ends the
				// scenario.
				case "talk":	ScenarioManager.Instance.CheckScenarioRator(); break;
				case "finish":	{ yield return new WaitForSeconds( 1f ); SetScenarioFinish(); } break;
				default: break;
				}
				break;
			}
		default: break;
		}
		
		SetOrderInfos();
		yield return null;
	}
	
	/// <summary>
	/// targetObj is not read; the handler only starts the coroutine below.
	/// </summary>
	private void Effect_2_21_Delegate( GameObject targetObj )
	{
		StartCoroutine( Effect_2_21_DelegateRator() );
	}
	
	private IEnumerator Effect_2_21_DelegateRator()
	{
		{
			// Starts an eased alpha action on the widget of tagged effect object 4. The coroutine
			// does not wait for that action before moving on.
			ScenarioEffectObj tempObj = GetUsedObjectTag( 4 );
			tempObj.ThisCommonAction.ActionAlpha( ActionType.actionTo, ActionEaseType.easeInOut, tempObj.ThisWiget,
				0f, 0f, 0.5f );
		}
		
		// Characters 5–7 are pushed 1000 to the right, facing left, and tagged objects 1–3 are
		// hidden. This clears the stage before characters 8–13 walk in.
		SetTargetPosition( GetCharacterData(5), new Vector3(1000f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
		SetTargetPosition( GetCharacterData(6), new Vector3(1000f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
		SetTargetPosition( GetCharacterData(7), new Vector3(1000f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
		
		GetUsedObjectTag( 1 ).cachedGameObject.SetActive( false );
		GetUsedObjectTag( 2 ).cachedGameObject.SetActive( false );
		GetUsedObjectTag( 3 ).cachedGameObject.SetActive( false );
		
		SetMoveTo( GetCharacterData(8), new Vector3( 370f, GetCharacterData(8).spineTransform.localPosition.y, 0f ), 2.2f, ScenarioEaseType.linear, true );
		SetMoveTo( GetCharacterData(9), new Vector3( 400f, GetCharacterData(9).spineTransform.localPosition.y, 0f ), 2.3f, ScenarioEaseType.linear, true );
		SetMoveTo( GetCharacterData(10), new Vector3( 330f, GetCharacterData(10).spineTransform.localPosition.y, 0f ), 2.1f, ScenarioEaseType.linear, true );
		SetMoveTo( GetCharacterData(11), new Vector3( 520f, GetCharacterData(11).spineTransform.localPosition.y, 0f ), 2.4f, ScenarioEaseType.linear, true );
		SetMoveTo( GetCharacterData(12), new Vector3( 500f, GetCharacterData(12).spineTransform.localPosition.y, 0f ), 2.5f, ScenarioEaseType.linear, true );
		SetMoveTo( GetCharacterData(13), new Vector3( 460f, GetCharacterData(13).spineTransform.localPosition.y, 0f ), 2.4f, ScenarioEaseType.linear, true );
		
		
		// The 2.5 s wait matches the slowest walk (character 12 at 2.5 s), so all six have arrived
		// before the script advances and view control is turned back on.
		yield return new WaitForSeconds( 2.5f );
		
		//자동 진행
		ScenarioManager.Instance.CheckScenarioRator();
		ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl( true );
	}
}
