/*
 * Runs stage 1, scenario 24. The static EventFunc accepts only "play" at step 0, which shows this
 * scene's popup, and "talk" at step 8, which goes to the popup already open. It returns false for
 * anything else. The ScenarioEventExecute coroutine stages the matching step. At step 8 it
 * scatters heal particles over this object, and only then lets the ScenarioManager continue.
 */
using System;
using UnityEngine;

public class ScenarioCharacterEvent_1_24 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_1_24()
	{
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_24";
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
	/// For example, step 8 with "play" returns false, and step 3 with any string falls to the
	/// default branch and returns false.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int stage_num = 1;
		int script_num = 24;
		bool result = true;
		switch (talkCount)
		{
		case 0:
			if (strEventInfo == "play")
			{
				PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_24";
				PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(stage_num, script_num, talkCount, strEventInfo, false);
			}
			else
			{
				result = false;
			}
			break;
		case 8:
			if (strEventInfo == "talk")
			{
				// This uses the popup opened by the step 0 "play", so that step must come first.
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(stage_num, script_num, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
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
		case 8:
			// Eight passes each add a Heal_1 and then, after 0.2 s, a Heal_2. That gives 16
			// particles over about 1.6 s.
			for (int i = 0; i < 8; i++)
			{
				GameObject heal = null;
				string effectResPath = "Prefabs/Particle/Heal_1";
				heal = (UnityEngine.Resources.Load(effectResPath) as GameObject);
				heal = NGUITools.AddChild(this.cachedGameObject, heal);
				ParticleControl pc = heal.GetComponent<ParticleControl>();
				// Drawing at one above PopupNowDepth puts the particles in front of the current
				// popup.
				pc.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				// The integer Random.Range excludes its maximum, so x falls in -150..149 and y in
				// -100..149.
				pc.cachedTransform.localPosition = new Vector3((float)UnityEngine.Random.Range(-150, 150), (float)UnityEngine.Random.Range(-100, 150), 0f);
				yield return new WaitForSeconds(0.2f);
				GameObject heal2 = null;
				effectResPath = "Prefabs/Particle/Heal_2";
				heal2 = (UnityEngine.Resources.Load(effectResPath) as GameObject);
				heal2 = NGUITools.AddChild(this.cachedGameObject, heal2);
				ParticleControl pc2 = heal2.GetComponent<ParticleControl>();
				pc2.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				pc2.cachedTransform.localPosition = new Vector3((float)UnityEngine.Random.Range(-150, 150), (float)UnityEngine.Random.Range(-100, 150), 0f);
			}
			// This is reached only after the loop ends, so the scenario waits for all the
			// particles to spawn.
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		}
		this.SetOrderInfos();
		yield return null;
		yield break;
	}
}
