/*
 * Plays character scenario event 0-19 through the shared ScenarioCharacterBasic popup. The static
 * EventFunc works by talk count: step 0 points the shared popup path at this event's prefab and
 * opens it, step 3 hands a talk event to the active popup, and any other count returns false.
 * ScenarioEventExecute then runs the matching coroutine step and ends with SetOrderInfos.
 */
using System.Collections;
using UnityEngine;

public class ScenarioCharacterEvent_0_19 : ScenarioCharacterEvent
{
	/// <summary>
	/// The popup path lives in a static field shared by every class using
	/// PopupInstance&lt;ScenarioCharacterBasic&gt;. Other events overwrite it, so EventFunc sets it
	/// again before Show() loads the prefab.
	/// </summary>
	static ScenarioCharacterEvent_0_19()
	{
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_0_19";
	}

	protected override void onInit()
	{
		base.onInit();
	}

	public override void OnStart()
	{
		base.OnStart();
	}

	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int mainNo = 0;
		int subNo = 19;
		bool result = true;
		switch (talkCount)
		{
		case 0:
			PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_0_19";
			PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, true);
			break;
		case 3:
			// Uses ActivePopup() instead of Show(), so this step neither sets _PopupName nor loads
			// a prefab.
			PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	protected override void StartEvent()
	{
		base.StartEvent();
	}

	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);
		switch (talkCount)
		{
		case 0:
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 3:
		{
			// Found by name; if it is absent, both pulses and the 1 s wait are skipped and the
			// step advances at once.
			GameObject effectObj = GameObject.Find("Bg_GiantInfo");
			if (effectObj != null)
			{
				StaticCoroutine.Instance.PingPong(effectObj, 0f, false, false, null, 0f);
				yield return new WaitForSeconds(1f);
			}
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			if (effectObj != null)
			{
				// The second pulse fires 0.5 s after CheckScenarioRator has already advanced the
				// scenario.
				yield return new WaitForSeconds(0.5f);
				StaticCoroutine.Instance.PingPong(effectObj, 0f, false, false, null, 0f);
			}
			break;
		}
		}
		// Reached for every talk count, including counts the switch does not handle.
		SetOrderInfos();
		yield return null;
	}
}
