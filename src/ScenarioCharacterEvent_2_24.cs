/*
 * Drives scenario event 2-24 on the shared popup with no scene setup of its own, since StartEvent
 * only defers to the base class. EventFunc handles steps 0, 10 and 14. ScenarioEventExecute
 * advances the script at each of these steps and adds one particle effect at step 10.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCharacterEvent_2_24 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_2_24()
	{
		// This points the shared popup at this event's prefab. Other events overwrite it, so
		// EventFunc sets it again before Show.
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_24";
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
	/// Unlike events 2-21 and 2-22, step 0 passes true as the last argument to
	/// SetScenarioPlayEvent. Steps other than 0 and 10, or 14 with "talk" or "finish", return
	/// false.
	/// </summary>
	public static bool EventFunc( int talkCount, string strEventInfo )
	{
		int scMainNo = 2;
		int scSubNo  = 24;
		bool success = true;
		
		switch( talkCount )
		{
		case 0:
			PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_24";
			PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent( scMainNo, scSubNo, talkCount, strEventInfo, true ); break;
		case 10:	PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent( scMainNo, scSubNo, talkCount, string.Empty ); break;
		case 14:	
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
		base.StartEvent ();
	}
	
	protected override IEnumerator ScenarioEventExecute( int mainNo, int subNo, int talkCount, string strEventInfo )
	{
		base.ScenarioEventExecute( mainNo, subNo, talkCount, strEventInfo );
		
		switch( talkCount )
		{
		// There is nothing to animate here, so the script advances at once.
		case 0:
			{
				//자동 진행
				ScenarioManager.Instance.CheckScenarioRator();
			}
			break;
		case 10:
			//자동 진행
			ScenarioManager.Instance.CheckScenarioRator();
			// The script is advanced before this wait, so the particle appears half a second into
			// the next step. It is attached to the right-hand illustration at (453, 565) and sorts
			// 10 above the popup's current depth.
			yield return new WaitForSeconds( 0.5f );
			
			GameObject effect = null;
			string eyeEffect = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
			effect = Resources.Load( eyeEffect ) as GameObject;
			effect = NGUITools.AddChild( ScenarioManager.Instance.lastExecuteMaker.illustRight.cachedGameObject, effect );
			ParticleControl eyeParticle = effect.GetComponent<ParticleControl>();
			eyeParticle.cachedTransform.localScale = new Vector3( 1f, 1f, 1f );
			eyeParticle.cachedTransform.localPosition = new Vector3( 453f, 565f, 0f );
			eyeParticle.SetSortingOrder( SingleInstance<PopupManager>.Instance.PopupNowDepth + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT );
			
			break;
		case 14:
			{
				switch( strEventInfo )
				{
				// "talk" advances at once, while "finish" waits 1 s and then ends the scenario.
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
}
