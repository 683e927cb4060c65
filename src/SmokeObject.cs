/*
 * Places a smoke effect at a given local position and scale, mirroring it horizontally when flip
 * is set.
 */
using UnityEngine;

public class SmokeObject : Common_Cached
{
	// 어디에 나타날 이펙트인지를 타입으로 구분짓는다.
	public enum SmokeType
	{
		DustBack
	};

	private SmokeType smokeType;

	public void setTargetSmoke(Vector3 smokePos, Vector3 smokeScale, bool flip, SmokeObject.SmokeType type)
	{
		// Negating x mirrors the effect, so a scale of (2,1,1) becomes (-2,1,1).
		if(flip) smokeScale.x = smokeScale.x * -1;

		cachedTransform.localPosition = smokePos;
		cachedTransform.localScale = smokeScale;
	}
}
