/*
 * Sets up and plays scenario event 1-27 in a shared popup. The static EventFunc checks each talk
 * step and passes it to the popup. When the event opens with "play", StartEvent places the
 * background, five Spine characters and an item sprite. The ScenarioEventExecute coroutine then
 * runs the camera moves, walks and animations for each talk count and hands control back through
 * CheckScenarioRator. Step 17 does not advance on its own: the shine effect's callback leads to
 * Event27_16_DoneRator, which moves the scene on. Step 19 starts Event27_19_Rator, which keeps
 * flashing particles on characters 1 and 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_1_27 : ScenarioCharacterEvent
{
  static ScenarioCharacterEvent_1_27 ()
  {
    // The popup prefab path is set when the type is first used. Every event class writes this
    // same static, so EventFunc sets it again before Show.
    PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_27";
  }

  public ScenarioCharacterEvent_1_27 ()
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
  /// Returns true only for the talk count and info pairs this event handles. Any other pair returns
  /// false and shows nothing, and so does a null info string, which falls to default. Only count 0
  /// with "play" creates the popup, so every later count expects that popup to be active already.
  /// </summary>
  public static bool EventFunc (int talkCount, string strEventInfo)
  {
    int mainNo = 1;
    int subNo = 27;
    bool isNormal = true;
    switch (talkCount) {
    case 0:
      switch (strEventInfo) {
      case "play":
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_1_27";
        PopupInstance<ScenarioCharacterBasic>.Show ().SetScenarioPlayEvent (mainNo, subNo, talkCount, strEventInfo, false);
        break;
      default:
        isNormal = false;
        break;
      }
      break;
    // These counts pass an empty info string, and their branches in ScenarioEventExecute never
    // read it.
    case 1:
    case 3:
    case 6:
    case 17:
    case 19:
    case 23:
      switch (strEventInfo) {
      case "talk":
        PopupInstance<ScenarioCharacterBasic>.ActivePopup ().SetScenarioTalkEvent (mainNo, subNo, talkCount, string.Empty);
        break;
      default:
        isNormal = false;
        break;
      }
      break;

    case 26:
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

  /// <summary>
  /// The setup runs only for "play". base.StartEvent runs afterwards for any info string.
  /// </summary>
  protected override void StartEvent ()
  {
    switch (scEventInfo) {
    case "play":
      ReadyBg (1, 1);
      ReadySpineAdd (1, 5, 1, 0, 1.0f);
      ReadySpineAdd (2, 1003, 2, 0, 1.0f);
      ReadySpineAdd (3, 1403, 2, 0, 1.0f);
      ReadySpineAdd (4, 4, 1, 0, 1.0f);
      ReadySpineAdd (5, 1303, 2, 0, 1.0f);
      // Characters 4 and 5 wait far left at x -2000 until step 23 brings them in. Character 3
      // stands at x 400 facing left, toward the others.
      SetTargetPosition (GetCharacterData (1), new Vector3 (-1000.0f, -300.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (2), new Vector3 (-1000.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (3), new Vector3 (400.0f, -220.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.left);
      SetTargetPosition (GetCharacterData (4), new Vector3 (-2000.0f, -150.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
      SetTargetPosition (GetCharacterData (5), new Vector3 (-2000.0f, -220.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);

      ScenarioEffectObj item = GetAbleSprite ("EventItem1Atlas", "item");
      item.cachedTransform.localPosition = new Vector3 (1000.0f, 100.0f, 0.0f);
      // Doubles the sprite's size on both axes, so a 64x32 sprite becomes 128x64.
      item.ThisSprite.width = item.ThisSprite.width * 2;
      item.ThisSprite.height = item.ThisSprite.height * 2;

      // Character 3 starts in the "dead" pose. Step 6 is the first step that gives it another
      // animation.
      GetCharacterData (3).SetAnimation ("dead", 1, string.Empty, false, -1);
      break;
    default:
      break;
    }
    base.StartEvent ();
  }

  /// <summary>
  /// Each branch handles its own timing and most end by calling CheckScenarioRator. SetOrderInfos
  /// runs after every branch, before the final frame yield.
  /// </summary>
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
        // The camera settles after 1 second and the step advances at 1.5 seconds, but the 1.8
        // second walks are still running when the next talk starts. Only x is targeted; y is
        // copied from the current position.
        SetViewMoveTo (new Vector3 (-400.0f, -100.0f, 0.0f), 1.0f, ScenarioEaseType.easeInOut);
        SetMoveTo (GetCharacterData (1), new Vector3 (-500.0f, GetCharacterData (1).spineTransform.localPosition.y, 0.0f), 1.8f, ScenarioEaseType.linear, true);
        SetMoveTo (GetCharacterData (2), new Vector3 (-450.0f, GetCharacterData (2).spineTransform.localPosition.y, 0.0f), 1.8f, ScenarioEaseType.linear, true);

        yield return new WaitForSeconds (1.5f);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
      }

      break;

    case 3:
      {
        SetViewMoveTo (new Vector3 (500.0f, 0.0f, 0.0f), 2.0f, ScenarioEaseType.easeInOut);

        yield return new WaitForSeconds (2.0f);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
      }
      break;
    
    case 6:
      {
        // View control stays off for the 2 seconds of walking plus the 1 second after the
        // animation change, and is turned back on only after CheckScenarioRator.
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (false);
        SetMoveTo (GetCharacterData (1), new Vector3 (100.0f, GetCharacterData (1).spineTransform.localPosition.y, 0.0f), 1.2f, ScenarioEaseType.linear, true);
        SetMoveTo (GetCharacterData (2), new Vector3 (50.0f, GetCharacterData (2).spineTransform.localPosition.y, 0.0f), 1.2f, ScenarioEaseType.linear, true);
        yield return new WaitForSeconds (2.0f);
        GetCharacterData (3).SetAnimation ("scenario_1", 1, "idle", true, -1);

        yield return new WaitForSeconds (1.0f);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (true);
      }
      break;

    case 17:
      {
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (false);
        // Every character heads to x 800 and drops 100 units, so a character at y -300 ends at
        // -400. Character 3 starts one second after the other two.
        SetMoveTo (GetCharacterData (1), new Vector3 (800.0f, GetCharacterData (1).spineTransform.localPosition.y - 100.0f, 0.0f), 3.0f, ScenarioEaseType.linear, true);
        SetMoveTo (GetCharacterData (2), new Vector3 (800.0f, GetCharacterData (2).spineTransform.localPosition.y - 100.0f, 0.0f), 3.0f, ScenarioEaseType.linear, true);
       
        yield return new WaitForSeconds (1.0f);
        SetMoveTo (GetCharacterData (3), new Vector3 (800.0f, GetCharacterData (3).spineTransform.localPosition.y - 100.0f, 0.0f), 3.0f, ScenarioEaseType.linear, true);

        // This step never calls CheckScenarioRator or turns view control back on. Event27_16_Done
        // is handed to the shine effect as a callback, and Event27_16_DoneRator does both.
        PopupInstance<ShineEffect>.Show ().SetShineEffect (0, 3.0f, Event27_16_Done, null, Color.black);
      }
      break;

    case 19:
      {
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (false);
        GetCharacterData (3).SetAnimation ("skill", 1, "idle", true, -1);
        yield return new WaitForSeconds (1.0f);
        // The coroutine is started by name, so the method must keep the exact name
        // Event27_19_Rator on this class. A rename breaks this call without any compile error.
        StartCoroutine ("Event27_19_Rator");

        yield return new WaitForSeconds (0.5f);
        // Half a second after the particles start, characters 1 and 2 drop into the "dead" pose.
        // The particle loop keeps running after this step.
        GetCharacterData (1).SetAnimation ("dead", 1, string.Empty, false, -1);
        GetCharacterData (2).SetAnimation ("dead", 1, string.Empty, false, -1);
        
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (true);
      }
      break;
      
    case 23:
      {
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (false);
        SetViewMoveTo (new Vector3 (150.0f, 0.0f, 0.0f), 1.0f, ScenarioEaseType.easeInOut);
        // Characters 4 and 5 are placed at x -500 and then walk in over 2 seconds, the same length
        // as the wait before the step advances.
        SetTargetPosition (GetCharacterData (4), new Vector3 (-500.0f, -300.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
        SetTargetPosition (GetCharacterData (5), new Vector3 (-500.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
        SetMoveTo (GetCharacterData (4), new Vector3 (-300.0f, GetCharacterData (1).spineTransform.localPosition.y, 0.0f), 2.0f, ScenarioEaseType.linear, true);
        SetMoveTo (GetCharacterData (5), new Vector3 (-200.0f, GetCharacterData (2).spineTransform.localPosition.y, 0.0f), 2.0f, ScenarioEaseType.linear, true);

        yield return new WaitForSeconds (2.0f);
        
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (true);
      }
      break;

    case 26:
      switch (strEventInfo) {
      case "talk":
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
        break;
      case "finish":
        yield return new WaitForSeconds (1.0f);
        SetScenarioFinish ();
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

  /// <summary>
  /// Freezes scaled time. The coroutine it starts must therefore time the pause with unscaled time.
  /// </summary>
  private void Event27_16_Done()
  {
    Time.timeScale = 0.0f;
    StartCoroutine("Event27_16_DoneRator");
  }

  private IEnumerator Event27_16_DoneRator()
  {
 	  // The timer counts real time, so at 60 frames per second it passes 1.5 after about 90
 	  // frames.
 	  float timer  = 0.0f;
 	  while(true)
 	  {
 	     timer += Time.unscaledDeltaTime;
 	     if ( timer > 1.5f )
 	     {
 	        break;
 	     }
 	     yield return null;
 	  }
 	 
 	  // Time has to be restored before the WaitForSeconds below, because that wait counts scaled
 	  // time and would never finish at timeScale 0.
 	  Time.timeScale = 1.0f;

 	  GetUsedObject (0).ThisSprite.alpha = 0.0f;
 	  ScenarioEffectObj targetBg = GetAbleSprite ("ColorBg3Atlas", "black", true);
 	  targetBg.cachedTransform.localPosition += new Vector3(500.0f, 0.0f, 0.0f);
 	  targetBg.cachedTransform.localScale *= 2.0f;

     // Character 3 takes 1.5 seconds and arrives before characters 1 and 2, which take 2 seconds.
     // After the 2 second wait it is re-targeted to its own current position, which only turns it
     // to face left.
     SetTargetPosition (GetCharacterData (1), new Vector3 (-900.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
	 SetTargetPosition (GetCharacterData (2), new Vector3 (-900.0f, -200.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
	 SetTargetPosition (GetCharacterData (3), new Vector3 (-500.0f, -250.0f, 0.0f), ScenarioMoveType.moveTo, ScenarioFace.right);
     SetMoveTo (GetCharacterData (1), new Vector3(400.0f, GetCharacterData(1).spineTransform.localPosition.y , 0.0f), 2.0f, ScenarioEaseType.linear, true);
	 SetMoveTo (GetCharacterData (2), new Vector3(300.0f, GetCharacterData(2).spineTransform.localPosition.y , 0.0f), 2.0f, ScenarioEaseType.linear, true);
	 SetMoveTo (GetCharacterData (3), new Vector3(700.0f, GetCharacterData(2).spineTransform.localPosition.y , 0.0f), 1.5f, ScenarioEaseType.linear, true);
     yield return new WaitForSeconds (2.0f);
     SetTargetPosition (GetCharacterData (3), GetCharacterData (3).commonCached.cachedTransform.localPosition, ScenarioMoveType.moveTo, ScenarioFace.left);
	 MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl (true);
	 MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator ();
	 
  }

  /// <summary>
  /// Attaches an electric particle to the skeletons of characters 1 and 2. Each sits 100 right and
  /// 50 up, one sorting order above the skeleton's renderer so it draws in front, and
  /// ignoreTimeScale is set on both.
  /// </summary>
  private IEnumerator Event27_19_Rator()
  {
	 string strParticle = "Prefabs/Particle/Electric_Scenario_27_1";
	 GameObject particleObj = Resources.Load(strParticle) as GameObject;
	 particleObj = NGUITools.AddChild(GetCharacterData(1).spineSkeleton.cachedGameObject, particleObj);
	 ParticleControl bossParticleControl1 = particleObj.GetComponent<ParticleControl>();
	 bossParticleControl1.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	 bossParticleControl1.cachedTransform.localPosition = new Vector3(100.0f, 50.0f, 0.0f);
	 bossParticleControl1.SetSortingOrder(GetCharacterData(1).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
	 bossParticleControl1.ignoreTimeScale = true;

	 GameObject particleObj2 = Resources.Load(strParticle) as GameObject;
	 particleObj2 = NGUITools.AddChild(GetCharacterData(2).spineSkeleton.cachedGameObject, particleObj2);
	 ParticleControl bossParticleControl2 = particleObj2.GetComponent<ParticleControl>();
	 bossParticleControl2.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	 bossParticleControl2.cachedTransform.localPosition = new Vector3(100.0f, 50.0f, 0.0f);
	 bossParticleControl2.SetSortingOrder(GetCharacterData(2).spineSkeleton.cachedRenderer.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
	 bossParticleControl2.ignoreTimeScale = true;
	
	 // The loop has no exit condition. Every 0.2 seconds it switches one particle object off and
	 // on, alternating between the two, so each one is cycled every 0.4 seconds.
	 while (true) {
	 	 yield return new WaitForSeconds(0.2f);
 		 bossParticleControl1.cachedGameObject.SetActive(false);
		 bossParticleControl1.cachedGameObject.SetActive(true);
		 yield return new WaitForSeconds(0.2f);
 		 bossParticleControl2.cachedGameObject.SetActive(false);
		 bossParticleControl2.cachedGameObject.SetActive(true);
	}
  }
}
