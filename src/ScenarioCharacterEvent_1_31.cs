/*
 * Drives one scripted scenario scene, chapter 1 part 31, inside a popup. EventFunc is the static
 * entry point: it maps a talk step and an event string either to showing the popup ("play" at step
 * 0) or to forwarding the step to the active popup, and it reports whether the step is handled.
 * StartEvent stages the background, nine Spine characters and a fire effect on character 1.
 * ScenarioEventExecute then runs a timed coroutine for each step and hands control back to
 * ScenarioManager, either at once through CheckScenarioRator or after a player tap through
 * SetClickNext. Later steps rely on earlier ones: step 26 stops the coroutine and particles that
 * step 22 created, and step 8 is finished by the Spine event callback it subscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ScenarioCharacterEvent_1_31 : ScenarioCharacterEvent
{
	/// <summary>
	/// Runs once, before the class is first used, so that _PopupName already holds this scene's
	/// prefab path.
	/// </summary>
	static ScenarioCharacterEvent_1_31()
	{
		_PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_31";
	}
	
	
	//------------------------------------------------
	protected override void onInit()
	{
		base.onInit();
	}
	
	
	//------------------------------------------------
	public override void OnStart()
	{
		base.OnStart();
	}

	//------------------------------------------------
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int chapter = 1;
		int part = 31;
		bool isExist = true;
		switch(talkCount)
		{
			//0*******************************************
			case 0:
			switch(strEventInfo)
			{
				//起動
				case "play":
				// Assigned again right before Show, so the popup that is opened uses this scene's
				// prefab path even if _PopupName was changed after the static constructor ran.
				_PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_31";
				// Step 0 is the only step that creates the popup. Every later step uses
				// ActivePopup, so "play" at step 0 has to come before any of them.
				PopupInstance<ScenarioCharacterBasic>.Show()
				.SetScenarioPlayEvent(chapter,part,talkCount,strEventInfo);
				break;
					
				default:
				isExist = false;
				break;
			}
			break;
			
			//1*******************************************
			case 1:
			// These steps all share one handler. Only "talk" is accepted, and the event string
			// passed on is replaced with string.Empty, so the popup receives the same call
			// whatever the step's text was.
			case 2:
			case 3:	// Next
			case 5:	// Next
			case 7:	// Next
			case 8:	// Next
			case 9:
			case 11:	// Next
			case 12:	// Next
			case 14:	// Next
			case 15:	// Next
			case 16:
			case 17:
			case 18:
			case 22:	// Next
			case 24:	// Next
			case 26:
				switch(strEventInfo)
			{
				//会話処理用
				case "talk":
				PopupInstance<ScenarioCharacterBasic>.ActivePopup()
				.SetScenarioTalkEvent(chapter,part,talkCount,string.Empty);
				break;
					
				default:
				isExist = false;
				break;
			}
			break;

			//2*******************************************
			case 34:
			switch(strEventInfo)
			{
				//会話処理用
				case "talk":
				// Step 34 is the only step that forwards strEventInfo unchanged. This lets
				// ScenarioEventExecute tell "talk" apart from "finish" for the same talk count.
				PopupInstance<ScenarioCharacterBasic>.ActivePopup()
				.SetScenarioTalkEvent(chapter,part,talkCount,strEventInfo);
				break;
				
				//終了
				case "finish":
				PopupInstance<ScenarioCharacterBasic>.ActivePopup()
				.SetScenarioTalkEvent(chapter,part,talkCount,strEventInfo);
				break;

				default:
				isExist = false;
				break;
			}
			break;
			
			//
			default:
			isExist = false;
			break;
		}
		return isExist;
	}

	/// <summary>
	/// タッチされたときにされる
	/// </summary>
	protected override void StartEvent()
	{
		// Only the "play" event stages the scene. Any other scEventInfo skips straight to
		// base.StartEvent, which still runs in every case.
		switch (scEventInfo)
		{
			case "play":
			//背景
			ReadyBg(1, 1);

			//皇帝
			ReadySpineAdd(1,4,1);
			// The arguments are copied from the calls above. The first argument is the slot that
			// GetCharacterData uses later in this class, so slots 1 to 9 must stay in step with
			// every GetCharacterData(n) call below.
			ReadySpineAdd(2,5,2);
			ReadySpineAdd(3,1003,3);			//アーロン
			ReadySpineAdd(4,1303,1);			//ベレリス
			ReadySpineAdd(5,1208,3);			//エルザ
			ReadySpineAdd(6,901,3);
			ReadySpineAdd(7,902,3);
			ReadySpineAdd(8,1204,1);			//タータスク
			ReadySpineAdd(9,1403,2);			//マルルー

			// Only character 1 starts on screen. The others are placed at x -2000 or -3000 and
			// come into view later, when steps 9, 17 and the summon callback move them.
			SetTargetPosition(GetCharacterData(1), new Vector3(0f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-2000, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(-2000, -150f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(-2000, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(-2000, -180f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(6), new Vector3(-3000, -300f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(7), new Vector3(-3000, -300f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(8), new Vector3(-2000, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(9), new Vector3(-2000, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);

			// Character 1 opens on the "damage" animation at half speed with its sound events
			// muted. Step 9 turns the sound back on, and step 18 sets the time scale back to 1.
			GetCharacterData(1).SetAnimation("damage",0,"idle",true,-1);
			GetCharacterData(1).spineSkeleton.timeScaleRate = 0.5f;
			GetCharacterData(1).soundEvent.SetSoundStatus(false);
			
			GameObject particleInstance = null;
			string effectPath = "Prefabs/Particle/ScenarioFireEffect";
			particleInstance = Resources.Load(effectPath) as GameObject;
			// NGUITools.AddChild instantiates the prefab under character 1's skeleton. Unity names
			// the new instance "ScenarioFireEffect(Clone)", and that is the exact name
			// Event31GiantSummon searches for to hide it.
			particleInstance = NGUITools.AddChild(GetCharacterData(1).spineSkeleton.cachedGameObject, particleInstance);
			ParticleControl particleScript = particleInstance.GetComponent<ParticleControl>();
			particleScript.cachedTransform.localScale = new Vector3(1f,1f,1f);
			particleScript.cachedTransform.localPosition = new Vector3(0f,100f,0f);
			// The effect is sorted one above character 1's renderer so that it draws in front of
			// the character.
			particleScript.SetSortingOrder(GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			break;
		}
		base.StartEvent();
	}
	
	/// <summary>
	/// ストーリー用のイベント処理
	/// </summary>
	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo,int talkCount, string strEventInfo)
	{
		// Each case below runs its own sequence, and every path falls through to SetOrderInfos at
		// the end, including talk counts that have no case here.
		base.ScenarioEventExecute(mainNo, subNo, talkCount,strEventInfo);
		switch (talkCount)
		{
		//***********************************************************
		//0
		case 0:
			switch(strEventInfo)
			{
				case "play":
				// At step 0 nothing else happens. The scenario advances as soon as the popup
				// starts.
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				break;
			}
			break;
			
		//***********************************************************
		//1
		case 1:
			//白フェード　遅く
			ScenarioEffectObj targetBg = GetAbleSprite("ColorBg1Atlas","white",true);
			// Alpha is set to 0 before the fade, so the overlay rises from invisible to 0.8 over
			// 0.5 s. Its color is switched to red straight after the fade starts.
			targetBg.ThisSprite.alpha = 0f;
			targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,targetBg.ThisWiget,0.8f,0f,0.5f);
			targetBg.ThisSprite.color = Color.red;
			//イラストチェンジ
			yield return new WaitForSeconds(1f);
			// The scenario advances after 1 s. The fire particle is then attached to the
			// illustration that lastExecuteMaker currently shows on the left.
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			UISprite targetSprite = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft;
			GameObject particleInstance = null;
			string effectPath = "Prefabs/Particle/FireMobile";
			particleInstance = Resources.Load(effectPath) as GameObject;
			particleInstance = NGUITools.AddChild(targetSprite.cachedGameObject, particleInstance);
			ParticleControl particleScript = particleInstance.GetComponent<ParticleControl>();
			particleScript.cachedTransform.localScale = new Vector3(1f,1f,1f);
			particleScript.cachedTransform.localPosition = new Vector3(260f,300f,0f);
			// Sorting uses the popup's current depth plus one, so the particle draws above the
			// popup rather than relative to a character.
			particleScript.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			break;
		
		//***********************************************************
		//2
		case 2:
			//黒フェードをだす
			ScenarioEffectObj targetBg0 = GetAbleSprite("ColorBg3Atlas","black",true,0);
			targetBg0.ThisSprite.alpha = 0f;
			// The black layer is sorted two above character 1, so it covers that character and the
			// fire effect, which is sorted at +1.
			targetBg0.thisPanel.sortingOrder = GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder+2;
			// The alpha steps through 0.9, 0.6 and then 1. With the waits of 0.6, 0.6 and 2 s, the
			// scenario advances 3.2 s after the step starts.
			targetBg0.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeIn,targetBg0.ThisWiget,0.9f,0f,0.5f);
			//間
			yield return new WaitForSeconds(0.6f);
			//二段目
			targetBg0.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeIn,targetBg0.ThisWiget,0.6f,0f,0.5f);
			//間
			yield return new WaitForSeconds(0.6f);
			//三段目
			targetBg0.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeIn,targetBg0.ThisWiget,1f,0f,1.5f);
			yield return new WaitForSeconds(2);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;	
		
		//***********************************************************
		//3
		case 3:
		//5
		case 5:
			// Steps 3 and 5 share this sequence. The current text entry is shown as a centered,
			// outlined label instead of in the normal talk view.
			string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelInstance3 = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
			labelInstance3.ThisLabel.color = Giant1Color;
			labelInstance3.ThisWiget.width = 1000;
			labelInstance3.ThisWiget.height = 300;
			labelInstance3.ThisWiget.alpha = 0f;
			labelInstance3.ThisLabel.effectStyle = UILabel.Effect.Outline;
			labelInstance3.ThisLabel.effectColor = Color.black;
			labelInstance3.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance3.ThisWiget,1f,0f,0.5f);
			
			
			// The label fades in over 0.5 s and holds until 2 s, then fades out over 1.5 s. The
			// scenario advances at 4 s.
			yield return new WaitForSeconds(2);
			labelInstance3.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance3.ThisWiget,0f,0f,1.5f);
			yield return new WaitForSeconds(2);
			// The talk entry is moved on first and then CheckScenarioRator is called. This way the
			// step advances by itself without a tap.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		
		//***********************************************************
		//7
		case 7:
			string strComment7 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelInstance7 = GetAbleLabel(strComment7, NGUIText.Alignment.Center, 1000);
			labelInstance7.ThisLabel.color = Giant1Color;
			labelInstance7.ThisWiget.width = 1000;
			labelInstance7.ThisWiget.height = 300;
			labelInstance7.ThisWiget.alpha = 0f;
			labelInstance7.ThisLabel.effectStyle = UILabel.Effect.Outline;
			labelInstance7.ThisLabel.effectColor = Color.black;
			labelInstance7.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance7.ThisWiget,1f,0f,0.5f);
			yield return new WaitForSeconds(2);
			labelInstance7.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance7.ThisWiget,0f,0f,1.5f);
			
			yield return new WaitForSeconds(1);
			// After the label fades, the view is hidden and every ParticleControl under the left
			// illustration, including the fire from step 1, fades to transparent white.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false,false);
			
			UISprite spriteTarget7 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft;
			ParticleControl[] particleScripts7 = spriteTarget7.GetComponentsInChildren<ParticleControl>();
			
			Color toColor7 = new Color(1f,1f,1f,0f);
			for(int i = 0; i < particleScripts7.Length; i++)
			{
				particleScripts7[i].SetColor(false,toColor7);
			}
			yield return new WaitForSeconds(1);
			// Unlike steps 3 and 5, this step waits for a player tap before it moves on.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
			break;
		
		//***********************************************************
		//8
		case 8:
			string strComment8 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelInstance8 = GetAbleLabel(strComment8, NGUIText.Alignment.Center, 1000);
			labelInstance8.ThisLabel.color = Giant1Color;
			labelInstance8.ThisWiget.width = 1000;
			labelInstance8.ThisWiget.height = 300;
			labelInstance8.ThisWiget.alpha = 0f;
			labelInstance8.ThisLabel.effectStyle = UILabel.Effect.Outline;
			labelInstance8.ThisLabel.effectColor = Color.black;
			// The same label setup as step 7, but drawn at 1.2 times the size.
			labelInstance8.cachedTransform.localScale = new Vector3(1.2f,1.2f,1f);
			labelInstance8.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance8.ThisWiget,1f,0f,0.5f);
			yield return new WaitForSeconds(2);
			labelInstance8.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance8.ThisWiget,0f,0f,1.5f);
			
			yield return new WaitForSeconds(2);
			//巨人召喚チャレンジ演出開始
			string spineAniBody = "SpineAni/SkeletonBody";
			// After the label, a separate Spine object is created under this popup for the summon
			// animation. It plays once at 0.6 speed, sorted 100 above the popup depth so that it
			// draws over everything else in the scene.
			GameObject giantSummonObj = NGUITools.AddChild(cachedGameObject, Resources.Load(spineAniBody) as GameObject);
			SkeletonAnimation giantSummonSkeleton = giantSummonObj.GetComponent<SkeletonAnimation>();
			SingleInstance<SpineManager>.Instance.ChangeSpine(giantSummonSkeleton, "GiantSummonEffect_GiantFace_1", "GiantSummonSkeletonData", "play");
			giantSummonSkeleton.state.SetAnimation(0, "play", false);
			giantSummonSkeleton.cachedTransform.localScale = new Vector3(1f,1f,1f);
			giantSummonSkeleton.cachedTransform.localPosition = new Vector3(0f,0f,0f);
			giantSummonSkeleton.cachedRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 100;
			giantSummonSkeleton.timeScaleRate = 0.6f;
			// This step does not advance the scenario itself. The "actFinish" Spine event calls
			// Event31GiantSummon, whose coroutine calls SetClickNext, so removing this
			// subscription would leave the step waiting for good.
			giantSummonSkeleton.state.Event += Event31GiantSummon;
			SpineSoundEvent spineSound = giantSummonObj.AddComponent<SpineSoundEvent>();
			spineSound.SetSpineSoundEvent(giantSummonSkeleton,"Sound_GamePlay_GiantSummonFace_1",1,true);
			break;
			
		//***********************************************************
		//9
		case 9:
			// GetUsedObject(0) reuses an overlay that is already on screen. It is doubled in size,
			// faded out, then recolored black and faded back in to full alpha 1.5 s later.
			ScenarioEffectObj targetObj0 = GetUsedObject(0);
			targetObj0.cachedTransform.localScale *= 2;
			targetObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,targetObj0.ThisWiget,0f,0f,1f);
			
			yield return new WaitForSeconds(1.5f);
			targetObj0.ThisSprite.color = Color.black;
			targetObj0.ThisSprite.alpha = 0f;
			targetObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,targetObj0.ThisWiget,1f,0f,1f);
			SetShake(3f,20f);
			GetCharacterData(1).soundEvent.SetSoundStatus(true);
			// Setting x scale to -1 mirrors character 1. The summon callback sets it back to 1.
			GetCharacterData(1).spineSkeleton.cachedTransform.localScale = new Vector3(-1f,1f,1f);
			// The alpha is set to 0 before the fade so that character 7 appears from nothing at
			// (500, -250).
			GetCharacterData(7).spineSkeleton.SpineColor = new Color(1f,1f,1f,0f);
			GetCharacterData(7).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetCharacterData(7).spineSkeleton, 1f, 0f, 0.5f, null, false);
			GetCharacterData(7).SetAnimation("start_motion",1,"idle",true,-1);
			GetCharacterData(7).spineSkeleton.cachedTransform.localPosition = new Vector3(500f,-250f,0f);
			GetCharacterData(7).spineSkeleton.cachedTransform.localScale = new Vector3(1f,1f,1f);
			yield return new WaitForSeconds(3f);
			
			string strComment9 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelInstance9 = GetAbleLabel(strComment9, NGUIText.Alignment.Center, 1000);
			// Steps 9 to 15 use Giant2Color and have no outline, which sets them apart from the
			// Giant1Color labels in steps 3 to 8.
			labelInstance9.ThisLabel.color = Giant2Color;
			labelInstance9.ThisWiget.width = 1000;
			labelInstance9.ThisWiget.height = 300;
			labelInstance9.ThisWiget.alpha = 0f;
			labelInstance9.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance9.ThisWiget,1f,0f,0.5f);
			yield return new WaitForSeconds(3);
			labelInstance9.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance9.ThisWiget,0f,0f,1.5f);
			yield return new WaitForSeconds(2);
			// The view was hidden in step 7. It is shown again only after the text entry has moved
			// on and the scenario has advanced.
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true,false);
			break;
		
		//***********************************************************
		//11
		case 11:
			// The same label sequence as step 9's second half. After fade-in, a 2 s hold and
			// fade-out, the step waits for a tap.
			string strComment11 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelInstance11 = GetAbleLabel(strComment11, NGUIText.Alignment.Center, 1000);
			labelInstance11.ThisLabel.color = Giant2Color;
			labelInstance11.ThisWiget.width = 1000;
			labelInstance11.ThisWiget.height = 300;
			labelInstance11.ThisWiget.alpha = 0f;
			labelInstance11.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance11.ThisWiget,1f,0f,0.5f);
			yield return new WaitForSeconds(2);
			labelInstance11.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance11.ThisWiget,0f,0f,1.5f);
			yield return new WaitForSeconds(2);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
			break;
		
		//***********************************************************
		//12
		case 12:
			// The label timing is the same as step 11, but this step advances by itself through
			// NextTalkInfoMaker and CheckScenarioRator.
			string strComment12 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelInstance12 = GetAbleLabel(strComment12, NGUIText.Alignment.Center, 1000);
			labelInstance12.ThisLabel.color = Giant2Color;
			labelInstance12.ThisWiget.width = 1000;
			labelInstance12.ThisWiget.height = 300;
			labelInstance12.ThisWiget.alpha = 0f;
			labelInstance12.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance12.ThisWiget,1f,0f,0.5f);
			yield return new WaitForSeconds(2);
			labelInstance12.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance12.ThisWiget,0f,0f,1.5f);
			yield return new WaitForSeconds(2);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
		
		//***********************************************************
		//14
		case 14:
			// The same label sequence as step 11, ending in a wait for a tap.
			string strComment14 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelInstance14 = GetAbleLabel(strComment14, NGUIText.Alignment.Center, 1000);
			labelInstance14.ThisLabel.color = Giant2Color;
			labelInstance14.ThisWiget.width = 1000;
			labelInstance14.ThisWiget.height = 300;
			labelInstance14.ThisWiget.alpha = 0f;
			labelInstance14.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance14.ThisWiget,1f,0f,0.5f);
			yield return new WaitForSeconds(2);
			labelInstance14.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance14.ThisWiget,0f,0f,1.5f);
			yield return new WaitForSeconds(2);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
			break;
		
		//***********************************************************
		//15
		case 15:
			string strComment15 = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
			ScenarioEffectObj labelInstance15 = GetAbleLabel(strComment15, NGUIText.Alignment.Center, 1000);
			labelInstance15.ThisLabel.color = Giant2Color;
			labelInstance15.ThisWiget.width = 1000;
			labelInstance15.ThisWiget.height = 300;
			labelInstance15.ThisWiget.alpha = 0f;
			labelInstance15.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance15.ThisWiget,1f,0f,0.5f);
			// The label stays up for 5 s here instead of 2, so the step takes 7 s before it waits
			// for a tap.
			yield return new WaitForSeconds(5);
			labelInstance15.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,labelInstance15.ThisWiget,0f,0f,1.5f);
			yield return new WaitForSeconds(2);
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
			break;
			
		//***********************************************************
		//16
		case 16:
			yield return new WaitForSeconds(1);
			// Scaling to (0, 20, 0) over 0.3 s squeezes character 7, and one second later
			// character 6, to nothing on the x axis.
			GetCharacterData(7).commonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn, GetCharacterData(7).commonCached, new Vector3(0f,20f,0f), 0, 0.3f, null, false, 1);
			yield return new WaitForSeconds(1);
			GetCharacterData(6).commonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn, GetCharacterData(6).commonCached, new Vector3(0f,20f,0f), 0, 0.3f, null, false, 1);
			yield return new WaitForSeconds(1);
			// Character 1 starts a 1 s fade-out, and the scenario advances in the same frame
			// without waiting for that fade to end.
			GetCharacterData(1).commonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, GetCharacterData(1).spineSkeleton, 0f, 0f, 1f, null, false);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			break;
			
		//***********************************************************
		//17
		case 17:
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false,false);
			// The reused overlay is sorted just above character 1 while the characters are moved
			// into the end layout.
			GetUsedObject(0).thisPanel.sortingOrder = GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder+1;
			yield return new WaitForSeconds(1.2f);
			SetTargetPosition(GetCharacterData(4), new Vector3(-550f,-250f,0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(-450f,-200f,0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-400f,-180f,0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(1), new Vector3(-250f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			GetCharacterData(1).SetAnimation("dead",1,string.Empty,false,-1);
			// Character 1 was faded to alpha 0 in step 16. Color.white has alpha 1, so this line
			// makes it visible again along with its "dead" animation.
			GetCharacterData(1).spineSkeleton.SpineColor = Color.white;
			GetCharacterData(5).SetAnimation("dead",1,string.Empty,false,-1);
			GetCharacterData(8).SetAnimation("dead",1,string.Empty,false,-1);
			GetCharacterData(9).SetAnimation("dead",1,string.Empty,false,-1);
			SetTargetPosition(GetCharacterData(5), new Vector3(140f,-120f,0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(8), new Vector3(250,-250f,0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(9), new Vector3(200,-350,0), ScenarioMoveType.moveTo, ScenarioFace.right);
			
			// An item sprite is shown at (400, 0). After 2 s the overlay fades out over 1 s, and
			// the scenario advances 1.5 s later.
			ScenarioEffectObj targetObj = GetAbleSprite("EventItem2Atlas","item",false,0);
			targetObj.cachedTransform.localPosition = new Vector3(400,0,0);
			yield return new WaitForSeconds(2);
			ScenarioEffectObj usedObj0 = GetUsedObject(0);
			usedObj0.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,usedObj0.ThisWiget,0f,0f,1f);
			yield return new WaitForSeconds(1.5f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true,false);
			break;
			
		//***********************************************************
		//18
		case 18:
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false,false);
			// The one-shot "scenario_1" animation turns into a looping "idle_battle". Resetting
			// the time scale to 1 undoes the half speed set in StartEvent.
			GetCharacterData(1).SetAnimation("scenario_1",1,"idle_battle",true,-1);
			GetCharacterData(1).spineSkeleton.timeScaleRate = 1;
			yield return new WaitForSeconds(2);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true,false);
			break;
			
		//***********************************************************
		//22
		case 22:
			//チャレンジャーが寄ってくる演出
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false,false);
			SetViewMoveTo(new Vector3(100,0,0),1f,ScenarioEaseType.easeIn);
			SetViewZoom (ScenarioEaseType.easeIn, 1.5f, 1);
			// The coroutine is started by name so that step 26 can stop it with StopCoroutine
			// using the same string. Unity only matches a string stop to a coroutine started by
			// that string. It keeps running after this step advances.
			StartCoroutine("Event31_22_Rator");
			yield return new WaitForSeconds(1);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true,false);
			break;
			
		//***********************************************************
		//24
		case 24:
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false,false);
			//箱出現
			ScenarioEffectObj box10 = GetAbleSprite("Scenario_Box_Atlas","scenario_view_box",false,2);
			ScenarioEffectObj boxItem10 = GetAbleSprite("BoxItem10Atlas","image",false,4);
			ScenarioEffectObj boxItem14 = GetAbleSprite("BoxItem14Atlas","image",false,3);
			boxItem10.cachedTransform.parent = box10.ThisSprite.cachedTransform;
			boxItem14.cachedTransform.parent = box10.ThisSprite.cachedTransform;
			box10.ThisSprite.cachedTransform.localScale = new Vector3(0.8f,0.8f,1f);
			boxItem10.ThisSprite.cachedTransform.localScale = new Vector3(0.8f,0.8f,1f);
			boxItem14.ThisSprite.cachedTransform.localScale = new Vector3(0.8f,0.8f,1f);
			
			ScenarioEffectObj box11 = GetAbleSprite("Scenario_Box_Atlas","scenario_view_box",false,2);
			ScenarioEffectObj boxItem11 = GetAbleSprite("BoxItem11Atlas","image",false,4);
			ScenarioEffectObj boxItem13 = GetAbleSprite("BoxItem13Atlas","image",false,3);
			boxItem11.cachedTransform.parent = box11.ThisSprite.cachedTransform;
			boxItem13.cachedTransform.parent = box11.ThisSprite.cachedTransform;
			box11.ThisSprite.cachedTransform.localScale = new Vector3(0.8f,0.8f,1f);
			boxItem11.ThisSprite.cachedTransform.localScale = new Vector3(0.8f,0.8f,1f);
			boxItem13.ThisSprite.cachedTransform.localScale = new Vector3(0.8f,0.8f,1f);
			
			box10.ThisSprite.width = 200;
			box10.ThisSprite.height = 200;
			box11.ThisSprite.width = 200;
			box11.ThisSprite.height = 200;
			box10.cachedTransform.localPosition = new Vector3(-30,100,0);
			box11.cachedTransform.localPosition = new Vector3(150,100,0);
			StaticCoroutine.Instance.PingPong(box10.cachedGameObject, 0f, false, false, null, 0f);
			StaticCoroutine.Instance.PingPong(box11.cachedGameObject, 0f, false, false, null, 0f);
			
			yield return new WaitForSeconds(1.5f);
			// At 1.5 s the front items of each box, items 10 and 11, fade out, and an electric
			// particle starts on each box.
			boxItem10.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,boxItem10.ThisWiget,0f,0f,0.5f);
			boxItem11.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,boxItem11.ThisWiget,0f,0f,0.5f);
			
			string strParticle = "Prefabs/Particle/Electric_Scenario_27_1";
			ParticleControl bossParticleControl = null;
			GameObject prefab1 = null;
			prefab1 = Resources.Load(strParticle) as GameObject;
			prefab1 = NGUITools.AddChild(box10.cachedGameObject, prefab1);
			bossParticleControl = prefab1.GetComponent<ParticleControl>();
			bossParticleControl.cachedTransform.localScale = new Vector3(1f,1f,1f);
			bossParticleControl.cachedTransform.localPosition = new Vector3(0f,0f,0f);
			// Sorted two above the box's panel, so the particle draws over both the box and its
			// items.
			bossParticleControl.SetSortingOrder(box10.thisPanel.sortingOrder + 2, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			
			ParticleControl bossParticleControl0 = null;
			GameObject prefab2 = null;
			prefab2 = Resources.Load(strParticle) as GameObject;
			prefab2 = NGUITools.AddChild(box11.cachedGameObject, prefab2);
			bossParticleControl0 = prefab2.GetComponent<ParticleControl>();
			bossParticleControl0.cachedTransform.localScale = new Vector3(1f,1f,1f);
			bossParticleControl0.cachedTransform.localPosition = new Vector3(0f,0f,0f);
			bossParticleControl0.SetSortingOrder(box11.thisPanel.sortingOrder + 2, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			yield return new WaitForSeconds(1f);
			// The scenario advances at 2.5 s. This coroutine keeps going after that, and the
			// fade-out of the remaining items and both boxes starts 1 s into the next step.
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true,false);
			yield return new WaitForSeconds(1f);
			boxItem13.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,boxItem13.ThisWiget,0f,0f,1f);
			boxItem14.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,boxItem14.ThisWiget,0f,0f,1f);
			box10.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,box10.ThisWiget,0f,0f,1f);
			box11.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,box11.ThisWiget,0f,0f,1f);
			break;
			
		//***********************************************************
		//26
		case 26:
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false,false);
			SetShake(6,8);
			ScenarioEffectObj targetObj2 = GetUsedObject(0);
			// The reused overlay is sent to sorting order 1, behind the characters, and then
			// pulses red between 0.8 and 0.3 alpha four times, 0.5 s each.
			targetObj2.thisPanel.sortingOrder = 1;
			targetObj2.ThisSprite.color = Color.red;
			targetObj2.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,targetObj2.ThisWiget,0.8f,0f,0.5f);
			yield return new WaitForSeconds(0.5f);
			targetObj2.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,targetObj2.ThisWiget,0.3f,0f,0.5f);
			yield return new WaitForSeconds(0.5f);
			targetObj2.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,targetObj2.ThisWiget,0.8f,0f,0.5f);
			yield return new WaitForSeconds(0.5f);
			targetObj2.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,targetObj2.ThisWiget,0.3f,0f,0.5f);
			yield return new WaitForSeconds(0.5f);
			GameObject prefab3 = null;
			string strParticle2 = "Prefabs/Particle/BossEffect_3";
			prefab3 = Resources.Load(strParticle2) as GameObject;
			prefab3 = NGUITools.AddChild(GetCharacterData(5).spineSkeleton.cachedGameObject, prefab3);
			ParticleControl bossParticleControl2 = prefab3.GetComponent<ParticleControl>();
			bossParticleControl2.cachedTransform.localScale = new Vector3(1f,1f,1f);
			bossParticleControl2.cachedTransform.localPosition = new Vector3(0f,150f,0f);
			// Sorted one below character 5, so the boss effect draws behind that character.
			bossParticleControl2.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder-1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			// ignoreTimeScale is set so that this particle and the two from Event31_22_Rator are
			// not slowed by any time scale change.
			bossParticleControl2.ignoreTimeScale = true;

			SetViewZoom (ScenarioEaseType.easeOut, 1f, 1);
			GetCharacterData(5).SetAnimation("scenario_2",1,"idle_battle",true,-1);
			yield return new WaitForSeconds(1f);
			// Character 5 is made fully white and squeezed on the x axis. It is then scaled to 1.5
			// while Event31_26_Rator fades the white back to 0 over 1 s.
			GetCharacterData(5).spineSkeleton.WhiteValue = 1;
			GetCharacterData(5).commonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, GetCharacterData(5).commonCached, new Vector3(0f,20f,1f), 0, 0.3f, null, false, 1);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(Event31_26_Rator(GetCharacterData(5).spineSkeleton,0f,1f));
			GetCharacterData(5).commonAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, GetCharacterData(5).commonCached, new Vector3(1.5f,1.5f,1f), 0, 0.3f, null, false, 1);
			SetShake(2,30);
			// Stopping the coroutine stops the flicker loop but leaves its particles in place.
			// They are found by the names that coroutine gave them and deactivated. This Find
			// needs step 22 to have run first, or it returns null.
			StopCoroutine("Event31_22_Rator");
			GetCharacterData(5).spineSkeleton.cachedTransform.Find("EleParticle1").gameObject.SetActive(false);
			GetCharacterData(5).spineSkeleton.cachedTransform.Find("EleParticle2").gameObject.SetActive(false);
			yield return new WaitForSeconds(1f);
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true,false);
			break;
			
		//***********************************************************
		//34
		case 34:
			switch (strEventInfo)
			{
				//会話用
				case "talk":
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
				break;
				
				//終了
				case "finish":
				// "finish" waits 1 s before it ends the scenario, while "talk" at the same step
				// advances at once.
				yield return new WaitForSeconds(1);
				SetScenarioFinish();
				break;
			}
			break;
		}
		// Every path reaches this line, because no case uses yield break. Unmatched talk counts
		// and step 24's lingering fades both still update the order info.
		SetOrderInfos ();
		yield return null;
	}
	
	/// <summary>
	/// 巨人召喚演出のイベント処理
	/// </summary>
	public void Event31GiantSummon(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// The switch compares the Spine event's string form, which for a Spine event is its name.
		// Only "actFinish" triggers the reveal, and any other event the summon animation fires is
		// ignored.
		string animationName = state.GetCurrent(trackIndex).animation.name;
		switch(e.ToString())
		{
			case "actFinish":
			// The overlay at index 1 is hidden at once. A full red flash is then shown over it,
			// sorted at 100, and fades out over 1 s while the view zooms to 1.5 and pans to (-300,
			// -100).
			ScenarioEffectObj instance = GetUsedObject(1);
			instance.ThisSprite.alpha = 0;
			
			ScenarioEffectObj instance1 = GetAbleSprite("ColorBg2Atlas","red",true,100);
			instance1.ThisSprite.alpha = 1;
			instance1.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeOut,instance1.ThisWiget,0f,0f,1f);
			SetViewZoom (ScenarioEaseType.easeIn, 1.5f, 0.5f);
			SetViewMoveTo(new Vector3(-300,-100,0),0.5f,ScenarioEaseType.easeIn);
			GetCharacterData(6).SetAnimation("start_motion",1,"idle",true,-1);
			GetCharacterData(6).spineSkeleton.cachedTransform.localPosition = new Vector3(-500f,-250f,0f);
			SetShake(3f,20f);
			// Character 1 goes back to a plain idle, is un-mirrored from step 9's -1 x scale, and
			// has the fire effect from StartEvent switched off by its clone name.
			GetCharacterData(1).SetAnimation("idle",0,"idle",true,-1);
			GetCharacterData(1).spineSkeleton.cachedTransform.localScale = new Vector3(1f,1f,1f);
			GetCharacterData(1).spineSkeleton.cachedTransform.Find("ScenarioFireEffect(Clone)").gameObject.SetActive(false);
			// The coroutine is started by name. After 1 s it returns the view to zoom 1 and the
			// origin over 1 s, and after 2 more seconds it allows the tap that ends step 8.
			StartCoroutine("Event31GiantSummonRator");
			break;
		}
	}
	
	/// <summary>
	/// チャレンジャーが来るところ
	/// </summary>
	private IEnumerator Event31GiantSummonRator()
	{
		yield return new WaitForSeconds(1);
		SetViewZoom (ScenarioEaseType.easeIn, 1f, 1);
		SetViewMoveTo(new Vector3(0,0,0),1f,ScenarioEaseType.easeIn);
		yield return new WaitForSeconds(2);
		MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();
	}
	
	/// <summary>
	/// チャレンジャーの雷パーティクルが一定間隔で光る
	/// </summary>
	private IEnumerator Event31_22_Rator()
	{
		// Two copies of the same electric prefab are put on character 5, at x 200 and x 150. Both
		// are sorted one above that character.
		string strParticle = "Prefabs/Particle/Electric_Scenario_27_1";
		ParticleControl bossParticleControl1 = null;
		GameObject prefab1 = null;
		prefab1 = Resources.Load(strParticle) as GameObject;
		prefab1 = NGUITools.AddChild(GetCharacterData(5).spineSkeleton.cachedGameObject, prefab1);
		bossParticleControl1 = prefab1.GetComponent<ParticleControl>();
		bossParticleControl1.cachedTransform.localScale = new Vector3(1f,1f,1f);
		bossParticleControl1.cachedTransform.localPosition = new Vector3(200f,50f,0f);
		bossParticleControl1.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		bossParticleControl1.ignoreTimeScale = true;
		// Step 26 finds these objects by these exact names, so the names must not change.
		bossParticleControl1.cachedGameObject.name = "EleParticle1";
		
		ParticleControl bossParticleControl2 = null;
		GameObject prefab2 = null;
		prefab2 = Resources.Load(strParticle) as GameObject;
		prefab2 = NGUITools.AddChild(GetCharacterData(5).spineSkeleton.cachedGameObject, prefab2);
		bossParticleControl2 = prefab2.GetComponent<ParticleControl>();
		bossParticleControl2.cachedTransform.localScale = new Vector3(1f,1f,1f);
		bossParticleControl2.cachedTransform.localPosition = new Vector3(150f,50f,0f);
		bossParticleControl2.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		bossParticleControl2.ignoreTimeScale = true;
		bossParticleControl2.cachedGameObject.name = "EleParticle2";
		
		// This loop never ends on its own; only step 26's StopCoroutine ends it. Every 0.2 s one
		// particle is turned off and on again so that it restarts. The two particles take turns,
		// so each one restarts every 0.4 s.
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			bossParticleControl1.cachedGameObject.SetActive(false);
			bossParticleControl1.cachedGameObject.SetActive(true);
			yield return new WaitForSeconds(0.2f);
			bossParticleControl2.cachedGameObject.SetActive(false);
			bossParticleControl2.cachedGameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Fades the skeleton's WhiteValue from its current value to toWhite over duration seconds.
	/// Example: start 1, target 0, duration 1; at timer 0.25 the value is 0.75. A positive duration
	/// is assumed because timer is divided by it.
	/// </summary>
	private IEnumerator Event31_26_Rator(SkeletonAnimation targetSkeleton,float toWhite, float duration)
	{
		float timer = 0f;
		float startValue = targetSkeleton.WhiteValue;
		while(true)
		{
			timer += Time.deltaTime;
			bool isFinish = false;
			// Once time passes the duration, timer is clamped to it, so the last frame sets
			// exactly toWhite. The loop then breaks without one more yield.
			if(timer > duration)
			{
				timer = duration;
				isFinish = true;
			}
			float perc = timer / duration;
			targetSkeleton.WhiteValue = Mathf.Lerp(startValue,toWhite,perc);
			if (isFinish)
			{
				break;
			}
			else
			{
				yield return null;
			}
		}
	}
}
