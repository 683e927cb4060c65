/*
 * Runs stage 1, scenario 22 of the character scenes. The static EventFunc checks a step number and
 * an event string, and returns false for any pair it does not handle. A "play" at step 0 shows the
 * popup, and "talk" at steps 9 and 10 is passed to the popup that is already open. The
 * ScenarioEventExecute coroutine then stages the matching step and calls back into the
 * ScenarioManager singleton so the scenario can go on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenarioCharacterEvent_1_22 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_1_22()
	{
		// The static constructor points the shared popup type at this scene's prefab. Other
		// events overwrite it, so EventFunc sets it again before Show.
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_22";
	}

	protected override void onInit()
	{
		base.onInit();
	}

	public override void OnStart()
	{
		base.OnStart();
	}

	/// <summary>
	/// Only (0, "play"), (9, "talk") and (10, "talk") return true. For example, step 9 with "play"
	/// returns false and touches no popup.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int stage_num = 1;
		int script_num = 22;
		bool result = true;
		switch (talkCount)
		{
		case 9:
			if (strEventInfo == "talk")
			{
				// ActivePopup is used here, so the "play" at step 0 must already have shown the
				// popup.
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(stage_num, script_num, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		case 10:
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(stage_num, script_num, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		default:
			// The default branch handles step 0. Any other step not listed above returns false.
			if (talkCount == 0)
			{
				if (strEventInfo == "play")
				{
					PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_22";
					PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(stage_num, script_num, talkCount, strEventInfo, false);
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
			break;
		}
		return result;
	}

	protected override void StartEvent()
	{
		base.StartEvent();
	}

	/// <summary>
	/// Each staged step calls CheckScenarioRator to let the scenario continue.
	/// </summary>
	protected override System.Collections.IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);
		switch (talkCount)
		{
		case 0:
			if (strEventInfo == "play")
			{
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			}
			break;
		case 9:
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			yield return new WaitForSeconds(1f);
			// Step 9 centres the box item sprite of lastExecuteMaker and then shakes it.
			// AddMissingComponent reuses a ShakeScript that is already on the object.
			UISprite shakeSprite = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite;
			shakeSprite.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
			ShakeScript shakeScript = NGUITools.AddMissingComponent<ShakeScript>(shakeSprite.cachedGameObject);
			shakeScript.setShake(10000f, 7f, true, false, 0f);
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Scenario_Stage_1_10", "1_10_1", true, 1f);
			break;
		case 10:
			// Step 10 waits one second before CheckScenarioRator, while step 9 calls it before its
			// wait.
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Scenario_Stage_1_10", "1_10_1", true, 1f);
			break;
		}
		// Every path reaches this, including steps that match no case.
		this.SetOrderInfos();
		yield return null;
		yield break;
	}
}
