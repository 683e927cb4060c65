/*
 * Sets up and plays scenario event 1-28, a two-step scene. After "play" sets up five characters,
 * step 1 either waits 1.5 seconds and advances on "talk", or on "finish" walks character 5 off to
 * the right and ends the scenario. EventFunc turns away every other count and info pair by
 * returning false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_1_28 : ScenarioCharacterEvent
{
  static ScenarioCharacterEvent_1_28 ()
  {
    PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_28";
  }

  public ScenarioCharacterEvent_1_28 ()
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
  /// Accepts only count 0 with "play", which creates the popup, and count 1 with "talk" or
  /// "finish", which need that popup to be active already.
  /// </summary>
  public static bool EventFunc (int talkCount, string strEventInfo)
  {
    int mainNo = 1;
    int subNo = 28;
    bool isNormal = true;
    switch (talkCount) {
    case 0:
      switch (strEventInfo) {
      case "play":
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_28";
        PopupInstance<ScenarioCharacterBasic>.Show ().SetScenarioPlayEvent (mainNo, subNo, talkCount, strEventInfo, false);
        break;
      default:
        isNormal = false;
        break;
      }
      break;
    case 1:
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
      ReadySpineAdd (2, 5, 2, 0, 1.0f);
      ReadySpineAdd (3, 1003, 3, 0, 1.0f);
      ReadySpineAdd (4, 1303, 2, 0, 1.0f);
      ReadySpineAdd (5, 1403, 2, 0, 1.0f);
     
      SetTargetPosition (GetCharacterData (1), new Vector3 (-400.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (2), new Vector3 (-500.0f, -200.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (3), new Vector3 (-600.0f, -150.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (4), new Vector3 (-600.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      // Character 5 is the only one facing left, toward the group of four further left.
      SetTargetPosition (GetCharacterData (5), new Vector3 (100.0f, -220.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.left);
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
      switch (strEventInfo) {
      case "talk":
        yield return new WaitForSeconds (1.5f);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
        break;
      // SetMoveBy is relative, so character 5 goes from x 100 to 1100 over 2.5 seconds.
      // SetScenarioFinish is called at 1 second, while the move is still running.
      case "finish":
        {
          SetMoveBy (GetCharacterData(5), new Vector3(1000.0f, 0.0f, 0.0f), 2.5f, ScenarioEaseType.linear, true);
          yield return new WaitForSeconds (1.0f);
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

    SetOrderInfos ();
    yield return null;
  }
}
