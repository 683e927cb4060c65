/*
 * Plays one scripted character scene on the shared ScenarioCharacterBasic popup. EventFunc is the
 * static entry point. For each (talkCount, strEventInfo) pair it accepts, it either opens the
 * popup with this prefab or forwards a talk step to the popup that is already active, and it
 * returns false for any other pair. StartEvent stages the background and seven spine characters
 * when the event info is "play". ScenarioEventExecute runs the timed camera, effect and caption
 * sequence for talk steps 0, 1, 4, 5, 8 and 9. Step 8 continues through a spine event:
 * Event2GiantSummon reacts to "actFinish" and starts Event32GiantSummonRator, which restores view
 * control and calls SetClickNext.
 */
using UnityEngine;
using System.Collections;

//Scenario_2_25_0
public class ScenarioCharacterEvent_2_25 : ScenarioCharacterEvent
{
    /// <summary>
    /// The static constructor points the shared ScenarioCharacterBasic popup at this event's
    /// prefab. Other events overwrite it, so EventFunc sets it again before Show.
    /// </summary>
    static ScenarioCharacterEvent_2_25()
    {
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_25";
    }

    protected override void onInit()
    {
        base.onInit();
    }

    // Use this for initialization
    public override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// Returns true when the pair is one this scene handles and false otherwise. The talkCount
    /// values it accepts (0, 1, 4, 5, 8, 9) are the same ones ScenarioEventExecute has cases for.
    /// mainNo and subNo come from the two enum casts and are passed unchanged to every popup call.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        int mainNo = (int)ScenarioCharacterTable.enumMain.Main_2;
        int subNo = (int)ScenarioTable.EnumTable_2.Character_25;
        bool breakLoop = true;
        switch (talkCount)
        {
            case 0:
            switch (strEventInfo)
            {
                case "play":
                    PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_25";
                    // Step 0 is the only step that creates the popup, through Show. Every later
                    // step reaches it through ActivePopup, so the talk steps rely on a "play" step
                    // having run first.
                    PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                    break;
                default:
                    breakLoop = false;
                    break;
            }
            break;
            case 1:
            case 4:
            case 5:
            case 8:
            switch (strEventInfo)
            {
                case "talk":
                    // Steps 1, 4, 5 and 8 accept only "talk" and pass an empty string on instead
                    // of the incoming info.
                    PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
                    break;
                default:
                    breakLoop = false;
                    break;
            }
            break;
            case 9:
            switch (strEventInfo)
            {
                case "talk":
                    // Step 9 passes the info itself ("talk" or "finish") on.
                    // ScenarioEventExecute's step 9 branches on the same two strings: one shows a
                    // caption, the other ends the scenario.
                    PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "talk");
                    break;
                case "finish":
                    PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "finish");
                    break;
                default:
                    breakLoop = false;
                    break;
            }
            break;
            default:
            breakLoop = false;
            break;
        }
        return breakLoop;
    }

    protected override void StartEvent()
    {
        // Staging happens only for "play". Any other scEventInfo goes straight to the base call
        // with nothing added.
        switch (scEventInfo)
        {
            case "play":
            // The first argument of each ReadySpineAdd (1 to 7) matches the indices later passed
            // to GetCharacterData throughout this class.
            ReadyBg((int)ScenarioCharacterTable.enumMain.Main_2, 1);
            ReadySpineAdd(1, 4, 1, 0, 1.0F);
            ReadySpineAdd(2, 5, 2, 0, 1.0F);
            ReadySpineAdd(3, 2104, 3, 0, 1.0F);
            ReadySpineAdd(4, 1303, 1, 0, 1.0F);
            ReadySpineAdd(5, 2208, 2, 0, 1.0F);
            ReadySpineAdd(6, 902, 3, 0, 1.0F);
            ReadySpineAdd(7, 901, 3, 0, 1.0F);

            // Characters 1 to 4 are placed on the left facing right, and 5 and 6 on the right
            // facing left. Character 7 gets no target here and is positioned only when the summon
            // event fires.
            SetTargetPosition(GetCharacterData(1), new Vector3(-300, -250, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
            SetTargetPosition(GetCharacterData(2), new Vector3(-400, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
            SetTargetPosition(GetCharacterData(3), new Vector3(-500, -150, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
            SetTargetPosition(GetCharacterData(4), new Vector3(-500, -200, 0), ScenarioMoveType.moveTo, ScenarioFace.right);
            SetTargetPosition(GetCharacterData(5), new Vector3(250, -220, 0), ScenarioMoveType.moveTo, ScenarioFace.left);
            SetTargetPosition(GetCharacterData(6), new Vector3(400, 0, 0), ScenarioMoveType.moveTo, ScenarioFace.left);
            // The negative x scale mirrors character 7, so at the same 1.3 size it faces the
            // opposite way from character 6 without a ScenarioFace setting.
            GetCharacterData(6).commonCached.cachedTransform.localScale = new Vector3(1.3F, 1.3F, 1.0F);
            GetCharacterData(7).commonCached.cachedTransform.localScale = new Vector3(-1.3F, 1.3F, 1.0F);
            // Characters 6 and 7 start at alpha 0, so they are loaded but hidden. Step 4 makes 6
            // opaque, and Event2GiantSummon does the same for 7.
            GetCharacterData(6).spineSkeleton.SpineColor = new Color(1.0F, 1.0F, 1.0F, 0.0F);
            GetCharacterData(7).spineSkeleton.SpineColor = new Color(1.0F, 1.0F, 1.0F, 0.0F);
            // Character 5 starts in its "dead" pose; step 4 later plays "scenario_1" on it.
            GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);
            break;
        }
        base.StartEvent();
    }

    /// <summary>
    /// Each talk step runs as a coroutine, and its yields set the timing. Most steps end by calling
    /// CheckScenarioRator or SetClickNext on the ScenarioManager singleton. SetOrderInfos runs
    /// after every case, and also for talk counts that have no case.
    /// </summary>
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
            case 1:
            // Step 1 only waits 2 s before advancing.
            yield return new WaitForSeconds(2.0F);
            MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
            break;
            case 4:
            // View control is turned off for steps 4 and 5 and is given back only at the end of
            // step 5. Step 4 waits 1.5 + 0.2 + 1.0 + 1.5 + 2.0 + 2.0 = 8.2 s in total before
            // SetClickNext.
            MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
            GetCharacterData(5).SetAnimation("scenario_1", 1, "idle_battle", true);
            yield return new WaitForSeconds(1.5F);
            //이팩트 생성
            {
                GameObject effect = null;
                string path = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                effect = Resources.Load(path) as GameObject;
                // The particle is parented to character 5's object, so the (-20, 145) offset is
                // relative to that character.
                effect = NGUITools.AddChild(GetCharacterData(5).commonCached.cachedGameObject, effect);
                ParticleControl controlCompo = effect.GetComponent<ParticleControl>();
                controlCompo.cachedTransform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
                controlCompo.cachedTransform.localPosition = new Vector3(-20, 145, 0);
                // One above character 5's renderer sorting order, so the effect draws over that
                // character.
                controlCompo.SetSortingOrder((GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 1), 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
            }

            {
                // A white sprite, tinted red and scaled 2x, starts at alpha 0 and is faded toward
                // 0.6. Nothing in this class fades it out again.
                ScenarioEffectObj targetBg = GetAbleSprite("ColorBg1Atlas", "white", true);
                targetBg.ThisSprite.alpha = 0.0F;
                targetBg.ThisSprite.color = Color.red;
                targetBg.cachedTransform.localScale *= 2.0F;
                targetBg.cachedTransform.localPosition = new Vector3(0, 0, 0);
                targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 0.6F, 0.0F, 1.0F);
            }

            // Character 6 is moved to (550, -200), replacing the (400, 0) target set in
            // StartEvent. Its alpha is raised to 1 only 0.2 s after start_motion is set.
            GetCharacterData(6).commonCached.cachedTransform.localPosition = new Vector3(550, -200, 0);
            GetCharacterData(6).SetAnimation("start_motion", 1, "idle_battle", true);
            yield return new WaitForSeconds(0.2F);
            GetCharacterData(6).spineSkeleton.SpineColor = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            // The camera zooms to 1.3 and pans to (600, 100), toward where character 6 now stands.
            // After the shake it returns to zoom 1.0 at the origin over 1.3 s.
            SetViewZoom(ScenarioEaseType.easeIn, 1.3F, 0.3F);
            SetViewMoveTo(new Vector3(600, 100, 0), 0.5F);
            yield return new WaitForSeconds(1.0F);
            SetShake(2.0F, 20.0F);
            yield return new WaitForSeconds(1.5F);
            SetViewZoom(ScenarioEaseType.easeIn, 1.0F, 1.3F);
            SetViewMoveTo(new Vector3(0, 0, 0), 1.3F);
            yield return new WaitForSeconds(2.0F);
            {
                // The caption text is read from the current maker's textComment. The label starts
                // at alpha 0, is faded toward 1, held for 2 s, then faded toward 0, and the step
                // does not wait for that last fade.
                string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
                ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
                labelObj.ThisLabel.color = Giant2Color;
                labelObj.ThisWiget.width = 1000;
                labelObj.ThisWiget.height = 300;
                labelObj.ThisWiget.alpha = 0.0F;
                labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
                labelObj.ThisLabel.effectColor = Color.black;
                labelObj.cachedTransform.localPosition = new Vector3(0, 80, 0);
                labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1.0F, 0.0F, 0.5F);
                yield return new WaitForSeconds(2.0F);
                labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0.0F, 0.0F, 2.5F);
            }
            MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
            break;
            case 5:
            {
                // Same caption as step 4, but centred at (0, 0) and held 3 s. With the extra 1 s
                // wait, 4 s pass before SetClickNext and the return of view control.
                string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
                ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
                labelObj.ThisLabel.color = Giant2Color;
                labelObj.ThisWiget.width = 1000;
                labelObj.ThisWiget.height = 300;
                labelObj.ThisWiget.alpha = 0.0F;
                labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
                labelObj.ThisLabel.effectColor = Color.black;
                labelObj.cachedTransform.localPosition = new Vector3(0, 0, 0);
                labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1.0F, 0.0F, 0.5F);
                yield return new WaitForSeconds(3.0F);
                labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0.0F, 0.0F, 2.5F);
            }
            yield return new WaitForSeconds(1.0F);
            MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
            MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
            break;
            case 8:
            // View control is switched off here and is not restored in this case. The chain
            // through Event2GiantSummon and Event32GiantSummonRator restores it and calls
            // SetClickNext, so this step depends on the face animation raising "actFinish".
            MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
            {
                string targetResource = "SpineAni/SkeletonBody";
                // A fresh SkeletonBody prefab is instantiated under this popup and reskinned with
                // ChangeSpine. The atlas name is built by formatting 1 into the pattern, giving
                // "GiantSummonEffect_GiantFace_1".
                GameObject targetSpine = NGUITools.AddChild(cachedGameObject, Resources.Load(targetResource) as GameObject);
                SkeletonAnimation skeletonAnimation = targetSpine.GetComponent<SkeletonAnimation>();

                string atlasName = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_GiantFace_{0}", 1).ToString();
                SingleInstance<SpineManager>.Instance.ChangeSpine(skeletonAnimation, atlasName, "GiantSummonSkeletonData", "play");

                // Track 0 plays "play" once without looping, slowed by the 0.6 timeScaleRate.
                skeletonAnimation.state.SetAnimation(0, "play", false);
                skeletonAnimation.cachedTransform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
                skeletonAnimation.cachedTransform.localPosition = new Vector3(0, 0, 0);
                // The face draws at PopupNowDepth + 100 and the black backdrop at one less. This
                // way the backdrop covers the scene while staying behind the face.
                skeletonAnimation.cachedRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 100;
                skeletonAnimation.timeScaleRate = 0.6F;

                // Event2GiantSummon is the only code that continues this step, so the handler has
                // to be attached before the animation raises its events.
                skeletonAnimation.state.Event += Event2GiantSummon;
                SpineSoundEvent spineSoundEvent = targetSpine.AddComponent<SpineSoundEvent>();
                spineSoundEvent.SetSpineSoundEvent(skeletonAnimation, "Sound_GamePlay_GiantSummonFace_1", 1, true);

                // This black full-screen sprite gets 1 as its last GetAbleSprite argument.
                // Event2GiantSummon later fades GetUsedObjectTag(1) toward alpha 0.
                ScenarioEffectObj effectObj = GetAbleSprite("ColorBg1Atlas", "white", true, -1, 1);
                effectObj.ThisSprite.alpha = 1.0F;
                effectObj.thisPanel.sortingOrder = skeletonAnimation.cachedRenderer.sortingOrder - 1;
                effectObj.ThisSprite.color = Color.black;
                effectObj.cachedTransform.localScale *= 2.0F;
                effectObj.cachedTransform.localPosition = new Vector3(0, 0, 0);
            }


            break;
            case 9:
            switch (strEventInfo)
            {
                case "talk":
                // Pans to the origin over 1 s and waits that out before the caption fades in.
                SetViewMoveTo(new Vector3(0, 0, 0), 1.0F);
                yield return new WaitForSeconds(1.0F);
                {
                    string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
                    ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
                    labelObj.ThisLabel.color = Giant2Color;
                    labelObj.ThisWiget.width = 1000;
                    labelObj.ThisWiget.height = 300;
                    labelObj.ThisWiget.alpha = 0.0F;
                    labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
                    labelObj.ThisLabel.effectColor = Color.black;
                    labelObj.cachedTransform.localPosition = new Vector3(0, 80, 0);
                    labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1.0F, 0.0F, 0.5F);
                    yield return new WaitForSeconds(2.0F);
                    labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0.0F, 0.0F, 2.5F);
                }
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
                break;
                case "finish":
                yield return new WaitForSeconds(2.5F);
                SetScenarioFinish();
                break;
            }
            break;
        }

        SetOrderInfos();
        yield return null;
    }

    /// <summary>
    /// Spine event handler attached to the step 8 face animation. It acts only on events whose
    /// ToString() is "actFinish" and ignores all others.
    /// </summary>
    public void Event2GiantSummon(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string aniName = state.GetCurrent(trackIndex).animation.name;
        switch (e.ToString())
        {
            case "actFinish":
            //흔들흔들
            SetViewZoom(ScenarioEaseType.easeIn, 1.5F, 0.5F);
            // The camera zooms to 1.5 and pans to (-600, -100) while character 7 is placed at
            // (-700, -250), made opaque and plays start_motion. At the same moment the tag-1
            // sprite is faded toward alpha 0.
            SetViewMoveTo(new Vector3(-600, -100, 0), 0.5F);
            GetCharacterData(7).SetAnimation("start_motion", 1, "idle_battle", true);
            GetCharacterData(7).spineSkeleton.cachedTransform.localPosition = new Vector3(-700F, -250F, 0F);
            GetCharacterData(7).spineSkeleton.SpineColor = new Color(1.0F, 1.0F, 1.0F, 1.0F);
            SetShake(3.0F, 20.0F);
            GetUsedObjectTag(1).ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetUsedObjectTag(1).ThisWiget, 0.0F, 0.0F, 1.0F);
            // The coroutine is started by name, so this string must match the method name
            // Event32GiantSummonRator exactly.
            StartCoroutine("Event32GiantSummonRator");
            break;
        }
    }

    /// <summary>
    /// Finishes step 8. It pans and zooms back, plays skill, action1 and action2 on character 7 and
    /// halves its customTimeScale. It then whitens the screen and shows the caption. From its start
    /// to SetClickNext it waits 1 + 3 + 2 + 1 + 1 + 1.5 + 0.5 + 2 + 2 = 14 s.
    /// </summary>
    IEnumerator Event32GiantSummonRator()
    {
        yield return new WaitForSeconds(1.0F);
        SetViewZoom(ScenarioEaseType.easeIn, 1.0F, 1.0F);
        SetViewMoveTo(new Vector3(-300, 0, 0), 1.0F);
        GetCharacterData(7).SetAnimation("skill", 1, "idle_battle", true);
        yield return new WaitForSeconds(3.0F);
        SetViewMoveTo(new Vector3(-100, 0, 0), 1.0F);
        GetCharacterData(7).SetAnimation("action1", 1, "idle_battle", true);
        yield return new WaitForSeconds(2.0F);
        GetCharacterData(7).SetAnimation("action2", 1, "idle_battle", true);
        yield return new WaitForSeconds(1.0F);
        GetCharacterData(7).spineSkeleton.customTimeScale = 0.5F;
        yield return new WaitForSeconds(1.0F);

        {
            // A white overlay, created with 10 and 1 as its extra arguments, is faded from 0
            // toward 1. The 1.5 s wait after it matches its last ActionAlpha argument.
            ScenarioEffectObj targetBg = GetAbleSprite("ColorBg1Atlas", "white", true, 10, 1);
            targetBg.ThisSprite.color = Color.white;
            targetBg.ThisSprite.alpha = 0.0F;
            targetBg.cachedTransform.localScale *= 2.0F;
            targetBg.cachedTransform.localPosition = new Vector3(0, 0, 0);
            targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, targetBg.ThisWiget, 1.0F, 0.0F, 1.5F);
        }

        yield return new WaitForSeconds(1.5F);
        // Snaps the camera back to the origin in 0.1 s while the screen is white.
        SetViewMoveTo(new Vector3(0, 0, 0), 0.1F);
        yield return new WaitForSeconds(0.5F);
        {
            string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
            ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
            labelObj.ThisLabel.color = Giant2Color;
            labelObj.ThisWiget.width = 1000;
            labelObj.ThisWiget.height = 300;
            labelObj.ThisWiget.alpha = 0.0F;
            labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
            labelObj.ThisLabel.effectColor = Color.black;
            labelObj.cachedTransform.localPosition = new Vector3(0, 80, 0);
            labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1.0F, 0.0F, 0.5F);
            yield return new WaitForSeconds(2.0F);
            labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0.0F, 0.0F, 2.5F);
        }
        // View control returns first, and SetClickNext is the last call, made 2 s later.
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
        yield return new WaitForSeconds(2.0F);
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
    }
}
