using UnityEngine;

// Shakes its object's local position around where it stood, for a duration.
public class ShakeScript : MonoBehaviour
{
	Vector3 originPos;
	float shakeTime;
	float shakeAmount;
	float decrease = 1f;
	bool isAutoRemove;

	// A running shake is replaced only when isForce is set. decreaseFactor scales how fast the time
	// runs out (0 shakes until stopped); isAutoRemove drops this component when done.
	public void setShake(float duration, float amount, bool isForce = false, bool isRemove = false, float decreaseFactor = 1f)
	{
		if (shakeTime > 0f && !isForce)
			return;
		if (shakeTime <= 0f)
			originPos = transform.localPosition;
		shakeTime = duration;
		shakeAmount = amount;
		decrease = decreaseFactor;
		isAutoRemove = isRemove;
	}

	void Update()
	{
		if (shakeTime <= 0f)
			return;
		shakeTime -= Time.deltaTime * decrease;
		if (shakeTime > 0f)
		{
			transform.localPosition = originPos + Random.insideUnitSphere * shakeAmount;
			return;
		}
		transform.localPosition = originPos;
		if (isAutoRemove)
			Destroy(this);
	}
}
