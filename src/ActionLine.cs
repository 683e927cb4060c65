using UnityEngine;

// Speed lines of the result screens, drawn toward a target.
public class ActionLine : MonoBehaviour
{
	Transform lineTarget;

	public void SetLineDrawTarget(Transform target)
	{
		lineTarget = target;
	}
}
