/*
 * Plain data for camera scripts: move, zoom, shake and time-scale steps, each with a delay and a
 * duration. Move and zoom steps are serializable, so Unity can store them with objects, while
 * shake and time-scale steps are not.
 */
using UnityEngine;

public enum CameraMoveType { moveTo, moveBy }
public enum CameraZoomType { zoomTo, zoomBy }
public enum CameraEaseType { easeIn, easeOut, easeInOut }

// One step of a camera script: wait delay, then run for duration with the given easing.
// A recorded step keeps its position relative to the character (relativePos) instead.
[System.Serializable]
public class CameraMoveData
{
	public Vector3 movePos;
	public Vector3 relativePos;
	public float delay;
	public float duration;
	public CameraMoveType moveType;
	public CameraEaseType easeType;

	public CameraMoveData(Vector3 pos, float delay, float duration, CameraMoveType moveType, CameraEaseType easeType)
	{
		movePos = pos;
		this.delay = delay;
		this.duration = duration;
		this.moveType = moveType;
		this.easeType = easeType;
	}

	/// <summary>
	/// This form leaves movePos at zero, and only relativePos carries the position.
	/// </summary>
	public CameraMoveData(float delay, float duration, CameraMoveType moveType, CameraEaseType easeType, Vector3 relativePos)
		: this(Vector3.zero, delay, duration, moveType, easeType)
	{
		this.relativePos = relativePos;
	}
}

[System.Serializable]
public class CameraZoomData
{
	public float zoomValue;
	public float delay;
	public float duration;
	public CameraZoomType zoomType;
	public CameraEaseType easeType;

	public CameraZoomData(float zoomValue, float delay, float duration, CameraZoomType zoomType, CameraEaseType easeType)
	{
		this.zoomValue = zoomValue;
		this.delay = delay;
		this.duration = duration;
		this.zoomType = zoomType;
		this.easeType = easeType;
	}
}

/// <summary>
/// A shake step has no easing; it holds only a strength, a delay and a duration.
/// </summary>
public class ViewShakeData
{
	public float shakeValue;
	public float delay;
	public float duration;

	public ViewShakeData(float shakeValue, float delay, float duration)
	{
		this.shakeValue = shakeValue;
		this.delay = delay;
		this.duration = duration;
	}
}

/// <summary>
/// Has no constructor, so each field is set one by one and an unset field keeps its default value.
/// </summary>
public class TimeScaleData
{
	public float timeScaleValue;
	public float delay;
	public float duration;
	public CameraEaseType easeType;
}
