// Stands in for NGUI's layout and scrolling: UIGrid, UIScrollView, UIDragScrollView, UICenterOnChild.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal }
	public Arrangement arrangement;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool hideInactive = true;
	bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		return list;
	}

	void Start() { Reposition(); }
	void Update() { if (mReposition) Reposition(); }

	public void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			maxX = Mathf.Max(maxX, x); maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;
		Vector2 po = UIWidget.PivotOffset(pivot);
		float fx = Mathf.Lerp(0f, maxX * cellWidth, po.x), fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
		foreach (Transform t in list) t.localPosition -= new Vector3(fx, fy, 0f);
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : Common_Cached
{
	public delegate void OnDragNotification();
	public bool restrictWithinPanel = true, disableDragIfFits;
	public Vector3 currentMomentum;
	public OnDragNotification onDragStarted, onStoppedMoving;
	UIPanel mPanel;

	public UIPanel panel { get { return mPanel != null ? mPanel : (mPanel = GetComponent<UIPanel>()); } }

	/// <summary>
	/// Only clears momentum here, while NGUI's ResetPosition also moves the content back to its
	/// starting place.
	/// </summary>
	public void ResetPosition() { currentMomentum = Vector3.zero; }
	public void ResetPositionReverse() { currentMomentum = Vector3.zero; }
	/// <summary>
	/// Empty here, while in NGUI Press starts or ends a drag of the content.
	/// </summary>
	public void Press(bool pressed) { }
	/// <summary>
	/// Empty here, while NGUI's DisableSpring stops a running SpringPanel on the panel.
	/// </summary>
	public void DisableSpring() { }

	public void MoveRelative(Vector3 relative)
	{
		cachedTransform.localPosition += relative;
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;
	public GameObject centeredObject { get; private set; }

	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		Vector3 c = Vector3.zero, best = Vector3.zero;
		if (sv != null && sv.panel != null) { Vector4 r = sv.panel.finalClipRegion; c = new Vector3(r.x, r.y, 0f); }
		float min = float.MaxValue;
		GameObject found = null;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 p = sv != null ? sv.cachedTransform.InverseTransformPoint(t.position) : t.localPosition;
			p.z = 0f;
			float d = (p - c).sqrMagnitude;
			if (d < min) { min = d; best = p; found = t.gameObject; }
		}
		if (found == null) return;
		centeredObject = found;
		// Jumps to the target at once, while NGUI's UICenterOnChild springs the panel there over
		// time.
		if (sv != null) sv.MoveRelative(c - best);
		if (onCenter != null) onCenter(found);
	}
}
