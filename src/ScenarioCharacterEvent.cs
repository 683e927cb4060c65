/*
 * Adds the event lifecycle to the scenario base. SetScenarioPlayEvent registers the popup with
 * ScenarioManager, stores the scene parameters, and either shows a shine effect with StartEvent as
 * its callback or starts at once. StartEvent slides in the highlight bars and runs
 * ScenarioEventExecute, which subclasses override with the scene script. SetScenarioFinish stops
 * every coroutine and optionally shows a shine; FinishEvent then unregisters, calls the manager's
 * CheckScenarioRator and removes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent : ScenarioCharacterBasic
{
	
	IEnumerator eventActionRator;
	protected Color Giant1Color = new Color(0.41960785f, 0.4f, 1f);
	protected Color Giant2Color = new Color(0.94509804f, 0.37254903f, 0.37254903f);

	protected override void onInit()
	{
		base.onInit();

		this.IsEnableExit = false;
	}

	public override void OnStart()
	{
		base.OnStart();
	}

	public override void SetScenarioPlayEvent(int mainNo, int subNo, int talkCount, string eventInfo, bool isNoneShineEffect = false)
	{
		base.SetScenarioPlayEvent(mainNo, subNo, talkCount, eventInfo, isNoneShineEffect);
		MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent = this;
		scMainNo = mainNo;
		scSubNo = subNo;
		scTalkCount = talkCount;
		scEventInfo = eventInfo;
		scIsNoneShineEffect = isNoneShineEffect;

		if (!scIsNoneShineEffect)
		{
			PopupInstance<ShineEffect>.Show().SetShineEffect(0, 2.0f, StartEvent);
		}
		else
		{
			StartEvent();
		}

	}

	/// <summary>
	/// Talk events run only the script coroutine, with no shine or highlight, and
	/// scIsNoneShineEffect keeps its earlier value.
	/// </summary>
	public override void SetScenarioTalkEvent(int mainNo, int subNo, int talkCount, string eventInfo = null)
	{
		MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent = this;
		scMainNo = mainNo;
		scSubNo = subNo;
		scTalkCount = talkCount;
		scEventInfo = eventInfo;
		StartCoroutine(ScenarioEventExecute(scMainNo, scSubNo, scTalkCount, scEventInfo));
	}

	public virtual void SetScenarioFinish()
	{
		StopAllCoroutines();

		if (!scIsNoneShineEffect)
		{
			PopupInstance<ShineEffect>.Show().SetShineEffect(0, 1.5f, FinishEvent);
		}
		else
		{
			FinishEvent();
		}
	}

	void FinishEvent()
	{
		MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent = null;

		MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
		SingleInstance<PopupManager>.Instance.removePopup(popupScript,false);
	}

	protected virtual void StartEvent()
	{
		StartHighLightEffect();
		StartCoroutine(ScenarioEventExecute(scMainNo, scSubNo, scTalkCount, scEventInfo));
		SetOrderInfos();
	}

	protected virtual IEnumerator ScenarioEventExecute(int mainNo,int subNo, int talkCount, string strEventInfo)
	{
		yield return null;
	}

	/// <summary>
	/// Row order and layers are refreshed only when the shine effect was used.
	/// </summary>
	protected void SetOrderInfos()
	{
		if (!scIsNoneShineEffect)
		{
			UpdateOrder();
			ChangeLayers(characterAreaPanel.cachedGameObject, mainLayer);
		}
	}
}
