/*
 * Stages and plays the scripted scene for scenario 1-30. The static EventFunc accepts talk-step
 * and event pairs, reports whether it handled them, and forwards them to the scenario popup:
 * "play" at step 0 opens the popup, while later steps reuse the popup already open. StartEvent, on
 * "play", preloads the background, five Spine characters, an item sprite with fire effects, a red
 * tint and an ember particle before handing over to the base class. ScenarioEventExecute is the
 * per-step coroutine: it waits, shows large captions, hides and restores the scenario UI, and
 * attaches or fades fire effects. Each call of it ends in SetOrderInfos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ////////////////////////////////////////////////////////
// 第1部30話
// ////////////////////////////////////////////////////////
public class ScenarioCharacterEvent_1_30 : ScenarioCharacterEvent
{
	//popupの設定
	static ScenarioCharacterEvent_1_30 ()
	{
		// The static constructor sets the prefab path the popup is loaded from before any instance
		// is created.
		_PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_30";
	}

	//初期化
	protected override void onInit()
	{
		base.onInit();
	}

	//Popup開始
	public override void OnStart()
	{
		base.OnStart();
	}

	/// <summary>
	/// Returns true only for pairs it recognises: (0,"play"), (1,"talk"), (4,"talk"), (6,"talk")
	/// and (6,"finish"). For example (6,"finish") gives true, while (2,"talk") or (0,"talk") gives
	/// false and nothing is forwarded.
	/// </summary>
	public static bool EventFunc(int talkCount, string strEventInfo)
	{
		int mainNo = 1;
		int subNo = 30;

		bool blFunc = true;
		// Serves as a breakable block: every branch ends in break on the first pass, so the body
		// never repeats.
		while (true) {
			if (talkCount == 0) {
				switch (strEventInfo) {
				case "play":
					// Set again just before Show, so the path is in place at the moment the popup
					// is created, whenever the static constructor ran.
					_PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_30";
					// Only this branch opens the popup; the later steps call ActivePopup and so
					// depend on the popup that "play" opened.
					PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo, false);

					break;
				default:
					blFunc = false;
					break;
				}
				break;
			}
			if (talkCount == 1 || talkCount == 4) {
				switch (strEventInfo) {
				case "talk":
					// Steps 1 and 4 pass an empty event string, while step 6 passes "talk" or
					// "finish" so the popup can tell those two apart.
					PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
					break;
				default:
					blFunc = false;
					break;
				}
				break;
			}
			if (talkCount == 6) {
				switch (strEventInfo) {
				case "talk":
					PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "talk");
					break;
				case "finish":
					PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "finish");
					break;
				default:
					blFunc = false;
					break;
				}
				break;
			}
			blFunc = false;
			break;
		}

		return blFunc;
	}

	//シナリオ演出の準備
	protected override void StartEvent()
	{
		//シナリオ演出で必要になるキャラクター、背景などを事前にロードしておく
		#region プレファブロード
		switch (scEventInfo) {
		// Only "play" preloads anything; any other event value skips straight to base.StartEvent.
		case "play":
			ReadyBg(1, 3);
			//シナリオ演出で必要になるキャラクターや背景などのロード設定
			ReadySpineAdd(1, 4, 1, 0, 1f);
			// The first argument is the slot that GetCharacterData reads later; slots 1 to 5 are
			// used below.
			ReadySpineAdd(2, 1303, 2, 0, 1f);
			ReadySpineAdd(3, 1204, 1, 0, 1f);
			ReadySpineAdd(4, 1403, 2, 0, 1f);
			ReadySpineAdd(5, 1208, 3, 0, 1f);

			//CharacterList setting
			SetTargetPosition(GetCharacterData(1), new Vector3(-200f, -250f , 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(2), new Vector3(-300f, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(3), new Vector3(150f, -250f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(4), new Vector3(100f, -200f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);
			SetTargetPosition(GetCharacterData(5), new Vector3(200f, -150f, 0f), ScenarioMoveType.moveTo, ScenarioFace.right);

			// Slots 3, 4 and 5 start in the "dead" animation, while slots 1 and 2 keep their
			// default one; all five face right.
			GetCharacterData(3).SetAnimation("dead", 1, string.Empty, false, -1);
			GetCharacterData(4).SetAnimation("dead", 1, string.Empty, false, -1);
			GetCharacterData(5).SetAnimation("dead", 1, string.Empty, false, -1);

			//item
			ScenarioEffectObj heartSprite = GetAbleSprite("EventItem2Atlas", "item", false, 0, 0);
			// Placed at x=400, to the right of every character (x from -300 to 200); the three
			// fires below are its children and follow it.
			heartSprite.cachedTransform.localPosition = new Vector3(400f, 0f, 0f);


			//ColorBg2Atlas red
			ScenarioEffectObj colorBgSpriteRed = GetAbleSprite("ColorBg2Atlas", "red", true, -1, 0);
			// The red layer is left at 0.7 alpha so the scene shows through it.
			colorBgSpriteRed.ThisSprite.alpha = 0.7f;

			//ここからキャラクター演出
			GameObject particle = null;
			string effectPrefabName = "Prefabs/Particle/Flying_Ember_Fire";
			particle = Resources.Load(effectPrefabName) as GameObject;
			// AddChild instantiates the loaded prefab under this popup, so particle now refers to
			// the instance, not the prefab asset.
			particle = NGUITools.AddChild(cachedGameObject, particle);

			ParticleControl ctrl = particle.GetComponent<ParticleControl>();
			ctrl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			ctrl.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0f);

			// Sorted 5 above the character panel so the embers draw in front of the characters.
			ctrl.SetSortingOrder(characterAreaPanel.sortingOrder + 5, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

			GameObject fireParticle = null;
			string firePrefabName = "Prefabs/Particle/ScenarioFireEffect";
			fireParticle = Resources.Load(firePrefabName) as GameObject;
			fireParticle = NGUITools.AddChild(heartSprite.cachedGameObject, fireParticle);

			ParticleControl fireCtrl = fireParticle.GetComponent<ParticleControl>();
			fireCtrl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			fireCtrl.cachedTransform.localPosition = new Vector3(0.0f, 100f, 0f);

			// Each of the three fires is sorted one above the item's panel and offset from the
			// item at (0,100), (-150,-50) and (50,-100).
			fireCtrl.SetSortingOrder(heartSprite.thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

			GameObject fireParticle1 = null;
			string firePrefabName1 = "Prefabs/Particle/ScenarioFireEffect";
			fireParticle1 = Resources.Load(firePrefabName1) as GameObject;
			fireParticle1 = NGUITools.AddChild(heartSprite.cachedGameObject, fireParticle1);

			ParticleControl fire1Ctrl = fireParticle1.GetComponent<ParticleControl>();
			fire1Ctrl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			fire1Ctrl.cachedTransform.localPosition = new Vector3(-150.0f, -50.0f, 0f);
			fire1Ctrl.SetSortingOrder(heartSprite.thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

			GameObject fireParticle2 = null;
			string firePrefabName2 = "Prefabs/Particle/ScenarioFireEffect";
			fireParticle2 = Resources.Load(firePrefabName2) as GameObject;
			fireParticle2 = NGUITools.AddChild(heartSprite.cachedGameObject, fireParticle2);

			ParticleControl fire2Ctrl = fireParticle2.GetComponent<ParticleControl>();
			fire2Ctrl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			fire2Ctrl.cachedTransform.localPosition = new Vector3(50.0f, -100.0f, 0f);
			fire2Ctrl.SetSortingOrder(heartSprite.thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			break;
		}
		#endregion

		//最後にベースのStart呼ばないと
		base.StartEvent();
	}

	//シナリオ演出の実処理
	protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

		//シナリオ演出のスタートのインデックスは0
		//ストーリーを進めてします。
		switch (talkCount) {
		// Talk counts other than 0, 1, 4 and 6 match no case and go straight to SetOrderInfos.
		case 0:
			//★分岐設定
			switch (strEventInfo) {
			case "play":
				//次を開幕セリフ発動
				MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator(); 
				break;
			}
			break;
		case 1:
			// Step 1 holds for 2 seconds before moving on to the next line.
			yield return new WaitForSeconds(2.0f);

			//次を開幕セリフ発動
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator(); 
			break;
		// Timeline of step 4: UI hidden at 0 s, caption fades in from 1 to 1.5 s, fade-out starts
		// at 3 s, and the next line is fetched and run at 4 s.
		case 4:

			//シナリオUI処理を止める
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);

			//最前列の演出
			yield return new WaitForSeconds(1.0f);
			{
				// The current line's text is shown as a large centred caption instead of in the
				// normal scenario UI.
				string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
				ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
				labelObj.ThisLabel.color = Giant2Color;
				labelObj.ThisWiget.width = 1000;
				labelObj.ThisWiget.height = 300;
				labelObj.ThisWiget.alpha = 0f;
				labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
				labelObj.ThisLabel.effectColor = Color.black;
				// Fades the caption from alpha 0 to 1; the 2-second wait below is how long it
				// stays before fading back to 0.
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f, null, false);
				yield return new WaitForSeconds(2.0f);
				labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 0.5f, null, false);
			}
			yield return new WaitForSeconds(1.0f);

			//次を取得して
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();

			//あとはチェックして実行するだけ
			MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();

			//シナリオUIを復活させる
			MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true, false);

			//演台に火
			UISprite targetSprite = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft;
			{
				GameObject particle = null;
				string effectPrefabName = "Prefabs/Particle/FireMobile";
				particle = Resources.Load(effectPrefabName) as GameObject;
				// The flame is parented to the left illustration and sorted one above the popup's
				// current depth so it draws over the popup.
				particle = NGUITools.AddChild(targetSprite.cachedGameObject, particle);

				ParticleControl ctrl = particle.GetComponent<ParticleControl>();
				ctrl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				ctrl.cachedTransform.localPosition = new Vector3(260.0f, 300.0f, 0f);
				ctrl.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			}

			//キャラクターに火
			GetCharacterData(1).SetAnimation("damage", 0, "idle", false, 1);
			// Character 1 switches to "damage", with "idle" named as the follow-up, and its
			// animation speed is halved.
			GetCharacterData(1).spineSkeleton.timeScaleRate = 0.5f;
			{
				//Fire
				GameObject fireParticle2 = null;
				string firePrefabName2 = "Prefabs/Particle/ScenarioFireEffect";
				fireParticle2 = Resources.Load(firePrefabName2) as GameObject;
				fireParticle2 = NGUITools.AddChild(GetCharacterData(1).spineSkeleton.cachedGameObject, fireParticle2);

				ParticleControl fire2Ctrl = fireParticle2.GetComponent<ParticleControl>();
				fire2Ctrl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				fire2Ctrl.cachedTransform.localPosition = new Vector3(0.0f, 100.0f, 0f);
				// Sorted one above the character's own renderer so the flame draws over it.
				fire2Ctrl.SetSortingOrder(GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			}
			break;
		case 6:
			//★分岐設定
			switch(strEventInfo)
			{
			case "talk":
				//シナリオUI処理を止める
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false, false);

                //このキャラクターにバトルが来るかフェードアウトを出す。
                {
                    UISprite illustLeftSprite = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft;
                    // Collects every ParticleControl under the left illustration, including the
                    // flame added at step 4, and sets each one's colour to transparent white.
                    ParticleControl[] allParticle = illustLeftSprite.GetComponentsInChildren<ParticleControl>();
                    Color toColor = new Color(1f, 1f, 1f, 0f);
                    for (int i = 0; i < allParticle.Length; i++)
                    {
                        allParticle[i].SetColor(false, toColor);
                    }
                    ScenarioEffectObj colorBgSprite1 = GetAbleSprite("ColorBg1Atlas", "white", true, -1, 0);
                    colorBgSprite1.ThisSprite.alpha = 0f;
                    // A white overlay is created at alpha 0, given a 2-second alpha action toward
                    // 0.8, and tinted red.
                    colorBgSprite1.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, colorBgSprite1.ThisWiget, 0.8f, 0f, 2f, null, false);
                    colorBgSprite1.ThisSprite.color = Color.red;
                }
                yield return new WaitForSeconds(1.0f);

				//最大最小の巨大セリフ演出
				{
					string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
					ScenarioEffectObj labelObj = GetAbleLabel(strComment, NGUIText.Alignment.Center, 1000);
					labelObj.ThisLabel.color = Giant1Color;
					labelObj.ThisWiget.width = 1000;
					labelObj.ThisWiget.height = 300;
					labelObj.ThisWiget.alpha = 0f;
					labelObj.ThisLabel.effectStyle = UILabel.Effect.Outline;
					labelObj.ThisLabel.effectColor = Color.black;
					labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 1f, 0f, 0.5f, null, false);
					// The caption holds for 2 seconds, then fades out during the following
					// 2-second wait.
					yield return new WaitForSeconds(2.0f);
					labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, labelObj.ThisWiget, 0f, 0f, 0.5f, null, false);
				}
				yield return new WaitForSeconds(2.0f);

				//セリフが出終わるまでコントローラにクリック入らなくする
				MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetClickNext();

				break;
			case "finish":
				yield return new WaitForSeconds(1.0f);
				// After a 1-second pause the scenario is closed.
				SetScenarioFinish();
				break;
			}
			break;
		}


		//ここでBGやキャラクターの詳細設定を行う アニメーションさせたいときはこの下に書く


		//設定
		SetOrderInfos();
		// SetOrderInfos runs after each step's waits have finished, including for talk counts with
		// no case; the coroutine then yields one frame and ends.
		yield return null;
	}
}
