/*
 * Plays a touch particle effect where a finger lifts. Each frame it finds the first touch that
 * ended and turns its screen position into a world point through the main camera, or through any
 * camera found when there is no main one. It then restarts one of two child particle objects at
 * that point at unit scale, in front of the current popup depth. A counter cycling 1, 2, 3, 0
 * picks the first effect on every fourth touch and the second on the others.
 */
using UnityEngine;

public class TouchEffect : MonoBehaviour
{
	private void Start ()
	{
		particleTransform1 = this.transform.Find ("TouchExecute1");
		particle1 = particleTransform1.gameObject.GetComponent<ParticleControl> ();
		particleTransform1.gameObject.SetActive (false);

		particleTransform2 = this.transform.Find ("TouchExecute2");
		particle2 = particleTransform2.gameObject.GetComponent<ParticleControl> ();
		particleTransform2.gameObject.SetActive (false);
	}

	private void Update ()
	{
		bool IsTouch = false;
		int touchNum = 0;

		// Touches are ignored entirely while three or more fingers are down.
		if (Input.touchCount < 3) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch tmpTouch = Input.GetTouch (i);
				if (tmpTouch.phase == TouchPhase.Ended) {
					IsTouch = true;
					touchNum = i;
					break;
				}
			}
		}

		if (IsTouch) {
			Camera cam = null;
			IsTouch = false;
			if (Camera.main != null) {
				cam = Camera.main;
			} else {
				Camera UICamera = FindObjectOfType (typeof(Camera)) as Camera;
				cam = UICamera;
			}

			if (cam != null) {
				Vector3 TouchLocation = new Vector3 (0f, 0f, 0f);
				TouchLocation = Input.GetTouch (touchNum).position;
				// The ray origin is the touch point projected onto the camera's near plane.
				TouchLocation = cam.ScreenPointToRay (TouchLocation).origin;

				// Starting from 0, the first touch makes 1, so particle2 plays; particle1 plays
				// only when the count wraps back to 0.
				executeParticle++;
				if (executeParticle > 3)
					executeParticle = 0;

				if (executeParticle == 0) {
					particle1.gameObject.SetActive (false);
					particle1.gameObject.SetActive (true);
					particleTransform1.position = TouchLocation;
					particleTransform1.localScale = new Vector3 (1f, 1f, 1f);
					particle1.SetSortingOrder (SingleInstance<PopupManager>.Instance.PopupNowDepth, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				} else {
					particle2.gameObject.SetActive (false);
					particle2.gameObject.SetActive (true);
					particleTransform2.position = TouchLocation;
					particleTransform2.localScale = new Vector3 (1f, 1f, 1f);
					particle2.SetSortingOrder (SingleInstance<PopupManager>.Instance.PopupNowDepth, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
				}
			}
		}
	}

	private int executeParticle = 0;
	private ParticleControl particle1;
	private Transform particleTransform1;
	private ParticleControl particle2;
	private Transform particleTransform2;
}
