/*
 * Stages scenario 1-13: four hero slots, a boss slot 5 and eleven more slots. Across its talk
 * steps those eleven die and fade, and slot 5 and the heroes regroup and exit. The static
 * EventFunc is the entry for each step. At step 0 with "play" it opens the popup, and later "talk"
 * steps reach that same popup. StartEvent builds the scene when scEventInfo is "play".
 * ScenarioEventExecute then runs one coroutine per step that animates slots, waits and calls
 * ScenarioManager's CheckScenarioRator. Slot numbers given to ReadySpineAdd are the indices every
 * later GetCharacterData call relies on, and step 12 finds the boss particle made in StartEvent by
 * name.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCharacterEvent_1_13 : ScenarioCharacterEvent {
    static ScenarioCharacterEvent_1_13() {
        // This static constructor writes a static name shared by every event class. Other event
        // types may overwrite it, so step 0 sets it again before opening this scene's prefab.
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_13";
    }

    protected override void onInit() {
        base.onInit();
    }

    public override void OnStart() {
        base.OnStart();
    }

    #region CharacterEvent_1_13
    /// <summary>
    /// Returns true only for (0, "play") and for "talk" at steps 7, 9, 12, 13 and 19. Any other
    /// pair returns false and leaves the popups alone, for example (7, "play") or any call at step
    /// 8.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo) {
        int mainNo = 1;
        int subNo = 13;

        bool isEnd = true;       // 마지막 실행되어야 되는가?

        switch (talkCount) {
            case 0:
                switch (strEventInfo) {
                    case "play":
                        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_13";
                        // Only this branch calls Show. The talk branches use ActivePopup, so they
                        // depend on step 0 having opened the popup first.
                        PopupInstance<ScenarioCharacterBasic>.Show()
                        .SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                        break;
                    default:
                        isEnd = false;
                        break;
                }
                break;

            case 7:
                switch (strEventInfo) {
                    case "talk":
                        // Steps 7, 9, 12, 13 and 19 are identical here. Only the talkCount passed
                        // on differs, and ScenarioEventExecute switches on it.
                        PopupInstance<ScenarioCharacterBasic>.ActivePopup()
                        .SetScenarioTalkEvent(mainNo, subNo, talkCount);
                        break;
                    default:
                        isEnd = false;
                        break;
                }
                break;

            case 9:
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

            case 12:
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

            case 13:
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

            case 19:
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

    /// <summary>
    /// Builds the scene only when scEventInfo is "play", and calls base.StartEvent after all slots,
    /// positions and the boss effect are in place.
    /// </summary>
    protected override void StartEvent() {
        switch (scEventInfo) {
            case "play": {
                    ReadyBg(1, 2);

                    // The first argument is the slot number that GetCharacterData uses throughout
                    // this class. Slots 1–4 move and animate together, slot 5 gets the boss scale
                    // and effect, and slots 6–16 share the skill, dead and fade steps. Slots 1–7
                    // pass 1.0 as the last argument and slots 8–16 pass 0.0.
                    ReadySpineAdd(1, 4, 1, 0, 1.0f);
                    ReadySpineAdd(2, 5, 2, 0, 1.0f);
                    ReadySpineAdd(3, 1003, 3, 0, 1.0f);
                    ReadySpineAdd(4, 1303, 3, 0, 1.0f);
                    ReadySpineAdd(5, 1206, 1, 0, 1.0f);
                    ReadySpineAdd(6, 1103, 2, 0, 1.0f);
                    ReadySpineAdd(7, 1201, 3, 0, 1.0f);
                    ReadySpineAdd(8, 1201, 3, 0, 0.0f);
                    ReadySpineAdd(9, 1206, 2, 0, 0.0f);
                    ReadySpineAdd(10, 1206, 2, 0, 0.0f);
                    ReadySpineAdd(11, 1103, 1, 0, 0.0f);
                    ReadySpineAdd(12, 1103, 2, 0, 0.0f);
                    ReadySpineAdd(13, 1201, 3, 0, 0.0f);
                    ReadySpineAdd(14, 1201, 3, 0, 0.0f);
                    ReadySpineAdd(15, 1206, 2, 0, 0.0f);
                    ReadySpineAdd(16, 1206, 1, 0, 0.0f);

                    // Slots 1 and 3 are offset by +100 and face right, and slots 2 and 4 by −100
                    // and face left.
                    SetTargetPosition(GetCharacterData(1), new Vector3(100.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                    SetTargetPosition(GetCharacterData(2), new Vector3(-100.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                    SetTargetPosition(GetCharacterData(3), new Vector3(100.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                    SetTargetPosition(GetCharacterData(4), new Vector3(-100.0f, 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);

                    // Slots 5–10 get an x offset drawn by Random.Range between −basePos and −xSize
                    // and face right. Slots 11–16 get one between basePos and xSize and face left.
                    // The two groups sit on opposite sides, and the spread changes on every run.
                    int basePos = 450;
                    int xSize = 550;

                    SetTargetPosition(GetCharacterData(5), new Vector3(UnityEngine.Random.Range(-basePos, -xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                    SetTargetPosition(GetCharacterData(6), new Vector3(UnityEngine.Random.Range(-basePos, -xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                    SetTargetPosition(GetCharacterData(7), new Vector3(UnityEngine.Random.Range(-basePos, -xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                    SetTargetPosition(GetCharacterData(8), new Vector3(UnityEngine.Random.Range(-basePos, -xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                    SetTargetPosition(GetCharacterData(9), new Vector3(UnityEngine.Random.Range(-basePos, -xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);
                    SetTargetPosition(GetCharacterData(10), new Vector3(UnityEngine.Random.Range(-basePos, -xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.right);

                    SetTargetPosition(GetCharacterData(11), new Vector3(UnityEngine.Random.Range(basePos, xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                    SetTargetPosition(GetCharacterData(12), new Vector3(UnityEngine.Random.Range(basePos, xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                    SetTargetPosition(GetCharacterData(13), new Vector3(UnityEngine.Random.Range(basePos, xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                    SetTargetPosition(GetCharacterData(14), new Vector3(UnityEngine.Random.Range(basePos, xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                    SetTargetPosition(GetCharacterData(15), new Vector3(UnityEngine.Random.Range(basePos, xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);
                    SetTargetPosition(GetCharacterData(16), new Vector3(UnityEngine.Random.Range(basePos, xSize), 0.0f, 0.0f), ScenarioMoveType.moveBy, ScenarioFace.left);

                    // 보스 이펙트 쏴줌
                    SkeletonAnimation bossSpine = GetCharacterData(5).spineSkeleton;
                    // Scale is read before it is multiplied, so slot 5 ends at 1.5 times the scale
                    // it had after ReadySpineAdd; for example 1.0 becomes 1.5.
                    Vector3 bossScale = bossSpine.cachedTransform.localScale;

                    Common_Action targetAction = bossSpine.cachedGameObject.AddMissingComponent<Common_Action>();
                    bossSpine.cachedTransform.localScale = bossScale * 1.5f;

                    GameObject bossEffectPrefab = null;
                    string bossEffectName = "Prefabs/Particle/BossEffect_3";

                    bossEffectPrefab = Resources.Load(bossEffectName) as GameObject;
                    // NGUITools.AddChild instantiates the loaded prefab under the boss spine
                    // object. Unity names that instance "BossEffect_3(Clone)", the exact name step
                    // 12 looks up, so changing the prefab path here breaks that lookup.
                    bossEffectPrefab = NGUITools.AddChild(bossSpine.cachedGameObject, bossEffectPrefab);
                    var boss_1Particle = bossEffectPrefab.GetComponent<ParticleControl>();

                    boss_1Particle.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    boss_1Particle.cachedTransform.localPosition = new Vector3(0.0f, 100.0f, 0.0f);
                    // One below the boss renderer's sorting order, so the effect draws behind slot
                    // 5, placed 100 units up in the spine's local space.
                    boss_1Particle.SetSortingOrder(bossSpine.cachedRenderer.sortingOrder - 1);
                    boss_1Particle.ignoreTimeScale = true;
                }
                break;
        }

        base.StartEvent();
    }

    /// <summary>
    /// Runs one step of the scene as a coroutine chosen by talkCount. Each handled step calls
    /// CheckScenarioRator after its waits. Step 19 is the exception: it calls it first and keeps
    /// animating until SetScenarioFinish. Steps with no case go straight to SetOrderInfos.
    /// </summary>
    protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo) {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        switch (talkCount) {
            case 0:
                switch (strEventInfo) {
                    case "play":
                        yield return new WaitForSeconds(1.0f);
                        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                        break;
                }
                break;

            case 7:
                // Step 7: slots 5–16 play skill and then loop idle, and the shake comes 1.5 s
                // later, just before CheckScenarioRator.
                float shakeSecTime = 1.5f;

                // 이벤트 시작.. 좌우 쫄쫄이 애니메이션 플레이
                GetCharacterData(5).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(6).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(7).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(8).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(9).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(10).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(11).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(12).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(13).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(14).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(15).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(16).SetAnimation("skill", 1, "idle", true, -1);

                yield return new WaitForSeconds(shakeSecTime);

                SetShake(1.0f, 20.0f);

                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;

            case 9:
                shakeSecTime = 1.5f;

                // View control is switched with false for the staged sequence and with true right
                // after CheckScenarioRator below. Step 12 uses the same pairing.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);

                yield return new WaitForSeconds(1.0f);

                // 주인공 들 스킬 연출 시작
                GetCharacterData(1).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(2).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(3).SetAnimation("skill", 1, "idle", true, -1);
                GetCharacterData(4).SetAnimation("skill", 1, "idle", true, -1);

                // Timeline from the start of step 9: skills at 1 s, first shake at 2.5 s, second
                // shake and the dead animations at 4 s, and CheckScenarioRator at 5.5 s. The
                // overlay image follows, then the particle 2 s later at 7.5 s.
                yield return new WaitForSeconds(shakeSecTime);
                SetShake(1.0f, 30.0f);

                yield return new WaitForSeconds(shakeSecTime);
                SetShake(2.0f, 30.0f);

                // 잡몹들 죽어라
                GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true, -1);
                // An empty follow-up animation name is passed here, where the skill and idle calls
                // pass "idle".
                GetCharacterData(6).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(7).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(8).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(9).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(10).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(11).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(12).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(13).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(14).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(15).SetAnimation("dead", 1, string.Empty, true, -1);
                GetCharacterData(16).SetAnimation("dead", 1, string.Empty, true, -1);

                yield return new WaitForSeconds(shakeSecTime);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);

                // The BoxItem13Atlas overlay is parented to lastExecuteMaker's box item sprite,
                // centred and sized to match it. Its panel sits one sorting step above the box
                // item panel.
                ScenarioEffectObj roomBgSprite = GetAbleSprite("BoxItem13Atlas", "image");
                roomBgSprite.thisPanel.sortingOrder = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemPanel.sortingOrder + 1;
                roomBgSprite.cachedTransform.parent = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.cachedTransform;
                roomBgSprite.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                roomBgSprite.ThisWiget.width = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.width;
                roomBgSprite.ThisWiget.height = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.height;

                roomBgSprite.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, roomBgSprite.ThisWiget, 0, 1.5f, 2.0f, null, false);

                yield return new WaitForSeconds(2.0f);

                // 방에 불이 켜졌다는 이펙트
                GameObject effectPrefab = null;
                string effect = "Prefabs/Particle/Scenario_1_13_1";

                effectPrefab = Resources.Load(effect) as GameObject;
                // The particle is a child of the box item sprite itself, with sorting order set to
                // the panel's plus 100, above the overlay at plus 1.
                effectPrefab = NGUITools.AddChild(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemSprite.cachedGameObject, effectPrefab);
                var reciveEffectParticle = effectPrefab.GetComponent<ParticleControl>();

                reciveEffectParticle.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                reciveEffectParticle.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                reciveEffectParticle.SetSortingOrder(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.boxItemPanel.sortingOrder+100);
                reciveEffectParticle.ignoreTimeScale = true;

                break;

            case 12:
                // Same view-control pairing as step 9: switched with false here and with true
                // after CheckScenarioRator at the end.
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);

                yield return new WaitForSeconds(1.0f);

                SkeletonAnimation targetSkeleton = GetCharacterData(5).spineSkeleton;
                Common_Action targetAction = targetSkeleton.cachedGameObject.AddMissingComponent<Common_Action>();
                // Slot 5's spine gets a scale action toward (−1, 1, 1), starting from the 1.5
                // scale set in StartEvent. NGUI's AddMissingComponent returns the Common_Action
                // already added there rather than adding a second one.
                targetAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(5).spineSkeleton, new Vector3(-1.0f, 1.0f, 1.0f), 0.0f, 1.0f, null, true, 1.0f);

                // Requires the "play" setup in StartEvent to have run, because Find looks for the
                // clone name it created; without that object Find returns null.
                ParticleControl targetBossParticle = targetSkeleton.cachedTransform.Find("BossEffect_3(Clone)").GetComponent<ParticleControl>();
                // The effect's colour is set to white with zero alpha, and 2 s later its object is
                // deactivated.
                targetBossParticle.SetColor(true, new Color(1.0f, 1.0f, 1.0f, 0.0f));

                GetCharacterData(5).SetAnimation("idle", 0, "idle", true, -1);

                // Slots 6–16 all start the same ActionAlpha call in this frame. Slot 5 is left out
                // and was switched back to idle just above.
                GetCharacterData(6).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(6).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(7).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(7).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(8).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(8).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);

                GetCharacterData(9).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(9).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(10).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(10).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(11).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(11).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(12).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(12).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(13).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(13).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(14).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(14).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(15).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(15).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);
                GetCharacterData(16).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(16).spineSkeleton, 0.0f, 0.0f, 2.0f, null, true);

                yield return new WaitForSeconds(2.0f);
                targetBossParticle.cachedGameObject.SetActive(false);

                // Targets are absolute x values that keep each spine's current y: slot 5 goes to
                // −600 and slots 1–4 to between −350 and −450, all over 1.8 s. Meanwhile the view
                // moves to (−550, −150) and zooms to 1.1 over 2 s, and CheckScenarioRator runs 1 s
                // after these start.
                SetMoveTo(GetCharacterData(5), new Vector3(-600.0f, GetCharacterData(5).spineTransform.localPosition.y, 0.0f), 1.8f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(1), new Vector3(-400.0f, GetCharacterData(1).spineTransform.localPosition.y, 0.0f), 1.8f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(2), new Vector3(-350.0f, GetCharacterData(2).spineTransform.localPosition.y, 0.0f), 1.8f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(3), new Vector3(-370.0f, GetCharacterData(3).spineTransform.localPosition.y, 0.0f), 1.8f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(4), new Vector3(-450.0f, GetCharacterData(4).spineTransform.localPosition.y, 0.0f), 1.8f, ScenarioEaseType.linear, true);

                SetViewMoveTo(new Vector3(-550.0f, -150.0f, 0.0f), 2.0f, ScenarioEaseType.easeInOut);
                SetViewZoom(ScenarioEaseType.easeInOut, 1.1f, 2.0f);

                yield return new WaitForSeconds(1.0f);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
                break;

            case 13:
                SetShake(1.0f, 30.0f);

                SetSpineFaceTo(GetCharacterData(5).spineTransform, ScenarioFace.right);

                yield return new WaitForSeconds(1.5f);

                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;

            case 19:
                // CheckScenarioRator is called first here, and the exit movement below carries on
                // after it.
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();

                yield return new WaitForSeconds(1.5f);
                // Slot 5 starts toward x = 1000 at 1.5 s and slots 1–4 at 3 s, each over 4 s.
                // SetScenarioFinish is called at 5 s, while those moves are set to run until 5.5 s
                // and 7 s.
                SetMoveTo(GetCharacterData(5), new Vector3(1000.0f, GetCharacterData(5).spineTransform.localPosition.y, 0.0f), 4.0f, ScenarioEaseType.linear, true);

                yield return new WaitForSeconds(1.5f);
                SetMoveTo(GetCharacterData(1), new Vector3(1000.0f, GetCharacterData(1).spineTransform.localPosition.y, 0.0f), 4.0f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(2), new Vector3(1000.0f, GetCharacterData(2).spineTransform.localPosition.y, 0.0f), 4.0f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(3), new Vector3(1000.0f, GetCharacterData(3).spineTransform.localPosition.y, 0.0f), 4.0f, ScenarioEaseType.linear, true);
                SetMoveTo(GetCharacterData(4), new Vector3(1000.0f, GetCharacterData(4).spineTransform.localPosition.y, 0.0f), 4.0f, ScenarioEaseType.linear, true);

                yield return new WaitForSeconds(2.0f);
                SetScenarioFinish();
                
                break;
        }
        // Runs after every step, including unhandled ones, before the final yield.
        SetOrderInfos();
        yield return null;
    }

    /// <summary>
    /// Adds a CheckRemovePopup(true) call on ScenarioManager after the base finish logic; step 19
    /// reaches this through SetScenarioFinish.
    /// </summary>
    public override void SetScenarioFinish() {
        base.SetScenarioFinish();

        MonoSingleInstance<ScenarioManager>.Instance.CheckRemovePopup(true);
    }

    #endregion
}
