/*
 * Plays a scripted popup scene for scenario 1, sub 32. The static EventFunc decides whether an
 * incoming step and event string belong to this scene: step 0 "play" shows the popup, and later
 * handled steps are forwarded to the popup that is already active. StartEvent stages the
 * background and six spine characters before the base class runs. ScenarioEventExecute is the
 * per-step coroutine that times animations, red flashes, camera zooms and caption labels. Most
 * steps end by calling CheckScenarioRator or SetClickNext on the scenario manager. Step 9 starts a
 * summon animation, and its "actFinish" spine event launches Event32GiantSummonRator, which
 * finishes the fight.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCharacterEvent_1_32 : ScenarioCharacterEvent
{
	/// <summary>
	/// Sets the prefab path on the generic popup holder the first time this type is touched; the
	/// field is static and shared with other scenario classes, so EventFunc writes it again before
	/// Show.
	/// </summary>
	static ScenarioCharacterEvent_1_32()
	{
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_32";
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

    /// <summary>
    /// Returns true only for step/event pairs this scene handles, for example (4, "talk") or (10,
    /// "finish"); (4, "play"), (2, "talk") and (11, anything) return false. Steps after 0 go to
    /// ActivePopup, so they rely on the popup shown at step 0.
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        int nScenarioNo = 1;
        int nScenarioSubNo = 32;
        bool bFinish = true;
        switch (talkCount)
        {
			case 0: {
				switch(strEventInfo) {
				case "play": {
					// Rewritten here because another scenario class may have changed the shared
					// static path since the static constructor ran.
					PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_32";
					PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(nScenarioNo, nScenarioSubNo, talkCount, strEventInfo) ;
					break;
				}
				default: bFinish = false; break;
				}
				break;
			}
			case 1:
			case 4:
			case 6:
			case 7:
			case 8:
			case 9:
			{
				switch(strEventInfo) {
				case "talk": {
					// These steps always forward an empty event string, so their branches in
					// ScenarioEventExecute never inspect it.
					PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(nScenarioNo, nScenarioSubNo, talkCount, string.Empty) ;
					break;
				}
				default: bFinish = false; break;
				}
				break;
			}
			case 10: {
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
		// Only "play" stages the scene; for any other event string the base StartEvent runs on
		// whatever is already set up.
		switch (scEventInfo)
		{
			case "play":
				{
					ReadyBg(1, 1);
					// Characters are registered under slots 1 to 6, which GetCharacterData uses
					// throughout this class.
					ReadySpineAdd(1, 4, 1);
					ReadySpineAdd(2, 5, 2);
					ReadySpineAdd(3, 1003, 3);
					ReadySpineAdd(4, 1303, 1);
					ReadySpineAdd(5, 1208, 2);
					ReadySpineAdd(6, 901, 1);

					SetTargetPosition(GetCharacterData(1), new Vector3(-300f, -250f), ScenarioMoveType.moveTo, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(2), new Vector3(-400f, -200f), ScenarioMoveType.moveTo, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(3), new Vector3(-500f, -150f), ScenarioMoveType.moveTo, ScenarioFace.right);
					SetTargetPosition(GetCharacterData(4), new Vector3(-500f, -200f), ScenarioMoveType.moveTo, ScenarioFace.right);
					// Slot 5 alone stands on the right facing left, while the others face right
					// from the left side; slot 6 at x -3000 stays off screen until the summon
					// event moves it to -900.
					SetTargetPosition(GetCharacterData(5), new Vector3(250f, -220f), ScenarioMoveType.moveTo, ScenarioFace.left);
					SetTargetPosition(GetCharacterData(6), new Vector3(-3000f, -300f), ScenarioMoveType.moveTo, ScenarioFace.right);

					// Slot 5 starts in the "dead" pose at 1.5x scale.
					GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);
					GetCharacterData(5).commonCached.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1f);
					break;
				}
		}
		base.StartEvent();
	}

    protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        switch (talkCount)
        {
			case 0:
			{
				switch(strEventInfo) {
				case "play": {
					// Step 0 does nothing visible here; the staging was done in StartEvent.
					MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
					break;
				}
				}
				break;
			}
			case 1:
			{
				yield return new WaitForSeconds(2f);
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				break;
			}
			case 4:
			{
				// View control stays off for the whole sequence and is turned back on only after
				// CheckScenarioRator at the end, about 6 s of scaled waits later (3 + 1.5 + 1.5).
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
				GetCharacterData(5).SetAnimation("scenario_2", 1, "idle_battle", true);
				yield return new WaitForSeconds(3f);
				GetCharacterData(5).SetAnimation("skill", 1, "idle_battle", true);
				yield return new WaitForSeconds(1.5f);
				GetCharacterData(1).SetAnimation("dead", 1, string.Empty, true);
				GetCharacterData(2).SetAnimation("dead", 1, string.Empty, true);
				GetCharacterData(3).SetAnimation("dead", 1, string.Empty, true);
				GetCharacterData(4).SetAnimation("dead", 1, string.Empty, true);
				yield return new WaitForSeconds(1.5f);
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
				break;
			}
			case 6: {
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
				// Slot 5 plays at 0.3 of its rate while it slides to x -100 over 4 s, keeping its
				// current y.
				GetCharacterData(5).spineSkeleton.timeScaleRate = 0.3f;
				SetMoveTo(GetCharacterData(5), new Vector3(-100f, GetCharacterData(5).spineTransform.localPosition.y), 4f, ScenarioEaseType.linear, true);

				yield return new WaitForSeconds(1.5f);

				// Slows global time, so the WaitForSeconds pauses below stretch; for example, 0.5
				// s scaled takes about 1.67 s of real time. The flash loops use unscaledDeltaTime,
				// so each 0.3 s fade still runs in real time.
				Time.timeScale = .3f;

				// A white sprite tinted red, doubled in scale and starting invisible, serves as
				// the flash for all three pulses below.
				ScenarioEffectObj	targetBg	= GetAbleSprite("ColorBg1Atlas", "white", true, -1, 0);
				targetBg.ThisSprite.alpha	= 0.0f;
				targetBg.ThisSprite.color	= Color.red;
				targetBg.cachedTransform.localScale		*= 2;

				{
					// The timer is clamped to duration, so the last frame sets alpha to exactly 1
					// and then breaks without yielding. With 0.12 s frames, alpha goes 0.4, 0.8,
					// then 1.0.
					float timer = 0.0f;
					float duration = 0.3f;
					SetViewZoom(ScenarioEaseType.easeInOut, 1.4f, 0.2f);

					while(true)
					{
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}

						float perc = timer / duration;
						float toValue = Mathf.Lerp(0.0f, 1.0f, perc);
						targetBg.ThisSprite.alpha = toValue;

						if (isFinish) {
							break;
						}

						yield return null;
					}

					// Zooms back to 1 while the flash fades out over another 0.3 s.
					SetViewZoom(ScenarioEaseType.easeInOut, 1f, 0.2f);

					timer = 0.0f;
					while(true)
					{
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}

						float perc = timer / duration;
						float toValue = Mathf.Lerp(1.0f, 0.0f, perc);
						targetBg.ThisSprite.alpha = toValue;

						if (isFinish) {
							break;
						}

						yield return null;
					}
				}

				// The pulse repeats three times, each zooming harder (1.4, 1.5, 1.6, 1.7) and,
				// from the second pulse on, panning further left (-120, -250, -350), with shorter
				// gaps of 0.5, 0.4 and 0.3 s scaled between them.
				yield return new WaitForSeconds(0.5f);

				{
					float timer = 0.0f;
					float duration = 0.3f;
					SetViewZoom(ScenarioEaseType.easeInOut, 1.5f, 0.2f);
					SetViewMoveTo(new Vector3(-120, 0), 0.2f, ScenarioEaseType.easeInOut);

					while(true) {
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}

						float perc = timer / duration;
						float toValue = Mathf.Lerp(0.0f, 1.0f, perc);
						targetBg.ThisSprite.alpha = toValue;

						if (isFinish) {
							break;
						}

						yield return null;
					}

					SetViewZoom(ScenarioEaseType.easeInOut, 1f, 0.2f);

					timer = 0.0f;
					while(true)
					{
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}

						float perc = timer / duration;
						float toValue = Mathf.Lerp(1.0f, 0.0f, perc);
						targetBg.ThisSprite.alpha = toValue;

						if (isFinish) {
							break;
						}

						yield return null;
					}
				}

				yield return new WaitForSeconds(0.4f);

				{
					float timer = 0.0f;
					float duration = 0.3f;
					SetViewZoom(ScenarioEaseType.easeInOut, 1.6f, 0.2f);
					SetViewMoveTo(new Vector3(-250, 0), 0.2f, ScenarioEaseType.easeInOut);

					while(true) {
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}

						float perc = timer / duration;
						float toValue = Mathf.Lerp(0.0f, 1.0f, perc);
						targetBg.ThisSprite.alpha = toValue;

						if (isFinish) {
							break;
						}

						yield return null;
					}

					SetViewZoom(ScenarioEaseType.easeInOut, 1.0f, 0.2f);

					timer = 0.0f;
					while(true)
					{
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}

						float perc = timer / duration;
						float toValue = Mathf.Lerp(1.0f, 0.0f, perc);
						targetBg.ThisSprite.alpha = toValue;

						if (isFinish) {
							break;
						}

						yield return null;
					}
				}

				yield return new WaitForSeconds(0.3f);

				{
					float timer = 0.0f;
					float duration = 0.3f;
					SetViewZoom(ScenarioEaseType.easeInOut, 1.7f, 0.2f);
					SetViewMoveTo(new Vector3(-350, 0), 0.2f, ScenarioEaseType.easeInOut);

					while(true) {
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}

						float perc = timer / duration;
						float toValue = Mathf.Lerp(0.0f, 1.0f, perc);
						targetBg.ThisSprite.alpha = toValue;

						if (isFinish) {
							break;
						}

						yield return null;
					}

					SetViewZoom(ScenarioEaseType.easeInOut, 1.0f, 0.2f);

					timer = 0.0f;
					while(true)
					{
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}

						float perc = timer / duration;
						float toValue = Mathf.Lerp(1.0f, 0.0f, perc);
						targetBg.ThisSprite.alpha = toValue;

						if (isFinish) {
							break;
						}

						yield return null;
					}
				}

				// Restores normal time before the remaining waits and before the scene moves on.
				Time.timeScale = 1f;

				yield return new WaitForSeconds(1f);

				GetCharacterData(5).SetAnimation("skill", 1, "idle_battle", true);

				yield return new WaitForSeconds(1f);

				{
					// Ramps slot 5's customTimeScale from 1 to 0 over 1 s of real time, freezing
					// its skill animation. It stays at 0 until Event32GiantSummonRator sets it
					// back to 1.
					float timer = 0.0f;

					float duration = 1f;
					while(true)
					{
						bool isFinish = false;
						timer += Time.unscaledDeltaTime;

						if (timer > duration) {
							timer = duration;
							isFinish = true;
						}
						
						float perc = timer / duration;
						float toValue = Mathf.Lerp(1.0f, 0.0f, perc);
						GetCharacterData(5).spineSkeleton.customTimeScale = toValue ;

						if (isFinish) {
							break;
						}
						
						yield return null;
					}
				}

				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);

				break;
			}
			case 7: {
				// View control is disabled here and is not re-enabled inside steps 7 to 9; it is
				// turned back on only in step 10 "talk".
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);

				{
					// A white layer at depth 10, then an illustration at depth 11, are placed at x
					// -350 with alpha 0 and then faded in one after the other, 1 s apart.
					ScenarioEffectObj	scEffect1	= GetAbleSprite("ColorBg1Atlas", "white", true, 10);
					scEffect1.ThisSprite.alpha		= 0.0f;
					scEffect1.cachedTransform.localPosition = new Vector3(-350, 0, 0) ;
					scEffect1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, scEffect1.ThisWiget, 1f, 0f, 0.5f);
				}

				yield return new WaitForSeconds(1f);

				{
					ScenarioEffectObj	scEffect1	= GetAbleSprite("ScenarioIllust3Atlas", "illust", true, 11);
					scEffect1.ThisSprite.alpha		= 0.0f;
					scEffect1.cachedTransform.localPosition = new Vector3(-350, 0, 0) ;
					scEffect1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, scEffect1.ThisWiget, 1f, 0f, 1.5f);
				}

				yield return new WaitForSeconds(2f);

				// The caption text comes from the current maker's textComment. Steps 7, 8 and 9
				// each place a 1000x300 outlined label at x -350, with y 200, 80 and -40, so three
				// lines stack downward.
				string strComment				= MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
				ScenarioEffectObj	targetLabel	= GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
				targetLabel.ThisLabel.color		= Giant1Color;
				targetLabel.ThisWiget.width		= 1000;
				targetLabel.ThisWiget.height		= 300;
				targetLabel.ThisWiget.alpha		= 0.0f;
				targetLabel.ThisLabel.effectStyle = UILabel.Effect.Outline;
				targetLabel.ThisLabel.effectColor = Color.black;
				targetLabel.cachedTransform.localPosition = new Vector3(-350, 200, 0) ;
				targetLabel.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetLabel.ThisWiget, 1f, 0f, 0.5f);
				yield return new WaitForSeconds(2f);
				targetLabel.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetLabel.ThisWiget, 0f, 0f, 2.5f);

				// Advancing is handed to SetClickNext rather than CheckScenarioRator.
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();

				break;
			}
			case 8: {
				string strComment								= MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
				ScenarioEffectObj	targetLabel	= GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
				targetLabel.ThisLabel.color		= Giant1Color;
				targetLabel.ThisWiget.width		= 1000;
				targetLabel.ThisWiget.height		= 300;
				targetLabel.ThisWiget.alpha		= 0.0f;
				targetLabel.ThisLabel.effectStyle = UILabel.Effect.Outline;
				targetLabel.ThisLabel.effectColor = Color.black;
				targetLabel.cachedTransform.localPosition = new Vector3(-350, 80, 0) ;
				targetLabel.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetLabel.ThisWiget, 1f, 0f, 0.5f);
				yield return new WaitForSeconds(2f);
				targetLabel.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetLabel.ThisWiget, 0f, 0f, 2.5f);
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
				break;
			}
			case 9:
			{
				string strComment								= MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
				ScenarioEffectObj	targetLabel	= GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
				targetLabel.ThisLabel.color		= Giant1Color;
				targetLabel.ThisWiget.width		= 1000;
				targetLabel.ThisWiget.height		= 300;
				targetLabel.ThisWiget.alpha		= 0.0f;
				targetLabel.ThisLabel.effectStyle = UILabel.Effect.Outline;
				targetLabel.ThisLabel.effectColor = Color.black;
				targetLabel.cachedTransform.localPosition = new Vector3(-350, -40, 0) ;
				targetLabel.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetLabel.ThisWiget, 1f, 0f, 0.5f);
				yield return new WaitForSeconds(2f);
				targetLabel.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetLabel.ThisWiget, 0f, 0f, 2.5f);

				// This waits for the third caption's 2.5 s fade-out before the summon starts.
				yield return new WaitForSeconds(3f);

				string spineAniBody				= "SpineAni/SkeletonBody";
				GameObject giantSummonObj		= NGUITools.AddChild(cachedGameObject, UnityEngine.Resources.Load(spineAniBody) as GameObject);
				SkeletonAnimation giantSummonSkeleton	= giantSummonObj.GetComponent<SkeletonAnimation>();

				// The skeleton data is swapped to the summon effect named with face index 1, and
				// "play" runs once without looping at 0.6 rate.
				string strGiantEffect		= CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_GiantFace_{0}", 1).ToString() ;
				SingleInstance<SpineManager>.Instance.ChangeSpine(giantSummonSkeleton, strGiantEffect, "GiantSummonSkeletonData", "play");
				giantSummonSkeleton.state.SetAnimation(0, "play", false);
				giantSummonSkeleton.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
				giantSummonSkeleton.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
				// Drawn 100 above the current popup depth; the black backdrop below is set one
				// order lower, so it sits directly under the summon animation.
				giantSummonSkeleton.cachedRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 100;
				giantSummonSkeleton.timeScaleRate = 0.6f;

				// Every spine event from the summon animation reaches Event32GiantSummon, which
				// reacts only to "actFinish".
				giantSummonSkeleton.state.Event += Event32GiantSummon ;

				SpineSoundEvent spineSound			= giantSummonObj.AddComponent<SpineSoundEvent>();
				spineSound.SetSpineSoundEvent(giantSummonSkeleton, "Sound_GamePlay_GiantSummonFace_1", 1, true);

				// A black, doubled-scale full sprite at full alpha hides the scene behind the
				// summon.
				ScenarioEffectObj info1Obj	= GetAbleSprite("ColorBg1Atlas", "white", true, -1, 1);
				info1Obj.ThisSprite.alpha	= 1.0f;
				info1Obj.thisPanel.sortingOrder = giantSummonSkeleton.cachedRenderer.sortingOrder - 1;
				info1Obj.ThisSprite.color	= Color.black;
				info1Obj.cachedTransform.localScale *= 2;
				info1Obj.cachedTransform.localPosition = new Vector3(-350f, 0f, 0f);

				// Three effect objects already in use, fetched by index, fade to 0 over 1 s. The
				// step then ends with no advance call, because the summon event chain calls
				// SetClickNext.
				ScenarioEffectObj info2Obj	= GetUsedObject(0);
				ScenarioEffectObj info3Obj	= GetUsedObject(1);
				ScenarioEffectObj info4Obj	= GetUsedObject(2);
				info2Obj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, info2Obj.ThisWiget, 0f, 0f, 1f);
				info3Obj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, info3Obj.ThisWiget, 0f, 0f, 1f);
				info4Obj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, info4Obj.ThisWiget, 0f, 0f, 1f);

				break;
			}
			case 10:
				{
					switch (strEventInfo)
					{
						case "talk":
							{
								MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
								MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
								break;
							}
						case "finish":
							{
								// Waits 1 s before SetScenarioFinish so the last talk stays on
								// screen.
								yield return new WaitForSeconds(1f);
								SetScenarioFinish();
								break;
							}
					}
					break;
				}
		}

		// Runs after every step, including step numbers and event strings that matched no case.
		SetOrderInfos();

        yield return null;
    }
	/// <summary>
	/// On "actFinish" this zooms to 1.5 toward (-800, -100), brings slot 6 on screen at x -900,
	/// shakes the view and fades out tagged object 1. It then starts the follow-up coroutine by
	/// name; every "actFinish" event received starts another copy.
	/// </summary>
	public void Event32GiantSummon(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		string stateName = state.GetCurrent(trackIndex).animation.name;

		switch(e.ToString()) {
		case "actFinish": {
				SetViewZoom(ScenarioEaseType.easeIn, 1.5f, 0.5f);
				SetViewMoveTo(new Vector3(-800f, -100, 0f), 0.5f, ScenarioEaseType.easeIn);
				GetCharacterData(6).SetAnimation("start_motion", 1, "idle_battle", true);
				GetCharacterData(6).spineSkeleton.cachedTransform.localPosition = new Vector3(-900f, -250f, 0f);
				SetShake(3f, 20f, true);
				GetUsedObjectTag(1).ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetUsedObjectTag(1).ThisWiget, 0f, 0f, 1f);

				StartCoroutine("Event32GiantSummonRator");
				break;
			}
		}
	}

	/// <summary>
	/// Timeline in scaled seconds: at 1 s the camera zooms back out toward (-600, 0); at 3 s slot
	/// 6's queued spine events are cleared and it plays action1; at 5 s slot 5 is unfrozen and
	/// takes damage while slot 6 plays action2; at 7 s slot 5 falls dead and SetClickNext lets the
	/// scene reach step 10.
	/// </summary>
	IEnumerator Event32GiantSummonRator()
	{
		yield return new WaitForSeconds(1f);
		SetViewZoom(ScenarioEaseType.easeIn, 1f, 1f);
		SetViewMoveTo(new Vector3(-600f, 0f, 0f), 1f, ScenarioEaseType.easeIn);

		yield return new WaitForSeconds(2f);
		GetCharacterData(6).spineSkeleton.state.events.Clear(true);
		GetCharacterData(6).SetAnimation("action1", 0, "idle", true);

		yield return new WaitForSeconds(2f);
		GetCharacterData(5).spineSkeleton.customTimeScale = 1f;
		GetCharacterData(5).SetAnimation("damage", 1, string.Empty, true);
		GetCharacterData(6).SetAnimation("action2", 1, "idle_battle", true);

		yield return new WaitForSeconds(2f);
		GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);

		MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
	}
}
