/*
 * Empty Start and Update, so the component does nothing at runtime.
 */
using UnityEngine;
public class CreatureBg : MonoBehaviour {
	private void Start() {
	}
	private void Update() {
	}
}
