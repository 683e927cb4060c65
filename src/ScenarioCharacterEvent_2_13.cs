/*
 * Runs the popup scene for scenario 2, sub 13, using the same pattern with only steps 0, 2 and 5.
 * EventFunc shows the popup on step 0, forwards step 2 with an empty event string, and forwards
 * step 5 only for "talk" or "finish". The execute coroutine signals the manager for each step,
 * adds an electric particle effect on step 2, and finishes the scenario on step 5 "finish";
 * StartEvent simply defers to the base class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ScenarioCharacterEvent_2_13 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_2_13()
	{
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_13";
	}
	#region Popup Override
	protected override void onInit()
	{
		base.onInit();
    }
	public override void OnStart()
	{
		base.OnStart();
	}
	#endregion

    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        int nScenarioNo = 2;
        int nScenarioSubNo = 13;
        bool bFinish = true;
        switch (talkCount)
        {
			// Step 0 does not check strEventInfo, so any event string shows the popup, and the
			// extra true argument is passed to SetScenarioPlayEvent.
			case 0:
            {
				PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_13";
				PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(nScenarioNo, nScenarioSubNo, talkCount, strEventInfo, true) ;
				break;
			}
			case 2:
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(nScenarioNo, nScenarioSubNo, talkCount, string.Empty) ;
				break;
			}
			case 5:
			{
				switch(strEventInfo) {
				case "talk": {
					PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(nScenarioNo, nScenarioSubNo, talkCount, "talk") ;
					break;
				}
				case "finish": {
					PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(nScenarioNo, nScenarioSubNo, talkCount, "finish") ;
					break;
				}
				default: bFinish = false; break;
				}
				break;
			}
			default: bFinish = false; break;
        }
        return bFinish;
    }

	// 시작할때 셋팅해주는거..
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
			{
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				break;
			}
			case 2:
			{
				// The manager is signalled before the 0.5 s wait, so the effect appears after the
				// step has already been reported.
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				yield return new WaitForSeconds(0.5f);

				GameObject effect		= null;
				string eyeEffect		= "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
				effect = UnityEngine.Resources.Load(eyeEffect) as GameObject;
				// The particle is parented under the right-hand illustration of the last executed
				// maker, placed at (430, 565) and sorted 10 above the current popup depth.
				effect = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustRight.cachedGameObject, effect);
				ParticleControl	eyeParticle				= effect.GetComponent<ParticleControl>();
				eyeParticle.cachedTransform.localScale	= new Vector3(1f, 1f, 1f);
				eyeParticle.cachedTransform.localPosition = new Vector3(430f, 565f, 0f); 
				eyeParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

				break;
			}
			case 5:
			{
				switch(strEventInfo) {
				case "talk": {
					MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
					break;
				}
				case "finish": {
					// Waits 1 s before SetScenarioFinish so the final talk stays visible.
					yield return new WaitForSeconds(1f);
					SetScenarioFinish();
					break;
				}
				}
				break;
			}
		}

		// Runs after every step, including unmatched ones.
		SetOrderInfos();
        yield return null;
    }
}
