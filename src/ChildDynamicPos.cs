/*
 * Places this object against one edge of the nearest parent UIWidget. updatePosition takes the
 * parent's width or height, negates it for LEFT and BOTTOM, halves it for HALF and adds Padding on
 * the matching axis. Each live instance sits in a static list, so UpdatePos can reposition all of
 * them in one call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChildDynamicPos : MonoBehaviour {

	[HideInInspector]
	public enum ENUM_PARENT_SIZE{
		HALF,WHOLE
	}
	[HideInInspector]
	public enum ENUM_PARENT_ANCHOR_TYPE{
		LEFT,RIGHT,TOP,BOTTOM
	}

	public ENUM_PARENT_SIZE ParentSize;
	public ENUM_PARENT_ANCHOR_TYPE ParentAnchorType;
	public float Padding;
	void Awake()
	{
		posList.Add (this);
	}
	void OnDestroy()
	{
		posList.Remove (this);
	}
	void Start()
	{
		updatePosition ();
	}
	public void updatePosition()
	{
		// The search begins at transform.parent, so a widget on this object itself is skipped. If
		// no widget is found, the position is left unchanged.
		UIWidget parentWidget = NGUITools.FindInParents<UIWidget> (transform.parent.gameObject);
		if (parentWidget != null) {
			float value = 0;
			switch (ParentAnchorType) {
			case ENUM_PARENT_ANCHOR_TYPE.LEFT:
			case ENUM_PARENT_ANCHOR_TYPE.RIGHT:
				value = parentWidget.width;
				if(ParentAnchorType == ENUM_PARENT_ANCHOR_TYPE.LEFT)
				{
					value *= -1;
				}
				break;

			case ENUM_PARENT_ANCHOR_TYPE.TOP:
			case ENUM_PARENT_ANCHOR_TYPE.BOTTOM:
				value = parentWidget.height;
				if( ParentAnchorType == ENUM_PARENT_ANCHOR_TYPE.BOTTOM)
				{
					value *= -1;
				}
				break;
			}

			switch (ParentSize) {
			case ENUM_PARENT_SIZE.HALF:
				// Example: RIGHT with a 200-wide parent and HALF gives 100, and LEFT gives -100. A
				// Padding of 10 then puts x at 110 or -90.
				value /= 2;
				break;
			case ENUM_PARENT_SIZE.WHOLE:
				break;
			}

			Vector3 pos = transform.localPosition;
			switch (ParentAnchorType) {
			case ENUM_PARENT_ANCHOR_TYPE.LEFT:
			case ENUM_PARENT_ANCHOR_TYPE.RIGHT:
				// Only the axis matching the anchor is overwritten; the other coordinates keep
				// their current values.
				pos.x = value + Padding;
				break;
			
			case ENUM_PARENT_ANCHOR_TYPE.TOP:
			case ENUM_PARENT_ANCHOR_TYPE.BOTTOM:
				pos.y = value + Padding;
				break;
			}

			transform.localPosition = pos;
		}
	}
	/// <summary>
	/// Added in Awake and removed in OnDestroy, so it holds only instances that have not been
	/// destroyed.
	/// </summary>
	static List<ChildDynamicPos> posList = new List<ChildDynamicPos>();
	public static void UpdatePos()
	{
		foreach( ChildDynamicPos cpos in posList )
		{
			cpos.updatePosition();
		}
	}

}
