/*
 * Runs scenario 1-19 with two handled steps. At step 0 "play" opens the popup and calls
 * CheckScenarioRator. At step 6 "talk" overlays an image on the scenario maker's box item sprite,
 * starts an alpha action on it and adds a particle effect above it. The "play" branch of
 * StartEvent adds nothing after the base setup.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCharacterEvent_1_19 : ScenarioCharacterEvent {
    static ScenarioCharacterEvent_1_19() {
        // Selects this scene's prefab through the shared static popup name. Other events overwrite
        // it, so EventFunc sets it again before Show.
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_19";
    }

    protected override void onInit() {
        base.onInit();
    }

    public override void OnStart() {
        base.OnStart();
    }

    #region CharacterEvent_1_19
    /// <summary>
    /// Returns true only for (0, "play") and (6, "talk"); any other step or event info returns
    /// false without touching a popup. Step 6 uses ActivePopup, so it relies on step 0 having
    /// called Show.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo) {
        int mainNo = 1;
        int subNo = 19;

        bool isEnd = true;       // 마지막 실행되어야 되는가?

        switch (talkCount) {
            case 0:
                switch (strEventInfo) {
                    case "play":
                        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_19";
                        PopupInstance<ScenarioCharacterBasic>.Show()
                        .SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                        break;
                    default:
                        isEnd = false;
                        break;
                }
                break;

            case 6:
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

        switch (scEventInfo) {
            case "play": {
                }
                break;
        }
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

            case 6:
                // The image comes from BoxItem12Atlas and is parented to lastExecuteMaker's box
                // item sprite, centred at its origin and sized to match it. Its panel sits one
                // sorting step above the box item panel.
                ScenarioEffectObj roomBgSprite = GetAbleSprite("BoxItem12Atlas", "image");
                roomBgSprite.thisPanel.sortingOrder = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemPanel.sortingOrder + 1;
                roomBgSprite.cachedTransform.parent = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.cachedTransform;
                roomBgSprite.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                // Alpha is zeroed before the ActionAlpha call below starts, so the image begins
                // hidden.
                roomBgSprite.ThisWiget.alpha = 0.0f;
                roomBgSprite.ThisWiget.width = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.width;
                roomBgSprite.ThisWiget.height = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.height;

                roomBgSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, roomBgSprite.ThisWiget, 1.0f, 1.5f, 2.0f, null, false);

                // The particle is added 1.5 s into the step, and CheckScenarioRator follows one
                // second later, at 2.5 s.
                yield return new WaitForSeconds(1.5f);

                // 방 불키고 파티클 쏴줌
                GameObject effectPrefab = null;
                string effect = "Prefabs/Particle/Scenario_1_13_1";

                effectPrefab = Resources.Load(effect) as GameObject;
                // The effect is a child of the box item sprite, not of the overlay image. Its
                // sorting order is the box item panel's plus 100, above the overlay at plus 1.
                effectPrefab = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.cachedGameObject, effectPrefab);
                var reciveEffectParticle = effectPrefab.GetComponent<ParticleControl>();

                reciveEffectParticle.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                reciveEffectParticle.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                reciveEffectParticle.SetSortingOrder(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemPanel.sortingOrder + 100);
                reciveEffectParticle.ignoreTimeScale = true;

                yield return new WaitForSeconds(1.0f);

                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
        }
        // Runs after every step, handled or not, before the final yield.
        SetOrderInfos();
        yield return null;
    }

    #endregion
}
