/*
 * Drives scenario event 2-22 on the same shared popup, with a step map in EventFunc, a "play"
 * layout in StartEvent and per-step coroutines in ScenarioEventExecute. The layout places the left
 * group at its standing spots and puts character 5 on stage in its "dead" animation, with
 * characters 6 and 7 waiting off to the right. Steps 4, 9 and 12 are scripted scenes: each turns
 * scenario view control off, plays motion, particles and animations on fixed waits, then advances
 * the script and turns view control back on. Step 15 either advances or finishes the scenario.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCharacterEvent_2_22 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_2_22()
	{
		// This points the shared popup at this event's prefab. Other events overwrite it, so
		// EventFunc sets it again before Show.
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_22";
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
	/// Returns true for steps 0, 4, 9 and 12, and for step 15 with "talk" or "finish"; any other
	/// input returns false. Steps 4, 9 and 12 share one branch, which sends an empty event string
	/// to the popup opened at step 0.
	/// </summary>
	public static bool EventFunc( int talkCount, string strEventInfo )
	{
		int scMainNo = 2;
		int scSubNo  = 22;
		bool success = true;
		
		switch( talkCount )
		{
		case 0:
			PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_22";
			PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent( scMainNo, scSubNo, talkCount, strEventInfo, false ); break;
		case 4:
		case 9:
		case 12:	PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent( scMainNo, scSubNo, talkCount, string.Empty ); break;
		case 15:	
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
				ReadySpineAdd( 5, 2004, 2, 0, 1f );
				ReadySpineAdd( 6, 2101, 1, 0, 1f );
				ReadySpineAdd( 7, 2101, 1, 0, 1f );
				
				SetTargetPosition( GetCharacterData(1), new Vector3(-300f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right );
				SetTargetPosition( GetCharacterData(2), new Vector3(-350f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right );
				SetTargetPosition( GetCharacterData(3), new Vector3(-400f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right );
				SetTargetPosition( GetCharacterData(4), new Vector3(-300f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right );
				SetTargetPosition( GetCharacterData(5), new Vector3( 390f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
				SetTargetPosition( GetCharacterData(6), new Vector3( 1390f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
				SetTargetPosition( GetCharacterData(7), new Vector3( 1390f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left );
				GetCharacterData(5).SetAnimation( "dead", 1 );
				break;
			}
		default: break;
		}
		
		base.StartEvent ();
	}
	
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
					// This step is only a pause before advancing, since the layout from StartEvent
					// needs no motion here.
					yield return new WaitForSeconds( 1.5f );
					ScenarioManager.Instance.CheckScenarioRator();
				}
				break;
			default: break;
			}
			break;
		case 4:
			{
				// View control is turned off for the whole scripted scene. It is turned back on
				// only after the script has been advanced at the end.
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl( false );
				// Character 3 walks to x 0 over 1 s, and the 1.5 s wait lets it arrive before its
				// "skill" animation, after which it returns to "idle".
				SetMoveTo( GetCharacterData(3), new Vector3( 0f, GetCharacterData(3).spineTransform.localPosition.y, 0f ), 1f, ScenarioEaseType.linear, true );
				yield return new WaitForSeconds( 1.5f );
				GetCharacterData(3).SetAnimation( "skill", 1, "idle" );
				yield return new WaitForSeconds( 1f );
				
				{
					// Six heal particles are attached to character 5, one every 0.2 s, for 1.2 s
					// in all. Random.Range with ints excludes the upper bound, so x is -100..99
					// plus 150, giving 50..249, and y is 0..149. Each particle sorts 10 above
					// character 5's renderer so it draws in front of it.
					for( int i=0; i<6; i++ )
					{
						ParticleControl healParticle = null;
						
						{
							string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_3_Heal_1";
							GameObject effect = Resources.Load( targetParticle ) as GameObject;
							effect = NGUITools.AddChild( GetCharacterData(5).commonCached.cachedGameObject, effect );
							healParticle = effect.GetComponent<ParticleControl>();
							healParticle.cachedTransform.localPosition = new Vector3( Random.Range( -100, 100 ) + 150, (float)Random.Range( 0, 150 ), 0f );
							healParticle.SetSortingOrder( GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT );
							yield return new WaitForSeconds( 0.2f );
						}
					}
					
					// After a 2 s wait for the particles, character 5 plays "scenario_1" and then
					// falls back to "idle". This ends the "dead" pose set in the layout.
					yield return new WaitForSeconds( 2f );
					GetCharacterData(5).SetAnimation( "scenario_1", 1, "idle" );
				}
				
				yield return new WaitForSeconds( 0.5f );
				// Character 4 then walks to x 170 over 1 s, and the 1.5 s wait covers that walk
				// before the script advances.
				SetMoveTo( GetCharacterData(4), new Vector3( 170f, GetCharacterData(4).spineTransform.localPosition.y, 0f ), 1f, ScenarioEaseType.linear, true );
				yield return new WaitForSeconds( 1.5f );
				
				//자동 진행
				ScenarioManager.Instance.CheckScenarioRator();
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl( true );
			}
			break;
		case 9:
		{
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl( false );
				
				yield return new WaitForSeconds( 1f );
				// Character 5 goes back into "dead" after a 1 s pause, and another 1.5 s passes
				// before the script advances.
				GetCharacterData(5).SetAnimation( "dead", 1 );
				
				yield return new WaitForSeconds( 1.5f );
				
				//자동 진행
				ScenarioManager.Instance.CheckScenarioRator();
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl( true );
			}
			break;
		case 12:
			{
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl( false );
				
				// Characters 6 and 7 head for points 100 to either side of character 5, reading
				// its position when each call is made. With character 5 at x 390, they aim for 290
				// and 490 at its height.
				SetMoveTo( GetCharacterData(6), new Vector3( GetCharacterData(5).spineTransform.localPosition.x - 100f, GetCharacterData(5).spineTransform.localPosition.y, 0f ), 2.0f, ScenarioEaseType.linear, true);
				SetMoveTo( GetCharacterData(7), new Vector3( GetCharacterData(5).spineTransform.localPosition.x + 100f, GetCharacterData(5).spineTransform.localPosition.y, 0f ), 2.0f, ScenarioEaseType.linear, true);
				
				// This wait is 0.5 s longer than the 2.0 s approach, so both have arrived.
				yield return new WaitForSeconds( 2.5f );
				
				// All three then walk to x -1000 over 2.5 s, carrying character 5 off to the left.
				// The 3 s wait lets them finish before the script advances.
				SetMoveTo( GetCharacterData(5), new Vector3( -1000f, GetCharacterData(5).spineTransform.localPosition.y, 0f ), 2.5f, ScenarioEaseType.linear, true );
				SetMoveTo( GetCharacterData(6), new Vector3( -1000f, GetCharacterData(6).spineTransform.localPosition.y, 0f ), 2.5f, ScenarioEaseType.linear, true );
				SetMoveTo( GetCharacterData(7), new Vector3( -1000f, GetCharacterData(7).spineTransform.localPosition.y, 0f ), 2.5f, ScenarioEaseType.linear, true );
				
				yield return new WaitForSeconds( 3f );
				
				//자동 진행
				ScenarioManager.Instance.CheckScenarioRator();
				ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl( true );
			}
			break;
		case 15:
			{
				switch( strEventInfo )
				{
				// "talk" advances at once, while "finish" waits 1 s and ends the scenario.
				case "talk":	ScenarioManager.Instance.CheckScenarioRator(); break;
				case "finish":	{ yield return new WaitForSeconds( 1f ); SetScenarioFinish(); } break;
				default: break;
				}
			}
			break;
		default: break;
		}
		
		// Runs after every step, including steps that match no case.
		SetOrderInfos();
		yield return null;
	}

	/// <summary>
	/// targetObj is not read; this only starts the coroutine below.
	/// </summary>
	private void Effect_2_21_Delegate( GameObject targetObj )
	{
		StartCoroutine( Effect_2_21_DelegateRator() );
	}
	
	private IEnumerator Effect_2_21_DelegateRator()
	{
		{
			// Starts an eased alpha action on the widget of tagged effect object 4, and nothing
			// waits for it.
			ScenarioEffectObj tempObj = GetUsedObjectTag( 4 );
			tempObj.ThisCommonAction.ActionAlpha( ActionType.actionTo, ActionEaseType.easeInOut, tempObj.ThisWiget,
				0f, 0f, 0.5f );
		}
		
		// Characters 5–7 are pushed 1000 to the right and tagged objects 1–3 are hidden. Then
		// characters 8–13 walk in over 2.1–2.5 s.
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
		
		
		// The 2.5 s wait matches the slowest walk, so all six have arrived before the script
		// advances and view control is turned back on.
		yield return new WaitForSeconds( 2.5f );
		
		//자동 진행
		ScenarioManager.Instance.CheckScenarioRator();
		ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl( true );
	}
}
