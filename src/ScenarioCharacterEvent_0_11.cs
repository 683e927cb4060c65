/*
 * Scenario scene for main 0, sub 11. EventFunc opens it only for talk count 0, without the shine
 * effect, and returns false for any other count. Its script calls the manager's CheckScenarioRator
 * and starts the lobby music before its first yield.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_0_11 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_0_11()
	{
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_0_11";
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
		int subNo = 11;
		bool reBool = true;

		if (talkCount == 0)
		{
			// The popup name lives on the shared base generic, so it is set again right before
			// Show in case another event class has changed it.
			PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_0_11";
			PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo,true);
		}
		else
		{
			reBool = false;
		}

		return reBool;
	}

	protected override void StartEvent()
	{
		base.StartEvent();
	}

	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);
		if (talkCount == 0)
		{
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			SingleInstance<SoundManager>.Instance.PlayLobbyBgm();
		} 
		SetOrderInfos();
		yield return null;
	}
}
