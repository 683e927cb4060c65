/*
 * Builds the camera choreography for a giant's entrance and for its finish event by filling the
 * base class's move, zoom, shake and time-scale lists and then calling StartCameraAction. The
 * entrance picks a fixed sequence by the giant's 900-based character number and mirrors horizontal
 * offsets with faceValue. When the base reports that every action has finished, the override
 * switches the camera to giant zoom and hands it to automatic targeting of the front creature.
 */
using UnityEngine;

public class GiantCameraAction : BasicCameraAction {
	public override void SetBasicStartMotionCamera(CreatureBasic targetGiant, bool isFinishCall = true){
		base.SetBasicStartMotionCamera(targetGiant,isFinishCall);
		// The sequence keeps running while the game is paused.
		IsIgnoreGamePauseStatus = true;
		
		Vector3 creaturePoint = targetGiant.creatureTransform.localPosition;
		cameraTransform = followCamera.cachedTransform;
		
		// The check uses targetCreature, which the base call sets up, while the switch reads the
		// targetGiant argument. For a non-giant no sequence is added here before StartCameraAction
		// runs.
		if(targetCreature.isGiantCreature){
			switch(targetGiant.ability.mInfo.CharNo){
		case 901://별하, 베레타
			// The first move is an absolute moveTo relative to the creature's position. Later
			// entries are moveBy offsets from wherever the previous move ended, so changing the
			// first point shifts the whole path.
			CameraMoveList.Add(
				new CameraMoveData(creaturePoint + new Vector3(-300 * faceValue,300,0), 0, 0.2f ,CameraMoveType.moveTo, 
				                   CameraEaseType.easeOut));
				
			CameraMoveList.Add(
				new CameraMoveData(new Vector3(150 * faceValue,150,0), 1f, 0.4f ,CameraMoveType.moveBy, 
				                   CameraEaseType.easeInOut)
			);
				
			CameraZoomList.Add(new CameraZoomData(2f, 0, 1f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(1.2f, 0.3f, 0.6f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20, 1.4f, 1.5f));
		break;
		
		case 902://미츠루기(라키시)
			CameraMoveList.Add(
				new CameraMoveData(creaturePoint + new Vector3(-650 * faceValue,-120,0), 0, 0.4f ,
				                   CameraMoveType.moveTo,CameraEaseType.easeOut));
				
			CameraMoveList.Add(
				new CameraMoveData(new Vector3(370 * faceValue, 650, 0), 0.3f, 0.4f ,
				                   CameraMoveType.moveBy, CameraEaseType.easeInOut)
			);
				
			CameraMoveList.Add(
				new CameraMoveData(new Vector3(-100 * faceValue, -150, 0), 0.4f, 0.3f,
				                   CameraMoveType.moveBy, CameraEaseType.easeInOut)
			);
				
			CameraZoomList.Add(new CameraZoomData(0.8f, 0f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(0.9f, 0.3f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20, 1.4f, 1.5f));
		break;
		
		case 903:
			CameraMoveList.Add(
				new CameraMoveData(creaturePoint + new Vector3(-300 * faceValue,550,0), 0, 0.2f ,CameraMoveType.moveTo, 
				                   CameraEaseType.easeOut));
				
			CameraMoveList.Add(
				new CameraMoveData(new Vector3(150 * faceValue,-200,0), 1f, 0.4f ,CameraMoveType.moveBy, 
				                   CameraEaseType.easeInOut)
			);
				
			CameraZoomList.Add(new CameraZoomData(2f, 0, 1f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(1.2f, 0.3f, 0.6f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20, 1.4f, 1.5f));
		
		break;
		
		// Uses the same numbers as the default branch, so unlisted giants behave like this one.
		case 904://410 아리아
			CameraMoveList.Add(
				new CameraMoveData(creaturePoint + new Vector3(-200 * faceValue,550,0), 0, 0.2f ,CameraMoveType.moveTo, 
				                   CameraEaseType.easeOut));
				
			CameraMoveList.Add(
				new CameraMoveData(new Vector3(-200 * faceValue,-200,0), 1f, 0.7f ,CameraMoveType.moveBy, 
				                   CameraEaseType.easeInOut)
			);
				
			CameraZoomList.Add(new CameraZoomData(2.5f, 0, 1f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(1.5f, 0.3f, 0.6f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20, 1.4f, 1.5f));
		break;
		
		default:
			CameraMoveList.Add(
				new CameraMoveData(creaturePoint + new Vector3(-200 * faceValue,550,0), 0, 0.2f ,CameraMoveType.moveTo, 
				                   CameraEaseType.easeOut));
				
			CameraMoveList.Add(
				new CameraMoveData(new Vector3(-200 * faceValue,-200,0), 1f, 0.7f ,CameraMoveType.moveBy, 
				                   CameraEaseType.easeInOut)
			);
				
			CameraZoomList.Add(new CameraZoomData(2.5f, 0, 1f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(1.5f, 0.3f, 0.6f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20, 1.4f, 1.5f));
		break;
			}
		}
		StartCameraAction();
	}
	
	
	/// <summary>
	/// Runs the extra steps only on the check that reports completion. With isFinishFuncCall false,
	/// as set by SetFinishEventMotion, giant mode is not started. The camera is then given to the
	/// front creature, or to no target if there is none.
	/// </summary>
	protected override bool CheckAllActionFinish(){
		bool pr_result = base.CheckAllActionFinish();
		if(pr_result){
			followCamera.setCameraChangeSize(followCamera.sizeZoomGiant);
			if (isFinishFuncCall) {
				sceneControl.SetStartGiantMode (targetCreature);
			}
			
			Transform tempTarget = null;
			CreatureBasic pr_creature = SingleInstance<BattleDataManager>.Instance.getSceneControl().checkFrontCreature();
			if(pr_creature != null){
				tempTarget = pr_creature.cachedTransform;
				followCamera.SetAutoSideVisible (pr_creature.creaturePosSideRate);
			}
			SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(false, tempTarget);
		}
		
		return pr_result;
	}
	
	/// <summary>
	/// Stops the running sequence and clears all four lists, so none of the entrance actions
	/// survive. It also disables the giant-mode call when the motion completes. The camera is
	/// snapped to moveToPos, then zooms to 1.2 and moves to moveFinishPos over 70% of moveDuration,
	/// for example 0.7 s when moveDuration is 1.
	/// </summary>
	public void SetFinishEventMotion(Vector3 moveToPos, Vector3 moveFinishPos, float moveDuration){
		StopAllCoroutines();
		
		CameraZoomList.Clear();
		CameraMoveList.Clear();
		ViewShakeList.Clear();
		TimeScaleList.Clear();
		
		isFinishFuncCall = false;

		followCamera.cachedTransform.localPosition = moveToPos;
		
		CameraZoomList.Add(new CameraZoomData(1.2f, 0f, moveDuration * 0.7f, 
		                                       CameraZoomType.zoomTo, CameraEaseType.easeInOut)
			                   );
			
		CameraMoveList.Add(
			new CameraMoveData(moveFinishPos, 0, moveDuration * 0.7f ,
			                   CameraMoveType.moveTo, CameraEaseType.easeOut)
			);
		
		
		StartCameraAction();
	}
	
	
}
