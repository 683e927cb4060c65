/*
 * Plays character scenario event 1-12, a staged clash with sixteen spine characters in which four
 * play damage and then dead animations, and two caption cards fade over the scene. EventFunc
 * accepts step 0 only with "play", which opens this event's popup, and steps 4 to 8, 10 and 12
 * only with "talk", which go to the active popup; everything else returns false. StartEvent builds
 * the cast before base.StartEvent runs, and ScenarioEventExecute times each step's animations,
 * camera moves and view locks, calling CheckScenarioRator to advance. Step 6 starts
 * DamageSoundLoopRator, and step 7 stops it by name.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScenarioCharacterEvent_1_12 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_1_12()
	{
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_12";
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
	/// Returns true only when the talk count has a case and strEventInfo matches it; counts 1, 2,
	/// 3, 9 and 11, or a wrong info string, return false with no popup call.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int mainNo = 1;
		int subNo = 12;
		bool result = true;
		switch (talkCount)
		{
		case 4:
		{
			// Every talk case below has this same shape; only the talk count passed on differs.
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		}
		case 5:
		{
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		}
		case 6:
		{
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		}
		case 7:
		{
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		}
		case 8:
		{
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		}
		case 10:
		{
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		}
		case 12:
		{
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		}
		case 0:
		{
			if (strEventInfo == "play")
			{
				// Set again right before Show() because another event may have overwritten the
				// shared static path since this class's static constructor ran.
				PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_12";
				PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, false);
			}
			else
			{
				result = false;
			}
			break;
		}
		default:
			result = false;
			break;
		}
		return result;
	}

	protected override void StartEvent()
	{
		// The cast is only built for the "play" start; any other info string goes straight to
		// base.StartEvent with nothing prepared.
		if (scEventInfo == "play")
		{
			ReadyBg(1, 2);
			float scale = 1f;
			// The first arguments run 1 to 16, the same numbers that GetCharacterData uses in
			// later steps; only slots 1, 5, 6 and 7 get a scale of 1, and the rest pass 0.
			ReadySpineAdd(1, 4, 1, 0, scale);
			ReadySpineAdd(2, 5, 2, 0, 0f);
			ReadySpineAdd(3, 1003, 3, 0, 0f);
			ReadySpineAdd(4, 1303, 3, 0, 0f);
			ReadySpineAdd(5, 1206, 1, 0, scale);
			ReadySpineAdd(6, 1103, 2, 0, scale);
			ReadySpineAdd(7, 1201, 3, 0, scale);
			ReadySpineAdd(8, 1201, 3, 0, 0f);
			ReadySpineAdd(9, 1206, 2, 0, 0f);
			ReadySpineAdd(10, 1206, 2, 0, 0f);
			ReadySpineAdd(11, 1103, 1, 0, 0f);
			ReadySpineAdd(12, 1103, 2, 0, 0f);
			ReadySpineAdd(13, 1201, 3, 0, 0f);
			ReadySpineAdd(14, 1201, 3, 0, 0f);
			ReadySpineAdd(15, 1206, 2, 0, 0f);
			ReadySpineAdd(16, 1206, 1, 0, 0f);
			// Characters 1 to 4 are moved 100 units in pairs, facing each other: 1 and 3 go right,
			// 2 and 4 go left.
			SetTargetPosition(GetCharacterData(1), new Vector3(100f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-100f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(3), new Vector3(100f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(-100f, 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
			int num = 450;
			int num2 = 550;
			// Characters 5 to 10 get a random negative x offset and face right, while 11 to 16
			// below get a positive one and face left, so the two groups close in from both sides.
			SetTargetPosition(GetCharacterData(5), new Vector3((float)UnityEngine.Random.Range(-num, -num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(6), new Vector3((float)UnityEngine.Random.Range(-num, -num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(7), new Vector3((float)UnityEngine.Random.Range(-num, -num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(8), new Vector3((float)UnityEngine.Random.Range(-num, -num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(9), new Vector3((float)UnityEngine.Random.Range(-num, -num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(10), new Vector3((float)UnityEngine.Random.Range(-num, -num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.right);
			// The int overload of Random.Range excludes its upper bound, so the offset here is 450
			// to 549.
			SetTargetPosition(GetCharacterData(11), new Vector3((float)UnityEngine.Random.Range(num, num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(12), new Vector3((float)UnityEngine.Random.Range(num, num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(13), new Vector3((float)UnityEngine.Random.Range(num, num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(14), new Vector3((float)UnityEngine.Random.Range(num, num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(15), new Vector3((float)UnityEngine.Random.Range(num, num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
			SetTargetPosition(GetCharacterData(16), new Vector3((float)UnityEngine.Random.Range(num, num2), 0f, 0f), ScenarioMoveType.moveBy, ScenarioFace.left);
		}
		base.StartEvent();
	}

	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);
		switch (talkCount)
		{
		// The "play" start waits 1 s before advancing, while other info strings fall straight
		// through to SetOrderInfos.
		case 0:
			if (strEventInfo == "play")
			{
				yield return new WaitForSeconds(1f);
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			}
			break;
		case 4:
		{
			// View control is switched off for the staged step and switched back on at its end,
			// after CheckScenarioRator.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
			SkeletonAnimation targetSkeleton = GetCharacterData(5).spineSkeleton;
			Vector3 basicScale = targetSkeleton.cachedTransform.localScale;
			// Adds Common_Action to character 5's game object only if it does not already have
			// one.
			Common_Action targetAction = NGUITools.AddMissingComponent<Common_Action>(targetSkeleton.cachedGameObject);
			// Scales toward 1.5 times the scale read just before; for example, (1,1,1) becomes
			// (1.5,1.5,1.5).
			targetAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, GetCharacterData(5).spineSkeleton, basicScale * 1.5f, 0f, 1f, null, true, 1f);
			GameObject effect = null;
			string resPath = "Prefabs/Particle/BossEffect_3";
			effect = (Resources.Load(resPath) as GameObject);
			// The loaded prefab is instantiated as a child of the skeleton, so the effect follows
			// character 5.
			effect = NGUITools.AddChild(targetSkeleton.cachedGameObject, effect);
			ParticleControl particleControl = effect.GetComponent<ParticleControl>();
			particleControl.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			// Puts the effect 100 units above the skeleton's origin, at unit scale relative to it.
			particleControl.cachedTransform.localPosition = new Vector3(0f, 100f, 0f);
			// The sorting order is one less than the skeleton renderer's own order.
			particleControl.SetSortingOrder(targetSkeleton.cachedRenderer.sortingOrder - 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			particleControl.ignoreTimeScale = true;
			// The camera pans to (-250, -100) and zooms to 1.3, both over 0.5 s, to frame
			// character 5.
			SetViewMoveTo(new Vector3(-250f, -100f, 0f), 0.5f, ScenarioEaseType.easeInOut);
			SetViewZoom(ScenarioEaseType.easeInOut, 1.3f, 0.5f);
			// Holds 2 s so the scale, effect and camera motion can play out before the scenario
			// moves on.
			yield return new WaitForSeconds(2f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
			break;
		}
		case 5:
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
			yield return new WaitForSeconds(1f);
			// Plays the "win" animation, with "idle" named to follow it.
			GetCharacterData(5).SetAnimation("win", 1, "idle", true, -1);
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
			break;
		case 6:
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);
			// Returns the camera to the origin at zoom 1 over 1 s, which undoes step 4's framing.
			SetViewMoveTo(new Vector3(0f, 0f, 0f), 1f, ScenarioEaseType.easeInOut);
			SetViewZoom(ScenarioEaseType.easeInOut, 1f, 1f);
			yield return new WaitForSeconds(1f);
			// All twelve attackers, 5 to 16, start "skill" at the same time.
			GetCharacterData(5).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(6).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(7).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(8).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(9).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(10).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(11).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(12).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(13).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(14).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(15).SetAnimation("skill", 0, "idle", true, -1);
			GetCharacterData(16).SetAnimation("skill", 0, "idle", true, -1);
			yield return new WaitForSeconds(1.5f);
			// Two shakes 1.5 s apart, the second one stronger (20, then 30).
			SetShake(1f, 20f, true);
			// Range(8, 11) yields 8, 9 or 10, so each of characters 1 to 4 gets a rate of 0.8, 0.9
			// or 1.0, and their damage animations drift out of step.
			GetCharacterData(1).spineSkeleton.timeScaleRate = (float)UnityEngine.Random.Range(8, 11) * 0.1f;
			GetCharacterData(2).spineSkeleton.timeScaleRate = (float)UnityEngine.Random.Range(8, 11) * 0.1f;
			GetCharacterData(3).spineSkeleton.timeScaleRate = (float)UnityEngine.Random.Range(8, 11) * 0.1f;
			GetCharacterData(4).spineSkeleton.timeScaleRate = (float)UnityEngine.Random.Range(8, 11) * 0.1f;
			// Started by string so that StopCoroutine("DamageSoundLoopRator") in step 7 can stop
			// it; Unity only stops coroutines by name if they were started by name.
			StartCoroutine("DamageSoundLoopRator");
			GetCharacterData(1).SetAnimation("damage", 0, "idle", true, -1);
			GetCharacterData(2).SetAnimation("damage", 0, "idle", true, -1);
			GetCharacterData(3).SetAnimation("damage", 0, "idle", true, -1);
			GetCharacterData(4).SetAnimation("damage", 0, "idle", true, -1);
			yield return new WaitForSeconds(1.5f);
			SetShake(1f, 30f, true);
			yield return new WaitForSeconds(1.5f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);
			break;
		case 7:
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioTalkViewControl(false);
			// Without this stop, the endless sound loop would keep playing after the characters
			// die.
			StopCoroutine("DamageSoundLoopRator");
			// An empty follow-up name is passed, unlike the "idle" follow-up that other animations
			// get.
			GetCharacterData(1).SetAnimation("dead", 1, string.Empty, true, -1);
			GetCharacterData(2).SetAnimation("dead", 1, string.Empty, true, -1);
			GetCharacterData(3).SetAnimation("dead", 1, string.Empty, true, -1);
			GetCharacterData(4).SetAnimation("dead", 1, string.Empty, true, -1);
			yield return new WaitForSeconds(1.5f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			// The attackers return to idle only after CheckScenarioRator, at the end of this step.
			GetCharacterData(5).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(6).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(7).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(8).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(9).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(10).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(11).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(12).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(13).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(14).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(15).SetAnimation("idle", 0, "idle", true, -1);
			GetCharacterData(16).SetAnimation("idle", 0, "idle", true, -1);
			break;
		case 8:
			// The talk view is hidden while the caption card is shown, then turned back on at the
			// end of the step.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioTalkViewControl(false);
			yield return new WaitForSeconds(1f);
			{
				// The caption text comes from the current maker's textComment and is drawn as a
				// centered label instead of in the talk view.
				string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
				ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
				labelObj.ThisWiget.width = 1000;
				labelObj.ThisWiget.height = 300;
				// Starts fully transparent, fades in over 0.5 s, holds 2 s, then fades out over
				// 0.5 s.
				labelObj.ThisWiget.alpha = 0f;
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f, null, false);
				yield return new WaitForSeconds(2f);
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 0.5f, null, false);
			}
			yield return new WaitForSeconds(1f);
			// The maker is moved on before CheckScenarioRator runs.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioTalkViewControl(true);
			break;
		// Same caption sequence as step 8, using the text of whichever maker is current at this
		// point.
		case 10:
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioTalkViewControl(false);
			yield return new WaitForSeconds(1f);
			{
				string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
				ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
				labelObj.ThisWiget.width = 1000;
				labelObj.ThisWiget.height = 300;
				labelObj.ThisWiget.alpha = 0f;
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f, null, false);
				yield return new WaitForSeconds(2f);
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 0.5f, null, false);
			}
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioTalkViewControl(true);
			break;
		case 12:
			// Turns the talk view back on at once and advances after 1 s.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioTalkViewControl(true);
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		}
		// Runs for every talk count, including counts the switch does not handle.
		SetOrderInfos();
		yield return null;
	}

	/// <summary>
	/// Plays the damage sound repeatedly, with a random gap between plays.
	/// </summary>
	private IEnumerator DamageSoundLoopRator()
	{
		// Has no exit condition; it ends only when step 7 stops it by name or when the coroutine's
		// host stops running it.
		while (true)
		{
			SingleInstance<SoundManager>.Instance.playEffectOne("Sound_GamePlay_Character_Common", "damage_2", 1f);
			// Range(3, 12) yields 3 to 11, so the gap is 0.3 to 1.1 s.
			yield return new WaitForSeconds((float)UnityEngine.Random.Range(3, 12) * 0.1f);
		}
	}
}
