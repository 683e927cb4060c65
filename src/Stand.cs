using UnityEngine;

// A creature's footing: its rigidbody and whether a flying creature has been knocked to the ground.
public class Stand : MonoBehaviour
{
	public bool isRutineAble;
	public bool isiTweenFlying;
	CreatureBasic target;
	bool isFlyDown;

	public void setInitTarget(CreatureBasic creature) { target = creature; }
	public Rigidbody2D GetRigidbody() { return target.creatureBody; }
	public bool getIsFlyDown() { return isFlyDown; }
	public void setFlyDown() { isFlyDown = true; }
	public void setRecoverFlyDown() { isFlyDown = false; }
	public void setFlyMoveInit(bool isInit) { isRutineAble = isInit; }
}
