/*
 * Plays the camera sequence for a creature starting a skill motion. SetBasicStartMotionCamera
 * builds lists of zoom steps and move steps and runs them through the base class. The steps come
 * either from the SkillRecorder singleton or from a hard-coded table keyed by the creature's
 * CharNo. Before queuing, it zeroes the follow camera's camMoverTr offset and keeps any non-zero
 * value in camMoverOriginPos, which FinishAllCamera later eases back in with MoveToPos. When every
 * action is done, CheckAllActionFinish hands the camera back to automatic targeting of the front
 * creature, and ZoomToCreature is a separate, shorter zoom-in on one creature.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Adds skill-start framing on top of BasicCameraAction, filling the inherited CameraMoveList and
/// CameraZoomList and starting them with the inherited StartCameraAction.
/// </summary>
public class SkillCameraAction : BasicCameraAction {
	/// <summary>
	/// SkillRecorder singleton cached in Awake.
	/// </summary>
	SkillRecorder skrcder;

	
	/// <summary>
	/// camMoverTr offset saved before a sequence zeroes it. It is only overwritten by a non-zero
	/// value and never reset here, so it keeps the last non-zero offset across sequences.
	/// </summary>
	Vector3 camMoverOriginPos = Vector3.zero;

	/// <summary>
	/// Public fields are serialized by Unity, so values set on the component in a scene or prefab
	/// replace these initializers.
	/// </summary>
	public Vector3 vPosTest;
	public Vector3 vPosTest1 = new Vector3(200, 200, 0);
	public Vector3 vPosTest2;
	public float f1 = 1, f2 = 0.5f,f3=0.5f,f4=1.3f
				,f5=0.5f, f6 = 0.5f,f7=0.5f,f8=0.5f,f9=0.5f,f10=0.5f,f11=0.5f;

	/// <summary>
	/// ZoomToCreature reads these: fTestValue is its zoom target and fTestValue2 is the third
	/// argument of its move step.
	/// </summary>
	public float fTestValue=1.5f, fTestValue2=3;

	
	/// <summary>
	/// Runs when the component is loaded, so skrcder is set before any camera call made after that.
	/// </summary>
	public void Awake()
	{
		skrcder = MonoSingleInstance<SkillRecorder>.Instance;
	}


	/// <summary>
	/// Appends to the inherited lists after the base setup and does not clear them itself, so
	/// anything the base or the recorder leaves in them is played too.
	/// </summary>
	public override void SetBasicStartMotionCamera(CreatureBasic targetCreature,bool isFinishCall=true) {
		base.SetBasicStartMotionCamera (targetCreature,isFinishCall);
		// Giant creatures stop after the base setup: no offset handling, no skeleton registration,
		// no steps queued and no StartCameraAction call from this method.
		if (targetCreature != null && targetCreature.isGiantCreature)
		{
			return;
		}
		// Local position, so every target below is the creature's local position plus an offset in
		// the same parent space.
		Vector3 creaturePos = targetCreature.creatureTransform.localPosition;

		// The inherited move and zoom steps act on cameraTransform, so it must point at the follow
		// camera before StartCameraAction runs.
		cameraTransform = followCamera.cachedTransform;

		//값이 뜨 있을때만 일단 옵셋 값 임시 제거(테스트용)
		if (followCamera.camMoverTr.localPosition != Vector3.zero)
		{
			// Saving only non-zero values keeps an earlier saved offset when this runs again while
			// camMoverTr is still at zero. For example, an offset of (0,50,0) is saved once, and a
			// second call with the offset already at zero leaves (0,50,0) stored.
			camMoverOriginPos = followCamera.camMoverTr.localPosition;
		}
		// The offset is cleared on every non-giant call so that it does not add to the targets
		// computed from creaturePos. FinishAllCamera puts it back.
		followCamera.camMoverTr.localPosition = Vector3.zero;

		// Adds the creature's skeleton animation to the inherited TimeScaleRateSkeletons list.
		// Nothing here checks whether it is already there.
		TimeScaleRateSkeletons.Add(targetCreature.skeletonAnimation);


		// Gives the recorder the CharNo, both step lists, faceValue and the creature position.
		// When it returns true, the hard-coded table below is skipped, and the lists play as that
		// call leaves them.
		if (MonoSingleInstance<SkillRecorder>.Instance.UseCamAction_InGame(targetCreature.ability.mInfo.CharNo, CameraMoveList, CameraZoomList, faceValue, creaturePos))
		{
			//튜토리얼 레이드 이벤트 월드등에서 사용하는 특정 캐릭터는 별도의 액션 사용
			
		}
		else
		{
			// The CharNo chooses the step table below. Any number without its own case uses the
			// default framing.
			int tCreatureNo = targetCreature.ability.mInfo.CharNo;

			// Each case appends zoom steps and move steps. The two lists are built independently
			// and can differ in length, as in the case with four zooms and two moves. X offsets
			// are multiplied by faceValue so the camera follows the creature's facing. For
			// example, with creaturePos (1000,0,0) and faceValue -1, an offset of
			// (200*faceValue,200,0) targets (800,200,0).
			switch (tCreatureNo)
			{
				case 4: //Shadow Sucker
					{
                        //첫번째 액션
                        float cTime;
                        float cEaseTIme;

                        // cTime and cEaseTIme are reused and reassigned between steps, so each Add
                        // uses the values set just above it.
                        cTime = 0.3f;
                        cEaseTIme = 0.7f;
                        CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 150f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						//두번째
						cTime = 0.3f; cEaseTIme = 0.2f;
                        CameraZoomList.Add(new CameraZoomData(0.9f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 350f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						//세번째
						cTime = 0.7f; cEaseTIme = 0.2f;
                        CameraZoomList.Add(new CameraZoomData(1.3f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 300f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						break;
					}

				case 5: //Gobble Jaw
					{
						//줌한다.
						float cTime = 0.8f;
						// Both steps in this case share the same second argument (0.8) and differ
						// only in the third argument and the ease type.
						float cEaseTIme = 1;
                        CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeInOut));

						//2~300 포지션 이동
                        CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeInOut));

                        //다시 조그만큼 더 줌~
                        cTime=0.8f; cEaseTIme = 0.2f;
						
                        CameraZoomList.Add(new CameraZoomData(1.3f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(600f * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

                        break;
					}

				case 6: //The SKitter
					{
						// This case queues one move step and two zoom steps. The second zoom uses
						// literal values (1 and 0.5) rather than the locals.
						float cTime = 0.5f; float cEaseTIme = 0.5f;

						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450f * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						CameraZoomList.Add(new CameraZoomData(1.2f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 11: //The Librarian
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						// The offsets here have no x term and ignore faceValue, so the camera
						// rises straight above the creature whichever way it faces.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0f, 150f, 0f), 0f, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.1f, 0f, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeInOut));

						// cTime*0.5f gives 0.25 for both this move step and its matching zoom
						// step.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0f, 350f, 0f), cTime * 0.5f, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeInOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, cTime * 0.5f, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeInOut));

						// 0.3f + cTime*1.5f gives 0.3 + 0.75 = 1.05, and cEaseTIme*0.5f gives
						// 0.25.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0f, 400f, 0f), 0.3f + (cTime * 1.5f), cEaseTIme * 0.5f, CameraMoveType.moveTo, CameraEaseType.easeInOut));
						CameraZoomList.Add(new CameraZoomData(1.7f, 0.3f + (cTime * 1.5f), cEaseTIme * 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 12: //CEBI
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;

						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                        
                        // cTime*2 gives 1.0 for the second move step, while the second zoom step
                        // uses the literals 1 and 0.5.
                        CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(600 * faceValue, 200f, 0), cTime * 2, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}


				case 14: //BLU
					{
						// This case and the next one differ only in the x offset multiplier: 400f
						// here and 400 there, which give the same value.
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(400f * faceValue, 200f, 0f), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 18: //Shadow Taptin
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(400 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 19: //BlackBeard
					{
						// Two move steps against four zoom steps. The third zoom step drops back
						// to 1 between the 1.5 and 1.3 zooms.
						float cTime = 0.5f; float cEaseTIme = 0.5f;

						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(250 * faceValue, 400f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200f, 0), cTime * 2, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						                   
						CameraZoomList.Add(new CameraZoomData(1.3f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.5f, 0.8f, 0.2f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						CameraZoomList.Add(new CameraZoomData(1f, 1, 0.2f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 0.8f, 0.2f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 20: //The Toad
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 390f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						// The third move step passes 0 as its second argument, while the first two
						// use cTime (0.5).
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(550 * faceValue, 250f, 0), 0, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.5f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 21: //Twisted Stump
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;

						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						// cTime*2 gives 1.0. The third move step returns to the first step's
						// offset, with cEaseTIme*0.5f = 0.25.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 400f, 0), cTime * 2, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime * 2, cEaseTIme * 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));

						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.9f, 1, cTime * 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 22: //Red Reaper
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						// cTime*2 = 1.0 and cEaseTIme*0.5f = 0.25. The first zoom step passes 0 as
						// its second argument.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime * 2, cEaseTIme * 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 0, cEaseTIme * 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));

						// cEaseTIme*4 gives 2.0 as the third argument of the final zoom step.
						CameraZoomList.Add(new CameraZoomData(1.9f, 1, cEaseTIme * 4, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 1003:
					{
						// Three pairs of steps, with cTime and cEaseTIme reassigned before each
						// pair. The middle move step has no x term and ignores faceValue.
						float cTime = 0.5f; float cEaseTIme = 0.2f;
						CameraZoomList.Add(new CameraZoomData(1.3f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						cTime = 0.3f; cEaseTIme = 0.2f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0f, 400f, 0f), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(0.8f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));

						cTime = 0.6f; cEaseTIme = 0.2f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						break;
					}

				case 3006:
					{
						// The first pair uses 0.5 and 1. The second pair is reassigned to 1.4 and
						// 0.2.
						float cTime = 0.5f; float cEaseTIme = 1f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));

						cTime = 1.4f; cEaseTIme = 0.2f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(300 * faceValue, 300f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						break;
					}

				case 4302:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						// No x term, so faceValue does not affect this target.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0f, 200f, 0f), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

                //사막맵 보스
				case 6301:
					{
						//캐릭터 포커스
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						// One move step and two zoom steps, from 1.5 to 2.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.5f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						//지휘관 모습 보여주기
						CameraZoomList.Add(new CameraZoomData(2f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));						
						break;
					}

				case 6302:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						// One move step and one zoom step. The zoom eases in and out while the
						// move eases out.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(350 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(2f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				// These four labels share one body through fall-through, so changing it changes
				// all four.
				case 6303:
				case 6304:
				//이벤트 월드(밀림)
				case 6201:
				case 6202:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						// Same second argument as the step before (0.5) but twice the third
						// argument (1.0), heading further along the facing direction.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(600 * faceValue, 200f, 0), cTime, cEaseTIme * 2, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 6306:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						// A single move and zoom pair that targets a higher offset (400) than most
						// cases.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 400f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(2f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 7101:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 400f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						// This is the only step in the table with CameraEaseType.easeIn. cTime*2
						// gives 1.0.
						CameraZoomList.Add(new CameraZoomData(1.3f, cTime * 2, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeIn));
						CameraZoomList.Add(new CameraZoomData(1.2f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 7102:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						// No x term, so faceValue does not affect the target. cTime*2 gives 1.0
						// for the first zoom step.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0f, 400f, 0f), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.4f, cTime * 2, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 7202:
					{
						// The first pair uses 0 for cTime. The second pair is reassigned to 0.5
						// and 0.3.
						float cTime = 0f; float cEaseTIme = 0.8f;
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						cTime = 0.5f; cEaseTIme = 0.3f;
						CameraZoomList.Add(new CameraZoomData(1.3f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(600 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						break;
					}

				case 7304:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
                        // Same zoom steps as the 7102 case, but the move target is offset by 100
                        // along the facing direction.
                        CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100f * faceValue, 400f, 0f), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
                        CameraZoomList.Add(new CameraZoomData(1.4f, cTime * 2, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                        CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 7305:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
                        // No x term. The zoom goes from 1.5 to 2.
                        CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0f, 200f, 0f), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
                        CameraZoomList.Add(new CameraZoomData(1.5f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                        CameraZoomList.Add(new CameraZoomData(2f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				case 7301:
					{
						// 등장시 중앙 배치
						float cTime = 0f; float cEaseTIme = 0.3f;

						// The first pair uses 0 and 0.3, framing the creature 50 units ahead. The
						// next pair moves to 500 ahead at zoom 1.24.
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));


						// 기믹파츠 보여주고 
						cTime = 0.2f; cEaseTIme = 0.5f;
						CameraZoomList.Add(new CameraZoomData(1.24f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(500 * faceValue, 200f, 0), cTime,cEaseTIme,  CameraMoveType.moveTo, CameraEaseType.easeOut));

						break;
					}

				// Same body as the 7301 and 7303 cases. Changing one does not change the others.
				case 7302:
					{
						// 등장시 중앙 배치
						float cTime = 0f; float cEaseTIme = 0.3f;
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						// 기믹파츠 보여주고 
						cTime = 0.2f; cEaseTIme = 0.5f;
						CameraZoomList.Add(new CameraZoomData(1.24f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(500 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						break;
					}

				// Same body as the 7301 and 7302 cases, written out separately.
				case 7303:
					{
						// 등장시 중앙 배치
						float cTime = 0f; float cEaseTIme = 0.3f;
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						// 기믹파츠 보여주고 
						cTime = 0.2f; cEaseTIme = 0.5f;
						CameraZoomList.Add(new CameraZoomData(1.24f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(500 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));

						break;
					}



				//GIANT TENTACLE
				case 300000:
					{
						// The giant-numbered cases run only when the creature's isGiantCreature
						// flag is false, because of the early return above. This one uses literal
						// values with no locals.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 150f, 0f), 0.5f, 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 300f, 0f), 0f, 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(0.8f, 0.5f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 0.2f, 1.7f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				//GIANT SUCKER
				case 300002:
					{
						// The largest x offset in the table, 800 along the facing direction.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(800 * faceValue, 200f, 0), 0.7f, 0.4f, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, 0.5f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 0.5f, 0.2f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				//GIANT BLU
				case 300001:
					{
						// Same steps as the default case except for an x offset of 100 instead of
						// 200.
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				//GIANT GLOOM
				case 300003:
					{
						// Three move steps and two zoom steps, all written as literals.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 150f, 0f), 0.1f, 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 300f, 0f), 0.1f, 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(370 * faceValue, 270f, 0f), 0.5f, 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(0.6f, 0.2f, 1, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.4f, 0.5f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}




				//GIANT RED REAPER
				case 300004:
					{
						float cTime = 0.5f; float cEaseTIme = 0.5f;
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						// The first zoom step passes 0 as its second argument, then zooms from 0.8
						// to 1.5.
						CameraZoomList.Add(new CameraZoomData(0.8f, 0f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.5f, 0.8f, 0.7f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}

				default:
					{
						//기본 모션 이후 캐릭터 줌
						float cTime = 0.5f; float cEaseTIme = 0.5f;

						// Default framing: 200 ahead along faceValue and 200 up, zoom to 1, then
						// zoom to 1.3.
						CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200f, 0), cTime, cEaseTIme, CameraMoveType.moveTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1f, cTime, cEaseTIme, CameraZoomType.zoomTo, CameraEaseType.easeOut));
						CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
						break;
					}
			}
		}

		// Starts whatever the recorder or the table put in the inherited lists.
		StartCameraAction();
	}

	/// <summary>
	/// Returns the base result unchanged. The camera hand-off below runs only when the base reports
	/// every action finished.
	/// </summary>
	protected override bool CheckAllActionFinish() {
		bool bResult = base.CheckAllActionFinish();
		if(bResult) {
			// Resets the follow camera to ZoomStatus.Default before automatic targeting takes
			// over.
			followCamera.setZoom(FollowCamera.ZoomStatus.Default, true, true);
			Transform tFrontEnemy = null;
			CreatureBasic tFrontBasic = null;
			// Asks the scene control for the front creature. When there is none, tFrontEnemy stays
			// null and side visibility is left unchanged.
			tFrontBasic = BattleDataManager.Instance.getSceneControl().checkFrontCreature();
			if(tFrontBasic != null) {
				tFrontEnemy = tFrontBasic.cachedTransform;
				followCamera.SetAutoSideVisible(tFrontBasic. creaturePosSideRate);
			}

			// Re-enables automatic target following, passing the front creature's transform or
			// null.
			BattleDataManager.Instance.getSceneControl().setAutoTargetCamera(true, tFrontEnemy);
		}
		return bResult;
	}





	/// <summary>
	/// Separate from the skill-start sequence. It clears both lists before adding its own two
	/// steps, and it does not touch camMoverTr or TimeScaleRateSkeletons.
	/// </summary>
	public void ZoomToCreature(CreatureBasic targetCreature)
	{
		base.SetBasicStartMotionCamera(targetCreature, false);  //24.07.02 카메라 좌표 강제 초기화
		// Sets the inherited IsIgnoreGamePauseStatus flag to true. Nothing in this class sets it
		// back.
		IsIgnoreGamePauseStatus = true;

		Vector3 creaturePos = targetCreature.creatureTransform.localPosition;
		cameraTransform = followCamera.cachedTransform;

		//카메라 이동
		Vector3 pos = cameraTransform.localPosition;
		// Only x is snapped to the creature, so y and z keep the camera's current values. For
		// example, a camera at (300,120,-10) over a creature at x 900 moves to (900,120,-10).
		pos.x = creaturePos.x;  //24.07.02 카메라 좌표 원위치 X값부터 잡아준다.
		cameraTransform.localPosition = pos;
		float timeTemp = 0.3f;
		float timeTempEase = 0.7f;

		// Clearing drops any steps left from the base setup or an earlier sequence, so only the
		// two steps below play.
		CameraMoveList.Clear();
		CameraZoomList.Clear();
		CameraZoomList.Add(new CameraZoomData(fTestValue, timeTemp, timeTempEase, CameraZoomType.zoomTo, CameraEaseType.easeOut));
		// A moveBy step with a zero vector, using fTestValue2 (3 by default) as its third
		// argument.
		CameraMoveList.Add(new CameraMoveData(Vector3.zero, 0.7f, fTestValue2, CameraMoveType.moveBy, CameraEaseType.easeOut));
		
		StartCameraAction();
	}

	/// <summary>
	/// Runs the base finish first, then restores the camMoverTr offset saved by
	/// SetBasicStartMotionCamera.
	/// </summary>
	protected override void FinishAllCamera() {
		base.FinishAllCamera();
		if (camMoverOriginPos!=Vector3.zero)
		{
			// Eases camMoverTr from zero back to the saved offset over 1 second. camMoverOriginPos
			// is not cleared, so later finishes restore it again.
			StartCoroutine(MoveToPos(followCamera.camMoverTr, camMoverOriginPos,1));
		}
	}

	/// <summary>
	/// Coroutine that advances by one frame per yield. v is the duration in seconds, and the
	/// parameter camMoverOriginPos hides the field of the same name.
	/// </summary>
	IEnumerator MoveToPos(Transform camMoverTr, Vector3 camMoverOriginPos, float v)
	{
		float acc = 0f;
		while (true)
		{
			// Progress is accumulated frame time divided by v. With v = 1 at 60 frames per second,
			// acc grows by about 0.0167 per frame and reaches 1 after about 60 frames. With v = 0
			// the float division gives infinity, so the first pass snaps straight to the target.
			acc += Time.deltaTime / v;
			// Interpolates from zero rather than from the current position, so it assumes
			// camMoverTr starts at zero. Vector3.Lerp clamps acc to [0,1].
			camMoverTr.localPosition = Vector3.Lerp(Vector3.zero, camMoverOriginPos, acc);
			if (acc>=1)
			{
				// Sets the exact target so float drift in acc leaves no residual offset.
				camMoverTr.localPosition = camMoverOriginPos;
				yield break;
			}
			yield return null;
		}
	}
}
