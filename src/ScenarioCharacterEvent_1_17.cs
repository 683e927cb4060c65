/*
 * Runs scenario 1-17, which has two handled steps. At step 0 "play" opens the popup and
 * immediately calls CheckScenarioRator. At step 5 "talk" scatters healing particles over the popup
 * before calling it. StartEvent adds nothing to the base setup.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCharacterEvent_1_17 : ScenarioCharacterEvent {
    static ScenarioCharacterEvent_1_17() {
        // Selects this scene's prefab through the shared static popup name. Other events overwrite
        // it, so EventFunc sets it again before Show.
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_17";
    }

    protected override void onInit() {
        base.onInit();
    }

    public override void OnStart() {
        base.OnStart();
    }

    #region CharacterEvent_1_17
    /// <summary>
    /// Returns true only for (0, "play") and (5, "talk"); any other pair, such as (5, "play") or
    /// step 3, returns false and touches no popup. Only step 0 calls Show, so step 5 depends on
    /// that popup already being active.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo) {
        int mainNo = 1;
        int subNo = 17;

        bool isEnd = true;       // 마지막 실행되어야 되는가?

        switch (talkCount) {
            case 0:
                switch (strEventInfo) {
                    case "play":
                        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_17";
                        PopupInstance<ScenarioCharacterBasic>.Show()
                        .SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                        break;
                    default:
                        isEnd = false;
                        break;
                }
                break;

            case 5:
                switch (strEventInfo) {
                    case "talk":
                        PopupInstance<ScenarioCharacterBasic>.ActivePopup()
                        .SetScenarioTalkEvent(mainNo, subNo, talkCount);
                        break;
                    default:
                        isEnd = false;
                        break;
                }
                break;
            default:
                isEnd = false;
                break;
        }

        return isEnd;
    }

    protected override void StartEvent() {
        base.StartEvent();
    }

    protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        switch (talkCount)
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                }
                break;

            case 5:
                // Eight passes, each spawning Heal_1, waiting 0.2 s and spawning Heal_2, with no
                // wait before the next pass. That gives 16 particles over 8 × 0.2 = 1.6 s, and
                // with the 1 s wait below, CheckScenarioRator runs about 2.6 s into the step.
                for(int x=0; x < 8; ++x)
                {
                    GameObject effectPrefab = null;
                    string effect = "Prefabs/Particle/Heal_1";

                    effectPrefab = Resources.Load(effect) as GameObject;
                    // Particles are parented to this popup's own object, at one sorting step above
                    // PopupNowDepth.
                    effectPrefab = NGUITools.AddChild(cachedGameObject, effectPrefab);
                    var reciveEffectParticle = effectPrefab.GetComponent<ParticleControl>();
                    reciveEffectParticle.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1);
                    // Unity's integer Random.Range excludes the max, so x lands in −200..−1 and y
                    // in −100..149, relative to the popup.
                    reciveEffectParticle.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(-200, 0), UnityEngine.Random.Range(-100, 150), 0.0f);

                    yield return new WaitForSeconds(0.2f);

                    GameObject effectPrefab2 = null;
                    string effect2 = "Prefabs/Particle/Heal_2";

                    effectPrefab2 = Resources.Load(effect2) as GameObject;
                    effectPrefab2 = NGUITools.AddChild(cachedGameObject, effectPrefab2);
                    var reciveEffectParticle2 = effectPrefab2.GetComponent<ParticleControl>();
                    reciveEffectParticle2.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1);
                    reciveEffectParticle2.cachedTransform.localPosition = new Vector3(UnityEngine.Random.Range(-200, 0), UnityEngine.Random.Range(-100, 150), 0.0f);
                }

                yield return new WaitForSeconds(1.0f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
        }
        // Runs after every step, handled or not, before the coroutine's final frame yield.
        SetOrderInfos();
        yield return null;
    }

    #endregion
}
