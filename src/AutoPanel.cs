/*
 * Places this UIPanel one sorting order above the nearest ancestor UIPanel and copies that
 * ancestor's depth, once at Start.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class AutoPanel : MonoBehaviour {
	private UIPanel _panel;
	// Use this for initialization
	void Start () {
		_panel = GetComponent<UIPanel> ();
		UIPanel parentPanel = transform.parent.GetComponentInParent<UIPanel> ();
		_panel.sortingOrder = parentPanel.sortingOrder + 1;
		_panel.depth = parentPanel.depth;
	}
}
