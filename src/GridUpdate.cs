/*
 * Makes a UIGrid re-lay its children whenever its UpdatePopup base enters or updates. It registers
 * for status updates in onInit and fetches the grid lazily the first time it is needed.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class GridUpdate : UpdatePopup {
	private UIGrid grid;
	protected override void onInit ()
	{
		base.onInit ();
		setStatusUpdate ();
	}

	protected override void onEnter ()
	{
		base.onEnter ();
		updatePopup ();
	}

	protected override void updatePopup ()
	{
		base.updatePopup ();
		if (grid == null) {
			grid = GetComponent<UIGrid> ();
		}
		if (grid != null) {
			grid.repositionNow = true;
		}
	}
}
