/*
 * Sets up and plays scenario event 1-29. StartEvent places five characters, with character 5 in
 * the "dead" pose, and adds an item sprite. In step 2 the current maker's comment text fades in
 * and out as a large label, then the maker moves to its next talk info. On "talk", step 4 tints
 * the scene red and lights three fire particles on a tagged object. On "finish", step 4 walks
 * characters 1 and 2 in and ends the scenario. Most steps turn off view control while they animate
 * and turn it back on after CheckScenarioRator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_1_29 : ScenarioCharacterEvent
{
  static ScenarioCharacterEvent_1_29 ()
  {
    PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_29";
  }

  public ScenarioCharacterEvent_1_29 ()
  {
  }

  protected override void onInit ()
  {
    base.onInit ();
  }

  public override void OnStart ()
  {
    base.OnStart ();
  }

  /// <summary>
  /// Returns false for any unhandled pair and true otherwise. Counts 1 and 2 pass an empty info
  /// string, which their branches in ScenarioEventExecute ignore. Count 4 tells "talk" and "finish"
  /// apart.
  /// </summary>
  public static bool EventFunc (int talkCount, string strEventInfo)
  {
    int mainNo = 1;
    int subNo = 29;
    bool isNormal = true;
    switch (talkCount) {
    case 0:
      switch (strEventInfo) {
      case "play":
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_29";
        PopupInstance<ScenarioCharacterBasic>.Show ().SetScenarioPlayEvent (mainNo, subNo, talkCount, strEventInfo, false);
        break;
      default:
        isNormal = false;
        break;
      }
      break;
    case 1:
    case 2:
      switch (strEventInfo) {
      case "talk":
        PopupInstance<ScenarioCharacterBasic>.ActivePopup ().SetScenarioTalkEvent (mainNo, subNo, talkCount, string.Empty);
        break;
      default:
        isNormal = false;
        break;
      }
      break;

    case 4:
      switch (strEventInfo) {
      case "talk":
        PopupInstance<ScenarioCharacterBasic>.ActivePopup ().SetScenarioTalkEvent (mainNo, subNo, talkCount, "talk");
        break;
      case "finish":
        PopupInstance<ScenarioCharacterBasic>.ActivePopup ().SetScenarioTalkEvent (mainNo, subNo, talkCount, "finish");
        break;
      default:
        isNormal = false;
        break;
      }
      break;
    default:
      isNormal = false;
      break;
    }
    return isNormal;
  }

  protected override void StartEvent ()
  {
    switch (scEventInfo) {
    case "play":
      ReadyBg (1, 1);
      ReadySpineAdd (1, 4, 1, 0, 1.0f);
      ReadySpineAdd (2, 1303, 2, 0, 1.0f);
      ReadySpineAdd (3, 1204, 1, 0, 1.0f);
      ReadySpineAdd (4, 1403, 2, 0, 1.0f);
      ReadySpineAdd (5, 1208, 3, 0, 1.0f);

      // Characters 1 and 2 wait at x -2000 and stay out of the scene until the "finish" branch of
      // step 4 walks them in.
      SetTargetPosition (GetCharacterData (1), new Vector3 (-2000.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (2), new Vector3 (-2000.0f, -200.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (3), new Vector3 (-400.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (4), new Vector3 (-300.0f, -200.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (5), new Vector3 (150.0f, -180.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      GetCharacterData (5).SetAnimation ("dead", 1, string.Empty, false, -1);
      ScenarioEffectObj item = GetAbleSprite ("EventItem2Atlas", "item", false, 0, 1);
      item.cachedTransform.localPosition = new Vector3 (400.0f, 0.0f, 0.0f);
      break;
    default:
      break;
    }
    base.StartEvent ();
  }

  protected override IEnumerator ScenarioEventExecute (int mainNo, int subNo, int talkCount, string strEventInfo)
  {
    base.ScenarioEventExecute (mainNo, subNo, talkCount, strEventInfo);

    switch (talkCount) {
    case 0:
      switch (strEventInfo) {
      case "play":
        {
          MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
        }
        break;
      default:
        break;
      }
      break;
    case 1:
      {
        // Advances after a fixed 2 second pause with no animation.
        yield return new WaitForSeconds (2.0f);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
      }
      break;
    case 2:
      MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (false);
      yield return new WaitForSeconds (1.0f);
      // Read one second into the step, from whichever maker ran last.
      string strComment = MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.makerInfo.textComment;
      {
        // The label starts invisible and fades to full alpha over 0.5 seconds. It holds until the
        // 2 second wait ends, then fades out over 0.5 seconds.
        ScenarioEffectObj labelObj = GetAbleLabel (strComment, NGUIText.Alignment.Center, 1000);
        labelObj.ThisLabel.color = Giant2Color;
        labelObj.ThisWiget.width = 1000;
        labelObj.ThisWiget.height = 300;
        labelObj.ThisWiget.alpha = 0.0f;
        labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut , labelObj.ThisWiget, 1.0f, 0.0f, 0.5f);
        yield return new WaitForSeconds(2.0f);
        labelObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut , labelObj.ThisWiget, 0.0f, 0.0f, 0.5f);
      }
      yield return new WaitForSeconds (1.0f);
      // The maker is moved to its next talk info before CheckScenarioRator. That order matters,
      // because the manager then checks the updated maker.
      MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.NextTalkInfoMaker();
      MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
      MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (true);
      break;
    
    case 4:
      switch (strEventInfo) {
      case "talk":
        {
          MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (false);
          GetCharacterData (3).SetAnimation ("skill", 1, "idle", true, -1);
          yield return new WaitForSeconds(2.0f);

          // The red overlay starts transparent, is scaled 2x, and fades to 0.8 alpha over 0.5
          // seconds. The particles appear one second after the fade begins.
          ScenarioEffectObj targetBg = GetAbleSprite ("ColorBg2Atlas", "red", true, -1);
          targetBg.ThisSprite.alpha = 0.0f;
          targetBg.cachedTransform.localScale *= 2.0f;
          targetBg.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, targetBg.ThisWiget, 0.8f, 0.0f, 0.5f);
          yield return new WaitForSeconds (1.0f);
          {
            GameObject particleObj = null;
            string strParticle = "Prefabs/Particle/ScenarioFireEffect";
            particleObj = Resources.Load(strParticle) as GameObject;
            // Each of the three fire particles is a child of tagged object 1, at offsets (0,100),
            // (-150,-50) and (100,-70), and one sorting order above that object's panel.
            particleObj = NGUITools.AddChild(GetUsedObjectTag(1).cachedGameObject, particleObj);
            ParticleControl bossParticleControl = particleObj.GetComponent<ParticleControl>();
            bossParticleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            bossParticleControl.cachedTransform.localPosition = new Vector3(0.0f, 100.0f, 0.0f);
            bossParticleControl.SetSortingOrder(GetUsedObjectTag(1).thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
          }
          {
            GameObject particleObj = null;
            string strParticle = "Prefabs/Particle/ScenarioFireEffect";
            particleObj = Resources.Load(strParticle) as GameObject;
            particleObj = NGUITools.AddChild(GetUsedObjectTag(1).cachedGameObject, particleObj);
            ParticleControl bossParticleControl = particleObj.GetComponent<ParticleControl>();
            bossParticleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            bossParticleControl.cachedTransform.localPosition = new Vector3(-150.0f, -50.0f, 0.0f);
            bossParticleControl.SetSortingOrder(GetUsedObjectTag(1).thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
          }
          {
            GameObject particleObj = null;
            string strParticle = "Prefabs/Particle/ScenarioFireEffect";
            particleObj = Resources.Load(strParticle) as GameObject;
            particleObj = NGUITools.AddChild(GetUsedObjectTag(1).cachedGameObject, particleObj);
            ParticleControl bossParticleControl = particleObj.GetComponent<ParticleControl>();
            bossParticleControl.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            bossParticleControl.cachedTransform.localPosition = new Vector3(100.0f, -70.0f, 0.0f);
            bossParticleControl.SetSortingOrder(GetUsedObjectTag(1).thisPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
          }
          MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
          MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (true);
        }
        break;
      case "finish":
        {
          MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (false);
          // The camera pan and the 1.3x zoom both take 1 second. Characters 1 and 2 jump to x
          // -2000 and walk to x 400 and 370 over 2.5 seconds. The scenario finishes at 1.3
          // seconds, partway through the walk.
          SetViewMoveTo (new Vector3 (-300.0f, 0.0f, 0.0f), 1.0f, ScenarioEaseType.easeInOut);
          SetViewZoom (ScenarioEaseType.easeInOut, 1.3f, 1.0f);
          SetTargetPosition (GetCharacterData (1), new Vector3 (-2000.0f, -300.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
          SetTargetPosition (GetCharacterData (2), new Vector3 (-2000.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
          SetMoveTo (GetCharacterData (1), new Vector3(400.0f, GetCharacterData(1).spineTransform.localPosition.y , 0.0f), 2.5f, ScenarioEaseType.linear, true);
          SetMoveTo (GetCharacterData (2), new Vector3(370.0f, GetCharacterData(2).spineTransform.localPosition.y , 0.0f), 2.5f, ScenarioEaseType.linear, true);
          yield return new WaitForSeconds(1.3f);
          SetScenarioFinish ();
        }
        break;
      default:
        break;
      }
      break;

    default:
      break;
    }

    // Runs after every branch, including right after SetScenarioFinish.
    SetOrderInfos ();
    yield return null;
  }
}
