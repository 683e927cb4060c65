/*
 * Runs stage 1, scenario 26, a scene where a fire is put out and a character is fought off. The
 * static EventFunc opens the popup on "play" at step 0. It sends "talk" at steps 1, 4, 5 and 7,
 * and "talk" or "finish" at step 14, to the open popup. StartEvent builds the scene once for
 * "play": the background, five spine characters and an item with two named fire particles. The
 * ScenarioEventExecute coroutine then stages each step, and those steps depend on that setup. Most
 * steps end with CheckScenarioRator, while step 14 "finish" ends the scenario instead.
 */
using System;
using UnityEngine;

public class ScenarioCharacterEvent_1_26 : ScenarioCharacterEvent
{
	static ScenarioCharacterEvent_1_26()
	{
		PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_26";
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
	/// Step 14 passes its event string on to the popup, so "talk" and "finish" reach the popup as
	/// different events. Any other string returns false.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int stage_num = 1;
		int script_num = 26;
		bool result = true;
		switch (talkCount)
		{
		case 0:
			if (strEventInfo == "play")
			{
				PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_26";
				PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(stage_num, script_num, talkCount, strEventInfo, false);
			}
			else
			{
				result = false;
			}
			break;
		case 1:
		case 4:
		case 5:
		case 7:
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(stage_num, script_num, talkCount, string.Empty);
			}
			else
			{
				result = false;
			}
			break;
		case 14:
			if (strEventInfo == "talk")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(stage_num, script_num, talkCount, "talk");
			}
			else if (strEventInfo == "finish")
			{
				PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(stage_num, script_num, talkCount, "finish");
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
		// This setup runs only for the "play" event and comes before base.StartEvent.
		if (this.scEventInfo == "play")
		{
			this.ReadyBg(1, 1);
			this.ReadySpineAdd(1, 4, 1, 0, 1f);
			this.ReadySpineAdd(2, 1303, 2, 0, 1f);
			this.ReadySpineAdd(3, 1204, 2, 0, 1f);
			this.ReadySpineAdd(4, 5, 1, 0, 1f);
			this.ReadySpineAdd(5, 1003, 2, 0, 1f);
			this.SetTargetPosition(this.GetCharacterData(1), new Vector3(-200f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			this.SetTargetPosition(this.GetCharacterData(2), new Vector3(-400f, -150f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			this.SetTargetPosition(this.GetCharacterData(3), new Vector3(200f, -220f, 0f), ScenarioMoveType.moveTo, ScenarioFace.left);
			// Characters 4 and 5 wait off screen at x -2000 until step 7 brings them in.
			this.SetTargetPosition(this.GetCharacterData(4), new Vector3(-2000f, 0f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			this.SetTargetPosition(this.GetCharacterData(5), new Vector3(-2000f, 0f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			ScenarioEffectObj itemObj = this.GetAbleSprite("EventItem2Atlas", "item", false, 0, 1);
			itemObj.cachedTransform.localPosition = new Vector3(400f, 0f, 0f);
			// Character 3 starts in the "dead" animation. Step 5 later plays its "skill"
			// animation.
			this.GetCharacterData(3).SetAnimation("dead", 1, string.Empty, false, -1);
			GameObject fireEffect = null;
			string effectResPath = "Prefabs/Particle/ScenarioFireEffect";
			fireEffect = (UnityEngine.Resources.Load(effectResPath) as GameObject);
			fireEffect = NGUITools.AddChild(itemObj.cachedGameObject, fireEffect);
			ParticleControl pc = fireEffect.GetComponent<ParticleControl>();
			pc.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			pc.cachedTransform.localPosition = new Vector3(0f, 100f, 0f);
			pc.SetSortingOrder(itemObj.thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			// Step 1 looks this name up with GameObject.Find, so it must stay unique and match
			// that lookup.
			fireEffect.name = "26_1_fire";
			GameObject fireEffect2 = null;
			effectResPath = "Prefabs/Particle/ScenarioFireEffect";
			fireEffect2 = (UnityEngine.Resources.Load(effectResPath) as GameObject);
			fireEffect2 = NGUITools.AddChild(itemObj.cachedGameObject, fireEffect2);
			ParticleControl pc2 = fireEffect2.GetComponent<ParticleControl>();
			pc2.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			pc2.cachedTransform.localPosition = new Vector3(-150f, -50f, 0f);
			pc2.SetSortingOrder(itemObj.thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			// This name is also found by name in step 1.
			fireEffect2.name = "26_2_fire";
		}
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
		case 1:
			// Step 1 spawns six water particles under used object tag 1, one every 0.15 s. It then
			// waits 0.6 s, fades both fires to alpha 0, and waits 1 s more. That is about 2.5 s
			// before it advances.
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Scenario_Stage_1_12", "1_12_1", true, 1f);
			for (int j = 0; j < 6; j++)
			{
				GameObject water = null;
				string effectResPath = "Prefabs/Particle/ScenarioWaterEffect";
				water = (UnityEngine.Resources.Load(effectResPath) as GameObject);
				water = NGUITools.AddChild(this.GetUsedObjectTag(1).cachedGameObject, water);
				ParticleControl pc = water.GetComponent<ParticleControl>();
				pc.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				pc.cachedTransform.localPosition = new Vector3((float)UnityEngine.Random.Range(-150, 150), (float)UnityEngine.Random.Range(-100, 150), 0f);
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(0.6f);
			// GameObject.Find searches the active scene objects, so this depends on the fires made
			// in StartEvent still being there.
			ParticleControl fireParticle1 = GameObject.Find("26_1_fire").GetComponent<ParticleControl>();
			ParticleControl fireParticle2 = GameObject.Find("26_2_fire").GetComponent<ParticleControl>();
			fireParticle1.SetColor(true, new Color(1f, 1f, 1f, 0f));
			fireParticle2.SetColor(true, new Color(1f, 1f, 1f, 0f));
			yield return new WaitForSeconds(1f);
			// Step 1 calls NextTalkInfoMaker before CheckScenarioRator; no other step does this.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 2:
		// Steps 2, 3 and 6 stage nothing. They also skip CheckScenarioRator and only reach
		// SetOrderInfos.
		case 3:
		case 6:
			break;
		case 4:
			// Character 3 moves 100 left over 1 s, and the wait matches that move before the
			// scenario continues.
			this.SetMoveBy(this.GetCharacterData(3), new Vector3(-100f, 0f, 0f), 1f, ScenarioEaseType.linear, true);
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 5:
			this.GetCharacterData(3).SetAnimation("skill", 1, "idle", true, -1);
			// The 3 s wait lets the skill play before character 1 falls and the screen shakes.
			yield return new WaitForSeconds(3f);
			this.GetCharacterData(1).SetAnimation("dead", 1, string.Empty, false, -1);
			this.SetShake(1f, 15f, true);
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		case 7:
			// Step 7 pans and zooms the view while character 3 moves 1000 to the right. One second
			// in, characters 4 and 5 are reset to x -2000 and move to x -650 and -600 over 2 s.
			this.SetViewMoveBy(new Vector3(-500f, -50f, 0f), 1f, ScenarioEaseType.easeInOut);
			this.SetViewZoom(ScenarioEaseType.easeOut, 1.1f, 1f);
			this.SetMoveBy(this.GetCharacterData(3), new Vector3(1000f, 0f, 0f), 2f, ScenarioEaseType.linear, true);
			yield return new WaitForSeconds(1f);
			this.SetMoveBy(this.GetCharacterData(2), new Vector3(0f, -100f, 0f), 1f, ScenarioEaseType.linear, true);
			this.SetTargetPosition(this.GetCharacterData(4), new Vector3(-2000f, -300f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			this.SetTargetPosition(this.GetCharacterData(5), new Vector3(-2000f, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			this.SetMoveTo(this.GetCharacterData(4), new Vector3(-650f, -300f, 0f), 2f, ScenarioEaseType.linear, true);
			this.SetMoveTo(this.GetCharacterData(5), new Vector3(-600f, -200f, 0f), 2f, ScenarioEaseType.linear, true);
			// CheckScenarioRator runs 2.5 s into the step, while the 2 s moves of 4 and 5, which
			// began at 1 s, run to 3 s.
			yield return new WaitForSeconds(1.5f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		default:
			if (talkCount == 14)
			{
				if (strEventInfo == "talk")
				{
					MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				}
				else if (strEventInfo == "finish")
				{
					// For "finish", character 2 plays its skill at 0.6 time scale while 4 and 5
					// move 1500 to the right over 2.5 s.
					this.GetCharacterData(2).SetAnimation("skill", 0, "idle", true, -1);
					this.GetCharacterData(2).spineSkeleton.customTimeScale = 0.6f;
					this.SetMoveBy(this.GetCharacterData(4), new Vector3(1500f, 0f, 0f), 2.5f, ScenarioEaseType.linear, true);
					this.SetMoveBy(this.GetCharacterData(5), new Vector3(1500f, 0f, 0f), 2.5f, ScenarioEaseType.linear, true);
					// The 3 s wait covers those 2.5 s moves. SetScenarioFinish then replaces the
					// usual CheckScenarioRator.
					yield return new WaitForSeconds(3f);
					this.SetScenarioFinish();
				}
			}
			break;
		}
		// This runs after every step, including the steps that stage nothing.
		this.SetOrderInfos();
		yield return null;
		yield break;
	}
}
